using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Rendazo.DalraNex.LetsTrade.Constanten;
using Rendazo.DalraNex.LetsTrade.Constanten.RequestTypes;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using Rendazo.DalraNex.LetsTrade.Constanten.Types;
using Rendazo.DalraNex.LetsTrade.Contracts;
using Rendazo.LetsTrade;
using DirDebListRequest = Rendazo.LetsTrade.Types.Requests.DirDebListRequest;
using DirDebListResponse = Rendazo.LetsTrade.Types.Responses.DirDebListResponse;
using Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions;
using VELSAFEN.Net;
using Xunit;
using AccessType = Rendazo.DalraNex.LetsTrade.Constanten.AccessType;
using Amount = Rendazo.DalraNex.LetsTrade.Constanten.Types.Amount;

namespace LetsTrade.Proxy.Tests
{
    // Balance, movements, statement, payments and TAN lists of anna's giro account through the proxy, against
    // the simulated FinTS bank (its balance, turnovers, top-up providers and TAN lists in FinTSBank.xml).
    public partial class FinTSContactTests
    {
        private ISingRemitt Remitt
        {
            get { return Proxy.Connect<ISingRemitt>("SingRemitt"); }
        }

        private decimal Balance()
        {
            NewAccountBalanceResponse balance = Proxy.Connect<INewAccountBalance>("NewAccountBalance").GetNewAccountBalance(AccessType.PIN_TAN, Giro, BankCode,
                contactId, false, "", "", "EUR", "");
            Assert.False(balance.ErrorOccured, balance.Message);
            return balance.CurrentValutaBalance.Amount.Value;
        }

        private RemittData Record(string payee, decimal amount)
        {
            return new RemittData { AccountNumber = Giro, BankCode = BankCode, ContactId = contactId, AccountCurrency = "EUR", Name = "Anna Muster",
                PayeeAccountNumber = payee, PayeeBankCode = BankCode, PayeeName = "Ben Beispiel", Amount = amount, Purpose = "Anteil", TextKey = "51" };
        }

        [Fact]
        public void TransfersLowerTheBalanceAndAreInTheMovements()
        {
            decimal before = Balance();
            BaseResponse single = Remitt.CreateSingRemitt(AccessType.PIN_TAN, Giro, contactId, "EUR", 25m, "2345678", BankCode, "Ben Beispiel", "", "280", "",
                new List<string> { "Rechnung 17" }, "51", "000", false, "", "", BankCode);
            BaseResponse sepa = Remitt.CreateSepaRemitt(AccessType.PIN_TAN, Giro, contactId, "EUR", 40m, "Anna Muster", "DE02122990000001234567", "COBADEFFXXX",
                "Verein", "DE89370400440532013000", "Beitrag", "", "", false, "", "", BankCode);
            Assert.False(single.ErrorOccured, single.Message);
            Assert.False(sepa.ErrorOccured, sepa.Message);
            Assert.Equal(before - 65m, Balance());

            NewAccountTransactionSetResponse movements = Proxy.Connect<INewAccountTransactionSet>("NewAccountTransactionSet").GetAccountTransactions(AccessType.PIN_TAN,
                Giro, BankCode, contactId, string.Empty, false, "", "", "EUR", 101, null);
            Assert.False(movements.ErrorOccured, movements.Message);
            Assert.Contains(movements.BookedNewAccountTransactions, t => t.Amount.Value == 2100m && t.Name == "Muster GmbH");
            Assert.Contains(movements.BookedNewAccountTransactions, t => t.Amount.Value == -25m && t.AccountNumber == "2345678");
            Assert.Contains(movements.BookedNewAccountTransactions, t => t.Amount.Value == -40m && t.AccountNumber == "DE89370400440532013000");
            Assert.Equal(before - 65m, movements.BookedNewAccountTransactions.ClosingBalance.Value);
        }

        [Fact]
        public void BatchTransfersPayEachTransfer()
        {
            var sepa = GiroRequest(new SEPAMultRemittRequest { SepaSingRemittRequests = new List<SEPASingRemittRequest>
                {
                    new SEPASingRemittRequest { Amount = new Amount(10m, "EUR"), PayeeAccount = new Account { IBAN = "DE89370400440532013000", BIC = "COBADEFFXXX" }, PayeeName1 = "Verein" },
                    new SEPASingRemittRequest { Amount = new Amount(20m, "EUR"), PayeeAccount = new Account { IBAN = "AT611904300234573201", BIC = "TESTATWWXXX" }, PayeeName1 = "Hotel" }
                } });
            BaseResponse batch = Remitt.CreateSepaMultRemitt(sepa);
            Assert.False(batch.ErrorOccured, batch.Message);
            Assert.Equal("AT611904300234573201", FinTSBank.Journal.Last()["Empfaengerkonto", 2]);

            BaseResponse dtaus = Remitt.CreateMultRemitt(AccessType.PIN_TAN, new List<RemittData> { Record("2345678", 7m), Record("7654321", 8m) });
            Assert.False(dtaus.ErrorOccured, dtaus.Message);
            Assert.Equal(new object[] { "HKSUB", 7m, 8m }, new[] { FinTSBank.Journal.Last().Type, FinTSBank.Journal.Last()["Betrag", 1], FinTSBank.Journal.Last()["Betrag", 2] });
        }

        [Fact]
        public void ForeignTransferAndTransferToAPayeeTheBankKeeps()
        {
            BaseResponse foreign = Remitt.CreateInternationalRemitt(AccessType.PIN_TAN, Giro, BankCode, "EUR", 150m, "Anna Muster, Berlin", "GB29NWBK60161331926819",
                "NWBKGB2LXXX", "GB", "Hotel London", "Zimmer", "GBP", DateTime.Today, contactId, TransactionType.AUB, false, "", "");
            Assert.False(foreign.ErrorOccured, foreign.Message);
            Assert.Equal("GB29NWBK60161331926819", FinTSBank.Journal.Last()["Empfaengerkonto", 1]);

            BaseResponse crossEntry = Remitt.CreateBanksidedCrossEntry(GiroRequest(new SEPASingRemittRequest { IBAN = "DE76122990000007654321", BIC = "TESTDEDDXXX",
                PayeeName1 = "Anna Muster", Amount = new Amount(60m, "EUR"), SEPAPurpose = "Sparen" }));
            Assert.False(crossEntry.ErrorOccured, crossEntry.Message);
            Assert.Equal(new object[] { "HKCUM", 60m }, new[] { FinTSBank.Journal.Last().Type, FinTSBank.Journal.Last()["Betrag", 1] });
        }

        [Fact]
        public void DebitsAreCollectedAndListed()
        {
            BaseResponse single = Proxy.Connect<ISingDirDeb>("SingDirDeb").CreateSingDirDeb(AccessType.PIN_TAN, Giro, BankCode, contactId, "EUR", 30m, "2345678", BankCode,
                "Ben Beispiel", "", "280", new List<string> { "Mitgliedsbeitrag" }, "05", "000", false, "", "");
            BaseResponse batch = Proxy.Connect<ISingDirDeb>("SingDirDeb").CreateMultDirDeb(AccessType.PIN_TAN, new List<RemittData> { Record("2345678", 31m), Record("2345678", 32m) });
            Assert.False(single.ErrorOccured, single.Message);
            Assert.False(batch.ErrorOccured, batch.Message);

            // The FinTS adapter's debit list (HKLWB) shows each debit.
            LTContact contact = LTContactStore.Instance.GetContact(contactId);
            DirDebListResponse list;
            Assert.True(new VELSAFENDirDebList().ExecuteDirDebList(contact, contact.Accounts.First(a => a.Kontonummer == Giro),
                new DirDebListRequest { StartDate = DateTime.Today, EndDate = DateTime.Today }, out list), list.Message);
            Assert.Equal(new[] { 30m, 31m, 32m }, list.DirectDebits.Select(d => d.Amount.Value).Where(a => a >= 30m && a <= 32m));
        }

        [Fact]
        public void PrepaidTopUpAtAProviderTheBankNames()
        {
            IPrepaidCellPhone prepaid = Proxy.Connect<IPrepaidCellPhone>("PrepaidCellPhone");
            BaseResponse topUp = prepaid.CreateLoadPrepaidCellPhone(AccessType.PIN_TAN, Giro, BankCode, contactId, "EUR", 30m, "01701234567", 1, "", "");
            Assert.False(topUp.ErrorOccured, topUp.Message);
            Assert.Equal(new object[] { "HKPPD", "Telekom" }, new[] { FinTSBank.Journal.Last().Type, FinTSBank.Journal.Last()["Empfaengername", 1] });

            BaseResponse unknown = prepaid.CreateLoadPrepaidCellPhone(AccessType.PIN_TAN, Giro, BankCode, contactId, "EUR", 30m, "01701234567", 7, "", "");
            BaseResponse tooMuch = prepaid.CreateLoadPrepaidCellPhone(AccessType.PIN_TAN, Giro, BankCode, contactId, "EUR", 150m, "01701234567", 1, "", "");
            Assert.Contains("Mobilfunkanbieter 7", unknown.ErrorOccured ? unknown.Message : "");
            Assert.Contains("außerhalb der Grenzen", tooMuch.ErrorOccured ? tooMuch.Message : "");
        }

        [Fact]
        public void StatementInTheSwiftFormat()
        {
            AccountStatementResponse statement = Proxy.Connect<IAccountStatement>("AccountStatement").GetAccountStatement(AccessType.PIN_TAN, Giro, BankCode, contactId,
                false, "", "", "EUR");
            Assert.False(statement.ErrorOccured, statement.Message);
            string swift = Encoding.GetEncoding("ISO-8859-1").GetString(statement.BinaryData);
            Assert.Contains(":25:99012300/1234567", swift);
            Assert.Contains("?20Gehalt November", swift);
            Assert.Equal(new[] { "SWIFT", "Anna Muster", "02.11.2026" }, new[] { statement.Format, statement.NameOne, statement.StartDate });
            Assert.False(string.IsNullOrEmpty(statement.ReceiptCode));
        }

        [Fact]
        public void TanListsAreDisplayedEnabledAndBlocked()
        {
            ITanOperations tan = Proxy.Connect<ITanOperations>("TanOperations");
            TanListResponse active = tan.Anzeigen(AccessType.PIN_TAN, Giro, BankCode, contactId, false, "", "", "EUR");
            Assert.False(active.ErrorOccured, active.Message);
            Assert.Equal("4711", active.TanListNumber);
            Assert.Equal("183927", Assert.Single(active.TanInfo).TAN);

            Assert.False(tan.Freischalten(AccessType.PIN_TAN, Giro, BankCode, contactId, false, "", "", "EUR").ErrorOccured);
            Assert.Equal("4712", tan.Anzeigen(AccessType.PIN_TAN, Giro, BankCode, contactId, false, "", "", "EUR").TanListNumber);
            Assert.False(tan.Blocken(AccessType.PIN_TAN, Giro, BankCode, contactId, 4712, false, "", "", "EUR").ErrorOccured);
            TanListResponse none = tan.Anzeigen(AccessType.PIN_TAN, Giro, BankCode, contactId, false, "", "", "EUR");
            Assert.Contains("keine TAN-Liste aktiv", none.ErrorOccured ? none.Message : "");
        }

        [Fact]
        public void TheBankRefusesAWrongIbanAndAnUnknownAccount()
        {
            int journaled = FinTSBank.Journal.Count;
            BaseResponse iban = Remitt.CreateSepaRemitt(AccessType.PIN_TAN, Giro, contactId, "EUR", 40m, "Anna Muster", "DE02122990000001234567", "COBADEFFXXX",
                "Verein", "DE88370400440532013000", "Beitrag", "", "", false, "", "", BankCode);
            BaseResponse unknown = Remitt.CreateSingRemitt(AccessType.PIN_TAN, Giro, contactId, "EUR", 5m, "9999999", BankCode, "Niemand", "", "280", "",
                new List<string> { "Test" }, "51", "000", false, "", "", BankCode);
            Assert.Equal(new[] { "RC_ERROR", "IBAN DE88370400440532013000 ist ungültig (Prüfziffer falsch)." }, new[] { iban.TransResult, iban.ErrorOccured ? iban.Message : "" });
            Assert.Contains("9999999 ist bei der Bank nicht bekannt", unknown.ErrorOccured ? unknown.Message : "");
            Assert.Equal(journaled, FinTSBank.Journal.Count);
        }

        [Fact]
        public void OrdersOfAnAccountNoContactHoldsEndWithAnError()
        {
            RemittData record = Record("2345678", 5m);
            record.AccountNumber = "9999999";
            BaseResponse single = Remitt.CreateSingRemitt(AccessType.PIN_TAN, "9999999", contactId, "EUR", 5m, "2345678", BankCode, "Ben Beispiel", "", "280", "",
                new List<string> { "Test" }, "51", "000", false, "", "", BankCode);
            BaseResponse batch = Proxy.Connect<ISingDirDeb>("SingDirDeb").CreateMultDirDeb(AccessType.PIN_TAN, new List<RemittData> { record });
            NewAccountBalanceResponse balance = Proxy.Connect<INewAccountBalance>("NewAccountBalance").GetNewAccountBalance(AccessType.PIN_TAN, "9999999", BankCode,
                contactId, false, "", "", "EUR", "");
            Assert.Equal(new[] { "LTAccount nicht vorhanden", "LTAccount nicht vorhanden" }, new[] { single.Message, batch.Message });
            Assert.Equal(new[] { true, true, true }, new[] { single.ErrorOccured, batch.ErrorOccured, balance.ErrorOccured });
        }
    }
}
