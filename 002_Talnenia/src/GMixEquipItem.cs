/// <summary>
/// Equipment entry that carries a CharactorEquipPanelInfo on top of every GEquipItem field.
/// </summary>
public class GMixEquipItem : GEquipItem
{
	public CharactorEquipPanelInfo mEquipPanelInfo;
}
