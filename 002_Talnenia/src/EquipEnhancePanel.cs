/*
 * UI panel deriving from BaseUI, adding only an empty constructor.
 */
using UnityEngine;

public class EquipEnhancePanel : BaseUI
{
    public EquipEnhancePanel()
    {
    }
}
