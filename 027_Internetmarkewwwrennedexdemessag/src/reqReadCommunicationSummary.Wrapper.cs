namespace Internetmarke.www.rennedex.de.messaging {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.1.0.8000-736b5b66")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.symelin.de/")]
    public partial class reqReadCommunicationSummary {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("reqReadCommunicationSummary", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ReqReadCommunicationSummary reqReadCommunicationSummary1;
    }
}
