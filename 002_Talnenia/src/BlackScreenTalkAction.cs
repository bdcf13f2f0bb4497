/*
 * Registers itself with the story system under "BlackScreenTalk" and puts a new talk panel with
 * its text on the Tip layer; onStart never marks it complete, so isEnd stays false afterwards.
 */
using Assets.Scripts.Game.Story.Base;
using CommonUI.UI;

public class BlackScreenTalkAction : StoryAction, IAction
{
    private string content;

    public BlackScreenTalkAction(string content)
    {
        this.content = content;
    }

    public override void onStart(StoryPlayer sp)
    {
        GameSystem.GetInstance().GetStorySystem().push("BlackScreenTalk", this);

        MFUIStoryBlackScreenTalkPanel panel = new MFUIStoryBlackScreenTalkPanel(content);

        MFUISystem.UIStage.LayerAddChild(panel, UILayer.Tip);
    }
}
