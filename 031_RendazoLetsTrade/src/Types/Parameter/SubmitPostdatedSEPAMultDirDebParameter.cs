
/*
 * Holds the settings for postdated SEPA multiple direct debits, built from either the core or the
 * B2B library parameter. The class declares no base class, so it carries no order count, signature
 * count or security class. Both constructors read the same SubmitPostdatedSEPAMultDirDeb_Param
 * block and copy the transaction limit, two flags and four lead times. As a result, the object
 * does not record which variant it came from.
 */
namespace Rendazo.LetsTrade.Types.Parameter
{
	public class SubmitPostdatedSEPAMultDirDebParameter
	{
		public SubmitPostdatedSEPAMultDirDebParameter(VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPAMultDirDeb.Parameter param)
		{
			// The count stored under the CredTransf name is read from MaxNo_DirDebTransfTranInfo.
			MaxNoCredTransfTranInfo	= param.SubmitPostdatedSEPAMultDirDeb_Param.MaxNo_DirDebTransfTranInfo;
			SingleBookingAllowed	= param.SubmitPostdatedSEPAMultDirDeb_Param.SingleBooking_Allowed;
			TotalsFieldRequired		= param.SubmitPostdatedSEPAMultDirDeb_Param.TotalsField_Required;
			Max_LeadTime_FNALRCUR	= param.SubmitPostdatedSEPAMultDirDeb_Param.Max_LeadTime_FNALRCUR;
			Max_LeadTime_FRSTOOFF	= param.SubmitPostdatedSEPAMultDirDeb_Param.Max_LeadTime_FRSTOOFF;
			Min_LeadTime_FNALRCUR	= param.SubmitPostdatedSEPAMultDirDeb_Param.Min_LeadTime_FNALRCUR;
			Min_LeadTime_FRSTOOFF	= param.SubmitPostdatedSEPAMultDirDeb_Param.Min_LeadTime_FRSTOOFF;
		}

		/// <summary>
		/// Makes identical assignments to the core constructor, because the B2B parameter is read
		/// through a member with the same name, SubmitPostdatedSEPAMultDirDeb_Param.
		/// </summary>
		public SubmitPostdatedSEPAMultDirDebParameter(VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPAB2BMultDirDeb.Parameter param)
		{
			MaxNoCredTransfTranInfo	= param.SubmitPostdatedSEPAMultDirDeb_Param.MaxNo_DirDebTransfTranInfo;
			SingleBookingAllowed	= param.SubmitPostdatedSEPAMultDirDeb_Param.SingleBooking_Allowed;
			TotalsFieldRequired		= param.SubmitPostdatedSEPAMultDirDeb_Param.TotalsField_Required;
			Max_LeadTime_FNALRCUR	= param.SubmitPostdatedSEPAMultDirDeb_Param.Max_LeadTime_FNALRCUR;
			Max_LeadTime_FRSTOOFF	= param.SubmitPostdatedSEPAMultDirDeb_Param.Max_LeadTime_FRSTOOFF;
			Min_LeadTime_FNALRCUR	= param.SubmitPostdatedSEPAMultDirDeb_Param.Min_LeadTime_FNALRCUR;
			Min_LeadTime_FRSTOOFF	= param.SubmitPostdatedSEPAMultDirDeb_Param.Min_LeadTime_FRSTOOFF;
		}

		private int? _MaxNoCredTransfTranInfo;
		/// <summary>
		/// Maximale Anzahl an 'DirectDebitTransferTransactionInformation' pro Einreichung.
		/// Gibt es für die Einreichung keine Beschränkung wird der Wert 99999 übertragen.
		/// </summary>
		public int? MaxNoCredTransfTranInfo
		{
			get{	return _MaxNoCredTransfTranInfo;}
			set{	_MaxNoCredTransfTranInfo = value;}
		}

		/// <summary>
		/// Both flags are nullable, so null stays distinct from false.
		/// </summary>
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

		/// <summary>
		/// Lead times are kept in two pairs, one named for FNAL and RCUR and one for FRST and OOFF.
		/// Each minimum and maximum starts null until a constructor fills it.
		/// </summary>
		private int? _Max_LeadTime_FNALRCUR = null;
		public int? Max_LeadTime_FNALRCUR
		{
			get{return _Max_LeadTime_FNALRCUR;}
			set{_Max_LeadTime_FNALRCUR	= value;}
		}

		private int? _Max_LeadTime_FRSTOOFF = null;
		public int? Max_LeadTime_FRSTOOFF
		{
			get{return _Max_LeadTime_FRSTOOFF;}
			set{_Max_LeadTime_FRSTOOFF	= value;}
		}

		private int? _Min_LeadTime_FNALRCUR = null;
		public int? Min_LeadTime_FNALRCUR
		{
			get{return _Min_LeadTime_FNALRCUR;}
			set{_Min_LeadTime_FNALRCUR	= value;}
		}

		private int? _Min_LeadTime_FRSTOOFF = null;
		public int? Min_LeadTime_FRSTOOFF
		{
			get{return _Min_LeadTime_FRSTOOFF;}
			set{_Min_LeadTime_FRSTOOFF	= value;}
		}
	}
}
