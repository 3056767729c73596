/*
 * Reads bank web pages loaded with HtmlAgilityPack and turns them into HIUPD account segments,
 * interim transaction reports and statements. The account scrape replaces the shared
 * balanceSegments and updSegments lists. It adds one pair of segments for each account row that
 * has a balance and is not a card row. Both transaction entry points return null when a
 * btextstyles notice paragraph is present. Otherwise they build the account identifier from the
 * contact's bank code and the scraped number, and the three-argument firstVisaPageScrape appends
 * one statement line per table row in oldest-first order. The four-argument overload wraps that
 * row scrape in a statement whose opening and closing balances are rolled from a given beginning
 * balance.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;
using HtmlAgilityPack;
using HtmlAgilityPackExtensions;
using VELSAFEN.Net;
using VELSAFEN.Net.Swift;

namespace VELSAFEN.Web.Scraper
{
	public partial class CommerzbankScraper : BACWebScraper
	{
        /// <summary>
		/// Scrapes HTML document for Account Info segments and stores them in the cached BACSegment lists.
		/// </summary>
        /// <param name="document"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void scrapeAccountInfoInDetail(HtmlDocument document)
        {
            // The owner text is read once from the page header and reused in every account's
            // segment further down.
            string owner = Utilities.HtmlDecode(SafeSelectSingleNode(document, "/html/body/form/table/tr/td[4]/p").InnerText).Trim();

            // We have a valid login, save the cached results so we don't have to call the bank
            balanceSegments = new List<BACSegment>();
            // Both lists are replaced before any row is parsed, so if a later row throws they keep
            // only the segments built from rows before it.
            updSegments = new List<BACSegment>();

            // Rows of the account table; position() > 1 skips its first row.
            HtmlNodeCollection accountnodes = SafeSelectNodes(document, "/html/body/form/table/tr[2]/td[2]/table/tr[2]/td/table/tr[position() > 1]");

            foreach (HtmlNode accountnode in accountnodes)
            {
                string accountname = Utilities.HtmlDecode(SafeSelectSingleNode(accountnode, "td[2]/p").InnerText).Trim();
                accountname = accountname.Replace(" /  ", "");
                // The type is read from the same cell through InnerHtml so that the "<br />"
                // breaks survive. Only the text before the first break is kept, then it is capped
                // at 30 characters: "A<br />B" gives "A".
                string accounttype = Utilities.HtmlDecode( SafeSelectSingleNode(accountnode, "td[2]/p").InnerHtml ).Trim();
                string[] splitAccountname = Regex.Split( accounttype, "<br />");
                if (splitAccountname.Length > 1)
                {
                    accounttype = splitAccountname[0].Trim();
                }
                if (accounttype.Length > 30)
                {
                    accounttype = accounttype.Substring(0,30);
                }
                string balance = Utilities.HtmlDecode(SafeSelectSingleNode(accountnode, "td[3]/p").InnerText).Trim();                
                // Rows with an empty balance are skipped. So are rows whose truncated type
                // contains "KARTE / CARD" in any letter case, because the type is upper-cased
                // before the test.
                if (!balance.Equals("") && !accounttype.ToUpper().Contains("KARTE / CARD"))
                {

                    string currencycode = "";
                    // ParseDecimal fills currencycode through the ref argument. A non-empty
                    // balance that fails to parse aborts the whole scrape with a ParseException,
                    // not just this row.
                    decimal? parsedBalance = Utilities.ParseDecimal(balance, ref currencycode);
                    if (!parsedBalance.HasValue)
                    {
                        throw new ParseException("Balance could not be parsed (it might be a totals row).");
                    }

                    BACSegment walkthrough = new BACSegment("HIUPD", 6);
                    walkthrough["walkthrough", "bool"] = accountname;
                    walkthrough["walkthrough", "bankID"] = "36040039";
                    walkthrough["walkthrough", 1] = accounttype;
                    // The amount is stored unsigned and the sign goes into the flag set below.
                    // -250.00 is stored as 250.00 with flag "1", and 250.00 gets flag "0". Zero
                    // also gets "1", because the test is strictly greater than zero.
                    walkthrough["walkthrough", "customerID"] = Math.Abs(parsedBalance.Value);
                    walkthrough["walkthrough", 1] = currencycode;
                    walkthrough["walkthrough", "customerAccountCurrency"] = currencycode;
                    // The timestamp is the time of the scrape, not a date read from the page.
                    walkthrough["walkthrough", "customerAccountDatetime"] = DateTime.Now;
                    //Convert little sign to textual
                    walkthrough["walkthrough", "customerAccountBalanceLittleSign"] = (parsedBalance.Value > 0) ? "0" : "1";
                    balanceSegments.Add(walkthrough);

                    // The second segment describes the account itself from the contact's bank code
                    // and user ID, rather than its balance.
                    BACSegment newSegment = new BACSegment("HIUPD", 6);
                    newSegment["walkthrough", 1] = currencycode;
                    newSegment["walkthrough", "bool"] = accountname;
                    newSegment["walkthrough", "bankIDText"] = "DDBankAccountsConstants.CommerzbankName";
                    newSegment["walkthrough", "bankID"] = contact.BankCode;
                    newSegment["walkthrough", 1] = contact.UserID;

                    // The owner is wrapped at 27 characters per line. Only the first two lines are
                    // stored, and any further lines are dropped.
                    string[] multipleLinesOfOwner = Utilities.WrapText(owner, 27);

                    newSegment["walkthrough", 1] = multipleLinesOfOwner[0];
                    if (multipleLinesOfOwner.Length > 1)
                    {
                        newSegment["walkthrough", 1] = multipleLinesOfOwner[1];
                    }
                    newSegment["walkthrough", 1] = accounttype;
                    newSegment["walkthrough", "customerAccountBalanceLittleSign"] = "DDCommerzbankConstants.CheckingAccountValue";
                    newSegment["walkthrough", "customerAccountBalanceextravalue"] = 1;
                    newSegment["walkthrough", "withdrawalPageAccountDataAccountName"] = "DDCommerzbankConstants.AccountIdTag"; 
                    newSegment["walkthrough", "withdrawalPageAccountDataID"] = 1;

                    // These extra fields are written only for account names of at most 10
                    // characters. Longer names get a segment without them.
                    if (accountname.Length <= 10)
                    {
                        newSegment["walkthrough", "depositPageAccountDataAccountNumber"] = "DDCommerzbankConstants.AccountNumberType"; 
                        newSegment["walkthrough", "withdrawCurrencyPageAccountDataAccountName"] = 1;
                        newSegment["walkthrough", "withdrawCurrencyPageAccountDataAccountNumber"] = "DDCommerzbankConstants.AccountNumberCount"; 
                        newSegment["walkthrough", "exchangeRatePageAccountDataAccountName"] = 1;
                        newSegment["walkthrough", "exchangeRatePageAccountDataAccountNumber"] = "DDCommerzbankConstants.AccountDisplayTag"; 
                        newSegment["walkthrough", "exchangeDateNow"] = 1;
                        newSegment["walkthrough", "exchangeDateBefore"] = "DDDenizConstants.TotalBalanceType"; 
                        newSegment["walkthrough", "exchangeTotalAmountBefore"] = 1;
                        newSegment["walkthrough", "exchangeFXAmountBefore"] = "DDUnicreditPaypassConstants.CreditCardAccountType"; 
                        newSegment["walkthrough", "exchangeRateBefore"] = 1;
                        newSegment["walkthrough", "exchangeRateNormalBefore"] = "DDBankingV2Constants.AccountAvailableBalance"; 
                        newSegment["walkthrough", "transferFrom"] = 1;
                        newSegment["walkthrough", "transferTo"] = "DDMercantilConstants.AccountCreditLineField"; 
                        newSegment["walkthrough", "bookSentListAccountAccountNameBook"] = 1;
                        newSegment["walkthrough", "bookSentListAccountAccountID"] = "DDMercantilConstants.AccountAvailableWithoutCreditBalance"; 
                        newSegment["walkthrough", "bookSentListAccountAccountNameBookSent"] = 1;
                    }
                    // Each row that passes the filter adds one entry to each list, so index i in
                    // both lists refers to the same account row.
                    updSegments.Add(newSegment);
                }
            }

            // We need to update the subaccount identifier for the purposes of this scraper
            Utilities.UpdateSubAccountIdentifierInHIUPD(updSegments);
		}

        /// <summary>
        /// Scrapes a web page and looks for specific data and builds up a GetStatementReport response string.
        /// Used to READ Transactions.
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private BACSwiftInterimTransactionReport scrapeSwiftTransactionInfoInDetail(HtmlDocument document)
        {
            // A paragraph with class btextstyles is taken as a notice: its text is traced and null
            // is returned instead of a report, so callers must handle null.
            HtmlNode txRestricted = document.DocumentNode.SelectSingleNode("//p[@class='btextstyles']");
            if (txRestricted != null)
            {
                CryptoTrace.WriteLine(Utilities.HtmlDecode(txRestricted.InnerHtml));
                return null;
            }

            BACSwiftInterimTransactionReport report = new BACSwiftInterimTransactionReport();

            HtmlNode node2 = SafeSelectSingleNode(document, "/html/body/form/table/tr/td[5]/table[2]/tr/td/p");
            // The account number is the first regex match in that header cell, with dashes
            // removed: "1234-5678" becomes "12345678". If nothing matches, the scrape stops with a
            // ParseException.
            Match creditCardNumberMatch = creditCardNumberRegex.Match(Utilities.HtmlDecode(node2.InnerHtml).Trim());
            if (!creditCardNumberMatch.Success)
            {
                throw new ParseException("Account number could not be parsed.");
            }
            string accountNumber = creditCardNumberMatch.Value.Replace("-", "");

            // Account information
            report.AccountIdentificationCode = contact.BankCode + " " + accountNumber;
            // Statement and reference numbers are fixed defaults, not values read from the page.
            report.StatementNumber = DEFAULT_STATEMENT_NUMBER;
            report.TransactionReferenceNumber = DEFAULT_TRANSACTION_REFERENCE_NUMBER;

            // The last date of the report
            HtmlNode node = SafeSelectSingleNode(document, "/html/body/form/table/tr/td[4]/p");
            // The report date comes from the header cell. If that text does not parse as a date,
            // the current time is used.
            DateTime? d = Utilities.ParseDate(node.InnerText);
            report.DateTimeIndicator = (d.HasValue) ? d.Value : DateTime.Now;

            // Appends one line per transaction row before the floor limit loop below reads them.
            firstVisaPageScrape(document, report, accountNumber);

            // Find the minimum floor limit amount and currency
            foreach (BACSwiftStatementLine line in report.StatementLines)
            {
                // The floor limit becomes the smallest absolute line amount, and a current limit
                // of zero counts as unset. For amounts -12.50, 3.00 and -40 the limit goes 12.50,
                // then 3.00, and stays there. A zero amount is replaced by the next line's amount,
                // so amounts 5, 0, 7 end at 7.
                if (Math.Abs(line.Amount) < report.FloorLimitAmount || report.FloorLimitAmount == 0.00M)
                {
                    report.FloorLimitAmount = Math.Abs(line.Amount);
                    report.FloorLimitCurrencyCode = line.CurrencyCode;
                }
            }

            return report;
        }

        /// <summary>
        /// Builds a statement for one card page, with both balances starting at beginningBalance in
        /// EUR dated now. accountNumber is used only when the page shows the no-transactions
        /// heading; otherwise the card number is read again from the page.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private BACSwiftStatement firstVisaPageScrape(HtmlDocument document, string accountNumber, decimal beginningBalance, bool lastVisaStatementDone)
        {
            BACSwiftStatement statement = new BACSwiftStatement();

            statement.StatementNumber = DEFAULT_STATEMENT_NUMBER;
            statement.TransactionReferenceNumber = DEFAULT_TRANSACTION_REFERENCE_NUMBER;
            statement.OpeningBalanceAmount = beginningBalance;
            statement.OpeningBalanceCurrencyCode = CURRENCY_CODE_EUR;
            statement.OpeningBalanceDate = DateTime.Now;
            statement.ClosingBalanceAmount = beginningBalance;
            statement.ClosingBalanceCurrencyCode = CURRENCY_CODE_EUR;
            statement.ClosingBalanceDate = DateTime.Now;

            // The heading must contain this exact text, including the leading comma. When it is
            // found, both balances become zero whatever beginningBalance was, and no lines are
            // added.
            HtmlNode noPaymentsNode = document.DocumentNode.SelectSingleNode("//h4[contains(.,',NO TRANSACTIONS ENTERED WITH THIS FILTERING CRITERIA ....')]");
            if (noPaymentsNode != null)
            {
                statement.OpeningBalanceAmount = 0.0M;
                statement.ClosingBalanceAmount = 0.0M;
                CryptoTrace.WriteLine(Utilities.HtmlDecode(noPaymentsNode.InnerHtml));
                statement.AccountIdentificationCode = contact.BankCode + " " + accountNumber;
            }
            else
            {
                // This XPath matches the card cell under any tr, unlike the absolute path used for
                // the interim report. If nothing matches, a ParseException is thrown.
                HtmlNode node = SafeSelectSingleNode(document, "//tr/td[5]/table[2]/tr/td/p");
                Match creditCardNumberMatch = creditCardNumberRegex.Match(Utilities.HtmlDecode(node.InnerHtml).Trim());
                if (!creditCardNumberMatch.Success)
                {
                    throw new ParseException("Account number could not be parsed (second pass).");
                }
                string cardNumber = creditCardNumberMatch.Value.Replace("-", "");
                statement.AccountIdentificationCode = contact.BankCode + " " + cardNumber;

                // Lines arrive oldest first, so the first and last lines give the opening and
                // closing dates.
                firstVisaPageScrape(document, statement, cardNumber);

                BACSwiftStatementLine firstStatementLine = statement.StatementLines[0];
                statement.OpeningBalanceDate = firstStatementLine.EntryDate;
                BACSwiftStatementLine lastStatementLine = statement.StatementLines[statement.StatementLines.Count - 1];
                statement.ClosingBalanceDate = lastStatementLine.EntryDate;

                foreach (BACSwiftStatementLine line in statement.StatementLines)
                {
                    // With beginningBalance 100 and amounts -20 and +5: when lastVisaStatementDone
                    // is false, opening becomes 100 + 20 - 5 = 115 and closing stays 100. When it
                    // is true, opening becomes 100 - 5 = 95 and closing becomes 100 - 20 = 80.
                    if (!lastVisaStatementDone)
                    {
                        // Visa cards work backwards - reverse the balances
                        statement.OpeningBalanceAmount -= line.Amount;
                    }
                    else
                    {
                        if (line.Amount > 0)
                        {
                            // Visa cards work backwards - reverse the balances
                            statement.OpeningBalanceAmount -= line.Amount;
                        }
                        else
                        {
                            // Zero amounts also land here and change nothing.
                            statement.ClosingBalanceAmount += line.Amount;
                        }
                    }
                }
            }

            return statement;
        }


        /// <summary>
        /// Scrapes a web page and looks for specific data and builds up a GetStatementReport response string.
        /// For downloading travelers checks (only one account)
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private BACSwiftStatement scrapeStatementIntervalTransactionInfoInDetail(HtmlDocument document, DateTime dateFrom, DateTime dateTo)
        {
            // Same notice check as the interim report: the notice is traced and null is returned.
            HtmlNode txRestricted = document.DocumentNode.SelectSingleNode("//p[@class='btextstyles']");
            if (txRestricted != null)
            {
                CryptoTrace.WriteLine(Utilities.HtmlDecode(txRestricted.InnerHtml));
                return null;
            }

            BACSwiftStatement statement = new BACSwiftStatement();

            // Account information 
            HtmlNode node = document.DocumentNode.SelectSingleNode("//input[@name='Account']");

            // Unlike the notice case, a missing Account input is reported by throwing, not by
            // returning null.
            if (node == null)
            {
                //no transactions
                throw new ParseException("No transactions found for Traveler Check's account.");
            }
            else
            {
                //This screen has only one account
                //Sample value : 1234.56 EUR
                string account = Utilities.HtmlDecode(node.GetAttributeValue("value", "")).Trim();

                // Keeps the text up to the first space, so "1234.56 EUR" becomes "1234.56". Text
                // without a space is kept whole.
                int index = account.IndexOf(' ');
                if (index != -1)
                    account = account.Substring(0, index);
                //Sample value : 2004-04-30
                HtmlNode headerNode = document.DocumentNode.SelectSingleNode("//colgroup");
                if (headerNode == null)
                {
                    throw new ParseException("Balance could not be parsed (second pass).");
                }
                // Takes the decoded colgroup markup through ExtractFromString with an empty start
                // marker and the colspan end marker. The result is parsed later as the closing
                // date.
                string headerText = Utilities.ExtractFromString(Utilities.HtmlDecode(headerNode.InnerHtml), "", "colspan=\"5\">");
                headerText = headerText.Trim();
                //Sample value : Date to<br />2004-04-30 Balance EUR 1234.56<br />Page 1 of 1 "

                HtmlNode statementNode = document.DocumentNode.SelectSingleNode("//p[@class='stmttext']");
                if (statementNode == null)
                {
                    throw new ParseException("Balance could not be parsed.");
                }

                string balanceString = Utilities.HtmlDecode(statementNode.InnerHtml).Trim();
                // The statement paragraph must hold at least three "<br />"-separated parts
                // (balance, currency and paging text). With fewer parts, indexing throws an
                // IndexOutOfRangeException.
                string[] statementTypesToCreate = Regex.Split(balanceString, "<br />");
                balanceString = statementTypesToCreate[0];

                String currency = statementTypesToCreate[1];
                String pages = statementTypesToCreate[2];
                // Any paging text other than exactly "Page 1 of 1" puts "totalPages" in front of
                // the balance string before it is parsed.
                if (!pages.Equals("Page 1 of 1"))
                {   
                    balanceString = "totalPages" + balanceString;
                }

                statement.AccountIdentificationCode = contact.BankCode + " " + account;
                statement.StatementNumber = DEFAULT_STATEMENT_NUMBER;
                statement.TransactionReferenceNumber = DEFAULT_TRANSACTION_REFERENCE_NUMBER;

                statement.OpeningBalanceCurrencyCode = currency;
                statement.ClosingBalanceCurrencyCode = currency;

                // The closing date is set only if the header text parses; otherwise the statement
                // keeps whatever date it already held.
                DateTime? d = Utilities.ParseDate(headerText);
                if (d.HasValue)
                {
                    statement.ClosingBalanceDate = d.Value;
                }
                // Reading .Value throws an InvalidOperationException when the balance does not
                // parse. No opening balance is set in this method.
                statement.ClosingBalanceAmount = Utilities.ParseDecimal(balanceString).Value;

                // The rows returned by getStatementIntervalTransactionInfoInDetail are passed to
                // FillStatement together with this same statement and the requested date range.
                FillStatement(getStatementIntervalTransactionInfoInDetail(document, statement, account), statement, dateFrom, dateTo);

                return statement;
            }
        }		

        /// <summary>
        /// Scrapes a web page containing a result set in a standardized table and inserts the rows in the BACSwiftFormatSegment.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="statement"></param>
        /// <param name="accountNumber"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void firstVisaPageScrape(HtmlDocument document, IPersistStream statement, string accountNumber)
        {
            // The pattern //tr[position() > 4] selects, under every parent element in the whole
            // document, each tr after the fourth child tr, so rows of nested tables are included
            // too.
            HtmlNodeCollection transactionNodes = SafeSelectNodes(document, "//tr[position() > 4]");

            // The dates in td[2] of the first and last selected rows decide whether the table runs
            // newest first.
            DateTime? first = Utilities.ParseDate(SafeSelectSingleNode(transactionNodes[0], "td[2]").InnerHtml.Trim());
            DateTime? last = Utilities.ParseDate(SafeSelectSingleNode(transactionNodes[transactionNodes.Count - 1], "td[2]").InnerHtml.Trim());

            // the dates are in the wrong order in the transactions. Need to swap them
            if (first.HasValue && last.HasValue && first.Value.CompareTo(last.Value) > 0)
            {
                // If the first date is later than the last (for example 2004-04-30 and then
                // 2004-04-01), the rows are copied in reverse order. If either date fails to
                // parse, the order is kept.
                HtmlNodeCollection transactionNodesReverse = new HtmlNodeCollection(null);
                int j = transactionNodes.Count - 1;
                for (int i = 0; i < transactionNodes.Count; i++)
                {
                    transactionNodesReverse.Insert(i, transactionNodes[j]);
                    --j;
                }
                transactionNodes = transactionNodesReverse;
            }

            foreach (HtmlNode transactionNode in transactionNodes)
            {
                BACSwiftStatementLine newRow = null;

                // The statement must be one of these two types; any other type fails the cast to
                // BACSwiftStatement.
                if (statement is BACSwiftInterimTransactionReport)
                {
                    newRow = ((BACSwiftInterimTransactionReport)statement).StatementLines.Add();
                }
                else
                {
                    newRow = new BACSwiftStatementLine((BACSwiftStatement)statement);
                    ((BACSwiftStatement)statement).StatementLines.Add(newRow);
                }

                // The line is already in the statement before its fields are filled, so a
                // ParseException below leaves a partly filled line in the collection.
                newRow.AccountNumber = accountNumber;
                HtmlNode entryDateNode = SafeSelectSingleNode(transactionNode, "td[2]");
                DateTime? entryDateObject = Utilities.ParseDate(entryDateNode.InnerHtml);
                if (entryDateObject.HasValue)
                {
                    newRow.EntryDate = entryDateObject.Value;
                }
                else
                {
                    throw new ParseException("Entry date could not be parsed (fourth pass).");
                }
                // The validity date is always the same as the entry date.
                newRow.ValidityDate = entryDateObject.Value;
                HtmlNode purposeNode = SafeSelectSingleNode(transactionNode, "td[6]");
                // The purpose comes from td[6], is HTML-decoded and is cut into segments of 27
                // characters.
                newRow.Purpose = Utilities.segmentText(HttpUtility.HtmlDecode(purposeNode.InnerHtml.Trim()), 27); 
                newRow.TransactionType = DEFAULT_TRANSACTION_TYPE;

                HtmlNode amountNode = SafeSelectSingleNode(transactionNode, "td[8]");
                String currency = DEFAULT_CURRENCY;
                // The currency starts as DEFAULT_CURRENCY and is overwritten through the ref
                // argument. An unparseable amount does not throw; Amount simply keeps the value
                // the new line already had.
                decimal? amountObject = Utilities.ParseDecimal(amountNode.InnerHtml, ref currency);
                if (amountObject.HasValue)
                {
                    newRow.Amount = amountObject.Value;
                }
                newRow.CurrencyCode = currency;
                newRow.BankCode = contact.BankCode;

                // Only negative amounts get the debit code, so zero counts as a credit.
                newRow.BusinessTransactionCode = (newRow.Amount < 0) ? DEFAULT_DEBIT_TRANSACTION_CODE : DEFAULT_CREDIT_TRANSACTION_CODE;

                newRow.CustomerReference = DEFAULT_CUSTOMER_REFERENCE;
            }
        }
    }
}
