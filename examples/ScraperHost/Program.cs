// Example host: plays the banking library VELSAFEN.Net. It creates a scraper, opens the dialog
// (Connect: HKIDN/HKVVB), executes an order segment and closes the dialog (Disconnect), against
// the bank-site stand-in of stubs/BankSites on 127.0.0.1.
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
            using (new BankSites.SBroker())
            {
                IDialog dialog = new sBrokerScraper();
                BACContact contact = new BACContact { UserID = "4711", BankCode = "60010111" };
                BACSecurity security = new BACSecurity();
                security.setParameter("Passwort", "geheim");

                Print("Connect", dialog.Connect(contact, security));

                BACSegment depot = new BACSegment("HIUPD", 6);
                depot[BACDataElements.AccountNumber, 1] = "1234567";
                contact.AddCustomAccount(new BACAccount(contact, depot));
                BACSegment order = new BACSegment("HKWPD", 6);
                order[BACDataElements.AccountNumber, 1] = "1234567";
                int exitCode = 0;
                try
                {
                    Print("Execute", dialog.Execute(order));
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Execute stopped: " + ex.GetType().Name + ": " + ex.Message);
                    exitCode = 2;
                }

                dialog.Disconnect();
                Console.WriteLine("Disconnected.");
                return exitCode;
            }
        }
    }
}
