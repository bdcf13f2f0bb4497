namespace HerosCommon.Plugins
{
    /// <summary>
    /// 攻击类型
    /// </summary>
    public enum HerosAttackType : byte
    {
        /// <summary>
        /// Each attack type uses the same byte value as the armour type of the matching unit kind
        /// below; keep the two enums paired when adding entries.
        /// </summary>
        Player_Normal = 0x00,//角色的普通攻击
        Vehicle_Chaos = 0x01,//载具的普通攻击
        Building_Peculiar = 0x02,//建筑物的普通攻击
        Boss_Holy = 0x03,//Boss的普通攻击
        Pet_Sprite = 0x04//宠物的普通攻击
    }
    /// <summary>
    /// 防御类型
    /// </summary>
    public enum HerosAmmorType : byte
    {
        /// <summary>
        /// Indexed in parallel with HerosAttackType: 0 player, 1 vehicle, 2 building, 3 boss, 4
        /// pet.
        /// </summary>
        Player_Light = 0x00,//角色的防御类型
        Vehicle_Machine = 0x01,//载具的防御类型
        Building_Fortification = 0x02,//建筑物防御类型
        Boss_Holy = 0x03,//Boss的防御类型
        Pet_Sprite = 0x04//宠物的防御类型
    }
}
