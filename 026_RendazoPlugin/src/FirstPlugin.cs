/*
 * Hosts plugin logic for an HTML document: the constructor picks a log directory and opens the
 * log, and the other methods use the document, password and log writer that the base class holds.
 * InitDocument hands the current document to the document handler. GetEmbeddedXml reads and
 * deserializes the XML block named "metasystem" from that document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Rendazo.LansaLin;
using Rendazo.LorleVan;
using mshtml;

namespace Rendazo.Plugin
{
	public class FirstPlugin : BasePlugin
	{
		#region Constructors

		const string FIRST_PLUGIN_GUID = "27F00970-09BE-4B77-8A01-F0F5F9A9EEE6";
		const string FIRST_PLUGIN_LOG = "FirstPlugin.log";
		const string ERROR_BGCOLOR = "#FFC0C0";

		private BdmscDocHandler m_bdmscDocHandler = new BdmscDocHandler();
		private BdmscEmbeddedXmlHandler m_bdmscEmbeddedXmlHandler = new BdmscEmbeddedXmlHandler();

		public FirstPlugin() : base(FIRST_PLUGIN_GUID)
		{
			string defPath = Path.GetTempPath();
			string bdmscPath = string.Empty;

			bool logIsBackup = false;

			// When no "log" path is found, the log goes to the temp directory. The file name is
			// appended with no separator, so the directory string must end with one, as
			// Path.GetTempPath's does.
			if (!ZalbenixHelper.GetZalbenixPath("log", ref bdmscPath, true))
				bdmscPath = defPath;

			m_doLog = ZalbenixHelper.IsLogActive("WBC", out logIsBackup);
			m_logWriter = new LogWriter(bdmscPath + FIRST_PLUGIN_LOG, logIsBackup, m_doLog);

			// Padding "*" to width 20 yields twenty asterisks, so the header reads twenty stars,
			// the text, then twenty stars.
			string s = "*";
			m_logWriter.Write(string.Format("{0} Starting Plugin Log {1}", 
					s.PadLeft(20, '*'), s.PadRight(20, '*')));
			m_logWriter.Write("Fullname: " + FullName);
			m_logWriter.Write("Location: " + this.Location);
		}

		#endregion // Constructors

		#region Private Methods

		private void InitDocument()
		{
			// Clearing the last error before the null check means a later failure leaves no
			// earlier error behind.
			this.SetLastError(string.Empty, false);

			if (m_htmldoc == null)
				throw new ArgumentException(
						"No html document available. Can't initialize DocumentHandler");

			m_bdmscDocHandler.Document = m_htmldoc;
			m_bdmscDocHandler.SetStatusText(string.Empty, string.Empty);
		}
		
		private bool GetEmbeddedXml()
		{
			bool readSuccessful = false;

			// The password is set and Deserialize is called only after the block loads; otherwise
			// the result stays false and the handler's LastError is logged.
			if (m_bdmscEmbeddedXmlHandler.LoadFromDoc(m_htmldoc, "metasystem"))
			{
				m_bdmscEmbeddedXmlHandler.Password = m_passwordSecure;
				readSuccessful = m_bdmscEmbeddedXmlHandler.Deserialize();
			}

			if (!readSuccessful)
				m_logWriter.Write("GetEmbeddedXml() failed: " + 
						m_bdmscEmbeddedXmlHandler.LastError);
			else
				m_logWriter.Write("GetEmbeddedXml() succeeded");

			return readSuccessful;
		}

		#endregion // Private Methods

		#region Public Methods

		#region BasePlugin Overrides

		public override bool Init(object param1, object param2)
		{
			return base.Init(param1, param2);
		}

		public override bool UnInit(object param1, object param2)
		{
			return base.UnInit(param1, param2);
		}

		public override bool Cancel()
		{
			return base.Cancel();
		}

		#endregion // BasePlugin Overrides

		/// <summary>
		/// Initiate the process to download module updates. 
		/// Parameters:
		///		downloadPath: Download path
		///		applicationPath: Initial application path
		///		filesXml: Updates Xml
		///		moduleLocalInfo: Info about modules
		///		downloadFileList: List of files (dll)  to be downloaded
		/// </summary>
		public bool DownloadUpdates(string downloadPath, string applicationPath, 
				string filesXml, SortedList<string, string> moduleLocalInfo, 
				List<string> downloadFileList)
		{
			// Writes the call to the log and returns false for any arguments.
			m_logWriter.Write("Plugin Call: DownloadUpdates");
            return false;
		}

		#endregion // Public Methods
	}
}
