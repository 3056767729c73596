/*
 * Maps one licence entry to an Item element, which can nest further Item entries under Items.
 * Flags and dates are stored in public string or double fields that the serializer writes. The
 * bool and DateTime properties marked XmlIgnore convert to and from those fields for callers. The
 * remaining string properties serialize directly.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Win32;
using System.Collections.Generic;

namespace Rendazo.LorleVan
{
  [XmlRoot("Item")]
  public class cItem
  {
    #region "Variables"
    /// <summary>
    /// These fields are public because XmlSerializer handles only public members, and the flags are
    /// kept as raw text.
    /// </summary>
    [XmlElement("Enabled")]
    public string _Enabled;
    [XmlElement("Evil")]
    public string _Evil;
    string _FeatureString;
    [XmlElement("CheckDate")]
    public string _CheckDateStr = "0";
    [XmlElement("SubscriptionEnd")]
    public double _SubscriptionEnd;
    string _CheckCounter;
    string _PCWHSWFaktor;
    string _PasswordParam;
    string _Serial;
    string _SerialExtension;
    string _SerialExtensionCall;
    string _SerialProperties;
    string _ServerParam;
    [XmlElement("Trial")]
    public string _Trial;
    string _ID;
    [XmlElement("Locked")]
    public string _Locked;
    /// <summary>
    /// Nested entries of the same type; null until assigned or deserialized.
    /// </summary>
    List<cItem> _Items;
    string _WKZ;
    #endregion

    #region "Attribute"
    [XmlIgnore()]
    public bool Enabled
    {
      // A null flag reads false. The comparison ignores case, so "TRUE" counts and any other text
      // is false. Trial and Locked follow the same rule.
      get { 
        if (_Enabled==null) return false;
        return _Enabled.ToLower() == "true"; 
      }
      // The setter writes "True" or "False", which the getter reads back case-insensitively.
      set { _Enabled = value ? "True" : "False"; }
    }

    [XmlIgnore()]
    public bool Evil
    {
      get { 
        if (_Evil==null) return false;
        return _Evil.ToLower() == "true"; 
      }
      set { _Evil = value ? "True" : "False"; }
    }

    [XmlElement("FeatureString")]
    public string FeatureString
    {
      get { return _FeatureString; }
      set { _FeatureString = value; }
    }

    [XmlIgnore()]
    public DateTime CheckDate
    {
      get 
      { 
        // Dots are turned into commas before parsing with the current culture, so a stored 45000.5
        // reads as that fraction only where the comma is the decimal separator.
        string DateStr=_CheckDateStr.Replace('.',',');
        double I=Convert.ToDouble(DateStr);
        return DateTime.FromOADate(I);
      }
      // Written with the current culture's number format, which the getter parses again.
      set { _CheckDateStr = value.ToOADate().ToString(); }
    }

    [XmlIgnore()]
    public DateTime SubscriptionEnd
    {
      // Stored as an OLE Automation double; the default of zero maps to the base date.
      get { return DateTime.FromOADate(_SubscriptionEnd); }
      set { _SubscriptionEnd = value.ToOADate(); }
    }
    [XmlElement("CheckCounter")]
    public string CheckCounter
    {
      get { return _CheckCounter; }
      set { _CheckCounter = value; }
    }

    [XmlElement("PCWHSWFaktor")]
    public string PCWHSWFaktor
    {
      get { return _PCWHSWFaktor; }
      set { _PCWHSWFaktor = value; }
    }

    [XmlElement("PasswordParam")]
    public string PasswordParam
    {
      get { return _PasswordParam; }
      set { _PasswordParam = value; }
    }

    [XmlElement("Serial")]
    public string Serial
    {
      get { return _Serial; }
      set { _Serial = value; }
    }

    [XmlElement("SerialExtension")]
    public string SerialExtension
    {
      get { return _SerialExtension; }
      set { _SerialExtension = value; }
    }

    [XmlElement("SerialExtensionCall")]
    public string SerialExtensionCall
    {
      get { return _SerialExtensionCall; }
      set { _SerialExtensionCall = value; }
    }


    [XmlElement("SerialProperties")]
    public string SerialProperties
    {
      get { return _SerialProperties; }
      set { _SerialProperties = value; }
    }

    [XmlElement("ServerParam")]
    public string ServerParam
    {
      get { return _ServerParam; }
      set { _ServerParam = value; }
    }

    [XmlIgnore()]
    public bool Trial
    {
      get { 
        if (_Trial==null) return false;
        return _Trial.ToLower() == "true"; 
      }
      set { _Trial = value ? "True" : "False"; }
    }

    [XmlElement("ID")]
    public string ID
    {
      get { return _ID; }
      set { _ID = value; }
    }

    [XmlIgnore()]
    public bool Locked
    {
      get { 
        if (_Locked==null) return false;
        return _Locked.ToLower() == "true"; 
      }
      set { _Locked = value ? "True" : "False"; }
    }

    [XmlArray("Items")]
    [XmlArrayItem("Item")]
    public List<cItem> Items
    {
      get { return _Items; }
      set { _Items = value; }
    }

    [XmlElement("WKZ")]
    public string WKZ
    {
      get { return _WKZ; }
      set { _WKZ = value; }
    }

    #endregion
  }
}
