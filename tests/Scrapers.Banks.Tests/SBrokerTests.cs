using System;
using System.Linq;
using BankSites;
using VELSAFEN.Net;
using VELSAFEN.Web.Scraper;
using Xunit;

namespace Scrapers.Banks.Tests
{
    public class SBrokerTests
    {
        [Fact]
        public void LoginAccountsAndHoldings()
        {
            using (var site = new SBroker())
            {
                var scraper = new sBrokerScraper();
                BACContact contact = BankingHost.Contact("4711", "60010111");
                BACMessage connect = scraper.Connect(contact, BankingHost.Security("Passwort", "geheim"));

                Assert.True(site.LoggedIn);
                BACSegment depot = BankingHost.Responses(connect).Single(s => s.Type == "HIUPDs" && s["KIK.KIK.3.8", 1] != null);
                Assert.Equal("Depot", depot["KIK.Kontoverb_Produktname.3.1", "Produktname"]);
                Assert.Equal("Max Mustermann", depot["KIK.Kontobezeichnung.3.1", 1]);
                Assert.Equal("E-", depot["KIK.Saldo.3.2", 1]);
                Assert.Equal("12.345,67+", depot["KIK.Saldo.3.3", 1]);

                // The library keeps the depot as an account; the holdings stop at the hidden date pattern of Utilities.ParseDate.
                BankingHost.KeepAccount(contact, "1234567");
                var order = new BACSegment("HKWPD", 6);
                order[BACDataElements.AccountNumber, 1] = "1234567";
                Assert.Throws<InvalidOperationException>(() => scraper.Execute(order));

                scraper.Disconnect();
                Assert.False(site.LoggedIn);
            }
        }
    }
}
