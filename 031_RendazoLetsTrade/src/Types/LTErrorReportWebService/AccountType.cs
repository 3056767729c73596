namespace Rendazo.LetsTrade.Types.LTErrorReportWebService
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://letstrade.rendazo.de/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public enum AccountType {
        Unknown,
        Girokonto,
        Bargeldkonto,
        Haushaltsbuch,
        Geldkarte,
        Sparkonto,
        Festgeldkonto,
        Bausparvertrag,
        Sparplan,
        Punktekonto,
        Zahlungsservice,
        Kreditkarte,
        Kredit,
        Wertpapierdepot,
        Versicherungsdepot,
        Hypothek,
    }
}
