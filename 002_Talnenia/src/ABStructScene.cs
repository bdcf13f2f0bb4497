/*
 * Loads a scene asset bundle over several frames and builds it. Begin subscribes to
 * AssetBundleUti.OnSceneFinishLoading, clears the flags and starts _Start, which issues the
 * request and polls mIsDone each frame until the callback sets it; on success it fetches the scene
 * data and calls Create. StructDone turns true at the end whether loading worked or not, and End
 * must be called to drop the subscription.
 */
using System.Collections;
using AssetBundleEditor;
using UnityEngine;

public class ABStructScene : MonoBehaviour
{
    public bool _StructDone = false;
    public bool mIsDone = false;
    public bool mSuccess = false;

    public ABDataScene data;

    public void Begin(string sceneBundlePath, AssetBundleEditor.ABDataType type)
    {
        AssetBundleUti.OnSceneFinishLoading += AssetBundleUtiCallBack;

        this._StructDone = false;
        this.mIsDone = false;

        this.data = null;
        StartCoroutine(_Start(sceneBundlePath, type));
    }

    public bool StructDone
    {
        get { return _StructDone; }
    }

    public float Percent
    {
        get
        {
            // Reads 0 until _Start has fetched the scene data.
            if (data == null) { return 0; }
            return data.Percent();
        }
    }

    public void End()
    {
        AssetBundleUti.OnSceneFinishLoading -= AssetBundleUtiCallBack;
    }

    IEnumerator _Start(string sceneBundlePath, AssetBundleEditor.ABDataType type)
    {
        this._StructDone = false;

        // When the request is refused, the wait is skipped and StructDone still turns true with
        // data null.
        if (AssetBundleUti.GetABScene(sceneBundlePath, "null", typeof(GameObject), type))
        {
            yield return 1;
            while (true)
            {
                if (this.mIsDone) { break; }
                yield return 1;
            }

            if (this.mSuccess)
            {
                this.data = AssetBundleUti.GetObjectScene(sceneBundlePath);
                data.Create();
            }
            else
            {
                Debuger.Log("ABStructScene._Start Error");
            }
        }

        yield return 1;
        this._StructDone = true;
    }

    void AssetBundleUtiCallBack(string url, string resname, bool success, string errorcode = "")
    {
        Debuger.Log("ABStructScene.AssetBundleUtiCallBack: " + url + " " + resname + " " + success + " " + errorcode);

        this.mSuccess = success;
        this.mIsDone = true;
    }
}
