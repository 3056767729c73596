using System;
using System.Linq;
using VELSAFEN.Net;
using VELSAFEN.Web.Scraper;
using Xunit;

namespace Scrapers.Banks.Tests
{
    public class PriveLorTests
    {
        [Fact]
        public void LoginAccountsBalancesTurnoversLogout()
        {
            using (var site = new BankSites.PriveLor())
            {
                var scraper = new PriveLor();
                BACContact contact = BankingHost.Contact("700123456", "50010517");
                BACSecurity security = BankingHost.Security("pin", "12345678");
                BACMessage connect = scraper.Connect(contact, security);

                Assert.True(site.LoggedIn);
                Assert.Null(security.getParameter("pin"));
                Assert.Equal(new[] { "DE12500105170648489890", "DE88500105170648489891" },
                    BankingHost.Responses(connect).Where(s => s.Type == "HVKKB").Select(s => s["Rek.-IBAN", "Rec.-IBAN"]));

                // The library keeps the account; balances stop at Utilities.ParseDecimal's hidden amount pattern.
                BankingHost.KeepAccount(contact, "DE12500105170648489890");
                var balances = new BACSegment("HKSAL", 5);
                balances[BACDataElementsTypes.BISisAllAccounts, 1] = false;
                Assert.Equal("ParseException", Assert.Throws<BACException>(() => scraper.Execute(balances)).InnerException.GetType().Name);

                // The statement is downloaded with the page's context token; its booking dates stop at the hidden date pattern (9050).
                BACMessage turnovers = scraper.Execute(new BACSegment("HKKAZ", 5));
                Assert.Equal("ctx-0123456789-0123456789-0123456789-ab", site.Posts.Last().Value["j_idt172"]);
                Assert.Contains(9050, BankingHost.Codes(turnovers.Transactions[0]));

                scraper.Disconnect();
                Assert.False(site.LoggedIn);
            }
        }
    
        [Fact]
        public void TransferToTheMatchingStoredRecipientWithTan()
        {
            using (var site = new BankSites.PriveLor())
            {
                var scraper = new PriveLor();
                BACContact contact = BankingHost.Contact("700123456", "50010517");
                scraper.Connect(contact, BankingHost.Security("pin", "12345678"));
                BankingHost.KeepAccount(contact, "DE12500105170648489890");
                BACBanking.DialogDataProvider = new TanDialog { Tan = "87654321" };
                try
                {
                    var transfer = new BACSegment("HKUEB", 4);
                    transfer["Rec.-Kto-IBAN", "Rec.-Acc-IBAN"] = "DE02120300000000202051";
                    transfer["Name Empf\u00E4nger", "Rec.-Name"] = "Stadtwerke";
                    transfer["Kontobezeichnung", "Desc. of Acc."] = "Giro ";
                    transfer["Product/Bezeichnung", "Product/Desig."] = "Rechnung 4711";
                    transfer["Ausf\u00FChren", "Execute"] = "J";
                    Assert.Contains(10, BankingHost.Codes(scraper.Execute(transfer).Transactions[0]));
                    var sent = site.Transfers.Single();
                    Assert.Equal(new[] { "R2", "Giro Stadtwerke", "DE02120300000000202051", "now", "Rechnung 4711" },
                        new[] { sent["transfer:recipient"], sent["transfer:name"], sent["transfer:iban"], sent["transfer:executiontype"], sent["transfer:purpose"] });
                }
                finally
                {
                    BACBanking.DialogDataProvider = new BACDialogDataProvider();
                }
            }
        }
    }
}
