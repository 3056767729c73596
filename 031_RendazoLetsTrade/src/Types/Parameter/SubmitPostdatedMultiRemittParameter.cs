
/*
 * Keeps the lead-time limits for postdated multiple transfers, declared in this class rather than
 * in MultiRemittParameterBase. The constructor copies them from SubmitPostdatedMultRemitt_Param,
 * along with the three inherited transaction values from the library parameter.
 */
namespace Rendazo.LetsTrade.Types.Parameter
{
	/// <summary>
	/// Parameter for SubmitPostdatedMultiRemitt.
	/// </summary>
	public class SubmitPostdatedMultiRemittParameter : MultiRemittParameterBase
	{
		public SubmitPostdatedMultiRemittParameter(VELSAFEN.Net.FinTS.SubmitPostdatedMultRemitt.Parameter param)
		{
			MaxLeadTime		= param.SubmitPostdatedMultRemitt_Param.Max_LeadTime;
			MinLeadTime		= param.SubmitPostdatedMultRemitt_Param.Min_LeadTime;
			MaxNoOrders		= param.MaxNoOrders;
			MinNoSig		= param.MinNoSig;
			SecurityClass	= param.SecurityClass;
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
