/*
 * Sends account details to the account information SOAP service and keeps what it answers. The
 * constructor makes the proxy with the given address, and Url and Proxy pass straight through to
 * it. Each call fills a request from the public fields, then SetHeader puts the account number and
 * pass phrase on the proxy, then the proxy call is made. GetAccountInformation stores its answer
 * in AccountInformation.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using TorsaVel.AccountInformationService;

#endregion

namespace TorsaVel
{
  /// <summary>
  /// Wraps the account information SOAP proxy. Set AccountNumber, PassPhrase and AppVersion before
  /// calling, because every call copies them into the proxy first.
  /// </summary>
  public class QuatalixAccountInformationService
  {
    #region Public Member Declaration
    public AccountInformationService.AccountInformationService InformationService;
    /// <summary>
    /// Null until GetAccountInformation first returns; each later call replaces it.
    /// </summary>
    public AccountAndContractInformationResult AccountInformation;
    public string Url
    {
      get { return InformationService.Url; }
      set { InformationService.Url = value; }
    }
    public System.Net.IWebProxy Proxy
    {
      get { return InformationService.Proxy; }
      set { InformationService.Proxy = value; }
    }
    public string AccountNumber = string.Empty;
    public string PassPhrase = string.Empty;
    public Version AppVersion = new Version();
    public bool TrackClientVersion;
    // The date the account's rates are asked for; callers may force another day.
    public DateTime ActivityDate = DateTime.Now;
    #endregion

    public QuatalixAccountInformationService(string url)
    {
      InformationService = new TorsaVel.AccountInformationService.AccountInformationService();
      InformationService.Url = url;
      // Timeout is in milliseconds: 600000 is ten minutes.
      InformationService.Timeout = 600000;
    }

    public void GetAccountInformation()
    {
      AccountAndContractInformationRequest request = new AccountAndContractInformationRequest();
      request.AccountNumber = AccountNumber;
      request.ActivityDate = ActivityDate.ToString("MM/dd/yyyy");
      request.ClientVersion = AppVersion.ToString();
      // bool.ToString gives "True" or "False", so the service gets one of those two strings.
      request.TrackClientVersion = TrackClientVersion.ToString();
      SetHeader();
      AccountInformation = InformationService.AccountAndContractInformation(request);
    }

    public void ReportRateDownloadFailure(List<RateDll.RateDllRateFile> failedRateFiles)
    {
      RateDownloadFailureRequest request = new RateDownloadFailureRequest();
      request.AccountNumber = AccountNumber;
      // Each failed file becomes one RateFile, with its Desc copied into Description; an empty
      // list sends an empty array.
      request.RateFiles = failedRateFiles.ConvertAll(delegate(RateDll.RateDllRateFile f)
      {
        RateFile rateFile = new RateFile();
        rateFile.FileName = f.FileName;
        rateFile.Hash = f.Hash;
        rateFile.URL = f.URL;
        rateFile.Description = f.Desc;
        return rateFile;
      }).ToArray();
      SetHeader();
      InformationService.RateDownloadFailure(request);
    }

    private void SetHeader()
    {
      // A new header object is made each time, so fields changed since an earlier call are sent
      // with the next one.
      InformationService.AccountInformationHeaderValue = new AccountInformationHeader();
      InformationService.AccountInformationHeaderValue.AccountNumber = AccountNumber;
      InformationService.AccountInformationHeaderValue.PassPhrase = PassPhrase;
    }
  }
}
