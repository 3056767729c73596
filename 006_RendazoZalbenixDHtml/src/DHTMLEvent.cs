using mshtml;

namespace Rendazo.Zalbenix.DHtml
{
    /// <summary>
    /// This delegate is used for raising Dhtml Events.
    /// </summary>
    public delegate void DHTMLEvent(IHTMLEventObj e);
}
