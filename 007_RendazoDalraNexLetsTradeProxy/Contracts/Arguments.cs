using System;

namespace Rendazo.DalraNex.LetsTrade.Constanten
{
    /// <summary>
    /// Asks the client to insert the chip card of an account; setting Cancelled aborts the running operation.
    /// </summary>
    [Serializable]
    public class InsertChipcardArgs : EventArgs
    {
        public InsertChipcardArgs(string bankCode, string accountNumber)
        {
            BankCode = bankCode;
            AccountNumber = accountNumber;
        }

        public string BankCode { get; private set; }

        public string AccountNumber { get; private set; }

        public bool Cancelled { get; set; }
    }

    /// <summary>
    /// Carries the technical database text the engine saved.
    /// </summary>
    [Serializable]
    public class TechDbEventArgs : EventArgs
    {
        public TechDbEventArgs(string techDb)
        {
            TechDb = techDb;
        }

        public string TechDb { get; private set; }
    }

    /// <summary>
    /// Account setup step 2 failed; the error report reply says why and what the user can do.
    /// </summary>
    [Serializable]
    public class AccountSetup2Exception : Exception
    {
        public AccountSetup2Exception(Types.LTErrorReportReply reply) : base(reply == null ? null : reply.Message)
        {
            Reply = reply;
        }

        public Types.LTErrorReportReply Reply { get; private set; }

        protected AccountSetup2Exception(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
