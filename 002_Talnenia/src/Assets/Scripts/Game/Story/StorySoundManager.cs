/*
 * Plays one talk voice clip at a time. PlaySound records the requested name and asks
 * AssetBundleUti to load that clip's bundle. The callback that AddEventListener hooks up plays the
 * clip once the load finishes, so AddEventListener must run before any PlaySound call is heard.
 * RemoveEventListener unhooks the callback and stops and drops the audio source. The constructor
 * stores itself as the static instance, so GetInstance returns the most recently built one.
 */
using UnityEngine;

namespace Assets.Scripts.Game.Story
{
    public class StorySoundManager
    {
        AudioSource mASource;
        string mCurname;
        private static StorySoundManager mInstance;


        public StorySoundManager ()
        {
            mInstance = this;
        }

        public void AddEventListener()
        {
            AssetBundleUti.OnFinishLoading += AssetBundleUtiCallBack;
        }

        public void RemoveEventListener()
        {
            AssetBundleUti.OnFinishLoading -= AssetBundleUtiCallBack;

            if (mASource != null)
            {
                mASource.Stop();
                mASource = null;
            }

        }

        public static StorySoundManager GetInstance()
        {
            if (mInstance ==null)
            {
                new StorySoundManager();
            }
                return mInstance;
        }

        public void  PlaySound(string name)
        {
            Debuger.Log("HeroSoundManager.PlaySound " + name);

            if (string.IsNullOrEmpty(name))
                return;
            mCurname = name;
            string path = ProjectSystem.StreamingAssets + "/sound/talk/" + name + ProjectSystem.SoundPrefix;
            AssetBundleUti.GetAB(path, name, typeof(AudioClip), AssetBundleEditor.ABDataType.DATA_UNITYBUNDLE);
        }

        //加载回调方法
        private void AssetBundleUtiCallBack(string url, string resname, System.Type type, bool success, string errorcode = "")
        {
            if (type != typeof(AudioClip))
                return;
            // A load that finishes after a newer PlaySound call is dropped, so only the latest
            // requested line is heard.
            if (mCurname != resname)
                return;
            // The previous clip's ABData is disposed before the new one replaces it, so this field
            // holds at most one loaded clip.
            if (mData != null)
            {
                mData.Dispose();
                mData = null;
            }

            mData = AssetBundleUti.GetObject(url, resname, type);
            if (mData == null)
            {
                return;
            }

            if (mASource == null)
            {
                mASource = SoundUtility.Get2DAudioSource(this.ToString());
            }
            mASource.clip = mData.audioclip;
            mASource.Play();

        }

        private AudioClip clip;
        private ABData mData;

    }
}
