/*
 * Sends a transfer order through the bank's web pages by filling in and posting HTML forms, then
 * asks for a TAN and checks the confirmation page. PayToAccount builds the request from the order
 * segment and validates it against values from the bank parameter segment. It then takes one of
 * three form paths: one when the executing account's name contains a given text, one when the
 * target belongs to the same contact, and one for any other target. Each path branches again on
 * isAlternateLayout, which changes element ids and how forms are submitted. Every submit replaces
 * currentDocument, so each later lookup reads the page just returned. All paths end in the same
 * TAN step and final submit, after which VerifyTransferConfirmation checks the result page.
 */
using VELSAFEN.Net;
using System;
using System.Text;
using System.Web;
using System.Drawing.Imaging;
using HtmlAgilityPack;
using HtmlAgilityPackExtensions;
using VELSAFEN.Web;
using ScraperErrors;

namespace VELSAFEN.Web.Scraper
{
    using System.Runtime.CompilerServices;

    using StringTable = ScraperResources.StringTable;

    public partial class JalbeRo : BACWebScraper
    {
        /// <summary>
        /// NoInlining keeps the JIT from inlining this method. It fails at once on a stored load
        /// error, validates the request, fills and posts the forms of one path, then runs the
        /// shared TAN and confirmation steps. Every failure is raised as a PairedDataException, and
        /// nothing is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PayToAccount(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            // These two values are passed to every SelectRequiredElementById call below, so a
            // missing form element is reported with the same code and text on every path.
            var       elementErrorText = StringTable.GetString(45470);
            var       elementErrorCode = StringTable.GetString(45548);
            // An earlier load failure stops the transfer before any page is requested; the stored
            // loadErrorMessage becomes the exception's second value.
            if (hasLoadError)
            {
                throw new PairedDataException(StringTable.GetString(45560), loadErrorMessage);
            }
            var       orderSegment              = transaction.OrderSegment;
            // The segment indexer returns an object, so these casts throw if the stored values are
            // not a boxed int and a string. maxPurposeLines limits how many purpose lines
            // ReadTransferRequest takes from the order.
            var       maxPurposeLines             = (int)bpdSegment[StringTable.GetString(45572), StringTable.GetString(45596)];
            var           checkValue       = (string)bpdSegment[StringTable.GetString(45664), StringTable.GetString(45688)];
            var       request   = ReadTransferRequest(orderSegment, maxPurposeLines);
            // Validation runs before any form is touched, so a rejected request never reaches the
            // bank's pages.
            ValidateTransferRequest(request, checkValue);
            // This name test picks the first path; the else branch chooses between the two other
            // paths by the target account.
            if (executingAccount.AcctName.Contains(StringTable.GetString(45722)))
            {
                // Loads the form page first, because the option and element lookups below read
                // currentDocument.
                ScrapePage(StringTable.GetString(45744));
                // Both layouts choose the source account type. The alternate one posts a form with
                // a given button, while the standard one loads a follow-up page.
                if (isAlternateLayout)
                {
                    SelectOptionAndSubmit(StringTable.GetString(45758), request.Source.Type, currentDocument.DocumentNode.SelectSingleNode(StringTable.GetString(45784)), currentDocument.GetElementbyId(StringTable.GetString(45850)));
                }
                else
                {
                    SelectOptionAndLoad(StringTable.GetString(45894), request.Source.Type, StringTable.GetString(45920));
                }
                // Reference, target number, bank code and amount are set as attribute values,
                // while the purpose is written as inner HTML, joined from request.Lines by
                // GetPurposeConcatenated.
                if (isAlternateLayout)
                {
                    SelectRequiredElementById(StringTable.GetString(45984), elementErrorCode, elementErrorText, StringTable.GetString(46018)).SetAttributeValue(StringTable.GetString(46080), request.Reference);
                    SelectRequiredElementById(StringTable.GetString(46094), elementErrorCode, elementErrorText, StringTable.GetString(46134)).SetAttributeValue(StringTable.GetString(46202), request.Target.Number);
                    SelectRequiredElementById(StringTable.GetString(46216), elementErrorCode, elementErrorText, StringTable.GetString(46256)).SetAttributeValue(StringTable.GetString(46324), request.Target.BankCode);
                    SelectRequiredElementById(StringTable.GetString(46338), elementErrorCode, elementErrorText, StringTable.GetString(46354)).SetAttributeValue(StringTable.GetString(46398), request.Amount.ToString());
                    SelectRequiredElementById(StringTable.GetString(46412), elementErrorCode, elementErrorText, StringTable.GetString(46450)).InnerHtml = GetPurposeConcatenated(request.Lines);
                }
                else
                {
                    SelectRequiredElementById(StringTable.GetString(46516), elementErrorCode, elementErrorText, StringTable.GetString(46536)).SetAttributeValue(StringTable.GetString(46584), request.Reference);
                    SelectRequiredElementById(StringTable.GetString(46598), elementErrorCode, elementErrorText, StringTable.GetString(46622)).SetAttributeValue(StringTable.GetString(46674), request.Target.Number);
                    SelectRequiredElementById(StringTable.GetString(46688), elementErrorCode, elementErrorText, StringTable.GetString(46704)).SetAttributeValue(StringTable.GetString(46748), request.Target.BankCode);
                    SelectRequiredElementById(StringTable.GetString(46762), elementErrorCode, elementErrorText, StringTable.GetString(46778)).SetAttributeValue(StringTable.GetString(46822), request.Amount.ToString());
                    SelectRequiredElementById(StringTable.GetString(46836), elementErrorCode, elementErrorText, StringTable.GetString(46850)).InnerHtml = GetPurposeConcatenated(request.Lines);
                }
                // Only orders of one segment type carry an execution date, which is then split
                // into separate day, month and year fields.
                if (orderSegment.Type == StringTable.GetString(46892))
                {
                    // Element 1 of the named field is unboxed to DateTime, which throws if it
                    // holds any other type.
                    var executionDate = (DateTime)orderSegment[StringTable.GetString(46906), 1];
                    // The alternate layout formats each part with a format string, while the
                    // standard one uses plain ToString, so day 5 becomes "5" there.
                    if (isAlternateLayout)
                    {
                        SelectRequiredElementById(StringTable.GetString(46946), elementErrorCode, elementErrorText, StringTable.GetString(46964)).SetAttributeValue(StringTable.GetString(47026), executionDate.Day.ToString(StringTable.GetString(47040)));
                        SelectRequiredElementById(StringTable.GetString(47048), elementErrorCode, elementErrorText, StringTable.GetString(47070)).SetAttributeValue(StringTable.GetString(47136), executionDate.Month.ToString(StringTable.GetString(47150)));
                        SelectRequiredElementById(StringTable.GetString(47158), elementErrorCode, elementErrorText, StringTable.GetString(47178)).SetAttributeValue(StringTable.GetString(47242), executionDate.Year.ToString(StringTable.GetString(47256)));
                    }
                    else
                    {
                        SelectRequiredElementById(StringTable.GetString(47264), elementErrorCode, elementErrorText, StringTable.GetString(47278)).SetAttributeValue(StringTable.GetString(47336), executionDate.Day.ToString());
                        SelectRequiredElementById(StringTable.GetString(47350), elementErrorCode, elementErrorText, StringTable.GetString(47364)).SetAttributeValue(StringTable.GetString(47422), executionDate.Month.ToString());
                        SelectRequiredElementById(StringTable.GetString(47436), elementErrorCode, elementErrorText, StringTable.GetString(47450)).SetAttributeValue(StringTable.GetString(47508), executionDate.Year.ToString());
                    }
                }
                // The returned page replaces currentDocument, and the result checks below run
                // against it.
                currentDocument = SubmitForm(currentDocument.GetElementbyId(StringTable.GetString(47522)), currentDocument.DocumentNode.SelectSingleNode(StringTable.GetString(47566)));
                // Both order types expect a result node, but under different expressions. When it
                // is missing, any challenge text on the page is used as the message, with a fixed
                // message when there is none.
                if (orderSegment.Type == StringTable.GetString(47618))
                {
                    var resultNode = currentDocument.DocumentNode.SelectSingleNode(StringTable.GetString(47632));
                    if (resultNode == null)
                    {
                        var errorText = ReadChallengeText();

                        if (string.IsNullOrEmpty(errorText))
                        {
                            throw new PairedDataException(
                                StringTable.GetString(47744),
                                StringTable.GetString(47756),
                                StringTable.GetString(47834)
                                );
                        }

                        throw new PairedDataException(
                            StringTable.GetString(47948),
                            errorText,
                            StringTable.GetString(47960));
                    }
                }
                else
                {
                    var resultNode = currentDocument.DocumentNode.SelectSingleNode(StringTable.GetString(48074));
                    if (resultNode == null)
                    {
                        var errorText = ReadChallengeText();

                        if (string.IsNullOrEmpty(errorText))
                        {
                            throw new PairedDataException(
                                StringTable.GetString(48214),
                                StringTable.GetString(48226),
                                StringTable.GetString(48304)
                                );
                        }

                        throw new PairedDataException(
                            StringTable.GetString(48418),
                            errorText,
                            StringTable.GetString(48430));
                    }
                }
            }
            else
            {
                // Compares the target with each account of the contact. A match needs equal bank
                // code and equal account number, compared as exact strings with no trimming of
                // leading zeros.
                bool targetIsOwnAccount = false;
                foreach (BACAccount acc in contact.Accounts)
                {
                    if (acc.BankCode == request.Target.BankCode && acc.AccountNumber == request.Target.Number)
                    {
                        targetIsOwnAccount = true;
                        break;
                    }
                }

                if (targetIsOwnAccount)
                {
                    // This path needs a known field entry before its page is loaded; without it
                    // the transfer stops before any request is made.
                    if (!fieldNodes.ContainsKey(StringTable.GetString(48530)))
                    {
                        throw new PairedDataException(
                            StringTable.GetString(48552),
                            StringTable.GetString(48564),
                            StringTable.GetString(48634)
                        );
                    }
                    ScrapePage(StringTable.GetString(48710));
                    // A missing source type is taken from the last two characters of the account
                    // number, so "1234567801" gives "01". Substring throws if the number has fewer
                    // than two characters.
                    if (string.IsNullOrEmpty(request.Source.Type))
                    {
                        request.Source.Type = request.Source.Number.Substring(
                            request.Source.Number.Length - 2,
                            2);
                    }
                    if (isAlternateLayout)
                    {
                        SelectOptionIfNeeded(
                            StringTable.GetString(48732),
                            request.Source.Type
                        );
                    }
                    else
                    {
                        SelectOptionAndLoad(StringTable.GetString(48758),
                            request.Source.Type, StringTable.GetString(48784));
                    }
                    // Only the standard layout has a reference field on this page.
                    if (!isAlternateLayout)
                    {
                        SelectRequiredElementById(StringTable.GetString(48854), elementErrorCode, elementErrorText, StringTable.GetString(48874)).SetAttributeValue(StringTable.GetString(48922), request.Reference);
                    }
                    SelectRequiredElementById(StringTable.GetString(48936), elementErrorCode, elementErrorText, StringTable.GetString(48952)).SetAttributeValue(StringTable.GetString(48996), request.Amount.ToString());
                    SelectRequiredElementById(StringTable.GetString(49010), elementErrorCode, elementErrorText, StringTable.GetString(49048)).InnerHtml = GetPurposeConcatenated(request.Lines);
                    // The target type falls back the same way as the source type: the last two
                    // characters of the target number.
                    if (string.IsNullOrEmpty(request.Target.Type))
                    {
                        request.Target.Type = request.Target.Number.Substring(
                            request.Target.Number.Length - 2,
                            2);
                    }
                    if (isAlternateLayout)
                    {
                        SelectOptionIfNeeded(StringTable.GetString(49114),
                            request.Target.Type);
                    }
                    else
                    {
                        SelectOptionIfNeeded(StringTable.GetString(49144),
                            request.Target.Type);
                    }
                    // The alternate layout posts through a required submit element, while the
                    // standard one uses SubmitDocument with a named form value. Either way
                    // currentDocument is replaced for the TAN step.
                    if (isAlternateLayout)
                    {
                        currentDocument = SubmitForm(SelectRequiredElementById(StringTable.GetString(49184),
                            elementErrorCode, elementErrorText, StringTable.GetString(49236)), currentDocument.DocumentNode.SelectSingleNode(StringTable.GetString(49316)));
                    }
                    else
                    {
                        currentDocument = SubmitDocument(
                            currentDocument, StringTable.GetString(49368));
                    }
                }
                else
                {
                    // Like the own-account path, this one needs a known field entry before its
                    // page is loaded.
                    if (!fieldNodes.ContainsKey(StringTable.GetString(49412)))
                    {
                        throw new PairedDataException(
                            StringTable.GetString(49434),
                            StringTable.GetString(49446),
                            StringTable.GetString(49522));
                    }
                    ScrapePage(StringTable.GetString(49598));

                    // If a given text appears in this node, the page rejects the transfer and no
                    // selection is tried.
                    var messSuche = currentDocument.DocumentNode.SelectSingleNode(StringTable.GetString(49620));
                    if (messSuche!=null && messSuche.InnerText.Contains(StringTable.GetString(49684)))
                    {
                        throw new PairedDataException(
                            StringTable.GetString(49750),
                            StringTable.GetString(49762));
                    }

                    // HtmlAgilityPack's SelectNodes returns null, not an empty collection, when
                    // nothing matches, so an absent radio group is caught here.
                    HtmlNodeCollection radioNodes = currentDocument.DocumentNode.SelectNodes(StringTable.GetString(49904));
                    if (radioNodes == null)
                    {
                        throw new PairedDataException(
                            StringTable.GetString(49952),
                            StringTable.GetString(49964), StringTable.GetString(50042));
                    }
                    var radioGroup = new HtmlRadioButtonGroup(radioNodes);
                    // The expression is built by placing the source type between two fixed parts.
                    // A type that matches no button stops the transfer, and the message names that
                    // type.
                    var radioButton = currentDocument.DocumentNode.SelectSingleNode(StringTable.GetString(50118)+
                        request.Source.Type+StringTable.GetString(50228));
                    if (radioButton == null)
                    {
                        throw new PairedDataException(StringTable.GetString(50238),
                            StringTable.GetString(50250) +
                            request.Source.Type +
                            StringTable.GetString(50348),
                            StringTable.GetString(50438));
                    }
                    radioGroup.SelectRadioButton(radioButton);

                    var selectNode = currentDocument.GetElementbyId(StringTable.GetString(50534));
                    if (selectNode == null)
                    {
                        throw new PairedDataException(
                            StringTable.GetString(50554),
                            StringTable.GetString(50566),
                            StringTable.GetString(50644));
                    }
                    // The value of the option found by the expression is selected; a missing
                    // option or an empty value attribute both throw before the form is submitted.
                    var selectBox = new HtmlSelectBox(selectNode);
                    var optionNode = selectNode.SelectSingleNode(StringTable.GetString(50714));
                    if (optionNode == null)
                    {
                        throw new PairedDataException(StringTable.GetString(50832),
                            StringTable.GetString(50844),
                            StringTable.GetString(50922));
                    }
                    var optionValue = optionNode.GetAttributeValue(StringTable.GetString(51000), null);
                    if (string.IsNullOrEmpty(optionValue))
                    {
                        throw new PairedDataException(StringTable.GetString(51014),
                            StringTable.GetString(51026),
                            StringTable.GetString(51104));
                    }
                    selectBox.SelectOption(optionValue);
                    // The submitted page replaces currentDocument, and VerifyNodeTextDefault
                    // checks it before the account fields are read.
                    currentDocument = SubmitDocument(currentDocument,
                        StringTable.GetString(51172));

                    VerifyNodeTextDefault(
                        StringTable.GetString(51212),
                        StringTable.GetString(51220), StringTable.GetString(51282));

                    // Holds the number and bank code the new page shows, so they can be compared
                    // with the request before the amount is entered.
                    JalbeRo.AccountContext displayedAccount = default(JalbeRo.AccountContext);

                    HtmlNode ACCNUMBERhtmlnode = currentDocument.DocumentNode.SelectSingleNode(
                        StringTable.GetString(51374));
                    if (ACCNUMBERhtmlnode == null)
                    {
                        throw new PairedDataException(StringTable.GetString(51448),
                            StringTable.GetString(51460),
                            StringTable.GetString(51538));
                    }
                    displayedAccount.Number = ACCNUMBERhtmlnode.GetAttributeValue(StringTable.GetString(51592), "");
                    if (string.IsNullOrEmpty(displayedAccount.Number))
                    {
                        throw new PairedDataException(StringTable.GetString(51606),
                            StringTable.GetString(51618),
                            StringTable.GetString(51696));
                    }
                    // Leading zeros are stripped on both sides, so "0001234567" and "1234567"
                    // count as equal. An all-zero number becomes an empty string.
                    var ACCNUMBER10 = displayedAccount.Number.TrimStart(new Char[] { '0' });

                    if (ACCNUMBER10 != request.Target.Number.TrimStart(new Char[] { '0' }))
                    {
                        throw new PairedDataException(StringTable.GetString(51736),
                            StringTable.GetString(51748));
                    }

                    HtmlNode BANKCODEhtmlnode = currentDocument.DocumentNode.SelectSingleNode(
                        StringTable.GetString(51858));
                    if (BANKCODEhtmlnode == null)
                    {
                        throw new PairedDataException(StringTable.GetString(51932),
                            StringTable.GetString(51944),
                            StringTable.GetString(52022));
                    }
                    displayedAccount.BankCode = BANKCODEhtmlnode.GetAttributeValue(
                        StringTable.GetString(52080),
                        null);
                    if (string.IsNullOrEmpty(displayedAccount.BankCode))
                    {
                        throw new PairedDataException(StringTable.GetString(52094),
                            StringTable.GetString(52106),
                            StringTable.GetString(52184));
                    }
                    // The bank code is compared exactly, with no trimming, unlike the account
                    // number above.
                    if (displayedAccount.BankCode != request.Target.BankCode)
                    {
                        throw new PairedDataException(StringTable.GetString(52228),
                            StringTable.GetString(52240));
                    }

                    // The amount and purpose are entered only after both displayed values match
                    // the request.
                    SelectRequiredElementById(StringTable.GetString(52374), elementErrorCode, elementErrorText,
                        StringTable.GetString(52390)).SetAttributeValue(StringTable.GetString(52472), request.Amount.ToString());

                    SelectRequiredElementById(StringTable.GetString(52486), elementErrorCode, elementErrorText,
                        StringTable.GetString(52524)).InnerHtml = GetPurposeConcatenated(request.Lines);

                    // This post replaces currentDocument with the page that the TAN step reads.
                    currentDocument = SubmitForm(SelectRequiredElementById(
                            StringTable.GetString(52628), elementErrorCode, elementErrorText,
                            StringTable.GetString(52688)),
                        currentDocument.DocumentNode.SelectSingleNode(StringTable.GetString(52814)));
                }
            }

            // Runs after whichever path was taken and uses the page that path left in
            // currentDocument. The final submit below then posts the TAN form.
            RequestTanAndSetValue(transaction.OrderSegment);

            currentDocument = SubmitForm(SelectRequiredElementById(StringTable.GetString(52866),
                    elementErrorCode, elementErrorText, StringTable.GetString(52886)),
                currentDocument.DocumentNode.SelectSingleNode(StringTable.GetString(52934)));

            // Any failure here throws, so the method returns normally only when a confirmation was
            // found.
            VerifyTransferConfirmation(currentDocument);
        }

        /// <summary>
        /// CheckForErrors runs first, and then a confirmation node is required. When it is missing,
        /// the page's challenge text becomes the exception message, or a fixed message if there is
        /// none. On success the decoded confirmation text is written to CryptoTrace under a trace
        /// header.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void VerifyTransferConfirmation(HtmlDocument document)
        {
            CheckForErrors(document);
            HtmlNode confirmationNode = document.DocumentNode.SelectSingleNode(StringTable.GetString(53036));
            if (confirmationNode == null)
            {
                var errorText = ReadChallengeText();

                if (string.IsNullOrEmpty(errorText))
                {
                    throw new PairedDataException(
                        StringTable.GetString(53170),
                        StringTable.GetString(53182));
                }

                throw new PairedDataException(
                    StringTable.GetString(53320),
                    errorText,
                    StringTable.GetString(53332) +
                    errorText);
            }

            // The confirmation is logged only after the node is found, so the trace records only
            // transfers the page confirmed.
            CryptoTrace.WriteHeader(GetTraceHeader());
            CryptoTrace.WriteLine(StringTable.GetString(53412));
            CryptoTrace.WriteLine(Utilities.HtmlDecode(confirmationNode.InnerText));

        }

    }
}
