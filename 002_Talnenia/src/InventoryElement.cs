/*
 * Draws one bag slot in a paged grid. Init stores the slot's page and list, computes its flat slot
 * index, and picks the locked or unlocked background by comparing that index with packNum. It then
 * shows the icon and count of the pack entry whose packIndex equals the slot index. InventoryList
 * calls Init on each of its elements.
 */
using UnityEngine;
using Talnenia.Net;

public class InventoryElement : MonoBehaviour {

    public UISlicedSprite m_IconBG;
    public GameObject m_Icon;
    public GameObject m_MakeBtn;
    public UILabel m_Num;

    private int m_PageID;
    public int PageID
    {
        get { return m_PageID; }
    }
    private int m_ListID;
    public int ListID
    {
        get { return m_ListID; }
    }
    public int id;
    public int ID
    {
        get { return id; }
    }
	
	/// <summary>
	/// The flat index is page * 16 + list * 4 + id, using the panel's 4 lists per page and 4 slots
	/// per list. For example, page 1, list 2, id 3 gives 16 + 8 + 3 = 27.
	/// </summary>
	private int GetIndex(){
		return m_PageID * InventoryPanel.LIST_NUM_ONE_PAGE * InventoryPanel.ELEM_NUM_ONE_LIST + m_ListID * InventoryPanel.ELEM_NUM_ONE_LIST + id;
	}

    public void Init(int pageID, int listID)
    {
        m_PageID = pageID;
        m_ListID = listID;
        // Without an icon object the page and list ids are still recorded, but nothing is drawn.
        if (m_Icon == null)
        {
            return;
        }
		CharacterInventoryNotify data = GameData.Instance.Data_Inventory;
		// Slots below packNum use the unlocked background and the rest use the locked one; without
		// data every slot uses the locked one.
		if (data != null && GetIndex() < data.packNum) {
			m_IconBG.spriteName = "1";
		} else {
			m_IconBG.spriteName = "2";
		}
        // The count and icon are reset first, so a slot with no matching pack entry ends up blank.
        m_Num.text = string.Empty;
        m_Icon.SetActive(false);
        if (data != null && data.packList != null)
        {
            for (int i = 0; i < data.packList.Count; i++)
            {
				if (GetIndex() == data.packList[i].packIndex)
                {
                    Talnenia.Net.PackElement element = data.packList[i];
                    // Two icon names that match TextConstant values are rewritten in iconFile to
                    // fixed sprite names before the sprite is assigned.
                    if (element.itemProp.iconFile.Equals(TextConstant.GetValue(TextConstantName.ICON_FILE_NAME_LABA)))
                    {
                        element.itemProp.iconFile = "i_laba";
                    }
                    else if (element.itemProp.iconFile.Equals(TextConstant.GetValue(TextConstantName.ICON_FILE_NAME_JUANZHOU2)))
                    {
                        element.itemProp.iconFile = "i_juanzhou2";
                    }
                    m_Icon.GetComponent<UISlicedSprite>().spriteName = element.itemProp.iconFile;
                    m_Icon.SetActive(true);
                    if (element.itemProp.packNum > 0)
                    {
                        m_Num.text = (string.Empty + element.itemProp.packNum);
                    }
                    else
                    {
                        m_Num.text = string.Empty;
                    }

                    // A ptype of 0 clears the count even when packNum is above 0. Any other type
                    // keeps the count and logs a warning.
                    switch (element.itemProp.ptype)
                    {
                        case 0://道具
                            m_Num.text = string.Empty;
                            break;
                        default:
                            DEBUG.LogWarning("InventoryElement Init");
                            break;
                    }
                    // Only the first entry with a matching packIndex is drawn.
                    break;
                }
            }
        }
    }
}
