/*
 * Paged popup that lists bag equipment for inheritance. The constructor loads the layout XML and
 * attaches it. Init wires the controls, clones one icon frame per page of 25 slots plus one page
 * dot per page, and then fills the slots. Items from equipCanInherit come first and respond to
 * clicks, while items from equipInherit are shown disabled. Clicking an item opens its info box in
 * inherit mode, and confirming there closes and disposes this panel and hands the item and its
 * pack index to MFUIEquipInherit. Both public lists must be set before Init because their counts
 * decide the page count and slot filling.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class MFUIInheritBackpackPanel : MaskLayerUI
{
    /// <summary>
    /// 每页个数
    /// </summary>
    private const int PER_PAGE_NUM = 25;
    private const int ROW = 5;
    private const int LOW = 5;
    private const int TEST_TOTAL_PAGE = 1;

    /// <summary>
    /// 界面控制类
    /// </summary>
    private MFUIStrengthenlPanel mControlPanel;

    /// <summary>
    /// 继承装备界面
    /// </summary>
    private MFUIEquipInherit mEquipInherit;

    /// <summary>
    /// UI编辑类
    /// </summary>
    private CommonUI.Editor.UI.UERoot mRoot;
    private CommonUI.Editor.UI.UETextButton mCloseBtn;
    private CommonUI.Editor.UI.UECanvas mPointCanvas;
    private CommonUI.Editor.UI.UEImageBox mPointImageBox;
    private CommonUI.Editor.UI.UEImageBox mYellowPointImageBox;
    private CommonUI.UI.UICompment mEquipFrame;
    /// <summary>
    /// 用来存储界面上控件的集合
    /// </summary>
    private List<CommonUI.UI.UICompment> mEquipList = new List<CommonUI.UI.UICompment>();
    /// <summary>
    /// 图标mfitem 集合
    /// </summary>
    private List<MFItem> mItemList = new List<MFItem>();
    /// <summary>
    /// Holds one cloned frame per page, which SendEquipChild hands to the scroll pane.
    /// </summary>
    private List<CommonUI.UI.UICompment> m_ScrollEquipList = new List<CommonUI.UI.UICompment>();
    /// <summary>
    /// Stores the X position of each page dot by page index, used to move the yellow dot.
    /// </summary>
    private List<float> mPointList = new List<float>();

    /// <summary>
    /// 不可继承的装备集合
    /// </summary>
    public List<PackData> equipInherit;
    /// <summary>
    /// 当前存储的可以继承的装备的列表
    /// </summary>
    public List<PackData> equipCanInherit;


    private int mTotalPage;

    /// <summary>
    /// mItem and mBackpackIndex record the clicked item and its pack index. OnClickEquip sets them
    /// and OnClickInherit reads them.
    /// </summary>
    private ItemBase mItem;
    private Int16 mBackpackIndex;
    /// <summary>
    /// Initializes a new instance of the <see cref="MFUIInheritBackpackPanel"/> class.
    /// </summary>
    public MFUIInheritBackpackPanel()
    {
        LoadFile();
    }

    private void LoadFile()
    {
        //打开XML
        mRoot = HeroUIEditor.HInstance.CreateFromFile("/ui_edit/xml/zhuangbei/chuangchengbeibao.gui.xml") as CommonUI.Editor.UI.UERoot;
        this.AddChild(mRoot);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="controlPanel">Control panel.</param>
    /// <param name="equipInherit">Equip inherit.</param>
    public void Init(MFUIStrengthenlPanel controlPanel, MFUIEquipInherit equipInherit)
    {
        mControlPanel = controlPanel;
        mEquipInherit = equipInherit;
        mCloseBtn = mRoot.GetUI("guanbi") as CommonUI.Editor.UI.UETextButton;
        mPointCanvas = mRoot.GetUI("pointCanvas") as CommonUI.Editor.UI.UECanvas;
        mPointImageBox = mRoot.GetUI("pageDotBig") as CommonUI.Editor.UI.UEImageBox;
        mYellowPointImageBox = mRoot.GetUI("pageDotBig1") as CommonUI.Editor.UI.UEImageBox;
        // The template dot stays hidden, and only its clones are shown.
        mPointImageBox.Visible = false;
        mCloseBtn.OnTouchBegin = CloseEquipBackpack;
        //初始化装备背包
        EquipInheritPack(ROW);
        ShowEquipPack();
    }
  

    /// <summary>
    /// 关闭
    /// </summary>
    /// <param name="sender"></param>
    private void CloseEquipBackpack(CommonUI.Node.DisplayNode sender)
    {
        RemoveFromParent(false);
        Dispose();
    }
    /// <summary>
    /// 释放资源
    /// </summary>
    public override void Dispose()
    {
        foreach (var item in mItemList)
        {
            item.RemoveFromParent(false);
            item.Dispose();
        }
        foreach (var item in mEquipList)
        {
            item.RemoveFromParent(false);
            item.Dispose();
        }
        mEquipList.Clear();
        foreach (var item in m_ScrollEquipList)
        {
            item.RemoveFromParent(true);
            item.Dispose();
        }
        m_ScrollEquipList.Clear();
        base.Dispose();
    }
    #region 装备背包
    /// <summary>
    /// 将装备信息存储到集合
    /// </summary>
    private void EquipInheritPack(int row)
    {
       
        // 清空集合
        for (int x = 0; x < mEquipList.Count; ++x)
        {
            var canvas = mEquipList[x].GetUI("P_Box_icon1" + (x + 1)) as CommonUI.Editor.UI.UECanvas;
            canvas.RemoveAllChildren(true);
        }

        CommonUI.Editor.UI.UEScrollPan mScrollEquipPan = mRoot.GetUI("beibaolan") as CommonUI.Editor.UI.UEScrollPan;
        if (mEquipFrame == null)
        {
            mEquipFrame = mRoot.GetUI("P_IconFrame") as CommonUI.UI.UICompment;
        }
        mScrollEquipPan.OnChildEnterBounds = SendEquipChild;
        mScrollEquipPan.OnStop = HandleOnScrollPanStopped;
        mScrollEquipPan.EnablePage = true;
        CommonUI.UI.UICompment frame;
        // Slots per page are row * LOW, which is 25 with ROW and matches PER_PAGE_NUM used below.
        // For example, 30 items give Math.Ceiling(30 / 25) = 2 pages and 50 slots, while 0 items
        // give no pages.
        int PRE_PAGE_NUM = row * LOW;
        mTotalPage = (int)Math.Ceiling((float)(equipInherit.Count+equipCanInherit.Count) / (float)PRE_PAGE_NUM);
        for (int i = 1; i <= mTotalPage; ++i)
        {
            frame = mEquipFrame.Clone() as CommonUI.UI.UICompment;
            m_ScrollEquipList.Add(frame);
            for (int j = 1; j <= PER_PAGE_NUM; j++)
            {
                // Slots are appended in page order, so item i in ShowEquipPack lands in slot i.
                mEquipList.Add(frame.GetUI("P_Box_icon" + j) as CommonUI.UI.UICompment);
            }
        }
        mScrollEquipPan.EnableScrollH = true;
        mScrollEquipPan.EnableScrollV = false;
        mScrollEquipPan.Initialize(mEquipFrame.Width, mEquipFrame.Height, 1, mTotalPage);
        // Dots are spaced evenly across the point canvas, each centered on its mark. With a width
        // of 300 and 2 pages, poseX is 100 and the dots are centered at X+100 and X+200.
        int poseX = (int)mPointCanvas.Width / (mTotalPage + 1);
        for (int i = 0; i < mTotalPage; ++i)
        {
            CommonUI.UI.UIImageBox imgbox = mPointImageBox.Clone() as CommonUI.UI.UIImageBox;
            mPointImageBox.Parent.AddChild(imgbox);
            imgbox.Visible = true;
            imgbox.SetLocation(mPointCanvas.X + poseX * (i + 1) - imgbox.Width / 2, mPointImageBox.Y);
            mPointList.Add(imgbox.X);
            if (i == 0)
            {
                // The yellow marker starts on the first page's dot.
                mYellowPointImageBox.SetLocation(imgbox.X, imgbox.Y);
            }
        }
        mYellowPointImageBox.Parent.AddChild(mYellowPointImageBox);
    }
    /// <summary>
    /// 滚动列表
    /// </summary>
    /// <param name="gx"></param>
    /// <param name="gy"></param>
    /// <returns></returns>
    private CommonUI.UI.UICompment SendEquipChild(int gx, int gy)
    {
        // gx is the page column. Columns past the last page get null.
        if (gx < m_ScrollEquipList.Count)
        {
            return m_ScrollEquipList[gx];
        }
        return null;
    }

    /// <summary>
    /// 处理滚动列表
    /// </summary>
    /// <param name="sender"></param>
    private void HandleOnScrollPanStopped(CommonUI.Node.DisplayNode sender)
    {
        var pan = sender as CommonUI.Editor.UI.UEScrollPan;
        // Moves the yellow dot to the stored X of the page the pane stopped on.
        int index = pan.GetCurrentPage();
        mYellowPointImageBox.SetLocation(mPointList[index], mPointImageBox.Y);
    }
    private void OnClickEquip(CommonUI.Node.DisplayNode sender)
    {
        var item = sender as MFItem;
        mItem = item.GetItemInfo();
        // The pack index comes from the UserTag that ShowEquipPack set on the item's canvas.
        mBackpackIndex =(short)(item.Parent as CommonUI.UI.UICompment).UserTag;
        //弹出装备详情
        EquipInfoPanel equipPanel = MFItemOP.ShowItemInfoBox(mItem, mControlPanel, null, false) as EquipInfoPanel;
        // Opens the item's info box in inherit mode, where its button calls OnClickInherit.
        equipPanel.SetType(MFItemInfoBase.PanelType.eInherit, OnClickInherit);
    }
    /// <summary>
    /// 继承按钮
    /// </summary>
    private void OnClickInherit(CommonUI.Node.DisplayNode sender)
    {
        // The panel is closed and disposed first, and then the item and index saved in fields are
        // passed on.
        CloseEquipBackpack(null);
        mEquipInherit.SetSelectEquip(mItem as EquipItem, mBackpackIndex);
    }
    /// <summary>
    /// Empties the slot canvas and adds the item enabled. Callers may disable it afterwards.
    /// </summary>
    private void ShowItem(CommonUI.Editor.UI.UECanvas canvas, MFItem mfItem)
    {
        canvas.RemoveAllChildren(true);
        canvas.AddChild(mfItem);
        mfItem.Disable = false;
    }
    /// <summary>
    /// 展示装备背包
    /// </summary>
    private void ShowEquipPack()
    {
        // Inheritable items fill the first slots and the others follow, offset by that count. With
        // 3 inheritable and 2 other items, slots 0 to 2 are clickable and slots 3 and 4 are
        // disabled.
        for (int i = 0; i < equipInherit.Count + equipCanInherit.Count; ++i)
        {
            MFItem mfItem = null;
            PackData data;
            int tempcount=equipCanInherit.Count;
            if(i<tempcount){
                data=equipCanInherit[i];
                mfItem = new MFItem(data.mItem);
                var canvas = (mEquipList)[i] as CommonUI.Editor.UI.UECanvas;                   
                ShowItem(canvas, mfItem);
                mfItem.OnTouchClick = OnClickEquip;
                (mfItem.Parent as CommonUI.UI.UICompment).UserTag = data.mIndex;
            }else{
                data=equipInherit[i-tempcount];
                mfItem = new MFItem(data.mItem);
                var canvas = (mEquipList)[i] as CommonUI.Editor.UI.UECanvas;                     
                ShowItem(canvas, mfItem);
                mfItem.Disable = true;
            }
            var canvas2 = (mEquipList)[i] as CommonUI.Editor.UI.UECanvas;
            canvas2.UserTag = data.mIndex;
            // Every created item is kept so that Dispose can detach and dispose it.
            mItemList.Add(mfItem);
        }
    }
    #endregion
}
