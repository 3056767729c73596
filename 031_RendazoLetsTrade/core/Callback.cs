using System;
using Rendazo.LetsTrade.Types;

namespace Rendazo.LetsTrade.Types.Callback
{
    public enum LTCallbackType { GetBankContactRemoteControlled, GetBankContactRemotePIN }

    public enum LTStatusEventType { BankSecurityStatus }

    public delegate string LTEventCallbackHandler(LTCallbackType type, string value);

    public delegate void LTStatusEventHandler(LTStatusEventType type, string contactID, string bankCode, string accountNumber, string text);

    /// <summary>
    /// Calls from the engine back into the hosting client: questions (answered with a string), status and
    /// transaction messages.
    /// </summary>
    public static partial class LTCallback
    {
        public static event LTEventCallbackHandler OnEventCallback;
        public static event LTStatusEventHandler OnStatusEvent;
        public static event Action<string> OnTransEvent;

        /// <summary>
        /// The client's answer, or "" when no client listens.
        /// </summary>
        public static string DoEventCallback(LTCallbackType type, string value)
        {
            LTEventCallbackHandler handler = OnEventCallback;
            string answer = handler != null ? handler(type, value) : null;
            return answer ?? "";
        }

        public static void DoStatusEvent(LTStatusEventType type, string contactID, string bankCode, string accountNumber, string text)
        {
            LTStatusEventHandler handler = OnStatusEvent;
            if (handler != null)
                handler(type, contactID, bankCode, accountNumber, text);
        }

        public static void TransEvent(string message)
        {
            Action<string> handler = OnTransEvent;
            if (handler != null)
                handler(message);
        }
    }
}

namespace Rendazo.LetsTrade.Types.Events
{
    /// <summary>
    /// Asks the client for the PIN of a contact; the handler puts it into the contact and sets Result.
    /// </summary>
    public partial class GetPinEventArgs : EventArgs
    {
        public GetPinEventArgs(IntPtr hWnd, VELSAFEN.Net.BACContact contact, LegacyAccountKey konto)
        {
            HWnd = hWnd;
            Contact = contact;
            Konto = konto;
            Result = LTDialogResults.ltDialogNoDialogAvailable;
        }

        public IntPtr HWnd { get; private set; }
        public VELSAFEN.Net.BACContact Contact { get; set; }
        public LegacyAccountKey Konto { get; set; }
        public LTDialogResults Result { get; set; }
    }
}
