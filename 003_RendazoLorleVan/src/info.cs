/*
 * Declares three serializer types for the bdmsc namespace. info holds the action, location and
 * build time of the info element. Its constructors all lead into one that rejects an empty action
 * or a null location, and string arguments are converted through new Uri and Convert.ToDateTime.
 * Location pairs a URL string with a Uri. Downloads stores download URLs as strings that serialize
 * as repeated url elements, and offers Uri views over them.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Rendazo.LorleVan
{
  [XmlType(Namespace = "http://schema-host.example/schema/bdmsc")]
  [XmlRoot(ElementName = "info", Namespace = "http://schema-host.example/schema/bdmsc", IsNullable = false)]
  public class info
  {
    /// <summary>
    /// Must be set before serializing, because LocationString reads it without a null check.
    /// </summary>
    private Uri m_location = null;
    private DateTime m_buildTime = DateTime.MinValue;
    private string m_action = string.Empty;

    public info(){}

    /// <summary>
    /// new Uri throws for a relative or malformed string, and Convert.ToDateTime parses with the
    /// current culture.
    /// </summary>
    public info(string action,
                string location,
                string dateTime)
      : this(action, new Uri(location), Convert.ToDateTime(dateTime))
    {
    }

    public info(string action,
                Uri location,
                string dateTime)
      : this(action, location, Convert.ToDateTime(dateTime))
    { }

    public info(string action,
                string location,
                DateTime dateTime)
      : this(action, new Uri(location), dateTime)
    { }

    public info(string action,
                Uri location,
                DateTime dateTime)
    {
      if(string.IsNullOrEmpty(action) || null == location)
      {
        throw new ArgumentNullException("Invalid parameter passed to Info class constructor");
      }
      m_action = action;
      m_location = location;
      m_buildTime = dateTime;
    }

    [XmlElement("action")]
    public string Action
    {
      get { return m_action;}
      set { m_action = value;}
    }

    [XmlIgnore()]
    public Uri Location
    {
      get{ return m_location;}
      set{ m_location = value;}
    }

    /// <summary>
    /// The location serializes through this string, because XmlSerializer cannot build a Uri, which
    /// has no parameterless constructor.
    /// </summary>
    [XmlElement("location")]
    public string LocationString
    {
      get { return m_location.ToString(); }
      // Deserialization sets the location through this setter, so the stored text must be an
      // absolute URI.
      set { m_location = new Uri(value); }
    }

    [XmlElement("buildtime")]
    public DateTime BuildTime
    {
      get { return m_buildTime; }
      set { m_buildTime = value; }
    }
  }

  /// <summary>
  /// Only the constructors set both fields together. Each setter changes one field alone, so url
  /// and uri can drift apart.
  /// </summary>
  public class Location
  {
    private string m_url = null;
    private Uri m_uri = null;

    public Location()
    { }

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
      get { return m_url; }
      set
      {
        m_url = value;
      }
    }

    /// <summary>
    /// Only url is serialized, so after deserialization uri remains null.
    /// </summary>
    [XmlIgnore()]
    public Uri uri
    {
      get { return m_uri; }
      set
      {
        m_uri = value;
      }
    }
  }

  [Serializable]
  [XmlRoot(ElementName = "download", Namespace = "http://schema-host.example/schema/bdmsc", IsNullable = false)]
  [XmlType(Namespace = "http://schema-host.example/schema/bdmsc")]
  public class Downloads
  {
    private System.Collections.Generic.List<string> m_downloadUrl = new System.Collections.Generic.List<string>();

    public Downloads()
    {
    }

    /// <summary>
    /// Builds a new list on every call, so edits to the returned list leave the stored strings
    /// untouched. Any entry that is not absolute throws.
    /// </summary>
    private System.Collections.Generic.List<Uri> GetDownloadUris()
    {
      System.Collections.Generic.List<Uri> uriList = new System.Collections.Generic.List<Uri>();

      foreach (string url in m_downloadUrl)
      {
        uriList.Add(new Uri(url));
      }

      return uriList;
    }

    /// <summary>
    /// Replaces all stored strings with the given URIs.
    /// </summary>
    private void SetDownloadUris(System.Collections.Generic.List<Uri> uriList)
    {
      m_downloadUrl.Clear();

      foreach (Uri uri in uriList)
      {
        m_downloadUrl.Add(uri.ToString());
      }
    }

    public void AddUrl(string url)
    {
      // Passing the text through Uri normalises it, so a lowercased scheme and host are what gets
      // stored.
      m_downloadUrl.Add(new Uri(url).ToString());
    }

    public void AddUrl(Uri uri)
    {
      if (null == uri) { throw new ArgumentNullException("empty uri passed to AddUri()"); }
      m_downloadUrl.Add(uri.ToString());
    }

    [XmlIgnore()]
    public System.Collections.Generic.List<Uri> DownloadUris
    {
      get { return GetDownloadUris(); }
      set { SetDownloadUris(value); }
    }

    /// <summary>
    /// Without a wrapper, each string becomes its own url element; the setter replaces the list
    /// reference itself.
    /// </summary>
    [XmlElement("url")]
    public System.Collections.Generic.List<string> DownloadUrls
    {
      get { return m_downloadUrl; }
      set { m_downloadUrl = value; }
    }

    [XmlIgnore()]
    public int Count { get { return m_downloadUrl.Count; } }
  }
}
