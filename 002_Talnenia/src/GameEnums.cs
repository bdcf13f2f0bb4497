/// <summary>
/// Named constants for animation, buttons, battles, scenes, panels, layers, HP levels, hints and
/// login effects; several enums set explicit, non-sequential values, so code that casts them to or
/// from int depends on those exact numbers.
/// </summary>
public enum AnimationType
{
    Frame = 0,
    Continuous = 1,
}

public enum BTN_TYPE
{
    NONE = 0,
    SHOW = 1,
    LOAD = 2,
    UNLOAD = 3,
}

public enum BandMode
{
    Narrow = 0,
    Wide = 1,
}

/// <summary>
/// Backed by byte, so each value is stored in one byte.
/// </summary>
public enum BattleForce : byte
{
    RED = 0,
    BLUE = 1,
    NEUTRAL = 2,
}

public enum BattleType
{
    PVE = 0,
    PVP = 1,
    Guard = 2,
    Editor = 3,
    Newbie = 4,
    YuRen = 5,
    Skill = 6,
    HuanShou = 7,
    PaiWei = 8,
    TYPE_MATRIX = 9,
}

/// <summary>
/// Members start at 1, so default(BlackScreenAnimType), which is 0, matches no named member.
/// </summary>
public enum BlackScreenAnimType
{
    UpDown = 1,
    LeftRight = 2,
    LeanLeftRight = 3,
}

public enum Bundle_Player_type
{
    Player_Select = 0,
    Player_MainCity = 1,
    Player_Net = 2,
}

public enum CameraType
{
    Default = 0,
    Story = 1,
    Feature = 2,
}

/// <summary>
/// Left is 1 and Right is -1, so casting to int gives a sign, e.g. (int)DirectionOfX.Right is -1.
/// </summary>
public enum DirectionOfX
{
    Left = 1,
    Right = -1,
}

/// <summary>
/// Up is 1 and Down is -1, so the int value is a sign.
/// </summary>
public enum DirectionOfY
{
    Up = 1,
    Down = -1,
}

public enum ESCENE
{
    NULL = 0,
    Logo = 1,
    RegistScene = 2,
    Stage = 3,
    Region = 4,
    PreStart = 5,
    Null_test = 6,
    test_client = 7,
}

public enum FROMFBPANEL_TYPE
{
    E_MIANCITYPANEL = 0,
    E_STAGEPANEL = 1,
    E_STRENGTHENPANEL = 2,
    E_MAXPANEL = 3,
    E_NONE = 4,
}

/// <summary>
/// Values are explicit and out of declaration order (Dlg is 8, PLAYER is 9), all between 0 and 31,
/// so they cannot be used as a running index.
/// </summary>
public enum GameSetting
{
    Default = 0,
    PLAYER = 9,
    Dlg = 8,
    STAGE = 10,
    NONPLAYER = 11,
    SyncPlayer = 12,
    STAGE_NAV = 13,
    FeatureCamera = 14,
    MFUIBack = 15,
    MFUI = 16,
    MOVIELAYER = 17,
    SCENE3D = 28,
    Mounts3D = 29,
    UI3D = 30,
    UI = 31,
}

public enum HPType
{
    Full = 100,
    Enough = 80,
    Half = 50,
    Empty = 20,
}

/// <summary>
/// Starts at 1, so the default value 0 matches no member.
/// </summary>
public enum HintTarget
{
    Player = 1,
    Monster = 2,
}

public enum HintType
{
    ht_Block = 0,
    ht_CriticalAttack = 1,
    ht_DeadlyAttack = 2,
    ht_Dodge = 3,
    /// <summary>
    /// ht_Num is 4, which equals the number of members declared before it.
    /// </summary>
    ht_Num = 4,
}

public enum HurtTipType
{
    HurtTip_Gongji = 0,
    HurtTip_Shouji = 1,
    HurtTip_Huifu = 2,
    HurtTip_Baoji = 3,
}

public enum ITEMSHOW_TYPE
{
    Receive = 0,
    Decompose = 1,
    PET_REMOVE = 2,
}

/// <summary>
/// et_NONE is 0, then forty effects in four runs of ten: ag 1 to 10, ab 11 to 20, cg 21 to 30, cb
/// 31 to 40; run r (0 to 3) and suffix i (1 to 10) give 10*r + i, e.g. et_cg05 is 2*10+5 = 25.
/// </summary>
public enum LoginEffectType
{
    et_NONE = 0,
    et_ag01 = 1,
    et_ag02 = 2,
    et_ag03 = 3,
    et_ag04 = 4,
    et_ag05 = 5,
    et_ag06 = 6,
    et_ag07 = 7,
    et_ag08 = 8,
    et_ag09 = 9,
    et_ag10 = 10,
    et_ab01 = 11,
    et_ab02 = 12,
    et_ab03 = 13,
    et_ab04 = 14,
    et_ab05 = 15,
    et_ab06 = 16,
    et_ab07 = 17,
    et_ab08 = 18,
    et_ab09 = 19,
    et_ab10 = 20,
    et_cg01 = 21,
    et_cg02 = 22,
    et_cg03 = 23,
    et_cg04 = 24,
    et_cg05 = 25,
    et_cg06 = 26,
    et_cg07 = 27,
    et_cg08 = 28,
    et_cg09 = 29,
    et_cg10 = 30,
    et_cb01 = 31,
    et_cb02 = 32,
    et_cb03 = 33,
    et_cb04 = 34,
    et_cb05 = 35,
    et_cb06 = 36,
    et_cb07 = 37,
    et_cb08 = 38,
    et_cb09 = 39,
    et_cb10 = 40,
}
