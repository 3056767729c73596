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
  [System.Xml.Serialization.XmlIncludeAttribute(typeof(LTErrorReport_Extended))]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class LTErrorReport_Basic {
    
    private string iDField;
    
    private BankingContactInformation bankingContactInformationField;
    
    private string errorMessageField;
    
    private Parameter[] paramListField;
    
    private string accountTypeField;
    
    private System.DateTime timeInformationField;
    
    private string countryField;
    
    private string bICField;
    
    private string transactionField;
    
    private LTErrorReport_Reply replyField;

    /// <remarks/>
    public string ID {
      get {
        return this.iDField;
      }
      set {
        this.iDField = value;
      }
    }
    
    /// <remarks/>
    public BankingContactInformation BankingContactInformation {
      get {
        return this.bankingContactInformationField;
      }
      set {
        this.bankingContactInformationField = value;
      }
    }
    
    /// <remarks/>
    public string ErrorMessage {
      get {
        return this.errorMessageField;
      }
      set {
        this.errorMessageField = value;
      }
    }
    
    /// <remarks/>
    public Parameter[] ParamList {
      get {
        return this.paramListField;
      }
      set {
        this.paramListField = value;
      }
    }
    
    /// <remarks/>
    public string AccountType {
      get {
        return this.accountTypeField;
      }
      set {
        this.accountTypeField = value;
      }
    }
    
    /// <remarks/>
    public System.DateTime TimeInformation {
      get {
        return this.timeInformationField;
      }
      set {
        this.timeInformationField = value;
      }
    }
    
    /// <remarks/>
    public string Country {
      get {
        return this.countryField;
      }
      set {
        this.countryField = value;
      }
    }
    
    /// <remarks/>
    public string BIC {
      get {
        return this.bICField;
      }
      set {
        this.bICField = value;
      }
    }
    
    /// <remarks/>
    public string Transaction {
      get {
        return this.transactionField;
      }
      set {
        this.transactionField = value;
      }
    }
    
    /// <remarks/>
    public LTErrorReport_Reply Reply {
      get {
        return this.replyField;
      }
      set {
        this.replyField = value;
      }
    }
  }
}
