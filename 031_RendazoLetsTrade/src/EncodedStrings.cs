/*
 * Decodes a Base64 argument into bytes and reads them as UTF-16 little-endian text.
 */
using System;
using System.Text;

internal class EncodedStrings
{
    internal static string Decode(string e)
    {
        byte[] bytes = Convert.FromBase64String(e);
        string decoded = Encoding.Unicode.GetString(bytes, 0, bytes.Length);
        return decoded;
    }
}
