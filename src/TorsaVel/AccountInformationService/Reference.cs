namespace TorsaVel.AccountInformationService {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Xml.Schema;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public class AccountAndContractInformationResult {
        private int statusField;
        
        private string errorMessageField;
        
        private int accountNumberField;
        
        private int accountLevelField;
        
        private string dazzleTypeField;
        
        private string billingTypeField;
        
        private System.Nullable<decimal> vaultLimitField;
        
        private System.Nullable<decimal> purchaseLimitField;
        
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
        
        private int meterTypeField;
        
        private bool insuranceAgreementField;
        
        private System.Nullable<int> dateAdvanceField;
        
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
        
        private System.Nullable<System.DateTime> lastUnsuccessfulLoginDatetimeField;
        
        private string lastUnsuccessfulLoginIpAddressField;
        
        private System.Nullable<System.DateTime> lastSuccessfulLoginDatetimeField;
        
        private string lastSuccessfulLoginIpAddressField;
        
        private System.Nullable<int> badPasswordCountField;
        
        private bool canUseStandardPostField;
        
        private bool canDoCODField;
        
        private bool useDHLManifestField;
        
        private bool nsaFreeInsuranceExceptionField;
        
        private bool allowZeroBalanceField;
        
        private bool allowZeroPostageStampsField;
        
        private bool useScanFormField;
        
        private bool isApprovedShipperField;
        
        private bool scanBasedPaymentField;
        
        private System.Nullable<int> scanBasedPaymentAverageWeightOzField;
        
        private AccountAndContractMeterType accountMeterTypeField;
        
        private Reseller resellerField;
        
        private string companyNameField;
        
        private bool isApplyRateShopField;
        
        private bool isEligibleForAutoRefundField;
        
        private bool fCRateShopField;
        
        private bool isQuatalixParcelInsuranceAllowedField;
        
        private bool blockDeliveryTimesField;
        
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
        
        private string migrationTypeField;
        
        private CpmsData cpmsDataField;
        
        private DiscountDetails discountDetailsField;
        
        private DiscountDetails[] discountDetailsListField;
        
        private ContractDetails[] contractDetailsListField;
        
        private SurchargeData[] surchargeDataListField;
        
        private decimal ddpFeePercentageField;
        
        private bool allowEpoLabelsField;
        
        private decimal controlRegisterField;
        
        private string licenseZip5Field;
        
        private Address addressField;
        
        private bool canUsePmeForSbpField;
        
        private bool isEprEligibleField;
        
        private bool canUseCustomLogoField;
        
        private bool isCustomLogEnabledField;
        
        private System.Nullable<long> customLogo1FileIdField;
        
        private bool isEgSmartSaverServiceAllowedField;
        
        private bool isGpSmartSaverAllowedField;
        
        private bool useDHLDomesticManifestingField;
        
        private bool isDisablePMEMField;
        
        private bool isDisablePMIEMIField;
        
        private bool isPostageLimitEnabledField;
        
        private int totalPostageLimitField;
        
        private decimal accountAscendingRegisterAmountField;
        
        private bool isFCPISPresortField;
        
        private bool isPMIPresortField;
        
        private bool isPMEIPresortField;
        
        private bool isIntlPresortSinglePieceField;
        
        private decimal payOnUseOutstandingBalanceLimitField;
        
        private bool isInternationalPresortPayOnUseField;
        
        private decimal internationalPresortPayOnUseFeeField;
        
        public int Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        public string ErrorMessage {
            get {
                return this.errorMessageField;
            }
            set {
                this.errorMessageField = value;
            }
        }
        
        public int AccountNumber {
            get {
                return this.accountNumberField;
            }
            set {
                this.accountNumberField = value;
            }
        }
        
        public int AccountLevel {
            get {
                return this.accountLevelField;
            }
            set {
                this.accountLevelField = value;
            }
        }
        
        public string DazzleType {
            get {
                return this.dazzleTypeField;
            }
            set {
                this.dazzleTypeField = value;
            }
        }
        
        public string BillingType {
            get {
                return this.billingTypeField;
            }
            set {
                this.billingTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> VaultLimit {
            get {
                return this.vaultLimitField;
            }
            set {
                this.vaultLimitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> PurchaseLimit {
            get {
                return this.purchaseLimitField;
            }
            set {
                this.purchaseLimitField = value;
            }
        }
        
        public bool TorsaVelLW400Upgrade {
            get {
                return this.torsaVelLW400UpgradeField;
            }
            set {
                this.torsaVelLW400UpgradeField = value;
            }
        }
        
        public string PTSActionCode {
            get {
                return this.pTSActionCodeField;
            }
            set {
                this.pTSActionCodeField = value;
            }
        }
        
        public string AccountStatus {
            get {
                return this.accountStatusField;
            }
            set {
                this.accountStatusField = value;
            }
        }
        
        public string MailingZip5 {
            get {
                return this.mailingZip5Field;
            }
            set {
                this.mailingZip5Field = value;
            }
        }
        
        public string Token {
            get {
                return this.tokenField;
            }
            set {
                this.tokenField = value;
            }
        }
        
        public string TokenTimestamp {
            get {
                return this.tokenTimestampField;
            }
            set {
                this.tokenTimestampField = value;
            }
        }
        
        public string TokenTTL {
            get {
                return this.tokenTTLField;
            }
            set {
                this.tokenTTLField = value;
            }
        }
        
        public string MailerId {
            get {
                return this.mailerIdField;
            }
            set {
                this.mailerIdField = value;
            }
        }
        
        public string PrimaryMailerId {
            get {
                return this.primaryMailerIdField;
            }
            set {
                this.primaryMailerIdField = value;
            }
        }
        
        public string SecondaryMailerId {
            get {
                return this.secondaryMailerIdField;
            }
            set {
                this.secondaryMailerIdField = value;
            }
        }
        
        public string AccountType {
            get {
                return this.accountTypeField;
            }
            set {
                this.accountTypeField = value;
            }
        }
        
        public int MeterType {
            get {
                return this.meterTypeField;
            }
            set {
                this.meterTypeField = value;
            }
        }
        
        public bool InsuranceAgreement {
            get {
                return this.insuranceAgreementField;
            }
            set {
                this.insuranceAgreementField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> DateAdvance {
            get {
                return this.dateAdvanceField;
            }
            set {
                this.dateAdvanceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateAdvanceSpecified {
            get {
                return this.dateAdvanceFieldSpecified;
            }
            set {
                this.dateAdvanceFieldSpecified = value;
            }
        }
        
        public bool MerchandiseReturnService {
            get {
                return this.merchandiseReturnServiceField;
            }
            set {
                this.merchandiseReturnServiceField = value;
            }
        }
        
        public bool DestinationConfirm {
            get {
                return this.destinationConfirmField;
            }
            set {
                this.destinationConfirmField = value;
            }
        }
        
        public bool DisableParcelSelect {
            get {
                return this.disableParcelSelectField;
            }
            set {
                this.disableParcelSelectField = value;
            }
        }
        
        public bool OMAS {
            get {
                return this.oMASField;
            }
            set {
                this.oMASField = value;
            }
        }
        
        public bool UseEPLZPLDataMatrixImage {
            get {
                return this.useEPLZPLDataMatrixImageField;
            }
            set {
                this.useEPLZPLDataMatrixImageField = value;
            }
        }
        
        public bool NoDate {
            get {
                return this.noDateField;
            }
            set {
                this.noDateField = value;
            }
        }
        
        public bool IsRecording {
            get {
                return this.isRecordingField;
            }
            set {
                this.isRecordingField = value;
            }
        }
        
        public bool AdultSignature {
            get {
                return this.adultSignatureField;
            }
            set {
                this.adultSignatureField = value;
            }
        }
        
        public int WindowsSpoolJobLimit {
            get {
                return this.windowsSpoolJobLimitField;
            }
            set {
                this.windowsSpoolJobLimitField = value;
            }
        }
        
        public string BlockedEMICountries {
            get {
                return this.blockedEMICountriesField;
            }
            set {
                this.blockedEMICountriesField = value;
            }
        }
        
        public string BlockedPMICountries {
            get {
                return this.blockedPMICountriesField;
            }
            set {
                this.blockedPMICountriesField = value;
            }
        }
        
        public string BlockedFCMICountries {
            get {
                return this.blockedFCMICountriesField;
            }
            set {
                this.blockedFCMICountriesField = value;
            }
        }
        
        public string Error {
            get {
                return this.errorField;
            }
            set {
                this.errorField = value;
            }
        }
        
        public string ErrorDescription {
            get {
                return this.errorDescriptionField;
            }
            set {
                this.errorDescriptionField = value;
            }
        }
        
        public string TimeStamp {
            get {
                return this.timeStampField;
            }
            set {
                this.timeStampField = value;
            }
        }
        
        public string ComputerName {
            get {
                return this.computerNameField;
            }
            set {
                this.computerNameField = value;
            }
        }
        
        public bool AllowEVSLabels {
            get {
                return this.allowEVSLabelsField;
            }
            set {
                this.allowEVSLabelsField = value;
            }
        }
        
        public bool EnablePresort {
            get {
                return this.enablePresortField;
            }
            set {
                this.enablePresortField = value;
            }
        }
        
        public bool UseLNSforFCMI {
            get {
                return this.useLNSforFCMIField;
            }
            set {
                this.useLNSforFCMIField = value;
            }
        }
        
        public bool UseLNSforInternational {
            get {
                return this.useLNSforInternationalField;
            }
            set {
                this.useLNSforInternationalField = value;
            }
        }
        
        public bool UseLandedCost {
            get {
                return this.useLandedCostField;
            }
            set {
                this.useLandedCostField = value;
            }
        }
        
        public string AllowELS {
            get {
                return this.allowELSField;
            }
            set {
                this.allowELSField = value;
            }
        }
        
        public string BlockedInsuranceCountries {
            get {
                return this.blockedInsuranceCountriesField;
            }
            set {
                this.blockedInsuranceCountriesField = value;
            }
        }
        
        public string ActivityDate {
            get {
                return this.activityDateField;
            }
            set {
                this.activityDateField = value;
            }
        }
        
        public string MessageID {
            get {
                return this.messageIDField;
            }
            set {
                this.messageIDField = value;
            }
        }
        
        public string MessageURL {
            get {
                return this.messageURLField;
            }
            set {
                this.messageURLField = value;
            }
        }
        
        public string ReleaseVersion {
            get {
                return this.releaseVersionField;
            }
            set {
                this.releaseVersionField = value;
            }
        }
        
        public bool IsConsolidator {
            get {
                return this.isConsolidatorField;
            }
            set {
                this.isConsolidatorField = value;
            }
        }
        
        public Consolidator Consolidator {
            get {
                return this.consolidatorField;
            }
            set {
                this.consolidatorField = value;
            }
        }
        
        public bool Allowstamps {
            get {
                return this.allowstampsField;
            }
            set {
                this.allowstampsField = value;
            }
        }
        
        public bool AllowStealthForCOD {
            get {
                return this.allowStealthForCODField;
            }
            set {
                this.allowStealthForCODField = value;
            }
        }
        
        public bool EmailNotificationReqdFlag {
            get {
                return this.emailNotificationReqdFlagField;
            }
            set {
                this.emailNotificationReqdFlagField = value;
            }
        }
        
        public Consolidator InternationalConsolidator {
            get {
                return this.internationalConsolidatorField;
            }
            set {
                this.internationalConsolidatorField = value;
            }
        }
        
        public bool CanUseInternationalConsolidator {
            get {
                return this.canUseInternationalConsolidatorField;
            }
            set {
                this.canUseInternationalConsolidatorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> LastUnsuccessfulLoginDatetime {
            get {
                return this.lastUnsuccessfulLoginDatetimeField;
            }
            set {
                this.lastUnsuccessfulLoginDatetimeField = value;
            }
        }
        
        public string LastUnsuccessfulLoginIpAddress {
            get {
                return this.lastUnsuccessfulLoginIpAddressField;
            }
            set {
                this.lastUnsuccessfulLoginIpAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> LastSuccessfulLoginDatetime {
            get {
                return this.lastSuccessfulLoginDatetimeField;
            }
            set {
                this.lastSuccessfulLoginDatetimeField = value;
            }
        }
        
        public string LastSuccessfulLoginIpAddress {
            get {
                return this.lastSuccessfulLoginIpAddressField;
            }
            set {
                this.lastSuccessfulLoginIpAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> BadPasswordCount {
            get {
                return this.badPasswordCountField;
            }
            set {
                this.badPasswordCountField = value;
            }
        }
        
        public bool CanUseStandardPost {
            get {
                return this.canUseStandardPostField;
            }
            set {
                this.canUseStandardPostField = value;
            }
        }
        
        public bool CanDoCOD {
            get {
                return this.canDoCODField;
            }
            set {
                this.canDoCODField = value;
            }
        }
        
        public bool UseDHLManifest {
            get {
                return this.useDHLManifestField;
            }
            set {
                this.useDHLManifestField = value;
            }
        }
        
        public bool NsaFreeInsuranceException {
            get {
                return this.nsaFreeInsuranceExceptionField;
            }
            set {
                this.nsaFreeInsuranceExceptionField = value;
            }
        }
        
        public bool AllowZeroBalance {
            get {
                return this.allowZeroBalanceField;
            }
            set {
                this.allowZeroBalanceField = value;
            }
        }
        
        public bool AllowZeroPostageStamps {
            get {
                return this.allowZeroPostageStampsField;
            }
            set {
                this.allowZeroPostageStampsField = value;
            }
        }
        
        public bool UseScanForm {
            get {
                return this.useScanFormField;
            }
            set {
                this.useScanFormField = value;
            }
        }
        
        public bool IsApprovedShipper {
            get {
                return this.isApprovedShipperField;
            }
            set {
                this.isApprovedShipperField = value;
            }
        }
        
        public bool ScanBasedPayment {
            get {
                return this.scanBasedPaymentField;
            }
            set {
                this.scanBasedPaymentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> ScanBasedPaymentAverageWeightOz {
            get {
                return this.scanBasedPaymentAverageWeightOzField;
            }
            set {
                this.scanBasedPaymentAverageWeightOzField = value;
            }
        }
        
        public AccountAndContractMeterType AccountMeterType {
            get {
                return this.accountMeterTypeField;
            }
            set {
                this.accountMeterTypeField = value;
            }
        }
        
        public Reseller Reseller {
            get {
                return this.resellerField;
            }
            set {
                this.resellerField = value;
            }
        }
        
        public string CompanyName {
            get {
                return this.companyNameField;
            }
            set {
                this.companyNameField = value;
            }
        }
        
        public bool IsApplyRateShop {
            get {
                return this.isApplyRateShopField;
            }
            set {
                this.isApplyRateShopField = value;
            }
        }
        
        public bool IsEligibleForAutoRefund {
            get {
                return this.isEligibleForAutoRefundField;
            }
            set {
                this.isEligibleForAutoRefundField = value;
            }
        }
        
        public bool FCRateShop {
            get {
                return this.fCRateShopField;
            }
            set {
                this.fCRateShopField = value;
            }
        }
        
        public bool IsQuatalixParcelInsuranceAllowed {
            get {
                return this.isQuatalixParcelInsuranceAllowedField;
            }
            set {
                this.isQuatalixParcelInsuranceAllowedField = value;
            }
        }
        
        public bool BlockDeliveryTimes {
            get {
                return this.blockDeliveryTimesField;
            }
            set {
                this.blockDeliveryTimesField = value;
            }
        }
        
        public bool PaymentDetailsDeferred {
            get {
                return this.paymentDetailsDeferredField;
            }
            set {
                this.paymentDetailsDeferredField = value;
            }
        }
        
        public bool Use5DigitContractID {
            get {
                return this.use5DigitContractIDField;
            }
            set {
                this.use5DigitContractIDField = value;
            }
        }
        
        public ShipmentCarriers ShipmentCarriers {
            get {
                return this.shipmentCarriersField;
            }
            set {
                this.shipmentCarriersField = value;
            }
        }
        
        public int InsuranceChartID {
            get {
                return this.insuranceChartIDField;
            }
            set {
                this.insuranceChartIDField = value;
            }
        }
        
        public bool ScanBasedPaymentIsLegacy {
            get {
                return this.scanBasedPaymentIsLegacyField;
            }
            set {
                this.scanBasedPaymentIsLegacyField = value;
            }
        }
        
        public SbpRatingModelType ScanBasedPaymentRatingModel {
            get {
                return this.scanBasedPaymentRatingModelField;
            }
            set {
                this.scanBasedPaymentRatingModelField = value;
            }
        }
        
        public decimal ScanBasedPaymentAverageRate {
            get {
                return this.scanBasedPaymentAverageRateField;
            }
            set {
                this.scanBasedPaymentAverageRateField = value;
            }
        }
        
        public bool ScanBasedPaymentUseCommercialConstruct {
            get {
                return this.scanBasedPaymentUseCommercialConstructField;
            }
            set {
                this.scanBasedPaymentUseCommercialConstructField = value;
            }
        }
        
        public decimal ScanBasedPaymentTransactionFee {
            get {
                return this.scanBasedPaymentTransactionFeeField;
            }
            set {
                this.scanBasedPaymentTransactionFeeField = value;
            }
        }
        
        public bool IsElgibleForEGS {
            get {
                return this.isElgibleForEGSField;
            }
            set {
                this.isElgibleForEGSField = value;
            }
        }
        
        public bool SupportISCDropShipping {
            get {
                return this.supportISCDropShippingField;
            }
            set {
                this.supportISCDropShippingField = value;
            }
        }
        
        public bool IsAccountMigrated {
            get {
                return this.isAccountMigratedField;
            }
            set {
                this.isAccountMigratedField = value;
            }
        }
        
        public int OriginalAccountId {
            get {
                return this.originalAccountIdField;
            }
            set {
                this.originalAccountIdField = value;
            }
        }
        
        public AdditionalAccountInfo AdditionalAccountInfo {
            get {
                return this.additionalAccountInfoField;
            }
            set {
                this.additionalAccountInfoField = value;
            }
        }
        
        public string MigrationType {
            get {
                return this.migrationTypeField;
            }
            set {
                this.migrationTypeField = value;
            }
        }
        
        public CpmsData CpmsData {
            get {
                return this.cpmsDataField;
            }
            set {
                this.cpmsDataField = value;
            }
        }
        
        public DiscountDetails DiscountDetails {
            get {
                return this.discountDetailsField;
            }
            set {
                this.discountDetailsField = value;
            }
        }
        
        public DiscountDetails[] DiscountDetailsList {
            get {
                return this.discountDetailsListField;
            }
            set {
                this.discountDetailsListField = value;
            }
        }
        
        public ContractDetails[] ContractDetailsList {
            get {
                return this.contractDetailsListField;
            }
            set {
                this.contractDetailsListField = value;
            }
        }
        
        public SurchargeData[] SurchargeDataList {
            get {
                return this.surchargeDataListField;
            }
            set {
                this.surchargeDataListField = value;
            }
        }
        
        public decimal DdpFeePercentage {
            get {
                return this.ddpFeePercentageField;
            }
            set {
                this.ddpFeePercentageField = value;
            }
        }
        
        public bool AllowEpoLabels {
            get {
                return this.allowEpoLabelsField;
            }
            set {
                this.allowEpoLabelsField = value;
            }
        }
        
        public decimal ControlRegister {
            get {
                return this.controlRegisterField;
            }
            set {
                this.controlRegisterField = value;
            }
        }
        
        public string LicenseZip5 {
            get {
                return this.licenseZip5Field;
            }
            set {
                this.licenseZip5Field = value;
            }
        }
        
        public Address Address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
        
        public bool CanUsePmeForSbp {
            get {
                return this.canUsePmeForSbpField;
            }
            set {
                this.canUsePmeForSbpField = value;
            }
        }
        
        public bool isEprEligible {
            get {
                return this.isEprEligibleField;
            }
            set {
                this.isEprEligibleField = value;
            }
        }
        
        public bool CanUseCustomLogo {
            get {
                return this.canUseCustomLogoField;
            }
            set {
                this.canUseCustomLogoField = value;
            }
        }
        
        public bool IsCustomLogEnabled {
            get {
                return this.isCustomLogEnabledField;
            }
            set {
                this.isCustomLogEnabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> CustomLogo1FileId {
            get {
                return this.customLogo1FileIdField;
            }
            set {
                this.customLogo1FileIdField = value;
            }
        }
        
        public bool IsEgSmartSaverServiceAllowed {
            get {
                return this.isEgSmartSaverServiceAllowedField;
            }
            set {
                this.isEgSmartSaverServiceAllowedField = value;
            }
        }
        
        public bool IsGpSmartSaverAllowed {
            get {
                return this.isGpSmartSaverAllowedField;
            }
            set {
                this.isGpSmartSaverAllowedField = value;
            }
        }
        
        public bool UseDHLDomesticManifesting {
            get {
                return this.useDHLDomesticManifestingField;
            }
            set {
                this.useDHLDomesticManifestingField = value;
            }
        }
        
        public bool IsDisablePMEM {
            get {
                return this.isDisablePMEMField;
            }
            set {
                this.isDisablePMEMField = value;
            }
        }
        
        public bool IsDisablePMIEMI {
            get {
                return this.isDisablePMIEMIField;
            }
            set {
                this.isDisablePMIEMIField = value;
            }
        }
        
        public bool IsPostageLimitEnabled {
            get {
                return this.isPostageLimitEnabledField;
            }
            set {
                this.isPostageLimitEnabledField = value;
            }
        }
        
        public int TotalPostageLimit {
            get {
                return this.totalPostageLimitField;
            }
            set {
                this.totalPostageLimitField = value;
            }
        }
        
        public decimal AccountAscendingRegisterAmount {
            get {
                return this.accountAscendingRegisterAmountField;
            }
            set {
                this.accountAscendingRegisterAmountField = value;
            }
        }
        
        public bool IsFCPISPresort {
            get {
                return this.isFCPISPresortField;
            }
            set {
                this.isFCPISPresortField = value;
            }
        }
        
        public bool IsPMIPresort {
            get {
                return this.isPMIPresortField;
            }
            set {
                this.isPMIPresortField = value;
            }
        }
        
        public bool IsPMEIPresort {
            get {
                return this.isPMEIPresortField;
            }
            set {
                this.isPMEIPresortField = value;
            }
        }
        
        public bool IsIntlPresortSinglePiece {
            get {
                return this.isIntlPresortSinglePieceField;
            }
            set {
                this.isIntlPresortSinglePieceField = value;
            }
        }
        
        public decimal PayOnUseOutstandingBalanceLimit {
            get {
                return this.payOnUseOutstandingBalanceLimitField;
            }
            set {
                this.payOnUseOutstandingBalanceLimitField = value;
            }
        }
        
        public bool IsInternationalPresortPayOnUse {
            get {
                return this.isInternationalPresortPayOnUseField;
            }
            set {
                this.isInternationalPresortPayOnUseField = value;
            }
        }
        
        public decimal InternationalPresortPayOnUseFee {
            get {
                return this.internationalPresortPayOnUseFeeField;
            }
            set {
                this.internationalPresortPayOnUseFeeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public class Consolidator {
        
        private bool isLegacyField;
        
        private string consolidatorMidField;
        
        private string consolidatorTypeField;
        
        private string consolidatorAccountNumberField;
        
        private int consolidatorAccountIdField;
        
        private bool isActivatedField;
        
        private bool isEvsField;
        
        private string dHLFacilityCodeField;
        
        private ConsolidatorService[] consolidatorServicesField;
        
        private string internationalConsolidatorPrefixField;
        
        private int consolidatorPrefIdField;
        
        private string domesticOrInternationalField;
        
        private decimal baseRateField;
        
        private decimal premiumRateField;

        private string partnerNameField;

        public bool IsLegacy {
            get {
                return this.isLegacyField;
            }
            set {
                this.isLegacyField = value;
            }
        }
        
        public string ConsolidatorMid {
            get {
                return this.consolidatorMidField;
            }
            set {
                this.consolidatorMidField = value;
            }
        }
        
        public string ConsolidatorType {
            get {
                return this.consolidatorTypeField;
            }
            set {
                this.consolidatorTypeField = value;
            }
        }
        
        public string ConsolidatorAccountNumber {
            get {
                return this.consolidatorAccountNumberField;
            }
            set {
                this.consolidatorAccountNumberField = value;
            }
        }
        
        public int ConsolidatorAccountId {
            get {
                return this.consolidatorAccountIdField;
            }
            set {
                this.consolidatorAccountIdField = value;
            }
        }
        
        public bool IsActivated {
            get {
                return this.isActivatedField;
            }
            set {
                this.isActivatedField = value;
            }
        }
        
        public bool IsEvs {
            get {
                return this.isEvsField;
            }
            set {
                this.isEvsField = value;
            }
        }
        
        public string DHLFacilityCode {
            get {
                return this.dHLFacilityCodeField;
            }
            set {
                this.dHLFacilityCodeField = value;
            }
        }
        
        public ConsolidatorService[] ConsolidatorServices {
            get {
                return this.consolidatorServicesField;
            }
            set {
                this.consolidatorServicesField = value;
            }
        }
        
        public string InternationalConsolidatorPrefix {
            get {
                return this.internationalConsolidatorPrefixField;
            }
            set {
                this.internationalConsolidatorPrefixField = value;
            }
        }
        
        public int ConsolidatorPrefId {
            get {
                return this.consolidatorPrefIdField;
            }
            set {
                this.consolidatorPrefIdField = value;
            }
        }
        
        public string DomesticOrInternational {
            get {
                return this.domesticOrInternationalField;
            }
            set {
                this.domesticOrInternationalField = value;
            }
        }
        
        public decimal BaseRate {
            get {
                return this.baseRateField;
            }
            set {
                this.baseRateField = value;
            }
        }
        
        public decimal PremiumRate {
            get {
                return this.premiumRateField;
            }
            set {
                this.premiumRateField = value;
            }
        }
        
        public string PartnerName {
            get {
                return this.partnerNameField;
            }
            set {
                this.partnerNameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public class ConsolidatorService {
        
        private string serviceCodeField;
        
        private string serviceField;
        
        public string ServiceCode {
            get {
                return this.serviceCodeField;
            }
            set {
                this.serviceCodeField = value;
            }
        }
        
        public string Service {
            get {
                return this.serviceField;
            }
            set {
                this.serviceField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public class Reseller {
        
        private string companyNameField;
        
        private string[] resellerMailClassesField;
        
        public string CompanyName {
            get {
                return this.companyNameField;
            }
            set {
                this.companyNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("ResellerMailClass")]
        public string[] ResellerMailClasses {
            get {
                return this.resellerMailClassesField;
            }
            set {
                this.resellerMailClassesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public class ShipmentCarriers {
        
        private USPSCarrier uSPSField;
        
        private CanadaPostCarrier canadaPostField;
        
        private LaPosteCarrier laPosteField;
        
        public USPSCarrier USPS {
            get {
                return this.uSPSField;
            }
            set {
                this.uSPSField = value;
            }
        }
        
        public CanadaPostCarrier CanadaPost {
            get {
                return this.canadaPostField;
            }
            set {
                this.canadaPostField = value;
            }
        }
        
        public LaPosteCarrier LaPoste {
            get {
                return this.laPosteField;
            }
            set {
                this.laPosteField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public class USPSCarrier {
        
        private LabelPaymentSpecifications outboundLabelsField;
        
        private ReturnLabelUSPS returnLabelsField;
        
        public LabelPaymentSpecifications OutboundLabels {
            get {
                return this.outboundLabelsField;
            }
            set {
                this.outboundLabelsField = value;
            }
        }
        
        public ReturnLabelUSPS ReturnLabels {
            get {
                return this.returnLabelsField;
            }
            set {
                this.returnLabelsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ReturnLabelUSPS))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LabelPaymentSpecificationsLaPoste))]
    public class LabelPaymentSpecifications {
        
        private bool prepaidField;
        
        private bool scanBasedPaymentField;
        
        public bool Prepaid {
            get {
                return this.prepaidField;
            }
            set {
                this.prepaidField = value;
            }
        }
        
        public bool ScanBasedPayment {
            get {
                return this.scanBasedPaymentField;
            }
            set {
                this.scanBasedPaymentField = value;
            }
        }
    }
}
