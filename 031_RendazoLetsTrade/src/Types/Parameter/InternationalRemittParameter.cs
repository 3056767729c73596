
namespace Rendazo.LetsTrade.Types.Parameter {
    /// <summary>
    /// Settings for international remittances. The bank may send several nested parameter blocks,
    /// but only the first is used.
    /// </summary>
    public class InternationalRemittParameter : TransactionParameter {
        /// <summary>
        ///Description Banknode = 1.1:389.25
        /// Expansion path Banknode = 1.1:389.25 1.2:389.25
        /// AllowedKeys
        /// List of text keys, which the bank accepts.
        /// </summary>
        public string AllowedKeys;

        /// <summary>
        ///Description Banknode = 1.2:390.17
        /// Expansion path Banknode = 1.1:390.17 1.2:390.17
        /// 
        /// Code list for possible payment types. If the bank do
        /// not provide a single payment orders with several
        /// payments of this list are possible, then the response
        /// code without corresponding is 3076 <. Separator>. The
        /// user must in this case orders in several individual
        /// payment instructions sent.
        /// </summary>
        public string AllowedPaymentTypes;

        /// <summary>
        ///Description Banknode = 1.2:387.5
        /// Expansion path Banknode = 1.1:387.5 1.2:387.5
        /// 
        /// From the announcement limit for remittances in foreign
        /// currency to a declaration of the purpose is mandatory.
        /// </summary>
        public decimal? AnnounceBorderAmount;

        /// <summary>
        ///Description Banknode = 1.2:387.11
        /// Expansion path Banknode = 1.1:387.11 1.2:387.11
        /// 
        /// DTAZV books
        /// 
        /// The bank acts as intermediaries between the company,
        /// with a corresponding EDV payment agreement concluded,
        /// and the Central Bank Giro. This allows the formatted as
        /// elements can be sent to the central bank via the bank
        /// of the customer. If the customer wants to send this
        /// items returns via the server, which enter into bookings
        /// as the UTA Book, the bank responds with the maximum
        /// number of items as DTAZV books / year.
        /// </summary>
        public int? DTAZVBook;

        /// <summary>
        ///Description Banknode = 1.1:390.26
        /// Expansion path Banknode = 1.1:390.26 1.2:390.26
        /// 
        /// Maximum number of keys per transfer request (see
        /// Beschreibung DTAus Kapitel V.6.1)
        /// 
        /// Procedure-dependent, see description Banknode
        /// </summary>
        public int? MaxKeys;

        /// <summary>
        ///Description Banknode = 1.1:390.23
        /// Expansion path Banknode = 1.1:390.23 1.2:390.23
        /// 
        /// Maximum No of Trecs
        /// 
        /// uncertain of procedure; see description Banknode.
        /// </summary>
        public int? MaxNo_Trecs;

        /// <summary>
        ///Description Banknode = 1.1:387.15
        /// Expansion path Banknode = 1.1:387.15 1.2:387.15
        /// 
        /// Depending on the technical possibilities or legal
        /// requirements, only certain forms of transfer or DTA
        /// types can be performed.
        /// 
        /// Code list of formats / types of support for the bank
        /// (See Description DTAus Chapter V.6.)
        /// </summary>
        public string SupportedTypes;

        /// <summary>
        /// Only the first nested block is read, and any later blocks are ignored. If the array is
        /// empty, every nested field stays null. The order, signature and security settings are
        /// still copied in either case.
        /// </summary>
        public InternationalRemittParameter(VELSAFEN.Net.FinTS.InternationalRemitt.Parameter param) {
            if (param.InternationalRemitt_Param.Length > 0) {
                AllowedKeys = param.InternationalRemitt_Param[0].AllowedKeys;
                AllowedPaymentTypes = param.InternationalRemitt_Param[0].AllowPaymentTypes;
                AnnounceBorderAmount = param.InternationalRemitt_Param[0].AnnounceBorderAmount;
                DTAZVBook = param.InternationalRemitt_Param[0].DTAZVBook;
                MaxKeys = param.InternationalRemitt_Param[0].MaxKeys;
                MaxNo_Trecs = param.InternationalRemitt_Param[0].MaxNo_Trecs;
                SupportedTypes = param.InternationalRemitt_Param[0].SupportedTypes;
            }
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }
}
