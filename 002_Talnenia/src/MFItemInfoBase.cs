/*
 * A base for item detail forms. It is a full-screen form whose background is a tinted, repeated
 * image mask sized to cover the stage at its largest scale. Tapping the mask plays the default
 * button sound and calls OnCloseAreaTouch, which hides the form unless a subclass overrides it.
 * The base class only stores item data and signing-day values; subclasses override SetInfo and
 * SetType to fill in text and set up buttons from a PanelType. A callback registered through
 * SetCloseCallBack runs once, after the hide animation finishes.
 */
using UnityEngine;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Display;
using CommonUI.Action;
using CommonUI.Layout;
using CommonUI.Editor;
using CommonUI.Gemo;
using CommonUI.Sound;
using CommonUI.Editor.UI;
using static MFUISystem;

public class MFItemInfoBase : MFUIFormBase
{
    /// <summary>
    /// eNone has the implicit value 0; the other members carry explicit codes that subclasses use
    /// to choose which buttons to show.
    /// </summary>
    public enum PanelType
    {
        eNone,
        eUse = 1,//使用
        eSell = 2,//出售
        eShow = 3,//详情
        eUnLoad = 4,//卸下
        eLoad = 5,//装备
        eStrengthen = 6,//强化
        eShowAndLoad = 7,
        eStrengthenAndUnLoad = 8,
        eLoadAndSell = 9,
        eRenewAndSell = 10,//续费出售
        eRenewAndUnLoad = 11,//续费卸载
        eWayFinding = 12,//精灵装备寻路
        eCompound = 13,//精灵装备合成
        eUpgradeAndDischarge = 14,//精灵装备升级卸载
        eCompoundAndInlay = 15,//精灵装备合成镶嵌
        eCompoundAndSell = 16,//精灵装备合成卸载

        eForgeAndSell = 17, //融合和卖出
        eForge = 18, //融合
        eConfirmForge = 19, //终级融合

        eSophn = 20, //使用 灵魄石
        eInherit = 21,
        eBuyAndTryOn = 22, //试穿和购买
        eBuy = 23, //购买购买
        eDecompositionAndLoad = 24, //分解(熔炼)和镶嵌/镶嵌精灵人身上的装备
        eIdentify = 25, //鉴定
        eAuction = 26, //拍卖
        eCancelAuction = 27, //取消拍卖
        eBidding = 28, //竞标
        eCell =29, //回收
        eSubmit = 30,//提交
        eAgain = 31,//被选中可提交状态
        eNull = 32,//不显示按钮
        eOther = 33,//其他
    }

    /// <summary>
    /// Click delegate used for the button slots and the close callback.
    /// </summary>
    public delegate void MFItemInfoBaseClickEventHandle(DisplayNode sender);
    protected MFItemInfoBaseClickEventHandle BtnClick1;
    protected MFItemInfoBaseClickEventHandle BtnClick2;
	protected MFItemInfoBaseClickEventHandle BtnClick3;
    protected MFItemInfoBaseClickEventHandle CloseCallBack;
    protected GoodItemBase mItemInfo;
    protected ItemBase mItemBaseInfo;


    private float mMaskW;
    private float mMaskH;
    private float mMaskOffsetX;
    private float mMaskOffsetY;

    public MFItemInfoBase()
    {
        TouchStopHere = true;
        // Taps on the form itself, outside any child that takes them, go to OnMaskClick.
        OnTouchClick = OnMaskClick;
        CreateMask();
    }

    private void OnMaskClick(DisplayNode sender)
    {
        SoundManager.GetInstance().PlaySound(SoundManager.GetInstance().GetDefaultBtnSound());
        OnCloseAreaTouch();
    }

    int signDay = 0;

    //签到领取物品索引 按天数
    public virtual void setSignDay(int day)
    {
        signDay = day;
    }

    public int getSignDay()
    {
        return signDay;
    }

    public virtual void SetInfo(GoodItemBase itemInfo)
    {
        this.mItemInfo = itemInfo;
    }

    public virtual void SetInfo(ItemBase itemInfo)
    {
        this.mItemBaseInfo = itemInfo;
    }

    public virtual ItemBase GetItemInfo()
    {
        return mItemBaseInfo;
    }

    public virtual GoodItemBase GetInfo()
    {
        return mItemInfo;
    }

    /// <summary>
    /// These overloads do nothing here; each subclass overrides them to set up its buttons and
    /// callbacks.
    /// </summary>
    public virtual void SetType(PanelType type, MFItemInfoBaseClickEventHandle callBack = null) { }
    public virtual void SetType(PanelType type, MFItemInfoBaseClickEventHandle callBack1,MFItemInfoBaseClickEventHandle callBack2) { }

    public override void Dispose()
    {
        BtnClick1 = null;
        BtnClick2 = null;
        mItemInfo = null;
        CloseCallBack = null;
        // The mask layout is created in the constructor, so it is normally present here and is
        // disposed before the base cleanup.
        if (mMaskLayout != null)
        {
            mMaskLayout.Dispose();
            mMaskLayout = null;
        }
        base.Dispose();
    }

    protected virtual void OnCloseAreaTouch()
    {
        Hide();
    }

    public override void Draw(Graphics g)
    {
        if (mMaskLayout != null)
        {
            // Push and pop keep the mask offset from leaking into later drawing.
            g.pushTransform();
            g.translate(mMaskOffsetX, mMaskOffsetY);
            mMaskLayout.Render(g, mMaskW, mMaskH);
            g.popTransform();
        }
    }

    private UILayout mMaskLayout;
    private void CreateMask()
    {
        mMaskLayout = new UILayout(UILayoutStyle.Style.STYLE_IMAGE_RETEATE);
        mMaskLayout.Color = TextConstant.TIPS_MASK_COLOR;
        Image img = MFUICommon.CreateImage("bg_common_inner_C", "/static/", ".png");
        if (img != null)
        {
            mMaskLayout.SetImage(img, UILayoutStyle.Style.STYLE_IMAGE_RETEATE, 20, null);
        }

        // The mask is the screen size times the largest stage scale, centred by a negative offset;
        // a 1280-wide screen at scale 1.5 gives 1920 wide with an X offset of -320.
        mMaskW = UIStage.SCREEN_WIDTH * UIStage.GetMaxStageScale();
        mMaskH = UIStage.SCREEN_HEIGHT * UIStage.GetMaxStageScale();
        mMaskOffsetX = (UIStage.SCREEN_WIDTH - mMaskW) * 0.5f;
        mMaskOffsetY = (UIStage.SCREEN_HEIGHT - mMaskH) * 0.5f;
    }

    public void SetCloseCallBack(MFItemInfoBaseClickEventHandle callBack)
    {
        this.CloseCallBack = callBack;
    }

    protected override void HideCallBack(IActionCompment sender)
    {
        // The base callback runs first, then the close callback runs and is cleared, so a later
        // hide does not fire it again.
        base.HideCallBack(sender);
        if (CloseCallBack != null)
        {
            CloseCallBack(this);
            CloseCallBack = null;
        }
    }
}
