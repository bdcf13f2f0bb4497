namespace Assets.Scripts.Game.Story.Base
{
    /// <summary>
    /// A story step that the UI can finish: setComplete ends it, so the script moves on.
    /// </summary>
    public interface IAction
    {
        void setComplete();
    }
}
