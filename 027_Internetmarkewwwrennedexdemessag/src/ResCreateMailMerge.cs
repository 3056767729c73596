namespace Internetmarke.www.rennedex.de.messaging {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.1.0.8000-736b5b66")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://request.symelin.de/")]
    public class ResCreateMailMerge : response {
        
        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double defaultPostage;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool defaultPostageSpecified;
        
        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string destination;
        
        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int infoBriefLetters;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool infoBriefLettersSpecified;
        
        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double infoBriefPostage;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool infoBriefPostageSpecified;
        
        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int infoPostLetters;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool infoPostLettersSpecified;
        
        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double infoPostPostage;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool infoPostPostageSpecified;
        
        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int letters;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool lettersSpecified;
        
        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool optimization;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool optimizationSpecified;
        
        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int pages;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool pagesSpecified;
    }
}
