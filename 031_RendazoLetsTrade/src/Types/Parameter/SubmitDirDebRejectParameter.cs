/*
 * Holds direct debit return settings copied in the constructor: the returnable text keys and the
 * return price, plus the three inherited transaction values. The price is kept as a separate
 * currency string and a nullable decimal amount.
 */
using System.Collections;

namespace Rendazo.LetsTrade.Types.Parameter
{
	public class SubmitDirDebRejectParameter : TransactionParameter
	{
		public SubmitDirDebRejectParameter(VELSAFEN.Net.FinTS.SubmitDirDebReject.Parameter param)
		{
			ReturnableTextKey		= param.SubmitDirDebReject_Param.Returnable_TextKey;
			ReturnPriceCurrency		= param.SubmitDirDebReject_Param.ReturnPriceCurrency;
			ReturnPriceValue		= param.SubmitDirDebReject_Param.ReturnPriceValue;
			MaxNoOrders				= param.MaxNoOrders;
			MinNoSig				= param.MinNoSig;
			SecurityClass			= param.SecurityClass;
		}

		private ArrayList _ReturnableTextKey;
		public ArrayList ReturnableTextKey
		{
			get{return _ReturnableTextKey;}
			set{_ReturnableTextKey = value;}
		}

		private string _ReturnPriceCurrency = null;
		public string ReturnPriceCurrency
		{
			get{return _ReturnPriceCurrency;}
			set{_ReturnPriceCurrency=value;}
		}

		/// <summary>
		/// Kept apart from ReturnPriceCurrency, so the amount alone carries no unit and must be
		/// read together with the currency.
		/// </summary>
		private decimal? _ReturnPriceValue = null;
		public decimal? ReturnPriceValue
		{
			get{return _ReturnPriceValue;}
			set{_ReturnPriceValue = value;}
		}
	}
}
