/*
 * Wraps a numeric Datentresor status code in a DTError and turns it into localized text. The
 * constructor only stores the code. ErrorString looks up a resource text each time it is read,
 * using the culture of the calling thread, so the same object can give different text on different
 * threads.
 */
using System.Runtime.CompilerServices;
using System.Threading;

namespace Rendazo.LetsTrade.Datentresor.Delphi
{
	public class DDTError : DTError
	{
		/// <summary>
		/// There is no range check, so any int is accepted; a code with no case in ErrorString
		/// later gets the undefined text.
		/// </summary>
		public DDTError(int errVal)
		{
			base.ErrorValue = errVal;
		}


		public override string ErrorString
		{
			get
			{
				// Setting Culture before the lookup makes the resource methods answer in the
				// reader's culture, so a thread running under de-DE gets German text where such a
				// resource exists.
				ErrorTextResources.ErrorTexts.Culture = Thread.CurrentThread.CurrentCulture;
				// The cases cover DT_OK, every error from -100 to -136 and the five dialog and
				// tresor codes. Their order in the switch does not matter.
				switch (base.ErrorValue)
				{
				// These literal values equal DT_OK (0), DT_INPUT_CLOSED_OK (1),
				// DT_INPUT_CLOSED_CANCEL (-3), DT_INPUT_OPEN_OK (3), DT_INPUT_OPEN_CANCEL (-4) and
				// DT_TRESOR (5). Changing one of those constants does not update the case that
				// matches it here.
				case 0:
					return ErrorTextResources.ErrorTexts.DtOk();
				case DDTConstants.DT_ERROR:
					return ErrorTextResources.ErrorTexts.DtError();
				case DDTConstants.DT_LIB_NOT_LOADED:
					return ErrorTextResources.ErrorTexts.DtLibNotLoaded();
				case 1:
					return ErrorTextResources.ErrorTexts.DtInputClosedOk();
				case -3:
					return ErrorTextResources.ErrorTexts.DtInputClosedCancel();
				case 3:
					return ErrorTextResources.ErrorTexts.DtInputOpenOk();
				case -4:
					return ErrorTextResources.ErrorTexts.DtInputOpenCancel();
				case 5:
					return ErrorTextResources.ErrorTexts.DtTresor();
				case DDTConstants.DT_XML_NOT_INSTALLED:
					return ErrorTextResources.ErrorTexts.DtXmlNotInstalled();
				case DDTConstants.DT_XML_INVALID:
					return ErrorTextResources.ErrorTexts.DtXmlInvalid();
				case DDTConstants.DT_XML_PARSE:
					return ErrorTextResources.ErrorTexts.DtXmlParse();
				case DDTConstants.DT_XML_IMPORT:
					return ErrorTextResources.ErrorTexts.DtXmlImport();
				case DDTConstants.DT_ENTRY_INSERT:
					return ErrorTextResources.ErrorTexts.DtEntryInsert();
				case DDTConstants.DT_ENTRY_EXISTS:
					return ErrorTextResources.ErrorTexts.DtEntryExists();
				case DDTConstants.DT_ENTRY_INVALID:
					return ErrorTextResources.ErrorTexts.DtEntryInvalid();
				case DDTConstants.DT_ENTRY_FULL:
					return ErrorTextResources.ErrorTexts.DtEntryFull();
				case DDTConstants.DT_WRITE_DATA:
					return ErrorTextResources.ErrorTexts.DtWriteData();
				case DDTConstants.DT_READ_DATA:
					return ErrorTextResources.ErrorTexts.DtReadData();
				case DDTConstants.DT_FILE_EXISTS:
					return ErrorTextResources.ErrorTexts.DtFileExists();
				case DDTConstants.DT_FILE_NOT_EXISTS:
					return ErrorTextResources.ErrorTexts.DtFileNotExists();
				case DDTConstants.DT_IS_CLOSE:
					return ErrorTextResources.ErrorTexts.DtIsClose();
				case DDTConstants.DT_IS_OPEN:
					return ErrorTextResources.ErrorTexts.DtIsOpen();
				case DDTConstants.DT_USERDATA:
					return ErrorTextResources.ErrorTexts.DtUserData();
				case DDTConstants.DT_ENTRY_NOT_EXISTS:
					return ErrorTextResources.ErrorTexts.DtEntryNotExists();
				case DDTConstants.DT_ENTRY_EMPTY:
					return ErrorTextResources.ErrorTexts.DtEntryEmpty();
				case DDTConstants.DT_USER_EXISTS:
					return ErrorTextResources.ErrorTexts.DtUserExists();
				case DDTConstants.DT_USER_NOT_EXISTS:
					return ErrorTextResources.ErrorTexts.DtUserNotExists();
				case DDTConstants.DT_NO_MEDIUM:
					return ErrorTextResources.ErrorTexts.DtNoMedium();
				case DDTConstants.DT_MUTEX:
					return ErrorTextResources.ErrorTexts.DtMutex();
				case DDTConstants.DT_SHARED_MEM:
					return ErrorTextResources.ErrorTexts.DtSharedMem();
				case DDTConstants.DT_USER_CANCEL:
					return ErrorTextResources.ErrorTexts.DtUserCancel();
				case DDTConstants.DT_TRESOR_DELETE:
					return ErrorTextResources.ErrorTexts.DtTresorDelete();
				case DDTConstants.DT_TRESOR_RENAME:
					return ErrorTextResources.ErrorTexts.DtTresorRename();
				case DDTConstants.DT_EXCEPTION:
					return ErrorTextResources.ErrorTexts.DtException();
				case DDTConstants.DT_CHANGE_PWD:
					return ErrorTextResources.ErrorTexts.DtChangePwd();
				case DDTConstants.DT_NOT_IMPLEMENTED:
					return ErrorTextResources.ErrorTexts.DtNotImplemented();
				case DDTConstants.DT_MULTI_OPEN:
					return ErrorTextResources.ErrorTexts.DtMultiOpen();
				case DDTConstants.DT_REGISTER:
					return ErrorTextResources.ErrorTexts.DtRegister();
				case DDTConstants.DT_TRESOR_EXISTS:
					return ErrorTextResources.ErrorTexts.DtTresorExists();
				case DDTConstants.DT_TANS:
					return ErrorTextResources.ErrorTexts.DtTans();
				case DDTConstants.DT_TAN_NOT_FOUND:
					return ErrorTextResources.ErrorTexts.DtTanNotFound();
				case DDTConstants.DT_UKNOWN:
					return ErrorTextResources.ErrorTexts.DtUnknown();
				case DDTConstants.DT_XML_CONTENT:
					return ErrorTextResources.ErrorTexts.DtXmlContent();
				// Any other value, such as -99 or -137, gets the undefined text instead of
				// throwing.
				default:
					return ErrorTextResources.ErrorTexts.DtUndefined();
				}
			}
		}
	}
}
