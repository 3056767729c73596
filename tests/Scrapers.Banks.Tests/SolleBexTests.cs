using System.Linq;
using VELSAFEN.Net;
using VELSAFEN.Web.Scraper;
using Xunit;

namespace Scrapers.Banks.Tests
{
    public class SolleBexTests
    {
        [Fact]
        public void LoginAccountsHoldingsLogout()
        {
            using (var site = new BankSites.SolleBex())
            {
                var scraper = new SolleBex();
                BACContact contact = BankingHost.Contact("K0815", "30020900");
                BACMessage connect = scraper.Connect(contact, BankingHost.Security("controlInfo", "geheim"));

                Assert.True(site.LoggedIn);
                Assert.Equal("ctl00$btnLogin", site.Posts[0].Value["__EVENTTARGET"]);
                Assert.Equal(new[] { "12345678", "87654321" }, BankingHost.Responses(connect).Where(s => s.Type == BACSegment.HKUPD).Select(s => s[0, 1]));

                // The library keeps the depot; its holdings stop at Utilities.ParseDecimal's hidden amount pattern.
                BankingHost.KeepAccount(contact, "12345678");
                var holdings = new BACSegment("HKWPD", 5);
                Assert.Equal("ParseException", Assert.Throws<BACException>(() => scraper.Execute(holdings)).InnerException.GetType().Name);

                scraper.Disconnect();
                Assert.False(site.LoggedIn);
            }
        }
    }
}
