/*
 * Builds an exchange-activity panel from a layout file. The panel shows a time text, a
 * description, a background picture and a scrolling list of rows, and each row has item slots and
 * a claim button. The constructor loads the layout and finds its widgets, clones three row
 * canvases into a pool, and registers HandlerOperReward as the activity system's reward callback.
 * Show stores the activity id and join limit, copies the server's exchange list and sizes the
 * scroll pane, which then takes canvases from the pool through EnterOperChild and returns them
 * through ExitOperChild. A claim click marks its row as mSelectedCanvas and sends a request, and
 * the response restyles that row.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Talnenia.Net;
using CommonUI.Display;
using CommonUI.Node;
using CommonUI.Gemo;
using CommonUI.Editor.UI;
using CommonUI.UI;

public class MFUIExchangeOper : MFUIFormBase
{
    private const string cFilePath = "/ui_edit/xml/jincaihuodong/UI_duihuan.gui.xml";
	
    private UERoot  mRoot;
    private UETextButton mBtn									= null;
    private UETextInput mTextInput								= null;
	private UECanvas mOperItemCanvas							= null;
	private UEScrollPan mOperListScrollPan						= null;
    private OperActivitySystem mOperActivitySysytem				= null;
	
	public MFUIExchangeOper()
	{		
		LoadFile();
		
		// Touches on this form are not consumed here and are passed on.
		TouchStopHere = false;
		TouchPassHere = true;
    }
	
	private ChangeListener mChangeListener = null;
	/// <summary>
	/// OnClick_GotoButton casts this listener to MFUIOperActivityPanel and hides it, so the go-to
	/// buttons rely on the listener being that panel.
	/// </summary>
	public void setChangeListener(ChangeListener changeListener)
	{
		mChangeListener = changeListener;
	}
	
    /// <summary>
    /// The order matters: FindCompment and InitOperScrollPanUI both read mRoot, and the row
    /// template found by InitOperScrollPanUI gives the cell size later used by
    /// FillOperScrollPanDate.
    /// </summary>
    private void LoadFile()
    {	
		mRoot = HeroUIEditor.HInstance.CreateFromFile(cFilePath) as UERoot;
        this.AddChild(mRoot);
		
		FindCompment();
		
		InitOperScrollPanUI();
		
		mOperActivitySysytem = GameSystem.GetGameSystem<OperActivitySystem>();
		// This is a plain assignment, so it replaces any reward handler set before.
		mOperActivitySysytem.OnOperReward = HandlerOperReward;
	}
	
    /// <summary>
    /// Only responses whose Opt() is 0 are handled. The listener is told only when the red-dot flag
    /// is 0. The first list entry with a matching targetId is updated, but the row restyled is
    /// mSelectedCanvas, the row last clicked, not a row looked up by targetId.
    /// </summary>
    public void HandlerOperReward(OperActivityRewardResponse response)
    {
		if(response.Opt() == 0)
		{
			int actId = response.actId;
			byte xiaoHongDian = response.xiaohongdian;
			if(mChangeListener != null &&
				xiaoHongDian == 0)
			{
				mChangeListener.ChangeButtonTip(actId, xiaoHongDian);
			}
			byte targetId = response.nodeId;
			int curJoinNum = response.curJoinNum;
			byte btnState = response.btnState;
			int skipTarget = response.skipTarget;
			// mSelectedCanvas is set only by the claim and go-to clicks, so a response before any
			// click is logged and the list is left unchanged.
			if(mSelectedCanvas != null)
			{
				for(int i = 0; i < mOperInfoList.Count; i++)
				{
					if(mOperInfoList[i].targetId == targetId)
					{
						mOperInfoList[i].curJoinNum = curJoinNum;
						mOperInfoList[i].btnState = btnState;
						break;
					}
				}
				ModifOperInfoData(mSelectedCanvas, curJoinNum, btnState, skipTarget);
			}
			else
			{
				Debug.LogError("mSelectedCanvas is null");
			}
		}
	}
	
    protected override void FindCompment()
    {
		operTimeBox 			= mRoot.GetUI("Txt_shijian") as UETextBox;
		operDescRth				= mRoot.GetUI("html_desc") as UETextBoxHtml;
		bgImg					= mRoot.GetUI("pig_huan") as UEImageBox;
	}
    
	/// <summary>
	/// On the first call this finds the pane, hooks the enter and exit callbacks, and initializes
	/// one column with one row per list entry at the template's size. Later calls only reset the
	/// row count.
	/// </summary>
	private void FillOperScrollPanDate()
	{
		if(null == mOperListScrollPan)
		{
			mOperListScrollPan = mRoot.GetUI("scrollpan_jl") as UEScrollPan;
			
			mOperListScrollPan.OnChildEnterBounds = EnterOperChild;
			mOperListScrollPan.OnChildExitBounds = ExitOperChild;
			
			mOperListScrollPan.Initialize(mOperItemCanvas.Width, mOperItemCanvas.Height, mOperInfoList.Count, 1);
			
		}
		else
		{
			mOperListScrollPan.SetRows(mOperInfoList.Count, true);
		}
	}
	
	/// <summary>
	/// Pool of free row canvases. It starts with three clones, exit adds to the end and enter takes
	/// from the front.
	/// </summary>
	List<UECanvas> mOperItemCanvasList = new List<UECanvas>();
	private void ExitOperChild(int gx, int gy, DisplayNode obj)
	{
		UECanvas temoNode = obj as UECanvas;
		mOperItemCanvasList.Add(temoNode);
	}
	
	/// <summary>
	/// Restyles an already filled row after a claim response. The count text is shown when
	/// curJoinNum is above 0 and hidden otherwise. For example, curJoinNum 2 and mJoinNum 5 fill
	/// the dictionary format with 2 and 5.
	/// </summary>
	private void ModifOperInfoData(UECanvas temoNode, int curJoinNum, int btnState, int skipTarget)
	{
		int totalNum = mJoinNum;
		if(curJoinNum > 0)
		{
			string format = ItemManager.getInstance.gameDictMap.getValue("activityNumber", "gameDictMap1").getValue(1, "gameDictMap2");
			string richText = string.Format(format, curJoinNum, totalNum);
			UETextBoxHtml text_leijiczTmp = temoNode.GetUI("Txt_kecanyu") as UETextBoxHtml;
			RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(text_leijiczTmp);
			RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(richText, string.Empty,
																	string.Empty,
																	string.Empty,
																	false);
		}
		else
		{
			UETextBoxHtml text_leijiczTmp = temoNode.GetUI("Txt_kecanyu") as UETextBoxHtml;
			text_leijiczTmp.Visible = false;
		}		
		
		// All four state widgets are hidden first, so each branch below only has to switch on what
		// it needs.
		UETextButton btnLingJiang = temoNode.GetUI("btn_lingjiang") as UETextButton;
		btnLingJiang.Visible = false;
		
		UEImageBox btnLingJiangEffec = temoNode.GetUI("image_texiao") as UEImageBox;
		btnLingJiangEffec.Visible = false;
		
		UETextButton lingQuedLable = temoNode.GetUI("btn_yilingqu") as UETextButton;
		lingQuedLable.Visible = false;
		lingQuedLable.Enable = false;
		lingQuedLable.Disable = true;
		
		UEImageBox lingquedLableImg = temoNode.GetUI("yilinqu") as UEImageBox;
		lingquedLableImg.Visible = false;
		
		// State 0 shows a disabled claim button, state 1 shows an enabled one with its effect
		// image, and any other value shows the claimed label and image.
		if(btnState == 0)	//不可领取
		{
			btnLingJiang.Visible = true;
			btnLingJiang.Enable = false;
			btnLingJiang.Disable = true;
			
			lingQuedLable.Visible = false;			
		}
		else if(btnState == 1)	//可领取		
		{
			btnLingJiang.Visible = true;
			btnLingJiang.Enable = true;
			btnLingJiang.Disable = false;
			
			btnLingJiangEffec.Visible = true;
			lingQuedLable.Visible = false;
		}
		else	//已领取
		{
			lingQuedLable.Visible = true;
			lingquedLableImg.Visible = true;
			
			btnLingJiang.Visible = false;
		}
	}
	
	
	/// <summary>
	/// Fills a pooled canvas from one ExchangeOperInfo when the pane scrolls it into view. Every
	/// widget is reset here because the canvas may still show an earlier row.
	/// </summary>
	private void FillOperInfoData(UECanvas temoNode, ExchangeOperInfo operInfo)
	{
		UETextBoxHtml text_leijiczTmp = temoNode.GetUI("Txt_leijicz") as UETextBoxHtml;
		
		RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(text_leijiczTmp);
		
		RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(operInfo.actAimDesc, string.Empty,
																		string.Empty,
																		string.Empty,
																		false);
		int curJoinNum = operInfo.curJoinNum;
		int totalNum = mJoinNum;
		UETextBoxHtml joinNumText = temoNode.GetUI("Txt_kecanyu") as UETextBoxHtml;
		// A negative count hides the count text, while 0 still shows it.
		if(curJoinNum >= 0)
		{
			string format = ItemManager.getInstance.gameDictMap.getValue("activityNumber", "gameDictMap1").getValue(1, "gameDictMap2");
			string richText = string.Format(format, curJoinNum, totalNum);
			joinNumText.Visible = true;
			RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(joinNumText);
			RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(richText, string.Empty,
																		string.Empty,
																		string.Empty,
																		false);
		}
		else
		{
			joinNumText.Visible = false;
		}
		
		List<OperReward> exchangeItemList = operInfo.exchangeItems;
		// Slots icon1 to icon4 are looked up and hidden so that unused slots from a reused canvas
		// disappear.
		UECanvas[] exchangeItemCav = new UECanvas[4];
		for(int i = 0; i < 4; i++)
		{
			string index = "icon" + (i + 1);
			exchangeItemCav[i] = temoNode.GetUI(index) as UECanvas;
			exchangeItemCav[i].Visible = false;
		}
		
		// Fills up to four slots from exchangeItems, and RemoveAllChildren drops the previous
		// MFItem first.
		for(int i = 0; i < exchangeItemList.Count && i < 4; i++)
		{
			OperReward article = exchangeItemList[i];
			ItemBase itemBase = ItemManager.getInstance.getItem(article.itemId);
			itemBase.setItemNum(article.itemNum);
			MFItem item = new MFItem(itemBase);
			item.OnTouchClick = OnItemRewardClick;
			
			exchangeItemCav[i].Visible = true;
			exchangeItemCav[i].RemoveAllChildren(true);
			exchangeItemCav[i].AddChild(item);
		}
		
		OperReward rewardItem = operInfo.rewardItem;
		ItemBase rewardIB = ItemManager.getInstance.getItem(rewardItem.itemId);
		rewardIB.setItemNum(rewardItem.itemNum);
		MFItem rewardIbItem = new MFItem(rewardIB);
		rewardIbItem.OnTouchClick = OnItemRewardClick;
		
		// Slot index 3 always ends up holding the reward item, so at most the first three exchange
		// items stay visible.
		exchangeItemCav[3].Visible = true;
		exchangeItemCav[3].RemoveAllChildren(true);
		exchangeItemCav[3].AddChild(rewardIbItem);
		
		UETextButton btnLingJiang = temoNode.GetUI("btn_lingjiang") as UETextButton;
		// The target id travels on the button and is read back by OnClick_RewardButton.
		btnLingJiang.UserTag = operInfo.targetId;
		btnLingJiang.Visible = false;
		
		UEImageBox btnLingJiangEffec = temoNode.GetUI("image_texiao") as UEImageBox;
		btnLingJiangEffec.Visible = false;
		
		UETextButton lingQuedLable = temoNode.GetUI("btn_yilingqu") as UETextButton;
		lingQuedLable.Visible = false;
		lingQuedLable.Enable = false;
		lingQuedLable.Disable = true;
		
		UEImageBox lingquedLableImg = temoNode.GetUI("yilinqu") as UEImageBox;
		lingquedLableImg.Visible = false;
		
		byte isHideButton = operInfo.isHideButton;
		// With the hide flag at 1 the row keeps the all-hidden state set above, with no claim
		// button and no claimed label.
		if(isHideButton == 1)	//隐藏按钮
		{
			return;
		}
		
		string buttonName = operInfo.buttonName;
		
		btnLingJiang.SetButtonText(buttonName);
		
		byte btnState = operInfo.btnState;
		if(btnState == 0)	//不可领取
		{
			btnLingJiang.Visible = true;
			btnLingJiang.Enable = false;
			btnLingJiang.Disable = true;
			
			lingQuedLable.Visible = false;			
		}
		else if(btnState == 1)	//可领取		
		{
			btnLingJiang.Visible = true;
			btnLingJiang.Enable = true;
			btnLingJiangEffec.Visible = true;
			btnLingJiang.Disable = false;
			
			lingQuedLable.Visible = false;
		}
		else	//已领取
		{
			btnLingJiang.Visible = false;
			
			lingQuedLable.Visible = true;
			lingquedLableImg.Visible = true;
		}
	}
	
	/// <summary>
	/// Shows the info box for the tapped item, anchored to mRoot.
	/// </summary>
	private void OnItemRewardClick(DisplayNode sender)
	{
		MFItem item = sender as MFItem;
		
		MFItemOP.ShowItemInfoBox(item.GetItemInfo(), mRoot, null, false);
	}
	
	/// <summary>
	/// Records the clicked row so that HandlerOperReward knows which canvas to restyle. The target
	/// id is cast to byte, so values above 255 wrap.
	/// </summary>
	private void OnClick_RewardButton(DisplayNode sender)
	{
		UETextButton button = sender as UETextButton;
		mSelectedCanvas = button.Parent as UECanvas;
		mSelectedCanvas.UserTag = button.UserTag;
		int targetId = button.UserTag;
		
		mOperActivitySysytem.RequestOperReward(mActId, (byte)targetId);
	}
    
    /// <summary>
    /// Opens the system linked by the button's UserTag, asks MFUIMgr for the data of its open
    /// target, and then hides the activity panel through the listener.
    /// </summary>
    private void OnClick_GotoButton(DisplayNode sender)
    {
		UETextButton button = sender as UETextButton;
        mSelectedCanvas = button.Parent as UECanvas;
        int targetId = button.UserTag;

        RegionUISystem regionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
        OpenFunCsvCell cell = regionUISystem.GetCell(targetId);
		regionUISystem.OpenSys(cell);
		
		MFUIMgr.GetUIData((uint)cell.openFunTarget);
		MFUIOperActivityPanel operActivityPanel = mChangeListener as MFUIOperActivityPanel;
		operActivityPanel.Visible = false;
		
		operActivityPanel.HideSelf();
    }

    /// <summary>
    /// gy is the row index and gx is not read. The method returns null when the pool is empty or gy
    /// is past the list. Otherwise it fills the front canvas and removes it from the pool.
    /// </summary>
    private UECanvas EnterOperChild(int gx, int gy)
    {
		if(mOperItemCanvasList.Count > 0 && gy < mOperInfoList.Count)
		{
			UECanvas temoNode = mOperItemCanvasList[0];
			
			ExchangeOperInfo operInfo = mOperInfoList[gy];
			
			FillOperInfoData(temoNode, operInfo);
			
			mOperItemCanvasList.RemoveAt(0);
			
			return temoNode;
		}
		
		return null;
    }
	
	/// <summary>
	/// The template stays hidden and only serves for cloning. Button handlers are hooked once per
	/// clone here, so they survive every reuse.
	/// </summary>
	private void InitOperScrollPanUI()
	{
		if(null == mOperItemCanvas)
		{
			mOperItemCanvas	= mRoot.GetUI("Cvs_daojuwaikuang") as UECanvas;
			mOperItemCanvas.Visible = false;
		}
		
		for(int i = 1; i <= 3; i++)
		{
			UECanvas temoNode = mOperItemCanvas.Clone() as UECanvas;
			
			temoNode.Visible = true;
			
			UETextButton btnLingJiang = temoNode.GetUI("btn_lingjiang") as UETextButton;
			btnLingJiang.OnTouchClick = OnClick_RewardButton;
			
			UETextButton btnTiaoZ = temoNode.GetUI("btn_lingjiang1") as UETextButton;
			btnTiaoZ.OnTouchClick = OnClick_GotoButton;
			
			mOperItemCanvasList.Add(temoNode);
		}
	}
	
	private int mActId = 0;
	private int mJoinNum = 0;
	private UECanvas mSelectedCanvas = null;
	
	private UETextBox operTimeBox = null;
	private UETextBoxHtml operDescRth = null;
	
	private UEImageBox bgImg = null;
    /// <summary>
    /// actId defaults to 0. mJoinNum must be set before FillOperScrollPanDate, because rows filled
    /// during scrolling read it.
    /// </summary>
    public void Show(OperActivityInfoResponse response, int actId = 0)
    {
		mRoot.Visible = true;
		
		mActId = actId;
		
		mJoinNum = response.joinNum;
		
		operTimeBox.Text = response.actTime;
		
		RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(operDescRth);
		RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(response.actDesc, string.Empty,
																			string.Empty,
																			string.Empty,
																			false);
		
		// The list is replaced, not merged, so rows from an earlier Show are dropped.
		mOperInfoList.Clear();
		
		response.exchangeInfoList.ForEach(delegate(Talnenia.Net.ExchangeOperInfo i){
			mOperInfoList.Add(i);
		});
		
        FillOperScrollPanDate();

        string imageName = response.actPic;
        string sufixPath = ".png";

        // The picture is built from the name, the dynamic folder and the ".png" suffix. A null
        // image leaves the previous background in place.
        Image image = MFUICommon.CreateImage(imageName, "/dynamic/jincaihuodong/", sufixPath);

        if (image != null)
        {
            bgImg.SetImage(image, null);
        }
	}
	
    /// <summary>
    /// Only the root is hidden, so the list and the selection stay for the next Show.
    /// </summary>
    public override void Hide()
    {
		mRoot.Visible = false;
	}
	
	/// <summary>
	/// Indexed by scroll row, so gy in EnterOperChild maps straight to an entry.
	/// </summary>
	private List<Talnenia.Net.ExchangeOperInfo> mOperInfoList = new List<Talnenia.Net.ExchangeOperInfo>();
    public override void Dispose()
    {
		// Only canvases currently in the pool are disposed here. Rows held by the scroll pane are
		// not in this list.
		for(int i = 0; i < mOperItemCanvasList.Count; i++)
		{
			UECanvas temoNode = mOperItemCanvasList[i];
			temoNode.RemoveFromParent(false);
			temoNode.Dispose();
		}

		mRoot = null;
		
        base.Dispose();
    }
}
