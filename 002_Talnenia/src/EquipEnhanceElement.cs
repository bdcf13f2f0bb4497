/*
 * Unity component with only an empty constructor and no behaviour of its own.
 */
using UnityEngine;

public class EquipEnhanceElement : MonoBehaviour
{
    public EquipEnhanceElement()
    {
    }
}
