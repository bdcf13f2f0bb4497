/*
 * Builds a popup list of activities from an editor layout and keeps it in step with
 * ActivitySystem. Init subscribes to the system's list and purchase callbacks and requests the
 * list. When the list arrives, each row of ItemManager's activity table is merged with the server
 * entry that has the same id, falling back to state 3 when there is none. Each row is also paired
 * with the level type of its first listed level and stored in mActivityInfo. A landscape paged
 * scroll list is then built, and CallBack fills each cell canvas from mActivityInfo by index. A
 * buy click records the activity id and canvas and sends a purchase request; when the system
 * reports the purchase, BuyNum patches that one cell or resets the whole list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using Talnenia.Net;
using CommonUI.Editor;
using CommonLang;
using CommonAI;

/// <summary>
/// Masked, non-fullscreen screen that grows in with a scale animation and closes itself only after
/// its shrink animation ends.
/// </summary>
public class MFUIActivityPanel : MaskScreenUI
{
    UERoot mRoot;
    UETextButton mClose;
    UEImageBox mLeftImg;
    UEImageBox mRightImg;
    ActivitySystem mActivitySystem;

    /// <summary>
    /// One entry per activity table row, filled by HanlerOnActivityListInfo and read by the cell
    /// index in CallBack; only UnInit clears it.
    /// </summary>
    List<ActivityListInfo> mActivityInfo = new List<ActivityListInfo>();
    UEScrollPanList mScrollPanelList;
	
	/// <summary>
	/// Id of the activity whose buy button was pressed last; BuyNum uses it to find the entry to
	/// update.
	/// </summary>
	int mActivityId;
	/// <summary>
	/// Canvas holding the last pressed buy button, set in OnClickBuy; when it is null, BuyNum
	/// resets the whole list instead. Init's local of the same name does not set this field.
	/// </summary>
	UECanvas mCvs;
	
	int mIndex;
	/// <summary>
	/// Index of the last scroll page, taken as count - 4; StopScrollPan compares the current page
	/// with it to switch the arrows. For example, 6 activities give 2.
	/// </summary>
	int mPageCount;
	
	
    public MFUIActivityPanel()
    {
        LoadFile();
    }

    void LoadFile()
    {
        // The root is placed at the centre of screen-sized bounds, so Init can offset the inner
        // canvas by half its size.
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/huodong/UI_huodong.gui.xml");
        this.Bounds = new Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);
        mRoot.TouchPassHere = true;
        mRoot.X = this.Bounds.width * 0.5f;
        mRoot.Y = this.Bounds.height * 0.5f;
        this.AddChild(mRoot);

        // Init runs from the constructor and needs mRoot loaded first.
        Init();
    }

    public override bool IsFullScreen()
    {
        return false;
    }

    public override void Init()
    {
        // Shifting the canvas by half its width and height centres it on the root, which sits at
        // screen centre.
        UECanvas mCvs = mRoot.GetUI("Cvs_activity") as UECanvas;
        mCvs.X = -mCvs.Width * 0.5f;
        mCvs.Y = -mCvs.Height * 0.5f;

        // Cvs_unit is the per-item template that InitScrollPan later hands to UEScrollPanList; the
        // template itself stays hidden.
        mRoot.GetUI("Cvs_unit").Visible = false;
        mLeftImg = mRoot.GetUI("Btn_qianfan") as UEImageBox;
        mRightImg = mRoot.GetUI("Btn_houfan") as UEImageBox;

        mClose = mRoot.GetUI("Btn_close") as UETextButton;
        mClose.OnTouchClick = OnClickClose;

        mActivitySystem = GameSystem.GetGameSystem<ActivitySystem>();
        // A plain assignment replaces any other list listener. It is set before the request so the
        // response reaches this panel.
        mActivitySystem.OnActivityList = HanlerOnActivityListInfo;
        mActivitySystem.ActivityListRequest();
        // Subscribed with +=, so UnInit must unsubscribe; otherwise the system keeps calling into
        // this panel.
        mActivitySystem.OnBuyLevelNum += BuyNum;

        Show();
    }

    public override void Show()
    {

        isShow = true;
        Enable = true;
        // Starts at 0.1 scale and grows to 1 over 0.4 s with an overshooting ease.
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction scaleBiggerAction = new ScaleAction()
        {
            ScaleX = 1,
            ScaleY = 1,
            Duration = 0.4f,
            ActionFinishCallBack = ShowCallBack,
            TransitionsType = (int)CommonUI.Action.TransitionsType.easeOutBack,
        };
        mRoot.AddAction(scaleBiggerAction);
    }

    public override void Hide()
    {
        isShow = false;
        // Resets the panel's own scale, while the shrink animation runs on mRoot.
        ScaleX = ScaleY = 1.0f;
        ScaleAction scaleAction = new ScaleAction()
        {
            ScaleX = 0.1f,
            ScaleY = 0.1f,
            Duration = 0.3f,
            TransitionsType = (int)CommonUI.Action.TransitionsType.easeInBack,
            ActionFinishCallBack = HideCallBack,
        };
        mRoot.AddAction(scaleAction);
    }



    protected override void HideCallBack(IActionCompment sender)
    {
        // The screen closes only once the shrink animation has finished.
        CloseSelf();
    }

    protected override void BeginTutoial()
    {

    }

    public override void UnInit()
    {
        // Clearing the callback stops a late list response from reaching a torn-down panel.
        mActivitySystem.OnActivityList = null;
        if (mScrollPanelList != null)
        {
            mScrollPanelList.Clear();
            mScrollPanelList = null;
        }
        mRoot = null;
        mClose = null;
        mLeftImg = null;
        mRightImg = null;
        mActivityInfo.Clear();
        mCvs = null;
        mActivitySystem.OnBuyLevelNum -= BuyNum;
    }

    public override void Dispose()
    {
        // UnInit runs first so callbacks and the scroll list are released before the base
        // teardown.
        UnInit();
        base.Dispose();
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_ActivityPanel;
    }

    void HanlerOnActivityListInfo(List<ActivityInfo> infoList)
    {
        // Every table row yields one entry, whether or not the server sent data for it.
        foreach (ActivityCsv csvInfo in ItemManager.getInstance.activityMap.Values)
        {
            ActivityInfo tmpInfo = new ActivityInfo();
            tmpInfo.id = csvInfo.actLevelId;
            // State 3 makes CallBack show the row as not open. Zero prices and counts apply until
            // a server entry overrides them.
            tmpInfo.state = 3;
            tmpInfo.maxBuyNum = 0;
            tmpInfo.maxNum = 0;
            tmpInfo.price = 0;
            tmpInfo.buyNum = 0;
            tmpInfo.maxBuyNum = 0;
			

            // The loop has no break, so if the server sends an id twice, the last match wins.
            for (int i = 0; i < infoList.Count; i++)
            {

                if (infoList[i].id == csvInfo.actLevelId)
                {

                    tmpInfo.id = infoList[i].id;
                    tmpInfo.state = infoList[i].state;
                    tmpInfo.curNum = infoList[i].curNum;
                    tmpInfo.maxNum = infoList[i].maxNum;
                    tmpInfo.price = infoList[i].price;
                    tmpInfo.buyNum = infoList[i].buyNum;
                    tmpInfo.maxBuyNum = infoList[i].maxBuyNum;
                }
            }
			
			
			//根据activityID找到levelID  通过levelID 在LEVEL表 找到 levelType
			
			
			string[] activityLevelId  =   csvInfo.actLevelList.Split(new char[] { ',' });
			// Only the first id in the comma-separated actLevelList is used: for example,
			// "1001,1002" looks up level 1001. Int32.Parse throws on a non-number, and the indexer
			// throws if the level is missing.
			LevelCsv tmpLevelInfo = ItemManager.getInstance.levelMap[System.Int32.Parse(activityLevelId[0])];
			
            mActivityInfo.Add(new ActivityListInfo(tmpInfo, csvInfo,tmpLevelInfo.levelType));
        }
        // The scroll list is built only after every entry exists, because its cell callback
        // indexes mActivityInfo.
        InitScrollPan(mActivityInfo.Count);
    }


    void InitScrollPan(int count)
    {
	
		// With 6 activities mPageCount is 2. With exactly 4 it is 0 and both arrows hide. With
		// fewer than 4 it is negative and takes the else branch.
		mPageCount = count - 4;
		
		if(mPageCount == 0)
		{
			mRightImg.Visible = false;
            mLeftImg.Visible = false;
		}else
		{
			// The list starts on the first page, so only the right arrow shows.
			mLeftImg.Visible = false;
            mRightImg.Visible = true;
		}
		
		
        UEScrollPan scrollPan = mRoot.GetUI("Scp_1") as UEScrollPan;
        UECanvas cvs = mRoot.GetUI("Cvs_unit") as UECanvas;
        // OnStop calls StopScrollPan after each scroll settles, to update the arrows.
        scrollPan.OnStop = StopScrollPan;
        scrollPan.EnablePage = true;

        cvs.Visible = false;
        // UEScrollPanList calls CallBack with a cell canvas and an item index to fill it.
        mScrollPanelList = new UEScrollPanList(scrollPan, cvs, ScrollPanType.ScrollPanTypeLandscape, count, CallBack, 5);

    }
	
	void StopScrollPan(DisplayNode sender)
	{
		UEScrollPan scrollPan = mRoot.GetUI("Scp_1") as UEScrollPan;
		int currentPage = scrollPan.GetCurrentPage();
		
		// The first page shows only the right arrow and the last shows only the left; pages in
		// between keep the arrows as they were.
		if(currentPage == 0)
		{
			mRightImg.Visible = true;
            mLeftImg.Visible = false;
		}
		
		if(currentPage == mPageCount)
		{
			mRightImg.Visible = false;
            mLeftImg.Visible = true;
		}
	}

    void OnClickLeft(DisplayNode sender)
    {
	}

	void OnClickRight(DisplayNode sender)
    {
	}

    /// <summary>
    /// Gives the first text-button child back the base name "Btn_into", which CallBack renamed with
    /// an index suffix. This lets CallBack's GetUI("Btn_into") find the button again on a canvas it
    /// filled before. Only direct children are checked, and the loop stops at the first match.
    /// </summary>
    void CleanEditName(UECanvas cvs)
    {
        for (int i = 0; i < cvs.NumChildren; i++)
        {
            DisplayNode child = cvs.GetChildAt(i);
            if (child is UETextButton)
            {
                (child as UETextButton).EditName = "Btn_into";
                return;
            }
        }
    }

    void CallBack(UECanvas cvs, int index)
    {
        // This must run before the GetUI("Btn_into") lookup further down.
        CleanEditName(cvs);
        ActivityListInfo tmpInfo = mActivityInfo[index];

        UEImageBox image = cvs.GetUI("Img_box") as UEImageBox;
		
		// If no image loads, the box keeps whatever picture it had.
		Image test_img = MFUICommon.CreateImage(tmpInfo.csvInfo.actLevelRes, "/dynamic/huodong/", ".png");
		
		if(test_img != null)
        {
            image.SetImage(test_img, null);
        }


        UELabel reward = cvs.GetUI("Txt_reward") as UELabel;
        reward.Text = tmpInfo.csvInfo.actLevelRewardShowLang;

        UELabel Txt_state1 = cvs.GetUI("Txt_state1") as UELabel;
        UELabel Txt_state2 = cvs.GetUI("Txt_state2") as UELabel;
        // Every flag is set back to a baseline before the state switch, so earlier fills of this
        // canvas do not carry over.
        Txt_state1.Visible = true;
        Txt_state2.Visible = false;

        UETextBoxHtml desc = cvs.GetUI("Txt_desc") as UETextBoxHtml;
        desc.Visible = true;
        UETextButton enterBtn = cvs.GetUI("Btn_into") as UETextButton;
        // UserTag carries the open-function id that OnClickEnter looks up.
        enterBtn.UserTag = tmpInfo.csvInfo.openfunId;
        enterBtn.OnTouchClick = OnClickEnter;
        // The button name gets a 1-based index suffix, e.g. index 0 becomes "Btn_into1".
        enterBtn.EditName = "Btn_into" + (index + 1);
        // The canvas keeps a reference to its enter button so BuyNum can re-enable it after a
        // purchase.
        cvs.UserData = enterBtn;

        UELabel noOpenLb = cvs.GetUI("Txt_noopen") as UELabel;
        noOpenLb.Visible = false;
        enterBtn.Disable = false;
        enterBtn.Enable = true;
        enterBtn.Visible = true;
        cvs.Disable = false;
        string buttonDesc = string.Empty;
        // State 1 is shown normally. State 2 shows the button disabled. State 3 hides the button,
        // shows the not-open label and open description, and disables the canvas. Any other value
        // leaves the baseline and an empty description.
        switch (tmpInfo.buyInfo.state)
        {

            case 1:
                {
                    buttonDesc = tmpInfo.csvInfo.actLevelDescLang;
                    break;
                }
            case 2:
                {
                    enterBtn.Disable = true;
                    enterBtn.Enable = false;
                    buttonDesc = tmpInfo.csvInfo.actLevelDescLang;
                    break;
                }
            case 3:
                {
                    enterBtn.Visible = false;
                    buttonDesc = tmpInfo.csvInfo.actLevelDescOpenLang;
                    noOpenLb.Visible = true;
                    Txt_state1.Visible = false;
                    Txt_state2.Visible = true;
                    cvs.Disable = true;
                    break;
                }
        }

        // The shared rich-text instance must be pointed at this cell's box before SetHtmlRichText
        // writes into it.
        RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(desc);
        RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(buttonDesc, string.Empty, string.Empty, string.Empty, false);

        // A limited level with no tries left is disabled whatever its state.
        if (tmpInfo.levelType != (byte)MSG_ACTIVITY_LEVEL_TYPE.UNLIMIT && tmpInfo.buyInfo.curNum == 0)
        {
            enterBtn.Disable = true;
            enterBtn.Enable = false;
        }

        cvs.GetUI("Img_wuxian").Visible = false;
        if (tmpInfo.buyInfo.state == 3)
        {
            cvs.GetUI("Cvs_cishu").Visible = false;
            cvs.GetUI("Img_wuxian").Visible = false;
        }
        else
        {
	        // A curNum of -1 shows Img_wuxian in place of the counter.
	        if(tmpInfo.buyInfo.curNum == -1)
	        {
	        	cvs.GetUI("Img_wuxian").Visible = true;
            	cvs.GetUI("Cvs_cishu").Visible = false;
	        }else
	        {
		        cvs.GetUI("Cvs_cishu").Visible = true;
                UELabel totalNum = cvs.GetUI("Txt_totalnum") as UELabel;
                // Shows remaining over maximum, e.g. "2/5".
                totalNum.Text = tmpInfo.buyInfo.curNum + "/" + tmpInfo.buyInfo.maxNum;
		
		        UETextButton buyNumButton = cvs.GetUI("Btn_buynum") as UETextButton;
		        buyNumButton.OnTouchClick = OnClickBuy;
		        // OnClickBuy reads the level type from UserTag and the ActivityInfo from UserData.
		        buyNumButton.UserTag = tmpInfo.levelType;
		        buyNumButton.UserData = tmpInfo.buyInfo;
		
		        buyNumButton.Visible = false;
		        buyNumButton.Disable = false;
		        buyNumButton.Enable = true;
		        // The buy button shows only on a limited level with no tries left, and state 2
		        // disables it.
		        if (tmpInfo.buyInfo.curNum == 0 && tmpInfo.levelType != (byte)MSG_ACTIVITY_LEVEL_TYPE.UNLIMIT)
		        {
		            buyNumButton.Visible = true;
		        }
		
		        if (tmpInfo.buyInfo.state == 2)
		        {
		            buyNumButton.Disable = true;
		            buyNumButton.Enable = false;
		        }
		
		        UELabel Img_totalnum = cvs.GetUI("Img_totalnum") as UELabel;
		        Img_totalnum.Visible = true;
		        UELabel Img_wujin = cvs.GetUI("Img_wujin") as UELabel;
		        Img_wujin.Visible = false;
		        // Unlimited levels show Img_wujin in place of Img_totalnum.
		        if (tmpInfo.levelType == (byte)MSG_ACTIVITY_LEVEL_TYPE.UNLIMIT)
		        {
		            Img_totalnum.Visible = false;
		            Img_wujin.Visible = true;
		        }
	        }
        }
        
    }

    void OnClickEnter(DisplayNode sender)
    {
        UETextButton enter = sender as UETextButton;
        RegionUISystem regionSystem = GameSystem.GetGameSystem<RegionUISystem>();
        // UserTag was set to openfunId in CallBack. activityOpen is set after the panel closes;
        // MFUIEudemonsAbyssPanel resets it on a successful entry.
        OpenFunCsvCell cell = regionSystem.GetCell(enter.UserTag);
        regionSystem.OpenSys(cell);
        CloseSelf();
        mActivitySystem.activityOpen = true;
    }

    void OnClickBuy(DisplayNode sender)
    {
        UETextButton btn = sender as UETextButton;
        // The buy button's parent canvas is kept so BuyNum can patch just this cell.
        mCvs = btn.Parent as UECanvas;
        ActivityInfo info = btn.UserData as ActivityInfo;

        // A free purchase is requested at once. A paid one first shows a prompt with the price,
        // type name and buyNum/maxBuyNum, and sends the request only from its confirm callback.
        if (info.price == 0)
        {
            ActivitySystem system = GameSystem.GetGameSystem<ActivitySystem>();
            system.BuyLevelNumRequest((byte)btn.UserTag);
        }
        else
        {
            string typeName = ItemManager.getInstance.levelTypeMap[btn.UserTag].levelTypeNameLang;
            HerosPrompt.Prompt(new Message(60300048, new string[] { "20100002", info.price.ToString(), typeName, info.buyNum.ToString() + "/" + info.maxBuyNum.ToString() }), (MFUIAlertViewNew OnClick) =>
            {

                ActivitySystem system = GameSystem.GetGameSystem<ActivitySystem>();
                system.BuyLevelNumRequest((byte)btn.UserTag);

            }, null, false);
        }
        // Recorded after the request is sent or prompted; BuyNum reads it when the system reports
        // the purchase.
        mActivityId = info.id;
    }

    void BuyNum()
    {
        ActivityListInfo tmpInfo = null;
        for (int i = 0; i < mActivityInfo.Count; i++)
        {
            if (mActivityInfo[i].buyInfo.id == mActivityId)
            {
                // The count is set to 1 locally rather than read from a reply, so the cell shows
                // "1/max".
                mActivityInfo[i].buyInfo.curNum = 1;
                tmpInfo = mActivityInfo[i];
            }
        }

        // With no recorded canvas the whole list is rebuilt; otherwise only the bought cell is
        // patched.
        if (mCvs == null)
        {
            if (mScrollPanelList != null)
            {
                mScrollPanelList.Reset(mActivityInfo.Count);
            }
        }
        else
        {

            // Expects the buy button's canvas to sit inside the cell canvas whose UserData
            // CallBack set to the enter button.
            UECanvas cvs = mCvs.Parent as UECanvas;
            UETextButton enter = cvs.UserData as UETextButton;
            enter.Disable = false;
            enter.Enable = true;

            UELabel totalNum = mCvs.GetUI("Txt_totalnum") as UELabel;
            totalNum.Text = tmpInfo.buyInfo.curNum + "/" + tmpInfo.buyInfo.maxNum;
            UETextButton buyNum = mCvs.GetUI("Btn_buynum") as UETextButton;
            buyNum.Visible = false;
        }
    }


    void OnClickClose(DisplayNode sender)
    {
        Hide();
    }
}
