/*
 * Pairs an item's base property data with its CharactorEquipPanelInfo, and both fields start null.
 */
using Talnenia.Net;

public class MFCharacterEquipProp {

	/** 基础属性 */
    public ItemBaseProp baseProp;
    public CharactorEquipPanelInfo EquipPanelInfo;
	public MFCharacterEquipProp () {
	}
}
