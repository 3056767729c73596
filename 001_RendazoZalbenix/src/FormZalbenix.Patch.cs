/*
 * Turns downloaded update cabinets into installed files, launches an external patch program,
 * describes single download jobs and builds user-facing messages for navigation error codes.
 * InstallUpdateFiles wraps each ".cab" path in a TCabinetFile that extracts into the install
 * directory and reports progress to this form's handlers. StartPatchProcess asks the user for
 * confirmation and then starts the patch executable in the "updates" folder beside the
 * configuration file. Failures are logged and passed to HandleUpdateError. While extraction runs,
 * the form shows a busy cursor and its caption is saved on m_captionStack; both are restored
 * afterwards.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections.Generic;
using Rendazo.LansaLin;
using Rendazo.LorleVan;

namespace Rendazo.Zalbenix
{
	public partial class FormZalbenix : Form
	{
		#region Private Methods

		/// <summary>
		/// Only paths ending in ".cab" (any case) are processed and other paths are skipped without
		/// a log entry. The result is true only when at least one cabinet was found and every
		/// cabinet extracted. For example, two .cab files and one .txt file that all extract give 2
		/// == 2, so true; a list holding only a .txt gives 0 cabinets, so false even though nothing
		/// failed.
		/// </summary>
		private bool InstallUpdateFiles(List<string> fileList, string installPath)
		{
			// Make sure we have a valid directory and file(s)
			if ((fileList == null) || (fileList.Count == 0))
			{
				// Both guards return before the cursor or caption is touched, so no restore step
				// is needed on these paths.
				this.WriteLog("Error installing file(s). No file specified.");
				return false;
			}

			if (string.IsNullOrEmpty(installPath))
			{
				this.WriteLog("Error installing file(s). No directory specified");
				return false;
			}

			int successCount = 0;
			TCabinetFile cabinetFile = null;
			List<TCabinetFile> cabinetFileList = new List<TCabinetFile>();

			// Set the busy cursor
			this.SetDocCursor(true, true);
			// The caption is pushed here and popped in the outer finally, so each push is paired
			// with one pop even when an exception escapes the loops.
			m_captionStack.Push(this.Text);
			try
			{
				foreach(string file in fileList)
				{
					// Lower-casing makes the extension test case-insensitive, so "UPDATE.CAB" also
					// qualifies.
					if (file.ToLower().EndsWith(".cab"))
					{
						cabinetFile = new TCabinetFile(file);
						cabinetFile.FileExtractBefore   += new EventHandler(this.OnBeforeCabExtract);
						cabinetFile.FileExtractComplete += new EventHandler(this.OnAfterCabExtract);
						cabinetFile.FileFound           += new EventHandler(this.OnCabinetFileFound);
						cabinetFile.ListChanged += new ListChangedEventHandler(this.OnCabinetListChanged);

						// Every cabinet extracts into the same installPath, so an entry with the
						// same name in a later cabinet is extracted to the same location.
						cabinetFile.OutputDirectory = installPath;

						cabinetFileList.Add(cabinetFile);
					}
				}

				int i;
				// Extraction starts only after every cabinet object has been built. An exception
				// from the TCabinetFile constructor is not caught here; it leaves the method after
				// the outer finally restores the caption and cursor.
				foreach(TCabinetFile cabFile in cabinetFileList)
				{
					try
					{
						WriteLog("Prepare to extract: " + cabFile.Name);
						// Entries are extracted one at a time by index, from 0 to Count - 1.
						for (i=0; i<cabFile.Count; i++)
						{
							cabFile.Extract(i);
						}
						// A cabinet is counted only when all of its entries extracted without
						// throwing.
						successCount++;
					}
					catch (Exception ex)
					{
						WriteLog("Exception extracting archive: " + cabFile.Name);
						WriteLog(ex);
						// The first failing cabinet stops the whole run, so the remaining cabinets
						// are not attempted and successCount stays below the cabinet count, which
						// makes the method return false.
						break;
					}
					finally
					{
						if (cabinetFile != null)
						{
							cabinetFile.FileExtractBefore   -= new EventHandler(this.OnBeforeCabExtract);
							cabinetFile.FileExtractComplete -= new EventHandler(this.OnAfterCabExtract);
							cabinetFile.FileFound           -= new EventHandler(this.OnCabinetFileFound);
							cabinetFile.ListChanged -= new ListChangedEventHandler(this.OnCabinetListChanged);
						}
					}
				}
			}
			finally
			{
				this.Text = m_captionStack.Pop();
				this.SetDocCursor(false, true);
			}
			// Requiring successCount > 0 keeps an empty cabinet list from counting as success (0
			// == 0).
			return ( (successCount > 0) && (successCount == cabinetFileList.Count) );
		}

		/// <summary>
		/// Returns true both when no patch program is configured and when one was started;
		/// patchStarted is what tells those two cases apart. It returns false after a user cancel,
		/// a missing executable or a failed start, each of which is first reported through
		/// HandleUpdateError.
		/// </summary>
		private bool StartPatchProcess(ref bool patchStarted)
		{
			patchStarted = false;
			// The Action parameter names the executable, which is looked up in the "updates"
			// subfolder of the config file's directory.
			string plugInPath = Path.GetDirectoryName(this.CmdLineParameters.ConfigFile);
			string patchProgram = this.CmdLineParameters.Action;
		
			if(!string.IsNullOrEmpty(patchProgram))
			{
				// Build full path to executable
				string fullPatchName = null;
				if (!plugInPath.EndsWith("\\"))
				{
					fullPatchName = plugInPath + "\\updates\\" + patchProgram;
				}
				else
				{
					fullPatchName = plugInPath + "updates\\" + patchProgram;
				}

				// The prompt asks whether the update should start now. OK continues and Cancel is
				// logged and reported as a user cancellation.
				DialogResult res = System.Windows.Forms.MessageBox.Show("Möchten Sie den Updatevorgang nun starten?", "Update installieren", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.None, System.Windows.Forms.MessageBoxDefaultButton.Button1);
				if (res == DialogResult.OK)
				{ 
					// Get the path where the new files are located. This is where the update program is located
					if (!plugInPath.EndsWith("\\"))
					{
						plugInPath = plugInPath + "\\" + "updates\\";
					}
					else
					{
						plugInPath = plugInPath + "updates\\";
					}	
					
					// Check for updater executable and start it
					bool newPatchFileFound = File.Exists(fullPatchName);

					// Checking that the file exists first means a missing executable gets its own
					// error code instead of surfacing as a start exception.
					if (newPatchFileFound)
					{
						// The window is minimized before the start. It is restored at the end of
						// this block only on the failure paths; on success the method returns
						// while the window is still minimized.
						this.WindowState = FormWindowState.Minimized;
						try
						{
							this.WriteLog("Starting patch process: " + fullPatchName);
							Process p = Process.Start(fullPatchName);
							// Process.Start can return null when no new process was created, and
							// that case is handled as a start failure.
							if (p != null)
							{
								patchStarted = true;
								this.WriteLog("Success starting patch process...");
								return true;
							}
							else
							{
								this.HandleUpdateError(UpdateErrorInfo.UpdateErrorEnum.UPDATE_ERROR_START_PATCHER, fullPatchName, true);
							}
						}
						catch (Exception ex)
						{
							this.WriteLog("Error starting patch process.");
							this.WriteLog(ex);
							this.HandleUpdateError(UpdateErrorInfo.UpdateErrorEnum.UPDATE_ERROR_EXCEPTION, ex.Message, true);
						}
						this.WindowState = FormWindowState.Normal;
					}
					else
					{
						this.WriteLog(string.Format("Error locationg patch executable {0}.", fullPatchName));
						this.HandleUpdateError(UpdateErrorInfo.UpdateErrorEnum.UPDATE_ERROR_PATCHER_MISSING, fullPatchName, true);
					}
				}
				else
				{
					this.WriteLog("Error starting patch process. Patching cancelled by user.", false);
					this.HandleUpdateError(UpdateErrorInfo.UpdateErrorEnum.UPDATE_ERROR_PATCH_CANCEL, fullPatchName, true);
				}
			}
			else
			{ 
				// No updater program defined. Exit
				this.WriteLog("Info: No patch program defined.", false);
				// "Nothing to install" counts as success, with patchStarted left false.
				return true;
			}

			// If we get here, an error occured. Either exit silently or exit after error message
			return false;
		}
		#endregion Private Methods

		#region Delegates
		
		private delegate void FormSubmitDelegate();
		private delegate void GotoStartPageDelagate(ForcedOfflineTypeEnum forcedOfflineType, bool isNavError, string pageAddress, bool doWait);
		private delegate void ShowContentDelegate(int delayFaktor, bool closeWaitDlg);
		private delegate void OnWaitWorkerDelegate(object sender, WaitEventParams e);
		private delegate void HTTPPostDelegate(string Url, byte[] postParams);

		#endregion Delegates

	}

	/// <summary>
	/// Holds one download job: the remote URI, the local directory, a local file name derived from
	/// the URL, and result fields (content type, size, existence, success, error text) that callers
	/// fill in.
	/// </summary>
	internal class DownloadFileInfo
	{
		#region Variable defintions

		public string RemoteFile = string.Empty;
		public string LocalPath	 = string.Empty;
		public bool Success;
		public bool TextExpected;

		private Uri m_remoteUri ;
		private string m_contentType = string.Empty;
		private long m_size;
		private bool m_isHttps;
		private bool m_remoteExists;
		private string m_localFileName = string.Empty;
		private string m_errorInfo = string.Empty;

		#endregion Variable defintions

		#region Constructor

		/// <summary>
		/// The Uri is parsed before localPath is validated, so a malformed or null remoteFile
		/// throws from the Uri constructor before the ArgumentException for an empty path can
		/// occur.
		/// </summary>
		public DownloadFileInfo(string remoteFile, string localPath, bool textExpected)
		{
			this.RemoteFile = remoteFile;
			this.m_remoteUri = new Uri(remoteFile);
			this.TextExpected = textExpected;

			if (string.IsNullOrEmpty(localPath))
				throw new ArgumentException("Invalid path name");

			this.LocalPath = localPath;

			this.m_remoteExists = false;
			this.m_contentType = string.Empty;
			this.m_size = 0;
			this.m_localFileName = this.GetFilenameFromUrl(this.m_remoteUri);
			this.m_errorInfo = string.Empty;

			// IsHttps is computed only here, so assigning RemoteUri later does not update it.
			this.m_isHttps = (this.m_remoteUri.Scheme.ToLower() == "https");
		}

		#endregion Constructor

		#region Private Methods

		private string GetFilenameFromUrl(Uri remoteTarget)
		{
			if (remoteTarget.LocalPath != string.Empty && (remoteTarget.LocalPath.EndsWith("\\") == false))
			{
				// Try to split the file name from the LocalPath of the Uri (end of URL)
				this.m_localFileName = Path.GetFileName(remoteTarget.LocalPath);
			}

			// No file defined. Assign a unique name for the local target
			if (this.m_localFileName == string.Empty)
			{
				// A new GUID gives each instance a distinct name, so several URLs without a file
				// name do not collide in the same directory.
				this.m_localFileName = Guid.NewGuid().ToString() + ".tmp";
			}
			return this.m_localFileName;
		}

		#endregion Private Methods

		#region Public Methods

		public override string ToString()
		{
			if (null == m_remoteUri)
				return string.Empty;

			// Produces "\"<uri>\" - \"<LocalTarget>\"" for logging and returns an empty string
			// when no URI is set.
			return string.Format("\"{0}\" - \"{1}\"", m_remoteUri, LocalTarget);
		}
		#endregion Public Methods

		#region Public Properties

		public Uri RemoteUri
		{
			get{ return m_remoteUri;}
			set { this.m_remoteUri = value;}
		}

		public string ContentType
		{
			get{return this.m_contentType;}
			set{this.m_contentType = value;}
		}

		public long Size
		{
			get{return this.m_size;}
			set {this.m_size = value;}
		}

		public bool IsHttps
		{
			get{return this.m_isHttps;}
		}

		public bool RemoteExists
		{
			get {return this.m_remoteExists;}
			set {this.m_remoteExists = value;}
		}

		public string LocalFilename
		{
			get{return this.m_localFileName;}
			set{this.m_localFileName = value;}
		}

		public string LocalTarget
		{
			// Computed on each read, so it reflects later changes to LocalPath or LocalFilename.
			get {return Path.Combine(this.LocalPath, this.m_localFileName);}
		}

		public string ErrorInfo
		{
			get { return this.m_errorInfo;}
			set { this.m_errorInfo = value;}
		}
		#endregion Public Properties
	}

	static class NavigateErrorInfo
	{
		#region enum NavigateErrorEnum
		/// <summary>
		/// HTTP status values are positive, while the INET_E and other HRESULT-style values are
		/// negative once cast with unchecked. GetNavigationErrorText relies on that sign to choose
		/// its message template.
		/// </summary>
		public enum NavigateErrorEnum
		{
			HTTP_STATUS_BAD_GATEWAY				            = 502,
			HTTP_STATUS_BAD_METHOD			                = 405,
			HTTP_STATUS_BAD_REQUEST			                = 400,
			HTTP_STATUS_CONFLICT			                = 409,
			HTTP_STATUS_DENIED				                = 401,
			HTTP_STATUS_FORBIDDEN			                = 403,
			HTTP_STATUS_GATEWAY_TIMEOUT			            = 504,
			HTTP_STATUS_GONE				                = 410,
			HTTP_STATUS_LENGTH_REQUIRED			            = 411,
			HTTP_STATUS_NONE_ACCEPTABLE			            = 406,
			HTTP_STATUS_NOT_FOUND			                = 404,
			HTTP_STATUS_NOT_SUPPORTED			            = 501,
			HTTP_STATUS_PAYMENT_REQ			                = 402,
			HTTP_STATUS_PRECOND_FAILED			            = 412,
			HTTP_STATUS_PROXY_AUTH_REQ			            = 407,
			HTTP_STATUS_REQUEST_TIMEOUT			            = 408,
			HTTP_STATUS_REQUEST_TOO_LARGE		            = 413,
			HTTP_STATUS_RETRY_WITH			                = 449,
			HTTP_STATUS_SERVER_ERROR			            = 500,
			HTTP_STATUS_SERVICE_UNAVAIL			            = 503,
			HTTP_STATUS_UNSUPPORTED_MEDIA		            = 415,
			HTTP_STATUS_URI_TOO_LONG			            = 414,
			HTTP_STATUS_VERSION_NOT_SUP			            = 505,
			INET_E_AUTHENTICATION_REQUIRED                  = unchecked((int)0x800C0009),
			INET_E_CANNOT_CONNECT                           = unchecked((int)0x800C0004),
			INET_E_CANNOT_INSTANTIATE_OBJECT	            = unchecked((int)0x800C0010),
			INET_E_CANNOT_LOAD_DATA                         = unchecked((int)0x800C000F),
			INET_E_CANNOT_LOCK_REQUEST		                = unchecked((int)0x800C0016),
			INET_E_CANNOT_REPLACE_SFP_FILE                  = unchecked((int)0x800C0300),
			INET_E_CODE_DOWNLOAD_DECLINED	                = unchecked((int)0x800C0100),
			INET_E_CODE_INSTALL_BLOCKED_BY_HASH_POLICY      = unchecked((int)0x800C0500),
			INET_E_CODE_INSTALL_SUPPRESSED	                = unchecked((int)0x800C0400),
			INET_E_CONNECTION_TIMEOUT		                = unchecked((int)0x800C000B),
			INET_E_DATA_NOT_AVAILABLE		                = unchecked((int)0x800C0007),
			INET_E_DOWNLOAD_FAILURE			                = unchecked((int)0x800C0008),
			INET_E_INVALID_CERTIFICATE		                = unchecked((int)0x800C0019),
			INET_E_INVALID_REQUEST			                = unchecked((int)0x800C000C),
			INET_E_INVALID_URL				                = unchecked((int)0x800C0002),
			INET_E_NO_SESSION				                = unchecked((int)0x800C0003),
			INET_E_NO_VALID_MEDIA			                = unchecked((int)0x800C000A),
			INET_E_OBJECT_NOT_FOUND			                = unchecked((int)0x800C0006),
			INET_E_REDIRECT_FAILED			                = unchecked((int)0x800C0014),
			INET_E_REDIRECT_TO_DIR			                = unchecked((int)0x800C0015),
			INET_E_REDIRECTING				                = unchecked((int)0x800C0014),
			INET_E_RESOURCE_NOT_FOUND		                = unchecked((int)0x800C0005),
			INET_E_RESULT_DISPATCHED		                = unchecked((int)0x800C0200),
			INET_E_SECURITY_PROBLEM			                = unchecked((int)0x800C000E),
			INET_E_TERMINATED_BIND			                = unchecked((int)0x800C0018),
			INET_E_UNKNOWN_PROTOCOL			                = unchecked((int)0x800C000D),
			INET_E_USE_EXTEND_BINDING		                = unchecked((int)0x800C0017),
			ERROR_RESOURCE_TYPE_NOT_FOUND                   = unchecked((int)0x80070715),
			WB_OTHER_ACCESS_DENIED                          = unchecked((int)0x80070005)
		}
		#endregion enum NavigateErrorEnum

		#region struct NavigateError
		public struct NavigateError
		{
			public NavigateErrorEnum Error;
			public string ErrorText;
			public NavigateError(NavigateErrorEnum error, string errorText)
			{
				this.Error = error;
				this.ErrorText = errorText;
			}
		}
		#endregion struct NavigateError

		#region Variables
		/// <summary>
		/// The first template reports a code returned by the server. The second reports a failed
		/// connection attempt and asks the user to check internet and firewall settings. Both take
		/// the code as {0}.
		/// </summary>
		static readonly string ERROR_ONLINE_DEFAULT_1 = "Bei einer Online Transaktion ist ein Fehler aufgetreten. Der Server hat einen Fehlercode zurückgegeben ({0}). ";
		static readonly string ERROR_ONLINE_DEFAULT_2 = "Bei dem Versuch eine Online Verbindung herzustellen ist ein Fehler aufgetreten ({0}). " +
														"Bitte überprüfen Sie Ihre Interneteinstellungen und konfigurieren Sie ggf. Ihre Firewall so, " +
														"dass diese Anwendung eine Internet Verbindung aufbauen kann. ";

		/// <summary>
		/// A lookup table from error code to extra text. The first entry whose code matches is
		/// used, so a later entry with the same code is never reached.
		/// </summary>
		public static readonly NavigateError[] NavigateErrors = new NavigateError[] 
		{
			new NavigateError(NavigateErrorEnum.HTTP_STATUS_BAD_GATEWAY							, ""),
			new NavigateError(NavigateErrorEnum.HTTP_STATUS_BAD_METHOD							, ""),
			new NavigateError(NavigateErrorEnum.HTTP_STATUS_BAD_REQUEST							, ""),
			new NavigateError(NavigateErrorEnum.HTTP_STATUS_CONFLICT							, ""),
			new NavigateError(NavigateErrorEnum.HTTP_STATUS_DENIED								, ""),
			new NavigateError(NavigateErrorEnum.HTTP_STATUS_FORBIDDEN							, ""),
			new NavigateError(NavigateErrorEnum.HTTP_STATUS_GATEWAY_TIMEOUT						, ""),
			new NavigateError(NavigateErrorEnum.HTTP_STATUS_GONE								, ""),
			new NavigateError(NavigateErrorEnum.HTTP_STATUS_LENGTH_REQUIRED						, ""),
			new NavigateError(NavigateErrorEnum.HTTP_STATUS_NONE_ACCEPTABLE						, ""),
			new NavigateError(NavigateErrorEnum.HTTP_STATUS_NOT_FOUND							, ""),
			new NavigateError(NavigateErrorEnum.HTTP_STATUS_NOT_SUPPORTED						, ""),
			new NavigateError(NavigateErrorEnum.HTTP_STATUS_PAYMENT_REQ							, ""),
			new NavigateError(NavigateErrorEnum.HTTP_STATUS_PRECOND_FAILED						, ""),
			new NavigateError(NavigateErrorEnum.HTTP_STATUS_PROXY_AUTH_REQ						, ""),
			new NavigateError(NavigateErrorEnum.HTTP_STATUS_REQUEST_TIMEOUT						, ""),
			new NavigateError(NavigateErrorEnum.HTTP_STATUS_REQUEST_TOO_LARGE					, ""),
			new NavigateError(NavigateErrorEnum.HTTP_STATUS_RETRY_WITH							, ""),
			new NavigateError(NavigateErrorEnum.HTTP_STATUS_SERVER_ERROR						, ""),
			new NavigateError(NavigateErrorEnum.HTTP_STATUS_SERVICE_UNAVAIL						, ""),
			new NavigateError(NavigateErrorEnum.HTTP_STATUS_UNSUPPORTED_MEDIA					, ""),
			new NavigateError(NavigateErrorEnum.HTTP_STATUS_URI_TOO_LONG						, ""),
			new NavigateError(NavigateErrorEnum.HTTP_STATUS_VERSION_NOT_SUP						, ""),
			new NavigateError(NavigateErrorEnum.INET_E_AUTHENTICATION_REQUIRED					, ""),
			new NavigateError(NavigateErrorEnum.INET_E_CANNOT_CONNECT							, ""),
			new NavigateError(NavigateErrorEnum.INET_E_CANNOT_INSTANTIATE_OBJECT				, ""),
			new NavigateError(NavigateErrorEnum.INET_E_CANNOT_LOAD_DATA							, ""),
			new NavigateError(NavigateErrorEnum.INET_E_CANNOT_LOCK_REQUEST						, ""),
			new NavigateError(NavigateErrorEnum.INET_E_CANNOT_REPLACE_SFP_FILE					, ""),
			new NavigateError(NavigateErrorEnum.INET_E_CODE_DOWNLOAD_DECLINED					, ""),
			new NavigateError(NavigateErrorEnum.INET_E_CODE_INSTALL_BLOCKED_BY_HASH_POLICY		, ""),
			new NavigateError(NavigateErrorEnum.INET_E_CODE_INSTALL_SUPPRESSED					, ""),
			new NavigateError(NavigateErrorEnum.INET_E_CONNECTION_TIMEOUT						, ""),
			new NavigateError(NavigateErrorEnum.INET_E_DATA_NOT_AVAILABLE						, ""),
			new NavigateError(NavigateErrorEnum.INET_E_DOWNLOAD_FAILURE							, ""),
			new NavigateError(NavigateErrorEnum.INET_E_INVALID_CERTIFICATE						, ""),
			new NavigateError(NavigateErrorEnum.INET_E_INVALID_REQUEST							, ""),
			new NavigateError(NavigateErrorEnum.INET_E_INVALID_URL								, ""),
			new NavigateError(NavigateErrorEnum.INET_E_NO_SESSION								, ""),
			new NavigateError(NavigateErrorEnum.INET_E_NO_VALID_MEDIA							, ""),
			new NavigateError(NavigateErrorEnum.INET_E_OBJECT_NOT_FOUND							, ""),
			new NavigateError(NavigateErrorEnum.INET_E_REDIRECT_FAILED							, ""),
			new NavigateError(NavigateErrorEnum.INET_E_REDIRECT_TO_DIR							, ""),
			new NavigateError(NavigateErrorEnum.INET_E_REDIRECT_FAILED							, ""),
			new NavigateError(NavigateErrorEnum.INET_E_RESOURCE_NOT_FOUND						, ""),
			new NavigateError(NavigateErrorEnum.INET_E_RESULT_DISPATCHED						, ""),
			new NavigateError(NavigateErrorEnum.INET_E_SECURITY_PROBLEM							, ""),
			new NavigateError(NavigateErrorEnum.INET_E_TERMINATED_BIND							, ""),
			new NavigateError(NavigateErrorEnum.INET_E_UNKNOWN_PROTOCOL							, ""),
			new NavigateError(NavigateErrorEnum.INET_E_USE_EXTEND_BINDING						, ""),
			new NavigateError(NavigateErrorEnum.ERROR_RESOURCE_TYPE_NOT_FOUND					, ""),
			new NavigateError(NavigateErrorEnum.WB_OTHER_ACCESS_DENIED							, "")
		};
		#endregion Variables

		#region Methods
		/// <summary>
		/// Builds a message from the sign of the code plus any matching table text. For example,
		/// 404 produces the server template containing "(404)", while a negative code such as a
		/// cast INET_E value produces the connection template.
		/// </summary>
		public static string GetNavigationErrorText(int error)
		{
			string strNavError = string.Empty;
			string strText = string.Empty;

			// Zero is not positive, so it gets the connection-failure template.
			if (error > 0)
			{ 
				strText = string.Format(ERROR_ONLINE_DEFAULT_1, error);
			}
			else
			{
				strText = string.Format(ERROR_ONLINE_DEFAULT_2, error);
			}

			foreach(NavigateError navError in NavigateErrors)
			{
				if ((int)navError.Error == error)
				{
					strNavError = navError.ErrorText;
					break;
				}
			}
		
			// Table text is appended only when the matching entry has non-empty text; otherwise
			// the template alone is returned.
			if (strNavError == string.Empty)
				return strText;
			else
				return strText + strNavError;
		}
		#endregion Methods
	}
}
