using System.Collections;

namespace Rendazo.LetsTrade.Types.Parameter {
    /// <summary>
    /// Settings for international remittances where no declaration of purpose is needed. The
    /// country list is kept in the bank's raw form.
    /// </summary>
    public class InternationalRemittNonNotifyParameter : TransactionParameter {
        /// <summary>
        ///Description Banknode = 1.2:392
        /// Expansion path Banknode = 1.2:393
        /// 
        /// ISO country code2
        /// without declaration of the purpose
        /// limit:country specific amount limit
        /// 
        /// List of <CountryCode 2> *45+ <limit>*15 supported by the
        /// bank.
		/// 
        /// Example: NL10000,00BE5000,00 means that the Netherlands
        /// 10,000.00 EUR and Belgium to EUR 5000,00.
        /// </summary>
        public ArrayList CountryInfo_Wo_Decl;

        /// <summary>
        ///Description Banknode = 1.2:393D
        /// Expansion path Banknode = 1.2:393D
        /// 
        /// IBAN instead of account number and bank code
        /// possible.
        /// </summary>
        public bool? IBAN_Possible;

        /// <summary>
        /// Country entries are left unparsed. With the format in the field comment, "NL10000,00"
        /// would read as the Netherlands with a limit of 10,000.00. A null IBAN flag means the bank
        /// did not say.
        /// </summary>
        public InternationalRemittNonNotifyParameter(VELSAFEN.Net.FinTS.InternationalRemittNonNotify.Parameter param) {
            CountryInfo_Wo_Decl = param.InternationalRemittNonNotify_Param.CountryInfo_Wo_Decl;
            IBAN_Possible = param.InternationalRemittNonNotify_Param.IBAN_Possible;
            MaxNoOrders = param.MaxNoOrders;
            MinNoSig = param.MinNoSig;
            SecurityClass = param.SecurityClass;
        }
    }
}
