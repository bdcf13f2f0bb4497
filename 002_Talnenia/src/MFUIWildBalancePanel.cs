/*
 * Builds two screens from GUI XML layouts. The result panel shows a win or lose banner and
 * per-player stat rows, switches the rows between two player lists, and sends return, share and
 * record requests to game systems. The leave panel asks to confirm leaving, scaling in on Show and
 * shrinking on Hide before it closes itself. Both hold the same item strip: a hidden prototype
 * canvas is cloned ten times into a pool, and the scroll pan takes a canvas from the pool when a
 * column enters view and gives it back when the column leaves.
 */
using System.Collections.Generic;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Action;


using CommonUI.Editor.UI;
using CommonUI.Editor;
using Talnenia.Net;


/// <summary>
/// 野外战场结算界面
/// </summary>
public class MFUIWildBalancePanel : MaskScreenUI
{
    /// <summary>
    /// Root of the loaded layout; every widget is found by name through it.
    /// </summary>
    private UERoot mRoot;

    /// <summary>
    /// Rows whose info id equals this value get the highlight color; together with mReportId it is
    /// sent with share and record requests.
    /// </summary>
    private long mPlayerId;
    private long mReportId;
    /// <summary>
    /// Chooses both which list the toggle shows next and which team color SetPlayerInfoList uses.
    /// </summary>
    private bool mIsViewSelf;

    private BattleBalanceSystem mSystem;

    private UEScrollPan mItemScrollPan;

    /// <summary>
    /// Row canvases found in the layout, at most five.
    /// </summary>
    private List<UECanvas> mPlayerList = new List<UECanvas>();
    private List<WildPlayerInfo> mSelfInfoList = new List<WildPlayerInfo>();
    private List<WildPlayerInfo> mOtherInfoList = new List<WildPlayerInfo>();

    /// <summary>
    /// Every cloned item canvas, kept so Dispose can reach the clones the scroll pan is holding.
    /// </summary>
    private List<UECanvas> m_ItemList = new List<UECanvas>();
    /// <summary>
    /// Free pool of item canvases not shown at the moment.
    /// </summary>
    private List<UECanvas> m_ScrItemList = new List<UECanvas>();
    /// <summary>
    /// Item data, one per scroll column.
    /// </summary>
    private List<GoodItemBase> mItemList = new List<GoodItemBase>();

    public MFUIWildBalancePanel() : base()
    {
        TouchStopHere = false;

        // Loading in the constructor builds the tree and runs Init, so all buttons are wired once
        // construction ends.
        LoadFile();
    }

    private void LoadFile()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/yewaizhanchang/ui_yewaijiesuan.gui.xml");
        // The panel takes the root's rectangle as its own bounds.
        Bounds = new CommonUI.Gemo.Rectangle2D(mRoot.Bounds);
        AddChild(mRoot);
        Init();
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_WildBalancePanel;
    }

    public override void Init()
    {
        // Looks up CVS_wanjia1 to CVS_wanjia5; a missing one is skipped, so later rows move down
        // to fill lower indices.
        for (int i = 1; i < 6; i++)
        {
            UECanvas canvas = mRoot.GetUI("CVS_wanjia" + i) as UECanvas;
            if (null != canvas)
            {
                mPlayerList.Add(canvas);
            }
        }

        // Button lookups use as without a null check, so each of these names must be in the layout
        // or the handler assignment throws NullReferenceException.
        UETextButton btn_return = mRoot.GetUI("Btn_back") as UETextButton;
        btn_return.OnTouchClick = OnClickReturn;

        UETextButton btn_share = mRoot.GetUI("Btn_fenxiang") as UETextButton;
        btn_share.OnTouchClick = OnClickShare;

        UETextButton btn_record = mRoot.GetUI("Btn_jilu") as UETextButton;
        btn_record.OnTouchClick = OnClickRecord;

        UETextButton btn_playback = mRoot.GetUI("Btn_huifang") as UETextButton;
        btn_playback.OnTouchClick = OnClickPlayback;

        UETextButton btn_close = mRoot.GetUI("guanbi") as UETextButton;
        btn_close.OnTouchClick = OnClickClose;

        UETextButton btn = mRoot.GetUI("Btn_qiehuan") as UETextButton;
        btn.OnTouchClick = OnClickView;
    }

	public override void Dispose()
	{
        // Item canvases, then row canvases, are taken off their parents and disposed, and their
        // lists set to null before the base class disposes.
        if (null != mItemScrollPan)
        {
            mItemScrollPan = null;
        }

        for (int i = 0; i < m_ScrItemList.Count; i++)
        {
            m_ScrItemList[i].RemoveFromParent(false);
            m_ScrItemList[i].Dispose();
        }
        if (null != m_ScrItemList)
        {
            m_ScrItemList.Clear();
            m_ScrItemList = null;
        }

        for (int i = 0; i < m_ItemList.Count; i++)
        {
            m_ItemList[i].RemoveFromParent(false);
            m_ItemList[i].Dispose();
        }
        if (null != m_ItemList)
        {
            m_ItemList.Clear();
            m_ItemList = null;
        }

        if (null != mItemList)
        {
            mItemList.Clear();
            mItemList = null;
        }

        for (int i = 0; i < mPlayerList.Count; i++)
        {
            mPlayerList[i].RemoveFromParent(false);
            mPlayerList[i].Dispose();
        }
        if (null != mPlayerList)
        {
            mPlayerList.Clear();
            mPlayerList = null;
        }

		base.Dispose();
	}

    private void OnClickClose(DisplayNode sender)
    {
        CloseSelf();
    }


    private void OnClickReturn(DisplayNode sender)
    {
        PVPSystem pvpSystem = GameSystem.GetGameSystem<PVPSystem>();
        // The return request is sent before the panel closes.
        pvpSystem.PVPReturnRequest();
        CloseSelf();
    }
    private void OnClickShare(DisplayNode sender)
    {
        RecordSystem recordSystem = GameSystem.GetGameSystem<RecordSystem>();
        // Share and record both pass the player and report ids held by this panel.
        recordSystem.RecordShareRequest(mPlayerId, mReportId);
    }
    private void OnClickRecord(DisplayNode sender)
    {
        RecordSystem recordSystem = GameSystem.GetGameSystem<RecordSystem>();
        recordSystem.RecordDetailRequest(mPlayerId, mReportId);
    }
    private void OnClickPlayback(DisplayNode sender)
    {
        // Playback only shows the not-open notice.
        MFUIAlertManager.Instance.ShowNotifyView(TextConstant.GetValue(TextConstantName.NO_OPEN), 1, null);
    }
    private void OnClickView(DisplayNode sender)
    {
        UETextButton btn = sender as UETextButton;
        // The flag flips before SetPlayerInfoList runs, because that method reads it to pick the
        // row color.
        if (!mIsViewSelf)
        {
            mIsViewSelf = true;
            SetPlayerInfoList(mOtherInfoList);

            mRoot.GetUI("Img_hongfangditu").Visible = false;
            mRoot.GetUI("Img_lanfangditu").Visible = true;
            btn.SetButtonText(TextConstant.GetValue(TextConstantName.GUILD_FIGHT_SHOWSELF));
        }
        else
        {
            mIsViewSelf = false;
            SetPlayerInfoList(mSelfInfoList);

            mRoot.GetUI("Img_hongfangditu").Visible = true;
            mRoot.GetUI("Img_lanfangditu").Visible = false;
            btn.SetButtonText(TextConstant.GetValue(TextConstantName.GUILD_FIGHT_SHOWOTHER));
        }
    }

    private void ShowResult(byte result)
    {
        UEImageBox img = null;
        // A result of 1 shows the win canvas and 2 the lose canvas; any other value leaves both
        // hidden and plays nothing.
        if (result == 1)
        {
            mRoot.GetUI("Cvs_win").Visible = true;
            img = mRoot.GetUI("Img_win") as UEImageBox;
        }
        else if (result == 2)
        {
            mRoot.GetUI("Cvs_lose").Visible = true;
            img = mRoot.GetUI("Img_lose") as UEImageBox;
        }

        if (null != img)
        {
            PlayEffect(img);
        }
    }

    private void PlayEffect(UEImageBox img)
    {
        img.PlayAnimate(0, 1, null);
    }

    private void SetEnergyNum(int num)
    {
        UELabel lbl = mRoot.GetUI("Txt_num1") as UELabel;
        lbl.Text = num.ToString();
    }

    private void SetGoldNum(int num)
    {
        UELabel lbl = mRoot.GetUI("Txt_num2") as UELabel;
        lbl.Text = num.ToString();
    }

    private void SetPlayerInfoList(List<WildPlayerInfo> infoList)
    {
        uint textColor = 0;

        // First pass blanks every row to dashes in the current team color, so rows with no entry
        // in the list do not keep data from the previous list.
        for (int i = 0; i < mPlayerList.Count; i++)
        {
            if (!mIsViewSelf)
            {
                // Team color when mIsViewSelf is false; 0x2DB3D5FF is used when it is true.
                textColor = 0xB12C2CFF;
            }
            else
            {
                textColor = 0x2DB3D5FF;
            }
            SetPlayerInfo(mPlayerList[i], textColor);
        }

        // Second pass fills rows in list order; a list longer than mPlayerList makes
        // mPlayerList[i] throw ArgumentOutOfRangeException. Example: three entries fill rows 0 to
        // 2, and rows 3 and 4 keep their dashes.
        for (int i = 0; i < infoList.Count; i++)
        {
            if (infoList[i].id == mPlayerId)
            {
                textColor = 0xFFFF99FF;
            }
            else if (infoList[i].line == 1)
            {
                if (!mIsViewSelf)
                {
                    textColor = 0xB12C2CFF;
                }
                else
                {
                    textColor = 0x2DB3D5FF;
                }
            }
            else
            {
                textColor = 0x757575FF;
            }
            SetPlayerInfo(mPlayerList[i], textColor, infoList[i]);
        }
    }

    private void SetPlayerInfo(UECanvas canvas, uint color, WildPlayerInfo info = null)
    {
        UELabel lblName = canvas.GetUI("Txt_name") as UELabel;
        // A null info writes dash placeholders into all five labels and leaves the row's click
        // data alone.
        if (null == info)
        {
            lblName.Text = "------";
        }
        else 
        {
            lblName.Text = info.name;
        }
        lblName.SetTextColor(color);

        UELabel lblLevel = canvas.GetUI("Txt_level") as UELabel;
        if (null == info)
        {
            lblLevel.Text = "----";
        }
        else
        {
            lblLevel.Text = info.lv.ToString();
        }
        lblLevel.SetTextColor(color);

        UELabel lblKill = canvas.GetUI("Txt_jisha") as UELabel;
        if (null == info)
        {
            lblKill.Text = "----";
        }
        else
        {
            // Kills and deaths share one label, for example 5 and 2 shows as "5/2".
            lblKill.Text = info.killPlayer+"/"+info.deadNum;
        }
        lblKill.SetTextColor(color);

        UELabel lblBoss = canvas.GetUI("Txt_yeguai") as UELabel;
        if (null == info)
        {
            lblBoss.Text = "----";
        }
        else
        {
            lblBoss.Text = info.killMonster.ToString();
        }
        lblBoss.SetTextColor(color);

        UELabel lblBuild = canvas.GetUI("Txt_jianzhu") as UELabel;
        if (null == info)
        {
            lblBuild.Text = "----";
        }
        else
        {
            lblBuild.Text = info.destroyBuild.ToString();
        }
        lblBuild.SetTextColor(color);

        if (null != info)
        {
            // The id is stored on the canvas so OnClickPlayer can read it back from the sender.
            canvas.UserData = info.id;
            canvas.OnTouchClick = OnClickPlayer;
        }
    }

    private void OnClickPlayer(DisplayNode sender)
    {
        // Reads back the id stored by SetPlayerInfo and opens that character's view with
        // PANEL_TYPE.NONE.
        int pid = (int)((UECanvas)sender).UserData;
        LookUpCharactorSystem sys = GameSystem.GetGameSystem<LookUpCharactorSystem>();
        sys.Look(pid, PANEL_TYPE.NONE);
    }

    private void CreateItemList()
    {
        // The prototype stays hidden and only serves as the template for the ten visible clones.
        UECanvas proto = mRoot.GetUI("img_tubiao") as UECanvas;
        proto.Visible = false;
        for (int i = 1; i <= 10; i++)
        {
            UECanvas itemProto = proto.Clone() as UECanvas;
            itemProto.Visible = true;
            m_ScrItemList.Add(itemProto);
        }
        // The same canvas references go into m_ItemList, so disposal still reaches a clone after
        // it leaves the pool.
        m_ScrItemList.ForEach(i => m_ItemList.Add(i));
    }

    private void InitItemScrollPan()
    {
        // The first call takes its cell size from the prototype, hooks the enter and exit
        // callbacks and sets up one row with one column per item; later calls only reset the
        // column count.
        if (null == mItemScrollPan)
        {
            UECanvas proto = mRoot.GetUI("img_tubiao") as UECanvas;
            mItemScrollPan = (UEScrollPan)mRoot.GetUI("huadongkuang");
            mItemScrollPan.ContentHeight = proto.Height;
            mItemScrollPan.ContentWidth = proto.Width;
            mItemScrollPan.OnChildEnterBounds = SendItemChild;
            mItemScrollPan.OnChildExitBounds = GetItemChild;
            mItemScrollPan.Initialize(proto.Width, proto.Height, 1, mItemList.Count);
        }
        else
        {
            mItemScrollPan.SetColumns(mItemList.Count, true);
        }
    }
    /// <summary>
    /// A canvas scrolled out of view goes back into the pool for reuse.
    /// </summary>
    private void GetItemChild(int gx, int gy, DisplayNode obj)
    {
        m_ScrItemList.Add(obj as UECanvas);
    }
    private UECanvas SendItemChild(int gx, int gy)
    {
        // A canvas is handed out only while the pool has one and the column has an item; otherwise
        // null is returned.
        if (m_ScrItemList.Count > 0 && gx < mItemList.Count)
        {
            // SetItemInfo fills m_ScrItemList[0], which must happen before that same entry is
            // taken off the pool on the next lines.
            SetItemInfo(gx);
            UECanvas canvas = m_ScrItemList[0];
            m_ScrItemList.RemoveAt(0);
            return canvas;
        }
        return null;
    }

    private void SetItemInfo(int index)
    {
        UECanvas canvas = m_ScrItemList[0];
        MFItemNew item = new MFItemNew(mItemList[index]);
        // Old item views are removed first, so a reused canvas holds only the item for its new
        // column.
        canvas.RemoveAllChildren(true);
        item.OnTouchClick = OnClickItem;
        canvas.AddChild(item);
    }

    private void OnClickItem(DisplayNode sender)
    {
        MFItemNew item = sender as MFItemNew;
        // The info box opens under the root's parent; when one comes back, its type is set to
        // eNone.
        MFItemInfoBase info = MFItemOP.ShowItemInfoBox(item.GetItemBaseInfo(), mRoot.Parent);
        if (null != info)
        {
            info.SetType(MFItemInfoBase.PanelType.eNone);
        }
    }
}

/// <summary>
/// 野外战场退出界面
/// </summary>
public class MFUIWildLeavePanel : MFUIFormBase
{
    /// <summary>
    /// Root of the leave layout; its position is set to the screen center in LoadFile.
    /// </summary>
    private UERoot mRoot;

    private UEScrollPan mItemScrollPan;

    private List<UECanvas> m_ItemList = new List<UECanvas>();
    private List<UECanvas> m_ScrItemList = new List<UECanvas>();
    /// <summary>
    /// Item data, one per scroll column, read by the same pool and scroll logic as the result
    /// panel.
    /// </summary>
    private List<GoodItemBase> mItemList = new List<GoodItemBase>();

    public MFUIWildLeavePanel()
        : base()
    {
        LoadFile();
    }
    private void LoadFile()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/yewaizhanchang/ui_yewaituichu.gui.xml");
        AddChild(mRoot);

        // The root sits at the screen center, and Init moves Cvs_tuichu back by half its size, so
        // the canvas center lands on the root origin. Example: width 400 gives X = -200.
        mRoot.X = MFUISystem.UIStage.SCREEN_WIDTH * 0.5f;
        mRoot.Y = MFUISystem.UIStage.SCREEN_HEIGHT * 0.5f;

        Init();
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_WildLeavePanel;
    }

    public override void Dispose()
    {
        // Item canvases are taken off their parents and disposed, and the lists set to null before
        // the base class disposes.
        if (null != mItemScrollPan)
        {
            mItemScrollPan = null;
        }

        for (int i = 0; i < m_ScrItemList.Count; i++)
        {
            m_ScrItemList[i].RemoveFromParent(false);
            m_ScrItemList[i].Dispose();
        }
        if (null != m_ScrItemList)
        {
            m_ScrItemList.Clear();
            m_ScrItemList = null;
        }

        for (int i = 0; i < m_ItemList.Count; i++)
        {
            m_ItemList[i].RemoveFromParent(false);
            m_ItemList[i].Dispose();
        }
        if (null != m_ItemList)
        {
            m_ItemList.Clear();
            m_ItemList = null;
        }

        if (null != mItemList)
        {
            mItemList.Clear();
            mItemList = null;
        }
		base.Dispose();
	}

    public override void Init()
    {
        mRoot.GetUI("img_tubiao").Visible = false;

        mRoot.GetUI("Btn_close").OnTouchClick = OnClickClose;
        mRoot.GetUI("queding").OnTouchClick = OnClickConfirm;

        UECanvas canvas = mRoot.GetUI("Cvs_tuichu") as UECanvas;
        canvas.X = -canvas.Width * 0.5f;
        canvas.Y = -canvas.Height * 0.5f;
    }

    private void SetEnergyNum(int num)
    {
        UELabel lbl = mRoot.GetUI("Txt_num1") as UELabel;
        lbl.Text = num.ToString();
    }

    private void SetGoldNum(int num)
    {
        UELabel lbl = mRoot.GetUI("Txt_num2") as UELabel;
        lbl.Text = num.ToString();
    }

    private void OnClickClose(DisplayNode sender)
    {
        // Closing puts the battle HUD back; confirming calls PVPLeave instead. Both go through the
        // animated Hide.
        Hide();
        BattleAPI.ShowHud(true);
    }

    private void OnClickConfirm(DisplayNode sender)
    {
        Hide();
        BattleAPI.PVPLeave();
    }

    private void CreateItemList()
    {
        UECanvas proto = mRoot.GetUI("img_tubiao") as UECanvas;
        proto.Visible = false;
        for (int i = 1; i <= 10; i++)
        {
            UECanvas itemProto = proto.Clone() as UECanvas;
            itemProto.Visible = true;
            m_ScrItemList.Add(itemProto);
        }
        m_ScrItemList.ForEach(i => m_ItemList.Add(i));
    }

    private void InitItemScrollPan()
    {
        if (null == mItemScrollPan)
        {
            UECanvas proto = mRoot.GetUI("img_tubiao") as UECanvas;
            mItemScrollPan = (UEScrollPan)mRoot.GetUI("huadongkuang");
            mItemScrollPan.ContentHeight = proto.Height;
            mItemScrollPan.ContentWidth = proto.Width;
            mItemScrollPan.OnChildEnterBounds = SendItemChild;
            mItemScrollPan.OnChildExitBounds = GetItemChild;
            mItemScrollPan.Initialize(proto.Width, proto.Height, 1, mItemList.Count);
        }
        else
        {
            mItemScrollPan.SetColumns(mItemList.Count, true);
        }
    }
    private void GetItemChild(int gx, int gy, DisplayNode obj)
    {
        m_ScrItemList.Add(obj as UECanvas);
    }
    private UECanvas SendItemChild(int gx, int gy)
    {
        if (m_ScrItemList.Count > 0 && gx < mItemList.Count)
        {
            SetItemInfo(gx);
            UECanvas canvas = m_ScrItemList[0];
            m_ScrItemList.RemoveAt(0);
            return canvas;
        }
        return null;
    }

    private void SetItemInfo(int index)
    {
        UECanvas canvas = m_ScrItemList[0];
        MFItemNew item = new MFItemNew(mItemList[index]);
        canvas.RemoveAllChildren(true);
        item.OnTouchClick = OnClickItem;
        canvas.AddChild(item);
    }

    private void OnClickItem(DisplayNode sender)
    {
        MFItemNew item = sender as MFItemNew;
        MFItemInfoBase info = MFItemOP.ShowItemInfoBox(item.GetItemBaseInfo(), mRoot.Parent);
        if (null != info)
        {
            info.SetType(MFItemInfoBase.PanelType.eNone);
        }
    }

    public override void Show()
    {
        Enable = true;

        // Opens from 0.1 scale to full size over 0.2 s with ease-out.
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction act = new ScaleAction();
        act.ScaleX = 1.0f;
        act.ScaleY = 1.0f;
        act.Duration = 0.2f;
        act.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_OUT;
        mRoot.AddAction(act);
    }

    public override void Hide()
    {

        // Enable is cleared at once, before the 0.3 s shrink plays.
        Enable = false;

        // Scale is reset to 1 first, so the shrink always starts from full size, even if the Show
        // animation is still running.
        mRoot.ScaleX = mRoot.ScaleY = 1.0f;
        ScaleAction act = new ScaleAction();
        act.ScaleX = 0.1f;
        act.ScaleY = 0.1f;
        act.Duration = 0.3f;
        act.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_OUT;
        // CloseSelf runs only when the shrink finishes, through HideCallBack.
        act.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(act);

    }

    protected override void HideCallBack(IActionCompment sender)
    {
        CloseSelf();
    }
}
