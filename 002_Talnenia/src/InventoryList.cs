/*
 * Calls Init on each InventoryElement it holds, passing the page id along with this list's own id.
 */
using UnityEngine;

public class InventoryList : MonoBehaviour {
    public int id;
    public InventoryElement[] m_InventoryElement;

    public void Init(int pageID)
    {
        if (m_InventoryElement == null)
        {
            return;
        }
        for (int i = 0; m_InventoryElement != null && i < m_InventoryElement.Length; i++)
        {
            m_InventoryElement[i].Init(pageID, id);
        }
    }

}
