
/*
 * Fills all eight members of the standing-order base from the library's SetupStandingOrder_Param
 * block, then sets the three inherited transaction values. The allowed days and period lengths are
 * held as strings and stored as received; this class does not split them into individual numbers.
 */
namespace Rendazo.LetsTrade.Types.Parameter
{
	/// <summary>
	/// Paramter for SetupStandingOrder.
	/// </summary>
	public class SetupStandingOrderParameter : StandingOrderParameterBase
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public SetupStandingOrderParameter(VELSAFEN.Net.FinTS.SetupStandingOrder.Parameter param)
		{
			SupportedTextKeys			= param.SetupStandingOrder_Param.Supported_TextKeys;
			MaxNoPaymtPurposeLines		= param.SetupStandingOrder_Param.MaxNo_PaymtPurposeLines;
			MaxLeadTime					= param.SetupStandingOrder_Param.Max_LeadTime;
			MinLeadTime					= param.SetupStandingOrder_Param.Min_LeadTime;
			MonthDaysAvailable			= param.SetupStandingOrder_Param.Month_Days_Available;
			PeriodLenInMonths			= param.SetupStandingOrder_Param.PeriodLen_InMonths;
			PeriodLenInWeeks			= param.SetupStandingOrder_Param.PeriodLen_InWeeks;
			WeekDaysAvailable			= param.SetupStandingOrder_Param.Week_Days_Available;
			MaxNoOrders					= param.MaxNoOrders;
			MinNoSig					= param.MinNoSig;
			SecurityClass				= param.SecurityClass;
		}

	}
}
