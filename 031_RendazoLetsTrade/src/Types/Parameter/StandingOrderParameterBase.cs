using System.Collections;

namespace Rendazo.LetsTrade.Types.Parameter
{
	/// <summary>
	/// Shared base for standing-order settings. Every value is null until a subclass constructor
	/// assigns it.
	/// </summary>
	public abstract class StandingOrderParameterBase : TransactionParameter
	{
		/// <summary>
		/// Constructor
		/// </summary>
		protected StandingOrderParameterBase():base(){}
		
		private ArrayList _SupportedTextKeys;
		public ArrayList SupportedTextKeys
		{
			get{return _SupportedTextKeys;}
			set{_SupportedTextKeys = value;}
		}

		/// <summary>
		/// Null means no limit was reported, which differs from zero lines.
		/// </summary>
		private int? _MaxNoPaymtPurposeLines = null;
		public int? MaxNoPaymtPurposeLines
		{
			get{return _MaxNoPaymtPurposeLines;}
			set{_MaxNoPaymtPurposeLines = value;}
		}

		/// <summary>
		/// Null when not set. Nothing here checks it against MinLeadTime.
		/// </summary>
		private int? _MaxLeadTime = null;
		/// <summary>
		/// Max. Wert für Terminvorlauf
		/// </summary>
		public int? MaxLeadTime
		{
			get{return _MaxLeadTime;}
			set{_MaxLeadTime = value;}
		}

		private int? _MinLeadTime = null;
		/// <summary>
		/// Min. Wert für Terminvorlauf
		/// </summary>
		public int? MinLeadTime
		{
			get{return _MinLeadTime;}
			set{_MinLeadTime = value;}
		}

		/// <summary>
		/// Kept as the raw string. Callers must parse it into day numbers themselves.
		/// </summary>
		private string _MonthDaysAvailable = null;
		/// <summary>
		/// Folge von Zahlenh die angeben welche Tage für Monatsintervalle zur Verfügung stehen.
		/// Nummerierung vom 1. Tag des Monats an beginnend.
		/// </summary>
		public string MonthDaysAvailable
		{
			get{return _MonthDaysAvailable;}
			set{_MonthDaysAvailable = value;}
		}

		/// <summary>
		/// A raw string of allowed periods. Parsing it is left to the caller.
		/// </summary>
		private string _PeriodLenInMonths = null;
		/// <summary>
		/// Folge von Zeiträumen in Monaten für die Wiederholung monatlicher und wochenweiser Aufträge.
		/// 
		/// 1 : Wiederholung in monatlich.
		/// 2 : Alle 2 Monate.
		/// 3 : Alle 3 Monate.
		/// 4 : alle 4 Monate.
		/// 6 : alle 6 Monate.
		/// 12 : jährlich.
		/// </summary>
		public string PeriodLenInMonths
		{
			get{return _PeriodLenInMonths;}
			set{_PeriodLenInMonths = value;}
		}

		/// <summary>
		/// Raw string, like PeriodLenInMonths.
		/// </summary>
		private string _PeriodLenInWeeks = null;
		/// <summary>
		/// Folge von Zeiträumen in Wochen für die Wiederholung von wochenweisen Aufträgen.
		/// 
		/// 1 : wöchentlich.
		/// 2 : alle 2 Wochen.
		/// 3 : alle 3 Wochen.
		/// 4 : alle 4 Wochen.
		/// </summary>
		public string PeriodLenInWeeks
		{
			get{return _PeriodLenInWeeks;}
			set{_PeriodLenInWeeks = value;}
		}

		/// <summary>
		/// Raw string; day numbering starts at 1.
		/// </summary>
		private string _WeekDaysAvailable = null;
		/// <summary>
		/// Folge von Zahlen, die mögliche Wochentage für 
		/// die Wiederholung wochenweiser Aufträge angeben.
		/// Nummerierung vom 1. Tag der Woche an beginnend.
		/// </summary>
		public string WeekDaysAvailable
		{
			get{return _WeekDaysAvailable;}
			set{_WeekDaysAvailable = value;}
		}
	}
}
