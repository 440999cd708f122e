namespace TorsaVel.AccountInformationService {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    // Client of the account information service. The account number and pass phrase travel with
    // every call in the AccountInformationHeader SOAP header.
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AccountInformationServiceSoap", Namespace="www.envmgr.com/AccountInformationService")]
    public partial class AccountInformationService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public AccountInformationHeader AccountInformationHeaderValue;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AccountInformationHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("www.envmgr.com/AccountInformationService/AccountAndContractInformation", RequestNamespace="www.envmgr.com/AccountInformationService", ResponseNamespace="www.envmgr.com/AccountInformationService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AccountAndContractInformationResult AccountAndContractInformation(AccountAndContractInformationRequest AccountAndContractInformationRequest) {
            object[] results = this.Invoke("AccountAndContractInformation", new object[] {
                        AccountAndContractInformationRequest});
            return ((AccountAndContractInformationResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AccountInformationHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("www.envmgr.com/AccountInformationService/RateDownloadFailure", RequestNamespace="www.envmgr.com/AccountInformationService", ResponseNamespace="www.envmgr.com/AccountInformationService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RateDownloadFailureResponse RateDownloadFailure(RateDownloadFailureRequest RateDownloadFailureRequest) {
            object[] results = this.Invoke("RateDownloadFailure", new object[] {
                        RateDownloadFailureRequest});
            return ((RateDownloadFailureResponse)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="www.envmgr.com/AccountInformationService", IsNullable=false)]
    public partial class AccountInformationHeader : System.Web.Services.Protocols.SoapHeader {
        
        /// <remarks/>
        public string AccountNumber;
        
        /// <remarks/>
        public string PassPhrase;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public partial class RateDownloadFailureRequest : DataValidator {
        
        /// <remarks/>
        public string AccountNumber;
        
        /// <remarks/>
        public RateFile[] RateFiles;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public partial class AdditionalAccountInfo {
        
        /// <remarks/>
        public string LicenseZip;
        
        /// <remarks/>
        public int PieceCount;
        
        /// <remarks/>
        public string CreditCardType;
        
        /// <remarks/>
        public string SoftwareModel;
        
        /// <remarks/>
        public string Flags;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public partial class ContractDetails {
        
        /// <remarks/>
        public System.DateTime StartDate;
        
        /// <remarks/>
        public System.DateTime EndDate;
        
        /// <remarks/>
        public bool RateShop;
        
        /// <remarks/>
        public DomesticDiscountData ExpressMail;
        
        /// <remarks/>
        public DomesticDiscountData FirstClass;
        
        /// <remarks/>
        public DomesticDiscountData PriorityMail;
        
        /// <remarks/>
        public DomesticDiscountData ExtraServices;
        
        /// <remarks/>
        public InternationalDiscountData FCPISDiscount;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public partial class DomesticDiscountData {
        
        /// <remarks/>
        public RateFile RateFile;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public partial class InternationalDiscountData {
        
        /// <remarks/>
        public RateFile RateFile;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public partial class RateFile {
        
        /// <remarks/>
        public string FileName;
        
        /// <remarks/>
        public string Hash;
        
        /// <remarks/>
        public string URL;
        
        /// <remarks/>
        public string Description;
    }
    
    // Named by Reference.cs and RequestsAndResponses.cs; no line reads their members. The serializer
    // needs one member in an enum.
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public partial class DeprecatedDiscountData {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public partial class RateFilesData {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public partial class CpmsData {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public partial class DiscountDetails {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public partial class SurchargeData {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public partial class Address {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public partial class CanadaPostCarrier {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public partial class LaPosteCarrier {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public partial class ReturnLabelUSPS : LabelPaymentSpecifications {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public partial class LabelPaymentSpecificationsLaPoste : LabelPaymentSpecifications {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public enum SbpRatingModelType {
        
        /// <remarks/>
        None,
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public enum AccountMeterType {
        
        /// <remarks/>
        Usps,
    }
    
    // Named by the delegates of CompletedEventHandlers.cs.
    
    /// <remarks/>
    public partial class AccountAndContractInformationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal AccountAndContractInformationCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public partial class AccountAndContractInformationXMLCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal AccountAndContractInformationXMLCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public partial class AccountInformationLogCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal AccountInformationLogCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public partial class AccountInformationLogXMLCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal AccountInformationLogXMLCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public partial class AccountInformationV1CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal AccountInformationV1CompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public partial class AccountInformationV1XMLCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal AccountInformationV1XMLCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public partial class AccountInformationV2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal AccountInformationV2CompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
}
