// Stand-in for VELSAFEN.Net's segment model (outside banking library, not on NuGet): a segment is
// a type, a version, a number and data elements addressed by (element name, group/index).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace VELSAFEN.Net
{
    public partial class BACSegment
    {
        private readonly List<string> order = new List<string>();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public BACSegment(string type, int version)
        {
            Type = type;
            Version = version;
        }

        public string Type { get; set; }
        public int Version { get; set; }
        public int Number { get; set; }

        private static string Key(object element, object group)
        {
            return Convert.ToString(element, CultureInfo.InvariantCulture) + "\u0001" + Convert.ToString(group, CultureInfo.InvariantCulture);
        }

        /// <summary>Data element by name and group (or index); null when it is not set.</summary>
        public object this[object element, object group]
        {
            get
            {
                object value;
                return values.TryGetValue(Key(element, group), out value) ? value : null;
            }
            set
            {
                string key = Key(element, group);
                if (!values.ContainsKey(key))
                    order.Add(key);
                values[key] = value;
            }
        }

        public bool Exists(string element, string group)
        {
            return values.ContainsKey(Key(element, group));
        }

        /// <summary>Every (element, group, value) in the order it was set.</summary>
        public IEnumerable<KeyValuePair<string[], object>> Elements
        {
            get
            {
                foreach (string key in order)
                    yield return new KeyValuePair<string[], object>(key.Split('\u0001'), values[key]);
            }
        }

        /// <summary>Position of a data element group: the n-th element whose name is the group name.</summary>
        public int FindDEGPos(string groupName, int occurrence)
        {
            int pos = 0, found = 0;
            foreach (KeyValuePair<string[], object> e in Elements)
            {
                pos++;
                if (e.Key[0] == groupName && ++found == occurrence)
                    return pos;
            }
            return -1;
        }

        /// <summary>Integer element of the group found by FindDEGPos, by name and index.</summary>
        public int GetGDInteger(int degPos, string element, int index)
        {
            if (degPos < 0)
                throw new BACException("Data element group not found: " + element, null);
            object value = this[element, index];
            return value == null ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        /// <summary>Checks that the segment can be sent: it needs a type.</summary>
        public void Verify()
        {
            if (string.IsNullOrEmpty(Type))
                throw new BACException("Segment without type", null);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(Type + ":" + Number + ":" + Version);
            foreach (KeyValuePair<string[], object> e in Elements)
                sb.Append('+').Append(e.Key[0]).Append('/').Append(e.Key[1]).Append('=').Append(Format(e.Value));
            return sb.Append('\'').ToString();
        }

        internal static string Format(object value)
        {
            if (value is DateTime)
                return ((DateTime)value).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>Reads a segment from its XML form (see Data/README in BACSegments.Load).</summary>
        public static BACSegment FromXml(XmlElement xml)
        {
            BACSegment segment = new BACSegment(xml.GetAttribute("type"), int.Parse(xml.GetAttribute("version")));
            foreach (XmlElement de in xml.SelectNodes("DE"))
            {
                string text = de.InnerText;
                object value;
                switch (de.GetAttribute("type"))
                {
                    case "int": value = int.Parse(text, CultureInfo.InvariantCulture); break;
                    case "decimal": value = decimal.Parse(text, CultureInfo.InvariantCulture); break;
                    case "bool": value = text == "J" || text == "true"; break;
                    case "date": value = DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture); break;
                    default: value = text; break;
                }
                string group = de.GetAttribute("group");
                segment[de.GetAttribute("name"), group.Length == 0 ? "1" : group] = value;
            }
            return segment;
        }
    }

    /// <summary>A list of segments, e.g. the bank parameter data (BPD) of a contact.</summary>
    public partial class BACSegments : IEnumerable<BACSegment>
    {
        private readonly List<BACSegment> list = new List<BACSegment>();
        private int version;

        public int Count { get { return list.Count; } }
        public BACSegment this[int index] { get { return list[index]; } }
        public void Add(BACSegment segment) { list.Add(segment); }
        public void Clear() { list.Clear(); version = 0; }
        public IEnumerator<BACSegment> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }

        /// <summary>The BPD version: set by Load, else the one in the HIBPA segment.</summary>
        public int Version
        {
            get
            {
                if (version != 0)
                    return version;
                BACSegment hibpa = list.Find(s => s.Type == "HIBPA");
                object v = hibpa == null ? null : hibpa[BACDataElementsTypes.BPDVersion, 1];
                return v == null ? 0 : Convert.ToInt32(v, CultureInfo.InvariantCulture);
            }
            set { version = value; }
        }

        public BACSegment Find(Predicate<BACSegment> match) { return list.Find(match); }

        /// <summary>
        /// Loads segments from XML: &lt;Segments version="n"&gt;&lt;Segment type="HIUEBS" version="4"&gt;
        /// &lt;DE name="..." group="1" type="int|decimal|bool|date|string"&gt;value&lt;/DE&gt;...
        /// </summary>
        public void Load(Stream stream)
        {
            XmlDocument xml = new XmlDocument();
            xml.Load(stream);
            foreach (XmlElement seg in xml.DocumentElement.SelectNodes("Segment"))
                list.Add(BACSegment.FromXml(seg));
            int v;
            if (int.TryParse(xml.DocumentElement.GetAttribute("version"), out v))
                version = v;
        }
    }

    /// <summary>A status segment (HIRMG/HIRMS): return codes under the group ReturnCode.</summary>
    public partial class BACStatusSegment
    {
        public BACStatusSegment(BACSegment segment) { Segment = segment; }

        public BACSegment Segment { get; private set; }

        public IEnumerable<int> StatusCodes
        {
            get
            {
                int code;
                foreach (KeyValuePair<string[], object> e in Segment.Elements)
                    if (e.Key[1] == BACDataElementsTypes.ReturnCode && int.TryParse(Convert.ToString(e.Value), out code))
                        yield return code;
            }
        }

        public bool SeekStatusCode(int code)
        {
            foreach (int c in StatusCodes)
                if (c == code)
                    return true;
            return false;
        }
    }

    /// <summary>Serialises a segment to its text form.</summary>
    public partial class BACDataObject
    {
        private object source;
        public void ReadFromObject(object value) { source = value; }

        /// <summary>Writes the held object's content into the target object.</summary>
        public void WriteToObject(object target)
        {
            bool done = false;
            CopyTo(target, ref done);
            if (!done)
                throw new BACException("Cannot write " + (source == null ? "nothing" : source.GetType().Name) + " to " + target.GetType().Name, null);
        }

        partial void CopyTo(object target, ref bool done);

        public string GetString() { return source == null ? "" : source.ToString(); }
    }

    public enum BACFormatType { DataElement, DataElementGroup, Multipart, CHARFVAR, Numeric, Date, Amount }

    public partial class BACSyntaxElement
    {
        public string Name { get; set; }
        public BACFormatType Format { get; set; }
        public int MinLength { get; set; }
        public int MaxLength { get; set; }
    }

    public partial class BACSyntaxElements : List<BACSyntaxElement>
    {
        public BACSyntaxElement FindElementByName(string name) { return Find(e => e.Name == name); }
    }

    public partial class BACSyntaxSegment
    {
        public BACSyntaxSegment(string type, int version) { Type = type; Version = version; SyntaxElements = new BACSyntaxElements(); }
        public string Type { get; private set; }
        public int Version { get; private set; }
        public BACSyntaxElements SyntaxElements { get; private set; }
    }

    /// <summary>The library's segment syntax. The stand-in knows no element layouts: each segment is empty.</summary>
    public partial class BACSyntax
    {
        public BACSyntaxSegment FindSegment(string type, int version) { return new BACSyntaxSegment(type, version); }
    }
}
