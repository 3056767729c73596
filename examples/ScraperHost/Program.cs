// Example host: plays the banking library VELSAFEN.Net. It creates a scraper, opens the dialog
// (Connect: HKIDN/HKVVB), executes an order segment and closes the dialog (Disconnect), against
// the 1822direkt site stand-in of stubs/BankSites on 127.0.0.1 (a balance order, HKSAL).
using System;
using VELSAFEN.Net;
using VELSAFEN.Web.Scraper;

namespace ScraperHost
{
    internal static class Program
    {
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

        private static int Main()
        {
            // The banking program runs in de-DE, the culture the site's amounts are written in.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("de-DE");
            using (new BankSites.Direkt1822())
            {
                IDialog dialog = new Direkt1822Scraper();
                BACContact contact = new BACContact { UserID = "1234567", BankCode = "50050201" };
                BACSecurity security = new BACSecurity();
                security.setParameter("custId", "54321");

                Print("Connect", dialog.Connect(contact, security));

                BACSegment order = new BACSegment("HKSAL", 5);
                order[BACDataElements.AccountNumber, 1] = contact.Accounts[0].AccountNumber;
                order[BACDataElementsTypes.BISisAllAccounts, 1] = false;
                Print("Execute", dialog.Execute(order));

                dialog.Disconnect();
                Console.WriteLine("Disconnected.");
                return 0;
            }
        }
    }
}
