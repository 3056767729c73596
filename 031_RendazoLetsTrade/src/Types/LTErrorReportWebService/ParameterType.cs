namespace Rendazo.LetsTrade.Types.LTErrorReportWebService
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://letstrade.rendazo.de/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public enum ParameterType {
        alphanumeric,
        numeric,
    }
}
