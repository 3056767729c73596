// Stand-in for the Microsoft.mshtml interop assembly (the IE DOM over COM): the interfaces and
// members this project calls, implemented by the DOM classes in Dom.cs.
using System.Collections;

namespace mshtml
{
    public interface IHTMLDocument { }

    public interface IHTMLDocument2 : IHTMLDocument
    {
        string readyState { get; }
        IHTMLLocation location { get; }
        IHTMLElement body { get; }
        bool queryCommandEnabled(string cmdID);
    }

    public interface DispHTMLDocument : IHTMLDocument2
    {
        IHTMLElementCollection all { get; }
        IHTMLElementCollection forms { get; }
        IHTMLWindow2 parentWindow { get; }
        IHTMLElement getElementById(string v);
        IHTMLElementCollection getElementsByName(string v);
        IHTMLElement createElement(string eTag);
    }

    public interface HTMLDocument : DispHTMLDocument { }

    public interface IHTMLLocation
    {
        string href { get; }
        string protocol { get; }
    }

    public interface IHTMLEventObj { }

    public interface IHTMLWindow2
    {
        IHTMLEventObj @event { get; }
        object execScript(string code, string language);
    }

    public interface DispHTMLWindow2 : IHTMLWindow2 { }

    public interface HTMLWindow2 : DispHTMLWindow2 { }

    public interface IHTMLStyle
    {
        string cssText { get; set; }
        object width { get; set; }
        string display { get; set; }
        string cursor { get; set; }
        object backgroundColor { get; set; }
    }

    public interface IHTMLElement
    {
        string id { get; set; }
        string innerHTML { get; set; }
        string innerText { get; set; }
        string outerHTML { get; }
        IHTMLElement parentElement { get; }
        IHTMLStyle style { get; }
        object all { get; }
        object getAttribute(string strAttributeName, int lFlags);
        void setAttribute(string strAttributeName, object AttributeValue, int lFlags);
        void click();
        void scrollIntoView(object varargStart);
    }

    public interface IHTMLDOMNode
    {
        IHTMLDOMNode appendChild(IHTMLDOMNode newChild);
    }

    public interface IHTMLElementCollection : IEnumerable
    {
        int length { get; }
        object item(object name, object index);
    }

    public interface IHTMLFormElement
    {
        string action { get; set; }
        string target { get; set; }
        string method { get; set; }
        string name { get; set; }
        int length { get; }
        object item(object name, object index);
        void submit();
    }

    public interface IHTMLInputElement
    {
        string type { get; set; }
        string name { get; set; }
        string value { get; set; }
        bool disabled { get; set; }
        IHTMLFormElement form { get; }
    }

    public interface IHTMLSelectElement
    {
        int length { get; }
        int selectedIndex { get; set; }
        bool multiple { get; set; }
        object item(object name, object index);
    }

    public interface IHTMLOptionElement
    {
        bool selected { get; set; }
        bool defaultSelected { get; set; }
        string text { get; set; }
        int index { get; }
    }

    public interface IHTMLAnchorElement
    {
        string href { get; set; }
    }

    public interface IHTMLBodyElement
    {
        object onload { get; set; }
    }
}
