/*
 * Gives a model a short hit flash. It adds a material loaded through BattleRes to every
 * SkinnedMeshRenderer taken from the object's ABLoadGoMono, then removes it a few frames later.
 * OnHit starts the flash only when none is running: the loaded material is appended and a 3-frame
 * counter starts, Update counts it down, and HitEnd strips the material again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;


/// Material打包热更新类
public class BundleMat : MonoBehaviour
{
    private BattleRes res;
    #region State
    private bool isOnHit = false;
    #endregion

    #region Time
    private int hitTime;

    private Color oldColor;

    #endregion

    private SkinnedMeshRenderer[] mSmrs = null;            //节点下所有SMR组件

    void Update()
    {
        if (isOnHit && hitTime > 0)
        {
            if (--hitTime == 0)
                HitEnd();
        }
    }

    public void Init(BattleRes _res, GameObject go)
    {
        res = _res;
        if (go != null)
        {
            ABLoadGoMono mono = go.GetComponent<ABLoadGoMono>();
            if (mono != null)
            {
                mSmrs = mono.mSkinnedMeshRenderers;
            }
        }
        // Resets the hit flag and strips any leftover hit material from the renderers just
        // collected.
        HitEnd();
    }

    public void AddBuffMat(string MatName)
    {
        res.LoadMaterial(MatName, MaterialOK);
    }

    private void MaterialOK(UnityEngine.Object o, BundleParameters p)
    {
        // If HitEnd ran before this callback, isOnHit is false and the material is not added.
        if (isOnHit && o is Material)
        {
            Material material = o as Material;
            if (material != null && mSmrs != null)
            {
                // add material
                hitTime = 3;
                foreach (var item in mSmrs)
                {
                    List<Material> lst = new List<Material>();
                    lst.AddRange(item.materials);
                    lst.Add(material);
                    item.materials = lst.ToArray();
                }
            }
        }
    }

    // remove material
    public void RemoveBuffMat(string MatName)
    {
        if (mSmrs != null)
        {
            foreach (var item in mSmrs)
            {
                // A renderer with only one material is left alone, so its base material is not
                // removed.
                if (item.materials.Length > 1)
                {
                    List<Material> lst = new List<Material>();
                    lst.AddRange(item.materials);

                    int removeIdx = -1;
                    for (int i = 0; i < lst.Count; i++)
                    {
                        // This is a substring match on the name; if several materials match, only
                        // the last one found is removed per call.
                        if (lst[i].name.IndexOf(MatName) > -1)
                        {
                            removeIdx = i;
                        }
                    }
                    if (removeIdx > -1)
                    {
                        lst.RemoveAt(removeIdx);
                        item.materials = lst.ToArray();
                    }
                    lst.Clear();
                }
            }
        }
    }

    public void OnHit()
    {
        if (isOnHit == false)
        {
            isOnHit = true;
            AddBuffMat("/Region/hurt_color.assetBundles");
        }
    }

    public void HitEnd()
    {
        isOnHit = false;
        // Strips the folder and the extension, so materials whose names contain hurt_color are
        // removed.
        RemoveBuffMat(Path.GetFileNameWithoutExtension("/Region/hurt_color.assetBundles"));
    }

    public void Dispose()
    {
        mSmrs = null;
        res = null;
    }

}
