
namespace Rendazo.LetsTrade.Types.Parameter
{
	/// <summary>
	/// Parameter for OutstandingPostdatedSEPASingRemitt.
	/// </summary>
	public class OutstandingPostdatedSEPASingRemittParameter : TransactionParameter
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public OutstandingPostdatedSEPASingRemittParameter(VELSAFEN.Net.FinTS.SEPA.OutstandingPostdatedSEPASingRemitt.Parameter param)
		{
			// The constructor only copies values. It does no range checks, so any limit the bank
			// omits stays as the library reports it.
			MaxNoOrders		= param.MaxNoOrders;
			MinNoSig		= param.MinNoSig;
			SecurityClass	= param.SecurityClass;
			// The two flags come from the transaction-specific block of the bank parameters, while
			// the three values above come from the common part.
			MaxEntriesAllowed	= param.OutstandingPostdatedSEPASingRemitt_Param.Max_Entries_Allowed;
			TimePeriodPossible	= param.OutstandingPostdatedSEPASingRemitt_Param.TimePeriod_Possible;
		}

		/// <summary>
		/// Null means the flag was not set, which differs from false. Callers must handle all three
		/// states.
		/// </summary>
		private bool? _MaxEntriesAllowed = null;
		/// <summary>
		/// Taken as reported by the bank and not checked here.
		/// </summary>
		public bool? MaxEntriesAllowed
		{
			get{return _MaxEntriesAllowed;}
			set{_MaxEntriesAllowed = value;}
		}
		
		/// <summary>
		/// Null means the bank gave no statement about time periods. Treat it separately from
		/// false.
		/// </summary>
		private bool? _TimePeriodPossible = null;
		/// <summary>
		/// True : Zeiträume können angeben werden.
		/// False : Zeitraeume können nicht angeben werden.
		/// </summary>
		public bool? TimePeriodPossible
		{
			get{return _TimePeriodPossible;}
			set{_TimePeriodPossible = value;}
		}
	}
}
