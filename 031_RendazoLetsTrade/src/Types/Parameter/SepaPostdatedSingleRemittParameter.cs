
/*
 * Keeps the postdated SEPA single-transfer settings. The constructor copies the three inherited
 * transaction values and the minimum and maximum lead time from
 * SubmitPostdatedSEPASingRemitt_Param. It leaves the base class's text keys and purpose-line count
 * null.
 */
namespace Rendazo.LetsTrade.Types.Parameter
{
	public class SepaPostdatedSingleRemittParameter : SingRemittParameterBase
	{
		public SepaPostdatedSingleRemittParameter(VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPASingRemitt.Parameter param)
		{
			MaxNoOrders		= param.MaxNoOrders;
			MinNoSig		= param.MinNoSig;
			SecurityClass	= param.SecurityClass;
			MaxLeadTime		= param.SubmitPostdatedSEPASingRemitt_Param.Max_LeadTime;
			MinLeadTime		= param.SubmitPostdatedSEPASingRemitt_Param.Min_LeadTime;
		}

		private int? _MaxLeadTime = null;
		public int? MaxLeadTime
		{
			get{return _MaxLeadTime;}
			set{_MaxLeadTime = value;}
		}

		private int? _MinLeadTime = null;
		public int? MinLeadTime
		{
			get{return _MinLeadTime;}
			set{_MinLeadTime = value;}
		}
	}
}
