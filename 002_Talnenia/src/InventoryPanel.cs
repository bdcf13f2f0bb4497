/*
 * Root of the bag grid. Init calls Refresh, which finds every InventoryPage among the children and
 * calls its Init, and that in turn reaches each list and element. The constants fix the layout at
 * 5 pages of 4 lists of 4 slots, 80 slots in all. The private helpers convert between a flat slot
 * index and page, list and element positions.
 */
using UnityEngine;
using Talnenia.Net;

public class InventoryPanel : MonoBehaviour
{
    public const int PAGE_NUM = 5;//背包固定5页
    public const int LIST_NUM_ONE_PAGE = 4;//一页中固定列数
    public const int ELEM_NUM_ONE_LIST = 4;//一列中固定物品数量

    public GameObject m_InventoryPageTemplate;//背包页面模板

    //生成背包页面到背包容器
    public void Init()
    {
        Spawn();
        Refresh();
    }

    /// <summary>
    /// 产生背包界面
    /// </summary>
    private void Spawn()
    {

    }
    public void Refresh()
    {
        InventoryPage[] pages = this.gameObject.GetComponentsInChildren<InventoryPage>();
        foreach (InventoryPage page in pages)
        {
            page.Init();
        }
    }

    private void SelectItem(GameObject sender)
    {
        InventoryElement element = sender.GetComponent<InventoryElement>();
        // Uses the same flat index formula as InventoryElement.GetIndex.
        int index = element.PageID * InventoryPanel.LIST_NUM_ONE_PAGE * InventoryPanel.ELEM_NUM_ONE_LIST + element.ListID * InventoryPanel.ELEM_NUM_ONE_LIST + element.ID;
        var data = GameData.Instance.Data_Inventory;
        for (int i = 0; i < data.packList.Count; i++)
        {
            if (index == data.packList[i].packIndex)
            {
                break;
            }
        }
        InventoryPage[] pages = this.gameObject.GetComponentsInChildren<InventoryPage>();
        // Indexing pages by PageID requires GetComponentsInChildren to return the pages in page-id
        // order.
        if (!pages[element.PageID].m_InventoryList[element.ListID].m_InventoryElement[element.ID].m_Icon.activeInHierarchy)
        {
            return;
        }
    }

    /// <summary>
    /// These helpers invert the flat index. For example, id 27 gives page 27 / 16 = 1, list (27 %
    /// 16) / 4 = 2 and element 27 % 4 = 3.
    /// </summary>
    private int GetPageIndex(int id)
    {
        return id / (InventoryPanel.LIST_NUM_ONE_PAGE * InventoryPanel.ELEM_NUM_ONE_LIST);
    }
    private int GetListIndex(int id)
    {
        return id % (InventoryPanel.LIST_NUM_ONE_PAGE * InventoryPanel.ELEM_NUM_ONE_LIST) / InventoryPanel.ELEM_NUM_ONE_LIST;
    }
    private int GetElementIndex(int id)
    {
        return id % InventoryPanel.ELEM_NUM_ONE_LIST;
    }

}
