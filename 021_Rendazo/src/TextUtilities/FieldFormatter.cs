/*
 * Static, stateless helpers that check, pad and convert text fields. All character sets, messages
 * and replacement pairs are literals decoded at call time through
 * StringHelpers.DecodeBase64Unicode, so their contents appear only in encoded form here.
 * NormalizeChars and RestoreChars form a pair: the four substitutions RestoreChars performs are
 * the exact reverse of the first four in NormalizeChars. ValidateCharacters and IsNumeric only
 * inspect input, while FitToLength and FormatDateCode build new strings.
 */
using System;
using System.Text;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;


namespace TextUtilities
{
    // '' <summary>
    // '' Hilfsfunktionen für den Datenträgeraustausch der Deutschen Bundesbank (DTAUS)
    // '' </summary>
    internal class FieldFormatter
    {
        /// <summary>
        /// Returns true when every character of the input occurs in the decoded allowed set, and
        /// otherwise throws rather than returning false. An empty string passes, and a null
        /// argument throws a NullReferenceException at the Length check.
        /// </summary>
        internal static bool ValidateCharacters(string sString)
        {
            // '' <summary>
            // '' Überprüfung der Verwendete Textzeichen gemäß BBk
            // '' </summary>
            // '' <param name="sString"></param>
            // '' <returns></returns>

            int iIndex;
            for (iIndex = 0; iIndex < sString.Length; iIndex++)
            {
                // Each character is taken as a one-character substring and searched for in the
                // decoded allowed set with IndexOf. The set is decoded again on every pass of the
                // loop.
                if (StringHelpers.DecodeBase64Unicode("QQBCAEMARABFAEYARwBIAEkASgBLAEwATQBOAE8AUABRAFIAUwBUAFUAVgBXAFgAWQBaADEAMgAzADQANQA2ADcAOAA5ADAAIAAuACwAJgAtACsAKgAlAC8AJABbAFwAXQB+AA==").IndexOf(sString.Substring(iIndex, 1)) < 0)
                {
                    string sChar = sString.Substring(iIndex, 1);
                    // The exception message is two decoded fragments, with the offending character
                    // placed between them and the whole input appended at the end. Only the first
                    // bad character is reported.
                    throw new Exception(StringHelpers.DecodeBase64Unicode("VQBuAGUAcgBsAGEAdQBiAHQAZQBzACAAWgBlAGkAYwBoAGUAbgA6ACAA") + sChar + StringHelpers.DecodeBase64Unicode("IABpAG4AIAA=") + sString);
                }
            }

            // The method can only return true here, because every failure leaves through the throw
            // above.
            return true;
        }

        /// <summary>
        /// Returns true when the value, after trimming and removing a decoded fragment, holds only
        /// characters for which char.IsNumber is true.
        /// </summary>
        internal static bool IsNumeric(string sString)
        {
            // '' <summary>
            // '' Überprüft einen String auf Zahlen.
            // '' </summary>
            // '' <param name="sString"></param>
            // '' <returns></returns>

            bool bResult = true;

            // Trimming first means surrounding whitespace never makes a value count as
            // non-numeric.
            sString = sString.Trim();
            // '' Alte Datensätze hatten noch ein Leerzeichen drin.
            sString = sString.Replace(StringHelpers.DecodeBase64Unicode("IAA="), "");

            // A value that is empty or blank counts as numeric, so an empty field passes this
            // check.
            if (sString.Length == 0)
            {
                return true;
            }

            for (int iIndex = 0; iIndex < sString.Length; iIndex++)
            {
                char cChar = sString.Substring(iIndex, 1).ToCharArray()[0];
                // char.IsNumber accepts any Unicode numeric character, not only ASCII 0 to 9. The
                // loop stops at the first character that fails.
                if (!char.IsNumber(cChar))
                {
                    bResult = false;
                    break;
                }
            }
            return bResult;
        }

        /// <summary>
        /// Truncates or pads the text to exactly iLength characters. Despite its name, bFillRight
        /// true pads on the left, as its own doc comment says. For example, "42" with length 5 and
        /// fill '0' gives "00042" when true and "42000" when false.
        /// </summary>
        internal static string FitToLength(string sTextFeld, int iLength, char cFill, bool bFillRight)
        {
            // '' <summary>
            // '' Liefert einen aufgefüllten oder gekürzten String gewünschter Länge zurück.
            // '' </summary>
            // '' <param name="sTextFeld"></param>
            // '' <param name="iLength"></param>
            // '' <param name="cFill"></param>
            // '' <param name="bFillRight">Falls TRUE wird links aufgefüllt</param>
            // '' <returns></returns>

            if (sTextFeld.Length == iLength)
            {
                return sTextFeld;
            }
            else if (sTextFeld.Length > iLength)
            {
                // Longer input keeps its leading characters, so "ABCDEF" with length 4 becomes
                // "ABCD". A negative iLength makes Substring throw.
                return sTextFeld.Substring(0, iLength);
            }

            // When the text is shorter than iLength, padding adds exactly iLength minus the text
            // length fill characters.
            if (bFillRight)
            {
                return sTextFeld.PadLeft(iLength, cFill);
            }
            else
            {
                return sTextFeld.PadRight(iLength, cFill);
            }

        }

        /// <summary>
        /// Builds the date code from day, then month, then year, with no separators between them.
        /// </summary>
        internal static string FormatDateCode(DateTime dDate, bool bLongYear)
        {
            // '' <summary>
            // '' Liefert einen Varianten Datums-String im Format TTMMJJ oder TTMMJJJJ zurück.
            // '' </summary>
            // '' <param name="dDate"></param>
            // '' <param name="bLongYear"></param>
            // '' <returns></returns>
            string sResult;
            // Day and month are formatted with the same decoded format string, and the two results
            // are joined in that order.
            sResult = dDate.Day.ToString(StringHelpers.DecodeBase64Unicode("MAAwAA==")) + dDate.Month.ToString(StringHelpers.DecodeBase64Unicode("MAAwAA=="));
            if (bLongYear)
            {
                sResult += dDate.Year.ToString();
            }
            else
            {
                // The short year uses the characters at index 2 and 3 of the year text, so 2024
                // gives "24". A year below 1000 has fewer than four digits and makes Substring
                // throw.
                sResult += dDate.Year.ToString().Substring(2, 2);
            }
            return sResult;
        }

        /// <summary>
        /// Applies a fixed sequence of replacements, each of which changes every occurrence
        /// throughout the builder. Order matters because every step works on the output of the
        /// steps before it. Many source characters share one replacement, so this mapping cannot be
        /// fully undone.
        /// </summary>
        internal static string NormalizeChars(string sOriginal)
        {
            // '' <summary>
            // '' Ersetzt Sonderzeichen gemäß Zeichensatz
            // '' </summary>
            // '' <param name="sOriginal"></param>
            // '' <returns></returns>

            System.Text.StringBuilder sb = new System.Text.StringBuilder(sOriginal);
            // The first four pairs here are the same literals that RestoreChars swaps back.
            sb.Replace(StringHelpers.DecodeBase64Unicode("xAA="), StringHelpers.DecodeBase64Unicode("WwA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("1gA="), StringHelpers.DecodeBase64Unicode("XAA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("3AA="), StringHelpers.DecodeBase64Unicode("XQA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("3wA="), StringHelpers.DecodeBase64Unicode("fgA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("wAA="), StringHelpers.DecodeBase64Unicode("QQA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("wQA="), StringHelpers.DecodeBase64Unicode("QQA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("wgA="), StringHelpers.DecodeBase64Unicode("QQA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("wwA="), StringHelpers.DecodeBase64Unicode("QQA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("xQA="), StringHelpers.DecodeBase64Unicode("QQA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("xgA="), StringHelpers.DecodeBase64Unicode("QQA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("xwA="), StringHelpers.DecodeBase64Unicode("QwA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("0AA="), StringHelpers.DecodeBase64Unicode("RAA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("yAA="), StringHelpers.DecodeBase64Unicode("RQA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("yQA="), StringHelpers.DecodeBase64Unicode("RQA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("ygA="), StringHelpers.DecodeBase64Unicode("RQA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("ywA="), StringHelpers.DecodeBase64Unicode("RQA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("zAA="), StringHelpers.DecodeBase64Unicode("SQA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("zQA="), StringHelpers.DecodeBase64Unicode("SQA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("zgA="), StringHelpers.DecodeBase64Unicode("SQA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("zwA="), StringHelpers.DecodeBase64Unicode("SQA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("0QA="), StringHelpers.DecodeBase64Unicode("TgA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("0gA="), StringHelpers.DecodeBase64Unicode("TwA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("0wA="), StringHelpers.DecodeBase64Unicode("TwA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("1AA="), StringHelpers.DecodeBase64Unicode("TwA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("1QA="), StringHelpers.DecodeBase64Unicode("TwA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("1gA="), StringHelpers.DecodeBase64Unicode("TwA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("2QA="), StringHelpers.DecodeBase64Unicode("VQA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("2gA="), StringHelpers.DecodeBase64Unicode("VQA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("2wA="), StringHelpers.DecodeBase64Unicode("VQA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("3QA="), StringHelpers.DecodeBase64Unicode("WQA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("UgE="), StringHelpers.DecodeBase64Unicode("TwA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("YAE="), StringHelpers.DecodeBase64Unicode("UwA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("eAE="), StringHelpers.DecodeBase64Unicode("WQA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("fQE="), StringHelpers.DecodeBase64Unicode("WgA="));
            return sb.ToString();
        }

        /// <summary>
        /// Reverses only the first four substitutions of NormalizeChars. Any character in the input
        /// that equals one of those four targets is also converted, even if NormalizeChars never
        /// produced it.
        /// </summary>
        internal static string RestoreChars(string sOriginal)
        {
            // '' <summary>
            // '' Ersetzt Ummlaute im einem Text
            // '' </summary>
            // '' <param name="sOriginal"></param>
            // '' <returns></returns>

            System.Text.StringBuilder sb = new System.Text.StringBuilder(sOriginal);
            // These four pairs mirror the first four pairs of NormalizeChars with source and
            // target swapped.
            sb.Replace(StringHelpers.DecodeBase64Unicode("WwA="), StringHelpers.DecodeBase64Unicode("xAA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("XAA="), StringHelpers.DecodeBase64Unicode("1gA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("XQA="), StringHelpers.DecodeBase64Unicode("3AA="));
            sb.Replace(StringHelpers.DecodeBase64Unicode("fgA="), StringHelpers.DecodeBase64Unicode("3wA="));
            return sb.ToString();
        }
    }
}
