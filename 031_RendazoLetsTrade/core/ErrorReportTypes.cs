namespace Rendazo.LetsTrade.Types.LTErrorReportWebService
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=@"http://letstrade.example/")]
    public partial class Instruction
    {
        public string Code { get; set; }
        public string Text { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace=@"http://letstrade.example/")]
    public partial class Change
    {
        public string Name { get; set; }
        public string Text { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace=@"http://letstrade.example/")]
    public partial class Error
    {
        public int Code { get; set; }
        public string Message { get; set; }
    }
}
