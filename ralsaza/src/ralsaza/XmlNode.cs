using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Net.NetworkInformation;


namespace ralsaza
{
    /// <summary>
    /// Inside ralsaza, an unqualified XmlNode means this empty type, not System.Xml.XmlNode.
    /// </summary>
    public class XmlNode
    {
    }
}
