
/*
 * Fills the standing-order base from the library's SEPA standing-order parameter: purpose-line
 * count, lead times, allowed month and week days, period lengths and the three inherited
 * transaction values. The constructor does not assign SupportedTextKeys, so it starts out null.
 */
namespace Rendazo.LetsTrade.Types.Parameter
{
	public class SetupSEPAStandingOrderParameter : StandingOrderParameterBase
	{
		public SetupSEPAStandingOrderParameter(VELSAFEN.Net.FinTS.SEPA.SetupSEPAStandingOrder.Parameter param)
		{
			MaxNoPaymtPurposeLines		= param.Param.MaxNo_PaymtPurposeLines;
			MaxLeadTime					= param.Param.Max_LeadTime;
			MinLeadTime					= param.Param.Min_LeadTime;
			MonthDaysAvailable			= param.Param.Month_Days_Available;
			PeriodLenInMonths			= param.Param.PeriodLen_InMonths;
			PeriodLenInWeeks			= param.Param.PeriodLen_InWeeks;
			WeekDaysAvailable			= param.Param.Week_Days_Available;
			MaxNoOrders					= param.MaxNoOrders;
			MinNoSig					= param.MinNoSig;
			SecurityClass				= param.SecurityClass;
		}

	}
}
