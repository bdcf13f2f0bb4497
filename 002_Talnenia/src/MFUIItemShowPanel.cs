/*
 * A confirmation dialog that lists items in a horizontal scroll list, with confirm and cancel
 * buttons. SetItemInfo copies the item list, builds or resets the scroll list, shows the panel and
 * picks one of two title labels. The scroll list fills each cell through CallBack, which reads
 * mItemList by index, so the list must be filled before SetScrollPan runs. Confirm calls the
 * callback, hides the panel and then drops the callback; cancel only hides.
 */
using System.Collections.Generic;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;

public class MFUIItemShowPanel: MaskLayerUI
{
    public delegate void ClickEventHandle(DisplayNode sender);
    /// <summary>
    /// Receives this panel as the sender.
    /// </summary>
    protected ClickEventHandle BtnClick;
    private UERoot mRoot;
    private UEScrollPanList mScrollPanList;
    /// <summary>
    /// The panel's own list; AddRange copies entries in, so later adds or removes on the caller's
    /// list do not change it.
    /// </summary>
    private List<ItemBase.ItemSimpleInfo> mItemList = new List<ItemBase.ItemSimpleInfo>();

    public MFUIItemShowPanel()
    {
        this.TouchStopHere = true;
        LoadFile();
    }

    private void LoadFile()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/tipsnew/ZhuangBeiFenJie.gui.xml");
        AddChild(mRoot);
        
        // The bounds are set to the full screen first, so that centring the root below uses screen
        // size.
        Bounds = new CommonUI.Gemo.Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);
     
        mRoot.X = Bounds.width * 0.5f;
        mRoot.Y = Bounds.height * 0.5f;
        mRoot.TouchPassHere = true;
        FindCompment();
    }

    private void FindCompment()
    {
        // Shifts the canvas by half its size, centring it on the root.
        UECanvas cvs = mRoot.GetUI("daojushuxing") as UECanvas;
        cvs.X = -cvs.Width * 0.5f;
        cvs.Y = -cvs.Height * 0.5f;


        mRoot.GetUI("btn_queding").OnTouchClick = OnClickConfirm;
        mRoot.GetUI("btn_quxiao").OnTouchClick = OnClickCancel;

    }

    public override void Dispose()
    {
        if (mScrollPanList != null)
        {
            mScrollPanList.Clear();
            mScrollPanList = null;
        }
        mItemList.Clear();
        base.Dispose();
    }

    /// <summary>
    /// The callback is cleared only after it has run; cancel keeps it until the next SetItemInfo
    /// replaces it.
    /// </summary>
    private void OnClickConfirm(DisplayNode sender)
    {
        if (BtnClick != null)
        {
            BtnClick(this);
        }
        Hide();
        BtnClick = null;
    }

    private void OnClickCancel(DisplayNode sender)
    {
        Hide();
    }

    public void SetItemInfo(ITEMSHOW_TYPE type, List<ItemBase.ItemSimpleInfo> itemList, ClickEventHandle callBack)
    {
        BtnClick = callBack;
        // Must run before SetScrollPan, because CallBack indexes into mItemList.
        mItemList.Clear();
        mItemList.AddRange(itemList);
        SetScrollPan(mItemList.Count);
        Show();

        UELabel lbPetRemove = mRoot.GetUI("biaotimingcheng") as UELabel;
        UELabel lbPetReplace = mRoot.GetUI("biaotimingcheng2") as UELabel;

        // Both titles are hidden, then one is shown. PET_REMOVE shows "biaotimingcheng2" and any
        // other type shows "biaotimingcheng".
        lbPetRemove.Visible = false;
        lbPetReplace.Visible = false;
        if (type == ITEMSHOW_TYPE.PET_REMOVE)
        {
            lbPetReplace.Visible = true;
        }
        else
        {
            lbPetRemove.Visible = true;
        }
    }

    /// <summary>
    /// The scroll list is built on the first call, with the hidden "Cvs_fujiandaoju" canvas passed
    /// in as its cell. Later calls only reset the item count.
    /// </summary>
    private void SetScrollPan(int count)
    {
        if (mScrollPanList == null)
        {
            UEScrollPan pan = mRoot.GetUI("daoju_scrollpan") as UEScrollPan;
            UECanvas cvs = mRoot.GetUI("Cvs_fujiandaoju") as UECanvas;
            cvs.Visible = false;

            mScrollPanList = new UEScrollPanList(pan, cvs, ScrollPanType.HORIZONAL_PAN, count, CallBack, 10);
        }
        else
        {
            mScrollPanList.Reset(count);
        }
    }

    /// <summary>
    /// index is a position in mItemList. The icon canvas is emptied before the new icon is added,
    /// so refilling a cell does not stack icons. A number1 of 5 shows as "x5".
    /// </summary>
    private void CallBack(UECanvas cvs, int index)
    {
        MFItem icon = new MFItem(mItemList[index].itemIcon, mItemList[index].itemColor, "/Icon/");
        UECanvas iconCvs = cvs.GetUI("daoju_icon") as UECanvas;
        iconCvs.RemoveAllChildren(true);
        iconCvs.AddChild(icon);

        UELabel lbName = cvs.GetUI("daoju_name") as UELabel;
        lbName.Text = mItemList[index].itemName;

        UELabel lbNumber = cvs.GetUI("daoju_shuliang") as UELabel;
        lbNumber.Text = "x" + mItemList[index].number1;
    }

    public override void Show()
    {
        this.isShow = true;
        Enable = true;
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        CommonUI.Action.ScaleAction scale = new CommonUI.Action.ScaleAction();
        scale.ScaleX = 1;
        scale.ScaleY = 1;
        scale.Duration = showDuration;
        scale.TransitionsType = (int)CommonUI.Action.TransitionsType.BackEaseOut;
        // Unlike Hide, this also runs ShowCallBack when the scale-in animation finishes.
        scale.ActionFinishCallBack = ShowCallBack;
        mRoot.AddAction(scale);
    }

    public override void Hide()
    {
        this.isShow = false;

        mRoot.ScaleX = mRoot.ScaleY = 1f;
        CommonUI.Action.ScaleAction scale = new CommonUI.Action.ScaleAction();
        scale.ScaleX = 0.1f;
        scale.ScaleY = 0.1f;
        scale.Duration = hideDuration;
        scale.TransitionsType = (int)CommonUI.Action.TransitionsType.BackEaseIn;
        scale.ActionFinishCallBack = HideCallBack;

        mRoot.AddAction(scale);
    }
}
