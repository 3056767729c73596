/*
 * Helpers that turn string literals into text: inverting each character's low byte, or decoding
 * Base64 as UTF-16LE.
 */
using System;
using System.Text;

class TextHelpers
{
    internal static string InvertChars(string p)
    {
        string r = "";
        for (int i = 0; i < p.Length; i++)
            r += (char)(255 - (byte)p[i]);
        return r;
    }

    internal static string DecodeBase64Unicode(string p)
    {
        byte[] b = Convert.FromBase64String(p);
        string s = Encoding.Unicode.GetString(b, 0, b.Length);
        return s;
    }
}
