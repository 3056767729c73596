/*
 * Handles bank-protocol dialogs by building the reply segments in this class and its subclasses,
 * partly from HTML pages. Connect builds an HKIDN/HKVVB message, lets subclasses log in and fill
 * the HKVVB reply, attaches status segments and merges the returned parameter data into the
 * contact. Execute takes one order segment, finds the executing account and its BPD segment, and
 * validates the order against that segment in CheckOrderWithBPDSegment. It then dispatches by
 * segment type to a virtual Execute hook that a subclass overrides, and RowTableException
 * rejections become HIRMS status rows instead of escaping. The contact and security fields set by
 * Connect are later read by Execute, CheckQTG and Disconnect, so Connect must run first; static
 * helpers build acknowledgement segments, load BPD data from an embedded XML resource, and fill or
 * create SWIFT statements.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Reflection;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using VELSAFEN.Net.Swift;
using System.Resources;
using System.Globalization;
using System.Security.Cryptography;
using System.Collections.Generic;
using VELSAFEN.Net;
using HtmlAgilityPack;
using HtmlAgilityPackExtensions;
using System.Text.RegularExpressions;
using TableErrors;
using ParseErrors;
using ParameterInfo = VELSAFEN.Net.ParameterInfo;

namespace VELSAFEN.Web.Scraper
{
    /// <summary>
    /// HBCI generic screen scraping client
    /// </summary>
    public class BACWebScraper : HtmlWebScraper, IDialog
    {
        #region Protected fields

        /// <summary>
        /// The contact set by Connect. Execute reads its accounts and CheckQTG compares country
        /// codes against it, so Connect must have run before either is used.
        /// </summary>
        protected BACContact contact = null;
        /// <summary>
        /// Security object passed to Connect. A null value makes IsAnonymous true, which skips
        /// Login in Connect and both Logout and Reset in Disconnect.
        /// </summary>
        protected IBACSecurity security = null;

        /// <summary>Name of the form for creating or changing a scheduled transfer.</summary>
        public const string FORMAT_CREATE_OR_CHANGE_SCHEDULED_TRANSFER = "orderForm";

        /// <summary>
        /// Backing field for ParentHandle; nothing else in this class reads it.
        /// </summary>
        private IntPtr parentHandle;

        /// <summary>
        /// Runs once per application domain before the type is first used. Tools.PrepareHttpRequest
        /// is only called when no certificate validation callback is registered yet, so a callback
        /// installed earlier is not replaced here.
        /// </summary>
        static BACWebScraper()
        {
            if (ServicePointManager.ServerCertificateValidationCallback == null)
            {
                Tools.PrepareHttpRequest();
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Create a web scraper.
        /// </summary>
        public BACWebScraper()
        {
            // Both values are assigned through their types rather than through this instance.
            // Every new scraper therefore overwrites the process-wide timeout and trace flag with
            // the current BACBanking and BACMonitor settings.
            HtmlAgilityPack.HtmlWeb.Timeout = BACBanking.Timeout;
            CryptoTrace.IsScraperTraceOn = BACMonitor.IsExtendedTraceOn;
        }
        #endregion

        #region IDialog Members

        #region Methods

        /// <summary>
        /// Anonymity depends only on whether Connect received a security object, so a scraper that
        /// was never connected also reports itself as anonymous.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsAnonymous()
        {
            return security == null;
        }

        /// <summary>
        /// Hook for subclasses to fill the HKVVB transaction. Connect calls it after Login, and
        /// UpdateContactBPD merges whatever it leaves in ResponseSegments into the contact. If it
        /// sets no acknowledgement, Connect supplies the 3060/3920 default.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ProcessHKVVB(BACTransaction transHKVVB)
        {
        }

        /// <summary>
        /// Hook that Connect calls before ProcessHKVVB, and only when a security object was given;
        /// the base version does nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void Login()
        {
        }

        /// <summary>
        /// Return the parameters required to communicate with the bank
        /// </summary>
        public virtual List<ParameterInfo> Parameters
        {
            // Builds a fresh list on every read. The list holds one PIN parameter whose label,
            // length limits and character type come from BACSecurityMediaDetail for the method key
            // built below.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                List<ParameterInfo> retVal = new List<ParameterInfo>();

                string mediaDetail = ToString();
                // When the ToString text starts with the TELROTIA method name, its first 18
                // characters are dropped before the name is rebuilt with an underscore.
                if (mediaDetail.StartsWith(WebScraperPreferencesController.SECURITYMETHOD_TELROTIA))
                {
                    mediaDetail = mediaDetail.Substring(18);
                }
                // The key is the TELROTIA constant, an underscore and the possibly shortened
                // ToString text. Every BACSecurityMediaDetail lookup below uses this key.
                string securityMethod = WebScraperPreferencesController.SECURITYMETHOD_TELROTIA + "_" + mediaDetail;

                ParameterInfo globalPassword = new ParameterInfo();
                globalPassword.ID = "BACUserPIN";
                globalPassword.Name = BACSecurityMediaDetail.GetPinRequirements(securityMethod);
                // When there is no requirements text for the key, the parameter ID is used as the
                // visible name, so the label is never empty.
                if (string.IsNullOrEmpty(globalPassword.Name))
                {
                    globalPassword.Name = globalPassword.ID;
                }
                globalPassword.MinLength = BACSecurityMediaDetail.GetMinPinLength(securityMethod);
                globalPassword.MaxLength = BACSecurityMediaDetail.GetMaxPinLength(securityMethod);
                globalPassword.IsPassword = true;
                globalPassword.ShowCrypted = true;
                // The type is Numeric when the media detail reports a digits-only PIN; any false
                // result falls through to Alphanumeric.
                if (BACSecurityMediaDetail.IsPinOnlyNumeric(securityMethod))
                {
                    globalPassword.Type = ParameterType.Numeric;
                }
                else
                {
                    globalPassword.Type = ParameterType.Alphanumeric;
                }

                retVal.Add(globalPassword);

                return retVal;
            }
        }

        /// <summary>
        /// Each read loads the BPD resource into a new BACSegments, because the static RetrieveBPDs
        /// only loads when the collection it is given is empty. One TransactionInfo is made per BPD
        /// segment, in the collection's enumeration order.
        /// </summary>
        public virtual List<TransactionInfo> Transactions
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                List<TransactionInfo> retVal = new List<TransactionInfo>();

                BACSegments bpdSegments = new BACSegments();
                RetrieveBPDs(ref bpdSegments);

                foreach (BACSegment segment in bpdSegments)
                {
                    retVal.Add(new TransactionInfo(segment));
                }

                return retVal;
            }
        }

        /// <summary>
        /// Merges the response segments of the HKVVB transaction into the contact in their given
        /// order. An HIBPA clears BankData and starts it again, an HIUPA clears AccountData and
        /// becomes its UserData, each HIUPD becomes a custom account, and anything else is appended
        /// to BankData. Because of the clearing, segments appended before an HIBPA are dropped, so
        /// the order of ResponseSegments matters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static private void UpdateContactBPD(BACTransaction transaction, BACContact contact)
        {
            string strType;

            foreach (BACSegment reSegment in transaction.ResponseSegments)
            {
                strType = reSegment.Type;

                if (strType.Equals("HIBPA"))
                {
                    // BPD Version

                    contact.BankData.Clear();
                    contact.BankData.Add(reSegment);
                }
                else if (strType.Equals("HIUPA"))
                {
                    // UPD Version

                    contact.AccountData.Clear();
                    contact.AccountData.UserData = reSegment;
                }
                else if (strType.Equals("HIUPD"))
                {
                    BACAccount account = new BACAccount(contact, reSegment);

                    contact.AddCustomAccount(account);
                }
                else
                {
                    // Segments that follow the HIBPA collect here, so BankData ends up as the
                    // HIBPA followed by the remaining parameter segments.
                    contact.BankData.Add(reSegment);
                }
            }
        }

        /// <summary>
        /// Stores contact and security for later calls and builds a two-transaction message, HKIDN
        /// first and HKVVB second. It runs the login and HKVVB hooks and attaches status segments,
        /// so the caller receives a complete reply message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual BACMessage Connect(BACContact contact, IBACSecurity security)
        {
            this.contact = contact;
            this.security = security;
            BACMessage request = new BACMessage();
            BACTransaction transactionHKIDN = null;
            BACTransaction transHKVVB = null;

            try
            {
                // Both transactions are added before Login. A RowTableException raised in Login is
                // caught below and still finds transactionHKIDN set for its error acknowledgement.
                transactionHKIDN = request.AddTransaction(AssembleHKIDN(this.contact));
                transHKVVB = request.AddTransaction(AssembleHKVVB(this.contact));

                if (!IsAnonymous())
                {
                    Login();
                }

                // Set Transaction acknowledgement
                transactionHKIDN.Acknowledgement = Acknowledgement("HIRMG", "0010", "Nachricht entgegengenommen.");

                // The hook may set the HKVVB acknowledgement itself; if it does not, the default
                // below is used.
                this.ProcessHKVVB(transHKVVB);

                // Default HKVVB reply when the hook set none: two status rows, 3060 and 3920,
                // built into one HIRMS segment. The loop below looks for the 3920 row to register
                // the two-step status with the contact.
                if (transHKVVB.Acknowledgement == null)
                {
                    // Set Transaction acknowledgement
                    string[,] returnCodes = new String[2, 2];
                    returnCodes[0, 0] = "3060";
                    returnCodes[0, 1] = "Bitte beachten Sie die enthaltenen Warnungen / Hinweise.";
                    returnCodes[1, 0] = "3920";
                    returnCodes[1, 1] = "Zugelassene TAN-Verfahren für den Benutzer.";
                    transHKVVB.Acknowledgement = Acknowledgement("HIRMS", returnCodes);
                }

                // Set global acknowledgement
                request.Acknowledgement = Acknowledgement("HIRMG", "0020", "Auftrag ausgeführt.");
                // Renumbering happens after every acknowledgement segment has been added and
                // before the loop reads the transactions.
                request.RenumberSegments();

                // Only the HKVVB transaction feeds the contact's parameter data. Any transaction
                // whose acknowledgement carries status 3920 is handed to the contact as its
                // two-step status segment; when the default reply above is used, HKVVB qualifies.
                foreach (BACTransaction transaction in request.Transactions)
                {
                    if (transaction.OrderSegment.Type == "HKVVB")
                    {
                        UpdateContactBPD(transaction, this.contact);
                    }

                    if (transaction.Acknowledgement != null)
                    {
                        BACStatusSegment statusSegment = new BACStatusSegment(transaction.Acknowledgement);
                        if (statusSegment.SeekStatusCode(3920))
                        {
                            this.contact.SetTwoStepTransactionStatusSegment(statusSegment);
                        }
                    }
                }
            }
            catch (RowTableException tableEx)
            {
                // A RowTableException does not escape Connect. Its rows become the HKIDN status,
                // the message gets 9100, and the partly built request is returned normally. The
                // HKVVB data is then not merged into the contact, because the merge loop sits
                // inside the try.
                if (transactionHKIDN != null)
                {
                    transactionHKIDN.Acknowledgement = Acknowledgement("HIRMS", tableEx.Rows());
                }

                request.Acknowledgement = Acknowledgement("HIRMG", "9100", "Übertragungsfehler.");
            }
            catch (ParseException parseEx)
            {
                // Parse failures are rethrown as a BACException that wraps the original message
                // and keeps the original as the inner exception. For example, a message x becomes
                // "http error(x)".
                string errorDescription = string.Format("http error({0})", parseEx.Message);
                BACException bacEx = new BACException(errorDescription, parseEx);
                throw bacEx;
            }
            catch (System.Net.WebException) { throw; }
            catch (Exception ex)
            {
                // The clause above rethrows WebException without tracing. Every other exception is
                // traced at error level here and rethrown unchanged.
                BACMonitor.Trace(BACMonitorTraceLevel.Error, "", ex);
                throw;
            }

            return request;
        }

        /// <summary>
        /// The virtual Execute hooks that throw NotImplementedException in this class are the
        /// per-type extension points that Execute dispatches to; a subclass overrides the ones its
        /// bank supports. A type left unimplemented reaches Execute's general catch, which traces
        /// and rethrows it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ExecuteHKUEB(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Builds one response segment per HTML node matched by the LONGXPATH entry of an embedded
        /// resource named after the namespace and the order type. For example, order type HKSAL
        /// gives a resource name ending in ".LexisStrings.HKSAL" and response segments of type
        /// HISAL with the order's version.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ExecuteHKSAL(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction, bool fAllAccounts)
        {
            // Only the invariant-culture resource set is read, because tryParents is false.
            ResourceManager resourceManager = new ResourceManager(GetType().Namespace + ".LexisStrings." + transaction.OrderSegment.Type, Assembly.GetExecutingAssembly());
            ResourceSet resourceSet = resourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, false);
            // currentDoc is the inherited current HTML document, and the query runs against its
            // document node.
            HtmlNodeCollection longNodes = currentDoc.DocumentNode.SelectNodes(resourceSet.GetString("LONGXPATH"));

            foreach (var doc in longNodes)
            {
                // Create a new response segment
                BACSegment segmentHKKAZ = new BACSegment("HI" + transaction.OrderSegment.Type.Substring(2), transaction.OrderSegment.Version);

                // Specify segment format
                BACSyntax syntax = new BACSyntax();
                BACSyntaxSegment syntaxSegment = syntax.FindSegment(segmentHKKAZ.Type, segmentHKKAZ.Version);
                int nRemain = 0;
                string prefix = null;
                // Walks the syntax description of the response segment. A DataElementGroup element
                // sets a prefix and a count equal to its MinLength, and that many following
                // elements are named "prefix:name" before the prefix is dropped. For example,
                // group G with MinLength 2 followed by A, B and C traces "G:A", "G:B" and then
                // "C".
                foreach (BACSyntaxElement se in syntaxSegment.SyntaxElements)
                {
                    BACFormatType format = se.Format;
                    if (format == BACFormatType.DataElementGroup)
                    {
                        nRemain = se.MinLength;
                        prefix = se.Name;
                    }
                    else
                    {
                        string name = se.Name;
                        if (!string.IsNullOrEmpty(prefix))
                        {
                            name = prefix + ":" + name;
                        }
                        BACMonitor.Trace(BACMonitorTraceLevel.VeryDetailed, "Looking for " + name);
                        // A group with MinLength 0 leaves nRemain at 0, so its prefix stays on all
                        // later elements until the next group replaces it.
                        if (nRemain > 0)
                        {
                            if (--nRemain == 0)
                            {
                                prefix = null;
                            }
                        }
                    }
                }

                // Add segment
                transaction.ResponseSegments.Add(segmentHKKAZ);
            }

        }

        /// <summary>
        /// Looks up only the first entry of names. Further entries are ignored, and an empty array
        /// throws IndexOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static private BACSyntaxElement BySyntaxElementName(string[] names, BACSyntaxSegment syntaxSegment)
        {
            return syntaxSegment.SyntaxElements.FindElementByName(names[0]);
        }

        /// <summary>
        /// Receives the dates resolved by Execute, where a missing date arrives as
        /// DateTime.MinValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ExecuteHKKAZ(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction, bool fAllAccounts, DateTime startDate, DateTime endDate)
        {
            throw new NotImplementedException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ExecuteHKWPD(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            throw new NotImplementedException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ExecuteHKTUE(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            throw new NotImplementedException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ExecuteHKDAB(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            throw new NotImplementedException();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ExecuteHKDAE(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            throw new NotImplementedException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ExecuteHKDAN(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            throw new NotImplementedException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ExecuteHKDAL(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            throw new NotImplementedException();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ExecuteHKKDM(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            throw new NotImplementedException();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ExecuteHKAUB(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            throw new NotImplementedException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ExecuteHKCCS(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            throw new NotImplementedException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ExecuteHKKAU(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            throw new NotImplementedException();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ExecuteHKEKA(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            throw new NotImplementedException();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ExecuteHKQTG(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Validates an order against the bank's BPD segment before execution. Verify runs first,
        /// then type-specific rules throw RowTableException with a status code and text, which
        /// Execute turns into HIRMS rows. Types that are not listed, and listed types with an empty
        /// case, pass without further checks. HKEKA, HKQTG and HKDAN also run CheckQTG.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckOrderWithBPDSegment(BACSegment order, BACSegment bpdSegment)
        {
            // Compare
            bpdSegment.Verify();

            switch (order.Type)
            {
                // The order dates are read as nullable. In C# a comparison with a missing dateFrom
                // is false, so every dateFrom rule is skipped when the order has none, while a
                // missing valid-until date defaults to today.
                case "HKAUB":
                    {
                        // Valid until (2.6)
                        DateTime dateValidUntil = (DateTime?)order[BACDataElementsTypes.BISDATE, 1] ?? DateTime.Today;

                        // Date from (2.6.1)
                        DateTime? dateFrom = (DateTime?)order[BACDataElementsTypes.BISDATEONLY, 1];

                        // Check that date from is not later than valid until
                        if (dateFrom > dateValidUntil)
                        {
                            throw
                                new RowTableException(
                                DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointOne__BAC,
                                DD__BAC_External2.StatusText__BAC.BusinessLogicErrorOrOrderRejectedBecauseOfBusinessReasons__BAC
                                );
                        }

                        // Check date valid until (2.6)
                        if (dateValidUntil > DateTime.Today)
                        {
                            throw
                                new RowTableException(
                                DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointZero__BAC,
                                DD__BAC_External2.StatusText__BAC.BusinessLogicErrorOrOrderRejectedBecauseOfBusinessReasons__BAC
                                );
                        }

                        // Check that date from does not lie in the future
                        if (dateFrom > DateTime.Today)
                        {
                            throw
                                new RowTableException(
                                DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointOne__BAC,
                                DD__BAC_External2.StatusText__BAC.BusinessLogicErrorOrOrderRejectedBecauseOfBusinessReasons__BAC
                                );
                        }

                        // Check that date from is in a valid range
                        int? maxDaysBack = (int?)bpdSegment[BACDataElementsTypes.BISSINGLEMAXDAYSBACK, BACDataElementsTypes.BISSINGLEMAXDAYSBACKGroup];
                        // Both the BPD limit and the order date must be present for this check.
                        // For example, with maxDaysBack 30 a dateFrom 31 days before today is
                        // rejected, and one 30 days before today passes.
                        if (maxDaysBack.HasValue && dateFrom.HasValue)
                        {
                            if (dateFrom < DateTime.Today.AddDays(-maxDaysBack.Value))
                            {
                                throw
                                    new RowTableException(
                                    DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointTwoPointTwo__BAC,
                                    "BIS-SINGLEMAXDAYSBACK " + maxDaysBack + " days back is smaller than Date To (2.6.2): "
                                    );
                            }
                        }

                        // Check that a repetition is allowed
                        bool? repeatAllowed = (bool?)bpdSegment[BACDataElementsTypes.BISrepeatAllowed, BACDataElementsTypes.BISrepeatAllowedGroup];
                        // Only an explicit false in the BPD rejects a repetition count; a missing
                        // BPD flag lets it through.
                        int? repeatCount = (int?)order[BACDataElementsTypes.BISrepeatCount, 1];
                        if (repeatCount.HasValue)
                        {
                            if (repeatAllowed == false)
                            {
                                throw
                                    new RowTableException(
                                    DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointFour__BAC,
                                    DD__BAC_External2.StatusText__BAC.NotSupportedBecauseOfSystemPolicy__BAC
                                    );
                            }
                        }

                        // Is due all (2.6.8) Ja^Nein
                        bool? blnIsDueAll = (bool?)bpdSegment[BACDataElementsTypes.BISisdueAll, BACDataElementsTypes.BISisdueAllGroup];

                        // Check that Is due all is supported (2.6.8)
                        if (((bool?)order[BACDataElementsTypes.BISisdueAllTo, 1] ?? false) == true)
                        {
                            // Once the order sets the is-due-all flag, the order is rejected
                            // either way. It gets the not-supported text when the BPD flag is
                            // false, and the date-from text below otherwise.
                            if (blnIsDueAll == false)
                            {
                                throw
                                    new RowTableException(
                                    DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointSix__BAC,
                                    "BIS_is_fällig_alles not supported (Is due all (2.6.8)"
                                    );
                            }

                            throw
                                new RowTableException(
                                DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointSix__BAC,
                                "Date from (2.6.1) not supported because of Is due all (2.6.8)"
                                );
                        }
                    }
                    break;

                // Unlike HKAUB, the next execution date is mandatory here and must be today or
                // later. Both BPD day limits are unboxed as int, so the BPD segment must carry
                // them.
                case "HKEKA":
                    {
                        // Next execution date
                        DateTime? nextSettlementDate = (DateTime?)order[BACDataElementsTypes.BISDATEONLY, 1];

                        // Next execution date is required
                        if (nextSettlementDate == null)
                        {
                            throw
                                new RowTableException(
                                DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointOne__BAC,
                                DD__BAC_External2.StatusText__BAC.BusinessLogicErrorOrOrderRejectedBecauseOfBusinessReasons__BAC
                                );
                        }

                        // Next execution date must not lie in the past
                        if (nextSettlementDate < DateTime.Today)
                        {
                            throw
                                new RowTableException(
                                DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointOne__BAC,
                                DD__BAC_External2.StatusText__BAC.BusinessLogicErrorOrOrderRejectedBecauseOfBusinessReasons__BAC
                                );
                        }

                        // Days between today and the next execution date must be in a valid range
                        int nBisLiqMintage = (int)bpdSegment[BACDataElementsTypes.BISLiqMintage, BACDataElementsTypes.BISLiqMintageGroup];
                        int mmcSPAMaxIntervalDays = (int)bpdSegment[BACDataElementsTypes.BISMMCSPAMaxIntervalDays, BACDataElementsTypes.BISMMCSPAMaxIntervalDaysGroup];

                        // The difference counts whole days from today. For example, with a minimum
                        // of 2 and a maximum of 30, a date 1 day ahead fails the minimum, a date
                        // 31 days ahead fails the maximum, and anything from 2 to 30 days goes on
                        // to CheckQTG.
                        TimeSpan nextSettlementDiff = nextSettlementDate.Value.Subtract(DateTime.Today);
                        if (nextSettlementDiff.Days > mmcSPAMaxIntervalDays)
                        {
                            throw
                                new RowTableException(
                                DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointTwoPointFive__BAC,
                                "MaxIntervalDays " + mmcSPAMaxIntervalDays + " days from today to nächsterZeitpunkt is {1} smaller than Date To (2.4.2): " + " not supported"
                                );
                        }
                        if (nextSettlementDiff.Days < nBisLiqMintage)
                        {
                            throw
                                new RowTableException(
                                DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointOnePointEight__BAC,
                                "MinInterval " + nBisLiqMintage + " days from today to nächsterZeitpunkt is {1} smaller than Date To (2.4.2): " + " not supported"
                                );
                        }

                        // CheckQTG also checks the order's text lines, end marker and bank
                        // countries.
                        CheckQTG(order, bpdSegment);
                        return;
                    }

                case "HKQTG":
                    {
                        CheckQTG(order, bpdSegment);
                        return;
                    }
                case "HKSPA":
                    break;

                case "HKTUE":
                    {
                        // Contains a list of accounts?
                        string strKonten = "";
                        // Joins up to eight target IDs read from groups "1" to "8", stopping at
                        // the first missing one. When at least one exists, the order's investment
                        // ID, converted to a string, must occur in the joined text as a
                        // String.Contains test, or the order is rejected.
                        for (int count = 1; count < 9; ++count)
                        {
                            string strKonto = (string)bpdSegment[BACDataElementsTypes.SEPAtargetID, "" + count];
                            if (strKonto == null)
                                break; // Do not scan beyond 8th account
                            strKonten = strKonten + strKonto;
                        }
                        // The account of the order belongs to the list of accounts allowed in the BPD segment?
                        if ("" != strKonten && !strKonten.Contains((Convert.ToString(order[BACDataElementsTypes.SEPAinvestmentID, 1]))))
                        {
                            // Account not in list
                            throw
                            new RowTableException(
                            DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointTwo__BAC,
                            DD__BAC_External2.StatusText__BAC.NotSupportedBecauseOfSystemPolicy__BAC
                            );
                        }

                        // Check that Wertpapiersammelüberweisung is supported (2.9.1)
                        bool blnWertpapiersammelueberweisung =
                            (bool)bpdSegment[BACDataElementsTypes.BPDWertpapiersammelueberweisung, BACDataElementsTypes.BPDWertpapiersammelueberweisungGroup];
                        // The three BPD flags are unboxed as bool, so the BPD segment must carry
                        // each of them. A disabled collective or single transfer rejects an order
                        // that fills the matching element, while an enabled Ertragsgutschrift
                        // instead requires the participant element.
                        if (blnWertpapiersammelueberweisung == false && order[BACDataElementsTypes.SEPAamount, 1] != null)
                        {
                            throw
                                new RowTableException(
                                DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointFour__BAC,
                                DD__BAC_External2.StatusText__BAC.NotSupportedBecauseOfSystemPolicy__BAC
                                );
                        }

                        // Check that Einzelüberweisung ist supported (2.9.2)
                        bool blnEinzelueberweisung =
                            (bool)bpdSegment[BACDataElementsTypes.BPDEinzelueberweisung, BACDataElementsTypes.BPDEinzelueberweisungGroup];
                        if (blnEinzelueberweisung == false && order[BACDataElementsTypes.SEPAsinglePayment, 1] != null)
                        {
                            throw
                                new RowTableException(
                                DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointFour__BAC,
                                DD__BAC_External2.StatusText__BAC.NotSupportedBecauseOfSystemPolicy__BAC
                                );
                        }

                        // Check that Ertragsgutschrift ist supported (2.9.3)
                        bool blnErtragsgutschrift =
                            (bool)bpdSegment[BACDataElementsTypes.BPDErtragsgutschrift, BACDataElementsTypes.BPDErtragsgutschriftGroup];

                        if (blnErtragsgutschrift == true && order[BACDataElementsTypes.SEPAparticipant, 1] == null)
                        {
                            throw
                                new RowTableException(
                                DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointFour__BAC,
                                DD__BAC_External2.StatusText__BAC.NotSupportedBecauseOfSystemPolicy__BAC
                                );
                        }
                    }
                    break;

                case "HKSPL":
                    break;

                case "HKKAU":
                    break;

                case "HKDAN":
                    {
                        CheckQTG(order, bpdSegment);
                        return;
                    }

                case "HKDAL":
                    break;

                // Uses the same date and day-limit rules as HKAUB. Here, however, repeatAllowed is
                // unboxed as a non-nullable bool, so the BPD segment must carry it.
                case "HKDAE":
                    {
                        // Valid until (2.7)
                        DateTime dateValidUntil = (DateTime?)order[BACDataElementsTypes.BISDATE, 1] ?? DateTime.Today;

                        // Date from (2.7.1)
                        DateTime? dateFrom = (DateTime?)order[BACDataElementsTypes.BISDATEONLY, 1];

                        // Check that date from is not later than valid until
                        if (dateFrom > dateValidUntil)
                        {
                            throw
                                new RowTableException(
                                DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointOne__BAC,
                                DD__BAC_External2.StatusText__BAC.BusinessLogicErrorOrOrderRejectedBecauseOfBusinessReasons__BAC
                                );
                        }

                        // Check date valid until (2.7)
                        if (dateValidUntil > DateTime.Today)
                        {
                            throw
                                new RowTableException(
                                DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointZero__BAC,
                                DD__BAC_External2.StatusText__BAC.BusinessLogicErrorOrOrderRejectedBecauseOfBusinessReasons__BAC
                                );
                        }

                        // Check that date from does not lie in the future
                        if (dateFrom > DateTime.Today)
                        {
                            throw
                                new RowTableException(
                                DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointOne__BAC,
                                DD__BAC_External2.StatusText__BAC.BusinessLogicErrorOrOrderRejectedBecauseOfBusinessReasons__BAC
                                );
                        }

                        // Check date from (2.7.1)
                        int? maxDaysBack = (int?)bpdSegment[BACDataElementsTypes.BISSINGLEMAXDAYSBACK, BACDataElementsTypes.BISSINGLEMAXDAYSBACKGroup];
                        if (maxDaysBack.HasValue && dateFrom.HasValue)
                        {
                            if (dateFrom < DateTime.Today.AddDays(-maxDaysBack.Value))
                            {
                                throw
                                        new RowTableException(
                                        DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointTwoPointTwo__BAC,
                                        "BIS_Einzel_Max_Tage_zurueck " + maxDaysBack + " days back is smaller than Date From (2.7.1): "
                                        );
                            }
                        }

                        // Check that a repetition is allowed
                        bool repeatAllowed = (bool)bpdSegment[BACDataElementsTypes.BISrepeatAllowed, BACDataElementsTypes.BISrepeatAllowedGroup];
                        int? repeatCount = (int?)order[BACDataElementsTypes.BISrepeatCount, 1];
                        if (repeatCount.HasValue && !repeatAllowed)
                        {
                            throw
                                new RowTableException(
                                DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointFour__BAC,
                                DD__BAC_External2.StatusText__BAC.NotSupportedBecauseOfSystemPolicy__BAC
                                );
                        }
                    }
                    break;

                case "HKKDM":
                    break;

                // Only the repetition rule applies. As in HKAUB, a missing BPD flag does not block
                // a repetition count.
                case "HKCCS":
                    {
                        // Check that a repetition is allowed
                        bool? repeatAllowed = (bool?)bpdSegment[BACDataElementsTypes.BISrepeatAllowed, BACDataElementsTypes.BISrepeatAllowedGroup];
                        int? repeatCount = (int?)order[BACDataElementsTypes.BISrepeatCount, 1];
                        if (repeatCount.HasValue)
                        {
                            if (repeatAllowed == false)
                            {
                                throw
                                    new RowTableException(
                                    DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointFour__BAC,
                                    DD__BAC_External2.StatusText__BAC.NotSupportedBecauseOfSystemPolicy__BAC
                                    );
                            }
                        }
                    }
                    break;

                case "HKKAZ":
                    break;
            }
        }

        /// <summary>
        /// Reads the four fields of one bank. The element names get the given prefix while the
        /// group IDs stay the same, so the primary and secondary bank differ only by prefix.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BankRecord ReadBankRecord(BACSegment segment, string prefix)
        {
            BankRecord record = new BankRecord();
            record.Identifier = (string)segment[prefix + BACDataElementsTypes.BankIdentifier, BACDataElementsTypes.BankIdentifierGroup];
            record.Description = (string)segment[prefix + BACDataElementsTypes.BankDescription, BACDataElementsTypes.BankDescriptionGroup];
            record.CountryCode = (string)segment[prefix + BACDataElementsTypes.BankCountryCode, BACDataElementsTypes.BankCountryCodeGroup];
            record.Address = (string)segment[prefix + BACDataElementsTypes.BankAddress, BACDataElementsTypes.BankAddressGroup];
            return record;
        }

        /// <summary>
        /// Builds a BpdRecord from the segment passed in; CheckQTG passes the order segment, so
        /// these are the order's values. Language, profile and end marker come from group 1, and
        /// Limit is unboxed as decimal, so it must be present.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BpdRecord ReadBpdRecord(BACSegment segment, int maxLines)
        {
            BpdRecord record = default(BpdRecord);
            record.PrimaryBank = ReadBankRecord(segment, BACDataElementsTypes.PrimaryBankPrefix);
            record.SecondaryBank = ReadBankRecord(segment, BACDataElementsTypes.SecondaryBankPrefix);
            record.Language = (string)segment[BACDataElementsTypes.Language, 1];
            record.CommunicationProfile = (string)segment[BACDataElementsTypes.CommunicationProfile, 1];
            record.Limit = (decimal)segment[BACDataElementsTypes.Limit, BACDataElementsTypes.LimitGroup];
            record.Remark = (string)segment[BACDataElementsTypes.Remark, BACDataElementsTypes.RemarkGroup];
            record.EndMarker = (string)segment[BACDataElementsTypes.EndMarker, 1];
            record.Lines = new List<string>();

            // Collect the lines, skipping empty lines at the end
            string line = null;
            bool skipping = true;
            for (int index = 99; index >= 1; index--)
            {
                line = (string)segment[BACDataElementsTypes.TextLines, BACDataElementsTypes.TextLine + index.ToString()];
                if (line != null && line.Length > 0)
                {
                    skipping = false;
                }
                if (!skipping)
                {
                    record.Lines.Insert(0, line);
                }
            }

            // The count includes the empty lines that were kept, so in the example above a BPD
            // maximum of 2 rejects the order.
            if (record.Lines.Count > maxLines)
            {
                throw new RowTableException(
                    DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointTwo__BAC,
                    "More than " + maxLines.ToString() + " lines not supported");
            }

            return record;
        }

        /// <summary>
        /// Shared check for HKEKA, HKQTG and HKDAN. The order's line count must not exceed the BPD
        /// MaxLines value, its end marker must appear among the BPD end markers, both banks must be
        /// in the contact's country, and the secondary bank needs an address.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckQTG(BACSegment order, BACSegment bpdSegment)
        {
            BpdRecord record = ReadBpdRecord(order, (int)bpdSegment[BACDataElementsTypes.MaxLines, BACDataElementsTypes.MaxLinesGroup]);

            // The end marker must be one of the markers allowed in the BPD segment
            for (int index = 1; index < 100; index++)
            {
                // Markers are read from index 1 upwards, and a missing entry reached before any
                // match means the order's marker is not allowed. A null order marker is compared
                // by value with ==, so it matches no marker that is present.
                string endMarker = (string)bpdSegment[BACDataElementsTypes.EndMarkers, BACDataElementsTypes.EndMarkerIndex + index];
                if (endMarker == null)
                {
                    throw new RowTableException(
                        DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointTwo__BAC,
                        DD__BAC_External2.StatusText__BAC.NotSupportedBecauseOfSystemPolicy__BAC);
                }
                if (record.EndMarker == endMarker)
                {
                    break;
                }
            }

            // Both banks must be in the country of the contact
            if (int.Parse(record.SecondaryBank.CountryCode) != contact.CountryCode || int.Parse(record.PrimaryBank.CountryCode) != contact.CountryCode)
            {
                // int.Parse runs on both country codes before this throw. A missing or non-numeric
                // code throws ArgumentNullException or FormatException instead of a
                // RowTableException, and Execute traces and rethrows it rather than turning it
                // into a status row.
                throw new RowTableException(
                    DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointTwo__BAC,
                    DD__BAC_External2.StatusText__BAC.NotSupportedBecauseOfSystemPolicy__BAC);
            }

            // The address of the secondary bank is required
            if (string.IsNullOrEmpty(record.SecondaryBank.Address))
            {
                throw new RowTableException(
                    DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointTwo__BAC,
                    DD__BAC_External2.StatusText__BAC.BusinessLogicErrorOrOrderRejectedBecauseOfBusinessReasons__BAC);
            }
        }

        /// <summary>
        /// Execute an order
        /// </summary>
        /// <param name="segment">Segment to be executed</param>
        /// <returns>BACMessage</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual BACMessage Execute(BACSegment segment)
        {
            BACMessage request = new BACMessage();
            BACTransaction transaction = request.AddTransaction(segment);

            // Each call builds one message with one transaction. The acknowledgement defaults to
            // 0020, but the HKSAL, HKKAZ, HKWPD and HKDAB branches switch it to 9999 before
            // running, so when their hook sets no acknowledgement the transaction is answered with
            // 9999.
            string[,] returnCode = new String[,] { { "0020", "Auftrag ausgeführt." } };
            string[,] returnError = new String[,] { { "9999", "Order execution failed!" } };
            BACAccount executingAccount;
            BACSegment bpdSegment;
            try
            {
                // The account lookup and the BPD lookup each reject with their own status code.
                // The BPD segment chosen here is the one every check and hook below receives.
                executingAccount = this.contact.GetExecutingAccount(segment);
                if (executingAccount == null)
                {
                    throw new RowTableException(
                        DD__BAC_External2.StatusCode__BAC.ErrorPointZeroPointSevenPointNine__BAC,
                        DD__BAC_External2.StatusText__BAC.Cancel__BAC,
                        "Executing account not found!");
                }

                bpdSegment = null;
                bpdSegment = executingAccount.FindOptimalBPDSegment(segment.Type);
                if (bpdSegment == null)
                {
                    throw new RowTableException(
                        DD__BAC_External2.StatusCode__BAC.ErrorPointOneZeroZeroPointSevenPointNine__BAC,
                        "NO TASK LEVEL BPD found!",
                        "7.9 Stornointervall überschritten");
                }
                // Check bpdSegment
                CheckOrderWithBPDSegment(transaction.OrderSegment, bpdSegment);

                // Validation has already run at this point, so an order rejected there never
                // reaches a hook. fAllAccounts is only read for HKSAL and HKKAZ: HKSAL unboxes it
                // as bool and needs the element, while HKKAZ treats a missing value as false.
                bool fAllAccounts = false;
                switch (segment.Type)
                {
                    case "HKSAL":
                        // Use lists of returncodes.
                        returnCode = returnError;

                        // Check arguments
                        fAllAccounts = (bool)transaction.OrderSegment[BACDataElementsTypes.BISisAllAccounts, 1];
                        // Run with all accounts
                        ExecuteHKSAL(bpdSegment, executingAccount, transaction, fAllAccounts);

                        break;

                    // Missing from or to dates become DateTime.MinValue, which FillStatement
                    // treats as an open start or end.
                    case "HKKAZ":
                        {
                            // Use lists of returncodes.
                            returnCode = returnError;

                            // Check arguments
                            DateTime startDate = (DateTime?)transaction.OrderSegment[BACDataElementsTypes.BISFROMDATE, 1] ?? DateTime.MinValue;
                            DateTime endDate = (DateTime?)transaction.OrderSegment[BACDataElementsTypes.BISTODATE, 1] ?? DateTime.MinValue;

                            // Only one account?
                            fAllAccounts = (bool?)transaction.OrderSegment[BACDataElementsTypes.BISisAllAccounts, 1] ?? false;

                            // Run with all accounts or only with selected account
                            ExecuteHKKAZ(bpdSegment, executingAccount, transaction, fAllAccounts, startDate, endDate);
                            break;
                        }

                    case "HKWPD":
                        {
                            // Use lists of returncodes.
                            returnCode = returnError;

                            ExecuteHKWPD(bpdSegment, executingAccount, transaction);

                            break;
                        }

                    case "HKUEB":
                        {
                            ExecuteHKUEB(bpdSegment, executingAccount, transaction);
                            break;
                        }

                    case "HKTUE":
                        {
                            ExecuteHKTUE(bpdSegment, executingAccount, transaction);
                            break;
                        }

                    case "HKDAB":
                        {
                            // Use lists of returncodes.
                            returnCode = returnError;

                            // Execute transaction
                            ExecuteHKDAB(bpdSegment, executingAccount, transaction);

                            // Setup a default order id in case the account has no support of order Ids
                            int nSegmentCount = 0;
                            // After the hook runs, every response segment without an order number
                            // gets one from GenerateOrderId, built from that segment's own
                            // content.
                            foreach (BACSegment sgmOrder in transaction.ResponseSegments)
                            {
                                if (string.IsNullOrEmpty((string)sgmOrder[BACDataElementsTypes.OrderNo_IBAN, 1]))
                                {
                                    sgmOrder[BACDataElementsTypes.OrderNo_IBAN, 1] = GenerateOrderId(sgmOrder);
                                }
                                nSegmentCount++;
                            }

                            break;
                        }
                    case "HKDAE":
                        {
                            // Check the execution date against the order
                            string strExecutionDate = (string)transaction.OrderSegment[BACDataElementsTypes.OBJWIDDate, BACDataElementsTypes.OBJWIDDateGroup];
                            // The execution date string is parsed into an OrderDateSpec, and
                            // unsupported specs are rejected first. Type "15" then needs the
                            // parameter to equal the spec's day, and type "11" reads the parameter
                            // as a DayOfWeek value, with 0 for Sunday and 1 for Monday. Any other
                            // type skips this check.
                            OrderDateSpec dateSpec = OrderDateSpec.Parse(strExecutionDate);
                            int nExecutonDateParameter = (int)transaction.OrderSegment[BACDataElementsTypes.OBJWIDint1, BACDataElementsTypes.OBJWIDint1Group];
                            string strExecutionDateType = (string)transaction.OrderSegment[BACDataElementsTypes.OBJWIDtyp, BACDataElementsTypes.OBJWIDtypGroup];
                            if (dateSpec.IsUnsupported())
                            {
                                throw new RowTableException(
                                     DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointTwo__BAC,
                                     "Weekdate token (11) not supported");
                            }
                            else if (strExecutionDateType == "15")
                            {
                                if (nExecutonDateParameter != dateSpec.Day)
                                {
                                    throw new RowTableException(
                                        DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointTwo__BAC,
                                        "ExecutonDateParameter");
                                }
                            }
                            else if (strExecutionDateType == "11")
                            {
                                // For example, parameter 3 becomes DayOfWeek.Wednesday and must
                                // match the weekday the spec yields.
                                DayOfWeek dayOfWeek = (DayOfWeek)nExecutonDateParameter;
                                if (dayOfWeek != dateSpec.GetDayOfWeek())
                                {
                                    throw new RowTableException(
                                        DD__BAC_External2.StatusCode__BAC.BPointZeroPointSixPointTwo__BAC,
                                        "Ausführungszeitpunkt_ZW Mode not supported");
                                }
                            }

                            // Execute transaction
                            ExecuteHKDAE(bpdSegment, executingAccount, transaction);

                            break;
                        }
                    case "HKDAN":
                        {
                            // Execute transaction
                            ExecuteHKDAN(bpdSegment, executingAccount, transaction);

                            break;
                        }
                    case "HKDAL":
                        {
                            // Execute transaction
                            ExecuteHKDAL(bpdSegment, executingAccount, transaction);

                            break;
                        }
                    case "HKKDM":
                        {
                            // Execute transaction
                            ExecuteHKKDM(bpdSegment, executingAccount, transaction);

                            break;
                        }
                    case "HKAUB":
                        {
                            // Execute transaction
                            ExecuteHKAUB(bpdSegment, executingAccount, transaction);

                            break;
                        }
                    case "HKCCS":
                        {
                            // Execute transaction
                            ExecuteHKCCS(bpdSegment, executingAccount, transaction);

                            break;
                        }

                    case "HKKAU":
                        {
                            // Execute transaction
                            ExecuteHKKAU(bpdSegment, executingAccount, transaction);

                            break;
                        }
                    case "HKEKA":
                        {
                            // Execute transaction
                            ExecuteHKEKA(bpdSegment, executingAccount, transaction);

                            break;
                        }
                    case "HKQTG":
                        {

                            // Execute transaction
                            ExecuteHKQTG(bpdSegment, executingAccount, transaction);

                            break;
                        }

                    case "DKKKS":
                        {
                            // Execute transaction
                            ExecuteDKKKS(bpdSegment, executingAccount, transaction);

                            break;
                        }
                    case "DKKKU":
                        {
                            // Check arguments
                            DateTime startDate = (DateTime?)transaction.OrderSegment[BACDataElementsTypes.BISFROMDATE, 1] ?? DateTime.MinValue;
                            DateTime endDate = (DateTime?)transaction.OrderSegment[BACDataElementsTypes.BISTODATE, 1] ?? DateTime.MinValue;

                            // Execute transaction
                            ExecuteDKKKU(bpdSegment, executingAccount, transaction, startDate, endDate);

                            break;
                        }
                    case "DKBUM":
                        {
                            // Execute transaction
                            ExecuteDKBUM(bpdSegment, executingAccount, transaction);

                            break;
                        }
                    case "DKBKU":
                        {
                            // Execute transaction
                            ExecuteDKBKU(bpdSegment, executingAccount, transaction);

                            break;
                        }

                    case "DKBKD":
                        {
                            // Execute transaction
                            ExecuteDKBKD(bpdSegment, executingAccount, transaction);

                            break;
                        }

                    case "HKSPA":
                        {

                            ExecuteHKSPA(bpdSegment, executingAccount, transaction);
                            break;
                        }

                    // Unknown types throw NotImplementedException, which the general catch below
                    // traces and rethrows.
                    default:
                        {
                            throw new NotImplementedException();
                        }
                }
                // Hooks may set their own acknowledgement; the default or error code is used only
                // when none was set.
                if (transaction.Acknowledgement == null)
                    // Set transaction acknowledgement
                    transaction.Acknowledgement = Acknowledgement("HIRMS", returnCode);
            }
            catch (RowTableException hbciEx)
            {
                // A rejection whose current code starts with "3" is merged with the transaction's
                // own code, unless some row already starts with "0". For example, HKUEB with rows
                // {3040, "x"} gives {0020, "Auftrag ausgeführt."} followed by {3040, "x"}. When
                // the HKSAL hook raised it, the first row is 9999 instead, since returnCode was
                // switched before the call. Any other code uses the rows unchanged.
                if (hbciEx.CurrentName()[0] == '3')
                {
                    bool fError = false;
                    for (int i = 0; i < hbciEx.Rows().GetLength(0); i++)
                    {
                        if (hbciEx.Rows()[i, 0][0] == '0')
                        {
                            fError = true;
                            break;
                        }
                    }
                    if (fError)
                    {
                        transaction.Acknowledgement = Acknowledgement("HIRMS", hbciEx.Rows());
                    }
                    else
                    {
                        // The new table has one extra row and at least two columns, so the code
                        // and text fit even when the exception rows have fewer columns.
                        string[,] newResponse = new String[hbciEx.Rows().GetLength(0) + 1, Math.Max(2, hbciEx.Rows().GetLength(1))];
                        newResponse[0, 0] = returnCode[0, 0];
                        newResponse[0, 1] = returnCode[0, 1];
                        for (int i = 0; i < hbciEx.Rows().GetLength(0); i++)
                        {
                            for (int j = 0; j < hbciEx.Rows().GetLength(1); j++)
                            {
                                newResponse[i + 1, j] = hbciEx.Rows()[i, j];
                            }
                        }
                        transaction.Acknowledgement = Acknowledgement("HIRMS", newResponse);
                    }
                }
                else
                {
                    transaction.Acknowledgement = Acknowledgement("HIRMS", hbciEx.Rows());
                }
            }
            catch (ParseException parseEx)
            {
                string errorDescription = string.Format("http error({0})", parseEx.Message);
                BACException bacEx = new BACException(errorDescription, parseEx);
                throw bacEx;
            }
            catch (Exception ex)
            {
                // Unlike Connect, this method does not single out WebException, so it is traced
                // here too before being rethrown.
                BACMonitor.Trace(BACMonitorTraceLevel.Error, string.Format("Generic error {0}=>{1} ", ex.GetType().Name, ex.Message), ex);
                throw;
            }

            // The message acknowledgement comes from the evaluated status of the whole request:
            // below 3000, below 9000, or 9000 and above each map to one fixed code and text.
            BACEvaluateResult evaluateResult = request.Evaluate();
            if (evaluateResult.GetStatusCode() < 3000)
            {
                request.Acknowledgement = Acknowledgement("HIRMG", "0010", "Nachricht entgegengenommen.");
            }
            else if (evaluateResult.GetStatusCode() < 9000)
            {
                request.Acknowledgement = Acknowledgement("HIRMG", "3060", "Bitte beachten Sie die enthaltenen Warnungen / Hinweise.");
            }
            else
            {
                request.Acknowledgement = Acknowledgement("HIRMG", "9010", "Local error.");
            }
            return request;
        }

        /// <summary>
        /// Answers an account list request with one HISPA segment of version 1 holding a numbered
        /// set of elements for each account of the contact. Element names get the index 1, 2 and so
        /// on appended, and all use group "1". The IBAN comes from BlzInfo.GenerateIBAN with the
        /// account's bank code and number, and the BIC from FindBIC on that IBAN; the flag FindBIC
        /// returns by reference is not read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ExecuteHKSPA(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            BlzInfo blzInfo = new BlzInfo();
            BACSegment accountList = new BACSegment("HISPA", 1);
            int index = 1;

            foreach (BACAccount acc in executingAccount.Contact.Accounts)
            {
                accountList[BACDataElementsTypes.AccountNo + index, "1"] = "1234567890";
                string IBAN = blzInfo.GenerateIBAN("276", acc.BankCode, acc.AccountNumber, null, null);
                bool dummyBool = false;
                string bic = blzInfo.FindBIC(IBAN, ref dummyBool);
                accountList[BACDataElementsTypes.depotaccountHUR + index, "1"] = bic;
                accountList[BACDataElementsTypes.IBAN + index, "1"] = IBAN;
                accountList[BACDataElementsTypes.AccountChecksum + index, "1"] = acc.AccountNumber;
                accountList[BACDataElementsTypes.SubAccountNo + index, "1"] = acc.SubAccountNumber;
                accountList[BACDataElementsTypes.CountryCode + index, "1"] = acc.CountryCode;
                accountList[BACDataElementsTypes.BankCode + index, "1"] = acc.BankCode;
                index++;
            }

            transaction.ResponseSegments.Add(accountList);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ExecuteDKKKU(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction, DateTime startDate, DateTime endDate)
        {
            throw new NotImplementedException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ExecuteDKKKS(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            throw new NotImplementedException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ExecuteDKBUM(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            throw new NotImplementedException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ExecuteDKBKU(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            throw new NotImplementedException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ExecuteDKBKD(BACSegment bpdSegment, BACAccount executingAccount, BACTransaction transaction)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Hook that Disconnect calls with the scraper itself as argument; the base version does
        /// nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void Logout(Object scraper)
        {
        }

        /// <summary>
        /// Anonymous scrapers skip both steps. Reset runs in finally, so the scraper is reset even
        /// when Logout throws, and that exception still reaches the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Disconnect()
        {
            if (!IsAnonymous())
            {
                try
                {
                    this.Logout(this);
                }
                finally
                {
                    this.Reset();
                }
            }
        }
        #endregion

        #endregion

        #region Protected methods

        /// <summary>
        /// Builds a single-code status segment of the given type with version 0. Tags whose name
        /// does not start with b, i or u are removed. The tags left, such as b, i and u but also br
        /// or ul, are then replaced by one space per run. For example,
        /// "A&lt;p&gt;B&lt;/p&gt;C&lt;br&gt;D" becomes "ABC D". The text is split by
        /// Utilities.WrapText at width 80, and each piece gets its own numbered row with the same
        /// code, up to 99 rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static BACSegment Acknowledgement(string type, string code, string text)
        {
            BACSegment segment = new BACSegment(type, 0);
            text = Regex.Replace(text, @"(?i)<(?!(/?b|/?i|/?u))[^>]*>", string.Empty);

            text = Regex.Replace(text, @"(?:</?[A-Za-z][^>]*>)+", " ");

            string[] lines = Utilities.WrapText(text, 80);

            for (int i = 0; i < lines.Length && i < 99; i++)
            {
                // Row keys are the emptyString constant followed by the row number, starting at 1.
                // The code and text go into the ReturnCode and ReturnTextKeyOptional groups of
                // that row.
                string key = BACDataElementsTypes.emptyString + Convert.ToString(i + 1);

                segment[key, BACDataElementsTypes.ReturnCode] = code;
                segment[key, BACDataElementsTypes.ReturnTextKeyOptional] = lines[i];
            }

            return segment;
        }

        /// <summary>
        /// Multi-row variant in which each table row supplies a code in column 0 and a text in
        /// column 1, and rows with a null code are skipped. The wrapped lines of all rows share one
        /// running row counter that stops before 99. At most 98 rows are written, one fewer than
        /// the single-code overload allows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static BACSegment Acknowledgement(string type, string[,] response)
        {
            BACSegment segment = new BACSegment(type, 0);
            int i = 0;
            int nLine = 1;
            for (; i < response.GetLength(0); i++)
            {
                if (response[i, 0] != null)
                {
                    string code = response[i, 0];
                    string text = response[i, 1];
                    text = Regex.Replace(text, @"(?i)<(?!(/?b|/?i|/?u))[^>]*>", string.Empty);

                    text = Regex.Replace(text, @"(?:</?[A-Za-z][^>]*>)+", " ");

                    string[] lines = Utilities.WrapText(text, 80);

                    for (int k = 0; k < lines.Length && nLine < 99; k++, nLine++)
                    {
                        string key = BACDataElementsTypes.emptyString + Convert.ToString(nLine);
                        segment[key, BACDataElementsTypes.ReturnCode] = code;
                        segment[key, BACDataElementsTypes.ReturnTextKeyOptional] = lines[k];

                        // Columns 2 to 11 are cleaned like the text, cut to 35 characters, and
                        // copied into groups "nd1" to "nd10" of every wrapped line of that row.
                        // Columns from 12 on are ignored.
                        for (int j = 2; j < response.GetLength(1); j++)
                        {
                            if (response[i, j] != null && j < 12)
                            {
                                string text2 = response[i, j];

                                text2 = Regex.Replace(text2, @"(?i)<(?!(/?b|/?i|/?u))[^>]*>", string.Empty);

                                text2 = Regex.Replace(text2, @"(?:</?[A-Za-z][^>]*>)+", " ");
                                segment[key, "nd" + Convert.ToString(j - 1)] =
                                    (text2.Length > 35) ? text2.Substring(0, 35) : text2;
                            }
                        }
                    }
                }
            }

            return segment;
        }

        /// <summary>
        /// Used to retrieve the bank parameter data from bpd segement in the xml resources
        /// </summary>
        /// <param name="scraperType">Type of scraper</param>
        /// <param name="bpdSegments">Segment collection where the result is stored</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static public void RetrieveBPDs(Type scraperType, ref BACSegments bpdSegments)
        {
            // Locks on the collection, so callers sharing one collection load it only once, and a
            // non-empty collection is left untouched. The resource is looked up in the assembly
            // containing this code under the runtime type's full name plus ".BPD.xml", so each
            // subclass needs its own embedded resource there. A missing resource throws
            // IOException.
            lock (bpdSegments)
            {
                if (bpdSegments.Count == 0)
                {
                    Stream str =
                        Assembly.GetExecutingAssembly().
                        GetManifestResourceStream(scraperType.FullName + ".BPD.xml");
                    if (str == null)
                    {
                        throw new IOException("Read BPD Parameters failed.");
                    }
                    bpdSegments.Load(str);
                }
            }
        }

        /// <summary>
        /// Used to retrieve the bank parameter data from bpd segement in the xml resources
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RetrieveBPDs(ref BACSegments bpdSegments)
        {
            // Passes the runtime type, so a subclass instance reads the subclass's resource.
            BACWebScraper.RetrieveBPDs(this.GetType(), ref bpdSegments);
        }

        /// <summary>
        /// Builds a version 3 HIUPA segment carrying the contact's user ID and the same two fixed
        /// system identifiers that HKIDN uses.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static BACSegment AssembleHIUPA(BACContact contact)
        {
            BACSegment userSegment = new BACSegment("HIUPA", 3);
            userSegment[BACDataElementsTypes.UserID, 1] = contact.UserID;
            userSegment[BACDataElementsTypes.USPUserSystemID, 1] = BACDataElementsTypes.WebController;
            userSegment[BACDataElementsTypes.USPsystemID, 1] = BACDataElementsTypes.USPsystemIdentifier;
            return userSegment;
        }


        /// <summary>
        /// Builds a version 2 HKIDN segment from the contact's country and bank code plus fixed
        /// system identifiers; Connect places it first in the dialog message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static BACSegment AssembleHKIDN(BACContact contact)
        {

            BACSegment segmentHKIDN = new BACSegment("HKIDN", 2);
            segmentHKIDN[BACDataElementsTypes.CountryCode, BACDataElementsTypes.CountryCodeDefault] = contact.CountryCode;
            segmentHKIDN[BACDataElementsTypes.BankCode, BACDataElementsTypes.BankCodeDefault] = contact.BankCode;
            segmentHKIDN[BACDataElementsTypes.USPUserSystemID, 1] = BACDataElementsTypes.WebController;
            segmentHKIDN[BACDataElementsTypes.USPsystemID, 1] = BACDataElementsTypes.USPsystemIdentifier;
            segmentHKIDN[BACDataElementsTypes.USPCustomerSystemID, 1] = BACDataElementsTypes.UnknownSystemId;
            return segmentHKIDN;
        }

        /// <summary>
        /// Builds a version 3 HKVVB segment reporting the BPD and UPD versions the contact already
        /// holds, or 0 when it holds none. It also sends dialog language 0 and this assembly's name
        /// and version. BankData is checked for null but AccountData is dereferenced directly, so
        /// the contact must have AccountData.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static BACSegment AssembleHKVVB(BACContact contact)
        {
            BACSegment segment = new BACSegment("HKVVB", 3);
            segment[BACDataElementsTypes.BPDVersion, 1] = contact.BankData == null ? 0 : contact.BankData.Version;
            segment[BACDataElementsTypes.UPDVersion, 1] = contact.AccountData.UserData == null ? 0 : contact.AccountData.UserData.Version;
            segment[BACDataElementsTypes.DialogLanguage, 1] = 0;
            AssemblyName aName = Assembly.GetExecutingAssembly().GetName();
            segment[BACDataElementsTypes.ProductName, 1] = aName.Name;
            string strVersion = aName.Version.ToString();

            // Max 5 Stellen
            if (strVersion.Length > 5)
            {
                strVersion = strVersion.Replace(".", "");
                if (strVersion.Length > 5)
                {
                    // Trim to 5 characters
                    strVersion = strVersion.Substring(0, 5);
                }
                segment[BACDataElementsTypes.ProductVersion, 1] = strVersion;
            }
            else
            {
                segment[BACDataElementsTypes.ProductVersion, 1] = strVersion;
            }
            return segment;
        }


        /// <summary>
        /// Serializes the segment through BACDataObject and formats the hash code of that text with
        /// the HashCodeToStringFormat constant. Equal text gives an equal id within one process,
        /// and different segments can share an id because the hash is 32 bits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static string GenerateOrderId(BACSegment segment)
        {
            BACDataObject bacDO = new BACDataObject();
            bacDO.ReadFromObject(segment);
            return bacDO.GetString().GetHashCode().ToString(BACDataElementsTypes.HashCodeToStringFormat);
        }



        /// <summary>
        /// Compares two segments element by element using the rows of comparisonList, where column
        /// 0 is the element name and column 1 the group. It returns false at the first difference
        /// and true when all rows match. value2 is cast to the type of value1, so both must hold
        /// the same type, and only string, decimal, DateTime, bool and int are handled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static bool EqualsSegment(BACSegment segment1, BACSegment segment2, object[,] comparisonList)
        {
            // Compare segment 1 and segment 2.
            for (int i = 0; i < comparisonList.GetLength(0); i++)
            {
                object value1 = segment1[comparisonList[i, 0], comparisonList[i, 1]];

                object value2 = segment2[comparisonList[i, 0], comparisonList[i, 1]];

                // Two nulls count as equal only when the element exists in segment1; otherwise
                // ArgumentException is thrown. When only value1 is null, no type test matches and
                // the unsupported-type branch throws.
                if (value1 == null && value2 == null)
                {
                    if (!segment1.Exists(comparisonList[i, 0].ToString(), comparisonList[i, 1].ToString()))
                    {
                        throw new ArgumentException();
                    }
                }
                else if (value1 is string)
                {
                    if ((string)value1 != (string)value2)
                    {
                        return false;
                    }
                }
                else if (value1 is decimal)
                {
                    if ((decimal)value1 != (decimal)value2)
                    {
                        return false;
                    }
                }
                else if (value1 is DateTime)
                {
                    if ((DateTime)value1 != (DateTime)value2)
                    {
                        return false;
                    }
                }
                else if (value1 is bool)
                {
                    if ((bool)value1 != (bool)value2)
                    {
                        return false;
                    }
                }
                else if (value1 is int)
                {
                    if ((int)value1 != (int)value2)
                    {
                        return false;
                    }
                }
                else
                {
                    // Unsupported data type
                    BACMonitor.Trace(BACMonitorTraceLevel.Error, "Unsupported data type");
                    throw new ArgumentException();
                }
            }

            return true;
        }

        /// <summary>
        /// Starts the opening balance at the current closing balance and removes amounts from it.
        /// Lines on or after startDate are subtracted from the opening balance. Those up to endDate
        /// are added to the statement, and later ones are also subtracted from the closing balance.
        /// For example, with closing 100, lines day1 +10, day3 +20 and day5 +5, start day2 and end
        /// day4: opening becomes 75, closing 95, the line of 20 is kept, the opening date is day1
        /// and the closing date is day3.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static void FillStatement(IEnumerable<BACSwiftStatementLine> statementLines, BACSwiftStatement statement, DateTime startDate, DateTime endDate)
        {
            // MinValue as end date means no upper limit. startDate MinValue needs no such mapping,
            // because every entry date is on or after it.
            if (endDate == DateTime.MinValue)
            {
                endDate = DateTime.MaxValue;
            }

            statement.OpeningBalanceAmount = statement.ClosingBalanceAmount;
            statement.OpeningBalanceCurrencyCode = statement.ClosingBalanceCurrencyCode;

            //
            // Loop through all the lines in the statement.
            // Back up the opening balance over all items that are later than the opening balance.
            // Keep track of the closing balance for all line items
            foreach (BACSwiftStatementLine line in statementLines)
            {
                if (line.EntryDate >= startDate)
                {
                    statement.OpeningBalanceAmount -= line.Amount;

                    if (line.EntryDate <= endDate)
                    {
                        statement.StatementLines.Add(line);
                        statement.ClosingBalanceDate = line.EntryDate;
                    }
                    else
                    {
                        statement.ClosingBalanceAmount -= line.Amount;
                    }
                }
                else
                {
                    // Lines before startDate only move the opening date; when there are several,
                    // the last one enumerated wins.
                    statement.OpeningBalanceDate = line.EntryDate;
                }
            }

            // Fill in some defaults if the data is not known.
            if (statement.OpeningBalanceDate == DateTime.MinValue)
            {
                // An opening date at MinValue here means no line came before startDate. An open
                // start then uses the day before the first kept line, or today when no line was
                // kept; a given start uses startDate itself.
                if (startDate == DateTime.MinValue)
                {
                    if (statement.StatementLines.Count == 0)
                    {
                        statement.OpeningBalanceDate = DateTime.Today;
                    }
                    else
                    {
                        statement.OpeningBalanceDate = statement.StatementLines[0].EntryDate.AddDays(-1);
                    }
                }
                else
                {
                    statement.OpeningBalanceDate = startDate;
                }
            }

            if (statement.ClosingBalanceDate == DateTime.MinValue)
            {
                // The closing date fallback mirrors the opening one: an open end uses the last
                // kept line's date or today, and a given end uses endDate.
                if (endDate == DateTime.MaxValue)
                {
                    if (statement.StatementLines.Count == 0)
                    {
                        statement.ClosingBalanceDate = DateTime.Today;
                    }
                    else
                    {
                        statement.ClosingBalanceDate = statement.StatementLines[statement.StatementLines.Count - 1].EntryDate;
                    }
                }
                else
                {
                    statement.ClosingBalanceDate = endDate;
                }
            }
        }

        /// <summary>
        /// Builds a zero-balance statement for an account. The account identifier is the IBAN
        /// prefix plus the account number when no bank code is set, and otherwise the bank code, a
        /// slash and the account number. Both balances use the account currency and the same
        /// DateTime.Now timestamp, which includes the time of day.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BACSwiftStatement CreateEmptyStatement(BACAccount account)
        {
            BACSwiftStatement emptyStatement = new BACSwiftStatement();
            emptyStatement.TransactionReferenceNumber = DEFAULT_TRANSACTION_REFERENCE_NUMBER;
            if (string.IsNullOrEmpty(account.BankCode))
            { // If the account has only an IBAN then that number is used
                emptyStatement.AccountIdentificationCode = BACDataElementsTypes.IbanAccountPrefix + account.AccountNumber;
            }
            else
            {
                emptyStatement.AccountIdentificationCode = account.BankCode + "/" + account.AccountNumber;
            }
            emptyStatement.StatementNumber = DEFAULT_STATEMENT_NUMBER;
            emptyStatement.OpeningBalanceAmount = 0;
            emptyStatement.OpeningBalanceCurrencyCode = account.Currency;
            emptyStatement.OpeningBalanceDate = DateTime.Now;
            emptyStatement.ClosingBalanceAmount = emptyStatement.OpeningBalanceAmount;
            emptyStatement.ClosingBalanceCurrencyCode = account.Currency;
            emptyStatement.ClosingBalanceDate = emptyStatement.OpeningBalanceDate;

            return emptyStatement;
        }

        /// <summary>
        /// Delegates to BACMonitor with this scraper's LogId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected string GetTraceHeader()
        {
            return BACMonitor.GetTraceHeader(LogId);
        }
        #endregion

        #region IDialog Members
        /// <summary>
        /// Window handle of the parent window for the "Banking setup wizard" dialog
        /// </summary>
        public IntPtr ParentHandle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return parentHandle; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { parentHandle = value; }
        }

        /// <summary>
        /// Transport object allows us to connect to the bank server to allow SSL Proxy et al
        /// </summary>
        public BACTransportItem TransportItem
        {
            // Reads and writes the m_aTransport field directly.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_aTransport; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_aTransport = value; }
        }
        #endregion

        #region Private classes

        /// <summary>
        /// A value type, so ReadBankRecord returns a copy. The four strings may be null when the
        /// segment lacks the element.
        /// </summary>
        private struct BankRecord
        {
            public string Identifier;
            public string Description;
            public string CountryCode;
            public string Address;
        }

        /// <summary>
        /// A value type filled by ReadBpdRecord. Copies share the same Lines list, because List is
        /// a reference type.
        /// </summary>
        private struct BpdRecord
        {
            public BankRecord PrimaryBank;
            public BankRecord SecondaryBank;
            public string Language;
            public string CommunicationProfile;
            public decimal Limit;
            public string Remark;
            public string EndMarker;
            public List<string> Lines;
        }

        #endregion
    }
}
