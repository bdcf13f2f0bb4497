/*
 * Base panel for the gem list of the current equipment slot. GemSynthesisPack clears the previous
 * pages and slots, then clones one page frame per page and collects each page's slot widgets into
 * gemList. It also wires the scroll pan to return those pages on demand. ShowGemPack then fills
 * those slots with the gems the equipment holds, in page order, and wires taps to OnClickGem for
 * subclasses to handle. SetArrowVisible shows the up and down arrows according to the current
 * page, and Uninit disposes the items, slots and pages.
 */
using UnityEngine;
using CommonUI.Display;
using CommonUI.Node;
using CommonUI.Editor.UI;
using CommonUI.Action;
using CommonUI.UI;
using CommonUI.Gemo;
using Talnenia.Net;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class MFUIRunePanel : MFUIEquipment
{
    protected const float PROMPT_TIME = 1f;
    protected const string SLOT_ICON_NAME = "P_Box_icon";
    /// <summary>
    /// Slots per row; a page holds row * LOW slots.
    /// </summary>
    const int LOW = 2;
    const string RED_IMAGE = "img_fy_001";
    const string BLUE_IMAGE = "img_fy_000";
    const string POINT_PATH = "/static/";
    const string LEVEL = "Lv.";
    private int lockNum;
    private int nullNum;
    private int gemNum;
    private float originProgressX;
    /// <summary>
    /// Per-page frame clones, indexed by page, which SendGemChild hands to the scroll pan.
    /// </summary>
    List<UICompment> m_Recommend = new List<UICompment>();
    UICompment mGemFrame;
    List<UICompment> m_ScrollGemList = new List<UICompment>();
    /// <summary>
    /// Slot widgets of all pages in order, so slot i is on page i / (row * LOW).
    /// </summary>
    protected List<UICompment> gemList = new List<UICompment>();
    protected List<GRuneItem> item = new List<GRuneItem>();
    UEImageBox curProgress;
    UEImageBox arrowImageBox1, arrowImageBox2;
    /// <summary>
    /// Gem icon items created in ShowGemPack, tracked so Uninit can dispose them.
    /// </summary>
    List<MFItem> mRuneList = new List<MFItem>();
    private int mTotalPage=0;
    public MFUIRunePanel()
    {
    }

    public override void Init()
    {
        // Init must run before GemSynthesisPack, which calls SetArrowVisible on these arrow
        // images.
        arrowImageBox1 = root.GetUI("up") as UEImageBox;
        arrowImageBox2 = root.GetUI("down") as UEImageBox;
    }

    /// <summary>
    /// 宝石合成背包体初始化
    /// </summary>
    /// <param name="row">宝石背包体行数</param>
    protected void GemSynthesisPack(int row)
    {

        // Icons are cleared from every slot before the slots and pages themselves are detached and
        // disposed below.
        for (int i = 0; i < gemList.Count; i++)
        {
            UECanvas ueCanvas = (UECanvas)gemList[i].GetUI(SLOT_ICON_NAME);
            ueCanvas.RemoveAllChildren(true);
        }
        mRuneList.Clear();
        foreach (var slot in gemList)
        {
            slot.RemoveFromParent(false);
            slot.Dispose();
        }
        gemList.Clear();
        foreach (var page in m_ScrollGemList)
        {
            page.RemoveFromParent(true);
            page.Dispose();
        }
        m_ScrollGemList.Clear();

        GemSystem gemSystem = GameSystem.GetInstance().GetGemSystem();
        gemSystem.ShowSemPack();
        // The gem system refreshes its list through ShowSemPack, and item then refers to that same
        // list.
        item = gemSystem.GemList;
  

        UEScrollPan scrollPan = (UEScrollPan)root.GetUI("P_huadong");
        // The template frame is looked up once and reused on later rebuilds.
        if (mGemFrame == null)
        {
            mGemFrame = root.GetUI("P_IconFrame") as UICompment;
        }        
        scrollPan.OnChildEnterBounds = SendGemChild;       
        scrollPan.OnStop = HandleOnScrollPanStopped;
        scrollPan.EnablePage = true;
        
        UICompment mCloneGemList;
        EquipItem curEquip = RoleDataManager.getInstance().getEquipDataByPlace(curEquipmentLoc) as EquipItem;
        if (null == curEquip)
        {
            // With no equipment in the current slot the old pages are already gone, and no new
            // ones are built.
            return;
        }
        EquipItem.EquipGemsUI equipGemUI = curEquip.getEquipGemsUI();
        List<PackData> listGem = equipGemUI.haveGemList;
        int pageCount=row * LOW;
        // Pages round up; e.g. row 3 gives 6 slots per page, and 13 gems give Ceiling(13 / 6.0) =
        // 3 pages.
        mTotalPage = (int)(System.Math.Ceiling(listGem.Count / (float)pageCount));
        //默认第一页左箭头不可见
        SetArrowVisible(0);
        // Zero gems still produce one empty page.
        if (mTotalPage == 0)
        {
            mTotalPage = 1;
        }
        
        //生成N页的框体
        for (int i = 1; i <= mTotalPage; i++)
        {
            // The template stays hidden and only the clones are shown, since pages come from
            // Clone.
            mGemFrame.Visible = false;
            mCloneGemList = mGemFrame.Clone() as UICompment;
            mCloneGemList.Visible = true;
            m_ScrollGemList.Add(mCloneGemList);

            //填充UI元素队列
            for (int col = 1; col <= pageCount; ++col)
            {
                // Slot widgets are named P_Cvs_icon1 to P_Cvs_iconN per page, and adding them page
                // by page keeps gemList order equal to the gem order.
                gemList.Add(mCloneGemList.GetUI("P_Cvs_icon" + col) as UICompment);
            }
        }

        //默认-横向滚动为关，纵向滚动为开
        scrollPan.EnableScrollH = false;
        scrollPan.EnableScrollV = true;
        // The pan is sized from the template frame's dimensions and pulls pages through
        // SendGemChild.
        scrollPan.Initialize(mGemFrame.Width,mGemFrame.Height, mTotalPage,1);
    }

    /// <summary>
    /// 动态构造UI接口
    /// </summary>
    /// <param name="gx">X方向，固定为0</param>
    /// <param name="gy">Y方向，即第几页</param>
    /// <returns></returns>
    private UICompment SendGemChild(int gx, int gy)
    {
        // Returns page gy, or null for an index past the last page.
        if (gy < m_ScrollGemList.Count)
        {
            return m_ScrollGemList[gy];
        }
        return null;
    }

    void SetArrowVisible(int page)
    {
        // Both arrows are hidden first, then up shows unless on the first page and down unless on
        // the last; e.g. with 3 pages, page 0 shows only down and page 2 only up.
        arrowImageBox1.Visible = false;
        arrowImageBox2.Visible = false;
        if (page != 0)
        {
            arrowImageBox1.Visible = true;
        }
        if (page != mTotalPage - 1)
        {
            arrowImageBox2.Visible = true;
        }
    }

    void HandleOnScrollPanStopped(DisplayNode sender)
    {
        int page = (sender as UEScrollPan).GetCurrentPage();

        SetArrowVisible(page);
    }

    protected void SetGemLvl(DisplayNode lvlImageBox, UELabel lvlLabel, EquipGem equipGem)
    {
        lvlImageBox.Visible = true;
        lvlLabel.Visible = true;
        // Shows the level as "Lv." followed by the gem level, e.g. "Lv.3".
        lvlLabel.Text = LEVEL + equipGem.getGemLevel();
    }
    
    /// <summary>
    /// Fills the slots built by GemSynthesisPack, so it must run after it. Slot i gets the i-th gem
    /// of the current equipment, and slots past the gem count hide their level display.
    /// </summary>
    protected void ShowGemPack(MFUIRunePanel runePanel)
    {
        CharacterInventoryNotify chracterInventory = GameData.Instance.Data_Inventory;
        lockNum = 80 - GameData.Instance.Data_Inventory.packNum;
        nullNum = GameData.Instance.Data_Inventory.packNum - GameData.Instance.Data_Inventory.packList.Count;
        gemNum = GameSystem.GetInstance().GetGemSystem().GemList.Count;
        // The total of locked, empty and gem counts is computed here but not used by the code that
        // follows in this method.
        int count = lockNum + nullNum + gemNum;
        EquipItem curEquip = RoleDataManager.getInstance().getEquipDataByPlace(curEquipmentLoc) as EquipItem;
        if (curEquip != null)
        {
            EquipItem.EquipGemsUI equipGemUI = curEquip.getEquipGemsUI();
            List<PackData> listGem = equipGemUI.haveGemList;
            for (int i = 0; i < gemList.Count; i++)
            {
                string imgName = string.Empty;
                int grid = 0;

                MFItem mGemProp = null;
                DisplayNode lvlImageBox = gemList[i].GetUI("PImage_lv");
                UELabel lvlLabel = gemList[i].GetUI("txt_lv") as UELabel;
                if (i < listGem.Count)
                {
                    mGemProp = new MFItem(listGem[i].mItem);
                    // The tap handler comes from runePanel, so a subclass's OnClickGem override
                    // runs for that panel.
                    mGemProp.OnTouchClick = runePanel.OnClickGem;
                    UECanvas ueCanvas = (UECanvas)gemList[i].GetUI(SLOT_ICON_NAME);
                    ShowItem(ueCanvas, mGemProp);
                    // UserTag keeps the gem's pack index on the icon canvas so a tap handler can
                    // map the slot back to the pack entry.
                    ueCanvas.UserTag = (int)listGem[i].mIndex;
                    // Recorded so Uninit can dispose the icon later.
                    mRuneList.Add(mGemProp);
                    SetGemLvl(lvlImageBox, lvlLabel, listGem[i].mItem as EquipGem);
                }
                else
                {
                    lvlImageBox.Visible = false;
                    lvlLabel.Visible = false;
                }
            }
        }
    }

    public void RefreshRune(int row, MFUIRunePanel runePanel)
    {
        // Rebuilds only the pages and slots; filling them with gems is left to ShowGemPack.
        GemSynthesisPack(row);
    }

    /// <summary>
    /// 子类重写，目的是显示“穿戴”及“取消”标识
    /// </summary>
    /// <param name="sender"></param>
    protected virtual void OnClickGem(DisplayNode sender)
    { }

    public override void Uninit()
    {
        // Icons are disposed first, then slots, then pages, so children go before the containers
        // that hold them.
        foreach (var item in mRuneList)
        {
            item.RemoveFromParent(false);
            item.Dispose();
        }
        foreach (var item in gemList)
        {
            item.RemoveFromParent(false);
            item.Dispose();
        }
        gemList.Clear();
        foreach (var item in m_ScrollGemList)
        {
            item.RemoveFromParent(true);
            item.Dispose();
        }
        m_ScrollGemList.Clear();

        base.Uninit();
    }
}
