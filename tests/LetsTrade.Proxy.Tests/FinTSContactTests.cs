using System;
using System.Collections.Generic;
using System.Linq;
using ProxyClient;
using Rendazo.DalraNex.LetsTrade.Constanten;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using Rendazo.DalraNex.LetsTrade.Contracts;
using Rendazo.LetsTrade;
using Rendazo.LetsTrade.VELSAFENAdapter;
using VELSAFEN.Net;
using Xunit;
using AccessType = Rendazo.DalraNex.LetsTrade.Constanten.AccessType;

namespace LetsTrade.Proxy.Tests
{
    // A PIN/TAN contact at the simulated FinTS bank of the VELSAFEN.Net stand-in (FinTSBank.xml: user anna,
    // PIN 12345, giro account 1234567, depot 7654321); the client answers the PIN question through the proxy.
    [Collection("Proxy")]
    public partial class FinTSContactTests : IDisposable
    {
        private const string BankCode = "99012300";
        private const string Giro = "1234567";
        private readonly IGlobalAdapter global = Proxy.Global;
        private readonly PinSource pin;
        private readonly string contactId;

        public FinTSContactTests()
        {
            pin = new PinSource(global, "12345", BankCode);
            global.RegisterEventHandler(pin.OnPinRequested);
            contactId = StoredContact();
        }

        public void Dispose()
        {
            global.UnregisterEventHandler(pin.OnPinRequested);
            global.Reset();
        }

        /// <summary>
        /// The contact as the engine's new-contact logic creates it, kept in the contact store.
        /// </summary>
        private string StoredContact()
        {
            LTContact stored = LTContactStore.Instance.Contacts.OfType<LTDDBACContact>().FirstOrDefault(c => c.BankCode == BankCode && c.Benutzerkennung == "anna");
            if (stored != null)
            {
                return stored.ContactID;
            }
            var setup = new LTDDBACNewContact { NCUserID = "anna" };
            Assert.True(setup.PopulateNewContact(BankCode));
            string text;
            LTContact contact = setup.AccountSetup2(LTAccessType.PTAN, Giro, "Girokonto", out text);
            Assert.NotNull(contact);
            LTContactStore.Instance.SaveContact(contact);
            LTContactStore.Instance.LoadContacts();
            return contact.ContactID;
        }

        [Fact]
        public void TransferBetweenOwnAccounts()
        {
            BaseResponse response = Proxy.Connect<ISingRemitt>("SingRemitt").CreateReclasification(AccessType.PIN_TAN, Giro, contactId, "EUR", 12.50m,
                "7654321", BankCode, "Anna Muster", string.Empty, "280", string.Empty, new List<string> { "Umbuchung" }, "51", "000", false, string.Empty,
                string.Empty, BankCode);
            Assert.False(response.ErrorOccured, response.Message);
            BACSegment order = FinTSBank.Journal.Last();
            Assert.Equal("HKUMB", order.Type);
            Assert.Equal(12.50m, order["Betrag", 1]);
        }

        [Fact]
        public void EuStandardTransfer()
        {
            BaseResponse response = Proxy.Connect<ISingRemitt>("SingRemitt").CreateEuStandRemitt(AccessType.PIN_TAN, Giro, contactId, "EUR", 5m, "Anna Muster",
                "DE02122990000001234567", "TESTATWWXXX", "Hotel", "AT611904300234573201", "Anzahlung", false, string.Empty, string.Empty, BankCode);
            Assert.False(response.ErrorOccured, response.Message);
            Assert.Equal("AT611904300234573201", FinTSBank.Journal.Last()["Empfaengerkonto", 1]);
        }

        [Fact]
        public void TanListIsRequested()
        {
            BaseResponse response = Proxy.Connect<ITanOperations>("TanOperations").Anfordern(AccessType.PIN_TAN, Giro, BankCode, contactId, false, string.Empty, string.Empty, "EUR");
            Assert.False(response.ErrorOccured, response.Message);
            Assert.Equal("HKTAZ", FinTSBank.Journal.Last().Type);
        }

        [Fact]
        public void ContactIsSynchronisedWithTheBank()
        {
            Assert.True(Proxy.Connect<ISyncronize>("Syncronize").DoSyncronize(BankCode, Giro, AccessType.PIN_TAN, contactId, string.Empty, "Girokonto", "Girokonto", "EUR", false));
            Assert.False(Proxy.Connect<ISyncronize>("Syncronize").DoSyncronize(BankCode, "9999999", AccessType.PIN_TAN, "unbekannt", string.Empty, "", "", "EUR", false));
        }

        [Fact]
        public void ActiveTanMethodIsKeptInTheContact()
        {
            Proxy.Connect<ITanMediaAndMethods>("TanMediaAndMethods").SetzeAktiveTanMethode(contactId, "942", AccessType.PIN_TAN, BankCode, Giro, false, string.Empty, string.Empty, "EUR");
            LTContactStore.Instance.LoadContacts();
            var contact = (LTDDBACContact)LTContactStore.Instance.GetContact(contactId);
            Assert.Equal("942", contact.TransactionContact.Contact.SecurityMediaDetailID);
        }

        [Fact]
        public void TanMediumTheContactHolds()
        {
            var tan = Proxy.Connect<ITanMediaAndMethods>("TanMediaAndMethods");
            tan.SetzeAktivesTanMediumUndMethode(contactId, "Handy Anna", "942", AccessType.PIN_TAN, BankCode, Giro, false, string.Empty, string.Empty, "EUR");
            TanMediumResponse medium = Assert.Single(tan.GetTanMedien(contactId, AccessType.PIN_TAN, BankCode, Giro, false, string.Empty, string.Empty, "EUR"));
            Assert.Equal("Handy Anna", medium.Description);
            Assert.Equal("942", medium.SecurityFunction);
        }

        [Fact]
        public void CapabilitiesAreTheOrdersTheEngineRuns()
        {
            // The bank also offers SEPA debits, which the engine refuses.
            AccountBusinessTransactionResponse capabilities = Proxy.Connect<IAccountBusinessTransactions>("AccountBusinessTransactions")
                .GetAvailableAccountBusinessTransactions(AccessType.PIN_TAN, Giro, BankCode, contactId, "", "", "EUR");
            Assert.Equal("SAL,KAZ,EKA,UEB,LAS,SUB,SLA,TUE,TUL,TUA,TUB,DAE,DAN,DAL,DAB,ESU,AOM,AUB,STP,PAE,TLF,TSP,TAZ,TLA,KDM,WPD,UMB,PPD,CCS,CSE,CDL,CDN,CCM,CUM,CUB,CSB,CDB,CDE,CSL,CSA,AccountPortfolioSet", string.Join(",", capabilities.Transactions.Select(t => t.TransactionDefinition.Type)));
        }

        [Fact]
        public void PayeeAccountsTheBankKnows()
        {
            ExistentPayeeAccountResponse payees = Proxy.Connect<ISingRemitt>("SingRemitt")
                .GetExistentPayeeAccounts(GiroRequest(new Rendazo.DalraNex.LetsTrade.Constanten.RequestTypes.Base.BaseRequest()));
            Assert.Equal("DE76122990000007654321", payees.ExistentPayeeAccounts.Single().IBAN);
        }
    }

    // A new FinTS contact set up by the client through the proxy (user ben of the simulated bank).
    [Collection("Proxy")]
    public class FinTSNewContactTests
    {
        private static NewAccountInfoSetResponse Create()
        {
            NewBankLoginInfoSetResponse login = Proxy.Connect<INewBankLoginInfoSet>("NewBankLoginInfoSet")
                .GetBankLoginInfos(AccountType.Girokonto, ContactType.VELSAFEN, "99012300");
            login.First().AccessType = AccessType.PIN_TAN;
            return Proxy.Connect<INewAccountInfoSet>("NewAccountInfoSet").Create(login, "ben", "ben", string.Empty);
        }

        [Fact]
        public void CreateContactListsTheBanksAccounts()
        {
            IGlobalAdapter global = Proxy.Global;
            var wrongPin = new PinSource(global, "00000", "99012300");
            var pin = new PinSource(global, "54321", "99012300");
            try
            {
                // A wrong PIN first: the setup fails, and the retry in the same process succeeds.
                global.RegisterEventHandler(wrongPin.OnPinRequested);
                Assert.Throws<AccountSetup2Exception>(() => Create());
                global.UnregisterEventHandler(wrongPin.OnPinRequested);
                global.RegisterEventHandler(pin.OnPinRequested);
                // The second setup finds ben's contact in the store and brings it up to date.
                for (int run = 0; run < 2; run++)
                {
                    NewAccountInfoResponse giro = Assert.Single(Create());
                    Assert.Equal("2345678", giro.Number);
                    Assert.Equal("Ben Beispiel", giro.Owner);
                    // The Infocenter data of the contact as the store reloaded it.
                    Assert.Equal("https://fints.testbank-direkt.example/fints", giro.Url);
                    Assert.Equal("300", giro.HbciVersion);
                    Assert.False(global.GetAccountDataForInfocenter("99012300", "2345678", "", giro.ContactID, "Girokonto", AccessType.PIN_TAN, "", "EUR").ErrorOccured);
                }
            }
            finally
            {
                global.UnregisterEventHandler(wrongPin.OnPinRequested);
                global.UnregisterEventHandler(pin.OnPinRequested);
                global.Reset();
            }
        }
    }
}
