/*
 * Requests a prefab and an optional lightmap texture from AssetBundleUti for one URL, counts the
 * requests that started, and reports the outcome through a FinishABDownLoad callback. Results
 * arrive on the static OnFinishLoading event subscribed in Start. Each loaded GameObject or
 * Texture2D is stored as ABData, and a loaded lightmap is applied to the scene. Clear disposes the
 * stored ABData and resets the lightmap; OnDestroy unsubscribes and clears.
 */
using UnityEngine;
using System.Collections.Generic;


    public class LoginABDownLoad : MonoBehaviour
    {
        public string mUrl = string.Empty;
        List<ABData> datas = new List<ABData>();
        public FinishABDownLoad mFinishABDownLoad = null;

        public int mABDownLoadCount = 0;
        public int mTotalCount = 0;

        public delegate void FinishABDownLoad(bool success);

        void Start()
        {
            AssetBundleUti.OnFinishLoading += AssetBundleUtiCallBack;
        }

        void OnDestroy()
        {
            AssetBundleUti.OnFinishLoading -= AssetBundleUtiCallBack;
            mFinishABDownLoad = null;
            Clear();
        }

        public void CreateDownLoad(string url, string goname, string lightmap, FinishABDownLoad finishABdownLoad,AssetBundleEditor.ABDataType type)
        {
            Debuger.Log("LoginABDownLoad.CreateDownLoad " + url + goname + lightmap);

            mUrl = url;
            // The counters restart for each request. mTotalCount then counts only the GetAB calls
            // that return true, so it is 2 when both a prefab and a lightmap are accepted.
            mTotalCount = 0;
            mABDownLoadCount = 0;

            mFinishABDownLoad = finishABdownLoad;
            if (AssetBundleUti.GetAB(url, goname, typeof(GameObject),type))
            {
                mTotalCount++;
            }
            if (!string.IsNullOrEmpty(lightmap) && AssetBundleUti.GetAB(url, lightmap, typeof(Texture2D), type))
            {
                mTotalCount++;
            }
        }

        void AssetBundleUtiCallBack(string url, string resname, System.Type type, bool success = true, string errorcode = "")
        {
            Debuger.Log("LoginABDownLoad.AssetBundleUtiCallBack " + url + resname + type + success);

            // OnFinishLoading is shared by every listener, so results for other URLs are ignored.
            if (mUrl != url)
            {
                return;
            }
            if (success == false)
            {
                Debuger.LogError("[CG][LoginABDownLoad][AssetBundleUtiCallBack]error url:"+url+"\t\t resname:"+resname+"\t\t type:"+type);
                if (mFinishABDownLoad != null)
                {
                    // The callback is cleared before it is invoked, so a failure is reported once
                    // and later events find no callback.
                    FinishABDownLoad finish = mFinishABDownLoad;
                    mFinishABDownLoad = null;
                    finish(false);
                }
                return;
            }

            if (type == typeof(GameObject))
            {
                mABDownLoadCount++;
                ABData data = AssetBundleUti.GetObject(url, resname, type);
                data.EnableParticleSystem(true);
                datas.Add(data);
            }
            else if (type == typeof(Texture2D))
            {
                mABDownLoadCount++;
                ABData data = AssetBundleUti.GetObject(url, resname, type);
                data.EnableParticleSystem(true);
                datas.Add(data);

                Texture2D lightmap = data.texture2d;
                if (lightmap != null)
                {
                    SceneEnviron.SetLightMap(lightmap);
                }
                lightmap = null;
            }
            // Example: with mTotalCount 2, the first matching event raises mABDownLoadCount to 1
            // and nothing is reported. The second raises it to 2 and reports success.
            if (mABDownLoadCount == mTotalCount)
            {
                if (mFinishABDownLoad != null)
                {
                    mFinishABDownLoad(true);
                }
                else
                {
                    Debuger.LogError("mFinishABDownLoad == null");
                }
                
            }
        }

        public void Clear()
        {
            SceneEnviron.ResetLightMap();
            for (int i = datas.Count - 1; i >= 0; i--)
            {
                ABData data = datas[i];
                data.Dispose();
                data = null;
            }
            datas.Clear();
        }

        public ABData GetABData(string url, string resname)
        {
            for (int i = datas.Count - 1; i >= 0; i--)
            {
                ABData data = datas[i];
                if (data.gameobject == null)
                {
                    continue;
                }
                // Matches a GameObject named as the URL and the resource name joined by one space.
                // Entries without a GameObject are skipped, and null is returned when nothing
                // matches.
                if (data.gameobject.name == url + " " + resname)
                {
                    return data;
                }
            }
            return null;
        }

    }
