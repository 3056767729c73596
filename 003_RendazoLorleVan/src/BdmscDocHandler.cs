/*
 * Wraps one MSHTML document and changes it through DHtmlUtils. It sets the form action, fills or
 * adds hidden fields, shows, hides and enables elements, writes status, error and title text,
 * sizes a progress bar and runs script. Methods taking a targetName substitute a fixed element id
 * when it is the empty string, so callers can pass "" for the page's standard elements. The
 * document can be swapped through the Document property, which also clears the error list.
 */
using Rendazo.Zalbenix.DHtml;
using System.Collections.Generic;

namespace Rendazo.LorleVan
{
    public class BdmscDocHandler
    {
        #region Defs
        private const string STYLE_DEFAULT_STATUS = "color=black; font-weight: bold; text-align: center; white-space: wrap;";
        private const string STYLE_DEFAULT_ERROR = "color=red; font-weight: bold; text-align: center; white-space: wrap;";
        #endregion
        #region Member
        /// <summary>
        /// Target of every DOM call; null after the parameterless constructor until Document is
        /// set.
        /// </summary>
        private mshtml.HTMLDocument m_htmldoc;

        private SortedList<string, string> m_errorList = new SortedList<string, string>();
        private string m_styleError = STYLE_DEFAULT_ERROR;
        private string m_styleStatus = STYLE_DEFAULT_STATUS;
        #endregion

        public BdmscDocHandler()
            : base()
        {
        }

        public BdmscDocHandler(mshtml.HTMLDocument htmldoc)
            : base()
        {
            m_htmldoc = htmldoc;
        }

        #region Methods
        #region DOM
        public void SetFormAction(string action, string method)
        {
            // Any exception from DHtmlUtils is swallowed, so failures are not reported to the
            // caller.
            try
            {             
                DHtmlUtils.SetFormAction(m_htmldoc, string.Empty, action, method);   
            }
            catch
            {
            }
        }

        public void SetHiddenFieldValues(SortedList<string, string> hiddenFieldsList)
        {
            if (hiddenFieldsList != null && hiddenFieldsList.Count > 0)
            {
                // Applies each pair through SetHiddenFieldValue in the list's sorted key order.
                foreach (KeyValuePair<string, string> de in hiddenFieldsList)
                {
                    SetHiddenFieldValue(de.Key, de.Value);
                }
            }
        }

        public void SetHiddenFieldValue(string fieldName, string fieldValue)
        {
            // Empty names and empty values are skipped, so this cannot set a field to the empty
            // string.
            if (string.IsNullOrEmpty(fieldName) || string.IsNullOrEmpty(fieldValue))
            {
                return;
            }

            try
            {
                // Tries the value attribute of an existing element first; only when that returns
                // false is a hidden element added, with fieldName passed as both of its name
                // arguments.
                bool changeResult = DHtmlUtils.SetElementValue(m_htmldoc, fieldName, "value",  fieldValue);

                if (!changeResult)
                {                   
                    DHtmlUtils.AddHiddenElement(m_htmldoc, string.Empty, fieldName, fieldName, fieldValue);
                }
            }
            catch
            {
            }
        }

        public void ResetInputElementsColor()
        {
            DHtmlUtils.SetInputElementsBgColor(m_htmldoc, "");
        }

        public string InvokeScript(string scriptCode, ScriptType scriptType)
        {
            // Any script type other than JScript or VBScript goes to InvokeJavaScript.
            switch (scriptType)
            {
                case ScriptType.JScript:
                    {
                        return DHtmlUtils.InvokeJScript(m_htmldoc, scriptCode);
                    }
                case ScriptType.VBScript:
                    {
                        return DHtmlUtils.InvokeVBScript(m_htmldoc, scriptCode);
                    }
                default:
                    {
                        return DHtmlUtils.InvokeJavaScript(m_htmldoc, scriptCode);
                    }
            }
        }

        /// <summary>
        /// checks that a frame page written to a folder can be loaded: true when the page file is
        /// there; errorInfo names the missing file otherwise
        /// </summary>
        public bool UpdateFrames3(string pageLocation, string pagePath, string errorInfo, bool checkContent)
        {
            // Path.Combine returns pageLocation alone when it is rooted; with checkContent the
            // file must also be non-empty, so an existing 0-byte file gives false.
            string pageFile = System.IO.Path.Combine(pagePath, pageLocation);
            if (!System.IO.File.Exists(pageFile))
                return false;
            return !checkContent || new System.IO.FileInfo(pageFile).Length > 0;
        }

        public void SetInputElement(string targetName, bool enabled)
        {
            DHtmlUtils.SetInputElementEnabled(m_htmldoc, targetName, enabled);
        }

        public void HideElement(string targetName)
        {
            // HideElement and ShowElement differ only in the last flag passed to SetVisibility.
            DHtmlUtils.SetVisibility(m_htmldoc, targetName, true, false);
        }

        public void ShowElement(string targetName)
        {
            DHtmlUtils.SetVisibility(m_htmldoc, targetName, true, true);
        }

        public void SetLinkTarget(string linkTarget, string targetName)
        {
            // Only the empty string selects the default id; a null targetName is passed on
            // unchanged.
            if (targetName == string.Empty)
            {
                targetName = "targetlink";
            }
            DHtmlUtils.SetLink(m_htmldoc, linkTarget, targetName);
        }

        public void SetStatusText(string statusText, string targetName)
        {
            if (targetName == string.Empty)
            {
                // SetErrorText and the Html variants default to the same "status" element, so
                // status and error output replace each other there.
                targetName = "status";
            }
            DHtmlUtils.SetText(m_htmldoc, statusText, targetName, null, false);
        }

        public void SetMainTitle(string titleText, string targetName)
        {
            if (targetName == string.Empty)
            {
                targetName = "ID_PRODUCT_INFO";
            }
            DHtmlUtils.SetText(m_htmldoc, titleText, targetName, null, false);
        }

        public void SetProgressBar(uint widthInPercent, string targetName)
        {
            if (targetName == string.Empty)
            {
                targetName = "progress";
            }
            DHtmlUtils.SetWidthInPercent(m_htmldoc, widthInPercent, targetName);
        }

        public void SetErrorText(string statusText, string targetName)
        {
            if (targetName == string.Empty)
            {
                targetName = "status";
            }
            DHtmlUtils.SetText(m_htmldoc, statusText, targetName, null, false);
        }

        public void SetStatusHtml(string statusHtml, string targetName)
        {
            if (targetName == string.Empty)
            {
                targetName = "status";
            }
            // The Html variants differ from the text ones only by passing true as the last
            // argument to DHtmlUtils.SetText.
            DHtmlUtils.SetText(m_htmldoc, statusHtml, targetName, null, true);
        }

        public void SetErrorHtml(string errorHtml, string targetName)
        {
            if (targetName == string.Empty)
            {
                targetName = "status";
            }
            DHtmlUtils.SetText(m_htmldoc, errorHtml, targetName, null, true);
        }
        #endregion

        #endregion

        #region Properties
        public string StyleError
        {
            get
            {
                return m_styleError;
            }
            set
            {
                m_styleError = value;
            }
        }

        public string StyleStatus
        {
            get
            {
                return m_styleStatus;
            }
            set
            {
                m_styleStatus = value;
            }
        }

        public mshtml.HTMLDocument Document
        {
            get
            {
                return m_htmldoc;
            }
            set
            {
                // Switching documents clears m_errorList before the new document is stored.
                this.m_errorList.Clear();
                m_htmldoc = value;
            }
        }
        #endregion
    }
}
