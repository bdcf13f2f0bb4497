/*
 * Plays UI sound clips by loading them through AssetBundleUti and playing the latest requested one
 * when its load finishes. The constructor registers the load callback and stores itself as the
 * static instance, so GetInstance or Init must run before a finished load can play. Only the clip
 * matching the most recent PlaySound name plays, and the previously loaded ABData is disposed
 * first.
 */
using UnityEngine;

public class TaskSoundManager
{
    public const string s_anniu = "s_anniu";
    public const string s_gettask = "s_gettask";
    public const string s_taskok = "s_taskok";
    AudioSource mASource;
    private static TaskSoundManager mInstance;
    string mCurname;
    protected TaskSoundManager()
    {
        mInstance = this;
        AssetBundleUti.OnFinishLoading += AssetBundleUtiCallBack;
    }

    public static TaskSoundManager GetInstance()
    {
        if (mInstance == null)
        {
            new TaskSoundManager();
        }
        return mInstance;
    }

    /// <summary>
    /// Each call builds a new instance that replaces the static one and adds one more callback
    /// subscription.
    /// </summary>
    public static void Init()
    {
        new TaskSoundManager();
    }

    public void PlaySound(string name)
    {
        Debuger.Log("TaskSoundManager.PlaySound " + name);

        if (string.IsNullOrEmpty(name)) return;
        mCurname = name;
        string path = ProjectSystem.StreamingAssets + "/sound/ui/" + name + ProjectSystem.SoundPrefix;
        AssetBundleUti.GetAB(path, name, typeof(AudioClip), AssetBundleEditor.ABDataType.DATA_UNITYBUNDLE);
    }

    //加载回调方法
    private void AssetBundleUtiCallBack(string url, string resname, System.Type type, bool success, string errorcode = "")
    {
        if (type != typeof(AudioClip)) return;
        if (mCurname != resname) return;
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
    /// <summary>
    /// 得到默认按钮音效
    /// </summary>
    /// <returns></returns>
    public string GetDefaultBtnSound()
    {
        return s_anniu;
    }



    private AudioClip clip;
    private ABData mData;
}
