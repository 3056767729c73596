namespace Internetmarke.www.rennedex.de.messaging {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.1.0.8000-736b5b66")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://bo.symelin.de/")]
    public class FaxInboundNumberListElement : FaxInboundNumberAccess {
        
        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int faxInboundNumberListElementId;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool faxInboundNumberListElementIdSpecified;
        
        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int faxInboundNumberTypeId;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool faxInboundNumberTypeIdSpecified;
        
        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string number;
        
        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int organizationId;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool organizationIdSpecified;
        
        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string vanity;
    }
}
