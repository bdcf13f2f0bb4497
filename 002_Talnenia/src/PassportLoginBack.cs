using System.Xml.Serialization;

/// <summary>
/// 登录信息
/// </summary>
[XmlRoot("PassportLoginBack")]
public class PassportLoginBack
{
    /// <summary>
    /// 状态码 "0":正常
    /// </summary>
    [XmlElement("status")]
    public string Status { get; set; }

    /// <summary>
    /// 提示信息
    /// </summary>
    [XmlElement("message")]
    public string Message { get; set; }

    /// <summary>
    /// 用户名
    /// </summary>
    [XmlElement("username")]
    public string Username { get; set; }

    /// <summary>
    /// 时间
    /// </summary>
    [XmlElement("time")]
    public string Time { get; set; }

    /// <summary>
    /// 签名
    /// </summary>
    [XmlElement("sign")]
    public string Sign { get; set; }

    /// <summary>
    /// 服务器列表
    /// </summary>
    [XmlElement("srvlist")]
    public string Srvlist { get; set; }

    /// <summary>
    /// Raw text of the position element. It stays null when the element is absent.
    /// </summary>
    [XmlElement("position")]
    public string Position { get; set; }

    /// <summary>
    /// Raw text of the recom element. It stays null when absent.
    /// </summary>
    [XmlElement("recom")]
    public string Recom { get; set; }
}
