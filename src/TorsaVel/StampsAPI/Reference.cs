namespace TorsaVel.StampsAPI {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    // Client of the stamp image service. The same StampsRequest, as XML in the form field
    // stampsRequestXML, may also be posted to Url + "/GetStampsXML" (QuatalixStampsService), which
    // answers a StampsResponse document.
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="TorsaVelServiceSoap", Namespace="postage.example/StampsAPI")]
    public partial class TorsaVelService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("postage.example/StampsAPI/GetStamps", RequestNamespace="postage.example/StampsAPI", ResponseNamespace="postage.example/StampsAPI", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public StampsResponse GetStamps(StampsRequest StampsRequest) {
            object[] results = this.Invoke("GetStamps", new object[] {
                        StampsRequest});
            return ((StampsResponse)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="postage.example/StampsAPI")]
    public partial class StampsRequest : DataValidator {
        
        /// <remarks/>
        public string RequesterID;
        
        /// <remarks/>
        public string AccountID;
        
        /// <remarks/>
        public string PassPhrase;
        
        /// <remarks/>
        public string ReferenceID;
        
        /// <remarks/>
        public string MediaType;
        
        /// <remarks/>
        public string ImageFormat;
        
        /// <remarks/>
        public string Test;
        
        /// <remarks/>
        public StampRequest[] StampRequests;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="postage.example/StampsAPI")]
    public partial class StampRequest : DataValidator {
        
        /// <remarks/>
        public string MailClass;
        
        /// <remarks/>
        public string MailpieceShape;
        
        /// <remarks/>
        public string UseUserRate;
        
        /// <remarks/>
        public decimal UserRate;
        
        /// <remarks/>
        public string Date;
        
        /// <remarks/>
        public string ToCountryCode;
        
        /// <remarks/>
        public int Count;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="postage.example/StampsAPI")]
    public partial class StampsResponse {
        
        /// <remarks/>
        public string ErrorMessagePrinting;
        
        /// <remarks/>
        public string ErrorMessagePostage;
        
        /// <remarks/>
        public decimal PostageBalance;
        
        /// <remarks/>
        public int SuccessCountPostage;
        
        /// <remarks/>
        public string Base64LabelImage;
        
        /// <remarks/>
        public string[] ImageData;
    }
}
