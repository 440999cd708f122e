/*
 * Builds the main window and connects it to the postage account services. The constructor sets up
 * TLS handling, the thread culture, DPI-scaled sizes, fonts and embedded images. It then reads
 * account, mode and environment settings from the current user's registry key, falling back to a
 * machine-wide key for mode and account type. It wires two background workers and starts the rate
 * engine, ending the process if that fails. The account worker runs BackgroundCheckAccount, which
 * fills the shared PostageAccount object; its completion handler refreshes the form, may show a
 * one-time notification page, then starts the update worker. EnableOrDisableReferenceID and
 * SetFormSize fit the layout around the optional reference ID step, and the Rebex certificate
 * callback accepts only valid chains for listed servers.
 */
using Microsoft.Win32;
using Rebex.Net;
using SYLATRO.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Deployment.Internal;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace TorsaVel
{
    /// <summary>
    /// Main form of TorsaVel.exe
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Either rebuilt with defaults or filled from an environment file in the constructor; the
        /// background check reads its service URLs from it and the certificate callback reads its
        /// listed servers from it.
        /// </summary>
        public ServiceURLs.ServiceUrlsClass ServiceUrls = new ServiceURLs.ServiceUrlsClass();

        public string RequesterID = "peds";
        // AIS_TrackClientVersion is set to false after client has connected to
        // AIS server one time by which point the vesion log has already been updated.
        private bool AIS_TrackClientVersion = true;
        private string LastError = "";
        private Panel SheetStampsPanel = new Panel();
        private StatusStrip statusStripSheetStamps = new StatusStrip();
        private ToolStripStatusLabel toolStripBalanceLabel = new ToolStripStatusLabel();
        private PictureBox BlankSheet = new PictureBox();
        private int MouseDownIndex = -1;
        private Point MouseDownPoint = new Point(0, 0);
        private int SheetStampsPostageValueCB_PreviousSelectedIndex = -1;

        private bool bOkayToUpdateStamps = true;
        /// <summary>
        /// Set only by a successful account check; the completion handler opens a page only when
        /// this is non-empty.
        /// </summary>
        private string ClientNotificationMessageURL = string.Empty;
        private LabelImageSet stampImages = new LabelImageSet();
        private LabelImageSet stampSafetyImages = new LabelImageSet();
        private string SheetSecurityCode = string.Empty;
        private string zipCodeCaption = "ZIP Code";
        /// <summary>
        /// Accepts five digits with an optional hyphen and four more digits: "12345" and
        /// "12345-6789" match, while "1234" and "12345-678" do not.
        /// </summary>
        private Regex zipCodeRegex = new Regex(@"^[0-9]{5}(?:-[0-9]{4})?$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Runs on the account worker thread through CheckAccountWorker_DoWork, so any exception
        /// here reaches the completion handler as e.Error instead of being caught locally. It makes
        /// two requests in sequence: the label server's account status, then, only if that
        /// succeeds, the account information service. StatusOK becomes true only when both succeed.
        /// </summary>
        public void BackgroundCheckAccount()
        {
            // Cleared first so that a skipped or failed check leaves the account marked as not OK.
            PostageAccount.StatusOK = false;
            QuatalixLabelServer getRefill =
                    new QuatalixLabelServer(ServiceUrls.LabelServerUrl);
            getRefill.AppVersion = AppVersion;
            getRefill.Proxy = PostageAccount.Proxy;
            getRefill.AccountNumber = PostageAccount.AccountNumber;
            getRefill.PassPhrase = PostageAccount.PassPhrase;
            QuatalixAccountInformationService accountInfo =
               new QuatalixAccountInformationService(ServiceUrls.AccountInformationUrl);
            accountInfo.AppVersion = AppVersion;
            accountInfo.Proxy = PostageAccount.Proxy;
            accountInfo.AccountNumber = PostageAccount.AccountNumber;
            accountInfo.PassPhrase = PostageAccount.PassPhrase;
            accountInfo.TrackClientVersion = AIS_TrackClientVersion;
            accountInfo.ActivityDate = ForcedRateDate;
            // Without both a stored account number and a pass phrase, no server call is made and
            // only the zone chart lookup at the end runs.
            if (PostageAccount.AccountNumber.Length > 0 && PostageAccount.PassPhrase.Length > 0)
            {
                getRefill.GetAccountStatus();
                if (getRefill.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.Success)
                {
                    PostageAccount.WebPassword =
                        getRefill.AccountStatus.CertifiedIntermediary.ReferenceID.Trim();
                    PostageAccount.Balance =
                        getRefill.AccountStatus.CertifiedIntermediary.PostageBalance;
                    PostageAccount.DeviceID =
                        getRefill.AccountStatus.CertifiedIntermediary.DeviceID;
                    accountInfo.GetAccountInformation();
                    // Zero is the success status of the account information reply. Any other value
                    // leaves StatusOK false, even though the reference ID, balance and device ID
                    // above have already been updated.
                    if (accountInfo.AccountInformation.Status == 0)
                    {
                        PostageAccount.StatusOK = true;
                        AIS_TrackClientVersion = false;
                        PostageAccount.AccountAndContractInformation =
                            accountInfo.AccountInformation;
                        PostageAccount.MeterType =
                            accountInfo.AccountInformation.MeterType;
                        PostageAccount.LicenseZip =
                            accountInfo.AccountInformation.AdditionalAccountInfo.LicenseZip;
                        PostageAccount.MailingZip =
                            accountInfo.AccountInformation.LicenseZip5;
                        // A blank five-digit mailing ZIP falls back to the license ZIP.
                        if (PostageAccount.MailingZip.Length == 0)
                            PostageAccount.MailingZip = PostageAccount.LicenseZip;
                        PostageAccount.PieceCount =
                            accountInfo.AccountInformation.AdditionalAccountInfo.PieceCount;
                        PostageAccount.CreditCardType =
                            accountInfo.AccountInformation.AdditionalAccountInfo.CreditCardType;
                        // Convert.ToDateTime parses the server's activity date string; an
                        // unparsable value throws and surfaces as the worker error.
                        PostageAccount.CurrentDateTime =
                            System.Convert.ToDateTime(accountInfo.AccountInformation.ActivityDate);
                        PostageRateDateTime = PostageAccount.CurrentDateTime;
                        PostageAccount.TorsaVelLW400Upgrade =
                             accountInfo.AccountInformation.TorsaVelLW400Upgrade;
                        // A null or empty message ID counts as 0, which is not greater than the
                        // registry default of 0 checked later. A non-numeric ID makes
                        // Convert.ToInt32 throw.
                        ClientNotificationMessageID =
                            ((accountInfo.AccountInformation.MessageID == null) || (accountInfo.AccountInformation.MessageID.Length == 0)) ? 0
                            : System.Convert.ToInt32(accountInfo.AccountInformation.MessageID);
                        ClientNotificationMessageURL =
                            (accountInfo.AccountInformation.MessageURL == null) ? string.Empty
                            : accountInfo.AccountInformation.MessageURL;
                    }
                }
            }
            // Runs whether or not the checks succeeded, using whatever mailing ZIP the account
            // holds; this may still be the value read from the registry at startup.
            GetZoneChart(PostageAccount.MailingZip);
        }

        /// <summary>
        /// Only delegates, so BackgroundWorker catches any exception thrown by the check and hands
        /// it to RunWorkerCompleted.
        /// </summary>
        private void CheckAccountWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundCheckAccount();
        }

        /// <summary>
        /// Refreshes the controls from the updated PostageAccount, then decides whether to show the
        /// notification page, and finally starts the update worker if it is idle.
        /// </summary>
        private void CheckAccountWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // If the background check threw, the error is shown; the form is refreshed and the
            // update check started as after any check.
            if (e.Error != null)
            {
                DetailMessageBox errorForm = new DetailMessageBox
                   ("An error occurred while communicating with the Quatalix server.",
                    e.Error.Message, AppTitle, this.Icon);
                errorForm.Owner = this;
                errorForm.ShowDialog();
            }
            EnablePrintControls();
            UpdateBalanceLabels();
            UpdateSheetStampsBalanceLabels();
            BuildDymoPrinterList();
            // The printer list has just been rebuilt, so the changed flag is reset to match it.
            bDymoPrinterChanged = false;
            try
            {
                RegistryKey regUser =
                   Registry.CurrentUser.CreateSubKey("Software\\Quatalix\\InstaPostage");
                // The (int) cast assumes the value is stored as a DWORD; any other stored type
                // throws into the catch below.
                int postageIDFromRegistry =
                    (int)regUser.GetValue("Client Notification Message ID", 0);
                // A page opens only when the message form already exists and is hidden, the
                // server's ID is larger than the stored one, and a URL was supplied. For example,
                // stored 3 and server 5 shows the page and stores 5; on the next check 5 > 5
                // fails, so the same page is not shown again.
                if (clientMessageForm != null && (!(clientMessageForm.Visible)) &&
                     (ClientNotificationMessageID > postageIDFromRegistry) &&
                     (ClientNotificationMessageURL.Length > 0))
                {
                    // A malformed URL makes the Uri constructor throw, which lands in the catch
                    // below.
                    Uri urlToOpen = new Uri(ClientNotificationMessageURL);
                    if (urlToOpen != null)
                    {
                        // A new form replaces the old reference. ShowDialog blocks until the user
                        // closes it, so the ID is written to the registry only afterwards.
                        clientMessageForm = new WebBrowserForm(this, urlToOpen);
                        clientMessageForm.Text = AppTitle;
                        clientMessageForm.FormBorderStyle = FormBorderStyle.FixedDialog;
                        clientMessageForm.StartPosition = FormStartPosition.CenterScreen;
                        clientMessageForm.ShowDialog();
                        clientMessageForm.BringToFront();
                        regUser.SetValue("Client Notification Message ID", ClientNotificationMessageID);
                    }
                }
            }
            catch (Exception ex)
            {
                DetailMessageBox messageForm = new DetailMessageBox
                   ("An error occurred while communicating with the Quatalix server.",
                    ex.Message, AppTitle, this.Icon);
                messageForm.Owner = this;
                messageForm.ShowDialog();
                // Returning here also skips the update check that follows the try block.
                return; // There are too many possible exceptions to bother localizing this one.
            }
            // The IsBusy guard prevents RunWorkerAsync from throwing when an update check started
            // by an earlier completion is still running.
            if (!CheckForUpdatesWorker.IsBusy)
            {
                CheckForUpdatesWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Order matters here. InitializeComponent must come first because later steps read control
        /// fonts and positions. PostageAccount must exist before registry values are stored into
        /// it. The reference ID group height is measured before EnableOrDisableReferenceID moves
        /// controls. The rate engine loads before SwitchRates and before any stamp is built.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            captionFont = new Font(ZIPCodeTB.Font, FontStyle.Italic);
            normalTextFont = new Font(ZIPCodeTB.Font, FontStyle.Regular);

            // When IsWin7 is true, the framework's own TLS protocol set is widened. Otherwise HTTP
            // requests are routed through Rebex, which allows TLS 1.0 to 1.2 and leaves
            // certificate decisions to Rebex_ValidatingCertificate.
            if (IsWin7())
            {
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
            }
            else
            {
                HttpRequestCreator httpRequestCreator = new HttpRequestCreator();
                httpRequestCreator.Settings.SslAllowedVersions =
                     TlsVersion.Tls10 | TlsVersion.Tls11 | TlsVersion.Tls12;
                httpRequestCreator.ValidatingCertificate +=
                     new EventHandler<SslCertificateValidationEventArgs>(Rebex_ValidatingCertificate);
                httpRequestCreator.Register();
            }

            // Request bodies are sent at once instead of waiting for a 100-Continue reply from the
            // server.
            System.Net.ServicePointManager.Expect100Continue = false;

            // Set the app version - - - - - - - - - - - - - - - - - - - - - - - -
            AppVersion = new Version("4.3.3");

            // Fixes number and date parsing for this thread, so the "Rate Date" registry string
            // read later in this constructor is parsed with en-US rules.
            System.Threading.Thread.CurrentThread.CurrentCulture =
                  new System.Globalization.CultureInfo("en-US", false);

            // Colors must be converted from HEX
            VistaMainInstructionBlue =
                ColorTranslator.FromHtml("#003399");
            MailpieceLBL.ForeColor = VistaMainInstructionBlue;
            PostageValueLBL.ForeColor = VistaMainInstructionBlue;
            NumberPrintLBL.ForeColor = VistaMainInstructionBlue;
            ReferenceIdLBL.ForeColor = VistaMainInstructionBlue;
            ReviewAndPrintLBL.ForeColor = VistaMainInstructionBlue;

            // Create print document for sheet stamps
            printSheet = new PrintDocument();
            printSheet.PrintPage +=
                new PrintPageEventHandler(_OnPrintSheetStampImages);
            // Create print document for DYMO
            printDocDYMO = new PrintDocument();
            #region Size/shape the form adjustments.
            printDocDYMO.PrintPage +=
                 new System.Drawing.Printing.PrintPageEventHandler(
                    _OnPrintRollStampImages);
            Graphics g = this.CreateGraphics();
            // Scale factors relative to 96 DPI. At 144 DPI both are 1.5, which after truncation
            // makes TorsaVelFormSize 997 by 952 and SheetStampsFormSize 1102 by 937.
            DpiXfactor = g.DpiX / 96;
            DpiYfactor = g.DpiY / 96;
            TorsaVelFormSize = new
              Size((int)(665f * DpiXfactor), (int)(635f * DpiYfactor));
            SheetStampsFormSize = new
              Size((int)(735f * DpiXfactor), (int)(625f * DpiYfactor));
            MailPieceImageCB.DropDownWidth =
              (int)(MailPieceImageCB.DropDownWidth * DpiXfactor);
            // Centers each button vertically on its combo box: a 24-pixel combo and a 20-pixel
            // button give an offset of 2.
            MailpieceGuideMeButton.Top = MailPieceImageCB.Top +
                     ((MailPieceImageCB.Height - MailpieceGuideMeButton.Height) / 2);
            WeighButton.Top = PostageValueCB.Top +
                     ((PostageValueCB.Height - WeighButton.Height) / 2);
            g.Dispose();
            #endregion

            DymoPaperSize = new System.Drawing.Printing.PaperSize();

            // Set the mouse pointer to the hourglass, because
            // this could take a few seconds, depending on the connection
            this.Cursor = Cursors.AppStarting;

            // Create the fonts
            FontArial20Bold = new Font("Arial", 20, FontStyle.Bold);
            FontArial14Bold = new Font("Arial", 14, FontStyle.Bold);
            FontArial10Bold = new Font("Arial", 10, FontStyle.Bold);
            FontArial9Bold = new Font("Arial", 9, FontStyle.Bold);
            FontArial7Bold = new Font("Arial", 7, FontStyle.Bold);
            FontArial8Bold = new Font("Arial", 8, FontStyle.Bold);
            FontArial5Bold = new Font("Arial", 5, FontStyle.Bold);

            // Get the current executing assembly
            _assembly = Assembly.GetExecutingAssembly();
            // All images share one try block. The first missing resource gives a null stream,
            // which makes the Bitmap or Icon constructor throw; every image after it is skipped
            // and a single message is shown.
            try
            {
                // Load in image resources
                _imageStream = _assembly.GetManifestResourceStream
                                ("TorsaVel.dymostamp.png");
                OneStampPictureBox.Image = new Bitmap(_imageStream);

                _imageStream = _assembly.GetManifestResourceStream
                                ("TorsaVel.torsavel-buypostage.png");
                buyPostageButton.Image = new Bitmap(_imageStream);

                _imageStream = _assembly.GetManifestResourceStream
                               ("TorsaVel.torsavel-buysupplies.png");
                buySuppliesButton.Image = new Bitmap(_imageStream);

                _imageStream = _assembly.GetManifestResourceStream
                               ("TorsaVel.torsavel-account.png");
                accountButton.Image = new Bitmap(_imageStream);

                _imageStream = _assembly.GetManifestResourceStream
                               ("TorsaVel.torsavel-quickstamps.png");
                quickStampsButton.Image = new Bitmap(_imageStream);

                _imageStream = _assembly.GetManifestResourceStream
                               ("TorsaVel.QuickStamp44.png");
                quickStampButton1.Image = new Bitmap(_imageStream);

                _imageStream = _assembly.GetManifestResourceStream
                               ("TorsaVel.QuickStamp64.png");
                quickStampButton2.Image = new Bitmap(_imageStream);

                _imageStream = _assembly.GetManifestResourceStream
                               ("TorsaVel.QuickStamp495.png");
                quickStampButton3.Image = new Bitmap(_imageStream);

                _imageStream = _assembly.GetManifestResourceStream
                               ("TorsaVel.TorsaVel.ico");
                dymoIcon = new Icon(_imageStream);

                _imageStream = _assembly.GetManifestResourceStream
                              ("TorsaVel.EPP.ico");
                sheetstampsIcon = new Icon(_imageStream);

                _imageStream = _assembly.GetManifestResourceStream
                               ("TorsaVel.Circle1.png");
                MailpiecePB.Image = new Bitmap(_imageStream);

                _imageStream = _assembly.GetManifestResourceStream
                               ("TorsaVel.Circle2.png");
                PostageValuePB.Image = new Bitmap(_imageStream);

                _imageStream = _assembly.GetManifestResourceStream
                               ("TorsaVel.Circle3.png");
                NumberSheetsPB.Image = new Bitmap(_imageStream);

                _imageStream = _assembly.GetManifestResourceStream
                               ("TorsaVel.Circle4.png");
                ReferenceIdPB.Image = new Bitmap(_imageStream);

                _imageStream = _assembly.GetManifestResourceStream
                               ("TorsaVel.Circle5.png");
                ReviewAndPrintPB.Image = new Bitmap(_imageStream);
            }
            catch (Exception ex)
            {
                DetailMessageBox messageForm =
                    new DetailMessageBox("An error occurred while loading image resources.",
                    ex.Message, AppTitle, this.Icon);
                messageForm.Owner = this;
                messageForm.ShowDialog();
            }

            // Create the PostageAccount object
            PostageAccount = new PostageAccountClass();

            // Setup the browser emulation feature control for IE11
            try
            {
                // Writes this executable's file name under the browser emulation feature key; any
                // failure is ignored.
                RegistryKey ifcHkcr = Registry.CurrentUser.CreateSubKey
                        (@"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION");
                ifcHkcr.SetValue(Path.GetFileName(Application.ExecutablePath), 11001);
            }
            catch { }

            // Get the current date setting from the registry
            try
            {
                // The values read below go into the PostageAccount created just above;
                // BackgroundCheckAccount later relies on the account number and pass phrase set
                // here.
                RegistryKey subKey;
                // Create or open the sub key "InstaPostage"
                subKey = Registry.CurrentUser.CreateSubKey
                         ("Software\\Quatalix\\InstaPostage");
                string forceRateDate = (string)(subKey.GetValue("Rate Date", String.Empty));
                try
                {
                    // An empty or unparsable "Rate Date" makes the conversion throw, and the
                    // current time is used instead.
                    this.ForcedRateDate = Convert.ToDateTime(forceRateDate.Trim());
                }
                catch
                {
                    this.ForcedRateDate = System.DateTime.Now;
                }
                PostageAccount.AccountNumber =
                    ((string)subKey.GetValue("Account", "")).Trim();
                string passPhrase = (string)(subKey.GetValue("PassPhrase", ""));
                // The stored pass phrase is passed through EncryptDecrypt with the account number
                // only when the account number has at least 6 characters. Otherwise the pass
                // phrase is blank, which makes BackgroundCheckAccount skip the server calls.
                if ((PostageAccount.AccountNumber.Length >= 6) && (passPhrase.Length > 0))
                    PostageAccount.PassPhrase =
                        EncryptDecrypt(passPhrase, PostageAccount.AccountNumber);
                else
                    PostageAccount.PassPhrase = "";
                PostageAccount.MailingZip =
                    (string)(subKey.GetValue("Mail from ZIP Code", ""));

                // Load the server environment (Development/Production)
                string serverEnvironment = (string)subKey.GetValue("Server Environment", string.Empty);
                // An empty or "Production" setting keeps the built-in URLs. Any other name is
                // looked up as an XML file by LoadServerEnvironment.
                if ((serverEnvironment.Length == 0) || (serverEnvironment == "Production"))
                {
                    ServiceUrls = new ServiceURLs.ServiceUrlsClass();
                }
                else
                {
                    LoadServerEnvironment(serverEnvironment);
                }

                // Mode is resolved in this order: the user value first, then the machine-wide key
                // when the user value is 0. TORSAVELONLY is then folded into TORSAVEL, and a value
                // still 0 becomes SHEETSTAMPS_356_2.
                CurrentMode = (int)(subKey.GetValue("Mode", 0));
                if (CurrentMode == 0)  // Not configured?
                {
                    // Try looking in LocalMachine for Mode (USPS Expert Mail)
                    RegistryKey localmachine = Registry.LocalMachine;
                    RegistryKey localmachinekey =
                        localmachine.OpenSubKey("Software\\Quatalix\\InstaPostage");
                    if (localmachinekey != null)
                    {
                        CurrentMode = (int)(localmachinekey.GetValue("Mode", 0));
                    }
                }
                if ((CurrentMode == TORSAVEL) || (CurrentMode == TORSAVELONLY))
                    CurrentMode = TORSAVEL;
                if (CurrentMode == 0)
                    CurrentMode = SHEETSTAMPS_356_2;

                // Get whether it is a personal or business account
                CurrentAccountType = (int)(subKey.GetValue("Account Type", 0));
                // Account type follows the same user-then-machine fallback as mode and defaults to
                // the constant below when neither key sets it.
                if (CurrentAccountType == 0)  // Not configured?
                {
                    // Try looking in LocalMachine for Account Type (USPS Expert Mail)
                    RegistryKey localmachine = Registry.LocalMachine;
                    RegistryKey localmachinekey =
                        localmachine.OpenSubKey("Software\\Quatalix\\InstaPostage");
                    if (localmachinekey != null)
                    {
                        CurrentAccountType = (int)(localmachinekey.GetValue("Account Type", 0));
                    }
                }
                if (CurrentAccountType == 0)
                    CurrentAccountType = ACCOUNT_TYPE_NOT_DYMO;

                // Close this registry subkey
                subKey.Close();

                // Set the titlebar of the window according to the mode
                SetAppTitle();
            }
            catch (Exception ex)
            {
                // Any exception in this block lands here and skips the reads that follow it, the
                // key close and SetAppTitle. For example, a "Mode" value that is not a DWORD fails
                // the int cast.
                DetailMessageBox registryMessageForm =
                    new DetailMessageBox("Could not read values from Windows registry.",
                    ex.Message, AppTitle, this.Icon);
                registryMessageForm.Owner = this;
                registryMessageForm.ShowDialog();
            }

            // Reset the floating point control word if requested
            try
            {
                RegistryKey fpKey = Registry.CurrentUser.CreateSubKey
                         ("Software\\Quatalix\\InstaPostage");
                // Only the exact string "True" triggers the reset. The key is closed before the
                // call is made.
                string resetFP = (string)(fpKey.GetValue("Reset FP", "False"));
                fpKey.Close();
                if (resetFP == "True")
                    Externs._controlfp(Externs._CW_DEFAULT, 0xFFFFF);
            }
            catch { }

            // Setup the background workers.
            // The first one checks the account and also the client notification
            // The second one checks for updates
            CheckAccountWorker = new BackgroundWorker();
            // The account worker's completion handler starts the update worker, so each update
            // check follows an account check.
            CheckAccountWorker.WorkerReportsProgress = false;
            CheckAccountWorker.WorkerSupportsCancellation = false;
            CheckAccountWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(CheckAccountWorker_RunWorkerCompleted);
            CheckAccountWorker.DoWork += new DoWorkEventHandler(CheckAccountWorker_DoWork);
            CheckForUpdatesWorker = new BackgroundWorker();
            CheckForUpdatesWorker.WorkerReportsProgress = false;
            CheckForUpdatesWorker.WorkerSupportsCancellation = false;
            CheckForUpdatesWorker.DoWork += new DoWorkEventHandler(CheckForUpdatesWorker_DoWork);
            CheckForUpdatesWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CheckForUpdatesWorker_RunWorkerCompleted);

            // Setup Reference ID CB
            RegistryKey userSubkeyReferenceId = Registry.CurrentUser.CreateSubKey(
                @"Software\Quatalix\InstaPostage\Reference ID");
            // Reads saved reference IDs from the values named "0" through "10" and stops at the
            // first blank or repeated one. With "0"="A", "1"="B" and "2"="A", only A and B are
            // added.
            for (int i = 0; i <= 10; i++)
            {
                string iReferenceId = (string)userSubkeyReferenceId.GetValue(i.ToString(), string.Empty);
                if ((iReferenceId.Trim().Length <= 0) || (ReferenceIdCB.Items.IndexOf(iReferenceId) >= 0))
                    break;
                else
                    ReferenceIdCB.Items.Add(iReferenceId);
            }
            // The last typed text is restored separately from the list entries.
            ReferenceIdCB.Text = (string)userSubkeyReferenceId.GetValue("Text", string.Empty);

            InitSheetStamps();

            // Measured while the designer layout still shows the reference ID step, before
            // EnableOrDisableReferenceID can collapse it. SetFormSize subtracts this same height.
            ReferenceIdControlsGroupHeight = ReviewAndPrintPB.Top - ReferenceIdPB.Top;
            EnableOrDisableReferenceID();

            //Initialize reference to Rate Engine
      PostageRateDateTime = PostageAccount.CurrentDateTime;
      int rtn = 0;
      try
      {
        // A nonzero return from the rate engine becomes an exception carrying the code. The
        // country file is then loaded from the executable's folder.
        rtn = RateDll.InitializeRE2015();
        if (rtn != 0)
          throw new Exception("Ratedll error code: " + rtn);

        bool ok = RateDll.LoadCountryFileAtPath(new StringBuilder(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "country.dat")));
        if (!ok)
          throw new Exception("Unable to load country file.");
      }
      catch (Exception ex)
      {
        // rtn still reads 0 in this message when initialization succeeded but the country file
        // failed to load. Environment.Exit ends the process after the dialog is closed.
        DetailMessageBox messageForm =
            new DetailMessageBox(@"Postage rates could not be initialized.  Please reinstall " + AppTitle + ".", @"(RateDll error: " + rtn + @")" + Environment.NewLine + ex.Message, AppTitle, this.Icon);

        messageForm.Owner = this;
        messageForm.ShowDialog();
        Environment.Exit(0);
      }

            // Runs only after the rate engine and country file have loaded.
            SwitchRates();

            // Setup for "One Stamp" (Rollstamp) mode picture box
            OneStamp = new SingleStamp2(new PostageRate(
                    MailService.First, Shape.Letter, 10, "1 oz. ()",
                    PostageAccount.MeterType,
                    PostageAccount.CurrentDateTime));
            // Calls the selection handler directly so the single-stamp picture matches the current
            // mail piece choice.
            MailPieceImageCB_SelectedIndexChanged(EventArgs.Empty, EventArgs.Empty);

            // Setup for "Sheet Stamps" mode picture box
            BlankSheet.SuspendLayout();
            // The sheet background image is scaled to the picture box's current client size.
            BlankSheet.Image =
               new Bitmap(new
                 Bitmap(typeof(MainForm),
                 "Sheet356_2.png"),
                 new Size(BlankSheet.ClientSize.Width,
                  BlankSheet.ClientSize.Height));
            // Each of the StampCount sheet positions gets a default rate and is drawn onto the
            // sheet, between SuspendLayout and ResumeLayout.
            for (int n = 0; n < StampCount; n++)
            {
                Stamp[n] = new SingleStamp2(new PostageRate(
                    MailService.First, Shape.Letter, 10, "",
                    PostageAccount.MeterType,
                    PostageAccount.CurrentDateTime));
                DrawOneSheetStamp(n);
            }
            BlankSheet.ResumeLayout();
        }

        /// <summary>
        /// Looks for "&lt;name&gt;.xml" in an Environments folder under the roaming application
        /// data path, creating the folder if it is absent. For example, the name "Test" reads
        /// Test.xml. When the file is missing, ServiceUrls keeps its current values.
        /// </summary>
        private void LoadServerEnvironment(string serverEnvironmentName)
        {
            string envPath =
                   Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                "DYMO Stamps");
            envPath = Path.Combine(envPath, "Environments");
            if (!Directory.Exists(envPath))
            {
                Directory.CreateDirectory(envPath);
            }
            string environmentFilePath = Path.Combine(envPath, string.Concat(serverEnvironmentName, ".xml"));
            if (File.Exists(environmentFilePath))
            {
                ServiceUrls.LoadFromXml(environmentFilePath);
            }
        }

        /// <summary>
        /// Handles each TLS handshake made through Rebex. The chain must validate for the requested
        /// server name, and the name must then match a listed server either exactly or as a
        /// subdomain; every other case is rejected.
        /// </summary>
        private void Rebex_ValidatingCertificate(object sender, SslCertificateValidationEventArgs e)
        {
            Rebex.Security.Certificates.ValidationResult chainResult =
                 e.CertificateChain.Validate(e.ServerName, 0);
            if (!chainResult.Valid)
            {
                e.Reject();
                return;
            }
            List<string> whitelistedServers = ServiceUrls.GetWhitelistedServers();
            // With a listed entry "svc.test", both "svc.test" and "a.svc.test" are accepted.
            // "mysvc.test" is not, because the suffix test requires the leading dot.
            foreach (string whiteListItem in whitelistedServers)
            {
                // The server name must be a listed entry or a subdomain of one, ignoring case.
                if (e.ServerName.Equals(whiteListItem, StringComparison.OrdinalIgnoreCase) ||
                    e.ServerName.EndsWith("." + whiteListItem, StringComparison.OrdinalIgnoreCase))
                {
                    e.Accept();
                    return;
                }
            }
            e.Reject();
        }

        /// <summary>
        /// True when the major version is at least 6 and the minor version is above 0. Versions 6.1
        /// and 6.3 give true; 6.0, or any other version with minor 0, gives false.
        /// </summary>
        public bool IsWin7()
        {
            return Environment.OSVersion.Version.Major >= 6 &&
                   Environment.OSVersion.Version.Minor > 0;
        }

        /// <summary>
        /// Hide/Show the Reference ID group
        /// </summary>
        private void EnableOrDisableReferenceID()
        {
            // Reads "Enable Reference ID" and compares it to "true" ignoring case; when the key is
            // absent, nothing changes. Control positions serve as the layout state, so repeated
            // calls do not shift controls twice. With the review step at 300 and the reference
            // step at 260, the height is 40, and collapsing moves the review step to 260, the
            // equal-tops state that the expand branch checks for.
            RegistryKey localUser = Registry.CurrentUser;
            RegistryKey iPhodwareKey =
                localUser.OpenSubKey("Software\\Quatalix\\InstaPostage");
            if (iPhodwareKey != null)
            {
                //extract what key contains
                bool referenceID = "true" ==
                    ((string)iPhodwareKey.GetValue("Enable Reference ID", "false")).ToLower();

                if (!referenceID)
                {
                    if (ReviewAndPrintPB.Top > ReferenceIdPB.Top) // Make smaller
                    {
                        ReferenceIdPB.Visible = false;
                        ReferenceIdLBL.Visible = false;
                        ReferenceIdCB.Visible = false;

                        // The review step shows the number 4 image while the reference step is
                        // hidden, and 5 while it is shown.
                        ReviewAndPrintPB.Image =
                            new Bitmap(typeof(MainForm), "Circle4.png");
                        ReviewAndPrintPB.Top -= ReferenceIdControlsGroupHeight;
                        ReviewAndPrintLBL.Top -= ReferenceIdControlsGroupHeight;
                        AccountShadowPanel.Top -= ReferenceIdControlsGroupHeight;
                        PrintButton.Top -= ReferenceIdControlsGroupHeight;
                        TestPrintButton.Top -= ReferenceIdControlsGroupHeight;
                    }

                    if (CircleNumberPB5.Top > CircleNumberPB4.Top) // Make smaller
                    {
                        CircleNumberPB4.Visible = false;
                        Step4LBL.Visible = false;
                        SheetStampsReferenceIdCB.Visible = false;

                        CircleNumberPB5.Image =
                            new Bitmap(typeof(MainForm), "Circle4.png");
                        // Sheet stamps controls are placed 30 DPI-scaled pixels below their
                        // roll-mode counterparts, in both the collapse and the expand branch.
                        CircleNumberPB5.Top = ReviewAndPrintPB.Top + (int)(30 * DpiXfactor);
                        Step5LBL.Top = ReviewAndPrintLBL.Top + (int)(30 * DpiXfactor);
                        SheetStampsAccountPanel.Top = AccountShadowPanel.Top + (int)(30 * DpiXfactor);
                        SheetStampsPrintButton.Top = PrintButton.Top + (int)(30 * DpiXfactor);
                        SheetStampsTestPrintButton.Top = TestPrintButton.Top + (int)(30 * DpiXfactor);
                    }
                }
                else
                {
                    if (ReviewAndPrintPB.Top == ReferenceIdPB.Top) // Make bigger
                    {
                        ReferenceIdPB.Visible = true;
                        ReferenceIdLBL.Visible = true;
                        ReferenceIdCB.Visible = true;

                        ReviewAndPrintPB.Image =
                            new Bitmap(typeof(MainForm), "Circle5.png");
                        ReviewAndPrintPB.Top += ReferenceIdControlsGroupHeight;
                        ReviewAndPrintLBL.Top += ReferenceIdControlsGroupHeight;
                        AccountShadowPanel.Top += ReferenceIdControlsGroupHeight;
                        PrintButton.Top += ReferenceIdControlsGroupHeight;
                        TestPrintButton.Top += ReferenceIdControlsGroupHeight;
                    }

                    if (CircleNumberPB5.Top == CircleNumberPB4.Top)// Make bigger
                    {
                        CircleNumberPB4.Visible = true;
                        Step4LBL.Visible = true;
                        SheetStampsReferenceIdCB.Visible = true;

                        CircleNumberPB5.Image =
                            new Bitmap(typeof(MainForm), "Circle5.png");
                        CircleNumberPB5.Top = ReviewAndPrintPB.Top + (int)(30 * DpiXfactor);
                        Step5LBL.Top = ReviewAndPrintLBL.Top + (int)(30 * DpiXfactor);
                        SheetStampsAccountPanel.Top = AccountShadowPanel.Top + (int)(30 * DpiXfactor);
                        SheetStampsPrintButton.Top = PrintButton.Top + (int)(30 * DpiXfactor);
                        SheetStampsTestPrintButton.Top = TestPrintButton.Top + (int)(30 * DpiXfactor);
                    }
                }

                // In TORSAVEL mode the printer controls move down past the account panel by the
                // gap between them plus 4 scaled pixels. A panel at 400, a label at 300 and a
                // factor of 1.25 give an offset of 5 and a shift of 105.
                if (CurrentMode == TORSAVEL)
                {
                    // Move the printer controls down below the account panel.
                    int offset = (int)(4 * DpiYfactor);
                    int hiddenOffset = (AccountShadowPanel.Top - PrinterLabel1.Top) + offset;
                    PrinterLabel1.Top += hiddenOffset;
                    PrinterLabel2.Top += hiddenOffset;
                    PrinterCB.Top += hiddenOffset;
                    PrinterPaperLabel1.Top += hiddenOffset;
                    PrinterLabelCB.Top += hiddenOffset;
                    AboutPostageRatesPB.Top += hiddenOffset;
                    AboutPostageRatesLinkLabel.Top += hiddenOffset;
                }

            }
        }

        /// <summary>
        /// In TORSAVEL mode the height drops by the toolbar height when it is hidden, and by the
        /// reference ID group height when that step is hidden. For example, 635 minus a 25-pixel
        /// toolbar minus a 40-pixel group gives 570. Other modes always use SheetStampsFormSize.
        /// </summary>
        private void SetFormSize()
        {
            if (CurrentMode == TORSAVEL)
            {
                if (QuickStampsToolStrip.Visible == false)
                    this.Size = new Size(TorsaVelFormSize.Width,
                     TorsaVelFormSize.Height - QuickStampsToolStrip.Height);
                else
                    this.Size = new Size(TorsaVelFormSize.Width,
                        TorsaVelFormSize.Height);
                if (!ReferenceIdPB.Visible)
                {
                    this.Size = new Size(this.Width,
                       this.Height - ReferenceIdControlsGroupHeight);
                }
            }
            else
            {
                this.Size = SheetStampsFormSize;
            }
        }
    }
}
