namespace Assets.Scripts.Game.Story.Base
{
    /// <summary>
    /// A chapter title shown over the story until the step completes.
    /// </summary>
    public interface ITalkTitleShow : IAction
    {
        string Title { get; }
    }
}
