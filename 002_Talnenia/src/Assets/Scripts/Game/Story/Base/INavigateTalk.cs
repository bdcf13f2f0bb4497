namespace Assets.Scripts.Game.Story.Base
{
    /// <summary>
    /// A story choice: the UI writes the chosen option's tag to Result, then completes the step.
    /// </summary>
    public interface INavigateTalk : IAction
    {
        int Result { get; set; }
    }
}
