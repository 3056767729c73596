/*
 * Exposes a COM-visible object whose default dispatch member, Call, reads the current event object
 * from the document's parent window and passes it to Handler, which must be assigned before any
 * call.
 */
using mshtml;
using Rendazo.Plugin;
using System.Runtime.InteropServices;

namespace Rendazo.Zalbenix.DHtml
{
    [ComVisible(true)]
    public class DHTMLEventHandler
    {
        #region Public-Members

        public HTMLDocument Document;
        public DHTMLEvent Handler;

        #endregion

        #region Constructors-and-Factories

        public DHTMLEventHandler(HTMLDocument doc)
        {
            Document = doc;
        }

        #endregion
        #region Public-Methods

        [DispIdAttribute(0)]
        public void Call()
        {
            Handler(((DispHTMLDocument)Document).parentWindow.@event);
        }

        #endregion

    }
}
