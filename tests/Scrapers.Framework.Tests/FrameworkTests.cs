using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using VELSAFEN.Net;
using VELSAFEN.Net.Swift;
using VELSAFEN.Web.Scraper;
using Xunit;

namespace Scrapers.Framework.Tests
{
    /// <summary>A bank site without pages: its HKVVB answer is the BPD below and two accounts.</summary>
    internal class TestScraper : BACWebScraper
    {
        public const string Bpd = @"<Segments>
  <Segment type='HIBPA' version='3'><DE name='BPD-Version' type='int'>7</DE></Segment>
  <Segment type='HISALS' version='5'><DE name='Anzahl Auftraege' type='int'>1</DE></Segment>
  <Segment type='HISPAS' version='1'/>
  <Segment type='HICCSS' version='1'><DE name='BISrepeatAllowed' type='bool'>false</DE></Segment>
</Segments>";

        public int Logins, Logouts;
        public bool AcknowledgeBalance;
        public BACAccount BalanceAccount;

        protected override void Login() { Logins++; }

        protected override void Logout(object scraper) { Logouts++; }

        protected override void ProcessHKVVB(BACTransaction transHKVVB)
        {
            BACSegments bpd = new BACSegments();
            bpd.Load(new MemoryStream(Encoding.UTF8.GetBytes(Bpd)));
            foreach (BACSegment segment in bpd)
                transHKVVB.ResponseSegments.Add(segment);
            transHKVVB.ResponseSegments.Add(AssembleHIUPA(contact));
            foreach (string number in new[] { "1234567", "7654321" })
            {
                BACSegment upd = new BACSegment("HIUPD", 6);
                upd[BACDataElements.AccountNumber, 1] = number;
                transHKVVB.ResponseSegments.Add(upd);
            }
        }

        protected override void ExecuteHKSAL(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction, bool fAllAccounts)
        {
            BalanceAccount = executingAccount;
            BACSegment balance = new BACSegment("HISAL", bpdSegment.Version);
            balance[BACDataElements.AccountBalance, 1] = 100m;
            transaction.ResponseSegments.Add(balance);
            if (AcknowledgeBalance)
                transaction.Acknowledgement = Acknowledgement("HIRMS", "0020", "Auftrag ausgeführt.");
        }

        public static void Fill(IEnumerable<BACSwiftStatementLine> lines, BACSwiftStatement statement, DateTime start, DateTime end)
        {
            FillStatement(lines, statement, start, end);
        }
    }

    /// <summary>The framework's dialog (Connect/Execute/Disconnect) as the banking library drives it.</summary>
    public class FrameworkTests
    {
        private static TestScraper Connected(out BACContact contact, out BACMessage answer)
        {
            contact = new BACContact { UserID = "4711", BankCode = "10020030" };
            TestScraper scraper = new TestScraper();
            BACSecurity security = new BACSecurity();
            security.setParameter("BACUserPIN", "12345");
            answer = scraper.Connect(contact, security);
            return scraper;
        }

        private static string[] Codes(BACSegment ack)
        {
            return new BACStatusSegment(ack).StatusCodes.Select(c => c.ToString("0000")).ToArray();
        }

        private static BACSegment Order(string type, string account)
        {
            BACSegment order = new BACSegment(type, 5);
            order[BACDataElements.AccountNumber, 1] = account;
            order[BACDataElementsTypes.BISisAllAccounts, 1] = false;
            return order;
        }

        [Fact]
        public void ConnectAcknowledgesDialogAndTakesBpdAndUpd()
        {
            BACContact contact;
            BACMessage answer;
            TestScraper scraper = Connected(out contact, out answer);

            Assert.Equal(1, scraper.Logins);
            Assert.Equal(new[] { "HKIDN", "HKVVB" }, answer.Transactions.Select(t => t.OrderSegment.Type));
            Assert.Equal("HIRMG", answer.Acknowledgement.Type);
            Assert.Equal(new[] { "0020" }, Codes(answer.Acknowledgement));
            Assert.Equal(new[] { "0010" }, Codes(answer.Transactions[0].Acknowledgement));
            Assert.Equal(new[] { "3060", "3920" }, Codes(answer.Transactions[1].Acknowledgement));
            Assert.Equal(0, answer.Transactions[1].OrderSegment[BACDataElementsTypes.BPDVersion, 1]);
            Assert.Equal(7, contact.BankData.Version);
            Assert.Equal(new[] { "1234567", "7654321" }, contact.Accounts.Select(a => a.AccountNumber));
            Assert.NotNull(contact.AccountData.UserData);
            Assert.True(contact.AccountData.TwoStepTransactionStatusSegment.SeekStatusCode(3920));

            scraper.Disconnect();
            Assert.Equal(1, scraper.Logouts);
        }

        [Fact]
        public void AnonymousDialogSkipsLoginAndLogout()
        {
            TestScraper scraper = new TestScraper();
            scraper.Connect(new BACContact { UserID = "4711", BankCode = "10020030" }, null);
            scraper.Disconnect();
            Assert.Equal(0, scraper.Logins);
            Assert.Equal(0, scraper.Logouts);
        }

        [Fact]
        public void ExecuteDispatchesToTheExecutingAccount()
        {
            BACContact contact;
            BACMessage answer;
            TestScraper scraper = Connected(out contact, out answer);
            scraper.AcknowledgeBalance = true;

            BACMessage result = scraper.Execute(Order("HKSAL", "7654321"));

            Assert.Same(contact.Accounts[1], scraper.BalanceAccount);
            Assert.Equal("HISAL", result.Transactions[0].ResponseSegments.Single().Type);
            Assert.Equal(new[] { "0020" }, Codes(result.Transactions[0].Acknowledgement));
            Assert.Equal(new[] { "0010" }, Codes(result.Acknowledgement));
        }

        [Fact]
        public void BalanceHandlerWithoutAcknowledgementCountsAsFailed()
        {
            BACContact contact;
            BACMessage answer;
            TestScraper scraper = Connected(out contact, out answer);

            BACMessage result = scraper.Execute(Order("HKSAL", "1234567"));

            Assert.Equal(new[] { "9999" }, Codes(result.Transactions[0].Acknowledgement));
            Assert.Equal(new[] { "9010" }, Codes(result.Acknowledgement));
        }

        [Fact]
        public void OrdersFailingTheChecksAreRejectedInTheAcknowledgement()
        {
            BACContact contact;
            BACMessage answer;
            TestScraper scraper = Connected(out contact, out answer);

            BACMessage unknownAccount = scraper.Execute(Order("HKSAL", "999"));
            Assert.Equal(new[] { "9010" }, Codes(unknownAccount.Transactions[0].Acknowledgement));

            BACMessage noBpd = scraper.Execute(Order("HKUEB", "1234567"));
            Assert.Equal(new[] { "9100" }, Codes(noBpd.Transactions[0].Acknowledgement));

            BACSegment repeated = Order("HKCCS", "1234567");
            repeated[BACDataElementsTypes.BISrepeatCount, 1] = 2;
            BACMessage refused = scraper.Execute(repeated);
            Assert.Equal(new[] { "9240" }, Codes(refused.Transactions[0].Acknowledgement));
            Assert.Null(refused.Transactions[0].ResponseSegments.FirstOrDefault());

            Assert.Throws<NotImplementedException>(() => scraper.Execute(Order("HKCCS", "1234567")));
        }

        [Fact]
        public void SepaAccountListGivesIbanAndBicOfEachAccount()
        {
            BACContact contact;
            BACMessage answer;
            TestScraper scraper = Connected(out contact, out answer);

            BACSegment hispa = scraper.Execute(Order("HKSPA", "1234567")).Transactions[0].ResponseSegments.Single();

            Assert.Equal("HISPA", hispa.Type);
            Assert.Equal("DE73100200300001234567", hispa[BACDataElementsTypes.IBAN + 1, "1"]);
            Assert.Equal("DE89100200300007654321", hispa[BACDataElementsTypes.IBAN + 2, "1"]);
            Assert.Equal("TESTDEFFXXX", hispa[BACDataElementsTypes.depotaccountHUR + 1, "1"]);
        }

        [Fact]
        public void StatementWalksTheBalanceBackOverTheLines()
        {
            DateTime day1 = new DateTime(2024, 3, 1);
            BACSwiftStatement statement = new BACSwiftStatement { ClosingBalanceAmount = 100m, ClosingBalanceCurrencyCode = "EUR" };
            List<BACSwiftStatementLine> lines = new List<BACSwiftStatementLine>();
            foreach (var booking in new[] { Tuple.Create(0, -10m), Tuple.Create(2, 20m), Tuple.Create(4, 5m) })
                lines.Add(new BACSwiftStatementLine(statement) { EntryDate = day1.AddDays(booking.Item1), Amount = booking.Item2 });

            TestScraper.Fill(lines, statement, day1.AddDays(1), day1.AddDays(3));

            Assert.Equal(75m, statement.OpeningBalanceAmount);
            Assert.Equal(95m, statement.ClosingBalanceAmount);
            Assert.Equal(day1, statement.OpeningBalanceDate);
            Assert.Equal(day1.AddDays(2), statement.StatementLines.Single().EntryDate);
            Assert.Contains(":60F:C240301EUR75,00", statement.ToString());
        }

        [Fact]
        public void EmptyStatementIdentifiesTheAccount()
        {
            BACContact contact = new BACContact { BankCode = "10020030" };
            BACSegment upd = new BACSegment("HIUPD", 6);
            upd[BACDataElements.AccountNumber, 1] = "1234567";
            BACAccount account = new BACAccount(contact, upd);

            Assert.Equal("10020030/1234567", BACWebScraper.CreateEmptyStatement(account).AccountIdentificationCode);
            account.BankCode = "";
            Assert.Equal(BACDataElementsTypes.IbanAccountPrefix + "1234567", BACWebScraper.CreateEmptyStatement(account).AccountIdentificationCode);
        }
    }
}

namespace Scrapers.Framework.Tests
{
    /// <summary>The page transport the scrapers rest on (HtmlWebScraper over the HtmlAgilityPack fork shim).</summary>
    public class PageTransportTests
    {
        [Fact]
        public void PostFollowsTheRedirectWithTheSessionCookieAndPostsTheForm()
        {
            string posted = null;
            using (LoopbackSite site = new LoopbackSite((path, body) =>
            {
                if (path == "/login") { posted = body; return "redirect:/home"; }
                if (path == "/home;s1") return "<html><body><p id='state'>logged in</p></body></html>";
                if (path == "/home") return "<html><body><p id='state'>no session</p></body></html>";
                return "<html><body><form action='/login' method='post'><input name='user' value='4711'/>"
                    + "<select name='kind'><option value='a'>A</option><option value='b' selected>B</option></select>"
                    + "<input type='radio' name='when' value='now'/><input type='radio' name='when' value='later' checked/><textarea name='note'>Gr&#252;&#223;e</textarea>"
                    + "<input type='submit' name='go' value='Los'/></form></body></html>";
            }))
            {
                HtmlAgilityPackExtensions.HtmlWebScraper web = new HtmlAgilityPackExtensions.HtmlWebScraper();
                HtmlAgilityPack.HtmlDocument login = web.Load(site.Url);
                HtmlAgilityPack.HtmlDocument home = web.Post(login.DocumentNode.SelectSingleNode("//form"), "go");

                Assert.StartsWith("user=4711&when=later&", posted);
                Assert.Contains("&kind=b&note=Gr%c3%bc%c3%9fe&go=Los", posted);
                Assert.Equal("logged in", home.GetElementbyId("state").InnerText);
                Assert.Equal(site.Url + "home", web.LastResponseUri.AbsoluteUri);
            }
        }
    }
}
