/*
 * Holds the data gathered for one bank account from scraped web pages, for other code to read
 * back. Account number, product description and four balance values are kept as text, three flags
 * record what the account allows, and five HTML nodes keep links found on the page. The class
 * fills nothing in itself: whoever builds it sets each property and field after construction.
 */
using System.Web;
using HtmlAgilityPack;
using System.Runtime.CompilerServices;
using System.Drawing.Imaging;
using System.Drawing.Text;

namespace VELSAFEN.Web.Scraper
{
    public class AccountDetails
    {
        /// <summary>The bank's identification (country code and bank code of 1822direkt).</summary>
        public const string CreditInstituteIdentification = "280:50050201";

        private string _accountNumber;
        public string AccountNumber
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _accountNumber; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _accountNumber = value; }
        }

        private string _productDescription;
        public string ProductDescription
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _productDescription; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _productDescription = value; }
        }

        private string _balance;
        /// <summary>
        /// Stored exactly as text, not parsed, so any caller doing arithmetic must parse the value
        /// itself and cope with null when it was never set.
        /// </summary>
        public string Balance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _balance; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _balance = value; }
        }

        private string _creditLine;
        public string CreditLine
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _creditLine; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _creditLine = value; }
        }

        private string _prebookedBalance;
        /// <summary>
        /// The three values below are also raw strings. No relation such as available equals
        /// balance plus credit line is checked or enforced here.
        /// </summary>
        public string PrebookedBalance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _prebookedBalance; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _prebookedBalance = value; }
        }

        private string _availableBalance;
        public string AvailableBalance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _availableBalance; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _availableBalance = value; }
        }

        private bool _isGiro;
        /// <summary>
        /// Like the other flags, this stays false until a caller sets it, so an unset flag reads
        /// the same as an explicit no.
        /// </summary>
        public bool IsGiro
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isGiro; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _isGiro = value; }
        }

        private bool _isGetTurnoversAllowed;
        public bool IsGetTurnoversAllowed
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isGetTurnoversAllowed; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _isGetTurnoversAllowed = value; }
        }

        private bool _isDirectTransferAllowed;
        public bool IsDirectTransferAllowed
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isDirectTransferAllowed; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _isDirectTransferAllowed = value; }
        }

        /// <summary>
        /// Unlike the members above, these are public fields, not properties. They hold
        /// HtmlAgilityPack nodes and are null until assigned, so callers must check before
        /// following a link.
        /// </summary>
        public HtmlNode TransferLink;
        public HtmlNode StandingOrderLink;
        public HtmlNode SalesLink;
        public HtmlNode PostdatedTransferLink;
        public HtmlNode ReferenceAccountLink;

        /// <summary>
        /// The constructor leaves every member at its default: null strings, false flags and null
        /// nodes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AccountDetails()
        {
        }
    }
}
