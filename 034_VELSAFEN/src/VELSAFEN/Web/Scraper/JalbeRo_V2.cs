/*
 * Drives a bank web page flow that locates an existing order, confirms what the site shows against
 * the requested data, then submits it with a TAN and records an acknowledgement. ExecuteHKDAL
 * reads limits and order data from the segments, navigates and selects the account, and calls
 * SelectRadioAndOption to pick the order row. It compares the page's details field by field, then
 * calls ValidateResultPage before requesting the TAN. Every page step replaces the shared
 * currentDocument, so each lookup works on the page produced by the step before it.
 * isAlternateLayout decides which selectors and submit style each step uses.
 */
using System;
using System.Collections.Generic;
using HtmlAgilityPack;
using HtmlAgilityPackExtensions;
using VELSAFEN.Net;

namespace VELSAFEN.Web.Scraper {
    public partial class JalbeRo : BACWebScraper {

        /// <summary>
        /// Selects the radio button for the given row node, chooses the option matching optionValue
        /// in a select box, submits, and passes expectedText to VerifyNodeTextDefault for the
        /// resulting page; any element it cannot find makes it throw PairedDataException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SelectRadioAndOption(HtmlNode node, string optionValue, string expectedText)
        {
            HtmlNodeCollection nodes;
            // The radio group is built from a different selector per layout, and the radio button
            // found later must belong to this group for SelectRadioButton to act on it.
            if (isAlternateLayout)
                nodes = currentDocument.DocumentNode.SelectNodes(ScraperResources.StringTable.GetString(77796));
            else
                nodes = currentDocument.DocumentNode.SelectNodes(ScraperResources.StringTable.GetString(77844));
            HtmlRadioButtonGroup group = new HtmlRadioButtonGroup(nodes);

            // Both start empty and only the branch for the active layout fills one of them, so the
            // other stays unused.
            var radioId = "";
            var radioValue = "";

            if (isAlternateLayout)
            {
                // In the alternate layout the row is identified by an attribute value rather than
                // an element id; a missing attribute falls back to the empty default and throws.
                radioValue = node.GetAttributeValue(ScraperResources.StringTable.GetString(77944), "").ToString();
                if (string.IsNullOrEmpty(radioValue))
                    throw new ScraperErrors.PairedDataException(ScraperResources.StringTable.GetString(77958), ScraperResources.StringTable.GetString(77970), ScraperResources.StringTable.GetString(78048));
            }
            else
            {
                radioId = node.Id;
                if (string.IsNullOrEmpty(radioId))
                    throw new ScraperErrors.PairedDataException(ScraperResources.StringTable.GetString(78168), ScraperResources.StringTable.GetString(78180), ScraperResources.StringTable.GetString(78258));
            }

            // In the alternate layout the attribute is parsed as Int16 and shifted by one to build
            // the selector, e.g. a value of "2" puts 3 into the expression; a non-numeric value
            // throws FormatException and one above 32767 throws OverflowException.
            var radioButton = isAlternateLayout
                ? currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.GetString(78378) + (Convert.ToInt16(radioValue) + 1) + ScraperResources.StringTable.GetString(78392))
                : currentDocument.GetElementbyId(radioId);
            if (radioButton == null)
            {
                throw new ScraperErrors.PairedDataException(ScraperResources.StringTable.GetString(78452), ScraperResources.StringTable.GetString(78464), ScraperResources.StringTable.GetString(78542));
            }

            group.SelectRadioButton(radioButton);

            var sel = isAlternateLayout
                ? currentDocument.GetElementbyId(ScraperResources.StringTable.GetString(78672))
                : currentDocument.GetElementbyId(ScraperResources.StringTable.GetString(78692));
            if (sel == null)
            {
                throw new ScraperErrors.PairedDataException(ScraperResources.StringTable.GetString(78720), ScraperResources.StringTable.GetString(78732), ScraperResources.StringTable.GetString(78810));
            }

            // optionValue is placed inside the selector text, so it picks the option whose
            // matching attribute equals that value.
            var option = sel.SelectSingleNode(ScraperResources.StringTable.GetString(78938) + optionValue + ScraperResources.StringTable.GetString(78994));
            if (option == null)
            {
                throw new ScraperErrors.PairedDataException(ScraperResources.StringTable.GetString(79004), ScraperResources.StringTable.GetString(79016), ScraperResources.StringTable.GetString(79094));
            }

            // The null default means an option without this attribute gives null and is rejected
            // on the next line rather than selecting an empty entry.
            string optionText = option.GetAttributeValue(ScraperResources.StringTable.GetString(79222), (string)null);
            if (string.IsNullOrEmpty(optionText))
                throw new ScraperErrors.PairedDataException(ScraperResources.StringTable.GetString(79236), ScraperResources.StringTable.GetString(79248), ScraperResources.StringTable.GetString(79326));

            // The select box is driven by the attribute text read from the option, not by
            // optionValue itself.
            HtmlSelectBox c = new HtmlSelectBox(sel);
            c.SelectOption(optionText);

            // Both branches replace currentDocument with the response, so the check below runs
            // against the new page.
            if (isAlternateLayout)
            {
                var conf = HtmlWebScraper.SafeSelectSingleNode(currentDocument, ScraperResources.StringTable.GetString(79466));
                currentDocument = SubmitForm(currentDocument.GetElementbyId(ScraperResources.StringTable.GetString(79582)), conf);
            }
            else
                currentDocument = ClickButton(currentDocument, ScraperResources.StringTable.GetString(79622));

            VerifyNodeTextDefault(ScraperResources.StringTable.GetString(79672), expectedText, ScraperResources.StringTable.GetString(79680));
        }

        #region BACScraper

        /// <summary>
        /// Runs the whole order flow: fail fast on a load error, read and date-check the requested
        /// order before any navigation, select the account, pick the order row, compare the site's
        /// values with the request, then validate, attach the TAN, submit and build the
        /// acknowledgement from scrapedItems.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void ExecuteHKDAL(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            string notFoundSource = ScraperResources.StringTable.GetString(79762);
            string notFoundMessage = ScraperResources.StringTable.GetString(79840);

            // A load error recorded earlier stops the flow before any data is read or any page is
            // touched.
            if (hasLoadError)
            {
                throw new ScraperErrors.PairedDataException(ScraperResources.StringTable.GetString(79852), loadErrorMessage);
            }

            BACSegment orderSegment = transaction.OrderSegment;
            List<ScrapedItem> scrapedItems = new List<ScrapedItem>();

            // The two integer limits feed ValidateExecutionDate below.
            int firstDateLimit;
            ReadInt(bpdSegment, ScraperResources.StringTable.GetString(79864), out firstDateLimit);
            int secondDateLimit;
            ReadInt(bpdSegment, ScraperResources.StringTable.GetString(79896), out secondDateLimit);

            bool flagValue;
            ReadBool(bpdSegment, ScraperResources.StringTable.GetString(79928), out flagValue);

            AccountContext account = ReadBankAccount(orderSegment, ScraperResources.StringTable.GetString(79974));
            // The order identifier is taken from the second element of this field (index 1); null
            // or empty throws because the row lookup depends on it.
            string orderIdentifier = (string)orderSegment[ScraperResources.StringTable.GetString(80032), 1];
            if (string.IsNullOrEmpty(orderIdentifier))
            {
                throw new ScraperErrors.PairedDataException(ScraperResources.StringTable.GetString(80082), ScraperResources.StringTable.GetString(80094));
            }

            // requested holds what the order segment asks for; the date is checked against the
            // limits here, so an out-of-range date fails without any page interaction.
            AccountSnapshot requested = default(AccountSnapshot);
            requested.Transfer = ReadTransferRequest(orderSegment, segmentIndex);
            requested.Schedule = ReadStatementEntry(orderSegment);
            ValidateExecutionDate(requested.Schedule, firstDateLimit, secondDateLimit);

            ScrapePage(ScraperResources.StringTable.GetString(80156));
            VerifyNodeTextDefault(ScraperResources.StringTable.GetString(80166), ScraperResources.StringTable.GetString(80174), ScraperResources.StringTable.GetString(80204));

            // The alternate layout needs explicit form and submit elements, each fetched through a
            // helper that fails with notFoundMessage and notFoundSource when absent.
            if (isAlternateLayout)
            {
                SelectOptionAndSubmit(ScraperResources.StringTable.GetString(80286), account.Type,
                    SelectRequiredNodeOrFail(ScraperResources.StringTable.GetString(80312), notFoundMessage, notFoundSource, ScraperResources.StringTable.GetString(80394)),
                    SelectRequiredElementById(ScraperResources.StringTable.GetString(80474), notFoundMessage, notFoundSource, ScraperResources.StringTable.GetString(80514)));
            }
            else
            {
                SelectOptionAndLoad(ScraperResources.StringTable.GetString(80608), account.Type, ScraperResources.StringTable.GetString(80634));
            }

            // scrapedItems is handed to the row lookup and later passed to CreateAcknowledgement,
            // so what is collected here ends up in the acknowledgement.
            HtmlNode orderNode = FindStandingOrderNode(orderIdentifier, bpdSegment, scrapedItems, notFoundMessage, notFoundSource);
            SelectRadioAndOption(orderNode, ScraperResources.StringTable.GetString(80652), ScraperResources.StringTable.GetString(80680));

            string challengeText = null;
            // current holds the values the site shows for the selected order, built the same way
            // as requested so the fields can be compared pairwise.
            AccountSnapshot current = ReadOrderDetails(out challengeText);

            // Only the reference is compared case-insensitively, e.g. "ab12" matches "AB12";
            // account number, bank code, amount and currency must match exactly.
            if (current.Transfer.Reference.ToUpper() != requested.Transfer.Reference.ToUpper())
                throw new ScraperErrors.PairedDataException(ScraperResources.StringTable.GetString(80724), ScraperResources.StringTable.GetString(80736));
            if (current.Transfer.Target.Number != requested.Transfer.Target.Number)
                throw new ScraperErrors.PairedDataException(ScraperResources.StringTable.GetString(80868), ScraperResources.StringTable.GetString(80880));
            if (current.Transfer.Target.BankCode != requested.Transfer.Target.BankCode)
                throw new ScraperErrors.PairedDataException(ScraperResources.StringTable.GetString(81014), ScraperResources.StringTable.GetString(81026));
            if (current.Transfer.Amount != requested.Transfer.Amount)
                throw new ScraperErrors.PairedDataException(ScraperResources.StringTable.GetString(81158), ScraperResources.StringTable.GetString(81170));
            if (requested.Transfer.Currency != current.Transfer.Currency)
                throw new ScraperErrors.PairedDataException(ScraperResources.StringTable.GetString(81288), ScraperResources.StringTable.GetString(81300));

            // Both purposes are joined, trimmed, stripped of control characters and cleaned of one
            // string the same way, so differences in line splitting or spacing do not count as a
            // mismatch.
            string currentPurpose = Utilities.ReplaceControlCharacters(GetPurposeConcatenated(current.Transfer.Lines, ScraperResources.StringTable.GetString(81428)).Trim()).Replace(ScraperResources.StringTable.GetString(81434), "");
            string requestedPurpose = Utilities.ReplaceControlCharacters(GetPurposeConcatenated(requested.Transfer.Lines, ScraperResources.StringTable.GetString(81440)).Trim()).Replace(ScraperResources.StringTable.GetString(81446), "");
            if (currentPurpose != requestedPurpose)
                throw new ScraperErrors.PairedDataException(ScraperResources.StringTable.GetString(81452), ScraperResources.StringTable.GetString(81464));

            // Comparing nullable categories treats two nulls as equal, while null against a value
            // is a mismatch.
            TransactionCategory? currentSubcategory = current.Schedule.Subcategory;
            TransactionCategory? requestedSubcategory = requested.Schedule.Subcategory;
            if (currentSubcategory != requestedSubcategory)
                throw new ScraperErrors.PairedDataException(ScraperResources.StringTable.GetString(81602), ScraperResources.StringTable.GetString(81614));
            if (current.Schedule.Month != requested.Schedule.Month)
                throw new ScraperErrors.PairedDataException(ScraperResources.StringTable.GetString(81744), ScraperResources.StringTable.GetString(81756));
            // A day of -1 read from the page skips the day check: page -1 with requested 15
            // passes, page 10 with requested 15 throws.
            if (current.Schedule.Day != -1 && current.Schedule.Day != requested.Schedule.Day)
                throw new ScraperErrors.PairedDataException(ScraperResources.StringTable.GetString(81872), ScraperResources.StringTable.GetString(81884));

            // The result page is validated before the TAN is requested, so a page reporting an
            // error never reaches TAN entry.
            ValidateResultPage();
            RequestTanAndSetValue(transaction.OrderSegment);

            // The final submit differs by layout just like the account selection above; both
            // replace currentDocument before CheckResultPage reads it.
            if (isAlternateLayout)
                currentDocument = SubmitForm(
                    SelectRequiredElementById(ScraperResources.StringTable.GetString(82012), notFoundMessage, notFoundSource, ScraperResources.StringTable.GetString(82032)),
                    SelectRequiredNodeOrFail(ScraperResources.StringTable.GetString(82106), notFoundMessage, notFoundSource, ScraperResources.StringTable.GetString(82174)));
            else
                currentDocument = ClickButton(currentDocument, ScraperResources.StringTable.GetString(82252));

            CheckResultPage(currentDocument);
            transaction.Acknowledgement = CreateAcknowledgement(ScraperResources.StringTable.GetString(82296), ScraperResources.StringTable.GetString(82302), ScraperResources.StringTable.GetString(82314), scrapedItems);
        }

        /// <summary>
        /// If the page contains a selection table, it chooses a fixed radio button and submits
        /// first; then it requires a result node, and without one it throws, using the challenge
        /// text as the message when present or a fixed message otherwise.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ValidateResultPage()
        {
            var selectionTable = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.GetString(82356));

            if (selectionTable != null)
            {
                var group = new HtmlRadioButtonGroup(HtmlWebScraper.SafeSelectNodes(currentDocument, ScraperResources.StringTable.GetString(82514)));
                group.SelectRadioButton(ScraperResources.StringTable.GetString(82562));
                // Submitting replaces currentDocument, so the result node below is looked up on
                // the page returned by this choice.
                currentDocument = SubmitForm(HtmlWebScraper.SafeSelectSingleNode(currentDocument, ScraperResources.StringTable.GetString(82568)), HtmlWebScraper.SafeSelectSingleNode(currentDocument, ScraperResources.StringTable.GetString(82624)));
            }

            var resultNode = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.GetString(82694));
            if (resultNode == null)
            {
                // The challenge text stands in as error detail because the page lacks the expected
                // result node.
                string errorDetails = ReadChallengeText();

                if (String.IsNullOrEmpty(errorDetails))
                {
                    throw new ScraperErrors.PairedDataException(ScraperResources.StringTable.GetString(82838), ScraperResources.StringTable.GetString(82850), ScraperResources.StringTable.GetString(82908));
                }

                throw new ScraperErrors.PairedDataException(ScraperResources.StringTable.GetString(82952), errorDetails);
            }
        }
        #endregion
    }
}
