// Stand-in server (see StandInServer.cs): the label service (sign-in, pass phrase change and reset,
// postage purchase) and the account information service (account and contract information, rate
// download failure report), answering what src/TorsaVel/EwsLabelService and
// AccountInformationService send. BuyPostage always declines: the stand-in takes no payment.
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace StandIn
{
    public partial class StandInServer
    {
        // Status codes as the client reads them (QuatalixLabelServer.CGIReturnCodes, ResetPassPhraseForm.cs);
        // a declined purchase is a failed process (12004), which the client shows with its message.
        private const int Success = 0, PurchaseDeclined = 12004, SerialNumberInvalid = 12101, PassPhraseInvalid = 12507,
                          EmailMismatch = 12508, ChallengeAnswerWrong = 12509, AccountSuspended = 12525, PassPhraseReused = 12669;

        private static string Message(int status)
        {
            switch (status)
            {
                case Success: return string.Empty;
                case PurchaseDeclined: return "The purchase was declined: the stand-in server takes no payment.";
                case SerialNumberInvalid: return "The account number is invalid.";
                case PassPhraseInvalid: return "The Pass Phrase is incorrect.";
                case EmailMismatch: return "The e-mail address does not match the account.";
                case ChallengeAnswerWrong: return "The answer to the challenge question is not correct.";
                case AccountSuspended: return "The account is suspended after three incorrect Pass Phrases.";
                case PassPhraseReused: return "The new Pass Phrase matches a recent one.";
            }
            return "Error " + status;
        }

        /// <summary>
        /// The account when the pass phrase matches; three wrong pass phrases in a row suspend the
        /// account until ResetSuspendedAccount.
        /// </summary>
        private Account SignIn(string accountNumber, string passPhrase, out int status)
        {
            Account a;
            if (!accounts.TryGetValue(accountNumber.Trim(), out a))
                status = SerialNumberInvalid;
            else if (a.BadTries >= 3)
                status = AccountSuspended;
            else if (a.PassPhrase != passPhrase)
                status = ++a.BadTries >= 3 ? AccountSuspended : PassPhraseInvalid;
            else
            {
                a.BadTries = 0;
                status = Success;
            }
            return status == Success ? a : null;
        }

        private static string Certified(Account a)
        {
            return N("CertifiedIntermediary", E("AccountID", a.Number) + E("PostageBalance", a.Balance) +
                     E("ReferenceID", "web" + a.Number) + E("DeviceID", "standin-" + a.Number));
        }

        private string GetAccountStatus(XmlElement r)
        {
            int status;
            Account a = SignIn(V(r, "CertifiedIntermediary/AccountID"), V(r, "CertifiedIntermediary/PassPhrase"), out status);
            return E("Status", status) + E("ErrorMessage", Message(status)) + (a == null ? string.Empty : Certified(a));
        }

        private string ChangePassPhrase(XmlElement r)
        {
            int status;
            Account a = SignIn(V(r, "CertifiedIntermediary/AccountID"), V(r, "CertifiedIntermediary/PassPhrase"), out status);
            string newPassPhrase = V(r, "NewPassPhrase");
            if (a != null && newPassPhrase == a.PassPhrase)
                status = PassPhraseReused;
            else if (a != null)
            {
                a.PassPhrase = newPassPhrase;
                SaveAccounts();
            }
            return E("Status", status) + E("ErrorMessage", Message(status));
        }

        private string BuyPostage(XmlElement r)
        {
            int status;
            Account a = SignIn(V(r, "CertifiedIntermediary/AccountID"), V(r, "CertifiedIntermediary/PassPhrase"), out status);
            Console.Error.WriteLine("BuyPostage {0} for account {1}: declined", V(r, "RecreditAmount"), V(r, "CertifiedIntermediary/AccountID"));
            if (a != null)
                status = PurchaseDeclined;
            return E("Status", status) + E("ErrorMessage", Message(status)) + (a == null ? string.Empty : Certified(a));
        }

        private string GetChallengeQuestion(XmlElement r)
        {
            Account a;
            int status = !accounts.TryGetValue(V(r, "AccountID").Trim(), out a) ? SerialNumberInvalid
                       : !string.Equals(a.Email, V(r, "EMail").Trim(), StringComparison.OrdinalIgnoreCase) ? EmailMismatch : Success;
            return E("Status", status) + E("Question", status == Success ? a.Question : string.Empty);
        }

        private string ResetSuspendedAccount(XmlElement r)
        {
            Account a;
            int status = !accounts.TryGetValue(V(r, "AccountID").Trim(), out a) ? SerialNumberInvalid
                       : !string.Equals(a.Answer, V(r, "ChallengeAnswer").Trim(), StringComparison.OrdinalIgnoreCase) ? ChallengeAnswerWrong
                       : V(r, "NewPassPhrase") == a.PassPhrase ? PassPhraseReused : Success;
            if (status == Success)
            {
                a.PassPhrase = V(r, "NewPassPhrase");
                a.BadTries = 0;
                SaveAccounts();
            }
            return E("Status", status);
        }

        /// <summary>The account's information; ContractDetails name the price files of data/prices.</summary>
        private string AccountAndContractInformation(XmlElement r, XmlElement header)
        {
            int status;
            Account a = SignIn(V(r, "AccountNumber"), V(header, "AccountInformationHeader/PassPhrase"), out status);
            if (a == null)
                return E("Status", status) + E("ErrorMessage", Message(status));
            DateTime activity;
            if (!DateTime.TryParse(V(r, "ActivityDate"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out activity))
                activity = DateTime.Today;
            bool notice = File.Exists(Path.Combine(dataFolder, "notification.html"));
            return E("Status", Success) + E("ErrorMessage", string.Empty) + E("AccountNumber", a.Number) + E("TorsaVelLW400Upgrade", false) +
                   E("MeterType", 0) + E("ActivityDate", activity.ToString("yyyy-MM-dd")) +
                   E("MessageID", notice ? "1" : string.Empty) + E("MessageURL", notice ? BaseUrl + "ClientNotification/1" : string.Empty) +
                   N("AdditionalAccountInfo", E("LicenseZip", a.LicenseZip) + E("PieceCount", 0) + E("CreditCardType", a.CardType) +
                                              E("SoftwareModel", a.SoftwareModel) + E("Flags", a.Flags)) +
                   N("ContractDetailsList", ContractDetails()) + E("LicenseZip5", a.MailingZip);
        }

        // One ContractDetails per price file "<Kind>-<yyyy>-<MM>.txt" (Kind: the ContractDetails
        // member, e.g. FirstClass), valid from the first of that month until the next file of its
        // kind starts.
        private string ContractDetails()
        {
            StringBuilder sb = new StringBuilder();
            string[] files = Directory.GetFiles(Path.Combine(dataFolder, "prices"), "*.txt");
            Array.Sort(files, StringComparer.Ordinal);
            for (int i = 0; i < files.Length; i++)
            {
                Match m = Regex.Match(Path.GetFileName(files[i]), @"^(\w+)-(\d{4})-(\d{2})\.txt$");
                if (!m.Success)
                    continue;
                DateTime start = new DateTime(int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value), 1);
                DateTime end = new DateTime(2099, 12, 31);
                if (i + 1 < files.Length)
                {
                    Match next = Regex.Match(Path.GetFileName(files[i + 1]), @"^(\w+)-(\d{4})-(\d{2})\.txt$");
                    if (next.Success && next.Groups[1].Value == m.Groups[1].Value)
                        end = new DateTime(int.Parse(next.Groups[2].Value), int.Parse(next.Groups[3].Value), 1).AddDays(-1);
                }
                string name = Path.GetFileName(files[i]);
                string hash;
                using (System.Security.Cryptography.SHA1 sha = System.Security.Cryptography.SHA1.Create())
                    hash = "0x" + BitConverter.ToString(sha.ComputeHash(File.ReadAllBytes(files[i]))).Replace("-", string.Empty);
                sb.Append(N("ContractDetails", E("StartDate", start.ToString("yyyy-MM-ddTHH:mm:ss")) + E("EndDate", end.ToString("yyyy-MM-ddTHH:mm:ss")) +
                          E("RateShop", false) + N(m.Groups[1].Value, N("RateFile", E("FileName", name) + E("Hash", hash) +
                          E("URL", BaseUrl + "prices/" + name) + E("Description", m.Groups[1].Value + " prices from " + start.ToString("MM/yyyy"))))));
            }
            return sb.ToString();
        }

        private string RateDownloadFailure(XmlElement r)
        {
            Console.Error.WriteLine("Rate download failure reported by account {0}: {1}", V(r, "AccountNumber"), V(r, "RateFiles"));
            return E("Status", Success) + E("ErrorMessage", string.Empty);
        }
    }
}
