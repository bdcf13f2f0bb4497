/*
 * Shows the player's mounts as a sorted, scrolling list of recycled rows and passes the selected
 * mount to a detail sub-panel. Mounts from RoleDataManager are sorted and copied into mMountDates.
 * The scroll pan pulls row canvases from a pool of seven clones through EnterMountChild and hands
 * them back through RemoveMountChild. Clicking a row sets mMonsterId, mMountInfo and
 * mPreSelectedCanvas. The MountsSystem response handlers then apply server results to mMountInfo
 * and rebuild the rows. Init must run first, because it fetches MountsSystem and hooks its
 * callbacks; UnInit unhooks them.
 */
using System;
using System.Collections.Generic;
using CommonUI.UI;
using CommonUI.Display;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.Gemo;
using CommonLang;

using JsonFx.Json;
using Talnenia.Net;

/// <summary>
/// When a guide is running, SetParent must be called before the mount list response arrives,
/// because HandleMountsEnter passes mParent to the tutorial.
/// </summary>
public class MFUIMountListPanel : MFUIFormBase
{
    /// <summary>
    /// Layout file loaded once in LoadFile; every UI name below is looked up inside it.
    /// </summary>
    private const string cRoothPathName = "/ui_edit/xml/mount/UI_mountzuo.gui.xml";
    /// <summary>
    /// Canvas that hosts the sub-panels ShowChild creates on first use.
    /// </summary>
    private string cShowLayerName = "Cvs_gongneng";
    /// <summary>
    /// Template row canvas; it stays hidden and is only cloned to fill the row pool.
    /// </summary>
    private const string cMountCanvas = "Cvs_huanshou";
    /// <summary>
    /// Toggle inside each row that marks the selected state; the same prefix plus a row number is
    /// also used as a temporary edit name, see EnterMountChild.
    /// </summary>
    private const string cBtnMountName = "Btn_choose";
    private const string cMountsScrollBoxName = "Spn_huadong";

    /// <summary>
    /// Scroll arrows, hidden at start and then set from the scroll position in StopMountScrollPan.
    /// </summary>
    private UEImageBox mImgArrowUp;
    private UEImageBox mImgArrowDown;

    private UERoot mRoot;
    private UECanvas mShowLayer;
    private UEScrollPan mMountScrollPan;
    private UECanvas mMountCanvas;
    /// <summary>
    /// Row canvas whose toggle is selected; it is cleared when that row scrolls out, so a recycled
    /// canvas is not taken as selected.
    /// </summary>
    private UECanvas mPreSelectedCanvas;
    /// <summary>
    /// Pool of row canvases not currently in view; EnterMountChild takes from the front and
    /// RemoveMountChild appends.
    /// </summary>
    private List<CommonUI.Editor.UI.UECanvas> mScrMountLists = new List<UECanvas>();
    /// <summary>
    /// Sorted copy of the role's mount list; row index gy in the scroll pan is an index into this
    /// list.
    /// </summary>
    private List<Mount> mMountDates = new List<Mount>();

    private MFUIMountDomesPanel mMFUIMountDomesPanel;
    private MFUIMountSkillPanel mMFUIMountSkillPanel;
    private MFUIMountStarPanel mMFUIMountStarPanel;
    private MFUIFormBase mSelectedMFUI;

    private bool mHasFindCompment = false;

	private MountsSystem mMountsSystem;

    /// <summary>
    /// Id of the selected mount; 0 means none, so the first row bound becomes the selection.
    /// </summary>
    private int mMonsterId = 0;
    /// <summary>
    /// Selected mount; the response handlers write server results into this object, so it must be
    /// the mount the request was sent for.
    /// </summary>
    private Mount mMountInfo;
    /// <summary>
    /// Mount being ridden, kept so that riding another mount can clear its action flag.
    /// </summary>
    private Mount mRideMount;

    private MFUIMountsPanel mParent;

    /// <summary>
    /// Set the first time more than six mounts are listed, so the down arrow is forced on only
    /// during that first build.
    /// </summary>
    private bool isInit;

	public MFUIMountListPanel()
    {
        LoadFile();
	}

	
	/// <summary>
	/// 加载界面
	/// </summary>
    private void LoadFile()
    {
        TouchStopHere = false;
        TouchPassHere = true;

        // The layout root is added before Init, because FindCompment and InitMountScrollPan look
        // up controls inside it.
        mRoot = UIEditor.Instance.CreateFromFile(cRoothPathName) as UERoot;
        AddChild(mRoot);

        Init();
    }

    public override void Init()
    {
        if (!mHasFindCompment)
            FindCompment();

        // Fills the row pool before any mount data exists; rows are bound to mounts only when the
        // scroll pan asks for them.
        InitMountScrollPan();

        mMountsSystem = GameSystem.GetGameSystem<MountsSystem>();
        // Each hook is set with a plain assignment, so it replaces any handler set before instead
        // of adding to it.
        mMountsSystem.OnMountsEnter = HandleMountsEnter;
        mMountsSystem.OnRideEvent = HandleRideMount;
        mMountsSystem.OnReBirthEvent = HandleReBirthMount;
        mMountsSystem.OnUpgradeEvent = HandleUpgradeMount;
        mMountsSystem.OnAdvancedEvent = HandleAdvancedMount;
        mMountsSystem.OnGetMountEvent = HandleGetMount;
        mMountsSystem.OnUpdateSpallEvent = HandleUpdateSpallEnter;
    }

    protected override void FindCompment()
    {
        mShowLayer = mRoot.GetUI(cShowLayerName) as UECanvas;
        this.mImgArrowUp = mRoot.GetUI("Img_shangfan") as UEImageBox;
        this.mImgArrowDown = mRoot.GetUI("Img_xiafan") as UEImageBox;
        mImgArrowUp.Visible = false;
        mImgArrowDown.Visible = false;
    }

	/// <summary>
	/// 是否动态资源
	/// </summary>
	public override bool IsDynamicUI()
	{
		return true;
	}

    public override bool IsFullScreen()
    {
        return true;
    }


    /// <summary>
    /// Sign returned by sortRule; with 1, the sort is ascending on every key.
    /// </summary>
    int result = 1;
    /// <summary>
    /// Comparison for List.Sort that checks, in order, the action flag, owned flag, can-compose
    /// flag, color, star, level and mount id. The first key that differs decides: it returns 1 when
    /// m1 is larger and -1 when smaller, and 0 only when every key is equal. For example, with
    /// equal action flags and only m1 owned, the result is 1, so m1 sorts after m2; after the
    /// Reverse in updateMountsList it comes ahead of m2.
    /// </summary>
    public int sortRule(Mount m1, Mount m2)
    {
        if (m1.getAction() > m2.getAction()) return result;
        if (m1.getAction() == m2.getAction())
        {
            if (m1.getHave() > m2.getHave()) return result;
            if (m1.getHave() == m2.getHave())
            {
                if (m1.getCanComp() > m2.getCanComp()) return result;
                if (m1.getCanComp() == m2.getCanComp())
                {
                    if (m1.getColor() > m2.getColor()) return result;
                    if (m1.getColor() == m2.getColor())
                    {
                        if (m1.getStar() > m2.getStar()) return result;
                        if (m1.getStar() == m2.getStar())
                        {
                            if (m1.getLevel() > m2.getLevel()) return result;
                            if (m1.getLevel() == m2.getLevel())
                            {
                                if (m1.getMountId() > m2.getMountId()) return result;
                                if (m1.getMountId() == m2.getMountId()) return 0;
                            }
                        }
                    }
                }
            }
        }
        return -result;
    }

    private void updateMountsList()
    {
        // Sorting ascending and then reversing gives descending order: the ridden mount first,
        // then owned mounts, then those that can be composed, then by color, star, level and id.
        RoleDataManager.getInstance().mountList.Sort(sortRule);
        RoleDataManager.getInstance().mountList.Reverse();
        // The items are copied rather than aliased, so later sorts of the role list do not reorder
        // rows already bound by index until this runs again.
        mMountDates.Clear();
        foreach (var item in RoleDataManager.getInstance().mountList)
        {
            mMountDates.Add(item);
        }
        bool enable = false;
        // CanGetFirstMount depends only on the first sorted mount; an empty list leaves it false.
        if (mMountDates.Count > 0)
            enable = getMountInfo(mMountDates[0]);
        mMountsSystem.CanGetFirstMount = enable;
    }

    /// <summary>
    /// Returns true only when the mount is not owned and its spall count has reached the compose
    /// spall count. For example, 40 against 40 gives true, while 39 gives false.
    /// </summary>
    private bool getMountInfo(Mount mountInfo)
    {
        if (mountInfo.getIsHave()) return false;
        int mountSpall = mountInfo.getMountSpall();
        int compSpall = mountInfo.getCompSpall();
        if (mountSpall >= compSpall)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Rebuilds the rows from fresh data; it runs when the mount list arrives, on spall updates,
    /// and after ride, rebirth and upgrade results.
    /// </summary>
    public void CreateMountScrollPan()
    {
        updateMountsList();

        // The first call binds the pan and sizes it to the template row with one column; later
        // calls only reset the row count and scroll to the selection.
        if (mMountScrollPan == null)
        {
            mMountScrollPan = mRoot.GetUI(cMountsScrollBoxName) as UEScrollPan;
            mMountScrollPan.OnChildEnterBounds = EnterMountChild;
            mMountScrollPan.OnChildExitBounds = RemoveMountChild;
            mMountScrollPan.OnStop = StopMountScrollPan;
            mMountScrollPan.EnableElasticity = true;
            // Initialize reads mMountCanvas, so InitMountScrollPan must already have run.
            mMountScrollPan.Initialize(mMountCanvas.Width, mMountCanvas.Height, mMountDates.Count, 1);
        }
        else
        {
            mMountScrollPan.SetRows(mMountDates.Count, true);
            int newIndex = 0;
            int mountCount = mMountDates.Count;
            for (int i = 0; i < mountCount; i++)
            {
                if (mMountDates[i].getMountId() == mMonsterId)
                {
                    newIndex = i;
                    break;
                }
            }
            // Scrolls so the selected mount stays in view, two rows below the top, or shows the
            // last six rows when it is among the last four. With 10 mounts, a selection at index 5
            // scrolls to row 3, and one at index 8 scrolls to row 4 (10 - 6). At index 2 or lower,
            // nothing moves.
            if (newIndex > 2)
            {
                if (newIndex > mountCount - 4)
                    newIndex = mountCount - 6;
                else
                    newIndex = newIndex - 2;
                mMountScrollPan.ShowAt(0, newIndex, false);
            }
        }

        // More than six mounts turns on the down arrow, only on the first build; after that,
        // StopMountScrollPan drives the arrows.
        if (!isInit && mMountDates.Count > 6)
        {
            isInit = true;
            mImgArrowDown.Visible = false;
            mImgArrowUp.Visible = false;
            mImgArrowDown.Visible = true;
        }
    }

    /// <summary>
    /// Runs when a row leaves the view: it clears the row's toggle, drops the row as the selection
    /// if it was one, and returns it to the pool for reuse.
    /// </summary>
    private void RemoveMountChild(int gx, int gy, CommonUI.Node.DisplayNode obj)
    {
        UECanvas canvas = obj as UECanvas;
        (canvas.GetUI(cBtnMountName) as UIToggleButton).IsSelect = false;
        if (mPreSelectedCanvas == canvas)
            mPreSelectedCanvas = null;
        mScrMountLists.Add(canvas);
    }

    /// <summary>
    /// Sets the arrows from where scrolling stopped: Bottom shows only the down arrow, Top only the
    /// up arrow, Middle both, and Full neither.
    /// </summary>
    private void StopMountScrollPan(DisplayNode sender)
    {
        UIScrollBase.ScrollPosition sp = (sender as UEScrollPan).GetScrollPosition();

        if (sp == UIScrollBase.ScrollPosition.Bottom)
        {
            this.mImgArrowUp.Visible = false;
            this.mImgArrowDown.Visible = true;
        }
        else if (sp == UIScrollBase.ScrollPosition.Top)
        {
            this.mImgArrowUp.Visible = true;
            this.mImgArrowDown.Visible = false;
        }
        else if (sp == UIScrollBase.ScrollPosition.Middle)
        {
            this.mImgArrowUp.Visible = true;
            this.mImgArrowDown.Visible = true;
        }
        else if (sp == UIScrollBase.ScrollPosition.Full)
        {
            this.mImgArrowUp.Visible = false;
            this.mImgArrowDown.Visible = false;
        }
    }

    /// <summary>
    /// 进入了新的Child
    /// </summary>
    private UECanvas EnterMountChild(int gx, int gy)
    {
        // Returns null when the pool is empty or the row has no mount, so at most seven rows can
        // be bound at once.
        if (mScrMountLists.Count > 0 && gy < mMountDates.Count)
        {
            UECanvas childCanvas = mScrMountLists[0];
            Mount mount = mMountDates[gy];
            // UserTag and UserData carry the row index and mount id to the click handlers, which
            // read them back to find the mount.
            childCanvas.UserTag = gy;
            childCanvas.UserData = mount.getMountId();
            // A recycled canvas may still carry the row-specific name given to its inner canvas at
            // the end of this method. This loop finds it by trying Btn_choose1 to Btn_chooseN for
            // N mounts, and restores the shared name so lookups by that name work again.
            for (int i = 0; i < mMountDates.Count; i++)
            {
                UECanvas myCanvas = childCanvas.GetUI(cBtnMountName + (i + 1)) as UECanvas;
                if (myCanvas != null)
                {
                    myCanvas.EditName = "Cvs_kezhaohuan";
                    break;
                }
            }
            setMountButtonInfo(childCanvas, mount);

            childCanvas.Enable = true;
            childCanvas.GetUI(cBtnMountName).Enable = false;
            childCanvas.GetUI("Cvs_xingji").Enable = false;

            // Records the ridden mount as rows are bound, so a later ride can clear its flag.
            if (mMountDates[gy].getIsAction())
            {
                mRideMount = mount;
            }

            // With no selection yet, the first row bound becomes selected. Otherwise only the row
            // with the remembered id is reselected when it scrolls back in, which also refreshes
            // the detail panel.
            if (mMonsterId == 0 || mMonsterId == mMountDates[gy].getMountId())
            {
                (childCanvas.GetUI(cBtnMountName) as UIToggleButton).IsSelect = true;
                mPreSelectedCanvas = childCanvas;
                mMountInfo = mMountDates[gy];
                mMonsterId = mMountInfo.getMountId();
                showMountDetial(mMountInfo);
            }
            
            // Gives the inner canvas a name unique to this row; the loop above undoes it when the
            // canvas is reused.
            UECanvas getCavans = childCanvas.GetUI("Cvs_kezhaohuan") as UECanvas;
            getCavans.EditName = cBtnMountName + (gy + 1);

            // The canvas is taken out of the pool only now, because setMountButtonInfo relies on
            // it still being at index 0.
            this.mScrMountLists.RemoveAt(0);
            return childCanvas;
        }
        return null;
    }

    /// <summary>
    /// Clones the hidden template seven times into the pool, wiring the row click and the inner get
    /// click; the first clone starts selected.
    /// </summary>
    private void InitMountScrollPan()
    {
        if (mMountCanvas == null)
        {
            mMountCanvas = mRoot.GetUI(cMountCanvas) as UECanvas;
            mMountCanvas.Visible = false;
        }


        // Seven is the pool size, which caps how many rows the scroll pan can have bound at once.
        for (int i = 0; i < 7; i++)
        {
            UECanvas newCanvas = mMountCanvas.Clone() as UECanvas;

            newCanvas.Visible = true;
            newCanvas.Enable = true;
            newCanvas.OnTouchClick = OnClick_MountButton;

            newCanvas.GetUI(cBtnMountName).Enable = false;
            newCanvas.GetUI("Cvs_xingji").Enable = false;
            UECanvas getCavans = newCanvas.GetUI("Cvs_kezhaohuan") as UECanvas;
            getCavans.Enable = true;
            getCavans.OnTouchClick = OnClick_GetMountButton;

            if (i == 0)
            {
                mPreSelectedCanvas = newCanvas;
                (newCanvas.GetUI(cBtnMountName) as UEToggleButton).IsSelect = true;
            }
            else
            {
                (newCanvas.GetUI(cBtnMountName) as UEToggleButton).IsSelect = false;
            }
            this.mScrMountLists.Add(newCanvas);
        }
    }

    /// <summary>
    /// Click on the inner get canvas; its parent is the row canvas that carries the row index and
    /// mount id. On the already selected row it only sends the get request; on another row it first
    /// moves the selection and refreshes the detail panel. The request is sent only for an unowned
    /// mount whose spall count has reached the compose count, the same test as getMountInfo.
    /// </summary>
    private void OnClick_GetMountButton(DisplayNode sender)
    {
        UECanvas newCanvas = sender.Parent as UECanvas;
        mMonsterId = (int)newCanvas.UserData;
        int index = newCanvas.UserTag;
        // mMountInfo is set before the request, so HandleGetMount writes its result to this mount.
        mMountInfo = mMountDates[index];
        int mountSpall = mMountInfo.getMountSpall();
        int compSpall = mMountInfo.getCompSpall();

        if (mPreSelectedCanvas == newCanvas)
        {
            if (!mMountInfo.getIsHave())
            {
                if (mountSpall >= compSpall)
                {
                    mMountsSystem.RequestGetMount(mMountInfo.getMountId());
                }
            }
            return;
        }
        if (mPreSelectedCanvas != null)
            (mPreSelectedCanvas.GetUI(cBtnMountName) as UEToggleButton).IsSelect = false;
        mPreSelectedCanvas = newCanvas;
        (mPreSelectedCanvas.GetUI(cBtnMountName) as UIToggleButton).IsSelect = true;

        showMountDetial(mMountInfo);
        if (!mMountInfo.getIsHave())
        {
            if (mountSpall >= compSpall)
            {
                mMountsSystem.RequestGetMount(mMountInfo.getMountId());
            }
        }

    }

    /// <summary>
    /// Click on a row: moves the selected toggle to this row, records the mount and refreshes the
    /// detail panel, without sending any request.
    /// </summary>
    private void OnClick_MountButton(DisplayNode sender)
    {
        UECanvas newCanvas = sender as UECanvas;
        mMonsterId = (int)newCanvas.UserData;
        int index = newCanvas.UserTag;
        mMountInfo = mMountDates[index];
        int mountSpall = mMountInfo.getMountSpall();
        int compSpall = mMountInfo.getCompSpall();
        if (mPreSelectedCanvas != null)
            (mPreSelectedCanvas.GetUI(cBtnMountName) as UEToggleButton).IsSelect = false;
        mPreSelectedCanvas = newCanvas;
        (mPreSelectedCanvas.GetUI(cBtnMountName) as UIToggleButton).IsSelect = true;

        showMountDetial(mMountInfo);


    }

    /// <summary>
    /// Fills a row for one mount: icon, name colored by its color value, level text, riding marker,
    /// and the star or spall display; it then decides whether the reminder image shows.
    /// </summary>
    private void setMountButtonInfo(UECanvas ueCanvas, Mount mMount)
    {

        // The icon is set on mScrMountLists[0], which is the canvas being filled, because
        // EnterMountChild removes it from the pool only after this call.
        string nameIcon = mMount.getIcon();
        Image icon = MFUICommon.CreateImage(nameIcon, "/Icon/", ".png");
        (mScrMountLists[0].GetUI("Img_icon") as UEImageBox).SetImage(icon, null);

        UELabel lbName = ueCanvas.GetUI("Txt_name") as UELabel;
        lbName.Text = mMount.getName();
        byte itemColor = mMount.getColor();
        lbName.SetTextColor(TextConstant.GetColorByItemLv(itemColor));

        (ueCanvas.GetUI("Txt_level") as UELabel).Text = "Lv " + mMount.getLevel().ToString();

        (ueCanvas.GetUI("Img_chengqizhong") as UEImageBox).Visible = mMount.getIsAction();

        setButtonStarSpall(ueCanvas, mMount);


        // The reminder starts hidden on every bind, because the canvas may be recycled from
        // another row.
        UEImageBox imgTiShowTianJia = ueCanvas.GetUI("Img_tixing") as UEImageBox;
        imgTiShowTianJia.Visible = false;


        // An unowned mount never shows the reminder.
        if (!mMount.getIsHave()) return;
        // First case, advancing: the level has reached the advance level and the spall count
        // covers a nonzero advance cost. For example, level 20 against a need of 20, with 15 spall
        // against 10.
        if (mMount.getLevel() >= mMount.getAdvanceNeedLv())
        {
            int mountSpall = mMount.getMountSpall();
            int advancedSpall = mMount.getAdvanceSpall();
            if (mountSpall >= advancedSpall && advancedSpall != 0)
            {
                imgTiShowTianJia.Visible = true;
            }
        }

        // Second case applies only to the ridden mount, below both the character level and the
        // domes level, when the bag holds enough of every item in the need map. For example, a
        // need of 3 of an item with 2 in the bag keeps it hidden; a null map counts as met.
        int roleLevel = GameData.Instance.m_Data_CharacterInfo.lvl;
        // A mount at or above the character level stops here, but an advance reminder already
        // shown above stays visible.
        if (mMount.getLevel() >= roleLevel) return;
        if (mMount.getIsAction())
        {
            bool isCanComp = true;
            if (mMount.getLevel() >= mMount.getDomesNeedLv())
                isCanComp = false;
            else
            {
                Dictionary<int, int> needItemMap = mMount.getNeedItemMap();
                if (needItemMap != null)
                {
                    foreach (var item in needItemMap)
                    {
                        int pkgCount = RoleDataManager.getInstance().getItemCount(item.Key);
                        if (pkgCount < item.Value)
                        {
                            isCanComp = false;
                            break;
                        }
                    }
                }
            }
            if (isCanComp)
            {
                imgTiShowTianJia.Visible = true;
            }
        }
    }

    /// <summary>
    /// Resets every star and spall part to hidden and the row to enabled, because canvases are
    /// reused, then shows either the stars or the spall state.
    /// </summary>
    private void setButtonStarSpall(UECanvas ueCanvas, Mount mMount)
    {
        UECanvas xingjiCanvas = ueCanvas.GetUI("Cvs_xingji") as UECanvas;
        xingjiCanvas.Visible = false;
        UEGauge spallGauge = ueCanvas.GetUI("Gg_bukezhaohuan") as UEGauge;
        spallGauge.Visible = false;
        UECanvas getCanvas = ueCanvas.GetUI("Cvs_kezhaohuan") as UECanvas;
        getCanvas.Visible = false;

        UEImageBox getEff = ueCanvas.GetUI("Eff_kezhaohuan") as UEImageBox;
        getEff.Visible = false;

        UELabel lab = ueCanvas.GetUI("Txt_suipian") as UELabel;
        lab.Visible = false;

        ueCanvas.Disable = false;

        if (mMount.getIsHave())
        {
            xingjiCanvas.Visible = true;
            int mountStar = mMount.getStar();
            int star = mountStar / 5;
            int remainder = mountStar % 5;

            string nameXing = "Img_xing";
            // Hides all fifteen star slots before showing the first mountStar of them, so a row
            // reused from a mount with more stars keeps no extras; slots missing from the layout
            // are skipped. A star value of 7 shows Img_xing1 to Img_xing7.
            for (byte i = 0; i < 15; i++)
            {
                string curXingName = nameXing + (i + 1).ToString();
                UEImageBox imgStar = xingjiCanvas.GetUI(curXingName) as UEImageBox;
                if (imgStar != null)
                    imgStar.Visible = false;
            }
            for (byte i = 0; i < mountStar; i++)
            {
                string curXingName = nameXing + (i + 1).ToString();
                UEImageBox imgStar = xingjiCanvas.GetUI(curXingName) as UEImageBox;
                if (imgStar != null)
                    imgStar.Visible = true;
            }
        }
        else
        {
            int mountSpall = mMount.getMountSpall();
            int compSpall = mMount.getCompSpall();
            // Enough spall shows the get canvas and its effect. Otherwise the row is disabled and
            // a gauge shows progress: for example, 30 of 50 gives 0.6 and the text "30 / 50".
            if (mountSpall >= compSpall)
            {
                getCanvas.Visible = true;
                getEff.Visible = true;
            }
            else
            {
                ueCanvas.Disable = true;
                lab.Visible = true;
                lab.Disable = false;
                spallGauge.Visible = true;
                spallGauge.Disable = false;
                spallGauge.Percent = UnityEngine.Mathf.Clamp01(mountSpall * 1.0f / compSpall);
                spallGauge.Text = mountSpall.ToString() + " / " + compSpall.ToString();
                spallGauge.Disable = false;
            }
        }


    }
	
    /// <summary>
    /// 进入坐骑系统
    /// </summary>
    private void HandleMountsEnter(Talnenia.Net.MountsListResponse response)
    {
        // Builds the rows when the mount list arrives; if the guide is running, the tutorial
        // starts on mParent, so SetParent must already have been called.
        CreateMountScrollPan();


        if (GuidePlayer.getInstance()._is_running)
        {
            UETutoialSystem.GetInstance().BeginTutoial(mParent, mParent.GetID());
        }
    }

    /// <summary>
    /// A spall change can alter both the sort order and which rows can be gotten, so every row is
    /// rebuilt.
    /// </summary>
    private void HandleUpdateSpallEnter(Talnenia.Net.MountSpallInfoChangeNotify notify)
    {
        CreateMountScrollPan();
    }

    /// <summary>
    /// On Opt 0, the result is written to mMountInfo, which OnClick_GetMountButton set before
    /// sending the request. That mount becomes owned with the remaining spall count, and
    /// CanGetFirstMount is cleared. Other Opt values change nothing, and the rows are not rebuilt
    /// here.
    /// </summary>
    private void HandleGetMount(Talnenia.Net.MountGetResponse response)
    {
        switch (response.Opt())
        {
            case 0:
                int mountId = response.mountId;
                short mountSpall = response.leftSpallNum;
                mMountInfo.setMountSpall(mountSpall);
                mMountInfo.setHave(1);
                mMountsSystem.CanGetFirstMount = false;
                break;
            case 1:
                break;
            default: break;
        }
    }

    /// <summary>
    /// Only Opt 0 rebuilds the list; no mount field is changed here.
    /// </summary>
    private void HandleReBirthMount(Talnenia.Net.MountReBirthResponse response)
    {
        switch (response.Opt())
        {
            case 0:
                CreateMountScrollPan();
                break;
            case 1:
                break;
            default: break;
        }
    }

    /// <summary>
    /// On Opt 0, toggles riding on mMountInfo. If it was not ridden, the old ridden mount loses its
    /// flag and this one gains it; the character's mountsId is set, and the player rides with the
    /// mount's model, the effect for its id and color, and its speeds. If it was ridden, the player
    /// dismounts with empty names and zero speeds, and mountsId goes back to 0. Either way the list
    /// is re-sorted and rebuilt, which puts the ridden mount first.
    /// </summary>
    private void HandleRideMount(Talnenia.Net.MountRideResponse response)
    {
        switch (response.Opt())
        {
            case 0:
                if (mMountInfo.getAction() == 0)
                {
                    if (mRideMount != null)
                    {
                        mRideMount.setAction(0);
                    }
                    mMountInfo.setAction(1);
                    mRideMount = mMountInfo;

                    GameData.Instance.m_Data_CharacterInfo.mountsId = mMountInfo.getMountId();
                    string moduleName = mMountInfo.getMountModule();                    

                    string effectModuleName = mMountsSystem.GetMountEffectCity(mMountInfo.getMountId(), mMountInfo.getColor());

                    float speed = mMountsSystem.GetMountSpeed(mMountInfo.getMountId());
                    float animateSpeed = mMountsSystem.GetMountAnimateSpeed(mMountInfo.getMountId());
                    RPlayerCell role = RegionAPI.GetPlayer();                    
                    role.Riding(moduleName, effectModuleName, speed, animateSpeed);

                }
                else if (mMountInfo.getAction() == 1)
                {
                    mMountInfo.setAction(0);

                    updateRideButton(mMountInfo);
                    RPlayerCell rolePlayer = RegionAPI.GetPlayer();
                    rolePlayer.Riding(string.Empty, string.Empty, 0, 0);
                    mRideMount = null;
                    GameData.Instance.m_Data_CharacterInfo.mountsId = 0;
                }
                mMountsSystem.sortMountList();
                CreateMountScrollPan();
                break;
            case 1:
                break;
            default: break;
        }
    }

    /// <summary>
    /// On Opt 0, stores the new level on mMountInfo, then re-sorts and rebuilds, since level is a
    /// sort key.
    /// </summary>
    private void HandleUpgradeMount(Talnenia.Net.MountUpgradeResponse response)
    {
        switch (response.Opt())
        {
            case 0:
                int mountId = response.mountId;
                short mountLv = response.mountLv;
                mMountInfo.setLv(mountLv);
                mMountsSystem.sortMountList();
                CreateMountScrollPan();
                break;
            case 1:
                break;
            default: break;
        }
    }

    /// <summary>
    /// On Opt 0, stores the new color, and re-applies a ridden mount to the player because the
    /// riding effect depends on color. It then updates the spall count and re-sorts the system
    /// list; the rows refresh on the next CreateMountScrollPan.
    /// </summary>
    private void HandleAdvancedMount(Talnenia.Net.MountAdvancedResponse response)
    {
        switch (response.Opt())
        {
            case 0:
                byte color = response.color;
                mMountInfo.setColor(color);
                if (mMountInfo.getIsAction())
                {
                    GameData.Instance.m_Data_CharacterInfo.mountsId = mMountInfo.getMountId();
                    string moduleName = mMountInfo.getMountModule();
                    string effectModuleName = mMountsSystem.GetMountEffectCity(mMountInfo.getMountId(), mMountInfo.getColor());
                    float speed = mMountsSystem.GetMountSpeed(mMountInfo.getMountId());
                    float animateSpeed = mMountsSystem.GetMountAnimateSpeed(mMountInfo.getMountId());
                    RPlayerCell role = RegionAPI.GetPlayer();
                    role.Riding(moduleName,effectModuleName, speed, animateSpeed);
                }
                int mountSpall = response.spallNum;
                mMountInfo.setMountSpall(mountSpall);
                mMountsSystem.sortMountList();
                break;
            case 1:
                break;
            default: break;
        }
    }

    /// <summary>
    /// Passes the mount to the sub-panel for the current panel type, which ShowChild must already
    /// have created. The form and book types do nothing, and only the domes case records its panel
    /// as mSelectedMFUI.
    /// </summary>
    private void showMountDetial(Mount mMount)
    {
        switch (mMountsSystem.CurrentEnterMountsPanelType)
        {
            case kMountTable.kMountDomes:
                mMFUIMountDomesPanel.OnClickMount(mMount);
                mSelectedMFUI = mMFUIMountDomesPanel;
                break;
            case kMountTable.kMountSkill:
                mMFUIMountSkillPanel.OnClickMount(mMount);
                break;
            case kMountTable.kMountStar:
                mMFUIMountStarPanel.OnClickMount(mMount);
                break;
            case kMountTable.kMountForm:

                break;
            case kMountTable.kMountBook:

                break;
        }        
        
    }

    private void updateRideButton(Mount mMount)
    {
        
    }

    /// <summary>
    /// Hides the previous sub-panel, creates the requested one under the show layer on first use,
    /// then gives it the selected mount and shows it. With no mount selected, the new panel stays
    /// hidden; the form and book types only hide the previous panel.
    /// </summary>
    public void ShowChild(kMountTable type)
    {
        if (mSelectedMFUI != null)
            mSelectedMFUI.Visible = false;
        switch (type)
        {
            case kMountTable.kMountDomes:
                if (mMFUIMountDomesPanel == null)
                {
                    mMFUIMountDomesPanel = new MFUIMountDomesPanel();
                    mShowLayer.AddChild(mMFUIMountDomesPanel);
                    mMFUIMountDomesPanel.Visible = false;
                }

                if (mMFUIMountDomesPanel != null && mMountInfo != null)
                {
                    mMFUIMountDomesPanel.OnClickMount(mMountInfo);
                    mSelectedMFUI = mMFUIMountDomesPanel;
                    mSelectedMFUI.Visible = true;
                }
                break;
            case kMountTable.kMountSkill:
                if (mMFUIMountSkillPanel == null)
                {
                    mMFUIMountSkillPanel = new MFUIMountSkillPanel();
                    mShowLayer.AddChild(mMFUIMountSkillPanel);
                    mMFUIMountSkillPanel.Visible = false;
                }
                if (mMFUIMountSkillPanel != null && mMountInfo != null)
                {
                    mMFUIMountSkillPanel.OnClickMount(mMountInfo);
                    mSelectedMFUI = mMFUIMountSkillPanel;
                    mSelectedMFUI.Visible = true;
                }
                break;
            case kMountTable.kMountStar:
                if (mMFUIMountStarPanel == null)
                {
                    mMFUIMountStarPanel = new MFUIMountStarPanel();
                    mShowLayer.AddChild(mMFUIMountStarPanel);
                    mMFUIMountStarPanel.Visible = false;
                }
                if (mMFUIMountStarPanel != null && mMountInfo != null)
                {
                    mMFUIMountStarPanel.OnClickMount(mMountInfo);
                    mSelectedMFUI = mMFUIMountStarPanel;
                    mSelectedMFUI.Visible = true;
                }
                break;
            case kMountTable.kMountForm:

                break;
            case kMountTable.kMountBook:

                break;
        }


        
    }

    /// <summary>
    /// Must be called before the mount list arrives whenever a guide may be running.
    /// </summary>
    public void SetParent(MFUIMountsPanel parent)
    {
        mParent = parent;
    }

    /// <summary>
    /// UnInit runs first, so the MountsSystem callbacks are unhooked before base disposal.
    /// </summary>
    public override void Dispose()
    {
        UnInit();
        base.Dispose();
    }

    /// <summary>
    /// Removes the sub-panels, disposes the pooled rows and the scroll pan, and unhooks the
    /// MountsSystem callbacks so responses stop reaching this panel.
    /// </summary>
    public override void UnInit()
    {
        if (mMFUIMountDomesPanel != null)
        {
            mMFUIMountDomesPanel.RemoveFromParent(true);
            mMFUIMountDomesPanel = null;
        }
        if (mMFUIMountSkillPanel != null)
        {
            mMFUIMountSkillPanel.RemoveFromParent(true);
            mMFUIMountSkillPanel = null;
        }
        if (mMFUIMountStarPanel != null)
        {
            mMFUIMountStarPanel.RemoveFromParent(true);
            mMFUIMountStarPanel = null;
        }

        // Only the canvases currently in the pool are removed and disposed by this loop.
        for (int i = 0; i < this.mScrMountLists.Count; i++)
        {
            UECanvas newBoard = this.mScrMountLists[i];
            newBoard.RemoveFromParent(true);
            newBoard.Dispose();
        }
        this.mMountDates.Clear();
        this.mScrMountLists.Clear();
        if (mMountScrollPan != null)
            mMountScrollPan.Dispose();
        mMountScrollPan = null;

        mMountsSystem.OnMountsEnter = null;
        mMountsSystem.OnRideEvent = null;
        mMountsSystem.OnReBirthEvent = null;
        mMountsSystem.OnUpgradeEvent = null;
        mMountsSystem.OnAdvancedEvent = null;
        mMountsSystem.OnGetMountEvent = null;
        mMountsSystem.OnUpdateSpallEvent = null;

        mParent = null;

        // Clearing the selection means the first row bound next time is selected again, just as on
        // first open.
        mMonsterId = 0;
        mMountInfo = null;
        mRideMount = null;
    }
}
