/// <summary>
/// Panel ids opened by the activity, divination and guild-replica code, as named in those files;
/// the values are the panel ids of MFUIConstant that MFUIManager.createModule builds.
/// </summary>
public enum EUIID : uint
{
    /// <summary>Activity tab 0 and ActivitySystem.OpenActivity: the activity panel.</summary>
    UIID_Activity = MFUIConstant.UI_ID_ActivityPanel,
    /// <summary>Activity tab 1: endless defence.</summary>
    UIID_EndlessDefence = MFUIConstant.UI_ID_EndlessDefencePanel,
    /// <summary>Activity tab 2: murlocs.</summary>
    UIID_Murlocs = MFUIConstant.UI_ID_MurlocsPanel,
    /// <summary>Activity tab 3: 1v1 PvP.</summary>
    UIID_PVP1V1 = MFUIConstant.UI_ID_PVP1V1Panel,
    /// <summary>Activity tab 4: team replica list.</summary>
    UIID_ReplicaList = MFUIConstant.UI_ID_ReplicaListPanel,
    /// <summary>Activity tab 6: honour battle.</summary>
    UIID_HonorBattle = MFUIConstant.UI_ID_HonorBattlePanel,
    /// <summary>Murlocs result (MFUIMurlocsResult).</summary>
    UIID_MeleeBalance = MFUIConstant.UI_ID_MeleeBalancePanel,
    /// <summary>Ladder placement result.</summary>
    UIID_LadderFixedResult = MFUIConstant.UI_ID_LadderFixedResultPanel,
    /// <summary>Eudemons abyss result.</summary>
    UIID_EudemonsAbyssResult = MFUIConstant.UI_ID_EudemonsAbyssResultPanel,
    /// <summary>Ladder result.</summary>
    UIID_LadderResult = MFUIConstant.UI_ID_LadderResultPanel,
    /// <summary>The NGUI battle panel.</summary>
    UIID_IngameHud = UIConstant.UIID_INGAME_HUD,
    /// <summary>The battle HUD (MFUIBattleHUDPanel).</summary>
    UIID_Stage = MFUIConstant.UI_ID_StagePanel,
    /// <summary>Divination panel.</summary>
    UIID_Divine = MFUIConstant.UI_ID_DivinePanel,
    /// <summary>Guild replica result.</summary>
    UIID_GuildReplicResult = MFUIConstant.UI_ID_GuildReplicResultPanel,
    /// <summary>Guild replica death result.</summary>
    UIID_GuildReplicDeath = MFUIConstant.UI_ID_GuildReplicDeathPanel,
}
