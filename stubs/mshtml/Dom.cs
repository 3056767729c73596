// Stand-in for the Microsoft.mshtml interop assembly (the IE DOM over COM): the document and element
// classes, a DOM over HtmlAgilityPack. It parses, reads and edits the page and builds form posts;
// it runs no script and renders nothing. The objects are MarshalByRefObjects so that a document can
// be handed to a plug-in in another AppDomain, as IE's COM objects could.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using HtmlAgilityPack;

namespace mshtml
{
    /// <summary>Raised when the page asks to go elsewhere (form submit, link click).</summary>
    public delegate void HTMLNavigateHandler(string url, string targetFrame, byte[] postData, string headers);

    public class HTMLDocumentClass : MarshalByRefObject, HTMLDocument
    {
        private readonly HtmlDocument m_doc = new HtmlDocument();
        private readonly Dictionary<HtmlNode, HTMLElementClass> m_wrappers = new Dictionary<HtmlNode, HTMLElementClass>();
        private readonly HTMLWindow2Class m_window = new HTMLWindow2Class();
        private string m_url = "about:blank";
        private string m_readyState = "uninitialized";

        public event HTMLNavigateHandler NavigateRequested;

        static HTMLDocumentClass()
        {
            // IE nests option text and form controls inside their elements, and keeps an XML data
            // island (<xml>) as its source text.
            HtmlNode.ElementsFlags.Remove("option");
            HtmlNode.ElementsFlags["form"] = HtmlElementFlag.CanOverlap;
            HtmlNode.ElementsFlags["xml"] = HtmlElementFlag.CData;
        }

        public HTMLDocumentClass() { }

        public HTMLDocumentClass(string html, string url)
        {
            Load(html, url);
        }

        public void Load(string html, string url)
        {
            m_wrappers.Clear();
            m_doc.LoadHtml(html ?? string.Empty);
            m_url = string.IsNullOrEmpty(url) ? "about:blank" : url;
            m_readyState = "complete";
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public string readyState { get { return m_readyState; } }
        public IHTMLLocation location { get { return new HTMLLocationClass(m_url); } }
        public IHTMLWindow2 parentWindow { get { return m_window; } }

        public string title
        {
            get
            {
                HtmlNode node = m_doc.DocumentNode.Descendants("title").FirstOrDefault();
                return node == null ? string.Empty : HtmlEntity.DeEntitize(node.InnerText).Trim();
            }
        }

        public IHTMLElement body
        {
            get { return Wrap(m_doc.DocumentNode.Descendants("body").FirstOrDefault() ?? m_doc.DocumentNode); }
        }

        public IHTMLElementCollection all { get { return Collect(m_doc.DocumentNode.Descendants()); } }
        public IHTMLElementCollection forms { get { return Collect(m_doc.DocumentNode.Descendants("form")); } }

        public bool queryCommandEnabled(string cmdID)
        {
            // Nothing is ever selected, so no edit command can run.
            return false;
        }

        public IHTMLElement getElementById(string v)
        {
            // IE of this code's time matched the name attribute as well as the id.
            return Wrap(m_doc.DocumentNode.Descendants().FirstOrDefault(n => n.NodeType == HtmlNodeType.Element &&
                (n.GetAttributeValue("id", null) == v || n.GetAttributeValue("name", null) == v)));
        }

        public IHTMLElementCollection getElementsByName(string v)
        {
            return Collect(m_doc.DocumentNode.Descendants().Where(n => n.GetAttributeValue("name", null) == v));
        }

        public IHTMLElement createElement(string eTag)
        {
            return Wrap(m_doc.CreateElement(eTag));
        }

        /// <summary>The page's HTML as it stands now.</summary>
        public string DocumentHtml { get { return m_doc.DocumentNode.OuterHtml; } }

        internal HTMLElementCollectionClass Collect(IEnumerable<HtmlNode> nodes)
        {
            return new HTMLElementCollectionClass(nodes.Where(n => n.NodeType == HtmlNodeType.Element).Select(Wrap));
        }

        internal HTMLElementClass Wrap(HtmlNode node)
        {
            if (node == null)
            {
                return null;
            }
            HTMLElementClass element;
            if (!m_wrappers.TryGetValue(node, out element))
            {
                switch (node.Name)
                {
                    case "input": element = new HTMLInputElementClass(); break;
                    case "form": element = new HTMLFormElementClass(); break;
                    case "select": element = new HTMLSelectElementClass(); break;
                    case "option": element = new HTMLOptionElementClass(); break;
                    case "a": element = new HTMLAnchorElementClass(); break;
                    case "body": case "#document": element = new HTMLBodyClass(); break;
                    default: element = new HTMLElementClass(); break;
                }
                element.Attach(this, node);
                m_wrappers[node] = element;
            }
            return element;
        }

        internal string Resolve(string href)
        {
            Uri baseUri, uri;
            if (Uri.TryCreate(m_url, UriKind.Absolute, out baseUri) && Uri.TryCreate(baseUri, href ?? string.Empty, out uri))
            {
                return uri.AbsoluteUri;
            }
            return href;
        }

        internal void RequestNavigate(string url, string target, byte[] postData, string headers)
        {
            HTMLNavigateHandler handler = NavigateRequested;
            if (handler != null)
            {
                handler(Resolve(url), target, postData, headers);
            }
        }
    }

    public class HTMLElementClass : MarshalByRefObject, IHTMLElement, IHTMLDOMNode
    {
        private static readonly string[] BoolAttributes = { "checked", "disabled", "selected", "readonly", "multiple" };

        internal HTMLDocumentClass Doc;
        internal HtmlNode Node;

        internal virtual void Attach(HTMLDocumentClass doc, HtmlNode node)
        {
            Doc = doc;
            Node = node;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public string id
        {
            get { return Attr("id"); }
            set { SetAttr("id", value); }
        }

        public string innerHTML
        {
            get { return Node.InnerHtml; }
            set { Node.InnerHtml = value ?? string.Empty; }
        }

        public string innerText
        {
            get { return HtmlEntity.DeEntitize(Node.InnerText); }
            set
            {
                Node.RemoveAllChildren();
                Node.AppendChild(Node.OwnerDocument.CreateTextNode(Encode(value ?? string.Empty)));
            }
        }

        public string outerHTML { get { return Node.OuterHtml; } }

        public IHTMLElement parentElement
        {
            get { return Node.ParentNode == null || Node.ParentNode.NodeType != HtmlNodeType.Element ? null : Doc.Wrap(Node.ParentNode); }
        }

        public IHTMLStyle style { get { return new HTMLStyleClass(this); } }

        public object all { get { return Doc.Collect(Node.Descendants()); } }

        public virtual object getAttribute(string strAttributeName, int lFlags)
        {
            string name = strAttributeName.ToLowerInvariant();
            if (BoolAttributes.Contains(name))
            {
                return Node.Attributes[name] != null;
            }
            return Attr(name);
        }

        public virtual void setAttribute(string strAttributeName, object AttributeValue, int lFlags)
        {
            string name = strAttributeName.ToLowerInvariant();
            if (BoolAttributes.Contains(name))
            {
                SetFlag(name, AttributeValue is bool ? (bool)AttributeValue : !string.IsNullOrEmpty(Convert.ToString(AttributeValue)));
            }
            else
            {
                SetAttr(name, Convert.ToString(AttributeValue));
            }
        }

        public virtual void click() { }

        public void scrollIntoView(object varargStart) { }

        public IHTMLDOMNode appendChild(IHTMLDOMNode newChild)
        {
            Node.AppendChild(((HTMLElementClass)newChild).Node);
            return newChild;
        }

        internal string Attr(string name)
        {
            HtmlAttribute attr = Node.Attributes[name];
            return attr == null ? null : HtmlEntity.DeEntitize(attr.Value);
        }

        internal void SetAttr(string name, string value)
        {
            Node.SetAttributeValue(name, Encode(value ?? string.Empty));
        }

        internal virtual void SetFlag(string name, bool on)
        {
            if (on)
            {
                Node.SetAttributeValue(name, name);
            }
            else
            {
                Node.Attributes.Remove(name);
            }
        }

        internal HTMLFormElementClass Form
        {
            get
            {
                HtmlNode form = Node.Ancestors("form").FirstOrDefault();
                return form == null ? null : (HTMLFormElementClass)Doc.Wrap(form);
            }
        }

        private static string Encode(string value)
        {
            return value.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
        }
    }

    public class HTMLInputElementClass : HTMLElementClass, IHTMLInputElement
    {
        public string type
        {
            get { return (Attr("type") ?? "text").ToLowerInvariant(); }
            set { SetAttr("type", value); }
        }

        public string name
        {
            get { return Attr("name"); }
            set { SetAttr("name", value); }
        }

        public string value
        {
            get { return Attr("value") ?? (type == "checkbox" || type == "radio" ? "on" : string.Empty); }
            set { SetAttr("value", value); }
        }

        public bool disabled
        {
            get { return (bool)getAttribute("disabled", 0); }
            set { SetFlag("disabled", value); }
        }

        public bool @checked
        {
            get { return (bool)getAttribute("checked", 0); }
            set { SetFlag("checked", value); }
        }

        public IHTMLFormElement form { get { return Form; } }

        public override object getAttribute(string strAttributeName, int lFlags)
        {
            return strAttributeName.ToLowerInvariant() == "value" ? value : base.getAttribute(strAttributeName, lFlags);
        }

        internal override void SetFlag(string flag, bool on)
        {
            base.SetFlag(flag, on);
            if (flag == "checked" && on && type == "radio")
            {
                // Checking a radio button clears the others of its group.
                HtmlNode scope = Form != null ? Form.Node : Node.OwnerDocument.DocumentNode;
                foreach (HtmlNode other in scope.Descendants("input"))
                {
                    if (other != Node && other.GetAttributeValue("name", null) == name &&
                        string.Equals(other.GetAttributeValue("type", null), "radio", StringComparison.OrdinalIgnoreCase))
                    {
                        other.Attributes.Remove("checked");
                    }
                }
            }
        }

        public override void click()
        {
            if (disabled)
            {
                return;
            }
            switch (type)
            {
                case "checkbox": @checked = !@checked; break;
                case "radio": @checked = true; break;
                case "submit":
                case "image":
                    if (Form != null)
                    {
                        Form.Submit(this);
                    }
                    break;
            }
        }
    }

    public class HTMLFormElementClass : HTMLElementClass, IHTMLFormElement
    {
        private static readonly string[] ControlTags = { "input", "select", "textarea", "button" };

        public string action
        {
            get { return Attr("action") ?? string.Empty; }
            set { SetAttr("action", value); }
        }

        public string target
        {
            get { return Attr("target") ?? string.Empty; }
            set { SetAttr("target", value); }
        }

        public string method
        {
            get { return (Attr("method") ?? "get").ToLowerInvariant(); }
            set { SetAttr("method", value); }
        }

        public string name
        {
            get { return Attr("name"); }
            set { SetAttr("name", value); }
        }

        private List<HTMLElementClass> Controls
        {
            get { return Node.Descendants().Where(n => ControlTags.Contains(n.Name)).Select(Doc.Wrap).ToList(); }
        }

        public int length { get { return Controls.Count; } }

        public object item(object name, object index)
        {
            return HTMLElementCollectionClass.Item(Controls, name, index);
        }

        public void submit()
        {
            Submit(null);
        }

        /// <summary>Builds the form data set (application/x-www-form-urlencoded) and asks to navigate.</summary>
        internal void Submit(HTMLInputElementClass submitter)
        {
            List<string> pairs = new List<string>();
            foreach (HTMLElementClass control in Controls)
            {
                string controlName = control.Attr("name");
                if (string.IsNullOrEmpty(controlName) || control.Node.Attributes["disabled"] != null)
                {
                    continue;
                }
                HTMLInputElementClass input = control as HTMLInputElementClass;
                HTMLSelectElementClass select = control as HTMLSelectElementClass;
                if (input != null)
                {
                    string t = input.type;
                    if ((t == "submit" || t == "image") && input != submitter || t == "button" || t == "reset" || t == "file" ||
                        (t == "checkbox" || t == "radio") && !input.@checked)
                    {
                        continue;
                    }
                    pairs.Add(Pair(controlName, input.value));
                }
                else if (select != null)
                {
                    pairs.AddRange(select.SelectedOptions.Select(o => Pair(controlName, o.value)));
                }
                else if (control.Node.Name == "textarea")
                {
                    pairs.Add(Pair(controlName, control.innerText));
                }
            }
            string data = string.Join("&", pairs.ToArray());
            if (method == "post")
            {
                Doc.RequestNavigate(action, target, Encoding.UTF8.GetBytes(data), "Content-Type: application/x-www-form-urlencoded\r\n");
            }
            else
            {
                string url = action.Split('#')[0];
                Doc.RequestNavigate(url.Split('?')[0] + "?" + data, target, null, null);
            }
        }

        private static string Pair(string key, string value)
        {
            return WebUtility.UrlEncode(key) + "=" + WebUtility.UrlEncode(value ?? string.Empty);
        }
    }

    public class HTMLSelectElementClass : HTMLElementClass, IHTMLSelectElement
    {
        internal List<HTMLOptionElementClass> Options
        {
            get { return Node.Descendants("option").Select(n => (HTMLOptionElementClass)Doc.Wrap(n)).ToList(); }
        }

        internal IEnumerable<HTMLOptionElementClass> SelectedOptions
        {
            get
            {
                List<HTMLOptionElementClass> options = Options;
                List<HTMLOptionElementClass> selected = options.Where(o => o.selected).ToList();
                // A single-choice list with nothing marked shows, and sends, its first option.
                return selected.Count == 0 && !multiple ? options.Take(1) : selected;
            }
        }

        public int length { get { return Options.Count; } }

        public bool multiple
        {
            get { return (bool)getAttribute("multiple", 0); }
            set { SetFlag("multiple", value); }
        }

        public int selectedIndex
        {
            get
            {
                HTMLOptionElementClass first = SelectedOptions.FirstOrDefault();
                return first == null ? -1 : first.index;
            }
            set
            {
                List<HTMLOptionElementClass> options = Options;
                for (int i = 0; i < options.Count; i++)
                {
                    options[i].SetFlag("selected", i == value);
                }
            }
        }

        public object item(object name, object index)
        {
            return HTMLElementCollectionClass.Item(Options.Cast<HTMLElementClass>().ToList(), name, index);
        }
    }

    public class HTMLOptionElementClass : HTMLElementClass, IHTMLOptionElement
    {
        private bool m_defaultSelected;

        internal override void Attach(HTMLDocumentClass doc, HtmlNode node)
        {
            base.Attach(doc, node);
            m_defaultSelected = node.Attributes["selected"] != null;
        }

        private HTMLSelectElementClass Select
        {
            get
            {
                HtmlNode select = Node.Ancestors("select").FirstOrDefault();
                return select == null ? null : (HTMLSelectElementClass)Doc.Wrap(select);
            }
        }

        public bool selected
        {
            get { return Node.Attributes["selected"] != null; }
            set { SetFlag("selected", value); }
        }

        public bool defaultSelected
        {
            get { return m_defaultSelected; }
            set { m_defaultSelected = value; }
        }

        public string text
        {
            get { return innerText.Trim(); }
            set { innerText = value; }
        }

        public string value
        {
            get { return Attr("value") ?? text; }
            set { SetAttr("value", value); }
        }

        public int index { get { return Select == null ? 0 : Select.Options.IndexOf(this); } }

        internal override void SetFlag(string flag, bool on)
        {
            HTMLSelectElementClass select = Select;
            if (flag == "selected" && on && select != null && !select.multiple)
            {
                // A single-choice list holds one selected option.
                select.Options.ForEach(o => o.Node.Attributes.Remove("selected"));
            }
            base.SetFlag(flag, on);
        }
    }

    public class HTMLAnchorElementClass : HTMLElementClass, IHTMLAnchorElement
    {
        public string href
        {
            get { return Doc.Resolve(Attr("href") ?? string.Empty); }
            set { SetAttr("href", value); }
        }

        public override void click()
        {
            string link = Attr("href");
            if (!string.IsNullOrEmpty(link) && !link.StartsWith("javascript:", StringComparison.OrdinalIgnoreCase))
            {
                Doc.RequestNavigate(link, Attr("target"), null, null);
            }
        }
    }

    public class HTMLBodyClass : HTMLElementClass, IHTMLBodyElement
    {
        public object onload
        {
            get { return Node.NodeType == HtmlNodeType.Element ? Attr("onload") : null; }
            set { SetAttr("onload", Convert.ToString(value)); }
        }
    }

    public class HTMLElementCollectionClass : MarshalByRefObject, IHTMLElementCollection
    {
        private readonly List<HTMLElementClass> m_items;

        internal HTMLElementCollectionClass(IEnumerable<HTMLElementClass> items)
        {
            m_items = items.ToList();
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public int length { get { return m_items.Count; } }

        public object item(object name, object index)
        {
            return Item(m_items, name, index);
        }

        public IEnumerator GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        /// <summary>item(number) is by position; item(text) by id or name, a collection where several match
        /// unless index picks one.</summary>
        internal static object Item(List<HTMLElementClass> items, object name, object index)
        {
            if (name is int)
            {
                int i = (int)name;
                return i >= 0 && i < items.Count ? items[i] : null;
            }
            string key = Convert.ToString(name);
            List<HTMLElementClass> found = items.Where(e => e.Attr("id") == key || e.Attr("name") == key).ToList();
            if (index is int)
            {
                int i = (int)index;
                return i >= 0 && i < found.Count ? found[i] : null;
            }
            return found.Count == 0 ? null : found.Count == 1 ? (object)found[0] : new HTMLElementCollectionClass(found);
        }
    }

    public class HTMLStyleClass : MarshalByRefObject, IHTMLStyle
    {
        private readonly HTMLElementClass m_element;

        internal HTMLStyleClass(HTMLElementClass element)
        {
            m_element = element;
        }

        public string cssText
        {
            get { return m_element.Attr("style") ?? string.Empty; }
            set { m_element.SetAttr("style", value); }
        }

        public object width { get { return Get("width"); } set { Set("width", value); } }
        public string display { get { return Get("display"); } set { Set("display", value); } }
        public string cursor { get { return Get("cursor"); } set { Set("cursor", value); } }
        public object backgroundColor { get { return Get("background-color"); } set { Set("background-color", value); } }

        private List<KeyValuePair<string, string>> Declarations
        {
            get
            {
                return cssText.Split(';').Select(d => d.Split(new[] { ':' }, 2)).Where(p => p.Length == 2)
                    .Select(p => new KeyValuePair<string, string>(p[0].Trim().ToLowerInvariant(), p[1].Trim())).ToList();
            }
        }

        private string Get(string property)
        {
            return Declarations.Where(d => d.Key == property).Select(d => d.Value).LastOrDefault() ?? string.Empty;
        }

        private void Set(string property, object value)
        {
            List<KeyValuePair<string, string>> declarations = Declarations.Where(d => d.Key != property).ToList();
            string text = Convert.ToString(value);
            if (!string.IsNullOrEmpty(text))
            {
                declarations.Add(new KeyValuePair<string, string>(property, text));
            }
            cssText = string.Join("; ", declarations.Select(d => d.Key + ": " + d.Value).ToArray());
        }
    }

    public class HTMLLocationClass : MarshalByRefObject, IHTMLLocation
    {
        private readonly string m_href;

        internal HTMLLocationClass(string href)
        {
            m_href = href;
        }

        public string href { get { return m_href; } }

        public string protocol
        {
            get
            {
                Uri uri;
                return Uri.TryCreate(m_href, UriKind.Absolute, out uri) ? uri.Scheme + ":" : string.Empty;
            }
        }

        public override string ToString()
        {
            return m_href;
        }
    }

    /// <summary>The page's window. There is no script engine: no event is ever current and
    /// execScript refuses.</summary>
    public class HTMLWindow2Class : MarshalByRefObject, HTMLWindow2
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public IHTMLEventObj @event { get { return null; } }

        public object execScript(string code, string language)
        {
            throw new NotSupportedException("The page runs no script.");
        }
    }
}
