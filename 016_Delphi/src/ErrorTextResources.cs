using System.Globalization;

namespace ErrorTextResources
{
	/// <summary>
	/// Texts for the vault status codes that DDTError reports (the resource class the first commit lacks).
	/// </summary>
	internal class ErrorTexts
	{
		internal static CultureInfo Culture { get; set; }

		internal static string DtOk() { return "No error."; }
		internal static string DtError() { return "General vault error."; }
		internal static string DtLibNotLoaded() { return "The vault library could not be loaded."; }
		internal static string DtInputClosedOk() { return "Input confirmed, vault closed."; }
		internal static string DtInputClosedCancel() { return "Input cancelled, vault closed."; }
		internal static string DtInputOpenOk() { return "Input confirmed, vault open."; }
		internal static string DtInputOpenCancel() { return "Input cancelled, vault open."; }
		internal static string DtTresor() { return "Vault."; }
		internal static string DtXmlNotInstalled() { return "The XML parser is not installed."; }
		internal static string DtXmlInvalid() { return "The XML data is invalid."; }
		internal static string DtXmlParse() { return "The XML data could not be parsed."; }
		internal static string DtXmlImport() { return "The XML data could not be imported."; }
		internal static string DtEntryInsert() { return "The entry could not be inserted."; }
		internal static string DtEntryExists() { return "The entry already exists."; }
		internal static string DtEntryNotExists() { return "The entry does not exist."; }
		internal static string DtEntryInvalid() { return "The entry is invalid."; }
		internal static string DtEntryFull() { return "The vault has no room for more entries."; }
		internal static string DtEntryEmpty() { return "The entry is empty."; }
		internal static string DtWriteData() { return "The vault file could not be written."; }
		internal static string DtReadData() { return "The vault file could not be read."; }
		internal static string DtFileExists() { return "The vault file already exists."; }
		internal static string DtFileNotExists() { return "The vault file does not exist."; }
		internal static string DtIsClose() { return "The vault is closed."; }
		internal static string DtIsOpen() { return "The vault is open."; }
		internal static string DtUserData() { return "User name or password is wrong."; }
		internal static string DtUserExists() { return "The user already exists."; }
		internal static string DtUserNotExists() { return "The user does not exist."; }
		internal static string DtNoMedium() { return "No storage medium."; }
		internal static string DtMutex() { return "The vault is locked by another process."; }
		internal static string DtSharedMem() { return "Shared memory error."; }
		internal static string DtUserCancel() { return "Cancelled by the user."; }
		internal static string DtTresorDelete() { return "The vault could not be deleted."; }
		internal static string DtTresorRename() { return "The vault could not be renamed."; }
		internal static string DtException() { return "An exception occurred in the vault."; }
		internal static string DtChangePwd() { return "The password could not be changed."; }
		internal static string DtNotImplemented() { return "Not implemented."; }
		internal static string DtMultiOpen() { return "The vault is already open."; }
		internal static string DtRegister() { return "The vault could not be registered."; }
		internal static string DtTresorExists() { return "The vault already exists."; }
		internal static string DtTans() { return "TAN list error."; }
		internal static string DtTanNotFound() { return "No TAN found."; }
		internal static string DtUnknown() { return "Unknown vault error."; }
		internal static string DtXmlContent() { return "The XML content is wrong."; }
		internal static string DtUndefined() { return "Undefined vault code."; }
	}
}
