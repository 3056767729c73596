using System;
using System.Linq;
using Rendazo.LetsTrade;
using Rendazo.LetsTrade.AdminTransactions;
using Rendazo.LetsTrade.BonusCardAdapter;
using Rendazo.LetsTrade.Datentresor;
using Rendazo.LetsTrade.EPaymentAdapter;
using Rendazo.LetsTrade.ExternalAPIAdapter;
using Rendazo.LetsTrade.LoyaltyProgramContracts;
using Rendazo.LetsTrade.Types;
using Rendazo.LetsTrade.Types.Requests;
using Rendazo.LetsTrade.Types.Responses;
using Xunit;

namespace LetsTrade.Engine.Tests
{
    // The bonus-card, e-payment and PayPal adapters: their pseudo banks, vault keys and contacts,
    // and PayPal balance and movements against the PayPal API stand-in.
    [Collection("Engine")]
    public class PaymentAdapterTests : IDisposable
    {
        private readonly PayPalApiServer.PayPalApiServer server = new PayPalApiServer.PayPalApiServer(Engine.Data("paypal-accounts.xml"));

        public PaymentAdapterTests()
        {
            Environment.SetEnvironmentVariable("PAYPAL_API_URL", server.Url);
        }

        public void Dispose()
        {
            server.Dispose();
        }

        [Fact]
        public void PaymentServicesAreBanksWithVaultKeys()
        {
            Assert.Equal("Punkte", new BCAvailableBanks().GetAvailableBanks().Banks.Single().Waehrung);
            Assert.Equal("EUR", new EPAvailableBanks().GetAvailableBanks().Banks.Single().Waehrung);
            Assert.Equal("PayPal", new ExternalAPIAvailableBanks().GetAvailableBanks().Banks.Single(b => b.BankCode == "01005000").Name);

            DTTresorEntryKey bonus = Rendazo.LetsTrade.BonusCardAdapter.DatenTresorAdapter.GetTresorEntryKey(new LTBonusCardAccount { Kontonummer = "308", BankCode = BonuscardInfo.BLZ_BC_BONUSCARD });
            Assert.Equal(Zugriffart.BonusCard, bonus.AccessType);
            Assert.Equal("BonusCard", bonus.Merkmal);
            DTTresorEntryKey pay = Rendazo.LetsTrade.EPaymentAdapter.DatenTresorAdapter.GetTresorEntryKey(new LTEPaymentAccount { Kontonummer = "p1", BankCode = EPaymentInfo.BLZ_EP_PAYSERVICE, Currency = "EUR" });
            Assert.Equal(Zugriffart.LetsTrade02, pay.AccessType);
            Assert.Equal("EUR", pay.Merkmal);
        }

        [Fact]
        public void PayPalContactSurvivesItsXml()
        {
            LTContact contact = NewPayPalContact();
            LTContact loaded = LTExternalAPIContact.LoadXML(contact.GetXML(), false);
            loaded.OnLoad();
            LTExternalAPIContact paypal = Assert.IsType<LTExternalAPIContact>(loaded);
            Assert.Equal("letsTradeExternalAPI_01005000_shop_api1.example.org", paypal.ContactID);
            Assert.Equal("SIG-shop-1", paypal.Params.Single(p => p.Name == "Signature").Value);
            Assert.Same(paypal, paypal.Accounts.Single().Contact);
            Assert.Equal("10050000", new LTExternalAPIAccount { BankCode = "ADAC" }.GetRealBankCode());
        }

        [Fact]
        public void PayPalBalanceThroughTheEngine()
        {
            LetsTradeAdapter engine = Engine.Start();
            LTAccount account = NewPayPalContact().Accounts[0];
            string message;

            Engine.Pin = "APIPWD123";
            AccountBalanceResponse balance = engine.AccountBalance(account, out message);
            Assert.Equal("RC_OK", balance.TransResult);
            Assert.Equal(1234.56m, balance.CurrentValutaBalance.Amount.Value);
            Assert.Equal("EUR", balance.AccountCurrency);

            Engine.Pin = "wrong";
            balance = engine.AccountBalance(account, out message);
            Assert.Equal("RC_ERROR", balance.TransResult);
            Assert.StartsWith("Fehler bei der Anmeldung", message);

            Engine.Pin = null;
            Assert.Equal("Authentifizierung abgebrochen.", engine.AccountBalance(account, out message).Message);
        }

        [Fact]
        public void PayPalMovementsThroughTheEngine()
        {
            LetsTradeAdapter engine = Engine.Start();
            LTAccount account = NewPayPalContact().Accounts[0];
            Engine.Pin = "APIPWD123";
            LTOptions.RequestPayPalAPIDetails = true;
            string message;

            AccountMovementsSpecifiedPeriodResponse movements = engine.AccountMovementsSpecifiedPeriod(account,
                new AccountMovementsSpecifiedPeriodRequest { StartDate = new DateTime(2026, 10, 1), EndDate = new DateTime(2026, 11, 30) }, out message);

            Assert.Equal("RC_OK", movements.TransResult);
            // The USD payment is left out; the EUR ones carry their details and a booking hash.
            Assert.Equal(2, movements.BookedTransactions.StatementLines.Count);
            var sale = movements.BookedTransactions.StatementLines.Single(l => l.Amount.Value == 49.90m);
            Assert.Equal("Erika Muster", sale.NamePayPal);
            Assert.Equal("A-17", sale.Artikelnummer);
            Assert.Equal(10000, sale.BusinessTransactionCode);
            Assert.False(string.IsNullOrEmpty(sale.MatchingHash.Hash));
            Assert.Equal(1234.56m, movements.BookedTransactions.ClosingBalance.Amount.Value);
        }

        [Fact]
        public void PayPalMovementsAreMatchedWithTheLastDownload()
        {
            LetsTradeAdapter engine = Engine.Start();
            LTAccount account = NewPayPalContact().Accounts[0];
            Engine.Pin = "APIPWD123";
            string message;

            AccountMovementsSpecifiedPeriodResponse first = engine.AccountMovementsSpecifiedPeriod(account,
                new AccountMovementsSpecifiedPeriodRequest { StartDate = new DateTime(2026, 10, 1), Blob = new BookingHashBlob { UseBlob = true } }, out message);
            Assert.All(first.BookedTransactions.StatementLines, l => Assert.Equal(StatementAction.sa_Insert, l.Action));

            BookingHashBlob blob = BookingHashSerializer.Deserialize(first.Blob);
            blob.UseBlob = true;
            AccountMovementsSpecifiedPeriodResponse second = engine.AccountMovementsSpecifiedPeriod(account,
                new AccountMovementsSpecifiedPeriodRequest { StartDate = new DateTime(2026, 10, 1), Blob = blob }, out message);
            Assert.NotEmpty(second.BookedTransactions.StatementLines);
            Assert.All(second.BookedTransactions.StatementLines, l => Assert.Equal(StatementAction.sa_Ignore, l.Action));
        }

        internal static LTContact NewPayPalContact()
        {
            LTExternalAPINewContact setup = new LTExternalAPINewContact { NCUserID = "shop_api1.example.org", Kontonummer = "shop@example.org" };
            setup.PopulateNewContact(ExternalAPIInfo.BLZ_EP_PAYPAL);
            setup.BankContactInformation[0].Parameter.Single(p => p.Name == "Username").Value = "shop_api1.example.org";
            setup.BankContactInformation[0].Parameter.Single(p => p.Name == "Signature").Value = "SIG-shop-1";
            string text;
            return setup.AccountSetup2(LTAccessType.letsTradeExternalAPI, "shop@example.org", "PayPal", out text);
        }
    }
}
