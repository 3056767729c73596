/*
 * Defines XmlSerializer data classes for a "metasystem" document. Its "content" element carries a
 * type attribute, an "info" element (action, location, buildtime) and a "pluginsrequired" array. A
 * separate "download" root lists repeated "url" elements. Uri-valued properties are marked
 * XmlIgnore and mirrored by string properties that the serializer actually reads and writes,
 * converting with new Uri on the way in. Location is a plain holder that keeps a URL both as text
 * and as a Uri.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Rendazo.Plugin
{
    [XmlRootAttribute("info", Namespace = "http://www.publisher.example/schema/bdmsc", IsNullable=false)]
    [XmlType(Namespace = "http://www.publisher.example/schema/bdmsc")]
    public class info
    {
        public info() { }

        /// <summary>
        /// The string overloads parse before delegating: new Uri throws on a malformed location and
        /// Convert.ToDateTime throws FormatException on unparseable text. Every overload ends in
        /// the Uri/DateTime constructor, which does the checks.
        /// </summary>
        public info(string action, string location, string dateTime)
            : this(action, new Uri(location), Convert.ToDateTime(dateTime))
        {
        }
        public info(string action, Uri location, string dateTime)
            : this(action, location, Convert.ToDateTime(dateTime))
        {
        }
        public info(string action, string location, DateTime dateTime)
            : this(action, new Uri(location), dateTime)
        {
        }
        public info(string action, Uri location, DateTime dateTime)
        {
            // An empty action or null location is rejected; dateTime is not checked, so
            // DateTime.MinValue is accepted.
            if ((string.IsNullOrEmpty(action)) || (location == null))
            {
                throw new ArgumentNullException("Invalid parameter passed to Info class constructor");
            }

            this.m_action = action;
            this.m_location = location;
            this.m_buildTime = dateTime;
        }

        private Uri m_location;
        /// <summary>
        /// MinValue stays as the build time when the parameterless constructor is used and
        /// buildtime is never set.
        /// </summary>
        private DateTime m_buildTime = DateTime.MinValue;
        private string m_action = string.Empty;

        [XmlElement("action")]
        public string Action
        {
            get { return this.m_action; }
            set { this.m_action = value; }
        }

        [XmlIgnore]
        public Uri Location
        {
            get { return this.m_location; }
            set { this.m_location = value; }
        }

        /// <summary>
        /// The setter parses the XML text into the Uri; the getter requires Location to be set
        /// first, because it calls ToString on it.
        /// </summary>
        [XmlElement("location")]
        public string LocationString
        {
            get { return this.m_location.ToString(); }
            set { this.m_location = new Uri(value);  }
        }

        [XmlElement("buildtime")]
        public DateTime BuildTime
        {
            get { return m_buildTime; }
            set { m_buildTime = value; }
        }
    }
    public class Location
    {
        private string m_url;
        private Uri m_uri;

        public Location() { }

        /// <summary>
        /// Stores both forms; new Uri throws on invalid text. The url and uri setters below each
        /// change only their own field, so the two can drift apart after construction.
        /// </summary>
        public Location(string url)
        {
            m_uri = new Uri(url);
            m_url = url;
        }

        public Location(Uri uri)
        {
            m_uri = uri;
            m_url = uri.ToString();
        }

        public string url
        {
            get
            {
                return m_url;
            }

            set
            {
                m_url = value;
            }
        }

        /// <summary>
        /// Left out of XML, so deserialization fills url only and leaves this null.
        /// </summary>
        [XmlIgnore]
        public Uri uri
        {
            get
            {
                return m_uri;
            }

            set
            {
                m_uri = value;
            }
        }
    }

    [XmlRootAttribute("download", Namespace = "http://www.publisher.example/schema/bdmsc", IsNullable = false)]
    [XmlType(Namespace = "http://www.publisher.example/schema/bdmsc")]
    [Serializable]
    public class Downloads
    {

        /// <summary>
        /// Kept as strings so XmlSerializer can write and read repeated url elements; Uri forms are
        /// built on demand.
        /// </summary>
        private List<string> m_downloadUrl = new List<string>();

        public Downloads() { }

        /// <summary>
        /// Builds a new list on every call and throws UriFormatException for any stored string that
        /// is not a valid absolute URI; strings placed through DownloadUrls are not checked when
        /// stored.
        /// </summary>
        private List<Uri> GetDownloadUris() 
        {
            List<Uri> uriList = new List<Uri>();
            foreach( string url in this.m_downloadUrl)
            {
                uriList.Add(new Uri(url));
            }

            return uriList;
        }

        private void SetDownloadUris(List<Uri> uriList)
        {
            // Replaces all current entries; a null list throws at the foreach after the clear has
            // already run.
            this.m_downloadUrl.Clear();
            foreach (Uri uri in uriList)
            {
                this.m_downloadUrl.Add(uri.ToString());
            }
        }

        public void AddUrl(string url)
        {
            this.m_downloadUrl.Add( (new Uri(url)).ToString() );
        }

        public void AddUrl(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("empty uri passed to AddUri()");
            }
            else
            {
                this.m_downloadUrl.Add(uri.ToString());
            }
        }

        /// <summary>
        /// The getter returns a fresh copy, so adding to it leaves this object unchanged; use
        /// AddUrl instead.
        /// </summary>
        [XmlIgnore]
        public List<Uri> DownloadUris
        {
            get { return this.GetDownloadUris(); }
            set { this.SetDownloadUris(value); }
        }

        [XmlElement("url")]
        public List<string> DownloadUrls
        {
            // Returns the live backing list, which lets the serializer append url items straight
            // into it.
            get { return this.m_downloadUrl; }
            set { this.m_downloadUrl = value; }
        }

        [XmlIgnore]
        public int Count
        {
            get { return this.m_downloadUrl.Count; }
        }
    }

    [XmlRootAttribute("content", Namespace = "http://www.publisher.example/schema/bdmsc", IsNullable = false)]
    [XmlType(Namespace = "http://www.publisher.example/schema/bdmsc")]
    public class Content
    {
        public Content() { }

        public enum ContentType { Plain, Encrypted };
        private ContentType m_type;
 
        [XmlAttribute]
        public string Type
        {
            // The attribute text is the enum member name. Enum.Parse here is case-sensitive and
            // throws ArgumentException for other text. An unset type serializes as "Plain", the
            // enum's zero value.
            get { return Enum.GetName(typeof(ContentType), m_type); }
            set { m_type = (ContentType)Enum.Parse(typeof(ContentType), value); }
        }

        private info m_info;

        [XmlElement("info")]
        public info Info
        {
            get { return m_info; }
            set { m_info = value; }
        }

        /// <summary>
        /// Created up front so Pluginsrequired is non-null even when the element is absent from the
        /// XML.
        /// </summary>
        private PluginsRequired m_pluginsrequired = new PluginsRequired();

        [XmlArray("pluginsrequired")]
        public PluginsRequired Pluginsrequired
        {
            get { return m_pluginsrequired; }
            set { m_pluginsrequired = value; }
        }
    }

    [XmlRootAttribute("metasystem", Namespace = "http://www.publisher.example/schema/bdmsc", IsNullable = false)]
    [XmlType(Namespace = "http://www.publisher.example/schema/bdmsc")]
    public class Metasystem
    {

        private Content m_content;

        public Metasystem() { }

        /// <summary>
        /// Stays null until assigned or deserialized.
        /// </summary>
        [XmlElement("content")]
        public Content Content
        {
            get { return m_content; }
            set { m_content = value; }
        }
    }
}
