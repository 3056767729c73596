/*
 * Wraps a stamp-purchasing service behind static methods that forward to one shared IMarke
 * instance, which createInternetmarke must build first. Login stores the credentials in a shared
 * identification object that every SOAP request sends. It then fetches customer data to choose a
 * business ("gk") or private ("pk") account type, and downloads pricelist.xml again when the
 * cached file's type differs. Checkout either asks an HTTP demo server for one sample stamp or
 * places a SOAP order, then saves each stamp image under a stamps folder and lists them in an XML
 * file named after the session. Most methods return 0 on success and 1 on failure, leaving the
 * exception message for getError.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Xml;
using Webstamp.wsws;

namespace Webstamp
{
    public class IMarke
    {
        /// <summary>
        /// The single instance all static methods forward to. Each call to createInternetmarke
        /// replaces it, and calling any other static method before it throws
        /// NullReferenceException.
        /// </summary>
        private static IMarke iMarke;
        private static DateTime timestamp = DateTime.Now;

        /// <summary>
        /// Set by setPASS. It is sent as kundenNr in the pricelist URLs and compared with the demo
        /// login in Balance.
        /// </summary>
        private string account;
        private string password;
        /// <summary>
        /// Prefix for every file that is read or written, joined with no separator, so it must end
        /// with one (for example "data/" gives "data/pricelist.xml").
        /// </summary>
        private string directory;
        /// <summary>
        /// Holds the message of the last caught exception. It is overwritten but never cleared, so
        /// after a success it may still show an older error.
        /// </summary>
        private string errorstring;
        /// <summary>
        /// True only after setPASS has seen the demo credentials. It selects the HTTP demo path in
        /// checkout and skips the billing query at login.
        /// </summary>
        private bool demoAccount;
        /// <summary>
        /// Holds "gk" or "pk" and chooses which pricelist downloadPricelistIntern fetches. Any
        /// other value, including null before login, gets the pk list.
        /// </summary>
        private string accountType;
        private string lincensState;
        private wsws_customer_data_payment_type paymenttype;
        private string prodList;

        /// <summary>
        /// Sent as the application field of ident.
        /// </summary>
        private string applicationID = "YOUR_APPLICATION_ID";
        /// <summary>
        /// Stays -1 until checkPricelistIntern parses the server's reply.
        /// </summary>
        private int version = -1;
        /// <summary>
        /// Cache of the last balance read; it stays -1 until Balance succeeds.
        /// </summary>
        private double balance = -1d;
        private wsws_identification_language lang = wsws_identification_language.de;
        /// <summary>
        /// One identification object shared by every SOAP request. setPASS fills it, so SOAP calls
        /// made before a non-demo login carry unset fields.
        /// </summary>
        private wsws_identification ident = new wsws_identification();

        /// <summary>
        /// Must be called before any other static method.
        /// </summary>
        public static void createInternetmarke(string account, string password, string directory)
        {
            iMarke = new IMarke(account, password, directory);
        }

        public static int loginOnlinePoststelle()
        {
            return iMarke.loginOnlinePoststelleIntern();
        }

        public static int checkPricelist()
        {
            return iMarke.checkPricelistIntern();
        }

        public static int downloadPricelist()
        {
            return iMarke.downloadPricelistIntern();
        }

        public static int loginInternetMarke(string email, string password, bool store)
        {
            return iMarke.loginInternetMarkeIntern(email, password, store);
        }

        public static int checkoutInternetmarke(int productId, int amountToPurchase, int total, string session)
        {
            return iMarke.checkoutInternetmarkeIntern(productId, amountToPurchase, total, session);
        }

        public static int logout()
        {
            return iMarke.logoutOnlinePoststelleIntern();
        }

        /// <summary>
        /// For non-demo accounts, each read of Balance sends a fresh service query.
        /// </summary>
        public static double getBalance()
        {
            return iMarke.Balance;
        }

        /// <summary>
        /// Returns the int version widened to double; -1 means checkPricelist has not yet
        /// succeeded.
        /// </summary>
        public static double getPricelistVersion()
        {
            return iMarke.Version;
        }

        public static string getError()
        {
            return iMarke.errorstring;
        }

        /// <summary>
        /// Keeps only the directory. Account and password are taken later by setPASS during
        /// loginInternetMarke.
        /// </summary>
        public IMarke(string account, string password, string directory)
        {
            this.directory = directory;
        }

        public int loginOnlinePoststelleIntern()
        {
            return 0;
        }

        /// <summary>
        /// Downloads the server's version text for the current account and parses it as an integer.
        /// A non-numeric or empty reply makes Convert.ToInt32 throw, which leads to return 1 with
        /// the message in errorstring.
        /// </summary>
        public int checkPricelistIntern()
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    byte[] data = client.DownloadData("http://www.stampserver.example/webstamp/003webstamp_getVersion.php?kundenNr=" + account);
                    string text = Encoding.ASCII.GetString(data);
                    version = Convert.ToInt32(text);
                }
                return 0;
            }
            catch (Exception ex)
            {
                errorstring = ex.Message;
                return 1;
            }
        }

        /// <summary>
        /// Runs setPASS to store the credentials and classify the account, then reads Balance,
        /// which caches the balance. For non-demo accounts it sends one more billing request with
        /// ident, and a throw from that request returns 1.
        /// </summary>
        public int loginInternetMarkeIntern(string email, string password, bool store)
        {
            try
            {
                writeLogFile("(public loginInternetMarkeIntern)001" + account);
                setPASS(email, password);
                writeLogFile("(public loginInternetMarkeIntern)002" + account);
                double currentBalance = Balance;
                if (!demoAccount)
                {
                    wsws_soap_api_v4Service service = new wsws_soap_api_v4Service();
                    get_info_billing_request request = new get_info_billing_request();
                    request.identification = ident;
                    wsws_billing billing = service.get_info_billing(request);
                }
                return 0;
            }
            catch (Exception ex)
            {
                errorstring = ex.Message;
                return 1;
            }
        }

        /// <summary>
        /// Overwrites directory + pricelist.xml with the business list when accountType is "gk",
        /// otherwise with the private list. setPASS calls this when the cached file's kundenArt no
        /// longer matches.
        /// </summary>
        public int downloadPricelistIntern()
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    if (accountType == "gk")
                        client.DownloadFile("http://www.stampserver.example/webstamp/001webstamp_downloadPricelist.php?priceliste=gk&kundenNr=" + account, directory + "pricelist.xml");
                    else
                        client.DownloadFile("http://www.stampserver.example/webstamp/001webstamp_downloadPricelist.php?priceliste=pk&kundenNr=" + account, directory + "pricelist.xml");
                }
                return 0;
            }
            catch (Exception ex)
            {
                errorstring = ex.Message;
                return 1;
            }
        }

        public int logoutOnlinePoststelleIntern()
        {
            return 0;
        }

        /// <summary>
        /// Returns 0 after writing directory + mysession + ".xml" and the stamp images; on the SOAP
        /// path mysession is also the order reference. The new sessionId only ties together the
        /// demo generator request, the image download and the delete request.
        /// </summary>
        public int checkoutInternetmarkeIntern(int myproductId, int myamountToPurchase, int mytotal, string mysession)
        {
            string sessionId = Guid.NewGuid().ToString();
            try
            {
                if (demoAccount)
                {
                    int length = 1;
                    string result;
                    using (WebClient generator = new WebClient())
                    {
                        byte[] data = generator.DownloadData("http://stampserver.example/webstamp/002webstamp_generator.php?prodID=" + myproductId.ToString() + "&sessionID=" + sessionId);
                        result = Encoding.ASCII.GetString(data);
                    }
                    writeLogFile("(public checkoutInternetmarkeIntern)http://stampserver.example/webstamp/002webstamp_generator.php?prodID=" + myproductId.ToString() + "&sessionID=" + sessionId);

                    // The generator answers "0" when it has produced an image for this sessionId.
                    // Any other reply is treated as the demo server being unavailable.
                    if (result == "0")
                    {
                        XmlTextWriter writer = new XmlTextWriter(directory + mysession + ".xml", Encoding.UTF8);
                        writer.Formatting = Formatting.Indented;
                        writer.WriteStartDocument(true);
                        writer.WriteStartElement("stamps");
                        // The demo path always yields exactly one stamp.
                        writer.WriteElementString("length", length.ToString());
                        string stampGuid = Guid.NewGuid().ToString();
                        writer.WriteStartElement("stamp");
                        writer.WriteElementString("productId", myproductId.ToString());
                        writer.WriteElementString("guid", stampGuid);
                        if (!Directory.Exists(directory + "stamps/"))
                        {
                            Directory.CreateDirectory(directory + "stamps/");
                        }
                        writer.WriteEndElement();
                        writer.Flush();
                        writer.Close();

                        // The image is fetched under its sessionId name but saved under the new
                        // stampGuid, so the guid in the XML entry finds the file.
                        using (WebClient client = new WebClient())
                        {
                            client.DownloadFile("http://www.stampserver.example/webstamp/demostamps/" + sessionId + ".png", directory + "stamps/" + stampGuid + ".png");
                        }

                        // Asks the server to remove the demo image once it has been stored
                        // locally.
                        using (WebClient client = new WebClient())
                        {
                            byte[] deleteData = client.DownloadData("http://www.stampserver.example/webstamp/005webstamp_delete_demostamp.php?sessionID=" + sessionId);
                            string deleteResult = Encoding.ASCII.GetString(deleteData);
                        }
                        return 0;
                    }
                    else
                    {
                        errorstring = "Demoserver derzeit nicht Verfügbar!";
                        return 1;
                    }
                }
                else
                {
                    wsws_soap_api_v4Service service = new wsws_soap_api_v4Service();
                    order_request request = new order_request();
                    request.product = myproductId;
                    request.single = false;
                    request.file_type = order_request_file_type.png;
                    request.reference = mysession;
                    request.print_zone = order_request_print_zone.Item2;
                    request.identification = ident;
                    request.quantitySpecified = true;
                    request.quantity = myamountToPurchase;
                    request.post_productSpecified = true;
                    request.post_product = true;
                    // The quantity is sent only because quantitySpecified is true. The number of
                    // stamps the order returns, not myamountToPurchase, drives the loop below.
                    wsws_order order = service.new_order(request);
                    int length = order.stamps.Length;

                    XmlTextWriter writer = new XmlTextWriter(directory + mysession + ".xml", Encoding.UTF8);
                    writer.Formatting = Formatting.Indented;
                    writer.WriteStartDocument(true);
                    writer.WriteStartElement("stamps");
                    writer.WriteElementString("length", length.ToString());
                    // Each stamp gets a new GUID that names both its XML entry and its PNG. For
                    // example, an order returning 3 stamps yields length 3, three stamp elements
                    // and three files under stamps/.
                    for (int i = 0; i < length; i++)
                    {
                        string stampGuid = Guid.NewGuid().ToString();
                        writer.WriteStartElement("stamp");
                        writer.WriteElementString("productId", myproductId.ToString());
                        writer.WriteElementString("guid", stampGuid);
                        if (!Directory.Exists(directory + "stamps/"))
                        {
                            Directory.CreateDirectory(directory + "stamps/");
                        }
                        File.WriteAllBytes(directory + "stamps/" + stampGuid + ".png", order.stamps[i].print_data);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.Flush();
                    writer.Close();
                    return 0;
                }
            }
            catch (Exception ex)
            {
                errorstring = ex.Message;
                return 1;
            }
        }

        public int Version
        {
            get { return version; }
        }

        /// <summary>
        /// The demo account gets a fixed 20 with no network access. Otherwise each read sends
        /// get_info_billing with ident and caches the reply. On any exception it returns -1 and
        /// sets errorstring, leaving the cached balance unchanged.
        /// </summary>
        public double Balance
        {
            get
            {
                try
                {
                    if (account == "123456")
                    {
                        balance = 20d;
                    }
                    else
                    {
                        writeLogFile("(public getBalance)" + account);
                        get_info_billing_request request = new get_info_billing_request();
                        request.identification = ident;
                        wsws_soap_api_v4Service service = new wsws_soap_api_v4Service();
                        wsws_billing billing = service.get_info_billing(request);
                        balance = billing.balance;
                    }
                    return balance;
                }
                catch (Exception ex)
                {
                    errorstring = ex.Message;
                    return -1d;
                }
            }
        }

        public string error
        {
            get { return errorstring; }
        }

        /// <summary>
        /// Stores the credentials, then either marks the demo account (private type, no network) or
        /// fills ident and asks the service for customer data to set license state, payment type
        /// and account type. Last, it checks the local pricelist against the account type. Returns
        /// 0, or -1 with errorstring set when any step throws.
        /// </summary>
        private int setPASS(string myAccount, string myPass)
        {
            writeLogFile("(public setPASS) übergeben wird:" + myAccount);
            account = myAccount;
            password = myPass;
            try
            {
                if (myAccount == "123456" && myPass == "123456")
                {
                    demoAccount = true;
                    accountType = "pk";
                }
                else
                {
                    // ident must be complete before the Balance read and get_customer_data below,
                    // since both send it.
                    ident.userid = account;
                    ident.password = password;
                    ident.application = applicationID;
                    ident.language = lang;
                    ident.encryption_type = wsws_identification_encryption_type.md5;
                    double currentBalance = Balance;
                    wsws_soap_api_v4Service service = new wsws_soap_api_v4Service();
                    get_customer_data_request request = new get_customer_data_request();
                    request.identification = ident;
                    writeLogFile("(public setPASS)001 übergeben wird:" + account);
                    wsws_customer_data customerData = service.get_customer_data(request);
                    writeLogFile("(public setPASS)002 übergeben wird:" + account);
                    lincensState = customerData.license_state;
                    paymenttype = customerData.payment_type;
                    prodList = customerData.product_lists.ToString();
                    writeLogFile("(public setPASS)003 übergeben wird:" + customerData.product_lists[0].ToString());
                    writeLogFile("(public setPASS)004 übergeben wird:" + lincensState.ToString());
                    // The first product list decides the account type: list 1 is the business
                    // ("gk") list, any other the private ("pk") one.
                    if (customerData.product_lists.Length > 0)
                    {
                        if (customerData.product_lists[0] == 1)
                        {
                            accountType = "gk";
                        }
                        else
                        {
                            accountType = "pk";
                        }
                    }
                    writeLogFile("(public setPASS)003 übergeben wird:" + accountType);
                    demoAccount = false;
                }

                // Only an existing pricelist is checked; when none exists, nothing is downloaded
                // here.
                if (File.Exists(directory + "pricelist.xml"))
                {
                    XmlDocument document = new XmlDocument();
                    document.Load(directory + "pricelist.xml");
                    // If the file lacks /pricelist/kundenArt, SelectSingleNode yields null and
                    // reading InnerText throws, so setPASS returns -1.
                    string accountTypeXml = document.SelectSingleNode("/pricelist/kundenArt").InnerText;
                    writeLogFile("(setAccountType) Variable AccountTypeXML=" + accountTypeXml + " und accountTypeIntern=" + accountType + " betrag Balance b=");
                    // For example, a cached "pk" list after logging into a "gk" account triggers a
                    // fresh download of the gk list.
                    if (!string.Equals(accountTypeXml, accountType))
                    {
                        writeLogFile("(setAccountType) kommt in die 2 Prüfung rein somit sollte die XML überschrieben werden");
                        downloadPricelistIntern();
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                errorstring = ex.Message;
                return -1;
            }
        }

        /// <summary>
        /// Logging is turned on by the presence of Webstamplog.txt in the current directory.
        /// Entries are then appended with a timestamp to a file named after the executing
        /// assembly's path plus ".log.txt".
        /// </summary>
        public void writeLogFile(string meldung)
        {
            if (File.Exists(Environment.CurrentDirectory + "\\Webstamplog.txt"))
            {
                StreamWriter writer = File.AppendText(Assembly.GetExecutingAssembly().Location + ".log.txt");
                writer.WriteLine(DateTime.Now.ToString() + "-->" + meldung);
                writer.Close();
            }
        }
    }
}
