/*
 * Fetches one account's turnovers from a banking web page and turns them into a statement segment
 * that is attached to the transaction as its response. ExecuteHKKAZ first checks the order segment
 * and the account against the scraper's contact. It then picks the account and a date range on the
 * page, submits the form, and submits a follow-up hidden form when the page has one. After that it
 * reads the opening and closing balances and walks the transaction rows. Rows are collected into
 * StatementEntry objects whose running balance must match the closing balance, then copied into
 * BACSwiftStatementLine objects, capped by the requested count. isAlternateLayout switches element
 * ids throughout, and currentDocument is the page state that each step reads and later steps
 * replace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Claims;
using VELSAFEN.Net;
using VELSAFEN.Net.Swift;
using VELSAFEN.Web;
using HtmlAgilityPackExtensions;
using System.Web;
using HtmlAgilityPack;



namespace VELSAFEN.Web.Scraper
{
public partial class JalbeRo : BACWebScraper
{
  /// <summary>
  /// Runs the whole turnover request for one account. On success it adds a HISAS response segment
  /// to the transaction. When there is nothing to report it sets transaction.Acknowledgement
  /// instead. Any missing page element or inconsistent figure throws PairedDataException.
  /// </summary>
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
  protected override void ExecuteHKKAZ(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction,
      bool fAllAccounts, DateTime startDate, DateTime endDate)
  {
    /* Retrieve transaction related variables. */
    /* Order segment (1. HKKAZ Segment). */
    BACSegment orderSegment = transaction.OrderSegment;
    string strTName = ScraperResources.StringTable.GetString(37884);
    string strSName = ScraperResources.StringTable.GetString(37964);
    // The requested count may be null. The lifted comparison j > null is always false, so a null
    // count means no cap on the statement lines. A count of 0 yields no lines at all.
    int? numberOfStatementsRequested = (int?)orderSegment["numberOfStatementsRequested", 1];
    string rejectReason = (string)orderSegment["rejectReason", 1];
    // A reject reason already present on the order segment stops the request before any page is
    // loaded.
    if (rejectReason != null)
    {
      throw new ScraperErrors.PairedDataException(strSName, ScraperResources.StringTable.GetString(38048));
    }
    string accountNumber = executingAccount.AccountNumber;
    string countryCode = executingAccount.CountryCode;
    string bankingCode = executingAccount.BankCode;
    
    // int.Parse throws on a country code that is null or not numeric. A parsed code that differs
    // from contact.CountryCode is rejected.
    if (int.Parse(countryCode) != contact.CountryCode)
    {
      throw new ScraperErrors.PairedDataException(strSName, ScraperResources.StringTable.GetString(38138));
    }
    // A null bank code skips this check; any other value must equal the contact's bank code
    // exactly.
    if (bankingCode != null && bankingCode != contact.BankCode)
    {
      throw new ScraperErrors.PairedDataException(strSName, ScraperResources.StringTable.GetString(38200));
    }

    // Loads the page into currentDocument; every lookup up to the form submit reads this document.
    ScrapePage(ScraperResources.StringTable.GetString(38250));
    HtmlNode nodeAccountNumberSelect = this.currentDocument.GetElementbyId("bankingcore_account_main_input_select_accountNumbers");
    if(isAlternateLayout)
      nodeAccountNumberSelect = this.currentDocument.GetElementbyId("bankingcore_account_main_input_select_accountNumbers");
    if (nodeAccountNumberSelect == null)
    {
      throw new ScraperErrors.PairedDataException(strSName, strTName, ScraperResources.StringTable.GetString(38308));
    }
    HtmlSelectBox selectAccountNumber = new HtmlSelectBox(nodeAccountNumberSelect);

    // The XPath uses contains on the option value, and SelectSingleNode takes the first match. In
    // the alternate layout only the last two characters are matched. For example, account
    // "12345678" matches the first option whose value contains "78". An account number shorter
    // than two characters makes Substring throw.
    HtmlNode nodeAccountNumberOption = nodeAccountNumberSelect.SelectSingleNode("option[contains(@value,'" + accountNumber + "')]"); // Select Account
    if (isAlternateLayout)
      nodeAccountNumberOption = nodeAccountNumberSelect.SelectSingleNode("option[contains(@value,'" + accountNumber.Substring(accountNumber.Length - 2, 2) + "')]"); // Select Account
    if (nodeAccountNumberOption == null)
    {
      throw new ScraperErrors.PairedDataException(strSName, strTName, ScraperResources.StringTable.GetString(38482));
    }
    string accountValue = nodeAccountNumberOption.GetAttributeValue("value", null);
    if (accountValue == null)
    {
      throw new ScraperErrors.PairedDataException(strSName, ScraperResources.StringTable.GetString(38550));
    }
    // The option's full value attribute is what gets selected, not the raw account number.
    selectAccountNumber.SelectOption(accountValue);

    /* Date. */
    if (startDate == DateTime.MinValue)  // When no start date is given, the max possible range travel range is selected.
    {
      HtmlNode nodeStartDateSelect = null;
      if (isAlternateLayout)
      {
        nodeStartDateSelect = this.currentDocument.GetElementbyId("bankingcore_account_main_input_select_selectTime");
      }
      else
      {
        // Outside the alternate layout, the required-node helper fails with the given label when
        // the select is absent.
        nodeStartDateSelect = SelectRequiredNodeOrFail("id=bankingcore_account_main_input_select_selectTime", strSName, strTName, "start date select");
      }
      HtmlSelectBox selectStartDate = new HtmlSelectBox(nodeStartDateSelect);
      var nodesStartDateOptions = new List<HtmlNode>(selectStartDate.GetOptions());
      if (nodesStartDateOptions == null)
      {
        throw new ScraperErrors.PairedDataException(strSName, strTName, ScraperResources.StringTable.GetString(38794));
      }
      if (nodesStartDateOptions.Count == 0)
      {
        throw new ScraperErrors.PairedDataException(strSName, strTName, ScraperResources.StringTable.GetString(38910));
      }
      // At least one option exists here, because an empty option list was rejected just above.
      selectStartDate.SelectOption(nodesStartDateOptions.Count);
      /* Set some dummy parameters to make the operation site feel ok with old timestamp. */
      if (isAlternateLayout)
      {
        // With no start date, the alternate layout also clears the transaction filter. The
        // date-range branch sets the same filter to "3" instead.
        SelectRequiredElementById("bankingcore_account_main_input_date_fromDate", strSName, strTName, "from date input").SetAttributeValue("value", "15.01.2021");
        SelectRequiredElementById("bankingcore_account_main_input_date_toDate", strSName, strTName, "to date input").SetAttributeValue("value", "01 01 2022");
        SelectRequiredElementById("bankingcore_account_main_input_date_transactionFilter", strSName, strTName, "transaction filter input").SetAttributeValue("value", "");
      }
      else
      {
        SelectRequiredElementById("account/fromDate", strSName, strTName, "from date input").SetAttributeValue("value", "01 01 2021");
        SelectRequiredElementById("account/toDate", strSName, strTName, "to date input").SetAttributeValue("value", "01 01 2022");
      }
    }
    else  // A date range period is specified.
    {
      // The fixed from/to values are written first. In the alternate layout the real range then
      // goes into separate day, month and year inputs, found by id below.
      if (isAlternateLayout)
      {
        SelectRequiredElementById("bankingcore_account_main_input_date_fromDate", strSName, strTName, "from date input").SetAttributeValue("value", "15.01.2021");
        SelectRequiredElementById("bankingcore_account_main_input_date_toDate", strSName, strTName, "to date input").SetAttributeValue("value", "01 01 2022");
        SelectRequiredElementById("bankingcore_account_main_input_date_transactionFilter", strSName, strTName, "transaction filter input").SetAttributeValue("value", "3");
      }
      else {
        SelectRequiredElementById("account/fromDate", strSName, strTName, "from date input").SetAttributeValue("value", "01 01 2021");
        SelectRequiredElementById("account/toDate", strSName, strTName, "to date input").SetAttributeValue("value", "01 01 2022");
      }

      /* From. */
      // First day.
      HtmlNode nodeFromDay = currentDocument.DocumentNode.SelectSingleNode("//input[contains(@id,'fromDay')]");
      // In the alternate layout the id lookup replaces the XPath result, so the XPath match is
      // discarded.
      if (isAlternateLayout)
      {
        nodeFromDay = currentDocument.GetElementbyId("bankingcore_account_main_input_date_transactionFromDate");
      }
      if (nodeFromDay == null)
      {
        throw new ScraperErrors.PairedDataException(strSName, strTName, ScraperResources.StringTable.GetString(40474));
      }
      // Day and month are zero-padded to two digits and the year is written in full. For example,
      // 5 March 2023 gives "05", "03" and "2023".
      nodeFromDay.SetAttributeValue("value", startDate.Day.ToString("00"));
      // First Month
      HtmlNode nodeFromMonth = currentDocument.DocumentNode.SelectSingleNode("//input[contains(@id,'fromMonth')]");
      if (isAlternateLayout)
      {
        nodeFromMonth = currentDocument.GetElementbyId("bankingcore_account_main_input_date_transactionFromMonth");
      }
      if (nodeFromMonth == null)
      {
        throw new ScraperErrors.PairedDataException(strSName, strTName, ScraperResources.StringTable.GetString(40710));
      }
      nodeFromMonth.SetAttributeValue("value", startDate.Month.ToString("00"));
      // First Year
      HtmlNode nodeFromYear = currentDocument.DocumentNode.SelectSingleNode("//input[contains(@id,'fromYear')]");
      if (isAlternateLayout)
      {
        nodeFromYear = currentDocument.GetElementbyId("bankingcore_account_main_input_date_transactionFromYear");
      }
      if (nodeFromYear == null)
      {
        throw new ScraperErrors.PairedDataException(strSName, strTName, ScraperResources.StringTable.GetString(40948));
      }
      nodeFromYear.SetAttributeValue("value", startDate.Year.ToString());

      // To.
      if (endDate == DateTime.MinValue)
      {
        // A missing end date becomes today. Only the To fields use it; the balance dates later
        // come from the page.
        endDate = DateTime.Today;
      }
      // Last Day
      HtmlNode nodeToDay = currentDocument.DocumentNode.SelectSingleNode("//input[contains(@id,'toDay')]");
      if (isAlternateLayout)
      {
        nodeToDay = currentDocument.GetElementbyId("bankingcore_account_main_input_date_transactionToDate");
      }
      if (nodeToDay == null)
      {
        throw new ScraperErrors.PairedDataException(strSName, strTName, ScraperResources.StringTable.GetString(41168));
      }
      // The end date is written with the same padding as the start date, e.g. 9 December 2024
      // gives "09", "12" and "2024".
      nodeToDay.SetAttributeValue("value", endDate.Day.ToString("00"));
      // Last Month
      HtmlNode nodeToMonth = currentDocument.DocumentNode.SelectSingleNode("//input[contains(@id,'toMonth')]");
      if (isAlternateLayout)
      {
        nodeToMonth = currentDocument.GetElementbyId("bankingcore_account_main_input_date_transactionToMonth");
      }
      if (nodeToMonth == null)
      {
        throw new ScraperErrors.PairedDataException(strSName, strTName, ScraperResources.StringTable.GetString(41394));
      }
      nodeToMonth.SetAttributeValue("value", endDate.Month.ToString("00"));
      // Last Year
      HtmlNode nodeToYear = currentDocument.DocumentNode.SelectSingleNode("//input[contains(@id,'toYear')]");
      if (isAlternateLayout)
      {
        nodeToYear = currentDocument.GetElementbyId("bankingcore_account_main_input_date_transactionToYear");
      }
      if (nodeToYear == null)
      {
        throw new ScraperErrors.PairedDataException(strSName, strTName, ScraperResources.StringTable.GetString(41622));
      }
      nodeToYear.SetAttributeValue("value", endDate.Year.ToString());
    }
    // The submitted form's response replaces currentDocument. All balance and row lookups below
    // read this new page.
    currentDocument = SubmitForm(currentDocument, "bankingcore_account_main_input_form_accountContentForm");
    VerifyNodeTextDefault(ScraperResources.StringTable.GetString(41794), ScraperResources.StringTable.GetString(41802), strTName);

    HtmlNode nodeHidden = currentDocument.DocumentNode.SelectSingleNode("//input[contains(@name,'hidden_Message')]");
    if (nodeHidden != null) // Guard required since it is only available in some cases.
    {
      // The hidden form's response replaces currentDocument again, so balances are then read from
      // that second page.
      currentDocument = SubmitHiddenForm(nodeHidden);
      VerifyNodeTextDefault(ScraperResources.StringTable.GetString(42022), ScraperResources.StringTable.GetString(42030), strTName);
    }
    /* Construct segment. */
    BACSwiftStatement stmtRequestSegment = new BACSwiftStatement();

    // Account Details.
    stmtRequestSegment.TransactionReferenceNumber =
        HtmlWebScraper.DEFAULT_TRANSACTION_REFERENCE_NUMBER;
    // Builds the account id from the contact's bank code, a slash and the account number. For
    // example, bank code "1234" with account "5678" gives "1234/5678".
    stmtRequestSegment.AccountIdentificationCode = contact.BankCode + "/" + accountNumber;
    stmtRequestSegment.StatementNumber = HtmlWebScraper.DEFAULT_STATEMENT_NUMBER;

    HtmlNode nodeOpeningBalanceCaption = currentDocument.GetElementbyId("bankingcore_account_main_transactions_label_openingBalance"); // Anfangssaldo.
    if (nodeOpeningBalanceCaption == null)
    {
      throw new ScraperErrors.PairedDataException(strSName, strTName, ScraperResources.StringTable.GetString(42074));
    }
    // The balance values sit in the node after the caption's parent. When that node is not an
    // element, such as whitespace text, exactly one further sibling is taken.
    HtmlNode nodeOpeningBalanceCaptions = nodeOpeningBalanceCaption.ParentNode.NextSibling;
    if (nodeOpeningBalanceCaptions.NodeType != HtmlNodeType.Element)
    {
      nodeOpeningBalanceCaptions = nodeOpeningBalanceCaptions.NextSibling;
    }
    HtmlNode nodeOpeningBalanceDate = nodeOpeningBalanceCaptions.SelectSingleNode("span[@id='bankingcore_account_main_transactions_text_openingBalanceDate']");
    HtmlNode nodeOpeningBalance = nodeOpeningBalanceCaptions.SelectSingleNode("span[contains(@class,'amount')]");
    HtmlNode nodeOpeningBalanceCurrency = nodeOpeningBalanceCaptions.SelectSingleNode("span[contains(@class,'curreny')]");

    if (nodeOpeningBalance == null)
    {
      throw new ScraperErrors.PairedDataException(strSName, strTName, ScraperResources.StringTable.GetString(42296));
    }
    // ParseDecimal yields null for text it cannot read, and that case is turned into a
    // PairedDataException.
    decimal? openingBalance = Utilities.ParseDecimal(nodeOpeningBalance.InnerText);
    if (openingBalance.HasValue == false)
    {
      throw new ScraperErrors.PairedDataException(strSName, strTName, ScraperResources.StringTable.GetString(42440));
    }

    stmtRequestSegment.OpeningBalanceAmount = openingBalance.Value;
    if (nodeOpeningBalanceCurrency == null)
    {
      throw new ScraperErrors.PairedDataException(strSName, strTName, ScraperResources.StringTable.GetString(42580));
    }
    stmtRequestSegment.OpeningBalanceCurrencyCode = nodeOpeningBalanceCurrency.InnerText; 
    if (nodeOpeningBalanceDate == null)
    {
      throw new ScraperErrors.PairedDataException(strSName, strTName, ScraperResources.StringTable.GetString(42728));
    }
    // DateTime.Parse uses dateCulture and throws FormatException when the date text does not fit
    // it.
    stmtRequestSegment.OpeningBalanceDate =
      DateTime.Parse(nodeOpeningBalanceDate.InnerText, dateCulture);

    // The closing balance is read with the same caption-then-sibling steps as the opening balance.
    HtmlNode nodeClosingBalanceCaption = currentDocument.GetElementbyId("bankingcore_account_main_transactions_label_closingBalance"); // Endsaldo.
    if (nodeClosingBalanceCaption == null)
    {
      throw new ScraperErrors.PairedDataException(strSName, strTName, ScraperResources.StringTable.GetString(42876));
    }
    HtmlNode nodeClosingBalanceCaptions = nodeClosingBalanceCaption.ParentNode.NextSibling;
    if (nodeClosingBalanceCaptions.NodeType != HtmlNodeType.Element)
    {
      nodeClosingBalanceCaptions = nodeClosingBalanceCaptions.NextSibling;
    }
    HtmlNode nodeClosingBalanceDate = nodeClosingBalanceCaptions.SelectSingleNode("span[@id='bankingcore_account_main_transactions_text_closingBalanceDate']");
    HtmlNode nodeClosingBalance = nodeClosingBalanceCaptions.SelectSingleNode("span[contains(@class,'amount')]");
    HtmlNode nodeClosingBalanceCurrency = nodeClosingBalanceCaptions.SelectSingleNode("span[contains(@class,'curreny')]");

    if (nodeClosingBalance == null)
    {
      throw new ScraperErrors.PairedDataException(strSName, strTName, ScraperResources.StringTable.GetString(43102));
    }
    decimal? closingBalance = Utilities.ParseDecimal(nodeClosingBalance.InnerText);
    if (closingBalance.HasValue == false)
    {
      throw new ScraperErrors.PairedDataException(strSName, strTName, ScraperResources.StringTable.GetString(43250));
    }
    stmtRequestSegment.ClosingBalanceAmount = closingBalance.Value;
    if (nodeClosingBalanceCurrency == null)
    {
      throw new ScraperErrors.PairedDataException(strSName, strTName, ScraperResources.StringTable.GetString(43394));
    }
    stmtRequestSegment.ClosingBalanceCurrencyCode = nodeClosingBalanceCurrency.InnerText;
    if (nodeClosingBalanceDate == null)
    {
      throw new ScraperErrors.PairedDataException(strSName, strTName, ScraperResources.StringTable.GetString(43546));
    }
    stmtRequestSegment.ClosingBalanceDate =
      DateTime.Parse(nodeClosingBalanceDate.InnerText, dateCulture);

    // Statement Lines.
    HtmlNode nodeStatementHead = currentDocument.GetElementbyId("bankingcore_account_main_transactions_tbl_transactionList");
    if (nodeStatementHead == null)
    {
      // Without a transaction table, an acknowledgement is set and the method returns. No response
      // segment is added and the balance comparison is skipped.
      transaction.Acknowledgement = Acknowledgement(ScraperResources.StringTable.GetString(43698), ScraperResources.StringTable.GetString(43704), ScraperResources.StringTable.GetString(43716));
      return;
    }
    // Rows are siblings after the table head's parent; one leading non-element node is skipped.
    HtmlNode nodeStatement = nodeStatementHead.ParentNode.NextSibling;
    if (nodeStatement.NodeType != HtmlNodeType.Element)
    {
      nodeStatement = nodeStatement.NextSibling;
    }
    var stmtLines = new List<StatementEntry>();
    // The running balance starts at the opening balance, and each row's amount is added to it in
    // page order.
    decimal accumulatedBalance = stmtRequestSegment.OpeningBalanceAmount;
    while (nodeStatement != null)
    {
      StatementEntry stmtLine = new StatementEntry();
      // A row holding a divider is stepped over once, and then one non-element node is stepped
      // over, before the row is read.
      var nodeDivider = nodeStatement.SelectSingleNode("div/div[contains(@class,'divider')]");
      if (nodeDivider != null)
      {
        nodeStatement = nodeStatement.NextSibling;
      }
      if (nodeStatement.NodeType != HtmlNodeType.Element)
      {
        nodeStatement = nodeStatement.NextSibling;
      }
      HtmlNode nodeEntryDate = nodeStatement.SelectSingleNode("span[contains(@class,'date')]");
      HtmlNode nodeValidityDate = nodeStatement.SelectSingleNode("span[@class='performancedate']");
      // A row without a performancedate span ends the loop. Entries collected before it are kept.
      if (nodeValidityDate == null)
      {
        break;
      }
      HtmlNode nodePurpose = nodeStatement.SelectSingleNode("span[@id='bankingcore_account_main_transactions_text_description']");
      HtmlNode nodeValueDebit = nodeStatement.SelectSingleNode("span[@id='bankingcore_account_main_transactions_text_amount_debit']");
      HtmlNode nodeValueCredit = nodeStatement.SelectSingleNode("span[@id='bankingcore_account_main_transactions_text_amount_credit']");
      HtmlNode nodeCurrency = nodeStatement.SelectSingleNode("span[contains(@class,'currency')]");

      if (nodeEntryDate != null)
      {
        stmtLine.EntryDate = DateTime.Parse(nodeEntryDate.InnerText, dateCulture);
      }
      if (nodeValidityDate != null)
      {
        stmtLine.ValidityDate = DateTime.Parse(nodeValidityDate.InnerText, dateCulture);
      }
      if (nodePurpose != null)
      {
        stmtLine.Purpose = Utilities.HtmlDecode(nodePurpose.InnerText.Trim());
      }
      // When the row has no description span, Purpose stays unset when it is passed here.
      ParseTransactionType(stmtLine.Purpose, ref stmtLine);
      // Entities such as &nbsp; may remain in InnerText, so they are stripped before trimming and
      // parsing.
      var debit = nodeValueDebit != null ? nodeValueDebit.InnerText.Replace("&nbsp;", "").Trim() : "";
      var credit = nodeValueCredit != null ? nodeValueCredit.InnerText.Replace("&nbsp;", "").Trim() : "";
      string temp;
      // Exactly one of the debit and credit texts must be non-empty; both empty or both filled
      // throws. The chosen text is not negated for the debit column, so Amount keeps the sign that
      // ParseDecimal reads from the text.
      if (credit.Length == 0)
      {
        if (debit.Length == 0)
        {
          throw new ScraperErrors.PairedDataException(strSName, strTName, ScraperResources.StringTable.GetString(43930));
        }
        temp = debit;
      }
      else if (debit.Length == 0)
      {
        temp = credit;
      }
      else
      {
        throw new ScraperErrors.PairedDataException(strSName, strTName, ScraperResources.StringTable.GetString(44006));
      }

      decimal? amount = Utilities.ParseDecimal(temp);
      stmtLine.Amount = amount.Value;
      // Each entry stores the balance after itself. For example, opening 100.00 with rows -20.00
      // and +5.00 gives balances 80.00 and 85.00.
      accumulatedBalance += stmtLine.Amount;
      stmtLine.Balance = accumulatedBalance;

      if (nodeCurrency == null)
      {
        throw new ScraperErrors.PairedDataException(strSName, strTName, ScraperResources.StringTable.GetString(44150));
      }
      stmtLine.CurrencyCode = nodeCurrency.InnerText.Replace("&nbsp;", "").Trim();
      stmtLines.Add(stmtLine);
      // Moves to the next row. The loop ends at the end of the siblings, after skipping one
      // non-element node.
      nodeStatement = nodeStatement.NextSibling;
      if (nodeStatement == null)
      {
        break;
      }
      if (nodeStatement.NodeType != HtmlNodeType.Element)
      {
        nodeStatement = nodeStatement.NextSibling;
      }
      if (nodeStatement == null)
      {
        break;
      }
      // The loop also ends when the next sibling has a direct child span whose class contains
      // "date".
      HtmlNode nodeLastElement = nodeStatement.SelectSingleNode("span[contains(@class,'date')]");       
      if (nodeLastElement != null)
      {
        break;
      }        
    }
    
    /* Inspecting ClosignBalance vs. OpeningBalance */
    if (stmtRequestSegment.OpeningBalanceCurrencyCode == stmtRequestSegment.ClosingBalanceCurrencyCode)
    {
      // The check runs only when both balance currencies are equal. For example, opening 100.00
      // plus rows summing to -15.00 must give a closing balance of exactly 85.00, or the request
      // fails.
      if (accumulatedBalance != stmtRequestSegment.ClosingBalanceAmount)
      {
        throw new ScraperErrors.PairedDataException(strSName, strTName, ScraperResources.StringTable.GetString(44234));
      }
    }

    // j counts entries from 1, so with a requested count of 3 the fourth entry breaks the loop.
    var j = 0;
    foreach (var sl in stmtLines)
    {
      j++;
      if (j > numberOfStatementsRequested)
      {
        break;
      }
      BACSwiftStatementLine stmtLine = new BACSwiftStatementLine(stmtRequestSegment); 
      stmtLine.EntryDate = sl.EntryDate;
      stmtLine.ValidityDate = sl.ValidityDate;
      // The purpose is wrapped at width 27, and each wrapped piece becomes one purpose line.
      var sllist = Utilities.WrapText(sl.Purpose, 27);
      for (int i = 0; i < sllist.Length; i++)
      {
        stmtLine.PurposeLines.Add(sllist[i]);
      }
      stmtLine.Amount = sl.Amount;
      stmtLine.CurrencyCode = sl.CurrencyCode;
      stmtLine.TransactionType = HtmlWebScraper.DEFAULT_TRANSACTION_TYPE;
      stmtLine.CustomerReference = HtmlWebScraper.DEFAULT_CUSTOMER_REFERENCE;

      switch (sl.BusinessTransactionText)
      {
          case "Überweisung":
              // A positive amount takes the first code and a zero or negative amount takes the
              // second. The same rule applies in every branch of this switch.
              stmtLine.BusinessTransactionCode = sl.Amount > 0 ? 52 : 8;
              break;

          case "Lastschrift":
              stmtLine.BusinessTransactionCode = sl.Amount > 0 ? 51 : 20;
              break;

          default:
              stmtLine.BusinessTransactionCode = sl.Amount > 0 ? HtmlWebScraper.DEFAULT_CREDIT_TRANSACTION_CODE
          : HtmlWebScraper.DEFAULT_DEBIT_TRANSACTION_CODE;
              break;
      }  

      stmtLine.BusinessTransactionText = sl.BusinessTransactionText;
      stmtLine.AccountNumber = sl.AccountNumber;
      stmtLine.BankCode = sl.BankCode;
      // The line is added to the segment before Name is set. Name is copied only when it is
      // non-empty.
      stmtRequestSegment.StatementLines.Add(stmtLine);

      if (!string.IsNullOrEmpty(sl.Name)) stmtLine.Name = sl.Name;
    }

    /* Return result. */
    if (stmtRequestSegment.StatementLines.Count > 0)
    {
      // Only a segment with at least one line is built. It uses the HISAS name and the bpd
      // segment's version, and it is verified before being added to the transaction.
      BACSegment stmtResponseSegment = new BACSegment("HISAS", bpdSegment.Version);
      stmtResponseSegment[ScraperResources.StringTable.GetString(44346), 1] = stmtRequestSegment;
      stmtResponseSegment.Verify();
      transaction.ResponseSegments.Add(stmtResponseSegment);
    }
    else
    {
      // With no lines, a request for zero statements gets a different acknowledgement than a
      // request for more, or for no set count.
      if (numberOfStatementsRequested == 0)
      {
        transaction.Acknowledgement = Acknowledgement(ScraperResources.StringTable.GetString(44382), ScraperResources.StringTable.GetString(44388), ScraperResources.StringTable.GetString(44400));
      }
      else
      {
        transaction.Acknowledgement = Acknowledgement(ScraperResources.StringTable.GetString(44538), ScraperResources.StringTable.GetString(44544), ScraperResources.StringTable.GetString(44556));
      }
    }
  }
}
}
