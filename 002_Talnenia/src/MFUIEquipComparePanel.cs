/*
 * Shows a centered popup that compares two equipment items side by side, each in an
 * EquipInfoCompmentNew, with up to three action buttons below them. Callers fill it with
 * SetCompareData, which sizes the layout and starts the scale-in animation, and then with SetType,
 * which picks the visible buttons and stores the callbacks they fire. A button press runs its
 * callback and then closes the panel. Closing clears the button callbacks at once. The callback
 * from SetCloseCallBack runs only when the shrink animation ends and is then dropped.
 */
using CommonUI.Editor.UI;
using CommonUI.Action;
using CommonUI.Editor;
using CommonUI.Node;
using CommonUI.Gemo;
using Talnenia;
using System;
public class MFUIEquipComparePanel : MaskLayerUI
{
    /// <summary>
    /// Runs from HideCallBack after the hide animation ends, then set to null, so it fires at most
    /// once per SetCloseCallBack.
    /// </summary>
    protected MFUIEquipComparePanelClickEventHandle CloseCallBack;
    
    /// <summary>
    /// Shared by the left and the center button; set by SetType and cleared whenever the panel
    /// closes or is disposed.
    /// </summary>
    protected MFUIEquipComparePanelClickEventHandle BtnClickCallBack1;
    /// <summary>
    /// Right-button callback; it stays null when SetType gets no right-hand callback.
    /// </summary>
    protected MFUIEquipComparePanelClickEventHandle BtnClickCallBack2;

    private UERoot mRoot;

    private UETextButton mBtnClose;
    private EquipInfoCompmentNew mGroup1;
    private EquipInfoCompmentNew mGroup2;
    private UECanvas mMainCanvas;

    private UETextButton mBtnLeft;
    private UETextButton mBtnRight;
    private UETextButton mBtnCenter;

    private float mAddHeight = 70f;
    public MFUIEquipComparePanel():base()
	{
        TouchStopHere = true;
        Enable = true;
        LoadFile();
    }
    private void LoadFile()
    {
        mRoot = HeroUIEditor.HInstance.CreateFromFile("/ui_edit/xml/tips/UI_zbxxdb.gui.xml") as UERoot;
        AddChild(mRoot);
        // Bounds cover the whole screen and the root sits at its middle, so SetCompareData can
        // center the canvas with negative half offsets.
        this.Bounds = new Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);
        mRoot.X = this.Bounds.width * 0.5f;
        mRoot.Y = this.Bounds.height * 0.5f;
        FindCompment();
    }

    private void FindCompment()
    {
        mMainCanvas = mRoot.GetUI("mainCanvas") as UECanvas;
        UECanvas subcanvas = mRoot.GetUI("subcanvas") as UECanvas;
		
        mBtnClose = mRoot.GetUI("close") as UETextButton;
        mBtnClose.OnTouchClick = OnBtnCloseClick;

        mGroup1 = new EquipInfoCompmentNew();
        mGroup2 = new EquipInfoCompmentNew();

         // Shifts the second column right by one group width so the two items sit side by side;
         // SetCompareData later sizes the canvas to exactly two widths.
         mGroup2.X = mGroup2.X + mGroup2.Bounds.width;

         // Both groups are inserted at index 0, ahead of any children the canvas already holds
         // from the layout file.
         mMainCanvas.AddChildAt(mGroup1, 0);
         mMainCanvas.AddChildAt(mGroup2, 0);

        mBtnLeft = mRoot.GetUI("Btn_left") as UETextButton;
        mBtnRight = mRoot.GetUI("Btn_right") as UETextButton;
        mBtnCenter = mRoot.GetUI("Btn_center") as UETextButton;


        mBtnLeft.OnTouchClick = OnBtn1Click;
        mBtnRight.OnTouchClick = OnBtn2Click;
        // The center button shares OnBtn1Click, so it fires the left-hand callback given to
        // SetType.
        mBtnCenter.OnTouchClick = OnBtn1Click;


        mRoot.TouchPassHere = true;
        mMainCanvas.TouchPassHere = true;

    }
	
	public override void Dispose ()
	{
        // Runs before the groups are set to null, because ClearInternalDelegate needs them to hide
        // their suit panels.
        ClearInternalDelegate();

        mRoot = null;
        mGroup1 = null;
        mGroup2 = null;
        mBtnClose = null;
        mMainCanvas = null;
        CloseCallBack = null;

        mBtnLeft = null;
        mBtnRight = null;
        mBtnCenter = null;

        base.Dispose();
	}



    /// <summary>
    /// Runs the callback first, then closes; the close clears the callbacks, so they cannot fire
    /// again until SetType sets them anew.
    /// </summary>
    void OnBtn1Click(DisplayNode sender)
    {
        if (BtnClickCallBack1 != null)
        {
            BtnClickCallBack1(this);
        }

        OnBtnCloseClick(sender);
    }

    void OnBtn2Click(DisplayNode sender)
    {
        if (BtnClickCallBack2 != null)
        {
            BtnClickCallBack2(this);
        }
        OnBtnCloseClick(sender);
    }

    /// <summary>
    /// Only starts the shrink animation and drops the button callbacks; the close callback and the
    /// rest of the teardown wait for HideCallBack.
    /// </summary>
    void OnBtnCloseClick(DisplayNode sender)
    {
        Hide();
        ClearInternalDelegate();
    }

    void ClearInternalDelegate()
    {
        BtnClickCallBack2 = null;
        BtnClickCallBack1 = null;
        if(mGroup1 != null)
        {
            mGroup1.HideSuitPanel();
        }
        if (mGroup2 != null)
        {
            mGroup2.HideSuitPanel();
        }
    }

    /// <summary>
    /// A non-null item shows its group and a null one hides it. The combat tag compares c1 with c2,
    /// so it is set only when both exist. ResetBtnPosition runs after each group, so when c2 is
    /// given the buttons follow the right group's height.
    /// </summary>
    public void SetCompareData(ItemBase c1, bool isCharEquip1, ItemBase c2, bool isCharEquip2)
    {
        if (c1 != null)
        {
            mGroup1.Visible = true;
            mGroup1.SetSuitDir(EquipInfoCompmentNew.SUIT_DIR.Left);
            mGroup1.SetEquipInfo(c1);
            mGroup1.SetIsCharacterEquip(isCharEquip1);
            mGroup1.SetBtnHeight(false);
            ResetBtnPosition(mGroup1.Bounds.height);
        }
        else
        {
            mGroup1.Visible = false;
            
        }
        if (c2 != null)
        {
            mGroup2.Visible = true;
            mGroup2.SetSuitDir(EquipInfoCompmentNew.SUIT_DIR.Right);
            mGroup2.SetEquipInfo(c2);
            mGroup2.SetIsCharacterEquip(isCharEquip2);
            if (c1 != null)
            {
                mGroup2.SetCombatTag(c1, c2);
            }
            mGroup2.SetBtnHeight(false);
            ResetBtnPosition(mGroup2.Bounds.height);
        }
        else
        {
            mGroup2.Visible = false;
        }

        // With the right group hidden, only the left height counts, even when the left group is
        // hidden too.
        float maxheight = 0;
        if(!mGroup2.Visible)
        {
            maxheight = mGroup1.Bounds.height;
        }
        else
        {
            maxheight = Math.Max(mGroup1.Bounds.height, mGroup2.Bounds.height);
        }

        // The canvas is always two left-group widths wide, offset by minus half its size from the
        // centered root; a 300 by 400 group gives a 600 by 400 canvas at X -300, Y -200.
        mMainCanvas.setSize(mGroup1.Width * 2f, maxheight);
        mMainCanvas.X = -mMainCanvas.Width * 0.5f;
        mMainCanvas.Y = -mMainCanvas.Height * 0.5f;

        Show();
    }

    /// <summary>
    /// Grows the root from a tenth of its size to full size over showDuration with a back ease-out.
    /// </summary>
    public override void Show()
    {
        isShow = true;
        Enable = true;
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 1.0f;
        action.ScaleY = 1.0f;
        action.Duration = showDuration;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.BACK_EASEOUT;
        mRoot.AddAction(action);
    }

    /// <summary>
    /// Shrinks the root to a tenth over hideDuration; HideCallBack runs when the action finishes.
    /// </summary>
    public override void Hide()
    {
        isShow = false;
        mRoot.ScaleX = mRoot.ScaleY = 1.0f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 0.1f;
        action.ScaleY = 0.1f;
        action.Duration = hideDuration;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.EXPONENTIAL_EASEIN;
        action.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(action);
    }

    public void SetCloseCallBack(MFUIEquipComparePanelClickEventHandle callBack)
    {
        CloseCallBack = callBack;
    }

    protected override void HideCallBack(IActionCompment sender)
    {
        base.HideCallBack(sender);

        if (CloseCallBack != null)
        {
            CloseCallBack(this);
            CloseCallBack = null;
        }

        if(mGroup1 != null)
        {
            mGroup1.HideSuitPanel();
        }
        if (mGroup2 != null)
        {
            mGroup2.HideSuitPanel();
        }
    }

    /// <summary>
    /// All three buttons are hidden first, so a type with no case leaves none showing.
    /// SetCompareData calls SetBtnHeight(false) on both groups, so calling this afterwards keeps
    /// the right group's setting made below.
    /// </summary>
    public void SetType(MFItemInfoBase.PanelType type, MFUIEquipComparePanelClickEventHandle callBackLeft, MFUIEquipComparePanelClickEventHandle callBackRight = null)
    {
        mBtnRight.Visible = false;
        mBtnLeft.Visible = false;
        mBtnCenter.Visible = false;

        switch (type)
        {
            case MFItemInfoBase.PanelType.eLoad:
                mBtnCenter.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_ZB));
                mBtnCenter.Visible = true;
                break;
            case MFItemInfoBase.PanelType.eDecompositionAndLoad:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_FJ));
                mBtnLeft.Visible = true;
                mBtnRight.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_ZB));
                mBtnRight.Visible = true;
                break;
            case MFItemInfoBase.PanelType.eIdentify:
                mBtnCenter.Visible = true;
                mBtnCenter.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_JD));
                break;
            case MFItemInfoBase.PanelType.eAuction:
                mBtnCenter.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_PM));
                mBtnCenter.Visible = true;
                break;
            case MFItemInfoBase.PanelType.eCancelAuction:
                mBtnCenter.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_QXPM));
                mBtnCenter.Visible = true;
                break;
            case MFItemInfoBase.PanelType.eBidding:
                mBtnLeft.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_YKJ));
                mBtnLeft.Visible = true;
                mBtnRight.SetButtonText(TextConstant.GetValue(TextConstantName.WPXX_JB));
                mBtnRight.Visible = true;
                break;
            default:
                break;
        }
        BtnClickCallBack2 = callBackRight;
        BtnClickCallBack1 = callBackLeft;
        // For every type but eLoad, the right group gets its button height and the buttons move to
        // match its new height.
        if (type != MFItemInfoBase.PanelType.eLoad)
        {
            mGroup2.SetBtnHeight(true);
            ResetBtnPosition(mGroup2.Bounds.height);
        }
       
    }

    /// <summary>
    /// Puts all three buttons on one row 60 units above the given height; a height of 400 gives Y
    /// 340.
    /// </summary>
    void ResetBtnPosition(float height)
    {
        mBtnLeft.Y = height - 60;
        mBtnRight.Y = mBtnLeft.Y;
        mBtnCenter.Y = mBtnRight.Y;
    }

    public delegate void MFUIEquipComparePanelClickEventHandle(DisplayNode sender);
}
