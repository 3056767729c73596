using System;
using System.IO;
using Rendazo.LetsTrade;
using Xunit;

namespace LetsTrade.Engine.Tests
{
    // The Geldkarte request reads the purse of the card in the chip-card reader stand-in.
    [Collection("Engine")]
    public class GeldkarteTests
    {
        [Fact]
        public void ReadsThePurseOfTheInsertedCard()
        {
            LetsTradeAdapter engine = Engine.Start();
            string card = Path.Combine(Path.GetTempPath(), "geldkarte-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(card, "<Card Number='6725000012345678'><Geldkarte Balance='23.40' MaxBalance='200.00'><Transaction Date='2026-12-01' Type='Zahlung' Amount='-1.60' /></Geldkarte></Card>");
            string xml;
            try
            {
                Environment.SetEnvironmentVariable("CHIPCARD_READER_CARD", card);
                Assert.True(engine.ReadGeldkarte(out xml));
                Assert.Contains("<Betrag Waehrung=\"EUR\">23.40</Betrag>", xml);
                Assert.Contains("Betrag=\"-1.60\"", xml);
            }
            finally
            {
                Environment.SetEnvironmentVariable("CHIPCARD_READER_CARD", null);
                File.Delete(card);
            }

            Assert.False(engine.ReadGeldkarte(out xml));
            Assert.Equal("", xml);
        }
    }
}
