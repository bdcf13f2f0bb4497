/*
 * Holds plain network data for one unit: name, level, profession, force, player flags, player UUID
 * and pet avatar, all starting empty or zero.
 */
using UnityEngine;
using CommonAI.Zone;
using CommonAI.ZoneClient;

#region unit

public class UnitNetData
{
    public string UnitName = string.Empty;
    public int UnitLvl = 0;
    public byte UnitProf = 0;
    public byte UnitForce = 0;
    public bool IsActor = false;
    public bool SameForce = false;
    public string PlayerUUID = string.Empty;
    public string PetAvater = string.Empty;
}

#endregion
