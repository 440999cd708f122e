namespace TorsaVel.AccountInformationService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void AccountAndContractInformationCompletedEventHandler(object sender, AccountAndContractInformationCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void AccountAndContractInformationXMLCompletedEventHandler(object sender, AccountAndContractInformationXMLCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2558.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="www.envmgr.com/AccountInformationService")]
    public enum AccountAndContractMeterType {
        
        /// <remarks/>
        Usps = 0,
        
        /// <remarks/>
        ResellerUsps = 1,
        
        /// <remarks/>
        Retail = 2,
        
        /// <remarks/>
        Cpms = 3,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void AccountInformationLogCompletedEventHandler(object sender, AccountInformationLogCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void AccountInformationLogXMLCompletedEventHandler(object sender, AccountInformationLogXMLCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void AccountInformationV1CompletedEventHandler(object sender, AccountInformationV1CompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void AccountInformationV1XMLCompletedEventHandler(object sender, AccountInformationV1XMLCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2558.0")]
    public delegate void AccountInformationV2CompletedEventHandler(object sender, AccountInformationV2CompletedEventArgs e);
}
