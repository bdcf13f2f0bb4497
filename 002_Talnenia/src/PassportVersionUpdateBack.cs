/*
 * Holds the version-check reply and fills it by walking the XML by hand with ParseXmlToEntity
 * instead of using XmlSerializer. VersionUpdateModel then turns these raw strings into numbers and
 * timestamps. IfCg and IfLead have no matching tag branch here, so they stay null unless they are
 * set elsewhere.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
/// <summary>
/// 版本验证返回
/// </summary>
public class PassportVersionUpdateBack
{
    /// <summary>
    /// Raw text of &lt;status&gt;; VersionUpdateModel parses it as an int.
    /// </summary>
    public string Status { get; set; }

    public string Message { get; set; }

    /// <summary>
    /// Raw text of &lt;isupdate&gt;, later parsed as an int.
    /// </summary>
    public string IsUpdate { get; set; }

    /// <summary>
    /// Filled from InnerText, so XML entities are decoded.
    /// </summary>
    public string Updateurl { get; set; }

    /// <summary>
    /// 资源验证chk地址
    /// </summary>
    public String UpdateVersionUrl { get; set; }

    /// <summary>
    /// 资源验证开关
    /// </summary>
    public String ReSckeck { get; set; }

    /// <summary>
    /// 资源验证类型
    /// </summary>
    public String ReStype { get; set; }

    /// <summary>
    /// 广告条检查
    /// </summary>
    public String AppadCheck { get; set; }

    public String Control_Key { get; set; }

    public String IfHd { get; set; }

    public String Srvstate { get; set; }

    public String SysNoticeState { get; set; }

    /// <summary>
    /// Raw &lt;starttime&gt; text. VersionUpdateModel passes it to Convert.ToDateTime, so it must
    /// be a date string that can be converted.
    /// </summary>
    public String StartTime { get; set; }

    public String SysStartTime { get; set; }

    public String EndTime { get; set; }

    public String SysEndTime { get; set; }

    /// <summary>
    /// Raw &lt;content&gt; text from InnerXml, so any markup inside the element is kept.
    /// </summary>
    public String Content { get; set; }

    public String SysContent { get; set; }

    /// <summary>
    /// 赠送成长基金
    /// </summary>
    public String IfCg { get; set; }

    /// <summary>
    /// 符石分享功能开关
    /// </summary>
    public String IfLead { get; set; }

	/// <summary>
	/// Returns true when the XML loads, even if no known tag was found. Properties are never reset,
	/// so when the object is reused, tags missing from the new message keep their earlier values.
	/// </summary>
	public bool ParseXmlToEntity(string strMessage)
    {
        try
        {
			// The message goes through RichTextHtml.transString before it is parsed as XML.
			strMessage = RichTextHtml.RichTextHtmlInstents.transString(strMessage , false);
			
            //构造一个XML文档  
            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver stops LoadXml from fetching external DTDs or entities.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(strMessage.ToString());

            //获取根节点  
            XmlElement xe = null;
            xe = xmlDoc.DocumentElement;

            //获取根节点的所有子节点  
            XmlNodeList nodeList = null;
            // Only direct children of the root are visited. Nested elements and unknown tag names
            // are ignored, and a repeated tag overwrites the earlier value.
            nodeList = xe.ChildNodes;

            foreach (XmlNode xn1 in nodeList)
            {
                if (xn1.Name.Equals("status"))
                {
                    this.Status = xn1.InnerXml;
                    Debuger.Log("status:" + xn1.InnerXml);

                }
                else if (xn1.Name.Equals("message") )
                {
                    this.Message = xn1.InnerXml;
                    Debuger.Log("message:" + xn1.InnerXml);
                }
                else if (xn1.Name.Equals("update_version_url"))
                {
                    // The URL fields use InnerText, so "a&amp;b" is stored as "a&b". The other
                    // fields use InnerXml and would keep "a&amp;b".
                    this.UpdateVersionUrl = xn1.InnerText;
                    Debuger.Log("update_version_url:" + xn1.InnerXml);
                }
                else if (xn1.Name.Equals("resckeck"))
                {
                    this.ReSckeck = xn1.InnerXml;
                    Debuger.Log("resckeck:" + xn1.InnerXml);
                }
                else if (xn1.Name.Equals("restype"))
                {
                    this.ReStype = xn1.InnerXml;
                    Debuger.Log("restype:" + xn1.InnerXml);
                }
                else if (xn1.Name.Equals("appadcheck"))
                {
                    this.AppadCheck = xn1.InnerXml;
                    Debuger.Log("appadcheck:" + xn1.InnerXml);
                }
                else if (xn1.Name.Equals("control_key"))
                {
                    this.Control_Key = xn1.InnerXml;
                    Debuger.Log("control_key:" + xn1.InnerXml);
                }
                else if (xn1.Name.Equals("ifhd"))
                {
                    this.IfHd = xn1.InnerXml;
                    Debuger.Log("ifhd:" + xn1.InnerXml);
                }
                else if (xn1.Name.Equals("sys_notice_state"))
                {
                    SysNoticeState = xn1.InnerXml;
                    Debuger.Log("sys_notice_state:" + xn1.InnerXml);
                }
                else if (xn1.Name.Equals("sys_starttime"))
                {
                    this.SysStartTime = xn1.InnerXml;
                    Debuger.Log("sys_starttime:" + xn1.InnerXml);
                }
                else if (xn1.Name.Equals("sys_endtime"))
                {
                    this.SysEndTime = xn1.InnerXml;
                    Debuger.Log("sys_endtime:" + xn1.InnerXml);
                }
                else if (xn1.Name.Equals("sys_content"))
                {
                    this.SysContent = xn1.InnerXml;
                    Debuger.Log("sys_content:" + xn1.InnerXml);
                }
                else if (xn1.Name.Equals("srvstate"))
                {
                    Srvstate = xn1.InnerXml;
                    Debuger.Log("srvstate:" + xn1.InnerXml);
                }
                else if (xn1.Name.Equals("starttime"))
                {
                    StartTime = xn1.InnerXml;
                    Debuger.Log("starttime:" + xn1.InnerXml);
                }
                else if (xn1.Name.Equals("endtime"))
                {
                    EndTime = xn1.InnerXml;
                    Debuger.Log("endtime:" + xn1.InnerXml);
                }
                else if (xn1.Name.Equals("content"))
                {
                    Content = xn1.InnerXml;
                    Debuger.Log("content:" + xn1.InnerXml);
                }
                else if (xn1.Name.Equals("isupdate"))
                {
                    this.IsUpdate = xn1.InnerXml;
                    Debuger.Log("isupdate:" + xn1.InnerXml);
                }
                else if (xn1.Name.Equals("updateurl"))
                {
                    this.Updateurl = xn1.InnerText;
                    Debuger.Log("updateurl:" + xn1.InnerXml);
                }
            }
            return true;
        }
        catch (System.Exception e)
        {
            // Malformed XML, or any other exception, is logged and gives false. Properties set
            // before the failure keep their values.
            Debuger.LogWarning(e);
        }
        return false;
    }
}
