/*
 * Sets up a new bank access and turns the result into a list of account descriptions. Create takes
 * the access type from the first login info set and writes user ID, customer ID and bank code into
 * the shared setup fields of the global adapter. It then gets a contact from the engine setup
 * call, or from a chip-card contact for ChipTAN under PIN/TAN. With a contact it loads TAN
 * methods, reads the accounts the contact store lists for it, and builds one response per resolved
 * account with balance, owner and infocenter data. Failures end in an AccountSetupException whose
 * report is either converted by ConvertErrorReport or built in place.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Rendazo.ApplicationModel;
using Rendazo.ApplicationModel.Contracts;
using Rendazo.LetsTrade;
using Rendazo.DalraNex.LetsTrade.Constanten;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using Rendazo.DalraNex.LetsTrade.Constanten.Types;
using Rendazo.DalraNex.LetsTrade.Contracts;
using Rendazo.Shared.UI.Controls;
using AccountSetupException = Rendazo.DalraNex.LetsTrade.Constanten.AccountSetup2Exception;
using AccountType = Rendazo.DalraNex.LetsTrade.Constanten.AccountType;
using Instruction = Rendazo.DalraNex.LetsTrade.Constanten.Types.Instruction;
using Person = Rendazo.DalraNex.LetsTrade.Constanten.Types.Person;
using LTErrorReport_Reply = Rendazo.LetsTrade.Types.LTErrorReportWebService.LTErrorReport_Reply;

namespace Rendazo.DalraNex.LetsTrade.Proxy
{
    /// <summary>
    /// Has no fields of its own and keeps its state in the global adapter's AccountSetupData, so
    /// calls on any instance share and overwrite the same NewContact and setup fields.
    /// </summary>
    public class NewAccountInfoSet : ProxyBase, INewAccountInfoSet
    {

        /// <summary>
        /// Legt einen Zugang bei der Bank an
        /// </summary>
        public NewAccountInfoSetResponse Create(
            NewBankLoginInfoSetResponse loginInfoSet,
            String userId,
            String customId,
            String hbciSicherheitsverfahren)
        {
            // Passes an empty secure media ID; it is used only by CreateChipContact on the PIN/TAN
            // ChipTAN route and by the balance query for each account.
            return Create(loginInfoSet, userId, customId, hbciSicherheitsverfahren, string.Empty);
        }
        /// <summary>
        /// Legt einen Zugang bei der Bank an
        /// </summary>
        public NewAccountInfoSetResponse Create(
            NewBankLoginInfoSetResponse loginInfoSet,
            String userId,
            String customId,
            String hbciSicherheitsverfahren,
            String secureMediaId)
        {
            // The finally block hides the busy window on every exit, whether by return,
            // AccountSetupException or a parse error, and also when a throw comes before
            // ShowBusyWindow has run.
            try
            {
                // Only the user and customer IDs are logged; the HBCI method and the secure media
                // ID are not.
                GlobalAdapter.Instance.LoggingService.Log(Category.Debug, @"---------------------------" + DateTime.Now + @"--------------------------------Class: NewAccountInfoSet 
 	-- Method: Create 
		--- Parameter: 
			---- U " + userId + @"
			---- C " + customId);

                NewAccountInfoSetResponse accountInfoSetResponse = new NewAccountInfoSetResponse();

                String message = String.Empty;

                // Written by the engine setup calls as an out value and read only right after
                // them, so it needs no initial value.
                LTErrorReport_Reply errorReport;
                // Stays null unless a setup route reports an error; if no contact results,
                // whatever it holds becomes the payload of the final exception.
                LTErrorReportReply reportReply = null;
                LTContact contact = null;

                // Kept when no parameter of the login set matches the set's access type;
                // OnlineBanking takes none of the branches below, so no contact is made and Create
                // ends in an AccountSetupException with a null report.
                LTAccessType accessType = LTAccessType.OnlineBanking;

                // bestimme den Type der Schnittstelle aus den Parametern
                foreach (NewBankLoginParameterInfoResponse parameter in loginInfoSet.First().NewBankLoginParameterInfoList)
                {
                    // Only a parameter whose Schnittstelle equals the set's own AccessType counts,
                    // so every match gives the same value; its name is parsed into LTAccessType,
                    // which throws if that enum has no member of that name.
                    if (parameter.Schnittstelle == loginInfoSet.First().AccessType)
                    {
                        accessType = (LTAccessType)Enum.Parse(typeof(LTAccessType), parameter.Schnittstelle.ToString());
                    }
                }

                // durchsuche die für diese Bank konfigurierten Konfigurationselemente
                foreach (LTAccountAccessType type in GlobalAdapter.Instance.LtAdapter.AccountSetupData.AccountSetup1AccessTypes)
                {
                    // Only configuration entries for the chosen access type are filled; if several
                    // entries share it, each one is processed.
                    if (type.Schnittstelle == accessType)
                    {
                        GlobalAdapter.Instance.LoggingService.Log(Category.Debug, @"---------------------------" + DateTime.Now + @"--------------------------------Class: NewAccountInfoSet 
 	-- Method: Create (Section: Zuweisung zu ID erfolgt gleich) n		--- Parameter: 
			---- Schnittstelle " + type.Schnittstelle);


                        // gehe durch alle Obejkte, die da auftauchen dürfen
                        foreach (LTAccountAccessType.LTAccountSetupField fielditem in type.AccountSetupFields)
                        {
                            // greife nur auf die Parameter zu, die durch den Konfiguratonstype erlaubt sind
                            var p = type.AccountSetupParameters.FirstOrDefault(param => param.FieldRule == @"$" + fielditem.ID); 

                            // A field is tied to the parameter whose FieldRule is '$' plus the
                            // field's ID, and that parameter's ID decides what the field gets.
                            // Example: field ID 3 and a parameter with FieldRule '$3' and ID 'USR'
                            // give the field the user ID; with no such parameter the empty ID
                            // falls through to the default value.
                            var FieldItemID = string.Empty;
                            if (p != null)
                                FieldItemID = p.ID;

                            // Writes straight into the shared configuration, so the values are in
                            // place before the setup calls further down; only the first login
                            // set's bank code is used.
                            SetAccountSetupFieldItemValues(FieldItemID, loginInfoSet.First().BankCode, userId, customId, fielditem);

                            // Mandatory fields are only logged here; an empty value in a
                            // non-optional field is not rejected.
                            if (!fielditem.Optional)
                            {
                                GlobalAdapter.Instance.LoggingService.Log(Category.Debug, @"---------------------------" + DateTime.Now + @"--------------------------------Class: NewAccountInfoSet 
 	-- Method: Create (Section: Zuweisung zu ID) n		--- Parameter: 
			---- U " + userId + @"
			---- C " + customId + @"
			---- ID: " + fielditem.ID);
                            }
                        }
                    }
                }

                // Shown only after the field setup, just before the bank calls; the finally block
                // hides it.
                ShowBusyWindow();


                // Bei DDV und FinTS oder bei PIN/Tan wird die Banknachricht generiert
                if (accessType == LTAccessType.DDV || accessType == LTAccessType.FinTS || accessType == LTAccessType.ChipTan || accessType == LTAccessType.ExternalAPI)
                {
                    // message and errorReport are both out values. As in the ordinary PIN/TAN
                    // branch, errorReport is converted into a report the user can see.
                    contact = GlobalAdapter.Instance.LtAdapter.LTAccountSetup2(accessType, true, out message, out errorReport);

                    // Falls ein Fehler kam, wird der reportReply konvertiert         
                    if (errorReport != null)
                    {
                        // If a contact also came back, this converted report is dropped, because
                        // the contact branch below either returns or throws its own report.
                        reportReply = ConvertErrorReport(errorReport);
                    }
                }
                else if(accessType == LTAccessType.PIN_TAN)
                {
                    // Both PIN/TAN routes need the bank code; a null code ends setup with an
                    // ApplicationException, not an AccountSetupException.
                    var bankcode = loginInfoSet.First().BankCode;
                    if (bankcode == null)
                        throw new ApplicationException("Could not find bankcode in logininfoset!");

                    // das ist für tantypen auch nicht gedacht. 
                    if (hbciSicherheitsverfahren == HBCISicherheitsVerfahren.ChipTAN.ToString())
                    {
                        // NewContact is created only when absent, so a contact prepared earlier,
                        // such as the account number set by CreateForPayPal, is kept and only its
                        // SecurityMediaDetailID is replaced.
                        if (GlobalAdapter.Instance.LtAdapter.AccountSetupData.NewContact == null)
                        {
                            GlobalAdapter.Instance.LtAdapter.AccountSetupData.NewContact = new LTAccountSetupData.Contact();
                            GlobalAdapter.Instance.LtAdapter.AccountSetupData.NewContact.SecurityMediaDetailID = "Chipkarte";
                        }
                        else
                        {
                            GlobalAdapter.Instance.LtAdapter.AccountSetupData.NewContact.SecurityMediaDetailID = "Chipkarte";
                        }

                        // Chip cards skip the engine setup call; any non-empty message from
                        // CreateChipContact counts as failure, even if a contact was returned.
                        LtChipContact chipContact = new LtChipContact();
                        contact = chipContact.CreateChipContact(bankcode, secureMediaId, out message);
                        if (!string.IsNullOrEmpty(message))
                        {
                            // The same text goes into ErrorMessage and Message and no log files
                            // are requested; the two fixed help instructions below use square
                            // brackets for markup, as the texts from ConvertErrorReport do.
                            reportReply = new LTErrorReportReply() { ErrorMessage = message, Message = message, NeedLogFiles = false};

                            reportReply.Instructions.Add(new Instruction()
                            {
                                Activity = null,
                                Command = null,
                                PossibleReason = null,
                                LongText =
                                    @"1. Lesen Sie in der [a href=\""FAQ\""]Online-Hilfe[/a]."
                            });
                            reportReply.Instructions.Add(new Instruction()
                            {
                                Activity = null,
                                Command = null,
                                PossibleReason = null,
                                LongText =
                                    @"2. Lesen Sie im [a href=\""Forum\""]Forum[/a]."
                            });

                            throw new AccountSetupException(reportReply);

                        }
                    }
                    else
                    {
                        // normale tans
                        if (GlobalAdapter.Instance.LtAdapter.AccountSetupData.NewContact == null)
                        {
                            // Same rule as the chip branch, but the media detail is set to 'File'.
                            GlobalAdapter.Instance.LtAdapter.AccountSetupData.NewContact = new LTAccountSetupData.Contact();
                            GlobalAdapter.Instance.LtAdapter.AccountSetupData.NewContact.SecurityMediaDetailID = "File";
                        }
                        else
                        {
                            GlobalAdapter.Instance.LtAdapter.AccountSetupData.NewContact.SecurityMediaDetailID = "File";    
                        }

                        // Same engine setup call as the DDV/FinTS branch; the only difference is
                        // the NewContact prepared just above.
                        contact = GlobalAdapter.Instance.LtAdapter.LTAccountSetup2(accessType, true, out message, out errorReport);
                        if (errorReport != null)
                        {
                            reportReply = ConvertErrorReport(errorReport);
                        }
                    }
                }



                // A contact means the bank access exists; from here Create either returns the
                // account set or throws its own 'no account' report.
                if (contact != null)
                {
                    // jetzt gehen wir durch die tans. (lädt auf tan HTML usw...)
                    var tanOperations = new TanOperations();
                    // TAN methods come from the first login set, not from the contact; the flag is
                    // true only when that set's AccountType as an integer is 501, and the other
                    // strings are passed empty.
                    accountInfoSetResponse.TanMethods = tanOperations.GetTanMethoden(contact.ContactID, loginInfoSet.First().AccessType, loginInfoSet.First().BankCode,
                        "", (int) loginInfoSet.First().AccountType == 501, "", "", "");

                    GlobalAdapter.Instance.LoggingService.Log(Category.Debug, @"---------------------------" + DateTime.Now + @"--------------------------------Class: NewAccountInfoSet 
 	-- Method: Create (Section: Contact gefunden) n		--- Parameter: 
			---- Message "    + message    + @"
			---- contactID "  + contact.ContactID         + @"
			---- bankCode "   + contact.BankCode            + @"
			---- AccessType " + contact.AccessType);

                    // The store is initialised before each use and then read through its singleton
                    // instance.
                    LTContactStore.Initialize();
                    LTContactStore store = LTContactStore.Instance;

                    // lese alle Konten der Bank!
                    var infoList = store.GetAccountsInfo(
                        contact.BankCode,
                        contact.AccessType.ToString(),
                        contact.ContactID);
                    // Counts entries that could not be resolved; compared with the list size after
                    // the loop.
                    var i = 0;
                    foreach (var accountsListInfo in infoList)
                    {
                        // Converts the contact's access type by name into the AccessType enum that
                        // GetContactAndAccount takes; a name missing there throws.
                        var LtAccessType = (Rendazo.DalraNex.LetsTrade.Constanten.AccessType)Enum.Parse(typeof(Rendazo.DalraNex.LetsTrade.Constanten.AccessType), contact.AccessType.ToString());
                        LTContact ltContact;
                        LTAccount ltAccount;
                        // Resolves contact and account for this entry with transaction type SAL;
                        // the boolean is true only when Kontotyp as an integer is 13.
                        GetContactAndAccount(contact.ContactID, 
                            LtAccessType, 
                            accountsListInfo.BLZ, 
                            accountsListInfo.Kontonummer, 
                            LTTransactionType.SAL, 
                            (int) accountsListInfo.Kontotyp == 13, 
                            accountsListInfo.Unterkontomerkmal, 
                            accountsListInfo.Produktbezeichnung, 
                            accountsListInfo.Waehrung, 
                            out ltContact, 
                            out ltAccount);
                        // An unresolved entry is logged and skipped without a response, but still
                        // counts toward the 'no account' check after the loop.
                        if (ltAccount == null)
                        {
                            i++;
                            GlobalAdapter.Instance.LoggingService.Log(Category.Debug, @"---------------------------" + DateTime.Now + @"--------------------------------Class: NewAccountInfoSet 
 	-- Method: Create (Section: Contact Accounts) Fehler: Account nicht gefunden!n		--- Parameter: 
			---- AcountType '" + accountsListInfo.Kontotyp + @"'
			---- BLZ '"  + accountsListInfo.BLZ + @"'
			---- Kontonummer '" + accountsListInfo.Kontonummer + @"'");
                            continue;
                        }

                        GlobalAdapter.Instance.LoggingService.Log(Category.Debug, @"---------------------------" + DateTime.Now + @"--------------------------------Class: NewAccountInfoSet 
 	-- Method: Create (Section: Contact Accounts) n		--- Parameter: 
			---- AcountType " + ltAccount.AccountType + @"
			---- Kontonummer " + ltAccount.Kontonummer);

                        GlobalAdapter.Instance.LoggingService.Log(Category.Debug, @"---------------------------" + DateTime.Now + @"--------------------------------Class: NewAccountInfoSet 
 	-- Method: Create (Section: Contact Accounts) n		--- Parameter: 
			---- Schritt 1");
                        GlobalAdapter.Instance.LoggingService.Log(Category.Debug, @"---------------------------" + DateTime.Now + @"--------------------------------Class: NewAccountInfoSet 
 	-- Method: Create (Section: Contact Accounts) n		--- Parameter: 
			---- Schritt 2");

                        // Copies the account's key/value parameters into the response format in
                        // their enumeration order.
                        var parameterList = new List<AccountParameter>();
                        // jetzt die parameter packen
                        foreach (var kvp in ltAccount.AccountParameters)
                        {
                            parameterList.Add(new AccountParameter()
                            {
                                Key = kvp.Key,
                                Value = kvp.Value
                            });
                        }

                        GlobalAdapter.Instance.LoggingService.Log(Category.Debug, @"---------------------------" + DateTime.Now + @"--------------------------------Class: NewAccountInfoSet 
 	-- Method: Create (Section: Contact Accounts) n		--- Parameter: 
			---- Schritt 3");

                        // Stays null when the account does not offer SAL;
                        // GetNewAccountInfoWithCurrency then fills zero balance, zero overdraft
                        // and an empty currency.
                        NewAccountBalanceResponse balanceResponse = null;
                        if (GlobalAdapter.Instance.LtAdapter.TransactionAvailable(ltAccount, LTTransactionType.SAL))
                        {
                            var newAccountBalance = new NewAccountBalance();
                            // Passes on the secure media ID given to Create, so the empty one from
                            // the four-argument overload reaches the balance query too.
                            balanceResponse = newAccountBalance.GetNewAccountBalance(ltContact, ltAccount, secureMediaId);
                        }
                        else
                        {
                            GlobalAdapter.Instance.LoggingService.Log(Category.Debug, string.Format("NewAccountInfoSet: Konto mit Ktnr='{0}' unterstützt keine Saldenabfrage TransactionType.SAL",ltAccount.Kontonummer));
                        }

                        // Erstmal nur Bonuskarte umbauen,. da allen anderen Schnittstellen 
                        // bereits customId leer ist und accounname aus dem Bankstring genommen wird. 
                        // Bonuskarten sind bisher noch nicht wierderholbar...
                        if (ltAccount.AccountType == LTAccountType.BonusCard)
                        {
                            // The card is filled only when both name and number are empty: the
                            // customer ID becomes the number and the provider found for the bank
                            // code becomes the name.
                            if (string.IsNullOrEmpty(ltAccount.Accountname) && string.IsNullOrEmpty(ltAccount.Kontonummer))
                            {
                                ltAccount.Kontonummer = customId;
                                var bonusCardInfo = new Rendazo.LetsTrade.BonusCardAdapter.BonuscardInfo();
                                ltAccount.Accountname = bonusCardInfo.FindByBLZ(loginInfoSet.First().BankCode).Provider.ToString();
                            }
                        }
                        else if (ltAccount.AccountType == LTAccountType.EPayment)
                        {
                            // E-payment accounts get only a provider name; unlike bonus cards, the
                            // number stays empty.
                            if (string.IsNullOrEmpty(ltAccount.Accountname) && string.IsNullOrEmpty(ltAccount.Kontonummer))
                            {
                                var paymentInfo = new Rendazo.LetsTrade.EPaymentAdapter.EPaymentInfo();
                                ltAccount.Accountname = paymentInfo.FindByBLZ(loginInfoSet.First().BankCode).Provider.ToString();
                            }
                        }

                        var accountOwner = string.Empty;
                        // An owner name is taken only from VELSAFEN accounts. Bonus cards, e-payment
                        // and other account kinds get an empty owner.
                        if (ltAccount.AccountType != LTAccountType.EPayment && ltAccount.AccountType != LTAccountType.BonusCard)
                        {
                            var velsafenAccount = ltAccount as Rendazo.LetsTrade.VELSAFENAdapter.LTDDBACAccount;
                            if (velsafenAccount != null)
                            {
                                accountOwner = velsafenAccount.Account.NameEins;
                            }
                        }


                        // Every listed account is marked as checked; number, name, bank code and
                        // type come from the list entry, and only the parameters and owner from
                        // the resolved account.
                        var NewAccountInfoResponse = GetNewAccountInfoWithCurrency(balanceResponse, true, accountsListInfo, accountOwner, parameterList, contact.ContactID);
                        // Stay empty strings when no adapter is present, so the response never
                        // carries null for these three.
                        string Url = "";
                        string hbciVersion = "";
                        string securityFunction = "";
                        if (GlobalAdapter.Instance.LtAdapter != null)
                        {
                            // Looks up infocenter data with the values just put into the response
                            // and the contact's own access type.
                            GlobalAdapter.Instance.LtAdapter.GetAccountDataForInfocenter(NewAccountInfoResponse.BankCode, NewAccountInfoResponse.Number, contact.AccessType, NewAccountInfoResponse.Unterkontenmerkmal, NewAccountInfoResponse.ContactID, NewAccountInfoResponse.Name, out Url, out hbciVersion, out securityFunction);
                        }

                        NewAccountInfoResponse.Url = Url;
                        NewAccountInfoResponse.HbciVersion = hbciVersion;
                        NewAccountInfoResponse.SecurityFunction = securityFunction;



                        // Only resolved accounts are added, in the order the store returned them.
                        accountInfoSetResponse.Add(NewAccountInfoResponse);
                    }

                    // True when every entry was skipped, and also when the store returned none,
                    // since both are then zero. Example: three entries, all unresolved, give i = 3
                    // and a throw; with one resolved, i = 2 and a set of one account is returned.
                    if (infoList.Count == i)
                    {
                        // Es kam ein Konto zurück, das aber von der LetsTrade Logik nicht akzeptiert wurde. 
                        // Sehr unwahrscheinlich ...
                        reportReply = new LTErrorReportReply()
                        {
                            ErrorMessage = "Es wurde kein Konto zu den eingegebenen Verbindungsdaten von der Bank zurück gegeben",
                            Message = "Es wurde kein Konto zu den eingegebenen Verbindungsdaten von der Bank zurück gegeben",
                            NeedLogFiles = false
                        };

                        // Unlike the other built reports, this instruction has Activity and
                        // PossibleReason set and no number prefix.
                        reportReply.Instructions.Add(new Instruction()
                        {
                            Activity = "Kontaktieren Sie Ihre Bank",
                            PossibleReason = "Ihr Konto wurde evtl. geschlossen",
                            LongText = "Kontaktieren Sie Ihre Bank"
                        });
                        throw new AccountSetupException(reportReply);
                    }
                    else
                    {
                        GlobalAdapter.Instance.LoggingService.Log(Category.Debug, @"---------------------------" + DateTime.Now + @"--------------------------------Class: NewAccountInfoSet 
 	-- Method: Create ENDE");
                        return accountInfoSetResponse;
                    }
                }
                                             
                // The logged message may be empty when no setup route ran.
                GlobalAdapter.Instance.LoggingService.Log(Category.Debug, @"---------------------------" + DateTime.Now + @"--------------------------------Class: NewAccountInfoSet 
 	-- Method: Create ENDE Fehler da kein ContactID gefundenn		--- Parameter: 
			---- Message " + message );

                // Reached only when no contact was obtained. reportReply is filled only when the
                // DDV/FinTS/ChipTan or ordinary PIN/TAN path returned an error report; otherwise
                // it is still null here.
                throw new AccountSetupException(reportReply);
            }
            finally
            {
                HideBusyWindow();
            }
        }

        /// <summary>
        /// Converts the engine's error report into the report the user sees. A report without
        /// contact information or instructions gives none.
        /// </summary>
        private static LTErrorReportReply ConvertErrorReport(LTErrorReport_Reply errorReport)
        {
            Person person = errorReport.ContactInformation == null ? null : new Person()
            {
                City = errorReport.ContactInformation.City,
                CustomerNumber = errorReport.ContactInformation.CustomerNumber,
                EMailAdress = errorReport.ContactInformation.EMailAdress,
                Fax = errorReport.ContactInformation.Fax,
                Name = errorReport.ContactInformation.Name,
                PostCode = errorReport.ContactInformation.PostCode,
                Street = errorReport.ContactInformation.Street,
                Telephone = errorReport.ContactInformation.Telephone,
                URL = errorReport.ContactInformation.URL
            };

            // Numbering starts at 1 and goes up for every instruction, even one without long text,
            // so numbers can skip: 'Check <PIN>', empty, 'Menu->Setup' become '1. Check [PIN]',
            // empty, '3. Menu->Setup'.
            var instructionList = new List<Instruction>();
            var i = 1;
            // A missing instruction array is treated as empty, which gives an empty list.
            foreach (var instruction in errorReport.Instructions ?? new Rendazo.LetsTrade.Types.LTErrorReportWebService.Instruction[0])
            {
                var item = new Instruction();
                item.Activity = instruction.Activity;
                item.Command = instruction.Command;
                var longText = instruction.LongText;
                if (!string.IsNullOrEmpty(longText))
                {
                    // Angle brackets become square brackets; '->' is first swapped for a
                    // placeholder word so its '>' is kept, then put back. A text that already
                    // contains that placeholder word also comes out as '->'.
                    longText = string.Format("{0}. ", i) + instruction.LongText.Replace(@"->", @"PfeilNachRechts").Replace("<", "[").Replace(">", "]").Replace(@"PfeilNachRechts", @"->");
                }
                item.LongText = longText;
                item.PossibleReason = instruction.PossibleReason;
                item.ShortText = instruction.ShortText;
                instructionList.Add(item);
                i++;
            }

            // Message is also taken from ErrorMessage, so both hold the same text; the IDs and the
            // log file flag are copied unchanged.
            return new LTErrorReportReply()
            {
                BucketID = errorReport.BucketID,
                ContactInformation = person,
                ErrorMessage = errorReport.ErrorMessage,
                Instructions = instructionList,
                Message = errorReport.ErrorMessage,
                NeedLogFiles = errorReport.NeedLogFiles,
                ReportID = errorReport.ReportID,
                TrackingID = errorReport.TrackingID
            };
        }

        /// <summary>
        /// Fills one setup field from the parameter ID found for it. The three known IDs set the
        /// field and return; any other ID, including the empty one, falls back to the field's
        /// default value. Matching is exact and case-sensitive.
        /// </summary>
        private void SetAccountSetupFieldItemValues(string id, string blz, string userId, string customId, LTAccountAccessType.LTAccountSetupField fielditem)
        {
            switch (id)
            {
                // customId must not be null here, since ToUpper is called on it; 'NOTSET' in any
                // letter case clears it, so 'notset' becomes empty.
                case "ID":
                    // wenn die Kundennummer auf NOTSET steht, dann leer machen
                    if (customId.ToUpper() == "NOTSET")
                    {
                        customId = string.Empty;
                    }
                    fielditem.Value = customId;
                    return;
                case "USR":
                    fielditem.Value = userId;
                    return;
                case "USEBLZ":
                    fielditem.Value = blz;
                    return;
            };
            // With an empty or null default, the field keeps the value it already had, possibly
            // one from an earlier call, since the configuration is shared.
            if (!string.IsNullOrEmpty(fielditem.DefaultValue))
            {
                fielditem.Value = fielditem.DefaultValue;
            }
        }

        /// <summary>
        /// Builds one account response from a list entry and an optional balance, without touching
        /// shared state.
        /// </summary>
        public NewAccountInfoResponse GetNewAccountInfoWithCurrency(
            NewAccountBalanceResponse balanceResponse,
            Boolean check,
            LTAccountsListInfo accountListInfo,
            String owner,
            List<AccountParameter> accountParameterList,
            string contactID)
        {
            // Both balance parts are null when no balance was fetched.
            var CurrentValutaBalance = balanceResponse?.CurrentValutaBalance;
            var amount = balanceResponse==null? null : balanceResponse.OverdraftLimit;
            // Kontotyp is mapped into AccountType by member name, not by number; Enum.Parse throws
            // for a name AccountType does not define.
            var accountType = (AccountType)Enum.Parse(typeof(AccountType), accountListInfo.Kontotyp.ToString());
            if (accountType == AccountType.Empty && !Enum.TryParse(accountListInfo.Kontotyp.ToString(), out accountType))
            {
                accountType = AccountType.Empty;
            }

            // Without a balance, SaldoVom is set to the current local time minus one day and Saldo
            // and OverdraftLimit to 0; Name and OriginalName both start as the product name.
            return new NewAccountInfoResponse()
            {
                Checked = check,
                Number = accountListInfo.Kontonummer,
                Name = accountListInfo.Produktbezeichnung,
                Owner = owner,
                BankCode = accountListInfo.BLZ,
                Saldo = CurrentValutaBalance == null ? 0 : CurrentValutaBalance.Amount.Value,
                SaldoVom = CurrentValutaBalance == null ? DateTime.Now.AddDays(-1) : CurrentValutaBalance.Date,
                AccountType = accountType,
                AccountParameterList = accountParameterList,
                Currency = CurrentValutaBalance == null ? string.Empty : CurrentValutaBalance.Amount.Currency,
                ContactID = contactID,
                OriginalName = accountListInfo.Produktbezeichnung,
                Unterkontenmerkmal = accountListInfo.Unterkontomerkmal,
                OverdraftLimit = amount == null ? 0 : amount.Value,
                IBAN = accountListInfo.IBAN,
                BIC = accountListInfo.BIC,
            };
        }

        /// <summary>
        /// Das eClearing (26.2.2015) benötigt einen PayPal-Kontentyp, bei dem zum Zeitpunkt der Konzpfeanlage die Kontonr angegeben werden kann
        /// </summary>
        /// <param name="kontonummer">Historische Kontonummer bei einem PayPal-Konto</param>
        public NewAccountInfoSetResponse CreateForPayPal(
            NewBankLoginInfoSetResponse loginInfoSet,
            String userId,
            String customId,
            String hbciSicherheitsverfahren,
            String kontonummer)
        {
            // Replaces any earlier contact data so that Kontonummer is set. Create's path for the
            // payment service's API (ExternalAPI) keeps this NewContact, so the number survives
            // into the setup; the API user name and signature are the access type's fields.
            GlobalAdapter.Instance.LtAdapter.AccountSetupData.NewContact = new  LTAccountSetupData.Contact { Kontonummer = kontonummer };
            // Goes through the four-argument Create, so no secure media ID is passed; the PIN/TAN
            // branches also keep an existing NewContact and replace only its
            // SecurityMediaDetailID.
            return Create(loginInfoSet, userId, customId, hbciSicherheitsverfahren);
        
        }
    }
}
