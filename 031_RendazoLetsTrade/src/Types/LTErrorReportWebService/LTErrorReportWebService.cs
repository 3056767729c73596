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
  public partial class LTErrorReport_Reply {
    
    private string messageField;
    
    private Instruction[] instructionsField;
    
    private TPerson contactInformationField;
    
    private string bucketIDField;
    
    private string trackingIDField;
    
    private bool needLogFilesField;
    
    private string reportIDField;

    /// <remarks/>
    public string Message {
      get {
        return this.messageField;
      }
      set {
        this.messageField = value;
      }
    }
    
    /// <remarks/>
    public Instruction[] Instructions {
      get {
        return this.instructionsField;
      }
      set {
        this.instructionsField = value;
      }
    }
    
    /// <remarks/>
    public TPerson ContactInformation {
      get {
        return this.contactInformationField;
      }
      set {
        this.contactInformationField = value;
      }
    }
    
    /// <remarks/>
    public string BucketID {
      get {
        return this.bucketIDField;
      }
      set {
        this.bucketIDField = value;
      }
    }
    
    /// <remarks/>
    public string TrackingID {
      get {
        return this.trackingIDField;
      }
      set {
        this.trackingIDField = value;
      }
    }
    
    /// <remarks/>
    public bool NeedLogFiles {
      get {
        return this.needLogFilesField;
      }
      set {
        this.needLogFilesField = value;
      }
    }
    
    /// <remarks/>
    public string ReportID {
      get {
        return this.reportIDField;
      }
      set {
        this.reportIDField = value;
      }
    }
  }
  
  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
  [System.SerializableAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace=@"http://letstrade.example/")]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class PackageChanges {
    
    private string packageField;
    
    private Change[] changesField;

    /// <remarks/>
    public string Package {
      get {
        return this.packageField;
      }
      set {
        this.packageField = value;
      }
    }
    
    /// <remarks/>
    public Change[] Changes {
      get {
        return this.changesField;
      }
      set {
        this.changesField = value;
      }
    }
  }
  
  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
  [System.SerializableAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace=@"http://letstrade.example/")]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class Parameter {
    
    private string paramNameField;
    
    private TMetric metricField;

    /// <remarks/>
    public string ParamName {
      get {
        return this.paramNameField;
      }
      set {
        this.paramNameField = value;
      }
    }
    
    /// <remarks/>
    public TMetric Metric {
      get {
        return this.metricField;
      }
      set {
        this.metricField = value;
      }
    }
  }
  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
  [System.SerializableAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace=@"http://letstrade.example/")]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class StringPair {
    
    private string keyField;
    
    private string valueField;

    /// <remarks/>
    public string Key {
      get {
        return this.keyField;
      }
      set {
        this.keyField = value;
      }
    }
    
    /// <remarks/>
    public string Value {
      get {
        return this.valueField;
      }
      set {
        this.valueField = value;
      }
    }
  }
  
  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
  [System.SerializableAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace=@"http://letstrade.example/")]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class StringVersionPair {
    
    private string keyField;
    
    private Version valueField;

    /// <remarks/>
    public string Key {
      get {
        return this.keyField;
      }
      set {
        this.keyField = value;
      }
    }
    
    /// <remarks/>
    public Version Value {
      get {
        return this.valueField;
      }
      set {
        this.valueField = value;
      }
    }
  }
  
  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
  [System.SerializableAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace=@"http://letstrade.example/")]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class TMetric {
    
    private int quantityField;
    
    private ECharSet charSetField;

    /// <remarks/>
    public int Quantity {
      get {
        return this.quantityField;
      }
      set {
        this.quantityField = value;
      }
    }
    
    /// <remarks/>
    public ECharSet CharSet {
      get {
        return this.charSetField;
      }
      set {
        this.charSetField = value;
      }
    }
  }
  
  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
  [System.SerializableAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace=@"http://letstrade.example/")]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class TPerson {
    
    private string customerNumberField;
    
    private string nameField;
    
    private string eMailAdressField;
    
    private string streetField;
    
    private string postCodeField;
    
    private string cityField;
    
    private string telephoneField;
    
    private string faxField;
    
    private string urlField;

    /// <remarks/>
    public string CustomerNumber {
      get {
        return this.customerNumberField;
      }
      set {
        this.customerNumberField = value;
      }
    }
    
    /// <remarks/>
    public string Name {
      get {
        return this.nameField;
      }
      set {
        this.nameField = value;
      }
    }
    
    /// <remarks/>
    public string EMailAdress {
      get {
        return this.eMailAdressField;
      }
      set {
        this.eMailAdressField = value;
      }
    }
    
    /// <remarks/>
    public string Street {
      get {
        return this.streetField;
      }
      set {
        this.streetField = value;
      }
    }
    
    /// <remarks/>
    public string PostCode {
      get {
        return this.postCodeField;
      }
      set {
        this.postCodeField = value;
      }
    }
    
    /// <remarks/>
    public string City {
      get {
        return this.cityField;
      }
      set {
        this.cityField = value;
      }
    }
    
    /// <remarks/>
    public string Telephone {
      get {
        return this.telephoneField;
      }
      set {
        this.telephoneField = value;
      }
    }
    
    /// <remarks/>
    public string Fax {
      get {
        return this.faxField;
      }
      set {
        this.faxField = value;
      }
    }
    
    /// <remarks/>
    public string URL {
      get {
        return this.urlField;
      }
      set {
        this.urlField = value;
      }
    }
  }
  
  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
  [System.SerializableAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace=@"http://letstrade.example/")]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class Update {
    
    private PackageChanges[] packageChangesField;
    
    private bool isMandatoryField;
    
    private bool isBetaField;
    
    private System.DateTime datumField;
    
    private int groesseField;
    
    private string hashField;
    
    private string linkField;
    
    private int version4Field;
    
    private int version3Field;
    
    private int version2Field;
    
    private int version1Field;
    

    /// <remarks/>
    public PackageChanges[] PackageChanges {
      get {
        return this.packageChangesField;
      }
      set {
        this.packageChangesField = value;
      }
    }

    /// <remarks/>
    public bool IsMandatory {
      get {
        return this.isMandatoryField;
      }
      set {
        this.isMandatoryField = value;
      }
    }

    /// <remarks/>
    public bool IsBeta {
      get {
        return this.isBetaField;
      }
      set {
        this.isBetaField = value;
      }
    }

    /// <remarks/>
    public System.DateTime Datum {
      get {
        return this.datumField;
      }
      set {
        this.datumField = value;
      }
    }

    /// <remarks/>
    public int Groesse {
      get {
        return this.groesseField;
      }
      set {
        this.groesseField = value;
      }
    }

    /// <remarks/>
    public string Hash {
      get {
        return this.hashField;
      }
      set {
        this.hashField = value;
      }
    }

    /// <remarks/>
    public string Link {
      get {
        return this.linkField;
      }
      set {
        this.linkField = value;
      }
    }

    /// <remarks/>
    public int Version4 {
      get {
        return this.version4Field;
      }
      set {
        this.version4Field = value;
      }
    }

    /// <remarks/>
    public int Version3 {
      get {
        return this.version3Field;
      }
      set {
        this.version3Field = value;
      }
    }

    /// <remarks/>
    public int Version2 {
      get {
        return this.version2Field;
      }
      set {
        this.version2Field = value;
      }
    }

    /// <remarks/>
    public int Version1 {
      get {
        return this.version1Field;
      }
      set {
        this.version1Field = value;
      }
    }
  }
  
  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
  [System.SerializableAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace=@"http://letstrade.example/")]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class Version {
    
    private int buildField;
    
    private int patchField;
    
    private int minorField;
    
    private int majorField;

    /// <remarks/>
    public int Build {
      get {
        return this.buildField;
      }
      set {
        this.buildField = value;
      }
    }
    
    /// <remarks/>
    public int Patch {
      get {
        return this.patchField;
      }
      set {
        this.patchField = value;
      }
    }
    
    /// <remarks/>
    public int Minor {
      get {
        return this.minorField;
      }
      set {
        this.minorField = value;
      }
    }
    
    /// <remarks/>
    public int Major {
      get {
        return this.majorField;
      }
      set {
        this.majorField = value;
      }
    }
  }
  
  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class ReportErrorCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    private object[] results;
    
    internal ReportErrorCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
        base(exception, cancelled, userState) {
      this.results = results;
    }
    
    /// <remarks/>
    public Error Result {
      get {
        this.RaiseExceptionIfNecessary();
        return ((Error)(this.results[0]));
      }
    }
    
    /// <remarks/>
    public LTErrorReport_Reply Reply {
      get {
        this.RaiseExceptionIfNecessary();
        return ((LTErrorReport_Reply)(this.results[1]));
      }
    }
  }

  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class ReportErrorExtendedCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    private object[] results;
    
    internal ReportErrorExtendedCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
        base(exception, cancelled, userState) {
      this.results = results;
    }
    
    /// <remarks/>
    public Error Result {
      get {
        this.RaiseExceptionIfNecessary();
        return ((Error)(this.results[0]));
      }
    }
    
    /// <remarks/>
    public LTErrorReport_Reply Reply {
      get {
        this.RaiseExceptionIfNecessary();
        return ((LTErrorReport_Reply)(this.results[1]));
      }
    }
  }

  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class ReportErrorExtendedTestCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    private object[] results;
    
    internal ReportErrorExtendedTestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
        base(exception, cancelled, userState) {
      this.results = results;
    }
    
    /// <remarks/>
    public Error Result {
      get {
        this.RaiseExceptionIfNecessary();
        return ((Error)(this.results[0]));
      }
    }
    
    /// <remarks/>
    public LTErrorReport_Reply Reply {
      get {
        this.RaiseExceptionIfNecessary();
        return ((LTErrorReport_Reply)(this.results[1]));
      }
    }
  }

  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class ReportErrorTestCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    private object[] results;
    
    internal ReportErrorTestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
        base(exception, cancelled, userState) {
      this.results = results;
    }
    
    /// <remarks/>
    public Error Result {
      get {
        this.RaiseExceptionIfNecessary();
        return ((Error)(this.results[0]));
      }
    }
    
    /// <remarks/>
    public LTErrorReport_Reply Reply {
      get {
        this.RaiseExceptionIfNecessary();
        return ((LTErrorReport_Reply)(this.results[1]));
      }
    }
  }
}
