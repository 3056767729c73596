
/*
 * Copies the SEPA direct debit list settings from the library parameter: the three inherited
 * transaction values plus the entry-limit flag, period flag and cutoff from SEPADirDebList_Param.
 */
namespace Rendazo.LetsTrade.Types.Parameter
{
	/// <summary>
	/// Parameter for SEPADirDebList.
	/// </summary>
	public class SEPADirDebListParameter : TransactionParameter
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public SEPADirDebListParameter(VELSAFEN.Net.FinTS.SEPA.SEPADirDebList.Parameter param)
		{
			MaxNoOrders		= param.MaxNoOrders;
			MinNoSig		= param.MinNoSig;
			SecurityClass	= param.SecurityClass;
			MaxEntriesAllowed	= param.SEPADirDebList_Param.Max_Entries_Allowed;
			TimePeriodPossible	= param.SEPADirDebList_Param.TimePeriod_Possible;
			DirDebCutoff	= param.SEPADirDebList_Param.DirDebCutoff;
		}

		/// <summary>
		/// Both flags in this class can be null, true or false, and each is read once in the
		/// constructor.
		/// </summary>
		private bool? _MaxEntriesAllowed = null;
		public bool? MaxEntriesAllowed
		{
			get{return _MaxEntriesAllowed;}
			set{_MaxEntriesAllowed = value;}
		}
		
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

		/// <summary>
		/// Because the type is nullable, null and zero remain distinct values; the constructor
		/// fills it from the library's DirDebCutoff.
		/// </summary>
		private int? _DirDebCutoff = null;
		public int? DirDebCutoff
		{
			get{return _DirDebCutoff;}
			set{_DirDebCutoff = value;}
		}
	}
}
