/*
 * Holds payee-account SEPA transfer settings. The constructor copies the three inherited
 * transaction values, then the allowed purpose codes and supported data formats from the library's
 * Param block.
 */
using System.Collections;

namespace Rendazo.LetsTrade.Types.Parameter
{
	public class SEPASingRemittPayeeAcctParameter : SingRemittParameterBase
	{
		public SEPASingRemittPayeeAcctParameter(VELSAFEN.Net.FinTS.SEPA.SEPASingRemittPayeeAcct.Parameter param):base()
		{
			MaxNoOrders		= param.MaxNoOrders;
			MinNoSig		= param.MinNoSig;
			SecurityClass	= param.SecurityClass;

			// The constructor does not assign the inherited text-key list or purpose-line count,
			// so both start out null for this type.
			AllowedPurposeCodes				= param.Param.AllowedPurposeCodes;
			Supported_SEPA_DataFormats		= param.Param.Supported_SEPA_DataFormats;
		}

		private string _AllowedPurposeCodes;
		public string AllowedPurposeCodes
		{
			get{return _AllowedPurposeCodes;}
			set{_AllowedPurposeCodes = value;}
		}

		private ArrayList _Supported_SEPA_DataFormats;
		public ArrayList Supported_SEPA_DataFormats
		{
			get{return _Supported_SEPA_DataFormats;}
			set{_Supported_SEPA_DataFormats = value;}
		}
	}
}
