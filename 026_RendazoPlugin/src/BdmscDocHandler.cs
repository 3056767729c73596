/*
 * Wraps an mshtml HTMLDocument and forwards page updates to DHtmlUtils helpers, always passing the
 * held document. These updates cover hidden-field values, element visibility, link targets,
 * status, title or error text and HTML, progress-bar width and running script. The document must
 * be supplied through the constructor or the Document property before any update call. Most
 * element-targeting methods swap an empty target name for a fixed default element name.
 */
using System.Collections.Generic;
using mshtml;

namespace Rendazo.Plugin
{
    public class BdmscDocHandler
    {
        //members
        HTMLDocument m_htmldoc;
        /// <summary>
        /// Keyed error entries, emptied whenever a new document is assigned through Document.
        /// </summary>
        private SortedList<string, string> m_errorList = new SortedList<string, string>();
        /// <summary>
        /// Both style strings start from the constants below and can be replaced through StyleError
        /// and StyleStatus.
        /// </summary>
        private string m_styleError = STYLE_DEFAULT_ERROR;
        private string m_styleStatus = STYLE_DEFAULT_STATUS;

        //const
        private const string STYLE_DEFAULT_STATUS = "color=black; font-weight: bold; text-align: center; white-space: wrap;";
        private const string STYLE_DEFAULT_ERROR = "color=red; font-weight: bold; text-align: center; white-space: wrap;";

        //Constructors
        public BdmscDocHandler() { }
        /// <summary>
        /// Binds the document that all later calls act on; the parameterless constructor leaves it
        /// null until Document is assigned.
        /// </summary>
        public BdmscDocHandler(HTMLDocument htmldoc)
        {
            m_htmldoc = htmldoc;
        }

        public void SetHiddenFieldValues(SortedList<string, string> hiddenFieldsList)
        {
            // A null or empty list is a no-op; otherwise pairs are applied in the SortedList's key
            // order.
            if ((hiddenFieldsList != null) && (hiddenFieldsList.Count > 0))
            {
                foreach (KeyValuePair<string,string> keyValuePair in hiddenFieldsList)
                {
                    SetHiddenFieldValue(keyValuePair.Key, keyValuePair.Value);
                }
            }
        }

        public void SetHiddenFieldValue(string fieldName, string fieldValue)
        {
            // Empty names or values are skipped, so this method cannot write an empty value into a
            // field.
            if (string.IsNullOrEmpty(fieldName) || string.IsNullOrEmpty(fieldValue))
            {
                return;
            }

            // Writes the named element's "value" attribute.
            DHtmlUtils.SetElementValue(m_htmldoc, fieldName, "value", fieldValue);
        }

        public void ResetInputElementsColor()
        {
            // An empty colour string is passed to reset the background of the document's input
            // elements.
            DHtmlUtils.SetInputElementsBgColor(m_htmldoc, string.Empty);
        }

        public string InvokeScript(string scriptCode, ScriptType scriptType)
        {
            // JScript and VBScript are matched explicitly; any other ScriptType value falls
            // through to InvokeJavaScript, and the helper's string result is returned unchanged.
            switch (scriptType)
            {

                case ScriptType.JScript:
                    return DHtmlUtils.InvokeJScript(m_htmldoc, scriptCode);
                case ScriptType.VBScript:
                    return DHtmlUtils.InvokeVBScript(m_htmldoc, scriptCode);
                default:
                    return DHtmlUtils.InvokeJavaScript(m_htmldoc, scriptCode);
            }
            
        }

        public void HideElement(string targetName)
        {
            // Only the last flag differs from ShowElement: false here, true there.
            DHtmlUtils.SetVisibility(m_htmldoc, targetName, true, false);
        }

        public void ShowElement(string targetName)
        {
            DHtmlUtils.SetVisibility(m_htmldoc, targetName, true, true);
        }

        public void SetLinkTarget(string linkTarget, string targetName)
        {
            // Only an exact empty string is replaced; a null target name is passed on as null. For
            // example, SetLinkTarget(url, "") targets "targetlink".
            if (targetName == string.Empty)
                targetName = "targetlink";

            DHtmlUtils.SetLink(m_htmldoc, linkTarget, targetName);
        }

        public void SetStatusText(string statusText, string targetName)
        {
            if (targetName == string.Empty)
                targetName = "status";

            // The final false flag is the only argument difference from SetStatusHtml and
            // SetErrorHtml, which pass true.
            DHtmlUtils.SetText(m_htmldoc, statusText, targetName, null, false);
        }

        public void SetMainTitle(string titleText, string targetName)
        {
            if (targetName == string.Empty)
                targetName = "ID_PRODUCT_INFO";

            DHtmlUtils.SetText(m_htmldoc, titleText, targetName, null, false);

        }

        /// <summary>
        /// The unsigned type rules out negative widths; values above 100 are not checked here.
        /// </summary>
        public void SetProgressBar(uint widthInPercent, string targetName)
        {
            if (targetName == string.Empty)
                targetName = "progress";

            DHtmlUtils.SetWidthInPercent(m_htmldoc, widthInPercent, targetName);
        }

        public void SetErrorText(string statusText, string targetName)
        {
            // Shares the "status" default with SetStatusText, so error and status messages
            // overwrite each other in one element unless a separate target is given.
            if (targetName == string.Empty)
                targetName = "status";

            DHtmlUtils.SetText(m_htmldoc, statusText, targetName, null, false);
        }

        public void SetStatusHtml(string statusHtml, string targetName)
        {
            if (targetName == string.Empty)
                targetName = "status";

            DHtmlUtils.SetText(m_htmldoc, statusHtml, targetName, null, true);

        }

        public void SetErrorHtml(string errorHtml, string targetName)
        {
            if (targetName == string.Empty)
                targetName = "status";

            DHtmlUtils.SetText(m_htmldoc, errorHtml, targetName, null, true);

        }

        //////////////////////////////////////////////
        //////////////////////////// Properties

        public string StyleError
        {
            get { return m_styleError; }
            set { m_styleError = value; }
        }

        public string StyleStatus
        {
            get { return m_styleStatus; }
            set { m_styleStatus = value; }
        }

        public HTMLDocument Document
        {
            get { return m_htmldoc; }
            set
            {
                // Errors are cleared before the swap so entries gathered for the previous page do
                // not carry over.
                this.m_errorList.Clear();
                m_htmldoc = value;
            }
        }
    }
}
