using System;
using VELSAFEN.Net;
using VELSAFEN.Web.Scraper;
using Xunit;

namespace Scrapers.Banks.Tests
{
    public class JalbeRoTests
    {
        [Fact]
        public void LoginStopsAtTheHiddenPagePaths()
        {
            // The login page is loaded; the element paths the scraper looks for on it are hidden strings.
            using (var site = new BankSites.JalbeRo())
            {
                var scraper = new JalbeRo();
                BACContact contact = BankingHost.Contact("123456789012", "70010080");
                Exception ex = Record.Exception(() => scraper.Connect(contact, BankingHost.Security("PIN", "12345")));
                Assert.Equal(1, site.LoginPageLoads);
                Assert.IsType<System.Xml.XPath.XPathException>(ex);
                Assert.False(site.LoggedIn);
            }
        }
    }
}
