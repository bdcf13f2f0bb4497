/*
 * Calls Init on each InventoryList it holds, passing this page's id, and does nothing if the array
 * is unset.
 */
using UnityEngine;

public class InventoryPage : MonoBehaviour {
    public int id;
    public InventoryList[] m_InventoryList;

    public void Init()
    {
        if (m_InventoryList == null)
        {
            return;
        }
        for (int i = 0; m_InventoryList != null && i < m_InventoryList.Length; i++)
        {
            m_InventoryList[i].Init(id);
        }
    }
}
