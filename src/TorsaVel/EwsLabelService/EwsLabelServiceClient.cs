namespace TorsaVel.EwsLabelService {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    // Client of the label service (pass phrase, account status, postage purchase). The account
    // number, pass phrase, application name and version travel with every call in the
    // LabelServiceHeader SOAP header; the request bodies carry their own CertifiedIntermediary.
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="EwsLabelServiceSoap", Namespace="www.envmgr.com/LabelService")]
    public partial class EwsLabelService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public LabelServiceHeader LabelServiceHeaderValue = new LabelServiceHeader();
        
        /// <remarks/>
        public string AccountNumber {
            get { return this.LabelServiceHeaderValue.AccountNumber; }
            set { this.LabelServiceHeaderValue.AccountNumber = value; }
        }
        
        /// <remarks/>
        public string PassPhrase {
            get { return this.LabelServiceHeaderValue.PassPhrase; }
            set { this.LabelServiceHeaderValue.PassPhrase = value; }
        }
        
        /// <remarks/>
        public string AppName {
            get { return this.LabelServiceHeaderValue.AppName; }
            set { this.LabelServiceHeaderValue.AppName = value; }
        }
        
        /// <remarks/>
        public System.Version AppVersion {
            get { return new System.Version(this.LabelServiceHeaderValue.AppVersion); }
            set { this.LabelServiceHeaderValue.AppVersion = value.ToString(); }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("LabelServiceHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("www.envmgr.com/LabelService/GetAccountStatus", RequestNamespace="www.envmgr.com/LabelService", ResponseNamespace="www.envmgr.com/LabelService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AccountStatusResponse GetAccountStatus(AccountStatusRequest AccountStatusRequest) {
            object[] results = this.Invoke("GetAccountStatus", new object[] {
                        AccountStatusRequest});
            return ((AccountStatusResponse)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("LabelServiceHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("www.envmgr.com/LabelService/ChangePassPhrase", RequestNamespace="www.envmgr.com/LabelService", ResponseNamespace="www.envmgr.com/LabelService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ChangePassPhraseRequestResponse ChangePassPhrase(ChangePassPhraseRequest ChangePassPhraseRequest) {
            object[] results = this.Invoke("ChangePassPhrase", new object[] {
                        ChangePassPhraseRequest});
            return ((ChangePassPhraseRequestResponse)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("LabelServiceHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("www.envmgr.com/LabelService/BuyPostage", RequestNamespace="www.envmgr.com/LabelService", ResponseNamespace="www.envmgr.com/LabelService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RecreditRequestResponse BuyPostage(RecreditRequest RecreditRequest) {
            object[] results = this.Invoke("BuyPostage", new object[] {
                        RecreditRequest});
            return ((RecreditRequestResponse)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("LabelServiceHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("www.envmgr.com/LabelService/GetChallengeQuestion", RequestNamespace="www.envmgr.com/LabelService", ResponseNamespace="www.envmgr.com/LabelService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ChallengeQuestionResponse GetChallengeQuestion(ChallengeQuestionRequest ChallengeQuestionRequest) {
            object[] results = this.Invoke("GetChallengeQuestion", new object[] {
                        ChallengeQuestionRequest});
            return ((ChallengeQuestionResponse)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("LabelServiceHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("www.envmgr.com/LabelService/ResetSuspendedAccount", RequestNamespace="www.envmgr.com/LabelService", ResponseNamespace="www.envmgr.com/LabelService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ResetSuspendedAccountRequestResponse ResetSuspendedAccount(ResetSuspendedAccountRequest ResetSuspendedAccountRequest) {
            object[] results = this.Invoke("ResetSuspendedAccount", new object[] {
                        ResetSuspendedAccountRequest});
            return ((ResetSuspendedAccountRequestResponse)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/LabelService")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="www.envmgr.com/LabelService", IsNullable=false)]
    public partial class LabelServiceHeader : System.Web.Services.Protocols.SoapHeader {
        
        /// <remarks/>
        public string AccountNumber;
        
        /// <remarks/>
        public string PassPhrase;
        
        /// <remarks/>
        public string AppName;
        
        /// <remarks/>
        public string AppVersion = "0.0";
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/LabelService")]
    public partial class CertifiedIntermediary : DataValidator {
        
        /// <remarks/>
        public string AccountID;
        
        /// <remarks/>
        public string PassPhrase;
        
        /// <remarks/>
        public decimal PostageBalance;
        
        /// <remarks/>
        public string ReferenceID;
        
        /// <remarks/>
        public string DeviceID;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/LabelService")]
    public partial class AccountStatusRequest : DataValidator {
        
        /// <remarks/>
        public string RequesterID;
        
        /// <remarks/>
        public string RequestID;
        
        /// <remarks/>
        public CertifiedIntermediary CertifiedIntermediary;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/LabelService")]
    public partial class AccountStatusResponse {
        
        /// <remarks/>
        public int Status;
        
        /// <remarks/>
        public string ErrorMessage;
        
        /// <remarks/>
        public CertifiedIntermediary CertifiedIntermediary;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/LabelService")]
    public partial class ChangePassPhraseRequest : DataValidator {
        
        /// <remarks/>
        public string RequesterID;
        
        /// <remarks/>
        public string RequestID;
        
        /// <remarks/>
        public CertifiedIntermediary CertifiedIntermediary;
        
        /// <remarks/>
        public string NewPassPhrase;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/LabelService")]
    public partial class ChangePassPhraseRequestResponse {
        
        /// <remarks/>
        public int Status;
        
        /// <remarks/>
        public string ErrorMessage;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/LabelService")]
    public partial class RecreditRequest : DataValidator {
        
        /// <remarks/>
        public string RequesterID;
        
        /// <remarks/>
        public string RequestID;
        
        /// <remarks/>
        public CertifiedIntermediary CertifiedIntermediary;
        
        /// <remarks/>
        public string RecreditAmount;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/LabelService")]
    public partial class RecreditRequestResponse {
        
        /// <remarks/>
        public int Status;
        
        /// <remarks/>
        public string ErrorMessage;
        
        /// <remarks/>
        public CertifiedIntermediary CertifiedIntermediary;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/LabelService")]
    public partial class ChallengeQuestionRequest : DataValidator {
        
        /// <remarks/>
        public string RequesterID;
        
        /// <remarks/>
        public string RequestID;
        
        /// <remarks/>
        public string AccountID;
        
        /// <remarks/>
        public string EMail;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/LabelService")]
    public partial class ChallengeQuestionResponse {
        
        /// <remarks/>
        public int Status;
        
        /// <remarks/>
        public string Question;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/LabelService")]
    public partial class ResetSuspendedAccountRequest : DataValidator {
        
        /// <remarks/>
        public string RequesterID;
        
        /// <remarks/>
        public string RequestID;
        
        /// <remarks/>
        public string AccountID;
        
        /// <remarks/>
        public string ChallengeAnswer;
        
        /// <remarks/>
        public string NewPassPhrase;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/LabelService")]
    public partial class ResetSuspendedAccountRequestResponse {
        
        /// <remarks/>
        public int Status;
    }
    
    // Named by CustomsInfo and CommonLabelRequestAndPostageRateRequest (Reference.cs); no call
    // of this client sends them.
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/LabelService")]
    public partial class CustomsItem : DataValidator {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/LabelService")]
    public partial class Dimensions : DataValidator {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/LabelService")]
    public partial class PostageRateRequest : CommonLabelRequestAndPostageRateRequest {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/LabelService")]
    public partial class LabelRequest : CommonLabelRequestAndPostageRateRequest {
    }
}
