/*
 * Turns numeric update and system error codes into German user messages. Each of the two static
 * classes pairs an enum of negative codes with a table that maps a code to a detail sentence. Its
 * lookup method first fills a default template with the code, plus an optional quoted detail. It
 * then scans the table by code value and appends the matching sentence. Update codes run from -100
 * to -120 and system codes from -200 to -219, and 0 means no error in both.
 */
namespace Rendazo.Zalbenix
{
	using System;
	
	internal static class UpdateErrorInfo
	{
		/// <summary>
		/// Prefix template for every update code except download failure. {0} receives the bare
		/// code or the code followed by the quoted detail, and the trailing space separates the
		/// prefix from the appended table sentence.
		/// </summary>
		private static readonly string ERROR_UPDATE_DEFAULT_1 = "Bei dem Updateprozess  ist ein Fehler aufgetreten ({0}). ";
		/// <summary>
		/// Prefix used only for UPDATE_ERROR_DOWNLOAD_FAILED, whose table text is empty, so this
		/// template alone forms the whole message for that code.
		/// </summary>
		private static readonly string ERROR_UPDATE_DEFAULT_2 = "Bei dem Herunterladen einer Datei ist ein Fehler aufgetreten. Bitte überprüfen Sie Ihre Interneteinstellungen und konfigurieren Sie ggf. Ihre Firewall so, dass diese Anwendung eine Internet Verbindung aufbauen kann ({0}). ";
		
		/// <summary>
		/// GetUpdateErrorText compares these members as int, so a new member needs its own entry in
		/// UpdateErrors or callers get only the prefix.
		/// </summary>
		public enum UpdateErrorEnum
		{
			UPDATE_ERROR_NOTHING = 0,
			UPDATE_ERROR_NO_FILES_SPECIFIED = -100,
			UPDATE_ERROR_DESTINATION_NOT_EXIST = -101,
			UPDATE_ERROR_APPLICATION_NOT_EXIST = -102,
			UPDATE_ERROR_TO_MANY_RESTARTS = -103,
			UPDATE_ERROR_USER_CANCEL = -104,
			UPDATE_ERROR_APP_CLOSING = -105,
			UPDATE_ERROR_EXCEPTION = -106,
			UPDATE_ERROR_FILE_COUNT = -107,
			UPDATE_ERROR_MODULE_COUNT = -108,
			UPDATE_ERROR_MISSING_DIR = -109,
			UPDATE_ERROR_INVALID_PARAM = -110,
			UPDATE_ERROR_START_PATCHER = -111,
			UPDATE_ERROR_PATCHER_MISSING = -112,
			UPDATE_ERROR_PATCH_CANCEL = -113,
			UPDATE_ERROR_ARCHIVE_EXPAND = -114,
			UPDATE_ERROR_SIGNATURE_CHECK = -115,
			UPDATE_ERROR_NO_ADMIN = -116,
			UPDATE_ERROR_NO_MODULES_DEFINED = -117,
			UPDATE_ERROR_CHECKING_MODULES = -118,
			UPDATE_ERROR_DOWNLOAD_FAILED = -119,
			UPDATE_ERROR_UNKNOWN = -120
		}

		/// <summary>
		/// Pairs a code with its detail sentence; an empty ErrorText makes the lookup return the
		/// prefix with nothing added.
		/// </summary>
		public struct UpdateError
		{
			public UpdateErrorEnum Error;
			public string ErrorText;
	
			public UpdateError(UpdateErrorEnum error, string errorText)
			{
				this.Error = error;
				this.ErrorText = errorText;
			}
		}
		
		/// <summary>
		/// The lookup scans by value, not by index, so entry order does not matter and the first
		/// matching entry wins. The entries with empty text (NOTHING, DOWNLOAD_FAILED, UNKNOWN) add
		/// nothing to the prefix.
		/// </summary>
		public static readonly UpdateError[] UpdateErrors = new UpdateError[] {
			new UpdateError(UpdateErrorEnum.UPDATE_ERROR_NOTHING, ""),
			new UpdateError(UpdateErrorEnum.UPDATE_ERROR_NO_FILES_SPECIFIED, "Es sind keine Dateien für den Download spezifiziert."),
			new UpdateError(UpdateErrorEnum.UPDATE_ERROR_DESTINATION_NOT_EXIST, "Das Ziel Verzeichnis existiert nicht."),
			new UpdateError(UpdateErrorEnum.UPDATE_ERROR_APPLICATION_NOT_EXIST, "Das Programmverzeichnis existiert nicht."),
			new UpdateError(UpdateErrorEnum.UPDATE_ERROR_TO_MANY_RESTARTS, "Die Updatedateien konnten aufgrund eines Verbindungfehlers nicht herunterladen werden. Überprüfen Sie bitte Ihre Online Verbindung und versuchen Sie es erneut."),
			new UpdateError(UpdateErrorEnum.UPDATE_ERROR_USER_CANCEL, "Der Dateidownload wurde durch den Benutzer abgebrochen."),
			new UpdateError(UpdateErrorEnum.UPDATE_ERROR_APP_CLOSING, "Das Programm wurde während des Updatevorgangs beendet."),
			new UpdateError(UpdateErrorEnum.UPDATE_ERROR_EXCEPTION, "Es wurde ein Ausnahmefehler ausgelöst."),
			new UpdateError(UpdateErrorEnum.UPDATE_ERROR_FILE_COUNT, "Es wurden nicht alle Dateien korrekt heruntergeladen."),
			new UpdateError(UpdateErrorEnum.UPDATE_ERROR_MODULE_COUNT, "Es wurden nicht alle Dateien korrekt heruntergeladen."),
			new UpdateError(UpdateErrorEnum.UPDATE_ERROR_MISSING_DIR, "Ein für den Updatevorgang angegebenes Verzeichnis existiert nicht."),
			new UpdateError(UpdateErrorEnum.UPDATE_ERROR_INVALID_PARAM, "Ein für den Vorgang benötigter Wert wurde nicht korrekt übergeben."),
			new UpdateError(UpdateErrorEnum.UPDATE_ERROR_START_PATCHER, "Der externe Updateprozess (Patch) konnte nicht gestartet werden."),
			new UpdateError(UpdateErrorEnum.UPDATE_ERROR_PATCHER_MISSING, "Das für den externen Updateprozess benötigte Modul konnte nicht gefunden werden."),
			new UpdateError(UpdateErrorEnum.UPDATE_ERROR_PATCH_CANCEL, "Der Updateprozess (Patch) wurde vom Benutzer abgebrochen."),
			new UpdateError(UpdateErrorEnum.UPDATE_ERROR_ARCHIVE_EXPAND, "Das Extrahieren eines Archivs ist fehlgeschlagen."),
			new UpdateError(UpdateErrorEnum.UPDATE_ERROR_SIGNATURE_CHECK, "Bei der Überprüfung einer Signatur ist ein Fehler aufgetreten."),
			new UpdateError(UpdateErrorEnum.UPDATE_ERROR_NO_ADMIN, "Zur Durchführung des Updateprozesses sind Administratorenrechte nötig."),
			new UpdateError(UpdateErrorEnum.UPDATE_ERROR_NO_MODULES_DEFINED, "Es sind keine Module für ein Programmupdate definiert."),
			new UpdateError(UpdateErrorEnum.UPDATE_ERROR_CHECKING_MODULES, "Die Ermittlung der Updatedateien ist fehlgeschlagen."),
			new UpdateError(UpdateErrorEnum.UPDATE_ERROR_DOWNLOAD_FAILED, ""),
			new UpdateError(UpdateErrorEnum.UPDATE_ERROR_UNKNOWN, "")
		};

		/// <summary>
		/// Combines the prefix and the table text. Example: error -107 with errorText "a.zip" fills
		/// {0} in the first template with -107 "a.zip" (quoted), then appends the FILE_COUNT
		/// sentence. An error absent from the table, such as -999, yields only the prefix.
		/// </summary>
		public static string GetUpdateErrorText(Int32 error, string errorText)
		{
			string result = string.Empty;
			string errorMessage = string.Empty;
			string errorDefTxt = string.Empty;

			// Only the download-failure code gets the template that asks the user to check the
			// internet and firewall settings.
			if (error == (int)UpdateErrorEnum.UPDATE_ERROR_DOWNLOAD_FAILED)
			{
				errorDefTxt = ERROR_UPDATE_DEFAULT_2;
			}
			else
			{
				errorDefTxt = ERROR_UPDATE_DEFAULT_1;
			}

			// A null or empty detail puts the bare code into the braces, e.g. "(-119)"; otherwise
			// the detail follows the code in quotes.
			if (string.IsNullOrEmpty(errorText))
			{
				errorMessage = string.Format(errorDefTxt, error);
			}
			else
			{
				errorMessage = string.Format(errorDefTxt, string.Format("{0} \"{1}\"", error, errorText));
			}

			// Linear scan over the small table; result stays empty when no entry has this code.
			foreach (UpdateError updateError in UpdateErrors)
			{
				if ((int)updateError.Error == error)
				{
					result = updateError.ErrorText;
					break;
				}
			}

			// Empty result covers both an unmatched code and a matched entry with empty text;
			// either way the prefix is returned alone.
			return (result == string.Empty) ? errorMessage : errorMessage + result;
		}

	}

	
	/// <summary>
	/// Mirrors UpdateErrorInfo for system codes, using one template for every code.
	/// </summary>
	internal static class SystemErrorInfo
	{
		/// <summary>
		/// {0} receives the code, or the code and quoted detail; the trailing space separates it
		/// from the appended sentence.
		/// </summary>
		private static readonly string ERROR_SYTEM_DEFAULT = "Bei dem Vorgang ist ein Systemfehler aufgetreten ({0}) . ";

		
		/// <summary>
		/// GetSystemErrorText compares these members as int, so each needs a SystemErrors entry to
		/// get a detail sentence.
		/// </summary>
		public enum SystemErrorEnum
		{
			SYSTEM_ERROR_NOTHING = 0,
			SYSTEM_ERROR_CMD_LINE = -200,
			SYSTEM_ERROR_START_PAGE = -201,
			SYSTEM_ERROR_START_PAGE_MISSING = -202,
			SYSTEM_ERROR_EXCEPTION = -203,
			SYSTEM_ERROR_FILE_MISSING = -204,
			SYSTEM_ERROR_FOLDER_MISSING = -205,
			SYSTEM_ERROR_FILE_EXIST = -206,
			SYSTEM_ERROR_FOLDER_EXIST = -207,
			SYSTEM_ERROR_FILE_READ = -208,
			SYSTEM_ERROR_FILE_WRITE = -209,
			SYSTEM_ERROR_ZIP_INSTALL = -210,
			SYSTEM_ERROR_BASE64_DECODE = -211,
			SYSTEM_ERROR_BASE64_ENCODE = -212,
			SYSTEM_ERROR_DRM_CALL = -213,
			SYSTEM_ERROR_NAVIGATION = -214,
			SYSTEM_ERROR_FILE_COPY_CRITERIA = -215,
			SYSTEM_ERROR_COPY_FILE = -216,
			SYSTEM_ERROR_UNKNOWN = -217,
			SYSTEM_ERROR_INTERN = -218,
			SYSTEM_ERROR_PLUGIN = -219
		}


		public struct SystemError
		{
			public SystemErrorEnum Error;
			public string ErrorText;
	
			public SystemError(SystemErrorEnum error, string errorText)
			{
				this.Error = error;
				this.ErrorText = errorText;
			}
		}
		
		/// <summary>
		/// Entry order differs from the enum in places (ZIP_INSTALL is listed before FILE_READ).
		/// This is harmless because the lookup matches by value.
		/// </summary>
		public static readonly SystemError[] SystemErrors = new SystemError[] {
			new SystemError(SystemErrorEnum.SYSTEM_ERROR_NOTHING, ""),
			new SystemError(SystemErrorEnum.SYSTEM_ERROR_CMD_LINE, "Der Programmaufruf erfolgte nicht korrekt. Ohne die benötigten Informationen kann ein fehlerfreier Programmablauf nicht durchgeführt werden."),
			new SystemError(SystemErrorEnum.SYSTEM_ERROR_START_PAGE, "Die Startseite konnte nicht erzeugt werden."),
			new SystemError(SystemErrorEnum.SYSTEM_ERROR_START_PAGE_MISSING, "Die Startseite konnte nicht gefunden werden."),
			new SystemError(SystemErrorEnum.SYSTEM_ERROR_EXCEPTION, "Es ist ein Ausnahmefehler aufgetreten. Bitte überprüfen Sie die Log-Datei"),
			new SystemError(SystemErrorEnum.SYSTEM_ERROR_FILE_MISSING, "Eine Datei konnte nicht gefunden werden."),
			new SystemError(SystemErrorEnum.SYSTEM_ERROR_FOLDER_MISSING, "Ein Verzeichnis konnte nicht gefunden werden."),
			new SystemError(SystemErrorEnum.SYSTEM_ERROR_FILE_EXIST, "Eine Datei existiert bereits."),
			new SystemError(SystemErrorEnum.SYSTEM_ERROR_FOLDER_EXIST, "Das Verzeichnis existiert bereits."),
			new SystemError(SystemErrorEnum.SYSTEM_ERROR_ZIP_INSTALL, "Die Verarbeitung eines Zip Archiv konnte nicht durchgeführt werden."),
			new SystemError(SystemErrorEnum.SYSTEM_ERROR_FILE_READ, "Eine Datei konnte nicht gelesen werden."),
			new SystemError(SystemErrorEnum.SYSTEM_ERROR_FILE_WRITE, "Das Schreiben einer Datei ist fehlgeschlagen."),
			new SystemError(SystemErrorEnum.SYSTEM_ERROR_BASE64_DECODE, "Ein Base64 Dekodiervorgang ist fehlgeschlagen."),
			new SystemError(SystemErrorEnum.SYSTEM_ERROR_BASE64_ENCODE, "Ein Base64 Kodiervorgang ist fehlgeschlagen."),
			new SystemError(SystemErrorEnum.SYSTEM_ERROR_DRM_CALL, "Ein DRM Aufruf ist fehlgeschlagen."),
			new SystemError(SystemErrorEnum.SYSTEM_ERROR_NAVIGATION, "Ein Navigationsvorgang ist fehlgeschlagen."),
			new SystemError(SystemErrorEnum.SYSTEM_ERROR_FILE_COPY_CRITERIA, "Aufgrund der angegebenen Kriterien ist das Kopieren nicht möglich."),
			new SystemError(SystemErrorEnum.SYSTEM_ERROR_COPY_FILE, "Ein Datei konnte nicht kopiert werden."),
			new SystemError(SystemErrorEnum.SYSTEM_ERROR_UNKNOWN, "Unbekannter Fehler."),
			new SystemError(SystemErrorEnum.SYSTEM_ERROR_INTERN, "Interner Fehler."),
			new SystemError(SystemErrorEnum.SYSTEM_ERROR_PLUGIN, "Ein Plugin Funktionsaufruf ist fehlgeschlagen.")
		};

		/// <summary>
		/// Example: error -204 with a null errorText gives the template with "(-204)", followed by
		/// the FILE_MISSING sentence. An unlisted code such as -300 returns only the template text.
		/// </summary>
		public static string GetSystemErrorText(Int32 error, string errorText)
		{
			string result = string.Empty;
			string errorMessage = string.Empty;

			if (string.IsNullOrEmpty(errorText))
			{
				errorMessage = string.Format(ERROR_SYTEM_DEFAULT, error);
			}
			else
			{
				errorMessage = string.Format(ERROR_SYTEM_DEFAULT, string.Format("{0} \"{1}\"", error, errorText));
			}

			// First entry whose code equals error supplies the sentence; no match leaves result
			// empty.
			foreach (SystemError systemError in SystemErrors)
			{
				if ((int)systemError.Error == error)
				{
					result = systemError.ErrorText;
					break;
				}
			}

			// Appends the table sentence only when one was found, so NOTHING (0) yields just the
			// template.
			return (result == string.Empty) ? errorMessage : errorMessage + result;
		}

	}

}
