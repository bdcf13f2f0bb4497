/*
 * Shows an equipment detail popup loaded from a UI layout file, with an EquipInfoCompmentNew
 * inserted into its main canvas and up to three action buttons below it. The constructor creates
 * the component first and then loads the layout, where FindCompment wires the buttons and records
 * their layout X positions. SetInfo fills the component and recenters the canvas. SetType picks
 * the button texts, visibility and positions from a PanelType and stores one or two callbacks.
 * Center and left clicks fire BtnClick1 and right clicks fire BtnClick2, after which the callbacks
 * are cleared and the panel shrinks away. SetInfo makes all three buttons invisible, so buttons
 * shown by an earlier SetType are hidden again.
 */
using CommonUI.Node;
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Gemo;

public class EquipInfoPanel : MFItemInfoBase
{
    private const string PATH = "";

    /// <summary>
    /// Buttons are placed this far above the component's bottom edge; for a component 400 high,
    /// SetType sets their Y to 340.
    /// </summary>
    public const float BTN_OFFSETY = 60;

    /// <summary>
    /// Created before the layout loads, because FindCompment inserts it as the first child of the
    /// main canvas.
    /// </summary>
    private EquipInfoCompmentNew mEquipCompment;
    private CommonUI.Editor.UI.UERoot mRoot;

    private CommonUI.Editor.UI.UECanvas mMainCvs;

    private CommonUI.Editor.UI.UETextButton mBtnClose;

    private CommonUI.Editor.UI.UETextButton mBtnLeft;

    private CommonUI.Editor.UI.UETextButton mBtnRight;

    private CommonUI.Editor.UI.UETextButton mBtnCenter;

    /// <summary>
    /// The three positions are read from the layout once in FindCompment and reused by SetType and
    /// the Position helpers.
    /// </summary>
    private float mPositionLeft;

    private float mPositionRight;

    private float mPositionMiddle;

    /// <summary>
    /// Read from the EquipItem in SetInfo(ItemBase).
    /// </summary>
    private int mIsIdentify;
    private PanelType mType;
    public EquipInfoPanel()
        :base()
    {
        this.TouchStopHere = true;
        // This order matters: FindCompment, reached through LoadFile, adds mEquipCompment to the
        // canvas, so the component must already exist.
        LoadCoreCompment();
        LoadFile();
    }

    public override void Dispose()
    {
        // Callbacks are dropped and the component's suit panel is hidden before the references are
        // released.
        ClearInternalDelegate();
        mEquipCompment = null;
        mRoot = null;
        mMainCvs = null;
        mBtnClose = null;
        mBtnLeft = null;
        mBtnRight = null;
        mBtnCenter = null;
        base.Dispose();
    }

    private void LoadFile()
    {
        mRoot = CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/tips/UI_zbxx.gui.xml") as CommonUI.Editor.UI.UERoot;
        // The panel's bounds cover the whole stage screen.
        Bounds = new Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);
        FindCompment();
        // The root sits at the screen center, and ResetMainCvsPosition shifts the canvas by half
        // the component size, which centers the component. For a 1280x720 screen and a 500x400
        // component, the root is at (640,360) and the canvas at (-250,-200).
        mRoot.X=Bounds.width*0.5f;
        mRoot.Y=Bounds.height*0.5f;
        AddChild(mRoot);
    }

    private void LoadCoreCompment()
    {
        mEquipCompment = new EquipInfoCompmentNew();
    }

    protected override void FindCompment()
    {
        mMainCvs = mRoot.GetUI("mainCanvas") as CommonUI.Editor.UI.UECanvas;
        mMainCvs.AddChildAt(mEquipCompment, 0);
        mBtnCenter = mRoot.GetUI("Btn_center") as CommonUI.Editor.UI.UETextButton;
        mBtnRight = mRoot.GetUI("Btn_right") as CommonUI.Editor.UI.UETextButton;
        mBtnLeft = mRoot.GetUI("Btn_left") as CommonUI.Editor.UI.UETextButton;
        mBtnClose = mRoot.GetUI("Btn_close") as CommonUI.Editor.UI.UETextButton;

        // Center and left share OnBtn1Click, so both trigger BtnClick1, while only the right
        // button triggers BtnClick2.
        mBtnCenter.OnTouchClick = OnBtn1Click;
        mBtnRight.OnTouchClick = OnBtn2Click;
        mBtnLeft.OnTouchClick = OnBtn1Click;
        mBtnClose.OnTouchClick = OnBtnCloseClick;

         mPositionLeft = mBtnLeft.X;
         mPositionRight=mBtnRight.X;
         mPositionMiddle = mBtnCenter.X;

         mRoot.TouchPassHere = true;
         mMainCvs.TouchPassHere = true;
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_EquipInfoPanel;
    }

    public override bool IsDynamicUI()
    {
        return false;
    }

    public override bool IsFullScreen()
    {
        return false;
    }
    /// <summary>
    /// Each callback fires at most once per SetType, because the callbacks are cleared right after
    /// the call and before the hide animation starts.
    /// </summary>
    private void OnBtn1Click(DisplayNode sender)
    {        
        if (BtnClick1 != null )
        {
            BtnClick1(this);
        }
        ClearInternalDelegate();
        Hide();
    }

    private void OnBtn2Click(DisplayNode sender)
    {
        if (BtnClick2 != null )
        {
            BtnClick2(this);
        }
        ClearInternalDelegate();
        Hide();
    }
    /// <summary>
    /// Also hides the component's suit panel, so every close path removes it.
    /// </summary>
    private void ClearInternalDelegate()
    {
        BtnClick1 = null;
        BtnClick2 = null;    
        if (mEquipCompment != null)
        {
            mEquipCompment.HideSuitPanel();
        }
    }
    /// <summary>
    /// Closing hides the panel without invoking either callback.
    /// </summary>
    private void OnBtnCloseClick(DisplayNode sender)
    {
        Hide();
        ClearInternalDelegate();        
    }
    /// <summary>
    /// An outside touch is handled like the close button before the base handling runs.
    /// </summary>
    protected override void OnCloseAreaTouch()
    {
        OnBtnCloseClick(null);
        base.OnCloseAreaTouch();
    }

    /// <summary>
    /// Enable is set at once, and the root then grows from 0.1 to full scale over showDuration with
    /// a BACK_OUT transition. ShowCallBack runs when the animation ends.
    /// </summary>
    public override void Show()
    {
        Enable = true;
         mRoot.ScaleX = mRoot.ScaleY = 0.1f;
         ScaleAction scaleAction1 = new ScaleAction();
         scaleAction1.ScaleX = 1f;
         scaleAction1.ScaleY = 1f;
         scaleAction1.Duration=showDuration;
         scaleAction1.TransitionsType = (int)CommonUI.Action.TransitionsType.BACK_OUT;
         scaleAction1.ActionFinishCallBack=ShowCallBack;
         mRoot.AddAction(scaleAction1);
    }

    /// <summary>
    /// This is the reverse of Show: Enable is cleared first, and then the root shrinks from 1 to
    /// 0.1 over hideDuration and calls HideCallBack.
    /// </summary>
    public override void Hide()
    {
        if (this == null || mRoot == null)
        {
            return;
        }
        Enable = false;
         mRoot.ScaleX = mRoot.ScaleY = 1f;
         ScaleAction scaleAction1 = new ScaleAction();
         scaleAction1.ScaleX = 0.1f;
         scaleAction1.ScaleY = 0.1f;
         scaleAction1.Duration = hideDuration;
         scaleAction1.TransitionsType = (int)CommonUI.Action.TransitionsType.BACK_IN;
         scaleAction1.ActionFinishCallBack=HideCallBack;
         mRoot.AddAction(scaleAction1);
    }

    /// <summary>
    /// Forwards to the base only, leaving the buttons and the component unchanged.
    /// </summary>
    public override void SetInfo(GoodItemBase itemInfo)
    {
        base.SetInfo(itemInfo);
    }

    /// <summary>
    /// itemInfo must be an EquipItem. Otherwise the as cast gives null and getIdentify throws.
    /// Buttons are hidden here and reappear only through a following SetType.
    /// </summary>
    public override void SetInfo(ItemBase itemInfo)
    {
        mBtnCenter.Visible = false;
        mBtnRight.Visible = false;
        mBtnLeft.Visible = false;

        if (mEquipCompment != null)
        {
            mEquipCompment.SetSuitDir(EquipInfoCompmentNew.SUIT_DIR.Right);
            mEquipCompment.SetEquipInfo(itemInfo);
        }
         EquipItem item=itemInfo as EquipItem;
        mIsIdentify=item.getIdentify();
        if(mIsIdentify==1)
        {
        }
        // The button-less height is set before the canvas is recentered. SetType switches it back
        // on for any type other than eOther.
        mEquipCompment.SetBtnHeight(false);

        ResetMainCvsPosition();
        base.SetInfo(itemInfo);
        
    }

    /// <summary>
    /// Must be called again whenever the component size changes, since the offset is taken from its
    /// current Bounds.
    /// </summary>
    private void ResetMainCvsPosition()
    {
        mMainCvs.X = -mEquipCompment.Bounds.width * 0.5f;
        mMainCvs.Y = -mEquipCompment.Bounds.height * 0.5f;
    }

    /// <summary>
    /// With no second callback, the right button only clears the state and hides the panel.
    /// </summary>
    public override void SetType(PanelType type, MFItemInfoBaseClickEventHandle callBack = null)
    {
        SetType(type, callBack, null);
        
    }

    public override  void SetType(PanelType type = PanelType.eOther, MFItemInfoBaseClickEventHandle callBack1 = null, MFItemInfoBaseClickEventHandle callBack2 = null)
    {
        // Left and right X values are restored before every layout so earlier positioning does not
        // carry over.
        mBtnLeft.X = mPositionLeft;
        mBtnRight.X = mPositionRight;
        mType = type;
        // Twelve types show only the center button at the middle position. eDecompositionAndLoad,
        // eBidding and eStrengthenAndUnLoad show a left and right pair. eOther and any type
        // without a case show no button. This switch never hides a button.
        switch (type)
        {
            case PanelType.eLoad:
                mBtnCenter.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_ZB));
                mBtnCenter.Visible = true;
                PositionToMiddle(mBtnCenter);
                break;
            case PanelType.eUnLoad:
                mBtnCenter.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_XX));
                mBtnCenter.Visible = true;
                PositionToMiddle(mBtnCenter);
                break;
            case PanelType.eShow:
                mBtnCenter.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_ZS));
                mBtnCenter.Visible = true;
                PositionToMiddle(mBtnCenter);
                break;
            case PanelType.eInherit:
                mBtnCenter.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_CC));
                mBtnCenter.Visible = true;
                PositionToMiddle(mBtnCenter);
                break;
            case PanelType.eDecompositionAndLoad:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_FJ));
                mBtnLeft.Visible = true;
                mBtnRight.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_ZB));
                mBtnRight.Visible = true;
                PositionToLeft(mBtnLeft);
                PosistionToRight(mBtnRight);
                break;
            case PanelType.eSophn:
                mBtnCenter.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_XL));
                mBtnCenter.Visible = true;
                PositionToMiddle(mBtnCenter);
                break;
            case PanelType.eIdentify:
                mBtnCenter.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_JD));
                mBtnCenter.Visible = true;
                PositionToMiddle(mBtnCenter);
                break;
            case PanelType.eAuction:
                mBtnCenter.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_PM));
                mBtnCenter.Visible = true;
                PositionToMiddle(mBtnCenter);
                break;
            case PanelType.eCancelAuction:
                mBtnCenter.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_QXPM));
                mBtnCenter.Visible = true;
                PositionToMiddle(mBtnCenter);
                break;
            case PanelType.eBidding:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_YKJ));
                mBtnLeft.Visible = true;
                mBtnRight.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_JB));
                mBtnRight.Visible = true;
                PositionToLeft(mBtnLeft);
                PosistionToRight(mBtnRight);
                break;
            case PanelType.eSubmit:
                mBtnCenter.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_TJ));
                mBtnCenter.Visible = true;
                PositionToMiddle(mBtnCenter);
                break;
            case PanelType.eAgain:
                mBtnCenter.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_ZTYC));
                mBtnCenter.Visible = true;
                PositionToMiddle(mBtnCenter);
                break;
            case PanelType.eStrengthenAndUnLoad:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_QH));
                mBtnLeft.Visible = true;
                mBtnRight.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_XX));
                mBtnRight.Visible = true;
                PositionToLeft(mBtnLeft);
                PosistionToRight(mBtnRight);
                break;
            case PanelType.eBuy:
                mBtnCenter.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_GM));
                mBtnCenter.Visible = true;
                PositionToMiddle(mBtnCenter);
                break;
            case PanelType.eConfirmForge:
                mBtnCenter.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_QRDZ));
                mBtnCenter.Visible = true;
                PositionToMiddle(mBtnCenter);
                break;
            default: 
            break;
        }
        // These replace any callbacks kept from an earlier SetType.
        BtnClick1 = callBack1;
        BtnClick2 = callBack2;

        // For a component 450 high after SetBtnHeight(true), all three buttons, hidden ones
        // included, get Y = 390, and the canvas is recentered for the new height.
        if (type != PanelType.eOther)
        {
            mEquipCompment.SetBtnHeight(true);

            float height = mEquipCompment.Bounds.height;
            mBtnCenter.Y = height - BTN_OFFSETY;
            mBtnLeft.Y = height - BTN_OFFSETY;
            mBtnRight.Y = height - BTN_OFFSETY;
            ResetMainCvsPosition();
        }
    }

    /// <summary>
    /// These helpers move a node to one of the X positions captured from the layout.
    /// </summary>
    private void PositionToLeft(DisplayNode node)
    {
        node.X = mPositionLeft;
    }

    private void PosistionToRight(DisplayNode node)
    {
        node.X =mPositionRight;
    }

    private void PositionToMiddle(DisplayNode node)
    {
        node.X = mPositionMiddle;
    }
}
