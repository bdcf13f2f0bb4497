/*
 * Coordinates the login and role-selection animations: cloud, boss, sphere, front character, role
 * effects, background effects and the login camera. InitLoading looks them up once, guarded by
 * mIsInit, and must precede the other calls. InitLoginAnim resets the camera and plays or hides
 * the cloud, LoginCamAnimLogic starts the scene clips, and the caller polls LoginCamAnimUpdate
 * until the camera finishes. Role switches pass through the camera animation, whose completion
 * callback enables the chosen role's effects.
 */
using UnityEngine;

public class LoginAnimMgr : MonoBehaviour {

    public CloudAnim mCloudAnim;

    public AnimItem mBossAnim; //斯芬克斯动画

    public BossSphereAnim mBossSphereAnim;  //球的动画

    public AnimItem mZSAnim; //正面人物的动画

    public EffectManagerRole mEffectManagerRole;

    public BossEffectAnim mBossEffectAnim;

    public LoginCamAnim mLoginCamAnim;

    public bool bIsFinishYun = false;

    bool mIsInit = false;

    int m_index;
    FinishSlideHandler m_FinishSlide = null;

    public void InitLoading()
    {
        if (mIsInit)
        {
            return;
        }
        mIsInit = true;

        mCloudAnim = LoginCommon.GetAnim<CloudAnim>("yun_kai");

        mBossAnim = LoginCommon.GetAnim<AnimItem>("monster_lianyuyanmo_003");
        mBossSphereAnim = LoginCommon.GetAnim<BossSphereAnim>("Sphere3");
        mEffectManagerRole = LoginCommon.GetAnim<EffectManagerRole>("RL_GoEffectMgr");

        mZSAnim = LoginCommon.GetAnim<AnimItem>("ZS");

        mBossEffectAnim = LoginCommon.GetAnim<BossEffectAnim>("RL_GoSelectRoleEffectMgr");

        CamController camController = LoginCommon.GetAnim<CamController>("RL_CamController");
        // Only the LoginCamAnim on the controller's CG camera is kept; the controller reference is
        // dropped.
        mLoginCamAnim = camController.GetLoginCamAnim();
        camController = null;
    }

    public void UninitLoading()
    {
        mCloudAnim = null;
        mBossAnim = null;
        mBossSphereAnim = null;
        mEffectManagerRole = null;
        mZSAnim = null;
        mBossEffectAnim = null;
        mLoginCamAnim = null;
    }

    public void InitLoginAnim()
    {
        mLoginCamAnim.CamStopAnim();
        mLoginCamAnim.LoginCamAnimLogic();

        // After a logout the cloud object is hidden instead of played.
        if (GameLogic.bIsLogout)
        {
            mCloudAnim.gameObject.SetActive(false);
        }
        else
        {
            mCloudAnim.gameObject.SetActive(true);
            mCloudAnim.PlayYun(null);
        }
    }

    //登录系统的动画逻辑
    public void LoginCamAnimLogic()
    {
        mLoginCamAnim.LoginCamSwitchAnimLogic();

        //斯芬克斯动画
        mBossAnim.PlayAnim("Take 001", null);

        //球的动画
        mBossSphereAnim.PlayBossSphereAnim();

        //前面的小球
        mEffectManagerRole.enabled = true;

        //前面的人物动画
        mZSAnim.PlayAnim("debut", null);

        //背面的5个球
        if (mBossEffectAnim != null)
        {
            mBossEffectAnim.Init();
            mBossEffectAnim.Play();
        }
    }
	
    /// <summary>
    /// 摄像机
    /// </summary>
    /// <returns></returns>
    public bool LoginCamAnimUpdate()
    {
        bool bIsFinish = mLoginCamAnim.LoginCamAnimUpdate();
        return bIsFinish;
    }

    public void SwitchRoleAnim(int index, bool isPlayCamAnim)
    {
        SwitchRoleAnim(index, null, isPlayCamAnim);
    }

    public void SwitchRoleAnim(int index,FinishSlideHandler finishSlide, bool isPlayCamAnim)
    {
        // The index and callback are stored for FinishSwitchRoleAnim. A second switch before the
        // camera finishes overwrites both, so only the latest role and callback are applied.
        m_index = index;
        m_FinishSlide = finishSlide;
        // The other role's effects are turned off now; this role's effects wait until the camera
        // animation calls FinishSwitchRoleAnim.
        mEffectManagerRole.PreSwitchRoleAnim(index);
        mLoginCamAnim.SwitchRoleAnim(index, FinishSwitchRoleAnim, isPlayCamAnim);
    }

    void FinishSwitchRoleAnim()
    {
        if (m_FinishSlide != null)
        {
            // Clearing the callback after the call means the slide callback runs at most once per
            // switch.
            m_FinishSlide();
            m_FinishSlide = null;
        }
        mEffectManagerRole.SwitchRoleAnim(m_index);
    }

    public void ClearLoginLogic()
    {
        mBossAnim.StopAnim();
        mLoginCamAnim.ClearLoginLogic();

        mEffectManagerRole.DisableEffectAll();

        // LoginCamAnimLogic sets enabled back to true.
        mEffectManagerRole.enabled = false;
    }

    public void EnableController()
    {
        mLoginCamAnim.EnableController();
    }

    public void OnDestroy()
    {
        UninitLoading();
    }
}
