/*
 * A form that shows a guild "replic" activity and switches between two canvases based on the
 * server's reply. Init binds the widgets, registers OnGuildReplicInfo with GuildSystem and sends
 * an info request. A reply with replicId 0 fills mNoOpenCvs with a selectable list of levels,
 * their rewards and an open button. Any other replicId fills mHaveOpenCvs with boss HP, the
 * top-three damage ranking, the player's own rank, queue info and challenge buttons. Update drives
 * three countdowns: the activity end time, the challenge cooldown and a 30-second lock on the
 * refresh button. Dispose must clear the handler registered in Init.
 */
using UnityEngine;
using CommonUI.Editor;
using System;
using System.Collections.Generic;
using CommonUI.Editor.UI;
using CommonUI.UI;
using Talnenia.Net;
using TALMERA;
using CommonUI.Node;
using CommonUI.Display;
using CommonUI.Gemo;
using CommonLang;

public class MFUIGuildReplic : MFUIFormBase
{
    private UERoot mRoot;
    private UECanvas mNoOpenCvs;

    private UECanvas mHaveOpenCvs;

    //关闭状态的大图片
    private UEImageBox mBigImgBox;
    //开启按钮
    private UETextButton mOpenBtn;

    private UETextButton mChallengeBtn;

    private UELabel mEndTimeLb;

    private UETextButton mWarBtn;

    private UETextButton mCancelWarBtn;

    private UETextButton mRefreshBtn;

    private UELabel mWarTimeLb;
    //活动时间
    private string mActivityTime;

    /// <summary>
    /// Holds the selection highlight image of every level canvas that InitOpenReplic found.
    /// OnClickLevel hides all of them before it shows the clicked one.
    /// </summary>
    private List<UEImageBox> mSelectList = new List<UEImageBox>();

    /// <summary>
    /// True from a refresh click until the 30-step countdown in UpdateWarTime ends. While it is
    /// set, each info reply shows a prompt and the refresh button stays locked.
    /// </summary>
    private bool mIsRefresh = false;

    private GuildSystem mSystem;

    /// <summary>
    /// Minimum real time, in seconds, between two countdown steps. It is shared by the end/cooldown
    /// timers and the refresh lock.
    /// </summary>
    private float mUpdateInterval = 1f;

    /// <summary>
    /// Countdown steps left before the refresh button unlocks. It is reset to 30 whenever it hits 0
    /// and whenever showInfo is called.
    /// </summary>
    private float mRefreshTime = 30f;

    /// <summary>
    /// Seconds left in the opened replic, taken from replicTime. It is decremented once per tick
    /// and may go negative.
    /// </summary>
    private int mEndTime = 0;

    /// <summary>
    /// Seconds of challenge cooldown left, taken from replicCdTime. Reaching exactly 0 switches the
    /// buttons to the clickable state.
    /// </summary>
    private int mWarTime = 0;

    /// <summary>
    /// Starts the end/cooldown countdown. It is set after the first opened-replic reply and never
    /// cleared, so later replies only replace the counters.
    /// </summary>
    private bool mBeginTips = false;

    /// <summary>
    /// Real-time stamp of the last end/cooldown tick. It starts at 0, so the first tick fires as
    /// soon as the game has run for more than one second.
    /// </summary>
    private float mTipsLastTime;

    private float mRefreshLastTime;

    public MFUIGuildReplic()
    {
        LoadFile();
    }

    private void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/gonghui/UI_gonghui_huodong.gui.xml") as UERoot;
        // Lets touches fall through this form's area instead of being consumed by it.
        this.TouchStopHere = false;
        this.TouchPassHere = true;
        this.AddChild(mRoot);

        // Init needs mRoot, so it can only run after the layout file has been loaded.
        Init();
    }

    public override void Init()
    {
        // The config value is a comma-separated list, and at least two entries are needed, or
        // indexing [1] throws. For example, a value "20:00,21:00" would be displayed as
        // "20:00-21:00".
        string[] tempStrs = ItemManager.getInstance.gameConfigMap.getValue("guildLevelOpenTime", "gameConfigMap").gameConfigValue.Split(',');
        mActivityTime = tempStrs[0] + "-" + tempStrs[1];

        mNoOpenCvs = mRoot.GetUI("Cvs_kaiqi") as UECanvas;
        mHaveOpenCvs = mRoot.GetUI("Cvs_tiaozhan") as UECanvas;

        mBigImgBox = mNoOpenCvs.GetUI("Img_resbig") as UEImageBox;
        mChallengeBtn =  mNoOpenCvs.GetUI("Btn_kaiqi") as UETextButton;
        mChallengeBtn.Visible = false;
        mChallengeBtn.OnTouchClick = OnClickChallenge;


        mRefreshBtn = mHaveOpenCvs.GetUI("Btn_shuaxin") as UETextButton;
        mRefreshBtn.OnTouchClick = OnClickRefresh;


        mEndTimeLb = mHaveOpenCvs.GetUI("Txt_num3") as UELabel;
        mWarBtn = mHaveOpenCvs.GetUI("Btn_tiaozhan") as UETextButton;
        mWarBtn.OnTouchClick = OnClickWar;


        mCancelWarBtn = mHaveOpenCvs.GetUI("Btn_quxiao") as UETextButton;
        mCancelWarBtn.OnTouchClick = OnClickCancelWar;
        mCancelWarBtn.Visible = false;

        mWarTimeLb = mHaveOpenCvs.GetUI("Txt_desc") as UELabel;
        mWarTimeLb.Visible = false;

        mSystem = GameSystem.GetGameSystem<GuildSystem>();
        // The reply handler is assigned rather than added, so only one form receives GuildSystem's
        // replic replies at a time.
        mSystem.OnRecvGuildReplichandler = OnGuildReplicInfo;
        // The first reply decides which of the two canvases becomes visible. Until it arrives,
        // both canvases keep their layout defaults.
        mSystem.GuildReplicInfoRequest();

        InitActivityList();
    }

    /// <summary>
    /// Re-requests the info as a normal reload rather than a refresh. This clears the refresh flag
    /// so no prompt is shown and the refresh button is re-enabled when the reply comes back.
    /// </summary>
    public void showInfo()
    {
        mIsRefresh = false;
        mRefreshTime = 30f;
        mSystem.GuildReplicInfoRequest();
    }

    public override void Dispose()
    {
        mNoOpenCvs = null;
        mHaveOpenCvs = null;
        mBigImgBox = null;
        mChallengeBtn = null;
        mEndTimeLb = null;
        mWarBtn = null;
        mCancelWarBtn = null;
        mWarTimeLb = null;
        mRefreshBtn = null;
        mSelectList.Clear();
        // Unhooks the reply handler so a late reply cannot reach the widgets nulled above.
        mSystem.OnRecvGuildReplichandler = null;

        base.Dispose();
    }

    /// <summary>
    /// The three activity toggles are only disabled here and get no click handlers.
    /// </summary>
    private void InitActivityList()
    {

        UEToggleButton firstBoss = mRoot.GetUI("Btn_fuben") as UEToggleButton;
        UEToggleButton firstBuild = mRoot.GetUI("Btn_xx1") as UEToggleButton;
        UEToggleButton secondBuild = mRoot.GetUI("Btn_xx2") as UEToggleButton;
        firstBoss.Enable = false;
        firstBuild.Enable = false;
        secondBuild.Enable = false;
    }

    //公会副本信息
    private void OnGuildReplicInfo(GuildReplicInfoResponse res)
    {
        // mIsRefresh is not cleared here. The button stays locked until the UpdateWarTime
        // countdown releases it, even after the reply has arrived.
        if (mIsRefresh)
        {
            HerosPrompt.Prompt(new Message(60300201, null));
        }
        else
        {
            mRefreshBtn.Enable = true;
            mRefreshBtn.Disable = false;
        }
        // A replicId of 0 means no replic is open. Any other value is used as the level id of the
        // opened replic by SetReplicLevelInfo.
        if (res.replicId == 0)
        {
            mNoOpenCvs.Visible = true;
            mHaveOpenCvs.Visible = false;
            InitOpenReplic(res.rewardInfo);
        }
        else
        {
            mNoOpenCvs.Visible = false;
            mHaveOpenCvs.Visible = true;
            InitChallengeReplic(res);
        }
    }

    //开启公会副本
    private void OnClickChallenge(DisplayNode sender)
    {
        UETextButton challenge = sender as UETextButton;
        // UserData is set by OnClickLevel to the currently selected level. Clicking before any
        // level is selected would leave replic null.
        GuideReplica replic = challenge.UserData as GuideReplica;
        // The open request is sent only from the confirm callback of the prompt, which shows the
        // replic name.
        HerosPrompt.Prompt(new Message(60300200, new string[] { replic.replicName }), (MFUIAlertViewNew OnClick) =>
        {
            mSystem.GuildReplicOpenRequest(replic.replicId);
        }
        );
    }

    //寻求挑战
    private void OnClickWar(DisplayNode sender)
    {
        mSystem.GuildReplicWarRequest();
    }
    //取消挑战
    private void OnClickCancelWar(DisplayNode sender)
    {
        mSystem.GuildReplicWarCancelRequest();
    }
    //刷新
    private void OnClickRefresh(DisplayNode sender)
    {
        // Both Enable and Disable are flipped together here and in every other place that toggles
        // this button.
        mRefreshBtn.Enable = false;
        mRefreshBtn.Disable = true;
        // Setting this flag starts the 30-step lock in UpdateWarTime and makes the reply show the
        // refresh prompt.
        mIsRefresh = true;
        mSystem.GuildReplicInfoRequest();
    }

    //未开启状态
    private void InitOpenReplic(List<ReplicReward> rewardInfo)
    {
        //开启时间
        UELabel openTime = mNoOpenCvs.GetUI("Txt_acttime") as UELabel;
        openTime.Text = mActivityTime;

        // Each reward entry is matched to a layout canvas named "Cvs_" plus its levelId, for
        // example "Cvs_3" for levelId 3.
        for (int i = 0; i < rewardInfo.Count; i++)
        {
            UECanvas levelCvs = mNoOpenCvs.GetUI("Cvs_" + rewardInfo[i].levelId) as UECanvas;
            // Entries without a matching canvas are skipped entirely, including the auto-select
            // below when it is the first entry.
            if (levelCvs != null)
            {
                UEImageBox select = levelCvs.GetUI("Img_xuanzhong") as UEImageBox;
                // The list is not cleared between replies, so repeated not-open replies append the
                // same images again.
                mSelectList.Add(select);
                levelCvs.OnTouchClick = OnClickLevel;
                GuideReplica info = ActivityLevelData.GetInstance().GetGuideReplicaInfo(rewardInfo[i].levelId);
                // Only the first MVP item is used. With an empty mvpItem list, info keeps whatever
                // MVPReward it already had.
                if (rewardInfo[i].mvpItem.Count > 0)
                {
                    ItemBase mvpReward = ItemManager.getInstance.getItem(rewardInfo[i].mvpItem[0].itemId);
                    mvpReward.setItemNum(rewardInfo[i].mvpItem[0].itemNum);
                    info.MVPReward = mvpReward;
                }


                List<ItemBase> challengeReward = new List<ItemBase>();
                for (int j = 0; j < rewardInfo[i].winItem.Count; j++)
                {
                    ItemBase item = ItemManager.getInstance.getItem(rewardInfo[i].winItem[j].itemId);
                    item.setItemNum(rewardInfo[i].winItem[j].itemNum);
                    challengeReward.Add(item);
                }
                info.challengeReward = challengeReward;
                info.openState = rewardInfo[i].openState;
                levelCvs.UserData = info;
                SetReplicInfo(info, levelCvs);
                // Selects the first level automatically so the right-hand detail panel is filled
                // without a click.
                if (i == 0)
                {
                    OnClickLevel(levelCvs);
                }
            }
        }


    }

    //点击挑战等级
    private void OnClickLevel(DisplayNode sender)
    {
        // The sender is a level canvas whose UserData was set in InitOpenReplic.
        UECanvas cvs = sender as UECanvas;
        GuideReplica info = cvs.UserData as GuideReplica;

        ShowExtraReward(info.extraReward);

        // Hides every highlight first, so exactly the clicked canvas ends up highlighted.
        for (int i = 0; i < mSelectList.Count; i++)
        {
            mSelectList[i].Visible = false;
        }

        (cvs as UICompment).GetUI("Img_xuanzhong").Visible = true;

        Image openImg = null;
        // States above 1 count as opened for the artwork. The same threshold is used in
        // SetReplicInfo.
        if (info.openState > 1)
        {
            openImg = MFUICommon.CreateImage(info.haveOpenBigImg, "/dynamic/gonghui/",".png");
        }
        else
        {
            openImg = MFUICommon.CreateImage(info.noOpenBigImg, "/dynamic/gonghui/", ".png");
        }
        if (openImg != null)
        {
            mBigImgBox.SetImage(openImg);
        }
        // Refreshes the lock description, the resource slots and the open button for the chosen
        // level.
        OpenState(info.openState, info.itemList);

        ShowChallengeReward(info.challengeReward);

        ShowMVPReward(info.MVPReward);

        // Remembers the selected level for OnClickChallenge.
        mChallengeBtn.UserData = info;
    }


    //开启状态
    private void OpenState(byte state,List<ItemBase> itemList)
    {
        // The description label, the resource canvas and the open button all start hidden. Each
        // case below re-shows only what it needs, and unknown states leave all three hidden.
        UELabel openState = mNoOpenCvs.GetUI("Txt_desc") as UELabel;
        openState.Visible = false;
        
        //是否开启表现
        UECanvas source = mNoOpenCvs.GetUI("Cvs_ziyuan") as UECanvas;
        source.Visible = false;
        mChallengeBtn.Visible = false;
        switch (state)
        {
            case (byte)EGuildReplistOpenState.GUILD_REPLIC_OPEN_STATE_OPEN://已开启
                break;
            case (byte)EGuildReplistOpenState.GUILD_REPLIC_OPEN_STATE_LORD_VENUE:
                openState.Visible = true;
                // Each lock reason picks a text from the "guildLevelOpenError" dictionary entry by
                // index: 1, 2 and 3 for the three lock cases.
                openState.Text = ItemManager.getInstance.gameDictMap.getValue("guildLevelOpenError", "gameDictMap1").getValue(1, "gameDictMap2");
                break;
            case (byte)EGuildReplistOpenState.GUILD_REPLIC_OPEN_STATE_LORD_GRADE:
                openState.Visible = true;
                openState.Text = ItemManager.getInstance.gameDictMap.getValue("guildLevelOpenError", "gameDictMap1").getValue(2, "gameDictMap2");
                break;
            case (byte)EGuildReplistOpenState.GUILD_REPLIC_OPEN_STATE_GUILD_GRADE:
                openState.Visible = true;
                openState.Text = ItemManager.getInstance.gameDictMap.getValue("guildLevelOpenError", "gameDictMap1").getValue(3, "gameDictMap2");
                break;
            // Only the ready state shows the open button together with the resources the level
            // needs.
            case (byte)EGuildReplistOpenState.GUILD_REPLIC_OPEN_STATE_READY://已解锁 可开启
                mChallengeBtn.Visible = true;
                source.Visible = true;
                SetResItem(source, itemList);
                break;
        }
    }

    private void SetResItem(UECanvas cvs, List<ItemBase>itemList)
    {
        //资源
        for (int i = 0; i < itemList.Count; i++)
        {


            // Slots are numbered from 1, so item i fills "Img_res", "Img_color" and "Txt_num" with
            // suffix i+1.
            UEImageBox itemBg = cvs.GetUI("Img_res" + (i + 1)) as UEImageBox;
            Image icon = MFUICommon.CreateImage(itemList[i].getItemIcon(), "/Icon/", ".png");
            if (icon != null)
            {
                itemBg.SetImage(icon);
            }
            UEImageBox color = cvs.GetUI("Img_color" + (i + 1)) as UEImageBox;
            // The frame image name comes from the item color minus one. For example, color 3 gives
            // "img_ck_002".
            Image colorBg = MFUICommon.CreateImage("img_ck_00" + (itemList[i].getItemColor() - 1), "/Icon/", ".png");
            if (colorBg != null)
            {
                color.SetImage(colorBg);
            }
            int count = RoleDataManager.getInstance().getItemCount(itemList[i].getItemId());
            UELabel num = cvs.GetUI("Txt_num" + (i + 1)) as UELabel;
            // Shows the required quantity as a plain number, with no owned-count comparison.
            num.Text = itemList[i].getItemNum().ToString();
        }
    }

    //设置资源和拥有数量的颜色 不足的话变红色
    private void SetResNumColor(UELabel num, int need, int have)
    {
        // Prefixes the needed amount with "x". For example, need 5 and have 3 gives "x5" in red,
        // while need 2 and have 3 gives white.
        num.Text = "x" + need;
        if (need > have)
        {
            num.SetTextColor(TextConstant.COLOR_RED);
        }
        else
        {
            num.SetTextColor(TextConstant.COLOR_WHITE);
        }
    }

    //未开启副本 挑战信息
    private void SetReplicInfo(GuideReplica info, UECanvas cvs)
    {
        UELabel _name = cvs.GetUI("Txt_name") as UELabel;
        _name.Text = info.replicName;
        UEImageBox smallBg = cvs.GetUI("Img_ressmall") as UEImageBox;
        UELabel openState = cvs.GetUI("Txt_lock") as UELabel;
        openState.Visible = false;
        // The lock text is always filled, but it is made visible only for levels that are not yet
        // open.
        openState.Text = info.openDesc;
        cvs.GetUI("Cvs_open").Visible = false;
        UELabel num = cvs.GetUI("Txt_num") as UELabel;
        num.Text = info.roleNum.ToString();
        UELabel time = cvs.GetUI("Txt_time") as UELabel;
        time.Text = info.time.ToString();
        Image img = null;
        // The small artwork and the "Cvs_open" marker follow the same openState > 1 rule as the
        // big image.
        if (info.openState > 1)
        {
            cvs.GetUI("Cvs_open").Visible = true;
            img = MFUICommon.CreateImage(info.haveOpenSmallImg, "/dynamic/gonghui/", ".png");
        }
        else
        {
            openState.Visible = true;
            img = MFUICommon.CreateImage(info.noOpenSmallImg, "/dynamic/gonghui/", ".png");
        }
        if (img != null)
        {
            smallBg.SetImage(img);
        }
    }

    //展示挑战奖励
    private void ShowChallengeReward(List<ItemBase> itemInfo)
    {
        UECanvas rewardCvs = mNoOpenCvs.GetUI("Cvs_rewardshow") as UECanvas;
        for (int i = 0; i < itemInfo.Count; i++)
        {
            // Used slots are made visible here; slots past the reward count are hidden below.
            UECanvas itemCvs = rewardCvs.GetUI("Cvs_daoju" + (i + 1)) as UECanvas;
            itemCvs.Visible = true;
            SetItem(itemInfo[i], itemCvs);
        }
        // Hides leftover slots from the reward count upward until GetUI returns null. For example,
        // with 2 rewards and 4 slots, slots 3 and 4 are hidden and the loop stops at slot 5.
        for (int i = itemInfo.Count; rewardCvs.GetUI("Cvs_daoju" + (i + 1)) != null; i++)
        {
            rewardCvs.GetUI("Cvs_daoju" + (i + 1)).Visible = false;
        }
    }
    //额外奖励
    private void ShowExtraReward(List<ItemBase> itemInfo)
    {
        // Same slot filling as ShowChallengeReward, but in the "Cvs_rewardtop" canvas.
        UECanvas rewardCvs = mNoOpenCvs.GetUI("Cvs_rewardtop") as UECanvas;
        for (int i = 0; i < itemInfo.Count; i++)
        {
            UECanvas itemCvs = rewardCvs.GetUI("Cvs_daoju" + (i + 1)) as UECanvas;
            itemCvs.Visible = true;
            SetItem(itemInfo[i], itemCvs);
        }
        // Hides each extra-reward slot past the list length, stopping at the first slot name with
        // no widget.
        for (int i = itemInfo.Count; rewardCvs.GetUI("Cvs_daoju" + (i + 1)) != null; i++)
        {
            rewardCvs.GetUI("Cvs_daoju" + (i + 1)).Visible = false;
        }
    }
    //活动mvp奖励
    private void ShowMVPReward(ItemBase itemInfo)
    {
        // Uses the whole MVP canvas as a single item slot.
        UECanvas rewardCvs = mNoOpenCvs.GetUI("Cvs_rewardmvp") as UECanvas;
        SetItem(itemInfo, rewardCvs);
    }


    private void SetItem(ItemBase itemBase, UECanvas itemCvs)
    {
        MFItem itemUI = new MFItem(itemBase);

        // Clears the slot first so repeated selections replace the item view instead of stacking
        // new ones.
        itemCvs.RemoveAllChildren(true);
        itemCvs.AddChild(itemUI);
        // Tapping an item opens its info box through OnClickItem.
        itemUI.OnTouchClick = OnClickItem;
    }

    private void OnClickItem(DisplayNode sender)
    {
        MFItem item = sender as MFItem;
        // The sender is the MFItem created in SetItem.
        MFItemOP.ShowItemInfoBox(item.GetItemInfo(), null, null, false);
    }


    //已开启的副本 挑战行为和倒计时
    private void InitChallengeReplic(GuildReplicInfoResponse res)
    {
        //开启时间
        UELabel openTime = mHaveOpenCvs.GetUI("Txt_acttime") as UELabel;
        openTime.Text = mActivityTime;

        // The replic id doubles as the level id for the level tables.
        SetReplicLevelInfo(res.replicId, res.curRoleNum);

        SetReplicRoleNum(res.curRoleNum, res.totalRoleNum);

        SetBattleHurtList(res.rankHurt);

        SetSelfHurt(res.selfRank, res.selfTotalHurt, res.selfHurt);

        SetReplicQueueInfo(res.isQueue, res.queueNum);

        UELabel bossHp = mHaveOpenCvs.GetUI("Txt_num2") as UELabel;
        bossHp.Text = res.bossHp + "%";

        // This initial value is overwritten in both branches below.
        byte state = (byte)EBattleState.BATTLE_STATE_HAVE_OPENED_CLICK;

        // Queueing takes priority over cooldown. For example, isQueue 0 with replicCdTime 45 gives
        // the gray state, and the cooldown label then counts down from 45.
        if (res.isQueue != 0)
        {
            state = (byte)EBattleState.BATTLE_STATE_IS_QUEUE;
        }
        else
        {
            if (res.replicCdTime > 0)
            {
                state = (byte)EBattleState.BATTLE_STATE_GRAY;
            }
            else
            {
                state = (byte)EBattleState.BATTLE_STATE_HAVE_OPENED_CLICK;
            }
        }
        SetChallengeState(state);
        // The counters are replaced on every reply, so the countdown resyncs to the server values.
        mEndTime = res.replicTime;
        mWarTime = res.replicCdTime;
        mBeginTips = true;
    }

    private void SetSelfHurt(int rank, int totalHurt, string hurt)
    {
        UECanvas cvs = mHaveOpenCvs.GetUI("Cvs_mine") as UECanvas;
        // The player's own row uses the local character's name rather than a name from the reply.
        string roleName = RoleDataManager.getInstance().characterInfo.name;
        SetHurtInfo(cvs, rank, roleName, totalHurt, hurt);
    }

    private void SetReplicQueueInfo(byte isQueue, int value)
    {
        UELabel queue = mHaveOpenCvs.GetUI("Txt_duilie") as UELabel;
        queue.Visible = false;
        UELabel myqueue = mHaveOpenCvs.GetUI("Txt_wode") as UELabel;
        myqueue.Visible = false;
        UELabel num = mHaveOpenCvs.GetUI("Txt_num4") as UELabel;
        // When isQueue is 0 the "Txt_duilie" label is shown, otherwise "Txt_wode". The number
        // label is filled in both cases.
        if (isQueue == 0)
        {
            queue.Visible = true;
        }
        else
        {
            myqueue.Visible = true;
        }
        num.Text = value.ToString();
    }

    //默认说级表示是已开启的副本
    private void SetReplicLevelInfo(int levelId, int curRoleNum)
    {
        // Both tables are indexed directly by levelId, so an id missing from either table throws.
        LevelCsv levelCsv = ItemManager.getInstance.levelMap[levelId];
        GuildLevelCsv guildLevelCsv = ItemManager.getInstance.guildLevelMap[levelId];

        // Both resource strings are comma-separated, and the images use entry [1], so each needs
        // at least two entries.
        string[] resBig = guildLevelCsv.guildLevelResBig.Split(',');
        string[] resSmall = guildLevelCsv.guildLevelResSmall.Split(',');
        UELabel _name = mHaveOpenCvs.GetUI("Txt_name") as UELabel;
        _name.Text = levelCsv.levelNameLang;

        //人数
        UELabel roleLimit = mHaveOpenCvs.GetUI("Txt_num") as UELabel;
        roleLimit.Text = guildLevelCsv.guildLevelEnterLimit.ToString();
        //时间
        UELabel time = mHaveOpenCvs.GetUI("Txt_time") as UELabel;
        // Converts the limit from seconds to whole minutes with integer division. For example,
        // "600" gives 10 and "90" gives 1.
        time.Text = ((int.Parse(levelCsv.levelLimitTime)) / 60).ToString();
        //Boss小头像
        UEImageBox imgIconSmall = mHaveOpenCvs.GetUI("Img_ressmall") as UEImageBox;
        Image iconSmall = MFUICommon.CreateImage(resSmall[1], "/dynamic/gonghui/", ".png");
        if (iconSmall != null)
        {
            imgIconSmall.SetImage(iconSmall);
        }

        //Boss大头像
        UEImageBox iconBig = mHaveOpenCvs.GetUI("Img_resbig") as UEImageBox;
        Image bigImg = MFUICommon.CreateImage(resBig[1], "/dynamic/gonghui/", ".png");
        if (bigImg != null)
        {
            iconBig.SetImage(bigImg);
        }
    }

    private void SetReplicRoleNum(int cur, int total)
    {
        UELabel curNum = mHaveOpenCvs.GetUI("Txt_num1") as UELabel;
        curNum.Text = cur + "/" + total;
    }


    //1.”前3名伤害排行(伤害自动排序，如果剩余人数不足3，空着即可)：当前人数/最大人数
    private void SetBattleHurtList(List<ReplicRoleHurt> hurtList)
    {
        UECanvas itemCvs = null;
        UELabel name = null;
        UELabel hurt = null;
        UELabel rate = null;
        // Exactly three rows are filled. Missing rankings keep their "--" placeholders, so a list
        // of two leaves the third row as "--".
        for (int i = 0; i < 3; i++)
        {
            switch (i)
            {
                case 0:
                    itemCvs = mHaveOpenCvs.GetUI("Cvs_1st") as UECanvas;
                    break;
                case 1:
                    itemCvs = mHaveOpenCvs.GetUI("Cvs_2nd") as UECanvas;
                    break;
                case 2:
                    itemCvs = mHaveOpenCvs.GetUI("Cvs_3rd") as UECanvas;
                    break;
                default:
                    break;
            }
            // Every row is reset to "--" first so values from a previous reply do not linger.
            name = itemCvs.GetUI("Txt_name") as UELabel;
            name.Text = "--";
            hurt = itemCvs.GetUI("Txt_shanghai") as UELabel;
            hurt.Text = "--";
            rate = itemCvs.GetUI("Txt_zhanbi") as UELabel;
            rate.Text = "--";
            if (hurtList.Count > i)
            {
                // Rank 0 is passed so SetHurtInfo leaves any rank label untouched for these rows.
                SetHurtInfo(itemCvs, 0, hurtList[i].roleName, hurtList[i].totalHurt, hurtList[i].hurt);
            }
        }
    }

    //设置伤害信息  
    private void SetHurtInfo(UECanvas cvs, int rank, string name, int totalHurt, string hurt)
    {
        UELabel rankTxt = cvs.GetUI("Txt_mine") as UELabel;
        // The rank is written only for positive ranks on canvases that have a "Txt_mine" label. In
        // the shown code, that is the player's own row.
        if (rank > 0 && rankTxt != null)
        {
            rankTxt.Text = rank.ToString();
        }
        UELabel _name = cvs.GetUI("Txt_name") as UELabel;
        _name.Text = name;
        UELabel _hurt = cvs.GetUI("Txt_shanghai") as UELabel;
        _hurt.Text = totalHurt.ToString();
        UELabel ratio = cvs.GetUI("Txt_zhanbi") as UELabel;
        ratio.Text = hurt + "%";
    }

    //设置挑战按钮状态
    private void SetChallengeState(byte state)
    {
        // Each state sets the visibility of the challenge button, the cancel button and the
        // cooldown label. Values outside the three cases leave the widgets unchanged.
        switch (state)
        {
            case (byte)EBattleState.BATTLE_STATE_GRAY://灰色状态 副本工会Boss还没到时间
                //显示挑战时间
                mWarTimeLb.Visible = true;
                //显示挑战按钮
                mWarBtn.Visible = true;
                mWarBtn.Enable = false;
                mWarBtn.Disable = true;
                //隐藏取消按钮
                mCancelWarBtn.Visible = false;
                break;
            case (byte)EBattleState.BATTLE_STATE_HAVE_OPENED_CLICK://已开启待挑战点击状态 也就是Boss已开启 可以挑战
                //隐藏取消按钮
                mCancelWarBtn.Visible = false;
                //显示挑战按钮
                mWarBtn.Visible = true;
                //隐藏挑战时间
                mWarTimeLb.Visible = false;
                mWarBtn.Enable = true;
                mWarBtn.Disable = false;
                break;
            case (byte)EBattleState.BATTLE_STATE_IS_QUEUE://正在排队状态 也就是挑战完成cd时间，在队列中等待Boss下一个开启的状态
                //隐藏挑战按钮
                mWarBtn.Visible = false;
                //显示取消按钮
                mCancelWarBtn.Visible = true;
                //隐藏挑战时间
                mWarTimeLb.Visible = false;
                break;
        }
    }

    /// <summary>
    /// Each frame, this advances the countdowns by at most one step, and only after more than
    /// mUpdateInterval of real time has passed. For example, with frames every 0.4 s, steps land at
    /// 1.2 s, 2.4 s and so on, so each displayed second takes 1.2 s.
    /// </summary>
    private void UpdateWarTime()
    {
        if (mBeginTips)
        {
            // realtimeSinceStartup is not affected by Time.timeScale, so the timers keep running
            // when game time is paused or scaled.
            float realTime = UnityEngine.Time.realtimeSinceStartup;
            if (realTime > mTipsLastTime + mUpdateInterval)
            {
                // Both counters step together and keep going below zero. The setters below ignore
                // negative values when updating their labels.
                mEndTime--;
                mWarTime--;
                SetReplicEndTime(mEndTime);
                SetWarTime(mWarTime);
                mTipsLastTime = realTime;
            }
        }
        // The refresh lock runs on its own timestamp, so it is independent of whether mBeginTips
        // is set.
        if (mIsRefresh)
        {
            float realTime = UnityEngine.Time.realtimeSinceStartup;
            if (realTime > mRefreshLastTime + mUpdateInterval)
            {
                mRefreshTime--;
                // Counting down from 30 in whole steps reaches exactly 0.0f, so the float equality
                // test is met after 30 steps.
                if (mRefreshTime == 0)
                {
                    mRefreshTime = 30f;
                    mRefreshBtn.Enable = true;
                    mRefreshBtn.Disable = false;
                    mIsRefresh = false;
                }
                mRefreshLastTime = realTime;
            }
        }


    }

    private void SetReplicEndTime(int time)
    {
        // Negative counts leave the last shown text, so the label stops at 00:00 once the counter
        // passes zero.
        if (time >= 0)
        {
            mEndTimeLb.Text = CUtils.FormatTime(time, "mm:ss");
        }
    }

    private void SetWarTime(int time)
    {
        if (time >= 0)
        {
            mWarTimeLb.Text = CUtils.FormatTime(time, "mm:ss");
        }
        // Unlocks the challenge button at the moment the cooldown hits exactly 0. Later negative
        // values do not retrigger it.
        if (time == 0)
        {
            SetChallengeState((byte)EBattleState.BATTLE_STATE_HAVE_OPENED_CLICK);
        }
    }


    /// <summary>
    /// The per-frame hook, which is the only place the countdowns advance.
    /// </summary>
    protected override void Update(float delatTime)
    {
        UpdateWarTime();
    }

}
