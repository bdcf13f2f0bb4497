/*
 * Runs the loading-screen sequence: the loading camera, earth and continent clips, twenty-six
 * numbered effects, an explosion effect and a completion flag. InitAnim looks every part up by
 * name and must run before the other public methods. PlayEnterLoginAnim starts the camera clip
 * with the caller's callback and plays the explosion. LoadingAnimInit starts the diqiao clip and
 * the automatic clips, and the caller then polls LoadingAnimLogic until diqiao reports completion.
 * OnDestroy stops the numbered effects and drops references.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadingAnim : MonoBehaviour {

    LoginCamLoadingAnim mCamLoadingAnim;

    AnimItem mWorld_MoXingItemAnim; //地球帘幕消失
    LoginUnitEffect mExploderayEffect; //爆炸特效
    AnimItem mEarthAnimItem; //地球缩放
    AnimItem mDalu_ZAnimItem; //大陆Z轴
    AnimItem mDalu_1AnimItem; //大陆放大
    List<LoginUnitEffect> mDalufxList; //大陆特效

    GameObject zimu;
    GameObject zimuNew;

    bool mFinshWorldMoXingItem = false;

    bool mIsFinshWorldMoXingItem = false;

    void Start()
    {
    }

    public void InitAnim()
    {
        mCamLoadingAnim = LoginCommon.GetAnim<LoginCamLoadingAnim>("CamLoading");
        mCamLoadingAnim.Init();

        // mWorld_MoXingItemAnim and mDalu_1AnimItem are both looked up by the same name, dalu_1.
        mWorld_MoXingItemAnim = LoginCommon.GetAnim<AnimItem>("dalu_1");
        mExploderayEffect = LoginCommon.GetAnim<LoginUnitEffect>("Exploderay");

        mEarthAnimItem = LoginCommon.GetAnim<AnimItem>("diqiu");
        mDalu_ZAnimItem = LoginCommon.GetAnim<AnimItem>("dalu_z");
        mDalu_1AnimItem = LoginCommon.GetAnim<AnimItem>("dalu_1");

        zimu = GameObject.Find("zimu");
        zimuNew = GameObject.Find("ef_zimu");
    }

    void PlayAutoAnim()
    {
        mCamLoadingAnim.PlayCam04(null);
        mEarthAnimItem.PlayAnim("diqiufangda", null);
        mDalu_ZAnimItem.PlayAnim("diqiao_z", null);
        mDalu_1AnimItem.PlayAnim("dalu_1", null);

        PlayAnimItem();
        PlayDaluFx();
    }

    void PlayAnimItem()
    {
        LoginUnitEffect animitem = LoginCommon.GetAnim<LoginUnitEffect>("login_c_speedtime");
        animitem.Play();
    }

    void PlayDaluFx()
    {
        mDalufxList = null;
        mDalufxList = new List<LoginUnitEffect>();

        string nameprex = "dalufx";

        string nameEND = string.Empty;

        LoginUnitEffect ani = null;


        // Builds the names dalufx01 to dalufx26, zero-padding single digits: i = 7 gives dalufx07
        // and i = 12 gives dalufx12. Each effect is kept in mDalufxList so OnDestroy can stop it.
        for (int i = 1; i < 27; i++)
        {
            if (i < 10)
            {
                nameEND = string.Format("{0}0{1}", nameprex,i);
            }
            else
            {
                nameEND = string.Format("{0}{1}", nameprex, i);
            }        
            ani = LoginCommon.GetAnim<LoginUnitEffect>(nameEND);
            mDalufxList.Add(ani);
            ani.Play();
        }
    }

    void DestroyDaluFx()
    {
        if (mDalufxList != null)
        {
            foreach (LoginUnitEffect effect in mDalufxList)
            {
                // Skips effects whose objects were already destroyed, since Unity's null check is
                // true for those objects.
                if (effect != null)
                {
                    effect.StopEffect();
                }
            }
            mDalufxList.Clear();
            mDalufxList = null;
        }
    }

    void PlayExploderay()
    {
        mExploderayEffect.Play();
    }

    void HideExploderay()
    {
        mExploderayEffect.StopEffect();
    }

    void PlayCamLoading(AnimCallBack animCB)
    {
        // Without InitAnim the camera clip never starts, so animCB is never called.
        if (mCamLoadingAnim == null)
        {
            return;
        }
            mCamLoadingAnim.PlayCam05(animCB);
    }

    void IsFinshCamLoading()
    {

    }

    void PlayFinshWorldMoXingItem()
    {
        if (mWorld_MoXingItemAnim == null)
        {
            return;
        }
        // IsFinshWorldMoXingItem runs when diqiao ends and sets the flag that LoadingAnimLogic
        // returns.
        mWorld_MoXingItemAnim.PlayAnim("diqiao",IsFinshWorldMoXingItem);
    }

    void IsFinshWorldMoXingItem()
    {
        mIsFinshWorldMoXingItem = true;
    }

/// <summary>
/// 地球，帘幕的动画
/// </summary>
/// <param name="animCB"></param>
    public void PlayEnterLoginAnim(AnimCallBack animCB)
    {
        PlayCamLoading(animCB);
        PlayExploderay();
    }

    /// <summary>
    /// 大陆，地球，的动画
    /// </summary>
    public void LoadingAnimInit()
    {
        PlayFinshWorldMoXingItem();
        PlayAutoAnim();
    }

    /// <summary>
    /// Stays true once set; nothing here resets it.
    /// </summary>
    public bool LoadingAnimLogic()
    {
        return mIsFinshWorldMoXingItem;
    }

    void OnDestroy()
    {
        DestroyDaluFx();

        mCamLoadingAnim = null;
        mWorld_MoXingItemAnim = null;
        mExploderayEffect = null;
        mEarthAnimItem = null;
        mDalu_ZAnimItem = null;
        mDalu_1AnimItem = null;
    }
}
