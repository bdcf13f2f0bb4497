namespace TALMERA
{
    /// <summary>
    /// Panel ids of the fashion equipment info.
    /// </summary>
    public enum FormID : uint
    {
        MFUI_EQUIP_INFO_SHIZHUANG = MFUIConstant.UI_ID_EquipInfoFahion_New,
    }
}
