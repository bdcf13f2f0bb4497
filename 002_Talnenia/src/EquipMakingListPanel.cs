/*
 * Builds and tears down the rows of a material list. Each row is cloned from a template object,
 * placed under this panel and handed its data. InitElement creates one row at a vertical offset,
 * and UnInit hides the template and destroys every row found under the panel.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class EquipMakingListPanel : MonoBehaviour
{
    public EquipMakingListPanel()
    {   
    }

    public GameObject m_EquipElementTemplate;

    public void Init()
    {
    }

    /// <summary>
    /// Clones the template and places the clone under this panel, offsetY units below the template;
    /// e.g. a template at local y 0 and offsetY 80 gives a row at y -80.
    /// </summary>
    private void InitElement(Talnenia.Net.MakeMaterialProp p, float offsetY)
    {
        GameObject go = (GameObject)Object.Instantiate(m_EquipElementTemplate);
        go.SetActive(true);
        // Parenting happens before scale and position are set, so both values are applied in this
        // panel's local space.
        go.transform.parent = gameObject.transform;
        go.transform.localScale = m_EquipElementTemplate.transform.localScale;
        Vector3 worldPosition = m_EquipElementTemplate.transform.localPosition;
        worldPosition.y -= offsetY;
        go.transform.localPosition = worldPosition; 

        EquipMakingElement equipElement = go.GetComponent<EquipMakingElement>();
        // Rows whose prefab lacks the component are still created and shown, but they keep their
        // template text.
        if (equipElement)
        {
            equipElement.Init(p);
        }
    }

    public void UnInit()
    {
        // GetComponentsInChildren skips inactive objects by default, so deactivating the template
        // first keeps it out of the destroy loop if it sits under this panel.
        m_EquipElementTemplate.SetActive(false);
        EquipMakingElement[] cells = gameObject.GetComponentsInChildren<EquipMakingElement>();
        // 销毁组件自己所在的对象，换句话说，就是销毁整个单元格
        foreach (var cell in cells)
        {
            // Destroy takes effect at the end of the frame, so the rows are still present for the
            // rest of this frame.
            Object.Destroy(cell.gameObject);
        }
    }
}
