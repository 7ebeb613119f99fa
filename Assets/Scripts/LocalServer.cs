/*
 * Holds one server entry's group number, name, host, port, resource URL, resource directory and
 * develop flag, each mapped to an XML element for XmlSerializer.
 */
using System.Xml.Serialization;

public class LocalServer
{
    [XmlElement("serverGroupNo")]
    public int serverGroupNo;

    [XmlElement("name")]
    public string name;

    [XmlElement("host")]
    public string host;

    [XmlElement("port")]
    public int port;

    [XmlElement("resUrl")]
    public string resUrl;

    [XmlElement("resDir")]
    public string resDir;

    [XmlElement("isDevelop")]
    public bool isDevelop;
}
