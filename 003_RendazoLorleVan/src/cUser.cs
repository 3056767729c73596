using Rendazo.MetaPluginManager;
using System.Xml.Serialization;

//The XmlRootAttribute allows you to set an alternate name
    //(User) for the XML element and its namespace. Class members have XML Attributes.

namespace Rendazo.LorleVan
{
    /// <summary>
    /// User record, written to XML with User as the root element. Element order follows declaration
    /// order: PostalCode, UserID, WinUserSID.
    /// </summary>
    [XmlRoot("User")]
    public class cUser
    {
        private string _WinUserSID;
        private string _UserID;
        private string _PostalCode;
        
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor.
        /// </summary>
        public cUser()
        {
            // This is the default constructor, which is required for Serialization.
        }

        [XmlElement("PostalCode")]
        [System.ComponentModel.Description("Postleitzahl des Benutzers.")]
        public string PostalCode
        {
            get { return _PostalCode; }
            set { this._PostalCode = value; }
        }
           
        [XmlElement("UserID")]
        [System.ComponentModel.Description("ID des Benutzers.")]
        public string UserID
        {
            get { return _UserID; }
            set { this._UserID = value; }
        }

        /// <summary>
        /// The SID is stored as a string, and its format is not checked.
        /// </summary>
        [XmlElement("WinUserSID")]
        [System.ComponentModel.Description("Security ID des Benutzers.")]
        public string WinUserSID
        {
            get { return _WinUserSID; }
            set { this._WinUserSID = value; }
        } 
    }   
}
