/*
 * Defines the XML shapes for a print transaction. Each response wraps one PrintRequest, whose
 * values all travel as strings, with ID written as an attribute rather than an element and
 * TransactionComplete kept out of the XML.
 */
using System.Xml.Serialization;

namespace TorsaVel
{
    /// <summary>
    /// With no XmlRoot here, XmlSerializer names the root element after the class.
    /// </summary>
    public class PrePrintTransactionResponse
    {
        public PrintRequest Request;
    }

    [XmlRoot("PostPrintResponse", IsNullable = false)]
    public class PostPrintTransactionResponse
    {
        public PrintRequest Request;
    }

    [XmlRoot("Request", IsNullable = false)]
    public class PrintRequest
    {
        [XmlAttribute]
        public string ID;
        public string AccountNumber;
        public string NumberOfStampsToPrint;
        public string NumberOfStampsPrinted;
        public string PartNumberOfSupplyStock;
        public string DollarAmountToPrint;
        public string MailClasses;
        public string PaymentMethod;
        public string InstallationId;
        public string Platform;
        public string SoftwareVersion;
        public string ActivationCode;
        public string Status;
        public string StatusMessage;

        // client-side use only
        [XmlIgnore]
        public bool TransactionComplete = false;
    }
}
