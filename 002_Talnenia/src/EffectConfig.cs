/*
 * Looks up a prefab by EffectMgr.EffectPrefab in a list filled in the inspector. The first cell
 * with a matching type wins, and null is returned when no cell matches.
 */
using UnityEngine;
using System;

[Serializable]
public class EffectArtsCell
{
    public EffectMgr.EffectPrefab eftype;
    public GameObject obj;
}

public class EffectConfig : MonoBehaviour
{
    public EffectArtsCell[] EffectArtsModel;

    public GameObject GetEffectArtsModel(EffectMgr.EffectPrefab type)
    {
        foreach (EffectArtsCell cell in EffectArtsModel)
        {
            if (cell.eftype == type)
            {
                return cell.obj;
            }
        }
        return null;
    }

}
