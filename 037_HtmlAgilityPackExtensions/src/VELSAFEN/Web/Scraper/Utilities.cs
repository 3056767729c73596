/*
 * Parsing, validation and text-splitting helpers for the other part of the static Utilities class,
 * built on state that every caller shares: regexes compiled once and error identifiers that
 * callers can replace through properties. Amounts go from ParseDecimal(value, ref currency)
 * through ParseSign and amountRegex into ParseDecimal(value), which strips a sign again,
 * classifies the text with numberFormatRegex or plainNumberRegex and parses it under the invariant
 * culture. Dates go from ParseDate to ParseDates, which runs dateRegexes in order and maps month
 * names through TryParseMonthString. ResponseError reads the identifiers, so they must be set
 * before responses are checked.
 */
namespace VELSAFEN.Web.Scraper {
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Web;
    using HtmlAgilityPack;
    using HtmlAgilityPackExtensions;
    using System.Text.RegularExpressions;

    public partial class Utilities
    {
        #region regex

        /// <summary>
        /// ExplicitCapture keeps unnamed parentheses from capturing; ParseDecimal only counts the
        /// matches of this pattern and of plainNumberRegex, and exactly one match selects how
        /// separators are handled.
        /// </summary>
        private static Regex numberFormatRegex = new Regex(
            StringTable.StringTable.a3RKl4qgJG(42084),
            RegexOptions.ExplicitCapture);
        private static Regex plainNumberRegex = new Regex(StringTable.StringTable.a3RKl4qgJG(42302), RegexOptions.ExplicitCapture);
        private static Regex decimalPlacesRegex = new Regex(StringTable.StringTable.a3RKl4qgJG(42524));
        /// <summary>
        /// amountRegex and signRegex are read by named groups in ParseDecimal(value, ref currency)
        /// and ParseSign, so their group names must stay in step with the keys used there; a group
        /// missing from the pattern reports Success false instead of throwing.
        /// </summary>
        private static Regex amountRegex = new Regex(StringTable.StringTable.a3RKl4qgJG(42536));
        private static Regex signRegex = new Regex(StringTable.StringTable.a3RKl4qgJG(42896));
        /// <summary>
        /// Order matters: ParseDates tries these patterns one after another, each starting where
        /// the previous match ended.
        /// </summary>
        private static Regex[] dateRegexes = new Regex[] {
            new Regex(StringTable.StringTable.a3RKl4qgJG(43172)),
            new Regex(StringTable.StringTable.a3RKl4qgJG(43292)),
            new Regex(StringTable.StringTable.a3RKl4qgJG(43412)),
            new Regex(StringTable.StringTable.a3RKl4qgJG(43504)),
            new Regex(StringTable.StringTable.a3RKl4qgJG(43624)),
            new Regex(StringTable.StringTable.a3RKl4qgJG(43744)),
            new Regex(StringTable.StringTable.a3RKl4qgJG(43832)),
            new Regex(StringTable.StringTable.a3RKl4qgJG(44122)),
            new Regex(StringTable.StringTable.a3RKl4qgJG(44350)),
            new Regex(StringTable.StringTable.a3RKl4qgJG(44608))
        };

        #endregion

        #region exception identifier

        /// <summary>
        /// Defaults for the identifiers ResponseError looks for; errorId2 starts as null, meaning
        /// no fallback lookup is tried.
        /// </summary>
        private static String sessionTimeoutId = StringTable.StringTable.a3RKl4qgJG(42038);
        private static String errorId = StringTable.StringTable.a3RKl4qgJG(42070);
        private static String errorId2 = null;
        /// <summary>
        /// Write-only; ResponseError searches each pathAndQuery for this value, and null would make
        /// that IndexOf throw ArgumentNullException.
        /// </summary>
        public static String SessionTimeoutId
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                sessionTimeoutId = value;
            }
        }
        /// <summary>
        /// XPath that ResponseError passes to SelectSingleNode as the first place to look for an
        /// error text.
        /// </summary>
        public static String ErrorId
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return errorId;
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                errorId = value;
            }
        }
        /// <summary>
        /// Second XPath, used only when ErrorId finds no node; leaving it null skips the fallback.
        /// </summary>
        public static String ErrorId2
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return errorId2;
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                errorId2 = value;
            }
        }
        #endregion

        #region Error messages

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static VELSAFEN.Net.BACMessage InputError(VELSAFEN.Net.BACSegment segment, string error) {
            // Builds a new message holding segment as a transaction, then attaches two version-2
            // acknowledgement segments: a transaction-level one with a fixed code and the error
            // text, and a message-level one with two fixed values.
            VELSAFEN.Net.BACMessage message = new VELSAFEN.Net.BACMessage();
            VELSAFEN.Net.BACSegment acknowledgement = new VELSAFEN.Net.BACSegment(StringTable.StringTable.a3RKl4qgJG(39138), 2);
            VELSAFEN.Net.BACSegment systemAcknowledgement = new VELSAFEN.Net.BACSegment(StringTable.StringTable.a3RKl4qgJG(39152), 2);
            message.AddTransaction(segment);
            // Index 0 is read right after adding segment to the freshly created message.
            VELSAFEN.Net.BACTransaction transaction = message.Transactions[0];
            acknowledgement[StringTable.StringTable.a3RKl4qgJG(39166), StringTable.StringTable.a3RKl4qgJG(39196)] = StringTable.StringTable.a3RKl4qgJG(39210);
            acknowledgement[StringTable.StringTable.a3RKl4qgJG(39222), StringTable.StringTable.a3RKl4qgJG(39252)] = error;
            transaction.Acknowledgement = acknowledgement;
            systemAcknowledgement[StringTable.StringTable.a3RKl4qgJG(39266), StringTable.StringTable.a3RKl4qgJG(39296)] = StringTable.StringTable.a3RKl4qgJG(39310);
            systemAcknowledgement[StringTable.StringTable.a3RKl4qgJG(39322), StringTable.StringTable.a3RKl4qgJG(39352)] = StringTable.StringTable.a3RKl4qgJG(39366);
            message.Acknowledgement = systemAcknowledgement;
            return message;
        }

        #endregion

        #region Response Validation
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static String ResponseError(
            HtmlDocument doc,
            String pathAndQuery,
            String expected)
        {
            // The timeout check runs first, on the untruncated pathAndQuery, and returns a fixed
            // table string without looking at doc.
            if (pathAndQuery.IndexOf(sessionTimeoutId) > -1)
            {
                return StringTable.StringTable.a3RKl4qgJG(39406);
            }
            // Both values are cut to 80 characters only for the trace lines below; they take no
            // part in the lookup.
            if (pathAndQuery.Length > 80)
            {
                pathAndQuery = pathAndQuery.Substring(0, 80);
            }
            if (expected.Length > 80)
            {
                expected = expected.Substring(0, 80);
            }
            // errorId is tried first, and errorId2 only when that lookup finds nothing and a
            // fallback is configured.
            HtmlNode root = doc.DocumentNode.SelectSingleNode(errorId);
            if (root == null && errorId2 != null)
            {
                root = doc.DocumentNode.SelectSingleNode(errorId2);
            }
            if (root != null)
            {
                // InnerHtml keeps any inner markup; HtmlDecode turns entities into characters,
                // no-break spaces into spaces and drops zero-width spaces before the trim.
                String str = Utilities.HtmlDecode(root.InnerHtml).Trim();
                return str;
            }
            // With no error node, the expected and actual locations go to the trace and a fixed
            // table string is returned.
            System.Diagnostics.Trace.WriteLine(StringTable.StringTable.a3RKl4qgJG(39442));
            System.Diagnostics.Trace.WriteLine(StringTable.StringTable.a3RKl4qgJG(39502) + expected);
            System.Diagnostics.Trace.WriteLine(StringTable.StringTable.a3RKl4qgJG(39526) + pathAndQuery);
            return StringTable.StringTable.a3RKl4qgJG(39550);
        }
        #endregion

        #region HTML operation

        /// <summary>
        /// Decodes an HTML-encoded string and returns the decoded string.
        /// </summary>
        /// <param name="value">The string to decode.</param>
        /// <returns>The decoded text.</returns>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static String HtmlDecode(String value)
        {
            // Entity decoding comes first so that encoded forms are normalised too:
            // "a&nbsp;b&#8203;c" gives "a bc". HttpUtility.HtmlDecode returns null for null, so
            // the following Replace throws NullReferenceException.
            return HttpUtility.HtmlDecode(value)
                .Replace('\u00A0', ' ')
                .Replace("\u200B", "");
        }

        #endregion

        #region Array Filtering

        /// <summary>
        /// This method returns every element of an enumerable collection except
        /// for those excluded by an enumeration of indexes.
        /// </summary>
        /// <typeparam name="TElement">The element type.</typeparam>
        /// <param name="elements">The enumerable collection.</param>
        /// <param name="indexesToSkip">The collection of indexes to exclude.</param>
        /// <returns>An enumerable collection.</returns>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static IEnumerable<TElement> SkipElementsAt<TElement>
            (IEnumerable<TElement> elements, IEnumerable<Int32> indexesToSkip)
        {
            // Walks elements and indexesToSkip together in a single lazy pass, so indexes must be
            // ascending and distinct. With {3, 1} only index 3 is skipped, because 1 never equals
            // a later position; with {2, 2} the second 2 stalls the index enumerator, so no index
            // after it is skipped either.
            var indexesToSkipEnum = indexesToSkip.GetEnumerator();
            Boolean hasIndexToSkip = indexesToSkipEnum.MoveNext();
            Int32 index = 0;
            using (var enumerator = elements.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    TElement current = enumerator.Current;
                    // An index beyond the last element simply never matches.
                    if (hasIndexToSkip && (indexesToSkipEnum.Current == index))
                    {
                        hasIndexToSkip = indexesToSkipEnum.MoveNext();
                    }
                    else
                    {
                        yield return current;
                    }
                    index++;
                }
            }
        }

        /// <summary>
        /// This method returns every element of an enumerable collection except
        /// for those excluded by an enumeration of indexes.
        /// </summary>
        /// <typeparam name="TElement">The element type.</typeparam>
        /// <param name="elements">The enumerable collection.</param>
        /// <param name="indexesToSkip">The index of the element to skip.</param>
        /// <returns>A new array without the elements identified by the indexes.</returns>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static TElement[] SkipElementsAtIndexes<TElement>
            (IList<TElement> elements, params Int32[] indexesToSkip)
        {
            // The array length assumes every index is distinct, ascending and inside the list.
            // With 5 elements, {1, 3} gives a 3-element array of elements 0, 2 and 4, while {7}
            // sizes the array to 4 yet yields 5 elements, and the fifth write throws
            // IndexOutOfRangeException.
            Int32 index = 0;
            TElement[] ret = new TElement[elements.Count - indexesToSkip.Length];
            foreach (var current in SkipElementsAt(elements, indexesToSkip))
            {
                ret[index++] = current;
            }
            return ret;
        }

        #endregion

        #region String Operation
        /// <summary>
        /// Extract the substring from the begin or the end of a basic string 
        /// (closed by the separator characters). If the separator is an empty
        /// string the value in this string is returned.
        /// </summary>
        /// <param name="value">The original string.</param>
        /// <param name="before">The separator at the  string begin.</param>
        /// <param name="after">The separated at the string's end.</param>
        /// <returns>The extracted substring.</returns>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static String ExtractFromString(
            string value,
            string before,
            string after)
        {
            // An empty before takes the text up to the first after. An empty after takes the text
            // from the first before. If that separator is missing, the value is returned unchanged.
            if (before == "")
            {
                // With both separators empty, IndexOf("") is 0, so the result is the empty string.
                int idx = value.IndexOf(after);
                if (idx > -1)
                {
                    value = value.Substring(0, idx);
                }
                return value;
            }
            if (after == "")
            {
                int idx = value.IndexOf(before);
                if (idx > -1)
                {
                    value = value.Substring(idx + before.Length);
                }
                return value;
            }
            // With both separators set, the last occurrence of before is used, then the first
            // after behind it: "a[b]c[d]e" with "[" and "]" gives "d". A missing before returns
            // value whole; a missing after returns everything behind before.
            if (before != "" && after != "")
            {
                int idx = value.LastIndexOf(before);
                if (idx > -1)
                {
                    value = value.Substring(idx + before.Length);
                    int idx2 = value.IndexOf(after);
                    if (idx2 > -1)
                    {
                        value = value.Substring(0, idx2);
                    }
                }
                return value;
            }
            return "";
        }
        #endregion

        #region URI Validation

        /// <summary>
        /// This method checks wether the old and new URIs match (e.g. old: DE/Strecke.aspx, 
        /// new: DE/Strecke.aspx?str=123). This is used to detemine wether a re-request
        /// is necessary or already is performed.
        /// </summary>
        /// <param name="uri">The compared URI.</param>
        /// <param name="expected">The expected URI string to start with.</param>
        /// <returns><c>true</c> for a match, <c>false</c> for no match,</returns>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Boolean VerifyResponse(String uri, String expected)
        {
            // String.Equals compares ordinally and case-sensitively, so only an exact match
            // passes; "DE/Strecke.aspx?str=123" against "DE/Strecke.aspx" returns false. On a
            // mismatch both values go to the trace.
            if (uri.Equals(expected))
            {
                return true;
            }
            System.Diagnostics.Trace.WriteLine(StringTable.StringTable.a3RKl4qgJG(39624) + uri);
            System.Diagnostics.Trace.WriteLine(StringTable.StringTable.a3RKl4qgJG(39638) + expected);
            return false;
        }

        /// <summary>
        /// Prüft ob die gegebene URI als ein Teil den erwarteten Wert enthält.
        /// </summary>
        /// <param name="uri">Die geprüfte URI.</param>
        /// <param name="expectedUri">Erwarteter Wert als Teil der URI.</param>
        /// <returns><b>true</b> wenn die geprüfte URI Teil vom erwarteten Wert ist.</returns>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Boolean CheckUriValue(String uri, String expectedUri)
        {
            // String.Contains is ordinal and case-sensitive, and an empty expectedUri always
            // matches; both values are traced when the check fails.
            if (uri.Contains(expectedUri))
            {
                return true;
            }
            System.Diagnostics.Trace.WriteLine(StringTable.StringTable.a3RKl4qgJG(39652) + uri);
            System.Diagnostics.Trace.WriteLine(StringTable.StringTable.a3RKl4qgJG(39666) + expectedUri);
            return false;
        }
        #endregion

        #region text segmentation
        /// <summary>
        /// Teilt einen String in Blöcke der gewünschten Länge.
        /// </summary>
        /// <param name="text">Der zu teilende String.</param>
        /// <param name="length">Die Länge der Blöcke.</param>
        /// <returns>Der String mit Trennzeichen zwischen den Blöcken</returns>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static String segmentText(string text, int length)
        {
            // Appends a table separator after each full block only while more text follows, so
            // there is never a trailing separator. "abcdefg" with length 3 gives "abc", separator,
            // "def", separator, "g", and "abcdef" ends after "def". Empty text gives an empty
            // string; length must be positive, since with 0 the loop never advances.
            if (text != null)
            {
                StringBuilder buffer = new StringBuilder();
                int i;

                for (i = 0; i + length < text.Length; i += length)
                {
                    buffer.Append(text.Substring(i, length));
                    buffer.Append(StringTable.StringTable.a3RKl4qgJG(39680));
                }
                buffer.Append(text.Substring(i));

                return buffer.ToString();
            }
            else
                return null;
        }

        /// <summary>
        /// Teilt einen String in Blöcke der gewünschten Länge.
        /// </summary>
        /// <param name="text">Der zu teilende String.</param>
        /// <param name="length">Die Länge der Blöcke.</param>
        /// <returns>Die Blöcke des Strings</returns>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static String[] SplitText(string text, int length)
        {
            String[] buffer;

            // n is the ceiling of Length / length: 7 characters with length 3 give (7 + 2) / 3 = 3
            // blocks, "abc", "def" and "g". Null and empty text give an empty array, and length 0
            // with non-null text divides by zero.
            int n = text != null ? ((text.Length + length - 1) / length) : 0;
            buffer = new String[n];

            if (text != null && text.Length > 0)
            {

                for (int i = 0; i < n - 1; i++)
                {
                    buffer[i] = text.Substring(i * length, length);
                }
                // Only the last block may be shorter than length.
                buffer[n - 1] = text.Substring((n - 1) * length);
            }

            return buffer;
        }


        #endregion

        #region decimal parsing

        /// <summary>
        /// Parses the sign we find. Returns -1 for sign reversal, 1 for
        /// no sign reversal. Will remove the C or D trailer sign and
        /// the XOR sign.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Int32 ParseSign(ref String value)
        {
            // The sign marker is cut off by its length from one end rather than at m.Index: from
            // the front when the leading group matched, otherwise from the back, so the pattern
            // has to anchor its match at that end.
            Match m = signRegex.Match(value);
            if (m.Success)
            {
                if (m.Groups[StringTable.StringTable.a3RKl4qgJG(39688)].Success)
                {
                    value = value.Substring(m.Value.Length);
                    // After a leading sign, one more trailing character is dropped when value ends
                    // with either table string.
                    if (value.EndsWith(StringTable.StringTable.a3RKl4qgJG(39702)) || value.EndsWith(StringTable.StringTable.a3RKl4qgJG(39708)))
                    {
                        value = value.Substring(0, value.Length - 1);
                    }
                }
                else
                {
                    value = value.Substring(0, value.Length - m.Value.Length);
                }
                // Either negative group gives -1; a match without them, or no match at all, gives
                // 1.
                if (m.Groups[StringTable.StringTable.a3RKl4qgJG(39714)].Success || m.Groups[StringTable.StringTable.a3RKl4qgJG(39736)].Success)
                {
                    return -1;
                }
                return 1;
            }
            return 1;
        }

        /// <summary>
        /// Returns a decimal after parsing the value. Decimal string will be
        /// removed. Note that the string has to be the number only, no currency
        /// indicators!
        /// </summary>
        /// <param name="value">For parsing. On exit it will contain the remaining string.</param>
        /// <param name="currency">Determined currency.</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static decimal? ParseDecimal(string value, ref string currency)
        {
            // The sign is removed before amountRegex runs, and ParseDecimal(value) later strips a
            // second sign from what remains.
            Int32 sign = ParseSign(ref value);
            Match match = amountRegex.Match(value);

            decimal? retVal;

            if (match.Success)
            {
                // Currency detection runs only when the caller passes a non-null currency; with
                // null it stays null. Three codes collapse to one result, three more each map to
                // their own, and any other code takes the value of a second named group.
                if (currency != null)
                {
                    String currencyCode = match.Groups[StringTable.StringTable.a3RKl4qgJG(39758)].Value;
                    if (currencyCode == StringTable.StringTable.a3RKl4qgJG(39778)
                        || currencyCode == StringTable.StringTable.a3RKl4qgJG(39794)
                        || currencyCode == StringTable.StringTable.a3RKl4qgJG(39800))
                    {
                        currency = StringTable.StringTable.a3RKl4qgJG(39844);
                    }
                    else if (currencyCode == StringTable.StringTable.a3RKl4qgJG(39806))
                    {
                        currency = StringTable.StringTable.a3RKl4qgJG(39854);
                    }
                    else if (currencyCode == StringTable.StringTable.a3RKl4qgJG(39824))
                    {
                        currency = StringTable.StringTable.a3RKl4qgJG(39864);
                    }
                    else if (currencyCode == StringTable.StringTable.a3RKl4qgJG(39830))
                    {
                        currency = StringTable.StringTable.a3RKl4qgJG(39874);
                    }
                    else
                    {
                        currency = match.Groups[StringTable.StringTable.a3RKl4qgJG(39884)].Value;
                    }
                }
                // The currency part is removed by its length from the front when that group
                // matched, otherwise from the back, in the same way as ParseSign.
                if (match.Groups[StringTable.StringTable.a3RKl4qgJG(39904)].Success)
                {
                    value = value.Substring(match.Value.Length);
                }
                else
                {
                    value = value.Substring(0, value.Length - match.Value.Length);
                }
            }

            retVal = ParseDecimal(value);

            // The outer sign only flips positive results, so a value the inner parse already
            // negated stays negative instead of cancelling: 5 with sign -1 gives -5, -5 stays -5
            // and 0 stays 0.
            if (!retVal.HasValue)
            {
                return retVal;
            }
            else if ((retVal > 0) && (sign == -1))
            {
                return -retVal;
            }
            else
            {
                return retVal;
            }
        }

        /// <summary>
        /// Returns a decimal after parsing the value. Decimal string will be
        /// removed. Note that the string has to be the number only, no currency
        /// indicators!
        /// </summary>
        /// <param name="value">For parsing. On exit it will contain the remaining string.</param>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static decimal? ParseDecimal(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(StringTable.StringTable.a3RKl4qgJG(39918));
            }

            // The sign is stripped and recorded here as well, so this overload works on its own
            // and also after ParseDecimal(value, ref currency).
            Int32 sign = ParseSign(ref value);
            MatchCollection ms = numberFormatRegex.Matches(value);

            // determine comma or dot is decimal/digit separator
            if (ms.Count == 1)      // normal dot and comma format
            {
                // Exactly one numberFormatRegex match selects this branch, in which one table
                // string is removed and another replaced before the invariant-culture parse.
                value = value.Replace(
                    StringTable.StringTable.a3RKl4qgJG(40014),
                    "");
                value = value.Replace(
                    StringTable.StringTable.a3RKl4qgJG(40020),
                    StringTable.StringTable.a3RKl4qgJG(40026));
            }
            else
            {
                // Otherwise plainNumberRegex is tried, and only its single match strips one table
                // string; ms now holds its matches, so the check below refers to whichever regex
                // ran last.
                ms = plainNumberRegex.Matches(value);
                if (ms.Count == 1)
                {
                    value = value.Replace(
                        StringTable.StringTable.a3RKl4qgJG(40032),
                        "");
                }
            }

            if (ms.Count == 1)
            {
                // More than one decimalPlacesRegex match rejects the value with null.
                if (decimalPlacesRegex.Matches(value).Count > 1)
                {
                    return null;
                }

                // After a final cleanup with a table pattern, an empty remainder returns null;
                // decimal.Parse can still throw FormatException or OverflowException for text that
                // is not a number.
                value = Regex.Replace(value, StringTable.StringTable.a3RKl4qgJG(40038), "");
                if (value.Length == 0)
                {
                    return null;
                }

                decimal retVal = decimal.Parse(value, System.Globalization.CultureInfo.InvariantCulture);

                // Only positive results take the sign; zero and values that are already negative
                // are returned as parsed.
                if ((retVal > 0) && (sign == -1))
                {
                    return -retVal;
                }
                else
                {
                    return retVal;
                }
            }
            else
            {
                // Zero matches, or several, of both format regexes give null.
                return null;
            }
        }

        #endregion

        #region date parsing

        /// <summary>
        /// Parses the value to find the date.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Returns the dates in the value (if possible).</returns>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static IList<DateTime> ParseDates(string value)
        {
            // Patterns run in dateRegexes order, each starting at pos, the end of the last match
            // so far, so a later pattern never sees text an earlier one consumed; dates are
            // collected in the order found.
            IList<DateTime> ret = new List<DateTime>();
            int pos = 0;
            foreach (var regex in dateRegexes)
            {
                var mc = regex.Matches(value, pos);
                foreach (Match m in mc)
                {
                    // determine month
                    int month;
                    // An unknown month abandons the whole call with null, discarding dates already
                    // collected.
                    if (!TryParseMonthString(m.Groups[StringTable.StringTable.a3RKl4qgJG(40060)].Value, out month))
                    {
                        return null;
                    }
                    try
                    {
                        // Without a year group the current year from DateTime.Now is used; years
                        // below 100 get 2000 added, so 99 becomes 2099.
                        int year = System.DateTime.Now.Year;
                        if (m.Groups[StringTable.StringTable.a3RKl4qgJG(40074)].Success)
                        {
                            year = int.Parse(m.Groups[StringTable.StringTable.a3RKl4qgJG(40086)].Value);
                            if (year < 100)
                            {
                                year += 2000;
                            }
                        }
                        // An impossible day such as 31 in month 2 makes the DateTime constructor
                        // throw ArgumentOutOfRangeException, which is caught below and turned into
                        // null; int.Parse failures are not caught.
                        ret.Add(new System.DateTime(year, month, int.Parse(m.Groups[StringTable.StringTable.a3RKl4qgJG(40098)].Value)));
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        return null;
                    }
                    pos = m.Index + m.Length;
                }
                // Parsing stops early once a match reaches the end of value; when nothing matched,
                // an empty list is returned.
                if (pos == value.Length)
                {
                    // finished with parsing
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Several spellings map to each month number, from three to six per month.
        /// TryParseMonthString upper-cases its input before a lookup with the default
        /// case-sensitive comparer, so keys must be stored upper-case to be found, and a duplicate
        /// key would make this initializer throw when the type initialises.
        /// </summary>
        private static Dictionary<String, Int32> monthIndexes = new Dictionary<String, Int32>
        {
            { StringTable.StringTable.a3RKl4qgJG(40108), 1 },
            { StringTable.StringTable.a3RKl4qgJG(40114), 1 },
            { StringTable.StringTable.a3RKl4qgJG(40122), 1 },
            { StringTable.StringTable.a3RKl4qgJG(40132), 1 },
            { StringTable.StringTable.a3RKl4qgJG(40148), 2 },
            { StringTable.StringTable.a3RKl4qgJG(40154), 2 },
            { StringTable.StringTable.a3RKl4qgJG(40162), 2 },
            { StringTable.StringTable.a3RKl4qgJG(40172), 2 },
            { StringTable.StringTable.a3RKl4qgJG(40190), 3 },
            { StringTable.StringTable.a3RKl4qgJG(40196), 3 },
            { StringTable.StringTable.a3RKl4qgJG(40204), 3 },
            { StringTable.StringTable.a3RKl4qgJG(40214), 3 },
            { StringTable.StringTable.a3RKl4qgJG(40224), 3 },
            { StringTable.StringTable.a3RKl4qgJG(40234), 3 },
            { StringTable.StringTable.a3RKl4qgJG(40246), 4 },
            { StringTable.StringTable.a3RKl4qgJG(40252), 4 },
            { StringTable.StringTable.a3RKl4qgJG(40260), 4 },
            { StringTable.StringTable.a3RKl4qgJG(40270), 4 },
            { StringTable.StringTable.a3RKl4qgJG(40284), 5 },
            { StringTable.StringTable.a3RKl4qgJG(40290), 5 },
            { StringTable.StringTable.a3RKl4qgJG(40298), 5 },
            { StringTable.StringTable.a3RKl4qgJG(40308), 6 },
            { StringTable.StringTable.a3RKl4qgJG(40314), 6 },
            { StringTable.StringTable.a3RKl4qgJG(40322), 6 },
            { StringTable.StringTable.a3RKl4qgJG(40332), 6 },
            { StringTable.StringTable.a3RKl4qgJG(40344), 7 },
            { StringTable.StringTable.a3RKl4qgJG(40350), 7 },
            { StringTable.StringTable.a3RKl4qgJG(40358), 7 },
            { StringTable.StringTable.a3RKl4qgJG(40368), 7 },
            { StringTable.StringTable.a3RKl4qgJG(40380), 8 },
            { StringTable.StringTable.a3RKl4qgJG(40386), 8 },
            { StringTable.StringTable.a3RKl4qgJG(40394), 8 },
            { StringTable.StringTable.a3RKl4qgJG(40404), 8 },
            { StringTable.StringTable.a3RKl4qgJG(40420), 9 },
            { StringTable.StringTable.a3RKl4qgJG(40426), 9 },
            { StringTable.StringTable.a3RKl4qgJG(40434), 9 },
            { StringTable.StringTable.a3RKl4qgJG(40444), 9 },
            { StringTable.StringTable.a3RKl4qgJG(40466), 10 },
            { StringTable.StringTable.a3RKl4qgJG(40474), 10 },
            { StringTable.StringTable.a3RKl4qgJG(40484), 10 },
            { StringTable.StringTable.a3RKl4qgJG(40502), 11 },
            { StringTable.StringTable.a3RKl4qgJG(40510), 11 },
            { StringTable.StringTable.a3RKl4qgJG(40520), 11 },
            { StringTable.StringTable.a3RKl4qgJG(40540), 12 },
            { StringTable.StringTable.a3RKl4qgJG(40548), 12 },
            { StringTable.StringTable.a3RKl4qgJG(40558), 12 }
        };

        /// <summary>
        /// Tries to parse a month into the 12 month (1 for "Jan" etc.). Represented as a string of the
        /// format "Jan" or "Januar" (or the additional "Jäner")
        /// </summary>
        /// <param name="month"></param>
        /// <param name="index"></param>
        /// <returns>True on success, false if the month could not be converted.</returns>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Boolean TryParseMonthString(
            String month,
            out Int32 index)
        {
            // ToUpper uses the current culture, and a null month throws NullReferenceException; on
            // a miss, index is 0.
            if (monthIndexes.TryGetValue(month.ToUpper(), out index))
            {
                return true;
            }
            index = 0;
            return false;
        }

        /// <summary>
        /// Parses the value to find the date.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Returns the date (if possible).</returns>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DateTime? ParseDate(string value)
        {
            // Returns the first date found, or null when ParseDates gives null or an empty list;
            // later dates in value are ignored.
            var retVal = ParseDates(value);
            if (retVal != null && retVal.Count > 0)
            {
                return retVal[0];
            }
            else
            {
                return null;
            }
        }

        #endregion

        #region Text Operations
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static String[] WrapText(String text, Int32 length)
        {
            // Greedy word wrap on single spaces only, so tabs and line breaks stay inside words. A
            // word joins the current line while line.Length + word.Length < length, that is, while
            // line, space and word together fit into length.
            List<String> res = new List<String>();
            String[] words = text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            StringBuilder line = new StringBuilder();

            for (Int32 i = 0; i < words.Length; i++)
            {
                if ((line.Length > 0) && (line.Length + words[i].Length < length))
                {
                    line.Append(' ');
                    line.Append(words[i]);
                }
                else
                {
                    // Words longer than length are cut: the first piece fills the room left on the
                    // current line, or a whole line if it is empty, and each full line is emitted.
                    // With length 5, "ab cdefghijkl" gives "ab cd", "efghi" and "jkl".
                    while (words[i].Length > length)
                    {
                        Int32 lineLength = line.Length > 0 ? length - line.Length - 1 : length;

                        // With no room left, lineLength 0 or less, the current line is emitted
                        // without taking characters; length must be positive, otherwise empty
                        // lines are emitted without end.
                        if (lineLength > 0)
                        {
                            if (line.Length > 0)
                            {
                                line.Append(' ');
                            }

                            line.Append(words[i].Substring(0, lineLength));
                            words[i] = words[i].Substring(lineLength);
                        }

                        res.Add(line.ToString());
                        line = new StringBuilder();
                    }


                    if (line.Length > 0)
                    {
                        res.Add(line.ToString());
                        line = new StringBuilder();
                    }

                    line.Append(words[i]);
                }
            }

            // The last line is always added, so an empty or all-space text returns one empty
            // string.
            res.Add(line.ToString());
            return res.ToArray();

        }
        #endregion
    }
}
