
/*
 * Holds lead-time limits for postdated SEPA single direct debits. Two constructors accept either
 * the core or the B2B library parameter. Each copies the three inherited transaction values and
 * four lead times from that parameter's own nested block: a minimum and a maximum, split into FNAL
 * and FRST. Neither constructor sets the inherited text-key list or purpose-line count, so both
 * start out null.
 */
namespace Rendazo.LetsTrade.Types.Parameter
{
	public class SepaPostdatedSingleDirDebParameter : SingRemittParameterBase
	{
		public SepaPostdatedSingleDirDebParameter(VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPASingDirDeb.Parameter param)
		{
			MaxNoOrders		= param.MaxNoOrders;
			MinNoSig		= param.MinNoSig;
			SecurityClass	= param.SecurityClass;
			Max_LeadTime_FNAL	= param.SubmitPostdatedSEPADirDebParam.Max_LeadTime_FNAL;
			Max_LeadTime_FRST	= param.SubmitPostdatedSEPADirDebParam.Max_LeadTime_FRST;
			Min_LeadTime_FNAL	= param.SubmitPostdatedSEPADirDebParam.Min_LeadTime_FNAL;
			Min_LeadTime_FRST	= param.SubmitPostdatedSEPADirDebParam.Min_LeadTime_FRST;
		}

		/// <summary>
		/// Makes the same assignments as the first constructor, but the lead times come from
		/// SubmitPostdatedSEPAB2BSingDirDeb_Param instead of SubmitPostdatedSEPADirDebParam.
		/// </summary>
		public SepaPostdatedSingleDirDebParameter(VELSAFEN.Net.FinTS.SEPA.SubmitPostdatedSEPAB2BSingDirDeb.Parameter param)
		{
			MaxNoOrders		= param.MaxNoOrders;
			MinNoSig		= param.MinNoSig;
			SecurityClass	= param.SecurityClass;
			Max_LeadTime_FNAL	= param.SubmitPostdatedSEPAB2BSingDirDeb_Param.Max_LeadTime_FNAL;
			Max_LeadTime_FRST	= param.SubmitPostdatedSEPAB2BSingDirDeb_Param.Max_LeadTime_FRST;
			Min_LeadTime_FNAL	= param.SubmitPostdatedSEPAB2BSingDirDeb_Param.Min_LeadTime_FNAL;
			Min_LeadTime_FRST	= param.SubmitPostdatedSEPAB2BSingDirDeb_Param.Min_LeadTime_FRST;
		}

		private int? _Max_LeadTime_FNAL = null;
		public int? Max_LeadTime_FNAL
		{
			get{return _Max_LeadTime_FNAL;}
			set{_Max_LeadTime_FNAL	= value;}
		}

		private int? _Max_LeadTime_FRST = null;
		public int? Max_LeadTime_FRST
		{
			get{return _Max_LeadTime_FRST;}
			set{_Max_LeadTime_FRST	= value;}
		}

		private int? _Min_LeadTime_FNAL = null;
		public int? Min_LeadTime_FNAL
		{
			get{return _Min_LeadTime_FNAL;}
			set{_Min_LeadTime_FNAL	= value;}
		}

		private int? _Min_LeadTime_FRST = null;
		public int? Min_LeadTime_FRST
		{
			get{return _Min_LeadTime_FRST;}
			set{_Min_LeadTime_FRST	= value;}
		}
	}
}
