/*
 * Builds a two-tab panel from a GUI XML layout that lists help entries: one tab holds entries
 * matched to server power data, the other holds resource sources, and a click sends the player to
 * the chosen feature. The constructor loads the layout and finds its widgets, then runs Init,
 * which wires the buttons, fills the top power gauge, builds a pool of row canvases and registers
 * OnHandleBpInfos with BookPowerSystem. OnPanelOpen sends a BookPowerRequest, and the panel stays
 * invisible until that handler has built both row lists and filled the scroll pane. The scroll
 * pane takes rows through EnterNodeChild and hands them back through ExitNodeChild, and both share
 * the mItemCanvasList pool. Dispose stores the open tab in BookPowerSystem and, after a jump to
 * another feature, the topmost row, so the next opening scrolls back to it.
 */
using UnityEngine;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.Gemo;
using CommonUI.Display;
using CommonUI.UI;
using CommonUI.Action;
using System.Collections.Generic;
using System;

public class MFUIBookPowerPanel:MaskScreenUI
{
	private const string cUpBattleCanvas = "cvs_zhanlitisheng";
	private const string cGetResCanvas = "cvs_ziyuanhuoqu";
	private const string cGotoUpBattleBtn = "butt_liji";
	private const string cUnOpenBtn = "butt_shangweikaiqi";
	private const string cShadowImg = "imagebox_zhihui";
	private const string cOpenArrow = "img_jiantou_dong";
	private const string cUnOpenArrow = "img_jiantouhong";
	private const string cOpenFunIcon = "imagebox_icon";
	private const string cFuncDescText = "label_miaoshu";
	private const string cXiaohongdian = "Img_tixing1";
	private const string cOpenRequireText = "lab_kaiqitiaojian";
	private const string cItemCanvas = "cvs_daoju";
	private const string cItemInfoCanvas = "Cvs_item1";
	private const string _img_tupian = "img_tupian";
	private const string cItemTips = "img_jiaobiao";
	private const string cRedScheduleGg = "Gg_jingdu";
	private const string cBlueScheduleGg = "Gg_baifengbai";
	private const string cStarCanvas = "Cvs_xingji";
	
	/// <summary>
	/// Fetched in Init; OnClickGoFunc uses it to turn open-function ids into cells and to open the
	/// matching system.
	/// </summary>
	private RegionUISystem regionUiSys;
	/// <summary>
	/// Set only by OnHandleBpInfos; while it is null, initScrollDataList skips every type 1 help
	/// entry.
	/// </summary>
	private ADictionary<int, BookPowerData> bookPowerMap;
	/// <summary>
	/// Chooses which list fillScrollPanData sizes the pane from and which list EnterNodeChild fills
	/// rows from; OnTabOpen sets it.
	/// </summary>
	private bool isUpBattle = true;
	private UERoot mRoot;
	private UETextButton mGetResButton;
	private UETextButton mUpgradeBattleButton;
	private UETextButton mCloseButton;
	private UELabel mLevelText;
	private UEGauge mbattleGaugeBlue;
	private UEGauge mbattleGaugeRed;
	private UEScrollPan mScrollPan;
	private UECanvas mCsvItem;
	/// <summary>
	/// Pool of free row canvases. EnterNodeChild takes from the front and ExitNodeChild appends, so
	/// a row canvas is either in the pool or in the scroll pane.
	/// </summary>
	private List<UECanvas> mItemCanvasList = new List<UECanvas>();
	private List<NodeData> upgradeBattleDataList = new List<NodeData>();
	private List<NodeData> getResourceDataList = new List<NodeData>();
	/// <summary>
	/// Set by OnClickGoFunc so that Dispose records the scroll position before closing.
	/// </summary>
	private  bool isGoOther = false;
	/// <summary>
	/// Item ids from getLoseItemList. Resource entries offering any of them are sorted to the
	/// front, and their item slots are highlighted.
	/// </summary>
	private List<int> needItemList;
	/// <summary>
	/// Indexed by NodeData.itemType. initImage leaves slot 0 null, and setNetData only produces
	/// types 0 and 3.
	/// </summary>
	private CommonUI.Display.Image[] jiaobiao = new CommonUI.Display.Image[4];
	private CommonUI.Display.Image[] imgStar = new CommonUI.Display.Image[2];
	private CommonUI.Display.Image[] imgJindu = new CommonUI.Display.Image[2];
	private BookPowerSystem bpSystem;
	/// <summary>
	/// Holds the tab id from the latest OnTabOpen; Dispose copies it to
	/// BookPowerSystem.LastOpenTab.
	/// </summary>
	private uint mLastOpenTab = 0;
	public MFUIBookPowerPanel()
	{
		this.Bounds = new Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH,MFUISystem.UIStage.SCREEN_HEIGHT);
		this.TouchStopHere = true;
		// Sizes the panel to the whole stage before LoadFile uses Bounds to centre the root.
		LoadFile();
	}
	
	private void LoadFile()
	{
		// The root sits at the panel centre, and FindCompment then shifts the outer canvas back by
		// half its size, so the layout is centred on screen.
		mRoot = HeroUIEditor.HInstance.CreateFromFile("/ui_edit/xml/bianqiangbaodian/bianqiangbaodian.gui.xml") as UERoot;
		mRoot.X = this.Bounds.width * 0.5f;
		mRoot.Y = this.Bounds.height * 0.5f;
		mRoot.TouchPassHere = true;
		this.AddChild(mRoot);
		// FindCompment must run before Init, because Init wires and fills the widgets it looks up.
		FindCompment();
		Init(); 
	}
	private void initImage()	
	{
		// Slot 0 stays null, so an item whose type is 0 gets no corner badge image.
		jiaobiao[0] = null;
		jiaobiao[1] = MFUICommon.CreateImage("img_sl","/dynamic/bianqiangbaodian/",".png");
		jiaobiao[2] = MFUICommon.CreateImage("img_dl","/dynamic/bianqiangbaodian/",".png");
		jiaobiao[3] = MFUICommon.CreateImage("img_buzu","/dynamic/bianqiangbaodian/",".png");
		imgStar[0] = MFUICommon.CreateImage("img_x_01","/dynamic/huanshou/",".png");
		imgStar[1] = MFUICommon.CreateImage("img_x_02","/dynamic/huanshou/",".png");
		imgJindu[0] = MFUICommon.CreateImage("img_jindutiao_02","/dynamic/huanshou/",".png");
		imgJindu[1] = MFUICommon.CreateImage("img_jindutiao_03","/dynamic/huanshou/",".png");
	}
	private void InitCanvasList()
	{
		mItemCanvasList.Clear();
		UEScrollPan mScorllPan = mRoot.GetUI("ues_neirong") as UEScrollPan;
		// Builds enough clones to fill the visible pane plus spare rows. For example, a pane 600
		// high with rows 100 high gives num = 6 + 6 = 12, and the inclusive loop makes 13 clones.
		int num = (int)(mScorllPan.Bounds.height/mCsvItem.Bounds.height)+6;
		for(int i = 0;i<=num;i++)
		{
			// The template was hidden in FindCompment, so each clone is made visible before it
			// goes into the pool.
			UECanvas mCsvItemClone = mCsvItem.Clone() as UECanvas;
			mCsvItemClone.Visible = true;
			
			// Both halves of a clone start with the red dot hidden and the icon and go-button
			// disabled but wired to OnClickGoFunc. The fill methods enable them only for open
			// entries.
			UECanvas mGetResCanvas = mCsvItemClone.GetUI(cGetResCanvas) as UECanvas;
			(mGetResCanvas.GetUI(cXiaohongdian) as UEImageBox).Visible = false;
			(mGetResCanvas.GetUI(cOpenFunIcon) as UEImageBox).Enable = false;
			(mGetResCanvas.GetUI(cOpenFunIcon) as UEImageBox).OnTouchClick = OnClickGoFunc;
			(mGetResCanvas.GetUI(cGotoUpBattleBtn) as UETextButton).Enable = false;
			(mGetResCanvas.GetUI(cGotoUpBattleBtn) as UETextButton).OnTouchClick = OnClickGoFunc;
			// Hides the picture in each of the three item slots, numbered by suffix 0 to 2.
			for(int j = 0;j<3;j++)
			{
				UECanvas mItemCanvas = mGetResCanvas.GetUI(cItemCanvas+j) as UECanvas;
				mItemCanvas.GetUI(_img_tupian).Visible = false;
			}
			
			
			UECanvas mUpBatttleCanvas = mCsvItemClone.GetUI(cUpBattleCanvas) as UECanvas;
			(mUpBatttleCanvas.GetUI(cXiaohongdian) as UEImageBox).Visible = false;
			(mUpBatttleCanvas.GetUI(cOpenFunIcon) as UEImageBox).Enable = false;
			(mUpBatttleCanvas.GetUI(cOpenFunIcon) as UEImageBox).OnTouchClick = OnClickGoFunc;
			(mUpBatttleCanvas.GetUI(cGotoUpBattleBtn) as UETextButton).Enable = false;
			(mUpBatttleCanvas.GetUI(cGotoUpBattleBtn) as UETextButton).OnTouchClick = OnClickGoFunc;
			for(int j = 0;j<3;j++)
			{
				UECanvas mItemCanvas = mUpBatttleCanvas.GetUI(cItemCanvas+j) as UECanvas;
				mItemCanvas.GetUI(_img_tupian).Visible = false;
			}
			mItemCanvasList.Add(mCsvItemClone);
		}
	}
	
	/// <summary>
	/// Scrolls to the row index saved in BookPowerSystem, then clears it so the restore happens
	/// only on the first fill after reopening.
	/// </summary>
	private void showIndex(int count)
	{
		int lastIndex = bpSystem.LastIndex;
		mScrollPan.ShowAt(0,lastIndex,false);
		bpSystem.LastIndex = 0;
	}
	private void fillScrollPanData()
	{
		int num = 0;
		// The first fill hooks the pooling callbacks and initializes the pane. Later fills, such
		// as a tab switch, only reset the row count to the active list.
		if(mScrollPan == null)
		{
			mScrollPan = mRoot.GetUI("ues_neirong") as UEScrollPan;
			mScrollPan.OnChildEnterBounds = EnterNodeChild;
			mScrollPan.OnChildExitBounds = ExitNodeChild;
			if(isUpBattle)
			{
				mScrollPan.Initialize(mCsvItem.Width,mCsvItem.Height,upgradeBattleDataList.Count,1);
				num = upgradeBattleDataList.Count;
			}
			else
			{
				mScrollPan.Initialize(mCsvItem.Width,mCsvItem.Height,getResourceDataList.Count,1);
				num = getResourceDataList.Count;
			}
		}
		else if(isUpBattle)
		{
			mScrollPan.SetRows(upgradeBattleDataList.Count,true);
			num = upgradeBattleDataList.Count;
		}
		else
		{
			mScrollPan.SetRows(getResourceDataList.Count,true);
			num = getResourceDataList.Count;
		}
		showIndex(num);
	}
	/// <summary>
	/// Rebuilds both lists from the gameHelpMap entries. For type 1, upgradable entries come first,
	/// then open ones, then closed ones. For example, A upgradable, B open, C closed and D open end
	/// up as A, D, B, C, because inserting at index 0 reverses the order within each group.
	/// </summary>
	private void initScrollDataList()
	{
		upgradeBattleDataList.Clear();
		getResourceDataList.Clear();
		List<NodeData> mSortUpBattle = new List<NodeData>();
		List<NodeData> mSortGetRes = new List<NodeData>();
		foreach (GameHelpCsv item in ItemManager.getInstance.gameHelpMap.Values) 
		{
			if(item.gameHelpType == 1)
			{
				if (bookPowerMap == null)
					continue;
				NodeData mNewData = new NodeData(item);
				// A type 1 entry with no server record in bookPowerMap is left out of both lists.
				if(bookPowerMap.ContainsKey(item.gameHelpId))
				{
				mNewData.setNetData(bookPowerMap[item.gameHelpId]);
				if(mNewData.isCanUp)
				{
					mSortUpBattle.Add(mNewData);
				}else if(mNewData.isOpen)
				{
					upgradeBattleDataList.Insert(0,mNewData);
				}
				else{
					upgradeBattleDataList.Add(mNewData);
				}
				}
			}
			else if(item.gameHelpType == 2)
			{
				NodeData mNewData = new NodeData(item);
				if(mNewData.isOpen)
				{
					// True when any of the entry's first itemNum item ids is in needItemList. Both
					// loops stop at the first match.
					bool mIsNeedItem = false;
					if(needItemList != null)
					{
					for(int i = 0;i<mNewData.itemNum;i++)
					{
						for(int j = 0;j<needItemList.Count;j++)
						{
							if(needItemList[j] == mNewData.itemId[i])
							{
								mIsNeedItem = true;
								break;
							}
						}
						if(mIsNeedItem)
							break;
					}
					// Any open resource entry, checked while needItemList exists, clears the saved
					// scroll index, so showIndex then starts at the top.
					bpSystem.LastIndex = 0;
					}
					if(mIsNeedItem)
					{
						mSortGetRes.Add(mNewData);
					}else 
					getResourceDataList.Insert(0,mNewData);
				}
				else
				{
					getResourceDataList.Add(mNewData);
				}
			}
		}
		// Runs after the main loop so the sorted entries end up in front of every open and closed
		// entry already in the list.
		foreach (NodeData item in mSortUpBattle) 
		{
			upgradeBattleDataList.Insert(0,item);
		}
		foreach (NodeData item in mSortGetRes) 
		{
			getResourceDataList.Insert(0,item);
		}
	}
	private void showUpdateBattle()
	{
		// Only the button for the other tab is shown, and clicking it switches tabs.
		mUpgradeBattleButton.Visible = false;
		mGetResButton.Visible = true;
		fillScrollPanData();
	}
	private void showGetResource()
	{
		
		mUpgradeBattleButton.Visible = true;
		mGetResButton.Visible = false;
		fillScrollPanData();
	}
	
	/// <summary>
	/// Fills a pooled row canvas with upgrade entry index: icon, texts, up to three items with
	/// badges, a progress gauge and the open or closed button state.
	/// </summary>
	private void fillUpgradeDate(UECanvas bigNode,int index)
	{
		NodeData mNodeData = upgradeBattleDataList[index];
		bigNode.Visible = true;
		bigNode.GetUI(cUpBattleCanvas).Visible = true;
		bigNode.GetUI(cGetResCanvas).Visible = false;
		UECanvas mUpBatttleCanvas = bigNode.GetUI(cUpBattleCanvas) as UECanvas;
		
		CommonUI.Display.Image icon = MFUICommon.CreateImage(mNodeData.getIcon(),"/static/zhuUI/icon/",".png");
		(mUpBatttleCanvas.GetUI(cOpenFunIcon) as UEImageBox).SetImage(icon);
		(mUpBatttleCanvas.GetUI(cFuncDescText) as UELabel).Text = mNodeData.getDesc();
		(mUpBatttleCanvas.GetUI(cOpenRequireText) as UELabel).Text = mNodeData.getOpenLvDesc();
		// A recycled canvas may still show items from its previous row, so all three slots are
		// hidden before the entry's own items are shown.
		for(int i = 0;i<3;i++)
		{
			(mUpBatttleCanvas.GetUI(cItemCanvas+i) as UECanvas).Visible = false;

		}
		for(int i = 0;i< mNodeData.itemNum;i++)
		{
			UECanvas mItemCanvas = mUpBatttleCanvas.GetUI(cItemCanvas+i) as UECanvas;
			mItemCanvas.Visible = true;
			UECanvas mItemInfoCanvas = mItemCanvas.GetUI(cItemInfoCanvas) as UECanvas;
			mItemInfoCanvas.Visible = true;
			mItemInfoCanvas.RemoveAllChildren(true);
			ItemBase item = ItemManager.getInstance.getItem(mNodeData.itemId[i]);
			item.setItemNum(0);
			MFItem mItem = new MFItem(item);
			mItem.OnTouchClick = OnItemClick;
			mItemInfoCanvas.AddChild(mItem);
			(mItemCanvas.GetUI(cItemTips) as UEImageBox).Visible = true;
			(mItemCanvas.GetUI(cItemTips) as UEImageBox).SetImage(jiaobiao[mNodeData.itemType[i]]);
		}
		
		if(mNodeData.isOpen)
		{
			(mUpBatttleCanvas.GetUI(cRedScheduleGg) as UEGauge).Visible = true;
			float percent = 1;
			// When allFight is zero or less, the gauge counts as full. Otherwise, for example, 300
			// of 1200 gives 0.25 and a red gauge reading "25%".
			if(mNodeData.allFight <= 0)
			{
				percent = 1;
			}
			else{
			percent = (float)mNodeData.curFightPont/mNodeData.allFight;
			}
			if(percent < 1)
			{
				UEGauge mGauge = (mUpBatttleCanvas.GetUI(cRedScheduleGg) as UEGauge);
				mGauge.Visible = true;
				mGauge.Percent = percent;
				// The cast truncates, so 0.999 shows as "99%". Only a ratio of 1 or more switches
				// to the blue gauge at "100%".
				string mText =((int)(percent*100))+"%";
				mGauge.Text = mText;
				(mUpBatttleCanvas.GetUI(cBlueScheduleGg) as UEGauge).Visible = false;
			}
			else{
				UEGauge mGauge = (mUpBatttleCanvas.GetUI(cBlueScheduleGg) as UEGauge);
				mGauge.Visible = true;
				mGauge.Percent = 1;
				mGauge.Text = "100%";
				(mUpBatttleCanvas.GetUI(cRedScheduleGg) as UEGauge).Visible = false;
			}
			(mUpBatttleCanvas.GetUI(cXiaohongdian) as UEImageBox).Visible = mNodeData.isCanUp;
			(mUpBatttleCanvas.GetUI(cOpenFunIcon) as UEImageBox).Enable = true;
			(mUpBatttleCanvas.GetUI(cGotoUpBattleBtn) as UETextButton).Enable = true;
			(mUpBatttleCanvas.GetUI(cGotoUpBattleBtn) as UETextButton).Visible = true;
			(mUpBatttleCanvas.GetUI(cUnOpenBtn) as UETextButton).Visible =false;
			(mUpBatttleCanvas.GetUI(cShadowImg) as UEImageBox).Visible =false;
			(mUpBatttleCanvas.GetUI(cOpenArrow) as UEImageBox).Visible = true;
			(mUpBatttleCanvas.GetUI(cUnOpenArrow) as UEImageBox).Visible = false;
			(mUpBatttleCanvas.GetUI(cOpenRequireText) as UELabel).Visible = false;
			// OnClickGoFunc reads this open-function id from the button's parent canvas. Closed
			// rows get null here and have their icon and button disabled.
			mUpBatttleCanvas.UserData = mNodeData.getOpenFunId();
			mUpBatttleCanvas.UserTag = index;
		}
		else
		{

			(mUpBatttleCanvas.GetUI(cRedScheduleGg) as UEGauge).Visible = false;
			(mUpBatttleCanvas.GetUI(cBlueScheduleGg) as UEGauge).Visible = false;
			(mUpBatttleCanvas.GetUI(cGotoUpBattleBtn) as UETextButton).Visible = false;
			(mUpBatttleCanvas.GetUI(cUnOpenBtn) as UETextButton).Visible = true;
			(mUpBatttleCanvas.GetUI(cUnOpenBtn) as UETextButton).Disable = true;
			(mUpBatttleCanvas.GetUI(cUnOpenArrow) as UEImageBox).Visible = true;
			(mUpBatttleCanvas.GetUI(cOpenArrow) as UEImageBox).Visible = false;
			(mUpBatttleCanvas.GetUI(cShadowImg) as UEImageBox).Visible =true;
			(mUpBatttleCanvas.GetUI(cOpenRequireText) as UELabel).Visible = true;
			(mUpBatttleCanvas.GetUI(cXiaohongdian) as UEImageBox).Visible = false;
			(mUpBatttleCanvas.GetUI(cOpenFunIcon) as UEImageBox).Enable = false;
			mUpBatttleCanvas.UserData = null;
			mUpBatttleCanvas.UserTag = index;
		}
	}
	
	/// <summary>
	/// Fills a row the same way for resource entry index, adds a highlight on wanted items and adds
	/// a seven-slot star row.
	/// </summary>
	private void filleGetResData(UECanvas bigNode,int index)
	{
		NodeData mNodeData = getResourceDataList[index];
		bigNode.GetUI(cUpBattleCanvas).Visible = false;
		bigNode.GetUI(cGetResCanvas).Visible = true;
		UECanvas mGetResCanvas = bigNode.GetUI(cGetResCanvas) as UECanvas;
		CommonUI.Display.Image icon = MFUICommon.CreateImage(mNodeData.getIcon(),"/static/zhuUI/icon/",".png");
		(mGetResCanvas.GetUI(cOpenFunIcon) as UEImageBox).SetImage(icon);
		(mGetResCanvas.GetUI(cFuncDescText) as UELabel).Text = mNodeData.getDesc();
		(mGetResCanvas.GetUI(cOpenRequireText) as UELabel).Text = mNodeData.getOpenLvDesc();
		// Clears the highlight frame as well as the slot, since a recycled canvas may still carry
		// it from an earlier row.
		for(int i = 0;i<3;i++)
		{
			
			UECanvas mItemCanvas = mGetResCanvas.GetUI(cItemCanvas+i) as UECanvas;
			mItemCanvas.Visible = false;
			mItemCanvas.GetUI("ef_iconbox").Visible = false;
		}
		for(int i = 0;i< mNodeData.itemNum;i++)
		{
			UECanvas mItemCanvas = mGetResCanvas.GetUI(cItemCanvas+i) as UECanvas;
			mItemCanvas.Visible = true;
			UECanvas mItemInfoCanvas = mItemCanvas.GetUI(cItemInfoCanvas) as UECanvas;
			mItemInfoCanvas.Visible = true;
			mItemInfoCanvas.RemoveAllChildren(true);
			ItemBase item = ItemManager.getInstance.getItem(mNodeData.itemId[i]);
			item.setItemNum(0);
			MFItem mItem = new MFItem(item);
			mItem.OnTouchClick = OnItemClick;
			mItemInfoCanvas.AddChild(mItem);
			// Shows the highlight frame when this item id appears in needItemList. A null list
			// means no item is highlighted.
			for(int j = 0;needItemList != null && j < needItemList.Count;j++)
			{
				if(needItemList[j] == mNodeData.itemId[i])
				{
					mItemCanvas.GetUI("ef_iconbox").Visible = true;
				}
			}
			(mItemCanvas.GetUI(cItemTips) as UEImageBox).Visible = true;
			(mItemCanvas.GetUI(cItemTips) as UEImageBox).SetImage(jiaobiao[mNodeData.itemType[i]]);
		}
		
		if(mNodeData.isOpen)
		{
			UECanvas mstarCanvas = mGetResCanvas.GetUI(cStarCanvas) as UECanvas;
			mstarCanvas.Visible = true;
			int num = mNodeData.star;
			// Star slots are named Cvs_xing1 to Cvs_xing7. Slots at or below the star value get
			// imgStar[1], and the rest get imgStar[0].
			for(int i = 0;i<7;i++)
			{
				if(i <= num)
				{
					(mstarCanvas.GetUI("Cvs_xing"+(i+1)) as UECanvas).SetImage(imgStar[1]);
				}
				else{
					(mstarCanvas.GetUI("Cvs_xing"+(i+1)) as UECanvas).SetImage(imgStar[0]);
				}
			}
			(mGetResCanvas.GetUI(cOpenFunIcon) as UEImageBox).Enable = true;
			(mGetResCanvas.GetUI(cGotoUpBattleBtn) as UETextButton).Enable = true;
			(mGetResCanvas.GetUI(cGotoUpBattleBtn) as UETextButton).Visible = true;
			(mGetResCanvas.GetUI(cUnOpenBtn) as UETextButton).Visible =false;
			(mGetResCanvas.GetUI(cUnOpenBtn) as UETextButton).Disable = false;
			(mGetResCanvas.GetUI(cShadowImg) as UEImageBox).Visible =false;
			(mGetResCanvas.GetUI(cUnOpenArrow) as UEImageBox).Visible = false;
			(mGetResCanvas.GetUI(cOpenArrow) as UEImageBox).Visible = true;
			(mGetResCanvas.GetUI(cOpenRequireText) as UELabel).Visible = false;
			mGetResCanvas.UserData = mNodeData.getOpenFunId();
			mGetResCanvas.UserTag = index;
		}
		else{
			UECanvas mstarCanvas = mGetResCanvas.GetUI(cStarCanvas) as UECanvas;
			mstarCanvas.Visible = false;
			for(int i = 0;i<7;i++)
			{
					(mstarCanvas.GetUI("Cvs_xing"+(i+1)) as UECanvas).SetImage(imgStar[0]);
	
			}
			(mGetResCanvas.GetUI(cGotoUpBattleBtn) as UETextButton).Visible = false;
			(mGetResCanvas.GetUI(cUnOpenBtn) as UETextButton).Visible =true;
			(mGetResCanvas.GetUI(cUnOpenBtn) as UETextButton).Disable = true;
			(mGetResCanvas.GetUI(cShadowImg) as UEImageBox).Visible =true;
			(mGetResCanvas.GetUI(cUnOpenArrow) as UEImageBox).Visible = true;
			(mGetResCanvas.GetUI(cOpenArrow) as UEImageBox).Visible = false;
			(mGetResCanvas.GetUI(cOpenRequireText) as UELabel).Visible = true;
			(mGetResCanvas.GetUI(cXiaohongdian) as UEImageBox).Visible = false;
			(mGetResCanvas.GetUI(cOpenFunIcon) as UEImageBox).Enable = false;
			mGetResCanvas.UserData = null;
			mGetResCanvas.UserTag = index;
		}
		
	}
	
	/// <summary>
	/// Called by the scroll pane when a row leaves view, and it returns the row canvas to the pool.
	/// </summary>
	private void ExitNodeChild(int gx,int gy,DisplayNode obj)
	{
		UECanvas mcvs = obj as UECanvas;
		mItemCanvasList.Add(mcvs);
	}
	/// <summary>
	/// Called by the scroll pane for row gy. It fills the first pooled canvas from the active list,
	/// or returns null when the pool is empty or gy is past the end.
	/// </summary>
	private UECanvas EnterNodeChild(int gx,int gy)
	{
		if(isUpBattle)
		{
			if(mItemCanvasList.Count > 0 && gy < upgradeBattleDataList.Count)
			{
				UECanvas mcvs = mItemCanvasList[0];
				fillUpgradeDate(mcvs,gy);
				mcvs.UserTag = gy;
				mItemCanvasList.RemoveAt(0);
				return mcvs;
			}
		}
		else if(mItemCanvasList.Count > 0 && gy < getResourceDataList.Count)
		{

			UECanvas mcvs = mItemCanvasList[0];
			filleGetResData(mcvs,gy);
			mcvs.UserTag = gy;
			mItemCanvasList.RemoveAt(0);
			return mcvs;
		}
		return null;
	}
	private void OnBtnClose(DisplayNode sender)
	{
		Hide();
	}
	
	/// <summary>
	/// The clicked icon or button sits directly in the half canvas whose UserData the fill methods
	/// set.
	/// </summary>
	private void OnClickGoFunc(DisplayNode sender)
	{
		UECanvas mUiNode = sender.Parent as UECanvas;
		int mFunId = (int)mUiNode.UserData;
		// The two level tabs route through the task system's gateway finder, passing 1 or 2, and
		// every other id opens its system through RegionUISystem. Each branch then sets a target
		// in BookPowerSystem.
		if(mFunId == regionUiSys.GetCell("tab_commonLevel").openFunId)
		{
			TaskSystem tsystem = GameSystem.GetGameSystem<TaskSystem>();
			tsystem.wayFinding2gateWay(1);
			BookPowerSystem bpsystem = GameSystem.GetGameSystem<BookPowerSystem>();
			bpsystem.TargetData = 40130100;
		}
		else if(mFunId == regionUiSys.GetCell("tab_eliteLevel").openFunId)
		{
			TaskSystem tsystem = GameSystem.GetGameSystem<TaskSystem>();
			tsystem.wayFinding2gateWay(2);
			BookPowerSystem bpsystem = GameSystem.GetGameSystem<BookPowerSystem>();
			bpsystem.TargetData = 40130100;
		}
		else
		{
			OpenFunCsvCell cell = regionUiSys.GetCell(mFunId);
			regionUiSys.OpenSys(cell);
			BookPowerSystem bpsystem = GameSystem.GetGameSystem<BookPowerSystem>();
			if(mFunId == regionUiSys.GetCell("tab_teamLevel").openFunId)	//试客
			{
				bpsystem.TargetData = 637665279;
			}else if(mFunId == regionUiSys.GetCell("tab_everGuard").openFunId)//永恒守卫
			{
				bpsystem.TargetData = 637730815;
			}else if(mFunId == regionUiSys.GetCell("tab_fishman").openFunId)//异界入侵
			{
				bpsystem.TargetData = 637796351;
			}else if(mFunId == regionUiSys.GetCell("tab_ladder").openFunId)//天梯赛
			{
				bpsystem.TargetData = 637861887;
			}else if(mFunId == regionUiSys.GetCell("tab_moba1v1").openFunId)//MOBA
			{
				bpsystem.TargetData = 637927423;
			}else{
			// The fallback target comes from the open-function cell's own openFunTarget.
			bpsystem.TargetData = (uint)cell.openFunTarget;
			}
		}
		// Marks the jump so that Dispose saves the scroll position before the panel closes.
		isGoOther = true;
		CloseSelf();
	}
	
	private void OnItemClick(DisplayNode sender)
	{
		MFItem mItem = sender as MFItem;
		MFItemOP.ShowItemInfoBox(mItem.GetItemInfo());
	}
	private void OnClickUpBattle(DisplayNode sender)
	{
		OpenTab(2);
		showUpdateBattle();
	}
	private void OnClickGetRes(DisplayNode sender)
	{
		OpenTab(1);
		showGetResource();
	}
	
	
	public override uint GetID()
	{
		return MFUIConstant.UI_ID_BookPowerPanel;
	}
	protected override void FindCompment()
	{
		UECanvas mOutSideCanvas = mRoot.GetUI("cvs_baodianwaikuang") as UECanvas;
		// Shifts the outer frame by half its size so it is centred on the root, which LoadFile
		// placed at the panel centre.
		mOutSideCanvas.X = -mOutSideCanvas.Bounds.width*0.5f;
		mOutSideCanvas.Y = -mOutSideCanvas.Bounds.height*0.5f;
		mGetResButton = mRoot.GetUI("Btn_ziyuanhuoqu") as UETextButton;
		mUpgradeBattleButton = mRoot.GetUI("Btn_zhanlitisheng") as UETextButton;
		mCloseButton = mRoot.GetUI("btn_close") as UETextButton;
		mLevelText = mRoot.GetUI("lab_dengji") as UELabel;
		mbattleGaugeBlue = mRoot.GetUI("Gg_suipian1") as UEGauge;
		mbattleGaugeRed = mRoot.GetUI("Gg_suipian") as UEGauge;
		mCsvItem = mRoot.GetUI("cvs_icon") as UECanvas;
		mCsvItem.Visible = false;
		// Keeps the panel hidden until OnHandleBpInfos has filled the lists.
		this.Visible = false;
	}
	
	public override void Init()
	{
		mCloseButton.OnTouchClick = OnBtnClose;
		mUpgradeBattleButton.OnTouchClick = OnClickUpBattle;
		mGetResButton.OnTouchClick = OnClickGetRes;
		mLevelText.Text = GameData.Instance.m_Data_CharacterInfo.lvl.ToString();
		int mAllData = RoleDataManager.getInstance().GetCombatByType(0);
		// Compares total combat power with the requirement for the character level. For example,
		// 4500 of 5000 gives 0.9, so the red gauge shows at 90%. At 1 or more, the blue gauge
		// shows full. Both gauges read "4500/5000".
		int mNeedData = ItemManager.getInstance.bpNeedMap[GameData.Instance.m_Data_CharacterInfo.lvl].bpNeedTotal;
		float perent = (float)mAllData/mNeedData;
		if(perent >= 1)
		{
			mbattleGaugeBlue.Percent = 1;
			mbattleGaugeBlue.Visible = true;
			mbattleGaugeRed.Visible = false;
		}
		else{
			mbattleGaugeBlue.Visible = false;
			mbattleGaugeRed.Visible = true;
			mbattleGaugeRed.Percent = perent;
		}
		mbattleGaugeBlue.Text = mAllData.ToString()+"/" + mNeedData;
		mbattleGaugeRed.Text = mAllData.ToString()+"/" + mNeedData;
		initImage();
		InitCanvasList();
		regionUiSys = GameSystem.GetGameSystem<RegionUISystem>();
		bpSystem = GameSystem.GetGameSystem<BookPowerSystem>();
		// The server reply to the BookPowerRequest sent in OnPanelOpen is delivered through this
		// handler.
		bpSystem.enterBpInfoHandle = OnHandleBpInfos;
		// Read once here. filleGetResData checks it later for null, since Dispose clears it.
		needItemList = RoleDataManager.getInstance().getLoseItemList();
	}
	
	/// <summary>
	/// Stores the server map, rebuilds both lists, fills the pane for the active tab, and only then
	/// makes the panel visible.
	/// </summary>
	void OnHandleBpInfos(BookPowerResponse response)
	{
		bookPowerMap = response.bookPowerDataMap;
		initScrollDataList();
		if(isUpBattle)
		{
			showUpdateBattle();
		}
		else
		{
			showGetResource();
		}
		Visible = true;
	}
	
	public override bool IsDynamicUI()
	{
		return true;
	}
	
	public override bool IsFullScreen()
	{
		return false;
	}
	
	/// <summary>
	/// Row model for one help entry. The constructor fills it from the table entry, and setNetData
	/// can overwrite its items, progress and open state with server data.
	/// </summary>
	public class NodeData
	{
		private GameHelpCsv mGameHelpCsv;
		public CommonUI.Display.Image icon; 
		public bool isOpen;
		public bool isCanUp;
		public int[] itemId = new int[3];
		public int[] itemType = new int[3];
		public int itemNum;
		public int curFightPont;
		public int allFight;
		public int star;
		public NodeData()
		{
		}
		/// <summary>
		/// Calls init on the table entry before reading it, keeps at most the first three entries
		/// of gameHelpItems, and takes isOpen from the open-function cell's IsTurnOn.
		/// </summary>
		public NodeData(GameHelpCsv gameHelpCsv)
		{
			this.mGameHelpCsv = gameHelpCsv;
			mGameHelpCsv.init();
			star = mGameHelpCsv.gameHelpStar;
			for(int i = 0;i<3;i++)
			{
				itemId[i] = 0;
				itemType[i] = 0;
			}
			itemNum = 0;
			foreach (KeyValuePair<int,int> item in mGameHelpCsv.gameHelpItems) 
			{
				if(itemNum >= 3)
					break;
				itemId[itemNum] = item.Key;
				itemType[itemNum] = item.Value;
				itemNum++;
			}
			isOpen = GameSystem.GetGameSystem<RegionUISystem>().GetCell(mGameHelpCsv.gameHelpOpenFun).IsTurnOn;
		}
		/// <summary>
		/// Takes the upgrade flag, current progress and item list from the server record. Items
		/// with status 0 get type 3 and all others get type 0.
		/// </summary>
		public void setNetData(BookPowerData netData)
		{
			this.isCanUp = netData.isCanUp > 0?true:false;
			this.curFightPont = netData.fightPont;
			this.itemNum = netData.size;
			// Parses the level's requirement string, split on ';' into pairs and then on ',' into
			// id and value. For example, with "5,800;7,1200" and gameHelpId 7, allFight becomes
			// 1200 and isOpen becomes true. int.Parse throws on a malformed pair.
			string needFight = ItemManager.getInstance.bpNeedMap[GameData.Instance.m_Data_CharacterInfo.lvl].bpNeedSys;
			char[] split = new char[1]{';'};
			string[] array = needFight.Split(split);
			char[] split2 = new char[1]{','};
			foreach (String item in array) 
			{
				string[] arraytwo =  item.Split( split2);
				int id = int.Parse(arraytwo[0]);
				if(id == netData.gameHelpId)
				{
					allFight = int.Parse(arraytwo[1]);
					isOpen = true;
					break;
				}
			}

			// itemNum now comes from the server's size field, and the slots below it are
			// overwritten in order.
			for(int i = 0;i<itemNum;i++)
			{
				this.itemId[i] = netData.itemId[i];
				if(netData.status[i] == 0)
				{
					this.itemType[i] = 3;
				}
				else{
				this.itemType[i] = 0;
				}
			}
			
		}
		
		
		public String getDesc()
		{
			return mGameHelpCsv.openFunDesc;
		}
		public String getOpenLvDesc()
		{
			return mGameHelpCsv.openLvDesc;
		}
		public String getIcon()
		{
			return mGameHelpCsv.openFunIcon;
		}
		public int getOpenFunId()
		{
			return mGameHelpCsv.gameHelpOpenFun;
		}
	}
	/// <summary>
	/// Enables the panel and grows the root from 0.1 to full scale over 0.4 seconds with an
	/// ease-out.
	/// </summary>
	public override void Show()
	{
		Enable = true;
		isShow = true;
		mRoot.ScaleX = mRoot.ScaleY = 0.1f;
		CommonUI.Action.ScaleAction mScaleAction = new CommonUI.Action.ScaleAction();
		mScaleAction.ScaleX = 1f;
		mScaleAction.ScaleY = 1f;
		mScaleAction.Duration = 0.4f;
		mScaleAction.TransitionsType = (int)CommonUI.Action.TransitionsType.TRANS_EXPONENTIAL_EASE_OUT;
		mRoot.AddAction(mScaleAction);
	}
	
	/// <summary>
	/// Shrinks the root to 0.1 over 0.3 seconds, and the finish callback runs HideCallBack, which
	/// closes the panel.
	/// </summary>
	public override void Hide()
	{
		isShow = false;
		this.ScaleX = this.ScaleY = 1;
		CommonUI.Action.ScaleAction mScaleAction = new CommonUI.Action.ScaleAction();
		mScaleAction.ScaleX = 0.1f;
		mScaleAction.ScaleY = 0.1f;
		mScaleAction.Duration = 0.3f;
		mScaleAction.TransitionsType = (int)CommonUI.Action.TransitionsType.TRANS_EXPONENTIAL_EASE_IN;
		mScaleAction.ActionFinishCallBack = (CommonUI.Action.IActionCompment A) => { this.HideCallBack(A); };
		mRoot.AddAction(mScaleAction);
	}

	/// <summary>
	/// Selects tab 2 and sends the data request before showing the opening animation; the rows
	/// appear once OnHandleBpInfos runs.
	/// </summary>
	protected override void OnPanelOpen(bool[] tabSwitch)
	{
		OpenTab(2u);
		Talnenia.Net.NetModule.SendProtocol(new BookPowerRequest());
		Show();
		base.OnPanelOpen (tabSwitch);
	}

	/// <summary>
	/// Sets isUpBattle from the tab type and remembers the tab id for Dispose. Tab ids of other
	/// types leave isUpBattle unchanged.
	/// </summary>
	protected override void OnTabOpen (uint tabId, uint lastTabId)
	{
		kPowerType type = (kPowerType)tabId;
		if(type == kPowerType.kUpBattle)
		{
			isUpBattle =true;
		}
		else if(type == kPowerType.kGetRes)
		{
			isUpBattle = false;
		}
		mLastOpenTab = tabId;
		//防止两次点击实力按钮进入不同界面
		bpSystem.TargetData = 0;
	}

	protected override void HideCallBack (CommonUI.Action.IActionCompment sender)
	{
		CloseSelf();
	}

	/// <summary>
	/// Saves the tab for the next opening, disposes the pooled canvases and the scroll pane, and
	/// clears references before the base dispose.
	/// </summary>
	public override void Dispose ()
	{
		this.bpSystem.LastOpenTab = mLastOpenTab;
		if(needItemList != null)
		{
		needItemList.Clear();
		needItemList = null;
		}
		// After a jump to another feature, finds the smallest row index among the scroll content's
		// children from position 1 onwards. showIndex scrolls back to that row on the next
		// opening.
		if(isGoOther)
		{
			int minOffset = 0;
			DisplayNode mParent = mScrollPan.GetChildAt(0);
			UECanvas uiCanvas = mParent.GetChildAt(1) as UECanvas;
			if(uiCanvas !=null)
			{
				minOffset = uiCanvas.UserTag;
			}
			for(int i = 2;i<mParent.NumChildren;i++)
			{
				UECanvas uiCanvasTemp = mParent.GetChildAt(i) as UECanvas;
				int tempOffset = uiCanvasTemp.UserTag;
				minOffset = minOffset<tempOffset?minOffset:tempOffset;
			}
				bpSystem.LastIndex = minOffset;
		}
		// Only pooled canvases are disposed here. Rows still inside the pane go with
		// mScrollPan.Dispose.
		foreach (UECanvas item in mItemCanvasList) 
		{
			item.Dispose();
		}
		mItemCanvasList.Clear();
		mScrollPan.Dispose();
		mRoot = null;
		mGetResButton = null;
		mUpgradeBattleButton = null;
		mCloseButton = null;
		mLevelText	= null;
		mbattleGaugeBlue = null;
		mScrollPan = null;
		mCsvItem = null;
		for(int i = 0;i<getResourceDataList.Count;i++)
		{
			getResourceDataList[i] = null;
		}
		for(int i = 0;i<jiaobiao.Length;i++)
		{
			jiaobiao[i] = null;
		}
		for(int i = 0;i<imgStar.Length;i++)
		{
			imgStar[i] = null;
		}
		for(int i = 0;i<imgJindu.Length;i++)
		{
			imgJindu[i] = null;
		}
		this.getResourceDataList = null;
		this.bookPowerMap = null;
		this.jiaobiao = null;
		this.imgStar = null;
		this.imgJindu = null;
		base.Dispose();
	}
	
}
