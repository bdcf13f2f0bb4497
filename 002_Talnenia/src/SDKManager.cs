/*
 * Base class for the platform SDK layer. It holds a process-wide instance, and every platform hook
 * is a virtual that does nothing until a subclass overrides it. Receive parses an incoming XML
 * string and passes its root to Notify(XmlElement), and subclasses handle messages in the Notify
 * overloads. makeXmlString builds the matching <root .../> format from key:value pairs.
 */
using CommonLang;

using System;
using System.Collections;
using System.Text;
using System.Xml;

public class SDKManager
{
    private static SDKManager instance;
    protected bool hasLoginActivity = false;
    protected bool hasPayActivity = false;
    protected TelveVoSDK TelveVoSDK;

    public SDKManager()
    {
        // Each constructed subclass replaces the static instance, so the object created last is
        // the one getInstance returns.
        instance = this;
    }

    public static SDKManager getInstance()
    {
        if (instance == null)
        {
            // If no platform manager was ever constructed, a base instance is created on demand,
            // and all of its hooks do nothing.
            instance = new SDKManager();
        }
        return instance;
    }

    public virtual void InitXMLConfig()
    {

    }

    public virtual void SDKInit()
    {

    }

    public virtual void SDKLogout()
    {

    }

    public virtual void SDKExit()
    {

    }

    public virtual void SDKLogin(TelveVoSDK _TelveVoSDK)
    {
        this.TelveVoSDK = _TelveVoSDK;
    }

    public virtual void SDKLoginSuccess(string username)
    {
    }

    public virtual void SDKExtendInfoSubmit()
    {
    }

    public virtual void OpenSDKPayUI(int money, string orderId, string extension)
    {

    }

    public virtual bool IsUserCenter()
    {
        return false;
    }

    public virtual void ShowUserCenter()
    {

    }

    public virtual bool hasLoginSDKActivity()
    {
        return hasLoginActivity;
    }

    public virtual bool hasPaySDKActivity()
    {
        return hasPayActivity;
    }

    public virtual void GameLogicUpdate(string downloadURL, int state)
    {
    }


    /// <summary>
    /// 生成插件格式： 
    /// content===<root funName="" />
    /// 具体能解析成Hashtable 或者 XML 是因为平台差异
    /// 解析见各自 PF 的SDKManager.Notify
    /// </summary>
    public void Receive(string content)
    {
        Debuger.Log("SDKManager Received. " + content);
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        // Malformed content makes LoadXml throw, and nothing here catches it.
        doc.LoadXml(content);
        Notify( doc.DocumentElement );
        doc = null;
    }


    /// <summary>
    /// Each argument is "key:value". For example, ("funName:login", "sid:42") gives &lt;root
    /// funName="login" sid="42" /&gt;. Text after a second colon is dropped, and an argument with
    /// no colon throws IndexOutOfRangeException.
    /// </summary>
    public string makeXmlString(params string[] args)
    {
        StringBuilder sb = new StringBuilder();
        string[] strArray = null;
        sb.Append("<root ");
        for (int i = 0, len = args.Length; i < len; i ++)
        {
            strArray = args[i].Split(':');
            sb.Append(strArray[0]).Append("=\"").Append(strArray[1]).Append("\" ");
        }
        sb.Append("/>");
        return sb.ToString();
    }

    public virtual void SdkCreateFloatButton() { }
    public virtual void SdkDestoryFloatButton() { }
    public virtual void SdkShowFloatButton() { }
    public virtual void SdkHideFloatButton() { }
    public virtual void Notify(XmlElement element) { }
    public virtual void Notify(Hashtable table) { }

    public virtual void ShowToolBar() {}

	public virtual void Dispose(){}
}
