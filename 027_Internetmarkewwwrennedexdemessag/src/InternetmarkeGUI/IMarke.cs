using System;
using System.Collections;
using System.Web.Services;
using System.Xml;
using System.IO;
using Internetmarke.www.rennedex.de.messaging;
using Internetmarke.www.rennedex.de.login;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;

namespace InternetmarkeGUI {
	/// <summary>
	/// Die Klasse IMarke kontrolliert den Zugriff auf den Web Service
	/// Internetmarke.
	/// 
	/// Bevor man die anderen Funktionen verwenden kann, muss man sich
	/// über loginInternetMarke anmelden.
	/// </summary>
	public class IMarke
	{
		/// <summary>Die Hauptklasse</summary>
		private Info info;
		
		/// <summary>Aktuelle Versionsnummer der Preisliste</summary>
		private int version;
		
		/// <summary>Das Zieldverzeichnis für alle Dateien</summary>
		private string directory;
		
		/// <summary>Der Dateiname für die Briefmarken</summary>
		private string session;
		
		private string userToken;
		
		private string account;
		
		private string password;
		
		private double balance;
		
		public double cost;
		
		/// <summary>Zugriffserlaubnis auf den Web Service</summary>
		private string credentials;
		
		private string organization;
		
		public double Balance
		{
		  get {  return this.balance; }
		}
		
		public Hashtable Products
		{
		  get { return this.products; }
		}	

		public Hashtable Services
		{
		  get { return this.services; }
		}		
		
		public Hashtable ProductsById
		{
		  get { return this.productsById; }
		}
		
		
		/// <summary>Die einfachste Variante zum Starten</summary>
		public static int start(string account, string password, string directory, string session)
		{
			// Runs the whole dialog modally and returns the form's Result once it closes.
			IMarke internetmarke = new InternetmarkeGUI.IMarke(account, password, directory, session);
			return internetmarke.showDialog();
		}
		
		private Hashtable products = new Hashtable();
		
		private Hashtable services = new Hashtable();
		
		private Hashtable productsById = new Hashtable();
		
		/// <summary>Initialisiert das Objekt Internetmarke</summary>
		/// <param name="account">Identifiziert den Benutzer an der Online
		/// Poststelle.</param>
		/// <param name="password">Das Passwort des Benutzers.</param>
		/// <param name="directory">Das Zieldirectory, worin alle Dateien
		/// gespeichert werden sollen.</param>
		/// <param name="session">Der Dateiname, mit dem die vom Webservice
		/// gelieferten Marken gespeichert werden sollen.</param>
		public IMarke (string account, string password, string directory, 
			string session) {
			// Every path below is built as directory + name with no separator, so directory must
			// already end with one.
			this.directory = directory;
			this.session = session;
			this.account = account;
			this.password = password;
			
			// The form gets a back-reference so its handlers can reach this object.
			info = new Info();
			info.Internetmarke = this;
		}
		
		public void login() {
			// Each UI change goes through Invoke. The network calls between the two Invoke blocks
			// run on the calling thread, so the form stays disabled until the last block finishes.
			info.Invoke(new MethodInvoker(
				delegate() {
					info.Enabled = false;
				}
			));
			
			// The order is fixed. Credentials and organization from the first login are needed by
			// every later request, and version must be set before fillProductList compares it with
			// the stored file.
			loginOnlinePoststelle();
			checkPricelist();
			info.Invoke(new MethodInvoker(
			delegate() {
				fillProductList();
				loginInternetMarke();
				// The handler is attached only after the combo box is filled, so setting
				// SelectedIndex during filling does not fire it. selectProduct then applies the
				// first selection once.
				info.cbProduct.SelectedIndexChanged += new EventHandler(info.CbProductSelectedIndexChanged);
                info.selectProduct();
				info.Enabled = true;
			}
			));
			
		}
		
		/// <summary>ermittelt die aktuelle Version der Preisliste und ruft
		/// anschließend die aktuelle Preisliste ab.</summary>
		public int checkPricelist() {
			/* eine Preisliste darf maximal alle. 24h abgerufen werden.
			 * das geht mit diesem Aufruf. welche preisliste zuletzt abgerufen
			 * wurde, erfährt man aus der downloadInternetMarkePricelist */
			ReqCheckInternetMarkePricelist reqCheckInternetMarkePricelist =  new ReqCheckInternetMarkePricelist();
			reqCheckInternetMarkePricelist.service = "www.rennedex.de/services";
			reqCheckInternetMarkePricelist.credentials = credentials;
			reqCheckInternetMarkePricelist.organization = organization;

			ResCheckInternetMarkePricelist resCheckInternetMarkePricelist = new SymeLinMessagingInterfaceService().reqCheckInternetMarkePricelist(reqCheckInternetMarkePricelist);
		
			// On failure version keeps its old value (0 on a fresh instance).
			if(resCheckInternetMarkePricelist.responseCode != 0) {
				return -1;
			} else {
				version = resCheckInternetMarkePricelist.version;
				return 0;
			}
		}
		
		/// <summary>Meldet den Benutzer von der Internetmarke ab.</summary>
		public int logoutOnlinePoststelle() {
            ReqLogoutInternetMarke reqLogoutInternetMarke = new ReqLogoutInternetMarke();
            reqLogoutInternetMarke.service = "www.rennedex.de/services";
            reqLogoutInternetMarke.credentials = credentials;
            reqLogoutInternetMarke.organization = organization;

            ResLogoutInternetMarke resLogoutInternetMarke = new SymeLinMessagingInterfaceService().reqLogoutInternetMarke(reqLogoutInternetMarke);
            
            // On failure the form is left untouched and still shows the logged-in state.
            if(resLogoutInternetMarke.responseCode != 0) {
                return -1;
            } else {
                info.Text = " Guthaben: Nicht angemeldet";
                info.disableCheckout();
                info.disableLogout();
                info.enableLogin();
                return 0;
            }
		}
		
		/// <summary>Meldet den Benutzer an der Online Poststelle an. Das
		/// Sessiontoken wird anschließend in die Variable credentials
		/// gespeichert.</summary>
		public int loginOnlinePoststelle()
		{
			ReqLogin reqLogin = new ReqLogin();
			reqLogin.service = "www.rennedex.de/services";
			reqLogin.identifier = account;
			reqLogin.password = password;

			ResLogin resLogin = new SymeLinLoginInterfaceService().reqLogin(reqLogin);
			
			if(resLogin.responseCode != 0) {
				return -1;
			} else {
			    // After success the account and password are dropped. Later requests use only
			    // credentials and organization, so a second call here sends null ones.
			    account = null;
			    password = null;
				credentials = resLogin.credentials;
				organization = resLogin.organization;
				return 0;
			}
		}

	    public void loginInternetMarke() {
	        // With application set to true no message box is shown on failure.
	        loginInternetMarke(null, null, false, true);
	    }
	    
	    public double readBalance(string account, string password) {
		    ReqLogin reqLogin = new ReqLogin();
			reqLogin.service = "www.rennedex.de/services";
			reqLogin.identifier = account;
			reqLogin.password = password;

			// This uses its own login and never touches the fields of this instance.
			ResLogin resLogin = new SymeLinLoginInterfaceService().reqLogin(reqLogin);
			if(resLogin.responseCode == 0)	{
			    ReqLoginInternetMarke reqLoginInternetMarke = new ReqLoginInternetMarke();
                reqLoginInternetMarke.service = "www.rennedex.de/services";
                reqLoginInternetMarke.credentials = resLogin.credentials;
    			reqLoginInternetMarke.organization = resLogin.organization; /* anders als bei der loginOnlinePoststellenServiceREST
                wird die Organisation aus der Antwort benötigt. Das ist auch gleichzeitig die Organisation, in die sich der User
                einbuchen soll.
                Kommt man an die Organisation nicht ran, funktionieren weitere Service-Aufrufe nicht und liefern sehr unklare 
                Fehlermeldungen an den Client.                
                */
                
                ResLoginInternetMarke resLoginInternetMarke = new SymeLinMessagingInterfaceService().reqLoginInternetMarke(reqLoginInternetMarke);
               
				if(resLoginInternetMarke.responseCode == 0) {
				    return resLoginInternetMarke.balance;
				} 
			} 
			// Both steps must succeed. The balance is returned as the service sends it, without
			// the division by 100 done in loginInternetMarke, and -1.0 marks failure.
			return -1.0;
		}
	    
		/// <summary>prüft, ob mit den ausgewählten Zugangsdaten eine
		/// Internetmarke freigeschaltet worden ist.</summary>
		/// <param name="email">Die E-Mail-Adresse des Internetmarke-Accounts</param>
		/// <param name="password">Das Passwort des Internetmarke-Accounts</param>
		/// <param name="store">ob das Portokonto gespeichert werden soll</param>
		public void loginInternetMarke(string email, string password, bool store, bool application) {
		    // The balance is reset first, so a failed login leaves 0 behind.
		    balance = 0d;
		    ReqLoginInternetMarke reqLoginInternetMarke = new ReqLoginInternetMarke();
			reqLoginInternetMarke.service = "www.rennedex.de/services";
			reqLoginInternetMarke.credentials = credentials;
			reqLoginInternetMarke.organization = organization; /* anders als bei der loginOnlinePoststellenServiceREST
			wird die Organisation aus der Antwort benötigt. Das ist auch gleichzeitig die Organisation, in die sich der User
			einbuchen soll.
			Kommt man an die Organisation nicht ran, funktionieren weitere Service-Aufrufe nicht und liefern sehr unklare 
			Fehlermeldungen an den Client.			
			*/
			reqLoginInternetMarke.internetMarkeAccount = email;
			
			reqLoginInternetMarke.internetMarkePassword = password;
			reqLoginInternetMarke.store = store;
			// A value-type field of the SOAP request is only serialized when its ...Specified flag
			// is true.
			reqLoginInternetMarke.storeSpecified = true;
			
			ResLoginInternetMarke resLoginInternetMarke = new SymeLinMessagingInterfaceService().reqLoginInternetMarke(reqLoginInternetMarke);
			if(resLoginInternetMarke.responseCode == 0) {
				// The service counts in cents, so 1250 becomes 12.50. {0:C} formats with the
				// current culture's currency.
				balance = resLoginInternetMarke.balance / 100.0;
				userToken = resLoginInternetMarke.userToken;
				info.Text = " Guthaben: " + String.Format("{0:C}", balance);
				info.enableCheckout();
				info.disableLogin();
                info.enableLogout();
			} else {
			    if(!application)
				    System.Windows.Forms.MessageBox.Show("Zu Ihren Zugangsdaten konnte kein Zugang gefunden werden. Bitte überprüfen Sie Ihre Zugangsdaten oder registrieren Sie sich für die Internetmarke.");
				info.Text = " Guthaben: Nicht angemeldet";
				info.disableCheckout();
				info.enableLogin();
			}
		}
		
		/// <summary>Öffnet den Haupt-Dialog</summary>
		private int showDialog() {
			info.ShowDialog();
			// Result is read only after ShowDialog returns.
			return info.Result;
		}
		
		/// <summary>
		/// These element names must match the ones read back in fillProductList, or a field
		/// silently stays at its default.
		/// </summary>
		private void writePricelistNode(XmlTextWriter myXmlTextWriter, pricelistEntry price) {
		    myXmlTextWriter.WriteStartElement("product");
            myXmlTextWriter.WriteElementString("name", price.name);
            myXmlTextWriter.WriteElementString("description", price.description);
            myXmlTextWriter.WriteElementString("price", price.price + "");
            
            myXmlTextWriter.WriteElementString("productId", price.productId + "");
            
            myXmlTextWriter.WriteElementString("link", price.link);
            // bool + "" gives "True"/"False". The reader lowercases before comparing.
            myXmlTextWriter.WriteElementString("national", price.national + "");
            myXmlTextWriter.WriteElementString("zusatzEntgelt", price.zusatzEntgelt + "");
            myXmlTextWriter.WriteElementString("eilInternational", (price.eilInternational + ""));
            myXmlTextWriter.WriteElementString("einschreiben", price.einschreiben + "");
            myXmlTextWriter.WriteElementString("einschreibenEinwurf", price.einschreibenEinwurf + "");
            myXmlTextWriter.WriteElementString("einschreibenEigenhaendig", price.einschreibenEigenhaendig + "");
            myXmlTextWriter.WriteEndElement();
		}
		
		/// <summary>读出产品清单，供用户选择</summary>
		public void fillProductList() {
		    // upToDate being true means a download is needed. needToUpdate then makes the file be
		    // rewritten from the downloaded list.
		    bool upToDate = false;
		    bool needToUpdate = false;
			pricelistEntry[] needEntry = null;

			info.cbProduct.Enabled=false;
            if(File.Exists(directory+"pricelist.xml")){
                List<pricelistEntry> pl = new List<pricelistEntry>();
                XmlDocument doc = new XmlDocument();
                // Without a resolver the loader does not fetch external DTDs or entities
                // referenced by the file.
                doc.XmlResolver = null;
    			doc.Load(directory + "pricelist.xml");
    			XmlElement root = doc.DocumentElement;
    			foreach(XmlNode node in root.ChildNodes) {
                    // version is written before any product, so a stale file stops here before any
                    // entry is read. Entries from a current file are kept and used as the list.
                    if("version".Equals(node.Name)) {
                        // Preisliste nicht mehr aktuell
                        if(version > Convert.ToInt32(node.InnerText)) {
                            upToDate = true;
                            break;
                        }
                    } else {
                        pricelistEntry p = new pricelistEntry();
                        foreach(XmlNode node2 in node.ChildNodes) {
                            if("productId".Equals(node2.Name)) {
                                p.productId = Convert.ToInt32(node2.InnerText);
                            } else if("name".Equals(node2.Name)) {
                                p.name = node2.InnerText;
                            } else if("description".Equals(node2.Name)) {
                                p.description = node2.InnerText;
                            } else if("link".Equals(node2.Name)) {
                                p.link = node2.InnerText;
                            } else if("price".Equals(node2.Name)) {
                                p.price = Convert.ToDouble(node2.InnerText);
                            } else if("eilInternational".Equals(node2.Name)) {
                                // Any text other than "true" in any case reads as false.
                                p.eilInternational = "true".Equals(node2.InnerText.ToLower());
                            } else if("einschreiben".Equals(node2.Name)) {
                                p.einschreiben = "true".Equals(node2.InnerText.ToLower());
                            } else if("einschreibenEigenhaendig".Equals(node2.Name)) {
                                p.einschreibenEigenhaendig = "true".Equals(node2.InnerText.ToLower());
                            } else if("einschreibenEinwurf".Equals(node2.Name)) {
                                p.einschreibenEinwurf = "true".Equals(node2.InnerText.ToLower());
                            } else if("national".Equals(node2.Name)) {
                                p.national = "true".Equals(node2.InnerText.ToLower());
                            } else if("zusatzEntgelt".Equals(node2.Name)) {
                                p.zusatzEntgelt = "true".Equals(node2.InnerText.ToLower());
                            }
                        }
                        pl.Add(p);
                    }
                }
    			needEntry = pl.ToArray();
            } else {
                // A missing file is treated like a stale one.
                upToDate = true;
            }
			
			if(upToDate) {
                // Preisliste abrufen
                ReqDownloadInternetMarkePricelist reqDownloadInternetMarkePricelist =  new ReqDownloadInternetMarkePricelist();
                reqDownloadInternetMarkePricelist.service = "www.rennedex.de/services";
                reqDownloadInternetMarkePricelist.credentials = credentials;
                reqDownloadInternetMarkePricelist.organization = organization;

                ResDownloadInternetMarkePricelist resDownloadInternetMarkePricelist = new SymeLinMessagingInterfaceService().reqDownloadInternetMarkePricelist(reqDownloadInternetMarkePricelist);
                
				// Only a successful download rewrites the file, so a failed one is tried again
				// on the next start instead of being stored as current.
				needToUpdate = resDownloadInternetMarkePricelist.responseCode == 0;
				// This replaces whatever was read from the file. A null list is caught by the
				// check below.
				needEntry = resDownloadInternetMarkePricelist.pricelist;
			}

			// Produkt Combobox füllen
			info.cbProduct.Items.Clear();
			XmlTextWriter myXmlTextWriter = null;
			
			// XmlTextWriter with a file name creates or overwrites pricelist.xml.
			if(needToUpdate) {
				//Datenstrom erzeugen, der in eine Datei geschrieben wird
                myXmlTextWriter = new XmlTextWriter (directory + "pricelist.xml", Encoding.UTF8);
                 
                //Formatieren: Einrücken mit zwei Leerzeichen (oder Tabulator)
                myXmlTextWriter.Formatting = Formatting.Indented;
                 
                //Start des Dokumentes, fügt auch die Deklaration (Kopf) mit der Versionsnummer ein.
                myXmlTextWriter.WriteStartDocument(true);
                 
                // Root-Element 
                myXmlTextWriter.WriteStartElement(null, "pricelist", null);
                
                myXmlTextWriter.WriteElementString("version", version + "");
			}

			if(needEntry != null && needEntry.Length>0) {
				foreach(pricelistEntry entry in needEntry) {
					// National entries go first, then the separator item, then the international
					// ones. The combo box and the rewritten file follow that order.
					if(!entry.national) continue;
					ArrayList products = null;
					// Hashtable.Add throws on a key already present. A duplicate productId in the
					// list, or a second call on the same instance, ends the fill with an
					// exception.
					productsById.Add(entry.productId, entry);
					if(needToUpdate) writePricelistNode(myXmlTextWriter, entry);

					// Entries sharing a name collapse into one combo item. products keeps the
					// first entry per name, and services collects all of them.
					if(!this.products.ContainsKey(entry.name)) {
						products = new ArrayList();
						this.services.Add(entry.name, products);
						this.products.Add(entry.name, entry);
						info.cbProduct.Items.Add(entry.name);
					} else {
						products = (ArrayList) this.services[entry.name];
					}
					products.Add(entry);
				}
				// The separator is added only when the list is not empty, even if no international
				// entry follows.
				info.cbProduct.Items.Add("- INTERNATIONALER VERSAND -");
				foreach(pricelistEntry entry in needEntry) {
					if(entry.national) continue;
					ArrayList products = null;
					productsById.Add(entry.productId, entry);
					if(needToUpdate) writePricelistNode(myXmlTextWriter, entry);

					if(!this.products.ContainsKey(entry.name)) {
						products = new ArrayList();
						this.services.Add(entry.name, products);
						this.products.Add(entry.name, entry);
						info.cbProduct.Items.Add(entry.name);
					} else {
						products = (ArrayList) this.services[entry.name];
					}
					products.Add(entry);
				}
			}
			
            if(needToUpdate) {
				//Ende des Wurzelelements!
            	myXmlTextWriter.WriteEndElement();
				
				//Gesamtes Dokument in den Datenstrom schreiben!
				myXmlTextWriter.Flush();
				 
				//Datenstrom schließen
				myXmlTextWriter.Close();
			}
			
			info.cbProduct.Enabled = true;
			// An empty list leaves nothing selected.
			if(info.cbProduct.Items.Count > 0) info.cbProduct.SelectedIndex = 0;
		}
		
		/// <summary>Der eigentliche Kaufvorgang</summary>
		public int checkoutInternetmarke()
		{
			ReqRetrieveInternetMarke reqRetrieveInternetMarke = new ReqRetrieveInternetMarke();
			reqRetrieveInternetMarke.service = "www.rennedex.de/services";
			reqRetrieveInternetMarke.credentials = credentials;
			reqRetrieveInternetMarke.organization = organization; /* anders als bei der loginOnlinePoststellenServiceREST
			wird die Organisation aus der Antwort benötigt. Das ist auch gleichzeitig die Organisation, in die sich der User
			einbuchen soll.
			Kommt man an die Organisation nicht ran, funktionieren weitere Service-Aufrufe nicht und liefern sehr unklare 
			Fehlermeldungen an den Client.			
			*/
			reqRetrieveInternetMarke.product = info.Price.productId;
			reqRetrieveInternetMarke.productSpecified = true;
			reqRetrieveInternetMarke.version = version;
			reqRetrieveInternetMarke.versionSpecified = true;
			reqRetrieveInternetMarke.amount = info.AmountToPurchase;
			reqRetrieveInternetMarke.amountSpecified = true;
			// The price is in euros and total in cents. For example, 0.85 * 100 * 3 = 255. checked
			// makes a total above int.MaxValue throw OverflowException instead of wrapping, and
			// rounding keeps 0.58 * 100 (57.99999...) at 58 cents.
			reqRetrieveInternetMarke.total = checked((int) Math.Round(info.Price.price * 100 * info.AmountToPurchase));
			reqRetrieveInternetMarke.totalSpecified = true;
			
			reqRetrieveInternetMarke.userToken = userToken;
			
			ResRetrieveInternetMarke resRetrieveInternetMarke = new SymeLinMessagingInterfaceService().reqRetrieveInternetMarke(reqRetrieveInternetMarke);
			
			if(resRetrieveInternetMarke.responseCode == 0)
			{
				// The new balance comes from the response, not from subtracting total locally.
				balance = resRetrieveInternetMarke.balance / 100.0;
				info.Text = " Guthaben: " + String.Format("{0:C}", balance);
		
				// Absicherung: aus Gründen der Nachvollziehbarkeit sollte man immer als erstes ein XML schreiben
				XmlTextWriter myXmlTextWriter = new XmlTextWriter (directory + session + ".xml", Encoding.UTF8);
                 
                //Formatieren: Einrücken mit zwei Leerzeichen (oder Tabulator)
                myXmlTextWriter.Formatting = Formatting.Indented;
    
                //Start des Dokumentes, fügt auch die Deklaration (Kopf) mit der Versionsnummer ein.
                myXmlTextWriter.WriteStartDocument(true);
                
                // Root-Element 
                myXmlTextWriter.WriteStartElement(null, "stamps", null);
                
                // Anzahl der Stamps
                myXmlTextWriter.WriteElementString("length", resRetrieveInternetMarke.stamps.Length + "");
				
				// Die Briefmarken werden einzeln gespeichert
				foreach (byte[] image in resRetrieveInternetMarke.stamps) {
					// eindeutige ID wird für den Dateinamen benutzt
					string guid = Guid.NewGuid().ToString();
                    
                    // Each stamp record links to its image through the guid, which is also the
                    // file name under stamps/.
                    myXmlTextWriter.WriteStartElement(null, "stamp", null);
                    myXmlTextWriter.WriteElementString("name", info.Price.name);
                    
                    myXmlTextWriter.WriteElementString("productId", info.Price.productId + "");
                    
                    myXmlTextWriter.WriteElementString("guid", guid);
    
					// The folder is created on the first stamp. FileMode.CreateNew throws if a
					// file of that name exists, which the fresh guid makes very unlikely.
					if(!Directory.Exists(directory + "stamps/")) Directory.CreateDirectory(directory + "stamps/");
					
					// Stamp in Datei schreiben
					FileStream fs = new FileStream(directory + "stamps/" + guid + ".png", FileMode.CreateNew);
					fs.Write(image, 0, image.Length);
					fs.Flush();
					fs.Close();
					
					//Ende des Items
             		myXmlTextWriter.WriteEndElement();
					
				}
				
				//Ende des Wurzelelements!
            	myXmlTextWriter.WriteEndElement();
				
				//Gesamtes Dokument in den Datenstrom schreiben!
				myXmlTextWriter.Flush();
        
		        //Datenstrom schließen
		        myXmlTextWriter.Close();

				// Success is 1 and failure 0 here, unlike the 0/-1 of the other service calls.
				return 1;
			} else {
				return 0;
			}
		}
		
	}

}
