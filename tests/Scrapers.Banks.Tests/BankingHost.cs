using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using VELSAFEN.Net;
using Xunit;

// The scrapers change process-wide state (HtmlAgilityPack's element flags, shared BPD lists, the thread culture): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Scrapers.Banks.Tests
{
    /// <summary>The library's TAN dialog as the user answers it: the TAN is handed on in the contact or the asked field.</summary>
    internal class TanDialog : BACDialogDataProvider
    {
        public string Tan;
        public BACChallengeResponseData Challenge;

        public override BACDialogResults QueryTAN(System.IntPtr parent, BACContact contact, BACChallengeResponseData data, BACConcreteTwoStepProcedure procedure, BACSegment order)
        {
            Challenge = data;
            contact["TAN"] = contact["TAN.response"] = Tan;
            return BACDialogResults.OK;
        }

        public override BACDialogResults QuerySecurityQuestion(System.IntPtr parent, BACContact contact, List<BACSecurityField> fields)
        {
            fields[0].Value = new BACSecureString(Tan);
            return BACDialogResults.OK;
        }
    }

    /// <summary>Plays the banking library: the user's secrets, the contact, and the accounts it keeps.</summary>
    internal static class BankingHost
    {
        public static BACSecurity Security(string id, string value)
        {
            var security = new BACSecurity();
            security.setParameter(id, value);
            return security;
        }

        /// <summary>The library keeps an account of the contact, as its account data (HIUPD) names it.</summary>
        public static void KeepAccount(BACContact contact, string accountNumber)
        {
            var upd = new BACSegment("HIUPD", 6);
            upd[BACDataElements.AccountNumber, 1] = accountNumber;
            contact.AddCustomAccount(new BACAccount(contact, upd));
        }

        /// <summary>The German banking program runs in de-DE, which the sites' amounts are written in.</summary>
        public static BACContact Contact(string userId, string bankCode)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
            return new BACContact { UserID = userId, BankCode = bankCode };
        }

        public static IEnumerable<BACSegment> Responses(BACMessage message)
        {
            foreach (BACTransaction transaction in message.Transactions)
                foreach (BACSegment segment in transaction.ResponseSegments)
                    yield return segment;
        }

        /// <summary>The return codes of a transaction's acknowledgement.</summary>
        public static List<int> Codes(BACTransaction transaction)
        {
            return new List<int>(new BACStatusSegment(transaction.Acknowledgement).StatusCodes);
        }
    }
}
