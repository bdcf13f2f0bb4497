/*
 * Defines the uint UI IDs and a few UI name strings, plus static helpers that list, name and
 * convert those IDs. Most IDs are hex values split as the rule above describes, with 0xFFFF in the
 * low 16 bits marking the container form. ToPurlUIID and ToContentID move between the container
 * and content forms through UI_ID_MASK. The other IDs are decimal and follow the layout that
 * UIData.ToFullId builds: 401 × 100000 + system × 100 + tab. UIIdToString and DecToHex turn an ID
 * into log text, and the two list methods return fixed ID sets boxed in ArrayLists.
 */
using System;



using System.Collections;



// UI ID 命名规则

// UI ID的高16位为UI的Props，低16位为UI的ContentID

// 如果是主要的系统界面，一般由功能系统名字＋Panel组成。不建议用数字ID来索引，请用"UI_ID_Test"形式



// 如果是弹出框形式UI，数字表示优先级，类似Windows下的系统弹出框ID定义。

public class MFUIConstant

{

    /// <summary>
    /// Covers exactly the low 16 bits, so OR-ing it into an ID sets all of them (the container
    /// form) and AND-ing keeps only them (the content part).
    /// </summary>
    public const uint UI_ID_MASK = 0xFFFF;



    /// <summary>
    /// Has the same value as UI_ID_MASK, a zero high half and a 0xFFFF low half, which is also what
    /// ToContentID returns for any container-form ID.
    /// </summary>
    public const uint UI_ID_Wrong = 0xFFFF;
    /// <summary>
    /// High half 0x0001 with the container low half; it is the only entry in GetTestUIList.
    /// </summary>
    public const uint UI_ID_Test = 0x1FFFF;

    /// <summary>
    /// GetGeneralUIList returns this ID along with UI_ID_GENERAL_NOTIFY, UI_ID_WorldMapPanel and
    /// UI_ID_HomelandPanel.
    /// </summary>
    public const uint UI_ID_GENERAL_ALERT = 0x1002FFFF;

    public const uint UI_ID_GENERAL_NOTIFY = 0x1003FFFF;

    public const uint UI_ID_MainCityPanel = 0x2001FFFF;

    public const uint UI_ID_StagePanel = 0x2007FFFF;

    public const uint UI_ID_NPC_MENU = 0x2009FFFF;

    public const uint UI_ID_BattlePanel = 0x2008FFFF;

    /// <summary>
    /// Content variants of group 0x2011 that differ only in the low half, e.g.
    /// ToPurlUIID(0x20110001) gives 0x2011FFFF and ToContentID gives 0x0001.
    /// </summary>
    public const uint UI_ID_EquipInfo_Character = 0x20110001;

    public const uint UI_ID_EquipInfo_Chat = 0x20110002;
    public const uint UI_ID_EquipInfo_Friends = 0x20110003;

    public const uint UI_ID_EquipInfo_Shop = 0x20110004;

    /// <summary>
    /// Container for the two content variants below: ToPurlUIID(0x20130002) returns this value,
    /// 0x2013FFFF.
    /// </summary>
    public const uint UI_ID_ItemUsePanel = 0x2013FFFF;

    public const uint UI_ID_ItemUsePanel_Character = 0x20130001;
    public const uint UI_ID_ItemUsePanel_Shop = 0x20130002;
    public const uint UI_ID_CharacterGroup = 0x2014FFFF;

    //副本
    public const uint UI_ID_FBPanel = 40130100;
    /// <summary>
    /// The award, equipment and star windows are consecutive containers 0x2026 to 0x2028 in the hex
    /// scheme, while UI_ID_FBPanel above uses the decimal form.
    /// </summary>
    public const uint UI_ID_FBAwardPanel = 0x2026FFFF;
    public const uint UI_ID_FBWatchEquInfoPanel = 0x2027FFFF;
    public const uint UI_ID_FBStarAwardInfoPanel = 0x2028FFFF;
    //对话
    public const uint UI_ID_TaskTalkPanel = 0x2031FFFF;
    public const uint UI_ID_PropInfoPanel = 0x2032FFFF;

    //任务(日常)
    public const uint UI_ID_TaskListPanel = 0x2033FFFF;
    /// <summary>
    /// Decimal form: 40121100 = 401 × 100000 + 211 × 100 + 0, which is system 211 with tab 0 in the
    /// UIData layout.
    /// </summary>
    public const uint UI_ID_RewardTaskPanel = 40121100;
    public const uint UI_ID_TaskTracePanel = 0x2035FFFF;

    public const uint UI_ID_DailyTaskPanel = 0x2036FFFF;

    /// <summary>
    /// The social IDs share system 406 and use the last two digits as a tab, 01 to 04 in the order
    /// of kSocialType (mail, friends, messages, blacklist), as openFun.csv's targets.
    /// </summary>
    public const uint UI_ID_SocialPanel = 40140600;
    public const uint UI_ID_FriendPanel = 40140602;
    public const uint UI_ID_FMessagePanel = 40140603;
    public const uint UI_ID_BlacklistPanel = 40140604;
    public const uint UI_ID_MailPanel = 40140601;
    /// <summary>
    /// These mail, friend and chat sub-windows go back to hex container IDs and have no system/tab
    /// split.
    /// </summary>
    public const uint UI_ID_WriteMailPanel = 0x2042FFFF;
    public const uint UI_ID_MailListPanel = 0x2043FFFF;
    public const uint UI_ID_FriendListPanel = 0x2044FFFF;
    public const uint UI_ID_ChatPanel = 0x2050FFFF;
    public const uint UI_ID_ChatFriendPanel = 0x2051FFFF;

    public const uint UI_ID_ChatExpressionPanel = 0x2053FFFF;
    public const uint UI_ID_ChatSystemAnnounce = 0x2058FFFF;
    public const uint UI_ID_FriendsPanel = 0x2060FFFF;

    public const uint UI_ID_BattleReportPanel = 0x2061FFFF;

    /// <summary>
    /// Systems 990 and 991 in the decimal layout; a system up to 999 fits, because UIData.SysId
    /// reads 0 for a stored value of 1000 or more.
    /// </summary>
    public const uint UI_ID_ShopPanel = 40199000;
    public const uint UI_ID_HonorShopPanel = 40199100;
    //对话
    public const uint UI_ID_NpcDialogPanel = 0x2067FFFF;
    public const uint UI_ID_BuyItemPanel = 0x2068FFFF;
    //宝石镶嵌
    public const uint UI_ID_GemProcessingPanel = 0x2070FFFF;
    public const uint UI_ID_GemInlayPanel = 0x2071FFFF;

    /// <summary>
    /// System 404 with tab 0; together with the Character group (401), Strengthen (402), Mounts
    /// (403), Skill (405), Social (406), Options (407) and Guild (408), these panels take systems
    /// 401 to 408 in the 4014xx00 range.
    /// </summary>
    public const uint UI_ID_FightingSpiritPanel = 40140400;
    //灵魂栏
    public const uint UI_ID_SoulPanel = 0x2076FFFF;

    //强化注灵
    public const uint UI_ID_StrengthenPanel = 40140200;
    public const uint UI_ID_BaptizePanel = 0x2081FFFF;

    public const uint UI_ID_FashionInfo = 0x2090FFFF;
    public const uint UI_ID_FashionSellPanel = 0x2091FFFF;
    public const uint UI_ID_FashionRenewPanel = 0x2092FFFF;


    public const uint UI_ID_WorldMapPanel = 0x2100FFFF;
    public const uint UI_ID_HomelandPanel = 0x2101FFFF;

    //企划需求新UI(20160201)
    public const uint UI_ID_Character_New = 40140102;
    public const uint UI_ID_RuneInfo_New = 0x2114FFFF;
    /// <summary>
    /// System 401 with tab 0; UI_ID_Character_New above is tab 2 of the same system, so both give
    /// the same ToFunId value, 40140100.
    /// </summary>
    public const uint UI_ID_Character_Group_New = 40140100;
    public const uint UI_ID_Fashion_New = 0x2121FFFF;
    public const uint UI_ID_EquipInfoFahion_New = 0x2122FFFF;
    public const uint UI_ID_RenewFashion_New = 0x2123FFFF;
    public const uint UI_ID_StoryPanel = 0x2200FFFF;

    public const uint UI_ID_BlackBorderPanel = 0x2201FFFF;

    public const uint UI_ID_SkillPanel = 40140500;
    public const uint UI_ID_SkillDescPanel = 0x2301FFFF;
    public const uint UI_ID_SelectTalentPanel = 0x2302FFFF;

    public const uint UI_ID_CharacterViewPanel = 0x2404FFFF;
    public const uint UI_ID_LookUpCharacterPanel = 0x2500FFFF;

    //活动
    public const uint UI_ID_ActivityPanel = 40121000;
    public const uint UI_ID_OperActivityPanel = 40120600;

    //副本列表
    public const uint UI_ID_ReplicaListPanel = 0x2601FFFF;
    //无尽防守
    public const uint UI_ID_EndlessDefencePanel = 0x2602FFFF;
    //探宝
    public const uint UI_ID_MurlocsPanel = 0x2603FFFF;
    //排位
    public const uint UI_ID_LadderPanel = 0x2604FFFF;
    //1v1
    public const uint UI_ID_PVP1V1Panel = 0x2605FFFF;
    //魔渊
    public const uint UI_ID_EudemonsAbyssPanel = 0x2606FFFF;
    //pvp结束界面
    public const uint UI_ID_PVPEndPanel = 0x2700FFFF;
    //战绩详情界面
    public const uint UI_ID_RecordDetailPanel = 0x2701FFFF;

    //成就
    public const uint UI_ID_AchievePanel = 0x2800FFFF;
    //成就排名界面
    public const uint UI_ID_AchieveRankingPanel = 0x2801FFFF;
    //VIP
    public const uint UI_ID_VIPPanel = 0x2803FFFF;

    //家族
    public const uint UI_ID_GuildPanel = 40140800;

    /// <summary>
    /// Tabs 1 to 6 of guild system 408, whose tab-0 panel is 40140800; for example UI_ID_GuildList
    /// = 40100000 + 408 × 100 + 6.
    /// </summary>
    public const uint UI_ID_GuildInfo = 40140801;
    public const uint UI_ID_GuildMember = 40140802;
    public const uint UI_ID_GuildTech = 40140803;
    public const uint UI_ID_GuildTask = 40140804;
    public const uint UI_ID_GuildAct = 40140805;
    public const uint UI_ID_GuildList = 40140806;

    //家族领地
    public const uint UI_ID_GuildBattlePanel = 0x2901FFFF;
    public const uint UI_ID_GuildBattleSettlePanel = 0x2902FFFF;
    public const uint UI_ID_GuildBattleAppointPanel = 0x2903FFFF;

    //战斗结束界面
    public const uint UI_ID_BattleVictoryPanel = 0x3000FFFF;
    public const uint UI_ID_ReplicaBalancePanel = 0x3002FFFF;
    public const uint UI_ID_BattleFlopPanel = 0x3003FFFF;
    public const uint UI_ID_BattleTipPanel = 0x3004FFFF;

    public const uint UI_ID_PVPMatchSuccessPanel = 0x3005FFFF;
    public const uint UI_ID_ReplicaMatchSuccessPanel = 0x3006FFFF;
    public const uint UI_ID_LearnMatchSuccessPanel = 0x3007FFFF;
    public const uint UI_ID_LearnBalancePanel = 0x3008FFFF;
    public const uint UI_ID_MeleeBalancePanel = 0x3009FFFF;

    public const uint UI_ID_WildLeavePanel = 0x3010FFFF;
    public const uint UI_ID_WildBalancePanel = 0x3011FFFF;

    public const uint UI_ID_LadderResultPanel = 0x3012FFFF;//天梯结算
    public const uint UI_ID_LadderFixedResultPanel = 0x3014FFFF;//天梯定级
    public const uint UI_ID_EudemonsAbyssResultPanel = 0x3013FFFF;//魔渊结算
    public const uint UI_ID_GuildReplicResultPanel = 0x3016FFFF;//家族副本结算
    public const uint UI_ID_GuildReplicDeathPanel = 0x3015FFFF;//家族副本死亡结算


    //坐骑
    public const uint UI_ID_SkillPanel1 = 0x4600FFFF;
    /// <summary>
    /// Mount tabs 1 and 2 follow the system-403 panel ID 40140300.
    /// </summary>
    public const uint UI_ID_MountsPanel = 40140300;
    public const uint UI_ID_MountsDomes = 40140301;
    public const uint UI_ID_MountsStar = 40140302;
    //精灵
    public const uint UI_ID_EsperPanel = 0x3101FFFF;
    //金币兑换
    public const uint UI_ID_GoldExchangePanel = 40150201;
    //声望排行
    public const uint UI_ID_HonorRankPanel = 0x3300FFFF;
    //声望战场
    public const uint UI_ID_HonorBattlePanel = 0x3301FFFF;

    //战场提示界面
    public const uint UI_ID_BattleGuidePanel = 0x3302FFFF;

    // 四国战争复活
    public const uint UI_ID_BattleResurgencePanel = 40040001;

    // 四国战争通知界面
    public const uint UI_ID_BattleNoticePanel = 0x3303FFFF;

    //无尽防守
    public const uint UI_ID_EndlessDefenceSettle = 0x5001FFFF;
    public const uint UI_ID_EndlessDefenceResult = 0x5002FFFF;

    //材料来源
    public const uint UI_ID_MaterialGuidePanel = 0x11000001;

    //日常活动
    public const uint UI_ID_DailyActivityPanel = 40120400;

    //商城
    public const uint UI_ID_MallPanel = 40120900;

    //魔导书
    public const uint UI_ID_BookPowerPanel = 40121200;
    /// <summary>
    /// Tabs 1 to 3 under the system-212 panel ID 40121200.
    /// </summary>
    public const uint UI_ID_BookPowerGetRes = 40121201;
    public const uint UI_ID_BookPowerUpBattle = 40121202;
    public const uint UI_ID_BookPowerMiniPanel = 40121203;

    //排行榜界面
    public const uint UI_ID_RankingListPanel = 40120100;

    //运营活动panel
    public const uint UI_ID_OperationsPanel = 0x37000001;

    // 神眷
    public const uint UI_ID_DivinePanel = 40120200;

    //新人活动-在线及累计奖励
    public const uint UI_ID_OnlineCumulativePanel = 40120700;

    //首冲
    public const uint UI_ID_FirstRechargePanel = 40120301;
    //预充值
    public const uint UI_ID_PreRechargePanel = 40120302;

    //称号
    public const uint UI_ID_GetNewTitlePanel = 0x39000001;

    //获得体力
    public const uint UI_ID_PhysicalBuyPanel = 0x39010001;


    //交易所
    public const uint UI_ID_AuctionHousePanel = 40199800;

    //装备分解
    public const uint UI_ID_EquipExtractionPanel = 0x4100FFFF;

    /// <summary>
    /// 帐号页面
    /// </summary>
    public const uint UI_ID_Login_Panel = 0x50000001;
    /// <summary>
    /// These screens use high halves 0x5000 to 0x5009, each with content 0x0001 rather than the
    /// 0xFFFF container low half.
    /// </summary>
    public const uint UI_ID_RegistPanel = 0x50010001;
    public const uint UI_ID_UserManualPanel = 0x50020001;
    public const uint UI_ID_UserServerPanel = 0x50030001;
    public const uint UI_ID_SelectRolePanel = 0x50040001;
    public const uint UI_ID_SDKBackPanel = 0x50050001;
    public const uint UI_ID_StartGamePanel = 0x50060001;
    public const uint UI_ID_ActivationCodePanel = 0x50070001;
    public const uint UI_ID_BBSPanel = 0x50080001;
    public const uint UI_ID_SDKLoginPanel = 0x50090001;

    //系统设置
    public const uint UI_ID_Options = 40140700;

    //联网签到
    public const uint UI_ID_SignPanel = 40120800;

    #region 资源更新及发放

    //资源发放
    public const uint UI_ID_ResRewardPanel = 0x4101FFFF;
    //资源更新
    public const uint UI_ID_ResUpdatePanel = 0x4102FFFF;

    #endregion

    #region 唯一ID

    /// <summary>
    /// IDs in this region use tab 01 under systems 800 to 806, except 40180502, which is tab 02 of
    /// system 805.
    /// </summary>
    public const uint UI_ID_AlertViewNew = 40180001; //窗口

    public const uint UI_ID_FashionTipsPanel = 40180101; //时装描述

    public const uint UI_ID_EquipInfoPanel = 40180201; //装备描述

    public const uint UI_ID_ItemInfo_New = 40180301; //道具描述

    public const uint UI_ID_RecommFriendsPanel = 40180401; //推荐好友列表 窗口
    public const uint UI_ID_DivineFriendPanel = 40180501; //神眷分配界面
    public const uint UI_ID_DivineResult = 40180502; //神眷结果界面

    public const uint UI_ID_SoulTips = 40180601; // 灵魂印记的相关Tips界面
    
    #endregion
    public const uint UI_ID_RankingTisp      = 0x4300FFFF;



    #region MFFunItem设置参数

    /// <summary>
    /// Each panel gets a pair of constants, a file node name and a toggle button name, matched by
    /// the panel suffix in the constant names.
    /// </summary>
    public const String MFUI_FileNodeName_FashionPanel = "UI_fashion";
    public const String MFUI_ToggleBtnName_FashionPanel = "shuxing";

    public const String MFUI_FileNodeName_CharacterPanel = "UI_beibao";
    public const String MFUI_ToggleBtnName_CharacterPanel = "juese";

    public const String MFUI_FileNodeName_SkillEquipPanel = "updateskill";
    public const String MFUI_ToggleBtnName_SkillEquipBtn = "Btn_useskill";

    public const String MFUI_FileNodeName_SkillUpgradePanel = "useskill";
    public const String MFUI_ToggleBtnName_SkillUpgradeBtn = "Btn_updateskill";

    #endregion



    /// <summary>
    /// Builds a new ArrayList on every call, so a caller that changes the list does not affect
    /// later calls; the uint IDs are boxed, so reading one back needs a cast to uint exactly.
    /// </summary>
    public static ArrayList GetGeneralUIList()

    {

        ArrayList list = new ArrayList();

        list.Add(UI_ID_GENERAL_ALERT);

        list.Add(UI_ID_GENERAL_NOTIFY);

        list.Add(UI_ID_WorldMapPanel);

        list.Add(UI_ID_HomelandPanel);

        

        return list;

    }



    /// <summary>
    /// Maps an ID to its hex text, two tabs and a name for logging, e.g. 0x2001FFFF gives
    /// 0x2001FFFF followed by MFUIConstant.UI_ID_MainCityPanel, while UI_ID_StagePanel (0x2007FFFF)
    /// has no case and gives Unknow UI ID: 0x2007FFFF.
    /// </summary>
    public static string UIIdToString(uint id)
    {
        // C# requires distinct constant case labels, so adding a case whose value equals one
        // already listed will not compile.
        switch (id)
        {
            case UI_ID_Wrong:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_Wrong";

            case UI_ID_Test:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_Test";

            case UI_ID_GENERAL_ALERT:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_GENERAL_ALERT";

            case UI_ID_GENERAL_NOTIFY:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_GENERAL_NOTIFY";

            case UI_ID_MainCityPanel:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_MainCityPanel";

            // A decimal ID among hex ones: the match is on the numeric value only, and the text
            // still comes out in hex through DecToHex.
            case UI_ID_EquipInfoPanel:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_EquipInfoPanel";

            case UI_ID_ItemUsePanel:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_ItemUsePanel";

            case UI_ID_FashionInfo:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_FashionInfo";

            case UI_ID_CharacterGroup:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_CharacterGroup";

            case UI_ID_FBPanel:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_FBPanel";

            case UI_ID_FBAwardPanel:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_FBAwardPanel";

            case UI_ID_FBWatchEquInfoPanel:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_FBWatchEquInfoPanel";

            case UI_ID_TaskTalkPanel:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_TaskTalkPanel";

            case UI_ID_RewardTaskPanel:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_RewardTaskPanel";

            case UI_ID_TaskListPanel:
                return DecToHex(id) + "\t\tMFUIConstand.UI_ID_TaskListPanel";

            case UI_ID_MailPanel:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_MailPanel";

            case UI_ID_ChatPanel:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_ChatPanel";

            case UI_ID_ChatExpressionPanel:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_ChatExpressionPanel";

            case UI_ID_FriendsPanel:
                return DecToHex(id) + "\t\tMFUIConstant.MFUIFriendMailPanel";

            case UI_ID_BattleReportPanel:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_BattleReportPanel";

            case UI_ID_NpcDialogPanel:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_NpcDialogPanel";

            case UI_ID_ShopPanel:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_ShopPanel";

            case UI_ID_BuyItemPanel:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_BuyItemPanel";

            case UI_ID_GemProcessingPanel:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_GemProcessingPanel";

            case UI_ID_GemInlayPanel:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_GemInlayPanel";

            case UI_ID_StrengthenPanel:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_StrengthenPanel";

            case UI_ID_SkillPanel:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_SkillPanel";

            case UI_ID_SkillDescPanel:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_SkillDescPanel";

            case UI_ID_WorldMapPanel:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_WorldMapPanel";

            case UI_ID_HomelandPanel:
                return DecToHex(id) + "\t\tMFUIConstant.UI_ID_HomelandPanel";

            // Any ID without a case lands here, which includes most constants in this class; the
            // hex value is still part of the text.
            default:
                return "Unknow UI ID: " + DecToHex(id);
        }
    }



    /// <summary>
    /// Formats the number as uppercase hexadecimal with a 0x prefix and no leading zeros, e.g. 1
    /// gives 0x1 and 40130100 gives 0x2645634.
    /// </summary>
    public static string DecToHex(uint id)

    {

        return "0x" + id.ToString("X");

    }



	///测试UI列表
    public static ArrayList GetTestUIList()

    {

        // Like GetGeneralUIList, this returns a new ArrayList on each call; the list holds only
        // UI_ID_Test, boxed.
        ArrayList list = new ArrayList();

        list.Add(UI_ID_Test);

        return list;

    }



	///将内容UI ID转换为窗口容器UI ID

    public static uint ToPurlUIID(uint _uiid)

    {

        // Sets the low 16 bits to 0xFFFF and keeps the high 16, e.g. 0x20130001 becomes
        // 0x2013FFFF; an ID already in container form comes back unchanged.
        return _uiid | UI_ID_MASK;

    }



	///将窗口容器UI ID转换为内容UI ID

    public static uint ToContentID(uint _uiid)

    {

        // Clears the high 16 bits, e.g. 0x20110003 becomes 0x0003; for any container-form ID the
        // result is 0xFFFF.
        return _uiid & UI_ID_MASK;

    }

}
