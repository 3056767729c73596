using System;
using System.Linq;
using BankSites;
using VELSAFEN.Net;
using VELSAFEN.Web.Scraper;
using Xunit;

namespace Scrapers.Banks.Tests
{
    public class Direkt1822Tests
    {
        [Fact]
        public void S3_LoginAccountsBalancesTurnoversLogout()
        {
            using (var site = new Direkt1822())
            {
                var scraper = new Direkt1822Scraper();
                BACContact contact = BankingHost.Contact("1234567", "50050201");
                BACMessage connect = scraper.Connect(contact, BankingHost.Security("custId", "54321"));

                Assert.True(site.LoggedIn);
                Assert.Equal(new[] { "1234567890", "9876543210" }, contact.Accounts.Select(a => a.AccountNumber));
                Assert.Equal("Mustermann Max", BankingHost.Responses(connect).Single(s => s.Type == "HIUPA")[BACDataElements.CustomerName, 1]);

                var balances = new BACSegment("HKSAL", 5);
                balances[BACDataElements.AccountNumber, 1] = "1234567890";
                balances[BACDataElementsTypes.BISisAllAccounts, 1] = false;
                BACSegment hisal = BankingHost.Responses(scraper.Execute(balances)).Single();
                Assert.Equal(1234.56m, hisal[BACDataElements.AccountBalance, 1]);

                // The statement page is read, then the closing balance stops at Utilities.ParseDecimal's hidden pattern.
                var turnovers = new BACSegment("HKKAZ", 5);
                turnovers[BACDataElements.AccountNumber, 1] = "1234567890";
                Assert.Throws<InvalidOperationException>(() => scraper.Execute(turnovers));
                Assert.Contains(site.Posts, p => p.Key == "/ffw/zeigeKontostand" && p.Value["startYear"] != null);

                scraper.Disconnect();
                Assert.False(site.LoggedIn);
            }
        }
    }
}
