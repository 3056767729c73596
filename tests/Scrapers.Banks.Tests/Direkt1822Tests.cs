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
        public void LoginAccountsBalancesTurnoversLogout()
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
                BACMessage balance = scraper.Execute(balances);
                Assert.Equal(new[] { 20 }, BankingHost.Codes(balance.Transactions[0]));
                BACSegment hisal = BankingHost.Responses(balance).Single();
                Assert.Equal(1234.56m, hisal[BACDataElements.AccountBalance, 1]);

                // The statement page is read, then the closing balance stops at Utilities.ParseDecimal's hidden pattern.
                var turnovers = new BACSegment("HKKAZ", 5);
                turnovers[BACDataElements.AccountNumber, 1] = "1234567890";
                Assert.Throws<InvalidOperationException>(() => scraper.Execute(turnovers));
                Assert.Contains(site.Posts, p => p.Key == "/ffw/zeigeKontostand" && p.Value["startYear"] != null);

                // An error box without a message is reported as an undefined error (9010), not as a crash.
                turnovers[BACDataElements.AccountNumber, 1] = "9876543210";
                Assert.Contains(9010, BankingHost.Codes(scraper.Execute(turnovers).Transactions[0]));

                scraper.Disconnect();
                Assert.False(site.LoggedIn);
            }
        }
    
        [Fact]
        public void TransferAndDatedTransferWithTan()
        {
            using (var site = new Direkt1822())
            {
                var scraper = new Direkt1822Scraper();
                BACContact contact = BankingHost.Contact("1234567", "50050201");
                scraper.Connect(contact, BankingHost.Security("custId", "54321"));
                var tanDialog = new TanDialog { Tan = "123456" };
                BACBanking.DialogDataProvider = tanDialog;
                try
                {
                    var transfer = new BACSegment("HKUEB", 4);
                    transfer[BACDataElements.AccountNumber, 1] = "1234567890";
                    transfer["CredTrf+AccCd+Acct+Id+IBAN", 1] = "DE89370400440532013000";
                    transfer["CredTrf+FinInstnId+Id+BIC", 1] = "COBADEFFXXX";
                    transfer["CredTrf+None+Nm", 1] = "Erika Muster";
                    transfer["CredTrf+None+Amt+InstdAmt+Amt", 1] = 12.5m;
                    transfer["CredTrf+RmtInf+Ustrd", 1] = "Rechnung 4711";
                    Assert.Equal(new[] { 20 }, BankingHost.Codes(scraper.Execute(transfer).Transactions[0]));
                    var sent = site.Executed.Single();
                    Assert.Equal(new[] { "Erika Muster", "DE89370400440532013000", "COBADEFFXXX", "12", "50", "Rechnung 4711" },
                        new[] { sent["PayeePaymentAccountProductIdentifier"], sent["CPayeePrintData5"], sent["CPayeePrintData6"], sent["amountEuro"], sent["amountCent"], sent["purposeLine1"] });
                    Assert.Equal("Bitte geben Sie eine TAN ein.", tanDialog.Challenge.Challenge);

                    // The dated transfer opens the dated form; a refused TAN comes back as the bank's message (9210@ch).
                    var dated = new BACSegment("HKTUE", 2);
                    foreach (var e in transfer.Elements)
                        dated[e.Key[0], e.Key[1]] = e.Value;
                    dated["EndToEndId", 1] = new DateTime(2026, 4, 1);
                    tanDialog.Tan = "000000";
                    BACSegment ack = scraper.Execute(dated).Transactions[0].Acknowledgement;
                    Assert.Equal("9210@ch", ack[BACDataElements.BankCode, BACBankCodes.BankCode]);
                    Assert.Equal("1", site.Posts.Single(p => p.Key == "/ffw/veerueberweisungueberblick" && p.Value["day"] != null).Value["day"]);
                }
                finally
                {
                    BACBanking.DialogDataProvider = new BACDialogDataProvider();
                }
            }
        }
    
        [Fact]
        public void StandingOrdersListCreateChangeDeleteAndMessage()
        {
            using (var site = new Direkt1822())
            {
                var scraper = new Direkt1822Scraper();
                BACContact contact = BankingHost.Contact("1234567", "50050201");
                scraper.Connect(contact, BankingHost.Security("custId", "54321"));
                var tanDialog = new TanDialog { Tan = "123456" };
                BACBanking.DialogDataProvider = tanDialog;
                try
                {
                    // The list reads each order's page; its amount stops at Utilities.ParseDecimal's hidden pattern.
                    var list = new BACSegment("HKDAB", 4);
                    list[BACDataElements.AccountNumber, 1] = "1234567890";
                    Assert.Equal("Unable to parse the standing order amount.", Record.Exception(() => scraper.Execute(list)).Message);

                    var create = new BACSegment("HKDAE", 1);
                    create[BACDataElements.AccountNumber, 1] = "1234567890";
                    create["RecurringSinglePayment+None+Cdtr+Nm", 1] = "Sportverein";
                    create["RecurringSinglePayment+None+CdtrAcct+Id+IBAN", 1] = "DE02120300000000202051";
                    create["RecurringSinglePayment+None+CdtrAgt+FinInstnId+BIC", 1] = "BYLADEM1001";
                    create["RecurringSinglePayment+None+CdtrAcct+Amount+Amt", 1] = 15m;
                    create["RecurringSinglePayment+None+ExecFreq+TimeUnit", 1] = "M:1:15";
                    create["RecurringSinglePayment+None+CdtrAcct+Exec+EndDt", 1] = 20271231;
                    create[BACDataElementsTypes.OBJWIDDate, 1] = "20260515";
                    create[BACDataElementsTypes.OBJWIDint1, 1] = 15;
                    create[BACDataElementsTypes.OBJWIDtyp, 1] = "15";
                    Assert.Equal(new[] { 20 }, BankingHost.Codes(scraper.Execute(create).Transactions[0]));
                    var created = site.Executed.Single();
                    Assert.Equal(new[] { "/ffw/dauerauftrag/anlegen", "Sportverein", "DE02120300000000202051", "15", "00", "M", "1", "15", "20271231" },
                        new[] { created["auftrag"], created["name"], created["iban"], created["amountEuro"], created["amountCent"], created["einheit"], created["monate"], created["tag"], created["ende"] });

                    // The change finds the order by its credit account and sends the changed form.
                    var change = new BACSegment("HKDAN", 1);
                    foreach (var e in create.Elements)
                        change[e.Key[0], e.Key[1]] = e.Value;
                    change["RecurringSinglePayment+None+CdtrAcct+Id+IBAN", 1] = "DE89370400440532013000";
                    change["RecurringSinglePayment+None+CdtrAcct+Amount+Amt", 1] = 800m;
                    change["Auftraggeber Laenderkennzeichen", 1] = "280";
                    change["Empfaenger Laenderkennzeichen", 1] = "280";
                    change["Empfaenger Anschrift", 1] = "Am Platz 1, Berlin";
                    change[BACDataElementsTypes.EndMarker, 1] = "N";
                    change[BACDataElementsTypes.Limit, 1] = 1000m;
                    scraper.Execute(change);
                    Assert.Equal(new[] { "/ffw/dauerauftrag/aendern", "0", "800" }, new[] { site.Executed[1]["auftrag"], site.Executed[1]["key"], site.Executed[1]["amountEuro"] });

                    // Deleting finds the order by its account; a refused TAN comes back as the bank's message.
                    var delete = new BACSegment("HKDAL", 1);
                    delete[BACDataElements.AccountNumber, 1] = "1234567890";
                    delete["DauerauftragKreditinstitutKontoKennung", 1] = "DE89370400440532013000";
                    tanDialog.Tan = "000000";
                    tanDialog.Challenge = null;
                    Assert.Equal("9210@ch", scraper.Execute(delete).Transactions[0].Acknowledgement[BACDataElements.BankCode, BACBankCodes.BankCode]);
                    Assert.NotNull(tanDialog.Challenge);

                    // The message to the bank: its TAN is refused, so the message is reported as not sent (3040); with the right TAN it is sent.
                    var message = new BACSegment("HKKDM", 2);
                    message[BACDataElements.AccountNumber, 1] = "1234567890";
                    message[BACDataElements.MessageSubject, 1] = "Konto";
                    message[BACDataElements.MessageContent, 1] = "Bitte senden Sie mir neue Kontoauszüge.";
                    Assert.Equal("3040", scraper.Execute(message).Transactions[0].Acknowledgement[BACDataElements.BankCode, BACBankCodes.BankCode]);
                    tanDialog.Tan = "123456";
                    Assert.Equal(new[] { 20 }, BankingHost.Codes(scraper.Execute(message).Transactions[0]));
                    Assert.Equal(new[] { "Konto", "Bitte senden Sie mir neue Kontoauszüge." }, new[] { site.Executed[2]["betreff"], site.Executed[2]["text"] });

                    // With two orders on the account, the change opens the order of its own credit account, not the first one.
                    change["RecurringSinglePayment+None+CdtrAcct+Id+IBAN", 1] = "DE44500105175407324931";
                    scraper.Execute(change);
                    Assert.Equal("1", site.Executed[3]["key"]);
                }
                finally
                {
                    BACBanking.DialogDataProvider = new BACDialogDataProvider();
                }
            }
        }
    }
}
