namespace Assets.Scripts.Game.Story.Base
{
    /// <summary>
    /// Hides the chapter title; completes when the title has gone.
    /// </summary>
    public interface ITalkTitleHide : IAction
    {
    }
}
