/*
 * Wraps a label web service client so that callers can query account status, change or reset the
 * pass phrase, buy postage and fetch a challenge question. Each method builds a request from the
 * shared AccountNumber and PassPhrase fields, stamps it with a RequestID taken from the local
 * clock, copies the same credentials and AppVersion onto LabelService, and then makes one call.
 * ChangePassPhrase and BuyPostage check the returned Status and throw on failure. The other three
 * methods store the raw response in a public field for the caller to inspect. Credentials must be
 * set on the fields before any call.
 */
#region Using Directives

using System;
using TorsaVel.EwsLabelService;
using System.Windows.Forms;

#endregion

namespace TorsaVel
{
  public class QuatalixLabelServer
  {
    /// <summary>
    /// Status codes of the label service (AccountStatus.Status and the other responses).
    /// </summary>
    public enum CGIReturnCodes
    {
      Success = 0,
      RequestedPassPhraseChange = 2011,
      RequestedPassPhraseReset = 2012,
      AccountClosedByAdmin = 2013,
      AccountClosed = 2014,
      AccountClosedSelfRequested = 2015,
      AccountEmailInvalid = 2016,
      DatabaseConnectError = 12003,
      GeneralFailedProcess = 12004,
      DatabaseUpdateError = 12100,
      SerialNumberInvalid = 12101,
      AccountInactive = 12103,
      ServerBusy = 12136,
      PassPhraseInvalid = 12507,
      AccountSuspendedMultiFailedLogins = 12525,
    }

    #region Public Member Declaration
    /// <summary>
    /// Set to true only after GetAccountStatus returns; nothing in this class sets it back to
    /// false.
    /// </summary>
    public bool AccountStatusUpdated;
    public int ClientNotificationMessageID;
    public EwsLabelService.EwsLabelService LabelService;
    public EwsLabelService.AccountStatusResponse AccountStatus;
    /// <summary>
    /// Url and Proxy forward to LabelService, so reads and writes act directly on the client that
    /// the constructor created.
    /// </summary>
    public string Url
    {
      get { return LabelService.Url; }
      set { LabelService.Url = value; }
    }
    public System.Net.IWebProxy Proxy
    {
      get { return LabelService.Proxy; }
      set { LabelService.Proxy = value; }
    }
    /// <summary>
    /// These values are copied into every request and onto LabelService at call time, so changing
    /// them takes effect on the next call.
    /// </summary>
    public string AccountNumber = string.Empty;
    public string PassPhrase = string.Empty;
    public string WebPassword = string.Empty;
    public Version AppVersion = new Version();
    public EwsLabelService.ChallengeQuestionResponse ChallengeQuestionResponse;
    public EwsLabelService.ResetSuspendedAccountRequestResponse ResetSuspendedAccountRequestResponse;
    #endregion

    public QuatalixLabelServer(string url)
    {
      LabelService = new TorsaVel.EwsLabelService.EwsLabelService();
      LabelService.Url = url;
      // The timeout is set once here and covers every call that the methods below make.
      LabelService.Timeout = 600000;
      // Starts as an empty response so that AccountStatus is never null before the first
      // GetAccountStatus call.
      AccountStatus = new EwsLabelService.AccountStatusResponse();
    }

    public void GetAccountStatus()
    {
      EwsLabelService.AccountStatusRequest AccountStatusRequest = new EwsLabelService.AccountStatusRequest();
      AccountStatusRequest.CertifiedIntermediary = new TorsaVel.EwsLabelService.CertifiedIntermediary();
      AccountStatusRequest.CertifiedIntermediary.AccountID = AccountNumber;
      AccountStatusRequest.CertifiedIntermediary.PassPhrase = PassPhrase;
      AccountStatusRequest.RequesterID = "YOUR_REQUESTER_ID";
      // "hh" is the 12-hour clock and "ff" gives hundredths, so 14:05:09.374 is written as
      // "02:05:09.37" after the date part.
      AccountStatusRequest.RequestID = DateTime.Now.ToString("yyyyMMdd hh:mm:ss.ff");
      LabelService.AccountNumber = AccountNumber;
      LabelService.PassPhrase = PassPhrase;
      LabelService.AppName = "DYMO Stamps";
      LabelService.AppVersion = AppVersion;
      // If this call throws, AccountStatus and AccountStatusUpdated keep their earlier values.
      AccountStatus = LabelService.GetAccountStatus(AccountStatusRequest);
      AccountStatusUpdated = true;
    }

    /// <summary>
    /// The request carries oldPassPhrase, while LabelService still gets the stored PassPhrase
    /// field. A successful change does not update that field, so the caller must set PassPhrase to
    /// the new value itself.
    /// </summary>
    public bool ChangePassPhrase(string oldPassPhrase, string newPassPhrase)
    {
      EwsLabelService.ChangePassPhraseRequest changePassPhraseRequest = new ChangePassPhraseRequest();
      changePassPhraseRequest.CertifiedIntermediary = new TorsaVel.EwsLabelService.CertifiedIntermediary();
      changePassPhraseRequest.CertifiedIntermediary.AccountID = AccountNumber;
      changePassPhraseRequest.CertifiedIntermediary.PassPhrase = oldPassPhrase;
      changePassPhraseRequest.NewPassPhrase = newPassPhrase;
      changePassPhraseRequest.RequesterID = "YOUR_REQUESTER_ID";
      changePassPhraseRequest.RequestID = DateTime.Now.ToString("yyyyMMdd hh:mm:ss.ff");
      LabelService.AccountNumber = AccountNumber;
      LabelService.PassPhrase = PassPhrase;
      LabelService.AppName = "DYMO Stamps";
      LabelService.AppVersion = AppVersion;
      EwsLabelService.ChangePassPhraseRequestResponse changePassPhraseRequestResponse = LabelService.ChangePassPhrase(changePassPhraseRequest);
      // Any status other than zero becomes a plain Exception that carries the server's
      // ErrorMessage, so this method returns true or throws and never returns false.
      if (changePassPhraseRequestResponse.Status != (int)CGIReturnCodes.Success)
      {
        throw new Exception(changePassPhraseRequestResponse.ErrorMessage);
      }
      return true;
    }

    public decimal BuyPostage(decimal purchaseAmt)
    {
      EwsLabelService.RecreditRequest recreditRequest = new RecreditRequest();
      recreditRequest.CertifiedIntermediary = new TorsaVel.EwsLabelService.CertifiedIntermediary();
      recreditRequest.CertifiedIntermediary.AccountID = AccountNumber;
      recreditRequest.CertifiedIntermediary.PassPhrase = PassPhrase;
      recreditRequest.RequesterID = "YOUR_REQUESTER_ID";
      recreditRequest.RequestID = DateTime.Now.ToString("yyyyMMdd hh:mm:ss.ff");
      // "f2" rounds to two decimals, so 12.345 gives "12.35"; the invariant culture keeps the
      // decimal point whatever the user's regional settings.
      recreditRequest.RecreditAmount = purchaseAmt.ToString("f2", System.Globalization.CultureInfo.InvariantCulture);
      LabelService.AccountNumber = AccountNumber;
      LabelService.PassPhrase = PassPhrase;
      LabelService.AppName = "DYMO Stamps";
      LabelService.AppVersion = AppVersion;
      EwsLabelService.RecreditRequestResponse recreditRequestResponse = LabelService.BuyPostage(recreditRequest);
      if (recreditRequestResponse.Status != (int)CGIReturnCodes.Success)
      {
        throw new Exception(recreditRequestResponse.ErrorMessage);
      }
      // Returns the balance as reported by the server after the recredit, not a sum worked out on
      // the client.
      return recreditRequestResponse.CertifiedIntermediary.PostageBalance;
    }

    /// <summary>
    /// Only the account ID and e-mail are sent, with no pass phrase in the request. The response is
    /// stored without any Status check, so the caller must read ChallengeQuestionResponse.
    /// </summary>
    public void GetChallengeQuestion(string email)
    {
      EwsLabelService.ChallengeQuestionRequest challengeQuestionRequest = new ChallengeQuestionRequest();
      challengeQuestionRequest.AccountID = AccountNumber;
      challengeQuestionRequest.RequesterID = "YOUR_REQUESTER_ID";
      challengeQuestionRequest.RequestID = DateTime.Now.ToString("yyyyMMdd hh:mm:ss.ff");
      challengeQuestionRequest.EMail = email;
      LabelService.AccountNumber = AccountNumber;
      LabelService.PassPhrase = PassPhrase;
      LabelService.AppName = "DYMO Stamps";
      LabelService.AppVersion = AppVersion;
      ChallengeQuestionResponse = LabelService.GetChallengeQuestion(challengeQuestionRequest);
    }

    /// <summary>
    /// This uses the answer to the challenge question instead of the current pass phrase. The
    /// result goes unchecked into ResetSuspendedAccountRequestResponse, and the PassPhrase field is
    /// left unchanged.
    /// </summary>
    public void ResetSuspendedAccount(string challengeAnswer,string newPassPhrase)
    {
      EwsLabelService.ResetSuspendedAccountRequest resetSuspendedAccountRequest = new ResetSuspendedAccountRequest();
      resetSuspendedAccountRequest.AccountID = AccountNumber;
      resetSuspendedAccountRequest.RequesterID = "YOUR_REQUESTER_ID";
      resetSuspendedAccountRequest.RequestID = DateTime.Now.ToString("yyyyMMdd hh:mm:ss.ff");
      resetSuspendedAccountRequest.ChallengeAnswer = challengeAnswer;
      resetSuspendedAccountRequest.NewPassPhrase = newPassPhrase;
      LabelService.AccountNumber = AccountNumber;
      LabelService.PassPhrase = PassPhrase;
      LabelService.AppName = "DYMO Stamps";
      LabelService.AppVersion = AppVersion;
      ResetSuspendedAccountRequestResponse = LabelService.ResetSuspendedAccount(resetSuspendedAccountRequest);
    }
  }
}
