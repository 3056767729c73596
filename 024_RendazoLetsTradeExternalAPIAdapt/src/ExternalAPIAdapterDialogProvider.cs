/*
 * Resolves the PIN for an external payment API contact, returning OK with the PIN in the out
 * result or Abort. QueryPIN first asks the host through LTCallback for a remote PIN. If there is
 * none, it uses the data vault (DatenTresor) when the vault is available, and otherwise raises
 * OnGetPin so a subscriber can supply the PIN. The static _TransactionAccount is the state shared
 * between QueryPIN and the event handlers: it is rebuilt before the event is raised, and the PIN
 * is read back from it afterwards.
 */
using System;

using Rendazo.LetsTrade.Types;
using Rendazo.LetsTrade.Types.Events;
using Rendazo.LetsTrade.Types.Callback;
using Rendazo.LetsTrade.Datentresor;

using VELSAFEN.Net;

namespace Rendazo.LetsTrade.ExternalAPIAdapter
{
    public static class ExternalAPIAdapterDialogProvider
    {
        /// <summary>
        /// Shared with OnGetPin subscribers, because RaiseGetPinEvent puts it into GetPinEventArgs
        /// and QueryPIN reads its PIN after the event. If its Bezeichnung is non-empty, it also
        /// overrides the vault entry label on the next QueryPIN call.
        /// </summary>
        public static LegacyAccountKey _TransactionAccount;
        public static LTLogger ltLog = new LTLogger(LTLogger.ConfiguredLoggers.EXTERN);

        #region event handling

        /// <summary>
        /// Copies the delegate into a local before the null check, so a handler removed between the
        /// check and the call cannot cause a null invocation. With no subscribers it still returns
        /// e.Result, whatever the args constructor leaves there.
        /// </summary>
        static LTDialogResults RaiseGetPinEvent(IntPtr hWnd, BACContact aContact)
        {

            EventHandler<GetPinEventArgs> temp = OnGetPin;

            GetPinEventArgs e = new GetPinEventArgs(hWnd, aContact, _TransactionAccount);

            if (temp != null)
                temp(null, e);

            return e.Result;
        }

        public static event EventHandler<GetPinEventArgs> OnGetPin;
        #endregion

        /// <summary>
        /// Order of sources: host remote PIN, then the vault, then the OnGetPin event. A contact
        /// the host marks as remote-controlled but gives no PIN for aborts at once, without trying
        /// the vault or the event.
        /// </summary>
        public static BACDialogResults QueryPIN(LTExternalAPIContact Contact, DTTresorEntryKey EntryKey, out DTPinTanResult pinTanResult)
        {

            VELSAFEN.Net.BACDialogResults bdr = VELSAFEN.Net.BACDialogResults.OK;

            // The out parameter must be set on every return path. The remote and event paths fill
            // only its Pin, while the vault's GetPin replaces the whole object.
            pinTanResult = new DTPinTanResult();

            if (Contact != null)
            {
                //
                // Abfrage, ob Contact in LetsTrade bekannt ist. (in AppState als Remotepin-fähig markiert wurde)
                // bRemoteControlled wird von LetsTrade bereitgestellt
                //
                Boolean bRemoteControlled = !String.IsNullOrEmpty(LTCallback.DoEventCallback(LTCallbackType.GetBankContactRemoteControlled, Contact.ContactID));

                ltLog.Info("Contact.ContactID: " + Contact.ContactID);

                //
                // RemotePin von LetsTrade abfragen (liefert alleine String zurück)
                //
                String strRemotePin = LTCallback.DoEventCallback(LTCallbackType.GetBankContactRemotePIN, Contact.ContactID);
                // A non-empty remote PIN takes priority over both the vault and the event.
                if (!String.IsNullOrEmpty(strRemotePin))
                {
                    pinTanResult.Pin = strRemotePin;
                    return BACDialogResults.OK;
                }
                else
                {
                    // Remote-controlled with no PIN means the host owns the PIN, so the call
                    // aborts instead of falling back to local sources.
                    if (bRemoteControlled)
                    {
                        return BACDialogResults.Abort;
                    }
                }
            }

            if (DatenTresor.TresorAvailable)
            {
                // A non-empty Bezeichnung from the current transaction account overrides the entry
                // key's label.
                EntryKey.Bezeichnung = _TransactionAccount == null || string.IsNullOrEmpty(_TransactionAccount.Bezeichnung) ? 
                    EntryKey.Bezeichnung : _TransactionAccount.Bezeichnung;

                Boolean bEntryExists;
                DatenTresor.TresorManager.ExistsEntry(EntryKey, out bEntryExists);

                Boolean bOpened = false;
                DatenTresor.TresorManager.IsOpen(out bOpened);
                if (bOpened)
                {
                    ltLog.Info("Tresor open.");
                }
                else
                {
                    ltLog.Info("Tresor close.");
                }

                ltLog.Info("Try to get Pin from DT");

                // True only when the vault is open and PinAvailable returns ok; a closed vault
                // counts as no PIN.
                Boolean bLoaded = false;

                //try to get the PIN from the datentresor
                if (bOpened)
                {
                    ltLog.Info("Tresor open.");
                    DTResult pinResult = DatenTresor.TresorManager.PinAvailable(EntryKey);
                    bLoaded = (pinResult == DTResult.ok);
                }
                else
                {
                    ltLog.Info("Tresor close.");
                }

                if (bLoaded)
                    ltLog.Info("PIN available.");
                else
                    ltLog.Info("PIN not available:\r\nUser input needed.");

                // With a subscriber, the user is asked through the event. Without one, the remote
                // callbacks are repeated and then the vault's GetPin is attempted anyway.
                if (bLoaded == false)
                {
                    if (OnGetPin != null)
                    {

                        // Replaces the previous account, and with it any earlier Bezeichnung, with
                        // one built from the entry key, so handlers see its bank code, account
                        // number and label. This branch uses AccessType Internet, unlike the
                        // no-vault branch.
                        _TransactionAccount = new LegacyAccountKey();
                        _TransactionAccount.AccessType = LTAccessType.Internet;
                        _TransactionAccount.Bezeichnung = EntryKey.Bezeichnung;
                        _TransactionAccount.BLZ = EntryKey.BankCode;
                        _TransactionAccount.Currency = EntryKey.Merkmal;
                        _TransactionAccount.Kontoname = EntryKey.Bezeichnung;
                        _TransactionAccount.Kontonummer = EntryKey.AccountNumber;
                        _TransactionAccount.Unterkontomerkmal = EntryKey.Merkmal;

                        if (Contact != null)
                        {
                            _TransactionAccount.KontaktID = Contact.ContactID;
                        }

                        LTDialogResults result;
                        // The PIN is taken from the static _TransactionAccount after the handlers
                        // return. Success with an empty PIN still aborts.
                        result = RaiseGetPinEvent(IntPtr.Zero, null);

                        if (result == LTDialogResults.Success && String.IsNullOrEmpty(_TransactionAccount.PIN) == false)
                        {
                            pinTanResult.Pin = _TransactionAccount.PIN;
                            // Clears the PIN from the shared static once it has been copied out,
                            // so it does not remain for later callers.
                            _TransactionAccount.PIN = String.Empty;

                            return BACDialogResults.OK;
                        }
                        else
                        {
                            return BACDialogResults.Abort;
                        }
                    }
                    else
                    {

                        if (Contact != null)
                        {
                            // Reports a bank security status to the host, using the transaction
                            // account's TransactionID, BLZ and account number and an empty text.
                            LTCallback.DoStatusEvent(
                                LTStatusEventType.BankSecurityStatus,
                                _TransactionAccount.TransactionID,
                                _TransactionAccount.BLZ,
                                _TransactionAccount.Kontonummer,
                                "");
                        }

                        // Without a Contact the remote check is skipped and the vault is tried.
                        Boolean bRemoteControlled = Contact != null && !String.IsNullOrEmpty(LTCallback.DoEventCallback(LTCallbackType.GetBankContactRemoteControlled, Contact.ContactID));

                        if (Contact != null) ltLog.Info("Contact.Name: " + Contact.ContactID);

                        //
                        // RemotePin von LetsTrade abfragen (liefert alleine String zurück)
                        //
                        String strRemotePin = Contact != null ? LTCallback.DoEventCallback(LTCallbackType.GetBankContactRemotePIN, Contact.ContactID) : null;
                        // As in the first check, a remote PIN wins and ends the call with OK.
                        if (!String.IsNullOrEmpty(strRemotePin))
                        {
                            pinTanResult = new DTPinTanResult();
                            pinTanResult.Pin = strRemotePin;
                            return BACDialogResults.OK;
                        }
                        else
                        {
                            if (bRemoteControlled)
                            {
                                return BACDialogResults.Abort;
                            }

                            //now try to get the Pin from Datentresor
                            if (DatenTresor.TresorManager.GetPin(EntryKey, out pinTanResult) != DTResult.ok)
                            {
                                // A failed vault read becomes Abort. On success, pinTanResult
                                // holds what GetPin produced and bdr stays OK.
                                bdr = BACDialogResults.Abort;
                            }
                        }
                    }
                }
                else
                {
                    //now try to get the Pin from Datentresor
                    if (DatenTresor.TresorManager.GetPin(EntryKey, out pinTanResult) != DTResult.ok)
                    {
                        // The PIN was confirmed available, but a failed read still yields Abort.
                        bdr = BACDialogResults.Abort;
                    }
                }
            }

            else
            {
                // With no vault, only the event can supply a PIN. Without a subscriber, control
                // reaches the final return with bdr still OK and an empty Pin.
                if (OnGetPin != null)
                {
                    _TransactionAccount = new LegacyAccountKey();
                    // Here AccessType is letsTradeExternalAPI, whereas the vault branch uses
                    // Internet.
                    _TransactionAccount.AccessType = LTAccessType.letsTradeExternalAPI;
                    _TransactionAccount.Bezeichnung = EntryKey.Bezeichnung;
                    _TransactionAccount.BLZ = EntryKey.BankCode;
                    _TransactionAccount.Currency = EntryKey.Merkmal;
                    _TransactionAccount.Kontoname = EntryKey.Bezeichnung;
                    _TransactionAccount.Kontonummer = EntryKey.AccountNumber;
                    _TransactionAccount.Unterkontomerkmal = EntryKey.Merkmal;

                    if (Contact != null)
                    {
                        _TransactionAccount.KontaktID = Contact.ContactID;
                    }

                    LTDialogResults result;
                    result = RaiseGetPinEvent(IntPtr.Zero, null);

                    if (result == LTDialogResults.Success && String.IsNullOrEmpty(_TransactionAccount.PIN) == false)
                    {
                        pinTanResult.Pin = _TransactionAccount.PIN;
                        _TransactionAccount.PIN = String.Empty;

                        return BACDialogResults.OK;
                    }
                    else
                    {
                        return BACDialogResults.Abort;
                    }
                }
            }

            // OK unless a vault GetPin call failed.
            return bdr;
        }
    }
}
