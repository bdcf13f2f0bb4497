/*
 * Shows the guild overview panel and lets managers act on it. The constructor loads the layout,
 * and FindCompment binds widgets and button handlers, then calls Init, which subscribes to the
 * guild system's overview and announcement responses. showInfo makes the panel visible and sends
 * the overview request. HandleGuildOverView then fills the labels, prestige gauge, the player's
 * rank info, permission-gated buttons and the notice. It also rebuilds the message feed in a
 * dynamic scroll panel that sits over the layout's hidden scroll pane. Dispose unsubscribes both
 * handlers and removes any child dialogs and the scroll panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CommonUI.Display;
using CommonUI.Node;
using CommonUI.Action;
using CommonUI.UI;
using CommonUI.Editor.UI;
using Talnenia.Net;
using CommonUI.Editor;


// 公会概览界面

//FormBaseName:MFUIGuildOverview
internal class MFUIGuildOverview : MFUIFormBase
{
    // 显示滚动文字个数
    private const short pageCount = 13;

    /// <summary>
    /// Root of the loaded layout; every widget below is looked up from it by name.
    /// </summary>
    private UERoot mRoot;

    // ui
    private UELabel mGuildLv;
    private UELabel mGuidName;
    private UELabel mCaptain;
    private UELabel mBattle;
    private UELabel mCount;
    private UELabel mDonate;
    private UELabel mToken;
    private UECanvas expAdd;
    private UEGauge mPrestigeGuage;
    private UETextBoxHtml upGradeDesc;
    private RichTextHtml rthUpGradeDesc;
    private UELabel fullLvDesc;
    private UECanvas expMax;
    private UELabel addMaxPrecent;
    /// <summary>
    /// ShowPrestige fills costText slot by slot in the iteration order of the next level's cost
    /// map.
    /// </summary>
    private UEImageBox[] costIcon = new UEImageBox[2];
    private UELabel[] costText = new UELabel[2];

    private UELabel mRankLv;
    private UELabel mRankName;
    private UELabel m1Contri;
    private UELabel mAllContri;
    private UETextInput mInputContet;
    private UETextBoxHtml mTbxContent;
    private UELabel mUpdataName;
    private UELabel mUpdateTime;

    private UETextButton mGuildSetting;
    private UETextButton mGuildMail;
    private UETextButton mGuildContribute;
    private UETextButton mGuildQuit;
    private UETextButton mGuildUpgrade;
    private UETextButton mGuildEditAnnounce;

    private UETextBoxHtml mTbhText;
    private RichTextHtml mRthContent;

    // sys
    private GuildSystem mGuildSystem;
    /// <summary>
    /// Captured once in Init; showMyGuildInfo reads the player's rank and donations from it.
    /// </summary>
    private GuildInfo mGuildInfo;

    private MFUIGuildSetting mSettingUI;
    private MFUIGuildContribute mContriUI;
    private MFUIGuildMail mMailUI;

    /// <summary>
    /// Config row for the current guild level; it supplies the member capacity shown after the
    /// slash.
    /// </summary>
    private GuildLvCsv mGuildLvCsvInfo;
    /// <summary>
    /// Config row for the next level, or null at the top level; ShowPrestige picks its max-level
    /// branch on null.
    /// </summary>
    private GuildLvCsv mNextGuildLvCsvInfo;

    private UEScrollPan mScrollPan;
    private UECanvas mMessageCvs;
    /// <summary>
    /// Decoded feed strings from the last successful overview; refreshNewListData reverses this
    /// list in place.
    /// </summary>
    private List<string> mMessageList = new List<string>();
    /// <summary>
    /// Pool of message canvases that OnGuildEnter takes from and OnGuildExit returns to.
    /// </summary>
    private List<UECanvas> mScrMessageList = new List<UECanvas>();

    /// <summary>
    /// Dynamic panel built in initDynamicScrollPan; it replaces the layout's own scroll pane for
    /// displaying the feed.
    /// </summary>
    private UIDynamicScrollPan mScrollPanel;

    public MFUIGuildOverview()
    {
        // Loads the layout and attaches it, and lets touches pass through this node. FindCompment
        // runs last, and it in turn calls Init.
        mRoot = UIEditor.Instance.CreateFromFile(@"/ui_edit/xml/gonghui/UI_gonghui_zonglan.gui.xml") as UERoot;
        AddChild(mRoot);
        TouchStopHere = false;
        TouchPassHere = true;

        FindCompment();
    }
    
    public static void Play()
    {
        // The constructor alone does the layout load, binding and subscription; the new instance
        // is neither stored nor attached here.
        new MFUIGuildOverview();
    }

    protected override void FindCompment()
    {
        // Each lookup casts by layout name, so a renamed or retyped widget leaves the field null.
        mGuildLv = mRoot.GetUI("guildlv") as UELabel;
        mGuidName = mRoot.GetUI("guildname") as UELabel;
        mCaptain = mRoot.GetUI("captain") as UELabel;
        mBattle = mRoot.GetUI("zhanli") as UELabel;
        mCount = mRoot.GetUI("menber") as UELabel;
        mDonate = mRoot.GetUI("donate") as UELabel;
        mToken = mRoot.GetUI("token") as UELabel;

        expAdd = mRoot.GetUI("exp_add") as UECanvas;
        mPrestigeGuage = mRoot.GetUI("guild_exp") as UEGauge;
        upGradeDesc = mRoot.GetUI("state") as UETextBoxHtml;
        rthUpGradeDesc = new RichTextHtml(upGradeDesc);
        fullLvDesc = mRoot.GetUI("percent_add") as UELabel;
        expMax = mRoot.GetUI("exp_max") as UECanvas;
        costIcon[0] = mRoot.GetUI("Img_title16") as UEImageBox;
        costIcon[1] = mRoot.GetUI("Img_title17") as UEImageBox;
        costText[0] = mRoot.GetUI("costdonate") as UELabel;
        costText[1] = mRoot.GetUI("costtoken") as UELabel;
        addMaxPrecent = mRoot.GetUI("percent_max") as UELabel;


        mRankLv = mRoot.GetUI("ranklv") as UELabel;
        mRankName = mRoot.GetUI("rankname") as UELabel;
        // The "higest" widget shows the total donation and "usable" shows the current donation, as
        // written in showMyGuildInfo.
        mAllContri = mRoot.GetUI("higest") as UELabel;
        m1Contri = mRoot.GetUI("usable") as UELabel;

        mUpdataName = mRoot.GetUI("editor") as UELabel;
        mUpdateTime = mRoot.GetUI("edittime") as UELabel;


        mGuildSetting = mRoot.GetUI("btn_sheding") as UETextButton;
        mGuildSetting.OnTouchClick = OnGuildSetting;
        mGuildMail = mRoot.GetUI("btn_mail") as UETextButton;
        mGuildMail.OnTouchClick = OnGuildMail;
        mGuildContribute = mRoot.GetUI("btn_juanxian") as UETextButton;
        mGuildContribute.OnTouchClick = OnGuildContribute;
        mGuildUpgrade = mRoot.GetUI("btn_shengji") as UETextButton;
        mGuildUpgrade.OnTouchClick = OnGuildUpgrade;
        mGuildQuit = mRoot.GetUI("btn_quit") as UETextButton;
        mGuildQuit.OnTouchClick = OnGuildQuit;
        mGuildEditAnnounce = mRoot.GetUI("btn_edit") as UETextButton;
        mGuildEditAnnounce.OnTouchClick = OnGuildAnnounce;

        mTbhText = mRoot.GetUI("cvs_notice") as UETextBoxHtml;
        mRthContent = new RichTextHtml(mTbhText);
        mInputContet = mRoot.GetUI("ipt_edit") as UETextInput;
        // The announcement editor accepts multiple lines, holds at most 100 characters, and stays
        // hidden until the edit button is pressed.
        mInputContet.MutlipleLine = true;
        mInputContet.MaxLength = 100;
        mInputContet.OnTouchClick = OnInput_Click;
        mInputContet.OnInputFinishCallBack = InputFinishCallBack;
        mInputContet.Visible = false;

        // Template row for one feed message; it stays hidden and is only cloned.
        mMessageCvs = mRoot.GetUI("newssub") as UECanvas;
        mMessageCvs.Visible = false;

        // 滚动消息列表
        mScrollPan = mRoot.GetUI("newslist") as UEScrollPan;
        // Sets up mScrollPanel at the pane's position and hides the pane itself.
        initDynamicScrollPan(mScrollPan);

        // Init comes after binding, so the response handlers never run before the widgets exist.
        Init();
    }

    private void OnInput_Click(DisplayNode sender)
    {

    }

    private void OnGuildAnnounce(DisplayNode sender)
    {
        // Swaps the notice display for the input box and opens the IME on it; HandleGuildAnnounce
        // swaps them back.
        mTbhText.Visible = false;
        mInputContet.Visible = true;

        Driver.Instance.OpenIME(mInputContet);
    }

    private void InputFinishCallBack(string guildContent)
    {
        // Sends the entered text as-is; the displayed notice changes only when the server response
        // arrives.
        mGuildSystem.ReqGuildAnnounce(guildContent);
    }

    private void HandleGuildAnnounce(GuildAnnounceResponse response)
    {
        // Only Opt() == 0 updates the notice text, but the editor is closed and the notice shown
        // again whatever the result.
        if (response.Opt() == 0)
        {
           showContent(response.Content,response.UpdateName,response.UpdateTime);
        }
        mInputContet.Visible = false;
        mTbhText.Visible = true;
    }

    //根据权限显示公会按钮
    private void showButtonPermisson()
    {
        // All three manager buttons share one rule: visible only when the player's rank row has
        // guildManageInfo equal to 1.
        mGuildSetting.Visible = (mGuildSystem.GetMyGuildRankCsv().guildManageInfo == 1) ? true : false;                  //公会设置
        mGuildEditAnnounce.Visible = (mGuildSystem.GetMyGuildRankCsv().guildManageInfo == 1) ? true : false;            //公告修改 
        mGuildUpgrade.Visible = (mGuildSystem.GetMyGuildRankCsv().guildManageInfo == 1) ? true : false;                 //公会升级
    }

    public override void Init()
    {
        mGuildSystem = GameSystem.GetGameSystem<GuildSystem>();
        mGuildInfo = mGuildSystem.GuildInfo;

        // 注册服务器返回消息
        mGuildSystem.OnRecvGuildOverViewHandler += HandleGuildOverView;
        // 公会公告
        mGuildSystem.OnRecvGuildAnnounceHandler += HandleGuildAnnounce;
    }

	public void showInfo()
    {
        Visible = true;
		// Only requests data; the labels are filled later by HandleGuildOverView.
		mGuildSystem.ReqGuildOverView();
	}

    // 公会设置
    private void OnGuildSetting(DisplayNode sender)
    {
        // Each click creates a new dialog and overwrites this field; Dispose removes whichever
        // instance the field holds.
        mSettingUI = new MFUIGuildSetting();
        AddChild(mSettingUI);
    }

    // 公会捐献
    private void OnGuildContribute(DisplayNode sender)
    {
        mContriUI = new MFUIGuildContribute();
        AddChild(mContriUI);
    }

    // 公会邮件
    private void OnGuildMail(DisplayNode sender)
    {
        mMailUI = new MFUIGuildMail();
        AddChild(mMailUI);
    }

    //退出公会
    private void OnGuildQuit(DisplayNode sender)
    {       
        // Asks for confirmation with a numbered prompt message. OnClickOk sends the quit request,
        // and cancel does nothing.
        Message qxMessage = new Message(60300195, null);
        HerosPrompt.Prompt(qxMessage, OnClickOk, OnClickCanel, false);
    }

    private void OnClickOk(MFUIAlertViewNew sender)
    {
        mGuildSystem.ReqQuitGuild();
    }

    private void OnClickCanel(MFUIAlertViewNew sender)
    {

    }

    // 升级
    private void OnGuildUpgrade(CommonUI.Node.DisplayNode sender)
    {
        // Sends the request directly; the only gate is that showButtonPermisson hides this button
        // for non-managers.
        mGuildSystem.ReqUpgradeGuild();
    }

    // 概览消息返回
    private void HandleGuildOverView(GuildOverViewResponse response)
    {
        // A response with a nonzero Opt() leaves the whole panel unchanged.
        if (response.Opt() == 0)
        {
            // 等级
            int level = response.guildLv;

            mGuildLvCsvInfo = ItemManager.getInstance.guildLvMap[level];
            // Checking for level + 1 means the top level leaves mNextGuildLvCsvInfo null instead
            // of failing the lookup.
            if (ItemManager.getInstance.guildLvMap.ContainsKey(level + 1))
            {
                mNextGuildLvCsvInfo = ItemManager.getInstance.guildLvMap[level+1];
            }
            else
            {
                mNextGuildLvCsvInfo = null;
            }

            mGuildLv.Text = level.ToString();
            mGuidName.Text = response.guildName;
            mCaptain.Text = response.leaderName;
            mBattle.Text = response.battle.ToString();
            // Shown as current over capacity, for example 12 members at a level allowing 30 reads
            // "12/30".
            mCount.Text = response.memberCount + "/" + mGuildLvCsvInfo.guildMemberNum;
           
            mDonate.Text = response.donate.ToString();
            mToken.Text = response.token.ToString();

            // Must run after mNextGuildLvCsvInfo is set above, because it branches on that row.
            ShowPrestige(response);

            showMyGuildInfo();

            showButtonPermisson();

            // 显示公告
            showContent(response.notice, response.updateName, response.updateTime);
            // 滚动消息
            mMessageList.Clear();
            List<Message> tempMsgList = response.messageList;
            // The feed is rebuilt from scratch; messages that TryGetStrFromMessage cannot turn
            // into text are dropped.
            for (int index = 0; index < tempMsgList.Count; index++)
            {
                string message;
                Message msgInfo = tempMsgList[index];
                if (HerosPrompt.TryGetStrFromMessage(msgInfo, out message))
                {
                    mMessageList.Add(message);
                }
            }
            refreshNewListData();
        }
    }

    /// <summary>
    /// Renders the notice as rich text. The editor name and time are blanked when the notice is
    /// null or empty, so no stale author shows.
    /// </summary>
    private void showContent(string notice,string updateName, string updateTime)
    {
        mRthContent.SetHtmlRichText(notice, string.Empty, string.Empty, string.Empty, false);
        if (string.IsNullOrEmpty(notice))
        {
            mUpdataName.Text = string.Empty;
            mUpdateTime.Text = string.Empty;
        }
        else
        {
            mUpdataName.Text = updateName;
            mUpdateTime.Text = updateTime;
        }

    }
    
    // 初始化滚动消息列表
    private void initScroll()
    {
        // Fills the canvas pool with pageCount (13) visible clones of the template row.
        for (int index = 0; index < pageCount; index++)
        {
            UECanvas mCvs = mMessageCvs.Clone() as UECanvas;
            mCvs.Visible = true;
            mScrMessageList.Add(mCvs);
        }
    }

    // 更新滚动消息列表
    public void refreshNewListData()
    {
        // Clears the panel and re-enables auto scroll, then re-adds every message. Because the
        // list is reversed in place, calling this twice without refilling it flips the order back.
        resetScrollPan();
        mScrollPanel.CacheRecordNum = mMessageList.Count;
        mMessageList.Reverse(); //倒序显示
        for (int index = 0; index < mMessageList.Count; index++)
        {
            AppendElement(mMessageList[index]);
        }
    }
    
	// 更新滚动消息列表
	public void refreshListData()
    {
        // Sets up the layout pane with pooled enter/exit callbacks the first time, and afterwards
        // only updates its row count.
        if (mScrollPan == null)
        {
            mScrollPan = mRoot.GetUI("newslist") as UEScrollPan;
            // 添加回调
            mScrollPan.OnChildEnterBounds = OnGuildEnter;
            mScrollPan.OnChildExitBounds = OnGuildExit;
            mScrollPan.Initialize(mMessageCvs.Width, mMessageCvs.Height, mMessageList.Count, 1);
        }
        else
        {
            mScrollPan.SetRows(mMessageList.Count, true);
        }
    }

	// 用服务器返回数据填充UMG
	private void FillData(UECanvas canvas, string message)
    {
        // Renders one message into a pooled canvas and sizes its text box to the rendered content.
        UETextBoxHtml mRthContent = canvas.GetUI("newsword") as UETextBoxHtml;
        RichTextHtml mRichText = new RichTextHtml(mRthContent);
        mRichText.SetHtmlRichText(message, string.Empty, string.Empty, string.Empty, false);
        mRthContent.Bounds = new CommonUI.Gemo.Rectangle2D(mRthContent.RichTextLayer.ContentWidth, mRthContent.RichTextLayer.ContentHeight);
    }

	// 绑定回调
	private DisplayNode OnGuildEnter(int gx, int gy)
    {
        // Gives row gy the first pooled canvas. It returns null when the pool is empty or gy is
        // past the last message.
        if (mScrMessageList.Count > 0 && gy < mMessageList.Count)
        {
            UECanvas mCvs = mScrMessageList[0];
            mScrMessageList.RemoveAt(0);
            FillData(mCvs, mMessageList[gy]);
            return mCvs;
        }
        return null;
    }

    private void OnGuildExit(int gx, int gy, DisplayNode obj)
    {
        // Returns the canvas that left the view to the end of the pool for reuse.
        UECanvas mCvs = obj as UECanvas;
        mScrMessageList.Add(mCvs);
    }
	
	
	private void initDynamicScrollPan(UEScrollPan scrollPan)
    {
        // Copies the layout pane's size and position, allows only vertical scrolling with a 10
        // unit gap, and adds the panel to the pane's parent. The pane is then hidden.
        mScrollPanel = new UIDynamicScrollPan();  
        mScrollPanel.Bounds = new CommonUI.Gemo.Rectangle2D(scrollPan.Width, scrollPan.Height);
        mScrollPanel.ScrollRect = mScrollPanel.Bounds;
        mScrollPanel.Gap = 10;
        mScrollPanel.X = scrollPan.X;
        mScrollPanel.Y = scrollPan.Y;
        mScrollPanel.EnableScrollV = true;
        mScrollPanel.EnableScrollH = false;

        mScrollPanel.Name = "mGuildOverViewMessage";
        scrollPan.Parent.AddChild(mScrollPanel);
        
        mScrollPanel.SetDirection(UIDynamicScrollPan_Direction.VERTICAL);
 
        scrollPan.Visible = false;

    }

    void onScrollStop(DisplayNode sender)
    {
        // Turns auto scroll off when stopped at the bottom or right edge, and back on at the top
        // or left edge.
        UIScrollBase.ScrollPosition eScrollPos = (sender as UIDynamicScrollPan).GetScrollPosition();

        if (eScrollPos == UIScrollBase.ScrollPosition.DOWN)  // 从上往下
        {
            mScrollPanel.IsAutoScroll = false;
        }
        else if (eScrollPos == UIScrollBase.ScrollPosition.TOP)// 从下往上
        {
            mScrollPanel.IsAutoScroll = true;
        }
        else if (eScrollPos == UIScrollBase.ScrollPosition.RIGHT)// 从左往右
        {
            mScrollPanel.IsAutoScroll = false;
        }
        else if (eScrollPos == UIScrollBase.ScrollPosition.LEFT)// 从右往左
        {
            mScrollPanel.IsAutoScroll = true;
        }
    }

	public void resetScrollPan()
	{
        // Removes all existing rows and turns auto scroll back on before a refill.
        mScrollPanel.ClearRecord();
        mScrollPanel.IsAutoScroll = true;
	}

	public void AppendElement(string message)
    {
        // Empty or null messages are skipped. Each remaining message gets its own template clone,
        // sized to its rendered text, appended to the panel.
        if (string.IsNullOrEmpty(message) == false)
        {
            UECanvas mCvs = mMessageCvs.Clone() as UECanvas;
            UETextBoxHtml mRthContent = mCvs.GetUI("newsword") as UETextBoxHtml;
            RichTextHtml mRichText = new RichTextHtml(mRthContent);
            mRichText.SetHtmlRichText(message, string.Empty, string.Empty, string.Empty, false);
            mCvs.Bounds = new CommonUI.Gemo.Rectangle2D(mRthContent.RichTextLayer.ContentWidth, mRthContent.RichTextLayer.ContentHeight);
            mScrollPanel.AddChild(mCvs);
        }
    }

    /// <summary>
    /// Chooses one of three displays. At the top level it shows a full gauge. When prestige has
    /// reached the next level's requirement it shows the ready-to-upgrade panel with the percent
    /// and costs. Otherwise it shows the gauge plus the shortfall text.
    /// </summary>
    private void ShowPrestige(GuildOverViewResponse response)
    {
        int curPre = response.prestige;
        int lvUpPre = 0;

        expAdd.Visible = false;
        expMax.Visible = false;
        if (mNextGuildLvCsvInfo != null)
        {
            lvUpPre = mNextGuildLvCsvInfo.guildLvPrestige;
            int changeValue = lvUpPre - curPre;
            // Example: a requirement of 1000 with 1200 prestige gives a change of -200, so the max
            // panel shows 120.0%. With 400 prestige the change is 600, which takes the else
            // branch. Zero prestige always takes the else branch.
            if (curPre > 0 && changeValue <= 0)
            {
                expMax.Visible = true;
                //显示MAX经验
                float per = curPre * 1.0f / lvUpPre;
                // "{0:P1}" scales by 100 with one decimal, so 1.2 shows as 120.0%.
                string showPer = string.Format("{0:P1}", per);
                addMaxPrecent.Text = showPer;
                
                int i = 0;
                foreach (KeyValuePair<int,int> kV in mNextGuildLvCsvInfo.guildUpCostMap)
                {
                    costText[i].Text = kV.Value.ToString();
                    i++;
                }
            }
            else
            {
                expAdd.Visible = true;
                // 400 of 1000 gives 0.4, a 40% gauge. The gauge value is clamped to 0 to 1, but
                // the text shows the unclamped value.
                float per = curPre * 1.0f / lvUpPre;
                mPrestigeGuage.Percent = Mathf.Clamp01(per);
                string changshow = string.Format("{0:P1}", per);
                mPrestigeGuage.Text = changshow;

                // Entry 1 of "levelUpLack" is a format string whose {0} receives the remaining
                // prestige, for example 600.
                string changeString = ItemManager.getInstance.gameDictMap.getValue("levelUpLack", "gameDictMap1").getValue(1, "gameDictMap2");
                string resultString = string.Format(changeString, changeValue);
                rthUpGradeDesc.SetHtmlRichText(resultString,string.Empty, string.Empty, string.Empty, false);
            }
        }
        else
        {
            expAdd.Visible = true;
            mPrestigeGuage.Percent = Mathf.Clamp01(1);
            string changshow = string.Format("{0:P1}", 1);
            mPrestigeGuage.Text = changshow;
            
            // Entry 2 of the same dictionary key is shown unformatted when no next level exists.
            string changeString = ItemManager.getInstance.gameDictMap.getValue("levelUpLack", "gameDictMap1").getValue(2, "gameDictMap2");
            rthUpGradeDesc.SetHtmlRichText(changeString, string.Empty, string.Empty, string.Empty, false);
        }

    }

    private void showMyGuildInfo()
    {
        // The rank label shows the numeric rank id, and the name comes from rankMap keyed by that
        // id.
        int rankId = mGuildInfo.RankId;
        mRankLv.Text = rankId.ToString();
        mRankName.Text = mGuildInfo.rankMap[rankId].ToString();
        m1Contri.Text = mGuildInfo.Donate.ToString();
        mAllContri.Text = mGuildInfo.AllDonate.ToString();
    }

    public override void Dispose()
    {
        // Unsubscribing stops server responses from reaching a disposed panel. Each child dialog
        // is removed and its field cleared, so a second pass skips it.
        base.Dispose();
        // 注销处理服务器返回消息
        mGuildSystem.OnRecvGuildOverViewHandler -= HandleGuildOverView;
        mGuildSystem.OnRecvGuildAnnounceHandler -= HandleGuildAnnounce;
        if (mSettingUI != null)
        {
            mSettingUI.RemoveFromParent(true);
            mSettingUI = null;
        }
        if (mContriUI != null)
        {
            mContriUI.RemoveFromParent(true);
            mContriUI = null;
        }
        if (mMailUI != null)
        {
            mMailUI.RemoveFromParent(true);
            mMailUI = null;
        }
        if (mScrollPanel != null)
        {
            mScrollPanel.RemoveFromParent(true);            
        }
        mScrollPanel = null;
    }
}
