/*
 * Drives the 1v1 PVP entry panel, which shows remaining and total attempts, the win record, and
 * buttons to buy attempts and to queue. Init finds the open-function cell for target 40121003,
 * hooks this panel into ActivitySystem and PVPSystem, and requests the PVP info, which arrives
 * later through SetPVPInfo. Both match buttons send ApplyEnterRequest with exit 0. An exit-match
 * message instead prompts and, on confirm, sends it with exit 1. A successful apply or cancel
 * reaches MatchSuccess and hides the panel, and Dispose undoes the hooks that Init made.
 */
using UnityEngine;
using CommonUI.Editor.UI;
using CommonUI.Editor;
using Talnenia.Net;
using CommonUI.Node;
using CommonUI.Action;

public class MFUIPVPPanel : MaskScreenUI {
    UERoot mRoot;

    UELabel mDekaronNumLb;

    UETextButton mBuyBtn;

    UETextButton mMatchBtn;

    UETextButton mIsMatchBtn;

    int mPrice;

    byte mCurBuyNum;

    byte mMaxBuyNum;

    int mTotalNum;

    ActivitySystem mSystem;

    PVPSystem mPVPSystem;

    int mOpenFunId;

    public MFUIPVPPanel()
    {
        LoadFile();
    }

    void LoadFile()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/huodong/UI_1V1MOBA.gui.xml");
        mRoot.TouchPassHere = true;
        mRoot.X = this.Bounds.width * 0.5f;
        mRoot.Y = this.Bounds.height * 0.5f;
        this.AddChild(mRoot);
        Init();
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_PVP1V1Panel;
    }

    public override void Dispose()
    {
        mDekaronNumLb = null;
        mBuyBtn = null;
        mMatchBtn = null;
        mIsMatchBtn = null;
        // Events added with += are removed with -=, and the single-slot delegates set in Init are
        // cleared, so PVPSystem stops calling into this disposed panel.
        mSystem.OnBuyLevelNum -= BuyNum;
        mPVPSystem.OnExitMatch -= ExitMatch;
        mPVPSystem.HandleMatchSuccess = null;
        mPVPSystem.OnPVPInfo = null;
        base.Dispose();
    }

    public override bool IsFullScreen()
    {
        return false;
    }

    public override void Show()
    {
        isShow = true;
        Enable = true;
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction scaleAct = new ScaleAction();
        scaleAct.ScaleX = 1.0f;
        scaleAct.ScaleY = 1.0f;
        scaleAct.Duration = 0.4f;
        scaleAct.TransitionsType = (int)CommonUI.Action.TransitionsType.ELASTIC_OUT;
        mRoot.AddAction(scaleAct);
    }

    public override void Hide()
    {
        isShow = false;
        this.ScaleX = this.ScaleY = 1.0f;
        ScaleAction scaleAct = new ScaleAction();
        scaleAct.ScaleX = 0.1f;
        scaleAct.ScaleY = 0.1f;
        scaleAct.Duration = 0.3f;
        scaleAct.TransitionsType = (int)CommonUI.Action.TransitionsType.BACK_IN;
        scaleAct.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(scaleAct);
    }

    protected override void HideCallBack(IActionCompment sender)
    {
        CloseSelf();
    }

    public override void Init()
    {
        var view = mRoot.GetUI("Cvs_zudui") as UECanvas;
        // The canvas is moved back by half its size so that its middle sits on the root.
        view.X = -view.Width * 0.5f;
        view.Y = -view.Height * 0.5f;
        mRoot.GetUI("Btn_close").OnTouchClick = OnClickClose;
        mDekaronNumLb = mRoot.GetUI("Txt_totalnum") as UELabel;
        mBuyBtn = mRoot.GetUI("Btn_buynum") as UETextButton;
        mBuyBtn.OnTouchClick = OnClickBuy;
        mMatchBtn = mRoot.GetUI("Btn_pipei") as UETextButton;
        mIsMatchBtn = mRoot.GetUI("Btn_pipeizhong") as UETextButton;
        mMatchBtn.OnTouchClick = OnClickMatch;
        mIsMatchBtn.OnTouchClick = OnClickMatch;

        RegionUISystem region = GameSystem.GetGameSystem<RegionUISystem>();

        OpenFunCsvCell cell = region.GetCellByOpenFunTarget(40121003);
        // The id is kept because ApplyEnterRequest needs it again on every match or exit request.
        mOpenFunId = cell.openFunId;
        mSystem = GameSystem.GetGameSystem<ActivitySystem>();
        mSystem.OnBuyLevelNum += BuyNum;
        mPVPSystem = GameSystem.GetGameSystem<PVPSystem>();
        mPVPSystem.OnPVPInfo = SetPVPInfo;
        mPVPSystem.OnExitMatch += ExitMatch;
        mPVPSystem.HandleMatchSuccess = MatchSuccess;
        mPVPSystem.PVPInfoRequest(cell.openFunId);

        // This is true only while PVPSystem is queued for level 41007001, so the in-queue button
        // replaces the match button.
        if (mPVPSystem.GetPVPMatchState(41007001))
        {
            mMatchBtn.Visible = false;
            mIsMatchBtn.Visible = true;
        }
        Show();
    }

    void ExitMatch(Message msg)
    {
        // The server message is shown as given; only the confirm action sends a request.
        HerosPrompt.Prompt(msg, (view) => {
            mPVPSystem.ApplyEnterRequest(mOpenFunId, 1);
        }, null, false);
    }

    void MatchSuccess()
    {

        BookPowerSystem book = GameSystem.GetGameSystem<BookPowerSystem>();
        book.TargetData = 0;

        mSystem.activityOpen = false;
        Hide();
    }

    void SetPVPInfo(PVPInfoResponse info)
    {
        // With isOpen 0 all three buttons are turned off; the counts below are still filled in.
        if (info.isOpen == 0) {
            mBuyBtn.Disable = true;
            mBuyBtn.Enable = false;
            mMatchBtn.Disable = true;
            mMatchBtn.Enable = false;
            mIsMatchBtn.Disable = true;
            mIsMatchBtn.Enable = false;

        }

        mTotalNum = info.totalNum;
        SetDekaronNum(info.curNum, info.totalNum);
        mPrice = info.price;
        mCurBuyNum = info.buyNum;
        mMaxBuyNum = info.maxBuyNum;

        // SetDekaronNum above shows the buy button when no attempts remain; it stays hidden
        // otherwise.
        mBuyBtn.Visible = info.curNum == 0;

        UELabel challengeNum = mRoot.GetUI("Txt_changci") as UELabel;
        challengeNum.Text = info.challengeTotalNum.ToString();

        UELabel challengeWinNum = mRoot.GetUI("Txt_shengli") as UELabel;
        challengeWinNum.Text = info.challengeWinNum.ToString();

        UELabel pct = mRoot.GetUI("Txt_shenglv") as UELabel;

        // per is total fights over wins. Example: 10 fights and 4 wins give 2.5, and 100 / 2.5
        // gives "40.0%". With 0 wins and a total above 0, per is infinity and the text becomes
        // "0.0%". A total of 0 is caught before the text is built.
        float per = (float)info.challengeTotalNum / (float)info.challengeWinNum;

        if (info.challengeTotalNum == 0) {
            pct.Text = "0.0%";
        } else {
            pct.Text = (100f / (float)per).ToString("0.0") + "%";
        }
    }

    void BuyNum()
    {
        // After a purchase the label shows 1 remaining attempt of the stored total. The buy button
        // is left as it is, since cur is not 0.
        SetDekaronNum(1, mTotalNum);
    }

    void SetDekaronNum(int cur,int total)
    {
        mDekaronNumLb.Text = cur + "/" + total;
        // This only shows the buy button; a non-zero count does not hide it, and SetPVPInfo
        // handles hiding.
        if (cur == 0) {
            mBuyBtn.Visible = true;
        }
    }

    void OnClickMatch(DisplayNode sender)
    {
        mPVPSystem.ApplyEnterRequest(mOpenFunId, 0);
    }

    void OnClickBuy(DisplayNode sender)
    {
        // A free purchase is sent at once. A priced one first asks, showing the price, the attempt
        // type's name and bought/max such as 1/3.
        if (mPrice == 0) {
            ActivitySystem system = GameSystem.GetGameSystem<ActivitySystem>();
            system.BuyLevelNumRequest(BUYLEVELTYPE.EBLTYPE_PVP_ARENA);
        } else {
			string levelName = ItemManager.getInstance.levelTypeMap[(int)BUYLEVELTYPE.EBLTYPE_PVP_ARENA].levelTypeNameLang;
            HerosPrompt.Prompt(new Message(60300048, "20100002", mPrice.ToString(), levelName, mCurBuyNum + "/" + mMaxBuyNum), (view) => {
                ActivitySystem system = GameSystem.GetGameSystem<ActivitySystem>();
                system.BuyLevelNumRequest(BUYLEVELTYPE.EBLTYPE_PVP_ARENA);
            }, null, false);
        }
    }

    void OnClickClose(DisplayNode sender)
    {
        // Hide only starts the shrink and the panel closes when it ends, while OpenActivity runs
        // right away.
        Hide();
        mSystem.OpenActivity();
    }
}
