/*
 * Plays the "logo_1" and "logo_2" clips through an AnimItem on this GameObject, adding one in
 * Awake if none exists. LoginCamAnim calls PlayAnimLogo01 when the login loading starts and
 * PlayAnimLogo02 when it switches.
 */
using UnityEngine;

public class LoginLogoAnim : MonoBehaviour
{
    private AnimItem mLoginAnimItemLogo01;  //logo1的动画
    private string loginPlayAnim01Name = "logo_1";      //播放动画01的名字
    private string loginPlayAnim02Name = "logo_2";      //播放动画02的名字

    void Awake( )
    { 
        Init( );
    }

    void OnDestroy( )
    {
        mLoginAnimItemLogo01 = null;
    }

    void Init( )
    {
        InitLoading( );
    }

    private void InitLoading( )
    {
        mLoginAnimItemLogo01 = this.gameObject.GetComponent<AnimItem>( );
        if ( mLoginAnimItemLogo01 == null )
        {
            mLoginAnimItemLogo01 = this.gameObject.AddComponent<AnimItem>( );
        }
    }

    /// <summary>
    /// Repeats the lookup from InitLoading, so the first clip still plays if the cached reference
    /// was cleared or never set.
    /// </summary>
    private void PlayAnimLogo01Loading( AnimCallBack funcName )
    {
        mLoginAnimItemLogo01 = this.gameObject.GetComponent<AnimItem>( );
        if ( mLoginAnimItemLogo01 == null )
        {
            mLoginAnimItemLogo01 = this.gameObject.AddComponent<AnimItem>( );
        }
        this.mLoginAnimItemLogo01.PlayAnim( this.loginPlayAnim01Name, funcName );
    }


    public void PlayAnimLogo01( AnimCallBack funcName = null )
    {
        PlayAnimLogo01Loading( funcName );
    }
    public void PlayAnimLogo02( AnimCallBack funcName = null )
    {   
        // Uses the cached reference with no lookup, so it depends on Awake or PlayAnimLogo01
        // having set it.
        mLoginAnimItemLogo01.PlayAnim( this.loginPlayAnim02Name, funcName );
    }
}
