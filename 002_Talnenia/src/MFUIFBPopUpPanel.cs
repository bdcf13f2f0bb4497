/*
 * Fills a pop-up with one stage entry's data: its title, the vit cost shown against the
 * character's vit, the reward exp and money, up to five drop-item cells, and a recommended combat
 * value coloured against the player's. The constructor loads and centres the layout; InitUI must
 * then be called, and it looks the named widgets up once and repaints everything from the FB
 * system's m_FBDescriptionResponse. Show and Hide play scale animations. Each button trims the
 * icon-cell list back to its initial size, hides the panel, and then hands control to the FB
 * system.
 */
using System.Collections.Generic;
using Talnenia.Net;
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.Editor;

/// <summary>
/// Show FB info in mini fight station.
/// </summary>
public class MFUIFBPopUpPanel : MaskLayerUI
{
    private const short DROPTHING_CELL_ROW = 3;
    private const short DROPTHING_INITSIZE = 5;
    #region variables
    /// <summary>
    /// Root of the loaded layout; every widget below is looked up from it by name.
    /// </summary>
    UERoot mRoot;
    UETextButton m_BtnClose;
    UETextButton m_BtnSD;
    UETextButton m_BtnFight;
    UEImageBox m_ImgBg;
    UELabel m_LblFBNeedSPTip;
    UELabel m_LblFBNeedSPNum;
    UEScrollPan m_ScrDropThing;
    UELabel m_LblFBNeedExpNum;
    UELabel m_LblFBNeedGoldNum;
    UELabel m_LblFBTitle;
    UECanvas m_CanFBDes;
    UELabel m_LbVit;
    UELabel mLblReComExp;

    string BTNCLOSENAME = "BtnClose";
    string BTNSDNAME = "BtnSD";
    string BTNFIGHTNAME = "BtnFight";
    string BTNDROPNAME = "Btn";
    string IMGBGNAME = "ImgBg";
    string LBLFBNEEDSPTIPNAME = "usetili";
    string LBLFBNEEDSPNAME = "tiliSZ";
    string SCRDROPTHINGNAME = "SPDropThing";
    string LBLFBNEEDEXPNUMNAME = "expSZ";
    string LBLFBNEEDGOLDNUMNAME = "jinbiSZ";
    string LBLFBTITLENAME = "LblFBTitle";
    string CANFBDESNAME = "CanFBDes";
    string LBLLIXIAOHAONAME="tilixiaohao_now";
    string IMGEQUIPATH = "Icon/{0}.png";
    string CANICONITEMNAME = "iconbg0{0}";
    string LBLCONITEMNAME = "name0{0}";
    string LBLTUIJIANZHANLINAME = "Txt_tuijianzhanli";
    /// <summary>
    /// Set once FindCompment has run, so repeated InitUI calls reuse the widgets found the first
    /// time instead of adding them to the lists again.
    /// </summary>
    bool mHasFindCompment = false;

    /// <summary>
    /// Icon cells, kept parallel to m_LblIconNameList so that index i in both lists belongs to drop
    /// item i.
    /// </summary>
    List<UECanvas> m_CanIconList = new List<UECanvas>();
    List<UELabel> m_LblIconNameList = new List<UELabel>();
    #endregion variables

    public MFUIFBPopUpPanel()
    {
        LoadFile();
    }

    /// <summary>
    /// Load file
    /// </summary>
    private void LoadFile()
    {
        // The panel takes its bounds from the root and then puts the root's X/Y at the panel's
        // midpoint.
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/guanqia/guanqia_jinru.gui.xml");
        Bounds = new Rectangle2D(mRoot.Bounds);
        AddChild(mRoot);
        mRoot.X = Bounds.width * 0.5f;
        mRoot.Y = Bounds.height * 0.5f;
        mRoot.setSize(1f, 1f);
    }

    private void FindCompment()
    {
        m_BtnClose = mRoot.GetUI(BTNCLOSENAME) as UETextButton;
        m_BtnSD = mRoot.GetUI(BTNSDNAME) as UETextButton;
        m_BtnFight = mRoot.GetUI(BTNFIGHTNAME) as UETextButton;
        m_ImgBg = mRoot.GetUI(IMGBGNAME) as UEImageBox;
        m_LblFBNeedSPTip = mRoot.GetUI(LBLFBNEEDSPTIPNAME) as UELabel;
        m_LblFBNeedSPNum = mRoot.GetUI(LBLFBNEEDSPNAME) as UELabel;
        m_ScrDropThing = mRoot.GetUI(SCRDROPTHINGNAME) as UEScrollPan;
        m_LblFBNeedExpNum = mRoot.GetUI(LBLFBNEEDEXPNUMNAME) as UELabel;
        m_LblFBNeedGoldNum = mRoot.GetUI(LBLFBNEEDGOLDNUMNAME) as UELabel;
        m_LblFBTitle = mRoot.GetUI(LBLFBTITLENAME) as UELabel;
        m_LbVit = mRoot.GetUI(LBLLIXIAOHAONAME) as UELabel;
        m_CanFBDes = mRoot.GetUI(CANFBDESNAME) as UECanvas;

        // Shifts the description canvas left and up by half of its own width and height.
        m_CanFBDes.X = -m_CanFBDes.Width * 0.5f;
        m_CanFBDes.Y = -m_CanFBDes.Height * 0.5f;
        #region Init icon uis
        // Widget names are built from the format strings, so i = 1..5 gives "iconbg01".."iconbg05"
        // and "name01".."name05"; all of them start hidden until InitDropThingList shows the ones
        // in use.
        for (var i = 1; i <= DROPTHING_INITSIZE; i++) {
            UECanvas can = mRoot.GetUI(string.Format(CANICONITEMNAME, i)) as UECanvas;
            can.Visible = false;
            m_CanIconList.Add(can);

            UELabel lbl = mRoot.GetUI(string.Format(LBLCONITEMNAME, i)) as UELabel;
            lbl.Visible = false;
            m_LblIconNameList.Add(lbl);
        }
        #endregion
        mLblReComExp = mRoot.GetUI(LBLTUIJIANZHANLINAME) as UELabel;
        mLblReComExp.Visible = true;

        mHasFindCompment = true;
    }

    public void InitUI()
    {
        if (!mHasFindCompment)
            FindCompment();

        #region Init general
        m_BtnClose.OnTouchClick = OnClick_Close;
        m_BtnClose.SetSound("s_closezhicaidan", DisplayStage.TouchType.TYPE);

        m_BtnFight.OnTouchClick = OnClick_Fight;
        // Shows the stage's vit cost over the character's current vit, e.g. needVit 6 and vit 120
        // give "6/120".
        m_LbVit.Text = string.Format("{0}/{1}",GameSystem.GetInstance().GetFBSystem().m_FBDescriptionResponse.needVit,GameData.Instance.m_Data_CharacterInfo.vit);

        InitDropThingList();

        PaintTitle();
        PaintFBAtrrInfo();
        // With sweepFlag 0, the SD button stays visible but disabled and gets no click handler;
        // any other value enables it and wires OnClick_SD.
        if (GameSystem.GetInstance().GetFBSystem().m_FBDescriptionResponse.sweepFlag == 0)
        {
            m_BtnSD.Visible = true;
            m_BtnSD.Disable = true;
            m_BtnSD.Enable = false;

            m_BtnFight.Visible = true;
        }
        else
        {
            m_BtnSD.Visible = true;
            m_BtnSD.Disable = false;
            m_BtnSD.Enable = true;
            m_BtnFight.Visible = true;
            m_BtnSD.OnTouchClick = OnClick_SD;
        }
        #endregion
        #region Init special uis

        PaintReComExp();

        #endregion
    }

    /// <summary>
    /// Detaches the three click handlers and empties both widget lists; the widgets themselves are
    /// left in the layout.
    /// </summary>
    private void UnInit()
    {
        m_BtnClose.OnTouchClick = null;
        m_BtnFight.OnTouchClick = null;
        m_BtnSD.OnTouchClick = null;

        #region Clear icon uis
        m_CanIconList.Clear();
        m_LblIconNameList.Clear();
        #endregion
    }

    public override void Dispose()
    {
        UnInit();
        Destory();
        base.Dispose();
    }

    private void Destory()
    {
    }

    public override void Show()
    {
        isShow = true;
        Enable = true;

        // Scales the root from 0.1 up to 1 over showDuration; isShow and Enable are set before the
        // animation starts.
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction init = new ScaleAction();
        init.ScaleX = 1;
        init.ScaleY = 1;
        init.Duration = showDuration;
        init.TransitionsType = 6;
        mRoot.AddAction(init);
    }

    public override void Hide()
    {
        isShow = false;
        mRoot.ScaleX = mRoot.ScaleY = 1;
        ScaleAction init = new ScaleAction();
        init.ScaleX = 0.1f;
        init.ScaleY = 0.1f;
        init.Duration = hideDuration;
        init.TransitionsType = 5;
        // HideCallBack runs only once the shrink animation finishes, so the panel stays in place
        // while it animates.
        init.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(init);
    }

    #region ClickEvent
    private void OnClick_Close(DisplayNode sender)
    {
        ClearExpendCanList();
        CloseSelf();
    }

    /// <summary>
    /// Order: trim the cells, start the hide animation, close the panel with the given ID, and only
    /// then let the FB system handle the fight request.
    /// </summary>
    private void OnClick_Fight(DisplayNode sender)
    {
        ClearExpendCanList();
        CloseSelf();
        MFUIMgr.CloseUIPanel(40130100u);

        GameSystem.GetInstance().GetFBSystem().HandleClickPopupFight();
    }

    private void OnClick_SD(DisplayNode sender)
    {
        ClearExpendCanList();
        CloseSelf();

        GameSystem.GetInstance().GetFBSystem().HandleClickPopupSD();
    }
    #endregion

    private void CloseSelf()
    {
        Hide();
    }
    //图标处理

    private void PaintTitle()
    {
        m_LblFBTitle.Text = GameSystem.GetInstance().GetFBSystem().m_FBDescriptionResponse.name;
    }

    private void PaintFBAtrrInfo()
    {
        var resp = GameSystem.GetInstance().GetFBSystem().m_FBDescriptionResponse;

        m_LblFBNeedSPNum.Text = resp.needVit.ToString();
    }

    private void PaintReComExp()
    {
        mLblReComExp.Text = GameSystem.GetInstance().GetFBSystem().m_FBDescriptionResponse.reComEffect.ToString();
        // Compares the player's type-0 combat value with the stage's reComEffect: a strictly
        // greater combat value picks the first colour, and an equal or lower one picks the second.
        if (RoleDataManager.getInstance().GetCombatByType(0) > GameSystem.GetInstance().GetFBSystem().m_FBDescriptionResponse.reComEffect)
        {
            mLblReComExp.SetTextColor(0xCB0000FFu);
        }
        else
        {
            mLblReComExp.SetTextColor(0xF2E5CBFFu);
        }
    }

    /// <summary>
    /// Hides all cells and labels first, then shows and fills only the first dropItemSize of them.
    /// dropItemSize is expected not to exceed the number of cells in the lists, because both lists
    /// are indexed directly with it.
    /// </summary>
    private void InitDropThingList()
    {
        var resp = GameSystem.GetInstance().GetFBSystem().m_FBDescriptionResponse;

        for (int i = 0; i < m_CanIconList.Count; ++i)
            m_CanIconList[i].Visible = false;
        for (int i = 0; i < m_LblIconNameList.Count; ++i)
            m_LblIconNameList[i].Visible = false;

        for (int i = 0; i < resp.dropItemSize; ++i)
        {
            GoodItemBase itemBase = resp.itemBaseList[i];

            m_CanIconList[i].Visible = true;
            m_LblIconNameList[i].Visible = true;

            SetIconBG(m_CanIconList[i], itemBase, m_LblIconNameList[i]);
        }

        m_LblFBNeedExpNum.Text = resp.awardExp.ToString();
        m_LblFBNeedGoldNum.Text = resp.awardMoney.ToString();
    }

    /// <summary>
    /// Makes the scroll content exactly as large as the view, with paging and elasticity turned
    /// off.
    /// </summary>
    private void InitScrollPan()
    {
        if (m_ScrDropThing == null)
            return;

        m_ScrDropThing.ContentWidth = m_ScrDropThing.Width;
        m_ScrDropThing.ContentHeight = m_ScrDropThing.Height;

        m_ScrDropThing.EnablePage = false;
        m_ScrDropThing.EnableElasticity = false;
        m_ScrDropThing.Initialize(m_ScrDropThing.Width, m_ScrDropThing.Height, 1, 1);
    }

    #region 物品Icon
    private void SetIconBG(UECanvas canbg, GoodItemBase itemprop,UELabel lblname)
    {
        var item = new MFItemNew(itemprop);
        item.SetParnetRoot(Parent);

        // Existing children are removed before the new item is added, so repainting a cell
        // replaces its previous item instead of stacking on top of it.
        canbg.RemoveAllChildren(true);
        canbg.AddChild(item);

        lblname.Text = itemprop.name;
    }

    //扩展conList的长度
    private void ExpendCanList(int count)
    {
        int maxIndex = m_CanIconList.Count - 1;
        UECanvas hasBG = m_CanIconList[maxIndex];
        UECanvas firBG = m_CanIconList[maxIndex - 1];
        float xOffset = hasBG.X - firBG.X;
        float xPos = hasBG.X + xOffset;
        float yPos = hasBG.Y;
        int i = 0;
        for (i = 0; i < count; ++i)
        {
            UECanvas can = hasBG.Clone() as UECanvas;
            can.X = xPos + i * xOffset;
            can.Y = yPos;
            can.Bounds = new Rectangle2D(hasBG.Width, hasBG.Height);

            hasBG.Parent.AddChild(can);
            m_CanIconList.Add(can);
        }

        m_ScrDropThing.ContentWidth = m_ScrDropThing.Width + i * xOffset;
        m_ScrDropThing.Initialize();
    }

    /// <summary>
    /// Drops list entries beyond the first five, e.g. 8 entries lose indices 5..7, without
    /// detaching the cloned canvases from their parent.
    /// </summary>
    private void ClearExpendCanList()
    {
        if (m_CanIconList.Count > DROPTHING_INITSIZE)
            m_CanIconList.RemoveRange(DROPTHING_INITSIZE, m_CanIconList.Count - DROPTHING_INITSIZE);
    }

    #endregion
}
