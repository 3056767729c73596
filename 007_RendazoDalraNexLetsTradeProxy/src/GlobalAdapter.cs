#region

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml;
using Rendazo.ApplicationModel.Contracts;
using Rendazo.LetsTrade;
using Rendazo.LetsTrade.VELSAFENAdapter;
using Rendazo.LetsTrade.LetsTradeDB;
using Rendazo.LetsTrade.Types;
using Rendazo.LetsTrade.Types.Events;
using Rendazo.DalraNex.LetsTrade.Constanten;
using Rendazo.DalraNex.LetsTrade.Constanten.ResponseTypes;
using Rendazo.DalraNex.LetsTrade.Constanten.Types;
using Rendazo.DalraNex.LetsTrade.Contracts;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Unity.Configuration;

using Rendazo.DalraNex.LetsTrade.Proxy.Dialogs;
using AccessType = Rendazo.DalraNex.LetsTrade.Constanten.AccessType;
using Abgleichmethode = Rendazo.DalraNex.LetsTrade.Constanten.Abgleichmethode;
using RequestAccountData = Rendazo.DalraNex.LetsTrade.Constanten.Types.RequestAccountData;
using TPerson = Rendazo.LetsTrade.Types.LTErrorReportWebService.TPerson;


#endregion

namespace Rendazo.DalraNex.LetsTrade.Proxy
{
    /// <summary>
    /// Zuständig um die Verbindung zur DLL AdapterService aufzubauen.
    /// Die statische Variable _ltAdapter stellt die Verbindung zur Wegbank her.
    /// </summary>
    public class GlobalAdapter : ProxyBase, IGlobalAdapter
    {
        private static GlobalAdapter _instance;
        private static LetsTradeAdapter _ltAdapter;
        private string _techDb;
        private string _currentBankCode;
        private string _pin;

        /// <summary>
        /// Runs before the constructor body for every instance, so each GlobalAdapter builds its
        /// own Unity container. This requires a "unity" section in the application config; without
        /// it the section is null and construction throws.
        /// </summary>
        public ILoggerService LoggingService = InitLoggingService();

        /// <summary>
        /// Ctor
        /// </summary>
        public GlobalAdapter()
        {
            if (_instance != null)
            {
                // Logging here goes through the previous instance, whose logger already exists.
                if (_instance != null && !ReferenceEquals(_instance, this))
                {
                    //Loggen, dass es zwei Instanzen der GlobalAdapter geben kann
                    Instance.LoggingService.Log(Category.Debug, string.Format("Proxy.GlobalAdapter.ctor: '_instance' und 'this' nicht gleich! bzw. _instanz im ctor schon vorhanden"));
                }
            }
            // The most recently constructed object becomes the shared instance, and every
            // Instance.* access afterwards goes to it.
            _instance = this;
        }

        /// <summary>
        /// Statische Eigenschaft für die GlobalAdapter-Instanz
        /// </summary>
        public static GlobalAdapter Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GlobalAdapter();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Die Instanz von dem LetsTradeAdapter.
        /// </summary>
        public virtual LetsTradeAdapter LtAdapter
        {
            get
            {
                if (_ltAdapter == null) //erstelle neuen LTAdapter
                {
                    // The adapter is static and created once per process. Callbacks are bound to
                    // whichever object is Instance right now, but their bodies read state through
                    // Instance, so they follow later replacements.
                    _ltAdapter = LetsTradeAdapter.LetsTradeAdapterFactory();
                    //add events
                    _ltAdapter.OnQueryPin = Instance.OnGetPin;
                    _ltAdapter.OnQueryTan = Instance.OnGetTan;
                    _ltAdapter.OnGetNewPin = Instance.OnGetNewPin;
                    _ltAdapter.OnTanListEnable = Instance.OnTanListEnable;
                    _ltAdapter.OnLoadTechDB = Instance.OnLoadTechDb;
                    _ltAdapter.OnSaveTechDB = Instance.OnSaveTechDb;
                    _ltAdapter.TechDBFile = string.Empty;
#pragma warning disable 612,618 //use obsolete methods and do not warn
                    // Warnings 612 and 618 are the obsolete-member warnings; they are suppressed
                    // only around this call.
                    LTTechDB.Instance.Refresh();
#pragma warning restore 612,618
                    LTContactStore.Initialize();
                }
                return _ltAdapter;
            }
            // An adapter assigned here is used as it is, without the callback wiring the getter
            // performs.
            set { _ltAdapter = value; }
        }

        /// <summary>
        /// True bei LogLevel=INFO
        /// </summary>
        public bool CanLog
        {
            get
            {
                // Matches exactly "INFO", the value ChangedLogging writes. SetLoggingPath and
                // ChangedLogging(false) both make this false.
                return Instance.LtAdapter.LogLevel == "INFO";
            }
        }

        #region Private- u. Protected Properties
        protected string Client { get; set; }
        protected string WKZ { get; set; }
        protected string GUID { get; set; }
        protected string CallerVersion { get; set; }
        protected string Caller { get; set; }
        #endregion

        /// <summary>
        /// Ermittelt die Versionsnummer aller Komponenten im aktuellen Verzeichnis und gibt diese mit dem dazu eingehörenden Komponentennamen zurück
        /// </summary>
        /// <returns>Dictionary mit Key=Komponente und Value=Version</returns>
        static private Dictionary<string, string> GetKomponentenVersion()
        {
            var kompVersionen = new Dictionary<string, string>();

            // das eigene Assembly beziehungsweise der Ort wo die Programmdateien stehen
            var ownAssemblyLocation = Assembly.GetExecutingAssembly().Location;
            // Only this directory is scanned, not its subdirectories. Keys are file names with
            // extension, for example "X.dll". These are unique within one directory, so Add cannot
            // hit a duplicate.
            ownAssemblyLocation = Path.GetDirectoryName(ownAssemblyLocation);

            var dllDateinen = Directory.GetFiles(ownAssemblyLocation, "*.dll");

            // für Dlls ermitteln
            foreach (var dll in dllDateinen)
            {
                var fileVersion = FileVersionInfo.GetVersionInfo(dll).FileVersion;

                // leere versionen überspringen
                if (string.IsNullOrEmpty(fileVersion))
                {
                    continue;
                }

                var fileinfo = new FileInfo(dll);

                var dllName = fileinfo.Name;

                kompVersionen.Add(dllName, fileVersion);
            }

            return kompVersionen;
        }
        #region Service Operations

        /// <summary>
        /// (RaiseiData)SEPA
        /// </summary>
        /// <param name="enabled">True wenn dem Server (LT3010) erlaubt werden soll mit SEPA-Nachrichten zu antworten.</param>
        public void SepaTransactions(bool enabled)
        {
            // Adds the option if it is missing. An existing value is overwritten only when it is a
            // bool that differs; a stored value of another type is left unchanged.
            if (!LtAdapter.Featurehandler.Options.ContainsKey("SEPA_ALL"))
            {
                LtAdapter.Featurehandler.Options.Add("SEPA_ALL", enabled);
            }
            else
            {
                object tmp;
                if (LtAdapter.Featurehandler.Options.TryGetValue("SEPA_ALL", out tmp)
                    && (tmp is bool && (bool)tmp != enabled))
                {
                    LtAdapter.Featurehandler.Options["SEPA_ALL"] = enabled;
                }
            }
        }

        /// <summary>
        /// Setzt den Wert des Ini-Parameters ClientYear
        /// </summary>
        /// <param name="year">Das Jahr, das stattdessen verwendet werden soll. (e.g. 2009)</param>
        public void SetClientYear(int year)
        {
            // Same rule as SEPA_ALL. An existing value is replaced only when it is an int that
            // differs from year.
            if (!LtAdapter.Featurehandler.Options.ContainsKey("ClientYear"))
            {
                LtAdapter.Featurehandler.Options.Add("ClientYear", year);
            }
            else
            {
                object tmp;
                if (LtAdapter.Featurehandler.Options.TryGetValue("ClientYear", out tmp)
                    && (tmp is int && (int)tmp != year))
                {
                    LtAdapter.Featurehandler.Options["ClientYear"] = year;
                }
            }
        }
        #endregion
        #region TechnischeDB

        /// <summary>
        /// Der Dateiname für die technische DB.
        /// </summary>
        public string TechDBFilename
        {
            get
            {
                return Instance.LtAdapter.TechDBFile;
            }
            set
            {
                Instance.LtAdapter.TechDBFile = value;
            }
        }

        /// <summary>
        /// Anscheinend wird hier immer der aktuell verwendete Text für die technische DB gespeichert.
        /// </summary>
        public string TechDb
        {
            get
            {
                // The tech DB text lives only in memory. It is null until OnSaveTechDb or the
                // setter assigns it.
                return _techDb;
            }
            set
            {
                _techDb = value;
            }
        }

        /// <summary>
        /// Lädt die technische DB.
        /// </summary>
        /// <param name="stechdb"></param>
        /// <returns></returns>
        private  bool OnLoadTechDb(out string stechdb)
        {
            // Hands back the cached text, including null, and always reports success.
            stechdb = Instance.TechDb;
            return true;
        }
        /// <summary>
        /// Speichert die technische DB.
        /// </summary>
        /// <param name="stechdb">Der druch die DLL neu erstellte stechdb Text.</param>
        /// <returns></returns>
        private  bool OnSaveTechDb(string stechdb)
        {
            // The text is stored before the handler runs, so it stays stored even when the handler
            // throws and false is returned.
            Instance.TechDb = stechdb;
            if (Instance.TechDbSaveHandler != null)
            {
                try
                {
                    // Only one handler exists because RegisterTechDbSaveEvent replaces it; the
                    // sender passed is always null.
                    Instance.TechDbSaveHandler(null, new TechDbEventArgs(Instance.TechDb));
                }
                catch (Exception ex)
                {
                    Instance.LoggingService.Log(Category.Exception, ex, true, "Fehler in GlobalAdapter.OnSaveTechDb", Priority.Normal);
                    return false;
                }
            }
            return true;
        }
        #endregion
        #region Utility


        /// <summary>
        /// Der aktuell im Verfahren benutzte Bankcode (Blz).
        /// </summary>
        public string CurrentBankCode
        {
            get { return _currentBankCode; }
            set { _currentBankCode = value; }
        }

        public string Pin
        {
            get
            {
               return _pin;
            }
            set
            {
                _pin = value;
            }
        }

        /// <summary>
        /// Vom Client beim Programmstart gesetzter PinStatus. (Suchen/Ändern/keiner) (Ob schon am ändern ist)
        /// </summary>
        public PinStatus Status { get; set; }

        public List<EventHandler<EventArgs>> Handler { get; set; }

        /// <summary>
        /// EventHandler der benutzt werden kann um auf die Speicherung der technischen Datenbank zu reagieren.
        /// </summary>
        public EventHandler<TechDbEventArgs> TechDbSaveHandler { get; set; }

        /// <summary>
        /// Event function for Getting a new Pin over the KundenService
        /// </summary>
        protected internal void OnGetNewPin(object sender, GetNewPinProvidedEventArgs args)
        {
            // Calls from any sender other than LTDialogProvider are ignored and leave args
            // untouched.
            var dialog = sender as LTDialogProvider;
            if (dialog == null)
            {
                return;
            }

            // Cleared first so that a cancelled dialog yields an empty PIN.
            args.NewPin = string.Empty;
            var customNewPinDialog = new NewPinDialog();
            customNewPinDialog._kontakt.Text = dialog.TransactionAccount.BLZ;
            customNewPinDialog._bezeichnung.Text = dialog.TransactionAccount.Kontoname;
            customNewPinDialog._kontonummer.Text = dialog.TransactionAccount.Kontonummer;
            if (customNewPinDialog.ShowDialog().GetValueOrDefault() && customNewPinDialog.DialogResult != null  && customNewPinDialog.DialogResult.GetValueOrDefault())
            {
                args.NewPin = customNewPinDialog._pin.Text;
            }
        }

        /// <summary>
        /// Event function for Getting a list number or a tan number.
        /// </summary>
        protected internal void OnTanListEnable(object sender, GetTanListEnableData args)
        {
            var dialog = sender as LTDialogProvider;
            if (dialog == null)
            {
                return;
            }

            // Both outputs are cleared first, so unknown modes and cancelled dialogs return empty
            // strings.
            args.TAN = string.Empty;
            args.ListNumber = string.Empty;
            switch (args.Mode)
            {
                case 1: //PIN-Eingabe
                    {
                        var customTanListDialog = new TanListPinDialog();
                        customTanListDialog._kontakt.Text = dialog.TransactionAccount.BLZ;
                        customTanListDialog._bezeichnung.Text = dialog.TransactionAccount.Kontoname;
                        customTanListDialog._kontonummer.Text = dialog.TransactionAccount.Kontonummer;
                        customTanListDialog.TanListenummer.Visibility = System.Windows.Visibility.Hidden;
                        customTanListDialog.TAN.Visibility = System.Windows.Visibility.Visible;
                        customTanListDialog._pin.Visibility = System.Windows.Visibility.Visible;
                        customTanListDialog.TanListenummerText.Visibility = System.Windows.Visibility.Hidden;

                        if (customTanListDialog.ShowDialog().GetValueOrDefault() && customTanListDialog.DialogResult != null && customTanListDialog.DialogResult.GetValueOrDefault())
                        {
                            // In mode 1 the TAN is taken from the PIN box.
                            args.TAN = customTanListDialog._pin.Text;
                        }
                        break;
                    }
                case 2: //Listennummer
                    {
                        var customTanListNumberDialog = new TanListPinDialog();
                        customTanListNumberDialog._kontakt.Text = dialog.TransactionAccount.BLZ;
                        customTanListNumberDialog._bezeichnung.Text = dialog.TransactionAccount.Kontoname;
                        customTanListNumberDialog._kontonummer.Text = dialog.TransactionAccount.Kontonummer;
                        customTanListNumberDialog.TanListenummer.Visibility = System.Windows.Visibility.Visible;
                        customTanListNumberDialog.TAN.Visibility = System.Windows.Visibility.Hidden;
                        customTanListNumberDialog._pin.Visibility = System.Windows.Visibility.Hidden;
                        customTanListNumberDialog.TanListenummerText.Visibility = System.Windows.Visibility.Visible;

                        if (customTanListNumberDialog.ShowDialog().GetValueOrDefault() && customTanListNumberDialog.DialogResult!= null && customTanListNumberDialog.DialogResult.GetValueOrDefault())
                        {
                            // In mode 2 the list number is returned in args.TAN, and ListNumber
                            // stays empty.
                            args.TAN = customTanListNumberDialog.TanListenummer.Text;
                        }
                        args.ListNumber = string.Empty;
                        break;
                    }
                case 3: //Pin und Listennummer
                    {
                        var customTanListPinNumberDialog = new TanListPinDialog();
                        customTanListPinNumberDialog._kontakt.Text = dialog.TransactionAccount.BLZ;
                        customTanListPinNumberDialog._bezeichnung.Text = dialog.TransactionAccount.Kontoname;
                        customTanListPinNumberDialog._kontonummer.Text = dialog.TransactionAccount.Kontonummer;
                        customTanListPinNumberDialog.TanListenummer.Visibility = System.Windows.Visibility.Visible;
                        customTanListPinNumberDialog.TAN.Visibility = System.Windows.Visibility.Visible;
                        customTanListPinNumberDialog._pin.Visibility = System.Windows.Visibility.Visible;
                        customTanListPinNumberDialog.TanListenummerText.Visibility = System.Windows.Visibility.Visible;

                        if (customTanListPinNumberDialog.ShowDialog().GetValueOrDefault() && customTanListPinNumberDialog.DialogResult != null && customTanListPinNumberDialog.DialogResult.GetValueOrDefault())
                        {
                            // Mode 3 returns the PIN box text as the TAN and fills ListNumber as
                            // well.
                            args.TAN = customTanListPinNumberDialog._pin.Text;
                            args.ListNumber = customTanListPinNumberDialog.TanListenummer.Text;
                        }
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

        }

        /// <summary>
        /// Event function for Getting the PIN.
        /// </summary>
        public void OnGetPin(object sender, GetPinEventArgs args)
        {
            // Each registered handler runs first and may update Pin and Status (for example
            // through SetPinInfos), so Status is read only after the call. Handlers must not
            // register or unregister during this loop, because changing the list throws on the
            // next iteration.
            if (Instance.Handler != null && Instance.Handler.Count > 0)
            {
                foreach (var handler in Instance.Handler)
                {
                    handler(this, new EventArgs());
                    // Status 0 fills the contact PIN and continues with the next handler. Any
                    // other status clears it, answers Cancel and returns at once, so later
                    // handlers and the bank-code logic below never run.
                    if (Instance.Status == 0) //PIN
                    {
                        if (args.Contact != null)
                            args.Contact["PIN"] = Instance.Pin;
                        args.Result = LTDialogResults.Ok;
                    }
                    else //Passwort
                    {
                        if (args.Contact != null)
                            args.Contact["PIN"] = string.Empty;
                        args.Result = LTDialogResults.Cancel;
                        return;
                    }
                }
            }

            // Without a current bank code, only account-only requests (Konto set, Contact null)
            // are handled. A contact request leaves args as they arrived.
            if (string.IsNullOrEmpty(Instance.CurrentBankCode))
            {
                if (args.Konto != null && args.Contact == null)
                {
                    // Contact security is reset before a PIN is reused or requested.
                    Instance.LtAdapter.ContactManager.ResetContactsSecurity();

                    if (!string.IsNullOrEmpty(Instance.Pin))
                    {
                        args.Konto.PIN = Instance.Pin;
                        args.Result = LTDialogResults.Ok;
                    }
                    else
                    {
                        var customPinDialog = new CustomPinDialog();
                        customPinDialog._kontakt.Text = args.Konto.KontaktID;
                        customPinDialog._bezeichnung.Text = args.Konto.Bezeichnung;
                        if (string.IsNullOrEmpty(args.Konto.Kontonummer))
                        {
                            // When the account number is empty, the account name is shown in its
                            // place only if it parses as a long. For example, "1234567890" is
                            // shown but "Girokonto" is not, and neither is a numeric name of more
                            // than 19 digits.
                            long ignored = 0;
                            if (long.TryParse(args.Konto.Kontoname, out ignored))
                            {
                                customPinDialog._kontonummer.Text = args.Konto.Kontoname;
                            }
                        }
                        else
                        {
                            customPinDialog._kontonummer.Text = args.Konto.Kontonummer;
                        }
                        // This overwrites the KontaktID set above, so the field finally shows the
                        // BLZ.
                        customPinDialog._kontakt.Text = args.Konto.BLZ;
                        if(customPinDialog.ShowDialog().GetValueOrDefault() && customPinDialog.DialogResult != null && customPinDialog.DialogResult.GetValueOrDefault())
                        {
                            args.Konto.PIN = customPinDialog._pin.Text;
                            // The entered PIN is cached, so later requests reuse it without a
                            // dialog until Reset or UnregisterEventHandler clears it.
                            Instance.Pin = args.Konto.PIN;
                            args.Result = LTDialogResults.Ok;
                        }
                        else
                        {
                            // A dialog closed in any way other than true ends with Abort, not
                            // Cancel.
                            args.Result = LTDialogResults.Abort;
                        }
                    }
                }
            }
            else
            {
                // With a bank code set, only whether it is non-empty matters; its value is never
                // compared with the request. A cached PIN is handed out without a dialog. If
                // neither Konto-only nor Contact applies, Result stays untouched.
                if (!string.IsNullOrEmpty(Instance.Pin))
                {
                    if (args.Konto != null && args.Contact == null)
                    {
                        args.Konto.PIN = Instance.Pin;
                        args.Result = LTDialogResults.Ok;
                    }
                    else if (args.Contact != null)
                    {
                        args.Result = LTDialogResults.Ok;
                        args.Contact["PIN"] = Instance.Pin;
                    }
                }
                else
                {
                    ////Abbruch
                    args.Result = LTDialogResults.Abort;
                }
            }
        }

        /// <summary>
        /// Event function for the chipcard password dialog.
        /// </summary>
        protected internal void OnGetTan(object sender, GetTanEventArgs args)
        {
            ////Wird im Framework nicht benötigt (TestDialog)
        }
        #endregion
        #region Globale Hilfsmethoden

        /// <summary>
        /// Erstellt sich einen neuen LoggingService
        /// </summary>
        /// <returns></returns>
        static private ILoggerService InitLoggingService()
        {
            // Each call builds a fresh container from the config file, so nothing is shared
            // between loggers.
            var container = new UnityContainer();
            var section = (UnityConfigurationSection)ConfigurationManager.GetSection("unity");
            section.Configure(container);
            return container.Resolve<ILoggerService>();
        }

        /// <summary>
        /// Resetet den PinDialog , so das der Benutzer wieder gezwungen wird ein PIN im PinDialog zu konfigurieren
        /// </summary>
        public void Reset()
        {
            // Reading LtAdapter creates the adapter on demand, so this condition holds whenever
            // the factory returns an object. Reset may therefore create the adapter.
            if (Instance.LtAdapter != null)
            {
                Instance.LtAdapter.ContactManager.ResetContactsSecurity();
                Instance.CurrentBankCode = string.Empty;
                Instance.Pin = string.Empty;
            }
        }

        /// <summary>
        /// Setzt das Chipkartenlesergerät zurück.
        /// </summary>
        public void ChipcardReaderSetup()
        {
            Instance.LtAdapter.ChipcardReaderSetup();
        }

        /// <summary>
        /// Adds a EventHandler which can be used for Pin Requests.
        /// </summary>
        public void RegisterEventHandler(EventHandler<EventArgs> handler)
        {
            if (Instance.Handler == null)
            {
                Instance.Handler = new List<EventHandler<EventArgs>>();
            }

            // Delegate equality compares target and method, so the same method on the same object
            // is never added twice.
            if (!Instance.Handler.Contains(handler))
            {
                Instance.Handler.Add(handler);
            }
        }

        /// <summary>
        /// Deletes a EventHandler witch can be used for Pin Requests.
        /// </summary>
        public void UnregisterEventHandler(EventHandler<EventArgs> handler)
        {
            if (Instance.Handler == null)
            {
                return;
            }
            if (Instance.Handler.Contains(handler))
            {
                Instance.Handler.Remove(handler);
            }
            // The cached PIN is cleared even when the handler was not registered. An early return
            // above skips this only when no list exists.
            Instance.Pin = string.Empty;
        }

        /// <summary>
        /// Setzt sowohl Pin und den BankCode
        /// </summary>
        /// <param name="pin">Der aktuell von client verwendete PIN</param>
        /// <param name="status">Ob pin zum einlesen oder ändern verwendet wird.</param>
        /// <param name="bankCode">Der aktuell Blz die verwendet wird.</param>
        public void SetPinInfos(string pin, PinStatus status, string bankCode)
        {
            // Status 0 selects the PIN path in OnGetPin. An empty bankCode makes OnGetPin prompt
            // for account-only requests.
            Instance.Pin = pin;
            Instance.Status = status;
            Instance.CurrentBankCode = bankCode;
        }

        /// <summary>
        /// Setzt die Servereigenschaften, den LogPath und das Logging
        /// </summary>
        /// <param name="caller">e.g. BonusCard</param>
        /// <param name="callerVersion">the version of the client program</param>
        /// <param name="guid">Unique identifier of the PC</param>
        /// <param name="wkz">alias for "Bundesland"</param>
        /// <param name="client">the client</param>
        public void SetServerProperties(string caller, string callerVersion, string guid, string wkz, string client, bool logging, string logPath)
        {
            Instance.LtAdapter.ServerProperties.Caller = caller;
            Instance.LtAdapter.ServerProperties.CallerVersion = callerVersion;
            Instance.LtAdapter.ServerProperties.GUID = guid;
            Instance.LtAdapter.ServerProperties.WKZ = wkz;
            Instance.LtAdapter.ServerProperties.Client = client;
            Instance.LtAdapter.LogPath = logPath;

            // Runs last so the log level is applied after the log path.
            Instance.ChangedLogging(logging);
        }

        /// <summary>
        /// Aendert das TransactionLogging
        /// </summary>
        /// <param name="logging"></param>
        public void ChangedLogging(bool logging)
        {
            // Logging is either exactly "INFO" or empty; turning it off also resets the
            // application logger.
            Instance.LtAdapter.LogLevel = logging ? "INFO" : string.Empty;
            if (!logging)
            {
                Instance.LoggingService.ResetLogger();
            }
        }

        /// <summary>
        /// Registriert einen Handler, welcher nach dem Speichern der technischen DB aufgerufen wird.
        /// </summary>
        /// <param name="handler"></param>
        public void RegisterTechDbSaveEvent(EventHandler<TechDbEventArgs> handler)
        {
            Instance.TechDbSaveHandler = handler;
        }
        #region LTService
        /// <summary>
        /// Erstellt die Personendaten für einen Fehlerreport.
        /// </summary>
        /// <param name="responseReportId"></param>
        /// <param name="kundenName"></param>
        /// <param name="kundenEmail"></param>
        /// <param name="kundenNummer"></param>
        /// <param name="kundenStadt"></param>
        public void SendeErrorReport(string responseReportId, string kundenName, string kundenEmail, string kundenNummer, string kundenStadt)
        {
            var person = new TPerson();
            person.Name = kundenName;
            person.City = kundenStadt;
            person.CustomerNumber = kundenNummer;
            person.EMailAdress = kundenEmail;
        }

        public string SendeErrorReportAndGetTrackingId(string responseReportId, string kundenName, string kundenEmail, string kundenNummer, string kundenStadt)
        {
            try
            {

                var person =  new TPerson
                {
                    Name = kundenName,
                    City = kundenStadt,
                    CustomerNumber = kundenNummer,
                    EMailAdress = kundenEmail,
                };
                // Any failure is logged and turned into an empty tracking id.
                var trackingId = Instance.LtAdapter.SendExtendedErrorReport(responseReportId, person);
                return trackingId;
            }
            catch (Exception e)
            {

                Instance.LoggingService.Log(Category.Exception,e);
                return string.Empty;
            }
        }

        #endregion
        /// <summary>
        /// Holt die Informationen, für ein bestimmtes Konto von der WegBank um im Infocenter
        /// Möglichkeiten des online Banking zu individualisieren
        /// </summary>
        /// <param name="blz"></param>
        /// <param name="kontonummer"></param>
        /// <param name="unterkontomerkmal">nur für KO2012 unbenutzt</param>
        /// <param name="kontaktId"></param>
        /// <param name="kontoname"></param>
        /// <returns></returns>
        [Obsolete("Nur noch aus Kompabilität für KO 2012 bis Version 14.5.0.59 ! Für neuere Versionen Variante mit AccessType als Parameter benutzen!")]
        public InfocenterResponse GetAccountDataForInfocenter(string blz, string kontonummer, string unterkontomerkmal, string kontaktId, string kontoname)
        {
            try
            {
                // Any exception, including one from the contact lookup, becomes an error response
                // carrying its message.
                var contact = GetContact(kontaktId);
                string hbciVersion, securityFunction;
                string url;
                var isError = Instance.LtAdapter.GetAccountDataForInfocenter(blz, kontonummer, contact.AccessType, unterkontomerkmal, kontaktId,
                    kontoname, out url, out hbciVersion, out securityFunction);
                var result = new InfocenterResponse
                {
                    HbciVersion = hbciVersion,
                    SecurityFunction = securityFunction,
                    Url = url,
                    ErrorOccured = isError,
                };
                return result;
            }
            catch (Exception e)
            {

                // Logs through this object's logger, not through Instance.
                LoggingService.Log(Category.Exception, e);
                return new InfocenterResponse
                {
                    ErrorOccured = true,
                    Message= e.Message
                };
            }
        }

        /// <summary>
        /// Holt die Informationen, für ein bestimmtes Konto von der WegBank um im Infocenter
        /// Möglichkeiten des online Banking zu individualisieren
        /// </summary>
        /// <param name="blz"></param>
        /// <param name="kontonummer"></param>
        /// <param name="unterkontomerkmal">nur für KO2012 unbenutzt</param>
        /// <param name="kontaktId"></param>
        /// <param name="kontoname"></param>
        /// <returns></returns>
        public InfocenterResponse GetAccountDataForInfocenter(string blz, string kontonummer, string unterkontomerkmal, string kontaktId, string kontoname, AccessType zugangsart, string hbciname, string waehrung)
        {
            try
            {
                //Kontakt mit dem entsprechenden Zugang holen/anlegen
                // Betrag ist 55 ohne irgendwelche Kennzeichen
                LTAccount account;
                LTContact contact;
                GetContactAndAccount(kontaktId, zugangsart, blz, kontonummer, (LTTransactionType)55, false, unterkontomerkmal, hbciname, waehrung, out contact, out account);
                // A missing contact gives an error response with empty fields and no Message.
                if (contact == null)
                {
                    var errorResult = new InfocenterResponse
                    {
                        HbciVersion = string.Empty,
                        SecurityFunction = string.Empty,
                        Url = string.Empty,
                        ErrorOccured = true,
                    };
                    return errorResult;
                }
                string hbciVersion, securityFunction;
                string url;
                var isError = Instance.LtAdapter.GetAccountDataForInfocenter(blz, kontonummer, contact.AccessType, unterkontomerkmal, kontaktId,
                    kontoname, out url, out hbciVersion, out securityFunction);
                var result = new InfocenterResponse
                {
                    HbciVersion = hbciVersion,
                    SecurityFunction = securityFunction,
                    Url = url,
                    ErrorOccured = isError,
                };
                return result;
            }
            catch (Exception e)
            {

                Instance.LoggingService.Log(Category.Exception, e);
                return new InfocenterResponse
                {
                    ErrorOccured = true,
                    Message = e.Message
                };
            }
        }

        /// <summary>
        /// Liefert einen Blob, der die Ids der Buchungen enthält, die nicht in Hashes sind
        /// (siehe: LT4_CAB_de_200.pdf, S.180f)
        /// </summary>
        /// <param name="bookingHashes"></param>
        /// <param name="grenztag"></param>
        /// <param name="abgleichMethode"></param>
        /// <returns></returns>
        public string CreateBlobFromBookings(List<string> bookingHashes, DateTime? grenztag, Abgleichmethode abgleichMethode)
        {
            // The enum is mapped by member name, so both enums must share names. A name missing in
            // the target makes Enum.Parse throw, and nothing here catches it.
            var method = (Rendazo.LetsTrade.Types.Abgleichmethode)Enum.Parse(typeof(Rendazo.LetsTrade.Types.Abgleichmethode), abgleichMethode.ToString());
            var blobObj = Instance.LtAdapter.CreateBlobFromBookings(bookingHashes, grenztag, method);
            if (blobObj == null)
            {
                // A null blob from the adapter becomes an empty string.
                return string.Empty;
            }
            return BookingHashSerializer.Serialize(blobObj);
        }

        /// <summary>
        /// maps
        /// <see cref="RequestAccountData"/>
        /// to
        /// <see cref="Rendazo.LetsTrade.Types.BaseTypes.RequestAccountData"/>
        /// </summary>
        /// <param name="account"></param>
        /// <returns></returns>
        private static Rendazo.LetsTrade.Types.BaseTypes.RequestAccountData MapRequestAccountDataTypes(RequestAccountData account)
        {
            // Field-by-field copy; a field added to either type must be added here too. A null
            // account throws.
            return new Rendazo.LetsTrade.Types.BaseTypes.RequestAccountData
            {
                BIC = account.BIC,
                BLZ = account.BLZ,
                Bankname = account.Bankname,
                Benutzerkennung = account.Benutzerkennung,
                Bezeichnung = account.Bezeichnung,
                ContactID = account.ContactID,
                Herausgeber = account.Herausgeber,
                IBAN = account.IBAN,
                Inhabername = account.Inhabername,
                KontoName = account.KontoName,
                KontoNummer = account.KontoNummer,
                KontoTyp = account.KontoTyp,
                Laenderkennzeichen = account.Laenderkennzeichen,
                SecurityFunction = account.SecurityFunction,
                TANMedia = account.TANMedia,
                Unterkontomerkmal = account.Unterkontomerkmal,
                Validation = account.Validation,
                Waehrung = account.Waehrung,
                ZugangsArt = account.ZugangsArt,

            };
        }
        /// <summary>
        /// Importiert einen Kontakt für den Client.
        /// </summary>
        /// <param name="kontaktXmlDocInnerXml">xmldocument.innerxml des kontaktes</param>
        /// <returns>True wenn kein fehler auftritt, ansonsten Abstruz</returns>
        public bool ImportContact(string kontaktXmlDocInnerXml)
        {
            try
            {
                var doc = new XmlDocument();
                // No external resources such as DTDs are resolved while parsing.
                doc.XmlResolver = null;
                doc.LoadXml(kontaktXmlDocInnerXml);
                return Instance.LtAdapter.ImportContact(doc);
            }
            catch (Exception)
            {
                // Malformed XML and adapter errors both collapse to false.
                return false;
            }
        }

        /// <summary>
        /// Löscht einen durch den Namen spezifizierten Kontakt.
        /// </summary>
        /// <param name="sContactName">Name des zu löschenden Kontakts, kann eine Liste mit Komma getrennten Namen sein</param>
        /// <returns>True wenn kein fehler auftritt, ansonsten abstruz</returns>
        public bool DeleteContact(string sContactName)
        {
            try
            {
                // erstmal direkt durchreichen
                return Instance.LtAdapter.DeleteContact(sContactName);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Prüft ob der Kontakt des Clients bereits existiert in dieser Wegbank.
        /// </summary>
        /// <param name="kontaktXmlDocInnerXml">Die kontaktXml </param>
        /// <param name="contactName">Name des Kontaktes auf den GUD</param>
        /// <returns>
        /// <see cref="ReturnCodes.Success"/> (empfangen  auf win2000) 
        /// (.. sagt erstmal nichts aus ausser das mal<see cref="ReturnCodes.KontaktExistiertNicht"/> falsch ist - so rum mag es correcter sein)
        /// </returns>
        public int CheckContactExists(string kontaktXmlDocInnerXml, out string contactName)
        {
            try
            {
                var doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(kontaktXmlDocInnerXml);
                return Instance.LtAdapter.CheckContactExists(doc, out contactName);
            }
            catch (Exception)
            {
                // The out parameter must be assigned on every path, hence the empty name alongside
                // code 5.
                contactName = string.Empty;
                return 5;
            }
        }

        /// <summary>
        /// Entnimmt benötigte Informationen für den Infocenter aus einem erhaltenen Blob.
        /// Die Methode entnimmt die Anpassungseinstellungen (S.46ff) aus dem Blob.
        /// </summary>
        /// <param name="blob">LT4CAB, Base64 codiert</param>
        /// <returns></returns>
        public string GetBlobinformation(string blob)
        {
            try
            {
                var doc = Instance.LtAdapter.GetBlobinformation(blob);
                // A null document from the adapter throws here and is turned into null by the
                // catch.
                return doc.InnerXml;
            }
            catch (Exception)
            {
                // Failure here yields null, whereas DoAbgleich yields an empty string.
                return null;
            }
        }

        /// <summary>
        /// Entnimmt benötigte Informationen für den Infocenter aus einem erhaltenen Hash.
        /// Die Methode entnimmt die Anpassungseinstellungen (S.46ff) aus dem Hash.
        /// </summary>
        /// <param name="hash">LT4CAB, Base64 codiert</param>
        /// <returns></returns>
        public string GetHashInformation(string hash)
        {
            try
            {
                var doc = Instance.LtAdapter.GetHashInformation(hash);
                return doc.InnerXml;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Führt einen Abgleich durch
        /// </summary>
        /// <param name="abgleichXmlNodeInnerXml">Anzugleichender Blob oder ein Hash als xml node</param>
        /// <returns>result blob</returns>
        public string DoAbgleich(string abgleichXmlNodeInnerXml)
        {
            try
            {
                // The resolver is disabled before any node is read. ReadNode consumes only the
                // first node of the input, and the temporary document serves only to create that
                // node.
                var reader = new XmlTextReader(new StringReader(abgleichXmlNodeInnerXml));
                reader.XmlResolver = null;
                var tmp = new XmlDocument();
                var abgleichXmlNode = tmp.ReadNode(reader);

                var result = Instance.LtAdapter.DoAbgleich(abgleichXmlNode);
                return result.InnerXml;
            }
            catch (Exception)
            {
                // Parse and adapter failures both return an empty string instead of a result blob.
                return string.Empty;
            }
        }

        public void SetLoggingPath(string path)
        {
            // Setting a path turns logging off until ChangedLogging(true) is called. Unlike
            // ChangedLogging(false), this does not reset the application logger.
            Instance.LtAdapter.LogLevel = string.Empty;
            Instance.LtAdapter.LogPath = path;
        }

        #endregion
    }
}
