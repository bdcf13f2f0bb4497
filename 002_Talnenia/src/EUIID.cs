/// <summary>
/// Panel ids opened by the activity, divination and guild-replica code, as named in those files;
/// the values are the panel ids of MFUIConstant that MFUIManager.createModule builds.
/// </summary>
public enum EUIID : uint
{
    /// <summary>Activity tab 0 and ActivitySystem.OpenActivity: the activity panel.</summary>
    MFUIID6502060 = MFUIConstant.UI_ID_ActivityPanel,
    /// <summary>Activity tab 1: endless defence.</summary>
    MFUIID6502061 = MFUIConstant.UI_ID_EndlessDefencePanel,
    /// <summary>Activity tab 2: murlocs.</summary>
    MFUIID6502062 = MFUIConstant.UI_ID_MurlocsPanel,
    /// <summary>Activity tab 3: 1v1 PvP.</summary>
    MFUIID6502063 = MFUIConstant.UI_ID_PVP1V1Panel,
    /// <summary>Activity tab 4: team replica list.</summary>
    MFUIID6502064 = MFUIConstant.UI_ID_ReplicaListPanel,
    /// <summary>Activity tab 6: honour battle.</summary>
    MFUIID6502059 = MFUIConstant.UI_ID_HonorBattlePanel,
    /// <summary>Murlocs result (MFUIMurlocsResult).</summary>
    MFUIID6512511 = MFUIConstant.UI_ID_MeleeBalancePanel,
    /// <summary>Ladder placement result.</summary>
    MFUIID6513522 = MFUIConstant.UI_ID_LadderFixedResultPanel,
    /// <summary>Eudemons abyss result.</summary>
    MFUIID6513473 = MFUIConstant.UI_ID_EudemonsAbyssResultPanel,
    /// <summary>Ladder result.</summary>
    MFUIID6512959 = MFUIConstant.UI_ID_LadderResultPanel,
    /// <summary>The NGUI battle panel.</summary>
    MFUIID6486480 = UIConstant.UIID_INGAME_HUD,
    /// <summary>The battle HUD (MFUIBattleHUDPanel).</summary>
    MFUIID3168455 = MFUIConstant.UI_ID_StagePanel,
    /// <summary>Divination panel.</summary>
    MFUIID6422472 = MFUIConstant.UI_ID_DivinePanel,
    /// <summary>Guild replica result.</summary>
    UIID_GuildReplicResult = MFUIConstant.UI_ID_GuildReplicResultPanel,
    /// <summary>Guild replica death result.</summary>
    UIID_GuildReplicDeath = MFUIConstant.UI_ID_GuildReplicDeathPanel,
}
