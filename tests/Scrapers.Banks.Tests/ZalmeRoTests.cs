using System;
using System.Linq;
using VELSAFEN.Net;
using VELSAFEN.Net.Swift;
using VELSAFEN.Web.Scraper;
using Xunit;

namespace Scrapers.Banks.Tests
{
    public class ZalmeRoTests
    {
        [Fact]
        public void LoginAccountsBalancesTurnoversLogout()
        {
            using (var site = new BankSites.ZalmeRo())
            {
                var scraper = new ZalmeRo();
                BACContact contact = BankingHost.Contact("max.mustermann", "50010517");
                BACMessage connect = scraper.Connect(contact, BankingHost.Security("Input.PIN", "12345"));

                Assert.True(site.LoggedIn);
                BACSegment account = BankingHost.Responses(connect).Single(s => s.Type == "HIKAZS" && s["version", 1] != null);
                Assert.Equal("1234567890", account["KTV.number", "KTV.bankCode"]);
                Assert.Equal("50010517", account["KTV.number", "KTV.bankCode.suffix"]);

                BankingHost.KeepAccount(contact, "1234567890");
                var balances = new BACSegment("HKSAL", 5);
                balances[BACDataElementsTypes.BISisAllAccounts, 1] = false;
                BACMessage balance = scraper.Execute(balances);
                Assert.Equal(new[] { 20 }, BankingHost.Codes(balance.Transactions[0]));
                BACSegment hisal = BankingHost.Responses(balance).Single();
                Assert.Equal("HISAL", hisal.Type);
                Assert.Equal(1234.56m, hisal["value", "value.amountunit"]);
                Assert.Equal(500m, hisal["kredit", "value.amountunit"]);

                BACMessage turnovers = scraper.Execute(new BACSegment("HKKAZ", 5));
                Assert.Equal(new[] { 20 }, BankingHost.Codes(turnovers.Transactions[0]));
                BACSwiftStatement statement = (BACSwiftStatement)BankingHost.Responses(turnovers).Single()["HIKAZ.bookedTransactions", 1];
                Assert.Equal(new[] { 2100m, -45.10m }, statement.StatementLines.Select(l => l.Amount));
                Assert.Equal("Strom Maerz\n", statement.StatementLines[1].Purpose);
                Assert.Equal(-820.34m, statement.OpeningBalanceAmount);
                Assert.Equal(1234.56m, statement.ClosingBalanceAmount);

                scraper.Disconnect();
                Assert.False(site.LoggedIn);
            }
        }
    
        [Fact]
        public void TransferAndDatedTransferWithTan()
        {
            using (var site = new BankSites.ZalmeRo())
            {
                var scraper = new ZalmeRo();
                BACContact contact = BankingHost.Contact("max.mustermann", "50010517");
                scraper.Connect(contact, BankingHost.Security("Input.PIN", "12345"));
                BankingHost.KeepAccount(contact, "1234567890");
                var tanDialog = new TanDialog { Tan = "246810" };
                BACBanking.DialogDataProvider = tanDialog;
                try
                {
                    var transfer = new BACSegment("HKUEB", 4);
                    transfer["SLTAB.multipublicbanking", 1] = "Erika Muster";
                    transfer["SLTAB.otherDebtorAccountNumber.otherDebtorAccountInternational.iban", "1"] = "DE";
                    transfer["SLTAB.otherDebtorAccountNumber.otherDebtorAccountInternational.iban", "2"] = "DE02120300000000202051";
                    transfer["KTV.iban", "1"] = "BYLADEM1001";
                    transfer["PaymentInstructionDetailsSepa.transactionDetails.amount.amount", "HKTUE"] = 12.50m;
                    transfer["SLTAB.usage", "1"] = "Rechnung 4711";
                    Assert.Contains(20, BankingHost.Codes(scraper.Execute(transfer).Transactions[0]));
                    var sent = site.Transfers.Single();
                    Assert.Equal(new[] { "ACC-1234567890", "Erika Muster", "DE02120300000000202051", "12", "50", "Rechnung 4711" },
                        new[] { sent["konto"], sent["recipientname"], sent["recipientiban"], sent["euro"], sent["cent"], sent["purposeline1"] });

                    // The dated transfer sends its execution date; a refused TAN is reported with the page's input error.
                    var dated = new BACSegment("HKTUE", 2);
                    foreach (var e in transfer.Elements)
                        dated[e.Key[0], e.Key[1]] = e.Value;
                    dated["SLT2", 1] = new DateTime(2026, 4, 1);
                    tanDialog.Tan = "000000";
                    Assert.Equal("9010: Falsche Eingabe", scraper.Execute(dated).Transactions[0].Acknowledgement["1", BACDataElementsTypes.ReturnCode]);
                    Assert.Equal("1", site.Posts.Single(p => p.Key == "/portal/ueberweisung/pruefen" && p.Value["day"] != "").Value["day"]);
                }
                finally
                {
                    BACBanking.DialogDataProvider = new BACDialogDataProvider();
                }
            }
        }
    }
}
