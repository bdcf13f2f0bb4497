namespace Assets.Scripts.Game.Story.Base
{
    /// <summary>
    /// A story tip: the rich text shown until the step completes.
    /// </summary>
    public interface ITalkShowTips : IAction
    {
        string Text_tips { get; }
    }
}
