/*
 * Plays a one-shot level-up effect that cleans itself up. Construction loads the layout, and
 * FindCompment finds the Ef_RW and Ef_lv images and calls Start right away, which plays a sound
 * and both animations. Each animation's finish callback sets its own flag, and whichever finishes
 * second removes the form from its parent and disposes it. End does nothing.
 */
using System;
using CommonUI.Display;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.UI;

public class LevelUpTips:MFUIFormBase
{
    const string FILEPATH = "/ui_edit/xml/hud_ef/hud_shengji.gui.xml";
    UERoot mRoot = null;
    //动画图片
    UEImageBox mImg = null;
    UEImageBox mImg1 = null;
    bool mEffectEnd = false;
    bool mEffectEnd1 = false;

    public LevelUpTips() {
        TouchPassHere = true;
        LoadFile();
    }

    public override void Dispose() {
        mRoot = null;
        mImg = null;
        mImg1 = null;
        base.Dispose();
    }

    private void LoadFile() {
        mRoot = (UERoot)HeroUIEditor.HInstance.CreateFromFile(FILEPATH);
        mRoot.Enable = false;
        this.AddChild(mRoot);
        FindCompment();
    }

    protected override void FindCompment() {
        mImg = mRoot.GetUI("Ef_RW") as UEImageBox;
        mImg.StopAnimate(false);
        mImg1 = mRoot.GetUI("Ef_lv") as UEImageBox;
        mImg1.StopAnimate(false);
        Start();
    }

    public void Start() {
        CommonUI.Sound.SoundManager.GetInstance().PlaySound("s_levelup");
        mImg.PlayAnimate(0, 1, FinshCallBack);
        mImg1.PlayAnimate(0, 1, FinshCallBack1);
    }
    public void End() {

    }

    /// <summary>
    /// Example: if Ef_lv finishes first, FinshCallBack1 only sets mEffectEnd1, and this later call
    /// sees that flag and tears the form down after both animations are done.
    /// </summary>
    private void FinshCallBack(CommonUI.Action.IActionCompment sender) {
        mEffectEnd = true;
        if (mEffectEnd1) {
            RemoveFromParent(false);
            Dispose();
        }
    }
    private void FinshCallBack1(CommonUI.Action.IActionCompment sender) {
        mEffectEnd1 = true;
        if (mEffectEnd) {
            RemoveFromParent(false);
            Dispose();
        }
    }
}
