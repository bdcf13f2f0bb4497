/*
 * A queued HUD tip for a completed task, built like the accept tip but from its own layout. Start
 * plays the s_taskok sound and the Ef_RW animation, whose finish callback sets mIsEnd, so
 * HUDTipsLayer's IsEnd check removes this tip and moves on to the next.
 */
using System;
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.UI;

public class TaskCompleteTips : TipsBase {
    const string FILEPATH = "/ui_edit/xml/hud_ef/hud_renwu_wc.gui.xml";
    UERoot mRoot = null;
    //动画图片
    UEImageBox mImg = null;


    public TaskCompleteTips()
        : base() {
        TouchPassHere = true;
        LoadFile();
    }

    /// <summary>
    /// True only if both mRoot and mImg are non-null after loading.
    /// </summary>
    public bool isNull()
    {
        if (mRoot != null && mImg != null) return true;
        return false;
    }

    public override void Dispose() {
        mRoot = null;
        mImg = null;
        base.Dispose();
    }

    private void LoadFile() {
        mRoot = (UERoot)HeroUIEditor.HInstance.CreateFromFile(FILEPATH);
        mRoot.Enable = false;
        AddChild(mRoot);
        FindCompment();
    }

    private void FindCompment() {
        mImg = mRoot.GetUI("Ef_RW") as UEImageBox;
        mImg.StopAnimate(false);
    }

    public override void Start() {
        TaskSoundManager.GetInstance().PlaySound("s_taskok");
        mImg.PlayAnimate(0, 1, FinshCallBack);
    }
    public override void End() {
        mImg.StopAnimate(true);
    }

    //结束标记
    private void FinshCallBack(CommonUI.Action.IActionCompment sender) {
        mIsEnd = true;
    }
}
