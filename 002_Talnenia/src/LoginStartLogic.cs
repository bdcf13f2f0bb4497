/*
 * Starts the login flow after a delay. StartLogic is a coroutine that must be run with
 * StartCoroutine; after waiting it activates the audio and loading objects. It then moves the
 * login state machine to the register event after a logout, or otherwise calls EnterMPQ.
 * ShowCGGameObject separately activates the CG objects.
 */
using UnityEngine;
using System.Collections;

public class LoginStartLogic : MonoBehaviour
{
    public GameObject GoAudioMgr;
    public GameObject GoEffectMgr;
    public GameObject GoLoginAnimMgr;
    public GameObject GoSelectRoleEffectMgr;
    public GameObject GoLoadingAnim;

    private void Start()
    {
         AppUserBehavior.GameBehavior("LoginStartLogic.Start " + PlatformMgr.PluginGetUsedMemory().ToString());
    }    

    public IEnumerator StartLogic(int delay)
    {
        yield return new WaitForSeconds(delay);
        _StartLogic();
    }

    private void _StartLogic()
    {
        ShowLoadingGameObject();
        if (GameLogic.bIsLogout)
        {
            GameLogic.Instance.mLoginEventEntity.GetFSM().ChangeState(LoginRegistEvent.g_Instance());
        }
        else
        {
            GameLogic.Instance.EnterMPQ(MpqEntity.AssetsState.Null);
        }
    }

    void ShowLoadingGameObject()
    {
        GoAudioMgr.SetActive(true);        
        GoLoadingAnim.SetActive(true);
    }


    public void ShowCGGameObject()
    {
        GoEffectMgr.SetActive(true);
        GoLoginAnimMgr.SetActive(true);
        GoSelectRoleEffectMgr.SetActive(true);
    }

    void OnDestroy()
    {
        // Stops a StartLogic that is still waiting, so _StartLogic cannot run after the references
        // below are cleared.
        StopAllCoroutines();

        GoAudioMgr = null;
        GoEffectMgr = null;
        GoLoginAnimMgr = null;
        GoSelectRoleEffectMgr = null;
        GoLoadingAnim = null;
        
        GameObject abobject = GameObject.Find("abObject");
        if (abobject != null)
        {
            GameObject.Destroy(abobject);
            abobject = null;
        }
    }
}
