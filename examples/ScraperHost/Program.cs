// Example host: plays the banking library VELSAFEN.Net. It creates a scraper, opens the dialog
// (Connect: HKIDN/HKVVB), executes an order segment and closes the dialog (Disconnect), against
// the site stand-ins of stubs/BankSites on 127.0.0.1. Arguments: the site (default Direkt1822)
// and an order file, a segment in the library's XML form (see orders/; default: a balance order
// HKSAL of the first account). The library's TAN dialog asks on the console.
using System;
using System.Collections.Generic;
using System.Xml;
using BankSites;
using VELSAFEN.Net;
using VELSAFEN.Web.Scraper;

namespace ScraperHost
{
    internal static class Program
    {
        /// <summary>A site: its stand-in (none for DorbeZo), its scraper and the user of the stand-in's data.</summary>
        private class Site
        {
            public Func<BankSite> Start;
            public Func<IDialog> Scraper;
            public string User, BankCode, Parameter, Secret;
        }

        private static readonly Dictionary<string, Site> Sites = new Dictionary<string, Site>
        {
            { "Direkt1822", new Site { Start = () => new Direkt1822(), Scraper = () => new Direkt1822Scraper(), User = "1234567", BankCode = "50050201", Parameter = "custId", Secret = "54321" } },
            { "Commerzbank", new Site { Start = () => new Commerzbank(), Scraper = () => new CommerzbankScraper(), User = "1234567890", BankCode = "37040044", Parameter = "BACUserPIN", Secret = "54321" } },
            { "PriveLor", new Site { Start = () => new BankSites.PriveLor(), Scraper = () => new VELSAFEN.Web.Scraper.PriveLor(), User = "700123456", BankCode = "50010517", Parameter = "pin", Secret = "12345678" } },
            { "SBroker", new Site { Start = () => new SBroker(), Scraper = () => new sBrokerScraper(), User = "4711", BankCode = "60010111", Parameter = "Passwort", Secret = "geheim" } },
            { "SolleBex", new Site { Start = () => new BankSites.SolleBex(), Scraper = () => new VELSAFEN.Web.Scraper.SolleBex(), User = "K0815", BankCode = "30020900", Parameter = "controlInfo", Secret = "geheim" } },
            { "ZalmeRo", new Site { Start = () => new BankSites.ZalmeRo(), Scraper = () => new VELSAFEN.Web.Scraper.ZalmeRo(), User = "max.mustermann", BankCode = "50010517", Parameter = "Input.PIN", Secret = "12345" } },
            { "JalbeRo", new Site { Start = () => new BankSites.JalbeRo(), Scraper = () => new VELSAFEN.Web.Scraper.JalbeRo(), User = "123456789012", BankCode = "70010080", Parameter = "PIN", Secret = "12345" } },
            { "DorbeZo", new Site { Start = () => null, Scraper = () => new DorbeZo(), User = "4711", BankCode = "70020270", Parameter = "PIN", Secret = "1234" } },
        };

        /// <summary>The library's PIN/TAN dialog: each question is answered on the console.</summary>
        private class ConsoleDialog : BACDialogDataProvider
        {
            private static string Ask(string prompt)
            {
                Console.Write(prompt + ": ");
                string answer = Console.ReadLine();
                if (Console.IsInputRedirected)
                    Console.WriteLine(answer);
                return answer;
            }

            public override BACDialogResults QueryTAN(IntPtr parent, BACContact contact, BACChallengeResponseData data, BACConcreteTwoStepProcedure procedure, BACSegment order)
            {
                string tan = Ask(data.Challenge + " TAN");
                if (tan == null)
                    return BACDialogResults.Cancel;
                data.Response = contact["TAN"] = contact["TAN.response"] = tan;
                return BACDialogResults.OK;
            }

            public override BACDialogResults QuerySecurityQuestion(IntPtr parent, BACContact contact, List<BACSecurityField> fields)
            {
                foreach (BACSecurityField field in fields)
                {
                    string answer = Ask(field.Prompt);
                    if (answer == null)
                        return BACDialogResults.Cancel;
                    field.Value = new BACSecureString(answer);
                }
                return BACDialogResults.OK;
            }
        }

        private static void Print(string title, BACMessage message)
        {
            Console.WriteLine(title + ": " + message.Acknowledgement);
            foreach (BACTransaction transaction in message.Transactions)
            {
                Console.WriteLine("  " + transaction.OrderSegment.Type + " -> " + transaction.Acknowledgement);
                foreach (BACSegment response in transaction.ResponseSegments)
                    Console.WriteLine("    " + response);
            }
        }

        private static int Main(string[] args)
        {
            Site site;
            if (!Sites.TryGetValue(args.Length > 0 ? args[0] : "Direkt1822", out site))
            {
                Console.Error.WriteLine("Sites: " + string.Join(", ", Sites.Keys));
                return 1;
            }
            // The banking program runs in de-DE, the culture the site's amounts are written in.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("de-DE");
            BACBanking.DialogDataProvider = new ConsoleDialog();
            using (BankSite bank = site.Start())
            {
                try
                {
                    IDialog dialog = site.Scraper();
                    BACContact contact = new BACContact { UserID = site.User, BankCode = site.BankCode };
                    BACSecurity security = new BACSecurity();
                    security.setParameter(site.Parameter, site.Secret);

                    Print("Connect", dialog.Connect(contact, security));

                    BACSegment order = new BACSegment("HKSAL", 5);
                    if (args.Length > 1)
                    {
                        XmlDocument xml = new XmlDocument();
                        xml.Load(args[1]);
                        order = BACSegment.FromXml(xml.DocumentElement);
                    }
                    else
                    {
                        if (contact.Accounts.Count > 0)
                            order[BACDataElements.AccountNumber, 1] = contact.Accounts[0].AccountNumber;
                        order[BACDataElementsTypes.BISisAllAccounts, 1] = false;
                    }
                    // The library keeps the account an order names (scrapers that list their accounts in
                    // their own segments leave that to it).
                    string account = Convert.ToString(order[BACDataElements.AccountNumber, 1]);
                    if (account.Length > 0 && contact.GetExecutingAccount(order) == null)
                    {
                        BACSegment upd = new BACSegment("HIUPD", 6);
                        upd[BACDataElements.AccountNumber, 1] = account;
                        contact.AddCustomAccount(new BACAccount(contact, upd));
                    }
                    int posts = bank == null ? 0 : bank.Posts.Count;
                    Print("Execute", dialog.Execute(order));
                    for (int i = posts; bank != null && i < bank.Posts.Count; i++)
                        Console.WriteLine("  site received " + bank.Posts[i].Key + ": " + Fields(bank.Posts[i].Value));

                    dialog.Disconnect();
                    Console.WriteLine("Disconnected.");
                    return 0;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Stopped: " + ex.GetType().Name + ": " + ex.Message);
                    return 1;
                }
            }
        }

        private static string Fields(System.Collections.Specialized.NameValueCollection form)
        {
            var fields = new List<string>();
            foreach (string key in form)
                fields.Add(key + "=" + form[key]);
            return string.Join(", ", fields);
        }
    }
}
