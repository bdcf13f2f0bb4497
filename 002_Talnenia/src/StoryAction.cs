/// <summary>
/// Base story action in which every hook does nothing. Completion is the isEnded flag: the
/// parameterless setComplete sets it and isEnd reads it, while the overload taking a StoryPlayer
/// does nothing. Dispose marks the action complete and drops its story.
/// </summary>
public class StoryAction : Assets.Scripts.Game.Story.Base.IAction
{
    internal BattleStory mStory;
    internal bool isEnded = false;

    public StoryAction()
    {

    }

    public virtual void onLoad(StoryPlayer sp)
    {
    }

    public virtual void onUpdate(StoryPlayer sp)
    {
    }

    public virtual void onStart(StoryPlayer sp)
    {
    }
    public virtual void onStop(StoryPlayer sp)
    {
    }

    public virtual void setComplete(StoryPlayer sp)
    {

    }

    public virtual void setComplete()
    {
        isEnded = true;
    }

    public virtual bool isEnd()
    {
        return isEnded;
    }

    public virtual void Dispose()
    {
        setComplete();
        mStory = null;
    }
}
