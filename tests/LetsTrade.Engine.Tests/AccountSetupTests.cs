using System;
using System.Linq;
using System.Xml;
using Rendazo.LetsTrade;
using Rendazo.LetsTrade.BusinessTransactions;
using Rendazo.LetsTrade.ExternalAPIAdapter;
using Rendazo.LetsTrade.Types.LTErrorReportWebService;
using Rendazo.LetsTrade.Types.Requests;
using Xunit;

namespace LetsTrade.Engine.Tests
{
    // Account setup steps 1 and 2 against the LetsTrade server stand-in, the error report of a
    // failed setup, the credit-card turnovers and the host-XML converters.
    [Collection("Engine")]
    public class AccountSetupTests : IDisposable
    {
        private readonly LetsTradeServer.LetsTradeServer server = new LetsTradeServer.LetsTradeServer(Engine.Data("letstrade-banks.xml"));
        private readonly PayPalApiServer.PayPalApiServer paypal = new PayPalApiServer.PayPalApiServer(Engine.Data("paypal-accounts.xml"));

        public AccountSetupTests()
        {
            Environment.SetEnvironmentVariable("LETSTRADE_SERVER_URL", server.Url);
            Environment.SetEnvironmentVariable("PAYPAL_API_URL", paypal.Url);
        }

        public void Dispose()
        {
            server.Dispose();
            paypal.Dispose();
        }

        [Fact]
        public void StepOneListsTheServersAccessTypes()
        {
            LetsTradeAdapter engine = Engine.Start();
            Assert.True(engine.LTAccountSetup1(LTAccountType.Girokonto, "12299000"));

            LTAccountAccessType access = engine.AccountSetupData.AccountSetup1AccessTypes.Single();
            Assert.Equal(LTAccessType.PTAN, access.Schnittstelle);
            Assert.Equal("https://fints.testbank-direkt.example/fints", access.URL);
            Assert.Equal("Online-PIN", access.PINBezeichnung);
            Assert.Equal("Girokonto,Sparkonto", string.Join(",", access.Kontotypen));
            Assert.Equal("Steht im PIN-Brief.", access.AccountSetupFields.Single(f => f.ID == "UserID").FieldFAQ.Single().Text);
            Assert.True(engine.AccountSetup1Available);
        }

        [Fact]
        public void SetupOfAPaymentServiceCreatesAndStoresItsContact()
        {
            LetsTradeAdapter engine = Engine.Start();
            Assert.True(engine.LTAccountSetup1(ExternalAPIInfo.BLZ_EP_PAYPAL));
            Assert.Equal("PayPal", engine.AccountSetupData.AccountSetup1AccessTypes.Single().Schnittstellenversion);

            // Step 2 as text: the new contact's data as XML in, the stored contact's XML out.
            string xml;
            Assert.True(engine.LTAccountSetup2("<NewContactData><AccessType>ExternalAPI</AccessType><UserID>shop_api1.example.org</UserID>"
                + "<Kontonummer>shop@example.org</Kontonummer></NewContactData>", out xml));

            LTContact contact = LTContactStore.Instance.GetContact("letsTradeExternalAPI_01005000_shop_api1.example.org");
            Assert.IsType<LTExternalAPIContact>(contact);
            Assert.Equal("shop@example.org", contact.Accounts.Single().Kontonummer);
            Assert.Equal(contact.GetXML().OuterXml, xml);
            Assert.Single(server.Checks);
        }

        [Fact]
        public void FailedSetupFilesAnErrorReport()
        {
            LetsTradeAdapter engine = Engine.Start();
            Assert.True(engine.LTAccountSetup1(LTAccountType.Girokonto, "99999998"));
            Assert.False(engine.AccountSetup1Available);

            string message;
            LTErrorReport_Reply reply;
            Assert.Null(engine.LTAccountSetup2(LTAccessType.PTAN, true, out message, out reply));
            Assert.False(string.IsNullOrEmpty(message));
            Assert.Equal("R000001", reply.ReportID);

            Assert.Equal("T-R000001", engine.SendExtendedErrorReport(reply.ReportID, new TPerson { Name = "Anna Muster", EMailAdress = "anna@example.org" }));
            Assert.Equal(2, server.Reports.Count);
        }

        [Fact]
        public void CreditCardTurnoversComeFromTheAccountsMovements()
        {
            LetsTradeAdapter engine = Engine.Start();
            LTAccount account = PaymentAdapterTests.NewPayPalContact().Accounts[0];
            Engine.Pin = "APIPWD123";
            string text;

            var response = engine.AccountMovementsSpecifiedPeriod_DKKKU(account, new AccountMovementsSpecifiedPeriodRequest { StartDate = new DateTime(2026, 11, 15) }, out text);
            Assert.Equal(-15.00m, response.BookedTransactions.StatementLines.Single().Amount.Value);
        }

        [Fact]
        public void HostXmlConvertersStopAtTheirHiddenElementNames()
        {
            XmlDocument doc = new XmlDocument();
            RequestBusinessTransaction transaction = new RequestBusinessTransaction { ID = "1" };
            transaction.requestXMLNode = doc.CreateElement("RQBVAF8AVQBFAEIARQBSAFcARQBJAFMAVQBOAEcA");
            transaction.Ausgangskonto.BLZ = "12299000";
            Assert.Throws<NullReferenceException>(() => InternationalRemitt.ConvertInternationalRemittRequest(transaction));

            transaction.requestXMLNode = doc.CreateElement("UEBERWEISUNG");
            Assert.Null(InternationalRemitt.ConvertInternationalRemittRequest(transaction));
            Assert.Null(LoadCellPhone.ConvertLoadPrepaidCellPhoneRequest(doc.CreateElement("UEBERWEISUNG")).Mobilfunknummer);
        }
    }
}
