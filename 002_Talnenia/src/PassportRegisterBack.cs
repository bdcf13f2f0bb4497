using System.Xml.Serialization;

/// <summary>
/// 注册信息
/// </summary>
[XmlRoot("PassportRegisterBack")]
public class PassportRegisterBack
{
    /// <summary>
    /// 状态码,警告码0:正常,1:忽略(玩家可点击忽略),非0非1:异常(玩家不可点击忽略)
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
}
