/// <summary>
/// Battle panels: the battle guide (opened and closed once to load it in the newbie battle) and
/// the battle HUD with the hero's hit points.
/// </summary>
public enum HeroPanel : uint
{
    HeroControl = MFUIConstant.UI_ID_BattleGuidePanel,
    CharacterHp = MFUIConstant.UI_ID_StagePanel,
}
