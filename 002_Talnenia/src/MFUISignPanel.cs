/*
 * Daily sign-in panel: it builds its layout from a GUI XML file and shows a grid with one reward
 * cell per day of the month. It also shows a panel for today's reward and an optional bonus that
 * needs a VIP level. The constructor runs LoadFile, which calls Init. Init finds the widgets,
 * prepares the template cell and the sorted reward table, starts the opening animation, hooks into
 * SignSystem and VIPSystem, and asks the server for the sign-in state. HandleOnSignInInfo stores
 * that state and draws the title, count, buttons and grid, so the grid exists only after that
 * first reply. Reward replies and VIP updates then change cells and buttons in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CommonUI.Gemo;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.Action;
using CommonUI.Display.Text;
using CommonUI.UI;
using Talnenia;
using CommonUI.Editor;

public class MFUISignPanel : MaskScreenUI
{
    /// <summary>
    /// Root of the loaded layout; every GetUI lookup goes through it, and Dispose sets it to null.
    /// </summary>
    private UERoot mRoot = null;
    /// <summary>
    /// Cells per grid row; ShowItemList starts a new row after every 7 cells.
    /// </summary>
    private int rolwCount = 7;
    private SignSystem mSignSystem;
    private VIPSystem mVipSystem;
    /// <summary>
    /// month, daysOfMoth, signTimes, baseStatus, vipStatus and mTodayNum are copied from
    /// SignInfoResponse; a successful reward reply also changes signTimes and baseStatus.
    /// </summary>
    private byte month;
    private byte daysOfMoth;
    private byte signTimes;
    private byte baseStatus;
    private byte vipStatus;
    private byte mTodayNum;
    /// <summary>
    /// Set in FillItemDate to the grid cell whose signSort equals mTodayNum; HandleOnRewardInInfo
    /// marks that cell as signed.
    /// </summary>
    private UECanvas canGetItem; //可点击的物品
    private UECanvas todayItem;
    private UECanvas vipAddItem;
    private SignInCsv mSignInCsv = null; //今日物品，用于获取VIP等级
	/// <summary>
	/// Sorted by signSort in ascending order, so entry i is drawn as grid cell i.
	/// </summary>
	private List<SignInCsv> mSignInfoList = new List<SignInCsv>();

    public MFUISignPanel()
    {
        LoadFile();
    }

    private void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/meiriqiandao/UI_meiriqiandao.gui.xml") as UERoot;
        this.Bounds = new Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);

        mRoot.TouchPassHere = true;
        // The root sits at the screen centre, and the background canvas is shifted back by half
        // its own size so its middle lands there: a 600×400 canvas goes to (-300, -200).
        mRoot.X = this.Bounds.width * 0.5f;
        mRoot.Y = this.Bounds.height * 0.5f;
        this.AddChild(mRoot);
        UECanvas back = mRoot.GetUI("Cvs_meiriqiandao") as UECanvas;
        back.X = -(back.Width * 0.5f);
        back.Y = -(back.Height * 0.5f);

		// Init runs from here, so constructing the panel already wires the widgets and sends the
		// sign-info request.
		Init();
    }

    //签到和VIP翻倍奖励
    private void FillItemDate(UECanvas canvas, SignInCsv signInCsv)
    {
        // GetRewardItem()[0] is the item id passed to getItem and [1] is the count passed to
        // setItemNum; mSignDay lets the info box show which day the item belongs to.
        ItemBase rewardItem =  ItemManager.getInstance.getItem(signInCsv.GetRewardItem()[0]);
        rewardItem.setItemNum(signInCsv.GetRewardItem()[1]);
        MFItem currentItem = new MFItem(rewardItem);
        currentItem.mSignDay = signInCsv.signSort;
        currentItem.OnTouchBegin = OnItemClick;
        UECanvas itemCanvas = canvas.GetUI("Cvs_item1") as UECanvas;
        itemCanvas.AddChild(currentItem);

        // A positive signVipDouble shows a badge named from that level, e.g. 3 gives "img_dbv3";
        // if the image cannot be created, the box is shown with its existing image.
        if (signInCsv.signVipDouble > 0)
        {
            UEImageBox vipBox = canvas.GetUI("vipdbjl") as UEImageBox;
            string url = "img_dbv" + signInCsv.signVipDouble;
            Image image = MFUICommon.CreateImage(url, "/dynamic/meiriqiandao/img_vipnum/", ".png");
            if(image != null)
            {
                vipBox.SetImage(image);
            }
            vipBox.Visible = true;
        }
		// Days up to signTimes get the mask and the check mark: with signTimes 4, the cells with
		// signSort 1 to 4 are covered.
		if (signTimes >= signInCsv.signSort)
        {
            UEImageBox mask = canvas.GetUI("mask")as UEImageBox;
            mask.Visible = true;
            UEImageBox go = canvas.GetUI("gou")as UEImageBox;
            go.Visible = true;
        }

        // Only the cell for today's number becomes canGetItem and fills the today and VIP panels,
        // so those panels stay hidden if no entry matches mTodayNum.
        if(mTodayNum == signInCsv.signSort)
        {
            canGetItem = canvas;
            UEImageBox iconBox = canvas.GetUI("ef_iconbox") as UEImageBox;
            // The highlight frame shows when today is not yet signed and baseStatus is 1, or
            // otherwise when vipStatus is 0 or 1.
            if(mTodayNum > signTimes  &&  baseStatus == 1)
            {
                iconBox.Visible = true;
            }
            else if(vipStatus == 0 || vipStatus == 1)
            {
                iconBox.Visible = true;
            } 
            FillTodayItem(signInCsv);
            FillVipItem(signInCsv);
        }
        
    }

    /*
     * 显示今日签到面板
     */
    private void FillTodayItem(SignInCsv signInCsv)
    {
        // mSignInCsv recorded here is later read by HandleVipUpdateHandler and
        // HandleOnRewardInInfo.
        todayItem.Visible = true;
        mSignInCsv = signInCsv;
        ItemBase rewardItem =  ItemManager.getInstance.getItem(signInCsv.GetRewardItem()[0]);
        rewardItem.setItemNum(signInCsv.GetRewardItem()[1]);
        MFItem currentItem = new MFItem(rewardItem);
        currentItem.OnTouchBegin = OnItemClick;
        UECanvas itemCanvas = todayItem.GetUI("Cvs_item1") as UECanvas;
        itemCanvas.AddChild(currentItem);
        UELabel itemName = todayItem.GetUI("daojumingcheng1") as UELabel;
        itemName.Text = rewardItem.getItemNameLang();
		itemName.SetTextColor(TextConstant.GetColorByItemLv((byte)rewardItem.getItemColor()));
        //按钮状态
        if(baseStatus == 2)
        {
            // A baseStatus of 2 gives today's panel the same mask and check mark as a signed grid
            // cell.
            todayItem.GetUI("mask").Visible = true;
            todayItem.GetUI("gou").Visible = true;
        }
    }

    /*
     * 额外奖励是VIP等级限定的 
     */
    private void FillVipItem(SignInCsv signInCsv)
    {
        // An entry with signVipDouble 0 has no bonus, so the panel is hidden and nothing else is
        // filled.
        if(signInCsv.signVipDouble == 0)
        {
            vipAddItem.Visible = false;   
            return;
        }
        vipAddItem.Visible = true;
        // signVipNeed is the format string SignSystem loads; its placeholder receives the required
        // VIP level.
        string vipNeed = string.Format(mSignSystem.signVipNeed, signInCsv.signVipDouble);
        UELabel vipLevel = vipAddItem.GetUI("Txt_vipdengji")as UELabel;
        vipLevel.Text = vipNeed;
        int currentVipLevel = GameData.Instance.m_Data_CharacterInfo.vipLvl;
        // The label stays red while the player's vipLvl is below the requirement;
        // HandleVipUpdateHandler turns it white once the level is reached.
        if(currentVipLevel < signInCsv.signVipDouble)
        {
            vipLevel.SetTextColor(TextConstant.COLOR_RED);
        } 
        // The bonus panel shows the same item and count as the base reward.
        ItemBase item = ItemManager.getInstance.getItem(signInCsv.GetRewardItem()[0]);
        item.setItemNum(signInCsv.GetRewardItem()[1]);
        MFItem currentItem = new MFItem(item);
        currentItem.OnTouchBegin = OnItemClick;
        UECanvas itemCanvas = vipAddItem.GetUI("Cvs_item1") as UECanvas;
        itemCanvas.AddChild(currentItem);
        UELabel itemName = vipAddItem.GetUI("daojumingcheng2") as UELabel;
        itemName.Text = item.getItemNameLang();
		itemName.SetTextColor(TextConstant.GetColorByItemLv((byte)item.getItemColor()));
        //按钮状态
        if(vipStatus == 2)
        {
            // A vipStatus of 2 marks the bonus as taken.
            vipAddItem.GetUI("mask").Visible = true;
            vipAddItem.GetUI("gou").Visible = true;
        }
    }
    public override uint GetID()
    {
        // The same id SignSystem.Open passes to MFUIMgr.OpenUIPanel.
        return MFUIConstant.UI_ID_SignPanel;
    }

    public override bool IsFullScreen()
    {
        return false;  
    }

    private UECanvas mCanvasParent;
    private UECanvas mCanvas_Item;
    private float itemWidht;
    private float itemHeight;
    private float drawX;
    private float drawY;
    /// <summary>
    /// The cvs_daoju canvas is a hidden template: its size sets the grid step, its position sets
    /// the first cell's corner, and ShowItemList clones it once per day.
    /// </summary>
    private void InitMonthItem()
    {
        mCanvasParent = mRoot.GetUI("Cvs_qiandaocishu") as UECanvas;
        mCanvas_Item = mRoot.GetUI("cvs_daoju") as UECanvas;
        mCanvas_Item.Visible = false;
        itemWidht = mCanvas_Item.Width;
        itemHeight = mCanvas_Item.Height;
        drawX = mCanvas_Item.X;
        drawY = mCanvas_Item.Y;
    }

    /// <summary>
    /// Orders entries by signSort, ascending; it returns 1 when the values are equal and never
    /// returns 0.
    /// </summary>
    public int SortRule(SignInCsv signinCsv1, SignInCsv signinCsv2)
    {
        if(signinCsv1.signSort >= signinCsv2.signSort)
        {
            return 1;
        }
        return -1;
    }

    private int day = 0;
    private void InitSiginList()
    {
        ADictionary<int, SignInCsv> signInMap = ItemManager.getInstance.signInMap;
        // The list is cleared before every entry of signInMap is copied in and sorted, so running
        // this again does not duplicate entries.
        mSignInfoList.Clear();
        foreach (SignInCsv signInCsv in signInMap.Values)
        {
            int currentDay = signInCsv.signSort;
            if(currentDay >= day)
            {
                day = currentDay;
            }
            mSignInfoList.Add(signInCsv);
        }
        mSignInfoList.Sort(SortRule);
    }

    private void ShowItemList()
    {
        // Draws the smaller of daysOfMoth and the table size. For example, i = 7 resets drawX and
        // moves drawY down one itemHeight, so i = 9 lands in column 2 of row 1.
        for(int i = 0; i < daysOfMoth && i < mSignInfoList.Count; i ++)
        {
            if(i > 0 && i % rolwCount == 0)
            {
                drawX = mCanvas_Item.X;
                drawY += itemHeight;
            }
            // Each cell is a clone of the hidden template; it is filled, made visible and
            // positioned before it is added to the parent canvas.
            UECanvas item = mCanvas_Item.Clone() as UECanvas;
            FillItemDate(item, mSignInfoList[i]);
            item.Visible = true;
            item.Y = mCanvas_Item.Y;
            item.X = drawX;
            item.Y = drawY;
            mCanvasParent.AddChild(item);
            drawX += itemWidht;
        }
    }

    private UEImageBox mMonthImg;

    private UETextBoxHtml mSignInTimesBox;
    private RichTextHtml mSignInTimesRth;
    private UETextButton GetRewardButton;
    private UEImageBox btnEffect;
    private UETextButton UpgradeVipButton;

    protected override void FindCompment()
    {
        // Wires the close, reward and VIP buttons, then hides the buttons and both reward panels
        // until the server state arrives.
        mRoot.GetUI("btn_close").OnTouchClick = OnClickClose;

        mMonthImg = mRoot.GetUI("img_month") as UEImageBox;
        mSignInTimesBox = mRoot.GetUI("Txt_cishu") as UETextBoxHtml;
        // ShowSignInTimes writes the count through this wrapper, centred in the text box.
        mSignInTimesRth = new RichTextHtml(mSignInTimesBox);
        mSignInTimesBox.RichTextLayer.SetAnchor(RichTextAnchor.CENTER);

        GetRewardButton = mRoot.GetUI("lingqujiangli") as UETextButton;
        GetRewardButton.OnTouchClick = OnClick_Get;
        GetRewardButton.Visible = false;
        btnEffect = mRoot.GetUI("Eff_lingqu") as UEImageBox;
        btnEffect.Visible = false;
        UpgradeVipButton = mRoot.GetUI("tishengVIP") as UETextButton;
        UpgradeVipButton.OnTouchClick = OnClick_UpgradeVip;
        UpgradeVipButton.Visible = false;

        todayItem = mRoot.GetUI("Cvs_jinrijiangli") as UECanvas;
        todayItem.Visible = false;
        vipAddItem = mRoot.GetUI("Cvs_ewaijiangli") as UECanvas;
        vipAddItem.Visible = false;
    }

    public override void Init()
    {
        // FindCompment must run before InitMonthItem and before any reply arrives, because the
        // handlers use its widgets. The handlers are assigned before RequestSignInfo so the reply
        // has a receiver, and each assignment replaces whatever handler was there before.
        FindCompment();
        InitMonthItem();
        InitSiginList();
        Show();

        mVipSystem = GameSystem.GetGameSystem<VIPSystem>();
        mVipSystem.OnVipUpdateHandler = HandleVipUpdateHandler;

        mSignSystem = GameSystem.GetGameSystem<SignSystem>();
        mSignSystem.OnSginInInfo = HandleOnSignInInfo;
        mSignSystem.OnRewardInfo = HandleOnRewardInInfo;
        mSignSystem.RequestSignInfo();

    }

    private void OnItemClick(DisplayNode sender)
    {
        MFItem item = sender as MFItem;
        // Only grid cells get mSignDay set in FillItemDate; the today and bonus items are created
        // without it.
        MFItemOP.ShowItemInfoBoxWithSignDay(item.GetItemInfo(), item.mSignDay, mRoot);
    }

    private void SetUpgradeVipButton(bool isEnable, bool isVisible = true)
	{
        // The upgrade button and the reward button are mutually exclusive: showing one hides the
        // other and the reward effect. isEnable only applies when the upgrade button is shown.
        UpgradeVipButton.Visible = isVisible;
        GetRewardButton.Visible = !isVisible;
        btnEffect.Visible = !isVisible;
        if(isVisible)
        {
            UpgradeVipButton.Enable = isEnable;
            UpgradeVipButton.Disable = !isEnable;
        }
        
    }

    private void SetRewardButton(bool isEnable, bool isVisible = true)
    {
        GetRewardButton.Visible = isVisible;
        UpgradeVipButton.Visible = !isVisible;
        // The glow effect shows only when the reward button is both visible and enabled.
        btnEffect.Visible = false;
        if(isVisible)
        {
            btnEffect.Visible = isEnable;
            GetRewardButton.Enable = isEnable;
            GetRewardButton.Disable = !isEnable;
        }
        
    }

    private void ShowButtonStatus()
	{
		// baseStatus 0 gives a disabled reward button and 1 an enabled one. At 2, vipStatus
		// chooses: 0 offers the VIP upgrade, 1 enables the reward button, and 2 or 3 disable it.
		// Any other value leaves the buttons hidden, as FindCompment set them.
		if (baseStatus == 0)
        {
            SetRewardButton(false);
        }
        else if(baseStatus == 1)
        {
            SetRewardButton(true);
        }
        else if(baseStatus == 2) 
		{
            if (vipStatus == 0)
            {
                SetUpgradeVipButton(true);
            }
            else if(vipStatus == 1)
            {
                SetRewardButton(true);
            }
            else if(vipStatus == 2 || vipStatus == 3)
            {
                SetRewardButton(false);
            }
        }
    }

    private void ShowSignInTimes(int times)
    {
        // The server count fills the placeholder of signTotal, and the result is rendered as HTML
        // rich text.
        string signTimes = string.Format(mSignSystem.signTotal, times);
        mSignInTimesRth.SetHtmlRichText(signTimes);
    }
    //显示月份图片
    private void ShowTitle(int month)
    {
        // The month picks the image name, e.g. 5 loads "img_month5" from the month folder.
        Image image = MFUICommon.CreateImage("img_month" + month, "/dynamic/meiriqiandao/month/", ".png");
        mMonthImg.Visible = true;
        mMonthImg.SetImage(image);
    }

    private void HandleOnSignInInfo(Talnenia.Net.SignInfoResponse response)
    {
        // The state is stored first because ShowButtonStatus, ShowItemList and FillItemDate all
        // read these fields.
        month = response.month;
        daysOfMoth = response.daysOfMoth;
        signTimes = response.signTimes;
        baseStatus = response.baseStatus;
        vipStatus = response.vipStatus;
        mTodayNum = response.todayNum;
        ShowTitle(month);
        ShowSignInTimes(signTimes);
        ShowButtonStatus();
        ShowItemList();
    }

    private void HandleVipUpdateHandler(int vipLevle)
    {
        // mSignInCsv is set only once today's cell has been filled; before that the update is ignored.
        if(mSignInCsv != null && vipLevle >= mSignInCsv.signVipDouble)
        {
            // Reaching the required level turns the label white and enables the reward button so
            // the bonus can be claimed.
            UELabel vipLevel = vipAddItem.GetUI("Txt_vipdengji")as UELabel;
            vipLevel.SetTextColor(TextConstant.COLOR_WHITE);
            SetRewardButton(true);
        }
    }

    private void HandleOnRewardInInfo(Talnenia.Net.SignRewardResponse response)
    {
        int currentVipLevel = GameData.Instance.m_Data_CharacterInfo.vipLvl;
        // Only Opt() 0 is handled. This path uses canGetItem and mSignInCsv from the grid, so it
        // relies on the info reply having been drawn first.
        if(response.Opt() == 0)
        {
            signTimes = response.signTimes;
            // baseStatus becomes 2 only when the returned count equals today's number, e.g. today
            // 5 and signTimes 5.
            if(mTodayNum == response.signTimes)
            {
                baseStatus = 2;
            }
            //立即刷新
            ShowSignInTimes(signTimes);

            canGetItem.GetUI("ef_iconbox").Visible = false;
            canGetItem.GetUI("mask").Visible = true;
            canGetItem.GetUI("gou").Visible = true;
            todayItem.GetUI("mask").Visible = true;
            todayItem.GetUI("gou").Visible =true;
            // With a bonus, a high enough VIP level marks the bonus as taken and disables the
            // button; otherwise the highlight hidden above is shown again and the upgrade button
            // is offered.
            if(mSignInCsv.signVipDouble > 0)
            {
                int level = GameData.Instance.m_Data_CharacterInfo.vipLvl;
                if(level >= mSignInCsv.signVipDouble)
                {
                    vipAddItem.GetUI("mask").Visible = true;
                    vipAddItem.GetUI("gou").Visible =true;
                    UELabel vipLevel = vipAddItem.GetUI("Txt_vipdengji")as UELabel;
                    vipLevel.SetTextColor(TextConstant.COLOR_WHITE);
                    SetRewardButton(false);  //发完了
                }
                else 
                {
                    canGetItem.GetUI("ef_iconbox").Visible = true;
                    SetUpgradeVipButton(true);//升级VIP
                }                
            }
            else
            {
                SetRewardButton(false);//发完了
            }
        }
    }

    private void OnClickClose(DisplayNode sender)
    {
        Hide();
    }

    private void OnClick_Get(DisplayNode sender)
    {
        // todayNum, 今日第几次签到, 用于领取VIP奖励
        mSignSystem.RequestSignReward(mTodayNum);
    }

    private void OnClick_UpgradeVip(DisplayNode sender)
    {
        // Opens the VIP panel, which is where a VIP level change can later reach
        // HandleVipUpdateHandler.
        MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_VIPPanel);
    }

    public override void Show()
    {
        this.isShow = true;
        this.Enable = true;
        // The root grows from 0.1 to full scale over 0.4 seconds with a strong ease-out.
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 1.0f;
        action.ScaleY = 1.0f;
        action.Duration = 0.4f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.strongEaseOut;

        mRoot.AddAction(action);
	}
    public override void Hide()
    {
        this.isShow = false;
        mRoot.ScaleX = mRoot.ScaleY = 1.0f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 0.1f;
        action.ScaleY = 0.1f;
        action.Duration = 0.3f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.strongEaseIn;
        // Closing waits for the 0.3-second shrink; HideCallBack then calls CloseSelf.
        action.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(action);
    }

    protected override void HideCallBack(IActionCompment sender)
    {
        CloseSelf();
    }

    public override void Dispose()
    {
        mRoot = null;
        // Clears the handlers on the shared systems so later replies and VIP updates no longer
        // reach this panel.
        mSignSystem.OnSginInInfo = null;
        mSignSystem.OnRewardInfo = null;
        mVipSystem.OnVipUpdateHandler = null;
        base.Dispose();
    }

}
