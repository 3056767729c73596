// Stand-in for VELSAFEN.Net's FinTS order parameters (outside banking library, not on NuGet): the fields
// of each order's bank parameter data (BPD) that the LetsTrade types (031) read. The order classes are
// partial: the FinTS adapter's side adds their constructors and execution.
using System.Collections;
using System.Collections.Generic;

namespace VELSAFEN.Net.FinTS
{
    public partial class ExecutedRemitt
    {
        public partial class Parameter
        {
            public class __ExecutedRemitt_Param { public int? AcctMvmtData_Cutoff; public bool? Max_Entries_Allowed; }
            public __ExecutedRemitt_Param ExecutedRemitt_Param = new __ExecutedRemitt_Param();
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
    public partial class ExistentPayeeAcct
    {
        public partial class Parameter
        {
        }
    }
    public partial class ExpressSingRemitt
    {
        public partial class Parameter
        {
            public class __SingRemitt_Param { public ArrayList Supported_TextKeys; public int? MaxNo_PaymtPurposeLines; }
            public __SingRemitt_Param SingRemitt_Param = new __SingRemitt_Param();
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
    public partial class InternationalRemittNonNotify
    {
        public partial class Parameter
        {
            public class __InternationalRemittNonNotify_Param { public ArrayList CountryInfo_Wo_Decl; public bool? IBAN_Possible; }
            public __InternationalRemittNonNotify_Param InternationalRemittNonNotify_Param = new __InternationalRemittNonNotify_Param();
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
    public partial class InternationalRemitt
    {
        public partial class Parameter
        {
            public class __InternationalRemitt_Param { public string AllowedKeys; public string AllowPaymentTypes; public decimal? AnnounceBorderAmount; public int? DTAZVBook; public int? MaxKeys; public int? MaxNo_Trecs; public string SupportedTypes; }
            public __InternationalRemitt_Param[] InternationalRemitt_Param = new __InternationalRemitt_Param[0];
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
    public partial class InterruptStandingOrder
    {
        public partial class Parameter
        {
            public class __InterruptStandingOrder_Param { public bool? AnnualInterruption_Alld; public int? Max_LeadTime; public int? Min_LeadTime; public bool? TempChange_Amt_Allowed; public int? Possible_Interrupt_Type; public int? PostdatedInterruptions_No; }
            public __InterruptStandingOrder_Param InterruptStandingOrder_Param = new __InterruptStandingOrder_Param();
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
    public partial class PrepaidLoad
    {
        public partial class Parameter
        {
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
            public class __PrepaidLoad_Param { public bool? AmountSelectionAllowed; public string AvailableAmounts; public string CardName; public int? MaxPrepaidAmount; public int? MinPrepaidAmount; public int? Provider; public string ProviderName; }
            public List<__PrepaidLoad_Param> PrepaidLoad_Param = new List<__PrepaidLoad_Param>();
        }
    }
    public partial class ModifyPostdatedSingRemitt
    {
        public partial class Parameter
        {
            public class __ModifyPostdatedSingRemitt_Param { public int? Max_LeadTime; public int? Min_LeadTime; public ArrayList Supported_TextKeys; public int? MaxNo_PaymtPurposeLines; }
            public __ModifyPostdatedSingRemitt_Param ModifyPostdatedSingRemitt_Param = new __ModifyPostdatedSingRemitt_Param();
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
    public partial class ModifyStandingOrder
    {
        public partial class Parameter
        {
            public class __ModifyStandingOrder_Param { public bool? Amt_Modifiable; public bool? ExecDay_Modifiable; public bool? First_ScheduledDate_Mod; public bool? LastScheduledDate_Modif; public bool? PayeeAcct_Modifiable; public bool? PayeeName_Modifiable; public bool? PaymtPurpose_Modifiable; public bool? PeriodLen_Modifiable; public bool? TextKey_Modifiable; public bool? TimeUnit_Modifiable; public int? PostdatedModifications_No; public ArrayList Supported_TextKeys; public int? MaxNo_PaymtPurposeLines; public int? Max_LeadTime; public int? Min_LeadTime; public string Month_Days_Available; public string PeriodLen_InMonths; public string PeriodLen_InWeeks; public string Week_Days_Available; }
            public __ModifyStandingOrder_Param ModifyStandingOrder_Param = new __ModifyStandingOrder_Param();
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
    public partial class MultDirDeb
    {
        public partial class Parameter
        {
            public class __MultDirDeb_Param { public int? MaxNo_Crecs; public ArrayList Supported_TextKeys; public int? MaxNo_PaymtPurposeLines; }
            public __MultDirDeb_Param MultDirDeb_Param = new __MultDirDeb_Param();
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
    public partial class MultRemitt
    {
        public partial class Parameter
        {
            public class __MultRemitt_Param { public ArrayList Supported_TextKeys; public int? MaxNo_PaymtPurposeLines; public int? MaxNo_Crecs; }
            public __MultRemitt_Param MultRemitt_Param = new __MultRemitt_Param();
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
    public partial class OutstandingPostdatedSingRemitt
    {
        public partial class Parameter
        {
            public class __OutstandingPostdatedSingRemitt_Param { public bool? TimePeriod_Possible; }
            public __OutstandingPostdatedSingRemitt_Param OutstandingPostdatedSingRemitt_Param = new __OutstandingPostdatedSingRemitt_Param();
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
    public partial class PendingStandingOrderModif
    {
        public partial class Parameter
        {
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
    public partial class PortfList
    {
        public partial class Parameter
        {
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
    public partial class Reclassification
    {
        public partial class Parameter
        {
            public class __SingRemitt_Param { public ArrayList Supported_TextKeys; public int? MaxNo_PaymtPurposeLines; }
            public __SingRemitt_Param SingRemitt_Param = new __SingRemitt_Param();
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
    public partial class DKURK
    {
        public partial class Parameter
        {
            public class __Param { public ArrayList Textschluessel; public int? MaxAnzahlVerwendungszweckzeilen; }
            public __Param Param = new __Param();
            public int? MaxAnzahlAuftraege;
            public int? MinAnzahlSignaturen;
            public int? Sicherheitsklasse;
        }
    }
    public partial class SetupStandingOrder
    {
        public partial class Parameter
        {
            public class __SetupStandingOrder_Param { public ArrayList Supported_TextKeys; public int? MaxNo_PaymtPurposeLines; public int? Max_LeadTime; public int? Min_LeadTime; public string Month_Days_Available; public string PeriodLen_InMonths; public string PeriodLen_InWeeks; public string Week_Days_Available; }
            public __SetupStandingOrder_Param SetupStandingOrder_Param = new __SetupStandingOrder_Param();
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
    public partial class SingDirDeb
    {
        public partial class Parameter
        {
            public class __SingRemitt_Param { public ArrayList Supported_TextKeys; public int? MaxNo_PaymtPurposeLines; }
            public __SingRemitt_Param SingRemitt_Param = new __SingRemitt_Param();
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
    public partial class SingRemitt
    {
        public partial class Parameter
        {
            public class __SingRemitt_Param { public ArrayList Supported_TextKeys; public int? MaxNo_PaymtPurposeLines; }
            public __SingRemitt_Param SingRemitt_Param = new __SingRemitt_Param();
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
    public partial class SubmitDirDebReject
    {
        public partial class Parameter
        {
            public class __SubmitDirDebReject_Param { public ArrayList Returnable_TextKey; public string ReturnPriceCurrency; public decimal? ReturnPriceValue; }
            public __SubmitDirDebReject_Param SubmitDirDebReject_Param = new __SubmitDirDebReject_Param();
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
    public partial class SubmitPostdatedMultRemitt
    {
        public partial class Parameter
        {
            public class __SubmitPostdatedMultRemitt_Param { public int? Max_LeadTime; public int? Min_LeadTime; }
            public __SubmitPostdatedMultRemitt_Param SubmitPostdatedMultRemitt_Param = new __SubmitPostdatedMultRemitt_Param();
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
}
namespace VELSAFEN.Net.FinTS.SEPA
{
    public partial class ModifyPostdatedSEPASingRemitt
    {
        public partial class Parameter
        {
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
            public class __ModifyPostdatedSEPASingRemitt_Param { public int? Max_LeadTime; public int? Min_LeadTime; }
            public __ModifyPostdatedSEPASingRemitt_Param ModifyPostdatedSEPASingRemitt_Param = new __ModifyPostdatedSEPASingRemitt_Param();
        }
    }
    public partial class ModifySEPAStandingOrder
    {
        public partial class Parameter
        {
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
            public class __Param { public bool? Amt_Modifiable; public bool? ExecDay_Modifiable; public bool? First_ScheduledDate_Mod; public bool? LastScheduledDate_Modif; public int? Max_LeadTime; public int? Min_LeadTime; public string Month_Days_Available; public bool? PayeeAcct_Modifiable; public bool? PayeeName_Modifiable; public bool? PaymtPurpose_Modifiable; public string PeriodLen_InMonths; public string PeriodLen_InWeeks; public bool? PeriodLen_Modifiable; public int? PostdatedModifications_No; public bool? TimeUnit_Modifiable; public string Week_Days_Available; }
            public __Param Param = new __Param();
        }
    }
    public partial class OutstandingPostdatedSEPASingRemitt
    {
        public partial class Parameter
        {
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
            public class __OutstandingPostdatedSEPASingRemitt_Param { public bool? Max_Entries_Allowed; public bool? TimePeriod_Possible; }
            public __OutstandingPostdatedSEPASingRemitt_Param OutstandingPostdatedSEPASingRemitt_Param = new __OutstandingPostdatedSEPASingRemitt_Param();
        }
    }
    public partial class SEPAMultRemitt
    {
        public partial class Parameter
        {
            public class __SEPAMultRemitt_Param { public int? MaxNo_CredTransfTranInfo; public bool? SingleBooking_Allowed; public bool? TotalsField_Required; }
            public __SEPAMultRemitt_Param SEPAMultRemitt_Param = new __SEPAMultRemitt_Param();
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
    public partial class SEPADirDebList
    {
        public partial class Parameter
        {
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
            public class __SEPADirDebList_Param { public bool? Max_Entries_Allowed; public bool? TimePeriod_Possible; public int? DirDebCutoff; }
            public __SEPADirDebList_Param SEPADirDebList_Param = new __SEPADirDebList_Param();
        }
    }
    public partial class SubmitPostdatedSEPASingDirDeb
    {
        public partial class Parameter
        {
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
            public class __SubmitPostdatedSEPADirDebParam { public int? Max_LeadTime_FNAL; public int? Max_LeadTime_FRST; public int? Min_LeadTime_FNAL; public int? Min_LeadTime_FRST; }
            public __SubmitPostdatedSEPADirDebParam SubmitPostdatedSEPADirDebParam = new __SubmitPostdatedSEPADirDebParam();
        }
    }
    public partial class SubmitPostdatedSEPAB2BSingDirDeb
    {
        public partial class Parameter
        {
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
            public class __SubmitPostdatedSEPAB2BSingDirDeb_Param { public int? Max_LeadTime_FNAL; public int? Max_LeadTime_FRST; public int? Min_LeadTime_FNAL; public int? Min_LeadTime_FRST; }
            public __SubmitPostdatedSEPAB2BSingDirDeb_Param SubmitPostdatedSEPAB2BSingDirDeb_Param = new __SubmitPostdatedSEPAB2BSingDirDeb_Param();
        }
    }
    public partial class SubmitPostdatedSEPASingRemitt
    {
        public partial class Parameter
        {
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
            public class __SubmitPostdatedSEPASingRemitt_Param { public int? Max_LeadTime; public int? Min_LeadTime; }
            public __SubmitPostdatedSEPASingRemitt_Param SubmitPostdatedSEPASingRemitt_Param = new __SubmitPostdatedSEPASingRemitt_Param();
        }
    }
    public partial class SEPASingRemitt
    {
        public partial class Parameter
        {
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
    public partial class SetupSEPAStandingOrder
    {
        public partial class Parameter
        {
            public class __Param { public int? MaxNo_PaymtPurposeLines; public int? Max_LeadTime; public int? Min_LeadTime; public string Month_Days_Available; public string PeriodLen_InMonths; public string PeriodLen_InWeeks; public string Week_Days_Available; }
            public __Param Param = new __Param();
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
    public partial class SubmitPostdatedSEPAMultDirDeb
    {
        public partial class Parameter
        {
            public class __SubmitPostdatedSEPAMultDirDeb_Param { public int? MaxNo_DirDebTransfTranInfo; public bool? SingleBooking_Allowed; public bool? TotalsField_Required; public int? Max_LeadTime_FNALRCUR; public int? Max_LeadTime_FRSTOOFF; public int? Min_LeadTime_FNALRCUR; public int? Min_LeadTime_FRSTOOFF; }
            public __SubmitPostdatedSEPAMultDirDeb_Param SubmitPostdatedSEPAMultDirDeb_Param = new __SubmitPostdatedSEPAMultDirDeb_Param();
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
    public partial class SubmitPostdatedSEPAB2BMultDirDeb
    {
        public partial class Parameter
        {
            public class __SubmitPostdatedSEPAMultDirDeb_Param { public int? MaxNo_DirDebTransfTranInfo; public bool? SingleBooking_Allowed; public bool? TotalsField_Required; public int? Max_LeadTime_FNALRCUR; public int? Max_LeadTime_FRSTOOFF; public int? Min_LeadTime_FNALRCUR; public int? Min_LeadTime_FRSTOOFF; }
            public __SubmitPostdatedSEPAMultDirDeb_Param SubmitPostdatedSEPAMultDirDeb_Param = new __SubmitPostdatedSEPAMultDirDeb_Param();
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
    public partial class SEPASingRemittPayeeAcct
    {
        public partial class Parameter
        {
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
            public class __Param { public string AllowedPurposeCodes; public ArrayList Supported_SEPA_DataFormats; }
            public __Param Param = new __Param();
        }
    }
}
namespace VELSAFEN.Net.FinTS
{
    public partial class ChangePIN
    {
        public partial class Parameter
        {
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
}
namespace VELSAFEN.Net.FinTS
{
    public partial class CustMsg
    {
        public partial class Parameter
        {
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
}
namespace VELSAFEN.Net.FinTS
{
    public partial class DirDebList
    {
        public partial class Parameter
        {
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
}
namespace VELSAFEN.Net.FinTS
{
    public partial class EUStandRemitt
    {
        public partial class Parameter
        {
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
}
namespace VELSAFEN.Net.FinTS
{
    public partial class EuroSTPPaymt
    {
        public partial class Parameter
        {
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
}
namespace VELSAFEN.Net.FinTS
{
    public partial class TANList
    {
        public partial class Parameter
        {
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
}
namespace VELSAFEN.Net.FinTS
{
    public partial class SubmitPostdatedSingRemitt
    {
        public partial class Parameter
        {
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
}
namespace VELSAFEN.Net.FinTS.SEPA
{
    public partial class SubmitSEPADirDebReject
    {
        public partial class Parameter
        {
            public int? MaxNoOrders;
            public int? MinNoSig;
            public int? SecurityClass;
        }
    }
}
