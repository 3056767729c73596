// Stand-in for members the HtmlAgilityPack fork added to HtmlDocument and HtmlNode (Safe* selects,
// IsTanFormField, LoadWithTrace, GetRadioButtonName), as extensions over NuGet's HtmlAgilityPack.
// The Safe* members hand on to HtmlWebScraper's static ones. Compiled as source into the projects
// that use it.
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using HtmlAgilityPackExtensions;

namespace HtmlAgilityPack
{
    public static class HtmlForkExtensions
    {
        private static readonly ConditionalWeakTable<HtmlNode, object> tanFields = new ConditionalWeakTable<HtmlNode, object>();

        extension(HtmlNode node)
        {
            /// <summary>Marks an input as the page's TAN field (reported to the transport as "tan").</summary>
            public bool IsTanFormField
            {
                get { object v; return tanFields.TryGetValue(node, out v); }
                set { tanFields.Remove(node); if (value) tanFields.Add(node, true); }
            }
        }

        public static HtmlNode SafeSelectSingleNode(this HtmlNode node, string xpath) { return HtmlWebScraper.SafeSelectSingleNode(node, xpath); }
        public static HtmlNode SafeSelectSingleNode(this HtmlNode node, string xpath, string errorMessage) { return HtmlWebScraper.SafeSelectSingleNode(node, xpath, errorMessage); }
        public static HtmlNode SafeSelectSingleNode(this HtmlDocument doc, string xpath) { return HtmlWebScraper.SafeSelectSingleNode(doc, xpath); }
        public static HtmlNode SafeSelectSingleNode(this HtmlDocument doc, string xpath, string errorMessage) { return HtmlWebScraper.SafeSelectSingleNode(doc, xpath, errorMessage); }
        public static HtmlNodeCollection SafeSelectNodes(this HtmlNode node, string xpath) { return HtmlWebScraper.SafeSelectNodes(node, xpath); }
        public static HtmlNodeCollection SafeSelectNodes(this HtmlNode node, string xpath, string errorMessage) { return HtmlWebScraper.SafeSelectNodes(node, xpath, errorMessage); }
        public static HtmlNodeCollection SafeSelectNodes(this HtmlDocument doc, string xpath) { return HtmlWebScraper.SafeSelectNodes(doc, xpath); }
        public static HtmlNodeCollection SafeSelectNodes(this HtmlDocument doc, string xpath, string errorMessage) { return HtmlWebScraper.SafeSelectNodes(doc, xpath, errorMessage); }
        public static HtmlNode SafeGetElementById(this HtmlDocument doc, string id) { return HtmlWebScraper.SafeGetElementById(doc, id); }
        public static HtmlNode SafeGetElementById(this HtmlDocument doc, string id, string errorMessage) { return HtmlWebScraper.SafeGetElementById(doc, id, errorMessage); }

        /// <summary>The name of a radio button.</summary>
        public static string GetRadioButtonName(this HtmlNode node) { return node.GetAttributeValue("name", ""); }

        /// <summary>Loads a page and notes its content type in the trace buffer.</summary>
        public static void LoadWithTrace(this HtmlDocument doc, TextReader reader, string contentType, StringBuilder traceBuffer)
        {
            doc.Load(reader);
            if (traceBuffer != null)
                traceBuffer.Append("\r\nContent-Type = ").Append(contentType).Append("\r\n");
        }
    }
}
