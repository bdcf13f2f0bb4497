/*
 * Declares the raw row shapes for the game's configuration tables: one class per table, built only
 * from public instance fields of type int or string, with no constructors or methods of their own.
 * Derived types add parsed views on top. SettingsCsv copies a settings row field by field.
 * RoleProfCsv, SkillCsv and SkillTreeCsv turn text keys into language text and split comma lists.
 * SoulCsv finds its attribute columns by reflecting over field names. For those types, a field's
 * name, type and public visibility decide how it is read, not just how it is stored.
 */
using System.Xml.Serialization;

#region 系统配置表

/// <summary>
/// 数学变量
/// </summary>
public class MathConfigCsvRaw
{
    /// <summary>
    /// Unlike GameConfigCsvRaw below, the value column here is an int, so a row can carry only a
    /// whole number within int range.
    /// </summary>
    public int mathConfigId;
    public string mathConfigName;
    public int mathConfigValue;
}

/// <summary>
/// 游戏配置表
/// </summary>
public class GameConfigCsvRaw
{
    /// <summary>
    /// The value is kept as a string, so it can hold text or a list, and nothing in this type
    /// converts it.
    /// </summary>
    public int gameConfigId;
    public string gameConfigName;
    public string gameConfigValue;
}

/// <summary>
/// 字段字典表
/// </summary>
public class GameDictCsvRaw
{
    public int gameDictId;
    public string gameFieldName;
    public int gameFieldEnum;
    public int gameDictText;
}

/// <summary>
/// 游戏设置表
/// </summary>
public class SettingsCsvRaw
{
    /// <summary>
    /// SettingsCsv(SettingsCsv) copies exactly these six fields. All six are int or string, and
    /// strings are immutable, so a copy shares nothing that one row could change under the other.
    /// </summary>
    public int settingId;
    public int settingTabEnum;
    public int settingType;
    public string settingParas;
    public int settingTexts;
    public int settingDefault;
}

/// <summary>
/// 章节表
/// </summary>
public class ChapterCsvRaw
{
    public int chapterId;
    public string chapterRes;
    public int chapterSeOpen;
    public int chapterDescOpen;
    public int chapterPost;
    public int chapterTitle;
    public int chapterName;
    public int chapterDesc;
    public string chapterCommonLevels;
    public string chapterEliteLevels;
    public string chapterRewardCommon;
    public string chapterRewardElite;
}

/// <summary>
/// Help表
/// </summary>
public class GameHelpCsvRaw
{
    public int gameHelpId;
    public int gameHelpOpenFun;
    public int gameHelpDescOpen;
    public int gameHelpType;
    public int gameHelpSort;
    public int gameHelpStar;
    public string gameHelpItem;
}

/// <summary>
/// 职业角色属性表
/// </summary>
public class RoleProfCsvRaw
{
    /// <summary>
    /// RoleProfCsv inherits these fields. Its init reads only roleProfName, roleProfDesc,
    /// roleProfCaption and roleProfSkills, and leaves every other column as loaded.
    /// </summary>
    public int roleProfId;
    public int roleProfEnumValue;
    /// <summary>
    /// This holds a key, not display text: RoleProfCsv.init passes it to
    /// ItemManager.getInstance.getLanguageText and keeps the result in roleProfNameLang.
    /// roleProfDesc and roleProfCaption work the same way, filling roleProfDescLang and
    /// roleProfCaptionLang.
    /// </summary>
    public int roleProfName;
    public int roleProfDesc;
    public int roleProfCaption;
    public int roleProfBirthMap;
    public int roleProfBirthEquip;
    public int roleProfBirthItem;
    /// <summary>
    /// Unlike roleProfSkills, this column and roleProfSkillTrees below are not split by
    /// RoleProfCsv.init and stay as raw text.
    /// </summary>
    public string roleProfBirthSkill;
    public int roleProfMoveCity;
    public int roleProfMoveBattle;
    public string roleProfSkillTrees;
    /// <summary>
    /// Comma-separated integers that RoleProfCsv.init appends to roleProfSkillList, so "101,102"
    /// gives [101, 102]. A null or empty value leaves the list empty. A trailing comma produces an
    /// empty piece, which makes int.Parse throw a FormatException.
    /// </summary>
    public string roleProfSkills;
    public int roleProfDifficulty;
    public string roleProfSound;
}
/// <summary>
/// 关卡类型表
/// </summary>
public class LevelTypeCsvRaw
{
    public int levelTypeId;
    public int levelTypeEnum;
    public int levelTypeName;
    public string levelEnterMode;
    public string levelTypeCost;
    public int levelCostMode;
    public string levelTypeCoolDown;
    public int levelAvatarShow;
    public int levelMountMode;
    public string levelReliveMode;
    public int levelBattleAuto;
    public string levelQuitMode;
    public string levelSweepMode;
    public int levelMvpMode;
    public string levelCardMode;
    public int levelScoreMode;
    public string levelUiStyle;
}

/// <summary>
/// 称号表
/// </summary>
public class TitleCsvRaw
{
    public int titleId;
    public string titleRes;
    public int titleColor;
    public int titleName;
    public int titleDesc;
    public string titleTarget;
    public int titleHp;
    public int titleAtk;
    public int titleDef;
    public int titleBreakDef;
    public int titleCrit;
    public int titleDecrit;
    public int titleAddDam;
    public int titleMinDam;
    public int titleHit;
    public int titleDodge;
    public int titleVamp;
    public int titleIncDamPer;
    public int titleDecDamPer;
}

/// <summary>
/// 飘字表
/// </summary>
public class PromptCsvRaw
{
    public int promptId;
    public int promptType;
    public int promptText;
    public int displayType;
}

/// <summary>
/// 声音表
/// </summary>
public class SoundCsvRaw
{
    public int soundId;
    public string soundName;
    public int soundText;
}

/// <summary>
/// NPC表
/// </summary>
public class NpcCsvRaw
{
    public int npcId;
    public string npcIcon;
    public string npcPic;
    public string npcModule;
    public string npcTitle;
    public string npcSound;
    public int npcType;
    public int npcName;
    public int npcDialog;
    public int npcDialogShow;
    public string npcFun;
    public int npcSceneIn;
    public string npcCoods;
    public int npcListShow;
    public int npcListDesc;
}

/// <summary>
/// 功能开放等级表
/// </summary>
public class OpenFunCsvRaw
{
    public int openFunId;
    public string openFunConstant;
    public string openFunIcon;
    public int openFunName;
    public int openFunDesc;
    public int openFunType;
    public string openFunNPC;
    public int openFunTarget;
    public int openFunMain;
    public int openFunPlace;
    public int openFunBirth;
    public int openFunEffect;
    public int openFunFollow;
    public int openFunCloseType;
    public int openFunPost;
    public int openFunDescOpen;
}

/// <summary>
/// 加载提示表
/// </summary>
public class LoadingTipCsvRaw
{
    public int tipsId;
    public int tipsText;
}

/// <summary>
/// 签到表
/// </summary>
public class SignInCsvRaw
{
    /// <summary>
    /// SignInCsv does not derive from this type. It declares the same four fields itself, so a
    /// change to a field here does not reach SignInCsv.
    /// </summary>
    public int signId;
    public int signSort;
    /// <summary>
    /// SignInCsv.init splits this on ';' and then on ','. It reads only the first entry and stores
    /// that entry's first two numbers, so "3,500;7,1" yields {3, 500} and the second entry is
    /// ignored. An entry with fewer than two numbers throws IndexOutOfRangeException, and a null
    /// value throws before any parsing.
    /// </summary>
    public string signReward;
    public int signVipDouble;
}

/// <summary>
/// 语言表
/// </summary>
public class LanguageCsvRaw
{
    public int id;
    public string Text;
}
#endregion

#region 道具表

/// <summary>
/// VIP表
/// </summary>
public class VipCsvRaw
{
    public int vipId;
    public string vipPic;
    public int vipDesc;
    public int vipType;
    public int vipLv;
    public int vipExpNeed;
    public int equipDecomVipFix;
    public int vipSpMax;
    public int vipSpPayTimes;
    public int vipMoneyLadyTimes;
    public int vipSkillTreeMax;
    public int vipAuctionNum;
    public int vipEquipStrenOneKey;
    public string vipDailyTaskConfig;
    public string vipLevelTypeTimes;
    public string vipBattleAuto;
    public string vipLevelCardNum;
    public string vipLevelRenewTimes;
    public int vipMailFirst;
    public int vipMailDaily;
    public int mountAbyssWaves;
}

/// <summary>
/// 道具表
/// </summary>
public class ItemCsvRaw
{
    public int itemId;                                                       
    public string itemIcon;                                                 
    public string itemMiniIcon;                                                
    public int itemName;                                                
    public int itemType;                                                      
    public int itemColor;                                                 
    public int itemBind;                                                 
    public int itemStore;                                                 
    public int stackNum;                                                  
    public int itemDesc;                                                  
    public int itemPeriod;                                             
    public int itemPrice;
}

/// <summary>
/// 道具功能表
/// </summary>
public class PropCsvRaw
{
    public int propId;
    public int useLv;
    public int funType;
    public string funCoe;
}

/// <summary>
/// 补给表
/// </summary>
public class SupplyCsvRaw
{
    public int supplyId;
    public string useBattle;
    public int funType;
    public string funCoe;
}

/// <summary>
/// 战魂表
/// </summary>
public class SoulCsvRaw
{
    /// <summary>
    /// SoulCsv finds its attribute columns by reflecting over these public fields. A field's name,
    /// its string type and its public visibility therefore all decide whether SoulCsv.init reads
    /// it.
    /// </summary>
    public int soulId;
    public int soulType;
    public int soulLv;
    /// <summary>
    /// Whether SoulCsv.init parses this column and soulDecom depends only on whether their names
    /// are keys in ItemManager.getInstance.attrMap.
    /// </summary>
    public string upgradeCost;
    public string soulDecom;
    /// <summary>
    /// These weights are ints, and SoulCsv.init reads field values with 'as string', which gives
    /// null for a boxed int. They therefore never enter SoulCsv.attrMap, even if a name matched a
    /// key.
    /// </summary>
    public int soulSummon0We;
    public int soulSummon1We;
    public int soulSummon2We;
    public int soulSummon3We;
    public int soulSummon4We;
    public int soulSummon5We;
    /// <summary>
    /// The stat columns are strings of comma-separated integers. For a field whose name is a key in
    /// ItemManager.getInstance.attrMap, SoulCsv.init stores "100,200,300" as {100, 200, 300} under
    /// that entry's attrText. An empty value is skipped, and renaming the field drops it. If two
    /// fields map to entries that share one attrText, Dictionary.Add throws ArgumentException.
    /// </summary>
    public string soulHp;
    public string soulAtk;
    public string soulDef;
    public string soulBreakDef;
    public string soulCrit;
    public string soulDecrit;
    public string soulAddDam;
    public string soulMinDam;
    public string soulHit;
    public string soulDodge;
    public string soulVamp;
    public string soulIncDamPer;
    public string soulDecDamPer;
}

/// <summary>
/// 战魂洞表
/// </summary>
public class SoulGrooveCsvRaw
{
    public int soulGrooveId;
    public int soulGrooveOpenType;
    public int soulGrooveLv;
}

/// <summary>
/// 战魂召唤表
/// </summary>
public class SoulSummonCsvRaw
{
    public int soulSummonId;
    public int soulSummonIcon;
    public int soulSummonName;
    public int soulSummonType;
    public int soulSummonLv;
    public string soulSummonCost;
    public string soulSummonUp;
    public string soulSummonBack;
    public string soulSummonWeField;
}

/// <summary>
/// 宝石表
/// </summary>
public class GemCsvRaw
{
    /// <summary>
    /// Gem stats hold one int per row, unlike the comma lists that SoulCsvRaw keeps in string
    /// columns.
    /// </summary>
    public int gemId;
    public int gemType;
    public int gemLv;
    public string upgradeCost;
    public int upgradeTarget;
    public int gemStripCost;
    public int gemHp;
    public int gemAtk;
    public int gemDef;
    public int gemBreakDef;
    public int gemCrit;
    public int gemDecrit;
    public int gemAddDam;
    public int gemMinDam;
    public int gemHit;
    public int gemDodge;
    public int gemVamp;
    public int gemIncDamPer;
    public int gemDecDamPer;
}
#endregion

#region 坐骑表

/// <summary>
/// 坐骑资质表
/// </summary>
public class MountPromCsvRaw
{
    public int mountPromId;
    public int mountColor;
    public int mountDomesLvNeed;
    public int mountDomesLvMax;
    public int mountSkillNum;
    public int mountPromCost;
}

/// <summary>
/// 坐骑穹顶表 
/// </summary>
public class MountDomeCsvRaw
{
    public int mountDomesId;
    public int mountDomesLv;
    public string needItem;
}

/// <summary>
/// 坐骑星级表
/// </summary>
public class MountStarCsvRaw
{
    public int mountStarId;
    public int mountStarNum;
    public int mountStarCost;
    public int mountStarHp;
    public int mountStarAtk;
    public int mountStarDef;
    public int mountStarBreakDef;
    public int mountStarCrit;
    public int mountStarDecrit;
    public int mountStarAddDam;
    public int mountStarMinDam;
    public int mountStarHit;
    public int mountStarDodge;
    public int mountStarVamp;
    public int mountStarIncDamPer;
    public int mountStarDecDamPer;
}

/// <summary>
/// 坐骑表
/// </summary>
public class MountCsvRaw
{
    public int mountId;                           
    public int mountName;                                    
    public int mountSeries;      
    public string mountSpall;                                
    public string mountSkillList;  
    public string mountHp;
    public string mountAtk;
    public string mountDef;
    public string mountBreakDef;
    public string mountCrit;
    public string mountDecrit;
    public string mountAddDam;
    public string mountMinDam;
    public string mountHit;
    public string mountDodge;
    public string mountVamp;
    public string mountIncDamPer;
    public string mountDecDamPer;
    public string mountIcon;                               
    public string mountPic;                       
    public string mountModule;                
    public string mountEffectCity;               
    public string mountEffectBattle;                    
    public string mountMountingAction;                    
    public int mountSpeed;                   
    public int mountPlayrate;                 
    public string mountSound;
}
#endregion

#region 关卡表

/// <summary>
/// 关卡表
/// </summary>
public class LevelCsvRaw
{
    public int levelId;                                           //关卡ID
    public string levelRes;                                       //关卡资源
    public int levelType;                                         //关卡类型
    public int levelGrade;                                        //难度等级
    public int levelName;                                         //关卡名称
    public int levelDesc;                                         //关卡描述
    public string levelBgm;                                       //关卡音乐
    public int levelRoleLvNeed;                                   //关卡解锁角色等级
    public string levelBpNeed;                                    //关卡进入的战力要求
    public string levelSpCost;                                    //关卡攻打消耗的体力数量（乱斗的Sp与EliteSp是一样的）
    public string levelDailyLimit;                                //每日开放强度挑战关卡次数（仅乱斗有效）
    public string levelLimitTime;                                 //限时阈值
    public string levelScore;                                     //通关分数阈值（24帧的整数倍）
    public string levelRoleExp;                                   //角色经验奖励
    public string levelRewardShow;                                //显示奖励
    public string levelRewardWin;                                 //胜利概率奖励
    public string levelRewardLose;                                //失败概率奖励
    public string levelRewardScore;                               //积分奖励
    public string levelRewardMvp;                                 //伤害奖励（无MVP时伤害最大者获得，否则为对应MVP获得）
    public string levelRewardCard;                                //翻牌奖励
    public string levelHp;                                        //（怪物属性）
    public string levelAtk;
    public string levelDef;
    public string levelBreakDef;
    public string levelCrit;
    public string levelDecrit;
    public string levelAddDam;
    public string levelMinDam;
    public string levelHit;
    public string levelDodge;
    public string levelVamp;
    public string levelIncDamPer;
    public string levelDecDamPer;
    public string levelBossHpNum;                                 //aoe模式时有多个Boss，此索引对应QueueBoss队列中的索引
}

/// <summary>
/// 怪物表
/// </summary>
public class MonsterCsvRaw
{
    public int monsterId;                           //怪物ID
    public int monsterName;                         //怪物名称
    public int monsterType;                         //怪物类型(0普通怪，1精英怪，2BOSS，3首领)
    public int monsterTemplate;                     //怪物形象（预加载资源需要）
    public int monsterAiBuild;                      //AI构建
    public string monsterSkills;                    //携带技能
    public string monsterTriggers;                  //触发器
    public int monsterMoveSpeed;                    //默认移动速度
    public int monsterHp;                           //生命值
    public int monsterAtk;                          //攻击
    public int monsterDef;                          //防御
    public int monsterBreakDef;                     //破防
    public int monsterCrit;                         //暴击
    public int monsterDecrit;                       //暴击抵抗
    public int monsterAddDam;                       //增伤
    public int monsterMinDam;                       //减伤
    public int monsterHit;                          //命中
    public int monsterDodge;                        //闪避
    public int monsterVamp;                         //吸血
    public int monsterIncDamPer;                    //增伤比例
    public int monsterDecDamPer;                    //减伤比例
    public int monsterBossHpNum;
}
#endregion

#region 任务表

/// <summary>
/// 任务CSV原始数据
/// </summary>
public class TaskCsvRaw
{
    public int taskId;                                  //任务ID
    public int taskType;                                //任务类型
    public int taskName;                                //任务名称
    public int taskDesc;                                //任务描述
    public int taskProf;                                //任务职业
    public int taskOpenLv;                              //角色需求等级
    public int taskCloseLv;                             //角色终结等级
    public int taskPreType;                             //前置任务类型
    public string taskPreTask;                          //前置任务
    public string taskPostTask;                         //终结任务
    public int taskAcceptNpc;                           //接受任务NPC
    public string taskAcceptItem;                       //接受任务所需道具
    public string taskAcceptOpen;                       //开启功能
    public int taskTrace;                               //任务追踪(任务追踪NPC)
    public string taskTraceIcon;                        //追踪指引
    public string taskTarget;                           //任务目标
    public int taskCompleteNpc;                         //任务完成NPC
    public string taskCompleteOpen;                     //完成后开启功能
    public int taskRoleExp;                             //角色经验
    public int taskReward;                              //任务奖励
    public int taskStory;                               //任务剧情（仅主线任务）
    public string taskGuide;                            //小助手指引
    public int taskColor;                               //任务行颜色
    public string taskIcon;                             //任务图标
    public int taskFreeWe;                              //免费五灵之风数量
    public int taskPayWe;                               //付费五灵之风数量
    public int taskGuildLvNeed;                         //工会等级需求
    public int taskGuildLvMax;                          //工会等级最大值
}
#endregion

#region 通用表

/// <summary>
/// 英雄属性表
/// </summary>
public class RoleAttrCsvRaw
{
    public int roleAttrId;
    public int roleProf;
    public int roleLv;
    public int roleAttrExp;
    public int roleAttrHp;
    public int roleAttrAtk;
    public int roleAttrDef;
    public int roleAttrBreakDef;
    public int roleAttrCrit;
    public int roleAttrDecrit;
    public int roleAttrAddDam;
    public int roleAttrMinDam;
    public int roleAttrHit;
    public int roleAttrDodge;
    public int roleAttrVamp;
    public int roleAttrIncDamPer;
    public int roleAttrDecDamPer;
}

/// <summary>
/// 通用物品表
/// </summary>
public class PartCsvRaw
{
    public int partId;
    public int synthType;
    public int synthCostNum;
    public string synthCostAnnex;
    public string synthOutput;
}

/// <summary>
/// 商店表
/// </summary>
public class ShopCsvRaw
{
    public int goodsId;
    public string goodsIcon;
    public int shopType;
    public int itemId;
    public int itemNum;
    public int goodsType;
    public string goodsTag;
    public int goodsSort;
    public int shopProb;
    public string moneyType;
    public string basePrice;
    public string salePrice;
    public string displayFilter;
    public string restrictType;
    public int limitType;
    public int limitNum;
    public int goodsNotice;
    public int goodsPrompt;
    public int shroffDisplay;
    public int shroffGet;
}

/// <summary>
/// 支付表
/// </summary>
public class PayCsvRaw
{
    public int packageId;
    public string packageIcon;
    public string appProductId;
    public int packageType;
    public int packageName;
    public int packageDesc;
    public int packageDescFirst;
    public string payMoneyType;
    public int payMoneyAmount;
    public int payDiamond;
    public int payBindDiamond;
    public int payBindDiamondFirst;
    public int payVipExp;
    public int payTotalPay;
    public int payVipCardId;
    public int payVipCardRenewHour;
    public int payVipCardRenewLimit;
}

/// <summary>
/// 充值奖励表
/// </summary>
public class PayRewardCsvRaw
{
    public int payRewardId;
    public int payRewardType;
    public string payRewardPic;
    public int payRewardDesc;
    public int payTotalPay;
    public int payReward;
}

/// <summary>
/// 精力商店表
/// </summary>
public class SpShopCsvRaw
{
    public int spShopId;
    public int spPayTimes;
    public int spPayPrice;
    public int spGetNum;
}

/// <summary>
/// 公会活动开级表
/// </summary>
public class GuildLevelCsvRaw
{
    public int guildLevelId;
    public int guildLevelLevelId;
    public string guildLevelResBig;
    public string guildLevelResSmall;
    public int guildLevelGuildLvNeed;
    public int guildLevelEnterLimit;
    public string guildLevelOpenCost;
    public string guildLevelRewardTop;
    public int guildLevelMailWin;
    public int guildLevelMailLose;
}

/// <summary>
/// 公会等级信息
/// </summary>
public class GuildLvCsvRaw
{
    public int guildLvId;
    public int guildLv;
    public int guildLvPrestige;
    public string guildUpgradeCost;
    public int guildMemberNum;
    public int guildTaskNum;
    public int guildTaskPoint;
    public int guildDonateNum;
    public int guildShopGoodsNum;
    public int guildLevelOpenNum;
}

/// <summary>
/// 公会军阶表
/// </summary>
public class GuildRankCsvRaw
{
    public int guildRankId;
    public int guildRankSort;
    public int guildRankTitle;
    public int guildRankLimit;
    public int guildManageInfo;
    public int guildManageMember;
    public int guildManageShop;
    public int guildManageTask;
    public int guildManageTech;
    public int guildManageLevel;
}

/// <summary>
/// 公会捐献表
/// </summary>
public class GuildDonateCsvRaw
{
    public int guildDonateId;
    public int guildDonateType;
    public int guildDonateColor;
    public int guildDonateValue;
    public string guildDonateCost;
    public string guildDonateReward;
    public string guildDonateIncome;
    public int guildDonateProb;
}

/// <summary>
/// 公会活动配置表
/// </summary>
public class GuildActiveCsvRaw
{
    public int guildActiveId;
    public int guildActiveMember;
    public int guildActiveTotal;
    public int guildActiveMail;
    public string guildActiveReward;
}
#endregion

#region 英雄表

/// <summary>
/// 装备表
/// </summary>
public class EquipCsvRaw
{
    public int equipId;                              //装备ID
    public int equipProf;                            //装备职业
    public int equipPlace;                           //装备部位
    public int equipStrenLv;                         //强化等级
    public int equipStar;                            //装备星级
    public int equipStarMax;                         //星级最大值
    public string effect3d;                          //3D资源
    public int equipGroup;                           //套装组
    public string equipDecom;                        //装备分解
    public string equipExtraList;                    //装备词条库
    public int equipShroffCost;                      //铜钱兑换数量
    public string equipGemList;                      //装备宝石孔
    public int equipHp;                              //生命
    public int equipAtk;                             //攻击
    public int equipDef;                             //防御
    public int equipBreakDef;                        //破防
    public int equipCrit;                            //暴击
    public int equipDecrit;                          //暴击抵抗
    public int equipAddDam;                          //增伤
    public int equipMinDam;                          //减伤
    public int equipHit;                             //命中
    public int equipDodge;                           //闪避
    public int equipVamp;                            //吸血
    public int equipIncDamPer;                       //增伤比例
    public int equipDecDamPer;                       //减伤比例
}

/// <summary>
/// 装备套装表
/// </summary>
public class EquipGroupCsvRaw
{
    public int equipGroupId;
    public int equipGroupName;
    public string equipGroupList;
    public string equipGroupAttr;
    public int equipGroupDesc;
    public int equipGroupAttrHp;
    public int equipGroupAttrAtk;
    public int equipGroupAttrDef;
    public int equipGroupAttrBreakDef;
    public int equipGroupAttrCrit;
    public int equipGroupAttrDecrit;
    public int equipGroupAttrAddDam;
    public int equipGroupAttrMinDam;
    public int equipGroupAttrHit;
    public int equipGroupAttrDodge;
    public int equipGroupAttrVamp;
    public int equipGroupAttrIncDamPer;
    public int equipGroupAttrDecDamPer;
}

/// <summary>
/// 装备强化表
/// </summary>
public class EquipStrenCsvRaw
{
    public int equipStrenId;                         //装备强化ID
    public int equipPlace;                           //装备部位
    public int equipStrenLv;                         //强化等级
    public string equipStrenCost;                    //强化花费
    public string equipStrenDecom;                   //强化分解
    public int equipStrenHp;                         //生命
    public int equipStrenAtk;                        //攻击
    public int equipStrenDef;                        //防御
    public int equipStrenBreakDef;                   //破防
    public int equipStrenCrit;                       //暴击
    public int equipStrenDecrit;                     //暴击抵抗
    public int equipStrenAddDam;                     //增伤
    public int equipStrenMinDam;                     //减伤
    public int equipStrenHit;                        //命中
    public int equipStrenDodge;                      //闪避
    public int equipStrenVamp;                       //吸血
    public int equipStrenIncDamPer;                  //增伤比例
    public int equipStrenDecDamPer;                  //减伤比例
}

/// <summary>
/// 装备星级表
/// </summary>
public class EquipStarCsvRaw
{
    public int equipStarId;                          //装备星级ID
    public int equipStar;                            //装备星级
    public int equipGemNum;                          //升星后孔数量
    public int equipExtraNum;                        //升星后词条数量
    public int equipStrenLvNeed;                     //升级需求的强化等级
    public int equipStrenLvMax;                      //强化等级最大值
    public int equipExtraLockNum;                    //词条锁数量
    public string equipPromCost;                     //升级消耗材料
    public string equipStarDecom;                    //装备分解
    public string equipBaptizeCost;                  //词条锁花费
    public string equipInheritCost;                  //词条锁传承花费
    public int equipStarHp;                          //生命
    public int equipStarAtk;                         //攻击
    public int equipStarDef;                         //防御
    public int equipStarBreakDef;                    //破防
    public int equipStarCrit;                        //暴击
    public int equipStarDecrit;                      //暴击抵抗
    public int equipStarAddDam;                      //增伤
    public int equipStarMinDam;                      //减伤
    public int equipStarHit;                         //命中
    public int equipStarDodge;                       //闪避
    public int equipStarVamp;                        //吸血
    public int equipStarIncDamPer;                   //增伤比例
    public int equipStarDecDamPer;                   //减伤比例
}

/// <summary>
/// 装备颜色表
/// </summary>
public class EquipColorCsvRaw
{
    public int equipColorId;                         //装备颜色ID
    public int equipColor;                           //装备颜色
    public int equipGemNum;                          //颜色提升后孔数量
    public int equipExtraNum;                        //颜色提升后词条数量
    public int equipStrenLvNeed;                     //颜色提升需求的强化等级
    public int equipStrenLvMax;                      //强化等级最大值
    public int equipExtraLockNum;                    //颜色提升后嵌槽数量
    public string equipPromCost;                     //颜色提升消耗资源
    public string equipColorDecom;                  //碎片回收
    public string equipBaptizeCost;                  //词条锁花费
    public string equipInheritCost;                  //词条锁传承花费
    public int equipColorHp;                         //生命
    public int equipColorAtk;                        //攻击
    public int equipColorDef;                        //防御
    public int equipColorBreakDef;                   //破防
    public int equipColorCrit;                       //暴击
    public int equipColorDecrit;                     //暴击抵抗
    public int equipColorAddDam;                     //增伤
    public int equipColorMinDam;                     //减伤
    public int equipColorHit;                        //命中
    public int equipColorDodge;                      //闪避
    public int equipColorVamp;                       //吸血
    public int equipColorIncDamPer;                  //增伤比例
    public int equipColorDecDamPer;                  //减伤比例
}

/// <summary>
/// 装备词条表
/// </summary>
public class EquipExtraCsvRaw
{
    public int equipExtraId;                         //装备词条ID
    public int equipExtraType;                       //装备词条类型
    public int equipExtraColor;                      //装备词条颜色
    public string equipExtraEffect;                  //装备词条效果
    public int equipExtraBp;                         //装备词条战力
    public int equipExtraDesc;                       //装备词条描述
    public int equipColor2We;                        //绿色装备出现权重
    public int equipColor3We;                        //蓝色装备出现权重
    public int equipColor4We;                        //黄色装备出现权重
    public int equipColor5We;                        //橙色装备出现权重
    public int equipColor6We;                        //紫色装备出现权重
    public int equipColor7We;                        //红色装备出现权重
    public int equipExtraLock1Fix;
    public int equipExtraLock2Fix;
    public int equipExtraLock3Fix;
}

/// <summary>
/// 攻击技能表
/// </summary>
public class SkillCsvRaw
{
    /// <summary>
    /// SkillCsv inherits these fields. Its init derives the Lang text and the parsed arrays and
    /// maps from skillName, skillDesc, skillDescVar, skillUnitLvNeed, skillPreSkill, skillBpWorth
    /// and both upgrade-cost columns.
    /// </summary>
    public int skillId;                              //技能ID
    /// <summary>
    /// A key that SkillCsv.init passes to ItemManager.getInstance.getLanguageText to fill
    /// skillNameLang. skillDesc below fills skillDescLang the same way.
    /// </summary>
    public int skillName;                            //技能名称
    public int skillDesc;                            //技能描述
    /// <summary>
    /// Groups are split on ';' and each group on ','. SkillCsv.init keys the groups from 1 and adds
    /// key 0 for the first group, so "5,10;8,16" gives 1 → {"5","10"}, 2 → {"8","16"}, and 0 → the
    /// same array as key 1.
    /// </summary>
    public string skillDescVar;                      //技能描述变量调换
    public string skillIcon;                         //技能图标
    public int skillColor;                           //技能颜色
    public int skillType;                            //技能类型
    /// <summary>
    /// Comma-separated integers that SkillCsv.init parses into skillUnitLvNeedList, in column
    /// order.
    /// </summary>
    public string skillUnitLvNeed;                   //单位等级需求
    /// <summary>
    /// SkillCsv.init splits this on ',' into skillPreSkillArray but keeps the pieces as strings.
    /// </summary>
    public string skillPreSkill;                     //前置技能
    public string skillPower;                        //怒气消耗
    public string skillDamage;                       //技能伤害
    public string skillPassiveEffect;                //被动效果
    public string skillPassiveEffectValue;           //被动数值
    public int skillCoolDown;                        //冷却毫秒
    /// <summary>
    /// A comma list that SkillCsv.init stores in skillBpWorthArray under keys 1, 2, 3 and so on in
    /// column order, plus key 0 holding the same string as key 1.
    /// </summary>
    public string skillBpWorth;                      //战力价值
    /// <summary>
    /// This column and skillUpgradeCostPoint are split on ',' into string arrays, with no number
    /// parsing.
    /// </summary>
    public string skillUpgradeCostCoin;              //升级消耗铜钱
    public string skillUpgradeCostPoint;             //升级消耗技巧点
    public int skillPosIndex;                        //技能栏索引
}

/// <summary>
/// 攻击技能附魔表
/// </summary>
public class SkillColorCsvRaw
{
    public int skillColorId;                         //技能颜色ID
    public int skillColorDesc;                       //技能颜色描述
    public int skillId;                              //技能ID
    public int skillColor;                           //技能颜色
    public int skillLvNeed;                          //技能需求等级
    public int skillLvMax;                           //技能等级最大值
    public int skillColorPower;                      //怒气
    public int skillColorDamage;                     //技能伤害
    public int skillColorCoolDown;                   //冷却毫秒
    public int skillColorBpWorth;                    //战力价值
    public string skillColorCost;                    //消耗
}

/// <summary>
/// 攻击技能树表
/// </summary>
public class SkillTreeCsvRaw
{
    /// <summary>
    /// SkillTreeCsv inherits these fields. Its init resolves the two text keys and parses the two
    /// skill-ID lists.
    /// </summary>
    public int skillTreeId;							//技能树ID
    public int skillTreeName;						//技能树名称
    public int skillTreeDesc;						//技能树描述
    public string skillTreeIcon;					//技能书图标
    public string skillTreeBanner;					//技能书横幅图片
    /// <summary>
    /// Comma-separated integers parsed into skillTreeBattleSkillList, and skillTreePassiveSkills
    /// fills skillTreePassiveSkillList the same way. A null or empty column leaves the list null
    /// rather than empty, unlike RoleProfCsv's roleProfSkillList.
    /// </summary>
    public string skillTreeBattleSkills;			//技能书关联的战斗技能ID
    public string skillTreePassiveSkills;			//技能书关联的被动技能ID
}
#endregion

#region 其他表

/// <summary>
/// 常驻礼包表
/// </summary>
public class EverGuardCsvRaw
{
    public int everGuardId;                    //常驻礼包ID
    public int everGuardLevelId;               //关联的基本关卡ID
    public int everGuardLevelGrade;            //关联的关卡难度
    public string everGuardRefresh1;           //每天刷新的奖励1
    public string everGuardRefresh2;                       //每天刷新的奖励2
    public string everGuardRefresh3;                       //每天刷新的奖励3
    public string everGuardRefresh4;                       //每天刷新的奖励4
    public string everGuardRefresh5;                       //每天刷新的奖励5
}

/// <summary>
/// 竞技场配置表
/// </summary>
public class LadderRewardCsvRaw
{
    public int ladderRewardId;						//竞技场奖励ID
    public int ladderRewardType;					//区间类型(排名或战力)
    public int ladderRankUp;						//排名上限
    public string ladderRewardList;					//竞技场奖励
    public int ladderRewardMail;					//奖励邮件
}

/// <summary>
/// 邮件表
/// </summary>
public class MailCsvRaw
{
    public int mailId;      
    public int mailType;
    public int mailSender;
    public string sendModeOnline;
    public string sendModeOffline;
    public int mailTitle;
    public int mailText;
    public string mailAttach;
    public string attachIcon;
}

/// <summary>
/// 金手指表
/// </summary>
public class MoneyLadyCsvRaw
{
    public int moneyLadyId;							//金手指ID
    public int moneyLadyTimes;						//每日第几次
    public int moneyLadyPrice;						//价格
    public int moneyLadyBase;						//基本回报(万分比)
    public string moneyLadyBurst;					//暴击结果
}

/// <summary>
/// 公告表
/// </summary>
public class NoticeCsvRaw
{
    public int noticeId;
    public int noticeType;
    public string sendModeOnline;
    public string sendModeOffline;
    public int noticeText;
    public int displayPri;
    public int playNum;
}

/// <summary>
/// 互动表
/// </summary>
public class InteractCsvRaw
{
    public int InteractID;
    public int InteractType;
    public int interactText;
    public int interactStoreNum;
    public int interactSendNum;
    public int interactReturnButton;
    public int interactReturnNum;
    public string interactReturnReward;
    public int InteractReturnGoodwill;
    public int interactBackNum;
    public string interactBackReward;
    public int interactBackGoodwill;
    public string interactBackEffect;
    public string interactBackPrompt; 
}
#endregion

#region 资源分包

/// <summary>
/// 资源分包表
/// </summary>
public class ResPartCsvRaw
{
    /// <summary>
    /// ResPartCsv derives from this type, but its init does nothing. These columns are used as
    /// loaded, with no parsed or translated fields alongside them.
    /// </summary>
    public int resPartId;
    public string resPartName;
    public int resPartPre;
    public int resPartPost;
    public int beginTask;
    public int endTask;
    public string validSceneList;
    public string validChapterList;
    public string validLevelList;
    public int downloadPrompt;
    public string downloadReward;
    public int downloadRewardPrompt;
}
#endregion
