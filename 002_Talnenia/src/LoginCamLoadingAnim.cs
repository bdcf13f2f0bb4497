/*
 * Plays the "cam05" or "cam04" clip on this GameObject's AnimItem and hands the caller's callback
 * to it.
 */
using UnityEngine;

public class LoginCamLoadingAnim : MonoBehaviour
{
    private AnimItem mAnimItem;   //视频动画
    private string mCam05Name = "cam05";    //创建账号原画
    private string mCam04Name = "cam04";    //登陆选服原画

    /// <summary>
    /// Must be called before either play method, because nothing else assigns mAnimItem.
    /// </summary>
    public void Init( )
    {
        mAnimItem = this.gameObject.GetComponent<AnimItem>();
    }

    //叶子边看边画动画
    public void PlayCam05( AnimCallBack funcName)
    {
        this.mAnimItem.PlayAnim( this.mCam05Name, funcName );
    }

    public void PlayCam04( AnimCallBack funcName)
    {
        this.mAnimItem.PlayAnim( this.mCam04Name, funcName );
    }

    void OnDestroy( )
    {
        if ( this.mAnimItem != null )
        {
            this.mAnimItem = null;
        }
    }
}
