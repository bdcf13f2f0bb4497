/*
 * Coroutines that wait a number of frames or seconds, invoke an optional callback, wait one more
 * frame and then destroy this component; callers must start them with StartCoroutine.
 */
using UnityEngine;
using System.Collections;

public class DelayActionMono : MonoBehaviour
{
    public delegate void DelayActionMonoCallBack();
    private bool bRuning;

    public IEnumerator DelayFrame(int count, DelayActionMonoCallBack callback)
    {
        yield return count;
        if (callback != null)
        {
            callback();
        }
        yield return 1;
        GameObject.Destroy(this);
    }

    public IEnumerator DelayTime(int count, DelayActionMonoCallBack callback)
    {
        yield return new WaitForSeconds(count);
        if (callback != null)
        {
            callback();
        }
        yield return 1;
        GameObject.Destroy(this);
    }
}
