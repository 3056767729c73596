/*
 * Static string helpers. DecodeBase64Unicode turns Base64 text into a UTF-16 little-endian string,
 * and it builds the exception messages used above. It throws FormatException on malformed input.
 */
using System;
using System.Text;

internal class StringHelpers
{
    internal static void ApplyFlag(bool flag)
    {
        return;
    }

    /// <summary>
    /// Each character becomes 255 minus its low byte; for example, 'A' (65) becomes 190.
    /// </summary>
    internal static string InvertChars(string value)
    {
        string result = "";
        for (int index = 0; index < value.Length; index++)
        {
            result += (char)(255 - (byte)value[index]);
        }
        return result;
    }

    internal static string DecodeBase64Unicode(string value)
    {
        byte[] bytes = Convert.FromBase64String(value);
        string text = Encoding.Unicode.GetString(bytes, 0, bytes.Length);
        return text;
    }

    internal static int GetZero()
    {
        return 0;
    }

    internal static object GetNull()
    {
        return null;
    }

    internal static void NoOperation()
    {
        return;
    }
}
