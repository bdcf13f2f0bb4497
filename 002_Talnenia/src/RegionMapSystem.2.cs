using System;
using System.Globalization;
using UnityEngine;

public partial class RegionMapSystem
{
    /// <summary>
    /// Reads an npcCoods or sceneBirthCoods cell: "x,y,z" for the position, optionally followed by
    /// ";x,y,z" for the rotation in euler angles. A missing or unreadable part gives zero and is
    /// logged with the row id.
    /// </summary>
    void ToNpcCsvCoods(int id, string coods, out Vector3 pos, out Vector3 rot)
    {
        pos = Vector3.zero;
        rot = Vector3.zero;
        if (string.IsNullOrEmpty(coods))
        {
            return;
        }
        string[] parts = coods.Split(';');
        if (!ToVector3(parts[0], out pos))
        {
            Debuger.LogError("id: " + id + " RegionMapSystem.ToNpcCsvCoods pos " + coods);
        }
        if (parts.Length > 1 && !ToVector3(parts[1], out rot))
        {
            Debuger.LogError("id: " + id + " RegionMapSystem.ToNpcCsvCoods rot " + coods);
        }
    }

    static bool ToVector3(string text, out Vector3 v)
    {
        v = Vector3.zero;
        string[] xyz = text.Split(',');
        if (xyz.Length != 3)
        {
            return false;
        }
        float x, y, z;
        if (!float.TryParse(xyz[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
            || !float.TryParse(xyz[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)
            || !float.TryParse(xyz[2], NumberStyles.Float, CultureInfo.InvariantCulture, out z))
        {
            return false;
        }
        v = new Vector3(x, y, z);
        return true;
    }
}
