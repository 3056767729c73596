namespace Internetmarke.www.rennedex.de.messaging {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.1.0.8000-736b5b66")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://bo.symelin.de/")]
    public class CanonicalizationMethod : BuisinessObject {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string algorithm;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int canonicalizationMethodId;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool canonicalizationMethodIdSpecified;
        
        public CanonicalizationMethod() {
        }
    }
}
