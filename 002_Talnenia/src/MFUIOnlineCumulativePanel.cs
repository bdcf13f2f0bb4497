/*
 * Popup for the online-time reward. The constructor builds and centres the layout. Init finds the
 * widgets, creates three reward slots, subscribes to OnlineCumulativeSystem's callbacks and then
 * requests the current state. The server's answer goes to HandleOnlineInfo, which picks the
 * display by status. The system's per-second ticks drive HandlerUpdateTimes, which shows the
 * countdown until it reaches zero and then enables the claim button. Claiming sends the request
 * and hides the panel. Hide animates the scale down and closes the panel when the animation ends,
 * and Dispose unsubscribes the callbacks.
 */
using System;
using System.Collections.Generic;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;
using UnityEngine;
using Talnenia.Net;
using CommonUI.Action;
using CommonUI.Gemo;
using CommonLang;

public class MFUIOnlineCumulativePanel : MaskScreenUI 
{
	UERoot mRoot = null;
	UETextButton btnClose;
	UETextButton getReward;
	UEImageBox btnEffect;
	UETextBoxHtml updateTimsBox;
	RichTextHtml updateTimsRtx;
	/// <summary>
	/// True while countdown ticks should update the text; cleared once the time reaches zero.
	/// </summary>
	bool doUpdateTimes;
	long onlineTimes;
	
	
	OnlineCumulativeSystem mOLSystem;


	public MFUIOnlineCumulativePanel()
	{
		mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/zaixianlingjiang/UI_zaixianjiangli.gui.xml") as UERoot;
		this.AddChild(mRoot);
		// The panel covers the whole screen, and the root sits at its centre.
		this.Bounds = new Rectangle2D(0,0,MFUISystem.UIStage.SCREEN_WIDTH,MFUISystem.UIStage.SCREEN_HEIGHT);
		mRoot.TouchPassHere = true;
		mRoot.X = this.Bounds.width * 0.5f;
		mRoot.Y = this.Bounds.height * 0.5f;
		AddChild(mRoot);
		UECanvas canvas = mRoot.GetUI("Cvs_leijizaixian") as UECanvas;
		// Offsets the canvas by half its size so it is centred on the root: a 400×300 canvas spans
		// -200..200 and -150..150 around the screen centre.
		canvas.X = -canvas.Width * (float) 0.5;
		canvas.Y = -canvas.Height * (float) 0.5;
		Init();
	}
	
	public override uint GetID()
	{
		return MFUIConstant.UI_ID_OnlineCumulativePanel;
	}
	
	private void AddEventListener()
	{
		mOLSystem.OnOnlineInfoEnter = HandleOnlineInfo;
		mOLSystem.OnOnlineRewardHandler = HandlerRewardEnter;
		mOLSystem.OnUpdateTimesEvent = HandlerUpdateTimes;
		
	}
	
	private void RemoveEventListener()
	{
		mOLSystem.OnOnlineInfoEnter = null;
		mOLSystem.OnOnlineRewardHandler = null;
		mOLSystem.OnUpdateTimesEvent = null;

	}
	
	protected override void FindCompment()
	{
		btnClose = mRoot.GetUI("btn_close") as UETextButton;
		btnClose.OnTouchClick = OnBtn_Close;
		
		getReward = mRoot.GetUI("lingqu") as UETextButton;
		getReward.OnTouchClick = OnBtn_Get;
		
		btnEffect = mRoot.GetUI("Eff_lingqu") as UEImageBox;
		btnEffect.Visible = false;
		
		updateTimsBox = mRoot.GetUI("Txt_lingqushijian") as UETextBoxHtml;
		updateTimsRtx = new RichTextHtml(updateTimsBox);
		doUpdateTimes = false;
		// The item canvas only serves as a hidden template for the reward slots built by
		// InitItemCanvas.
		mCanvasParent = mRoot.GetUI("Cvs_daojuwaikuang") as UECanvas;
		mCanvas_Item = mRoot.GetUI("cvs_daoju") as UECanvas;
		mCanvas_Item.Visible = false;
		itemWidht = mCanvas_Item.Width;
		drawX = mCanvas_Item.X;
		InitItemCanvas();
		
	}
	
	private void FillItemDate(UECanvas canvas,OnlineRewardItem olItemInfo)
	{	
		canvas.Visible = true;
		canvas.Disable = false;
		// The item's count is set from propNum before it is wrapped in an MFItem that shows item
		// details when touched.
		ItemBase item = ItemManager.getInstance.getItem(olItemInfo.propId);
		item.setItemNum(olItemInfo.propNum);
		MFItem mItem =new MFItem(item);
		mItem.OnTouchBegin = OnItemClick;
		UECanvas canvaItem = canvas.GetUI("Cvs_item1") as UECanvas;
		// Old content is removed first, so reusing a slot does not stack items.
		canvaItem.RemoveAllChildren(true);
		canvaItem.AddChild(mItem);
		
	}
	
	void OnItemClick(DisplayNode sender)
	{
		MFItem item = sender as MFItem;
		MFItemInfoBase itemInfo = MFItemOP.ShowItemInfoBox(item.GetItemInfo(),mRoot);
		// Item type 3 opens a fashion tips box. The cast relies on that type producing this panel,
		// and its renew button is hidden here.
		if(item.GetItemInfo().getItemType() ==3){
			MFUIFashionTipsPanel fashionPanel = itemInfo as MFUIFashionTipsPanel;
			fashionPanel.SetRenewBtnShow(false);
		}
		
	}
	
	private void InitItemCanvas()
	{		
		// Three slots are cloned and placed left to right, one item width apart. With X 10 and
		// width 80 they sit at 10, 90 and 170, and their Y comes from drawY.
		for(int i = 0;i < 3;i++)
		{
			UECanvas canvsTe = mCanvas_Item.Clone() as UECanvas;
			canvsTe.Visible = false;
			canvsTe.Y = mCanvas_Item.Y;
			canvsTe.X = drawX;
			canvsTe.Y = drawY;
			mCanvasParent.AddChild(canvsTe);
			mItemCanvaLists.Add(canvsTe);
			drawX += itemWidht;
		}	

	}
	
	private void HideInitItemCanvas()
	{
		for(int i = 0;i < mItemCanvaLists.Count;i++)
		{
			mItemCanvaLists[i].Visible = false;
		}
	}
	private void SetSignInfoList(List<OnlineRewardItem> itemRewardList)
	{
		HideInitItemCanvas();
		// A single reward goes into the middle slot (index 1) so it appears centred. Otherwise
		// rewards fill the slots in order from index 0.
		if(itemRewardList.Count == 1)
		{
			UECanvas canvsTe = mItemCanvaLists[1];
			FillItemDate(canvsTe,itemRewardList[0]);
		
		}else{
			
		for(int i = 0;i < itemRewardList.Count;i++)
		{
			FillItemDate(mItemCanvaLists[i],itemRewardList[i]);
		}
		
		}
	}
	

	private UECanvas mCanvasParent;
	private UECanvas mCanvas_Item;
	private float itemWidht;
	private float itemHeight;
	private float drawX;
	private float drawY;
	private List<UECanvas> mItemCanvaLists = new List<UECanvas>();

	public override bool IsFullScreen()
	{
		return false;
	}
	
	public override void Show()
	{
		isShow = true;
		Enable = true;
		// The root starts at 10% scale and springs out to full size over 0.4 seconds.
		mRoot.ScaleX = mRoot.ScaleY = 0.1f;
		ScaleAction action = new ScaleAction();
		action.ScaleX = 1f;
		action.ScaleY = 1f;
		action.Duration = 0.4f;
		action.TransitionsType = (int)CommonUI.Action.TransitionsType.SpringOut;
		mRoot.AddAction(action);
	}
	
	public override void Hide()
	{
		isShow = false;
		this.ScaleX = this.ScaleY = 1f; 
		ScaleAction action = new ScaleAction();
		action.ScaleX = 0.1f;
		action.ScaleY = 0.1f;
		action.Duration = 0.3f;
		action.TransitionsType = (int)CommonUI.Action.TransitionsType.SpringIn;
		// The panel closes only when the 0.3-second shrink animation finishes, through
		// HideCallBack.
		action.ActionFinishCallBack = HideCallBack;
		mRoot.AddAction(action);
	}
	
	
	protected override void HideCallBack(IActionCompment sender)
	{			
		CloseSelf();
	}
	
	private void OnBtn_Close(DisplayNode sender)
	{
		Hide();
		
	}
	
	private void OnBtn_Get(DisplayNode sender)
	{
		// Sends the reward request and starts hiding at once. The system shows the server's
		// message tip when the reply arrives.
		mOLSystem.requestOnlineCumulativeReward();
		Hide();
	}
	
	public override void Init()
	{
		FindCompment();
		
		mOLSystem = GameSystem.GetGameSystem<OnlineCumulativeSystem>();
		// Callbacks are hooked before the request is sent, so the reply cannot arrive with no
		// listener.
		AddEventListener();
		mOLSystem.requestOnlineCumulative();
		doUpdateTimes = true;

	} 
	
	public void HandlerUpdateTimes(int times)
	{
		if(doUpdateTimes)
		{
			// A positive time is shown as mm:ss inside the receiveDesc format, so 75 becomes
			// 01:15. Zero or less switches to the claimable text, enables the button and stops
			// further updates.
			if(times > 0)
			{
				String tiemStr = CUtils.FormatTime(times,"mm:ss");
				tiemStr = String.Format(mOLSystem.receiveDesc,tiemStr);
				updateTimsRtx.SetHtmlRichText(tiemStr);
			}else
			{	
				updateTimsRtx.SetHtmlRichText(mOLSystem.canReceiv);
				SetGetButton(true);
				doUpdateTimes= false;
			}
		}
	}
	
	private void SetGetButton(bool isEnable)
	{
		// Enable and Disable are both set, and the glow effect follows the button state.
		getReward.Enable = isEnable;
		getReward.Disable = !isEnable;	
		btnEffect.Visible = isEnable;
	}
	
	private void DisableItemCanvas()
	{
		for(int i = 0;i < mItemCanvaLists.Count;i++){
			
			mItemCanvaLists[i].Disable = true;
		}
	}
	private void HandleOnlineInfo(OnlineCumulativeResponse respone)
	{
		
		byte status = respone.status;
		// Only status 1 enables the claim button; every other status disables it.
		SetGetButton(status ==1 ?true:false);
		// Status 0 means counting: the rewards are shown and the countdown resumes. Status 1 means
		// claimable: it shows the claimable text and the rewards. Status 2 means all claimed: it
		// shows the finished text and disables the slots. Any other status only disables the
		// button.
		if(status == 0){

			SetSignInfoList(respone.mRewardItems);
			doUpdateTimes =true;
		}else if(status == 1){
			updateTimsRtx.SetHtmlRichText(mOLSystem.canReceiv);
			SetSignInfoList(respone.mRewardItems);
		
		}else if(status == 2){
			updateTimsRtx.SetHtmlRichText(mOLSystem.reseiveOver);
			DisableItemCanvas();
		}
		
	}
	

	public void HandlerRewardEnter(OnlineCumulativeRewardResponse protocol)
	{
	}

	
	void RemoveItemCanvas()
	{
		for(int i = 0;i < mItemCanvaLists.Count;i++)
		{
			mItemCanvaLists[i].RemoveFromParent(false);
		}
	}
	
	public override void Dispose()
	{
		// Unhooking comes first so that later ticks or replies from the system do not reach a
		// disposed panel.
		RemoveEventListener();
		mRoot = null;
		btnClose.OnTouchClick = null;
		getReward.OnTouchClick = null;
		base.Dispose();
	}
}
