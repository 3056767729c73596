/*
 * Decodes strings in two ways: by inverting each character's low byte, or by reading Base64 as
 * UTF-16 text.
 */
using System;
using System.Runtime.CompilerServices;

internal class TextCodec
{
    #region Static members

    internal static void Init(bool flag)
    {
    }

    /// <summary>
    /// Each char becomes 255 minus its low byte, so 'A' (65) gives 190. Applying it twice restores
    /// any text below U+0100.
    /// </summary>
    internal static string InvertChars(string text)
    {
        string result = "";
        int index;
        for(index = 0; index < text.Length; index++) {
            result += (char)(255 - (byte)text[index]);
        }
        return result;
    }

    internal static string DecodeBase64Unicode(string text)
    {
        byte[] bytes = Convert.FromBase64String(text);
        string decoded = System.Text.Encoding.Unicode.GetString(bytes, 0, bytes.Length);
        return decoded;
    }

    internal static int GetValue()
    {
        return 0;
    }

    internal static object GetObject()
    {
        return null;
    }

    internal static void Reset()
    {
    }

    #endregion
}
