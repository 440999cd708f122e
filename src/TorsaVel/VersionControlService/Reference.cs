namespace TorsaVel.VersionControlService {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    // Client of the update service: the client's name and version in, the update it should offer out.
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ReleaseManagerSoap", Namespace="postage.example/VersionControlService")]
    public partial class ReleaseManager : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("postage.example/VersionControlService/CheckVersion", RequestNamespace="postage.example/VersionControlService", ResponseNamespace="postage.example/VersionControlService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VersionControlResponse CheckVersion(VersionControlRequest VersionControlRequest) {
            object[] results = this.Invoke("CheckVersion", new object[] {
                        VersionControlRequest});
            return ((VersionControlResponse)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="postage.example/VersionControlService")]
    public partial class VersionControlRequest : DataValidator {
        
        /// <remarks/>
        public int AccountNumber;
        
        /// <remarks/>
        public string AppName;
        
        /// <remarks/>
        public string AppVersion;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="postage.example/VersionControlService")]
    public partial class VersionControlResponse {
        
        /// <remarks/>
        public string UpdateAction;
        
        /// <remarks/>
        public string Version;
        
        /// <remarks/>
        public string Description;
        
        /// <remarks/>
        public string DownloadURL;
    }
}
