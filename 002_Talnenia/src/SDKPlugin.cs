/*
 * A scene-persistent MonoBehaviour that creates AndroidSDKManager, which becomes the SDKManager
 * instance through the base constructor. It maps the Escape and Menu keys to SDKExit. It also
 * copies configuration attributes into PassportConstant and passes platform messages on to
 * SDKManager.Receive.
 */
using System.Collections;
using System.Xml;
using UnityEngine;
using System.Collections.Generic;
using Talnenia.Net;
using CommonLang;
/// <summary>
/// 通行证第三方SDK平台管理器
/// </summary>
public class SDKPlugin : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        // The object is not kept: the SDKManager constructor stores it as the static instance.
        new AndroidSDKManager();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SDKManager.getInstance().SDKExit();
        }
        else if (Input.GetKeyDown(KeyCode.Menu))
        {
            SDKManager.getInstance().SDKExit();
        }
    }

    IEnumerator StartLogo()
    {
        // Yielding a plain value makes Unity wait one frame before the logo switch.
        yield return 2;
        LogoSwtichPreStart.GetInstance().ShowSwtichPreStart();
    }

    /// <summary>
    /// 初始化SDK
    /// </summary>
    public void InitXMLConfig(string xml)
    {
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.LoadXml(xml);
        XmlElement e = doc.DocumentElement;
        // A missing attribute makes Attributes[...] return null, and .Value then throws. The
        // constants are set before SDKInit so that initialisation sees them.
        PassportConstant.APPID = e.Attributes["appid"].Value;
        PassportConstant.CHANNEL_ID = e.Attributes["channel_id"].Value;
        PassportConstant.VERSION_ID = e.Attributes["update_ver"].Value;
        PassportConstant.LOGIN_TYPE = e.Attributes["logintype"].Value;
        SDKManager.getInstance().SDKInit();
        e = null;
        doc = null;
    }

    /// <summary>
    /// 接收平台插件消息,交给SDKManager处理
    /// </summary>
    public void AndroidReceive(string content)
    {
        SDKManager.getInstance().Receive( content );
    }
}
