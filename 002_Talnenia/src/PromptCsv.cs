//飘字相关csv
public class PromptCsv : PromptCsvRaw
{
	/// <summary>
	/// Adds nothing to PromptCsvRaw.
	/// </summary>
	public PromptCsv ()
	{
	}
}

/// <summary>
/// The int name and description columns are language ids that ActivityCsv.init resolves to text.
/// </summary>
public class ActLevelCsvRaw {
	//活动id
	public int actLevelId;
	//与功能表对应的id，根据这个id显示主界面按钮
	public int openfunId;
	//界面排序
	public int actLevelSort;
	//活动页签图标
	public string actLevelRes;
	//活动名称
	public int actLevelName;
	//活动简介
	public int actLevelDesc;
	//活动简介2
	public int actLevelDescOpen;
	//活动奖励显示
	public int actLevelRewardShow;
	//活动日期段
	public string actLevelOpenDay;
	//活动周期
	public string actLevelOpenTime;
	//红点提示
	public string actLevelNotice;
	//具体实现层提供action列表
	public string actLevelList;
}

/// <summary>
/// attrText is the key that the attribute maps of the equipment, mount and dress rows use.
/// </summary>
public class AttrCsvRaw {
	//属性id
	public int attrId;
	//属性名称
	public string attrName;
	//实现层对应参数名
	public string attrField;
	//实现层对应参数中的枚举值
	public int attrEnumValue;
	//属性占比
	public int attrBpWorth;
	//属性中文名称
	public int attrText;
}

public class AuctionSearchCsvRaw {
	//拍卖行搜索id
	public int auctionSearchId;
	//界面所需搜索内容描述
	public string auctionSearchText;
	//实现层提供数据结果（数据描述）
	public string auctionSearchResult;
}

public class AutoShopCsvRaw {
	//首冲大礼包id
	public int autoShopId;
	//物品id
	public int itemId;
	//物品数量
	public int itemNum;
	//钻石价格
	public int itemDiamondPrice;
	//限购总数
	public int limitNum;
}

public class AvataSeCsvRaw {
	//头像选择id
	public int avataSeId;
	//选择内容
	public string avataSeList;
}

/// <summary>
/// battleBuffName and battleBuffDesc are language ids turned into text by BattleBuffCsv.init.
/// </summary>
public class BattleBuffCsvRaw {
	//buffid
	public int battleBuffId;
	//图标名称
	public string battleBuffIcon;
	//战斗中名称
	public int battleBuffName;
	//战斗中说明
	public int battleBuffDesc;
	//增益/减益类型
	public int battleBuffType;
	public int everGuardWe;
	public string everGuardPrice;
}
/// <summary>
/// Bp需求 相关csv
/// </summary>
public class BpNeedCsvRaw {
	//战力需求id
	public int bpNeedId;
	//人物等级
	public int bpNeedRoleLv;
	//预期总战力
	public int bpNeedTotal;
	//系统战力description
	public string bpNeedSys;
}
/// <summary>
/// 奖池数据表
/// </summary>
public class DrawoffCsvRaw {
	//奖池ID
	public int drawoffId;
	//奖励池物品
	public string drawoffItem;
	//随机抽取类型
	public int drawoffType;
	//职业类型
	public int drawoffProf;
	//随机抽几率
	public int drawoffWeight;
	//等级限制
	public int drawoffNeedLv;
	//vip等级限制
	public string drawoffNeedVipLv;
	//公告飘字
	public int drawoffPrompt;
	//需要播放的特效
	public string drawoffEffect;
	//界面排序
	public int drawoffSort;
}
/// <summary>
/// Stat fields count as attributes only when their names are keys in ItemManager.attrMap.
/// </summary>
public class DressCsvRaw {
	public int dressId;
	//3D特效id
	public string effect3D;
	//内置粒子特效
	public int dressEffect;
	//显示位置
	public int dressPlace;
	//职业类型
	public int dressProf;
	//初始阶级
	public int dressStar;
	//装备套装
	public int equipGroup;
	//分解
	public string dressDecom;
	/// <summary>
	/// Parsed by ItemDressCsv as "key,value;key,value"; it must not be null when init runs.
	/// </summary>
	public string dressRenewPrice;
	//生命上限
	public int dressHp;
	//攻击
	public int dressAtk;
	//防御
	public int dressDef;
	//破防
	public int dressBreakDef;
	//暴击
	public int dressCrit;
	//降暴
	public int dressDecrit;
	//附加伤害
	public int dressAddDam;
	//最小伤害
	public int dressMinDam;
	//命中
	public int dressHit;
	//闪避
	public int dressDodge;
	//吸血
	public int dressVamp;
	//增加伤害百分比
	public int dressIncDamPer;
	//减少伤害百分比
	public int dressDecDamPer;
}
/// <summary>
/// 副本掉落
/// </summary>
public class DropCsvRaw {
	//掉落ID
	public int dropId;
	//图标资源
	public string dropIcon;
	//副本名称
	public int dropName;
	//开放方式
	public int openType;
	public int equipShroff;
	//最小等级
	public int dropMinLv;
	//最大等级
	public int dropMaxLv;
	//职业类型
	public int dropProf;
	//掉落内容
	public string dropContent;
	/// <summary>
	/// Kept as raw text; nothing shown parses it.
	/// </summary>
	public string dropBagNeed;
	//上限提示
	public int dropTips;
}
/// <summary>
/// csv
/// 玩家场景表
/// </summary>
public class SceneCsvRaw {
	//场景ID
	public int sceneId;
	//场景资源
	public string sceneRes;
	//场景中的出入口编号
	public string sceneSeIn;
	//类别
	public int sceneType;
	//场景名称
	public int sceneName;
	//场景描述
	public int sceneDesc;
	//最小等级（等级限制）
	public int sceneLvMin;
	//最大等级
	public int sceneLvMax;
	//地图宽
	public int sceneWidth;
	//地图高
	public int sceneHeight;
	//出生点坐标
	public string sceneBirthCoods;
	//出生点打开方式
	public int sceneBirthOpen;
	//线路开启提示
	public int sceneOpenPrompt;
	//传送门关闭提示
	public int sceneTelePrompt;
	//背景音乐
	public string sceneBgm;
}
