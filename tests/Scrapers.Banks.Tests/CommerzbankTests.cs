using System.Linq;
using VELSAFEN.Net;
using VELSAFEN.Net.DTAZV;
using VELSAFEN.Web.Scraper;
using Xunit;

namespace Scrapers.Banks.Tests
{
    public class CommerzbankTests
    {
        private static BACSegment Order(string type, params object[] elementGroupValue)
        {
            var order = new BACSegment(type, 1);
            order[BACDataElements.AccountNumber, 1] = "1234567890";
            for (int i = 0; i < elementGroupValue.Length; i += 3)
                order[elementGroupValue[i], elementGroupValue[i + 1]] = elementGroupValue[i + 2];
            return order;
        }

        [Fact]
        public void StandingOrderChangeAndDelete()
        {
            using (var site = new BankSites.Commerzbank())
            {
                var scraper = new CommerzbankScraper();
                BACContact contact = BankingHost.Contact("1234567890", "37040044");
                scraper.Connect(contact, BankingHost.Security("BACUserPIN", "54321"));
                Assert.Equal("1234567890", contact.Accounts.Single().AccountNumber);

                object[] standingOrder = { "KTOID", "KTOID", "K1", "KTOID", 1, "K1", "KTONR", "KTONR", "9999999999", "KTOBEZ", "KTOBEZ", "Miete", "KTOBEZ", 1, "Miete",
                    "WAEH", "CURRENCYCODE", "EUR", "BESTAND", "AMOUNT", 750.00m, "BLZ", "BLZ", "37040044", "BIC", "BIC", "COBADEFFXXX", "IBAN", "IBAN", "DE89370400440532013000" };
                BACSegment change = Order("HKDAN", standingOrder.Concat(new object[] { "KTOTYP", "ACCOUNT_TYPE", "52", "SEGGRP", "SEGMENTGROUP", "1", "WEITERE", "CONTINUE_MARKER", 0,
                    "WEITWNR", "CONTINUE_COMMERCIAL_NOTREF", 0, "Auftraggeber Laenderkennzeichen", 1, "280", "Empfaenger Laenderkennzeichen", 1, "280",
                    "Empfaenger Anschrift", 1, "Hauptstr. 1, Berlin", BACDataElementsTypes.Limit, 1, 1000m, BACDataElementsTypes.EndMarker, 1, "N" }).ToArray());
                Assert.Contains(20, BankingHost.Codes(scraper.Execute(change).Transactions[0]));
                Assert.Equal("changed", site.Executed.Single().Key);
                Assert.Equal("K1", site.Executed[0].Value["formAction:selectable:selectedIndex"]);
                Assert.Equal("0009", site.Executed[0].Value["anrede"]);
                // Each value in its own field, the amount formatted once.
                Assert.Equal(new[] { "9999999999", "37040044", "750,00", "Miete", "Miete" }, new[] { "form:ktonr", "fieldAccountOrderBankCode", "fieldAmount", "form:txt", "form:name" }
                    .Select(field => site.Executed[0].Value[field]).ToArray());

                BACSegment delete = Order("HKDAL", standingOrder.Concat(new object[] { "LIMITART", "LIMIT_CODE", "1", "LIMITGRENZE", "LIMITVALUE", "1000", "LIMITTAGE", "LIMIT_DAYS", "30" }).ToArray());
                Assert.Contains(20, BankingHost.Codes(scraper.Execute(delete).Transactions[0]));
                Assert.Equal("deleted", site.Executed[1].Key);
                Assert.Equal("K1", site.Executed[1].Value["konto"]);

                scraper.Disconnect();
                Assert.False(site.LoggedIn);
            }
        }

        [Fact]
        public void ForeignAndSepaTransfer()
        {
            using (var site = new BankSites.Commerzbank())
            {
                var scraper = new CommerzbankScraper();
                BACContact contact = BankingHost.Contact("1234567890", "37040044");
                scraper.Connect(contact, BankingHost.Security("BACUserPIN", "54321"));

                var file = new BACDTAZVFile();
                BACDTAZVRecord record = file.RecordAdd(0);
                record.Amount = 12.5m;
                record.Currency = "EUR";
                record.Purpose = "Rechnung 4711";
                record.HisAddress = "Huber\r\nAlois\r\nGraben 1\r\n1010 Wien";
                record.HisBankAddress = "Erste Bank\r\nFiliale\r\nGraben 21\r\n1010 Wien";
                record.HisAccountNumber = "0012 3456";
                record.HisBankCode = "20111";
                record.HisBankCountryCode = "AT";
                record.CostChargingKey = (int)ChargingKey.Share;
                record.InstructionCode1 = (int)InstructionKey.Orders;
                var data = new BACDataObject();
                data.ReadFromObject(file);
                Assert.Contains(20, BankingHost.Codes(scraper.Execute(Order("HKAUB", "DTAZVFileParams", 1, data)).Transactions[0]));
                var posted = site.Executed.Single().Value;
                Assert.Equal(new[] { "AT", "EUR", "12,5", "Huber Alois", "00123456", "20111", "T", "O" },
                    new[] { posted["land"], posted["waehrung"], posted["betrag"], posted["empfaenger1"], posted["konto"], posted["blz"], posted["entgelte"], posted["weisung"] });

                string pain = "<Document xmlns='urn:iso:std:iso:20022:tech:xsd:pain.001.001.03'><CstmrCdtTrfInitn><PmtInf><CdtTrfTxInf><Amt><InstdAmt Ccy='EUR'>99.90</InstdAmt></Amt>"
                    + "<CdtrAgt><FinInstnId><BIC>RZBAATWW</BIC></FinInstnId></CdtrAgt><Cdtr><Nm>Alois Huber</Nm></Cdtr><CdtrAcct><Id><IBAN>AT611904300234573201</IBAN></Id></CdtrAcct>"
                    + "<RmtInf><Ustrd>Miete Maerz</Ustrd></RmtInf></CdtTrfTxInf></PmtInf></CstmrCdtTrfInitn></Document>";
                Assert.Contains(20, BankingHost.Codes(scraper.Execute(Order("HKCCS", "SEPA pain message", 1, pain)).Transactions[0]));
                posted = site.Executed[1].Value;
                Assert.Equal(new[] { "AT", "99,90", "AT611904300234573201", "RZBAATWW", "Alois Huber" },
                    new[] { posted["land"], posted["betrag"], posted["iban"], posted["bic"], posted["empfaenger"] });
            }
        }
    }
}
