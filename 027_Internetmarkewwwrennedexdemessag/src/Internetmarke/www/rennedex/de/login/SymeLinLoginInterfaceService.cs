/*
 * Client proxy for the login SOAP service, built on SoapHttpClientProtocol. Each of its four
 * operations has a blocking method plus a Begin/End pair for asynchronous use. Each one passes its
 * request object to the base class, which serializes it as a document-literal wrapped SOAP body,
 * sends it to Url and deserializes the "return" element into the typed response. The XmlInclude
 * attributes list the derived request and response types so XmlSerializer can handle them when
 * they appear through their base types. IMarke.loginOnlinePoststelleIntern creates a new instance
 * for each login and calls reqLogin synchronously.
 */
namespace Internetmarke.www.rennedex.de.login {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="SymeLinLoginInterfaceServiceSoapBinding", Namespace="http://service.symelin.de/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BuisinessObject))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(abstractCollection))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(request))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(response))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(reqLogin))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(reqLoginResponse))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(reqLogout))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(reqLogoutResponse))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(reqReadPromotions))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(reqReadPromotionsResponse))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(reqResetPassword))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(reqResetPasswordResponse))]
    public class SymeLinLoginInterfaceService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Sets the endpoint for every call made through this instance; a caller may change Url
        /// before invoking an operation.
        /// </summary>
        public SymeLinLoginInterfaceService() {
            this.Url = "https://www.rennedex.de/services/login";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("reqLogin", RequestNamespace="http://service.symelin.de/", ResponseNamespace="http://service.symelin.de/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("return", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ResLogin reqLogin([System.Xml.Serialization.XmlElementAttribute("reqLogin", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] ReqLogin reqLogin1) {
            // Invoke serializes the single wrapped parameter, sends it and returns the
            // deserialized out values; element 0 is the "return" element. A SOAP fault is raised
            // as a SoapException instead of being returned, so callers that only check
            // responseCode never see faults through that check.
            object[] results = this.Invoke("reqLogin", new object[] {
                        reqLogin1});
            return ((ResLogin)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginreqLogin(ReqLogin reqLogin1, System.AsyncCallback callback, object asyncState) {
            // Starts the same call without blocking; callback runs when it completes, and
            // asyncState is handed back through the IAsyncResult.
            return this.BeginInvoke("reqLogin", new object[] {
                        reqLogin1}, callback, asyncState);
        }
        
        /// <remarks/>
        public ResLogin EndreqLogin(System.IAsyncResult asyncResult) {
            // Must be passed the IAsyncResult from BeginreqLogin; it blocks until the call
            // finishes and throws any error from it.
            object[] results = this.EndInvoke(asyncResult);
            return ((ResLogin)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("reqLogout", RequestNamespace="http://service.symelin.de/", ResponseNamespace="http://service.symelin.de/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("return", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ResLogout reqLogout([System.Xml.Serialization.XmlElementAttribute("reqLogout", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] ReqLogout reqLogout1) {
            // Same pattern as reqLogin: one wrapped request in, the first result cast to
            // ResLogout.
            object[] results = this.Invoke("reqLogout", new object[] {
                        reqLogout1});
            return ((ResLogout)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginreqLogout(ReqLogout reqLogout1, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start of reqLogout; finish it with EndreqLogout.
            return this.BeginInvoke("reqLogout", new object[] {
                        reqLogout1}, callback, asyncState);
        }
        
        /// <remarks/>
        public ResLogout EndreqLogout(System.IAsyncResult asyncResult) {
            // Completes a BeginreqLogout call and yields its typed result.
            object[] results = this.EndInvoke(asyncResult);
            return ((ResLogout)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("reqReadPromotions", RequestNamespace="http://service.symelin.de/", ResponseNamespace="http://service.symelin.de/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("return", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ResReadPromotions reqReadPromotions([System.Xml.Serialization.XmlElementAttribute("reqReadPromotions", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] ReqReadPromotions reqReadPromotions1) {
            // Same synchronous pattern, with the result cast to ResReadPromotions.
            object[] results = this.Invoke("reqReadPromotions", new object[] {
                        reqReadPromotions1});
            return ((ResReadPromotions)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginreqReadPromotions(ReqReadPromotions reqReadPromotions1, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start of reqReadPromotions; finish it with EndreqReadPromotions.
            return this.BeginInvoke("reqReadPromotions", new object[] {
                        reqReadPromotions1}, callback, asyncState);
        }
        
        /// <remarks/>
        public ResReadPromotions EndreqReadPromotions(System.IAsyncResult asyncResult) {
            // Completes a BeginreqReadPromotions call and yields its typed result.
            object[] results = this.EndInvoke(asyncResult);
            return ((ResReadPromotions)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("reqResetPassword", RequestNamespace="http://service.symelin.de/", ResponseNamespace="http://service.symelin.de/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("return", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ResResetPassword reqResetPassword([System.Xml.Serialization.XmlElementAttribute("reqResetPassword", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] ReqResetPassword reqResetPassword1) {
            // Same synchronous pattern, with the result cast to ResResetPassword.
            object[] results = this.Invoke("reqResetPassword", new object[] {
                        reqResetPassword1});
            return ((ResResetPassword)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginreqResetPassword(ReqResetPassword reqResetPassword1, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start of reqResetPassword; finish it with EndreqResetPassword.
            return this.BeginInvoke("reqResetPassword", new object[] {
                        reqResetPassword1}, callback, asyncState);
        }
        
        /// <remarks/>
        public ResResetPassword EndreqResetPassword(System.IAsyncResult asyncResult) {
            // Completes a BeginreqResetPassword call; a cast failure here would mean the returned
            // element was not a ResResetPassword.
            object[] results = this.EndInvoke(asyncResult);
            return ((ResResetPassword)(results[0]));
        }
    }
}
