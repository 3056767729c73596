/*
 * Fetches an account's movements for a period from the PayPal web service and converts them into
 * the common response format. After a PIN dialog it reads the username and signature from the
 * contact's parameters and passes them, with the PIN, to a PayPalLibrary. It then queries the
 * balance, followed by the full transaction list with details for the computed date range. When
 * the request carries a booking blob, a Buchungsabgleich compares the result with earlier
 * bookings, may run a second balance and list query from a new start date, and returns a
 * serialized new blob and start date. Every returning path reports RC_ERROR and false except the
 * converted success path, which reports RC_OK.
 */
using System;
using System.Collections.Generic;
using Rendazo.LetsTrade;
using Rendazo.LetsTrade.BusinessTransactions;
using Rendazo.LetsTrade.Datentresor;
using Rendazo.LetsTrade.ExternalAPIAdapter;
using Rendazo.LetsTrade.ExternalAPIAdapter.BusinessTransactions;
using Rendazo.LetsTrade.ExternalAPIAdapter.PayPalWebService;
using Rendazo.LetsTrade.Types;
using Rendazo.LetsTrade.Types.BaseTypes;
using Rendazo.LetsTrade.Types.Parameter;
using Rendazo.LetsTrade.Types.Requests;
using Rendazo.LetsTrade.Types.Responses;
using Rendazo.LetsTrade.Utils;

namespace Rendazo.LetsTrade.ExternalAPIAdapter.BusinessTransactions
{
    /// <summary>
    /// Enthaelt Methoden, um die BusinessTransaction fuer eine Banktransaction
    /// zum Abruf von Kontoumsätzen zu einem angegebenen Zeitraum auszufuehren.
    /// 
    /// Die Methoden sind in der Lage, Bankspezifischen Einstellungen aus der Datenbank
    /// auszuwerten und die Ergebnisse in das allgemeine Diplomatenformat umzuwandeln.
    /// </summary>
    public class ExternalAPIAccountMovementsSpecifiedPeriod : LTAccountMovementsSpecifiedPeriod
    {
        /// <summary>
        /// Logger held per instance; every message below goes to the bank log.
        /// </summary>
        LTLogger ltLog = new LTLogger(LTLogger.ConfiguredLoggers.LT_Bank);

        #region Methods

        /// <summary>
        /// Die Methode liefert die Benutzerparameter für eine AccountMovementsSpecifiedPeriod
        /// Transaktion im allgemeinen Diplomatenformat.
        /// </summary>
        /// <param name="Account">LTAccount</param>
        /// <returns>Parameter fuer AccountMovementsSpecifiedPeriod.</returns>
        public override AccountMovementsSpecifiedPeriodParameter GetParameter(LTAccount Account)
        {
            // Callers receive no parameter object; the dates used by this transaction are read
            // from the request in ExecuteAccountMovementsSpecifiedPeriod instead.
            return null;
        }

        /// <summary>
        /// Die Methode übergibt Zugangsparameter für den Onlinezugriff an das allgemeine Diplomatenformat.
        /// Intern werden innerhalb der Methode Informationen über den Onlinezugriff aus der Datenbank
        /// ausgelesen, ggf. auf das Format der abrufbaren Daten umgewandelt und in das allgemeine Diplomatenformat
        /// übertragen.
        /// </summary>
        /// <param name="contact">LTContact-Objekt </param>
        /// <param name="account">LTAccount</param>
        /// <param name="req">AccountMovementsSpecifiedPeriodRequest</param>
        /// <param name="Response">AccountMovementsSpecifiedPeriodResponse</param>
        /// <returns>Erfolg Transaktion</returns>
        /// <remarks>
        /// Die Methode ist die externe Schnittstelle (das Interface) der BusinessTransaction Kontoumsatz in den letzten
        /// N Tagen. Sie übergibt die wesentlichen Zugangsdaten an die interne Module (Schnittstellenmodule).
        /// Die Zugangsdaten sind bekannt aus dem aktuellen Mitgliedskonto und liegen innerhalb von Parameterobjekten.
        /// </remarks>
        public override bool ExecuteAccountMovementsSpecifiedPeriod(LTContact contact, LTAccount account, AccountMovementsSpecifiedPeriodRequest req, out AccountMovementsSpecifiedPeriodResponse Response)
        {
            bool retVal = false;
            Response = null; //client dll
            string user = "";
            string sig = "";
            // Default range is the last 720 days up to now, used when the request supplies no
            // dates.
            DateTime startDate = DateTime.Now.AddDays(-720);
            DateTime endDate = DateTime.Now;
            // Stays null when the balance query fails or is not acknowledged; the closing balance
            // is then left untouched.
            Amount balance = null;
            // Both are filled by GetFullTransactionList through ref parameters and select which of
            // the three result branches below runs.
            bool hasError = false;
            string errorMessage = "";

            // The casts throw InvalidCastException if the caller passes a contact or account of
            // another type.
            LTExternalAPIContact externalAPIContact = (LTExternalAPIContact)contact;
            LTExternalAPIAccount externalAPIAccount = (LTExternalAPIAccount)account;

            // The key carries account number, bank code, PINTAN access type and currency, and
            // labels the PIN dialog.
            DTTresorEntryKey key = DatenTresorAdapter.GetTresorEntryKey(externalAPIAccount);

            //falls auf den container keine Bezeichnung angegeben wurde
            if (System.String.IsNullOrEmpty(key.Bezeichnung))
            {
                // The catch also covers an empty or null parameter list, so the label always ends
                // up with some text.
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

            // The dialog replaces dialog_result; its Pin is the password handed to the library
            // below.
            VELSAFEN.Net.BACDialogResults r = ExternalAPIAdapterDialogProvider.QueryPIN(externalAPIContact, key, out dialog_result);

            // Any dialog result other than dlbsOK ends the transaction before any web call is
            // made.
            if (r != VELSAFEN.Net.BACDialogResults.dlbsOK)
            {
                Response = new AccountMovementsSpecifiedPeriodResponse();
                Response.Message = "Authentifizierung abgebrochen.";
                Response.TransResult = "RC_ERROR";

                return false;
            }

            // Created only after the PIN was given, so a cancelled dialog never opens the library.
            PayPalLibrary libr = new PayPalLibrary();

            //just in case
            if (externalAPIContact.Params.Find(delegate(LTBankContactParam aParam) { return aParam.Name == "Username"; }) != null)
                if (!String.IsNullOrEmpty(externalAPIContact.Params.Find(delegate(LTBankContactParam aParam) { return aParam.Name == "Username"; }).Value))
                {
                    // Find returns the first parameter named exactly "Username"; if it is missing
                    // or empty, user stays "".
                    user = externalAPIContact.Params.Find(delegate(LTBankContactParam aParam) { return aParam.Name == "Username"; }).Value;
                }

            //fill with API signature
            if (externalAPIContact.Params.Find(delegate(LTBankContactParam aParam) { return aParam.Name == "Signature"; }) != null)
                if (!String.IsNullOrEmpty(externalAPIContact.Params.Find(delegate(LTBankContactParam aParam) { return aParam.Name == "Signature"; }).Value))
                {
                    // Same lookup for "Signature"; if it is missing or empty, sig stays "".
                    sig = externalAPIContact.Params.Find(delegate(LTBankContactParam aParam) { return aParam.Name == "Signature"; }).Value;
                }

            //user data
            libr.SetUserData(user, dialog_result.Pin, sig);

            //Datum hinzufuegen
            if (req.Blob != null && req.Blob.UseBlob)
            {
                // In blob mode a set Grenztag wins over the request's start date;
                // DateTime.MinValue counts as unset.
                if (req.Blob.Grenztag > DateTime.MinValue)
                {
                    //Grenztag speichern fuer Progressbar-Berechnung
                    startDate = req.Blob.Grenztag;
                }
                else
                {
                    if (req.StartDate != null)
                        startDate = (DateTime)req.StartDate;
                }
                // In blob mode the range always ends now and the request's EndDate is ignored.
                endDate = DateTime.Now;
            }
            else
            {
                if (req.StartDate != null)
                    startDate = (DateTime)req.StartDate;

                if (req.EndDate != null)
                {
                    // Adds 24 hours so the whole end day is included, e.g. an end date at 00:00
                    // becomes 00:00 of the following day.
                    endDate = req.EndDate.Value.Add(new TimeSpan(24, 0, 0));
                }
            }
            GetBalanceResponseType soapax;

            try
            {
                // A failed balance call is swallowed here, because the movement list is still
                // fetched without a balance.
                soapax = libr.GetBalance();
            }
            catch
            {
                soapax = null;
            }

            if (soapax != null && soapax.Balance != null)
            {
                // Only Success or SuccessWithWarning acknowledgements yield a balance; any other
                // Ack leaves balance null.
                if (soapax.Ack == AckCodeType.SuccessWithWarning || soapax.Ack == AckCodeType.Success)
                {
                    // The string value is parsed by Conversions.StringToDecimal with "." passed as
                    // separator; the currency is the name of currencyID.
                    balance = new Amount(Conversions.StringToDecimal(soapax.Balance.Value, "."), soapax.Balance.currencyID.ToString());
                }
            }

            //call
            List<PaymentTransactionSearchResultType> ltType;
            List<GetTransactionDetailsResponseType> soapmovementDetailRequestType;

            try
            {
                // Created empty before the call so the library can add one detail response per
                // transaction through the ref parameter.
                soapmovementDetailRequestType = new List<GetTransactionDetailsResponseType>();

                // Errors reported by the service come back in hasError and errorMessage, not as
                // exceptions.
                ltType = libr.GetFullTransactionList(startDate, endDate, ref hasError, ref errorMessage, ref soapmovementDetailRequestType);
            }
            catch (Exception exc)
            {
                // Only an exception thrown by the list call lands here; its message becomes the
                // response message.
                Response = new AccountMovementsSpecifiedPeriodResponse();
                Response.Message = exc.Message;
                Response.TransResult = "RC_ERROR";

                libr.Dispose();

                return false;
            }

            // An empty but non-null list also counts as success and is converted.
            if (hasError == false && ltType != null)
            {
                try
                {
                    Response = ExternalAPIUtils.ConvertAccountMovementsSpecifiedPeriodResponse(ltType, soapmovementDetailRequestType);

                    // A null conversion result is treated as a failure, with its own message.
                    if (Response == null)
                    {
                        Response = new AccountMovementsSpecifiedPeriodResponse();
                        Response.Message = "Bei der Verarbeitung ist ein Fehler aufgetreten. (Umsätze konnten nicht konvertiert werden)";
                        Response.TransResult = "RC_ERROR";

                        libr.Dispose();

                        return false;
                    }

                    // The closing balance is filled only when a balance was read, booked
                    // transactions exist and the conversion left the amount null, so an amount set
                    // by the conversion is kept.
                    if (balance != null)
                        if (Response != null)
                            if (Response.BookedTransactions != null)
                            {
                                if (Response.BookedTransactions.ClosingBalance == null)
                                    Response.BookedTransactions.ClosingBalance = new Balance();

                                //Saldo kommt erst in einer zweiten Abfrage
                                //weil Umsatzliste wichtiger ist
                                if (Response.BookedTransactions.ClosingBalance.Amount == null)
                                {
                                    Response.BookedTransactions.ClosingBalance.Amount = new Amount();
                                    Response.BookedTransactions.ClosingBalance.Amount.Currency = balance.Currency;
                                    Response.BookedTransactions.ClosingBalance.Amount.Value = balance.Value;
                                    // The date is the time of this call, not a date taken from the
                                    // service.
                                    Response.BookedTransactions.ClosingBalance.Date = DateTime.Now;
                                }
                            }
                    //ProcessBookings
                    if (req.Blob != null && req.Blob.UseBlob)
                    {
                        // Reconciliation against the stored booking blob only runs when the
                        // request asks for it.
                        ltLog.Info("Execute ProcessBookings.");
                        Buchungsabgleich bookingComparision = new Buchungsabgleich();

                        // Adjusts the first response relative to the original start date before a
                        // new start date is derived from it.
                        bookingComparision.AdjustFromDate(Response, startDate);

                        // DateTime.MinValue is returned when no new start date can be derived.
                        DateTime newStartDate = bookingComparision.CreateNewFromDate(Response, startDate);

                        try
                        {
                            if (newStartDate > DateTime.MinValue)
                            {
                                // Steps back 9 days, e.g. a derived day 20 becomes day 11; AddDays
                                // throws within 9 days of MinValue, which the catch turns into
                                // startDate.
                                newStartDate = newStartDate.AddDays(-9);
                            }
                            else
                            {
                                newStartDate = startDate;
                            }
                        }
                        catch
                        {
                            newStartDate = startDate;
                        }

                        // The new start never precedes the original one, e.g. start on day 15 and
                        // derived day 11 gives day 15.
                        if (newStartDate < startDate)
                            newStartDate = startDate;

                        // Equal only when startDate is at midnight and newStartDate falls on that
                        // same day; then the first response covers everything and no second query
                        // is made.
                        if (startDate == newStartDate.Date)
                        {
                            //Blob abspeichern
                            BookingHashBlob bhashblob = bookingComparision.CreateNewBlob(Response, null, newStartDate);
                            // Built from the first response alone, without adjustment.
                            bhashblob.Methode = Abgleichmethode.OhneAdjustment;

                            //Vergleich ausgeben
                            bookingComparision.Comparision(ref Response, req.Blob);
                            // The comparison against the request's blob runs before the start
                            // balance is adjusted.
                            bookingComparision.AdjustStartBalance(Response);
                            Response.NewStartDate = newStartDate;
                            // The serialized blob and NewStartDate are returned so the caller can
                            // pass them in with the next request.
                            Response.Blob = BookingHashSerializer.Serialize(bhashblob);
                        }
                        else
                        {
                            // State for the second query from newStartDate, mirroring hasError,
                            // errorMessage and balance.
                            bool resp2_error = false;
                            string resp2_error_mess = "";
                            Amount balance2 = null;

                            try
                            {
                                GetBalanceResponseType soapax2;

                                try
                                {
                                    // Fresh balance for the second range; a failure only leaves
                                    // balance2 null.
                                    soapax2 = libr.GetBalance(); //call
                                }
                                catch
                                {
                                    soapax2 = null;
                                }

                                if (soapax2 != null && soapax2.Balance != null)
                                {
                                    if (soapax2.Ack == AckCodeType.SuccessWithWarning || soapax2.Ack == AckCodeType.Success)
                                    {
                                        balance2 = new Amount(Conversions.StringToDecimal(soapax2.Balance.Value, "."), soapax2.Balance.currencyID.ToString());
                                    }
                                }

                                List<PaymentTransactionSearchResultType> ltType2; //call

                                List<GetTransactionDetailsResponseType> soapmovementDetailRequestType2 = new List<GetTransactionDetailsResponseType>();

                                // Second fetch runs from the new start date up to now, reusing the
                                // same library and credentials.
                                ltType2 = libr.GetFullTransactionList(newStartDate, DateTime.Now, ref resp2_error, ref resp2_error_mess, ref soapmovementDetailRequestType2);

                                // On success the blob is built from both responses; otherwise only
                                // the first response is used.
                                if (resp2_error == false && ltType2 != null)
                                {
                                    AccountMovementsSpecifiedPeriodResponse Response2 = ExternalAPIUtils.ConvertAccountMovementsSpecifiedPeriodResponse(ltType2, soapmovementDetailRequestType2);

                                    if (balance2 != null)
                                        if (Response2 != null)
                                            if (Response2.BookedTransactions != null)
                                            {
                                                if (Response2.BookedTransactions.ClosingBalance == null)
                                                    Response2.BookedTransactions.ClosingBalance = new Balance();

                                                //Saldo kommt erst in einer zweiten Abfrage
                                                //weil Umsatzliste wichtiger ist

                                                if (Response2.BookedTransactions.ClosingBalance.Amount == null)
                                                {
                                                    Response2.BookedTransactions.ClosingBalance.Amount = new Amount();
                                                    Response2.BookedTransactions.ClosingBalance.Amount.Currency = balance2.Currency;
                                                    Response2.BookedTransactions.ClosingBalance.Amount.Value = balance2.Value;
                                                    Response2.BookedTransactions.ClosingBalance.Date = DateTime.Now;
                                                }
                                            }

                                    // Trims the second response relative to the new start date
                                    // before the blob is built from it.
                                    bookingComparision.AdjustFromDate(Response2, newStartDate);

                                    //Blob abspeichern
                                    BookingHashBlob bhashblob = bookingComparision.CreateNewBlob(Response, Response2, newStartDate);
                                    // Both responses feed the blob, so it is marked
                                    // OhneAdjustment.
                                    bhashblob.Methode = Abgleichmethode.OhneAdjustment;

                                    //Vergleich ausgeben
                                    bookingComparision.Comparision(ref Response, req.Blob);

                                    Response.NewStartDate = newStartDate;
                                    Response.Blob = BookingHashSerializer.Serialize(bhashblob);
                                    bookingComparision.AdjustStartBalance(Response);
                                }
                                else
                                {
                                    //Blob abspeichern
                                    BookingHashBlob bhashblob = bookingComparision.CreateNewBlob(Response, null, newStartDate);
                                    // The second query failed, so the blob comes from the first
                                    // response alone and is marked MitAdjustment.
                                    bhashblob.Methode = Abgleichmethode.MitAdjustment;

                                    //Vergleich ausgeben
                                    bookingComparision.Comparision(ref Response, req.Blob);
                                    bookingComparision.AdjustStartBalance(Response);
                                    Response.NewStartDate = newStartDate;
                                    Response.Blob = BookingHashSerializer.Serialize(bhashblob);
                                }
                            }
                            catch
                            {
                                //Blob abspeichern
                                BookingHashBlob bhashblob = bookingComparision.CreateNewBlob(Response, null, newStartDate);
                                // Any exception during the second pass falls back to the same
                                // MitAdjustment blob from the first response.
                                bhashblob.Methode = Abgleichmethode.MitAdjustment;

                                //Vergleich ausgeben
                                bookingComparision.Comparision(ref Response, req.Blob);
                                bookingComparision.AdjustStartBalance(Response);
                                Response.NewStartDate = newStartDate;
                                Response.Blob = BookingHashSerializer.Serialize(bhashblob);
                            }
                        }
                        ltLog.Info("ProcessBookings finished.");
                    }
                }
                catch (Exception exc)
                {
                    // An exception during conversion or reconciliation discards the partial
                    // response and returns an error with both lists null.
                    ltLog.Info("ExternalAPI.ConvertResponse Fehler: " + exc.Message);
                    Response = new AccountMovementsSpecifiedPeriodResponse();
                    Response.Message = "Fehler beim Verarbeiten der Rückgabewerte: " + exc.Message;
                    Response.TransResult = "RC_ERROR";
                    Response.BookedTransactions = null;
                    Response.NonBookedTransactions = null;
                    libr.Dispose();

                    return false;
                }

                // Success also clears any message the conversion may have set.
                Response.TransResult = "RC_OK";
                Response.Message = "";
                retVal = true;
                libr.Dispose();

                return retVal;
            }
            else if (hasError == true && !String.IsNullOrEmpty(errorMessage))
            {
                // The service reported an error with text; it is logged before mapping.
                ltLog.Info(errorMessage);
                Response = new AccountMovementsSpecifiedPeriodResponse();
                
                // Exact match on the service's login error text swaps in a German hint about
                // credentials and password.
                if (errorMessage == "Security header is not valid")
                {
                    Response.Message = "Fehler bei der Anmeldung. Bitte prüfen Sie ihre Benutzerdaten und das PayPal Passwort.";
                }
                else
                {
                    Response.Message = errorMessage;
                }

                Response.TransResult = "RC_ERROR";
                Response.BookedTransactions = null;
                Response.NonBookedTransactions = null;
            }
            else
            {
                // Reached when the flag is set without a message, or when the list is null without
                // an error.
                ltLog.Info("Keine Daten übertragen.");
                Response = new AccountMovementsSpecifiedPeriodResponse();
                
                if (String.IsNullOrEmpty(errorMessage))
                {
                    Response.Message = "Keine Daten übertragen.";
                }
                else
                {
                    Response.Message = errorMessage;
                }

                Response.TransResult = "RC_ERROR";
                Response.BookedTransactions = null;
                Response.NonBookedTransactions = null;
            }
            // Both error branches end here and release the library before returning false.
            libr.Dispose();

            return false;
        }
        
        #endregion Methods
    }
}
