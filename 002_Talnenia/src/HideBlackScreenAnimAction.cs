/*
 * Fades out the black-screen animation panel. onStart clears the engine's mMutex flag, registers
 * under "BlackScreenAnim" and starts the fade; if the panel is not open, the action completes at
 * once. onStop closes the panel.
 */
using Assets.Scripts.Game.Story.Base;

public class HideBlackScreenAnimAction : StoryAction, IAction
{
    public HideBlackScreenAnimAction()
    {
    }

    public override void onStart(StoryPlayer sp)
    {
        sp.engine.mMutex = false;

        GameSystem.GetInstance().GetStorySystem().push("BlackScreenAnim", this);

        MFUIStoryBlackScreenAnimPanel panel = MFUIMgr.GetMFUI((uint)UIModule.StoryBlackScreenAnim) as MFUIStoryBlackScreenAnimPanel;

        if (panel != null)
        {
            panel.FadeOut();
        }
        else
        {
            setComplete();
        }
    }

    public override void onStop(StoryPlayer sp)
    {
        MFUIMgr.CloseUIPanel((uint)UIModule.StoryBlackScreenAnim);
    }
}
