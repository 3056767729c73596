using System;

namespace Rendazo.Zalbenix
{
	/// <summary>
	/// Texts and kind of an error or user info shown on the error/info page
	/// </summary>
	internal class ErrorInfoHolder
	{
		public ErrorInfoTypeEnum ErrorType = ErrorInfoTypeEnum.ErrorInfoTypeEmpty;
		public string CaptionText = string.Empty;
		public string MainText = string.Empty;
		public string StatusText = string.Empty;
		public bool CanRetry;
	}
}

namespace Rendazo.Zalbenix
{
	using System.Collections.Generic;
	using mshtml;
	using Rendazo.LorleVan;
	using Rendazo.Zalbenix.DHtml;

	/// <summary>
	/// Return codes of the download and update functions (the update error codes)
	/// </summary>
	internal enum DocumentVariableEnum : int
	{
		ERROR_GENERAL = UpdateErrorInfo.UpdateErrorEnum.UPDATE_ERROR_UNKNOWN,
		ERROR_DOWNLOAD_CLOSE = UpdateErrorInfo.UpdateErrorEnum.UPDATE_ERROR_APP_CLOSING,
		ERROR_DOWNLOAD_CANCEL = UpdateErrorInfo.UpdateErrorEnum.UPDATE_ERROR_USER_CANCEL,
		ERROR_DOWNLOAD_BUHLSVR = UpdateErrorInfo.UpdateErrorEnum.UPDATE_ERROR_DOWNLOAD_FAILED,
		ERROR_DOWNLOAD_EXCEPTION = UpdateErrorInfo.UpdateErrorEnum.UPDATE_ERROR_EXCEPTION,
		ERROR_SERVER_NOTFOUND = UpdateErrorInfo.UpdateErrorEnum.UPDATE_ERROR_DOWNLOAD_FAILED,
		ERROR_UPDATE_NO_DOWNLOAD = UpdateErrorInfo.UpdateErrorEnum.UPDATE_ERROR_NO_MODULES_DEFINED,
		ERROR_UPDATE_CREATE_PATH = UpdateErrorInfo.UpdateErrorEnum.UPDATE_ERROR_MISSING_DIR
	}

	/// <summary>
	/// Error of the update workflow: an update error code and its detail
	/// </summary>
	internal class ZalbenixException : Exception
	{
		public readonly int ErrorNo;
		public readonly string AdditionalInfo;

		public ZalbenixException(int errorNo, string additionalInfo)
			: base(additionalInfo)
		{
			ErrorNo = errorNo;
			AdditionalInfo = additionalInfo;
		}
	}

	/// <summary>
	/// Names of the start from a menu entry
	/// </summary>
	internal static class ConstGet
	{
		/// <summary>suffix of a web application page stored as Base64 zip</summary>
		public const string WebAppZip = ".zip";
		/// <summary>start of the arguments of a documentation address</summary>
		public const string DocMarker = "?";
		/// <summary>frame page of the documentation, written from its .txt template</summary>
		public const string StartFormDocName = SystemPagesInfo.DEFAULT_FRAME_RES_PAGE_NAME;
		public const string StartFormDocTitle = "Dokumentation";
		/// <summary>folder of the resource dlls (the program folder)</summary>
		public static readonly string DataResourcePath = AppDomain.CurrentDomain.BaseDirectory;
	}

	/// <summary>
	/// Title and address of the page shown in the frame page
	/// </summary>
	internal class FrameParams
	{
		public readonly string Title;
		public readonly string Address;

		public FrameParams(string title, string address)
		{
			Title = title;
			Address = address;
		}

		/// <summary>
		/// placeholders of the frame template and their values
		/// </summary>
		public SortedList<string, string> GetReplaceListByParams()
		{
			SortedList<string, string> list = new SortedList<string, string>();
			list.Add("%TITLE%", Title);
			list.Add("%ADDRESS%", Address);
			return list;
		}
	}

	/// <summary>
	/// The action a start was made for
	/// </summary>
	internal class SystemAction
	{
		public ActionTypeEnum ActionType;
		public string ActionParam = string.Empty;
		public string WebAppName = string.Empty;
		public string ActionOldParam = string.Empty;

		public SystemAction(ActionTypeEnum actionType)
		{
			ActionType = actionType;
		}
	}

	internal static class ZalbenixExtensions
	{
		/// <summary>
		/// the startpage entry at xpath of a config document
		/// </summary>
		public static page GetStartpageItemByXPath(this Rendazo.Zalbenix.Xml.XmlHandler handler, string xpath)
		{
			System.Xml.XmlNode node = handler.ExecuteXmlPathQuery(xpath);
			if (node == null)
				return null;
			System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(page), new System.Xml.Serialization.XmlRootAttribute(node.LocalName));
			using (System.Xml.XmlNodeReader reader = new System.Xml.XmlNodeReader(node))
			{
				return (page)serializer.Deserialize(reader);
			}
		}

		/// <summary>
		/// submits the document's form of that name (the first form when empty)
		/// </summary>
		public static bool Submit(this HTMLDocument doc, string formName)
		{
			return DHtmlUtils.Submit(doc, formName);
		}
	}
}

namespace Rendazo.Zalbenix.Dialogs
{
	using System.Collections.Generic;

	/// <summary>
	/// Finds the start page of an action or menu entry in the config's start page list
	/// </summary>
	internal static class StartpageHelper
	{
		public static bool GetStartpageTitleByAction(SortedList<string, string> startPages, string action, out string pageName, out string startType)
		{
			startType = "page";
			return startPages.TryGetValue(action, out pageName);
		}

		/// <summary>
		/// start page of a menu entry (value) or else of the action; fromBase64 when the entry is
		/// a zip page
		/// </summary>
		public static bool GetStartpageDataByActionValue(SortedList<string, string> startPages, string action, string value, out string pageName,
			out bool result, out string startData, out bool fromBase64, ref string errorInfo)
		{
			startData = string.Empty;
			result = startPages.TryGetValue(string.IsNullOrEmpty(value) ? action : value, out pageName) || startPages.TryGetValue(action, out pageName);
			fromBase64 = result && pageName.EndsWith(Rendazo.Zalbenix.ConstGet.WebAppZip, StringComparison.OrdinalIgnoreCase);
			if (fromBase64)
				pageName = pageName.Substring(0, pageName.Length - Rendazo.Zalbenix.ConstGet.WebAppZip.Length);
			if (!result)
				errorInfo = string.Format("Kein Startseiten Eintrag für \"{0}\".", value);
			return result;
		}
	}
}
