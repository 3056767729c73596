/*
 * Holds the fixed sizes and status codes shared by the Datentresor code. These are length limits
 * for account, bank, PIN, TAN and dialog fields, the result codes that DDTError turns into text,
 * and two byte arrays for an encryption key and IV.
 */
using System.Runtime.CompilerServices;

namespace Rendazo.LetsTrade.Datentresor.Delphi
{
	public class DDTConstants
	{
		/// <summary>
		/// These private lengths are used only to size the CRYPT_KEY and CRYPT_IV arrays below, so
		/// changing one changes that array's length.
		/// </summary>
		private const int CRYPT_KEY_LEN = 32;

		private const int CRYPT_IV_LEN = 16;

		public const int MAX_KTONR_LEN = 32;

		public const int MAX_BLZ_LEN = 32;

		public const int MAX_LKZ_LEN = 8;

		public const int MAX_PIN_LEN = 24;

		public const int MAX_TAN_LEN = 16;

		/// <summary>
		/// Each minimum stays below its maximum: a PIN may be 3 to 24 long and a TAN 3 to 16.
		/// </summary>
		public const int MIN_PIN_LEN = 3;

		public const int MIN_TAN_LEN = 3;

		public const int MAX_MERKMAL_LEN = 32;

		public const int MAX_DLGTEXT_LEN = 200;

		public const int MAX_DLG_BANK_NAME_LEN = 50;

		public const int MAX_BANK_NAME_LEN = 32;

		public const int MAX_FILENAME_LEN = 64;

		public const int MAX_PATH_LEN = 256;

		public const int MAX_USER_PWD_LEN = 24;

		public const int MAX_USER_NAME_LEN = 24;

		public const int MAX_SERVICE_NAME_LEN = 19;

		public const int MAX_SERVICE_USER_LEN = 12;

		public const int MAX_SERVICE_PWD_LEN = 12;

		/// <summary>
		/// 0 means success. The errors run without gaps from -100 down to -136, and DDTError has a
		/// text for each, so a new code needs a new case there too.
		/// </summary>
		public const int DT_OK = 0;

		public const int DT_ERROR = -100;

		public const int DT_LIB_NOT_LOADED = -101;

		public const int DT_XML_NOT_INSTALLED = -102;

		public const int DT_XML_INVALID = -103;

		public const int DT_XML_PARSE = -104;

		public const int DT_XML_IMPORT = -105;

		public const int DT_ENTRY_INSERT = -106;

		public const int DT_ENTRY_EXISTS = -107;

		public const int DT_ENTRY_NOT_EXISTS = -108;

		public const int DT_ENTRY_INVALID = -109;

		public const int DT_ENTRY_FULL = -110;

		public const int DT_ENTRY_EMPTY = -111;

		public const int DT_WRITE_DATA = -112;

		public const int DT_READ_DATA = -113;

		public const int DT_FILE_EXISTS = -114;

		public const int DT_FILE_NOT_EXISTS = -115;

		public const int DT_IS_CLOSE = -116;

		public const int DT_IS_OPEN = -117;

		public const int DT_USERDATA = -118;

		public const int DT_USER_EXISTS = -119;

		public const int DT_USER_NOT_EXISTS = -120;

		public const int DT_NO_MEDIUM = -121;

		public const int DT_MUTEX = -122;

		public const int DT_SHARED_MEM = -123;

		public const int DT_USER_CANCEL = -124;

		public const int DT_TRESOR_DELETE = -125;

		public const int DT_TRESOR_RENAME = -126;

		public const int DT_EXCEPTION = -127;

		public const int DT_CHANGE_PWD = -128;

		public const int DT_NOT_IMPLEMENTED = -129;

		public const int DT_MULTI_OPEN = -130;

		public const int DT_REGISTER = -131;

		public const int DT_TRESOR_EXISTS = -132;

		public const int DT_TANS = -133;

		public const int DT_TAN_NOT_FOUND = -134;

		public const int DT_UKNOWN = -135;

		public const int DT_XML_CONTENT = -136;

		/// <summary>
		/// The input dialog results and DT_TRESOR lie outside the -100 range. Both cancel codes are
		/// negative and both OK codes are positive.
		/// </summary>
		public const int DT_INPUT_CLOSED_OK = 1;

		public const int DT_INPUT_CLOSED_CANCEL = -3;

		public const int DT_INPUT_OPEN_OK = 3;

		public const int DT_INPUT_OPEN_CANCEL = -4;

		public const int DT_TRESOR = 5;

		/// <summary>
		/// These arrays are public static and not readonly, so any code can replace them or change
		/// their contents. Their sizes come from CRYPT_KEY_LEN and CRYPT_IV_LEN.
		/// </summary>
		public static byte[] CRYPT_KEY = new byte[CRYPT_KEY_LEN];

		public static byte[] CRYPT_IV = new byte[CRYPT_IV_LEN]{255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255};
	}
}
