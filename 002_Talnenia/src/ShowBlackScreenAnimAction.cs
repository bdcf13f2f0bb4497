/*
 * Opens the black-screen animation panel and starts a fade-in of the given type, after clearing
 * the engine's mMutex flag and registering under "BlackScreenAnim", the same key the hide action
 * uses. If the panel can't be fetched after opening, the action completes at once; otherwise it is
 * still unfinished when onStart returns.
 */
using Assets.Scripts.Game.Story.Base;

public class ShowBlackScreenAnimAction : StoryAction, IAction
{
    private BlackScreenAnimType type;
    private MFUIStoryBlackScreenAnimPanel panel = null;

    public ShowBlackScreenAnimAction(BlackScreenAnimType type)
    {
        this.type = type;
    }

    public override void onStart(StoryPlayer sp)
    {
        sp.engine.mMutex = false;

        GameSystem.GetInstance().GetStorySystem().push("BlackScreenAnim", this);

        MFUIMgr.OpenUIPanel((uint)UIModule.StoryBlackScreenAnim);

        MFUIStoryBlackScreenAnimPanel panel = MFUIMgr.GetMFUI((uint)UIModule.StoryBlackScreenAnim) as MFUIStoryBlackScreenAnimPanel;

        if (panel != null)
        {
            panel.FadeIn(type);
        }
        else
        {
            setComplete();
        }
    }

    public override void onStop(StoryPlayer sp)
    {
        if (panel != null)
        {
            panel.RemoveFromParent(true);
            panel = null;
        }
    }
}
