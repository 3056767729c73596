using VELSAFEN.Net;
using VELSAFEN.Web.Scraper;
using Xunit;

namespace Scrapers.Banks.Tests
{
    public class DorbeZoTests
    {
        [Fact]
        public void ConnectStopsAtTheHiddenBankCodeTable()
        {
            // The bank codes and site addresses that choose the site variant are hidden strings: no code matches.
            var scraper = new DorbeZo();
            Assert.Contains(scraper.Transactions, t => t.Type == "HIBUMS");
            BACContact contact = BankingHost.Contact("4711", "70020270");
            var ex = Record.Exception(() => scraper.Connect(contact, BankingHost.Security("PIN", "1234")));
            Assert.Equal("ErrorTableException", ex.GetType().Name);
        }
    }
}
