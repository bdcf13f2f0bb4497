namespace Assets.Scripts.Game.Story.Base
{
    /// <summary>
    /// A story step that a panel can finish. StorySystem keeps the running steps under a key, and
    /// the panels finish them through setComplete when the player is done.
    /// </summary>
    public interface IAction
    {
        void setComplete();
    }

    /// <summary>
    /// A dialogue line: who speaks, what, the two portraits and which side talks.
    /// </summary>
    public interface IStoryTalkSingle : IAction
    {
        string Name { get; }
        string Content { get; }
        string Head1 { get; }
        string Head2 { get; }
        StoryConfiguration.TalkType Type { get; }
    }

    /// <summary>
    /// A dialogue with menu buttons; the panel writes the chosen button's tag to Result.
    /// </summary>
    public interface INavigateTalk : IAction
    {
        int Result { get; set; }
    }

    /// <summary>
    /// Shows a story title.
    /// </summary>
    public interface ITalkTitleShow : IAction
    {
        string Title { get; }
    }

    /// <summary>
    /// Hides the story title.
    /// </summary>
    public interface ITalkTitleHide : IAction
    {
    }

    /// <summary>
    /// Shows a tip text over the story.
    /// </summary>
    public interface ITalkShowTips : IAction
    {
        string Text_tips { get; }
    }
}
