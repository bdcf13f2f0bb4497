/*
 * Scene decorations are placed and managed here. The manager's constructor makes one GameObject
 * for each DecorationData in the loaded scene. It places each one from cell coordinates, rotates
 * it by its direction, attaches a DecorationCell and starts an asynchronous resource load. When
 * the resource arrives, the cell tiles copies of it across the decoration's width and height as
 * children, then returns the loaded template to the pool. OnStateChange finds a decoration by
 * name, shows or hides it, and returns the resource name for the new state. Clear unloads every
 * cell and its GameObject.
 */
using CommonAI.Zone.ZoneEditor;
using System.Collections.Generic;
using UnityEngine;
using CommonAI.ZoneClient;

public class DecorationCell : MonoBehaviour
{
    private DecorationData mDecoData;

    private GameObject goDeco;
    private BattleRes res;

    /// <summary>
    /// Must run before DecoLoad, because the load request goes through this resource loader.
    /// </summary>
    public void Init(BattleRes _res)
    {
        res = _res;
    }

    /// <summary>
    /// Decorations with no ResourceID stay as empty GameObjects, so BundleLoadBack never runs for
    /// them.
    /// </summary>
    public void DecoLoad(DecorationData data)
    {
        mDecoData = data;
        if (!string.IsNullOrEmpty(mDecoData.ResourceID))
        {
            res.LoadGameObject(mDecoData.ResourceID, BundleLoadBack);
        }
    }

    /// <summary>
    /// Destroying the host GameObject also removes every tile copy, since the copies were parented
    /// to it.
    /// </summary>
    public void DecoUnload()
    {
        if (goDeco != null)
        {
            BattlePool.Destroy(goDeco);
            goDeco = null;
        }
        res = null;
        Destroy(gameObject);
    }

    /// <summary>
    /// Hiding the host hides all child tiles. The returned name is the enabled or disabled resource
    /// ID, or an empty string when that ID is null.
    /// </summary>
    public string DoChange(bool show)
    {
        string resName = string.Empty;
        if (show)
        {
            gameObject.SetActive(true);
            if (mDecoData.ResourceID_Enabled != null)
            {
                resName = mDecoData.ResourceID_Enabled;
            }
        }
        else
        {
            gameObject.SetActive(false);
            if (mDecoData.ResourceID_Disabled != null)
            {
                resName = mDecoData.ResourceID_Disabled;
            }
        }
        return resName;
    }

    public string DecoName()
    {
        return mDecoData.Name;
    }

    /// <summary>
    /// Runs after the asynchronous load; results that are null or not a GameObject are ignored.
    /// </summary>
    public void BundleLoadBack(UnityEngine.Object o, BundleParameters p)
    {
        if (o != null && o is GameObject)
        {
            goDeco = o as GameObject;
            // Tile counts round the area to the nearest whole number of grid cells. With W = 10
            // and GridSizeW = 4 this gives (10 + 2) / 4 = 3 tiles, while W = 9 gives 11 / 4 =
            // 2.75, truncated to 2.
            int stepWIndex = (int) ((mDecoData.W + mDecoData.GridSizeW / 2f)/mDecoData.GridSizeW);
            int stepHIndex = (int) ((mDecoData.H + mDecoData.GridSizeH / 2f)/mDecoData.GridSizeH);

            for (int i = 0; i < stepWIndex; i++)
            {
                for (int j = 0; j < stepHIndex; j++)
                {
                    GameObject goNotDecoCell = Instantiate(goDeco) as GameObject;
                    // Offsets center the tiles on the host. For W = 10 and GridSizeW = 4, i = 0,
                    // 1, 2 give x offsets of -3, 1 and 5 around the host position.
                    float wOffset = i*mDecoData.GridSizeW - mDecoData.W * 0.5f + mDecoData.GridSizeW * 0.5f;
                    float hOffset = j*mDecoData.GridSizeH - mDecoData.H * 0.5f + mDecoData.GridSizeH * 0.5f;
                    float height = mDecoData.Height;
                    goNotDecoCell.transform.position = gameObject.transform.position +
                                                       new Vector3(wOffset, height, hOffset);
                    goNotDecoCell.transform.localScale = Vector3.one*mDecoData.Scale;
                    // Parenting after setting the world position keeps the computed placement, and
                    // ties each tile's lifetime and visibility to the host.
                    goNotDecoCell.transform.parent = gameObject.transform;
                }
            }

            // Only the copies remain in the scene; the template goes back to the pool.
            BattlePool.Destroy(goDeco);
            goDeco = null;
        }
    }
}

public class DecorationMgr
{
    private SceneData mScenedata;
    private List<DecorationCell> mDecorationCells = new List<DecorationCell>();
    private FieldManager mFieldMgr;

    public DecorationMgr(FieldManager fm)
    {
        mScenedata = fm.FieldData.LoadSceneData;
        mFieldMgr = fm;
        LoadDecos();
    }

    private void LoadDecos()
    {
        Vector3 decoPos = Vector3.zero;
        foreach (DecorationData decoData in mScenedata.Decorations)
        {
            GameObject goDecoration = new GameObject(decoData.Name);
            decoPos = mFieldMgr.GetU3DPosByUnitCell(decoData.X, decoData.Y);
            goDecoration.transform.position = mFieldMgr.AdjustHeight(decoPos);
            // Direction is in radians and is converted to degrees around Y, plus a 90-degree turn.
            goDecoration.transform.rotation = Quaternion.Euler(0, decoData.Direction * Mathf.Rad2Deg + 90, 0);
            DecorationCell decoCell = goDecoration.AddComponent<DecorationCell>();
            decoCell.Init(mFieldMgr.FieldRes);
            mDecorationCells.Add(decoCell);
            decoCell.DecoLoad(decoData);
        }
    }

    /// <summary>
    /// Only the first cell whose name matches is changed. If nothing matches, pos is left as it was
    /// and an empty string is returned.
    /// </summary>
    public string OnStateChange(ZoneEditorDecoration e, ref Vector3 pos)
    {
        string resName = string.Empty;
        foreach (DecorationCell deco in mDecorationCells)
        {
            if (deco.DecoName() == e.Name)
            {
                pos = deco.gameObject.transform.position;
                resName = deco.DoChange(e.Enable);
                break;
            }
        }
        return resName;
    }

    /// <summary>
    /// The list and references are nulled after unloading, so the manager cannot be used again
    /// after Clear.
    /// </summary>
    public void Clear()
    {
        foreach (DecorationCell deco in mDecorationCells)
        {
            deco.DecoUnload();
        }
        mDecorationCells.Clear();
        mDecorationCells = null;
        mScenedata = null;
        mFieldMgr = null;
    }
}
