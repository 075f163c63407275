using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace WellaVio.tv.zendero {
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="v2Soap", Namespace="http://ws.zendero.tv/")]
    public class v2 : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <remarks/>
        public v2() {
            // The service address comes from the application setting keyed by this class's full
            // name; the built-in address is used only when that key is absent.
            string urlSetting = System.Configuration.ConfigurationSettings.AppSettings["WellaVio.tv.zendero.v2"];
            if ((urlSetting != null)) {
                this.Url = string.Concat(urlSetting, "");
            }
            else {
                this.Url = "http://ws.zendero.tv/v2.asmx";
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.zendero.tv/NewClient", RequestNamespace="http://ws.zendero.tv/", ResponseNamespace="http://ws.zendero.tv/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool NewClient(int AppVersion, int GroupID, string Identifier, string Capabilities, string Token) {
            // Invoke sends a blocking SOAP request and throws on a SOAP fault or transport error.
            // The array is matched to this method's parameters by position, so its order must
            // follow the signature.
            object[] results = this.Invoke("NewClient", new object[] {
                        AppVersion,
                        GroupID,
                        Identifier,
                        Capabilities,
                        Token});
            // The wrapped response carries the return value as the first element.
            return ((bool)(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginNewClient(int AppVersion, int GroupID, string Identifier, string Capabilities, string Token, System.AsyncCallback callback, object asyncState) {
            // Starts the same call without blocking; pass the returned IAsyncResult to
            // EndNewClient to get the result or the exception the call raised.
            return this.BeginInvoke("NewClient", new object[] {
                        AppVersion,
                        GroupID,
                        Identifier,
                        Capabilities,
                        Token}, callback, asyncState);
        }

        /// <remarks/>
        public bool EndNewClient(System.IAsyncResult asyncResult) {
            // EndInvoke blocks until the call started by BeginNewClient completes and rethrows any
            // failure from it.
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.zendero.tv/GetConfig", RequestNamespace="http://ws.zendero.tv/", ResponseNamespace="http://ws.zendero.tv/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Xml.XmlNode GetConfig(int AppVersion, int GroupID, string Identifier, string Capabilities, string Token) {
            // The configuration comes back as a raw XML node; reading its contents is left to the
            // caller.
            object[] results = this.Invoke("GetConfig", new object[] {
                        AppVersion,
                        GroupID,
                        Identifier,
                        Capabilities,
                        Token});
            // Yields null when the response carries no element.
            return ((System.Xml.XmlNode)(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginGetConfig(int AppVersion, int GroupID, string Identifier, string Capabilities, string Token, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetConfig", new object[] {
                        AppVersion,
                        GroupID,
                        Identifier,
                        Capabilities,
                        Token}, callback, asyncState);
        }

        /// <remarks/>
        public System.Xml.XmlNode EndGetConfig(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlNode)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.zendero.tv/ReportPlay", RequestNamespace="http://ws.zendero.tv/", ResponseNamespace="http://ws.zendero.tv/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ReportPlay(int AppVersion, int GroupID, string Identifier, int CampaignID, string Token) {
            // ReportPlay has no return value, so only a thrown exception shows that the report
            // failed.
            this.Invoke("ReportPlay", new object[] {
                        AppVersion,
                        GroupID,
                        Identifier,
                        CampaignID,
                        Token});
        }

        /// <remarks/>
        public System.IAsyncResult BeginReportPlay(int AppVersion, int GroupID, string Identifier, int CampaignID, string Token, System.AsyncCallback callback, object asyncState) {
            // Pair with EndReportPlay, which is where failures of this call surface.
            return this.BeginInvoke("ReportPlay", new object[] {
                        AppVersion,
                        GroupID,
                        Identifier,
                        CampaignID,
                        Token}, callback, asyncState);
        }

        /// <remarks/>
        public void EndReportPlay(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.zendero.tv/InvalidateCache", RequestNamespace="http://ws.zendero.tv/", ResponseNamespace="http://ws.zendero.tv/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void InvalidateCache(string SecretShhhh) {
            // Sends only the SecretShhhh value. None of the version, group or identifier fields
            // the other calls send are included.
            this.Invoke("InvalidateCache", new object[] {
                        SecretShhhh});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginInvalidateCache(string SecretShhhh, System.AsyncCallback callback, object asyncState) {
            // Pair with EndInvalidateCache to observe completion or failure.
            return this.BeginInvoke("InvalidateCache", new object[] {
                        SecretShhhh}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndInvalidateCache(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.zendero.tv/AssignGroup", RequestNamespace="http://ws.zendero.tv/", ResponseNamespace="http://ws.zendero.tv/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AssignGroup(int AppVersion, string Identifier, string Token) {
            // Unlike the other calls, this one takes no GroupID; the group number comes back as
            // the result.
            object[] results = this.Invoke("AssignGroup", new object[] {
                        AppVersion,
                        Identifier,
                        Token});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAssignGroup(int AppVersion, string Identifier, string Token, System.AsyncCallback callback, object asyncState) {
            // Pair with EndAssignGroup to read the returned group number.
            return this.BeginInvoke("AssignGroup", new object[] {
                        AppVersion,
                        Identifier,
                        Token}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndAssignGroup(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
    }
}
