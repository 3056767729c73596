/*
 * Submits a foreign payment, given as DTAZV records, through the VELSAFEN FinTS EuroSTPPaymt job.
 * GetParameter reports the bank's parameters for this job, or null if the bank offers none.
 * ExecuteEuroSTPPaymt stamps the account's bank code into the request's first record and hands the
 * records to the job. It asks BookingDate whether the bank data yields a positive value to set as
 * DTAZVBook, then executes the job and builds the response. The logger is created before
 * BookingDate runs because BookingDate writes to it. A TanProvided handler stores any TAN reported
 * during execution so it can be attached to the response.
 */
using System;
using System.Xml.Serialization;

using Rendazo.LetsTrade.Logging;
using Rendazo.LetsTrade.Types.Callback;
using Rendazo.LetsTrade.Types.Requests;
using Rendazo.LetsTrade.Types.Responses;
using Rendazo.LetsTrade.Types.Parameter;

using Rendazo.LetsTrade.BusinessTransactions;



using Parameter = VELSAFEN.Net.FinTS.EuroSTPPaymt.Parameter;

namespace Rendazo.LetsTrade.VELSAFENAdapter.BusinessTransactions
{
	/// <summary>
	/// Summary description for VELSAFENEuroSTPPaymt.
	/// </summary>
	public class VELSAFENEuroSTPPaymt : LTEuroSTPPaymt
	{
        #region members
        /// <summary>
        /// Created on the first execution; BookingDate depends on it being non-null.
        /// </summary>
        private LTLogger logger = null;
        private string TanReftobeSigned = null;
        #endregion

        public VELSAFENEuroSTPPaymt()
            : base()
		{
		}

        /// <summary>
        /// Null for a foreign account type, for a missing BPD segment, or when the lookup throws;
        /// otherwise the segment is wrapped as EuroSTPPaymtParameter.
        /// </summary>
        public override EuroSTPPaymtParameter GetParameter(LTAccount Account)
        {
            LTDDBACAccount VELSAFENAccount = Account as LTDDBACAccount;
            if (VELSAFENAccount != null)
            {
                try
                {
                    if (VELSAFENAccount.Account.FindOptimalBPDSegment(Parameter.HBCICode) != null)
                        return new EuroSTPPaymtParameter(new Parameter(VELSAFENAccount.Account.FindOptimalBPDSegment(Parameter.HBCICode)));
                    else return null;
                }
                catch
                {
                    return null;
                }
            }
            else return null;
        }

        public override bool ExecuteEuroSTPPaymt(LTContact contact, LTAccount account, EuroSTPPaymtRequest req, out EuroSTPPaymtResponse Response)
        {
            bool Result = false;
            Response = null;

            LTDDBACContact VELSAFENContact = (LTDDBACContact)contact;
            LTDDBACAccount VELSAFENAccount = (LTDDBACAccount)account;
            // Reset before subscribing so a TAN from a previous payment is not carried into this
            // response.
            TanReftobeSigned = null;
            VELSAFENAdapter.BACDialogProvider.TanProvided += new EventHandler<TanProvidedEventArgs>(BACDialogProvider_TanProvided);

            // Must happen before BookingDate below, which logs through this field.
            if (logger == null)
            {
                logger = new LTLogger(LTLogger.ConfiguredLoggers.LetsTradeTransLogger);
            }

            if (VELSAFENAccount.Account == null) throw new Exception(global::b.i("SwBvAG4AdABvACAAdwB1AHIAZABlACAAbgBpAGMAaAB0ACAAZwBlAGYAdQBuAGQAZQBuAC4AIABCAGkAdAB0AGUAIABzAHkAbgBjAGgAcgBvAG4AaQBzAGkAZQByAGUAbgAgAHMAaQBlACAAZABlAG4AIABLAG8AbgB0AGEAawB0ACAAbgBlAHUALgA="));

            if (VELSAFENContact.TransactionContact.Security == null)
                VELSAFENContact.TransactionContact.Security = VELSAFENContact.TransactionContact.Contact.AuthenticateUI();

            VELSAFEN.Net.FinTS.EuroSTPPaymt Paymt = new VELSAFEN.Net.FinTS.EuroSTPPaymt(VELSAFENAccount.Account);
            // This writes into the caller's request object, not a copy. The DTAZV file must
            // contain at least one entry, otherwise indexing throws before anything is sent.
            req.DTAZV_DataRec.DTAZVFile[0].MyBankCode = VELSAFENAccount.BankCode;
            Paymt.DTAZV_DataRec = req.DTAZV_DataRec.DTAZVFile;
            try
            {
                // A positive result is written to DTAZVBook, while 0 leaves the job's default. Any
                // exception is only logged, and the payment still proceeds.
                int pos = BookingDate(VELSAFENContact.TransactionContact.Contact);
                if (pos > 0)
                    Paymt.DTAZVBook = pos;
            }
            catch (Exception ex)
            {
                logger.Info(ex.Message + global::b.i("IAAoAGUAMgApAA=="));
            }

            bool Job = false;
            // execute EuroSTPPaymtJob
            if (VELSAFENContact.TransactionContact.Security != null)
            {
                Job = Paymt.Execute(VELSAFENContact.TransactionContact.Security);
            }
            else
            {
                // No security object after authentication: a cancelled response is returned and
                // nothing is logged.
                Response = new EuroSTPPaymtResponse();
                Response.Message = global::b.i("UABJAE4AIABBAGIAZgByAGEAZwBlACAAYQBiAGcAZQBiAHIAbwBjAGgAZQBuAA==");
                Response.TransResult = global::b.i("UgBDAF8AVQBTAEUAUgBfAEMAQQBOAEMARQBMAEwARQBEAA==");
                return false;
            }

            if (Job)
            {
                Response = new EuroSTPPaymtResponse();
                Result = true;
            }
            else
            {               
                // A failed payment clears the cached security so the next transaction
                // re-authenticates. The event text uses the message of a freshly created response.
                Response = new EuroSTPPaymtResponse();
                VELSAFENContact.TransactionContact.Security = null;
                LTCallback.TransEvent(global::b.i("SABLAFMAVABQADoAIAA=") + Response.Message);
            }

            LTFuncs.LoggCustomerTransMsg(Response, Paymt, Job);

            // Set by BACDialogProvider_TanProvided only if a TAN was requested during Execute.
            if (TanReftobeSigned != null)
            {
                Response.UsedTAN = TanReftobeSigned;
            }

            return Result;
        }

        void BACDialogProvider_TanProvided(object sender, TanProvidedEventArgs e)
        {
            TanReftobeSigned = e.Tan;
        }

        /// <summary>
        /// Returns the value to use for DTAZVBook, or 0 when none applies. It reads a bank data
        /// segment, parses its version field and, for a version of 3 or more, parses a second
        /// field. For example, a version of "3" and a second field of "2" return 2; a version of
        /// "2" returns 0; a non-numeric version is logged and returns 0.
        /// </summary>
        private int BookingDate(VELSAFEN.Net.BACContact contact)
        {
            logger.Info(global::b.i("UAByAPwAZgBlAG4AIABvAGIAIABEAFQAQQBaAFYASABhAG4AZABiAHUAYwBoACAAbgD2AHQAaQBnAA=="));
            // Set the booking date if it is suppored 
            VELSAFEN.Net.BACSegment seg = contact.BankData.FindBest(global::b.i("SABJAFMAVABQAFMA"));
            // A null segment means the bank data holds no such entry, so the method falls through
            // and returns 0.
            bool configSupported = (seg != null) ? true : false;
            if (configSupported)
            {
                logger.Info(global::b.i("SABJAFMAVABQAFMAIABnAGUAZgB1AG4AZABlAG4ALgA="));
                int t1 = seg.FindDEGPos(global::b.i(""), 1);
                // A null version field also falls through to return 0.
                if (!seg.IsGDNull(t1, global::b.i(""), 1))
                {
                    string BPD_MaxVersion = seg.GetGDString(t1, global::b.i(""), 1);
                    logger.Info(global::b.i("") + BPD_MaxVersion);
                    try
                    {
                        int i = Convert.ToInt32(BPD_MaxVersion);
                        // Versions below 3 skip the second field entirely and the method returns
                        // 0.
                        if (i >= 3)
                        {
                            // DTAZVHandling
                            t1 = seg.FindDEGPos(global::b.i("UABhAHIAYQBtAGUAdABlAHIA"), 1);
                            // If the second field is null, control leaves the try block and the
                            // final return gives 0.
                            if (!seg.IsGDNull(t1, global::b.i("RABUAEEAWgBWAEgAYQBuAGQAYgB1AGMAaAA="), 1))
                            {
                                string BookingDateAllowedVersions = seg.GetGDString(t1, global::b.i("RABUAEEAWgBWAEgAYQBuAGQAYgB1AGMAaAA="), 1);
                                logger.Info(global::b.i("RABUAEEAWgBWAEgAYQBuAGQAYgB1AGMAaAAgAFYAZQByAHMAaQBvAG4AOgAgAA==") + BookingDateAllowedVersions);
                                // A non-numeric value here throws FormatException, which the catch
                                // below turns into a logged 0.
                                int j = Convert.ToInt32(BookingDateAllowedVersions);
                                return j;
                            }
                        }
                    }

                    catch (Exception ex)
                    {
                        // Parse failures of either field end up here, so the caller never sees
                        // them.
                        logger.Info(ex.Message + global::b.i("IAAoAGUAMQApAA=="));

                        return 0;
                    }
                }
            }
            return 0;
        }
    }
}
