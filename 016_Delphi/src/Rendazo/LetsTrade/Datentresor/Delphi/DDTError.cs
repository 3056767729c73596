using System.Runtime.CompilerServices;
using System.Threading;

namespace Rendazo.LetsTrade.Datentresor.Delphi
{
	/// <summary>
	/// Turns a vault status code into a message in the calling thread's language.
	/// </summary>
	public class DDTError : DTError
	{
		public DDTError(int errVal)
		{
			base.ErrorValue = errVal;
		}


		public override string ErrorString
		{
			get
			{
				// The resource culture is static and shared. It is set on every read so the text
				// follows the thread asking now, not an earlier caller.
				ErrorTextResources.ErrorTexts.Culture = Thread.CurrentThread.CurrentCulture;
				// Case order has no effect on the result. Dialog outcomes (1, -3, 3, -4) and 5 are
				// mapped here too, even though they are not errors.
				switch (base.ErrorValue)
				{
				case 0:
					return ErrorTextResources.ErrorTexts.DtOk();
				case -100:
					return ErrorTextResources.ErrorTexts.DtError();
				case -101:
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
				case -102:
					return ErrorTextResources.ErrorTexts.DtXmlNotInstalled();
				case -103:
					return ErrorTextResources.ErrorTexts.DtXmlInvalid();
				case -104:
					return ErrorTextResources.ErrorTexts.DtXmlParse();
				case -105:
					return ErrorTextResources.ErrorTexts.DtXmlImport();
				case -106:
					return ErrorTextResources.ErrorTexts.DtEntryInsert();
				case -107:
					return ErrorTextResources.ErrorTexts.DtEntryExists();
				case -109:
					return ErrorTextResources.ErrorTexts.DtEntryInvalid();
				case -110:
					return ErrorTextResources.ErrorTexts.DtEntryFull();
				case -112:
					return ErrorTextResources.ErrorTexts.DtWriteData();
				case -113:
					return ErrorTextResources.ErrorTexts.DtReadData();
				case -114:
					return ErrorTextResources.ErrorTexts.DtFileExists();
				case -115:
					return ErrorTextResources.ErrorTexts.DtFileNotExists();
				case -116:
					return ErrorTextResources.ErrorTexts.DtIsClose();
				case -117:
					return ErrorTextResources.ErrorTexts.DtIsOpen();
				case -118:
					return ErrorTextResources.ErrorTexts.DtUserData();
				case -108:
					return ErrorTextResources.ErrorTexts.DtEntryNotExists();
				case -111:
					return ErrorTextResources.ErrorTexts.DtEntryEmpty();
				case -119:
					return ErrorTextResources.ErrorTexts.DtUserExists();
				case -120:
					return ErrorTextResources.ErrorTexts.DtUserNotExists();
				case -121:
					return ErrorTextResources.ErrorTexts.DtNoMedium();
				case -122:
					return ErrorTextResources.ErrorTexts.DtMutex();
				case -123:
					return ErrorTextResources.ErrorTexts.DtSharedMem();
				case -124:
					return ErrorTextResources.ErrorTexts.DtUserCancel();
				case -125:
					return ErrorTextResources.ErrorTexts.DtTresorDelete();
				case -126:
					return ErrorTextResources.ErrorTexts.DtTresorRename();
				case -127:
					return ErrorTextResources.ErrorTexts.DtException();
				case -128:
					return ErrorTextResources.ErrorTexts.DtChangePwd();
				case -129:
					return ErrorTextResources.ErrorTexts.DtNotImplemented();
				case -130:
					return ErrorTextResources.ErrorTexts.DtMultiOpen();
				case -131:
					return ErrorTextResources.ErrorTexts.DtRegister();
				case -132:
					return ErrorTextResources.ErrorTexts.DtTresorExists();
				case -133:
					return ErrorTextResources.ErrorTexts.DtTans();
				case -134:
					return ErrorTextResources.ErrorTexts.DtTanNotFound();
				case -135:
					return ErrorTextResources.ErrorTexts.DtUnknown();
				case -136:
					return ErrorTextResources.ErrorTexts.DtXmlContent();
				// Any code outside the known set, such as -99 or 2, gets the generic undefined
				// text rather than an exception.
				default:
					return ErrorTextResources.ErrorTexts.DtUndefined();
				}
			}
		}
	}
}
