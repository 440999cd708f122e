namespace TorsaVel.AccountInformationService {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public partial class AccountInformationResponse {
        
        private int statusField;
        
        private string errorMessageField;
        
        private int accountNumberField;
        
        private DomesticDiscountData priorityMailField;
        
        private DomesticDiscountData expressMailField;
        
        private DomesticDiscountData firstClassField;
        
        private InternationalDiscountData pMIDiscountField;
        
        private InternationalDiscountData eMIDiscountField;
        
        private InternationalDiscountData gXGDiscountField;
        
        private InternationalDiscountData eGSDiscountField;
        
        private DeprecatedDiscountData pMDiscountField;
        
        private DeprecatedDiscountData eMDiscountField;
        
        private int accountLevelField;
        
        private string dazzleTypeField;
        
        private string billingTypeField;
        
        private decimal vaultLimitField;
        
        private decimal purchaseLimitField;
        
        private bool torsaVelLW400UpgradeField;
        
        private string pTSActionCodeField;
        
        private string accountStatusField;
        
        private string mailingZip5Field;
        
        private string tokenField;
        
        private string tokenTimestampField;
        
        private string tokenTTLField;
        
        private string mailerIdField;
        
        private string primaryMailerIdField;
        
        private string secondaryMailerIdField;
        
        private string accountTypeField;
        
        private int? meterTypeField;
        
        private bool insuranceAgreementField;
        
        private int? dateAdvanceField;
        
        private bool dateAdvanceFieldSpecified;
        
        private bool merchandiseReturnServiceField;
        
        private bool destinationConfirmField;
        
        private bool disableParcelSelectField;
        
        private bool oMASField;
        
        private bool useEPLZPLDataMatrixImageField;
        
        private bool noDateField;
        
        private bool isRecordingField;
        
        private bool adultSignatureField;
        
        private int windowsSpoolJobLimitField;
        
        private string blockedEMICountriesField;
        
        private string blockedPMICountriesField;
        
        private string blockedFCMICountriesField;
        
        private string errorField;
        
        private string errorDescriptionField;
        
        private string timeStampField;
        
        private string computerNameField;
        
        private RateFilesData rateFilesField;
        
        private bool allowEVSLabelsField;
        
        private bool enablePresortField;
        
        private bool useLNSforFCMIField;
        
        private bool useLNSforInternationalField;
        
        private bool useLandedCostField;
        
        private string allowELSField;
        
        private string blockedInsuranceCountriesField;
        
        private string activityDateField;
        
        private string messageIDField;
        
        private string messageURLField;
        
        private string releaseVersionField;
        
        private bool isConsolidatorField;
        
        private Consolidator consolidatorField;
        
        private bool allowstampsField;
        
        private bool allowStealthForCODField;
        
        private bool emailNotificationReqdFlagField;
        
        private Consolidator internationalConsolidatorField;
        
        private bool canUseInternationalConsolidatorField;
        
        private System.DateTime? lastUnsuccessfulLoginDatetimeField;
        
        private string lastUnsuccessfulLoginIpAddressField;
        
        private System.DateTime? lastSuccessfulLoginDatetimeField;
        
        private string lastSuccessfulLoginIpAddressField;
        
        private int? badPasswordCountField;
        
        private bool canUseStandardPostField;
        
        private bool canDoCODField;
        
        private InternationalDiscountData fCPISDiscountField;
        
        private bool useDHLManifestField;
        
        private bool nsaFreeInsuranceExceptionField;
        
        private bool allowZeroBalanceField;
        
        private bool allowZeroPostageStampsField;
        
        private bool useScanFormField;
        
        private bool isApprovedShipperField;
        
        private bool scanBasedPaymentField;
        
        private int? scanBasedPaymentAverageWeightOzField;
        
        private InternationalDiscountData pMIFlatDiscountField;
        
        private InternationalDiscountData pMIRegionalRateBoxDiscountField;
        
        private AccountMeterType accountMeterTypeField;
        
        private Reseller resellerField;
        
        private string companyNameField;
        
        private bool isApplyRateShopField;
        
        private bool isEligibleForAutoRefundField;
        
        private bool isQuatalixParcelInsuranceAllowedField;
        
        private bool blockDeliveryTimesField;
        
        private DomesticDiscountData metroPostField;
        
        private bool paymentDetailsDeferredField;
        
        private bool use5DigitContractIDField;
        
        private ShipmentCarriers shipmentCarriersField;
        
        private int insuranceChartIDField;
        
        private bool scanBasedPaymentIsLegacyField;
        
        private SbpRatingModelType scanBasedPaymentRatingModelField;
        
        private decimal scanBasedPaymentAverageRateField;
        
        private bool scanBasedPaymentUseCommercialConstructField;
        
        private decimal scanBasedPaymentTransactionFeeField;
        
        private bool isElgibleForEGSField;
        
        private bool supportISCDropShippingField;
        
        private bool isAccountMigratedField;
        
        private int originalAccountIdField;
        
        private AdditionalAccountInfo additionalAccountInfoField;
        
        private CpmsData cpmsDataField;
        
        private bool useDHLDomesticManifestingField;
        
        private decimal ddpFeePercentageField;
        
        private bool allowEpoLabelsField;
        
        private decimal controlRegisterField;
        
        private string licenseZip5Field;
        
        private Address addressField;
        
        private bool isEprEligibleField;
        
        private bool isEgSmartSaverServiceAllowedField;
        
        private bool isGpSmartSaverAllowedField;
        
        private bool canUsePmeForSbpField;
        
        private bool canUseCustomLogoField;
        
        private bool isCustomLogEnabledField;
        
        private long? customLogo1FileIdField;
        
        private bool isFCPISPresortField;
        
        private bool isPMIPresortField;
        
        private bool isPMEIPresortField;
        
        private bool isIntlPresortSinglePieceField;
        
        private decimal fCINonDocumentSurchargeField;
        
        private decimal payOnUseOutstandingBalanceLimitField;
        
        private bool isInternationalPresortPayOnUseField;
        
        private decimal internationalPresortPayOnUseFeeField;

        /// <remarks/>
        public int Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        /// <remarks/>
        public string ErrorMessage {
            get {
                return this.errorMessageField;
            }
            set {
                this.errorMessageField = value;
            }
        }
        
        /// <remarks/>
        public int AccountNumber {
            get {
                return this.accountNumberField;
            }
            set {
                this.accountNumberField = value;
            }
        }
        
        /// <remarks/>
        public DomesticDiscountData PriorityMail {
            get {
                return this.priorityMailField;
            }
            set {
                this.priorityMailField = value;
            }
        }
        
        /// <remarks/>
        public DomesticDiscountData ExpressMail {
            get {
                return this.expressMailField;
            }
            set {
                this.expressMailField = value;
            }
        }
        
        /// <remarks/>
        public DomesticDiscountData FirstClass {
            get {
                return this.firstClassField;
            }
            set {
                this.firstClassField = value;
            }
        }
        
        /// <remarks/>
        public InternationalDiscountData PMIDiscount {
            get {
                return this.pMIDiscountField;
            }
            set {
                this.pMIDiscountField = value;
            }
        }
        
        /// <remarks/>
        public InternationalDiscountData EMIDiscount {
            get {
                return this.eMIDiscountField;
            }
            set {
                this.eMIDiscountField = value;
            }
        }
        
        /// <remarks/>
        public InternationalDiscountData GXGDiscount {
            get {
                return this.gXGDiscountField;
            }
            set {
                this.gXGDiscountField = value;
            }
        }
        
        /// <remarks/>
        public InternationalDiscountData EGSDiscount {
            get {
                return this.eGSDiscountField;
            }
            set {
                this.eGSDiscountField = value;
            }
        }
        
        /// <remarks/>
        public DeprecatedDiscountData PMDiscount {
            get {
                return this.pMDiscountField;
            }
            set {
                this.pMDiscountField = value;
            }
        }
        
        /// <remarks/>
        public DeprecatedDiscountData EMDiscount {
            get {
                return this.eMDiscountField;
            }
            set {
                this.eMDiscountField = value;
            }
        }
        
        /// <remarks/>
        public int AccountLevel {
            get {
                return this.accountLevelField;
            }
            set {
                this.accountLevelField = value;
            }
        }
        
        /// <remarks/>
        public string DazzleType {
            get {
                return this.dazzleTypeField;
            }
            set {
                this.dazzleTypeField = value;
            }
        }
        
        /// <remarks/>
        public string BillingType {
            get {
                return this.billingTypeField;
            }
            set {
                this.billingTypeField = value;
            }
        }
        
        /// <remarks/>
        public decimal VaultLimit {
            get {
                return this.vaultLimitField;
            }
            set {
                this.vaultLimitField = value;
            }
        }
        
        /// <remarks/>
        public decimal PurchaseLimit {
            get {
                return this.purchaseLimitField;
            }
            set {
                this.purchaseLimitField = value;
            }
        }
        
        /// <remarks/>
        public bool TorsaVelLW400Upgrade {
            get {
                return this.torsaVelLW400UpgradeField;
            }
            set {
                this.torsaVelLW400UpgradeField = value;
            }
        }
        
        /// <remarks/>
        public string PTSActionCode {
            get {
                return this.pTSActionCodeField;
            }
            set {
                this.pTSActionCodeField = value;
            }
        }
        
        /// <remarks/>
        public string AccountStatus {
            get {
                return this.accountStatusField;
            }
            set {
                this.accountStatusField = value;
            }
        }
        
        /// <remarks/>
        public string MailingZip5 {
            get {
                return this.mailingZip5Field;
            }
            set {
                this.mailingZip5Field = value;
            }
        }
        
        /// <remarks/>
        public string Token {
            get {
                return this.tokenField;
            }
            set {
                this.tokenField = value;
            }
        }
        
        /// <remarks/>
        public string TokenTimestamp {
            get {
                return this.tokenTimestampField;
            }
            set {
                this.tokenTimestampField = value;
            }
        }
        
        /// <remarks/>
        public string TokenTTL {
            get {
                return this.tokenTTLField;
            }
            set {
                this.tokenTTLField = value;
            }
        }
        
        /// <remarks/>
        public string MailerId {
            get {
                return this.mailerIdField;
            }
            set {
                this.mailerIdField = value;
            }
        }
        
        /// <remarks/>
        public string PrimaryMailerId {
            get {
                return this.primaryMailerIdField;
            }
            set {
                this.primaryMailerIdField = value;
            }
        }
        
        /// <remarks/>
        public string SecondaryMailerId {
            get {
                return this.secondaryMailerIdField;
            }
            set {
                this.secondaryMailerIdField = value;
            }
        }
        
        /// <remarks/>
        public string AccountType {
            get {
                return this.accountTypeField;
            }
            set {
                this.accountTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public int? MeterType {
            get {
                return this.meterTypeField;
            }
            set {
                this.meterTypeField = value;
            }
        }
        
        /// <remarks/>
        public bool InsuranceAgreement {
            get {
                return this.insuranceAgreementField;
            }
            set {
                this.insuranceAgreementField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public int? DateAdvance {
            get {
                return this.dateAdvanceField;
            }
            set {
                this.dateAdvanceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateAdvanceSpecified {
            get {
                return this.dateAdvanceFieldSpecified;
            }
            set {
                this.dateAdvanceFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool MerchandiseReturnService {
            get {
                return this.merchandiseReturnServiceField;
            }
            set {
                this.merchandiseReturnServiceField = value;
            }
        }
        
        /// <remarks/>
        public bool DestinationConfirm {
            get {
                return this.destinationConfirmField;
            }
            set {
                this.destinationConfirmField = value;
            }
        }
        
        /// <remarks/>
        public bool DisableParcelSelect {
            get {
                return this.disableParcelSelectField;
            }
            set {
                this.disableParcelSelectField = value;
            }
        }
        
        /// <remarks/>
        public bool OMAS {
            get {
                return this.oMASField;
            }
            set {
                this.oMASField = value;
            }
        }
        
        /// <remarks/>
        public bool UseEPLZPLDataMatrixImage {
            get {
                return this.useEPLZPLDataMatrixImageField;
            }
            set {
                this.useEPLZPLDataMatrixImageField = value;
            }
        }
        
        /// <remarks/>
        public bool NoDate {
            get {
                return this.noDateField;
            }
            set {
                this.noDateField = value;
            }
        }
        
        /// <remarks/>
        public bool IsRecording {
            get {
                return this.isRecordingField;
            }
            set {
                this.isRecordingField = value;
            }
        }
        
        /// <remarks/>
        public bool AdultSignature {
            get {
                return this.adultSignatureField;
            }
            set {
                this.adultSignatureField = value;
            }
        }
        
        /// <remarks/>
        public int WindowsSpoolJobLimit {
            get {
                return this.windowsSpoolJobLimitField;
            }
            set {
                this.windowsSpoolJobLimitField = value;
            }
        }
        
        /// <remarks/>
        public string BlockedEMICountries {
            get {
                return this.blockedEMICountriesField;
            }
            set {
                this.blockedEMICountriesField = value;
            }
        }
        
        /// <remarks/>
        public string BlockedPMICountries {
            get {
                return this.blockedPMICountriesField;
            }
            set {
                this.blockedPMICountriesField = value;
            }
        }
        
        /// <remarks/>
        public string BlockedFCMICountries {
            get {
                return this.blockedFCMICountriesField;
            }
            set {
                this.blockedFCMICountriesField = value;
            }
        }
        
        /// <remarks/>
        public string Error {
            get {
                return this.errorField;
            }
            set {
                this.errorField = value;
            }
        }
        
        /// <remarks/>
        public string ErrorDescription {
            get {
                return this.errorDescriptionField;
            }
            set {
                this.errorDescriptionField = value;
            }
        }
        
        /// <remarks/>
        public string TimeStamp {
            get {
                return this.timeStampField;
            }
            set {
                this.timeStampField = value;
            }
        }
        
        /// <remarks/>
        public string ComputerName {
            get {
                return this.computerNameField;
            }
            set {
                this.computerNameField = value;
            }
        }
        
        /// <remarks/>
        public RateFilesData RateFiles {
            get {
                return this.rateFilesField;
            }
            set {
                this.rateFilesField = value;
            }
        }
        
        /// <remarks/>
        public bool AllowEVSLabels {
            get {
                return this.allowEVSLabelsField;
            }
            set {
                this.allowEVSLabelsField = value;
            }
        }
        
        /// <remarks/>
        public bool EnablePresort {
            get {
                return this.enablePresortField;
            }
            set {
                this.enablePresortField = value;
            }
        }
        
        /// <remarks/>
        public bool UseLNSforFCMI {
            get {
                return this.useLNSforFCMIField;
            }
            set {
                this.useLNSforFCMIField = value;
            }
        }
        
        /// <remarks/>
        public bool UseLNSforInternational {
            get {
                return this.useLNSforInternationalField;
            }
            set {
                this.useLNSforInternationalField = value;
            }
        }
        
        /// <remarks/>
        public bool UseLandedCost {
            get {
                return this.useLandedCostField;
            }
            set {
                this.useLandedCostField = value;
            }
        }
        
        /// <remarks/>
        public string AllowELS {
            get {
                return this.allowELSField;
            }
            set {
                this.allowELSField = value;
            }
        }
        
        /// <remarks/>
        public string BlockedInsuranceCountries {
            get {
                return this.blockedInsuranceCountriesField;
            }
            set {
                this.blockedInsuranceCountriesField = value;
            }
        }
        
        /// <remarks/>
        public string ActivityDate {
            get {
                return this.activityDateField;
            }
            set {
                this.activityDateField = value;
            }
        }
        
        /// <remarks/>
        public string MessageID {
            get {
                return this.messageIDField;
            }
            set {
                this.messageIDField = value;
            }
        }
        
        /// <remarks/>
        public string MessageURL {
            get {
                return this.messageURLField;
            }
            set {
                this.messageURLField = value;
            }
        }
        
        /// <remarks/>
        public string ReleaseVersion {
            get {
                return this.releaseVersionField;
            }
            set {
                this.releaseVersionField = value;
            }
        }
        
        /// <remarks/>
        public bool IsConsolidator {
            get {
                return this.isConsolidatorField;
            }
            set {
                this.isConsolidatorField = value;
            }
        }
        
        /// <remarks/>
        public Consolidator Consolidator {
            get {
                return this.consolidatorField;
            }
            set {
                this.consolidatorField = value;
            }
        }
        
        /// <remarks/>
        public bool Allowstamps {
            get {
                return this.allowstampsField;
            }
            set {
                this.allowstampsField = value;
            }
        }
        
        /// <remarks/>
        public bool AllowStealthForCOD {
            get {
                return this.allowStealthForCODField;
            }
            set {
                this.allowStealthForCODField = value;
            }
        }
        
        /// <remarks/>
        public bool EmailNotificationReqdFlag {
            get {
                return this.emailNotificationReqdFlagField;
            }
            set {
                this.emailNotificationReqdFlagField = value;
            }
        }
        
        /// <remarks/>
        public Consolidator InternationalConsolidator {
            get {
                return this.internationalConsolidatorField;
            }
            set {
                this.internationalConsolidatorField = value;
            }
        }
        
        /// <remarks/>
        public bool CanUseInternationalConsolidator {
            get {
                return this.canUseInternationalConsolidatorField;
            }
            set {
                this.canUseInternationalConsolidatorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.DateTime? LastUnsuccessfulLoginDatetime {
            get {
                return this.lastUnsuccessfulLoginDatetimeField;
            }
            set {
                this.lastUnsuccessfulLoginDatetimeField = value;
            }
        }
        
        /// <remarks/>
        public string LastUnsuccessfulLoginIpAddress {
            get {
                return this.lastUnsuccessfulLoginIpAddressField;
            }
            set {
                this.lastUnsuccessfulLoginIpAddressField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.DateTime? LastSuccessfulLoginDatetime {
            get {
                return this.lastSuccessfulLoginDatetimeField;
            }
            set {
                this.lastSuccessfulLoginDatetimeField = value;
            }
        }
        
        /// <remarks/>
        public string LastSuccessfulLoginIpAddress {
            get {
                return this.lastSuccessfulLoginIpAddressField;
            }
            set {
                this.lastSuccessfulLoginIpAddressField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public int? BadPasswordCount {
            get {
                return this.badPasswordCountField;
            }
            set {
                this.badPasswordCountField = value;
            }
        }
        
        /// <remarks/>
        public bool CanUseStandardPost {
            get {
                return this.canUseStandardPostField;
            }
            set {
                this.canUseStandardPostField = value;
            }
        }
        
        /// <remarks/>
        public bool CanDoCOD {
            get {
                return this.canDoCODField;
            }
            set {
                this.canDoCODField = value;
            }
        }
        
        /// <remarks/>
        public InternationalDiscountData FCPISDiscount {
            get {
                return this.fCPISDiscountField;
            }
            set {
                this.fCPISDiscountField = value;
            }
        }
        
        /// <remarks/>
        public bool UseDHLManifest {
            get {
                return this.useDHLManifestField;
            }
            set {
                this.useDHLManifestField = value;
            }
        }
        
        /// <remarks/>
        public bool NsaFreeInsuranceException {
            get {
                return this.nsaFreeInsuranceExceptionField;
            }
            set {
                this.nsaFreeInsuranceExceptionField = value;
            }
        }
        
        /// <remarks/>
        public bool AllowZeroBalance {
            get {
                return this.allowZeroBalanceField;
            }
            set {
                this.allowZeroBalanceField = value;
            }
        }
        
        /// <remarks/>
        public bool AllowZeroPostageStamps {
            get {
                return this.allowZeroPostageStampsField;
            }
            set {
                this.allowZeroPostageStampsField = value;
            }
        }
        
        /// <remarks/>
        public bool UseScanForm {
            get {
                return this.useScanFormField;
            }
            set {
                this.useScanFormField = value;
            }
        }
        
        /// <remarks/>
        public bool IsApprovedShipper {
            get {
                return this.isApprovedShipperField;
            }
            set {
                this.isApprovedShipperField = value;
            }
        }
        
        /// <remarks/>
        public bool ScanBasedPayment {
            get {
                return this.scanBasedPaymentField;
            }
            set {
                this.scanBasedPaymentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public int? ScanBasedPaymentAverageWeightOz {
            get {
                return this.scanBasedPaymentAverageWeightOzField;
            }
            set {
                this.scanBasedPaymentAverageWeightOzField = value;
            }
        }
        
        /// <remarks/>
        public InternationalDiscountData PMIFlatDiscount {
            get {
                return this.pMIFlatDiscountField;
            }
            set {
                this.pMIFlatDiscountField = value;
            }
        }
        
        /// <remarks/>
        public InternationalDiscountData PMIRegionalRateBoxDiscount {
            get {
                return this.pMIRegionalRateBoxDiscountField;
            }
            set {
                this.pMIRegionalRateBoxDiscountField = value;
            }
        }
        
        /// <remarks/>
        public AccountMeterType AccountMeterType {
            get {
                return this.accountMeterTypeField;
            }
            set {
                this.accountMeterTypeField = value;
            }
        }
        
        /// <remarks/>
        public Reseller Reseller {
            get {
                return this.resellerField;
            }
            set {
                this.resellerField = value;
            }
        }
        
        /// <remarks/>
        public string CompanyName {
            get {
                return this.companyNameField;
            }
            set {
                this.companyNameField = value;
            }
        }
        
        /// <remarks/>
        public bool IsApplyRateShop {
            get {
                return this.isApplyRateShopField;
            }
            set {
                this.isApplyRateShopField = value;
            }
        }
        
        /// <remarks/>
        public bool IsEligibleForAutoRefund {
            get {
                return this.isEligibleForAutoRefundField;
            }
            set {
                this.isEligibleForAutoRefundField = value;
            }
        }
        
        /// <remarks/>
        public bool IsQuatalixParcelInsuranceAllowed {
            get {
                return this.isQuatalixParcelInsuranceAllowedField;
            }
            set {
                this.isQuatalixParcelInsuranceAllowedField = value;
            }
        }
        
        /// <remarks/>
        public bool BlockDeliveryTimes {
            get {
                return this.blockDeliveryTimesField;
            }
            set {
                this.blockDeliveryTimesField = value;
            }
        }
        
        /// <remarks/>
        public DomesticDiscountData MetroPost {
            get {
                return this.metroPostField;
            }
            set {
                this.metroPostField = value;
            }
        }
        
        /// <remarks/>
        public bool PaymentDetailsDeferred {
            get {
                return this.paymentDetailsDeferredField;
            }
            set {
                this.paymentDetailsDeferredField = value;
            }
        }
        
        /// <remarks/>
        public bool Use5DigitContractID {
            get {
                return this.use5DigitContractIDField;
            }
            set {
                this.use5DigitContractIDField = value;
            }
        }
        
        /// <remarks/>
        public ShipmentCarriers ShipmentCarriers {
            get {
                return this.shipmentCarriersField;
            }
            set {
                this.shipmentCarriersField = value;
            }
        }
        
        /// <remarks/>
        public int InsuranceChartID {
            get {
                return this.insuranceChartIDField;
            }
            set {
                this.insuranceChartIDField = value;
            }
        }
        
        /// <remarks/>
        public bool ScanBasedPaymentIsLegacy {
            get {
                return this.scanBasedPaymentIsLegacyField;
            }
            set {
                this.scanBasedPaymentIsLegacyField = value;
            }
        }
        
        /// <remarks/>
        public SbpRatingModelType ScanBasedPaymentRatingModel {
            get {
                return this.scanBasedPaymentRatingModelField;
            }
            set {
                this.scanBasedPaymentRatingModelField = value;
            }
        }
        
        /// <remarks/>
        public decimal ScanBasedPaymentAverageRate {
            get {
                return this.scanBasedPaymentAverageRateField;
            }
            set {
                this.scanBasedPaymentAverageRateField = value;
            }
        }
        
        /// <remarks/>
        public bool ScanBasedPaymentUseCommercialConstruct {
            get {
                return this.scanBasedPaymentUseCommercialConstructField;
            }
            set {
                this.scanBasedPaymentUseCommercialConstructField = value;
            }
        }
        
        /// <remarks/>
        public decimal ScanBasedPaymentTransactionFee {
            get {
                return this.scanBasedPaymentTransactionFeeField;
            }
            set {
                this.scanBasedPaymentTransactionFeeField = value;
            }
        }
        
        /// <remarks/>
        public bool IsElgibleForEGS {
            get {
                return this.isElgibleForEGSField;
            }
            set {
                this.isElgibleForEGSField = value;
            }
        }
        
        /// <remarks/>
        public bool SupportISCDropShipping {
            get {
                return this.supportISCDropShippingField;
            }
            set {
                this.supportISCDropShippingField = value;
            }
        }
        
        /// <remarks/>
        public bool IsAccountMigrated {
            get {
                return this.isAccountMigratedField;
            }
            set {
                this.isAccountMigratedField = value;
            }
        }
        
        /// <remarks/>
        public int OriginalAccountId {
            get {
                return this.originalAccountIdField;
            }
            set {
                this.originalAccountIdField = value;
            }
        }
        
        /// <remarks/>
        public AdditionalAccountInfo AdditionalAccountInfo {
            get {
                return this.additionalAccountInfoField;
            }
            set {
                this.additionalAccountInfoField = value;
            }
        }
        
        /// <remarks/>
        public CpmsData CpmsData {
            get {
                return this.cpmsDataField;
            }
            set {
                this.cpmsDataField = value;
            }
        }
        
        /// <remarks/>
        public bool UseDHLDomesticManifesting {
            get {
                return this.useDHLDomesticManifestingField;
            }
            set {
                this.useDHLDomesticManifestingField = value;
            }
        }
        
        /// <remarks/>
        public decimal DdpFeePercentage {
            get {
                return this.ddpFeePercentageField;
            }
            set {
                this.ddpFeePercentageField = value;
            }
        }
        
        /// <remarks/>
        public bool AllowEpoLabels {
            get {
                return this.allowEpoLabelsField;
            }
            set {
                this.allowEpoLabelsField = value;
            }
        }
        
        /// <remarks/>
        public decimal ControlRegister {
            get {
                return this.controlRegisterField;
            }
            set {
                this.controlRegisterField = value;
            }
        }
        
        /// <remarks/>
        public string LicenseZip5 {
            get {
                return this.licenseZip5Field;
            }
            set {
                this.licenseZip5Field = value;
            }
        }
        
        /// <remarks/>
        public Address Address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
        
        /// <remarks/>
        public bool IsEprEligible {
            get {
                return this.isEprEligibleField;
            }
            set {
                this.isEprEligibleField = value;
            }
        }
        
        /// <remarks/>
        public bool IsEgSmartSaverServiceAllowed {
            get {
                return this.isEgSmartSaverServiceAllowedField;
            }
            set {
                this.isEgSmartSaverServiceAllowedField = value;
            }
        }
        
        /// <remarks/>
        public bool IsGpSmartSaverAllowed {
            get {
                return this.isGpSmartSaverAllowedField;
            }
            set {
                this.isGpSmartSaverAllowedField = value;
            }
        }
        
        /// <remarks/>
        public bool CanUsePmeForSbp {
            get {
                return this.canUsePmeForSbpField;
            }
            set {
                this.canUsePmeForSbpField = value;
            }
        }
        
        /// <remarks/>
        public bool CanUseCustomLogo {
            get {
                return this.canUseCustomLogoField;
            }
            set {
                this.canUseCustomLogoField = value;
            }
        }
        
        /// <remarks/>
        public bool IsCustomLogEnabled {
            get {
                return this.isCustomLogEnabledField;
            }
            set {
                this.isCustomLogEnabledField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public long? CustomLogo1FileId {
            get {
                return this.customLogo1FileIdField;
            }
            set {
                this.customLogo1FileIdField = value;
            }
        }
        
        /// <remarks/>
        public bool IsFCPISPresort {
            get {
                return this.isFCPISPresortField;
            }
            set {
                this.isFCPISPresortField = value;
            }
        }
        
        /// <remarks/>
        public bool IsPMIPresort {
            get {
                return this.isPMIPresortField;
            }
            set {
                this.isPMIPresortField = value;
            }
        }
        
        /// <remarks/>
        public bool IsPMEIPresort {
            get {
                return this.isPMEIPresortField;
            }
            set {
                this.isPMEIPresortField = value;
            }
        }
        
        /// <remarks/>
        public bool IsIntlPresortSinglePiece {
            get {
                return this.isIntlPresortSinglePieceField;
            }
            set {
                this.isIntlPresortSinglePieceField = value;
            }
        }
        
        /// <remarks/>
        public decimal FCINonDocumentSurcharge {
            get {
                return this.fCINonDocumentSurchargeField;
            }
            set {
                this.fCINonDocumentSurchargeField = value;
            }
        }
        
        /// <remarks/>
        public decimal PayOnUseOutstandingBalanceLimit {
            get {
                return this.payOnUseOutstandingBalanceLimitField;
            }
            set {
                this.payOnUseOutstandingBalanceLimitField = value;
            }
        }
        
        /// <remarks/>
        public bool IsInternationalPresortPayOnUse {
            get {
                return this.isInternationalPresortPayOnUseField;
            }
            set {
                this.isInternationalPresortPayOnUseField = value;
            }
        }
        
        /// <remarks/>
        public decimal InternationalPresortPayOnUseFee {
            get {
                return this.internationalPresortPayOnUseFeeField;
            }
            set {
                this.internationalPresortPayOnUseFeeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public partial class RateDownloadFailureResponse {
        
        private int statusField;
        
        private string errorMessageField;
        
        /// <remarks/>
        public int Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        /// <remarks/>
        public string ErrorMessage {
            get {
                return this.errorMessageField;
            }
            set {
                this.errorMessageField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public partial class AccountEmailValidatorResponse {
        
        private int statusField;
        
        private string errorMessageField;
        
        private bool accountValidField;
        
        /// <remarks/>
        public int Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        /// <remarks/>
        public string ErrorMessage {
            get {
                return this.errorMessageField;
            }
            set {
                this.errorMessageField = value;
            }
        }
        
        /// <remarks/>
        public bool AccountValid {
            get {
                return this.accountValidField;
            }
            set {
                this.accountValidField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public partial class InsuranceAgreementConfirmation : DataValidator {
        
        private string accountNumberField;
        
        private string webPasswordField;

        /// <remarks/>
        public string AccountNumber {
            get {
                return this.accountNumberField;
            }
            set {
                this.accountNumberField = value;
            }
        }
        
        /// <remarks/>
        public string WebPassword {
            get {
                return this.webPasswordField;
            }
            set {
                this.webPasswordField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public partial class RateBlobRequest : DataValidator {
        
        private string accountNumberField;
        
        private string rowField;
        
        private string hashField;

        /// <remarks/>
        public string AccountNumber {
            get {
                return this.accountNumberField;
            }
            set {
                this.accountNumberField = value;
            }
        }
        
        /// <remarks/>
        public string Row {
            get {
                return this.rowField;
            }
            set {
                this.rowField = value;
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
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public partial class AccountAndContractInformationRequest : DataValidator {
        
        private string accountNumberField;
        
        private string partnerIdField;
        
        private string activityDateField;
        
        private string clientTypeField;
        
        private string cPUField;
        
        private string mACField;
        
        private string lastMessageIDField;
        
        private string showExpirationDatesField;
        
        private string clientVersionField;
        
        private string trackClientVersionField;
        
        private string clientOSField;

        /// <remarks/>
        public string AccountNumber {
            get {
                return this.accountNumberField;
            }
            set {
                this.accountNumberField = value;
            }
        }
        
        /// <remarks/>
        public string PartnerId {
            get {
                return this.partnerIdField;
            }
            set {
                this.partnerIdField = value;
            }
        }
        
        /// <remarks/>
        public string ActivityDate {
            get {
                return this.activityDateField;
            }
            set {
                this.activityDateField = value;
            }
        }
        
        /// <remarks/>
        public string ClientType {
            get {
                return this.clientTypeField;
            }
            set {
                this.clientTypeField = value;
            }
        }
        
        /// <remarks/>
        public string CPU {
            get {
                return this.cPUField;
            }
            set {
                this.cPUField = value;
            }
        }
        
        /// <remarks/>
        public string MAC {
            get {
                return this.mACField;
            }
            set {
                this.mACField = value;
            }
        }
        
        /// <remarks/>
        public string LastMessageID {
            get {
                return this.lastMessageIDField;
            }
            set {
                this.lastMessageIDField = value;
            }
        }
        
        /// <remarks/>
        public string ShowExpirationDates {
            get {
                return this.showExpirationDatesField;
            }
            set {
                this.showExpirationDatesField = value;
            }
        }
        
        /// <remarks/>
        public string ClientVersion {
            get {
                return this.clientVersionField;
            }
            set {
                this.clientVersionField = value;
            }
        }
        
        /// <remarks/>
        public string TrackClientVersion {
            get {
                return this.trackClientVersionField;
            }
            set {
                this.trackClientVersionField = value;
            }
        }
        
        /// <remarks/>
        public string ClientOS {
            get {
                return this.clientOSField;
            }
            set {
                this.clientOSField = value;
            }
        }
    }
}
