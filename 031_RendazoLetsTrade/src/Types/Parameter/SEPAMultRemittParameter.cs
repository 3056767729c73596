
namespace Rendazo.LetsTrade.Types.Parameter
{
	/// <summary>
	/// Does not derive from TransactionParameter, so it has no order-count, signature or
	/// security-class values.
	/// </summary>
	public class SEPAMultRemittParameter
	{
		public SEPAMultRemittParameter(VELSAFEN.Net.FinTS.SEPA.SEPAMultRemitt.Parameter param)
		{
			// A value of 99999 is used for "no limit", per the summary below. Compare against it
			// before using this as a real cap.
			MaxNoCredTransfTranInfo	= param.SEPAMultRemitt_Param.MaxNo_CredTransfTranInfo;
			// Null means not reported, which differs from false.
			SingleBookingAllowed	= param.SEPAMultRemitt_Param.SingleBooking_Allowed;
			TotalsFieldRequired		= param.SEPAMultRemitt_Param.TotalsField_Required;
		}

		/// <summary>
		/// Null until the constructor assigns it.
		/// </summary>
		private int? _MaxNoCredTransfTranInfo;
		/// <summary>
		/// Maximale Anzahl an 'CreditTransferTransactionInformation' pro Einreichung.
		/// Gibt es für die Pain001 Datei vom Typ 'MultRemitt'-Einreichung keine Beschränkung wird der Wert 99999 übertragen.
		/// </summary>
		public int? MaxNoCredTransfTranInfo
		{
			get{	return _MaxNoCredTransfTranInfo;}
			set{	_MaxNoCredTransfTranInfo = value;}
		}

		private bool? _SingleBookingAllowed;
		/// <summary>
		/// True, wenn der OrderingPartie Aufträge mit dem Buchungskennzeichen Einzelbuchung gestattet wird.
		/// </summary>
		public bool? SingleBookingAllowed
		{
			get{	return _SingleBookingAllowed;}
			set{	_SingleBookingAllowed = value;}
		}

		private bool? _TotalsFieldRequired;
		/// <summary>
		/// True, wenn einem Auftrag der Punkt 'Summen im XML-Dokument' angegeben werden muss.
		/// </summary>
		public bool? TotalsFieldRequired
		{
			get{	return _TotalsFieldRequired;}
			set{	_TotalsFieldRequired = value;}
		}
	}
}
