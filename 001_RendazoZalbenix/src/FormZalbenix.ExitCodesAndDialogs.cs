using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using mshtml;
using Rendazo.LansaLin;
using Rendazo.LorleVan;
using Rendazo.Zalbenix.Dialogs;
using Rendazo.Plugin;

namespace Rendazo.Zalbenix
{
    /// <summary>
    /// Members of the form that its other pieces call: exit codes, wait dialog, page location,
    /// embedded xml, captions and messages, clean up.
    /// </summary>
    public partial class FormZalbenix : Form
    {
        private const string EMBEDDED_XML_ID = "metasystem";

        #region exit codes

        private void ResetExitCode()
        {
            m_exitCodes.Clear();
            Environment.ExitCode = ExitCodeInfo.EXIT_CODE_NOTHING;
        }

        /// <summary>
        /// the last code set is the program's exit code; all are kept for the log
        /// </summary>
        private void SetExitCode(ErrorInfoTypeEnum errorType, int exitCode)
        {
            m_exitCodes.Push(exitCode);
            Environment.ExitCode = exitCode;
            WriteLog(string.Format("Set ExitCode: {0} [{1}]", exitCode, errorType));
        }

        #endregion

        #region wait dialog, captions, messages

        private void ShowWaitDlg(uint monitorNo)
        {
            if (!m_showWaitDlg)
                return;
            DlgWaitManager.SetParams(m_debug, m_debug_time, LogfileWriter);
            DlgWaitManager.ShowWaitDlg(null, true, monitorNo);
        }

        private void CloseWaitDlg(uint secondsToClose)
        {
            DlgWaitManager.CloseWaitDlg(secondsToClose);
        }

        private void WriteLogTimer(bool sinceStart, string infoText)
        {
            WriteLogTimer(sinceStart, infoText, true);
        }

        private void SetCaptionTextInfo(string captionText)
        {
            m_captionText = string.IsNullOrEmpty(captionText) ? "Rendazo Data Service GmbH" : captionText;
        }

        private void SetCancelMsgInfo(string cancelMessage, string cancelTitle)
        {
            m_cancelMessage = string.IsNullOrEmpty(cancelMessage) ? "Möchten Sie den Vorgang wirklich abbrechen?" : cancelMessage;
            m_cancelTitle = string.IsNullOrEmpty(cancelTitle) ? m_captionText : cancelTitle;
        }

        /// <summary>
        /// asks before a cancel: the page's own text, else the config's cancel message; true when
        /// the user confirms
        /// </summary>
        private bool ShowPageDependentCloseMsg(ActionTypeEnum action, string message, string title)
        {
            string text = string.IsNullOrEmpty(message) ? m_cancelMessage : message;
            string caption = string.IsNullOrEmpty(title) ? m_cancelTitle : title;
            return MessageBox.Show(this, text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }

        /// <summary>
        /// an address to open in the browser (the config and debug keys)
        /// </summary>
        private void ShowInputDialog(uint flag)
        {
            using (Form dlg = new Form())
            {
                TextBox edAddress = new TextBox();
                Button btnOk = new Button();
                dlg.Text = m_captionText;
                dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
                dlg.ClientSize = new System.Drawing.Size(400, 60);
                edAddress.SetBounds(10, 10, 380, 20);
                edAddress.Text = IMainDocument != null ? IMainDocument.location.href : string.Empty;
                btnOk.SetBounds(310, 32, 80, 24);
                btnOk.Text = "OK";
                btnOk.DialogResult = DialogResult.OK;
                dlg.AcceptButton = btnOk;
                dlg.Controls.Add(edAddress);
                dlg.Controls.Add(btnOk);
                if (dlg.ShowDialog(this) == DialogResult.OK && edAddress.Text.Trim().Length > 0)
                {
                    WriteLog("Input dialog: navigating to " + edAddress.Text.Trim());
                    rendazoBrowser.Navigate(edAddress.Text.Trim());
                }
            }
        }

        /// <summary>
        /// remembers that the program was online (a page or file came from the net)
        /// </summary>
        private void SetOnlineAction(bool online)
        {
            m_onlineAction = m_onlineAction || online;
        }

        #endregion

        #region page location and embedded xml

        /// <summary>
        /// sets the kind of the loaded page (system page, start page, portal page), whether it is
        /// local and whether it is to be ignored (blank page)
        /// </summary>
        private void CheckLocation(bool writeLog)
        {
            string url = IMainDocument == null || IMainDocument.location == null ? string.Empty : IMainDocument.location.href ?? string.Empty;
            string fileName = Path.GetFileName(url.Replace('\\', '/').Split('?')[0]);

            m_ignorePage = url.Length == 0 || url.StartsWith("about:", StringComparison.OrdinalIgnoreCase);
            m_isLocalPage = url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) || url.StartsWith("res:", StringComparison.OrdinalIgnoreCase) || File.Exists(url);

            if (m_ignorePage)
                m_currPageType = PageType.PageTypeEmpty;
            else if (string.Equals(fileName, SystemPagesInfo.GetPageInfo(SystemPagesInfo.SystemPageEnum.Error).PageName, StringComparison.OrdinalIgnoreCase))
                m_currPageType = PageType.PageTypeError;
            else if (string.Equals(fileName, SystemPagesInfo.GetPageInfo(SystemPagesInfo.SystemPageEnum.Registration).PageName, StringComparison.OrdinalIgnoreCase))
                m_currPageType = PageType.PageTypeRegistration;
            else if (string.Equals(fileName, SystemPagesInfo.GetPageInfo(SystemPagesInfo.SystemPageEnum.FrameContent).PageName, StringComparison.OrdinalIgnoreCase))
                m_currPageType = PageType.PageFrameContent;
            else if (m_startPageLocation.Length > 0 && string.Equals(fileName, Path.GetFileName(m_startPageLocation.Replace('\\', '/')), StringComparison.OrdinalIgnoreCase))
                m_currPageType = PageType.PageTypeStart;
            else if (url.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                m_currPageType = PageType.PageTypeOn4u;
            else
                m_currPageType = PageType.PageTypeOther;

            if (writeLog)
                WriteLog(string.Format("Location: {0} [{1}{2}{3}]", url, m_currPageType, m_isLocalPage ? ", local" : string.Empty, m_ignorePage ? ", ignored" : string.Empty));
        }

        /// <summary>
        /// reads the page's embedded xml (metasystem, encrypted content decrypted) and its required plugins, assigns the loaded
        /// plugins and initialises them with the password; false when the page has none
        /// </summary>
        private bool ProcessEmbeddedXml(ref string errorInfo)
        {
            HTMLDocument doc = IMainDocument as HTMLDocument;
            if (doc == null || !EmbeddedXmlHandler.LoadFromDoc(doc, EMBEDDED_XML_ID))
            {
                errorInfo = EmbeddedXmlHandler.LastError;
                return false;
            }
            // an encrypted content node is decrypted with the handler's password first
            try
            {
                EmbeddedXmlHandler.CheckForEncryption("content");
            }
            catch (Exception ex)
            {
                errorInfo = "decrypting content: " + ex.Message;
                return false;
            }
            if (!EmbeddedXmlHandler.Deserialize())
            {
                errorInfo = EmbeddedXmlHandler.LastError;
                return false;
            }
            if (PluginHandler == null)
                InitPlugins(false);
            if (!PluginHandler.GetPlugins(IMainDocument.location.href))
            {
                errorInfo = PluginHandler.LastError;
                return true;
            }
            PluginHandler.AssignPlugins();
            if (!PluginHandler.NeedPLugins)
                PluginHandler.InitPlugins(m_password);
            return true;
        }

        /// <summary>
        /// the start page of an action: the config page named after it
        /// </summary>
        private string GetStartpageNameByAction(ActionTypeEnum action)
        {
            string pageName;
            return ConfigFileHandler.StartPageListKeyValue.TryGetValue(action.ToString(), out pageName) ? pageName : string.Empty;
        }

        /// <summary>
        /// the config file's product values for the page's hidden fields (serial_config: the
        /// config's serial)
        /// </summary>
        private void GetBdmscParameters(SortedList<string, string> values)
        {
            ConfigFileParams cfg = ConfigFileHandler.CfgFileParams;
            if (cfg == null)
                return;
            AddValue(values, "product", cfg.ProductName);
            AddValue(values, "distchannel", cfg.DistChannel);
            AddValue(values, "wkz", cfg.Wkz);
            AddValue(values, "serial_config", cfg.Serial);
        }

        private static void AddValue(SortedList<string, string> values, string key, string value)
        {
            if (!string.IsNullOrEmpty(value) && !values.ContainsKey(key))
                values.Add(key, value);
        }

        /// <summary>
        /// offline registration is forced for the offline licence actions (import/export of a
        /// registration), else the request's setting holds
        /// </summary>
        private ForcedOfflineTypeEnum CheckOfflineRegistration(ActionTypeEnum action, ForcedOfflineTypeEnum forcedOfflineType)
        {
            if (action == ActionTypeEnum.ImportRegistration || action == ActionTypeEnum.ExportRegistration)
                return ForcedOfflineTypeEnum.Force;
            return forcedOfflineType;
        }

        /// <summary>
        /// installing an update needs administrator rights; false (and a message) without them
        /// </summary>
        private bool CheckForRestart()
        {
            string adminInfo;
            if (!SystemHelper.IsReallyVista() || SystemHelper.IsAdminEx(out adminInfo))
                return true;
            MessageBox.Show(this, "Für die Installation des Updates sind Administratorrechte erforderlich.", m_captionText, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        /// <summary>
        /// unloads the plugins and deletes the temporary files
        /// </summary>
        private void ClearUp()
        {
            try
            {
                if (PluginHandler != null && PluginHandler.Count > 0)
                    UnloadPlugins();
            }
            catch (Exception ex)
            {
                WriteLog(ex);
            }
            foreach (object file in m_killFileList)
            {
                FileUtils.ForceDeleteFile(file.ToString());
            }
            m_killFileList.Clear();
            CloseWaitDlg(0);
        }

        #endregion
    }
}
