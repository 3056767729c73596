using System;
using VELSAFEN.Net;
using VELSAFEN.Web.Scraper;
using Xunit;

namespace Scrapers.Banks.Tests
{
    /// <summary>A refused login ends the dialog with the site's reason in the HKIDN acknowledgement, not with a crash.</summary>
    public class LoginFailureTests
    {
        private static string RefusedLogin(IDisposable site, BACWebScraper scraper, string userId, string parameter)
        {
            using (site)
            {
                BACMessage message = scraper.Connect(BankingHost.Contact(userId, "50010517"), BankingHost.Security(parameter, "falsch"));
                Assert.Contains(9100, new BACStatusSegment(message.Acknowledgement).StatusCodes);
                return (string)message.Transactions[0].Acknowledgement["1", BACDataElementsTypes.ReturnCode];
            }
        }

        [Fact]
        public void RefusedLoginsAreAcknowledged()
        {
            Assert.Equal("9931", RefusedLogin(new BankSites.Direkt1822(), new Direkt1822Scraper(), "1234567", "custId"));
            Assert.Equal("9931", RefusedLogin(new BankSites.PriveLor(), new PriveLor(), "700123456", "pin"));
            Assert.Equal("9931", RefusedLogin(new BankSites.SolleBex(), new SolleBex(), "K0815", "controlInfo"));
            Assert.Equal("9902", RefusedLogin(new BankSites.ZalmeRo(), new ZalmeRo(), "max.mustermann", "Input.PIN"));
            Assert.Equal("9931", RefusedLogin(new BankSites.Commerzbank(), new CommerzbankScraper(), "1234567890", "BACUserPIN"));
            Assert.Equal("9931", RefusedLogin(new BankSites.SBroker(), new sBrokerScraper(), "4711", "Passwort"));
        }
    }
}
