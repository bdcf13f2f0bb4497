/*
 * A queued HUD tip for an accepted task. When HUDTipsLayer starts it, it plays the s_gettask sound
 * and the Ef_RW animation with a finish callback. That callback sets mIsEnd, which the layer reads
 * through IsEnd to remove this tip and start the next one.
 */
using System;
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.UI;

public class TaskAcceptTips : TipsBase {
    const string FILEPATH = "/ui_edit/xml/hud_ef/hud_renwu_jq.gui.xml";
    UERoot mRoot = null;
    //动画图片
    UEImageBox mImg = null;


    public TaskAcceptTips()
        : base() {
        TouchPassHere = true;
        LoadFile();
    }

    /// <summary>
    /// Returns true when both the root and the image were found, and false otherwise.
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
        TaskSoundManager.GetInstance().PlaySound("s_gettask");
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
