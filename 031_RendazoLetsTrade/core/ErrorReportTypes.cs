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

namespace Rendazo.LetsTrade.Types.LTErrorReportWebService
{
    /// <summary>
    /// The engine's side of an extended error report: what it sends along and the server's reply.
    /// </summary>
    public partial class LTErrorReport_Extended
    {
        public Rendazo.LetsTrade.Types.PropertyTypes.ServerProperties ServerProps { get; set; }
        public System.DateTime TimeInformation { get; set; }
        public string Transaction { get; set; }
        public string ErrorMessage { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public LTErrorReport_Reply Reply { get; set; }

        /// <summary>
        /// Puts the engine's log file (LTLogger.LogFileName) into the report.
        /// </summary>
        public void AddLogFiles()
        {
            string file = Rendazo.LetsTrade.LTLogger.LogFileName;
            if (!string.IsNullOrEmpty(file) && System.IO.File.Exists(file))
                LogFile = System.IO.File.ReadAllText(file);
        }
    }
}

namespace Rendazo.LetsTrade.Types.PropertyTypes
{
    /// <summary>
    /// Who calls the LetsTrade server: program, version, installation and client key.
    /// </summary>
    public partial class ServerProperties
    {
        public string Caller { get; set; }
        public string CallerVersion { get; set; }
        public string GUID { get; set; }
        public string WKZ { get; set; }
    }
}
