/*
 * Holds the settings of a start page window: its URL, its size in pixels and a scrollbar flag,
 * mapped by XmlSerializer to a Location element and height, width and scrollbars attributes. The
 * boolean ScrollBars property is a view over the serialized string and is not serialized itself.
 */
using System.Xml.Serialization;

namespace Rendazo.LorleVan
{
    public class startpage
    {
        # region Fields
        
        private string m_location;
        private string m_scrollBarsStr;

        /// <summary>
        /// These defaults of 600 by 400 apply to the first two constructors and to deserialized
        /// data that lacks the attributes.
        /// </summary>
        private uint m_width  = 600;
        private uint m_height = 400;

        # endregion
        
        # region Constructor/Destructor

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances.
        /// </summary>
        public startpage()
        {
        }

        /// <summary>
        /// Leaves the scrollbar string null, so ScrollBars reads false and the scrollbars attribute
        /// is not written.
        /// </summary>
        public startpage(string location)
        {
            m_location = location;
        }

        public startpage(string location, uint with, uint height, bool scrollBars)
        {
            m_location   = location;
            m_width      = with;
            m_height     = height;
            // Stored as "1" or "0", the form the scrollbars attribute uses.
            m_scrollBarsStr = scrollBars ? "1" : "0";
        }

        # endregion
        
        # region Property Handling

        /// <summary>
        /// Window Height in Pixel
        /// </summary>
        [XmlAttribute("height")]
        public uint Height
        {
            get                               { return m_height; }
            set                               { m_height = value; }
        }

        /// <summary>
        /// Window Width in Pixel
        /// </summary>
        [XmlAttribute("width")]
        public uint Width
        {
            get                               { return m_width; }
            set                               { m_width = value; }
        }

        /// <summary>
        /// Window srollbars: "0" = off, "1" = on
        /// </summary>
        [XmlAttribute("scrollbars")]
        public string ScrollBarsStr
        {
            get                               { return m_scrollBarsStr; }
            set                               { m_scrollBarsStr = value; }
        }

        /// <summary>
        /// Window scrollbar state
        /// </summary>
        [XmlIgnore]
        public bool ScrollBars
        {
            // Only the exact text "1" counts as on; null, "0" or "true" all read as false.
            get                               { return m_scrollBarsStr == "1"; }
            set                               { m_scrollBarsStr = value ? "1" : "0"; }
        }

        /// <summary>
        /// URL to a startpage
        /// </summary>
        [XmlElement("Location")]
        public string Location
        {
            get                               { return m_location; }
            set                               { m_location = value; }
        }

        # endregion
    }
}
