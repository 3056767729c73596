using System;
using System.Linq;
using Rendazo.LetsTrade;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Types.Requests;
using Rendazo.LetsTrade.VELSAFENAdapter;
using VELSAFEN.Net;
using Xunit;

namespace LetsTrade.Engine.Tests
{
    // The FinTS adapter's new-contact logic and its transactions, run by the engine against the
    // simulated bank of the VELSAFEN.Net stand-in.
    [Collection("Engine")]
    public partial class FinTSAdapterTests
    {
        private readonly LetsTradeAdapter engine;

        public FinTSAdapterTests()
        {
            Environment.SetEnvironmentVariable("VELSAFEN_FINTS_BANK", Engine.Data("FinTSBank.xml"));
            engine = Engine.Start();
        }

        private static LTDDBACContact NewContact(string pin, out string text)
        {
            Engine.Pin = pin;
            LTDDBACNewContact setup = new LTDDBACNewContact { NCUserID = "anna" };
            // A bank outside VELSAFEN.Net's bank list: its known banks stop at hidden element names.
            Assert.True(setup.PopulateNewContact("99012300"));
            return (LTDDBACContact)setup.AccountSetup2(LTAccessType.PTAN, "1234567", "Girokonto", out text);
        }

        /// <summary>A new contact as the engine keeps it: saved and loaded again from the contact store.</summary>
        private static LTDDBACContact StoredContact()
        {
            string text;
            LTDDBACContact contact = NewContact("12345", out text);
            LTContactStore.Instance.SaveContact(contact);
            LTContactStore.Instance.LoadContacts();
            return (LTDDBACContact)LTContactStore.Instance.GetContact(contact.ContactID);
        }

        [Fact]
        public void NewContactSynchronisesTheBanksAccounts()
        {
            string text;
            Assert.Null(NewContact("99999", out text));
            Assert.StartsWith("9931", text);

            // The retry after the wrong PIN, in the same process.
            LTDDBACContact contact = NewContact("12345", out text);
            Assert.Equal("1234567,7654321", string.Join(",", contact.Accounts.Select(a => a.Kontonummer)));
            Assert.All(contact.Accounts, a => Assert.Equal(LTAccountType.Kontokorrent, a.AccountType));
            Assert.Equal("DE02122990000001234567", ((LTDDBACAccount)contact.Accounts[0]).Account.IBAN);
            Assert.Equal("anna", contact.Benutzerkennung);

            // The wizard's retry goes through the same setup, which keeps its transaction account.
            LTDDBACNewContact setup = new LTDDBACNewContact { NCUserID = "anna" };
            Assert.True(setup.PopulateNewContact("99012300"));
            Engine.Pin = "99999";
            Assert.Null(setup.AccountSetup2(LTAccessType.PTAN, "1234567", "Girokonto", out text));
            Engine.Pin = "12345";
            Assert.NotNull(setup.AccountSetup2(LTAccessType.PTAN, "1234567", "Girokonto", out text));

            LTDDBACNewContact unknown = new LTDDBACNewContact();
            Assert.True(unknown.PopulateNewContact("12345678"));
            Assert.Equal(LTAccessType.PTAN, unknown.BankContactInformation.Single().AccessType);
        }

        [Fact]
        public void TransactionsReachTheBank()
        {
            string message;
            LTDDBACContact contact = StoredContact();
            LTAccount giro = contact.Accounts[0];

            Assert.Equal("RC_OK", engine.Reclassification(giro, new ReclassificationRequest
            {
                Amount = new Amount(12.50m, "EUR"),
                PayeeAcct = new Account { AcctNo = "7654321", BankID = new Bank { BankCode = "99012300", CountryCode = "280" } },
                PayeeName_1 = "Anna Muster",
                PaymentPurpose = { "Umbuchung" },
            }, out message).TransResult);
            BACSegment order = FinTSBank.Journal.Last();
            Assert.Equal("HKUMB", order.Type);
            Assert.Equal(12.50m, order["Betrag", 1]);
            Assert.Equal("Umbuchung", order["Verwendungszweck", 1]);

            Assert.Equal("RC_OK", engine.CustMsg(giro, new CustMsgRequest { CustomerMessageText = "Bitte Kontoauszug senden" }, out message).TransResult);
            Assert.Equal("Bitte Kontoauszug senden", FinTSBank.Journal.Last()["Freitext", 1]);

            Bank bank = new Bank { BankCode = "99012300", CountryCode = "280" };
            var submitted = engine.SubmitPostdatedSingRemitt(giro, new SubmitPostdatedSingRemittRequest
            {
                Amount = new Amount(80m, "EUR"),
                PayeeAcct = new Account { AcctNo = "7654321", BankID = bank },
                OrderingCustAcct = new Account { AcctNo = "1234567", BankID = bank },
                PayeeName_1 = "Vermieter",
                PaymentPurpose = { "Miete" },
                ScheduledDate = DateTime.Today.AddDays(10),
            }, out message);
            Assert.False(string.IsNullOrEmpty(submitted.OrderID));
            Assert.Contains(engine.OutstandingPostdatedSingRemitt(giro, new OutstandingPostdatedSingRemittRequest(), out message).PostdatedSingRemitts,
                r => r.OrderId == submitted.OrderID && r.Amount.Value == 80m);

            // The SEPA list holds the bank's SEPA order and, from the nested national list, the transfer above.
            var sepa = engine.SepaOutstandingPostdatedSingRemitt(giro, new OutstandingPostdatedSEPASingRemittRequest(), out message);
            Assert.Contains(sepa.PostdatedSingRemitts, r => r.Amount.Value == 99.00m);
            Assert.Contains(sepa.PostdatedSingRemitts, r => r.OrderId == submitted.OrderID);

            Assert.Equal("RC_OK", engine.EUStandRemitt(giro, new EUStandRemittRequest { Amount = new Amount(5m, "EUR"), PayeeIBAN = "AT611904300234573201",
                BIC_BankPayee = "TESTATWWXXX", PayeeName_AZV = "Hotel", PaymtPurpose_AZV = "Anzahlung" }, out message).TransResult);
            Assert.Equal("AT611904300234573201", FinTSBank.Journal.Last()["Empfaengerkonto", 1]);

            Assert.Equal("DE76122990000007654321", engine.ExistentPayeeAcct(giro, new ExistentPayeeAcctRequest(), out message).ExistentPayeeAccounts.Single().IBAN);
            Assert.Equal("DE0005190003", engine.PortfList(contact.Accounts[1], new PortfListRequest(), out message).PortfolioContent.StatementEntries.Single().ISIN);

            Assert.Equal("RC_OK", engine.TANList(giro, new TANListRequest(), out message).TransResult);
            Assert.Equal("HKTAZ", FinTSBank.Journal.Last().Type);

            contact.TransactionContact.Security = null;
            Engine.Pin = "00000";
            Assert.Equal("RC_ERROR", engine.TANList(giro, new TANListRequest(), out message).TransResult);
            Assert.Contains("PIN ist falsch", message);
        }
    }
}
