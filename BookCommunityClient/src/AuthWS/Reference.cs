/*
 * Calls an authentication SOAP service over HTTP and maps its replies to .NET types. AuthService
 * offers each remote operation in two forms: a blocking call built on Invoke, and a Begin/End pair
 * for the asynchronous pattern. All of them share the Url set at construction. UserInformation is
 * the record written into and read out of the SOAP bodies as its public fields.
 * GetAuthorizationTicket returns a string, GetUserInfo and ChangePassword each take a ticket
 * string, and InsertUser takes only a UserInformation.
 */
namespace BookCommunityClient.AuthWS {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    using System.ComponentModel;
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AuthServiceSoap", Namespace="http://www.BookCommunity.org")]
    public class AuthService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public AuthService() {
            // Default endpoint for every call on this instance. Url is a public property, so
            // assigning it after construction redirects that call and all later ones.
            this.Url = "http://localhost/BookCommunityService/AuthService.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.BookCommunity.org/GetAuthorizationTicket", RequestNamespace="http://www.BookCommunity.org", ResponseNamespace="http://www.BookCommunity.org", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetAuthorizationTicket(string userName, string password) {
            // Invoke finds this proxy method's SOAP metadata by the name string, so the string
            // must match the C# method name. The array entries become the request's child elements
            // in the order given, which has to follow the parameter list. A server fault surfaces
            // here as a SoapException and a transport failure as a WebException.
            object[] results = this.Invoke("GetAuthorizationTicket", new object[] {
                        userName,
                        password});
            // Invoke returns the return value first and then any out parameters. This operation
            // has none, so index 0 holds the string reply.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetAuthorizationTicket(string userName, string password, System.AsyncCallback callback, object asyncState) {
            // Starts the same request without blocking and returns at once. The callback runs when
            // the reply arrives, and asyncState is handed back through the returned IAsyncResult.
            return this.BeginInvoke("GetAuthorizationTicket", new object[] {
                        userName,
                        password}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetAuthorizationTicket(System.IAsyncResult asyncResult) {
            // EndInvoke waits if the call is still running and rethrows any fault from the
            // exchange. Pass it only the IAsyncResult from BeginGetAuthorizationTicket, not one
            // from another Begin method.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.BookCommunity.org/GetUserInfo", RequestNamespace="http://www.BookCommunity.org", ResponseNamespace="http://www.BookCommunity.org", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UserInformation GetUserInfo(string ticket) {
            object[] results = this.Invoke("GetUserInfo", new object[] {
                        ticket});
            // A reference-type cast, so a null result comes through as null rather than as an
            // exception; check it before reading fields.
            return ((UserInformation)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetUserInfo(string ticket, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetUserInfo", new object[] {
                        ticket}, callback, asyncState);
        }
        
        /// <remarks/>
        public UserInformation EndGetUserInfo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((UserInformation)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.BookCommunity.org/InsertUser", RequestNamespace="http://www.BookCommunity.org", ResponseNamespace="http://www.BookCommunity.org", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int InsertUser(UserInformation userInfo) {
            object[] results = this.Invoke("InsertUser", new object[] {
                        userInfo});
            // Unboxing cast: results[0] must hold a boxed int. EndInsertUser below relies on the
            // same rule.
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginInsertUser(UserInformation userInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("InsertUser", new object[] {
                        userInfo}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndInsertUser(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.BookCommunity.org/ChangePassword", RequestNamespace="http://www.BookCommunity.org", ResponseNamespace="http://www.BookCommunity.org", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UserInformation ChangePassword(string ticket, UserInformation userInfo) {
            // The ticket and the whole UserInformation record, every field included, go out in one
            // request. The reply is read into a separate UserInformation object that is returned
            // to the caller.
            object[] results = this.Invoke("ChangePassword", new object[] {
                        ticket,
                        userInfo});
            return ((UserInformation)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginChangePassword(string ticket, UserInformation userInfo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ChangePassword", new object[] {
                        ticket,
                        userInfo}, callback, asyncState);
        }
        
        /// <remarks/>
        public UserInformation EndChangePassword(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((UserInformation)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.BookCommunity.org")]
    public class UserInformation {
        
        /// <remarks/>
        public int ID;
        
        /// <remarks/>
        public string RealName;
        
        /// <remarks/>
        public string UserName;
        
        /// <remarks/>
        public string Password;
        
        /// <remarks/>
        public string Address;
        
        /// <remarks/>
        public string Email;
        
        /// <remarks/>
        public string MobilePhone;
        
        /// <remarks/>
        public string HomePhone;
        
        /// <remarks/>
        public string WorkPhone;
        
        /// <remarks/>
        public string Company;
        
        /// <remarks/>
        public string CompanyAddress;
        
        /// <remarks/>
        public int Credit;
    }
}
