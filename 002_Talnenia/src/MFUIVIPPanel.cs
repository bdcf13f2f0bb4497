/*
 * Shows a two-tab VIP window: one tab lists purchasable recharge products, the other pages through
 * VIP privilege descriptions. The constructor loads the layout and builds pools of cloned row and
 * page canvases. Init then wires the buttons, registers VIPSystem callbacks and requests recharge
 * data. Each recharge reply regroups products into rows of two, refreshes the experience and
 * diamond labels, resizes the recharge scroll pane and rebuilds the privilege pages from local
 * role data. Both scroll panes take canvases from a free pool when a cell scrolls into view and
 * hand them back when it leaves, and the arrow buttons and scroll-stop handler share mVipIndex and
 * isMove.
 */
using System;
using System.Collections.Generic;
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.Sound;
using CommonUI.UI;
using Talnenia.Net;
using UnityEngine;
using CommonUI.Editor;

/// <summary>
/// VIP窗口
/// </summary>
public class MFUIVIPPanel : MaskScreenUI
{
    /// <summary>
    /// Root node built from the layout file; every named widget lookup in this class goes through
    /// it.
    /// </summary>
    private UERoot mRoot;
    private UETextButton mCloseBtn;
    private UETextButton mRechargeBtn;
    private UETextButton mPrivilegeBtn;
    private UECanvas mRecharge;
    private UECanvas mPrivilege;
    /// <summary>
    /// Template for one recharge row, detached from the root in CreateRechargeList and only cloned
    /// after that, never shown itself.
    /// </summary>
    private UECanvas mFriend;
    private UEScrollPan mRechargeScrollPan;
    private UETextButton mLeftBtn;
    private UETextButton mRightBtn;
    private UELabel mLeftLabel;
    private UELabel mRightLabel;
    private UETextButton mReceiveBtn;
    /// <summary>
    /// Template for one privilege page, detached and cloned the same way as mFriend.
    /// </summary>
    private UECanvas mPrivilegeCanvas;
    private UEScrollPan mPrivilegeScrollPan;
    private UECanvas mLeftCanvas;
    private UECanvas mRightCanvas;

    /// <summary>
    /// Holds every cloned recharge row so Dispose can reach them, while m_ScrRechargeList holds
    /// only the clones free for the scroll pane to hand out.
    /// </summary>
    private List<UECanvas> m_RechargeList = new List<UECanvas>();
    private List<UECanvas> m_ScrRechargeList = new List<UECanvas>();
    /// <summary>
    /// Products grouped into rows of one or two, indexed by the recharge pane's row index.
    /// </summary>
    private List<List<ProductInfo.Product>> rechargeList = new List<List<ProductInfo.Product>>();
    private List<UECanvas> m_PrivilegeList = new List<UECanvas>();
    private List<UECanvas> m_ScrPrivilegeList = new List<UECanvas>();
    /// <summary>
    /// Privilege entries indexed by page number, filled from powerList starting at its second
    /// entry.
    /// </summary>
    private List<PowerInfo.Power> privilegeList = new List<PowerInfo.Power>();

    /// <summary>
    /// Package entries from the system; the list is replaced on each recharge-info reply and grows
    /// on each successful recharge, then goes to getPayProductInfo.
    /// </summary>
    private List<PackageInfo> mPackageIdList = new List<PackageInfo>();

    /// <summary>
    /// Zero-based privilege page index; at open, VIP level n maps to page n - 1, and level 0 stays
    /// on page 0.
    /// </summary>
    private int mVipIndex;
    /// <summary>
    /// True while an arrow-triggered page animation runs; it blocks further arrow clicks until
    /// StopPrivilegeChild clears it.
    /// </summary>
    private bool isMove = false;
    /// <summary>
    /// Filled from PowerInfo.maxVipLv and compared in SetPrivilege to hide the right arrow on the
    /// last level.
    /// </summary>
    private int vipLvMax;//vip最高等级

    private VIPSystem mSystem;
    /// <summary>
    /// vip界面构造函数
    /// </summary>

    public MFUIVIPPanel()
    {
        // All fields below are null until LoadFile has run.
        LoadFile();
    }

    private void LoadFile()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/VIP/VIP.gui.xml");
        // The panel covers the whole stage, and the root is placed at its centre; Init then shifts
        // Cvs_vipxitong back by half its own size so that canvas is centred on the root origin.
        this.Bounds = new CommonUI.Gemo.Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);

        mRoot.TouchPassHere = true;
        mRoot.X = this.Bounds.width*0.5f;
        mRoot.Y = this.Bounds.height * 0.5f;
        this.AddChild(mRoot);
        // The templates and pools have to exist before any recharge reply reaches
        // InitRechargeScrollPan, which reads the template sizes.
        CreateRechargeList();
        CreatePrivilegeList();
        Init();
    }

    protected override void OnPanelClose()
    {
        // Resets the remembered tab so the next open lands on recharge unless something sets
        // PRIVILEGE again first.
        mSystem.tabType = VIPSystem.TAB_TYPE.RECHARGE;
        base.OnPanelClose();
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_VIPPanel;
    }

    public override void Dispose()
    {
        mCloseBtn = null;
        mRechargeBtn = null;
        mPrivilegeBtn = null;
        mRecharge = null;
        mPrivilege = null;
        // The template was detached from the root, so it is disposed here directly.
        if (mFriend != null)
        {
            mFriend.Dispose();
            mFriend = null;
        }
        if (m_RechargeList != null)
        {
            for (int i = 0; i < m_RechargeList.Count; i++)
            {
                m_RechargeList[i].RemoveFromParent(false);
                m_RechargeList[i].Dispose();
            }
            m_RechargeList.Clear();
            m_RechargeList = null;
        }
        if (m_ScrRechargeList != null)
        {
            for (int i = 0; i < m_ScrRechargeList.Count; i++)
            {
                m_ScrRechargeList[i].RemoveFromParent(false);
                m_ScrRechargeList[i].Dispose();
            }
            m_ScrRechargeList.Clear();
            m_ScrRechargeList = null;
        }
        if (m_PrivilegeList != null)
        {
            for (int i = 0; i < m_PrivilegeList.Count; i++)
            {
                m_PrivilegeList[i].RemoveFromParent(false);
                m_PrivilegeList[i].Dispose();
            }
            m_PrivilegeList.Clear();
            m_PrivilegeList = null;
        }
        if (m_ScrPrivilegeList != null)
        {
            for (int i = 0; i < m_ScrPrivilegeList.Count; i++)
            {
                m_ScrPrivilegeList[i].RemoveFromParent(false);
                m_ScrPrivilegeList[i].Dispose();
            }
            m_ScrPrivilegeList.Clear();
            m_ScrPrivilegeList = null;
        }
        mRechargeScrollPan = null;
        mLeftBtn = null;
        mRightBtn = null;
        mLeftLabel = null;
        mRightLabel = null;
        mReceiveBtn = null;
        if (mPrivilegeCanvas != null)
        {
            mPrivilegeCanvas.Dispose();
            mPrivilegeCanvas = null;
        }
        mPrivilegeScrollPan = null;
        mLeftCanvas = null;
        mRightCanvas = null;

        rechargeList.Clear();
        privilegeList.Clear();

        // Clearing the VIPSystem callbacks stops later replies from calling into this disposed
        // panel.
        UnInit();
        base.Dispose();
    }

    public override bool IsFullScreen()
    {
        return false;
    }

    /// <summary>
    /// Binds the widgets by name, registers the callbacks before sending the recharge request so
    /// the reply is handled, plays the open animation and selects the tab stored in
    /// mSystem.tabType.
    /// </summary>
    public override void Init()
    {
        UECanvas cvs_vipxitong = this.mRoot.GetUI("Cvs_vipxitong") as UECanvas;
        cvs_vipxitong.X = -cvs_vipxitong.Width * 0.5f;
        cvs_vipxitong.Y = -cvs_vipxitong.Height * 0.5f;
        mCloseBtn = this.mRoot.GetUI("btn_close") as UETextButton;
        mRechargeBtn = this.mRoot.GetUI("Btn_chongzhi") as UETextButton;
        mPrivilegeBtn = this.mRoot.GetUI("Btn_tequan") as UETextButton;

        mRecharge = this.mRoot.GetUI("Cvs_chongchixuanze") as UECanvas;
        mPrivilege = this.mRoot.GetUI("Cvs_tequanchakan") as UECanvas;

        mLeftBtn = this.mRoot.GetUI("Btn_qianfan") as UETextButton;
        mRightBtn = this.mRoot.GetUI("Btn_houfan") as UETextButton;
        mLeftLabel = this.mRoot.GetUI("img_vipnumber3") as UELabel;
        mRightLabel = this.mRoot.GetUI("img_vipnumber4") as UELabel;

        mLeftCanvas = this.mRoot.GetUI("Cvs_fanye1") as UECanvas;
        mRightCanvas = this.mRoot.GetUI("Cvs_fanye2") as UECanvas;
        mLeftBtn.OnTouchClick = OnClickLeft;
        mRightBtn.OnTouchClick = OnClickRight;

        mCloseBtn.OnTouchClick = OnClickClose;
        mRechargeBtn.OnTouchClick = OnClickRecharge;
        mPrivilegeBtn.OnTouchClick = OnClickPrivilege;
        
        mSystem = GameSystem.GetGameSystem<VIPSystem>();
        mSystem.OnRechargeInfoData = RechargeInfoData;
        mSystem.OnRechargeSuccess = RechargeSuccess;
        mSystem.VipRechargeInfoRequest();
        SetVipLv((byte)GameData.Instance.m_Data_CharacterInfo.vipLvl);
        Show();
        
        //设置标签页
        if (mSystem.tabType == VIPSystem.TAB_TYPE.PRIVILEGE)
        {
            OnClickPrivilege(mPrivilegeBtn);
        }
        else
        {
            OnClickRecharge(mRechargeBtn);
        }
    }

    public override void UnInit()
    {
        // Clears all four callbacks, including two that Init does not set.
        mSystem.OnRechargeInfoData = null;
        mSystem.OnPrivilegeInfoData = null;
        mSystem.OnVipBaseInfoData = null;
        mSystem.OnRechargeSuccess = null;
        base.UnInit();
    }

    private void OnClickClose(DisplayNode sender)
    {
        this.Hide();
    }

    /// <summary>
    /// Grows the root from 0.1 to full scale over 0.4 seconds.
    /// </summary>
    public override void Show()
    {
        base.Enable = true;
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 1.0f;
        action.ScaleY = 1.0f;
        action.Duration = 0.4f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.type6;
        mRoot.AddAction(action);
    }

    /// <summary>
    /// Input is disabled at once; the root shrinks to 0.1 over 0.3 seconds, and HideCallBack closes
    /// the panel only when that action finishes.
    /// </summary>
    public override void Hide()
    {
        base.Enable = false;
        this.ScaleX = this.ScaleY = 1.0f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 0.1f;
        action.ScaleY = 0.1f;
        action.Duration = 0.3f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.type5;
        action.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(action);
    }

    protected override void HideCallBack(IActionCompment sender)
    {
        this.CloseSelf();
    }

    /// <summary>
    /// The button for the tab now showing is hidden, leaving only the button that switches to the
    /// other tab.
    /// </summary>
    private void OnClickRecharge(DisplayNode sender)
    {
        mRechargeBtn.Visible = false;
        mPrivilegeBtn.Visible = true;
        mRecharge.Visible = true;
        mPrivilege.Visible = false;
        mRoot.GetUI("Img_tequanbiaoqian").Visible = false;
        mRoot.GetUI("Img_chongzhibiaoqian").Visible = true;
    }

    private void OnClickPrivilege(DisplayNode sender)
    {
        mRoot.GetUI("Img_chongzhibiaoqian").Visible = false;
        mRoot.GetUI("Img_tequanbiaoqian").Visible = true;
        mRechargeBtn.Visible = true;
        mPrivilegeBtn.Visible = false;
        mRecharge.Visible = false;
        mPrivilege.Visible = true;

        // Only an empty list triggers a request; otherwise the pages already built by
        // PrivilegeInfoData stay in use.
        if (privilegeList.Count == 0)
        {
            byte vipLv = (byte)GameData.Instance.m_Data_CharacterInfo.vipLvl;

            mSystem.VipPrivilegeRequest(vipLv);
        }
    }

    /// <summary>
    /// Refreshes the level label, records the package once, and rebuilds the whole recharge and
    /// privilege display from the updated list.
    /// </summary>
    private void RechargeSuccess(PackageInfo info)
    {
        SetVipLv((byte)GameData.Instance.m_Data_CharacterInfo.vipLvl);
        if (!mPackageIdList.Contains(info))
        {
            mPackageIdList.Add(info);
        }

        SetRechargeInfo(mPackageIdList); 
    }

    /// <summary>
    /// Copies into mPackageIdList so later RechargeSuccess calls can append to the same set.
    /// </summary>
    private void RechargeInfoData(List<PackageInfo> info)
    {
        mPackageIdList.Clear();
        for (int i = 0; i < info.Count; i++)
        {
            mPackageIdList.Add(info[i]);
        }

        SetRechargeInfo(info);
    }

    /// <summary>
    /// Pairs products into rows: with 5 products, i = 1 closes [0,1], i = 3 closes [2,3] and i = 4,
    /// the last, closes [4], giving 3 rows. The double-bonus label shows if any product has tag 1.
    /// An empty product list leaves zero rows.
    /// </summary>
    private void SetRechargeInfo(List<PackageInfo> info)
    {
        UELabel txt_double = this.mRoot.GetUI("Txt_shouchongdouble") as UELabel;
        txt_double.Visible = false;
        rechargeList.Clear();
        int lvl = RoleDataManager.getInstance().characterInfo.vipLvl;
        int exp = RoleDataManager.getInstance().characterInfo.vipExp;
        ProductInfo productInfo = RoleDataManager.getInstance().getPlayer().vipData.getPayProductInfo(info, lvl, exp);
        List<ProductInfo.Product> tempList = new List<ProductInfo.Product>();
        for (int i = 0; i < productInfo.productList.Count; i++)
        {
            tempList.Add(productInfo.productList[i]);
            if (i % 2 == 1 || i == productInfo.productList.Count -1)
            {
                rechargeList.Add(tempList);
                tempList = new List<ProductInfo.Product>();
            }
            if (productInfo.productList[i].tag == 1)
            {
                txt_double.Visible = true;
            }
        }

        SetVipExp(productInfo.vipExp, productInfo.levelUpExp);
        // The diamond label is for the next level, vipLevel + 1; a non-positive diamond count
        // switches to the max-level view in SetDiamonds.
        SetDiamonds(productInfo.needDiamond, productInfo.vipLevel + 1);
        InitRechargeScrollPan();
        PrivilegeInfoData();
    }

    /// <summary>
    /// Rebuilds the privilege pages from local role data and opens on the page for the current VIP
    /// level, for example level 3 opens page 2.
    /// </summary>
    private void PrivilegeInfoData()
    {
        int lvl = RoleDataManager.getInstance().characterInfo.vipLvl;
        int exp = RoleDataManager.getInstance().characterInfo.vipExp;
        PowerInfo tempPowers = RoleDataManager.getInstance().getPlayer().vipData.getPowerInfo(lvl, exp);
        vipLvMax = tempPowers.maxVipLv;
        this.privilegeList.Clear();
        //这里修改成为从1开始。
        for (int i = 1; i < tempPowers.powerList.Count; i++)
        {
            this.privilegeList.Add(tempPowers.powerList[i]);
        }
        InitPrivilegeScrollPan();

        mVipIndex = GameData.Instance.m_Data_CharacterInfo.vipLvl;
        if (mVipIndex > 0)
        {
            mVipIndex = mVipIndex - 1;
        }
        SetPrivilege(mVipIndex);
        SetVipTitleInfo(mVipIndex);
        // Jumps the pane to the current page so that page and the arrow labels agree from the
        // start.
        mPrivilegeScrollPan.ShowAt(mVipIndex, 1);
    }

    private void VipBaseInfoData(VipBaseInfoResponse data)
    {
    }

    private void VipRewardSuccess()
    {
    }

    /// <summary>
    /// Writes the character's VIP level into the header label.
    /// </summary>
    private void SetVipLv(byte lv)
    {
        (mRoot.GetUI("img_vipnumber1") as UELabel).Text = lv.ToString();
    }

    /// <summary>
    /// Percent is clamped to 0..1: 150 of 200 gives 0.75 and the text "150 / 200".
    /// </summary>
    private void SetVipExp(float currentExp, float expCount)
    {
        UEGauge gauge = mRoot.GetUI("jindutiao") as UEGauge;
        gauge.Percent = Mathf.Clamp01(currentExp / expCount);
        gauge.Text = currentExp.ToString() + " / " + expCount.ToString();
    }

    /// <summary>
    /// Num at or below zero means no next level, so the next-VIP text and progress bar give way to
    /// the max-level label. Otherwise only the numbers are written and visibility is left as it is.
    /// </summary>
    private void SetDiamonds(int num, int lv)
    {
        UECanvas nextvip = mRoot.GetUI("Cvs_nextvip") as UECanvas;
        UELabel maxvip = mRoot.GetUI("Txt_maxvip") as UELabel;
        UEGauge gauge = mRoot.GetUI("jindutiao") as UEGauge;
        if (num <= 0)
        {
            nextvip.Visible = false;
            gauge.Visible = false;
            maxvip.Visible = true;
        }
        else
        {
            UELabel zs_num = mRoot.GetUI("Txt_zuanshinumber") as UELabel;
            UELabel vip_lv = mRoot.GetUI("img_vipnumber2") as UELabel;
            zs_num.Text = num.ToString();
            vip_lv.Text = lv.ToString();
        }
    }
    private void SetChargeText(byte type)
    {
        if (type == 0)
        {
            //第一次购买
            mRoot.GetUI("Txt_shouchongdouble").Visible = false;
            mRoot.GetUI("Txt_shuomingxinxi").Visible = true;
        }
        else
        {
            //第二次购买
            mRoot.GetUI("Txt_shouchongdouble").Visible = true;
            mRoot.GetUI("Txt_shuomingxinxi").Visible = false;
        }
    }

    /// <summary>
    /// 充值创建列表
    /// </summary>
    private void CreateRechargeList()
    {
        if (mFriend == null)
        {
            this.mFriend = this.mRoot.GetUI("Cvs_huadongzu") as UECanvas;
            this.mFriend.RemoveFromParent(false);
        }

        // The pool has five rows, and SendRechargeChild returns null once they are all handed out.
        for (int i = 1; i <= 5; i++)
        {
            UECanvas tempcanvas = mFriend.Clone() as UECanvas;
            tempcanvas.Visible = true;
            m_ScrRechargeList.Add(tempcanvas);
        }

        // Both lists now reference the same five canvases.
        m_ScrRechargeList.ForEach(i =>
        {
            m_RechargeList.Add(i);  
        });
    }

    /// <summary>
    /// 初始化充值滚动条
    /// </summary>
    private void InitRechargeScrollPan()
    {
        if (mRechargeScrollPan == null)
        {
            mRechargeScrollPan = mRoot.GetUI("Spn_chongzhihuadong") as UEScrollPan;
            mRechargeScrollPan.ContentHeight = 50 * mFriend.Height;
            mRechargeScrollPan.ContentWidth = mFriend.Width;
            mRechargeScrollPan.OnChildEnterBounds = SendRechargeChild;
            mRechargeScrollPan.OnChildExitBounds = GetRechargeChild;
            mRechargeScrollPan.Initialize(mFriend.Width, mFriend.Height, this.rechargeList.Count, 1);
        }
        else
        {
            mRechargeScrollPan.SetRows(this.rechargeList.Count);
        }
    }

    /// <summary>
    /// A row leaving view goes back to the end of the free pool for reuse.
    /// </summary>
    private void GetRechargeChild(int gx, int gy, DisplayNode obj)
    {
        m_ScrRechargeList.Add(obj as UECanvas);
    }

    /// <summary>
    /// SetRecharge writes into m_ScrRechargeList[0], so the row is filled before it is removed from
    /// the pool and returned. Rows past the data or an empty pool give null.
    /// </summary>
    private UECanvas SendRechargeChild(int gx, int gy)
    {
        if (m_ScrRechargeList.Count > 0 && gy < rechargeList.Count)
        {
            SetRecharge(gy);
            UECanvas obj = m_ScrRechargeList[0];
            m_ScrRechargeList.RemoveAt(0);
            return obj;
        }
        return null;
    }

    /// <summary>
    /// The left cell is always filled from the first product; the right cell is shown and filled
    /// only when the row has a second one.
    /// </summary>
    private void SetRecharge(int index)
    {
        List<ProductInfo.Product> tempList = new List<ProductInfo.Product>();
        tempList.AddRange(rechargeList[index]);

        UECanvas cvs1 = m_ScrRechargeList[0].GetUI("Cvs_chongzhi1") as UECanvas;
        UETextButton btn_chong = cvs1.GetUI("Btn_chong") as UETextButton;
        // UserTag carries the product id that OnClickRechargeList sends.
        btn_chong.UserTag = tempList[0].productId;
        btn_chong.UserData = tempList[0];
        btn_chong.OnTouchClick = OnClickRechargeList;
        SetRechargeInfo(cvs1, tempList[0]);
        UECanvas cvs2 = m_ScrRechargeList[0].GetUI("Cvs_chongzhi2") as UECanvas;
        if (rechargeList[index].Count > 1)
        {
            cvs2.Visible = true;
            UETextButton btn_chong1 = cvs2.GetUI("Btn_chong") as UETextButton;
            btn_chong1.UserTag = tempList[1].productId;
            btn_chong1.OnTouchClick = OnClickRechargeList;
            SetRechargeInfo(cvs2, tempList[1]);
        }
        else
        {
            cvs2.Visible = false;
        }
    }

    /// <summary>
    /// Fills one product cell: the name, the amount divided by 100 with a unit text (600 shows 6),
    /// and the icon if it loads. A countdown replaces the description while lastTime is in the
    /// future. Tag 1 or 2 picks a header image; other tags leave it hidden.
    /// </summary>
    private void SetRechargeInfo(UECanvas canvas, ProductInfo.Product info)
    {
        (canvas.GetUI("Txt_mingcheng") as UELabel).Text = info.nameLang;
        (canvas.GetUI("Txt_jiazhi") as UELabel).Text = (info.amount / 100) + TextConstant.GetValue(TextConstantName.VIP_ELEMENT);
        Image img = MFUICommon.CreateImage(info.icon, "/Icon/", ".png");
        if (img != null)
        {
            (canvas.GetUI("Img_wupinicon") as UEImageBox).SetImage(img);
        }

        UETextBoxHtml textbox = canvas.GetUI("txt-html") as UETextBoxHtml;
        // The rich-text helper is a shared instance, so it must be pointed at this box before text
        // is set.
        RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(textbox);
        int resttime = GetRestTime(info.lastTime);
        if (resttime > 0)
        {
            string timeStr = FormattedTime(resttime);

            RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(timeStr, string.Empty, string.Empty, string.Empty, false);
        }
        else
        {
            RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(info.descLang, string.Empty, string.Empty, string.Empty, false);
        }
        textbox.TouchPassHere = true;

        UELabel txt_buchong = canvas.GetUI("Txt_buchong") as UELabel;
        UELabel txt_ewai = canvas.GetUI("Txt_ewai") as UELabel;
        UEImageBox img_biaotou = canvas.GetUI("biaotou") as UEImageBox;
        img_biaotou.Visible = false;

        string url = string.Empty;

        switch (info.tag)
        {
            case 0:
                img_biaotou.Visible = false;
                break;
            case 1:
                url = "img_sc";
                break;
            case 2:
                url = "img_tj";
                break;
        }
        if (!string.IsNullOrEmpty(url))
        {
            Image img1 = MFUICommon.CreateImage(url, "/dynamic/vip/", ".png");
            if (img1 != null)
            {
                img_biaotou.SetImage(img1);
                img_biaotou.Visible = true;
            }
        }
    }

    /// <summary>
    /// Sends a purchase request for the product id stored on the clicked button.
    /// </summary>
    private void OnClickRechargeList(DisplayNode sender)
    {
        //发送购买请求
        int tempId = (sender as UETextButton).UserTag;
        PurchaseSystem purchaseSystem = GameSystem.GetGameSystem<PurchaseSystem>();
        purchaseSystem.SendPurchaseRequest(tempId);
    }

    /// <summary>
    /// 特权入口
    /// </summary>
    private void CreatePrivilegeList()
    {
        if (mPrivilegeCanvas == null)
        {
            this.mPrivilegeCanvas = this.mRoot.GetUI("Cvs_tequanmiaoshu") as UECanvas;
            this.mPrivilegeCanvas.RemoveFromParent(false);
        }

        // The pool has three page canvases, recycled by SendPrivilegeChild and GetPrivilegeChild.
        for (int i = 1; i <= 3; i++)
        {
            UECanvas tempcanvas = mPrivilegeCanvas.Clone() as UECanvas;
            tempcanvas.Visible = true;
            m_ScrPrivilegeList.Add(tempcanvas);
        }

        m_ScrPrivilegeList.ForEach(i =>
        {
            m_PrivilegeList.Add(i);
        });
    }

    /// <summary>
    /// Sets up a horizontal, paged pane with one row and one column per privilege entry, and
    /// re-initializes it with the new count on every rebuild.
    /// </summary>
    private void InitPrivilegeScrollPan()
    {
        if (mPrivilegeScrollPan == null)
        {
            mPrivilegeScrollPan = mRoot.GetUI("Spn_tequanhuadong") as UEScrollPan;
            mPrivilegeScrollPan.ContentHeight = 50 * mPrivilegeCanvas.Height;
            mPrivilegeScrollPan.ContentWidth = mPrivilegeCanvas.Width;
            mPrivilegeScrollPan.OnChildEnterBounds = SendPrivilegeChild;
            mPrivilegeScrollPan.OnChildExitBounds = GetPrivilegeChild;
            //摆动后触发  
            mPrivilegeScrollPan.OnStop = StopPrivilegeChild;
            mPrivilegeScrollPan.OnStart = StartPrivilegeChild;
            mPrivilegeScrollPan.EnableScrollH = true;
            mPrivilegeScrollPan.EnableScrollV = false;
            mPrivilegeScrollPan.EnablePage = true;
            mPrivilegeScrollPan.Initialize(mPrivilegeCanvas.Width, mPrivilegeCanvas.Height, 1, this.privilegeList.Count);
        }
        else
        {
            mPrivilegeScrollPan.Initialize(mPrivilegeCanvas.Width, mPrivilegeCanvas.Height, 1, this.privilegeList.Count);
        }
    }

    private void GetPrivilegeChild(int gx, int gy, DisplayNode obj)
    {
        m_ScrPrivilegeList.Add(obj as UECanvas);
    }

    /// <summary>
    /// For the privilege pane the column index gx is the page number.
    /// </summary>
    private UECanvas SendPrivilegeChild(int gx, int gy)
    {
        if (m_ScrPrivilegeList.Count > 0 && gx < privilegeList.Count)
        {
            SetPrivilegeImg(gx);
            UECanvas obj = m_ScrPrivilegeList[0];
            m_ScrPrivilegeList.RemoveAt(0);
            return obj;
        }
        return null;
    }

    private void StartPrivilegeChild(DisplayNode sender)
    {
        SoundManager.GetInstance().PlaySound("s_fanye");
    }

    /// <summary>
    /// Reads the page the pane settled on, syncs the arrow and title labels to it, and unlocks the
    /// arrow buttons.
    /// </summary>
    private void StopPrivilegeChild(DisplayNode sender)
    {
        mVipIndex = (sender as UEScrollPan).GetCurrentPage();
        SetPrivilege(mVipIndex);
        SetVipTitleInfo(mVipIndex);
        isMove = false;
    }

    /// <summary>
    /// Writes the page's description into the canvas about to be handed out, the head of the free
    /// pool.
    /// </summary>
    private void SetPrivilegeImg(int index)
    {
        UETextBoxHtml text = m_ScrPrivilegeList[0].GetUI("html_tequanmiaoshu") as UETextBoxHtml;
        RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(text);
        RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(privilegeList[index].descLang, string.Empty, string.Empty, string.Empty, false);
        text.Enable = false;

    }

    /// <summary>
    /// A page with level 1 or lower hides the left arrow, and a page at vipLvMax hides the right
    /// one.
    /// </summary>
    private void SetPrivilege(int index)
    {
        if (privilegeList[index].level - 1 <= 0)
        {
            mLeftCanvas.Visible = false;
        }
        else
        {
            mLeftCanvas.Visible = true;
        }
        if (privilegeList[index].level == vipLvMax)
        {
            mRightCanvas.Visible = false;
        }
        else
        {
            mRightCanvas.Visible = true;
        }
    }

    /// <summary>
    /// Arrow labels show the neighbouring levels, so level 5 shows 4 and 6. The description fills a
    /// dictionary format string with needNum.
    /// </summary>
    private void SetVipTitleInfo(int index)
    {
        mLeftLabel.Text = (privilegeList[index].level - 1).ToString();
        mRightLabel.Text = (privilegeList[index].level + 1).ToString();
        UELabel vipNum = mRoot.GetUI("Txt_tequanbiaoti") as UELabel;
        vipNum.Text = privilegeList[index].level.ToString();

        UELabel needTxt = mRoot.GetUI("Txt_miaoshu") as UELabel;
        needTxt.Text = string.Format(ItemManager.getInstance.gameDictMap.getValue("VIPDesc", "gameDictMap1").getValue(1, "gameDictMap2"), privilegeList[index].needNum);
    }

    /// <summary>
    /// Item i goes into slot Cvs_libaowupin(i + 1) after slots 1 to 4 are emptied.
    /// </summary>
    private void SetItemInfo(List<GoodProp> itemList)
    {
        ClearItem();
        for (int i = 0; i < itemList.Count; i++)
        {
            MFItemNew itemNew = new MFItemNew(itemList[i].GetItemBaseByType());
            UECanvas cvs = mRoot.GetUI("Cvs_libaowupin" + (i + 1)) as UECanvas;
            cvs.AddChild(itemNew);
            itemNew.OnTouchClick = OnClickItem;
        }
    }

    private void OnClickItem(DisplayNode sender)
    {
        MFItemOP.ShowItemInfoBox((sender as MFItemNew).GetItemBaseInfo(), this.mRoot.Parent, null);
    }

    /// <summary>
    /// Moves one page back with animation and updates the labels at once; isMove stays set until
    /// StopPrivilegeChild runs.
    /// </summary>
    private void OnClickLeft(DisplayNode sender)
    {
        
        if (!isMove)
        {
            mVipIndex -= 1;
            mPrivilegeScrollPan.ShowAt(mVipIndex, 1, true);
            isMove = true;
            SetVipTitleInfo(mVipIndex);
            SetPrivilege(mVipIndex);
        }
    }

    private void OnClickRight(DisplayNode sender)
    {
        
        if (!isMove)
        {
            mVipIndex += 1;
            mPrivilegeScrollPan.ShowAt(mVipIndex, 1, true);
            isMove = true;
            SetVipTitleInfo(mVipIndex);
            SetPrivilege(mVipIndex);
        }
    }

    /// <summary>
    /// The page index plus one is sent as the VIP level.
    /// </summary>
    private void OnClickReceive(DisplayNode sender)
    {
        mSystem.VipRewardRequest((byte)(mVipIndex + 1));
    }

    private void ClearItem()
    {
        for (int i = 1; i <= 4; i++)
        {
            (mRoot.GetUI("Cvs_libaowupin" + i) as UECanvas).RemoveAllChildren(true);
        }
    }
    
    /// <summary>
    /// 获取时间
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public int GetRestTime(DateTime time)
    {
        long totalmilliseconds = (long)Math.Round((time - DateTime.Now).TotalMilliseconds, MidpointRounding.AwayFromZero);
        int resttime = (int)(totalmilliseconds * 0.001f);
        if (resttime < 0)
        {
            resttime = 0;
        }
        return resttime;
    }

 
    /// <summary>
    /// 剩余时间
    /// </summary>
    /// <param name="seconds"></param>
    private string FormattedTime(int seconds)
    {
        TimeSpan ts  = new TimeSpan(0, 0, seconds);
        if (ts.Days > 0)
        {
            return string.Format(ItemManager.getInstance.gameDictMap.getValue("VipSurplusDay", "gameDictMap1").getValue(1, "gameDictMap2"), ts.Days, ts.Hours);
        }
        if (ts.Hours > 0)
        {
            return string.Format(ItemManager.getInstance.gameDictMap.getValue("VipSurplusDay", "gameDictMap1").getValue(2, "gameDictMap2"), ts.Hours);
        }
        return string.Format(ItemManager.getInstance.gameDictMap.getValue("VipSurplusDay", "gameDictMap1").getValue(3, "gameDictMap2"), ts.Minutes);
    }
}
