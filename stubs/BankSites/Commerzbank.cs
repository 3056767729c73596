// Stand-in for the Commerzbank online banking site read by CommerzbankScraper: login, account
// overview, standing orders (choose account, review, execute or delete through the confirmation
// link) and the payment form for foreign and SEPA transfers; served from Data/Commerzbank.xml.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace BankSites
{
    public class Commerzbank : BankSite
    {
        public Commerzbank() : base("Commerzbank.xml", "https://kunden.commerzbank.de") { }

        /// <summary>Orders the site executed: kind (changed/deleted standing order, payment) and the fields posted for it.</summary>
        public List<KeyValuePair<string, NameValueCollection>> Executed = new List<KeyValuePair<string, NameValueCollection>>();
        private NameValueCollection review;

        protected override string Page(string path, NameValueCollection form)
        {
            if (path == "/banking/login" && form["teilnehmer"] == null)
                return Html("<form action='/banking/login' method='post'><input name='teilnehmer'/><input type='password' name='pin'/></form>");
            if (path == "/banking/login")
            {
                LoggedIn = form["teilnehmer"] == User("name") && form["pin"] == User("pin");
                if (!LoggedIn)
                    return Html("<div class='error'>Teilnehmernummer oder PIN falsch</div>");
                return Html("<a id='logout' href='/banking/logout'>Abmelden</a><table id='konten'><tr><th>Konto</th><th>Produkt</th><th>Währung</th><th></th></tr>"
                    + string.Concat(Accounts.Select(a => "<tr><td>" + (string)a.Attribute("number") + "</td><td>" + (string)a.Attribute("product") + "</td><td>"
                    + (string)a.Attribute("currency") + "</td><td><input type='radio' name='konto' value='" + (string)a.Attribute("key") + "'/></td></tr>")) + "</table>");
            }
            if (path == "/banking/logout")
            {
                LoggedIn = false;
                return Html("<p>Abgemeldet</p>");
            }
            if (!LoggedIn)
                return Html("<div class='error'>Bitte melden Sie sich an.</div>");
            if (path == "/banking/dauerauftrag")
                return StandingOrders(form);
            if (path == "/banking/dauerauftrag/ausfuehren" || path == "/banking/zahlungsverkehr/neu" && Clicked(form, "editFormNext"))
            {
                Executed.Add(new KeyValuePair<string, NameValueCollection>(path.EndsWith("ausfuehren") ? (Clicked(review, "loeschen") ? "deleted" : "changed") : "payment",
                    path.EndsWith("ausfuehren") ? review : form));
                return Html("<div class='confirmation'>Ihr Auftrag wurde ausgeführt.</div>");
            }
            if (path == "/banking/zahlungsverkehr")
                return Html("<a id='neuerAuftrag' href='/banking/zahlungsverkehr/neu'>Neuer Auftrag</a>");
            if (path == "/banking/zahlungsverkehr/neu")
                return PaymentForm(form);
            return null;
        }

        private string StandingOrders(NameValueCollection form)
        {
            if (Clicked(form, "pruefen") || Clicked(form, "loeschen"))
            {
                review = form;
                return Html("<p>Bitte prüfen Sie den Auftrag.</p><a href='/banking/dauerauftrag/ausfuehren?wFint_kalsLsh=1'>Ausführen</a>");
            }
            var html = new StringBuilder("<form action='/banking/dauerauftrag' method='post'><select name='auftraggeberkonto'>"
                + string.Concat(Accounts.Select(a => "<option value='" + (string)a.Attribute("key") + "'>" + (string)a.Attribute("number") + "</option>"))
                + "</select><input type='hidden' name='konto' value=''/><input type='button' name='kontoWaehlen' value='Konto wählen'/>");
            XElement account = Accounts.FirstOrDefault(a => (string)a.Attribute("key") == form["konto"]);
            if (Clicked(form, "kontoWaehlen") && account != null)
            {
                XElement order = account.Element("StandingOrder");
                string[,] fields = { { "KTOID.KTOID", (string)account.Attribute("key") }, { "KTONR.KTONR", (string)order.Attribute("ktonr") }, { "KTOBEZ.KTOBEZ", (string)order.Attribute("name") },
                    { "KTOBEZ.1", (string)order.Attribute("name") }, { "WAEH.CURRENCYCODE", (string)account.Attribute("currency") }, { "BLZ.BLZ", (string)order.Attribute("blz") },
                    { "BIC.BIC", (string)order.Attribute("bic") }, { "IBAN.IBAN", (string)order.Attribute("iban") }, { "LIMITART.LIMIT_CODE", (string)order.Attribute("limitCode") },
                    { "LIMITGRENZE.LIMITVALUE", (string)order.Attribute("limitValue") }, { "LIMITTAGE.LIMIT_DAYS", (string)order.Attribute("limitDays") } };
                html.Append("<div id='kontodaten'>");
                for (int i = 0; i < fields.GetLength(0); i++)
                    html.Append("<input type='hidden' name='" + fields[i, 0] + "' value='" + Enc(fields[i, 1]) + "'/>");
                html.Append("<input type='decimal' name='BESTAND.AMOUNT' value='" + (string)order.Attribute("amount") + "'/></div>"
                    + "<input id='formAction:selectable:selectedIndex' name='formAction:selectable:selectedIndex'/><input id='form:ktonr' name='form:ktonr'/>"
                    + "<input id='fieldAccountOrderBankCode' name='fieldAccountOrderBankCode'/><input id='fieldAmount' name='fieldAmount'/><input id='form:txt' name='form:txt'/><input id='form:name' name='form:name'/>"
                    + "<select id='jform:anrede' name='anrede'><option value='0009'>Dauerauftrag</option><option value='\\f05'>Lastschrift</option></select>"
                    + "<select id='fieldExecutionCount' name='turnus'><option value='006'>monatlich</option><option value='0'>einmalig</option></select>"
                    + "<input type='button' name='pruefen' value='Prüfen'/>");
            }
            return Html(html.Append("<input type='button' name='loeschen' value='Löschen'/></form>").ToString());
        }

        /// <summary>The payment form; after an update it shows the country, currency, amount, IBAN and BIC sent.</summary>
        private string PaymentForm(NameValueCollection form)
        {
            XElement account = Accounts.First();
            return Html("<form action='/banking/zahlungsverkehr/neu' method='post'><div id='linkedcredit'>Auftraggeberkonto " + (string)account.Attribute("number") + "</div>"
                + "<select id='auftrag.auslandskz.fs1' name='land'>" + string.Concat(Data.Elements("Country").Select(c => "<option value='" + (string)c.Attribute("code") + "'" + Selected(form["land"], c) + ">" + (string)c.Attribute("name") + "</option>")) + "</select>"
                + "<select id='auftrag.waehrung.fs1' name='waehrung'>" + string.Concat(Data.Elements("Currency").Select(c => "<option value='" + (string)c.Attribute("code") + "'" + Selected(form["waehrung"], c) + ">" + (string)c.Attribute("code") + "</option>")) + "</select>"
                + "<div><p><label class='betragLabel'>Betrag " + (string)account.Attribute("currency") + "</label><input id='auftrag.betrag.fs1' name='betrag' value='" + Enc(form["betrag"] ?? "") + "'/></p></div>"
                + "<input type='radio' name='auftrag.empfaengerkonto' value='fremd'/><input id='auftrag.empfaenger1.fs1' name='empfaenger'/><input id='auftrag.empfaenger1.bg1' name='empfaenger1'/>"
                + "<input id='auftrag.empfaenger1.bg2' name='empfaenger2'/><input id='auftrag.empfaenger2.bg2' name='empfaengerOrt'/><input id='auftrag.iban.fs1' name='iban' value='" + Enc(form["iban"] ?? "") + "'/><input id='auftrag.bic.fs1' name='bic' value='" + Enc(form["bic"] ?? "") + "'/>"
                + "<input id='auftrag.konto.fs1' name='konto'/><input id='auftrag.blz.fs1' name='blz'/><input id='auftrag.bname1.bg1' name='bank1'/><input id='auftrag.bname1.bg2' name='bank2'/>"
                + "<textarea id='auftrag.verwendungszweck.bg1' name='zweck'></textarea><select id='auftrag.kennzeichenentgelte.fs1' name='entgelte'><option value='L'>Auftraggeber</option>"
                + "<option value='B'>Bar</option><option value='T'>Geteilt</option></select><select id='auftrag.anweisungsschluessel.fs1' name='weisung'><option value=''>keine</option>"
                + "<option value='O'>O</option><option value='Q'>Q</option><option value='L'>L</option><option value='E'>E</option><option value='G'>G</option></select>"
                + "<input type='button' id='aktualisieren' name='aktualisieren' value='Aktualisieren'/><input type='button' id='editFormNext' name='editFormNext' value='Weiter'/></form>");
        }

        private static string Selected(string posted, XElement option)
        {
            return posted == (string)option.Attribute("code") ? " selected='selected'" : "";
        }
    }
}
