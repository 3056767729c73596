/*
 * Holds five string values that XmlSerializer writes under a root element named SoftwareID, each
 * property as a child element with its own name. Unlike the other classes in this namespace it
 * sets no Description attributes, and nothing here fills or validates the values.
 */
using Rendazo.MetaPluginManager;
using System.Xml.Serialization;

namespace Rendazo.LorleVan
{
    /// <summary>
    /// The root name comes from this attribute, so renaming the class leaves the XML element
    /// unchanged.
    /// </summary>
    [XmlRoot("SoftwareID")]
    public class cSWID
    {
        #region private

        private string _OrganisationName;
        private string _OwnerName;
        private string _System32Directory;
        private string _WindowsProduktID;
        private string _WindowsMajorMinorNumber;

        #endregion

        public cSWID()
        {
            // This is the default constructor, which is required for Serialization.
        }
        
        [XmlElement("OrganisationName")]
        public string OrganisationName
        {
            get { return _OrganisationName; }
            set { this._OrganisationName = value; }
        }

        [XmlElement("OwnerName")]
        public string OwnerName
        {
            get { return _OwnerName; }
            set { this._OwnerName = value; }
        }

        [XmlElement("System32Directory")]
        public string System32Directory
        {
            get { return _System32Directory; }
            set { this._System32Directory = value; }
        }
      
        [XmlElement("WindowsProduktID")]
        public string WindowsProduktID
        {
            get { return _WindowsProduktID; }
            set { this._WindowsProduktID = value; }
        }
   
        /// <summary>
        /// Kept as a string, so any version format is stored exactly as set.
        /// </summary>
        [XmlElement("WindowsMajorMinorNumber")]
        public string WindowsMajorMinorNumber
        {
            get { return _WindowsMajorMinorNumber; }
            set { this._WindowsMajorMinorNumber = value; }
        }
    }
}
