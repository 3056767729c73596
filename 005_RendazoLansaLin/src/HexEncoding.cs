using System;
using System.Text;

namespace Rendazo.Plugin
{
    /// <summary>
    /// Converts between byte arrays and hex strings (e.g. public key tokens, binary log data)
    /// </summary>
    public static class HexEncoding
    {
        /// <summary>
        /// byte array as upper case hex string, two digits a byte
        /// </summary>
        public static string ToString(byte[] bytes)
        {
            if (bytes == null)
                return string.Empty;

            StringBuilder sb = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
            {
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// hex string to byte array; characters that are no hex digits (and an odd last digit)
        /// are skipped and counted in discarded
        /// </summary>
        public static byte[] GetBytes(string hexString, ref int discarded)
        {
            discarded = 0;
            StringBuilder digits = new StringBuilder();
            foreach (char c in hexString ?? string.Empty)
            {
                if (Uri.IsHexDigit(c))
                    digits.Append(c);
                else
                    discarded++;
            }
            if (digits.Length % 2 != 0)
            {
                digits.Length--;
                discarded++;
            }

            byte[] bytes = new byte[digits.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(digits.ToString(i * 2, 2), 16);
            }
            return bytes;
        }
    }
}
