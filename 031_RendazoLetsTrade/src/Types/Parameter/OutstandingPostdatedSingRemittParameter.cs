
namespace Rendazo.LetsTrade.Types.Parameter
{
	/// <summary>
	/// Parameter of OutstandingPostdatedSingRemitt.
	/// </summary>
	public class OutstandingPostdatedSingRemittParameter : TransactionParameter
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public OutstandingPostdatedSingRemittParameter(VELSAFEN.Net.FinTS.OutstandingPostdatedSingRemitt.Parameter param)
		{
			// Only the time-period flag is read from the transaction-specific block. This type has
			// no entry-limit flag.
			TimePeriodPossible	= param.OutstandingPostdatedSingRemitt_Param.TimePeriod_Possible;
			MaxNoOrders	= param.MaxNoOrders;
			MinNoSig	= param.MinNoSig;
			SecurityClass	= param.SecurityClass;
		}



		/// <summary>
		/// Null means unknown, not that periods are forbidden.
		/// </summary>
		private bool? _TimePeriodPossible = null;
		/// <summary>
		/// True : Zeiträume können angeben werden.
		/// False : Zeitraeume können nicht angeben werden.
		/// </summary>
		public bool? TimePeriodPossible
		{	get{return _TimePeriodPossible;}
			set{_TimePeriodPossible=value;}}
	}

}
