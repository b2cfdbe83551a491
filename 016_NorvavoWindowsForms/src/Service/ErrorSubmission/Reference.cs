#pragma warning disable 1591

namespace Norvavo.Windows.Forms.Service.ErrorSubmission {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="SubmitErrorSoap", Namespace="http://tempuri.org/")]
    public class SubmitError : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback ReportExceptionExOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReportExceptionWithAppLogOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReportExceptionOperationCompleted;

        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public SubmitError() {
            this.Url = "http://errors.example/SubmitError.asmx";
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        /// <remarks/>
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        /// <remarks/>
        public event ReportExceptionExCompletedEventHandler ReportExceptionExCompleted;
        
        /// <remarks/>
        public event ReportExceptionWithAppLogCompletedEventHandler ReportExceptionWithAppLogCompleted;
        
        /// <remarks/>
        public event ReportExceptionCompletedEventHandler ReportExceptionCompleted;

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ReportExceptionEx", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int ReportExceptionEx(string appShortName, string appVersion, string appErrorMessage, string appErrorDetails, string appEmailAddress, string appProblemDescription) {
            object[] results = this.Invoke("ReportExceptionEx", new object[] {
                        appShortName,
                        appVersion,
                        appErrorMessage,
                        appErrorDetails,
                        appEmailAddress,
                        appProblemDescription});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReportExceptionEx(string appShortName, string appVersion, string appErrorMessage, string appErrorDetails, string appEmailAddress, string appProblemDescription, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReportExceptionEx", new object[] {
                        appShortName,
                        appVersion,
                        appErrorMessage,
                        appErrorDetails,
                        appEmailAddress,
                        appProblemDescription}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndReportExceptionEx(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void ReportExceptionExAsync(string appShortName, string appVersion, string appErrorMessage, string appErrorDetails, string appEmailAddress, string appProblemDescription) {
            this.ReportExceptionExAsync(appShortName, appVersion, appErrorMessage, appErrorDetails, appEmailAddress, appProblemDescription, null);
        }
        
        /// <remarks/>
        public void ReportExceptionExAsync(string appShortName, string appVersion, string appErrorMessage, string appErrorDetails, string appEmailAddress, string appProblemDescription, object userState) {
            if ((this.ReportExceptionExOperationCompleted == null)) {
                this.ReportExceptionExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReportExceptionExOperationCompleted);
            }
            this.InvokeAsync("ReportExceptionEx", new object[] {
                        appShortName,
                        appVersion,
                        appErrorMessage,
                        appErrorDetails,
                        appEmailAddress,
                        appProblemDescription}, this.ReportExceptionExOperationCompleted, userState);
        }
        
        private void OnReportExceptionExOperationCompleted(object arg) {
            if ((this.ReportExceptionExCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReportExceptionExCompleted(this, new ReportExceptionExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ReportExceptionWithAppLog", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int ReportExceptionWithAppLog(string appShortName, string appVersion, string appErrorMessage, string appErrorDetails, string appEmailAddress, string appProblemDescription, string appLogText) {
            object[] results = this.Invoke("ReportExceptionWithAppLog", new object[] {
                        appShortName,
                        appVersion,
                        appErrorMessage,
                        appErrorDetails,
                        appEmailAddress,
                        appProblemDescription,
                        appLogText});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReportExceptionWithAppLog(string appShortName, string appVersion, string appErrorMessage, string appErrorDetails, string appEmailAddress, string appProblemDescription, string appLogText, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReportExceptionWithAppLog", new object[] {
                        appShortName,
                        appVersion,
                        appErrorMessage,
                        appErrorDetails,
                        appEmailAddress,
                        appProblemDescription,
                        appLogText}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndReportExceptionWithAppLog(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void ReportExceptionWithAppLogAsync(string appShortName, string appVersion, string appErrorMessage, string appErrorDetails, string appEmailAddress, string appProblemDescription, string appLogText) {
            this.ReportExceptionWithAppLogAsync(appShortName, appVersion, appErrorMessage, appErrorDetails, appEmailAddress, appProblemDescription, appLogText, null);
        }
        
        /// <remarks/>
        public void ReportExceptionWithAppLogAsync(string appShortName, string appVersion, string appErrorMessage, string appErrorDetails, string appEmailAddress, string appProblemDescription, string appLogText, object userState) {
            if ((this.ReportExceptionWithAppLogOperationCompleted == null)) {
                this.ReportExceptionWithAppLogOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReportExceptionWithAppLogOperationCompleted);
            }
            this.InvokeAsync("ReportExceptionWithAppLog", new object[] {
                        appShortName,
                        appVersion,
                        appErrorMessage,
                        appErrorDetails,
                        appEmailAddress,
                        appProblemDescription,
                        appLogText}, this.ReportExceptionWithAppLogOperationCompleted, userState);
        }
        
        private void OnReportExceptionWithAppLogOperationCompleted(object arg) {
            if ((this.ReportExceptionWithAppLogCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReportExceptionWithAppLogCompleted(this, new ReportExceptionWithAppLogCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ReportException", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int ReportException(string appShortName, string appVersion, string appErrorMessage, string appErrorDetails) {
            object[] results = this.Invoke("ReportException", new object[] {
                        appShortName,
                        appVersion,
                        appErrorMessage,
                        appErrorDetails});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginReportException(string appShortName, string appVersion, string appErrorMessage, string appErrorDetails, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReportException", new object[] {
                        appShortName,
                        appVersion,
                        appErrorMessage,
                        appErrorDetails}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndReportException(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void ReportExceptionAsync(string appShortName, string appVersion, string appErrorMessage, string appErrorDetails) {
            this.ReportExceptionAsync(appShortName, appVersion, appErrorMessage, appErrorDetails, null);
        }
        
        /// <remarks/>
        public void ReportExceptionAsync(string appShortName, string appVersion, string appErrorMessage, string appErrorDetails, object userState) {
            if ((this.ReportExceptionOperationCompleted == null)) {
                this.ReportExceptionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReportExceptionOperationCompleted);
            }
            this.InvokeAsync("ReportException", new object[] {
                        appShortName,
                        appVersion,
                        appErrorMessage,
                        appErrorDetails}, this.ReportExceptionOperationCompleted, userState);
        }
        
        private void OnReportExceptionOperationCompleted(object arg) {
            if ((this.ReportExceptionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReportExceptionCompleted(this, new ReportExceptionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }

        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void ReportExceptionExCompletedEventHandler(object sender, ReportExceptionExCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ReportExceptionExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal ReportExceptionExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public int Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void ReportExceptionWithAppLogCompletedEventHandler(object sender, ReportExceptionWithAppLogCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ReportExceptionWithAppLogCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal ReportExceptionWithAppLogCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public int Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void ReportExceptionCompletedEventHandler(object sender, ReportExceptionCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ReportExceptionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal ReportExceptionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public int Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }
    }
}

#pragma warning restore 1591
