/// <summary>
/// Shared constants for the battle code: asset-bundle paths for effects, camera, chests, props and
/// map targets, sound file paths, shader names, animation and sound keys, battle mode byte codes,
/// and text tags. Every member is a compile-time const except the three distance floats, which are
/// static fields and can be reassigned at runtime. EFFECTPRE and EFFECTSUF use the same "/Region/"
/// root and ".assetBundles" extension as the full bundle paths below.
/// </summary>
public class BattleConst
{
	public const string EFFECTPRE = "/Region/effect/";
	public const string EFFECTSUF = ".assetBundles";

	/// <summary>
	/// These are static fields, not const, so callers read the current value at runtime and any
	/// code can change it; a const would be copied into each caller when it is compiled.
	/// </summary>
	public static float EFFECTDISTANCE = 16;
	public static float SHAKECTDISTANCE = 12;
	public static float SOUNDCTDISTANCE = 12;

	public const string MAINCAMERA = "/Region/Main_Camera(FIGHT).assetBundles";
	public const string CHEST_RES = "/Region/baoxiang.assetBundles";
	public const string CHEST_OPEN = "/Region/ef_baoxiang_open.assetBundles";
	public const string CHEST_IDLE = "/Region/ef_baoxiang_idlt.assetBundles";

	public const string SHADOW_RES = "/Region/shadows.assetBundles";
	public const string JIANTOU_RES = "/Region/jiantou.assetBundles";

	/// 受击特效
	public const string HURT_RES = "/Region/hurt_color.assetBundles";

	/// 宝箱声效
	public const string CHEST_SOUND = "";

	/// 胜利声效
	public const string WIN_SOUND = "/sound/ui/winner.mp3";

	/// 出生音效
	public const string BIRTH_SOUND = "/sound/ui/winner.mp3";

	/// 开场音效
	public const string START_SOUND = "/sound/ui/s_battlebegin.mp3";

	/// <summary>
	/// These three paths sit under "/res/sound/", while the sound constants above use "/sound/ui/".
	/// </summary>
	public const string SOUND_SUO = "/res/sound/bgs_jiguansuojiesuo.mp3";
	public const string SOUND_XUEPING = "/res/sound/xueping.mp3";
	public const string SOUND_READYGO = "/res/sound/readygo.mp3";

	/// 默认shader
	public const string SHADER_DEFAULT = "iPhone/SimpleColor";

	public const string SHADER_DEAD = "iPhone/SimpleTransparent";

	public const string MAP_TARG_A = "/Region/zawu_gongji_01.assetBundles";
	public const string MAP_TARG_D = "/Region/zawu_fangshou_01.assetBundles";
	public const string MAP_TARG_J = "/Region/zawu_jihe_01.assetBundles";

	public const string BATTLE_WARN = "battleWarn";

	public const string ANIMATION_OUT = "f_out";
	public const string ANIMATION_WIN = "f_win";

	public const string SOUND_WIN = "s_win";
	public const string SOUND_LOSE = "s_lose";

	public const float HONGPINGHP = 0.1f;

	public const int STARTTIME = 2000;
	public const string STARTFILE = "start";
	public const string LOADFROMBIN = "LoadFromBin";

	public const int SALVEINBAG = 0;

	/// <summary>
	/// Both values fall in the 0–9 range that BattleMgr's keypad handler passes to
	/// skillAttackIndex.
	/// </summary>
	public const int SKILL_PUGONG = 0;
	public const int SKILL_BISHA = 5;

	/// <summary>
	/// Battle mode codes are distinct byte values; 54–56 and 58–59 are not assigned in this class.
	/// </summary>
	public const byte BATTLEPVE = 1;
	public const byte BATTLE_YR = 2;
	public const byte BATTLEGUARD = 3;
	public const byte BATTLE_SKILL = 4;	
	public const byte BATTLE3V0 = 50;
	public const byte BATTLE1V1 = 51;
	public const byte BATTLE_QC = 52;
	public const byte BATTLE3V3 = 53;	
	public const byte BATTLE_GH = 57;
	public const byte BATTLE_ZC = 60;
	
	public const int HJ_NENGYUAN = 666;
	public const string HJ_GUISHU_BLUE = "chejianguishu_blue";
	public const string HJ_GUISHU_RED = "chejianguishu_red";

	public const string HJ_JINCHENG = "Jincheng_Number";
	public const string HJ_YUANCHENG = "Yuancheng_Number";
	public const string HJ_KUILEI = "Kuilei_Number";

	public const string TASK1 = "tip_10001";
	public const string TASK2 = "tip_10002";
	public const string TASK3 = "tip_10003";
	public const string TASK4 = "tip_10004";

	/// <summary>
	/// MAPTAG is TALKTYPE followed by 999, so any test for the TALKTYPE prefix also matches it.
	/// </summary>
	public const string MAPTAG = "@type=999";

	public const string TALKTYPE = "@type=";
	public const string TALKCLOSE = "@XXX";

	public const string BATTLESTART = "battle_start_time";
}
