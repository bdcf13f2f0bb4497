/*
 * A full-screen mall form builds its layout from an XML file, then asks the mall system for the
 * fashion tab's data and receives the mall system's messages through OnHandleSystemMsg. A data
 * response builds the tab buttons once and refills the hot-sale scroll pane. It then passes the
 * item list to the fashion sub-panel or to the generic item sub-panel, depending on the current
 * label. The hot-sale pane reuses a fixed pool of MallItemNode objects: rows entering view take a
 * node from the pool, and rows leaving view return it. A purchase is held in mCurPO and
 * needItemList while a confirm prompt is shown. Confirming sends the order once checkStuffIsEnough
 * runs its callback, and cancelling drops it.
 */
using System.Collections.Generic;

using CommonUI;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;

using Talnenia.Net;

public class MFUIMallMainPanel : MFUIFormBase
{
	public UERoot mRoot;
	
	private UELabel mLabDiamond;					//元宝数量。
	private UELabel mLabBindDiamond;
	private UETextButton mBtnClose;
	private UEScrollPan mScrollHotPan;
	private UECanvas mCvsItemNode;
	private UECanvas mCvsContainer;
	
	private UELabel mBindDiamond;//绑定钻石
	private UELabel mDiamond;//钻石
	private UEImageBox mImgArrowUp;
	private UEImageBox mImgArrowDown;
	private UETextButton btnRecharge;//充值
	private List<UEToggleButton> mBtnTab = new List<UEToggleButton>();
	/// <summary>
	/// Number of pooled hot-sale nodes created once; the scroll pane can never be handed more than
	/// this many nodes at a time.
	/// </summary>
	private int HOT_NUM = 7;// 热卖数量。
	
	/// <summary>
	/// Idle nodes only: OnHotItemEnterChild removes a node from this list and OnHotExitChild puts
	/// it back.
	/// </summary>
	private List<MallItemNode> mHotItemList;
	/// <summary>
	/// The same list object is also stored on the mall system as reItemList.
	/// </summary>
	private List<Talnenia.Net.MallItemData> mHotItemListData;
	private MallItemNode mCurrentMallItem;
	/// <summary>
	/// Cost of the pending single purchase as currency item code to amount; OnBtnConfirm refuses to
	/// send while it is null.
	/// </summary>
	public Dictionary<int,int> needItemList;
	
	/// <summary>
	/// Label id of the selected tab, compared against each tab button's UserTag.
	/// </summary>
	private int currentTab = (int)(MallItemTab.FASHION);
	
	private UIMallFashionPanel UiMallFashionPanel;
	private UIMallItemPanel UiMallItemPanel;
	
	// 处理当前购买订单
	private MallSystem.PurchaseOrder mCurPO;
	
	
	public MFUIMallMainPanel()
	{
		Bounds = new Rectangle2D(0,0,MFUISystem.UIStage.SCREEN_WIDTH,MFUISystem.UIStage.SCREEN_HEIGHT);
		TouchStopHere = true;
		LoadFile();
	}
	
	private void LoadFile()
	{
		// FindCompment and Init both look controls up under mRoot, so the root must be created and
		// added first.
		mRoot =  HeroUIEditor.HInstance.CreateFromFile("/ui_edit/xml/shangcheng/UI_shangchengnew.gui.xml") as UERoot;
		AddChild(mRoot);
		FindCompment();
		Init();
	}

	protected override void FindCompment()
	{
		mBtnClose = mRoot.GetUI("Btn_close") as UETextButton;
		mBtnClose.OnTouchClick = this.OnBtn_Close;
		
		mCvsItemNode = mRoot.GetUI("Cvs_shangpin1") as UECanvas;
		// This canvas is only a template: it is detached so it never shows itself, each hot node
		// gets a clone of it, and its bounds size the scroll cells.
		mCvsItemNode.RemoveFromParent(false);
		mCvsContainer = mRoot.GetUI("Cvs_leftcvs") as UECanvas;
		mBindDiamond = mRoot.GetUI("Txt_bangzuan") as UELabel;
		mDiamond = mRoot.GetUI("Txt_zuanshinum") as UELabel;
		mImgArrowUp = mRoot.GetUI("img_up_remai") as UEImageBox;
		mImgArrowUp.Visible = false;
		mImgArrowDown = mRoot.GetUI("img_down_remai") as UEImageBox;
		mImgArrowDown.Visible = false;
		btnRecharge = mRoot.GetUI("Btn_recharge") as UETextButton;
		btnRecharge.OnTouchClick = OnRechageClick;
		
		CreateHotItem(mCvsItemNode);
		
		UiMallFashionPanel = new UIMallFashionPanel(this);
		UiMallItemPanel = new UIMallItemPanel(this);
	}
	private void initFrameButton(List<MallDataResponse.StoreLabel> list,byte currentLabelId)
	{
		// Buttons are built only on the first data response; later responses for other labels
		// neither rebuild them nor switch the page. Each label id must have a button named
		// Btn_goodsType plus that id in the layout, and its UserTag keeps the id for
		// SwitchTabClick.
		if(mBtnTab.Count == 0)
		{
			for(int i = 0;i < list.Count ; i++)
			{
				UEToggleButton btn = mRoot.GetUI("Btn_goodsType" + list[i].labelID) as UEToggleButton;
				btn.SetButtonText(ItemManager.getInstance.gameDictMap.getValue("goodsType","gameDictMap1").getValue(list[i].labelID,"gameDictMap2"));
				btn.Visible = true;
				btn.SetSound("s_biaoqian",DisplayStage.TouchType.MFTCH_DOWN);
				btn.UserTag = list[i].labelID;
				btn.OnTouchBegin = this.SwitchTabClick;
				mBtnTab.Add(btn);
			}
			SwitchPage(currentLabelId);
		}
		// The loading indicator is hidden on every data response, including responses that skip
		// the button setup.
		MFUIAlertManager.ShowLoadings(false);
	}
	

	#region 热卖
	private void CreateHotItem(UECanvas cvs)
	{
		mHotItemList = new List<MallItemNode>();
		MallItemNode node = null;
		for (int i = 0; i < HOT_NUM; i++)
		{
			node = new MallItemNode();
			node.OnTouchClick = OnMallItemClick;
			node.SetCanvas(cvs.Clone() as UECanvas);
			mHotItemList.Add(node);
		}
	}
	#endregion
	
	private void addEventListener()
	{
		// Assignment replaces any earlier handler on the mall system, and removeEventListener sets
		// it back to null.
		GameSystem.GetInstance().GetMallSystem().OnMsgHandle = OnHandleSystemMsg;
		GameSystem.GetInstance().GetCharacterSystem().OnRecvCharacterInfoMsg+=this.UpdateCurrencyInfo;
	}
	
	private void removeEventListener()
	{
		GameSystem.GetInstance().GetMallSystem().OnMsgHandle = null;
		GameSystem.GetInstance().GetCharacterSystem().OnRecvCharacterInfoMsg-=this.UpdateCurrencyInfo;
	}

	private void OnRechageClick(DisplayNode sender)
	{
		VIPSystem vipSystem = GameSystem.GetGameSystem<VIPSystem>();
		vipSystem.OpenRechargePanel();
	}
	
	private void UpdateCurrencyInfo()
	{
		// Text holds the formatted count, while UserTag keeps the raw number.
		mBindDiamond.Text =  TextConstant.NumberToString(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.BINDDIAMOND));
		mBindDiamond.UserTag = RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.BINDDIAMOND);
		mDiamond.Text =  TextConstant.NumberToString(RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.DIAMOND));
		mDiamond.UserTag = RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.DIAMOND);
	}
	
	/// <summary>
	/// Message ids not listed below are ignored.
	/// </summary>
	private void OnHandleSystemMsg(Protocol msg)
	{
		switch(msg.MessageId())
		{
			case (ushort) MessageID.MID_MALL_DATA_RESPONSE :
				HandleMallDataResponse(msg as MallDataResponse);
				break;
			case (ushort) MessageID.MID_MALL_BUY_RESPONSE:
				HandleBuyMallItemResponse(msg as MallItemBuyResponse);
				break;
			case (ushort) MessageID.MID_BATCH_BUY_RESPONSE:
				HandleBatchBuyMallItemResponse(msg as BatchBuyMallItemResponse);
				break;
			case (ushort) MessageID.MID_MALL_ITEM_UPDATE_NOTIFY:
				HandleMallItemUpdateNotify(msg as MallItemUpdateNotify);
				break;
			default:
				break;
		}
	}

	private void HandleMallItemUpdateNotify(MallItemUpdateNotify notify)
	{
		// Stock changes go to the owner of the label: hot items are patched here, fashion goes to
		// the fashion panel, and every other label goes to the generic item panel.
		if(notify.labelId == (byte)MallItemTab.HOT)
		{
			updateItemNum(notify.itemId, notify.remainCount);
		}
		else if(notify.labelId == (byte)MallItemTab.FASHION)
		{
			UiMallFashionPanel.updateItemNum(notify.itemId, notify.remainCount);
		}
		else
		{
			UiMallItemPanel.updateItemNum(notify.itemId, notify.remainCount);
		}
	}
	
	private void HandleMallDataResponse(MallDataResponse response)
	{
		// The hot-sale list is refreshed on every data response, whatever tab was requested.
		initFrameButton(response.labelList, response.currentLabelId);
		UpdateHotScrollPan(response.reItemList);
		
		if(response.currentLabelId == (byte)MallItemTab.FASHION)
		{
			UiMallFashionPanel.UpdateFashionScrollPan(response.itemList, response.currentLabelId);
		}
		else
		{
			UiMallItemPanel.UpdateMallScrollPan(response.itemList, response.currentLabelId);
		}
	}
	
	private void HandleBuyMallItemResponse(MallItemBuyResponse response)
	{
		// Only the panel for the label that was bought refreshes its nodes.
		if(response.labelId == (byte)MallItemTab.HOT)
		{
			UpdateItemData();
		}
		else if(response.labelId == (byte)MallItemTab.FASHION)
		{
			UiMallFashionPanel.UpdateItemData();
		}
		else
		{
			UiMallItemPanel.UpdateItemData();
		}
	}

	/// <summary>
	/// A batch order carries a list of label ids, so every panel refreshes.
	/// </summary>
	private void HandleBatchBuyMallItemResponse(BatchBuyMallItemResponse response)
	{
		if (UiMallFashionPanel != null)
		{
			UiMallFashionPanel.UpdateItemData();
		}
		
		if (UiMallItemPanel != null)
		{
			UiMallItemPanel.UpdateItemData();
		}
		
		UpdateItemData();
	}
	
	private void UpdateHotScrollPan(List<MallItemData> itemList)
	{
		// Item snapshots are looked up once per response and stored on the shared data objects,
		// which node display and ShowItemInfoBox read later.
		mHotItemListData = itemList;
		GameSystem.GetInstance().GetMallSystem().reItemList = itemList;
		for(int i = 0;i < itemList.Count;i ++)
		{
			itemList[i].itemSnap = ItemManager.getInstance.getItem(itemList[i].itemCode);
		}
		// On first use the pane is wired to the pool callbacks and sized from the template cell,
		// with one row per item. Later responses only reset the row count.
		if (null == mScrollHotPan)
		{
			mScrollHotPan = mRoot.GetUI("Spn_huadong2") as UEScrollPan;
			mScrollHotPan.OnChildEnterBounds = OnHotItemEnterChild;
			mScrollHotPan.OnChildExitBounds = OnHotExitChild;
			mScrollHotPan.OnStop = OnScrollPanStopScroll;
			mScrollHotPan.Initialize(mCvsItemNode.Bounds.width, mCvsItemNode.Bounds.height, mHotItemListData.Count, 1);	
		}
		else
		{
			mScrollHotPan.SetRows(mHotItemListData.Count, true);
		}
		// Content size changed without a scroll stop, so the arrows are recomputed directly.
		OnScrollPanStopScroll(mScrollHotPan);
	}
	
	//更新物品的显示
	public void UpdateItemData()
	{
		// Nodes are taken as the children of the pane's first child, and each one redraws from its
		// current data.
		if(mScrollHotPan != null)
		{
			DisplayNode group  = mScrollHotPan.GetChildAt(0);
			MallItemNode item = null;
			for(int i = 0;i < group.NumChildren;i ++)
			{
				item = group.GetChildAt(i) as MallItemNode;
				item.updateInfo();
			}
		}
	}

	/// <summary>
	/// gy is the data row. A node comes out of the pool only while one is idle and the row exists.
	/// For example, with 7 nodes all in view, an eighth row gets null.
	/// </summary>
	private DisplayNode OnHotItemEnterChild(int gx,int gy)
	{
		if(mHotItemList.Count > 0 && gy < mHotItemListData.Count)
		{
			MallItemNode item = mHotItemList[0];
			mHotItemList.RemoveAt(0);
			item.SetInfo(mHotItemListData[gy]);
			return item;
		}
		return null;
	}

	private void OnHotExitChild(int gx, int gy, DisplayNode obj)
	{
		mHotItemList.Add(obj as MallItemNode);
	}
	
	//滚动条滚动停止后，判定该显示的箭头
	private void OnScrollPanStopScroll(DisplayNode sender)
	{
		// The arrows point to where more content lies: HEAD shows only down, FOOTER shows only up,
		// BETWEEN shows both, and ALL_FIT shows neither.
		UIScrollBase.ScrollPosition position = (sender as UEScrollPan).GetScrollPosition();
		if(position == UIScrollBase.ScrollPosition.HEAD)
		{
			mImgArrowUp.Visible = false;
			mImgArrowDown.Visible = true;
		}
		else if(position == UIScrollBase.ScrollPosition.FOOTER)
		{
			mImgArrowUp.Visible = true;
			mImgArrowDown.Visible = false;
		}
		else if(position == UIScrollBase.ScrollPosition.BETWEEN)
		{
			mImgArrowUp.Visible = true;
			mImgArrowDown.Visible = true;
		}
		else if(position == UIScrollBase.ScrollPosition.ALL_FIT)
		{
			mImgArrowUp.Visible = false;
			mImgArrowDown.Visible = false;
		}
	}
	
	//热销物品点击
	private void OnMallItemClick(DisplayNode sender)
	{
		SetMallItem(sender as MallItemNode);
		ShowItemInfoBox(mCurrentMallItem.GetInfo());
	}

	public void ShowItemInfoBox(MallItemData data)
	{
		// The identify flag is written onto the shared snapshot before the info box reads it.
		if(data.itemSnap is EquipItem)
		{
			EquipItem item = data.itemSnap as EquipItem;
			item.setIdentify(data.identify);
		}
		MFItemInfoBase panel = MFItemOP.ShowItemInfoBox(data.itemSnap, mRoot);
		if(panel is MFUIFashionTipsPanel)
		{
			MFUIFashionTipsPanel item = panel as MFUIFashionTipsPanel;
			item.SetRenewBtnShow(false);
		}
		// Only dress items get the extra try-on action beside buy.
		if(data.itemSnap.getItemType() == (int)ItemBase.ItemType.DRESS)
		{
			panel.SetType(MFItemInfoBase.PanelType.eBuyAndTryOn, OnBtnBuyClick, OnBtnTryOnClick);
		}
		else
		{
			panel.SetType(MFItemInfoBase.PanelType.eBuy, OnBtnBuyClick);
		}
		panel.SetCloseCallBack(this.OnInfoBoxClose);
	}
	

	private void OnBtnBuyClick(DisplayNode sender)
	{
		if (mCurrentMallItem == null) return;
		MallItemData data = mCurrentMallItem.GetInfo();
		// A single order is always for one unit, priced from the first price entry only. Passing
		// type 1 selects the three-parameter prompt, which also names the selected item.
		CreatePurchaseOrder(mCurrentMallItem.GetInfo().labelId, data.itemid, (short)1);
		needItemList = new Dictionary<int, int>();
		needItemList.Add(data.priceList[0].itemCode,data.priceList[0].priceNum);
		ShowConfirmBox(data.priceList[0].itemCode,data.priceList[0].priceNum,1);
	}
	
	
	/// <summary>
	/// A limitType of 0 caps the amount at the item's stack size; any other limit type caps it at
	/// the remaining limited count.
	/// </summary>
	private int GetItemMaxNum(MallItemData itemData)
	{
		if (itemData.limitType == 0)
		{
			return itemData.itemSnap.getStackNum();
		}
		else
		{
			return itemData.limitRemainNum;
		}
	}
	
	
	private void updateItemNum(int itemId, int count)
	{
		if(mHotItemListData != null)
		{
			// Only the first entry with a matching itemid is updated. The visible nodes are
			// redrawn even when nothing matched.
			for(int i = 0;i < mHotItemListData.Count; i ++)
			{
				if(mHotItemListData[i].itemid == itemId)
				{
					mHotItemListData[i].limitRemainNum = count;
					break;
				}
			}
		}
		UpdateItemData();
	}
	
	private void OnItemNumChoose(MFUIItemSellPanelNew sender)
	{
		
	}
	
	public void CreatePurchaseOrder(byte labelID, int itemID, short count)
	{
		mCurPO = new MallSystem.PurchaseOrder();
		mCurPO.labelID = labelID;
		mCurPO.itemID = itemID;
		mCurPO.count = count;
		mCurPO.type = MallSystem.PurchaseOrder.PurchaseType.eSingle;
	}
	
	public void CreatePurchaseOrder(List<byte> labelIDList, List<int> idList)
	{
		// An empty or null id list logs and leaves any previous mCurPO untouched.
		if (idList != null && idList.Count > 0)
		{
			mCurPO = new MallSystem.PurchaseOrder();
			mCurPO.labelIDList = labelIDList;
			mCurPO.idList = idList;
			mCurPO.type = MallSystem.PurchaseOrder.PurchaseType.eBatch;
		}
		else
		{
			Debuger.Log("MallSystem : Invalid Data");
		}
	}
	
	private void DestoryPurchaseOrder()
	{
		mCurPO = null;
	}
	
	public void ShowConfirmBox(int itemCode, int price,byte type)
	{
		//商城-购买快捷购买
		Message msg = new Message();
		// Type 0 uses a two-parameter prompt. Any other type adds the selected item's code as a
		// third parameter, so mCurrentMallItem must be set.
		if(type == 0)
		{
			msg.id = 60300038;
			msg.strParam = new string[2];
			msg.strParam[0] = itemCode.ToString();
			msg.strParam[1] = price.ToString();
		}
		else
		{
			msg.id = 60300006;
			msg.strParam = new string[3];
			msg.strParam[0] = itemCode.ToString();
			msg.strParam[1] = price.ToString();
			msg.strParam[2] = mCurrentMallItem.GetInfo().itemCode.ToString();
		}
		HerosPrompt.Prompt(msg,OnBtnConfirm, OnBtnCancel, false);
	}
	
	private void OnBtnConfirm(DisplayNode sender)
	{
		// A confirm without a pending order or cost table does nothing.
		if (mCurPO == null || needItemList == null) return;
		
		// The order is sent and cleared only inside the callback given to checkStuffIsEnough.
		RoleDataManager.getInstance().checkStuffIsEnough(needItemList, ()=>{
			GameSystem.GetInstance().GetMallSystem().SendPurchaseOrder(mCurPO);
            DestoryPurchaseOrder();
		});
	}
	
	private void OnBtnCancel(DisplayNode sender)
	{
		DestoryPurchaseOrder();
	}
	
	private void OnBtnTryOnClick(DisplayNode sender)
	{
		if(UiMallFashionPanel != null)
		{
			// The first tab button is the one switched to before try-on, and mBtnTab must already
			// hold at least one button.
			if(currentTab != mBtnTab[0].UserTag)
			{
				SwitchTabClick(mBtnTab[0]);
			}
			UiMallFashionPanel.TryItemFashion(mCurrentMallItem);
		}
	}
	
	private void OnInfoBoxClose(DisplayNode sender)
	{
		if(mCurrentMallItem != null)
		{
			mCurrentMallItem.SetSelect = false;
		}
	}

	private void SwitchTabClick(DisplayNode sender)
	{
		UEToggleButton select = sender as UEToggleButton;
		// Clicking the active tab only forces its toggle back on and reloads nothing.
		if(currentTab == select.UserTag)
		{
			select.IsSelect = true;
			return;
		} 
		currentTab = select.UserTag;
	
		// Exactly the button whose tag matches stays selected, and only that one triggers
		// SwitchPage.
		foreach(UEToggleButton btn in mBtnTab)
		{
			if(currentTab == btn.UserTag)
			{
				btn.IsSelect = true;
				SwitchPage(btn.UserTag);
			}
			else
			{
				btn.IsSelect = false;
			}
		}
	}
	
	private void SwitchPage(int tag)
	{
		// The fashion label shows the fashion panel with its 3D character. Any other label reuses
		// the generic item panel and closes the character.
		switch(tag)
		{
			case (int)MallItemTab.FASHION:
				addCardPage(UiMallFashionPanel, (byte)tag);
				UiMallFashionPanel.OpenCharacter3D();
				break;
			default:
				addCardPage(UiMallItemPanel, (byte)tag);
				UiMallFashionPanel.CloseCharacter3D();
				break;
		}
	}

	private void addCardPage(DisplayNode panel, byte labelId)
	{
		if(panel != null)
		{
			// The container holds one page at a time, so the previous page is detached first.
			mCvsContainer.RemoveAllChildren(false);
			mCvsContainer.AddChild(panel);
		}
		// Panels implementing IRefreshData are asked to fetch data for the new label.
		if(panel is Game.Guild.Overview.IRefreshData)
		{
			Game.Guild.Overview.IRefreshData panelData = panel as Game.Guild.Overview.IRefreshData;
			panelData.RequestData(labelId);
		}
		// The selection is cleared on page switch, so no node stays highlighted from the old page.
		if(mCurrentMallItem != null)
		{
			mCurrentMallItem.SetSelect = false;
		}
	}

	private void OnBtn_Close(DisplayNode sender)
	{
		CloseSelf();
	}

	public override uint GetID()
	{
		return (uint)MFUIForms.UI_ID_MALLMAINPANEL;
	}
	
	public override void Init()
	{
		UpdateCurrencyInfo();
		// The message handler is set before the request below is sent, so it is in place when the
		// response is dispatched.
		addEventListener();
		GameSystem.GetInstance().GetMallSystem().SendGetMallDataRequest((byte)MallItemTab.FASHION,0);
	}
	
	public override bool IsDynamicUI()
	{
		return true;
	}
	
	public override bool IsFullScreen()
	{
		return true;
	}
	
	public UECanvas GetCvsItemNode()
	{
		return mCvsItemNode;
	}
	
	public void SetMallItem(MallItemNode item)
	{
		// The previous selection is turned off unless the same node is clicked again. item must
		// not be null.
		if (mCurrentMallItem != null && mCurrentMallItem != item)
			mCurrentMallItem.SetSelect = false;
		mCurrentMallItem = item;
		mCurrentMallItem.SetSelect = true;
	}
	public override void Dispose()
	{
		// Listeners are detached first so no mall or currency callback reaches this panel while it
		// is torn down.
		removeEventListener();
		
		mRoot = null;
		mLabDiamond = null;
		mLabBindDiamond = null;
		mCvsContainer = null;
		
		mBindDiamond = null;
		mDiamond = null;
		mImgArrowUp = null;
		mImgArrowDown = null;
		
		mCurrentMallItem = null;

		//btn
		if(mBtnTab != null)
		{
			foreach(UEToggleButton btn in mBtnTab)
			{
				btn.OnTouchBegin = null;
			}
			mBtnTab.Clear();
			mBtnTab = null;
		}
		
		if(mBtnClose != null)
		{
			mBtnClose.OnTouchClick = null;
			mBtnClose = null;
		}
		if(mScrollHotPan != null)
		{
			mScrollHotPan.RemoveFromParent(false);
			mScrollHotPan.Dispose();
			mScrollHotPan = null;
		}
		if(btnRecharge != null)
		{
			btnRecharge.OnTouchClick = null;
			btnRecharge = null;
		}
		
		if(mCvsItemNode != null)
		{
			mCvsItemNode.RemoveFromParent(false);
			mCvsItemNode.Dispose();
			mCvsItemNode = null;
		}
		if(mHotItemList != null)
		{
			for(int i = 0;i < mHotItemList.Count; i ++)
			{
				mHotItemList[i].OnTouchClick = null;
				mHotItemList[i].RemoveFromParent(false);
				mHotItemList[i].Dispose();
				mHotItemList[i] = null;
			}
			mHotItemList.Clear();
			mHotItemList = null;
		}
		
		if(mHotItemListData != null)
		{
			mHotItemListData = null;
		}
		
		if(needItemList != null)
		{
			needItemList.Clear();
			needItemList = null;
		}
		
		if(UiMallFashionPanel != null)
		{
			UiMallFashionPanel.RemoveFromParent(false);
			UiMallFashionPanel.Dispose();
		}
		if(UiMallItemPanel != null)
		{
			UiMallItemPanel.RemoveFromParent(false);
			UiMallItemPanel.Dispose();
		}
		base.Dispose();
	}
}
