/*
 * XML-bound reply that carries the server list and the recommended list as raw strings.
 */
using System.Xml.Serialization;

/// <summary>
/// 服务列表
/// </summary>
[XmlRoot("PassportServerListBack")]
public class PassportServerListBack
{
    [XmlElement("srvlist")]
    public string Srvlist { get; set; }

    [XmlElement("recom")]
    public string Recomlist { get; set; }
}
