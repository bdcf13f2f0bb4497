/*
 * Plays the "yunwudakai" clip through the AnimItem on the same GameObject and passes the caller's
 * callback along with it.
 */
using UnityEngine;

[RequireComponent( typeof( Animation))]
public class CloudAnim : MonoBehaviour
{
	private AnimItem mAnimYun;  //云彩动画

	void Start( )
	{
		mAnimYun = this.gameObject.GetComponent<AnimItem>();
	}


	public void PlayYun(AnimCallBack funcName)
	{
		mAnimYun.PlayAnim("yunwudakai", funcName);
	}
	void OnDestroy( )
	{
		mAnimYun = null;
	}
}
