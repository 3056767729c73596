/*
 * Runs two bank order flows, ExecuteHKDAN and ExecuteHKDAL, through the bank's web pages by
 * overriding base scraper steps. Both start the same way: fetch a CSRF-bearing page, refresh it,
 * stop if the page shows a warning, then select the executing account's user key. Each then walks
 * cachedSegments, posting each segment's KTOID until one segment equals the transaction's order
 * segment under a field-pair matrix. The current page is kept in the inherited
 * currentHtmlDocument, and csrfUri is passed by ref through every request, so any change one
 * request makes is seen by the next call and by HandleRequestFailure. ExecuteHKDAN then fills and
 * posts a transfer form, while ExecuteHKDAL goes straight to review and submit.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Xml.XPath;
using HtmlAgilityPackExtensions;
using HtmlAgilityPack;
using VELSAFEN.Net;

namespace VELSAFEN.Web.Scraper
{
  public partial class CommerzbankScraper : BACWebScraper
  {
    /// <summary>
    /// Fills the page's order form from transaction.OrderSegment once the matching cached account
    /// is selected, then posts review and submit; bpdSegment is not read here.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected override void ExecuteHKDAN(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
    {
      // Each row pairs a field name with a sub-key that EqualsSegment compares between the order
      // segment and a cached segment; for example, the row WAEH/CURRENCYCODE means both segments
      // must carry the same currency code for a match.
      object[,] equalityMatrix = new object[,]
        {
          { "KTOID", "KTOID" },
          { "KTONR", "KTONR" },
          { "KTOBEZ", "KTOBEZ" },
          { "WAEH", "CURRENCYCODE" },
          { "BESTAND", "AMOUNT" },
          { "BLZ", "BLZ" },
          { "BIC", "BIC" },
          { "IBAN", "IBAN" }
        };

      // Starts empty and is filled, if at all, by the ref calls below; failure reports use
      // whatever value it holds at that point.
      string csrfUri = "";
      // The result is assigned to currentHtmlDocument inside the condition, so each later step
      // reads the page this request returned, and a null result routes to HandleRequestFailure.
      if ((currentHtmlDocument = GetCSRFDocument(currentHtmlDocument, ref csrfUri)) == null)
        HandleRequestFailure(csrfUri);

      if ((currentHtmlDocument = RefreshDocument(currentHtmlDocument, ref csrfUri)) == null)
        HandleRequestFailure(csrfUri);
      {
        // The warning check runs before any account is selected; the exception gets the trimmed
        // raw inner HTML, while the trace gets the HTML-decoded text.
        HtmlNode temporaryNode = SearchWarningTag(currentHtmlDocument);
        if (temporaryNode != null)
        {
          string warningMessage = temporaryNode.InnerHtml.Trim();
          CryptoTrace.WriteLine(Utilities.HtmlDecode(temporaryNode.InnerHtml));
          throw new ScraperException("Website warning", warningMessage); // throw exception for process loosely coupling
        }
        SelectUserAccountKey(currentHtmlDocument, executingAccount.AccountNumber);
      }
      bool accountFound = false;
      // Accounts are tried in cachedSegments order; an empty collection leaves accountFound false
      // and ends in the Account not found exception.
      foreach (Net.BACSegment segment in cachedSegments)
      {
        // Sub-index 1 of KTOID holds the value posted to switch the page to that account.
        string uri = (string)segment["KTOID", 1];
        if ((currentHtmlDocument = PostFormDataSetAccount(currentHtmlDocument, ref csrfUri, uri)) == null)
          HandleRequestFailure(csrfUri);

        SelectSegmentAccountKey(currentHtmlDocument, segment);
        // The comparison comes after the post and SelectSegmentAccountKey, so a break leaves the
        // page on the matched account; a mismatch refreshes the page before the next post.
        if (BACWebScraper.EqualsSegment(transaction.OrderSegment, segment, equalityMatrix))
        {
          accountFound = true;
          break;
        }
        if ((currentHtmlDocument = RefreshDocument(currentHtmlDocument, ref csrfUri)) == null)
          HandleRequestFailure(csrfUri);
      }
      if (!accountFound)
        throw new ScraperException("Account not found", "looking for in ExecuteHKDAN()");
      {
        BACSegment orderTemporarySegment = transaction.OrderSegment;
        {
          string orderUserKeyValue = (string)orderTemporarySegment["KTOID", 1];
          {
            string orderAccountNumber = (string)orderTemporarySegment["KTONR", "KTONR"];
            {
              string orderBLZ = (string)orderTemporarySegment["BLZ", "BLZ"];
              {
                // The decimal amount is converted with the current culture and then passed through
                // FormatAmount, once; the form takes it as it is.
                string orderAmount = FormatAmount(Convert.ToString((decimal)orderTemporarySegment["BESTAND", "AMOUNT"]));
                {
                  string orderDescription1 = (string)orderTemporarySegment["KTOBEZ", "KTOBEZ"];
                  {
                    string orderDescription2 = (string)orderTemporarySegment["KTOBEZ", 1];
                    TransferKey.Parse((string)orderTemporarySegment["KTOTYP", "ACCOUNT_TYPE"]);
                    {
                      // Segment group 1 is the only one accepted, and this check throws before any
                      // form field is touched.
                      string orderSegmentSection = Convert.ToString((string)orderTemporarySegment["SEGGRP", "SEGMENTGROUP"]);
                      if (!orderSegmentSection.Equals("1"))
                        throw new ScraperException("Segment invalid", "message=invalid SEGGRP, must be 1.");
                      Convert.ToString((int)orderTemporarySegment["WEITERE", "CONTINUE_MARKER"]);
                      Convert.ToString((int)orderTemporarySegment["WEITWNR", "CONTINUE_COMMERCIAL_NOTREF"]);
                      {
                        // A default TransferKey is used when UEBERTWS is null; its
                        // TransferTextKeyField then decides below between key-derived and fixed
                        // select options.
                        TransferKey orderTransferSegmentKeyDto = new TransferKey();
                        if ((object)orderTemporarySegment["UEBERTWS", "TRANSFERKEY"] != null)
                          orderTransferSegmentKeyDto = TransferKey.Parse((string)orderTemporarySegment["UEBERTWS", "TRANSFERKEY"]);
                        {
                          // Every form element is looked up by id and throws XmlStructureException
                          // if missing, so a changed page stops the flow before anything is
                          // posted; the values only change the in-memory document until
                          // PostFormDataReview sends it.
                          HtmlNode ktoIDElem = currentHtmlDocument.DocumentNode.SelectSingleNode("//input[@id='formAction:selectable:selectedIndex']");
                          if (ktoIDElem == null)
                            throw new XmlStructureException("HTML-Element form:ktoID not found");
                          ktoIDElem.SetAttributeValue("value", orderUserKeyValue);
                          {
                            HtmlNode elemKTONR = currentHtmlDocument.DocumentNode.SelectSingleNode("//input[@id='form:ktonr']");
                            if (elemKTONR == null)
                              throw new XmlStructureException("HTML-Element form:ktonr not found");
                            elemKTONR.SetAttributeValue("value", orderAccountNumber);
                            {
                              HtmlNode elemBLZ = currentHtmlDocument.DocumentNode.SelectSingleNode("//input[@id='fieldAccountOrderBankCode']");
                              if (elemBLZ == null)
                                throw new XmlStructureException("HTML-Element form:blz not found");
                              elemBLZ.SetAttributeValue("value", orderBLZ);
                              {
                                // The formatted order amount goes into the fieldAmount input.
                                HtmlNode elemBIC = currentHtmlDocument.DocumentNode.SelectSingleNode("//input[@id='fieldAmount']");
                                if (elemBIC == null)
                                  throw new XmlStructureException("HTML-Element form:bic not found");
                                elemBIC.SetAttributeValue("value", orderAmount);
                                {
                                  HtmlNode elemTXT = currentHtmlDocument.DocumentNode.SelectSingleNode("//input[@id='form:txt']");
                                  if (elemTXT == null)
                                    throw new XmlStructureException("HTML-Element form:txt not found");
                                  elemTXT.SetAttributeValue("value", orderDescription1);
                                  {
                                    // The second KTOBEZ entry (sub-index 1) fills the name input,
                                    // while the KTOBEZ/KTOBEZ entry filled the txt input above.
                                    HtmlNode elemNAME = currentHtmlDocument.DocumentNode.SelectSingleNode("//input[@id='form:name']");

                                    if (elemNAME == null)
                                      throw new XmlStructureException("HTML-Element form:name not found");
                                    elemNAME.SetAttributeValue("value", orderDescription2);
                                    {
                                      HtmlNode anredeElem = currentHtmlDocument.DocumentNode.SelectSingleNode("//select[@id='jform:anrede']");
                                      if (anredeElem == null)
                                        throw new XmlStructureException("HTML-Element jform:anrede not found");
                                      {
                                        // HtmlSelectBox wraps the select nodes so an option can be
                                        // chosen by value before the form is posted.
                                        HtmlSelectBox anredeElemSelect = new HtmlSelectBox(anredeElem);
                                        {
                                          HtmlNode landElem = currentHtmlDocument.DocumentNode.SelectSingleNode("//select[@id='fieldExecutionCount']");
                                          if (landElem == null)
                                            throw new XmlStructureException("HTML-Element jform:land not found");
                                          {
                                            HtmlSelectBox landElemSelect = new HtmlSelectBox(landElem);
                                            {
                                              // A nonzero TransferTextKeyField chooses both select
                                              // options from the parsed key; zero falls back to
                                              // fixed option values.
                                              if (orderTransferSegmentKeyDto.TransferTextKeyField != 0)
                                              {
                                                // Single-digit codes get a leading zero, for example
                                                // IdTransferCode 5 becomes "05" and 12 stays "12",
                                                // before the literal prefix is added.
                                                string id1 = System.Convert.ToString(orderTransferSegmentKeyDto.IdTransferCode);
                                                if (id1.Length == 1)
                                                  id1 = "0" + id1;

                                                anredeElemSelect.SelectOption("\\f" + id1);
                                                string landKey = System.Convert.ToString(orderTransferSegmentKeyDto.TransferTextKeyField);

                                                landElemSelect.SelectOption(landKey);
                                              }
                                              else
                                              {
                                                // Fixed option values used when the order carries no
                                                // transfer text key.
                                                anredeElemSelect.SelectOption("0009");
                                                landElemSelect.SelectOption("006");
                                              }

                                              // Posts the filled form for review; the returned
                                              // page must hold the submit link found below.
                                              if ((currentHtmlDocument = PostFormDataReview(currentHtmlDocument, ref csrfUri)) == null)
                                                HandleRequestFailure(csrfUri);
                                              {
                                                // The href built from the order segment replaces the
                                                // href of the anchor containing wFint_kalsLsh, and
                                                // PostFormDataSubmit then sends the final submit.
                                                string submitHref = StartFormSubmit(currentHtmlDocument, transaction.OrderSegment);
                                                {
                                                  HtmlNode linkElem = HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(currentHtmlDocument, "//a[contains(@href, 'wFint_kalsLsh')]");
                                                  linkElem.SetAttributeValue("href", submitHref);
                                                  if ((currentHtmlDocument = PostFormDataSubmit(currentHtmlDocument, ref csrfUri)) == null)
                                                    HandleRequestFailure(csrfUri);
                                                }
                                              }
                                            }
                                          }
                                        }
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Selects the account whose cached segment matches the order, including its limit fields, then
    /// posts review and submit without filling a form; bpdSegment is not read here.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected override void ExecuteHKDAL(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
    {
      // Compared with ExecuteHKDAN, this matrix also matches the second KTOBEZ entry and the three
      // limit fields (kind, value and days), so a cached account matches only if its limit
      // settings equal the order's.
      object[,] equalityMatrix = new object[,]
        {
          { "KTOID", "KTOID" },
          { "KTONR", "KTONR" },
          { "KTOBEZ", "KTOBEZ" },
          { "KTOBEZ", 1 },
          { "WAEH", "CURRENCYCODE" },
          { "BESTAND", "AMOUNT" },
          { "BLZ", "BLZ" },
          { "BIC", "BIC" },
          { "IBAN", "IBAN" },
          { "LIMITART", "LIMIT_CODE" },
          { "LIMITGRENZE", "LIMITVALUE" },
          { "LIMITTAGE", "LIMIT_DAYS" }
        };
      // Threaded by ref through every request below, as in ExecuteHKDAN.
      string csrfUri = "";
      if ((currentHtmlDocument = GetCSRFDocument(currentHtmlDocument, ref csrfUri)) == null)
        HandleRequestFailure(csrfUri);

      if ((currentHtmlDocument = RefreshDocument(currentHtmlDocument, ref csrfUri)) == null)
        HandleRequestFailure(csrfUri);
      {
        // Same warning check as in ExecuteHKDAN: the trimmed raw HTML goes into the exception and
        // the decoded text goes to the trace.
        HtmlNode temporaryNode = SearchWarningTag(currentHtmlDocument);
        if (temporaryNode != null)
        {
          string warningMessage = temporaryNode.InnerHtml.Trim();
          CryptoTrace.WriteLine(Utilities.HtmlDecode(temporaryNode.InnerHtml));
          throw new ScraperException("Website warning", warningMessage); // throw exception for process loosely coupling
        }
        SelectUserAccountKey(currentHtmlDocument, executingAccount.AccountNumber);
      }
      // Declared outside the loop so that after the break it still holds the matched segment's
      // KTOID, which ReviewSubmit needs.
      string uri = "";
      bool accountFound = false;
      foreach (Net.BACSegment segment in cachedSegments)
      {
        uri = (string)segment["KTOID", 1];
        if ((currentHtmlDocument = PostFormDataSetAccount(currentHtmlDocument, ref csrfUri, uri)) == null)
          HandleRequestFailure(csrfUri);

        // On a match the loop breaks with the page on that account; otherwise the page is
        // refreshed before the next segment is posted.
        SelectSegmentAccountKey(currentHtmlDocument, segment);
        if (BACWebScraper.EqualsSegment(transaction.OrderSegment, segment, equalityMatrix))
        {
          accountFound = true;
          break;
        }
        if ((currentHtmlDocument = RefreshDocument(currentHtmlDocument, ref csrfUri)) == null)
          HandleRequestFailure(csrfUri);
      }
      if (!accountFound)
        throw new ScraperException("Account not found", "looking for in ExecuteHKDAL()");

      // Unlike ExecuteHKDAN, the page is refreshed again after the match and then sent to review
      // with the matched account's uri.
      if ((currentHtmlDocument = RefreshDocument(currentHtmlDocument, ref csrfUri)) == null)
        HandleRequestFailure(csrfUri);
      if ((currentHtmlDocument = ReviewSubmit(currentHtmlDocument, ref csrfUri, uri)) == null)
        HandleRequestFailure(csrfUri);

      {
        // Same link rewrite as in ExecuteHKDAN, but the final post goes through ReviewSubmitPost.
        string submitHref = StartFormSubmit(currentHtmlDocument, transaction.OrderSegment);
        {
          HtmlNode linkElem = HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(currentHtmlDocument, "//a[contains(@href, 'wFint_kalsLsh')]");
          linkElem.SetAttributeValue("href", submitHref);
          if ((currentHtmlDocument = ReviewSubmitPost(currentHtmlDocument, ref csrfUri)) == null)
            HandleRequestFailure(csrfUri);
        }
      }
    }
  }
}
