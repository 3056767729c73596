using System;
using Rendazo.LetsTrade;
using Rendazo.LetsTrade.BusinessTransactions;
using Rendazo.LetsTrade.Datentresor;
using Rendazo.LetsTrade.ExternalAPIAdapter;
using Rendazo.LetsTrade.ExternalAPIAdapter.BusinessTransactions;
using Rendazo.LetsTrade.ExternalAPIAdapter.PayPalWebService;
using Rendazo.LetsTrade.Types.Parameter;
using Rendazo.LetsTrade.Types.Responses;

namespace Rendazo.LetsTrade.ExternalAPIAdapter.BusinessTransactions
{
    /// <summary>
    /// Enthaelt Methoden, um die BusinessTransaction fuer eine Banktransaction
    /// zur Abfrage des Kontostandes auszufuehren.
    /// 
    /// Die Methoden sind in der Lage, alle Bankspezifischen Einstellungen aus der Datenbank
    /// auszuwerten und die Ergebnisse in das allgemeine Diplomatenformat umzuwandeln.
    /// </summary>
    public class ExternalAPIAccountBalance : Rendazo.LetsTrade.BusinessTransactions.LTAccountBalance
    {
        #region Fields

        private static LTLogger ltLog = new LTLogger(LTLogger.ConfiguredLoggers.LT_Bank);

        #endregion Fields

        #region Methods

        /// <summary>
        /// Die Methode liefert die Benutzerparameter für eine AccountBalance Transaktion im allgemeinen
        /// Diplomatenformat.
        /// </summary>
        /// <param name="Account">LTAccount-Objekt.</param>
        /// <returns>Parameter für AccountBalance.</returns>
        public override AccountBalanceParameter GetParameter(LTAccount Account)
        {
            return null;
        }

        /// <summary>
        /// Die Methode übergibt Zugangsparameter für den Onlinezugriff an das allgemeine Diplomatenformat.
        /// Intern werden innerhalb der Methode Informationen über den Onlinezugriff aus der Datenbank
        /// ausgelesen, ggf. auf das Format der abrufbaren Daten umgewandelt und in das allgemeine Diplomatenformat
        /// übertragen.
        /// </summary>
        /// <param name="contact">LTContact-Objekt.</param>
        /// <param name="Response">Ausgabe zu abgerufenem Kontostand.</param>
        /// <returns>Angabe, ob Methode fehlerfrei durchlaufen wurde.</returns>
        /// <remarks>
        /// Die Methode ist die externe Schnittstelle (das Interface) der BusinessTransaction Kontostand. Sie übergibt
        /// die wesentlichen Zugangsdaten an die interne Module (Schnittstellenmodule). Die Zugangsdaten sind bekannt
        /// aus dem (aktuellen) Benutzer-/Mitgliedskonto.
        /// </remarks>
        /// <exception cref="System.Exception">Generischer Fehler bei Aufruf der VELSAFEN-Bibliothek</exception>
        public override bool ExecuteAccountBalance(LTContact contact, LTAccount account, out AccountBalanceResponse Response)
        {
            bool retVal = false;
            // Response is assigned on every return path below, so callers always receive a
            // non-null response object.
            Response = null; //client dll
            string user = "";
            string sig = "";
            LTExternalAPIContact externalAPIContact = (LTExternalAPIContact)contact;
            LTExternalAPIAccount externalAPIAccount = (LTExternalAPIAccount)account;

            // The key is built from account number, bank code, currency and PINTAN access. The PIN
            // dialog uses it to address the stored entry.
            DTTresorEntryKey key = DatenTresorAdapter.GetTresorEntryKey(externalAPIAccount);

            //falls auf den container keine Bezeichnung angegeben wurde
            if (System.String.IsNullOrEmpty(key.Bezeichnung))
            {
                // This falls back to the first contact parameter's value. If Params is empty,
                // indexing throws, and the catch then sets a fixed label instead.
                try
                {
                    //nimm die alias, die von der Bank geliefert wurde
                    key.Bezeichnung = externalAPIContact.Params[0].Value;
                }
                catch
                {
                    //gibt es ebenfalls diese nicht, einen Standartwert setzen
                    key.Bezeichnung = "PayPal Konto";
                }
            }
            // Pin-Abfrage:
            DTPinTanResult dialog_result = new DTPinTanResult();

            // On anything other than dlbsOK, no service call is made and the method returns false
            // with an error response.
            VELSAFEN.Net.BACDialogResults r = ExternalAPIAdapterDialogProvider.QueryPIN(externalAPIContact, key, out dialog_result);

            if (r != VELSAFEN.Net.BACDialogResults.dlbsOK)
            {
                Response = new AccountBalanceResponse();
                Response.Message = "Authentifizierung abgebrochen.";
                Response.TransResult = "RC_ERROR";

                return false;
            }

            PayPalLibrary libr = new PayPalLibrary();
            
            //just in case
            if (externalAPIContact.Params.Find(delegate(LTBankContactParam aParam) { return aParam.Name == "Username"; }) != null)
                if (!String.IsNullOrEmpty(externalAPIContact.Params.Find(delegate(LTBankContactParam aParam) { return aParam.Name == "Username"; }).Value))
                {
                    // Username and Signature are looked up by parameter name. If either is absent
                    // or empty, an empty string is passed on.
                    user = externalAPIContact.Params.Find(delegate(LTBankContactParam aParam) { return aParam.Name == "Username"; }).Value;
                }

            //fill with API signature
            if (externalAPIContact.Params.Find(delegate(LTBankContactParam aParam) { return aParam.Name == "Signature"; }) != null)
                if (!String.IsNullOrEmpty(externalAPIContact.Params.Find(delegate(LTBankContactParam aParam) { return aParam.Name == "Signature"; }).Value))
                {
                    sig = externalAPIContact.Params.Find(delegate(LTBankContactParam aParam) { return aParam.Name == "Signature"; }).Value;
                }

            //user data
            libr.SetUserData(user, dialog_result.Pin, sig);

            //call
            GetBalanceResponseType soapax;

            try
            {
                // If GetBalance throws, the method returns here and libr is not disposed on this
                // path.
                soapax = libr.GetBalance();
            }
            catch (Exception exc)
            {
                Response = new AccountBalanceResponse();
                Response.Message = exc.Message;
                Response.TransResult = "RC_ERROR";
                ltLog.Info("ExternalAPIAdapter.BusinessTransactions.AccountBalance (GetBalance): Fehler beim Verarbeiten der Rückgabewerte. " + exc.Message);

                return false;
            }

            libr.Dispose();

            if (soapax != null)
            {
                // SuccessWithWarning counts as success, so warnings never turn into an error
                // result.
                if (soapax.Ack == AckCodeType.Success || soapax.Ack == AckCodeType.SuccessWithWarning)
                {
                    try
                    {
                        Response = ExternalAPIUtils.ConvertAccountBalanceResponse(soapax);
                    }
                    catch (Exception exc)
                    {
                        Response = new AccountBalanceResponse();
                        Response.Message = "Fehler beim Verarbeiten der Rückgabewerte: " + exc.Message;
                        Response.TransResult = "RC_ERROR";
                        ltLog.Info("ExternalAPIAdapter.BusinessTransactions.AccountBalance (ConvertAccountBalance): Fehler beim Verarbeiten der Rückgabewerte. " + exc.Message);

                        return false;
                    }

                    // A null conversion result still reports RC_OK, with an empty response object.
                    if (Response == null)
                    {
                        Response = new AccountBalanceResponse();
                        ltLog.Info("ExternalAPIAdapter.BusinessTransactions.AccountBalance: Reponse == null");
                    }

                    Response.TransResult = "RC_OK";
                    Response.Message = "";
                    retVal = true;
                    ltLog.Info("ExternalAPIAdapter.BusinessTransactions.AccountBalance: Success.");

                    return retVal;
                }

                Response = new AccountBalanceResponse();

                // Error texts are concatenated. The authentication failure text replaces that
                // entry's own message, and other messages each end with "; ".
                if (soapax.Errors.Length > 0)
                {
                    for (int i = 0; i < soapax.Errors.Length; i++)
                    {
                        if (soapax.Errors[i].LongMessage == "Security header is not valid")
                        {
                            Response.Message += "Fehler bei der Anmeldung. Bitte prüfen Sie ihre Benutzerdaten und das PayPal Passwort.";
                        }
                        else
                        {
                            Response.Message += soapax.Errors[i].LongMessage + "; ";
                        }
                    }
                }
                else
                {
                    Response.Message = "Bei der Verarbeitung ist ein unbekannter Fehler aufgetreten.";
                }

                Response.TransResult = "RC_ERROR";
                ltLog.Info("ExternalAPIAdapter.BusinessTransactions.AccountBalance (ConvertAccountBalance): Fehler beim Verarbeiten der Rückgabewerte. " + Response.Message);

                return false;
            }
            else
            {
                // A null service reply is reported as "no data transferred" rather than as an
                // exception.
                Response = new AccountBalanceResponse();
                Response.Message = "Keine Daten übertragen.";
                Response.TransResult = "RC_ERROR";

                return false;
            }
        }

        #endregion Methods
    }
}
