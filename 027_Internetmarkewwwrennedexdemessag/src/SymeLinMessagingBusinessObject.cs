namespace Internetmarke.www.rennedex.de.messaging {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.1.0.8000-736b5b66")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://bo.symelin.de/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LetterConfiguration))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PostcardTheme))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SMSCommunication))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PostalMessageCommunication))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MailMergeEntry))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PostcardThemeCategory))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FaxInboundNumberListElement))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MailMerge))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MailMergeContainer))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FaxCommunication))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FaxInboundNumberAccess))]
    public abstract class SymeLinMessagingBusinessObject : BuisinessObject {
    }
}
