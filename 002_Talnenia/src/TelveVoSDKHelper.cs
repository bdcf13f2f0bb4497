/*
 * Sends one passport form as a POST through WWW in a coroutine and parses the XML reply. It then
 * calls the matching TelveVoSDK callback and destroys its own GameObject. Login, register and
 * server-list replies are wrapped in a root element named after their reply type and read with
 * XmlSerializer. The version update reply is wrapped and read with ParseXmlToEntity instead. A
 * TimeOut created in Awake is polled in each Update. When it fires, the helper runs
 * TelveVoSDKTimeOutEvent once or shows a floating tip, then destroys the object, which also stops
 * the pending coroutine.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class TelveVoSDKHelper : MonoBehaviour
{
    /// <summary>
    /// Created in Awake, which runs inside AddComponent, so the timer starts before the caller even
    /// starts the request.
    /// </summary>
    private TimeOut timeOut;

    public delegate void TelveVoSDKTimeOutHandler();
    /// <summary>
    /// Set by the caller after the request starts. When it is null, a timeout shows a generic
    /// floating tip instead.
    /// </summary>
    public TelveVoSDKHelper.TelveVoSDKTimeOutHandler TelveVoSDKTimeOutEvent;
    
    

    public void PassportLogin(WWWForm form, TelveVoSDK sdk)
    {
        base.StartCoroutine(LoginCallBack(ProjectSystem.MF_YHT_URL, form, sdk));
    }

    private IEnumerator LoginCallBack(string url, WWWForm form, TelveVoSDK sdk)
    {
        // Passing a WWWForm makes this a POST to the passport URL.
        WWW www = new WWW(url, form);
        yield return www;
        // yield return www already waits for completion, so this loop only guards the case where
        // isDone is still false afterwards.
        while (!www.isDone)
        {
            yield return 1;
        }
        // A non-null error means the request failed, and the reply body is not parsed.
        if (www.error != null)
        {
            sdk.PassportLoginCallBack(false, null, www.error);
        }
        else
        {
            // XmlSerializer expects the root element to carry the type's name by default, which is
            // why the body is wrapped first. Malformed XML makes Deserialize throw, which ends the
            // coroutine, and the object is then left for the timeout to destroy.
            StringReader sr = new StringReader(LormeVelConstant.addRoot(www.text, typeof(PassportLoginBack).Name));
            XmlSerializer serializer = new XmlSerializer(typeof(PassportLoginBack));
            PassportLoginBack plb = (PassportLoginBack)serializer.Deserialize(sr);
            // Only Status "1" counts as success. Any other status reports failure with the
            // server's Message.
            if (plb.Status == "1")
            {
                sdk.PassportLoginCallBack(true, plb, plb.Message);
                // These writes run after PassportLoginCallBack has already built
                // GameLogic.m_ServerList, so the list is non-null here.
                GameData.Instance.m_Data_LoginInfo.m_account = plb.Username;
                GameLogic.m_ServerList.userName = plb.Username;
                if (string.IsNullOrEmpty(GameData.Instance.m_Data_LoginInfo.m_account))
                {
                    NGUIApi.ShowAlert(string.Empty, "[TelveVoSDKHelper][LoginCallBack]name:{0}:" + GameData.Instance.m_Data_LoginInfo.m_account, string.Empty, null, TextConstant.GetValue(TextConstantName.BTN_COMFIRM), null);
                }
            }
            else
            {
                Debuger.LogError("TelveVoSDKHelper.LoginCallBack " + plb.Message);
                sdk.PassportLoginCallBack(false, null, plb.Message);
            }
            plb = null;
            serializer = null;
            sr.Close();
            sr = null;
        }//  end    LoginCallBack
        // Waits one more frame, then disposes the request and destroys the GameObject along with
        // every component on it.
        yield return 1;
        www.Dispose();
        www = null;
        UnityEngine.Object.Destroy(this.gameObject);
    }

    public void PassportRegister(WWWForm form, TelveVoSDK sdk)
    {
        base.StartCoroutine(RegisterCallBack(ProjectSystem.MF_YHT_URL, form, sdk));
    }
    private IEnumerator RegisterCallBack(string url, WWWForm form, TelveVoSDK sdk)
    {
        WWW www = new WWW(url, form);
        yield return www;
        while (!www.isDone)
        {
            yield return 1;
        }
        if (www.error != null)
        {
            sdk.PassportRegisterCallBack(false, www.error);
        }
        else
        {
            StringReader sr = new StringReader(LormeVelConstant.addRoot(www.text, typeof(PassportRegisterBack).Name));
            XmlSerializer serializer = new XmlSerializer(typeof(PassportRegisterBack));
            PassportRegisterBack prb = (PassportRegisterBack)serializer.Deserialize(sr);
            if (prb.Status == "1")
            {
                sdk.PassportRegisterCallBack(true, prb.Message);
            }
            else
            {
                // A status other than "1" reports failure with the server's Message.
                sdk.PassportRegisterCallBack(false, prb.Message);
            }
            prb = null;
            serializer = null;
            sr.Close();
            sr = null;
        }//  end    RegisterCallBack
        yield return 1;
        www.Dispose();
        www = null;
        UnityEngine.Object.Destroy(this.gameObject);
    }

    public void PassportGetSeverList(WWWForm form, TelveVoSDK sdk)
    {
        base.StartCoroutine(GetSeverListCallBack(ProjectSystem.MF_YHT_URL, form, sdk));
    }
    private IEnumerator GetSeverListCallBack(string url, WWWForm form, TelveVoSDK sdk)
    {
        WWW www = new WWW(url, form);
        yield return www;
        while (!www.isDone)
        {
            yield return 1;
        }
        if (www.error != null)
        {
            // A null reply is what TelveVoSDK treats as a failed server list request.
            sdk.PassportGetServerListCallBack(null);
        }
        else
        {
            StringReader sr = new StringReader(LormeVelConstant.addRoot(www.text, typeof(PassportServerListBack).Name));
            XmlSerializer serializer = new XmlSerializer(typeof(PassportServerListBack));
            PassportServerListBack prb = (PassportServerListBack)serializer.Deserialize(sr);
            // No status check is made here; every reply that parses is passed on.
            sdk.PassportGetServerListCallBack(prb);
            prb = null;
            serializer = null;
            sr.Close();
            sr = null;
        }//  end    GetSeverListCallBack
        yield return 1;
        www.Dispose();
        www = null;
        UnityEngine.Object.Destroy(this.gameObject);
    }

    /// <summary>
    /// 版本更新
    /// </summary>
    /// <param name="form"></param>
    /// <param name="sdk"></param>
    public void PassportVersionUpdate(WWWForm form, TelveVoSDK sdk)
    {
        base.StartCoroutine(GetVersionUpdateBack(ProjectSystem.MF_YHT_URL, form, sdk));
    }
    /// <summary>
    /// 回调
    /// </summary>
    /// <param name="url"></param>
    /// <param name="form"></param>
    /// <param name="sdk"></param>
    /// <returns></returns>
    private IEnumerator GetVersionUpdateBack(string url, WWWForm form, TelveVoSDK sdk)
    {
        //开始进行版本更新
        WWW www = new WWW(url, form);
        yield return www;
        while (!www.isDone)
        {
            yield return 1;
        }
        if (www.error != null)
        {
            sdk.PassportVersionUpdateCallBack(false, null, www.error);
        }
        else
        {
            // The root tag is written literally here instead of going through addRoot.
            // ParseXmlToEntity's return value alone decides success.
            string xml = string.Format("<PassportVersionUpdateBack>{0}</PassportVersionUpdateBack>", www.text);
            Debuger.Log("[CG][TelveVoSDKHelper][GetVersionUpdateBack]xml:" + xml);
            PassportVersionUpdateBack pvb = new PassportVersionUpdateBack();
            bool success = pvb.ParseXmlToEntity(xml);
            if (success)
            {
                sdk.PassportVersionUpdateCallBack(true, pvb, string.Empty);
            }
            else
            {
                sdk.PassportVersionUpdateCallBack(false, null, "ParseXmlToEntity Error");
            }
            pvb = null;
        }//  end    VersionUpdate

        yield return 1;
        www.Dispose();
        www = null;
        UnityEngine.Object.Destroy(this.gameObject);
    }

    void Awake()
    {
        InitTimeOut();
    }

    void Update()
    {
        UpdateTimeOut();
    }

    void Destroy()
    {
        UnInitTimeOut();
        TelveVoSDKTimeOutEvent = null;
    }

    private void InitTimeOut()
    {
        timeOut = new TimeOut();
    }

    private void UpdateTimeOut()
    {
        // After the timeout fires the object is destroyed, so this check runs at most once per
        // helper.
        if (timeOut.CheckTimeout())
        {
            if (TelveVoSDKTimeOutEvent != null)
            {
                TelveVoSDKTimeOutEvent();
                // Cleared after one call so the handler cannot run a second time.
                TelveVoSDKTimeOutEvent = null;
            }
            else
            {
                MFUIAlertManager.Instance.ShowFloatingTips(TextConstant.GetValue(TextConstantName.YIHAOSDKHELPERTIMEOUTTIPS));
            }
            
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }

    private void UnInitTimeOut()
    {
       timeOut =  null;
    }


}
