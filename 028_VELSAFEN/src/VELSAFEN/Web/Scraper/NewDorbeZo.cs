/*
 * Scrapes a bank's web pages and turns them into BACSegment responses for the BACWebScraper
 * overrides. The constructor loads the BPD segments and keeps the start URL. Login turns the start
 * page into a logged-in page in currentDoc, and every Process and Execute method then reads, fills
 * and posts that page in place, so they depend on Login having run. ProcessHKVVB returns the BPD
 * segments and, for a named user, one segment per account-table row; the three Execute methods
 * select an account or read rows and fill a numbered result segment. After each load or post,
 * CheckDocumentFlags turns known error markers on the page into exceptions.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Net;
using System.Web;
using HtmlAgilityPack;
using HtmlAgilityPackExtensions;

using VELSAFEN.Net;
using VELSAFEN.Web.Scraper;

namespace VELSAFEN.Web.Scraper
{
public class NewDorbeZo : BACWebScraper
{
    /// <summary>
    /// BPD segments filled once by RetrieveBPDs in the constructor and copied into every HKVVB
    /// response.
    /// </summary>
    BACSegments segments;
    /// <summary>
    /// Start page; Login loads it and Logout appends the logout action to it.
    /// </summary>
    string url;
    Regex _endSurroundingTagRegex;
    /// <summary>
    /// Captures the digits after "BLZ = " in the Value group; with no match Groups["Value"].Value
    /// is an empty string, which is stored as it is.
    /// </summary>
    Regex _accountBlzRegex;
    Regex _transferHbciTextRegex;



    public NewDorbeZo(string startUrl)
        :base()
    {
        segments = new BACSegments();
        _endSurroundingTagRegex = new Regex("(?i)(?<=</)(h1|h2|h3|h4|h5|h6|input|nav|select|div)");
        _accountBlzRegex = new Regex(@"(?i)(?s)BLZ = (?<Value>\d{1,})");
        _transferHbciTextRegex = new Regex(@"(?i)^DTAUS.\w{4}.(?<Value>.*).\d{1,}.EUR.\d{14}$");
        this.RetrieveBPDs(ref segments);
        url = startUrl;

        // ElementsFlags is a process-wide static table, so this changes how every later
        // HtmlAgilityPack parse treats center tags; the entry is removed first because adding a
        // key the dictionary already holds throws.
        HtmlNode.ElementsFlags.Remove("center");
        HtmlNode.ElementsFlags.Add("center", HtmlElementFlag.CanOverlap);
    }
    

    protected override void Login()
    {
        // The result of this first check is discarded; it runs only so an error page throws before
        // the next post.
        this.currentDoc = Load(this.url);
        CheckDocumentFlags(this.currentDoc);

        
        // The start page is posted once before the credentials are filled, so USERID and USERPIN
        // are looked up in the page this post returns, not in the start page.
        this.currentDoc = CheckDocumentFlags(Post(this.currentDoc));

        HtmlNode node;
        node = HtmlWebScraper.SafeSelectSingleNode(this.currentDoc, "//input[@name='USERID']");
        node.SetAttributeValue("value", this.contact.UserID);
        node = HtmlWebScraper.SafeSelectSingleNode(this.currentDoc, "//input[@name='USERPIN']");
        node.SetAttributeValue("value", this.security.getParameter("PIN"));
        // A rejected login is caught by the check after this post, which throws (for example 3933
        // for a wrong security code) instead of returning.
        this.currentDoc = Post(this.currentDoc);
        CheckDocumentFlags(this.currentDoc);
    }

    protected override void Logout(object scraper)
    {
        this.currentDoc = Load(this.url + "?action=logout");
    }

    protected override void ProcessHKVVB(BACTransaction transHKVVB)
    {
        // Every BPD segment goes out first, anonymous or not; the account segments below are added
        // only for a named user.
        foreach (BACSegment seg in this.segments)
        {
            transHKVVB.ResponseSegments.Add(seg);
        }

        if (!this.IsAnonymous())
        {
            BACSegment bankMessage;
            bankMessage = new BACSegment("HIKAZ", 3);
            bankMessage["KUN", 1] = this.contact.UserID;
            bankMessage["LIMIT", 1] = "N";
            bankMessage["LIMIT", 2] = "90";
            bankMessage.Verify();
            transHKVVB.ResponseSegments.Add(bankMessage);
            // The BLZ is read once from the first h3 on the page and shared by the segments of
            // every row below.
            HtmlNode node = HtmlWebScraper.SafeSelectSingleNode(this.currentDoc, "//h3");
            string blz = this._accountBlzRegex.Match(node.InnerText.Trim()).Groups["Value"].Value;

            HtmlNodeCollection transactionGroups = HtmlWebScraper.SafeSelectNodes(this.currentDoc, "//div[2]/table/tbody/tr");
            foreach (HtmlNode transactionGroup in transactionGroups)
            {
                var seg = new BACSegment("KUMESPO", 3);
                // Despite its name, parsedDate holds the text ParseTransferText extracts from the
                // first cell; a row whose cell does not match the pattern throws and ends the
                // whole response.
                var parsedDate = this.ParseTransferText(HtmlWebScraper.SafeSelectSingleNode(transactionGroup, "td[1]").InnerText);
                seg["BUCH", "1"] = parsedDate;
                seg["INFO", "1"] = "U";
                seg["KON", 1] = this.contact.UserID;
                seg["WKL", 1] = "EUR";
                Utilities.SetAccountOwner(seg, blz);
                seg["KW", 1] = GetUniqueKw(transactionGroup);
                // Rows whose extracted text ends in Q20 get stamp 32; all other rows get stamp 25
                // with 926.
                if (parsedDate.EndsWith("Q20"))
                {
                    Utilities.AppendTransactionsToUpd(seg, "STAMP", "32");
                }
                else
                {
                    Utilities.AppendTransactionsToUpd(seg, "STAMP", "25", "926");
                }
                transHKVVB.ResponseSegments.Add(seg);
            }
        }
    }

    /// <summary>
    /// Builds the KW value from the fourth and fifth cells joined by one space, so "Giro" and
    /// "Main" give "Giro Main".
    /// </summary>
    private static string GetUniqueKw(HtmlNode c)
    {
        string result = HtmlWebScraper.SafeSelectSingleNode(c, "td[4]").InnerText.Trim() + " " + HtmlWebScraper.SafeSelectSingleNode(c, "td[5]").InnerText.Trim();
        // The cut happens on the still-encoded text, so the limit counts entity characters such as
        // "&amp;" in full.
        if (result.Length > 30)
        {
            result = result.Substring(0, 30);
        }
        return Utilities.HtmlDecode(result);
    }

    /// <summary>
    /// Blanks the hidden input named function on the current page; ExecuteDKBUM and ExecuteDKBKD
    /// call it just before posting with sequence 2, so that post carries an empty function value.
    /// </summary>
    private void Fixer()
    {
        HtmlNode node = HtmlWebScraper.SafeSelectSingleNode(this.currentDoc, "//*[attribute::type[.= 'hidden'] and attribute::name[.='function']]");
        node.SetAttributeValue("value", "");
    }

    protected override void ExecuteDKBUM(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
    {
        BACSegment resultSegment = new BACSegment("HIUMG", 2);
        resultSegment["KTV", 1] = transaction.OrderSegment["KTV", 1];
        // Convert.ToInt16 throws on text that is not a number or lies outside the Int16 range,
        // before the range check below is reached.
        int direction = Convert.ToInt16(transaction.OrderSegment["TRANSFER", 1]);

        Hashtable td = new Hashtable(3);
        // Only 1, 2 and 3 map to a polarity (1 to "+", 2 to "-", 3 to "+-"); anything else,
        // including 0 and negatives, raises the TRANSFERDIR error.
        if (direction > 0 && direction <= 3)
        {
            td.Add(1, "+");
            td.Add(2, "-");
            td.Add(3, "+-");
        }
        else 
        {
            throw new ParseFaults.ErrorTableException("TRANSFERDIR",
				"5",
				@"The parameter TRANSFERDIR (direction of transfer) was not within the expected range. The parameter contained the value: ");
        }
        String tdstring = "";
        // The marker in the account number picks the element name and title to match and is
        // removed from the value; "123MONEY-PR" with direction 2 gives
        // imoneypr[@value='123'][@title='Girokonto' and @name='dest_account'][@polarity='-']. The
        // checks run in order, so a number holding two markers takes the first matching branch.
        if (executingAccount.AccountNumber.Contains("MONEY-PR"))
        {
            tdstring = "imoneypr[@value='" + executingAccount.AccountNumber.Replace("MONEY-PR", "") + "'][@title='Girokonto' and @name='dest_account'][@polarity='" + td[direction] + "']";
        }
        else if (executingAccount.AccountNumber.Contains("KR-PR"))
        {
            tdstring = "ikrpr[@value='" + executingAccount.AccountNumber.Replace("KR-PR", "") + "'][@title='Kreditkonto' and @name='dest_account'][@polarity='" + td[direction] + "']";
        }
        else if (executingAccount.AccountNumber.Contains("PR-PR"))
        {
            tdstring = "iprpr[@value='" + executingAccount.AccountNumber.Replace("PR-PR", "") + "'][@title='Depotkonto' and @name='dest_account'][@polarity='" + td[direction] + "']";
        }
        else
        {
            // Without a marker, a plain input is matched by the full account number and the
            // polarity.
            tdstring = "input[@value='" + executingAccount.AccountNumber + "' and @polarity='" + td[direction] + "']";
        }

        // The group covers every dest_account radio input; the one found by the built path is
        // selected within it.
        HtmlRadioButtonGroup rbg = new HtmlRadioButtonGroup(HtmlWebScraper.SafeSelectNodes(this.currentDoc,"//input[(@type='radio') and (@name='dest_account')]"));
        rbg.SelectRadioButton(HtmlWebScraper.SafeSelectSingleNode(this.currentDoc, tdstring));

        Fixer();
        // A 404 after the post is reported as error 9800 before the page is checked for error
        // markers.
        this.currentDoc = Post(this.currentDoc, "sequence", "2");
        if (StatusCode == HttpStatusCode.NotFound)
        {
            throw new ParseFaults.ErrorTableException("9800", "Transaction not available yet. TAN 999. Possibly the account requires TAN submission? This is not supported on your account/bank.");
        }
        CheckDocumentFlags(this.currentDoc);

        // startBalance starts as "EUR" and is passed by reference to ParseDecimal; whatever it
        // holds afterwards is written to WKA.
        var startBalance = "EUR";
        HtmlNode node = null;
        decimal? balance = null;
        // The balance comes from the element whose text contains "Kontostand:", with that label
        // removed; when there is none, the bold cell of the table is used with its heading text
        // removed.
        node = this.currentDoc.DocumentNode.SelectSingleNode("//*[contains(text(),'Kontostand:')]");
        if (node != null)
        {
            balance = Utilities.ParseDecimal(HttpUtility.HtmlDecode(node.InnerText.Trim()).Replace("Kontostand:", ""), ref startBalance);
        }
        else
        {
            node = HtmlWebScraper.SafeSelectSingleNode(this.currentDoc, "//table/tbody/tr/td/font/b");
            balance = Utilities.ParseDecimal(HttpUtility.HtmlDecode(node.InnerText).Replace("Anfangsbest&auml;nde auf Transferkonten", ""), ref startBalance);
        }
        resultSegment["WKA", 1] = startBalance;

        // Without a parsed balance, BA, SBAA and both dates stay unset. A balance of exactly zero
        // is marked D, because only values above zero give C.
        if (balance.HasValue)
        {
            resultSegment["BA", "1"] = Math.Abs(balance.Value);
            resultSegment["SBAA", "1"] = (balance.Value > 0 ? "C" : "D");
            HtmlNode dateNode = HtmlWebScraper.SafeSelectSingleNode(this.currentDoc, "//*[@title = 'date']");
            resultSegment["DATE", "1"] = Utilities.ParseDate(dateNode.InnerText);
            resultSegment["DATER", "1"] = Utilities.ParseDate(dateNode.InnerText);
        }
        // The filter keeps rows with more than two cells and drops rows that carry a navwind font
        // attribute or a right-aligned cell.
        HtmlNodeCollection transferInfos = HtmlWebScraper.SafeSelectNodes(this.currentDoc, "//table/tbody/tr[not(./*/font/@*[lower-case(.) = 'navwind']) and not(./*[@align='right'])][count(td) > 2]");
        ReadTransfers(resultSegment, transferInfos);
        resultSegment.Verify();
        transaction.ResponseSegments.Add(resultSegment);

    }

    /// <summary>
    /// Writes numbered fields per row starting at 1, so the first row fills BA1, SBAA1, DATE1,
    /// DATER1 and DESC1.
    /// </summary>
    private void ReadTransfers(BACSegment resultSegment, HtmlNodeCollection transferInfos)
    {
        int transferCount = 0;
        foreach (HtmlNode transferInfo in transferInfos)
        {
            // The counter advances even when the amount cell is empty, so that row's number keeps
            // its dates and description but gets no BA or SBAA.
            transferCount++;
            string amountString = Utilities.HtmlDecode(HtmlWebScraper.SafeSelectSingleNode(transferInfo, "td[13]").InnerText).Trim();
            if (amountString != "")
            {
                string unbedeutend = "EUR";
                decimal? amount = Utilities.ParseDecimal(amountString, ref unbedeutend);
                // A non-empty amount that ParseDecimal returns as null throws here on .Value.
                resultSegment["BA" + transferCount, "1"] = Math.Abs(amount.Value);
                resultSegment["SBAA" + transferCount, "1"] = (amount.Value > 0 ? "C" : "D");
            }
            // Dots are removed and the characters at positions 4-7, 2-3 and 0-1 are joined in that
            // order, so "12.34.5678" becomes "12345678" and then "56783412"; fewer than eight
            // characters make Substring throw.
            string val = Utilities.HtmlDecode(HtmlWebScraper.SafeSelectSingleNode(transferInfo, "td[1]").InnerText).Trim().Replace(".", string.Empty);
            string val2 = Utilities.HtmlDecode(HtmlWebScraper.SafeSelectSingleNode(transferInfo, "td[4]").InnerText).Trim().Replace(".", string.Empty);
            val = val.Substring(4, 4) + val.Substring(2, 2) + val.Substring(0, 2);
            val2 = val2.Substring(4, 4) + val2.Substring(2, 2) + val2.Substring(0, 2);
            var dateOfDebt = ShortDate.CreateFromString(val);
            var dateOfPayment = ShortDate.CreateFromString(val2);
            resultSegment["DATE" + transferCount, "1"] = dateOfDebt.ToString();
            resultSegment["DATER" + transferCount, "1"] = dateOfPayment.ToString();
            string payDescription = Utilities.HtmlDecode(HtmlWebScraper.SafeSelectSingleNode(transferInfo, "td[8]").InnerText).Trim();
            // The description is converted to the HBCI character set before the 100-character cut,
            // so the limit applies to the converted text.
            payDescription = VELSAFEN.Net.Tools.ConvertStringToHBCI(payDescription, true);
            if (payDescription.Length > 100)
            {
                payDescription = payDescription.Substring(0, 100);
            }
            resultSegment["DESC" + transferCount, "1"] = payDescription;
        }
        }
    /// <summary>
    /// Reads status rows from the page already in currentDoc, without loading or posting, and hands
    /// them to ReadStatusRow numbered from 1.
    /// </summary>
    protected override void ExecuteDKBKU(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
    {
        BACSegment resultSegment = new BACSegment("HIKPG", 3);
        CheckDocumentFlags(this.currentDoc);
        // A row is kept when it has more than one cell and either no right-aligned cell or a cell
        // of width 70%.
        HtmlNodeCollection amountNodes = HtmlWebScraper.SafeSelectNodes(this.currentDoc, "//table/tbody/tr[not(./*[@align='right']) or ./td[@width='70%']] [count(td) > 1]");
        // Fixer only changes the page in memory here; no post follows in this method.
        Fixer();
        for (int i = 0; i < amountNodes.Count; i++)
        {
            this.ReadStatusRow(resultSegment, amountNodes[i], i + 1);
        }

        resultSegment.Verify();
        transaction.ResponseSegments.Add(resultSegment);        
    }

    /// <summary>
    /// Decodes the HTML and requires the whole text to match the DTAUS pattern, otherwise it
    /// throws. For "DTAUS ABCD Rent 5 EUR 00000000000000" the Value group, group 1, captures
    /// "Rent".
    /// </summary>
    private string ParseTransferText(string result)
    {
        Match f = _transferHbciTextRegex.Match(Utilities.HtmlDecode(result));
        if (!f.Success)
        {
            throw new ExternalErrors.ScraperException("unexpected format of hbci transfer text");
        }
        return f.Groups[1].Value + f.Groups[2].Value;
    }

    private void ReadStatusRow(BACSegment result, HtmlNode resultNode, int resultNumber)
    {
        // The status is the upper-cased text of the row's first element with a class attribute,
        // tested for GREEN, YELLOW and RED in that order, so text holding two colours takes the
        // first match and any other text throws.
        string color = Utilities.HtmlDecode(HtmlWebScraper.SafeSelectSingleNode(resultNode, ".//*[@class]").InnerText.Trim()).ToUpper();
        if (color.Contains("GREEN"))
        {
            color = "H";
        }
        else if (color.Contains("YELLOW"))
        {
            color = "M";
        }
        else if (color.Contains("RED"))
        {
            color = "R";
        }
        else
        {
            throw new ExternalErrors.ScraperException("unexpected status -> " + color);
        }
        result["STABST" + resultNumber, "1"] = color;
        string stringResult = this.ParseTransferText(HtmlWebScraper.SafeSelectSingleNode(resultNode, "td[1]").InnerText);
        result["DATR" + resultNumber, "1"] = stringResult;
        // DAT and SCD both come from the page-wide date element, so every row gets the same value.
        HtmlNode dateNode = HtmlWebScraper.SafeSelectSingleNode(this.currentDoc, "//*[@title = 'date']");
        result["DAT" + resultNumber, "1"] = Utilities.ParseDate(dateNode.InnerText);
        string valuta = Utilities.HtmlDecode(HtmlWebScraper.SafeSelectSingleNode(resultNode, "td[3]").InnerText.Trim());
        if (valuta.Length > 20)
        {
            valuta = valuta.Substring(0, 20);
        }
        result["DESP" + resultNumber, "1"] = valuta;
        // unknown1 starts as "EUR" and is passed by reference to both parses; ADU takes it after
        // the amount parse, and BSTN after the balance parse, or after the amount parse when the
        // balance cell is "-".
        string unknown1 = "EUR";
        // The plus sign is stripped before the amount is parsed.
        string amountString = Utilities.HtmlDecode(HtmlWebScraper.SafeSelectSingleNode(resultNode, "td[6]").InnerText.Trim().Replace("+", ""));
        result["BA" + resultNumber, "1"] = Utilities.ParseDecimal(amountString, ref unknown1);
        result["ADU" + resultNumber, "1"] = unknown1;
        string saldoAmountString = "";
        decimal? saldoDecimal = null;
        saldoAmountString = Utilities.HtmlDecode(HtmlWebScraper.SafeSelectSingleNode(resultNode, "td[8]").InnerText.Trim());
        // A "-" balance cell leaves saldoDecimal null, so ABU is written as zero and SCBD falls to "C"
        // because a null comparison is false.
        if (saldoAmountString == "-")
        {
            result["ABU" + resultNumber, "1"] = 0;
        }
        else
        {
            saldoDecimal = Utilities.ParseDecimal(saldoAmountString, ref unknown1);
            result["ABU" + resultNumber, "1"] = Math.Abs(saldoDecimal.Value);
        }
        result["SCD" + resultNumber, "1"] = Utilities.ParseDate(HtmlWebScraper.SafeSelectSingleNode(this.currentDoc, "//*[@title = 'date']").InnerText);
        result["BSTN" + resultNumber, "1"] = unknown1;
        result["SCBD" + resultNumber, "1"] = 
            (saldoDecimal < 0 ? "D" : "C");
        // NUSA and SBAG are set to 1 for each row.
        result["NUSA" + resultNumber, "1"] = 1;
        result["SBAG" + resultNumber, "1"] = 1;
    }

    /// <summary>
    /// Selects the executing account's radio button, posts with sequence 2 and reads the account
    /// details from the infobox of the returned page.
    /// </summary>
    protected override void ExecuteDKBKD(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
    {
        BACSegment resultSegment = new BACSegment("HIKDG", 2);
        // The inner path starts with //, which XPath resolves from the document root, so the group
        // holds every account radio in the page rather than only those in the third row.
        HtmlRadioButtonGroup rbs = new HtmlRadioButtonGroup(HtmlWebScraper.SafeSelectNodes(HtmlWebScraper.SafeSelectSingleNode(this.currentDoc, "//table/tbody/tr[3]"), "//*[@name='account'][@type='radio']"));
        rbs.SelectRadioButton(HtmlWebScraper.SafeSelectSingleNode(this.currentDoc, "//*[@name='account'][@type='radio']" + "[@value='" + executingAccount.AccountNumber + "']"));
        Fixer();
        this.currentDoc = Post(this.currentDoc, "sequence", "2");
        this.currentDoc = CheckDocumentFlags(this.currentDoc);
        // Matches the 54 characters that follow "Kontodaten " in the first infobox row; with no
        // match, KTV is stored as an empty string.
        Regex execution = new System.Text.RegularExpressions.Regex(@"(?<=Kontodaten ).{54}");
        execution.Match(Utilities.HtmlDecode(HtmlWebScraper.SafeSelectSingleNode(this.currentDoc, "//*[@class='infobox']/div[3]/table/tbody/tr").InnerText)).ToString();
        resultSegment["KTV", 1] = execution.Match(Utilities.HtmlDecode(HtmlWebScraper.SafeSelectSingleNode(this.currentDoc, "//*[@class='infobox']/div[3]/table/tbody/tr").InnerText)).ToString();
        resultSegment["CCY", 1] = "EUR";
        resultSegment["NAMO", 1] = Utilities.HtmlDecode(HtmlWebScraper.SafeSelectSingleNode(this.currentDoc, "//*[@class='infobox']/div[2]/table/tbody/tr[1]/td[2]").InnerText.Trim());
        HtmlNode resultNodeStart = HtmlWebScraper.SafeSelectSingleNode(this.currentDoc, "//*[@class='infobox']/div[4]/table/tbody/tr/td[2]/table/tbody/tr[1]/td[2]");
        resultSegment["BLZ", 1] = _accountBlzRegex.Match(resultNodeStart.InnerText).Groups["Value"].Value;
        string bbalance = "";
        // bbalance starts empty and takes the currency from the balance parse; BCY gets that
        // value, and the booked-balance parse below can change it again before BBCY is written.
        string balanceText = Utilities.HtmlDecode(HtmlWebScraper.SafeSelectSingleNode(this.currentDoc, "//*[@class='infobox']/div[3]/table/tbody/tr/td[last()]").InnerText);
        resultSegment["BA", "1"] = Utilities.ParseDecimal(balanceText, ref bbalance);
        resultSegment["BCY", "1"] = bbalance;
        resultSegment["MM", 1] = 1;
        // Despite its name, balanceDate holds the second-to-last cell and is parsed below as the
        // booked balance; the cell before it is parsed for KL after its dots are removed.
        string balanceDate = Utilities.HtmlDecode(HtmlWebScraper.SafeSelectSingleNode(this.currentDoc, "//*[@class='infobox']/div[3]/table/tbody/tr/td[last()-1]").InnerText);
        resultSegment["DATE", "1"] = Utilities.ParseDate(HtmlWebScraper.SafeSelectSingleNode(this.currentDoc, "//*[@title = 'date']").InnerText);
        resultSegment["KL", "1"] = Utilities.ParseDecimal(HtmlWebScraper.SafeSelectSingleNode(this.currentDoc, "//*[@class='infobox']/div[3]/table/tbody/tr/td[last()-2]").InnerText.Replace(".", "")).ToString();
        decimal? bookedBalance = Utilities.ParseDecimal(balanceDate, ref bbalance);
        resultSegment["BBA", "1"] = Math.Abs(bookedBalance.Value);
        resultSegment["BBCY", "1"] = bbalance;
        // A booked balance of zero is marked C, since only values below zero give D.
        resultSegment["BBSC", "1"] = (bookedBalance < 0 ? "D" : "C");

        resultSegment.Verify();
        transaction.ResponseSegments.Add(resultSegment);
    }

    /// <summary>
    /// Runs the error checks with the default fallback path, which matches white font text inside a
    /// full-width black table.
    /// </summary>
    private static HtmlDocument CheckDocumentFlags(HtmlDocument doc)
    {
        return CheckDocumentFlags(doc, "//table[@width='100%'][@bgcolor='000000']//font[@color='FFFFFF']");
    }

    /// <summary>
    /// Checks run in order and the first hit throws: an msgerrtit heading containing MELDUNG
    /// (9210), any centered h2 (3940 if it contains "TAC probieren", otherwise 9210), text
    /// containing "wurde gesperrt", text containing "Sicherheitscode falsch" (3933), then the given
    /// xpath (9210). With no hit the same document is returned, so the call can wrap Post.
    /// </summary>
    private static HtmlDocument CheckDocumentFlags(HtmlDocument doc, string xpath)
    {
        HtmlNode node = doc.DocumentNode.SelectSingleNode("//h2[@class='msgerrtit']");
        // An msgerrtit heading without MELDUNG does not throw here and falls through to the later
        // checks.
        if (node != null && node.InnerHtml.Contains("MELDUNG"))
        {
            throw new ParseFaults.ErrorTableException("9210", node.InnerText.Trim());
        }
        else
        {
            node = doc.DocumentNode.SelectSingleNode("//h2[@align='center']");
            if (node != null)
            {
                if (node.InnerText.Contains("TAC probieren"))
                {
                    throw new ParseFaults.ErrorTableException("3940", "TAN erforderlich");
                }
                throw new ParseFaults.ErrorTableException("9210", node.InnerText.Trim());
            }
            else
            {
                node = doc.DocumentNode.SelectSingleNode("//*[contains(text(),'wurde gesperrt')]");
                if (node != null)
                {

                    throw new ExternalErrors.ScraperException("Zugang für die Finanzsoftware gesperrt. Möglicherweise wurden mehrfach falsche Logindaten eingegeben. Bitte wenden Sie sich an Ihre Bank.");
                }
                else
                {
                    if ((node = doc.DocumentNode.SelectSingleNode("//*[contains(text(),'Sicherheitscode falsch')]")) != null)
                    {
                        throw new ParseFaults.ErrorTableException("3933", "Der eingegebene Sicherheitscode stimmt nicht mit dem aktuellen Sicherheitscode überein.  Sind Sie sicher, dass Sie die richtige Chipkarte steckenhaben?");
                    }
                    else
                    {
                        if ((node = doc.DocumentNode.SelectSingleNode(xpath)) != null)
                        {
                            throw new ParseFaults.ErrorTableException("9210", node.InnerText.Trim());
                        }
                    }
                }
            }
        }
        return doc;
    }
}
}
