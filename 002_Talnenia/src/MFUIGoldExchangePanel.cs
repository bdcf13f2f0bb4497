/*
 * A popup panel that shows the remaining exchange count, the diamond cost and the coin gain.
 * Construction loads the layout, centers the root, wires the buttons and asks GoldExchangeSystem
 * for the counts, which come back through OnGoldExchangInfo into the labels. Pressing exchange
 * sends a request. The OnGetGoldNum reply stores the new counts, locks the button and plays a
 * rising number effect. Only when that move ends are the button unlocked and the labels refreshed.
 */
using CommonUI.Action;
using CommonUI.Cell.Game;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Layout;
using CommonUI.Node;
using CommonUI.UI;
using UnityEngine;

public class MFUIGoldExchangePanel : MaskScreenUI
{
    private UERoot mRoot;
    private UELabel LbCount;
    private UELabel lbDiamond;
    private UELabel lbGold;
    private UECanvas CvsDiamond;
    private UECanvas CvsFree;
    private UETextButton btnBack;
    private UETextButton btnExchange;
    private UETextButton btnLook;
    private UETextButton btnClose;

    private UECanvas Cvs_Effect;    //特效容器
    private UEImageBox img_bg1;     //底图
    private UELabel lbEffect;       //数值
    private Point2D effectPos;      //容器坐标

    private float mMaskW;
    private float mMaskH;
    private float mMaskOffsetX;
    private float mMaskOffsetY;

    private UEImageBox mCritImg;

    private int mCurNum;            //当前次数
    private int mMaxNum;            //最大次数
    private int mDiamond;           //钻石数
    private int mMoney;             //铜钱数

    private GoldExchangeSystem mSystem;

    public MFUIGoldExchangePanel()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/jinbiduihuan/UI_jinbiduihuan.gui.xml");
        AddChild(mRoot);
        mRoot.TouchPassHere = true;
        mRoot.X = Bounds.width * 0.5f;
        mRoot.Y = Bounds.height * 0.5f;
        FindCompment();
    }

    protected override void OnPanelOpen(bool[] tabSwitch)
    {
        Show();

        base.OnPanelOpen(tabSwitch);
    }

    /// <summary>
    /// Starts at scale 0.1 and grows to 1 over 0.4 seconds; the finish callback is empty, so
    /// nothing else runs when it ends.
    /// </summary>
    public override void Show()
    {
        isShow = true;
        Enable = true;
        mRoot.ScaleX = mRoot.ScaleY  = 0.1f;

        ScaleAction scale = new ScaleAction();
        scale.ScaleX = 1.0f;
        scale.ScaleY = 1.0f;
        scale.Duration = 0.4f;
        scale.TransitionsType = 6;
        scale.ActionFinishCallBack = ShowCallBack;
        mRoot.AddAction(scale);
    }

    /// <summary>
    /// Shrinks from scale 1 to 0.1 over 0.3 seconds and closes the panel only once the animation
    /// finishes, through HideCallBack.
    /// </summary>
    public override void Hide()
    {
        isShow = false;
        mRoot.ScaleX = mRoot.ScaleY = 1.0f;

        ScaleAction scale = new ScaleAction();
        scale.ScaleX = 0.1f;
        scale.ScaleY = 0.1f;
        scale.Duration = 0.3f;
        scale.TransitionsType = 5;
        scale.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(scale);
    }

    protected override void ShowCallBack(IActionCompment sender)
    {

    }

    protected override void HideCallBack(IActionCompment sender)
    {
        CloseSelf();
    }

    public override uint GetID()
    {
        return 40150201u;
    }

    public override bool IsFullScreen()
    {
        return false;
    }

    protected override void FindCompment()
    {
        UECanvas caifu = mRoot.GetUI("Cvs_caifu") as UECanvas;
        // The root sits at the panel's center, so this canvas is centered on the root origin; a
        // width of 200 gives X = -100.
        caifu.X = -caifu.Width * 0.5f;
        caifu.Y = -caifu.Height * 0.5f;

        mCritImg = mRoot.GetUI("Eff_baoji") as UEImageBox;
        mCritImg.X = -mCritImg.Width * 0.5f;
        // Centered horizontally and raised two of its own heights above center; a height of 40
        // gives Y = -20 - 80 = -100.
        mCritImg.Y = -mCritImg.Height * 0.5f - mCritImg.Height * 2;

        LbCount = mRoot.GetUI("Lab_cishu") as UELabel;
        lbDiamond = mRoot.GetUI("Lab_zuanshi") as UELabel;
        lbGold = mRoot.GetUI("Lab_jinbi") as UELabel;

        btnLook = mRoot.GetUI("BtnTQ") as UETextButton;
        btnLook.OnTouchClick = OnClickPrivilege;

        btnExchange = mRoot.GetUI("BtnDH") as UETextButton;
        btnExchange.OnTouchClick = OnExchange_Click;

        btnClose = mRoot.GetUI("BtnClose") as UETextButton;
        btnClose.OnTouchClick = OnClose_Click;

        mRoot.GetUI("goumaianniu").OnTouchClick = OnClickPrivilege;

        Cvs_Effect = mRoot.GetUI("jbhq") as UECanvas;
        Cvs_Effect.Visible = false;
        lbEffect = mRoot.GetUI("jbs") as UELabel;
        // The start position is saved once, so that each playEffect call restarts the rising
        // number from the same place.
        effectPos = new Point2D(Cvs_Effect.X, Cvs_Effect.Y);

        addEventListener();

        mSystem = GameSystem.GetGameSystem<GoldExchangeSystem>();
        // The callbacks are assigned, not added, so this panel replaces whatever handlers the
        // system held; Dispose clears them only if they still point here.
        mSystem.OnGoldExchangInfo     = SetGoldExchangeInfo;
        mSystem.OnGetGoldNum          = SetGoldNumInfo;
        // Requested only after the callbacks are assigned, so that the reply has a handler to fill
        // the labels.
        mSystem.requestGoldExchangeMain();
    }

    public override void Init()
    { }

    /// <summary>
    /// 打开特权界面
    /// </summary>
    private void OnClickPrivilege(DisplayNode sender)
    {
        VIPSystem vip = GameSystem.GetGameSystem<VIPSystem>();
        vip.OpenVIPPanel();
    }

    private void SetGoldExchangeInfo(int curNum, int maxNum, int diamond, int gold)
    {
        // Shows remaining over maximum. curNum 3 with maxNum 10 gives "7/10" in white with the
        // exchange button shown. curNum 10 gives "0/10" in red, hides exchange and shows the VIP
        // button instead.
        LbCount.Text = (maxNum - curNum) + "/" + maxNum;
        if ((maxNum - curNum) == 0)
        {
            LbCount.SetTextColor(TextConstant.COLOR_RED);
            btnExchange.Visible = false;
            btnLook.Visible = true;
        }
        else
        {
            LbCount.SetTextColor(TextConstant.COLOR_WHITE);
            btnExchange.Visible = true;
            btnLook.Visible = false;
        }
        lbDiamond.Text = diamond.ToString();
        lbGold.Text = gold.ToString();
    }

    private void SetGoldNumInfo(int num, string crit, int cur, int max, int diamond, int money)
    {
        // Locks the exchange button until effectCallBack unlocks it when the number's move ends.
        btnExchange.Disable = true;
        btnExchange.Enable = false;

        // The new counts are held back rather than shown; effectCallBack applies them once the
        // effect finishes.
        mCurNum  = cur;
        mMaxNum  = max;
        mDiamond = diamond;
        mMoney   = money;

        playEffect(num, crit);
    }

    //播放奖励获得效果
    private void playEffect(int value, string crit)
    {
        Cvs_Effect.Visible = true;
        lbEffect.Text = value.ToString();

        // The canvas is reset to the saved start each time, because the previous move left it at y
        // = 0.
        Cvs_Effect.SetLocation(effectPos.x, effectPos.y);

        if (!string.IsNullOrEmpty(crit))
        {
            SetEffectImg(crit);
        }

        // Moves the number straight up to y = 0 over 1.2 seconds while keeping its x; the finish
        // triggers effectCallBack.
        MoveAction action = new MoveAction();
        action.TargetX = effectPos.x;
        action.TargetY = 0;
        action.Duration = 1.2f;
        action.ActionFinishCallBack = effectCallBack;
        Cvs_Effect.AddAction(action);
    }

    private void SetEffectImg(string name)
    {
        mCritImg.RemoveAllChildren(true);
        mCritImg.Visible = true;

        // The sprite files are looked up under /static/effect/<name>/output/, and the crit name is
        // also used as the sprite name.
        CSpriteMeta meta = MFUICommon.CreateCSpriteMeta(name, "/static/effect/" + name + "/output/", name);
        UILayout layout = new UILayout(UILayoutStyle.Style.StillImage);
        layout.InitFromSprite(UILayoutStyle.Style.EditImage, meta, 0);
        mCritImg.Layout = layout;
        mCritImg.PlayAnimate(0, 1, null);
    }

    protected virtual void effectCallBack(IActionCompment sender)
    {
        btnExchange.Disable = false;
        btnExchange.Enable = true;

        if (Cvs_Effect != null)
        {
            Cvs_Effect.Visible = false;
        }

        // Refreshes the labels from the counts stored in SetGoldNumInfo, so the display changes
        // only after the effect.
        SetGoldExchangeInfo(mCurNum, mMaxNum, mDiamond, mMoney);
    }

    private void showTips(GoldExchangeResponse response)
    {
        if (response != null)
        {
            playEffect(response.gainMoney, response.critImg);
        }
    }

    private void addEventListener()
    {
        GameSystem.GetInstance().GetGoldExchangeSystem().OnRecvMsgHandler += OnReceiveMsgProcess;
    }

    private void removeEventListener()
    {
        GameSystem.GetInstance().GetGoldExchangeSystem().OnRecvMsgHandler -= OnReceiveMsgProcess;
    }


    public void OnReceiveMsgProcess(Talnenia.Net.Protocol protocol)
    {
        // Both ids call the empty Init. Id 4391 also plays the effect from the response's gain and
        // crit image; if the protocol is not a GoldExchangeResponse, the cast yields null and
        // showTips does nothing.
        switch (protocol.MessageId())
        {
            case 4389:
                Init();
                break;
            case 4391:
                Init();
                showTips(protocol as GoldExchangeResponse);
                break;
        }
    }

    /// <summary>
    /// 后退
    /// </summary>
    private void OnBack_Click(DisplayNode sender)
    {
        Hide();
    }

    /// <summary>
    /// 关闭
    /// </summary>
    private void OnClose_Click(DisplayNode sender)
    {
        Hide();
    }
    
    /// <summary>
    /// 点金
    /// </summary>
    private void OnExchange_Click(DisplayNode sender)
    {
        mSystem.requestGoldExchange();
    }

    public override void Dispose()
    {
        LbCount = null;
        lbDiamond = null;
        lbGold = null;
        CvsDiamond = null;
        CvsFree = null;
        btnBack = null;
        btnExchange = null;
        btnLook = null;
        btnClose = null;
        
        // The handlers are detached before the base dispose, so replies that arrive later do not
        // reach a disposed panel.
        removeEventListener();
        // Each system callback is cleared only if its Target is this panel, so handlers that
        // another panel assigned later stay in place.
        if (mSystem.OnGoldExchangInfo != null && mSystem.OnGoldExchangInfo.Target == this)
            mSystem.OnGoldExchangInfo = null;
        if (mSystem.OnGetGoldNum != null && mSystem.OnGetGoldNum.Target == this)
            mSystem.OnGetGoldNum = null;

        base.Dispose();
    }
}
