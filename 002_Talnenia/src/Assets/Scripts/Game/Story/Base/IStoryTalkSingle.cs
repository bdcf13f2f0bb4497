namespace Assets.Scripts.Game.Story.Base
{
    /// <summary>
    /// One line of story dialogue: speaker name, text, the two portraits and the layout.
    /// </summary>
    public interface IStoryTalkSingle : IAction
    {
        string Name { get; }

        string Content { get; }

        string Head1 { get; }

        string Head2 { get; }

        StoryConfiguration.TalkType Type { get; }
    }
}
