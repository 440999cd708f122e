/*
 * Downloads the account's contract rate files, registers them with the rate engine, rebuilds the
 * postage controls after a rate switch, saves timestamped PDF copies of label images, acts on
 * update-check results, and sets the window title and rate version. The two price-file paths
 * differ only in HTTP client. DownloadAndRegisterPriceFiles pairs System.Net.WebClient with
 * DownloadPriceFile, and DownloadAndRegisterPriceFilesXP pairs the Rebex client, with its own
 * proxy and certificate callback, with DownloadPriceFileXP. Both reset the rate tables, collect
 * rate-file entries from every contract, download the files not yet on disk, register each with
 * RateDll and report failures to the account information service. The PDF and update handlers run
 * from BackgroundWorker events and share form state such as stampSafetyImages,
 * VersionControlResponse and bVersionControlErrorDialogOpen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using NLog;
using Rebex.Net;
using SYLATRO.Utilities;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Image = iTextSharp.text.Image;
using WebClient = System.Net.WebClient;
using WebProxy = System.Net.WebProxy;
using TorsaVel.VersionControlService;
using TorsaVel.AccountInformationService;
using System.Xml;

namespace TorsaVel
{
    /// <summary>
    /// Main Form.
    /// </summary>
    public partial class MainForm : Form
    {
        #region Price file functions

        /// <summary>
        /// Downloads the and register price files.
        /// </summary>
        private void DownloadAndRegisterPriceFiles()
        {
            // first rest the rate tables to defaults
            RateDll.ResetAllRateTablesToDefaults();

            // *****
            // next let's check if there are any new rate files for this account
            // then download them
            // *****
            using (WebClient client = new WebClient())
            {
                // GetWebProxy supplies the proxy used by every request made through this client,
                // including each DownloadPriceFile call further down.
                client.Proxy = GetWebProxy();

                // Without contract information nothing is downloaded or registered, so the rate
                // tables stay at the defaults set by the reset above.
                if (PostageAccount.AccountAndContractInformation != null
                    && PostageAccount.AccountAndContractInformation.ContractDetailsList != null)
                {
                    // Price files are kept in a Price Files subfolder of the roaming application
                    // data folder, which is created on first use.
                    string appDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                        "DYMO Stamps");
                    string priceFilesPath = Path.Combine(appDataPath, @"Price Files");
                    if (!Directory.Exists(priceFilesPath))
                    {
                        Directory.CreateDirectory(priceFilesPath);
                    }

                    DirectoryInfo info = new DirectoryInfo(priceFilesPath);
                    // Clearing the read-only flag on the folder lets DownloadPriceFile delete and
                    // recreate files inside it.
                    info.Attributes &= ~FileAttributes.ReadOnly;

                    List<RateDll.RateDllRateFile> rateFileList = new List<RateDll.RateDllRateFile>();
                    List<RateDll.RateDllRateFile> failedRateFileList = new List<RateDll.RateDllRateFile>();
                    // A contract can contribute up to five rate files, one for each mail-class
                    // block below. A block whose class or RateFile is null adds nothing.
                    foreach (TorsaVel.AccountInformationService.ContractDetails priceSelectionInfo in PostageAccount.AccountAndContractInformation.ContractDetailsList)
                    {
                        RateDll.RateDllRateFile rateDllRateInfo = new RateDll.RateDllRateFile();
                        // Convert.ToDateTime parses the service's date strings with the current
                        // culture. A value that can't be parsed throws here, outside the try
                        // further down, so the exception leaves this method without a dialog or a
                        // report.
                        DateTime transStartDate = Convert.ToDateTime(priceSelectionInfo.StartDate);
                        DateTime transEndDate = Convert.ToDateTime(priceSelectionInfo.EndDate);

                        // Dates are passed to the rate engine in MM/dd/yyyy form, so a contract
                        // starting on the fifth day of the third month is passed as 03/05 followed
                        // by its year.
                        rateDllRateInfo.StartDate = transStartDate.ToString("MM/dd/yyyy");
                        rateDllRateInfo.EndDate = transEndDate.ToString("MM/dd/yyyy");
                        rateDllRateInfo.bRateShop = priceSelectionInfo.RateShop;

                        if (priceSelectionInfo.ExpressMail != null && priceSelectionInfo.ExpressMail.RateFile != null)
                        {
                            rateDllRateInfo.FileName = priceSelectionInfo.ExpressMail.RateFile.FileName;
                            // A leading 0x is stripped from the hash, so 0x1F2E becomes 1F2E while
                            // 1F2E is kept as it is. The same rule is repeated in each block
                            // below.
                            rateDllRateInfo.Hash = priceSelectionInfo.ExpressMail.RateFile.Hash.StartsWith("0x") ? priceSelectionInfo.ExpressMail.RateFile.Hash.Substring(2) : priceSelectionInfo.ExpressMail.RateFile.Hash;
                            rateDllRateInfo.URL = priceSelectionInfo.ExpressMail.RateFile.URL;
                            rateDllRateInfo.Desc = priceSelectionInfo.ExpressMail.RateFile.Description;

                            rateFileList.Add(rateDllRateInfo);
                        }

                        if (priceSelectionInfo.FCPISDiscount != null && priceSelectionInfo.FCPISDiscount.RateFile != null)
                        {
                            rateDllRateInfo.FileName = priceSelectionInfo.FCPISDiscount.RateFile.FileName;
                            rateDllRateInfo.Hash = priceSelectionInfo.FCPISDiscount.RateFile.Hash.StartsWith("0x") ? priceSelectionInfo.FCPISDiscount.RateFile.Hash.Substring(2) : priceSelectionInfo.FCPISDiscount.RateFile.Hash;
                            rateDllRateInfo.URL = priceSelectionInfo.FCPISDiscount.RateFile.URL;
                            rateDllRateInfo.Desc = priceSelectionInfo.FCPISDiscount.RateFile.Description;

                            rateFileList.Add(rateDllRateInfo);
                        }

                        if (priceSelectionInfo.FirstClass != null && priceSelectionInfo.FirstClass.RateFile != null)
                        {
                            rateDllRateInfo.FileName = priceSelectionInfo.FirstClass.RateFile.FileName;
                            rateDllRateInfo.Hash = priceSelectionInfo.FirstClass.RateFile.Hash.StartsWith("0x") ? priceSelectionInfo.FirstClass.RateFile.Hash.Substring(2) : priceSelectionInfo.FirstClass.RateFile.Hash;
                            rateDllRateInfo.URL = priceSelectionInfo.FirstClass.RateFile.URL;
                            rateDllRateInfo.Desc = priceSelectionInfo.FirstClass.RateFile.Description;

                            rateFileList.Add(rateDllRateInfo);
                        }

                        if (priceSelectionInfo.PriorityMail != null && priceSelectionInfo.PriorityMail.RateFile != null)
                        {
                            rateDllRateInfo.FileName = priceSelectionInfo.PriorityMail.RateFile.FileName;
                            rateDllRateInfo.Hash = priceSelectionInfo.PriorityMail.RateFile.Hash.StartsWith("0x") ? priceSelectionInfo.PriorityMail.RateFile.Hash.Substring(2) : priceSelectionInfo.PriorityMail.RateFile.Hash;
                            rateDllRateInfo.URL = priceSelectionInfo.PriorityMail.RateFile.URL;
                            rateDllRateInfo.Desc = priceSelectionInfo.PriorityMail.RateFile.Description;

                            rateFileList.Add(rateDllRateInfo);
                        }

                        if (priceSelectionInfo.ExtraServices != null && priceSelectionInfo.ExtraServices.RateFile != null)
                        {
                            rateDllRateInfo.FileName = priceSelectionInfo.ExtraServices.RateFile.FileName;
                            rateDllRateInfo.Hash = priceSelectionInfo.ExtraServices.RateFile.Hash.StartsWith("0x") ? priceSelectionInfo.ExtraServices.RateFile.Hash.Substring(2) : priceSelectionInfo.ExtraServices.RateFile.Hash;
                            rateDllRateInfo.URL = priceSelectionInfo.ExtraServices.RateFile.URL;
                            rateDllRateInfo.Desc = priceSelectionInfo.ExtraServices.RateFile.Description;

                            rateFileList.Add(rateDllRateInfo);
                        }
                    }

                    // Download and registration share one try. An exception from any file stops
                    // the loop, shows an error box and reports the entries gathered in
                    // failedRateFileList so far.
                    try
                    {
                        bool bRateFilesError = false;
                        string sRateFileErrors = string.Empty;

                        foreach (RateDll.RateDllRateFile rateInfo in rateFileList)
                        {
                            // The local file name comes from the service, so an entry maps to the
                            // same path on every run and a file downloaded earlier is reused.
                            string fileToRegister = Path.Combine(priceFilesPath, rateInfo.FileName);

                            RateDll.RateDllRateFile failedRateFile = new RateDll.RateDllRateFile();
                            failedRateFile.StartDate = rateInfo.StartDate;
                            failedRateFile.EndDate = rateInfo.EndDate;
                            failedRateFile.Desc = rateInfo.Desc;
                            failedRateFile.URL = rateInfo.URL;
                            // This placeholder, marked as a failed download, is added before the
                            // download and removed only after the download returns. If
                            // DownloadPriceFile throws, the removal is skipped, the placeholder
                            // stays in the list, and the catch below reports it.
                            failedRateFile.LocalFile = "Failed to download";
                            failedRateFileList.Add(failedRateFile);

                            // A file already present under this name is registered as it is, with
                            // no fresh download.
                            if (!File.Exists(fileToRegister))
                            {
                                DownloadPriceFile(client, rateInfo.URL, fileToRegister);
                            }

                            failedRateFileList.Remove(failedRateFile);

                            // A false return from the registration call is treated as a failure.
                            // Each file is registered for its own start and end dates, as strings
                            // in StringBuilder buffers.
                            bool bRateFileFailure = RateDll.RegisterRateFileAtPath2015(new StringBuilder(fileToRegister), new StringBuilder(rateInfo.StartDate), new StringBuilder(rateInfo.EndDate));
                            if (!bRateFileFailure)
                            {
                                bRateFilesError = true;
                                // When registration fails, the entry itself, with its file name
                                // and hash, joins the failure list instead of a placeholder.
                                failedRateFileList.Add(rateInfo);
                                sRateFileErrors += "Failed to register " + rateInfo.FileName + System.Environment.NewLine;
                            }
                        }

                        // Registration failures are reported only after every entry has been
                        // tried, in a single call carrying the whole list.
                        if (bRateFilesError)
                        {
                            // Reporting is best effort. Any exception is swallowed and the cursor
                            // is put back, so a reporting problem does not reach the user.
                            try
                            {
                                // Send failure message to product monitoring services.
                                this.Cursor = Cursors.WaitCursor;
                                // The service client is set up with the account information URL,
                                // app version, account proxy, account number and pass phrase
                                // before ReportRateDownloadFailure sends the list.
                                QuatalixAccountInformationService accountservices = new QuatalixAccountInformationService(ServiceUrls.AccountInformationUrl);
                                accountservices.AppVersion = AppVersion;
                                accountservices.Proxy = PostageAccount.Proxy;
                                accountservices.AccountNumber = PostageAccount.AccountNumber;
                                accountservices.PassPhrase = PostageAccount.PassPhrase;
                                accountservices.TrackClientVersion = AIS_TrackClientVersion;
                                accountservices.ReportRateDownloadFailure(failedRateFileList);
                                this.Cursor = Cursors.Default;
                            }
                            catch { this.Cursor = Cursors.Default; }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        this.Cursor = Cursors.Default;
                        // Only the exception message is shown, inside a detail box owned by this
                        // form.
                        DetailMessageBox box = new DetailMessageBox("An error occurred while installing the postage rate files.", ex.Message, AppTitle, Icon);
                        box.Owner = this;
                        // The price-check timer is stopped while the modal box waits and started
                        // again once it closes, so no check runs behind the dialog.
                        CheckUspsPriceTimer.Stop();
                        box.ShowDialog();
                        CheckUspsPriceTimer.Start();

                        // Here the list can hold the placeholder for a file whose download threw,
                        // plus entries that failed registration earlier in the loop.
                        try
                        {
                            // Send failure message to product monitoring services.
                            this.Cursor = Cursors.WaitCursor;
                            QuatalixAccountInformationService accountservices = new QuatalixAccountInformationService(ServiceUrls.AccountInformationUrl);
                            accountservices.AppVersion = AppVersion;
                            accountservices.Proxy = PostageAccount.Proxy;
                            accountservices.AccountNumber = PostageAccount.AccountNumber;
                            accountservices.PassPhrase = PostageAccount.PassPhrase;
                            accountservices.TrackClientVersion = AIS_TrackClientVersion;
                            accountservices.ReportRateDownloadFailure(failedRateFileList);
                            this.Cursor = Cursors.Default;
                        }
                        catch { this.Cursor = Cursors.Default; }

                        // The using block still disposes the client when the method returns here.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Downloads the and register price files.
        /// </summary>
        private void DownloadAndRegisterPriceFilesXP()
        {
            // first rest the rate tables to defaults
            RateDll.ResetAllRateTablesToDefaults();

            // *****
            // next let's check if there are any new rate files for this account
            // then download them
            // *****
            using (Rebex.Net.WebClient client = new Rebex.Net.WebClient())
            {
                // This path repeats DownloadAndRegisterPriceFiles step for step, but with the
                // Rebex client. GetWebProxyXP supplies the proxy for that client.
                client.Proxy = GetWebProxyXP();
                // The handler is attached before any request, so Rebex_ValidatingCertificate
                // decides whether each server certificate met during the downloads is accepted.
                client.ValidatingCertificate += new EventHandler<SslCertificateValidationEventArgs>(Rebex_ValidatingCertificate);

                if (PostageAccount.AccountAndContractInformation != null
                    && PostageAccount.AccountAndContractInformation.ContractDetailsList != null)
                {
                    string appDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                        "DYMO Stamps");
                    string priceFilesPath = Path.Combine(appDataPath, @"Price Files");
                    if (!Directory.Exists(priceFilesPath))
                    {
                        Directory.CreateDirectory(priceFilesPath);
                    }

                    DirectoryInfo info = new DirectoryInfo(priceFilesPath);
                    // The read-only flag is cleared for the same reason as in the other path:
                    // DownloadPriceFileXP deletes and rewrites files here.
                    info.Attributes &= ~FileAttributes.ReadOnly;

                    List<RateDll.RateDllRateFile> rateFileList = new List<RateDll.RateDllRateFile>();
                    List<RateDll.RateDllRateFile> failedRateFileList = new List<RateDll.RateDllRateFile>();
                    // Entries are gathered per contract and per mail class exactly as in
                    // DownloadAndRegisterPriceFiles, including the 0x stripping and the MM/dd/yyyy
                    // dates.
                    foreach (TorsaVel.AccountInformationService.ContractDetails priceSelectionInfo in PostageAccount.AccountAndContractInformation.ContractDetailsList)
                    {
                        RateDll.RateDllRateFile rateDllRateInfo = new RateDll.RateDllRateFile();
                        DateTime transStartDate = Convert.ToDateTime(priceSelectionInfo.StartDate);
                        DateTime transEndDate = Convert.ToDateTime(priceSelectionInfo.EndDate);

                        rateDllRateInfo.StartDate = transStartDate.ToString("MM/dd/yyyy");
                        rateDllRateInfo.EndDate = transEndDate.ToString("MM/dd/yyyy");
                        rateDllRateInfo.bRateShop = priceSelectionInfo.RateShop;

                        if (priceSelectionInfo.ExpressMail != null && priceSelectionInfo.ExpressMail.RateFile != null)
                        {
                            rateDllRateInfo.FileName = priceSelectionInfo.ExpressMail.RateFile.FileName;
                            rateDllRateInfo.Hash = priceSelectionInfo.ExpressMail.RateFile.Hash.StartsWith("0x") ? priceSelectionInfo.ExpressMail.RateFile.Hash.Substring(2) : priceSelectionInfo.ExpressMail.RateFile.Hash;
                            rateDllRateInfo.URL = priceSelectionInfo.ExpressMail.RateFile.URL;
                            rateDllRateInfo.Desc = priceSelectionInfo.ExpressMail.RateFile.Description;

                            rateFileList.Add(rateDllRateInfo);
                        }

                        if (priceSelectionInfo.FCPISDiscount != null && priceSelectionInfo.FCPISDiscount.RateFile != null)
                        {
                            rateDllRateInfo.FileName = priceSelectionInfo.FCPISDiscount.RateFile.FileName;
                            rateDllRateInfo.Hash = priceSelectionInfo.FCPISDiscount.RateFile.Hash.StartsWith("0x") ? priceSelectionInfo.FCPISDiscount.RateFile.Hash.Substring(2) : priceSelectionInfo.FCPISDiscount.RateFile.Hash;
                            rateDllRateInfo.URL = priceSelectionInfo.FCPISDiscount.RateFile.URL;
                            rateDllRateInfo.Desc = priceSelectionInfo.FCPISDiscount.RateFile.Description;

                            rateFileList.Add(rateDllRateInfo);
                        }

                        if (priceSelectionInfo.FirstClass != null && priceSelectionInfo.FirstClass.RateFile != null)
                        {
                            rateDllRateInfo.FileName = priceSelectionInfo.FirstClass.RateFile.FileName;
                            rateDllRateInfo.Hash = priceSelectionInfo.FirstClass.RateFile.Hash.StartsWith("0x") ? priceSelectionInfo.FirstClass.RateFile.Hash.Substring(2) : priceSelectionInfo.FirstClass.RateFile.Hash;
                            rateDllRateInfo.URL = priceSelectionInfo.FirstClass.RateFile.URL;
                            rateDllRateInfo.Desc = priceSelectionInfo.FirstClass.RateFile.Description;

                            rateFileList.Add(rateDllRateInfo);
                        }

                        if (priceSelectionInfo.PriorityMail != null && priceSelectionInfo.PriorityMail.RateFile != null)
                        {
                            rateDllRateInfo.FileName = priceSelectionInfo.PriorityMail.RateFile.FileName;
                            rateDllRateInfo.Hash = priceSelectionInfo.PriorityMail.RateFile.Hash.StartsWith("0x") ? priceSelectionInfo.PriorityMail.RateFile.Hash.Substring(2) : priceSelectionInfo.PriorityMail.RateFile.Hash;
                            rateDllRateInfo.URL = priceSelectionInfo.PriorityMail.RateFile.URL;
                            rateDllRateInfo.Desc = priceSelectionInfo.PriorityMail.RateFile.Description;

                            rateFileList.Add(rateDllRateInfo);
                        }

                        if (priceSelectionInfo.ExtraServices != null && priceSelectionInfo.ExtraServices.RateFile != null)
                        {
                            rateDllRateInfo.FileName = priceSelectionInfo.ExtraServices.RateFile.FileName;
                            rateDllRateInfo.Hash = priceSelectionInfo.ExtraServices.RateFile.Hash.StartsWith("0x") ? priceSelectionInfo.ExtraServices.RateFile.Hash.Substring(2) : priceSelectionInfo.ExtraServices.RateFile.Hash;
                            rateDllRateInfo.URL = priceSelectionInfo.ExtraServices.RateFile.URL;
                            rateDllRateInfo.Desc = priceSelectionInfo.ExtraServices.RateFile.Description;

                            rateFileList.Add(rateDllRateInfo);
                        }
                    }

                    try
                    {
                        bool bRateFilesError = false;
                        string sRateFileErrors = string.Empty;

                        foreach (RateDll.RateDllRateFile rateInfo in rateFileList)
                        {
                            string fileToRegister = Path.Combine(priceFilesPath, rateInfo.FileName);
                            RateDll.RateDllRateFile failedRateFile = new RateDll.RateDllRateFile();
                            failedRateFile.StartDate = rateInfo.StartDate;
                            failedRateFile.EndDate = rateInfo.EndDate;
                            failedRateFile.Desc = rateInfo.Desc;
                            failedRateFile.URL = rateInfo.URL;
                            failedRateFile.LocalFile = "Failed to download";
                            // The placeholder stays listed only if DownloadPriceFileXP throws
                            // before the Remove call below runs.
                            failedRateFileList.Add(failedRateFile);

                            if (!File.Exists(fileToRegister))
                            {
                                DownloadPriceFileXP(client, rateInfo.URL, fileToRegister);
                            }
                            failedRateFileList.Remove(failedRateFile);

                            // Registration goes through the same RateDll call as the other path,
                            // so a false result again marks a failure.
                            bool bRateFileFailure = RateDll.RegisterRateFileAtPath2015(new StringBuilder(fileToRegister), new StringBuilder(rateInfo.StartDate), new StringBuilder(rateInfo.EndDate));
                            if (!bRateFileFailure)
                            {
                                bRateFilesError = true;
                                failedRateFileList.Add(rateInfo);
                                sRateFileErrors += "Failed to register " + rateInfo.FileName + System.Environment.NewLine;
                            }
                        }
                        // Failures collected across all entries are sent together once the loop
                        // finishes.
                        if (bRateFilesError)
                        {
                            try
                            {
                                // Send failure message to product monitoring services.
                                this.Cursor = Cursors.WaitCursor;
                                QuatalixAccountInformationService accountservices = new QuatalixAccountInformationService(ServiceUrls.AccountInformationUrl);
                                accountservices.AppVersion = AppVersion;
                                accountservices.Proxy = PostageAccount.Proxy;
                                accountservices.AccountNumber = PostageAccount.AccountNumber;
                                accountservices.PassPhrase = PostageAccount.PassPhrase;
                                accountservices.TrackClientVersion = AIS_TrackClientVersion;
                                accountservices.ReportRateDownloadFailure(failedRateFileList);
                                this.Cursor = Cursors.Default;
                            }
                            catch { this.Cursor = Cursors.Default; }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        this.Cursor = Cursors.Default;
                        DetailMessageBox box = new DetailMessageBox("An error occurred while installing the postage rate files.", ex.Message, AppTitle, Icon);
                        box.Owner = this;
                        // The timer is paused around the modal box here too.
                        CheckUspsPriceTimer.Stop();
                        box.ShowDialog();
                        CheckUspsPriceTimer.Start();

                        try
                        {
                            // Send failure message to product monitoring services.
                            this.Cursor = Cursors.WaitCursor;
                            QuatalixAccountInformationService accountservices = new QuatalixAccountInformationService(ServiceUrls.AccountInformationUrl);
                            accountservices.AppVersion = AppVersion;
                            accountservices.Proxy = PostageAccount.Proxy;
                            accountservices.AccountNumber = PostageAccount.AccountNumber;
                            accountservices.PassPhrase = PostageAccount.PassPhrase;
                            accountservices.TrackClientVersion = AIS_TrackClientVersion;
                            accountservices.ReportRateDownloadFailure(failedRateFileList);
                            this.Cursor = Cursors.Default;
                        }
                        catch { this.Cursor = Cursors.Default; }
                        // The return comes after the best-effort report. Disposal of the Rebex
                        // client still happens through the using block.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Downloads the price file.
        /// </summary>
        /// <param name="client">The client.</param>
        /// <param name="url">The URL.</param>
        /// <param name="savetopath">The savetopath.</param>
        private void DownloadPriceFile(WebClient client, string url, string savetopath)
        {
            // The whole response is read as text. The rate file arrives inside an XML wrapper
            // rather than as raw bytes.
            string requestResult = client.DownloadString(new Uri(url));
            // An empty response writes nothing and leaves any existing file at savetopath as it
            // is.
            if (requestResult.Length > 0)
            {
                XmlDocument xml = new XmlDocument();
                // With a null XmlResolver, the parser does not fetch external DTDs or entities
                // named in the response.
                xml.XmlResolver = null;
                xml.LoadXml(requestResult);
                XmlNode xmlRoot = xml.DocumentElement;

                string blob = string.Empty;
                // Only the first child element named Blob directly under the root is read. If
                // there is none, the file is written empty.
                if (xmlRoot["Blob"] != null)
                {
                    blob = xmlRoot["Blob"].InnerText;
                }

                // The old file is removed before StreamWriter creates the path again and writes
                // the Blob text with its default UTF-8 encoding.
                if (File.Exists(savetopath))
                {
                    File.Delete(savetopath);
                }

                using (StreamWriter newTask = new StreamWriter(savetopath))
                {
                    newTask.Write(blob);
                }
            }
        }

        /// <summary>
        /// Downloads the price file.
        /// </summary>
        /// <param name="client">The client.</param>
        /// <param name="url">The URL.</param>
        /// <param name="savetopath">The savetopath.</param>
        private void DownloadPriceFileXP(Rebex.Net.WebClient client, string url, string savetopath)
        {
            // The unwrapping matches DownloadPriceFile, but the request goes through the Rebex
            // client, so its proxy and certificate handler apply.
            string requestResult = client.DownloadString(new Uri(url));
            if (requestResult.Length > 0)
            {
                XmlDocument xml = new XmlDocument();
                // As above, external resolution is turned off before parsing.
                xml.XmlResolver = null;
                xml.LoadXml(requestResult);
                XmlNode xmlRoot = xml.DocumentElement;

                string blob = string.Empty;
                if (xmlRoot["Blob"] != null)
                {
                    blob = xmlRoot["Blob"].InnerText;
                }

                // The existing file is deleted before rewriting, as in DownloadPriceFile.
                if (File.Exists(savetopath))
                {
                    File.Delete(savetopath);
                }

                using (StreamWriter newTask = new StreamWriter(savetopath))
                {
                    newTask.Write(blob);
                }
            }
        }

        #endregion

        /// <summary>
        /// Refreshes the postage controls.
        /// </summary>
        private void RefreshPostageControls()
        {
            // All four selections are captured before SwitchRates so they can be found again
            // afterwards. Each lookup below reads these, so every one of the four combo boxes must
            // have an item selected.
            ImageComboBoxItem SelectedMailPiece = (ImageComboBoxItem)MailPieceImageCB.SelectedItem;
            PostageValueIndentComboBoxItem SelectedPostage = (PostageValueIndentComboBoxItem)PostageValueCB.SelectedItem;

            ImageComboBoxItem SelectedSheetMailPiece = (ImageComboBoxItem)SheetStampsMailPieceImageCB.SelectedItem;
            PostageValueIndentComboBoxItem SelectedSheetPostage = (PostageValueIndentComboBoxItem)SheetStampsPostageValueCB.SelectedItem;

            // Only the first StampCount stamps are saved. Each copy keeps its mail service, shape,
            // WeightTenths and selected flag, with an empty fourth argument, the account's meter
            // type and its current date and time.
            SingleStamp2[] tempStamp = new SingleStamp2[Stamp.Length];
            for (int Index = 0; Index < StampCount; Index++)
            {
                tempStamp[Index] = new SingleStamp2(new PostageRate(Stamp[Index].PostageRate.MailService, Stamp[Index].PostageRate.Shape, Stamp[Index].PostageRate.WeightTenths, "", PostageAccount.MeterType, PostageAccount.CurrentDateTime));
                tempStamp[Index].Selected = Stamp[Index].Selected;
            }

            //*****
            // switch to the rates for the given date
            //*****
            SwitchRates();

            // Mail pieces are matched by display text, so the first item with the same text is
            // chosen even if the list now holds different objects. With no match, the selection is
            // left as SwitchRates left it.
            foreach (ImageComboBoxItem i in MailPieceImageCB.Items)
            {
                if (i.Text == SelectedMailPiece.Text)
                {
                    MailPieceImageCB.SelectedItem = i;
                    break;
                }
            }

            // Postage values are matched on mail service and WeightTenths only, not shape, so the
            // first item with both equal is selected.
            foreach (PostageValueIndentComboBoxItem i in PostageValueCB.Items)
            {
                if (i.PostageRate.MailService == SelectedPostage.PostageRate.MailService
                    && i.PostageRate.WeightTenths == SelectedPostage.PostageRate.WeightTenths)
                {
                    PostageValueCB.SelectedItem = i;
                    break;
                }
            }

            // The sheet-stamp combo boxes are restored by the same text rule, then by the same
            // service-and-weight rule.
            foreach (ImageComboBoxItem i in SheetStampsMailPieceImageCB.Items)
            {
                if (i.Text == SelectedSheetMailPiece.Text)
                {
                    SheetStampsMailPieceImageCB.SelectedItem = i;
                    break;
                }
            }

            foreach (PostageValueIndentComboBoxItem i in SheetStampsPostageValueCB.Items)
            {
                if (i.PostageRate.MailService == SelectedSheetPostage.PostageRate.MailService
                    && i.PostageRate.WeightTenths == SelectedSheetPostage.PostageRate.WeightTenths)
                {
                    SheetStampsPostageValueCB.SelectedItem = i;
                    break;
                }
            }

            // Each stamp gets a rate built from its saved service, shape and WeightTenths, created
            // after SwitchRates has run and dated with the account's current date and time. The
            // selected flag is restored alongside.
            for (int i = 0; i < StampCount; i++)
            {
                Stamp[i].PostageRate = new PostageRate(new PostageRate(tempStamp[i].PostageRate.MailService, tempStamp[i].PostageRate.Shape,
                    tempStamp[i].PostageRate.WeightTenths, "", PostageAccount.MeterType, PostageAccount.CurrentDateTime));
                Stamp[i].Selected = tempStamp[i].Selected;
            }

            // The redraw comes last, so the stamps are shown with their rebuilt rates.
            DrawStamps356_2();
        }

        #region Save PDF safety copy functions

        /// <summary>
        /// Handles the DoWork event of the SafetyPdfWorker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.</param>
        private void SafetyPdfWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // DoWork runs on a worker thread. That is why SavePdfSafetyCopies sends its error
            // dialog back to the form's thread with Invoke.
            SavePdfSafetyCopies();
        }

        /// <summary>
        /// Saves the PDF safety copies.
        /// </summary>
        private void SavePdfSafetyCopies()
        {
            // The name is the local time down to hundredths of a second, with year first and dots
            // in the time part, so names sort in time order.
            string fileName = string.Concat(DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss.ff"), ".pdf");

            Stopwatch stopwatch = new Stopwatch();

            stopwatch.Start();

            // With no label images, no PDF is written and an error is logged instead. The
            // elapsed-time log at the end still runs.
            if (stampSafetyImages.LabelImages.Count > 0)
            {
                logger.Info("Saving PDF.  Number of label images: {0}", stampSafetyImages.LabelImages.Count);

                try
                {
                    // Page size comes from the first image only: pixels divided by dots per inch
                    // gives inches, and inches times 72 gives points. For example, a 600 by 300
                    // pixel image at 300 dpi gives a 144 by 72 point page.
                    Document doc = new Document(new iTextSharp.text.Rectangle(
                        (stampSafetyImages.LabelImages[0].Width / stampSafetyImages.LabelImages[0].HorizontalResolution) * 72,
                        (stampSafetyImages.LabelImages[0].Height / stampSafetyImages.LabelImages[0].VerticalResolution) * 72, 0, 0));

                    // PDFs are written straight into the application data folder, one level above
                    // the Price Files subfolder.
                    string savePath =
                       Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                       "DYMO Stamps");
                    if (!Directory.Exists(savePath))
                    {
                        Directory.CreateDirectory(savePath);
                    }
                    savePath = Path.Combine(savePath, fileName);
                    // FileMode.CreateNew throws if the file exists, so a leftover file with the
                    // same timestamp name is deleted first.
                    if (File.Exists(savePath))
                    {
                        File.Delete(savePath);
                    }

                    // The writer is attached to the document before Open, and doc.Close further
                    // down finishes the file.
                    PdfWriter PdfWriter = PdfWriter.GetInstance(doc, new FileStream(savePath, FileMode.CreateNew));

                    doc.Open();
                    PdfContentByte cb = PdfWriter.DirectContent;

                    // Each bitmap is encoded as BMP in memory and handed to iText as bytes.
                    foreach (Bitmap labelImage in stampSafetyImages.LabelImages)
                    {
                        MemoryStream bmpStream = new MemoryStream();
                        labelImage.Save(bmpStream, ImageFormat.Bmp);
                        Image img = Image.GetInstance(bmpStream.ToArray());
                        // Position 0,0 is the page's lower-left corner, so each image is anchored
                        // there.
                        img.SetAbsolutePosition(0, 0);
                        // Scaling by 72 over the horizontal dpi sizes the image in points. At 300
                        // dpi the scale is 24 percent, so a 600-pixel-wide image spans 144 points,
                        // the width of a page sized from an image of those dimensions.
                        img.ScalePercent((float)72 / labelImage.HorizontalResolution * 100);
                        cb.AddImage(img);
                        // A new page is requested after each image so that every label image sits
                        // on its own page.
                        cb.PdfDocument.NewPage();
                    }
                    doc.Close();

                    // Cleanup lists only the files directly in this folder, not subfolders such as
                    // Price Files. It deletes any file created more than seven days ago, whatever
                    // its type, including PDFs from earlier runs.
                    foreach (string sFile in Directory.GetFiles(Path.GetDirectoryName(savePath)))
                    {
                        FileInfo fi = new FileInfo(sFile);
                        // A file created eight days ago plus seven days falls one day before now,
                        // so it is deleted; one created six days ago plus seven lies a day ahead,
                        // so it is kept.
                        if (fi.CreationTime.AddDays(7) < DateTime.Now)
                        {
                            File.Delete(sFile);
                        }
                    }
                }
                catch (Exception exc)
                {
                    // A failure at any step, including building the PDF, writing it or cleaning
                    // up, is logged with its message only.
                    logger.Error("Couldn't save the PDF.  Exception: {0}", exc.Message);
                    // SafetyPdfWorker runs this off the form's thread: the box is shown on the form's thread.
                    Invoke(new MethodInvoker(delegate
                    {
                        DetailMessageBox box = new DetailMessageBox("A problem occurred while saving the stamps.", exc.Message, AppTitle, Icon);
                        box.Owner = this;
                        box.ShowDialog();
                    }));
                }
            }
            else
            {
                // The count logged here is always zero, since this branch runs only when the list
                // is empty.
                logger.Error("Couldn't save the PDF because the number of label images is {0}", stampSafetyImages.LabelImages.Count);
            }

            stopwatch.Stop();
            // The elapsed time covers the whole method, including a failed or skipped save, and
            // the log names the file even if it was not written.
            logger.Info("Saved stamp PDF.  Time Elapsed: {0}, File Name: {1}", stopwatch.Elapsed, fileName);
        }

        #endregion

        #region Check for updates functions

        /// <summary>
        /// Handles the DoWork event of the CheckForUpdatesWorker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.</param>
        private void CheckForUpdatesWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // While an earlier version-control error dialog is still open, the check is skipped,
            // so a repeated failure cannot stack a second error dialog.
            if (!bVersionControlErrorDialogOpen)
            {
                CheckForReleaseManagerUpdates();
            }
        }

        /// <summary>
        /// Handles the RunWorkerCompleted event of the CheckForUpdatesWorker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
        private void CheckForUpdatesWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception thrown in DoWork arrives here as e.Error. The flag stays true while the
            // modal error form is open, and this path returns without setting bAppIsUpToDate.
            if (e.Error != null)
            {
                logger.Error("CheckForUpdatesWorker exception: {0}", e.Error.Message);
                bVersionControlErrorDialogOpen = true;
                VersionControlErrorForm vcError = new VersionControlErrorForm(this, e.Error);
                vcError.ShowDialog();
                bVersionControlErrorDialogOpen = false;
                return;
            }

            // Update actions are compared as exact, case-sensitive strings. Any other value skips
            // both prompts and goes straight to setting bAppIsUpToDate.
            if (VersionControlResponse.UpdateAction == "Required")
            {
                // A required update exits the app whichever button is pressed. Yes also opens the
                // download page first.
                DialogResult res = MessageBox.Show(VersionControlResponse.Description, AppTitle,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (res == DialogResult.Yes)
                {
                    OpenWebPage(VersionControlResponse.DownloadURL);
                    Invoke(new DelegateAppExit(AppExit));
                }
                else
                {
                    Invoke(new DelegateAppExit(AppExit));
                }
            }
            else if (VersionControlResponse.UpdateAction == "Optional")
            {
                bool bSkip = false;
                // CreateSubKey opens the reminders key under the current user, creating it if it
                // is missing. The value named after the offered version reads as False when
                // absent.
                RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Quatalix\InstaPostage\Reminders");
                string value = (string)key.GetValue(VersionControlResponse.Version, "False");
                key.Close();
                // A stored value of true, in any letter case, skips the prompt for this version
                // only. Another version has its own value name.
                if (value.ToLower() == "true")
                {
                    bSkip = true;
                }

                if (!bSkip)
                {
                    YesNoRemindMsgBox remind = new YesNoRemindMsgBox(Icon, VersionControlResponse.Description,
                        AppTitle, VersionControlResponse.Version);
                    // Declining or closing the optional prompt leaves the app running.
                    if (remind.ShowDialog() == DialogResult.Yes)
                    {
                        OpenWebPage(VersionControlResponse.DownloadURL);
                        Invoke(new DelegateAppExit(AppExit));
                    }
                }

            }
            // This is reached after both update branches, even when an exit has already been
            // invoked. Only the error path above skips it.
            bAppIsUpToDate = true;
        }

        #endregion

        /// <summary>
        /// Sets the name of the application.
        /// </summary>
        public void SetAppTitle()
        {
            // Both account-type constants share the mode check. Only the TORSAVEL mode with one of
            // them gives the shorter title, and every other case gets the printable-postage title.
            if (CurrentAccountType == ACCOUNT_TYPE_DYMO || CurrentAccountType == ACCOUNT_TYPE_DYMO_2D)
            {
                if(CurrentMode == TORSAVEL)
                {
                    AppTitle = "DYMO Stamps";
                }
                else
                {
                    AppTitle = "DYMO Printable Postage";
                }
            }
            else
            {
                AppTitle = "DYMO Printable Postage";
            }

            // Mark the title when the test server is in use
            if (ServiceUrls.LabelServerUrl.ToLower().IndexOf("dev.labelserver.example") >= 0)
            {
                // The URL is lowercased before the search, so the test-server match ignores case.
                // Only the window text gains the suffix; AppTitle, which the message boxes use, is
                // unchanged.
                this.Text = AppTitle + " - Using Test Server";
            }
            else
            {
                this.Text = AppTitle;
            }
        }

        #region Set rate dll rates
        /// <summary>
        /// Sets the rate version, based on the current date.
        /// </summary>
        private void SetRateDllRates()
        {
            DateTime postageDate;
            // Dates on or after PostageRateJan2017 select that version, and anything earlier falls
            // back to PostageRateApril2016, so only these two versions can be chosen here.
            if (PostageRateDateTime >= RateDll.PostageRateJan2017)
            {
                postageDate = RateDll.PostageRateJan2017;
            }
            else
            {
                postageDate = RateDll.PostageRateApril2016;
            }
            // The version date is passed in MM/dd/yyyy form, and a nonzero return is treated as a
            // failure to load the rate engine.
            if (RateDll.SetRateVersion2015(postageDate.ToString("MM/dd/yyyy")) != 0)
            {
                // The cursor is reset first so the error box does not appear under a wait cursor.
                Cursor.Current = Cursors.Default;
                string errorMessage = AppTitle +
                    " could not load the USPS rate engine." + System.Environment.NewLine + System.Environment.NewLine +
                    "Repair " + AppTitle +
                    " by running the installer again. The installer can be downloaded from the Quatalix website (www.postage-vendor.example)." +
                    System.Environment.NewLine + "Log in with your account number and internet password and click the Download Software link.";

                MessageBox.Show(errorMessage + System.Environment.NewLine + System.Environment.NewLine +
                    "(set rate version error)", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // Application.Exit asks all forms to close and then returns, so this method still
                // ends normally after the call.
                Application.Exit();
            }
        }
        #endregion

    }
}
