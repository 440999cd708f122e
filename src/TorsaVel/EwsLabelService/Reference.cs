namespace TorsaVel.EwsLabelService {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/LabelService")]
    public class CustomsInfo : DataValidator {
        
        private string contentsTypeField;
        
        private string contentsExplanationField;
        
        private string restrictionTypeField;
        
        private string restrictionCommentsField;
        
        private string sendersCustomsReferenceField;
        
        private string importersCustomsReferenceField;
        
        private string licenseNumberField;
        
        private string certificateNumberField;
        
        private string invoiceNumberField;
        
        private string nonDeliveryOptionField;
        
        private string insuredNumberField;
        
        private string eelPfcField;
        
        private CustomsItem[] customsItemsField;
        
        private string recipientTaxIDField;
        
        private string dDPPayerField;
        
        private string dDPNonPaymentOptionField;
        
        /// <remarks/>
        public string ContentsType {
            get {
                return this.contentsTypeField;
            }
            set {
                this.contentsTypeField = value;
            }
        }
        
        /// <remarks/>
        public string ContentsExplanation {
            get {
                return this.contentsExplanationField;
            }
            set {
                this.contentsExplanationField = value;
            }
        }
        
        /// <remarks/>
        public string RestrictionType {
            get {
                return this.restrictionTypeField;
            }
            set {
                this.restrictionTypeField = value;
            }
        }
        
        /// <remarks/>
        public string RestrictionComments {
            get {
                return this.restrictionCommentsField;
            }
            set {
                this.restrictionCommentsField = value;
            }
        }
        
        /// <remarks/>
        public string SendersCustomsReference {
            get {
                return this.sendersCustomsReferenceField;
            }
            set {
                this.sendersCustomsReferenceField = value;
            }
        }
        
        /// <remarks/>
        public string ImportersCustomsReference {
            get {
                return this.importersCustomsReferenceField;
            }
            set {
                this.importersCustomsReferenceField = value;
            }
        }
        
        /// <remarks/>
        public string LicenseNumber {
            get {
                return this.licenseNumberField;
            }
            set {
                this.licenseNumberField = value;
            }
        }
        
        /// <remarks/>
        public string CertificateNumber {
            get {
                return this.certificateNumberField;
            }
            set {
                this.certificateNumberField = value;
            }
        }
        
        /// <remarks/>
        public string InvoiceNumber {
            get {
                return this.invoiceNumberField;
            }
            set {
                this.invoiceNumberField = value;
            }
        }
        
        /// <remarks/>
        public string NonDeliveryOption {
            get {
                return this.nonDeliveryOptionField;
            }
            set {
                this.nonDeliveryOptionField = value;
            }
        }
        
        /// <remarks/>
        public string InsuredNumber {
            get {
                return this.insuredNumberField;
            }
            set {
                this.insuredNumberField = value;
            }
        }
        
        /// <remarks/>
        public string EelPfc {
            get {
                return this.eelPfcField;
            }
            set {
                this.eelPfcField = value;
            }
        }
        
        /// <remarks/>
        public CustomsItem[] CustomsItems {
            get {
                return this.customsItemsField;
            }
            set {
                this.customsItemsField = value;
            }
        }
        
        /// <remarks/>
        public string RecipientTaxID {
            get {
                return this.recipientTaxIDField;
            }
            set {
                this.recipientTaxIDField = value;
            }
        }
        
        /// <remarks/>
        public string DDPPayer {
            get {
                return this.dDPPayerField;
            }
            set {
                this.dDPPayerField = value;
            }
        }
        
        /// <remarks/>
        public string DDPNonPaymentOption {
            get {
                return this.dDPNonPaymentOptionField;
            }
            set {
                this.dDPNonPaymentOptionField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/LabelService")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PostageRateRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LabelRequest))]
    public abstract class CommonLabelRequestAndPostageRateRequest : DataValidator {
        
        private string mailpieceShapeField;
        
        private string mailClassField;
        
        private double weightOzField;
        
        private string packageTypeIndicatorField;
        
        private int dateAdvanceField;
        
        private string pricingField;
        
        private string sundayHolidayDeliveryField;
        
        private string liveAnimalSurchargeField;
        
        private string extensionField;
        
        private Dimensions mailpieceDimensionsField;
        
        public CommonLabelRequestAndPostageRateRequest() {
            this.dateAdvanceField = 0;
        }
        
        /// <remarks/>
        public string MailpieceShape {
            get {
                return this.mailpieceShapeField;
            }
            set {
                this.mailpieceShapeField = value;
            }
        }
        
        /// <remarks/>
        public string MailClass {
            get {
                return this.mailClassField;
            }
            set {
                this.mailClassField = value;
            }
        }
        
        /// <remarks/>
        public double WeightOz {
            get {
                return this.weightOzField;
            }
            set {
                this.weightOzField = value;
            }
        }
        
        /// <remarks/>
        public string PackageTypeIndicator {
            get {
                return this.packageTypeIndicatorField;
            }
            set {
                this.packageTypeIndicatorField = value;
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int DateAdvance {
            get {
                return this.dateAdvanceField;
            }
            set {
                this.dateAdvanceField = value;
            }
        }
        
        /// <remarks/>
        public string Pricing {
            get {
                return this.pricingField;
            }
            set {
                this.pricingField = value;
            }
        }
        
        /// <remarks/>
        public string SundayHolidayDelivery {
            get {
                return this.sundayHolidayDeliveryField;
            }
            set {
                this.sundayHolidayDeliveryField = value;
            }
        }
        
        /// <remarks/>
        public string LiveAnimalSurcharge {
            get {
                return this.liveAnimalSurchargeField;
            }
            set {
                this.liveAnimalSurchargeField = value;
            }
        }
        
        /// <remarks/>
        public string Extension {
            get {
                return this.extensionField;
            }
            set {
                this.extensionField = value;
            }
        }
        
        /// <remarks/>
        public Dimensions MailpieceDimensions {
            get {
                return this.mailpieceDimensionsField;
            }
            set {
                this.mailpieceDimensionsField = value;
            }
        }
    }
}
