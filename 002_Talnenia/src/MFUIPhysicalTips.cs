/*
 * Modal stamina purchase panel that loads its layout, centres it, wires its buttons, asks the
 * physical system for purchase info and then pops in with a scale animation. The system answers
 * through the OnPhysicalInfo callback. That callback fills in the remaining-purchase count, the
 * diamond price and the stamina amount. It also starts two countdowns: seconds until the next
 * stamina point and seconds until stamina is full. Update ticks both once per real-time second,
 * and when the total reaches zero the panel shows its full label. Buying goes to the physical
 * system, the VIP buttons open the VIP panel, and closing shrinks the panel before it closes
 * itself.
 */
using System;
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Node;
using UnityEngine;
using CommonUI.Editor;

public class MFUIPhysicalTips : MaskScreenUI
{
    #region Field

    private UERoot mRoot;

    private UELabel mSurplusNumLb;

    private UETextButton mPrivilegeBtn;
    private UETextButton mBuyBtn;
    private UETextButton mCloseBtn;

    private UELabel mDiamondsLb;
    private UELabel mPhysicalLb;
    private UETextButton mLookBtn;

    private PhysicalSystem mSystem;

    private UECanvas mTimeCvs;
    private UELabel mTimeLb;
    private UELabel mTotalLb;
    private UELabel mFullLb;

    private bool mBeginCount = false;
    private float mlastTime = 0;
    private int mReplyTime = 0;
    /// <summary>
    /// Seconds until stamina is completely refilled; when this reaches 0, counting ends.
    /// </summary>
    private int mTotalTime = 0;
    private float mUpdateInterval = 1.0f;
    #endregion

    public MFUIPhysicalTips()
    {
        LoadFile();
    }

    private void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/tiligoumai/tiligoumai.gui.xml") as UERoot;
        mRoot.TouchPassHere = true;
        this.AddChild(mRoot);

        // Puts the root origin at the centre of this screen's bounds.
        mRoot.X = this.Bounds.width * 0.5f;
        mRoot.Y = this.Bounds.height * 0.5f;

        FindCompment();
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_PhysicalBuyPanel;
    }

    protected override void FindCompment()
    {
        UECanvas cvs = mRoot.GetUI("maitili") as UECanvas;
        // Shifting the canvas back by half its size centres it on the root origin, so the scale
        // actions in Show and Hide grow and shrink the panel about its middle.
        cvs.X = -cvs.Width * 0.5f;
        cvs.Y = -cvs.Height * 0.5f;

        mSurplusNumLb = mRoot.GetUI("Lab_cishu") as UELabel;

        mDiamondsLb = mRoot.GetUI("zuanshishu") as UELabel;
        mPhysicalLb = mRoot.GetUI("tilishu") as UELabel;
        mPrivilegeBtn = mRoot.GetUI("goumaianniu") as UETextButton;
        // Both the privilege button and the look button open the VIP panel. SetPhysicalInfo
        // decides whether the buy button or the look button is visible.
        mPrivilegeBtn.OnTouchClick = OnClickPrivilege;
        mBuyBtn = mRoot.GetUI("Btngoumai") as UETextButton;
        mCloseBtn = mRoot.GetUI("guanbianniu") as UETextButton;
        mLookBtn = mRoot.GetUI("Btntequan") as UETextButton;
        mLookBtn.OnTouchClick = OnClickPrivilege;

        //时间
        mTimeCvs = mRoot.GetUI("Cvs_huifuxinxi") as UECanvas;
        mFullLb = mRoot.GetUI("Txt_quanman") as UELabel;
        mTimeLb = mRoot.GetUI("Txt_daojishi1") as UELabel;
        mTotalLb = mRoot.GetUI("Txt_daojishi2") as UELabel;

        mBuyBtn.OnTouchClick = OnClickBuy;
        mCloseBtn.OnTouchClick = OnClickClose;

        mSystem = GameSystem.GetGameSystem<PhysicalSystem>();
        // The callback is assigned before the request is sent, so the reply is routed to
        // InitPhysicalInfo.
        mSystem.OnPhysicalInfo = InitPhysicalInfo;
        mSystem.BuyPhysicalPromptRequest();

        // Show is called here, so the opening animation starts as soon as the panel is
        // constructed.
        Show();
    }


    public override void Dispose()
    {

        mRoot = null;
        mSurplusNumLb = null;

        mPrivilegeBtn = null;
        mBuyBtn = null;
        mCloseBtn = null;
        mLookBtn = null;

        base.Dispose();
    }

    public override bool IsFullScreen()
    {
        return false;
    }



    private void InitPhysicalInfo(int curNum, int maxNum, int replyTime, int totalTime)
    {
        SetPhysicalInfo(curNum, maxNum);
        SetReplyTime(replyTime, totalTime);
    }

    private void SetPhysicalInfo(int curNum, int maxNum)
    {
        // Shows remaining purchases over the maximum; for example, curNum 3 and maxNum 5 give
        // "2/5".
        mSurplusNumLb.Text = (maxNum - curNum) + "/" + maxNum;

        // With no purchases left, the count turns red and the buy button is replaced by the VIP
        // look button.
        if (((maxNum - curNum) == 0))
        {
            mSurplusNumLb.SetTextColor(TextConstant.COLOR_RED);
            mBuyBtn.Visible = false;
            mLookBtn.Visible = true;
        }
        else
        {
            mSurplusNumLb.SetTextColor(TextConstant.COLOR_WHITE);
            mBuyBtn.Visible = true;
            mLookBtn.Visible = false;
        }

        // Price and stamina amount are looked up by the number of purchases already made. If no
        // entry is returned, both labels keep their previous text.
        SpInfo info = RoleDataManager.getInstance().getPlayer().vipData.getBuySpInfo(curNum);
        if (info != null)
        {
            mDiamondsLb.Text = info.needDiamond.ToString();
            mPhysicalLb.Text = info.addSp.ToString();
        }
    }

    public void SetReplyTime(int replyTime, int totalTime)
    {
        // Only totalTime decides whether counting starts; a zero or negative total shows the full
        // label instead.
        if (totalTime > 0)
        {
            mBeginCount = true;
            mReplyTime = replyTime;
            mTotalTime = totalTime;
        }
        else
        {
            IsVitFull(true);
        }
    }

    protected override void Update(float delatTime)
    {
        if (mBeginCount)
        {
            float current = Time.realtimeSinceStartup;
            if (current > mlastTime + mUpdateInterval)
            {
                // Both counters drop by one second per tick. For example, replyTime 61 and
                // totalTime 3601 show 01:00 and 01:00:00 after the next tick.
                mReplyTime--;
                mTotalTime--;
                SetTimeText(mReplyTime, mTotalTime);

                mlastTime = current;
            }
        }
    }

    private void SetReplyTimeText(int time)
    {
        if (time == 0)
        {
            int current = RoleDataManager.getInstance().characterInfo.vit;
            int max = RoleDataManager.getInstance().characterInfo.maxvit;
            if (current == max)
            {
                IsVitFull(true);
            }
            else
            {
                mReplyTime = int.Parse(ItemManager.getInstance.gameConfigMap.getValue("recoverSpInterval", "gameConfigMap").gameConfigValue) * 60;
            }
        }
        else
        {
            IsVitFull(false);
            mTimeLb.Text = CommonLang.CUtils.FormatTime(time, "mm:ss");
        }
    }

    private void SetTimeText(int replyTime, int totalTime)
    {
        // A total of zero means stamina is full, so counting stops and the full label replaces the
        // countdown canvas.
        if (totalTime == 0)
        {
            mBeginCount = false;
            IsVitFull(true);
            return;
        }

        // When the per-point countdown runs out before the total, it restarts from the configured
        // interval times 60; for example, 5 becomes 300 seconds. The labels are not redrawn on
        // that tick.
        if (replyTime <= 0)
        {
            mReplyTime = int.Parse(ItemManager.getInstance.gameConfigMap.getValue("recoverSpInterval", "gameConfigMap").gameConfigValue) * 60;
        }
        else
        {
            mTimeLb.Text = CommonLang.CUtils.FormatTime(replyTime, "mm:ss");
            mTotalLb.Text = CommonLang.CUtils.FormatTime(totalTime, "hh:mm:ss");
        }
    }

    /// <summary>
    /// Shows either the countdown canvas or the full label, never both.
    /// </summary>
    private void IsVitFull(bool full)
    {
        if (full)
        {
            mTimeCvs.Visible = false;
            mFullLb.Visible = true;
        }
        else
        {
            mTimeCvs.Visible = true;
            mFullLb.Visible = false;
        }
    }

    private void OnClickPrivilege(DisplayNode sender)
    {
        VIPSystem vip = GameSystem.GetGameSystem<VIPSystem>();
        vip.OpenVIPPanel();
    }

    private void OnClickBuy(DisplayNode sender)
    {
        // Only sends the request; nothing on this panel changes here.
        mSystem.BuyPhysicalRequest();
    }

    private void OnClickClose(DisplayNode sender)
    {
        Hide();
    }

    public override void Show()
    {
        isShow = true;
        Enable = true;
        // The root starts at a tenth of its size and grows to full size over 0.4 s with an elastic
        // overshoot.
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 1.0f;
        action.ScaleY = 1.0f;

        action.Duration = 0.4f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.ELASTIC_OUT;
        mRoot.AddAction(action);
    }

    public override void Hide()
    {
        // isShow is cleared at once, but the panel only closes after the 0.3 s shrink finishes and
        // HideCallBack calls CloseSelf.
        isShow = false;
        ScaleX = ScaleY = 1.0f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 0.1f;
        action.ScaleY = 0.1f;
        action.Duration = 0.3f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_OUT;
        action.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(action);
    }

    protected override void HideCallBack(IActionCompment sender)
    {
        CloseSelf();
    }
}
