namespace Internetmarke.www.rennedex.de.messaging { 
    using System.Xml.Serialization;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.1.0.8000-736b5b66")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://bo.symelin.de/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FaxInboundNumberListElement))]
    public class FaxInboundNumberAccess : SymeLinMessagingBusinessObject {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool ocr;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string access;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int accountId;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool accountIdSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int callbackEMailContactId;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callbackEMailContactIdSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int callbackURLContactId;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool callbackURLContactIdSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int faxInboundNumberAccessId;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool faxInboundNumberAccessIdSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int faxInboundNumberId;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool faxInboundNumberIdSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool registered;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool registeredSpecified;
        
        public FaxInboundNumberAccess() {
            this.ocr = false;
        }
    }
}
