/*
 * Builds scraper trace text and writes it to BACMonitor with its body gzip-compressed and
 * Rijndael-encrypted. CreateTraceBuffer starts a buffer with a BACMonitor header only while
 * IsScraperTraceOn is set, and returns null otherwise. The Append and Write methods do nothing on
 * that null buffer. Write treats the first CRLF-terminated line as a header and encrypts the rest
 * with a key made once in the static constructor. At Debug level it also writes that key and IV,
 * encrypted with the embedded RSA public key.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using VELSAFEN.Net;
using System.IO.Compression;
using static VELSAFEN.Net.Tools;

namespace HtmlAgilityPackExtensions
	{
	/// <summary>
	/// Class to support trace with CryptoTrace of various strings from Scraper
	/// </summary>

	
	public partial class CryptoTrace
		{
		/// <summary>
		/// Holds only a modulus and exponent, so it can encrypt the session key but cannot decrypt
		/// it.
		/// </summary>
		private static readonly String rsapublickey = @"<RSAKeyValue><Modulus>oX3Nub/O64+8ZDF2bgLa9ifLvTo+N5hQYNYHWG7muPUnLtQyXUVo8qYlRVn4QYCSEYB2FwB0Mh/BLiq/VKYyhosUavVr6w63zRwusJySkJ/+f7H2KYhEvsk+ayL8A7KwTykfWK42P/aJRD4AectDdt+29mNlvdCFPI0hVh6vX0s=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
		private static ICryptoTransform _encryptor;
		private static String _aesKeyEncrypted;
		private static String _aesIVEncrypted;
		private static bool _traceOn = false;
		private const String DLL_VERSION = "20110701";

		static CryptoTrace()
			{
			// Key and IV are random for each process; the 256-bit block size makes this Rijndael
			// rather than standard AES, which fixes the block at 128 bits.
			RijndaelManaged oAes = new RijndaelManaged();
			oAes.KeySize = 256;
			oAes.BlockSize = 256;
			oAes.Mode = CipherMode.CBC;

			_encryptor = oAes.CreateEncryptor();

			RSACryptoServiceProvider oRsa = new RSACryptoServiceProvider();
			oRsa.FromXmlString(rsapublickey);
			// The false argument selects PKCS#1 v1.5 padding rather than OAEP; Base64 keeps the
			// result on a text trace line.
			_aesKeyEncrypted = Convert.ToBase64String(oRsa.Encrypt(oAes.Key, false));
			_aesIVEncrypted = Convert.ToBase64String(oRsa.Encrypt(oAes.IV, false));
			}

		/// <summary>
		/// Removes dynamic parts from web page source, e.g. session ids.
		/// </summary>
		/// <param name="message"></param>
		/// <returns></returns>

		private static string Trim(string message)
			{
			// javascript into head
			int indexJS = message.IndexOf("<script language=\"JavaScript\" type=\"text/javascript\">");
			// Takes the first double-quoted string after the commented-out getElementById call in
			// that script block and deletes every occurrence of it from the page.
			if (indexJS != -1)
				{
				int indexLF = message.IndexOf("//document.getElementById", indexJS);
				if (indexLF != -1)
					{
					int sindexSrc = message.IndexOf('"', indexLF);
					if (sindexSrc != -1)
						{
						int eindexSrc = message.IndexOf('"', sindexSrc + 1);
						if (eindexSrc != -1)
							{
							String sessid = message.Substring(sindexSrc + 1, eindexSrc - sindexSrc - 1);
							if (sessid.Length > 0)
								message = message.Replace(sessid, "");
							}
						}
					}
				}


			#region Session ID removing

			// Takes the text after "sessionid" plus one separator character, up to the next '&' or
			// the end, and removes every occurrence of it; for "sessionid=abc&x" the value "abc"
			// is removed.
			indexJS = message.IndexOf("sessionid", 0);
			if (indexJS != -1)
				{
				int endJS = message.IndexOf('&', indexJS + 1);
				if (endJS == -1)
					endJS = message.Length;

				String sessid = message.Substring(indexJS + 10, endJS - indexJS - 10);
				if (sessid.Length > 0)
					message = message.Replace(sessid, "");
				}


			#endregion Session ID removing

			return message;


			}

		public static void WriteEncryptedLine(String message)
			{
			StringBuilder stringTraceBuffer = CreateTraceBuffer("CryptoBACMonitorWriteLine");

			if (stringTraceBuffer != null)
				{
				stringTraceBuffer.Append(message);
				Write(stringTraceBuffer, BACMonitorTraceLevel.Warning);
				}
			}

		public static void Write(StringBuilder traceBuffer)
			{
			Write(traceBuffer, BACMonitorTraceLevel.Debug);
			}

		public static void AppendNameValueCrLf(StringBuilder traceBuffer, String name, String value, bool last)
			{
			if (traceBuffer == null)
				return;
			traceBuffer.Append("\r\n");
			CryptoTrace.AppendNameValue(traceBuffer, name, value, last);
			traceBuffer.Append("\r\n");

			}


		/// <summary>
		/// Produces "name" = "value" followed by two spaces unless last is true, e.g. "id" = "7"
		/// with two trailing spaces.
		/// </summary>
		public static void AppendNameValue(StringBuilder traceBuffer, String name, String value, bool last)
			{
			if (traceBuffer == null)
				return;

			WriteFormattedTraceLine(traceBuffer, name);
			traceBuffer.Append(" = ");
			WriteFormattedTraceLine(traceBuffer, value);
			if (!last)
				traceBuffer.Append("  ");
			}

		public static StringBuilder CreateTraceBuffer(String moduleName)
			{
			if (!IsScraperTraceOn)
				return null;

			// Starts with room for 10000 characters; Write later splits the buffer at its first
			// CRLF and treats everything before that as the header.
			StringBuilder ret = new StringBuilder(10000);
			ret.Append(BACMonitor.GetTraceHeader(moduleName));
			return ret;
			}

		/// <summary>
		/// writes trace for scraper history with BAC monitor
		/// </summary>
		/// <param name="traceBuffer"></param>
		/// <param name="traceLevel"></param>
		public static void Write(StringBuilder traceBuffer, BACMonitorTraceLevel traceLevel)
			{
			if (traceBuffer == null)
				return;

			try
				{
				// get trace line and split off the header

				String message;
				String resultheader = "";
				message = traceBuffer.ToString();


				// For "HDR\r\nbody" the index is 3, giving header "HDR\r\n" and body "body";
				// without a CRLF the whole buffer is encrypted and the header stays empty.
				int index = message.IndexOf("\r\n");

				if (index != -1)
					{
					resultheader = message.Substring(0, index + 2);
					message = message.Substring(index + 2);
					}

				// An empty body writes nothing at all, not even the header.
				if (message.Length > 0)
					{
					// compress and encrypt
					try
						{
						using (MemoryStream oCompressedStream = new MemoryStream())
							{
							// The GZipStream must be disposed before Compress reads the memory
							// stream, because disposal writes the final gzip block and trailer.
							using (GZipStream gz = new GZipStream(oCompressedStream, CompressionMode.Compress))
								{
								byte[] oBytesSrc = LogFileEncoding.GetBytes(message);
								gz.Write(oBytesSrc, 0, oBytesSrc.Length);
								}
							message = Compress(oCompressedStream);
							}




						}
					catch
						{
						// If compression or encryption throws, the plain UTF-16 bytes are
						// encrypted instead, marked by the "i3" prefix rather than "i0".
						message = CompressUnicode(message);
						}

					// Appends a version marker line, then "c" plus the encrypted key, then "i"
					// plus the encrypted IV ending in "S"; a reader needs the RSA private key to
					// recover them.
					resultheader = resultheader + string.Format("C_OK_{0}", DLL_VERSION) + Environment.NewLine + string.Format("c{0}", _aesKeyEncrypted) + Environment.NewLine + "i" + _aesIVEncrypted + "S";

					// write trace line
					if (traceLevel == BACMonitorTraceLevel.Debug)
						{
						BACMonitor.Trace(BACMonitorTraceLevel.Debug, resultheader);
						BACMonitor.Trace(BACMonitorTraceLevel.Debug, message);
						if (!message.EndsWith("E"))
							BACMonitor.Trace(BACMonitorTraceLevel.Debug, "Failed to write blowfish encrypted");
						}
					else
						BACMonitor.Trace(traceLevel, message);
					}
				}
			catch
				{ }
			}

		#region Helper functions

		private static char ToHex(int c)
			{
			// Maps 0–9 to '0'–'9' and 10–15 to 'a'–'f'; for example, 11 gives 'b'.
			return (char)(c < 0xa ? c + '0' : c - 0xa + 'a');
			}

		private static string UnicodeEscape(char c)
			{
			char cHex;
			String sRet;
			cHex = ToHex(c >> 12 & 0xf);
			sRet = new string(new char[] { '\\', 'u', cHex, ToHex(c >> 8 & 0xf), ToHex(c >> 4 & 0xf), ToHex(c & 0xf) });
			return sRet;
			}

		private static void WriteFormattedTraceLine(StringBuilder sb, String aString)
			{
			char quote = '"';
			bool addQuotes = true;

			if (addQuotes)
				sb.Append(quote);
			if (aString != null)
				{
				char[] chars = null;

				int last = 0;

				for (int i = 0; i < aString.Length; ++i)
					{
					char c = aString[i];
					// Only control characters, non-ASCII characters, backslash and the quote are
					// candidates; non-ASCII characters outside the switch get a null escape and
					// are copied unchanged.
					if (c < ' ' || c >= 128 || // chars above 128 seem to be damaged
						c == '\\' || c == quote)
						{
						string escape;
						switch (c)
							{
							case '\t': escape = "\\t"; break;
							case '\n': escape = "\\n"; break;
							case '\r': escape = "\\r"; break;
							case '\f': escape = "\\f"; break;
							case '\b': escape = "\\b"; break;
							case '\'': escape = "\\'"; break;
							case '\"': escape = "\\\""; break;
							case '\\': escape = "\\\\"; break;
							case '\x0085': escape = "\\u0085"; break;
							case '\u2028': escape = "\\u2028"; break;
							case '\u2029': escape = "\\u2029"; break;
							default: escape = c <= 0x1f ? UnicodeEscape(c) : null; break;
							}

						if (escape != null)
							{
							// Copies the run of plain characters since the previous escape, then
							// the escape; "a\tb" yields a and \t here, with b appended after the
							// loop.
							if (i > last)
								{
								if (chars == null)
									chars = aString.ToCharArray();
								sb.Append(chars, last, i - last);
								}
							last = i + 1;
							sb.Append(escape);
							}
						}
					}
				// last stays 0 only when nothing was escaped, so the string is appended whole;
				// otherwise the tail after the last escape is copied.
				if (last == 0)
					{
					sb.Append(aString);
					}
				else
					{
					if (chars == null)
						chars = aString.ToCharArray();
					sb.Append(chars, last, aString.Length - last);
					}
				}
			if (addQuotes)
				sb.Append(quote);
			}

		#endregion


		#region Private functions

		/// <summary>
		/// Only encrypts: the input is already gzip data, and the Base64 ciphertext is wrapped as
		/// "i0" plus text plus "S".
		/// </summary>
		private static string Compress(MemoryStream oBytesIn)
			{

			byte[] oBytesSrc = oBytesIn.ToArray();

			MemoryStream oEncryptedStream = new MemoryStream();
			CryptoStream csEncrypted = new CryptoStream(oEncryptedStream, _encryptor, CryptoStreamMode.Write);
			csEncrypted.Write(oBytesSrc, 0, oBytesSrc.Length);
			csEncrypted.FlushFinalBlock();
			csEncrypted.Close();

			byte[] oBytesEncrypted = oEncryptedStream.ToArray();
			oEncryptedStream.Close();

			StringBuilder result = new StringBuilder();
			result.AppendFormat("i0{0}S", Convert.ToBase64String(oBytesEncrypted));
			return result.ToString();
			}

		private static string CompressUnicode(String message)
			{
			byte[] oBytesSrc = System.Text.Encoding.Unicode.GetBytes(message);

			MemoryStream oEncryptedStream = new MemoryStream();
			CryptoStream csEncrypted = new CryptoStream(oEncryptedStream, _encryptor, CryptoStreamMode.Write);
			csEncrypted.Write(oBytesSrc, 0, oBytesSrc.Length);
			csEncrypted.FlushFinalBlock();
			csEncrypted.Close();

			byte[] oBytesEncrypted = oEncryptedStream.ToArray();
			oEncryptedStream.Close();

			StringBuilder result = new StringBuilder();
			result.AppendFormat("i3{0}S", Convert.ToBase64String(oBytesEncrypted));
			return result.ToString();
			}

		#endregion

		/// <summary>
		/// Read by CreateTraceBuffer; setting it to false makes that method return null from then
		/// on.
		/// </summary>
		public static bool IsScraperTraceOn
			{
			get { return _traceOn; }
			set { _traceOn = value;  }
			}

		}
	}
