using System;
using System.Collections.Generic;
using System.Linq;
using ProxyClient;
using Rendazo.DalraNex.LetsTrade.Constanten;
using Rendazo.DalraNex.LetsTrade.Contracts;
using Rendazo.DalraNex.LetsTrade.Proxy;
using Rendazo.LetsTrade;
using Rendazo.LetsTrade.Types;
using Rendazo.LetsTrade.Types.Events;
using LTErrorReport_Extended = Rendazo.LetsTrade.Types.LTErrorReportWebService.LTErrorReport_Extended;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using Xunit;
using AccessType = Rendazo.DalraNex.LetsTrade.Constanten.AccessType;

namespace LetsTrade.Proxy.Tests
{
    /// <summary>
    /// Receives what the proxy hands back to the client program (the saved technical DB).
    /// </summary>
    public class TechDbSink : MarshalByRefObject
    {
        public string Saved;

        public void OnSaved(object sender, TechDbEventArgs e)
        {
            Saved = e.TechDb;
        }
    }

    // The client calls the proxy services over a loopback remoting channel; the engine behind them
    // runs against the LetsTrade-server and PayPal stand-ins.
    [Collection("Proxy")]
    public class ProxyJobTests
    {
        [Fact]
        public void RegisteredPinHandlerAnswersTheEnginesPinQuestion()
        {
            IGlobalAdapter global = Proxy.Global;
            var source = new PinSource(global, "4711", string.Empty);
            global.RegisterEventHandler(source.OnPinRequested);
            try
            {
                var konto = new LegacyAccountKey();
                var question = new GetPinEventArgs(IntPtr.Zero, null, konto);
                GlobalAdapter.Instance.LtAdapter.OnQueryPin(null, question);
                Assert.Equal("4711", konto.PIN);
                Assert.Equal(LTDialogResults.Ok, question.Result);

                // A password instead of a PIN is not handed on.
                global.SetPinInfos("secret", PinStatus.Password, string.Empty);
                var passwordSource = new PasswordSource(global);
                global.UnregisterEventHandler(source.OnPinRequested);
                global.RegisterEventHandler(passwordSource.OnPinRequested);
                question = new GetPinEventArgs(IntPtr.Zero, null, new LegacyAccountKey());
                GlobalAdapter.Instance.LtAdapter.OnQueryPin(null, question);
                Assert.Equal(LTDialogResults.Cancel, question.Result);
                global.UnregisterEventHandler(passwordSource.OnPinRequested);
            }
            finally
            {
                global.UnregisterEventHandler(source.OnPinRequested);
                global.Reset();
            }
        }

        [Fact]
        public void SettingsReachTheEngineAndSavedTechDbReachesTheClient()
        {
            IGlobalAdapter global = Proxy.Global;
            global.SetServerProperties("ProxyTests", "2.0", "GUID-1", "WKZ-1", "Client-1", false, System.IO.Path.GetTempPath());
            global.SepaTransactions(true);
            global.SetClientYear(2014);
            LetsTradeAdapter engine = GlobalAdapter.Instance.LtAdapter;
            Assert.Equal("ProxyTests", engine.ServerProperties.Caller);
            Assert.Equal("WKZ-1", engine.ServerProperties.WKZ);
            Assert.Equal(true, engine.Featurehandler.Options["SEPA_ALL"]);
            Assert.Equal(2014, engine.Featurehandler.Options["ClientYear"]);

            // The engine saves its technical DB when a contact is added; the proxy hands it to the client.
            var sink = new TechDbSink();
            global.RegisterTechDbSaveEvent(sink.OnSaved);
            PayPalContactTests.Import(global);
            Assert.Contains("shop_api1.example.org", sink.Saved);
        }

        [Fact]
        public void ErrorReportOfAFailedTransactionGetsATrackingId()
        {
            // A failed transaction files its report with the server, as account setup step 2 does.
            var report = new LTErrorReport_Extended { ErrorMessage = "Synchronisierung fehlgeschlagen" };
            LTReportStore.AddReport("ACCOUNTSETUP2", report);
            string reportId = report.Reply.ReportID;

            string trackingId = Proxy.Global.SendeErrorReportAndGetTrackingId(reportId, "Erika Muster", "erika@example.org", "4711", "Köln");
            Assert.Equal("T-" + reportId, trackingId);
            Assert.Equal("Erika Muster", (string)Proxy.Server.Reports.Last().Descendants().First(e => e.Name.LocalName == "Name"));
            Assert.Equal(string.Empty, Proxy.Global.SendeErrorReportAndGetTrackingId("unbekannt", "Erika Muster", "", "", ""));
        }

        [Fact]
        public void BankLoginInfoListsTheAccessTypesOfTheBank()
        {
            NewBankLoginInfoSetResponse infos = Proxy.Connect<INewBankLoginInfoSet>("NewBankLoginInfoSet")
                .GetBankLoginInfos(AccountType.Girokonto, ContactType.VELSAFEN, "12299000");
            var bank = Assert.Single(infos);
            Assert.Equal("12299000", bank.BankCode);
            Assert.Equal("Testbank Direkt", bank.Bankname);
            Assert.Equal("TESTDEDDXXX", bank.BIC);
            var access = Assert.Single(bank.NewBankLoginParameterInfoList);
            Assert.Equal("FinTS PIN/TAN", access.Bezeichnung);
            Assert.Equal(new[] { "UserID", "CustomerID" }, access.AccountSetupFields.Select(f => f.ID));
            Assert.Contains(AccountType.Girokonto, access.Kontotypen);
        }
    }

    // The PayPal contact of the PayPal stand-in (paypal-accounts.xml): imported by the client as contact
    // XML, then asked for its balance and movements with the API password as PIN.
    [Collection("Proxy")]
    public class PayPalContactTests
    {
        private const string PayPalBankCode = "01005000";
        private const string Account = "shop@example.org";

        private static string ContactXml()
        {
            var setup = new Rendazo.LetsTrade.ExternalAPIAdapter.LTExternalAPINewContact { NCUserID = "shop_api1.example.org", Kontonummer = Account };
            setup.PopulateNewContact(PayPalBankCode);
            setup.BankContactInformation[0].Parameter.Single(p => p.Name == "Username").Value = "shop_api1.example.org";
            setup.BankContactInformation[0].Parameter.Single(p => p.Name == "Signature").Value = "SIG-shop-1";
            string text;
            return setup.AccountSetup2(LTAccessType.letsTradeExternalAPI, Account, "PayPal", out text).GetXML().OuterXml;
        }

        internal static string Import(IGlobalAdapter global)
        {
            string xml = ContactXml();
            string name;
            if (global.CheckContactExists(xml, out name) == 1)
            {
                Assert.True(global.DeleteContact(name));
            }
            Assert.True(global.ImportContact(xml));
            Assert.Equal(1, global.CheckContactExists(xml, out name));
            return name;
        }

        [Fact]
        public void ContactXmlIsImportedCheckedAndDeleted()
        {
            IGlobalAdapter global = Proxy.Global;
            string name = Import(global);
            Assert.Equal("letsTradeExternalAPI_01005000_shop_api1.example.org", name);
            Assert.True(global.DeleteContact(name));
            string none;
            Assert.Equal(0, global.CheckContactExists(ContactXml(), out none));
            Assert.False(global.ImportContact("<kein XML"));
        }

        [Fact]
        public void BalanceWithThePinFromTheClient()
        {
            IGlobalAdapter global = Proxy.Global;
            string contactId = Import(global);
            var source = new PinSource(global, "APIPWD123", PayPalBankCode);
            global.RegisterEventHandler(source.OnPinRequested);
            try
            {
                var balance = Proxy.Connect<INewAccountBalance>("NewAccountBalance")
                    .GetNewAccountBalance(AccessType.letsTradeExternalAPI, Account, PayPalBankCode, contactId, false, "EUR", "", "EUR");
                Assert.False(balance.ErrorOccured, balance.Message);
                Assert.Equal(1234.56m, balance.CurrentValutaBalance.Amount.Value);
                Assert.Equal("EUR", balance.AccountCurrency);
            }
            finally
            {
                global.UnregisterEventHandler(source.OnPinRequested);
                global.Reset();
            }
        }

        [Fact]
        public void ContactSetUpByTheClientHasItsBalance()
        {
            IGlobalAdapter global = Proxy.Global;
            var login = Proxy.Connect<INewBankLoginInfoSet>("NewBankLoginInfoSet");
            NewBankLoginInfoSetResponse info = login.GetBankLoginInfos(AccountType.Zahlungsservice, ContactType.ExternalAPI, PayPalBankCode);
            info.First().AccessType = AccessType.ExternalAPI;
            // The client enters the API user name and signature into the access type's fields; the API password is the PIN.
            string user, customer;
            login.GetUserIdAndCustomId("ExternalAPI", AccountType.Zahlungsservice, PayPalBankCode,
                new Dictionary<string, string> { { "Username", "shop_api1.example.org" }, { "Signature", "SIG-shop-1" } }, out user, out customer);
            NewAccountInfoResponse account = Assert.Single(Proxy.Connect<INewAccountInfoSet>("NewAccountInfoSet").CreateForPayPal(info, user, customer, "", Account));
            Assert.Equal(Account, account.Number);

            var source = new PinSource(global, "APIPWD123", PayPalBankCode);
            global.RegisterEventHandler(source.OnPinRequested);
            try
            {
                var balance = Proxy.Connect<INewAccountBalance>("NewAccountBalance")
                    .GetNewAccountBalance(AccessType.letsTradeExternalAPI, Account, PayPalBankCode, account.ContactID, false, "EUR", "", "EUR");
                Assert.Equal(1234.56m, balance.CurrentValutaBalance.Amount.Value);
            }
            finally
            {
                global.UnregisterEventHandler(source.OnPinRequested);
                global.Reset();
            }
        }

        [Fact]
        public void CapabilitiesOfTheAccount()
        {
            string contactId = Import(Proxy.Global);
            AccountBusinessTransactionResponse capabilities = Proxy.Connect<IAccountBusinessTransactions>("AccountBusinessTransactions")
                .GetAvailableAccountBusinessTransactions(AccessType.letsTradeExternalAPI, Account, PayPalBankCode, contactId, "EUR", "", "EUR");
            Assert.False(capabilities.ErrorOccured, capabilities.Message);
            Assert.Equal("Accounts,Balances", string.Join(",", capabilities.Transactions.Select(t => t.TransactionDefinition.Type)));
        }

        [Fact]
        public void OrdersThePayPalAdapterLacksEndAtTheEnginesRefusal()
        {
            string contactId = Import(Proxy.Global);
            AccountStatementResponse statement = Proxy.Connect<IAccountStatement>("AccountStatement")
                .GetAccountStatement(AccessType.letsTradeExternalAPI, Account, PayPalBankCode, contactId, false, "EUR", "", "EUR");
            Assert.True(statement.ErrorOccured);
            Assert.Equal(LTBusinessTransactions.NotAvailable, statement.Message);

            BaseResponse debit = Proxy.Connect<ISingDirDeb>("SingDirDeb").CreateSingDirDeb(AccessType.letsTradeExternalAPI, Account, PayPalBankCode, contactId, "EUR", 5m,
                "7654321", "99012300", "Anna Muster", "", "280", new List<string> { "Beitrag" }, "05", "000", false, "EUR", "");
            Assert.True(debit.ErrorOccured);
            Assert.Equal(LTBusinessTransactions.NotAvailable, debit.Message);

            BaseResponse scheduled = Proxy.Connect<ISepaPostdatedSingRemitt>("SepaPostdatedSingRemitt").GetAllOuststandingPostdatedSingRemitt(
                new Rendazo.DalraNex.LetsTrade.Constanten.RequestTypes.AllSEPAPostdatedSingRemittRequest { AccessType = AccessType.letsTradeExternalAPI,
                    AccountNumber = Account, BankCode = PayPalBankCode, ContactId = contactId, Waehrungskuerzel = "EUR" });
            Assert.True(scheduled.ErrorOccured);
            Assert.Equal(LTBusinessTransactions.NotAvailable, scheduled.Message);
        }

        [Fact]
        public void TransactionsWithThePinFromTheClient()
        {
            IGlobalAdapter global = Proxy.Global;
            string contactId = Import(global);
            var source = new PinSource(global, "APIPWD123", PayPalBankCode);
            global.RegisterEventHandler(source.OnPinRequested);
            try
            {
                var movements = Proxy.Connect<INewAccountTransactionSet>("NewAccountTransactionSet")
                    .GetAccountTransactions(AccessType.letsTradeExternalAPI, Account, PayPalBankCode, contactId, string.Empty, false, "EUR", "", "EUR", 101, new DateTime(2026, 10, 1));
                Assert.False(movements.ErrorOccured, movements.Message);
                Assert.Equal(2, movements.BookedNewAccountTransactions.Count);
                Assert.Contains(movements.BookedNewAccountTransactions, t => t.Amount.Value == 49.90m && !string.IsNullOrEmpty(t.Hash));
            }
            finally
            {
                global.UnregisterEventHandler(source.OnPinRequested);
                global.Reset();
            }
        }
    }

    // Jobs that need no bank: the text-key table and the chip card on the reader stand-in.
    [Collection("Proxy")]
    public class EngineTableTests
    {
        [Fact]
        public void ChipCardContactsOfTheInsertedCard()
        {
            var chipcard = Proxy.Connect<IHbciChipcardSet2>("HbciChipcardSet2");
            string card = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "proxy-chipcard.xml");
            System.IO.File.WriteAllText(card, "<Card Number=\"4711\"><Contact BankCode=\"99012300\" UserID=\"anna\" CustomerID=\"anna\" SecurityMediaID=\"HBCI-1\" /></Card>");
            Environment.SetEnvironmentVariable("CHIPCARD_READER_CARD", card);
            try
            {
                Assert.True(chipcard.GetChipkarteVorhanden());
                ChipkartenKontaktResponse contact = Assert.Single(chipcard.GetChipkartenKontakte("99012300"));
                Assert.Equal("anna", contact.UserId);
                Assert.Equal("4711", contact.Cid);
                Assert.Empty(chipcard.GetChipkartenKontakte("12299000"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("CHIPCARD_READER_CARD", null);
            }
            Assert.False(chipcard.GetChipkarteVorhanden());
        }

        [Fact]
        public void TextKeysOfABusinessTransaction()
        {
            // A transfer takes the keys of DTAUS credits, a direct debit those of debits.
            TextSchluesselResponse transfer = Proxy.Connect<ITextSchluessel>("TextSchluessel").GetKey("UEB");
            TextSchluesselResponse debit = Proxy.Connect<ITextSchluessel>("TextSchluessel").GetKey("LAS");
            Assert.Equal("51,53,54,56", string.Join(",", transfer.TextSchluesselCollection.Keys.OrderBy(k => k)));
            Assert.Equal("Überweisung", transfer.TextSchluesselCollection["51"]);
            Assert.Equal("04,05", string.Join(",", debit.TextSchluesselCollection.Keys.OrderBy(k => k)));
        }

        [Fact]
        public void ReconciliationMarksTheBookingsDeliveredBefore()
        {
            IGlobalAdapter global = Proxy.Global;
            string blob = global.CreateBlobFromBookings(new List<string> { "A1" }, new DateTime(2026, 11, 1), Rendazo.DalraNex.LetsTrade.Constanten.Abgleichmethode.MitAdjustment);
            Assert.Contains("<Hash>A1</Hash>", global.GetHashInformation(blob));

            var result = System.Xml.Linq.XElement.Parse(global.DoAbgleich("<Abgleich><Blob>" + blob + "</Blob><Hash Datum=\"2026-11-02\">A1</Hash><Hash Datum=\"2026-11-03\">B2</Hash></Abgleich>"));
            Assert.Equal("sa_Ignore,sa_Insert", string.Join(",", result.Elements("Hash").Select(h => (string)h.Attribute("Action"))));
            Assert.Contains("<Hash>B2</Hash>", global.GetHashInformation((string)result.Element("Blob")));
        }
    }

    /// <summary>
    /// A client that answers with a password, which the proxy must not pass on as a PIN.
    /// </summary>
    public class PasswordSource : MarshalByRefObject
    {
        private readonly IGlobalAdapter _global;

        public PasswordSource(IGlobalAdapter global)
        {
            _global = global;
        }

        public void OnPinRequested(object sender, EventArgs e)
        {
            _global.SetPinInfos("secret", PinStatus.Password, string.Empty);
        }
    }
}
