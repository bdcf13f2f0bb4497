/*
 * Plays UI sound effects by name through asset bundles. PlaySound records the name as pending and
 * requests an AudioClip bundle. Its path is built from the streaming assets root, the name and the
 * project's sound suffix. The constructor subscribes to the loader's OnFinishLoading event; the
 * callback plays only AudioClip results whose name is still pending, and each result removes one
 * pending entry. All clips share one static 2D AudioSource created on first play. CleanByScene
 * destroys that source and drops the pending names.
 */
using CommonUI.Sound;
using UnityEngine;
using System.Collections.Generic;
using System;
using AssetBundleEditor;

public class TALMERASoundManager : SoundManager
{
    /// <summary>
    /// Each value is the file name that PlaySound puts into the bundle path.
    /// </summary>
    public const string s_anniu = "s_anniu";
    public const string s_zhicaidan = "s_zhicaidan";
    public const string s_closezhicaidan = "s_closezhicaidan";
    public const string s_biaoqian = "s_biaoqian";
    public const string s_zuanshi = "s_zuanshi";
    public const string s_jinbi = "s_jinbi";
    public const string s_fanye = "s_fanye";
    public const string s_denglu = "s_denglu";
    public const string s_wrong = "s_wrong";
    public const string s_battlebegin = "s_battlebegin";
    public const string s_matchbegin = "s_matchbegin";
    public const string s_matchok = "s_matchok";
    public const string s_win = "s_win";
    public const string s_lose = "s_lose";
    public const string s_getchenghao = "s_getchenghao";
    public const string s_levelup = "s_levelup";
    public const string s_gettask = "s_gettask";
    public const string s_taskok = "s_taskok";
    public const string s_dissolution = "s_dissolution";
    public const string s_newmembers = "s_newmembers";
    public const string s_getsiliao = "s_getsiliao";
    public const string s_usezhuangbei = "s_usezhuangbei";
    public const string s_zhuangbeiremov = "s_zhuangbeiremov";
    public const string s_usedaoju = "s_usedaoju";
    public const string s_fenjiezhuangbe = "s_fenjiezhuangbei";
    public const string s_jiandingzhuang = "s_jiandingzhuangbei";
    public const string s_chenghao = "s_chenghao";
    public const string s_qianghua = "s_qianghua";
    public const string s_xiangqian = "s_xiangqian";
    public const string s_xilian = "s_xilian";
    public const string s_manshuxing = "s_manshuxing";
    public const string s_choosejob = "s_choosejob";
    public const string s_newskill = "s_newskill";
    public const string s_skillup = "s_skillup";
    public const string s_giveuptask = "s_giveuptask";
    public const string s_zhanhunshi = "s_zhanhunshi";
    public const string s_changesoul = "s_changesoul";
    public const string s_soullevelup = "s_soullevelup";
    public const string s_usesoul = "s_usesoul";
    public const string s_soulremove = "s_soulremove";
    public const string s_buy = "s_buy";
    public const string s_addstar = "s_addstar";
    public const string s_bodychange = "s_bodychange";
    public const string s_smallbaoji = "s_smallbaoji";
    public const string s_bigbaoji = "s_bigbaoji";
    public const string s_ride = "s_ride";
    public const string s_cancelride = "s_cancelride";
    public const string s_joinguild = "s_joinguild";
    public const string s_createguild = "s_createguild";
    public const string s_quitguild = "s_quitguild";
    public const string s_openguanqia = "s_openguanqia";
    public const string s_guanqia = "s_guanqia";
    public const string s_key = "signButton";
    public const string s_openbox = "s_openbox";
    public const string s_flop = "s_flop";
    public const string s_starhit = "s_starhit";
    public const string s_reset = "s_reset";
    public const string s_sweep = "s_sweep";
    public const string s_openfun = "s_openfun";

    ABData mAbData;

    protected TALMERASoundManager()
    {
        AssetBundleUti.OnFinishLoading += AssetBundleUtiCallBack;
    }
    static List<string> listSounds = new List<string>();

    /// <summary>
    /// The new instance is not stored here; the constructor's event subscription refers to it.
    /// </summary>
    public static void Init()
    {
        new TALMERASoundManager();
    }
    public override void PlaySound(string name)
    {
        if (String.IsNullOrEmpty(name))
        {
            return;
        }
        // Duplicates are kept: requesting a name twice adds two entries, and each finished load
        // consumes one.
        listSounds.Add(name);

        // Example: "s_buy" becomes StreamingAssets + "/sound/ui/s_buy" + SoundPrefix.
        string url = ProjectSystem.StreamingAssets + "/sound/ui/" + name + ProjectSystem.SoundPrefix;

        AssetBundleUti.GetAB(url, name, typeof(AudioClip), ABDataType.Object);
    }

    void AssetBundleUtiCallBack(string url, string resname, Type type, bool success, string errorcode = "")
    {
        // The event fires for every bundle load, so other asset types are ignored.
        if (type != typeof(AudioClip))
        {
            return;
        }

        // Names cleared by CleanByScene, or never requested here, are ignored, so loads finishing
        // after a scene cleanup stay silent.
        if (!listSounds.Contains(resname))
        {
            return;
        }
        // List.Remove drops only the first matching entry.
        listSounds.Remove(resname);

        // The success flag and error code are not read; a null from GetObject is what ends
        // handling for a failed load.
        ABData data = AssetBundleUti.GetObject(url, resname, type);
        if (data == null)
        {
            return;
        }

        Play(data.audioclip);
    }
    static AudioSource mASource;
    void Play(AudioClip clip)
    {
        if (clip == null)
        {
            return;
        }
        if (mASource == null)
        {
            // Created on first play and shared by all instances through the static field.
            mASource = SoundUtility.Get2DAudioSource(ToString());
        }
        // Replacing the clip and calling Play cuts off any sound still playing on this source.
        mASource.clip = clip;
        mASource.Play();
    }

    public override string GetDefaultBtnSound()
    {
        return s_anniu;
    }

    public static void CleanByScene()
    {
        if (mASource != null)
        {
            // Destroys the component; the next Play creates a new source.
            GameObject.DestroyImmediate(mASource);
        }
        mASource = null;
        listSounds.Clear();
    }
}
