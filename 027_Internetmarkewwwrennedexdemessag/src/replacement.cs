namespace Internetmarke.www.rennedex.de.messaging {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.1.0.8000-736b5b66")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public class replacement : SymeLinSystemMessagingBusinessObject {
        
        [System.Xml.Serialization.XmlElementAttribute("replacement", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string replacement1;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int replacementId;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool replacementIdSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int replacementTypeId;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool replacementTypeIdSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string value;
        
        public replacement() {
        }
    }
}
