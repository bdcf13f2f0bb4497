/// <summary>
/// Panel ids of the role and login code.
/// </summary>
public static class UI_ID
{
    /// <summary>Another player's equipment (MFUILookUpCharactorPanel).</summary>
    public const uint CharactorEquipUI = MFUIConstant.UI_ID_LookUpCharacterPanel;
    /// <summary>Account register panel.</summary>
    public const uint RegistUI = MFUIConstant.UI_ID_RegistPanel;
    /// <summary>Activation-code popup shown during the game-server login.</summary>
    public const uint PopLogin = MFUIConstant.UI_ID_ActivationCodePanel;
    /// <summary>The ranking hint panel (MFUIRankingTipsPanel, GongGao layer).</summary>
    public const uint HintPanel = MFUIConstant.UI_ID_RankingTisp;
}
