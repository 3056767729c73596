using System;
using System.Text;

namespace Rendazo.LansaLin
{
    /// <summary>
    /// Base64 and text encoding conversions
    /// </summary>
    public static class ConvertHelper
    {
        public static string ConvertStringToBase64(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// decodes Base64 into bytes and into text in the encoding the bytes show
        /// </summary>
        public static string Base64Decode(string base64, out byte[] bytes)
        {
            bytes = Convert.FromBase64String(base64.Trim());
            Encoding encoding = GetEncoding(bytes);
            int bomLength = encoding.GetPreamble().Length;
            if (bytes.Length < bomLength || !StartsWith(bytes, encoding.GetPreamble()))
                bomLength = 0;
            return encoding.GetString(bytes, bomLength, bytes.Length - bomLength);
        }

        /// <summary>
        /// encoding of a byte buffer by its byte order mark (or UTF-16 zero bytes), else UTF-8
        /// </summary>
        public static Encoding GetEncoding(byte[] bytes)
        {
            if (StartsWith(bytes, Encoding.UTF8.GetPreamble()))
                return Encoding.UTF8;
            if (StartsWith(bytes, Encoding.Unicode.GetPreamble()) || (bytes.Length > 1 && bytes[0] != 0 && bytes[1] == 0))
                return Encoding.Unicode;
            if (StartsWith(bytes, Encoding.BigEndianUnicode.GetPreamble()) || (bytes.Length > 1 && bytes[0] == 0 && bytes[1] != 0))
                return Encoding.BigEndianUnicode;
            return Encoding.UTF8;
        }

        /// <summary>
        /// text whose UTF-8 bytes were read as Windows-1252 characters, back to what UTF-8 says;
        /// other text stays as it is
        /// </summary>
        public static string ConvertWin32UTF8(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            byte[] bytes = Encoding.GetEncoding(1252).GetBytes(text);
            try
            {
                return new UTF8Encoding(false, true).GetString(bytes);
            }
            catch (ArgumentException)
            {
                // no UTF-8 in it: the text was right as it was
                return text;
            }
        }

        public static byte[] StringToUTF8ByteArray(string text)
        {
            return Encoding.UTF8.GetBytes(text);
        }

        private static bool StartsWith(byte[] bytes, byte[] prefix)
        {
            if (prefix.Length == 0 || bytes.Length < prefix.Length)
                return false;
            for (int i = 0; i < prefix.Length; i++)
                if (bytes[i] != prefix[i])
                    return false;
            return true;
        }
    }
}
