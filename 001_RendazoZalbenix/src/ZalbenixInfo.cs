using Rendazo.LansaLin;

namespace Rendazo.Zalbenix
{
	using System;
	using System.IO;

	internal enum AutoNavigateStatus : uint
	{
		AutoNavigateNo = 0,
		AutoNavigateForward = 1,
		AutoNavigateStart = 2,
		AutoNavigateLast = 3
	}

	/// <summary>
	/// Application constants.
	/// </summary>
	internal static class ZalbenixConsts
	{
		/// <summary>
		/// "{0:0}" rounds to a whole number, so 42.6 formats as "43% " with a trailing space.
		/// </summary>
		public const string FORMAT_OUTPUT__DOWNLOAD_PROGRESS	= "{0:0}% ";
		public const int	MAX_DOWNLOAD_TRIES					= 3;

		public const int TIMEOUT_DEFAULT					= 10000;
		public const int TIMEOUT_DOWNLOAD_STARTING		= 10000;
		public const int TIMEOUT_DOWNLOAD_BUSY			= 60000;
		public const int DEFAULT_DISPLAY_WAIT_TIME		= 250;
		public const int TIMEOUT_WAIT_BEFORE_CLOSE		= 3000;
		public const int DEFAULT_DLG_WAIT_SEC				= 5; // 5 Sekunden
		public const string UPDATE_SUB_DIR_NAME			= "updates";

		public const string CLOSE_MSG_DEFAULT				= "Wollen Sie den Vorgang wirklich abbrechen?";
		public const string CLOSE_TITLE_DEFAULT			= "Vorgang abbrechen";
		public const string UPDATE_MSG_SUCCESS			= "Das Update wurde erfolgreich auf Ihren Rechner übertragen.";

		public const string PROG_KEY						= "YOUR_PROG_KEY";
		public const string DEFAULT_RESOURCE_DLL_NAME		= "data.dll";
		public const string MODULE_SIGNATURE_STRING		= "Example Software GmbH";

		public const string AUTOSTART_HTML				=	"<html><body id=\"Body\" style=\"background: #EEEEEE; font-family: Arial, Verdana, sans-serif; font-size: 12px; cursor: wait; color: #004795;\">"+
																		"<center><h2>Online-Verbindung mit Example Software wird hergestellt...</h2></center>" +
																		"</body></html>";

		public const string ALTERNATE_POST_TARGET			= @"https://service.example/main/dump.asp";
        public const string DEFAULT_POST_TARGET = @"https://service.example/test1/CMS/cms.aspx";

		public const string RENDAZO_ONLINE_HELP_URL			= "https://www.support.example/support/verbindungsprobleme/";

		public const string INFO_STR_ERROR				= "Bei der Verarbeitung ist ein Fehler aufgetreten. Bitte wiederholen Sie den Vorgang. Sollte das Problem weiter bestehen, wenden Sie sich bitte " +
																		"an unseren Service.";

		/// <summary>
		/// {0} is the href target, so this text must go through string.Format with the help address
		/// before display.
		/// </summary>
		public const string INFO_STR_ERROR_LINK			= "Bei der Verarbeitung ist ein Fehler aufgetreten. Bitte wiederholen Sie den Vorgang. Sollte das Problem weiter bestehen, wenden Sie sich bitte " +
																		"an unseren Service, oder nutzen Sie unsere <a href=\"{0}\" target=\"_blank\">Online Hilfe</a>.";
	}

	internal enum ErrorInfoTypeEnum : int
	{
		ErrorInfoTypeEmpty		= 0,
		ErrorInfoTypeSuccess	= 1,
		ErrorInfoTypeSystem		= 2,
		ErrorInfoTypeNavigate	= 3,
		ErrorInfoTypeUpdate		= 4,
		ErrorInfoTypeUser		= 5
	}

	/// <summary>
	/// Application ExitCodes.
	/// </summary>
	internal static class ExitCodeInfo
	{
		/// <summary>
		/// Negative, unlike the user and update codes, so it cannot collide with the positive
		/// ranges below.
		/// </summary>
		public const int EXIT_CODE_NAVIGATION			= -98;
		public const int EXIT_CODE_NOTHING				= 0;
		public const int EXIT_CODE_OFFLINE_ACTION		= 96; // OFFLINE Anmeldung
		public const int EXIT_CODE_ONLINE_ACTION		= 97; // ONLINE Anmeldung
		public const int EXIT_CODE_USER_CANCEL			= 98;
		public const int EXIT_CODE_USER_CLOSE			= 99;

		/// <summary>
		/// The START and END markers share values with the first and last update codes (100 and
		/// 103). A range check from START to END therefore covers AVAILABLE, DOWNLOAD, PATCHED and
		/// NOT_NEEDED; the registration range is the single value 200.
		/// </summary>
		public const int EXIT_CODE_UPDATE_START			= 100;
		public const int EXIT_CODE_UPDATE_AVAILABLE		= 100;
		public const int EXIT_CODE_UPDATE_DOWNLOAD		= 101;
		public const int EXIT_CODE_UPDATE_PATCHED		= 102;
		public const int EXIT_CODE_UPDATE_NOT_NEEDED	= 103;
		public const int EXIT_CODE_UPDATE_END			= 103;

		public const int EXIT_CODE_REGISTRATION_START	= 200;
		public const int EXIT_CODE_REGISTRATION_END		= 200;
	}

	internal static class SystemPagesInfo
	{
		public const string DEFAULT_ERROR_PAGE_NAME = "Zalbenix.Error.htm";
		public const string DEFAULT_REGISTRATION_PAGE_NAME = "Zalbenix.Registration.htm";
		public const string DEFAULT_AUTO_PAGE_NAME = "Zalbenix.Auto.htm";
		public const string DEFAULT_FRAME_RES_PAGE_NAME = "Zalbenix.Frame.htm";
		public const string DEFAULT_FRAME_RES_BASE_NAME = "Zalbenix.FrameContent.htm";
		public const string DEFAULT_FRAME_PAGE_NAME = "Zalbenix.Info.htm";
		/// <summary>
		/// Same value as DEFAULT_FRAME_RES_BASE_NAME; the SystemPage constructor uses this constant
		/// for FrameContent.
		/// </summary>
		public const string DEFAULT_FRAME_BASE_NAME = "Zalbenix.FrameContent.htm";

		public enum SystemPageEnum
		{
			Nothing = 0,
			Error = 1,
			Registration = 2,
			Auto = 3,
			Frame = 4,
			FrameContent = 5,
		}


		/// <summary>
		/// Command and IsResource are derived from PageLocation and PageName; the Update methods
		/// recompute them whenever those inputs change.
		/// </summary>
		public struct SystemPage
		{
			public SystemPageEnum PageType;
			public bool IsResource;
			public string PageName;
			public string PageLocation;
			public string Command;

			/// <summary>
			/// IsResource and Command are assigned first because a struct constructor must assign
			/// every field before it can call an instance method such as BuildPageCommand.
			/// </summary>
			public SystemPage(SystemPageEnum pageType, string pageLocation)
			{
				IsResource = false;
				Command = string.Empty;
				
				this.PageType = pageType;
				// A null location is stored as empty, which the later checks treat as "no
				// location".
				this.PageLocation = (string.IsNullOrEmpty(pageLocation)) ? string.Empty: pageLocation;

				// Nothing and any unlisted type get an empty name, which keeps their command
				// empty.
				switch(this.PageType)
				{
					case SystemPageEnum.Error: 
					{
						this.PageName = SystemPagesInfo.DEFAULT_ERROR_PAGE_NAME;
						break;
					}
					
					case SystemPageEnum.Registration: 
					{
						this.PageName = SystemPagesInfo.DEFAULT_REGISTRATION_PAGE_NAME;
						break;
					}
					
					case SystemPageEnum.Auto: 
					{
						this.PageName = SystemPagesInfo.DEFAULT_AUTO_PAGE_NAME;
						break;
					}
					
					case SystemPageEnum.Frame: 
					{
						this.PageName = SystemPagesInfo.DEFAULT_FRAME_RES_PAGE_NAME;
						break;
					}
					
					case SystemPageEnum.FrameContent: 
					{
						this.PageName = SystemPagesInfo.DEFAULT_FRAME_BASE_NAME;
						break;
					}
					
					default: 
					{
						this.PageName = string.Empty;
						break;
					}
				}

				// With the empty locations used by SystemPages, every entry ends up with an empty
				// Command and IsResource false.
				if (!string.IsNullOrEmpty(this.PageLocation) && !string.IsNullOrEmpty(this.PageName))
				{
					Command = BuildPageCommand(this.PageLocation, this.PageName, ref IsResource);
				}
				else
				{
					this.Command = string.Empty;
				}
			}
			
			/// <summary>
			/// Discards the resource flag. UpdatePageName relies on this overload, which is
			/// sufficient there: the location does not change, so the stored IsResource stays
			/// valid.
			/// </summary>
			public string BuildPageCommand(string pageLocation, string pageName)
			{
				bool isResource = false;
				return BuildPageCommand(pageLocation, pageName, ref isResource);
			}

			public string BuildPageCommand(string pageLocation, string pageName, ref bool isResource)
			{
				string command = string.Empty;
				// Reset first so the flag is false whenever no command is built.
				isResource = false;

				if (pageLocation != string.Empty && pageName != string.Empty)
				{
					isResource = CheckForResource(pageLocation);

					if (isResource)
						command = "res://" +  PageLocation + "/" + PageName;
					else
						command = "file://" + System.IO.Path.Combine(PageLocation, PageName);
				}

				return command;
			}

			public static bool CheckForResource(string pageLocation)
			{
				bool result = false;

				if (!string.IsNullOrEmpty(pageLocation))
				{
					// Requires at least one character before the extension, so a bare ".dll"
					// returns false; ToLower makes "Data.DLL" count as a resource.
					if (pageLocation.Length > 4)
					{
						string extension = pageLocation.Substring(pageLocation.Length - 4, 4).ToLower();
						result = (extension == ".dll" || extension == ".exe");
					}
				}

				return result;
			}

			/// <summary>
			/// An empty name is ignored, leaving name and command unchanged.
			/// </summary>
			public void UpdatePageName(string pageName)
			{
				if (!string.IsNullOrEmpty(pageName))
				{
					this.PageName = pageName;
					this.Command = BuildPageCommand(this.PageLocation, this.PageName);
				}
			}

			/// <summary>
			/// Recomputes IsResource as well, since resource detection depends only on the
			/// location.
			/// </summary>
			public void UpdatePageLocation(string pageLocation)
			{
				if (!string.IsNullOrEmpty(pageLocation))
				{
					this.PageLocation = pageLocation;
					this.Command = BuildPageCommand(this.PageLocation, this.PageName, ref this.IsResource);
				}
			}

			/// <summary>
			/// Changes nothing unless both values are non-empty.
			/// </summary>
			public void UpdatePageData(string pageLocation, string pageName)
			{
				if (!string.IsNullOrEmpty(pageLocation) && !string.IsNullOrEmpty(pageName))
				{
					this.PageLocation = pageLocation;
					this.PageName = pageName;
					this.Command = BuildPageCommand(this.PageLocation, this.PageName, ref this.IsResource);
				}
			}

			/// <summary>
			/// Returns true only when the module exists and holds the named resource, or when the
			/// combined file path exists. errorInfo is written only on failure, so a caller's
			/// previous text survives a success.
			/// </summary>
			public bool CheckLocation(ref string errorInfo)
			{
				if (this.PageType != SystemPageEnum.Nothing)
				{
					if (this.IsResource)
					{
						if (File.Exists(this.PageLocation))
						{
							if (SystemHelper.ResourceExists(this.PageLocation, this.PageName))
							{
								return true;
							}
							else
							{
								errorInfo = string.Format("Resource \"{0}\" not found in module \"{1}\"", this.PageName, this.PageLocation);
							}
						}
						else
						{
							errorInfo = string.Format("Resource module \"{0}\" not found", this.PageLocation);
						}
					}
					else
					{
						// Plain directory case: the page must exist as a file under the location.
						string fullpath = System.IO.Path.Combine(PageLocation, PageName);

						if (File.Exists(fullpath))
						{
							return true;
						}
						else
						{
							errorInfo = string.Format("Systempage \"{0}\" not found", fullpath);
						}
					}
				}
				else
				{
					errorInfo = "No locatione defined for this page type.";
				}

				return false;
			}
		}

		
		/// <summary>
		/// Indexing an array of structs yields the stored element, so calls like
		/// SystemPages[index].UpdatePageName change the table itself. GetPageInfo returns a copy,
		/// and changes made to that copy do not reach the table.
		/// </summary>
		public static SystemPage[] SystemPages = new SystemPage[] {
			new SystemPage(SystemPageEnum.Nothing, ""),
			new SystemPage(SystemPageEnum.Error, ""),
			new SystemPage(SystemPageEnum.Registration, ""),
			new SystemPage(SystemPageEnum.Auto, ""),
			new SystemPage(SystemPageEnum.Frame, ""),
			new SystemPage(SystemPageEnum.FrameContent, "")
			};

		private static void AdjustScheme(ref string scheme)
		{
			if (string.IsNullOrEmpty(scheme))
			{
				scheme = "file://";
				return;
			}

			if (scheme.EndsWith(":"))
			{
				scheme = scheme + "//";
				return;
			}

			if (!scheme.EndsWith("://"))
			{
				scheme = scheme + "://";
			}
		}

		/// <summary>
		/// Returns 0 when no entry matches, which is also the index of the Nothing entry. That is
		/// why the update helpers require index &gt; 0 before changing anything.
		/// </summary>
		public static int GetPageIndex(SystemPageEnum systemPageType)
		{
			for(int i=0; i<SystemPages.Length; i++)
			{
				if (SystemPages[i].PageType == systemPageType)
				{
					return i;
				}
			}

			return 0;	
		}

		/// <summary>
		/// Falls back to the Nothing entry when the type is absent; the result is a copy of the
		/// stored struct.
		/// </summary>
		public static SystemPage GetPageInfo(SystemPageEnum systemPageType)
		{
			for(int i=0; i<SystemPages.Length; i++)
			{
				if (SystemPages[i].PageType == systemPageType)
				{
					return SystemPages[i];
				}
			}

			return SystemPages[0];	
		}

		/// <summary>
		/// An unmatched type resolves to index 0, so the Nothing entry's empty name is returned.
		/// </summary>
		public static string GetPageName(SystemPageEnum systemPageType)
		{
			int index = GetPageIndex(systemPageType);	
			return SystemPages[index].PageName;
		}

		public static string GetPageLocation(SystemPageEnum systemPageType)
		{
			int index = GetPageIndex(systemPageType);	
			return SystemPages[index].PageLocation;
		}

		public static string GetPageCommand(SystemPageEnum systemPageType)
		{
			int index = GetPageIndex(systemPageType);	
			return SystemPages[index].Command;
		}

		/// <summary>
		/// Silently ignores an empty name, the Nothing type, and types missing from the table.
		/// </summary>
		public static void UpdatePageName(SystemPageEnum systemPageType, string name)
		{
			if (!string.IsNullOrEmpty(name) && systemPageType != SystemPageEnum.Nothing)
			{
				int index = GetPageIndex(systemPageType);	

				if (index > 0)
				{
					SystemPages[index].UpdatePageName(name);
				}
			}
		}

		public static void UpdatePageLocation(SystemPageEnum systemPageType, string locationPath)
		{
			if (!string.IsNullOrEmpty(locationPath) && systemPageType != SystemPageEnum.Nothing)
			{
				int index = GetPageIndex(systemPageType);	

				if (index > 0)
				{
					SystemPages[index].UpdatePageLocation(locationPath);
				}
			}
		}

		public static void UpdatePageData(SystemPageEnum systemPageType, string locationPath, string pageName)
		{
			if (!string.IsNullOrEmpty(locationPath) && !string.IsNullOrEmpty(pageName) && systemPageType != SystemPageEnum.Nothing)
			{
				int index = GetPageIndex(systemPageType);	

				if (index > 0)
				{
					SystemPages[index].UpdatePageData(locationPath, pageName);
				}
			}
		}

		public static void UpdatePageLocationPaths(string locationPath)
		{
			if (!string.IsNullOrEmpty(locationPath))
			{
				for(int i=0; i<SystemPages.Length; i++)
				{
					if (SystemPages[i].PageType != SystemPageEnum.Nothing)
					{
						SystemPages[i].UpdatePageLocation(locationPath);
					}
				}
			}
		}

		/// <summary>
		/// Returns false without touching errorInfo for Nothing or an absent type; otherwise
		/// CheckLocation reports failures through errorInfo.
		/// </summary>
		public static bool CheckPageLocation(SystemPageEnum systemPageType, ref string errorInfo)
		{
			if (systemPageType != SystemPageEnum.Nothing)
			{
				int index = GetPageIndex(systemPageType);	
				
				if (index > 0)
				{
					return SystemPages[index].CheckLocation(ref errorInfo);
				}
			}

			return false; 
		}


	}

	internal struct	ModuleFacts
	{
		public string	productName;
		public string	moduleName;
		public string	serverVersion;
		public string	localVersion;
		public string	infoHtml;
		public int		size;
		public int		fileCount;
	}

	/// <summary>
	/// PageTypeNothing (-1) is kept separate from PageTypeEmpty (0).
	/// </summary>
	internal enum PageType : int
	{
		PageTypeNothing		= -1,
		PageTypeEmpty		=  0,
		PageTypeStart		=  1,
		PageTypeError		=  2,
		PageTypeOn4u		=  3,
		PageTypeRegistration =  4,
		PageFrameContent    =  5,
		PageTypeOther		=  6
	};
}
