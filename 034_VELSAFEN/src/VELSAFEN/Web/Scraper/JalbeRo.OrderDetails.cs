using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

using HtmlAgilityPack;

using VELSAFEN;
using VELSAFEN.Net;

using HtmlAgilityPackExtensions;

namespace VELSAFEN.Web.Scraper
{
    /// <summary>
    /// Class designed for scraping Talviza
    /// </summary>
    public partial class JalbeRo : BACWebScraper
    {
        #region Other Methods

        /// <summary>
        /// Reads the transfer and the schedule details from the current page.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private AccountSnapshot BuildSegment(
            BACSegment segment,
            DateTime startDate,
            out string selectedOptionText,
            string accountId,
            string pageSource,
            string pageAction)
        {
            // All three are value-initialised with default. Fields that no branch sets keep their
            // default values.
            var request = default(TransferRequest);
            var schedule = default(PaymentSchedule);
            var snapshot = default(AccountSnapshot);

            snapshot.AccountID = accountId;

            decimal? amount;

            if (isAlternateLayout)
            {
                request.Target.Number =
                    SelectRequiredElementById(ScraperResources.StringTable.LXythNf4gK(67116), pageSource, pageAction, ScraperResources.StringTable.LXythNf4gK(67156))
                    .GetAttributeValue(ScraperResources.StringTable.LXythNf4gK(67262), null);
                request.Target.BankCode =
                    SelectRequiredElementById(ScraperResources.StringTable.LXythNf4gK(67276), pageSource, pageAction, ScraperResources.StringTable.LXythNf4gK(67316))
                    .GetAttributeValue(ScraperResources.StringTable.LXythNf4gK(67422), null);
                request.Reference = Utilities.HtmlDecode(
                    SelectRequiredElementById(ScraperResources.StringTable.LXythNf4gK(67436), pageSource, pageAction, ScraperResources.StringTable.LXythNf4gK(67470))
                    .GetAttributeValue(ScraperResources.StringTable.LXythNf4gK(67570), null));

                // The alternate layout selects the amount through SelectRequiredNodeOrFail, and
                // the other layout looks it up by id. Both pass a fallback value to
                // GetAttributeValue, so a missing attribute reaches ParseDecimal rather than null.
                var amountText =
                    SelectRequiredNodeOrFail(ScraperResources.StringTable.LXythNf4gK(67584), pageSource, pageAction, ScraperResources.StringTable.LXythNf4gK(67698))
                    .GetAttributeValue(ScraperResources.StringTable.LXythNf4gK(67780), ScraperResources.StringTable.LXythNf4gK(67794));
                amount = Utilities.ParseDecimal(amountText);

                // This node lookup is not checked, so if the node is missing, InnerHtml throws a
                // NullReferenceException instead of a data error.
                request.Lines = SplitPurposeLines(
                    currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(67800)).InnerHtml);
            }
            else
            {
                request.Target.Number =
                    SelectRequiredElementById(ScraperResources.StringTable.LXythNf4gK(67874), pageSource, pageAction, ScraperResources.StringTable.LXythNf4gK(67902))
                    .GetAttributeValue(ScraperResources.StringTable.LXythNf4gK(67996), null);
                request.Target.BankCode =
                    SelectRequiredElementById(ScraperResources.StringTable.LXythNf4gK(68010), pageSource, pageAction, ScraperResources.StringTable.LXythNf4gK(68026))
                    .GetAttributeValue(ScraperResources.StringTable.LXythNf4gK(68108), null);
                request.Reference = Utilities.HtmlDecode(
                    SelectRequiredElementById(ScraperResources.StringTable.LXythNf4gK(68122), pageSource, pageAction, ScraperResources.StringTable.LXythNf4gK(68142))
                    .GetAttributeValue(ScraperResources.StringTable.LXythNf4gK(68228), null));

                amount = Utilities.ParseDecimal(
                    SelectRequiredElementById(ScraperResources.StringTable.LXythNf4gK(68242), pageSource, pageAction, ScraperResources.StringTable.LXythNf4gK(68258))
                    .GetAttributeValue(ScraperResources.StringTable.LXythNf4gK(68340), ScraperResources.StringTable.LXythNf4gK(68354)));

                request.Lines = SplitPurposeLines(
                    SelectRequiredElementById(ScraperResources.StringTable.LXythNf4gK(68360), pageSource, pageAction, ScraperResources.StringTable.LXythNf4gK(68374)).InnerHtml);
            }

            // The note is always set to an empty string and is not read from the page.
            request.Note = "";

            // The amount is nullable because parsing can fail. A missing or unparsable amount is
            // reported as a data error, not stored as zero.
            if (!amount.HasValue)
            {
                throw new ScraperErrors.PairedDataException(
                    ScraperResources.StringTable.LXythNf4gK(68454),
                    ScraperResources.StringTable.LXythNf4gK(68466),
                    ScraperResources.StringTable.LXythNf4gK(68544));
            }

            request.Amount = amount.Value;
            // The country code is taken from contact, not from the page.
            request.Target.CountryCode = contact.CountryCode.ToString();

            HtmlNode currencyNode;
            if (isAlternateLayout)
            {
                currencyNode = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(68664));
            }
            else
            {
                currencyNode = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(68712));
            }

            if (currencyNode == null)
            {
                throw new ScraperErrors.PairedDataException(
                    ScraperResources.StringTable.LXythNf4gK(68760),
                    ScraperResources.StringTable.LXythNf4gK(68772),
                    ScraperResources.StringTable.LXythNf4gK(68850));
            }

            // Takes the second token after splitting on Separators. Text with fewer than two
            // tokens throws IndexOutOfRangeException rather than a data error.
            request.Currency = currencyNode.InnerText.Split(Separators)[1];
            request.Challenge = ScraperResources.StringTable.LXythNf4gK(68974);

            schedule.Description = ScraperResources.StringTable.LXythNf4gK(68982);
            // The start day is always 1, and only the month and year come from the page.
            schedule.Category.Day = 1;

            HtmlSelectBox monthSelect;
            HtmlSelectBox yearSelect;
            HtmlSelectBox toMonthSelect;
            HtmlSelectBox toDaySelect;

            if (isAlternateLayout)
            {
                monthSelect = new HtmlSelectBox(
                    currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(68988)),
                    ScraperResources.StringTable.LXythNf4gK(69056),
                    ScraperResources.StringTable.LXythNf4gK(69068));
                // The selected month value is offset by one from the stored month, so a selected
                // value of 0 becomes month 1. This applies to both layouts.
                schedule.Category.Month = int.Parse(monthSelect.GetSelectedOptionValue()) + 1;

                yearSelect = new HtmlSelectBox(
                    currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(69202)));
                schedule.Category.Year = int.Parse(yearSelect.GetSelectedOptionValue());

                toMonthSelect = new HtmlSelectBox(
                    currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(69268)));
                toDaySelect = new HtmlSelectBox(
                    currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(69338)));
            }
            else
            {
                monthSelect = new HtmlSelectBox(
                    currentDocument.GetElementbyId(ScraperResources.StringTable.LXythNf4gK(69396)),
                    ScraperResources.StringTable.LXythNf4gK(69422),
                    ScraperResources.StringTable.LXythNf4gK(69434));
                schedule.Category.Month = int.Parse(monthSelect.GetSelectedOptionValue()) + 1;

                yearSelect = new HtmlSelectBox(
                    currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(69568)));
                // In this layout the year value is added to currentDate.Year. Here the value is an
                // offset rather than a full year, unlike the alternate layout.
                schedule.Category.Year = int.Parse(yearSelect.GetSelectedOptionValue()) + currentDate.Year;

                toMonthSelect = new HtmlSelectBox(
                    currentDocument.GetElementbyId(ScraperResources.StringTable.LXythNf4gK(69674)));
                toDaySelect = new HtmlSelectBox(
                    currentDocument.GetElementbyId(ScraperResources.StringTable.LXythNf4gK(69710)));
            }

            // If either of these two values is selected, the schedule has no end date, and the end
            // day and end year are not read.
            if (toMonthSelect.GetSelectedOptionValue() == ScraperResources.StringTable.LXythNf4gK(69740)
                || toMonthSelect.GetSelectedOptionValue() == ScraperResources.StringTable.LXythNf4gK(69746))
            {
                schedule.Subcategory = null;
            }
            else
            {
                var endDate = new TransactionCategory();

                if (isAlternateLayout)
                {
                    endDate.Day = int.Parse(toDaySelect.GetSelectedOptionValue().Replace(ScraperResources.StringTable.LXythNf4gK(69758), ""));
                    // The two layouts differ here. The alternate layout adds one to the month but
                    // not to the day, and the other layout adds one to the day but not to the
                    // month. Keep these offsets paired with their layout.
                    endDate.Month = int.Parse(toMonthSelect.GetSelectedOptionValue()) + 1;
                }
                else
                {
                    endDate.Day = int.Parse(toDaySelect.GetSelectedOptionValue().Replace(ScraperResources.StringTable.LXythNf4gK(69764), "")) + 1;
                    endDate.Month = int.Parse(toMonthSelect.GetSelectedOptionValue());
                }

                HtmlSelectBox toYearSelect;
                if (isAlternateLayout)
                {
                    toYearSelect = new HtmlSelectBox(
                        currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(69770)));
                }
                else
                {
                    toYearSelect = new HtmlSelectBox(
                        currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(69838)));
                }

                var selectedYear = toYearSelect.GetSelectedOptionValue();
                // An empty selected year is rejected before int.Parse, so the caller gets a data
                // error rather than a FormatException.
                if (selectedYear.Length == 0)
                {
                    throw new ScraperErrors.PairedDataException(
                        ScraperResources.StringTable.LXythNf4gK(69944),
                        ScraperResources.StringTable.LXythNf4gK(69956),
                        ScraperResources.StringTable.LXythNf4gK(70034));
                }

                if (selectedYear == ScraperResources.StringTable.LXythNf4gK(70184))
                {
                    throw new ScraperErrors.PairedDataException(
                        ScraperResources.StringTable.LXythNf4gK(70190),
                        ScraperResources.StringTable.LXythNf4gK(70202),
                        ScraperResources.StringTable.LXythNf4gK(70280));
                }

                if (isAlternateLayout)
                {
                    endDate.Year = int.Parse(selectedYear);
                }
                else
                {
                    // Unlike the start year above, this offset is reduced by one before
                    // currentDate.Year is added. For example, a value of 1 with a current year of
                    // Y gives Y.
                    endDate.Year = int.Parse(selectedYear) + currentDate.Year - 1;
                }

                schedule.Subcategory = endDate;
            }

            if (isAlternateLayout)
            {
                // Reads toDaySelect again, with the same prefix stripped and the same per-layout
                // offset as the end day above. This read happens even when the end date was
                // skipped.
                schedule.Month = int.Parse(toDaySelect.GetSelectedOptionValue().Replace(ScraperResources.StringTable.LXythNf4gK(70436), ""));
            }
            else
            {
                schedule.Month = int.Parse(toDaySelect.GetSelectedOptionValue().Replace(ScraperResources.StringTable.LXythNf4gK(70442), "")) + 1;
            }

            HtmlSelectBox intervalSelect;
            if (isAlternateLayout)
            {
                intervalSelect = new HtmlSelectBox(
                    currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(70448)));
            }
            else
            {
                intervalSelect = new HtmlSelectBox(
                    currentDocument.GetElementbyId(ScraperResources.StringTable.LXythNf4gK(70506)));
            }

            var selectedInterval = intervalSelect.GetSelectedOptionValue();

            // Assigned here so the out parameter has a value on every path that returns.
            selectedOptionText = null;

            if (isAlternateLayout)
            {
                // Each known interval value maps to a number stored in schedule.Day. Two of the
                // values both map to 1. Only one of them also returns the option's decoded text
                // through selectedOptionText, which otherwise stays null. An unknown value is
                // rejected.
                if (selectedInterval == ScraperResources.StringTable.LXythNf4gK(70542))
                {
                    schedule.Day = 1;
                }
                else if (selectedInterval == ScraperResources.StringTable.LXythNf4gK(70560))
                {
                    schedule.Day = 2;
                }
                else if (selectedInterval == ScraperResources.StringTable.LXythNf4gK(70582))
                {
                    schedule.Day = 3;
                }
                else if (selectedInterval == ScraperResources.StringTable.LXythNf4gK(70604))
                {
                    schedule.Day = 1;
                    selectedOptionText = Utilities.HtmlDecode(intervalSelect.GetSelectedOption().InnerText);
                }
                else if (selectedInterval == ScraperResources.StringTable.LXythNf4gK(70670))
                {
                    schedule.Day = 6;
                }
                else if (selectedInterval == ScraperResources.StringTable.LXythNf4gK(70690))
                {
                    schedule.Day = 12;
                }
                else
                {
                    throw new ScraperErrors.PairedDataException(
                        ScraperResources.StringTable.LXythNf4gK(70706),
                        ScraperResources.StringTable.LXythNf4gK(70718),
                        ScraperResources.StringTable.LXythNf4gK(70796));
                }
            }
            else
            {
                if (selectedInterval == ScraperResources.StringTable.LXythNf4gK(70930))
                {
                    schedule.Day = 1;
                }
                else if (selectedInterval == ScraperResources.StringTable.LXythNf4gK(70936))
                {
                    schedule.Day = 2;
                }
                else if (selectedInterval == ScraperResources.StringTable.LXythNf4gK(70942))
                {
                    schedule.Day = 3;
                }
                else if (selectedInterval == ScraperResources.StringTable.LXythNf4gK(70948))
                {
                    schedule.Day = 1;
                    selectedOptionText = Utilities.HtmlDecode(intervalSelect.GetSelectedOption().InnerText);
                }
                else if (selectedInterval == ScraperResources.StringTable.LXythNf4gK(70954))
                {
                    schedule.Day = 6;
                }
                else if (selectedInterval == ScraperResources.StringTable.LXythNf4gK(70960))
                {
                    schedule.Day = 12;
                }
                else
                {
                    throw new ScraperErrors.PairedDataException(
                        ScraperResources.StringTable.LXythNf4gK(70966),
                        ScraperResources.StringTable.LXythNf4gK(70978),
                        ScraperResources.StringTable.LXythNf4gK(71056));
                }
            }

            HtmlNode requiredNode;
            if (isAlternateLayout)
            {
                requiredNode = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(71190));
            }
            else
            {
                requiredNode = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.LXythNf4gK(71228));
            }

            // The node is only checked to be present, and its content is not read. A page without
            // it is rejected after all other values have been parsed.
            if (requiredNode == null)
            {
                throw new ScraperErrors.PairedDataException(
                    ScraperResources.StringTable.LXythNf4gK(71324),
                    ScraperResources.StringTable.LXythNf4gK(71336),
                    ScraperResources.StringTable.LXythNf4gK(71414));
            }

            snapshot.Request = request;
            snapshot.Schedule = schedule;

            return snapshot;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> SplitPurposeLines(String purposeText)
        {
            // Trims, decodes and upper-cases the whole text, then applies one fixed replacement
            // before it is cut into lines.
            purposeText = Utilities.HtmlDecode(purposeText.Trim()).ToUpper(GermanCulture)
                .Replace(ScraperResources.StringTable.LXythNf4gK(71550), ScraperResources.StringTable.LXythNf4gK(71558));
            var sr = new StringReader(purposeText);
            string line = null;
            var purposeLines = new List<string>();

            // Each line longer than maxLineLength is cut into chunks of exactly maxLineLength,
            // with the rest trimmed before the next cut. For example, with a limit of 27, a
            // 60-character line gives chunks of 27 and 27, then the trimmed remainder. Chunks are
            // inserted at index 0, so this list ends up in reverse order.
            while ((line = sr.ReadLine()) != null)
            {
                while (line.Length > maxLineLength)
                {
                    // Uses Insert(0, ...) to match the reversal further down. Changing it to Add
                    // without also changing the loop below would reverse the output.
                    purposeLines.Insert(0, line.Substring(0, maxLineLength));
                    line = line.Substring(maxLineLength).Trim();
                }
                purposeLines.Insert(0, line);
            }

            // There might sometimes be an empty line in the beginning
            var returnLines = new List<string>();
            var isFirst = true;

            // The list is reversed, so the first entries seen here are the last lines of the text.
            // Leading empty entries are skipped, which drops empty lines at the end of the text.
            // Inserting at index 0 again restores the original order.
            foreach (var purposeLine in purposeLines)
            {
                // Only empty entries before the first non-empty one are dropped. Empty lines
                // between text lines are kept, and so are empty lines at the start of the text. If
                // every line is empty, the result is an empty list.
                if (isFirst && purposeLine.Length <= 0)
                {
                    continue;
                }

                isFirst = false;

                returnLines.Insert(0, purposeLine);
            }
            return returnLines;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetPurposeConcatenated(
            List<string> purposeLines,
            String delimiter)
        {
            var result = "";
            var isFirst = true;

            foreach (var line in purposeLines)
            {
                // The delimiter goes between lines only, never before the first line or after the
                // last one. An empty list gives an empty string, and a single line is returned
                // without any delimiter.
                if (!isFirst)
                {
                    result += delimiter;
                }
                else
                {
                    isFirst = false;
                }

                result += line;
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetPurposeConcatenated(
            List<string> purposeLines)
        {
            // Uses the default delimiter from the string table.
            return GetPurposeConcatenated(purposeLines, ScraperResources.StringTable.LXythNf4gK(71564));
        }

        #endregion
    }
}
