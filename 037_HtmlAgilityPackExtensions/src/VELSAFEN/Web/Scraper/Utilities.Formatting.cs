/*
 * Static helpers for text, numbers, images and segment fields, forming one part of the partial
 * Utilities class. Free text goes through WrapTextBlock, which HTML-decodes and normalises it and
 * relies on WrapText from the class's other part. SetDataElements then writes the resulting lines
 * into named data elements of a BACSegment, and SetAccountOwner and SetRecipient chain these steps
 * for two-line name fields. SelectNameOption brings the wanted name and each option text to one
 * key with ReplaceUmlauts and upper-casing before comparing. FormatLoyaltyProgramAmount leans on
 * ParseDecimal, and no method here keeps state between calls.
 */
namespace VELSAFEN.Web.Scraper {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Text;
    using System.Web;
    using System.Xml;
    using HtmlAgilityPack;
    using HtmlAgilityPackExtensions;
    using System.Text.RegularExpressions;

    public partial class Utilities
    {
        #region content cropping

        /// <summary>
        /// Copies img into a new Bitmap and clones cropArea out of it with the same pixel format.
        /// The using block disposes the intermediate copy, while the returned clone belongs to the
        /// caller. A cropArea reaching outside the image makes Bitmap.Clone throw.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Drawing.Image cropImage(
                Image img, Rectangle cropArea)
        {
            using (Bitmap bitmap = new Bitmap(img))
            {
                Bitmap bitmap2 = bitmap.Clone(cropArea, bitmap.PixelFormat);
                return bitmap2;
            }
        }

        #endregion

        #region XML formatting

        /// <summary>
        /// Formats an XML value to a standardized pattern.
        /// </summary>
        /// <param name="xmlString">The XML value.</param>
        /// <param name="encoding"></param>
        /// <returns>The formatted value.</returns>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static String FormatXml(string xmlString, Encoding encoding)
        {
            // Parsing throws XmlException when xmlString is not well-formed; the document content
            // is then written back out indented, in the given encoding, into a memory buffer that
            // is read back as a string.
            XmlDocument document = new XmlDocument();
            document.LoadXml(xmlString);
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            XmlTextWriter writer = new XmlTextWriter(stream, encoding);
            writer.Formatting = Formatting.Indented;
            document.WriteContentTo(writer);
            writer.Flush();
            stream.Flush();
            // Rewinding is required, since with the position left at the end ReadToEnd would
            // return an empty string; the reader decodes by byte order mark if one is present and
            // otherwise as UTF-8.
            stream.Position = 0L;
            System.IO.StreamReader reader = new System.IO.StreamReader(stream);
            String str = reader.ReadToEnd();
            return str;
        }

        #endregion

        #region decimal numbers

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string IntegralPart(decimal dec)
        {
            // decimal.ToInt32 truncates toward zero, so 12.7 gives "12" and -3.9 gives "-3";
            // values outside the Int32 range throw OverflowException.
            return decimal.ToInt32(dec).ToString();
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string FractionalPart(decimal dec)
        {
            // Asks for at least one digit after the separator.
            return FractionalPart(dec, 1);
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string FractionalPart(decimal dec, int minNumber)
        {
            // The format is assembled from two table pieces around minNumber zeros, e.g. "00" for
            // minNumber 2; a negative minNumber makes the string constructor throw
            // ArgumentOutOfRangeException.
            String fmt = new string('0', minNumber);
            // ToString(string) formats with the current culture, and the split uses that same
            // culture's decimal separator, so fields[1] is the text after the first separator.
            string[] fields = dec.ToString(StringTable.StringTable.a3RKl4qgJG(40578) + fmt + StringTable.StringTable.a3RKl4qgJG(40586)).Split(
                new string[] { System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator },
                StringSplitOptions.None);
            // When the formatted value holds no separator, fields has a single entry and this
            // index throws IndexOutOfRangeException.
            return fields[1];
        }

        #endregion

        #region control character

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string ReplaceControlCharacters(string text)
        {
            // Works on a copy of the characters, so the length never changes: every code below 32,
            // plus 127 and the no-break space 160, becomes a plain space; a tab between two
            // letters turns into one space and a trailing carriage return and line feed into two.
            char[] charArray = text.ToCharArray();
            for (int i = 0; i < charArray.Length; i++)
            {
                if ((charArray[i] < 32) || (charArray[i] == 160) || (charArray[i] == 127))
                {
                    charArray[i] = System.Convert.ToChar(32);
                }
            }
            return new string(charArray);
        }

        #endregion

        #region Kundenkarten

        #region Miles & More

        /// <summary>
        /// Formatiert den Meilenstring für M&amp;M
        /// </summary>
        /// <param name="value">Der suchstring für das Regex</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static String FormatLoyaltyProgramAmount(String value)
        {
            String result = "";
            // Three table strings are removed before the decision below; a null value throws
            // NullReferenceException here.
            value = value.Replace(StringTable.StringTable.a3RKl4qgJG(40618), "").Replace(StringTable.StringTable.a3RKl4qgJG(40624), "");
            value = value.Replace(StringTable.StringTable.a3RKl4qgJG(40630), "");
            // Substring(Length - 3, 2) inspects the two characters just before the last one, e.g.
            // positions 3 and 4 of a six-character value, and the Length > 2 guard keeps that
            // start index from going negative. When either table marker occurs there, the value is
            // parsed as a number; otherwise two more strings are only stripped.
            if (value.Length > 2 && (
                value.Substring(value.Length - 3, 2).Contains(StringTable.StringTable.a3RKl4qgJG(40646)) ||
                value.Substring(value.Length - 3, 2).Contains(StringTable.StringTable.a3RKl4qgJG(40652))))
            {
                // Value throws InvalidOperationException when ParseDecimal returns null, and the
                // number is formatted with a fixed culture named in the table rather than the
                // current one.
                result = ParseDecimal(value).Value.ToString(StringTable.StringTable.a3RKl4qgJG(40658), System.Globalization.CultureInfo.GetCultureInfo(StringTable.StringTable.a3RKl4qgJG(40666)));
            }
            else
            {
                result = value.Replace(StringTable.StringTable.a3RKl4qgJG(40680), "");
                result = result.Replace(StringTable.StringTable.a3RKl4qgJG(40686), "");
            }
            // Both branches end with the same single replacement on the result.
            return result.Replace(StringTable.StringTable.a3RKl4qgJG(40692), StringTable.StringTable.a3RKl4qgJG(40698));
        }
        #endregion

        #endregion

        #region Wrap Purpose
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static IEnumerable<String> WrapPurpose(String purpose)
        {
            // Fixed limits of 14 lines of 27 characters each.
            return WrapTextBlock(purpose, 14, 27);
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static IEnumerable<String> WrapTextBlock(
            String text, 
            Int32 nLines, 
            Int32 lineLength)
        {
            // As an iterator, none of this runs until the caller enumerates the result, so a null
            // text, which HtmlDecode passes on as null, only makes Regex.Replace throw
            // ArgumentNullException at that point.
            text = HttpUtility.HtmlDecode(text);
            text = Regex.Replace(text, StringTable.StringTable.a3RKl4qgJG(45012), StringTable.StringTable.a3RKl4qgJG(45050));
            text = Regex.Replace(text, StringTable.StringTable.a3RKl4qgJG(45056), StringTable.StringTable.a3RKl4qgJG(45066)).Trim();
            // WrapText's word-based lines are used whenever their count fits into nLines; that
            // count alone decides the branch.
            String[] tmp = WrapText(text, lineLength);
            if (tmp.Length <= nLines)
            {
                foreach (string line in tmp)
                {
                    yield return line;
                }
            }
            else
            {
                // Otherwise the lines are the matches of a pattern with lineLength spliced into
                // it.
                foreach (Match line in Regex.Matches(
                    text,
                    StringTable.StringTable.a3RKl4qgJG(45072) + lineLength + StringTable.StringTable.a3RKl4qgJG(45084)))
                {
                    // The post-decrement yields at most nLines matches: with nLines 2, the first
                    // two matches pass while 2 and then 1 are tested, and the third sees 0 and
                    // stops.
                    if (nLines-- == 0)
                    {
                        break;
                    }

                    yield return line.Value;
                }
            }

            yield break;
        }
        #endregion

        #region Umlaut handling
        /// <summary>
        /// Replace umlaut characters by the corresponding characters + a single "e"
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static String ReplaceUmlauts(string text)
        {
            // Copies text character by character, appending a table string for each listed
            // accented letter and every other character unchanged. The builder starts at
            // text.Length but grows when a replacement is longer, and a null text throws
            // NullReferenceException.
            StringBuilder sb = new StringBuilder(text.Length);
            char c;
            String tmp = text;
            for (int i = 0; i < tmp.Length; ++i)
            {
                c = tmp[i];
                switch (c)
                {
                    // Upper- and lower-case letters use separate branches; letters sharing a
                    // branch, such as 'Ä' and 'Æ', get identical output, while 'À' to 'Å' use a
                    // different string.
                    case 'Ä':
                    case 'Æ':
                        sb.Append(StringTable.StringTable.a3RKl4qgJG(40704));
                        break;

                    case 'À':
                    case 'Á':
                    case 'Â':
                    case 'Ã':
                    case 'Å':
                        sb.Append(StringTable.StringTable.a3RKl4qgJG(40760));
                        break;

                    case 'ä':
                    case 'æ':
                        sb.Append(StringTable.StringTable.a3RKl4qgJG(40712));
                        break;

                    case 'à':
                    case 'á':
                    case 'â':
                    case 'ã':
                    case 'å':
                        sb.Append(StringTable.StringTable.a3RKl4qgJG(40766));
                        break;

                    case 'Ö':
                    case 'Œ':
                        sb.Append(StringTable.StringTable.a3RKl4qgJG(40720));
                        break;

                    case 'Ò':
                    case 'Ó':
                    case 'Ô':
                    case 'Õ':
                    case 'Ø':
                        sb.Append(StringTable.StringTable.a3RKl4qgJG(40796));
                        break;

                    case 'ö':
                    case 'œ':
                        sb.Append(StringTable.StringTable.a3RKl4qgJG(40728));
                        break;

                    case 'ò':
                    case 'ó':
                    case 'ô':
                    case 'õ':
                    case 'ø':
                        sb.Append(StringTable.StringTable.a3RKl4qgJG(40802));
                        break;

                    case 'Ü':
                        sb.Append(StringTable.StringTable.a3RKl4qgJG(40736));
                        break;

                    case 'Ù':
                    case 'Ú':
                    case 'Û':
                        sb.Append(StringTable.StringTable.a3RKl4qgJG(40808));
                        break;

                    case 'ü':
                        sb.Append(StringTable.StringTable.a3RKl4qgJG(40744));
                        break;

                    case 'ù':
                    case 'ú':
                    case 'û':
                        sb.Append(StringTable.StringTable.a3RKl4qgJG(40814));
                        break;

                    case 'ß':
                        sb.Append(StringTable.StringTable.a3RKl4qgJG(40752));
                        break;

                    case 'È':
                    case 'É':
                    case 'Ê':
                    case 'Ẽ':
                        sb.Append(StringTable.StringTable.a3RKl4qgJG(40772));
                        break;

                    case 'è':
                    case 'é':
                    case 'ê':
                    case 'ẽ':
                        sb.Append(StringTable.StringTable.a3RKl4qgJG(40778));
                        break;

                    case 'Ì':
                    case 'Í':
                    case 'Î':
                    case 'Ĩ':
                        sb.Append(StringTable.StringTable.a3RKl4qgJG(40784));
                        break;

                    case 'ì':
                    case 'í':
                    case 'î':
                    case 'ĩ':
                        sb.Append(StringTable.StringTable.a3RKl4qgJG(40790));
                        break;

                    default:
                        sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns "true" if the text contains at least one characters that
        /// will be converted to its Umlaut-counterpart (')
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool ContainsDTAUmlautCharacters(string text)
        {
            // Only these four ASCII characters count, so a text holding a real 'ä' but none of
            // them returns false.
            return (-1 != text.IndexOfAny(new char[] { '[', '\\', ']', '~' }));
        }
        #endregion

        #region Convert
        /// <summary>
        /// Method for full string comparison
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool SelectNameOption(
            HtmlSelectBox selectBox,
            String name)
        {
            if (ContainsDTAUmlautCharacters(name))
            {
                // Names carrying those characters are passed through ConvertDTAToString before any
                // other step.
                name = VELSAFEN.Net.Tools.ConvertDTAToString(name);
            }

            // The name is reduced to the key the options are compared on: ReplaceUmlauts,
            // upper-casing in the current culture, then trimming.
            name = ReplaceUmlauts(name).ToUpper().Trim();

            foreach (HtmlNode current in selectBox.GetOptions())
            {
                // Option text is decoded with HttpUtility.HtmlDecode and trimmed before
                // ReplaceUmlauts and ToUpper; Equals is ordinal, so any remaining difference, such
                // as an inner no-break space from &nbsp;, prevents a match.
                if (name.Equals(ReplaceUmlauts(HttpUtility.HtmlDecode(current.InnerText).Trim()).ToUpper()))
                {
                    // The first matching option wins and its SelectOption result is returned; with
                    // no match at all the method returns false.
                    return selectBox.SelectOption(current);
                }
            }

            return false;
        }
        #endregion

        #region others

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void UpdateSubAccountIdentifierInHIUPD(
            IEnumerable<VELSAFEN.Net.BACSegment> hiupds)
        {
            // hiupds is walked again for every qualifying segment, so it must be a collection that
            // can be enumerated repeatedly in the same order.
            foreach (VELSAFEN.Net.BACSegment current in hiupds)
            {
                // Only segments of version 4 or later whose Type equals the first table string
                // take the outer role.
                if (current.Type.Equals(StringTable.StringTable.a3RKl4qgJG(40820)) && current.Version >= 4)
                {
                    foreach (VELSAFEN.Net.BACSegment other in hiupds)
                    {
                        if (other.Type.Equals(StringTable.StringTable.a3RKl4qgJG(40834)) && other.Version >= 4)
                        {
                            // The inner scan ends on reaching current itself, which can only
                            // happen when current also passes the inner type test; current is then
                            // compared only with segments before it in the sequence.
                            if (current == other)
                            {
                                break;
                            }

                            // Three pairs of fields must be equal and the index-1 values of a
                            // fourth field must differ; each left operand of Equals must be
                            // non-null, or a NullReferenceException follows.
                            if (current[StringTable.StringTable.a3RKl4qgJG(40848), StringTable.StringTable.a3RKl4qgJG(40884)]
                                    .Equals(other[StringTable.StringTable.a3RKl4qgJG(40912), StringTable.StringTable.a3RKl4qgJG(40948)])
                                && current[StringTable.StringTable.a3RKl4qgJG(40976), StringTable.StringTable.a3RKl4qgJG(41012)]
                                    .Equals(other[StringTable.StringTable.a3RKl4qgJG(41054), StringTable.StringTable.a3RKl4qgJG(41090)])
                                && current[StringTable.StringTable.a3RKl4qgJG(41132), StringTable.StringTable.a3RKl4qgJG(41168)]
                                    .Equals(other[StringTable.StringTable.a3RKl4qgJG(41210), StringTable.StringTable.a3RKl4qgJG(41246)])
                                && !current[StringTable.StringTable.a3RKl4qgJG(41288), 1]
                                    .Equals(other[StringTable.StringTable.a3RKl4qgJG(41320), 1]))
                            {
                                // Each segment copies its own index-1 value of a table field into
                                // a second field; neither receives the other's value.
                                current[StringTable.StringTable.a3RKl4qgJG(41352), StringTable.StringTable.a3RKl4qgJG(41388)] = current[StringTable.StringTable.a3RKl4qgJG(41428), 1];
                                other[StringTable.StringTable.a3RKl4qgJG(41460), StringTable.StringTable.a3RKl4qgJG(41496)] = other[StringTable.StringTable.a3RKl4qgJG(41536), 1];
                            }
                        }
                    }
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void AppendTransactionsToUpd(VELSAFEN.Net.BACSegment segment, params String[] transactions)
        {
            // Finds the first index, starting at 1, whose table field is null, e.g. with entries 1
            // to 3 filled i ends at 4, and appends the transactions at that and the following
            // indexes.
            int i = 1;
            // The loop body is empty; the condition alone advances i.
            for (;
                segment[StringTable.StringTable.a3RKl4qgJG(41568) + i, StringTable.StringTable.a3RKl4qgJG(41626)] != null;
                ++i) ;
            foreach (string transaction in transactions)
            {
                segment[StringTable.StringTable.a3RKl4qgJG(41666) + i, StringTable.StringTable.a3RKl4qgJG(41724)] = transaction;
                // Every appended transaction also gets a second field set to 1 at the same index;
                // with no transactions nothing is written.
                segment[StringTable.StringTable.a3RKl4qgJG(41764) + i, StringTable.StringTable.a3RKl4qgJG(41822)] = 1;
                ++i;
            }
        }

        // Groups the fields and fills the data in them.
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Boolean SetDataElements(
            VELSAFEN.Net.BACSegment segment,
            IEnumerable<String> lines,
            params string[] deNames)
        {
            // Writes the lines in order into the fields named by deNames, each at index 1, and
            // enumerates lazy sources such as WrapTextBlock here. More lines than names returns
            // false once the first deNames.Length lines are already written, with no rollback;
            // fewer lines leave the remaining fields untouched and return true.
            Int32 i = 0;
            foreach (String current in lines)
            {
                if (i < deNames.Length)
                {
                    segment[deNames[i++], 1] = current;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Separates the purpose into 2 logical lines and sets it into the
        /// specified segment in the data field with name 
        /// "Name des Kontoinhabers" resp.
        /// "Name des Kontoinhabers2".
        /// </summary>
        /// <param name="segHIUPD">The segment to be updated.</param>
        /// <param name="accountOwner">to be set.</param>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetAccountOwner(
            VELSAFEN.Net.BACSegment segHIUPD,
            string accountOwner)
        {
            // A null or empty owner falls back to HtmlWebScraper.DEFAULT_CUSTOMER_NAME before
            // conversion.
            if (string.IsNullOrEmpty(accountOwner))
            {
                accountOwner = HtmlWebScraper.DEFAULT_CUSTOMER_NAME;
            }
            // WrapTextBlock with nLines 2 yields at most two lines in either branch, matching the
            // two field names, so the ignored result of SetDataElements is true.
            SetDataElements(
                segHIUPD,
                WrapTextBlock(
                        VELSAFEN.Net.Tools.ConvertStringToHBCI(accountOwner, true),
                        2,
                        27),
                StringTable.StringTable.a3RKl4qgJG(41866),
                StringTable.StringTable.a3RKl4qgJG(41886));
        }

        /// <summary>
        /// Separates the purpose into 2 logical lines and sets it into the
        /// specified segment in the data field with name
        /// "Name Zahlungsempfänger" resp.
        /// "Name Zahlungsempfänger 2".
        /// </summary>
        /// <param name="segment">The segment to be updated.</param>
        /// <param name="recipient">a string containing the
        /// recipient information to be set.</param>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetRecipient(
            VELSAFEN.Net.BACSegment segment,
            String recipient)
        {
            // Unlike SetAccountOwner, there is no fallback for an empty recipient, and the text
            // goes through ConvertANSI2DTA; at most two lines of 27 characters are written.
            SetDataElements(
                segment,
                WrapTextBlock(VELSAFEN.Net.Tools.ConvertANSI2DTA(recipient), 2, 27),
                StringTable.StringTable.a3RKl4qgJG(41906),
                StringTable.StringTable.a3RKl4qgJG(41948));
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetTabAndNewlineFiltered(
            string s,
            string newLineDelim,
            bool trim)
        {
            // Two table strings are removed and a third replaced by a fourth, then Trim runs only
            // when trim is true.
            s = s.Replace(StringTable.StringTable.a3RKl4qgJG(41990), "").Replace(StringTable.StringTable.a3RKl4qgJG(41996), "").Replace(StringTable.StringTable.a3RKl4qgJG(42002), StringTable.StringTable.a3RKl4qgJG(42008));
            if (trim)
            {
                s = s.Trim();
            }
            return s;
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetControlCharFiltered(string s)
        {
            // Applies a chain of two removals and one replacement of its own table strings and
            // always trims the result.
            return s.Replace(StringTable.StringTable.a3RKl4qgJG(42014), "").Replace(StringTable.StringTable.a3RKl4qgJG(42020), "").Replace(StringTable.StringTable.a3RKl4qgJG(42026), StringTable.StringTable.a3RKl4qgJG(42032)).Trim();
        }

        #endregion
    }
}
