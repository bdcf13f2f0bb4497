/*
 * Shows the guild member list as a scroll panel grouped under one title row per guild rank, and
 * lets managers rename ranks and open the apply, permission and contribution panels. The
 * constructor loads the layout and wires the widgets, then Init subscribes to the guild and team
 * systems. showInfo requests the member list, and HandleGuildMemberList stores the map and redraws
 * through showMember, which clears the old rows with CleanCanvas and lays out titles and members
 * top to bottom. Renaming spans three calls that share mTag: OnInputClick, then
 * InputFinishCallBack, then HandleRankeNameChange.
 */
using System.Collections.Generic;
using Talnenia.Net;
using CommonUI.UI;
using UnityEngine;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonLang;

class MFUIGuildMember: MFUIFormBase
{
    private UERoot mRoot;
	private UEScrollPan mScroll;
    private UECanvas mCanvas_Scroll;
    private UECanvas mCanvas_Title;
    private UECanvas mCanvas_Item;

    /// <summary>
    /// Running Y offset of the next row inside mCanvas_Scroll; advances by titleHeight or
    /// itemHeight for each row placed.
    /// </summary>
    private float drawY;
    private float itemHeight;
    private float titleHeight;
    /// <summary>
    /// Content height that showMember passes to setSize on the scroll canvas; resetPos zeroes it
    /// before each redraw.
    /// </summary>
    private float totalHeight;
    /// <summary>
    /// Online-state text read from the item template before any row overwrites it, so online rows
    /// can get it back.
    /// </summary>
    private string onlineText;

    private UETextButton approveBtn;
    private UETextButton viewPermissionBtn;

    private UEToggleButton isShowOnline;

    /// <summary>
    /// Cloned title and member rows; CleanCanvas disposes them before each redraw. The two
    /// templates are never stored here.
    /// </summary>
    private List<UECanvas> titleCanvasList = new List<UECanvas>();
    private List<UECanvas> memberCanvasList = new List<UECanvas>();
    /// <summary>
    /// Rank-name inputs and labels from every title row drawn, matched to an edit button through
    /// UserTag, which holds the rank index.
    /// </summary>
    private List<UETextInput> inputList = new List<UETextInput>();
    private List<UELabel> lableList = new List<UELabel>();

    public List<GuildMemberEntity> memberList = new List<GuildMemberEntity>();
    /// <summary>
    /// Sign used by sortRule; with 1 the comparison orders members by rising rankId.
    /// </summary>
    private int result = 1;
    /// <summary>
    /// Members grouped by rank index, from the last member-list response; null until the first
    /// response arrives.
    /// </summary>
    private ADictionary<int, List<GuildMemberEntity>> memberMap;

    /// <summary>
    /// Rank index whose name is being edited, set in OnInputClick and read by the request and
    /// response handlers.
    /// </summary>
    private int mTag;
    TeamSystem mTeamSystem;
    GuildSystem mGuildSystem;
    GuildInfo guildInfo;

    string minuteStr;
    string hourStr;
    string dayStr;
    string monthStr;

    //门派申请UI
    CommonUI.MFUIGuildApplyList mApplyListUI;
    MFUIRankPermission mPermissionUI;

    //贡献排名
    MFUIGuildContriList mContriListUI;

    /// <summary>
    /// Name last entered, kept until the server answers so HandleRankeNameChange can apply it.
    /// </summary>
    private string mResultName = string.Empty;

	public MFUIGuildMember()
	{
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/gonghui/UI_gonghui_chengyuan.gui.xml");
        AddChild(mRoot);
        TouchStopHere = false;
        TouchPassHere = true;
        FindCompment();
	}

    /// <summary>
    /// Orders two members by rankId: rankId 3 against 1 returns result, so with result 1 the higher
    /// rank index comes later. Every other case returns -result.
    /// </summary>
    public int sortRule(GuildMemberEntity Member1, GuildMemberEntity Member2)
    {
        if(Member1.rankId > Member2.rankId)
        {
            return result;
        }

        return -result;
    }

	protected override void FindCompment ()
	{
        mScroll   = mRoot.GetUI("listframe") as UEScrollPan;
        mCanvas_Scroll = mRoot.GetUI("Cvs_rankframe") as UECanvas;
        mCanvas_Title = mCanvas_Scroll.GetUI("ranksub") as UECanvas;
        mCanvas_Title.Visible = false;
        mCanvas_Item = mCanvas_Scroll.GetUI("menbersub") as UECanvas;
        mCanvas_Item.Visible = false;
        // Read while the template still has its design text, before SetItemInfo writes time
        // strings into rows.
        onlineText = (mCanvas_Item.GetUI("onlinestate") as UELabel).Text;
        titleHeight = mCanvas_Title.Height;
        itemHeight = mCanvas_Item.Height;
        // Placeholder only; resetPos sets it to 0 before any layout.
        totalHeight = titleHeight + itemHeight;

        approveBtn = mRoot.GetUI("Btn_approve") as UETextButton;
        approveBtn.OnTouchClick = OnApproveClick;

        viewPermissionBtn = mRoot.GetUI("Btn_lookover") as UETextButton;
        viewPermissionBtn.OnTouchClick = OnRankPermissionClick;

        UETextButton btnContriList = mRoot.GetUI("Btn_donaterank") as UETextButton;
        btnContriList.OnTouchClick = OnRankListClick;

        isShowOnline = mRoot.GetUI("Tbtn_checked") as UEToggleButton;
        // Bound to touch begin rather than click, so the list is redrawn as soon as the toggle is
        // touched.
        isShowOnline.OnTouchBegin = OnShowOnline;

        // Init runs here, so the systems and event handlers are ready once the constructor
        // returns.
        Init();
	}

    void resetPos()
    {
        drawY = 0;
        totalHeight = 0;
    }

    void showMember(bool onlyShowOnlie = false)
    {
        // Refreshed on each redraw so FillTitleData reads the current rank names.
        guildInfo = mGuildSystem.GuildInfo;
        resetPos();
        CleanCanvas();

        ADictionary<int, GuildRankCsv> dict = ItemManager.getInstance.guildRankMap;
        int index = 0;

        int i = 0;
        // One title per rank in the rank table, including ranks with no members, which show 0/0.
        foreach (GuildRankCsv csv in dict.Values)
        {
            index = csv.guildRankSort;
            UECanvas titleTemp;
            // i advances only after a rank present in memberMap, so the template title stays the
            // target until such a rank has been drawn.
            if (i == 0)
            {
                titleTemp = mCanvas_Title;
                // The template title keeps its design Y; only clones get Y set from drawY.
                FillTitleData(mCanvas_Title, index);
                drawY += titleHeight;
                totalHeight += titleHeight;
            }
            else
            {
                titleTemp = mCanvas_Title.Clone() as UECanvas;
                FillTitleData(titleTemp, index);
                titleTemp.Y = drawY;
                mCanvas_Scroll.AddChild(titleTemp);

                drawY += titleHeight;
                totalHeight += titleHeight;

                titleCanvasList.Add(titleTemp);
            }
            

            UELabel labelNum = titleTemp.GetUI("menbernum") as UELabel;
            if (!memberMap.ContainsKey(index))
            {
                labelNum.Text = "0/0";
            }
            else
            {
                int memberTotal = 0;

                List<GuildMemberEntity> member = memberMap[index];
       
                for (int j = 0; j < member.Count; j++)
                {
                    GuildMemberEntity data = member[j];

                    // With the online filter on, offline members get no row but still count in the
                    // total after the slash.
                    if (onlyShowOnlie && data.offlineTime != 0)
                        continue;

                    // The count before the slash is online members only: three members with one
                    // online gives 1/3.
                    if (data.offlineTime == 0)
                        memberTotal++;

                    // Only the first shown member of the first rank uses the template item;
                    // the others get clones.
                    if (i == 0 && !mCanvas_Item.Visible)
                    {
                        SetItemInfo(mCanvas_Item, data);
                        
                        drawY += itemHeight;
                        totalHeight += itemHeight;
                    }
                    else
                    {
                        UECanvas memberTemp = mCanvas_Item.Clone() as UECanvas;

                        SetItemInfo(memberTemp, data);
                        memberTemp.Y = drawY;

                        mCanvas_Scroll.AddChild(memberTemp);

                        drawY += itemHeight;
                        totalHeight += itemHeight;

                        memberCanvasList.Add(memberTemp);
                    }
                }

                labelNum.Text = memberTotal + "/" + member.Count;

                i++;
            }
        }

        // Height is the sum of every title and item height, so the scroll range matches the rows
        // just placed.
        mCanvas_Scroll.setSize(mCanvas_Scroll.Width, totalHeight);
        mScroll.Initialize(mCanvas_Scroll.Width, mCanvas_Scroll.Height);
    }

    /// <summary>
    /// Builds rows from a flat list, adding a title each time rankId changes from the previous
    /// entry. A list sorted by rank, for example with sortRule, gets one title per rank.
    /// </summary>
    void showList(List<GuildMemberEntity> memberList, bool onlyShowOnlie = false)
    {
        // Clones are detached with RemoveFromParent(false) here, unlike CleanCanvas, which passes
        // true.
        for (int i = 0; i < memberCanvasList.Count; i++)
        {
            memberCanvasList[i].Dispose();
            memberCanvasList[i].RemoveFromParent(false);
        }
        memberCanvasList.Clear();

        int index = 0;
        for (int i = 0; i < memberList.Count; i++)
        {            
            GuildMemberEntity data = memberList[i];
            
            if (i == 0)
            {
                index = data.rankId;

                FillTitleData(mCanvas_Title, index);

                SetItemInfo(mCanvas_Item, data);

                drawY += titleHeight + itemHeight;
                totalHeight += titleHeight + itemHeight;
            }
            else
            {
                if(index != data.rankId)
                {
                    index = data.rankId;
                    UECanvas titleTemp = mCanvas_Title.Clone() as UECanvas;
                    FillTitleData(mCanvas_Title, index);
                    
                    titleTemp.Y = drawY;

                    mCanvas_Scroll.AddChild(titleTemp);

                    drawY += titleHeight;
                    totalHeight += titleHeight;

                    memberCanvasList.Add(titleTemp);
                }
                UECanvas temp = mCanvas_Item.Clone() as UECanvas;                

                SetItemInfo(temp, data);

                temp.Y = drawY;
                
                mCanvas_Scroll.AddChild(temp);

                drawY += itemHeight;
                totalHeight += itemHeight;

                memberCanvasList.Add(temp);
            }
        }

        mCanvas_Scroll.setSize(mCanvas_Scroll.X, totalHeight);
        mScroll.Initialize(mCanvas_Scroll.Width, mCanvas_Scroll.Height);
    }

    /// <summary>
    /// Points the title row's label, input and edit button at rank index through UserTag, and
    /// registers the label and input so the rename handlers can find them by tag.
    /// </summary>
    void FillTitleData(UECanvas canvas, int index)
    {
        canvas.Visible = true;
        UELabel ranklv = canvas.GetUI("ranklv") as UELabel;
        ranklv.Text = index.ToString();

        UELabel rankName = canvas.GetUI("rankname") as UELabel;
        rankName.Text = guildInfo.rankMap[index];
        rankName.UserTag = index;
        lableList.Add(rankName);

        UETextInput inputRankName = canvas.GetUI("ipt_rankname") as UETextInput;
        inputRankName.UserTag = index;
        // Rank names longer than 8 characters cannot be typed.
        inputRankName.MaxLength = 8;
        inputRankName.OnInputFinishCallBack = InputFinishCallBack;
        inputList.Add(inputRankName);

        UETextButton btn_inputRankName = canvas.GetUI("btn_edit") as UETextButton;
        btn_inputRankName.UserTag = index;
        btn_inputRankName.OnTouchClick = OnInputClick;

        // The edit button shows only when the viewer's own rank row has guildManageMember equal to
        // 1.
        btn_inputRankName.Visible = mGuildSystem.GetMyGuildRankCsv().guildManageMember == 1 ? true : false;
    }

    /// <summary>
    /// Sender is the head canvas; SetItemInfo stored the member's roleId as its UserData. The reply
    /// arrives in TouchMenuHandler.
    /// </summary>
    void OnClickLook(DisplayNode sender)
    {
        UECanvas canvas  = sender as UECanvas;
        long roleId = (long)canvas.UserData;
        mTeamSystem.RequetTouchMenu(kTouchFrom.kGuild, roleId);
    }

    /// <summary>
    /// Picks a format string by size. times 150 gives 150/60 = 2, under 24, so hourStr gets 2.
    /// times 3000 gives 50, so day = 2 and dayStr gets 2. Under 60 always gives minuteStr with 1.
    /// From 28 days up, monthStr gets the day count as is.
    /// </summary>
    string GetTimesFomat(long times)
    {
        string result=string.Empty;
        long minute = times/60;
        if (minute <= 0)
        {
            result = string.Format(minuteStr, 1);
            return result;
        }
        if (minute < 24)
        {
            result = string.Format(hourStr, minute);
            return result;
        }
        long day = minute/24;
        if (day<28)
        {
            result = string.Format(dayStr, day);
            return result;
        }
        result = string.Format(monthStr, day);
        return result;
    }

    void SetItemInfo(UECanvas canvas, GuildMemberEntity memberData)
    {
        // Making the row visible also marks the item template as used; showMember checks that
        // flag.
        canvas.Visible = true;

        UECanvas canvasHead = canvas.GetUI("Cvs_head") as UECanvas;

        canvasHead.OnTouchClick = OnClickLook;
        // The roleId is boxed into UserData; OnClickLook casts it back to long.
        canvasHead.UserData = memberData.roleId;

        long offLineTime=memberData.offlineTime;

        

        UELabel onLineStr = canvas.GetUI("onlinestate") as UELabel;
        // Offline rows are disabled and get the time label set. Online rows get the template's
        // original text.
        if (offLineTime>0)
        {
            canvas.Disable = true;
            onLineStr.Text = GetTimesFomat(offLineTime);
        }
        else
        {
            canvas.Disable = false;
            onLineStr.Text = onlineText;
        }

        // Only values 1 and 3 switch the head icons. Any other value leaves them as the template
        // had them.
        if (memberData.byProf==1)
        {
            canvas.GetUI("Img_head_zs").Visible = true;
            canvas.GetUI("Img_head_ss").Visible = false;
        }
        else if(memberData.byProf==3)
        {
            canvas.GetUI("Img_head_ss").Visible = true;
            canvas.GetUI("Img_head_zs").Visible = false;
        }

        UELabel vip = canvas.GetUI("playervip") as UELabel;
        vip.Text = memberData.vipLevel.ToString();

        UELabel name = canvas.GetUI("playerame") as UELabel;
        name.Text = memberData.roleName;

        UELabel level = canvas.GetUI("playerlevel") as UELabel;
        level.Text = memberData.level.ToString();

        UELabel battle = canvas.GetUI("palyerzhanli") as UELabel;
        battle.Text = memberData.battle.ToString();

        UELabel allDonate = canvas.GetUI("playerhigest") as UELabel;
        allDonate.Text = memberData.allDonate.ToString();
    }

    /// <summary>
    /// Hides the first rank-name label with the button's tag and shows its input with the IME open.
    /// The tag goes into mTag for the later callbacks.
    /// </summary>
    void OnInputClick(DisplayNode sender)
    {
        UETextButton btn = sender as UETextButton;
        mTag = btn.UserTag;
        for (int i = 0; i < lableList.Count; i++)
        {
            if (lableList[i].UserTag == mTag)
            {
                lableList[i].Visible = false;
                break;
            }
        }
        for (int i = 0; i < inputList.Count; i++)
        {
            if (inputList[i].UserTag == mTag)
            {
                inputList[i].Visible = true;
                CommonUI.Display.Driver.Instance.OpenIME(inputList[i]);
                break;
            }
        }
    }

    /// <summary>
    /// Opt 0 applies the pending name; the label is shown again either way. Indexing by mTag - 1
    /// assumes the label for rank k sits at position k - 1 in lableList.
    /// </summary>
    void HandleRankeNameChange(GuildRankNameChangeResponse response)
    {
        if (response.Opt() == 0)
        {
            lableList[mTag-1].Text = mResultName;
        }

        lableList[mTag - 1].Visible = true;
    }

    /// <summary>
    /// Sends the rename only if a label with the current tag exists. The label stays hidden until
    /// HandleRankeNameChange shows it.
    /// </summary>
    void InputFinishCallBack(string result)
    {
        mResultName = result;
        for (int i = 0; i < lableList.Count; i++)
        {
            if (lableList[i].UserTag == mTag)
            {
                mGuildSystem.ReqChangeRankName((byte)mTag, result);
                break;
            }
        }

        for (int i = 0; i < inputList.Count; i++)
        {
            if (inputList[i].UserTag == mTag)
            {
                inputList[i].Visible = false;
                break;
            }
        }
    }

    /// <summary>
    /// Approve and view-permission show only for a rank whose guildManageMember is 1.
    /// </summary>
    void showButtonPermisson()
    {
        approveBtn.Visible = mGuildSystem.GetMyGuildRankCsv().guildManageMember == 1 ? true : false;
        viewPermissionBtn.Visible = mGuildSystem.GetMyGuildRankCsv().guildManageMember == 1 ? true : false;         
    }

    public override void Init()
    {
        mGuildSystem = GameSystem.GetGameSystem<GuildSystem>();
        mTeamSystem = GameSystem.GetGameSystem<TeamSystem>();
        // Every handler added here is removed in Dispose.
        mTeamSystem.OnTouchMenuHandler += TouchMenuHandler;
        mGuildSystem.OnRecvGuildMemberListHandler += HandleGuildMemberList;
        mGuildSystem.OnRecvRankNameChangeHandler += HandleRankeNameChange;

        // Offline-time patterns that GetTimesFomat fills with string.Format.
        minuteStr = ItemManager.getInstance.gameDictMap.getValue("offLineMinute", "gameDictMap1").getValue(1, "gameDictMap2");
        hourStr = ItemManager.getInstance.gameDictMap.getValue("offLineHours", "gameDictMap1").getValue(1, "gameDictMap2");
        dayStr = ItemManager.getInstance.gameDictMap.getValue("offLineDay", "gameDictMap1").getValue(1, "gameDictMap2");
        monthStr = ItemManager.getInstance.gameDictMap.getValue("offLineMonth", "gameDictMap1").getValue(1, "gameDictMap2");
    }


    public void showInfo()
    {
        Visible = true;
        // The view shows nothing until the member list response reaches HandleGuildMemberList.
        mGuildSystem.ReqGuildMemberList();
    }

    public void TouchMenuHandler(TouchMenuResponse response)
    {
        // Touch-menu replies for other sources are ignored here.
        if (response.touchFrom == (byte)kTouchFrom.kGuild)
        {
            MFPlayerMenu.ShowMFUIMenuPanelOnTouch(response);
        }
    }

    void HandleGuildMemberList(GuildMemberListResponse response)
    {
        memberMap = response.memberMap;
        // Redraws using the toggle's current state, so the online filter survives a refresh.
        showMember(isShowOnline.IsSelect);
        showButtonPermisson();
    }

    /// <summary>
    /// Each click adds a new panel and keeps only the newest reference, which Dispose removes.
    /// </summary>
    void OnApproveClick(DisplayNode sender)
    {
        mApplyListUI = new CommonUI.MFUIGuildApplyList();
        AddChild(mApplyListUI);
    }

    void OnRankPermissionClick(DisplayNode sender)
    {
        mPermissionUI = new MFUIRankPermission();
        AddChild(mPermissionUI);
    }

    void OnRankListClick(DisplayNode sender)
    {
        mContriListUI = new MFUIGuildContriList();
        AddChild(mContriListUI);
    }

    void OnShowOnline(DisplayNode sender)
    {
        UEToggleButton isShowOnline = sender as UEToggleButton;
        // Touches before the first member list arrives do nothing.
        if (memberMap == null)
            return;
        showMember(isShowOnline.IsSelect);
    }

    void CleanCanvas()
    {
        // Hiding the item template here lets the next showMember place the first member in it
        // again.
        mCanvas_Title.Visible = false;
        mCanvas_Item.Visible = false;

        for (int i = 0; i < titleCanvasList.Count; i++)
        {
            titleCanvasList[i].Dispose();
            titleCanvasList[i].RemoveFromParent(true);
        }
        titleCanvasList.Clear();

        for (int i = 0; i < memberCanvasList.Count; i++)
        {
            memberCanvasList[i].Dispose();
            memberCanvasList[i].RemoveFromParent(true);
        }
        memberCanvasList.Clear();

        // Cleared so tags from discarded title rows cannot match edit buttons on new ones.
        inputList.Clear();
        lableList.Clear();
    }

    /// <summary>
    /// Removes rows and child panels, then the handlers Init added, before the base disposal.
    /// </summary>
    public override void Dispose()
    {
        CleanCanvas();

        if (mApplyListUI != null)
        {
            mApplyListUI.RemoveFromParent(true);
            mApplyListUI = null;
        }
        if (mPermissionUI != null)
        {
            mPermissionUI.RemoveFromParent(true);
            mPermissionUI = null;
        }
        if (mContriListUI != null)
        {
            mContriListUI.RemoveFromParent(true);
            mContriListUI = null;
        }

        mTeamSystem.OnTouchMenuHandler -= TouchMenuHandler;
        mGuildSystem.OnRecvGuildMemberListHandler -= HandleGuildMemberList;
        mGuildSystem.OnRecvRankNameChangeHandler -= HandleRankeNameChange;
        base.Dispose();
    }
}
