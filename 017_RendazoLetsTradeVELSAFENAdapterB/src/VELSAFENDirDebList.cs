/*
 * Fetches the account's direct debits for a date range through the VELSAFEN FinTS DirDebList job.
 * GetParameter reports the bank's parameters for this job, or null if the bank offers none.
 * ExecuteDirDebList copies the request's start and end dates onto the job and ensures the contact
 * has a security object. It executes the job and builds the DirDebListResponse from the job's
 * results. A logger is created lazily on the first execution and kept in a field for later calls.
 */
using System;
using System.Xml.Serialization;

using Rendazo.LetsTrade.Types.Callback;
using Rendazo.LetsTrade.Types.Requests;
using Rendazo.LetsTrade.Types.Responses;
using Rendazo.LetsTrade.Types.Parameter;
using Rendazo.LetsTrade.Logging;

using Rendazo.LetsTrade.BusinessTransactions;



using Parameter = VELSAFEN.Net.FinTS.DirDebList.Parameter;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
	/// <summary>
    /// Direct debits list. 
	/// </summary>
    public class VELSAFENDirDebList : LTDirDebList
	{
        /// <summary>
        /// gets a list of all direct debits. The timespan can be chosen by entering the dates in the request package. 
        /// </summary>
        #region

        private LTLogger logger = null;
        private string TanReftobeSigned = null;
        public VELSAFENDirDebList()
            : base ()
		{
		}

        /// <summary>
        /// Null for a foreign account type, for a missing BPD segment, or when the lookup throws;
        /// otherwise the segment is wrapped as DirDebListParameter.
        /// </summary>
        public override DirDebListParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount VELSAFENAccount = Account as LTDDBACAccount;
            if (VELSAFENAccount != null)
            {
                try
                {
                    if (VELSAFENAccount.Account.FindOptimalBPDSegment(Parameter.HBCICode) != null)
                        return new DirDebListParameter(new Parameter(VELSAFENAccount.Account.FindOptimalBPDSegment(Parameter.HBCICode)));
                    else return null;
                }
                catch
                {
                    return null;
                }
            }
            else return null;
        }

        public override bool ExecuteDirDebList(LTContact contact, LTAccount account, DirDebListRequest dirDebListRequest, out DirDebListResponse Response)
        {
            bool Result = false;
            Response = null;

            // Created once per instance and reused by later executions.
            if (logger == null)
            {
                logger = new LTLogger(LTLogger.ConfiguredLoggers.LetsTradeLogger);
            }

            // Hard casts: a contact or account of another adapter type throws
            // InvalidCastException.
            LTDDBACContact VELSAFENContact = (LTDDBACContact)contact;
            LTDDBACAccount VELSAFENAccount = (LTDDBACAccount)account;

            if (VELSAFENAccount.Account == null) throw new Exception(global::b.i("SwBvAG4AdABvACAAdwB1AHIAZABlACAAbgBpAGMAaAB0ACAAZwBlAGYAdQBuAGQAZQBuAC4AIABCAGkAdAB0AGUAIABzAHkAbgBjAGgAcgBvAG4AaQBzAGkAZQByAGUAbgAgAHMAaQBlACAAZABlAG4AIABLAG8AbgB0AGEAawB0ACAAbgBlAHUALgA="));

            // Only prompts when no security object is cached on the contact; the prompt may still
            // return null.
            if (VELSAFENContact.TransactionContact.Security == null)
                VELSAFENContact.TransactionContact.Security = VELSAFENContact.TransactionContact.Contact.AuthenticateUI();

            VELSAFEN.Net.FinTS.DirDebList DirDebList = new VELSAFEN.Net.FinTS.DirDebList(VELSAFENAccount.Account);
            // The dates are passed through unchanged; any range check is left to the job and the
            // bank.
            DirDebList.StartDate = dirDebListRequest.StartDate;
            DirDebList.EndDate = dirDebListRequest.EndDate;

            bool Job = false;
            // execute DirDebListJob
            if (VELSAFENContact.TransactionContact.Security != null)
            {
                Job = DirDebList.Execute(VELSAFENContact.TransactionContact.Security);
            }
            else
            {
                // No security object: return without executing or logging.
                Response = new DirDebListResponse();
                Response.Message = global::b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = global::b.i("");
                return false;
            }

            if (Job)
            {
                try
                {
                    // The response is filled from the executed job's data. If that construction
                    // throws, an empty response is returned instead, yet the method still reports
                    // success because the job itself succeeded.
                    Response = new DirDebListResponse(DirDebList);
                }
                catch
                {
                    Response = new DirDebListResponse();
                }

                Result = true;
            }
            else
            {
                // A failed job clears the cached security so the next call asks the user to
                // authenticate again.
                Response = new DirDebListResponse();
                VELSAFENContact.TransactionContact.Security = null;
            }

            LTFuncs.LoggCustomerTransMsg(Response, DirDebList, Job);

            if (TanReftobeSigned != null)
            {
                Response.UsedTAN = TanReftobeSigned;
            }

            return Result;
        }

        #endregion

    }
}
