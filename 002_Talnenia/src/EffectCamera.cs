/*
 * Drives effects attached to the camera: a blood splatter object whose child animations all
 * replay, a red-screen object that is shown or hidden on demand (Start hides it), and named clips
 * played on the camera's Animation.
 */
using UnityEngine;
using System.Collections;

public class EffectCamera : MonoBehaviour
{
    public GameObject bloodsplatter = null;         //血肉横飞
    public GameObject tianqi = null;                //天气特效异步加载挂点

    public Animation hongping = null;               //红屏特效动画
    

    public Animation CameraAnimation = null;        //摄像机动画
      
    Hashtable TianQiObject = new Hashtable();

    
    void Start()
    {        
        if (hongping != null)       
            hongping.gameObject.SetActive(false);        
    }


    public void BloodSplatter()
    {
        if (bloodsplatter == null)
            return;

        if (bloodsplatter != null)
            bloodsplatter.gameObject.SetActive(true);

        // Every Animation under the splatter, including one on its root, restarts its default clip
        // on each call.
        Animation[] Anims = bloodsplatter.GetComponentsInChildren<Animation>();
        foreach (Animation a in Anims)
        {
            a.Play();
        }
    }    

    public void HongPing(bool show)
    {
        if (hongping != null) 
            hongping.gameObject.SetActive(show);        
    }


    public void PlayAnimation(string name) 
    {
        if (CameraAnimation != null && CameraAnimation.GetClip(name) != null)
        {
    	    // ClampForever holds the clip's last frame after it ends, and PlayQueued starts it
    	    // only after the clips already playing have finished; a name with no clip is ignored.
    	    CameraAnimation[name].wrapMode = WrapMode.ClampForever;
    	    CameraAnimation.PlayQueued(name);
    	}
    }
}
