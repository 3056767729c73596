/*
 * Wraps a SOAP service behind one shared instance that the static methods reach:
 * createInternetmarke builds it, and each other static method forwards to the matching instance
 * method. Each call builds a request from the state left by earlier calls, sends it, and on a
 * nonzero responseCode stores responseMessage in error and returns that code, otherwise 0. The
 * intended order is loginOnlinePoststelle (which yields credentials and organization), then
 * checkPricelist (version), downloadPricelist, loginInternetMarke (userToken and balance),
 * checkoutInternetmarke and logout. Results are written as XML files and PNG images below
 * directory.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing.Printing;
using System.Security.Cryptography.X509Certificates;

namespace Internetmarke {
    public class IMarke {

        /// <summary>
        /// The single instance every static method goes through; it is null until
        /// createInternetmarke runs and becomes null again after a successful logout, so any static
        /// call at those times throws NullReferenceException.
        /// </summary>
        private static IMarke iMarke = null;

        private String account;
        private String password;
        /// <summary>
        /// Used as a plain string prefix for file paths with no separator added, so it must end
        /// with one: "out/" gives "out/pricelist.xml".
        /// </summary>
        private String directory;
        private String session;

        /// <summary>
        /// Set by loginInternetMarkeIntern and sent with each checkout request.
        /// </summary>
        private String userToken;
        /// <summary>
        /// credentials and organization come from loginOnlinePoststelleIntern and are copied into
        /// every messaging request.
        /// </summary>
        private String credentials;
        private String organization;

        /// <summary>
        /// Holds the message of the most recent failed call; a later successful call does not clear
        /// it, so read it only after a nonzero return.
        /// </summary>
        private String error;

        /// <summary>
        /// Stays -1 until checkPricelistIntern succeeds; downloadPricelistIntern and
        /// checkoutInternetmarkeIntern send whatever value is here.
        /// </summary>
        private int version = -1;
        /// <summary>
        /// Stays -1.0 until a successful loginInternetMarkeIntern or checkout fills it with the
        /// service amount divided by 100.
        /// </summary>
        private double balance = -1.0d;

        public int Version {
            get {
                return this.version;
            }
        }

        public double Balance {
            get {
                return this.balance;
            }
        }

        public String Error {
            get {
                return this.error;
            }
        }

        public IMarke(String account, String password, String directory) {
            this.directory = directory;
            this.account = account;
            this.password = password;
        }

        // ---------------- static methods (for access) ----------------

        public static void createInternetmarke(String account, String password, String directory) {
            // Replaces any existing instance, dropping its credentials, token, version and
            // balance.
            IMarke.iMarke = new IMarke(account, password, directory);
        }

        public static int loginOnlinePoststelle() {
            return IMarke.iMarke.loginOnlinePoststelleIntern();
        }

        public static int checkPricelist() {
            return IMarke.iMarke.checkPricelistIntern();
        }

        public static int downloadPricelist() {
            return IMarke.iMarke.downloadPricelistIntern();
        }

        public static int loginInternetMarke(String email, String password, Boolean store) {
            return IMarke.iMarke.loginInternetMarkeIntern(email, password, store);
        }

        public static int checkoutInternetmarke(int productId, int amountToPurchase, int total, String session) {
            return IMarke.iMarke.checkoutInternetmarkeIntern(productId, amountToPurchase, total, session);
        }

        public static int logout() {
            return IMarke.iMarke.logoutOnlinePoststelleIntern();
        }

        public static double getBalance()
        {
            return IMarke.iMarke.Balance;
        }

        public static double getPricelistVersion()
        {
            // The int version is widened to double here, so -1 comes back as -1.0 before a price
            // list check.
            return IMarke.iMarke.Version;
        }

        public static String getError()
        {
            return IMarke.iMarke.Error;
        }

        // ---------------- instance methods (helper) ----------------

        public int loginOnlinePoststelleIntern() {
            www.rennedex.de.login.ReqLogin request = new www.rennedex.de.login.ReqLogin();
            request.service = "www.rennedex.de/services";
            request.identifier = this.account;
            request.password = this.password;
            www.rennedex.de.login.SymeLinLoginInterfaceService clientLogin = new www.rennedex.de.login.SymeLinLoginInterfaceService();
            www.rennedex.de.login.ResLogin response = clientLogin.reqLogin(request);
            // Any nonzero code counts as failure; no state other than error changes on that path.
            if (response.responseCode != 0) {
                this.error = response.responseMessage;
                return response.responseCode;
            }

            // After success the account name and password are dropped, and later requests identify
            // themselves only through credentials and organization.
            this.account = null;
            this.password = null;
            this.credentials = response.credentials;
            this.organization = response.organization;

            return 0;
        }

        public int checkPricelistIntern() {
            www.rennedex.de.messaging.ReqCheckInternetMarkePricelist pricelistRequest = new www.rennedex.de.messaging.ReqCheckInternetMarkePricelist();
            pricelistRequest.service = "www.rennedex.de/services";
            pricelistRequest.credentials = this.credentials;
            pricelistRequest.organization = this.organization;
            www.rennedex.de.messaging.SymeLinMessagingInterfaceService clientPricelist = new www.rennedex.de.messaging.SymeLinMessagingInterfaceService();
            www.rennedex.de.messaging.ResCheckInternetMarkePricelist pricelistResponse = clientPricelist.reqCheckInternetMarkePricelist(pricelistRequest);
            if (pricelistResponse.responseCode != 0) {
                this.error = pricelistResponse.responseMessage;
                return pricelistResponse.responseCode;
            }

            // Cached so the download writes it into the file and checkout sends it back to the
            // service.
            this.version = pricelistResponse.version;

            return 0;
        }

        public int loginInternetMarkeIntern(String email, String password, Boolean store) {
            www.rennedex.de.messaging.ReqLoginInternetMarke internetMarkeRequest = new www.rennedex.de.messaging.ReqLoginInternetMarke();
            internetMarkeRequest.service = "www.rennedex.de/services";
            internetMarkeRequest.credentials = this.credentials;
            internetMarkeRequest.organization = this.organization;
            internetMarkeRequest.internetMarkeAccount = email;
            internetMarkeRequest.internetMarkePassword = password;
            internetMarkeRequest.store = store;
            // XmlSerializer writes a value-type member only when its Specified flag is true, so
            // without this the store flag would not be sent.
            internetMarkeRequest.storeSpecified = true;
            www.rennedex.de.messaging.SymeLinMessagingInterfaceService clientSession = new www.rennedex.de.messaging.SymeLinMessagingInterfaceService();
            www.rennedex.de.messaging.ResLoginInternetMarke internetMarkeResponse = clientSession.reqLoginInternetMarke(internetMarkeRequest);
            if (internetMarkeResponse.responseCode != 0) {
                this.error = internetMarkeResponse.responseMessage;
                return internetMarkeResponse.responseCode;
            }

            // The service balance is scaled by 1/100: a returned 1250 becomes 12.5.
            this.balance = (double)(internetMarkeResponse.balance/100.0d);
            this.userToken = internetMarkeResponse.userToken;

            return 0;
        }

        /// <summary>
        /// Writes one product element whose child elements always appear in the same fixed order,
        /// turning non-string values into text by string concatenation.
        /// </summary>
        private void writePricelistNode(XmlTextWriter myXmlTextWriter, www.rennedex.de.messaging.pricelistEntry price)
        {
            myXmlTextWriter.WriteStartElement("product");
            myXmlTextWriter.WriteElementString("name", price.name);
            myXmlTextWriter.WriteElementString("description", price.description);
            myXmlTextWriter.WriteElementString("price", ""+price.price);
            myXmlTextWriter.WriteElementString("productId", ""+price.productId);
            myXmlTextWriter.WriteElementString("link", price.link);
            myXmlTextWriter.WriteElementString("national", ""+price.national);
            myXmlTextWriter.WriteElementString("zusatzEntgelt", ""+price.zusatzEntgelt);
            myXmlTextWriter.WriteElementString("eilInternational", ""+price.eilInternational);
            myXmlTextWriter.WriteElementString("einschreiben", ""+price.einschreiben);
            myXmlTextWriter.WriteElementString("einschreibenEinwurf", ""+price.einschreibenEinwurf);
            myXmlTextWriter.WriteElementString("einschreibenEigenhaendig", ""+price.einschreibenEigenhaendig);
            myXmlTextWriter.WriteEndElement();
        }

        public int downloadPricelistIntern() {
            www.rennedex.de.messaging.ReqDownloadInternetMarkePricelist pricelistRequest = new www.rennedex.de.messaging.ReqDownloadInternetMarkePricelist();
            pricelistRequest.service = "www.rennedex.de/services";
            pricelistRequest.credentials = this.credentials;
            pricelistRequest.organization = this.organization;
            www.rennedex.de.messaging.SymeLinMessagingInterfaceService clientPricelist = new www.rennedex.de.messaging.SymeLinMessagingInterfaceService();
            www.rennedex.de.messaging.ResDownloadInternetMarkePricelist pricelistResponse = clientPricelist.reqDownloadInternetMarkePricelist(pricelistRequest);
            if (pricelistResponse.responseCode != 0) {
                this.error = pricelistResponse.responseMessage;
                return pricelistResponse.responseCode;
            }

            www.rennedex.de.messaging.pricelistEntry[] pricelist = pricelistResponse.pricelist;

            // The file name is fixed, so each download overwrites the previous pricelist.xml in
            // directory.
            XmlTextWriter myXmlTextWriter = new XmlTextWriter(this.directory + "pricelist.xml", System.Text.Encoding.UTF8);
            myXmlTextWriter.Formatting = Formatting.Indented;
            // Passing true writes standalone="yes" in the XML declaration.
            myXmlTextWriter.WriteStartDocument(true);
            myXmlTextWriter.WriteStartElement("pricelist"); //<pricelist>
            // Records the version cached by checkPricelistIntern, or -1 if that check was never
            // run.
            myXmlTextWriter.WriteElementString("version", "" + this.version);
            // A null or empty list still produces a valid file holding only the version element.
            if (pricelist != null && pricelist.Length > 0)
            {
                foreach (www.rennedex.de.messaging.pricelistEntry price in pricelist)
                {
                    this.writePricelistNode(myXmlTextWriter, price);
                }
            }
            myXmlTextWriter.WriteEndElement();
            myXmlTextWriter.Flush();
            myXmlTextWriter.Close();

            return 0;
        }

        public int logoutOnlinePoststelleIntern() {
            www.rennedex.de.messaging.ReqLogoutInternetMarke request = new www.rennedex.de.messaging.ReqLogoutInternetMarke();
            request.service = "www.rennedex.de/services";
            request.credentials = this.credentials;
            request.organization = this.organization;
            www.rennedex.de.messaging.SymeLinMessagingInterfaceService client = new www.rennedex.de.messaging.SymeLinMessagingInterfaceService();
            www.rennedex.de.messaging.ResLogoutInternetMarke response = client.reqLogoutInternetMarke(request);
            if (response.responseCode != 0) {
                this.error = response.responseMessage;
                return response.responseCode;
            }

            // Only a successful logout discards the shared instance; createInternetmarke must run
            // again before any other static method.
            IMarke.iMarke = null; // Aufräumen = tschüss!

            return 0;
        }

        public int checkoutInternetmarkeIntern(int productId, int amountToPurchase, int total, String session) {
            // Kept only to name the result file, directory + session + ".xml".
            this.session = session;

            www.rennedex.de.messaging.ReqRetrieveInternetMarke request = new www.rennedex.de.messaging.ReqRetrieveInternetMarke();
            request.service = "www.rennedex.de/services";
            request.credentials = this.credentials;
            request.organization = this.organization;
            request.product = productId;
            request.productSpecified = true;
            // The version cached by checkPricelistIntern goes out with the order, together with
            // the amount, total and product, each with its Specified flag set so the serializer
            // emits it.
            request.version = this.version;
            request.versionSpecified = true;
            request.amount = amountToPurchase;
            request.amountSpecified = true;
            request.total = total;
            request.totalSpecified = true;
            // Comes from loginInternetMarkeIntern; before that call it is null.
            request.userToken = this.userToken;

            www.rennedex.de.messaging.SymeLinMessagingInterfaceService client = new www.rennedex.de.messaging.SymeLinMessagingInterfaceService();
            www.rennedex.de.messaging.ResRetrieveInternetMarke response = client.reqRetrieveInternetMarke(request);
            if (response.responseCode != 0) {
                this.error = response.responseMessage;
                return response.responseCode;
            }

            // The balance after purchase replaces the one from login, using the same division by
            // 100.
            this.balance = (double)(response.balance/100.0d);

            XmlTextWriter myXmlTextWriter = new XmlTextWriter(this.directory + this.session + ".xml", System.Text.Encoding.UTF8);
            myXmlTextWriter.Formatting = Formatting.Indented;
            myXmlTextWriter.WriteStartDocument(true);
            myXmlTextWriter.WriteStartElement("stamps"); //<stamps>
            // Records how many stamp images follow, one stamp element per byte array.
            myXmlTextWriter.WriteElementString("length", ""+response.stamps.Length);
            foreach(byte[] stampArray in response.stamps) {
                // A fresh GUID names the PNG file and is also written into the stamp element,
                // which links the XML entry to its image.
                String stampId = Guid.NewGuid().ToString();
                myXmlTextWriter.WriteStartElement("stamp");
                myXmlTextWriter.WriteElementString("productId", ""+ productId);
                myXmlTextWriter.WriteElementString("guid", stampId);
                if(!Directory.Exists(this.directory + "stamps/")) Directory.CreateDirectory(this.directory + "stamps/"); // Make sure the directory exists!
                // CreateNew throws if the file already exists; a new GUID per stamp keeps each
                // name distinct.
                FileStream myWriter = new FileStream(this.directory + "stamps/" + stampId + ".png", FileMode.CreateNew);
                myWriter.Write(stampArray, 0, stampArray.Length);
                myWriter.Flush();
                myWriter.Close();
                myXmlTextWriter.WriteEndElement();
            }

            myXmlTextWriter.WriteEndElement();
            myXmlTextWriter.Flush();
            myXmlTextWriter.Close();

            return 0;
        }
    }
}
