using System;
using System.Xml.Linq;
using Rendazo.ChipcardReaders;

namespace Rendazo.LetsTrade.VELSAFENAdapter
{
    /// <summary>
    /// Reads the electronic purse (Geldkarte) of the card in the chip-card reader.
    /// </summary>
    public static class LTGeldkarte
    {
        /// <summary>
        /// Card number, balance, maximum balance and the purse's last transactions as XML; throws when
        /// no Geldkarte is in the reader.
        /// </summary>
        public static string GetContentsAsXML()
        {
            XElement card = ChipcardReader.Card;
            XElement purse = card == null ? null : card.Element("Geldkarte");
            if (purse == null)
                throw new Exception("Keine Geldkarte im Kartenleser.");
            string currency = (string)purse.Attribute("Currency") ?? "EUR";
            XElement result = new XElement("Geldkarte",
                new XElement("Kartennummer", (string)card.Attribute("Number")),
                new XElement("Betrag", new XAttribute("Waehrung", currency), (string)purse.Attribute("Balance")),
                new XElement("MaxBetrag", new XAttribute("Waehrung", currency), (string)purse.Attribute("MaxBalance")));
            XElement umsaetze = new XElement("Umsaetze");
            foreach (XElement t in purse.Elements("Transaction"))
                umsaetze.Add(new XElement("Umsatz", new XAttribute("Datum", (string)t.Attribute("Date")),
                    new XAttribute("Art", (string)t.Attribute("Type")), new XAttribute("Betrag", (string)t.Attribute("Amount"))));
            result.Add(umsaetze);
            return result.ToString(SaveOptions.DisableFormatting);
        }
    }
}
