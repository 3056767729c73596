using Rendazo.MetaPluginManager;
using System.Xml.Serialization;

//The XmlRootAttribute allows you to set an alternate name
    //(GUID) for the XML element and its namespace. Class members have XML Attributes.
    
namespace Rendazo.LorleVan
{
    /// <summary>
    /// Record holding one identifier string, serialized as a GUID element inside a GUID root. The
    /// value is a string, so its format is not checked.
    /// </summary>
    [XmlRoot("GUID")]
    public class cGUID
    {
        private string _GUID;
        
        public cGUID()
        {
            // This is the default constructor, which is required for Serialization.

        }

        [System.ComponentModel.Description("Global Unique Identifier.")]
        [System.ComponentModel.ReadOnly(true)]
        [XmlElement("GUID")]
        public string GUID
        {
            get { return _GUID; }
            set { this._GUID = value; }
        }   
    }   
}
