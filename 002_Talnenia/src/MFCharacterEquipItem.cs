/*
 * Wraps a CharactorEquipPanelInfo as an item, passing its code and itself to HandleGetItemDone and
 * returning it as the item's base info.
 */
using Talnenia.Net;
using UnityEngine;

public class MFCharacterEquipItem : MFItemNew {

    private CharactorEquipPanelInfo mEquipPanelInfo;
    public MFCharacterEquipItem(CharactorEquipPanelInfo prop) {
        mEquipPanelInfo = prop;
        HandleGetItemDone(prop.code, prop);
    }

    public override GoodItemBase GetItemBaseInfo() {
        return mEquipPanelInfo;
    }

    private void ReplenishInfo(GEquipItem item) {
    }
}
