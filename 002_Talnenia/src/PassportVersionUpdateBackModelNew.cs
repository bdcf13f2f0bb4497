using System;
using System.Xml.Serialization;

///// <summary>
///// 版本验证返回
///// </summary>
[XmlRoot("PassportVersionUpdateBackNew")]
public class PassportVersionUpdateBackModelNew
{
    /// <summary>
    /// These properties have no XmlElement attributes, so XmlSerializer maps each one to an element
    /// named exactly like the property, such as Status, not the lowercase names ParseXmlToEntity
    /// reads.
    /// </summary>
    public String Status { get; set; }

    public String Message { get; set; }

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

    public String StartTime { get; set; }

    public String EndTime { get; set; }

    /// <summary>
    /// 赠送成长基金
    /// </summary>
    public String IfCg { get; set; }

    /// <summary>
    /// 符石分享功能开关
    /// </summary>
    public String IfLead { get; set; }
}
