// Generated types of the messaging service that the client code names but that were missing:
// the request base class (with the two members the clients set) and the Req/Res and wrapper
// classes of operations no job calls, kept without members.
namespace Internetmarke.www.rennedex.de.messaging {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public abstract class request {

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string credentials;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string service;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://bo.symelin.de/")]
    public abstract class abstractCollection : BuisinessObject { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ReqAddSMSCommunication : request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ReqCheckFaxNumber : request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ReqDeleteFaxCommunication : request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ReqDeletePostalMessageCommunication : request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ReqPerformPostageOptimization : request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ReqPrintScheduledLetters : request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ReqReadLetterStatistic : request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ReqReadMailMergeEntry : request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ReqReadMailMergeEntryThumbnail : request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ReqReadPostalMessageCommunication : request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ReqReadPostalMessageCommunicationThumbnail : request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ReqReadPostalMessageCommunications : request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ReqReadPostcardTheme : request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ReqReadPostcardThemeCategories : request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ReqReadPostcardThemeThumbnail : request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ReqReadSMSCommunications : request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ReqRegisterFaxInboundNumber : request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ReqSendMessage : request { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ResAddSMSCommunication : response { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ResChangeFaxCommunicationStatus : response { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ResCheckFaxNumber : response { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ResDeleteFaxCommunication : response { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ResDeletePostalMessageCommunication : response { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ResPerformPostageOptimization : response { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ResPrintScheduledLetters : response { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ResReadLetterStatistic : response { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ResReadMailMergeEntry : response { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ResReadMailMergeEntryThumbnail : response { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ResReadPostalMessageCommunication : response { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ResReadPostalMessageCommunicationThumbnail : response { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ResReadPostalMessageCommunications : response { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ResReadPostcardTheme : response { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ResReadPostcardThemeCategories : response { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ResReadPostcardThemeThumbnail : response { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ResReadSMSCommunications : response { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ResRegisterFaxInboundNumber : response { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ResSendMessage : response { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqAddSMSCommunication { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqAddSMSCommunicationResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqChangeFaxCommunicationStatus { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqChangeFaxCommunicationStatusResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqChangeMailMergeStatus { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqChangeMailMergeStatusResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqCheckFaxNumber { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqCheckFaxNumberResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqCheckInternetMarkePricelist { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqCheckInternetMarkePricelistResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqDeleteFaxCommunication { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqDeleteFaxCommunicationResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqDeletePostalMessageCommunication { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqDeletePostalMessageCommunicationResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqLoginInternetMarke { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqLoginInternetMarkeResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqPerformPostageOptimization { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqPerformPostageOptimizationResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqPerformSMSInbound { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqPerformSMSInboundResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqPrintLetter { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqPrintLetterResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqPrintMailMergeLetters { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqPrintMailMergeLettersResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqPrintScheduledLetters { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqPrintScheduledLettersResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqProcessMailMerge { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqProcessMailMergeResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadFaxCommunication { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadFaxCommunicationDocument { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadFaxCommunicationDocumentResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadFaxCommunicationResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadFaxCommunicationThumbnail { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadFaxCommunicationThumbnailResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadLetterConfiguration { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadLetterConfigurationResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadLetterStatistic { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadLetterStatisticResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadMailMerge { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadMailMergeDocuments { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadMailMergeDocumentsResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadMailMergeEntry { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadMailMergeEntryResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadMailMergeEntryThumbnail { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadMailMergeEntryThumbnailResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadMailMergeList { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadMailMergeListResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadMailMergeResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadPostalMessageCommunication { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadPostalMessageCommunicationResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadPostalMessageCommunicationThumbnail { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadPostalMessageCommunicationThumbnailResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadPostalMessageCommunications { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadPostalMessageCommunicationsResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadPostcardTheme { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadPostcardThemeCategories { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadPostcardThemeCategoriesResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadPostcardThemeResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadPostcardThemeThumbnail { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadPostcardThemeThumbnailResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadSMSCommunication { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadSMSCommunicationResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadSMSCommunications { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadSMSCommunicationsResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqRegisterFaxInboundNumber { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqRegisterFaxInboundNumberResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqRetrieveInternetMarke { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqRetrieveInternetMarkeResponse { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqSendMessage { }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqSendMessageResponse { }
}
