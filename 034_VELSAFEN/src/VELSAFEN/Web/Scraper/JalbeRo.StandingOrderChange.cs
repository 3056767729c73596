/*
 * Changes an existing scheduled order through the bank's web pages. The requested values are read
 * from the transaction's order segment and validated before any page is loaded. The method then
 * finds the existing order by the number from the request and reads its current values. For each
 * field, a boolean from the parameter segment decides whether the new value is written into the
 * form or must equal the old one. The form is submitted, an optional intermediate page is
 * confirmed, a TAN is entered, and the confirmed result comes back as a response segment plus an
 * acknowledgement. Every branch that touches the page picks its selectors by isAlternateLayout,
 * because the two page layouts use different element lookups and submit calls.
 */
using System;
using System.Collections.Generic;

using VELSAFEN.Net;
using HtmlAgilityPack;
using HtmlAgilityPackExtensions;
using ScraperErrors;

namespace VELSAFEN.Web.Scraper {
    public partial class JalbeRo : BACWebScraper {

        /// <summary>
        /// Runs the whole change in one pass and communicates failure only by throwing
        /// PairedDataException. The page state in currentDocument advances with each submit, so the
        /// steps must run in the order written.
        /// </summary>
        protected override void ExecuteHKDAN(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction) {
            // These two resource names are passed unchanged to every SelectRequired* and
            // FindAccountNode call below.
            var innerHTMLPropertyName = ScraperResources.StringTable.Get(71572);
            var innerTextAttributeName = ScraperResources.StringTable.Get(71650);

            // Stops before any request is read if the earlier page load recorded an error, and
            // passes that load's message along.
            if (hasLoadError) { throw new PairedDataException(ScraperResources.StringTable.Get(71662), loadErrorMessage); }
            var purposes = transaction.OrderSegment;
            var scrapedItems = new List<ScrapedItem>();

            var transferRules = ReadTransferRules(bpdSegment);
            var sourceAccount = ReadBankAccount(purposes, ScraperResources.StringTable.Get(71674));
            // Field 1 of the order segment is required here. It is used three times: to locate the
            // existing order, to match it against its row, and to compare with the final
            // identifier.
            string accountNumber = (string)purposes[ScraperResources.StringTable.Get(71732), 1];
            if (string.IsNullOrEmpty(accountNumber)) {
                throw new PairedDataException(ScraperResources.StringTable.Get(71782), ScraperResources.StringTable.Get(71794));
            }

            // Starts from default and is filled field by field. Fields that are never set, such as
            // OrderId until near the end, keep their default values.
            var requestedOrder = default(AccountSnapshot);
            requestedOrder.Transfer = ReadTransferRequest(purposes, transferRules.MaxPurposeLines);
            requestedOrder.Schedule = ReadStatementEntry(purposes);
            // Both validations run before the first page is loaded at ScrapePage. Bad input
            // therefore fails without any web traffic.
            ValidateTransferRequest(requestedOrder.Transfer, transferRules.AllowedCharacters);
            ValidateTransferRules(requestedOrder.Schedule, transferRules);

            ScrapePage(ScraperResources.StringTable.Get(71856));
            VerifyNodeTextDefault(ScraperResources.StringTable.Get(71866), ScraperResources.StringTable.Get(71874), ScraperResources.StringTable.Get(71904));
            // Picks the source account's type in a select box. The alternate layout submits a form
            // found by two required lookups, and the other layout loads directly.
            if (isAlternateLayout) {
                SelectOptionAndSubmit(ScraperResources.StringTable.Get(71986), sourceAccount.Type,
                    SelectRequiredNodeOrFail(ScraperResources.StringTable.Get(72012), innerTextAttributeName, innerHTMLPropertyName, ScraperResources.StringTable.Get(72094)),
                    SelectRequiredElementById(ScraperResources.StringTable.Get(72188), innerTextAttributeName, innerHTMLPropertyName, ScraperResources.StringTable.Get(72228)));
            } else {
                SelectOptionAndLoad(ScraperResources.StringTable.Get(72322), sourceAccount.Type, ScraperResources.StringTable.Get(72348));
            }

            HtmlNodeCollection domTransferForm;
            if (isAlternateLayout) {
                domTransferForm = currentDocument.DocumentNode.SelectNodes(ScraperResources.StringTable.Get(72366));
            } else {
                domTransferForm = currentDocument.DocumentNode.SelectNodes(ScraperResources.StringTable.Get(72414));
            }
            // A null or empty node collection both mean the form is not on the page. The
            // collection itself is only used for this presence check.
            if (domTransferForm == null || domTransferForm.Count == 0) {
                throw new PairedDataException(ScraperResources.StringTable.Get(72514), ScraperResources.StringTable.Get(72526));
            }

            // scrapedItems is handed to FindAccountNode and later becomes part of the
            // acknowledgement. A null result means no order on the page matched the number from
            // the request.
            var submitNode = FindAccountNode(accountNumber, bpdSegment, scrapedItems, innerTextAttributeName, innerHTMLPropertyName);
            if (submitNode == null) {
                throw new PairedDataException(ScraperResources.StringTable.Get(72588), ScraperResources.StringTable.Get(72600));
            }
            // Marks the found order's row, which must happen before the existing values are read
            // and the form is edited.
            SelectRadioAndOption(submitNode, ScraperResources.StringTable.Get(72684), ScraperResources.StringTable.Get(72710));

            string orderId;
            if (isAlternateLayout) {
                // The alternate layout stores the order id in an attribute, with an empty string
                // when it is missing. The other layout gets it by removing a fixed text from the
                // node's id.
                orderId = submitNode.GetAttributeValue(ScraperResources.StringTable.Get(72774), "");
            } else {
                orderId = submitNode.Id.Replace(ScraperResources.StringTable.Get(72788), "");
            }
            string latestPath = null;
            // Reads the existing order's values into oldTransaction, which every field check below
            // compares against.
            var oldTransaction = BuildSegment(bpdSegment, currentDate, out latestPath, orderId, innerTextAttributeName, innerHTMLPropertyName);

            // When this flag is true, the change is rejected before any form field has been
            // touched.
            var bpdOverbooking = (bool)bpdSegment[ScraperResources.StringTable.Get(72804), ScraperResources.StringTable.Get(72828)];
            if (bpdOverbooking) {
                throw new PairedDataException(ScraperResources.StringTable.Get(72880), ScraperResources.StringTable.Get(72892));
            }

            // The reference can never be changed. It must match the request regardless of case,
            // since both sides are upper-cased, so for example "abc" and "ABC" pass.
            if (oldTransaction.Transfer.Reference.ToUpper() != requestedOrder.Transfer.Reference.ToUpper())
                throw new PairedDataException(ScraperResources.StringTable.Get(72978), ScraperResources.StringTable.Get(72990));

            // Each flag below is the same kind of switch. True writes the requested value into the
            // form, and false demands the old and new values be equal or throws. A field is
            // therefore only changed when its flag allows it.
            var overrideNameCheck = (bool)bpdSegment[ScraperResources.StringTable.Get(73122), ScraperResources.StringTable.Get(73146)];
            if (overrideNameCheck) {
                if (isAlternateLayout) {
                    SelectRequiredElementById(ScraperResources.StringTable.Get(73220), innerTextAttributeName, innerHTMLPropertyName, ScraperResources.StringTable.Get(73260)).SetAttributeValue(ScraperResources.StringTable.Get(73328), requestedOrder.Transfer.Target.Number);
                } else {
                    SelectRequiredElementById(ScraperResources.StringTable.Get(73342), innerTextAttributeName, innerHTMLPropertyName, ScraperResources.StringTable.Get(73370)).SetAttributeValue(ScraperResources.StringTable.Get(73426), requestedOrder.Transfer.Target.Number);
                }
            } else if (oldTransaction.Transfer.Target.Number != requestedOrder.Transfer.Target.Number) {
                throw new PairedDataException(ScraperResources.StringTable.Get(73440), ScraperResources.StringTable.Get(73452));
            }

            overrideNameCheck = (bool)bpdSegment[ScraperResources.StringTable.Get(73586), ScraperResources.StringTable.Get(73610)];
            if (overrideNameCheck) {
                if (isAlternateLayout) {
                    SelectRequiredElementById(ScraperResources.StringTable.Get(73684), innerTextAttributeName, innerHTMLPropertyName, ScraperResources.StringTable.Get(73724)).SetAttributeValue(ScraperResources.StringTable.Get(73792), requestedOrder.Transfer.Target.BankCode);
                } else {
                    SelectRequiredElementById(ScraperResources.StringTable.Get(73806), innerTextAttributeName, innerHTMLPropertyName, ScraperResources.StringTable.Get(73822)).SetAttributeValue(ScraperResources.StringTable.Get(73866), requestedOrder.Transfer.Target.BankCode);
                }
            } else if (oldTransaction.Transfer.Target.BankCode != requestedOrder.Transfer.Target.BankCode) {
                throw new PairedDataException(ScraperResources.StringTable.Get(73880), ScraperResources.StringTable.Get(73892));
            }

            // The amount is written as Amount.ToString(), and in the alternate layout it goes
            // through a plain SelectSingleNode rather than a required lookup.
            overrideNameCheck = (bool)bpdSegment[ScraperResources.StringTable.Get(74024), ScraperResources.StringTable.Get(74048)];
            if (overrideNameCheck) {
                if (isAlternateLayout) {
                    currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.Get(74084)).SetAttributeValue(ScraperResources.StringTable.Get(74134), requestedOrder.Transfer.Amount.ToString());
                } else {
                    SelectRequiredElementById(ScraperResources.StringTable.Get(74148), innerTextAttributeName, innerHTMLPropertyName, ScraperResources.StringTable.Get(74164)).SetAttributeValue(ScraperResources.StringTable.Get(74208), requestedOrder.Transfer.Amount.ToString());
                }
            } else if (oldTransaction.Transfer.Amount != requestedOrder.Transfer.Amount) {
                throw new PairedDataException(ScraperResources.StringTable.Get(74222), ScraperResources.StringTable.Get(74234));
            }

            overrideNameCheck = (bool)bpdSegment[ScraperResources.StringTable.Get(74352), ScraperResources.StringTable.Get(74376)];
            // The currency has no write branch, so a differing currency is always rejected.
            if (requestedOrder.Transfer.Currency != oldTransaction.Transfer.Currency) {
                throw new PairedDataException(ScraperResources.StringTable.Get(74412), ScraperResources.StringTable.Get(74424));
            }

            overrideNameCheck = (bool)bpdSegment[ScraperResources.StringTable.Get(74552), ScraperResources.StringTable.Get(74576)];
            if (overrideNameCheck) {
                if (isAlternateLayout) {
                    // The purpose lines are joined with a separator and written as the element's
                    // inner HTML.
                    SelectRequiredElementById(ScraperResources.StringTable.Get(74632), innerTextAttributeName, innerHTMLPropertyName, ScraperResources.StringTable.Get(74670)).InnerHtml = GetPurposeConcatenated(requestedOrder.Transfer.Lines, ScraperResources.StringTable.Get(74736));
                } else {
                    SelectRequiredElementById(ScraperResources.StringTable.Get(74742), innerTextAttributeName, innerHTMLPropertyName, ScraperResources.StringTable.Get(74756)).InnerHtml = GetPurposeConcatenated(requestedOrder.Transfer.Lines, ScraperResources.StringTable.Get(74798));
                }
            }
            else if (GetPurposeConcatenated(oldTransaction.Transfer.Lines, ScraperResources.StringTable.Get(74798)) != GetPurposeConcatenated(requestedOrder.Transfer.Lines, ScraperResources.StringTable.Get(74798))) {
                throw new PairedDataException(ScraperResources.StringTable.Get(74804), ScraperResources.StringTable.Get(74816));
            }

            overrideNameCheck = (bool)bpdSegment[ScraperResources.StringTable.Get(74954), ScraperResources.StringTable.Get(74978)];
            // This branch also sets the month select box. The month is therefore written only when
            // this category flag is true, while its equality check sits with the subcategory at
            // the else branch further down.
            if (overrideNameCheck)
            {
                HtmlSelectBox selectCategory;
                HtmlSelectBox selectCategoryYear;
                HtmlSelectBox selectMonth;
                if (isAlternateLayout)
                {
                    selectCategory = new HtmlSelectBox(currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.Get(75048)));
                    selectCategory.SelectOption(requestedOrder.Schedule.Category.MonthIndex);
                    selectCategoryYear = new HtmlSelectBox(currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.Get(75116)));
                    selectCategoryYear.SelectOption(requestedOrder.Schedule.Category.Year.ToString());
                    selectMonth = new HtmlSelectBox(currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.Get(75182)));
                    selectMonth.SelectOption(requestedOrder.Schedule.Month);
                } else {
                    selectCategory = new HtmlSelectBox(currentDocument.GetElementbyId(ScraperResources.StringTable.Get(75240)));
                    selectCategory.SelectOption(requestedOrder.Schedule.Category.MonthIndex);
                    selectCategoryYear = new HtmlSelectBox(currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.Get(75266)));
                    selectCategoryYear.SelectOption(requestedOrder.Schedule.Category.Year.ToString());
                    selectMonth = new HtmlSelectBox(currentDocument.GetElementbyId(ScraperResources.StringTable.Get(75372)));
                    selectMonth.SelectOption(requestedOrder.Schedule.Month);
                }
            }
            else if (oldTransaction.Schedule.Category != requestedOrder.Schedule.Category)
            {
                throw new PairedDataException(ScraperResources.StringTable.Get(75402), ScraperResources.StringTable.Get(75414));
            }

            overrideNameCheck = (bool)bpdSegment[ScraperResources.StringTable.Get(75542), ScraperResources.StringTable.Get(75566)];
            if (overrideNameCheck)
            {
                HtmlSelectBox selectSubcategory;
                HtmlSelectBox selectSubcategoryYear;
                if (isAlternateLayout)
                {
                    selectSubcategory = new HtmlSelectBox(currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.Get(75638)));
                    selectSubcategoryYear = new HtmlSelectBox(currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.Get(75708)));
                } else {
                    selectSubcategory = new HtmlSelectBox(currentDocument.GetElementbyId(ScraperResources.StringTable.Get(75776)));
                    selectSubcategoryYear = new HtmlSelectBox(currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.Get(75812)));
                }
                // With a subcategory, the month option is MonthIndex + 1 and the year option is
                // the offset from currentDate's year plus 2. For example, MonthIndex 0 in next
                // year gives month option 1 and year option 3, and the current year gives year
                // option 2. Without a subcategory, option 1 is chosen in both boxes.
                if (requestedOrder.Schedule.Subcategory.HasValue)
                {
                    selectSubcategory.SelectOption(requestedOrder.Schedule.Subcategory.Value.MonthIndex + 1);
                    var yearOffset = requestedOrder.Schedule.Subcategory.Value.Year - currentDate.Year;
                    selectSubcategoryYear.SelectOption(yearOffset + 2);
                } else {
                    selectSubcategory.SelectOption(1);
                    selectSubcategoryYear.SelectOption(1);
                }
            }
            else
            {
                var oldSubcategory = oldTransaction.Schedule.Subcategory;
                var requestedSubcategory = requestedOrder.Schedule.Subcategory;
                // The nullable subcategories are equal only if both are empty or both hold equal
                // values. The month is checked here too, so changing either needs this flag.
                if (oldSubcategory != requestedSubcategory || oldTransaction.Schedule.Month != requestedOrder.Schedule.Month)
                    throw new PairedDataException(ScraperResources.StringTable.Get(75918), ScraperResources.StringTable.Get(75930));
            }

            overrideNameCheck = (bool)bpdSegment[ScraperResources.StringTable.Get(76060), ScraperResources.StringTable.Get(76084)];
            if (overrideNameCheck)
            {
                HtmlSelectBox selectDay;
                if (isAlternateLayout)
                {
                    selectDay = new HtmlSelectBox(currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.Get(76120)));
                }
                else
                {
                    selectDay = new HtmlSelectBox(currentDocument.GetElementbyId(ScraperResources.StringTable.Get(76178)));
                }
                // The day is not selected directly; GetDayOptionValue turns it into the option
                // value the select box expects.
                selectDay.SelectOption(GetDayOptionValue(requestedOrder.Schedule.Day));
            }
            else if (oldTransaction.Schedule.Day != requestedOrder.Schedule.Day)
            {
                throw new PairedDataException(ScraperResources.StringTable.Get(76214), ScraperResources.StringTable.Get(76226));
            }

            // First submit of the edited form. The alternate layout submits a form by id using a
            // located send button, and the other layout submits through SubmitDocument.
            if (isAlternateLayout)
            {
                var sendButton = HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(currentDocument, ScraperResources.StringTable.Get(76354));
                currentDocument = SubmitForm(currentDocument.GetElementbyId(ScraperResources.StringTable.Get(76470)), sendButton);
            }
            else {
                currentDocument = SubmitDocument(currentDocument, ScraperResources.StringTable.Get(76510));
            }
            // An alert on the resulting page signals an intermediate page, which must be checked
            // and confirmed with a second submit before the TAN step.
            HtmlNode alert = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.Get(76526));
            if (alert != null)
            {
                var bar0 = currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.Get(76568));
                if (bar0 == null)
                {
                    throw new PairedDataException(ScraperResources.StringTable.Get(76616), ScraperResources.StringTable.Get(76628), ScraperResources.StringTable.Get(76706));
                }
                var bar1 = bar0.NextSibling;
                if (bar1 == null)
                {
                    throw new PairedDataException(ScraperResources.StringTable.Get(76832), ScraperResources.StringTable.Get(76844), ScraperResources.StringTable.Get(76922));
                }
                // A sibling that is empty after removing two fixed texts and trimming is skipped
                // once, and the check below uses the sibling after it.
                if (bar1.InnerHtml.Replace(ScraperResources.StringTable.Get(77044), "").Replace(ScraperResources.StringTable.Get(77050), "").Trim().Length == 0)
                {
                    bar1 = bar1.NextSibling;
                }
                // The decoded sibling text must contain a fixed marker; otherwise the intermediate
                // page is treated as unexpected and the change is rejected.
                if (Utilities.HtmlDecode(bar1.InnerHtml).IndexOf(ScraperResources.StringTable.Get(77056)) == -1)
                {
                    throw new PairedDataException(ScraperResources.StringTable.Get(77248), ScraperResources.StringTable.Get(77260), ScraperResources.StringTable.Get(77338));
                }
                currentDocument = SubmitDocument(currentDocument, ScraperResources.StringTable.Get(77464));
            }

            String errorSCRAP = String.Empty;
            // Runs on whichever page is current, either after the first submit or after the
            // intermediate confirmation.
            if (TryGetPageError(out errorSCRAP))
            {
                throw new PairedDataException(ScraperResources.StringTable.Get(77472), errorSCRAP);
            }
            ValidateResultPage();
            // The TAN is requested only after the result page has passed both checks, and the
            // following submit sends it.
            RequestTanAndSetValue(transaction.OrderSegment);

            if (isAlternateLayout) {
                currentDocument = SubmitForm(currentDocument.GetElementbyId(ScraperResources.StringTable.Get(77484)), currentDocument.DocumentNode.SelectSingleNode(ScraperResources.StringTable.Get(77504)));
            }
            else
            {
                currentDocument = SubmitDocument(currentDocument, ScraperResources.StringTable.Get(77572));
            }
            // Reaching the response segment means the confirmation page passed CheckConfirmation.
            CheckConfirmation(currentDocument);

            // The response segment uses the same version as the incoming parameter segment.
            var responseSegment = new BACSegment(ScraperResources.StringTable.Get(77616), bpdSegment.Version);
            requestedOrder.OrderId = orderId;
            // The identifier is built from the requested values together with the order id taken
            // from the page.
            var transactionReferenceResult = requestedOrder.BuildIdentifier();
            responseSegment[ScraperResources.StringTable.Get(77630), 1] = transactionReferenceResult;

            // When the built identifier differs from the number in the request, the original
            // number is returned as well in a second field.
            if (transactionReferenceResult != accountNumber)
            {
                responseSegment[ScraperResources.StringTable.Get(77680), 1] = accountNumber;
            }

            transaction.ResponseSegments.Add(responseSegment);
            // The acknowledgement carries scrapedItems, whatever FindAccountNode collected into
            // it.
            transaction.Acknowledgement = CreateAcknowledgement(ScraperResources.StringTable.Get(77736), ScraperResources.StringTable.Get(77742), ScraperResources.StringTable.Get(77754), scrapedItems);
        }
    }
}
