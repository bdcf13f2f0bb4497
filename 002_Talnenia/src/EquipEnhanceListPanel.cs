/*
 * Unity component with only an empty constructor and no behaviour of its own.
 */
using UnityEngine;

public class EquipEnhanceListPanel : MonoBehaviour
{
    public EquipEnhanceListPanel()
    {
    }
}
