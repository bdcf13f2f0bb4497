/*
 * Drives the login camera, its logo, the shelf animation and two scene effects through an AnimItem
 * that Start finds or adds. LoginCamAnimLogic shows the logo and effects and starts the logo's
 * first clip. LoginCamSwitchAnimLogic then plays the logo's second clip and the "cam03" camera
 * clip, whose callback raises a flag that LoginCamAnimUpdate reports and ClearLoginLogic resets.
 * SwitchRoleAnim plays a role-selection camera clip and keeps the caller's handler for the
 * matching finish callback.
 */
using UnityEngine;
using System;


[RequireComponent( typeof( Animation))]
public class LoginCamAnim : MonoBehaviour
{
    public LoginLogoAnim mLoginLogoAnim;


    private AnimItem mAnimCG;  //摄像机动画

    public AnimItem mLoginlghtshelfAnimItem;//制作人员进入场景动画控制器
    public LoginUnitEffect  mLoginLgbkLoginUnitEffect;//场景刷新特效
    public LoginUnitEffect mLoginlghtshelfUnitEffect;//制作人员进入场景特效
    /// <summary>
    /// Only the "cam03" callback sets this and only ClearLoginLogic clears it; callers poll it
    /// through LoginCamAnimUpdate.
    /// </summary>
    private bool bIsPlay = false;
    string selectrole = String.Empty;
    FinishSlideHandler mFinishSlide;

    void Start( )
    {
        InitObject( );
    }

    public void OnDestroy()
    {
        mAnimCG = null;
        mLoginLogoAnim = null;
        mLoginlghtshelfAnimItem = null;
        mLoginLgbkLoginUnitEffect = null;
        mLoginlghtshelfUnitEffect = null;
    }
    public void LoginCamAnimLogic( )
    {
        this.LoginCamAnimLogicLoading( );  
    }
    private void LoginCamAnimLogicLoading( )
    {
        mLoginLogoAnim.gameObject.SetActive( true);
        mLoginLgbkLoginUnitEffect.gameObject.SetActive( true );
        mLoginlghtshelfUnitEffect.gameObject.SetActive( true );
        mLoginLogoAnim.PlayAnimLogo01( );
        this.mLoginlghtshelfAnimItem.PlayAnim("logofx_lghtshelfstart", null);
       
        mLoginLgbkLoginUnitEffect.Play();
        mLoginlghtshelfUnitEffect.Play();
    }
    public bool LoginCamAnimUpdate( )
    {
        return bIsPlay;
    }
    private void IsPlayCamAnim03( )
    {
        bIsPlay = true;
    }
    /// <summary>
    /// Needs Start to have run first, because mAnimCG is assigned only in InitObject.
    /// </summary>
    public void LoginCamSwitchAnimLogic( )
    {
       
        mLoginLogoAnim.PlayAnimLogo02( );
        this.mAnimCG.PlayAnim( "cam03", IsPlayCamAnim03);
    }
    private void InitObject( )
    {
        this.mAnimCG = this.gameObject.GetComponent<AnimItem>( );
        if ( this.mAnimCG == null )
        {
            this.mAnimCG = this.gameObject.AddComponent<AnimItem>( );
        }
    }
    public void EnableController( )
    {
    }

    /// <summary>
    /// An index of 1 selects "select_role_ss" and FinishCamAnimss; any other index, 0 included,
    /// selects "select_role_zs" and FinishCamAnimzs.
    /// </summary>
    public void SwitchRoleAnim( int index,FinishSlideHandler finishSlide,bool isPlayCamAnim )
    {

        selectrole = "select_role_zs";
        AnimCallBack delegateFun = FinishCamAnimzs;
        if(index ==1)
        {
           selectrole = "select_role_ss";
            delegateFun = FinishCamAnimss;
        }
        if(isPlayCamAnim)
        {
            mAnimCG.PlayAnim( selectrole, delegateFun ,3);
            delegateFun = null;
            // The handler is kept for a finish callback to run later; both finish methods clear it
            // after calling it, so a stored handler runs at most once.
            mFinishSlide = finishSlide;
        }
        else
        {
            // When no camera clip plays, the handler, if one was given, runs at once.
            if(finishSlide!=null)
            {
                finishSlide( );
                finishSlide=null;
            }
        }
    }

    private void FinishCamAnimzs( )
    {
        if(mFinishSlide!=null)
        {
            mFinishSlide();
            mFinishSlide=null;
        }
    } 
    private void FinishCamAnimss( )
    {
        if(mFinishSlide!=null)
        {
            mFinishSlide();
            mFinishSlide = null;
        }
    } 
    public void ClearLoginLogic( )
    {
        mAnimCG.ResetAnim("cam03");
        bIsPlay = false;
    }

    public void CamStopAnim()
    {
        if(mAnimCG !=null)
            mAnimCG.StopAnim();
    }
}
