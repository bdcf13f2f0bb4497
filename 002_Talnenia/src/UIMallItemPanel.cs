/*
 * Shows a two-column scrolling list of mall items that recycles a fixed pool of row groups as rows
 * scroll in and out of view. The constructor loads the layout, finds its widgets and builds seven
 * MallItemGroup rows. Each row holds two MallItemNode cells cloned from the parent panel's item
 * canvas. UpdateMallScrollPan must run before scrolling: it stores the item data, shares it with
 * MallSystem and sizes the scroll pan. The scroll pan's enter and exit callbacks take groups from
 * mMallItemList and return them to it. Cell clicks go back to the parent panel, and the arrow
 * images follow the scroll position.
 */
using static HeroUIEditor;
using UnityEngine;
using CommonUI;
using CommonUI.Node;
using CommonUI.Editor.UI;
using CommonUI.UI;
using Talnenia.Net;
using System.Collections.Generic;
using CommonUI.Gemo;
using Game.Guild.Overview;
using System;

public class UIMallItemPanel : DisplayNode, IRefreshData {

	private UERoot mRoot;
	private UEScrollPan mScrollMallPan;
	private UEImageBox mImgArrowUp;
	private UEImageBox mImgArrowDown;
	private UECanvas itemLine;
	private UECanvas mCvsItemNode;
	/// <summary>
	/// Size of the recycled row pool. Only this many groups are created, however many items are
	/// listed.
	/// </summary>
	private int ITEMLINE_NUM = 7;
	private int row;
	/// <summary>
	/// Holds the groups not currently placed in the scroll pan. Entering rows take from the front,
	/// and exiting rows are appended.
	/// </summary>
	private List<MallItemGroup> mMallItemList;
	private List<MallItemData> mMallItemListData;
	private MFUIMallMainPanel mParent;

	public UIMallItemPanel(MFUIMallMainPanel parent) : base (string.Empty){
		mParent = parent;
		mRoot = HInstance.CreateFromFile ("/ui_edit/xml/shangcheng/UI_shangcheng_daoju.gui.xml") as UERoot;
		AddChild (mRoot);
		FindCompment ();
		Init ();
	}

	public void FindCompment(){
		itemLine = (mRoot as UICompment).GetUI ("Cvs_shangpinkuang1") as UECanvas;
		mImgArrowUp = (mRoot as UICompment).GetUI ("img_up_remai") as UEImageBox;
		mImgArrowUp.Visible = false;
		mImgArrowDown = (mRoot as UICompment).GetUI ("img_down_remai") as UEImageBox;
		mImgArrowDown.Visible = true;

		mCvsItemNode = mParent.GetCvsItemNode ();
		CreateItemList (itemLine, mCvsItemNode);
		// The template line only supplies row bounds, so it is detached once the pool is built.
		itemLine.RemoveFromParent (false);
	}

	public void Init(){
	}

	public void UpdateMallScrollPan(List<MallItemData> itemList, byte labelId){
		// Two items per row, rounded up; for example, 5 items give 3 rows.
		row = (int)Math.Ceiling (itemList.Count / 2f);
		mMallItemListData = itemList;

		// The same list object is stored here and in MallSystem, and Dispose checks for this
		// before clearing it.
		GameSystem.GetInstance ().GetMallSystem ().otherItemList = itemList;

		for (int i = 0; i < itemList.Count; i++) {
			itemList[i].itemSnap = ItemManager.getInstance.getItem(itemList[i].itemCode);
			itemList[i].labelId = labelId;
		}
			
		// The scroll pan is set up on the first call, sized from the pool's first group. Later
		// calls only change the row count.
		if (mScrollMallPan == null) {
			mScrollMallPan = (mRoot as UICompment).GetUI ("Spn_huadong1") as UEScrollPan;
			mScrollMallPan.OnChildEnterBounds = OnPTItemEnterChild;
			mScrollMallPan.OnChildExitBounds = OnPTExitChild;
			mScrollMallPan.OnStop = OnScrollPanStopScroll;
			MallItemGroup itemGroup = mMallItemList [0];
			mScrollMallPan.Initialize(itemGroup.Bounds.width, itemGroup.Bounds.height, row, 1);
		} else {
			mScrollMallPan.SetRows (row, true);
		}
		// Counts the rows that fit in the visible height, rounded up. If every row fits, both
		// arrows are hidden. Otherwise they keep their current state.
		var maxRow = (int)Math.Ceiling (mScrollMallPan.Height / mMallItemList[0].Bounds.height);
		SetDefaultArrow (row,  maxRow);
	}


	private void SetDefaultArrow(int row, int maxRow){
		if (row <= maxRow) {
			mImgArrowDown.Visible = false;
			mImgArrowUp.Visible = false;
		}
	}

	public void UpdateItemData(){
		if (mScrollMallPan != null) {
			// The scroll pan's first child holds the placed groups, so only rows currently in view
			// are refreshed.
			DisplayNode node = mScrollMallPan.GetChildAt (0);
			MallItemGroup itemGroup = null;
			for(int i = 0; i < node.NumChildren; i++) {
				itemGroup = node.GetChildAt (i) as MallItemGroup;
				itemGroup.UpdateInfo ();
			}
		}
	}


	private DisplayNode OnPTItemEnterChild(int gx, int gy) {
		// Row gy shows items 2*gy and 2*gy+1. For example, row 2 with 5 items gets item 4 and an
		// empty second cell. Returns null when the pool is empty or the row is past the data.
		int index = 2 * gy;
		if (mMallItemList.Count > 0 && mMallItemListData.Count > index) {
			MallItemGroup group = mMallItemList[0];
			mMallItemList.RemoveAt(0);
			if (mMallItemListData.Count > index + 1) {
				group.SetInfo (mMallItemListData[index], mMallItemListData[index + 1]);
			} else {
				group.SetInfo (mMallItemListData[index], null);
			}
			return group;
		}

		return null;
	}
		
	private void OnPTExitChild(int gx, int gy, DisplayNode obj) {
		// Returning the group to the pool lets the next entering row reuse it.
		mMallItemList.Add ((MallItemGroup)obj);
	}

	private void OnScrollPanStopScroll(DisplayNode sender){
		UIScrollBase.ScrollPosition pos = (sender as UEScrollPan).GetScrollPosition ();
		if (pos == UIScrollBase.ScrollPosition.TOP) {
			mImgArrowUp.Visible = false;
			mImgArrowDown.Visible = true;
		} else if (pos == UIScrollBase.ScrollPosition.BOTTOM) {
			mImgArrowUp.Visible = true;
			mImgArrowDown.Visible = false;
		} else if (pos == UIScrollBase.ScrollPosition.CENTER) {
			mImgArrowUp.Visible = true;
			mImgArrowDown.Visible = true;
		} else if (pos == UIScrollBase.ScrollPosition.NONE) {
			mImgArrowUp.Visible = false;
			mImgArrowDown.Visible = false;
		}
	}

	private void CreateItemList(UECanvas line, UECanvas cvs){
		mMallItemList = new List<MallItemGroup> ();
		MallItemGroup group = null;
		for (int i = 0; i < ITEMLINE_NUM; i++) {
			group = new MallItemGroup();
			group.Bounds = new Rectangle2D (line.Bounds);
			AddMallItemToItemGroup (group, cvs);
			mMallItemList.Add (group);
		}
	}

	public void updateItemNum(int itemId, int count){
		if (mMallItemListData != null) {
			for (int i = 0; i < mMallItemListData.Count; i++) {
				// Only the first item with a matching id is updated. The visible rows refresh even
				// when nothing matches.
				if (mMallItemListData [i].itemid == itemId) {
					mMallItemListData [i].limitRemainNum = count;
					break;
				}
			}
		}
		UpdateItemData ();
	}
		
	private void AddMallItemToItemGroup(MallItemGroup mig, UECanvas cvs){
		MallItemNode nodeOne = new MallItemNode ();
		// Each cell gets its own clone, so no two cells share a canvas.
		nodeOne.SetCanvas (cvs.Clone() as UECanvas);
		nodeOne.OnTouchClick = OnMallItemClick;

		MallItemNode nodeTwo = new MallItemNode ();
		nodeTwo.OnTouchClick = OnMallItemClick;
		nodeTwo.SetCanvas (cvs.Clone() as UECanvas);
		mig.SetItem (nodeOne, nodeTwo);
	}
		
	private void OnMallItemClick(DisplayNode sender){
		MallItemNode node = sender as MallItemNode;
		mParent.SetMallItem (node);
		mParent.ShowItemInfoBox (node.GetInfo ());
	}

	public void RequestData(byte flag = 0) {
		MallSystem mallsys = GameSystem.GetInstance().GetMallSystem();
		mallsys.SendGetMallDataRequest(1, flag);
	}

	public override void Dispose ()
	{
		mRoot = null;
		mImgArrowUp = null;
		mImgArrowDown = null;
		mParent = null;

		if (mScrollMallPan != null) {
			mScrollMallPan.RemoveFromParent (false);
			mScrollMallPan.Dispose ();
			mScrollMallPan = null;
		}
		if (mMallItemList != null) {
			for (int i = 0; i < mMallItemList.Count; i++) {
				mMallItemList[i].OnTouchClick = null;
				mMallItemList [i].RemoveFromParent (false);
				mMallItemList [i].Dispose ();
				mMallItemList [i] = null;
			}
			mMallItemList.Clear ();
			mMallItemList = null;
		}
		if (mMallItemListData != null) {
			// Skips clearing when MallSystem still holds the same list, so its data outlives this
			// panel.
			if (mMallItemListData != GameSystem.GetInstance ().GetMallSystem ().otherItemList) {
				mMallItemListData.Clear ();
			}
			mMallItemListData = null;
		}
		if (itemLine != null) {
			itemLine.Dispose ();
			itemLine = null;
		}
		if (mCvsItemNode != null) {
			mCvsItemNode.RemoveFromParent (false);
			mCvsItemNode.Dispose ();
			mCvsItemNode = null;
		}
		base.Dispose ();
	}
}
