/*
 * Builds a HUD tip from a GUI layout whose root and Ef_RW image let touches pass through, and
 * toggles that image's animation: the constructor leaves it stopped and hidden, Start plays and
 * shows it, and End stops and hides it.
 */
using System;
using CommonUI.Display;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;

public class AutomaticRoutingTips : TipsBase
{
    const string FILEPATH = "/ui_edit/xml/hud_ef/hud_xunlu.gui.xml";
    UERoot mRoot = null;
    //菜单压点
    UEImageBox mImg = null;

    public AutomaticRoutingTips() {
        TouchPassHere = false;
        LoadFile();
        mImg.Visible = false;
        TouchPassHere = true;
    }

    private void LoadFile() {
        mRoot = (UERoot)HeroUIEditor.HInstance.CreateFromFile(FILEPATH);
        mRoot.Enable = false;
        mRoot.TouchPassHere = true;
        AddChild(mRoot);
        FindCompment();
    }

    private void FindCompment() {
        mImg = mRoot.GetUI("Ef_RW") as UEImageBox;
        mImg.StopAnimate(false);
        mImg.TouchPassHere = true;
    }


    public override void Start() {
        // No finish callback is given and nothing in this class sets mIsEnd, so IsEnd stays false
        // for this tip; End only stops and hides the image.
        mImg.PlayAnimate(0, -1, null);
        mImg.Visible = true;
    }
    public override void End() {
        mImg.StopAnimate(false);
        mImg.Visible = false;
    }

    //结束标记
    private void FinshCallBack(CommonUI.Action.IActionCompment sender) {
        mIsEnd = true;
    }
}
