/*
 * Fills in and submits the bank's online payment form for two kinds of order: foreign transfers
 * read from a DTAZV file segment, one form per record, and a single SEPA credit transfer. Both
 * paths share the scraper's currentHtmlDocument. Each navigation helper replaces it with the page
 * it returns. A null result means failure, and the reason comes back in the chkErrorMessage ref
 * string, which is then passed to ParseError. The order of steps is fixed: open the payment page,
 * open a new form, set country, currency and amount, refresh with UpdatePaymentForm, fill in payee
 * and purpose fields, run the form check, rewrite the next button's onclick with the submit
 * command, then submit.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;
using VELSAFEN.Net;    
using VELSAFEN.Net.Swift; 
using VELSAFEN.Net.DTA;
using VELSAFEN.Net.DTAZV;
using VELSAFEN.Net.DTAUS;
using HtmlAgilityPack;
using HtmlAgilityPackExtensions; 
namespace VELSAFEN.Web.Scraper
{
    public partial class CommerzbankScraper : BACWebScraper 
    {      

        /// <summary>
        /// Handles an HKAUB foreign transfer. The DTAZVFileParams object of the order segment is
        /// copied into a BACDTAZVFile, and each record is entered in its own form round trip. A
        /// record that fails therefore throws after SubmitDTAZVPaymentForm has already run for the
        /// records before it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void ExecuteHKAUB(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            // Passed by ref to every navigation helper and handed to ParseError whenever a helper
            // returns null; one variable serves all steps and records.
            string chkErrorMessage = "";
            BACSegment segment = transaction.OrderSegment;
            BACDataObject dataObject = (BACDataObject)segment["DTAZVFileParams", 1];
            BACDTAZVFile dtazvFile = new BACDTAZVFile();
            dataObject.WriteToObject(dtazvFile);

            foreach (BACDTAZVRecord dtazvRecord in dtazvFile)
            {
                // A record with any U, V or W reporting entries stops the whole order before its
                // form is opened; null or empty lists pass.
                if ((dtazvRecord.ReportingRecordsU != null && dtazvRecord.ReportingRecordsU.Count > 0) ||
                    (dtazvRecord.ReportingRecordsV != null && dtazvRecord.ReportingRecordsV.Count > 0) ||
                    ((dtazvRecord.ReportingRecordsW != null && dtazvRecord.ReportingRecordsW.Count > 0)))
                {
                    throw new ScraperErrorException("HKAUB", "Records of type U, V or W are not supported !");
                }

                // Each record starts again from the payment page, so every record is filled into a
                // newly opened form.
                if ((currentHtmlDocument = OpenPaymentPage(currentHtmlDocument, ref chkErrorMessage)) == null)
                    ParseError(chkErrorMessage);
                if ((currentHtmlDocument = OpenNewPaymentForm(currentHtmlDocument, ref chkErrorMessage)) == null)
                    ParseError(chkErrorMessage);
                
                String payeeAccountCountryCode = dtazvRecord.HisBankCountryCode; 
                String amountCurrencyCode = dtazvRecord.Currency;             
                String transferAmount = (Convert.ToString(dtazvRecord.Amount)); 
           
                // The address is split on runs of CR/LF and must give at least four entries. For
                // "A\nB\nC\nD" the name becomes "A B", the second name line "C" and the postal
                // line "D". Several line breaks in a row count as one separator.
                String[] hisAddress = Regex.Split(dtazvRecord.HisAddress, @"[\r\n]+"); 
                String hisNameOne = hisAddress[0];
                if (hisAddress[1].Length > 0)
                    hisNameOne = hisNameOne + " " + hisAddress[1];
                String hisNameTwo = hisAddress[2];
                string hisPostalCode = hisAddress[3];
                // The bank address is split the same way, but its first two lines are joined with
                // a comma: "A\nB\nC\nD" gives the bank name "A, B", and "C" and "D" are later
                // written together as "C, D".
                String[] hisBankAddress = Regex.Split(dtazvRecord.HisBankAddress, @"[\r\n]+"); 
                String hisBankNameOne = hisBankAddress[0];
                if (hisBankAddress[1].Length > 0)
                    hisBankNameOne = hisBankNameOne + ", " + hisBankAddress[1];
                String hisBankNameTwo = hisBankAddress[2];
                String hisBankPostalCode = hisBankAddress[3];

                // Spaces are removed, so a grouped number such as "12 34 56" is entered as
                // "123456".
                String hisAcctNo = dtazvRecord.HisAccountNumber.Replace(" ", ""); 
                string hisBankCode = dtazvRecord.HisBankCode;                    
                String purpose = dtazvRecord.Purpose;
                                      
                // The keys are turned into strings here and compared with enum values further down
                // when their select boxes are set.
                String costChargingKey = Convert.ToString(dtazvRecord.CostChargingKey);  
                String ordersChargingKey = Convert.ToString(dtazvRecord.InstructionCode1); 
                String salariesChargingKey = Convert.ToString(dtazvRecord.InstructionCode2); 
                String unknownChargingKeyOne = Convert.ToString(dtazvRecord.InstructionCode3); 
                String unknownChargingKeyTwo = Convert.ToString(dtazvRecord.InstructionCode4);

                ParseAndCheckPaymentStatusBlock(executingAccount,
                    HtmlAgilityPackExtensions.HtmlWebScraper.SafeGetElementById(currentHtmlDocument, "linkedcredit"));               
                // Country, currency and amount are set before UpdatePaymentForm; every node looked
                // up after that call comes from the document it returns.
                HtmlNode sltPayeeAccountCountryCode = currentHtmlDocument.GetElementbyId("auftrag.auslandskz.fs1");
                if (sltPayeeAccountCountryCode == null)
                {
                    throw new ScraperParseException("Could not get select box for country code !");
                }                
                HtmlSelectBox selDTAZV = new HtmlSelectBox(sltPayeeAccountCountryCode);
                selDTAZV.SelectOption(payeeAccountCountryCode);              

                HtmlNode sltAmountCurrency = currentHtmlDocument.GetElementbyId("auftrag.waehrung.fs1");
                if (sltAmountCurrency == null)
                {
                    throw new ScraperParseException("Could not get select box for currency !");
                }

                HtmlSelectBox selCurrencyDTAZV = new HtmlSelectBox(sltAmountCurrency);
                selCurrencyDTAZV.SelectOption(amountCurrencyCode);

                // If the chosen currency option has an empty value, the record's own currency is
                // kept for the account-currency comparison, and the select box falls back to
                // option number 2. Otherwise the selected option value is what gets compared.
                String hisCurrencyCode = "";
                string selSessionCurrency = selCurrencyDTAZV.GetSelectedOptionValue();
                if ( selSessionCurrency == null || selSessionCurrency == "")
                {
                    hisCurrencyCode = amountCurrencyCode;
                    selCurrencyDTAZV.SelectOption(2);
                }
                else
                {
                    hisCurrencyCode = selSessionCurrency;
                }

                HtmlNode txtAmount = currentHtmlDocument.GetElementbyId("auftrag.betrag.fs1");
                if (txtAmount == null)
                {
                    throw new ScraperParseException("Could not get amount textfield !");
                }
                txtAmount.SetAttributeValue("value", transferAmount);

                // currentHtmlDocument is replaced by the refreshed form, so the nodes found
                // earlier belong to the old document.
                if ((currentHtmlDocument = UpdatePaymentForm(currentHtmlDocument, ref chkErrorMessage)) == null)
                    ParseError(chkErrorMessage);

                // A blank account number or bank code ends the order. The page's error messages
                // are checked first, and the exception is thrown in either case.
                if (hisAcctNo.Trim().Equals("") || hisBankCode.Trim().Equals(""))
                {
                    // Corresponding error must be on the page 
                    if ((currentHtmlDocument = CheckErrorMessages(currentHtmlDocument, ref chkErrorMessage)) == null)
                        ParseError(chkErrorMessage);
                    throw new ScraperErrorException("HKAUB", 
                        "Account number or IBAN must be available");
                }
                // The amount label is found two levels above the amount box and holds the account
                // currency as its second word.
                HtmlNode txtboxAmount = currentHtmlDocument.DocumentNode.SelectSingleNode(AmtKtoOnlyForAmountEURPath);
                HtmlNode laebelEuroBetrag = txtboxAmount.ParentNode.ParentNode.SelectSingleNode(
                    LabelBetragPath);
                if (laebelEuroBetrag == null)
                {
                    throw new ScraperParseException("Could not get amount label !");
                }
                String yourAccountCurrency = Utilities.HtmlDecode(laebelEuroBetrag.InnerHtml).Trim();
                // Splitting on a single space and taking token 1 needs at least two words in the
                // label; a double space would give an empty token.
                String accountCurrency = Regex.Split(yourAccountCurrency, Convert.ToString(' '))[1];
                // The comparison is an exact, case-sensitive string match between the transfer
                // currency and the account currency; any difference rejects the order.
                if (!hisCurrencyCode.Equals( accountCurrency) )
                {
                    throw new ScraperErrorException("Different currency in your account and transfer is not supported.",
                        "Your account-currency is not " + hisCurrencyCode + "."); 
                }

                // Only checked for presence here; the node is then passed by ref to
                // SetTextFieldContent for the optional name, postal and bank fields.
                HtmlNode rdPayeeAccount = currentHtmlDocument.DocumentNode.SelectSingleNode(
                    AufEigeneKontoPath);               
                if (rdPayeeAccount == null)
                {
                    throw new ScraperParseException("Could not get payee-account option-button !");
                }
                
                HtmlNode txtPayeeNameAccountHolderOne = currentHtmlDocument.GetElementbyId("auftrag.empfaenger1.bg1");
                if (txtPayeeNameAccountHolderOne == null)
                {
                    throw new ScraperParseException("Could not get textbox for payee name 'Kontoinhaber' !");
                }
                // The joined first and second address lines go into the account holder field.
                txtPayeeNameAccountHolderOne.SetAttributeValue("value", hisNameOne);
                SetTextFieldContent(currentHtmlDocument, ref rdPayeeAccount, 
                    "auftrag.empfaenger1.bg2", "value", hisNameTwo);
                SetTextFieldContent(currentHtmlDocument, ref rdPayeeAccount,
                   "auftrag.empfaenger2.bg2", "value", hisPostalCode);

                HtmlNode txtPayeeAccountNumber = currentHtmlDocument.GetElementbyId("auftrag.konto.fs1");
                if (txtPayeeAccountNumber == null)
                {
                    throw new ScraperParseException("Could not get account number textbox !");
                }
                txtPayeeAccountNumber.SetAttributeValue("value", hisAcctNo);               
                HtmlNode txtPayeeBankCodeNumber = currentHtmlDocument.GetElementbyId("auftrag.blz.fs1");
                if (txtPayeeBankCodeNumber == null)
                {
                    throw new ScraperParseException("Could not get bank code textbox !");
                }
                txtPayeeBankCodeNumber.SetAttributeValue("value", hisBankCode);               
                SetTextFieldContent(currentHtmlDocument, ref rdPayeeAccount,
                    "auftrag.bname1.bg1", "value", hisBankNameOne);
                // Bank address lines three and four share one field, separated by a comma.
                SetTextFieldContent(currentHtmlDocument, ref rdPayeeAccount,
                   "auftrag.bname1.bg2", "value", hisBankNameTwo + ", " + hisBankPostalCode ); 

                HtmlNode txtAreaPurpose = currentHtmlDocument.GetElementbyId("auftrag.verwendungszweck.bg1");
                if (txtAreaPurpose == null)
                {
                    throw new ScraperParseException("Could not get textbox for purpose !");
                }
                
                // The purpose is written as the inner HTML of the text area, not as a value
                // attribute.
                txtAreaPurpose.InnerHtml = purpose;
                HtmlNode sltChargesAllotion = currentHtmlDocument.GetElementbyId("auftrag.kennzeichenentgelte.fs1");
                if (sltChargesAllotion == null)
                {
                    throw new ScraperParseException("Could not get select box for charges allotition !");
                }

                // The cost key is parsed as a 16-bit integer and matched against three ChargingKey
                // values. Any other number leaves the select box at its current option, and a
                // non-numeric key makes Convert.ToInt16 throw.
                HtmlSelectBox selChargesAllotment = new HtmlSelectBox(sltChargesAllotion);

                // Set the pull down-menu for charges allotment to index
                if (Convert.ToInt16(costChargingKey) == (int)ChargingKey.AlwaysOurCostAccount)
                {
                    selChargesAllotment.SelectOption("L");
                }
                if (Convert.ToInt16(costChargingKey) == (int)ChargingKey.AlwaysOurCostCash)
                {
                    selChargesAllotment.SelectOption("B");
                }
                if (Convert.ToInt16(costChargingKey) == (int)ChargingKey.Share)
                {
                    selChargesAllotment.SelectOption("T");
                }

                HtmlNode sltInstructionKey = currentHtmlDocument.GetElementbyId("auftrag.anweisungsschluessel.fs1");
                if (sltInstructionKey == null)
                {
                    throw new ScraperParseException("Could not get select box for instruction key !");
                }

                // Only InstructionCode1 is matched, against the decimal string of each
                // InstructionKey value; a code that matches none leaves the current selection.
                HtmlSelectBox selDTAZVInstructionKey = new HtmlSelectBox(sltInstructionKey);
                if (ordersChargingKey.Equals(System.Convert.ToString((int)InstructionKey.Orders)))
                {
                    selDTAZVInstructionKey.SelectOption("O");
                }
                if (ordersChargingKey.Equals(System.Convert.ToString((int)InstructionKey.Consolidated)))
                {
                    selDTAZVInstructionKey.SelectOption("Q");
                }
                if (ordersChargingKey.Equals(System.Convert.ToString((int)InstructionKey.Salaries)))
                {
                    selDTAZVInstructionKey.SelectOption("L");
                }
                if (ordersChargingKey.Equals(System.Convert.ToString((int)InstructionKey.Proceeds)))
                {
                    selDTAZVInstructionKey.SelectOption("E");
                }
                if (ordersChargingKey.Equals(System.Convert.ToString((int)InstructionKey.Payslips)))
                {
                    selDTAZVInstructionKey.SelectOption("G");
                }

                // The filled form is checked before the submit command is built.
                if ((currentHtmlDocument = CheckDTAZVPaymentForm(currentHtmlDocument, ref chkErrorMessage)) == null)
                    ParseError(chkErrorMessage);

                // The next button's onclick is rewritten with a command built from the current
                // page and the order segment before SubmitDTAZVPaymentForm is called.
                String nextHTMLFormCommand = CreateSubmitProcessNewFormCmd(currentHtmlDocument, transaction.OrderSegment);
                HtmlNode submitBtnNextForm = HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(currentHtmlDocument,
                    EditFormNextButtonPath);
                submitBtnNextForm.SetAttributeValue("onclick", nextHTMLFormCommand);

                if ((currentHtmlDocument = SubmitDTAZVPaymentForm(currentHtmlDocument, ref chkErrorMessage)) == null)
                    ParseError(chkErrorMessage);
            }          
        }     
  
       /// <summary>
       /// Handles an HKCCS SEPA credit transfer in a single form. It follows the same page sequence
       /// as HKAUB, but uses IBAN and BIC instead of account number, bank code and bank address.
       /// </summary>
       [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void ExecuteHKCCS(BACSegment bpdSegment, BACAccount executingAccount,
            BACTransaction transaction)
        {
            string chkErrorMessage = "";
            // Get and check SEPA credit orders; just one order as in interface can only be single booking at a time
            BACSepaMessage pain001Message = new BACSepaMessage();
            pain001Message.Segment = transaction.OrderSegment;
            BACSepaOrders orders = pain001Message.Orders;
            // More than one order is reported through ParseError. The loop below takes only the
            // first order, and an empty collection leaves selectedOrder null.
            if (orders.Count > 1)
            {
                ParseError("Commerzbank Flexcash interface does not support more than one single order ! ");
            }
            BACSepaOrder selectedOrder = null;
            foreach (BACSepaOrder order in orders)
            {
                selectedOrder = order;
                break;
            }
            if (selectedOrder == null)
            {
                ParseError("No valid SEPA order found !");
            }

            if ((currentHtmlDocument = OpenPaymentPage(currentHtmlDocument, ref chkErrorMessage)) == null)
                ParseError(chkErrorMessage);
            if ((currentHtmlDocument = OpenNewPaymentForm(currentHtmlDocument, ref chkErrorMessage)) == null)
                ParseError(chkErrorMessage);

            ParseAndCheckPaymentStatusBlock(executingAccount,
                HtmlAgilityPackExtensions.HtmlWebScraper.SafeGetElementById(currentHtmlDocument, "linkedcredit"));
            
            HtmlNode sltPayeeAccountCountryCode = currentHtmlDocument.GetElementbyId("auftrag.auslandskz.fs1");
            if (sltPayeeAccountCountryCode == null)
            {
                throw new ScraperParseException("Could not get select box for country code !");
            }
            HtmlSelectBox selSepa = new HtmlSelectBox(sltPayeeAccountCountryCode);
            // The payee country is the IBAN's two-letter country prefix: an IBAN starting "DE"
            // selects "DE". The IBAN needs at least two characters.
            selSepa.SelectOption(selectedOrder.ToAccount.IBAN.Substring(0,2));
            
            HtmlNode sltAmountCurrency = currentHtmlDocument.GetElementbyId("auftrag.waehrung.fs1");
            if (sltAmountCurrency == null)
            {
                throw new ScraperParseException("Could not get select box for currency !");
            }
            HtmlSelectBox selCurrencySepa = new HtmlSelectBox(sltAmountCurrency);
            selCurrencySepa.SelectOption(selectedOrder.CurrencyCode);

            HtmlNode txtAmount = currentHtmlDocument.GetElementbyId("auftrag.betrag.fs1");
            if (txtAmount == null)
            {
                throw new ScraperParseException("Could not get amount textfield !");
            }
            txtAmount.SetAttributeValue("value", Convert.ToString(selectedOrder.Amount));
            
            HtmlNode txtIBAN = currentHtmlDocument.GetElementbyId("auftrag.iban.fs1");
            if (txtIBAN == null)
            {
                throw new ScraperParseException("Could not get payee iban textbox !");
            }
            // set payee iban value attribute
            txtIBAN.SetAttributeValue("value", Convert.ToString( selectedOrder.ToAccount.IBAN));

            HtmlNode txtBIC = currentHtmlDocument.GetElementbyId("auftrag.bic.fs1");
            if (txtBIC == null)
            {
                throw new ScraperParseException("Could not get payee BIC textbox !");
            }
            // set payee bic value attribute
            txtBIC.SetAttributeValue("value", Convert.ToString(selectedOrder.ToAccount.BIC));

            // Refreshes the form once country, currency, amount, IBAN and BIC are set; payee name
            // and purpose are looked up in the new document.
            if ((currentHtmlDocument = UpdatePaymentForm(currentHtmlDocument, ref chkErrorMessage)) == null)
                ParseError(chkErrorMessage);

            // Unlike HKAUB, the payee name goes into the single field empfaenger1.fs1 and uses
            // only NameEins.
            HtmlNode txtPayeeName = currentHtmlDocument.GetElementbyId("auftrag.empfaenger1.fs1");
            if (txtPayeeName == null)
            {
                throw new ScraperParseException("Could not get payee name textbox !");
            }            
            txtPayeeName.SetAttributeValue("value", selectedOrder.ToAccount.NameEins);

            HtmlNode txtAreaPurpose = currentHtmlDocument.GetElementbyId("auftrag.verwendungszweck.bg1");
            if (txtAreaPurpose == null)
            {
                throw new ScraperParseException("Could not get textbox for purpose !");
            }
            txtAreaPurpose.InnerHtml = selectedOrder.Purpose;

            // The check and submit steps follow the same order as in HKAUB, using the SEPA
            // versions of the helpers.
            if ((currentHtmlDocument = CheckSepaPaymentForm(currentHtmlDocument, ref chkErrorMessage)) == null)
                ParseError(chkErrorMessage);

            String nextHTMLFormCommand = CreateSubmitProcessNewFormCmd(currentHtmlDocument, transaction.OrderSegment);
            HtmlNode submitBtnNextForm = HtmlAgilityPackExtensions.HtmlWebScraper.SafeSelectSingleNode(currentHtmlDocument,
                EditFormNextButtonPath);
            submitBtnNextForm.SetAttributeValue("onclick", nextHTMLFormCommand);

            if ((currentHtmlDocument = SubmitSepaPaymentForm(currentHtmlDocument, ref chkErrorMessage)) == null)
                ParseError(chkErrorMessage);
        }              

    }
}
