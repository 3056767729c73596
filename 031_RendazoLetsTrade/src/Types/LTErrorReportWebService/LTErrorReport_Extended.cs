using System.Diagnostics;
using System.Xml.Serialization;
using System;
using System.ComponentModel;
using System.Web.Services;
namespace Rendazo.LetsTrade.Types.LTErrorReportWebService {
  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
  [System.SerializableAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace=@"http://letstrade.example/")]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class LTErrorReport_Extended : LTErrorReport_Basic {
    
    private TPerson customerField;
    
    private string logFileField;

    /// <remarks/>
    public TPerson Customer {
      get {
        return this.customerField;
      }
      set {
        this.customerField = value;
      }
    }
    
    /// <remarks/>
    public string LogFile {
      get {
        return this.logFileField;
      }
      set {
        this.logFileField = value;
      }
    }
  }
}
