/*
 * Carries a set of string values that XmlSerializer writes under a root element named HardwareID,
 * with one child element per property, named after it. Every value, counts and sizes included, is
 * a plain string, so nothing here parses or checks them. The Description attributes give each
 * property text that designers such as a property grid can show.
 */
using Rendazo.MetaPluginManager;
using System.Xml.Serialization;

//The XmlRootAttribute allows you to set an alternate name
    //(HardwareID) for the XML element and its namespace. Class members have XML Attributes.

namespace Rendazo.LorleVan
{
    /// <summary>
    /// Renames the root element to HardwareID; without it the serializer would use the class name.
    /// </summary>
    [XmlRoot("HardwareID")]
    public class cHWID
    {
        private string _HarddiskID;
        private string _ProcessorCount;
        private string _ProcessorInstID;
        private string _VideoCard;
        private string _RAMCount;

        public cHWID()
        {
            // This is the default constructor, which is required for Serialization.
        }
        
        [XmlElement("HarddiskID")]
        [System.ComponentModel.Description("ID der Festplatte.")]
        public string HarddiskID
        {
            get { return _HarddiskID; }
            set { this._HarddiskID = value; }
        }

        /// <summary>
        /// Held as text rather than a number, so any string round-trips unchanged through
        /// serialization.
        /// </summary>
        [XmlElement("ProcessorCount")]
        [System.ComponentModel.Description("Anzahl der Prozessoren im System.")]
        public string ProcessorCount
        {
            get { return _ProcessorCount; }
            set { this._ProcessorCount = value; }
        }
        
        [XmlElement("ProcessorInstID")]
        [System.ComponentModel.Description("ID des Prozessors.")]
        public string ProcessorInstID
        {
            get { return _ProcessorInstID; }
            set { this._ProcessorInstID = value; }
        }

        [XmlElement("VideoCard")]
        [System.ComponentModel.Description("Kennung der Grafikkarte.")]
        public string VideoCard
        {
            get { return _VideoCard; }
            set { this._VideoCard = value; }
        }
        
        [XmlElement("RAMCount")]
        [System.ComponentModel.Description("Größe des Hauptspeichers.")]
        public string RAMCount
        {
            get { return _RAMCount; }
            set { this._RAMCount = value; }
        }
    }
}
