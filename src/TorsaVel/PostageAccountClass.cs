using System;
using System.Net;

namespace TorsaVel
{
    /// <summary>
    /// The signed-in postage account as the account check, the setup wizards and the dialogs fill
    /// it. Text members start empty, never null.
    /// </summary>
    public class PostageAccountClass
    {
        public string AccountNumber = string.Empty;
        public string PassPhrase = string.Empty;
        public string WebPassword = string.Empty;
        public string DeviceID = string.Empty;
        public string LicenseZip = string.Empty;
        public string MailingZip = string.Empty;
        public string CreditCardType = string.Empty;
        public decimal Balance = 0;
        public long PieceCount = 0;
        public int MeterType = 0;
        // The postmark date prices are taken for; the server's activity date once the account is
        // checked.
        public DateTime CurrentDateTime = DateTime.Now;
        public bool StatusOK = false;
        public bool TorsaVelLW400Upgrade = false;
        public IWebProxy Proxy = null;
        public AccountInformationService.AccountAndContractInformationResult AccountAndContractInformation = null;
    }
}
