/*
 * Battle revive dialog with two countdowns and buttons that request rebirth or quit. SetReliveRes
 * picks the mode. When totalNum is positive it runs an animated number countdown that alternates
 * between two canvases; otherwise it runs a per-second label countdown driven by Update, which
 * ShowLastTime can also start while opening the dialog. Either countdown dropping below zero calls
 * TimeEnd, which requests rebirth through BattleSystem and hides the dialog. Show and Hide animate
 * the root's scale.
 */
using UnityEngine;
using System;
using static MFUISystem;
using CommonUI.UI;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Node;

public class MFUIBattleRelive : MaskScreenUI {
    /// <summary>
    /// ui根节点
    /// </summary>
    UERoot mRoot = null;

    //倒计时时间()
    int mLastTime = 0;
    //是否开始计数
    bool mBeginCount = false;
    float mUpdateInterval = 1f;
    float mlastTime = 0f;

    //计时数值歙
    int mTime = 9;

    // 允许发送服务器退出战斗
    bool mIsSend = false;
    int mCost = 0;
    //货币类型
    int mCostType = 0;

    UECanvas mTimeCvs = null;
    UECanvas mTimeCvs1 = null;
    UECanvas mCvs = null;
    UECanvas mNotQuitCvs = null;
    UECanvas mExistQuitCvs = null;
    UELabel mLastTimeLb = null;
    public IInputHandler mInput = null;


    /// <summary>
    /// 构造函数
    /// </summary>
    public MFUIBattleRelive()
        : base() {
        isShow = false;
        LoadFile();
    }

    /// <summary>
    /// 加载 UI
    /// </summary>
    private void LoadFile() {
        mRoot = (UERoot)CommonUI.Editor.UIEditor.Instance.CreateFromFile(
                           "/ui_edit/xml/zhanzhong/zhandou_fuhuo.gui.xml");

        this.AddChild(mRoot);

        //图片也要居中
        mRoot.X = UIStage.SCREEN_WIDTH * 0.5f;
        mRoot.Y = UIStage.SCREEN_HEIGHT * 0.5f;

        Init();
    }

    /// <summary>
    /// 资源释放
    /// </summary>
    public override void Dispose() {
        mTimeCvs = null;
        mTimeCvs1 = null;
        mCvs = null;
        base.Dispose();
    }

    /// <summary>
    /// 窗口打开
    /// </summary>
    public override void Show() {
        Enable = true;
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        CommonUI.Action.ScaleAction action = new CommonUI.Action.ScaleAction();
        action.ScaleX = 1;
        action.ScaleY = 1;
        action.Duration = 0.2f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_IN;
        mRoot.AddAction(action);
    }

    /// <summary>
    /// 窗口关闭
    /// </summary>
    public override void Hide() {
        if (this == null || mRoot == null) {
            return;
        }
        // Enable is cleared before the 0.3 s shrink, and HideCallBack runs only when the shrink
        // ends. mTime is reset right away so the next animated countdown starts at 9.
        Enable = false;
        mRoot.ScaleX = mRoot.ScaleY = 1f;
        CommonUI.Action.ScaleAction action = new CommonUI.Action.ScaleAction();
        action.ScaleX = 0.1f;
        action.ScaleY = 0.1f;
        action.Duration = 0.3f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_IN;
        action.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(action);
        mTime = 9;
    }

    /// <summary>
    /// 窗口初始化
    /// </summary>
    public override void Init() {
        //窗口居中
        UECanvas cvs = mRoot.GetUI("Cvs_fuhuo") as UECanvas;
        // Moves the panel by half its size so its center sits on the root origin, which LoadFile
        // places at the screen center.
        cvs.X = -cvs.Width * 0.5f;
        cvs.Y = -cvs.Height * 0.5f;

        mTimeCvs = mRoot.GetUI("ScaleCvs") as UECanvas;
        // UserTag tells the two number canvases apart; FinishCallBack reads it to pass the next
        // number to the other canvas.
        mTimeCvs.UserTag = 0;
        mTimeCvs1 = mRoot.GetUI("ScaleCvs1") as UECanvas;
        mTimeCvs1.UserTag = 1;
        mCvs = mRoot.GetUI("ef_fuhuo") as UECanvas;
        mRoot.GetUI("Btn_fuhuo1").OnTouchClick = OnClickRelive;
        mRoot.GetUI("Btn_fuhuo2").OnTouchClick = OnClickRelive;
        mRoot.GetUI("Btn_lijituichu").OnTouchClick = OnClickQuit;

        mNotQuitCvs = mRoot.GetUI("Cvs_wuxian") as UECanvas;
        mNotQuitCvs.Visible = false;
        mExistQuitCvs = mRoot.GetUI("Cvs_youxian") as UECanvas;
        mExistQuitCvs.Visible = false;

        mLastTimeLb = mRoot.GetUI("Txt_daojishi2") as UELabel;
    }



    /// <summary>
    ///  图片放大
    /// </summary>
    /// 
    private void SetScaleImg(UECanvas cvs) {
        //数字出现
        mCvs.AddChild(cvs);
        // Each step pops cvs in at 5x scale and zero alpha, then shrinks it to 1x and fades it in
        // over 0.8 s. The fade's finish calls FinishCallBack, which starts the next step, so the
        // chain needs no timer.
        cvs.Visible = true;
        cvs.ScaleX = cvs.ScaleY = 5;

        CommonUI.Action.ScaleAction action = new CommonUI.Action.ScaleAction();
        action.ScaleX = 1;
        action.ScaleY = 1;
        action.Duration = 0.8f;
        cvs.AddAction(action);

        cvs.Alpha = 0;
        CommonUI.Action.FadeAction fadeAction = new CommonUI.Action.FadeAction();
        fadeAction.TargetAlpha = 1;
        fadeAction.Duration = 0.8f;
        fadeAction.ActionFinishCallBack = FinishCallBack;
        cvs.AddAction(fadeAction);
    }

    private void FinishCallBack(CommonUI.Action.IActionCompment sender) {
        // The finished number fades to 0.5, then to 0 through FadeFinishCallBack, taking 0.2 s for
        // each fade, while the other canvas starts the next number at once. Example: ScaleCvs (tag
        // 0) hands off to ScaleCvs1 and back, so each number fades as the next appears.
        CommonUI.Action.FadeAction fadeAction = new CommonUI.Action.FadeAction();
        fadeAction.TargetAlpha = 0.5f;
        fadeAction.Duration = 0.2f;
        fadeAction.ActionFinishCallBack = FadeFinishCallBack;
        sender.AddAction(fadeAction);

        UECanvas tmp = (sender as UECanvas);
        if (tmp.UserTag == 0) {
            SetTimeNum(mTimeCvs1);
        }
        else {
            SetTimeNum(mTimeCvs);
        }
    }

    private void FadeFinishCallBack(CommonUI.Action.IActionCompment sender) {
        CommonUI.Action.FadeAction fadeAction = new CommonUI.Action.FadeAction();
        fadeAction.TargetAlpha = 0;
        fadeAction.Duration = 0.2f;
        sender.AddAction(fadeAction);
    }

    private void SetTimeNum(UECanvas cvs) {
        // Trace: with mTime 1, ef_fire1 is hidden, mTime becomes 0, and fh00 is loaded and
        // animated; the next call hides ef_fire0, makes mTime -1 and calls TimeEnd. If the image
        // is not found, the canvas keeps its old image but still animates.
        UEImageBox fire = mCvs.GetUI("ef_fire" + mTime) as UEImageBox;
        if (fire != null) {
            fire.Visible = false;
        }
        mTime -= 1;
        if (mTime >= 0) {
            UEImageBox img = cvs.GetUI("Txt_time") as UEImageBox;
            Image image = MFUICommon.CreateImage("fh0" + mTime, "/dynamic/zhandou/number/", ".png");
            if (image != null) {
                img.SetImage(image);
            }
            SetScaleImg(cvs);
        }
        else {
            //战斗计时结束
            TimeEnd();
        }
    }

    /// <summary>
    /// 剩余时间
    /// </summary>
    /// <param name="delatTime"></param>
    protected override void Update(float delatTime) {
        if (mBeginCount) {
            // realtimeSinceStartup ignores Time.timeScale. A tick needs strictly more than
            // mUpdateInterval (1 s) since the last one, so with mlastTime still 0 the first Update
            // ticks at once. Example: mLastTime 3 shows 2, 1 and 0 on successive ticks, and the
            // fourth tick calls TimeEnd and stops counting.
            float curTime = Time.realtimeSinceStartup;
            if (curTime > mlastTime + mUpdateInterval) {
                mLastTime--;
                if (mLastTime >= 0) {
                    mLastTimeLb.Text = mLastTime.ToString();
                }
                else {
                    TimeEnd();
                    mBeginCount = false;
                }
                mlastTime = curTime;
            }
        }
    }

    public void SetReliveRes(int curNum, int totalNum, int itemId, int itemNum, int time) {
        // mLastTime is stored in both branches, but it counts down only while mBeginCount is set,
        // and this method sets that only in the else branch. The first branch starts the animated
        // countdown on mTimeCvs and fills slot 1; the other fills slot 2.
        mLastTime = time;
        UELabel title = mRoot.GetUI("Txt_wenzi") as UELabel;
        UELabel num2Title = mRoot.GetUI("Txt_cishu") as UELabel;
        num2Title.Visible = false;
        title.Visible = false;
        UEImageBox img = null;
        UELabel num = null;
        if (totalNum > 0) {
            title.Visible = true;
            num2Title.Visible = true;
            if (num2Title != null) {
                num2Title.Text = curNum.ToString();
            }
            SetScaleImg(mTimeCvs);
            mExistQuitCvs.Visible = true;
            img = mRoot.GetUI("Img_res1") as UEImageBox;
            num = mRoot.GetUI("Txt_num1") as UELabel;
        }
        else {
            mBeginCount = true;
            mNotQuitCvs.Visible = true;
            num = mRoot.GetUI("Txt_num2") as UELabel;
            img = mRoot.GetUI("Img_res2") as UEImageBox;
        }

        ItemBase ib = ItemManager.getInstance.getItem(itemId);

        Image im = MFUICommon.CreateImage(ib.getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
        if (im != null) {
            img.SetImage(im);
        }
        num.Text = itemNum.ToString();
    }

    /// <summary>
    /// 点击复活
    /// </summary>
    /// <param name="sender"></param>
    private void OnClickRelive(DisplayNode sender) {
        UETextButton btn = sender as UETextButton;
        // The pressed button is switched off before the request goes out. RequestBattleRebirth
        // gets false as its first argument only in PVP; its second argument is false here and true
        // from TimeEnd. The dialog stays open until ReliveSuccess or a countdown hides it.
        btn.Disable = true;
        btn.Enable = false;

        BattleSystem bsys = GameSystem.GetGameSystem<BattleSystem>();

        if (BattleAPI.Type == BattleType.PVP) {
            bsys.RequestBattleRebirth(false, false);
        }
        else {
            bsys.RequestBattleRebirth(true, false);
        }
    }

    /// <summary>
    /// 复活成功
    /// </summary>
    /// <param name="success"></param>
    public void ReliveSuccess(bool success) {
        if (this == null) {
            return;
        }
        Hide();
    }

    private void TimeEnd() {
        // Reached from either countdown. It uses the same PVP rule as OnClickRelive with the
        // second argument true, and hides the dialog without waiting for ReliveSuccess.
        BattleSystem bsys = GameSystem.GetGameSystem<BattleSystem>();

        if (BattleAPI.Type == BattleType.PVP) {
            bsys.RequestBattleRebirth(false, true);
        }
        else {
            bsys.RequestBattleRebirth(true, true);
        }

        Hide();
    }

    private void OnClickQuit(DisplayNode sender) {
        UETextButton btn = sender as UETextButton;
        btn.Disable = true;
        btn.Enable = false;

        // mInput is a public field set from outside; if it is null, quitting only hides the
        // dialog.
        if (mInput != null) {
            mInput.BattleResult(false);
        }

        Hide();
    }

    private void IsReliveBtn(bool isShow) {
        if (isShow) {
            mRoot.GetUI("Btn_lijifuhuo").Visible = true;
            mRoot.GetUI("Cvs_jiage").Visible = true;
        }
        else {
            mRoot.GetUI("Btn_lijifuhuo").Visible = false;
            mRoot.GetUI("Cvs_jiage").Visible = false;
        }
    }

    private void SetDisNum(int num) {
        UELabel diamondLb = mRoot.GetUI("Txt_zuanshi") as UELabel;
        diamondLb.Text = num.ToString();
    }

    public void ShowLastTime(int time, int cost, bool button, bool send, byte costType) {  
        // A positive time starts the per-second countdown and opens the dialog; the start value
        // goes to Txt_time, while Update's ticks go to Txt_daojishi2. With 0 or less nothing is
        // opened here, but the price, icon and stored values are still updated.
        IsReliveBtn(button);
        if (time > 0) {
            mBeginCount = true;
            mLastTime = time;
            Show();
            SetLastTime(mLastTime);
        }

        SetDisNum(cost);
        mCost = cost;
        mCostType = costType;
        mIsSend = send;

        mRoot.GetUI("Icon_m").Visible = false;
        mRoot.GetUI("Icon_d").Visible = false;
        // costType 1 shows Icon_m and every other value shows Icon_d, so exactly one of them is
        // visible.
        if (costType == 1) {
            mRoot.GetUI("Icon_m").Visible = true;
        }
        else {
            mRoot.GetUI("Icon_d").Visible = true;
        }
    }

    private void SetLastTime(int time) {
        UELabel timeLb = mRoot.GetUI("Txt_time") as UELabel;
        timeLb.Text = time.ToString();
    }

    /// <summary>
    /// 显示或隐藏火苗
    /// </summary>
    private void IsShowFire() {
       
        // There is one fire image per countdown number, ef_fire0 to ef_fire9. Missing ones are
        // skipped, and YiVSYi battles hide them all.
        bool show = true;
        if (BattleAPI.CsvType == BattleEnum.BattleType.YiVSYi) {
            show = false;
        }

        for (int i = 0; i < 10; i++) {
            UEImageBox fire = mCvs.GetUI("ef_fire" + i) as UEImageBox;
            if (fire != null) {
                fire.Visible = show;
            }
        }
    }
}
