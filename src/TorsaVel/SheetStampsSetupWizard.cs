/*
 * Runs a first-time setup wizard with four pages: a welcome page, an account page that takes an
 * account number and pass phrase, a page for choosing a new pass phrase, and a finish page. When
 * the user clicks Next on the account page, CheckAccountStatus calls the label server and then the
 * account information service. It maps the outcome to an ACCT_STATUS value, and
 * wizard1_BeforeSwitchPages uses that value to pick the next page or cancel the move. Both service
 * clients take their URLs from ServiceUrls and their proxy from PostageAccount.Proxy. The server
 * environment combo box and the Advanced dialog can change these two values before the check runs.
 * What the wizard learns about the account is written into PostageAccount and onto the main form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Net;
using Microsoft.Win32;
using CristiPotlog.Controls;
using System.IO;

namespace TorsaVel
{
    /// <summary>
    /// Modal setup dialog. Its public fields PostageAccount, ServiceUrls and the Proxy fields hold
    /// the results and can be read after it closes.
    /// </summary>
    public class SheetStampsSetupWizard : System.Windows.Forms.Form
    {
        /// <summary>
        /// Return codes of CheckAccountStatus. wizard1_BeforeSwitchPages has its own branch only
        /// for OK, PASSPHRASE_RESET_REQUIRED, BAD_PASSPHRASE and BAD_ACCT_NUMBER. Any other value
        /// sends the wizard to the finish page, retitled as a failure.
        /// </summary>
        private const int ACCT_STATUS_OK = 1;
        private const int ACCT_STATUS_PASSPHRASE_RESET_REQUIRED = 2;
        private const int ACCT_STATUS_CLOSED = 3;
        private const int ACCT_STATUS_SUSPENDED = 4;
        private const int ACCT_STATUS_SUSPENDED_MULTIPLE_LOGINS = 5;
        private const int ACCT_STATUS_BAD_PASSPHRASE = 6;
        private const int ACCT_STATUS_UNKNOWN_ERROR = 7;
        private const int ACCT_STATUS_BAD_ACCT_TYPE = 8;
        private const int ACCT_STATUS_BAD_ACCT_NUMBER = 9;

        /// <summary>
        /// Per-user registry key opened or created in the constructor. The constructor reads the
        /// saved "Server Environment" value from it to preselect an environment.
        /// </summary>
        private RegistryKey sk;
        private RegistryKey rk;
        /// <summary>
        /// Folder under the user's roaming application data that holds one XML file per
        /// non-production server environment. Each file's name without ".xml" is the text shown in
        /// ServerEnvironmentCB.
        /// </summary>
        private string serverEnvironmentFolder;

        /// <summary>
        /// Filled in as the wizard runs. The account number and pass phrase come from the account
        /// page. Balance, device and license details come from the servers. Proxy is handed to
        /// every service client this form creates.
        /// </summary>
        public PostageAccountClass PostageAccount = new PostageAccountClass();
        /// <summary>
        /// A default-constructed instance stands for Production.
        /// ServerEnvironmentCB_SelectedIndexChanged replaces it or reloads it from an environment
        /// file.
        /// </summary>
        public ServiceURLs.ServiceUrlsClass ServiceUrls = new ServiceURLs.ServiceUrlsClass();
        /// <summary>
        /// Mirrors the proxy mode picked in the Advanced dialog. "Default" means the system proxy,
        /// an empty string means bypass, and any other value is an explicit proxy host.
        /// </summary>
        public string ProxyUrl = "Default";
        public int ProxyPort;
        public string ProxyUser = string.Empty;
        public string ProxyPassword = string.Empty;
        public int PrintX = 6;
        public int PrintY = 6;

        private bool bCreditCardResetDone;
        private MainForm MF;

        private System.ComponentModel.IContainer components;
        private CristiPotlog.Controls.Wizard wizard1;
        private CristiPotlog.Controls.WizardPage welcomePage;
        private CristiPotlog.Controls.WizardPage ChangePassPhrasePage;
        private CristiPotlog.Controls.WizardPage AccountPage;
        private System.Windows.Forms.Button AdvancedButton;
        private System.Windows.Forms.TextBox PassPhraseTB;
        private System.Windows.Forms.TextBox AcctNumberTB;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        public System.Windows.Forms.CheckBox SavePwdCB;
        public System.Windows.Forms.CheckBox VisiblePassPhraseCB;
        private System.Windows.Forms.Label AccountPageLabel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label AccountPageLabel1;
        public System.Windows.Forms.CheckBox SavePwdCB2;
        public System.Windows.Forms.CheckBox VisiblePassPhraseCB2;
        private System.Windows.Forms.Label CreateNewPassPhraseLabel;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox NewPassPhraseTB2;
        private System.Windows.Forms.TextBox NewPassPhraseTB;
        private CristiPotlog.Controls.WizardPage FinishedPage;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label PasswordMatchLBL;
        private System.Windows.Forms.ComboBox ServerEnvironmentCB;

        private Font FontArial20Bold = new Font("Arial", 20, FontStyle.Bold);
        private Font FontArial14Bold = new Font("Arial", 14, FontStyle.Bold);
        private Font FontArial12Bold = new Font("Arial", 12, FontStyle.Bold);
        private Font FontArial9Bold = new Font("Arial", 9, FontStyle.Bold);
        private Font FontArial10Bold = new Font("Arial", 10, FontStyle.Bold);
        private Font FontArial7Bold = new Font("Arial", 7, FontStyle.Bold);
        private Font FontArial8Bold = new Font("Arial", 8, FontStyle.Bold);
        private Font FontArial5Bold = new Font("Arial", 5, FontStyle.Bold);

        /// <summary>
        /// Order matters here. The controls must exist before the picture and labels are set, and
        /// the environments folder must exist before ShowHideServerEnvironments calls
        /// Directory.GetFiles, which throws on a missing folder.
        /// </summary>
        public SheetStampsSetupWizard(MainForm mf)
        {
            InitializeComponent();

            // Loads the image from a manifest resource scoped to MainForm's namespace, not to this
            // form's.
            this.pictureBox2.Image= new Bitmap(typeof(MainForm), "EPP Stamp 128x128.png");

            rk = Registry.CurrentUser;
            // CreateSubKey opens the key if it exists and creates it if not, so sk is usable on a
            // first run.
            sk = rk.CreateSubKey(@"Software\Quatalix\InstaPostage");

            MF = mf;

            // Later message boxes use this.Text as their caption, so they carry the main form's
            // title.
            this.Icon = MF.Icon;
            this.Text = MF.Text;
            CreateNewPassPhraseLabel.Text = "You must now create a new Pass Phrase." +
                    Environment.NewLine + Environment.NewLine +
                    "For your security, we recommend that your Pass Phrase is at least ten characters long. You should include more than one word, use at least one uppercase and one lowercase letter, one number, and one non-text character (such as a comma or period). Change your Pass Phrase regularly, at least every 90 days." +
                    Environment.NewLine + Environment.NewLine +
                    "Remember your Pass Phrase.  You cannot access your account without it.";

            this.serverEnvironmentFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DYMO Stamps");
            this.serverEnvironmentFolder = Path.Combine(this.serverEnvironmentFolder, "Environments");

            // CreateDirectory builds both folder levels in one call.
            if (!Directory.Exists(serverEnvironmentFolder))
            {
                Directory.CreateDirectory(serverEnvironmentFolder);
            }

            ShowHideServerEnvironments();

            // The list has items only when the folder holds at least one file. The selection falls
            // back from the saved name to "Dev" to index 0, which is always "Production". For
            // example, if the saved name is "QA" and only Dev.xml exists, "Dev" is selected.
            // Setting SelectedIndex fires ServerEnvironmentCB_SelectedIndexChanged, and that loads
            // the matching URLs.
            if (ServerEnvironmentCB.Items.Count > 0)
            {
                string selectedEnv = (string)sk.GetValue("Server Environment", string.Empty);
                int index = ServerEnvironmentCB.FindStringExact(selectedEnv);

                if (index >= 0)
                {
                    ServerEnvironmentCB.SelectedIndex = index;
                }
                else
                {
                    index = ServerEnvironmentCB.FindStringExact("Dev");
                    if (index >= 0)
                    {
                        ServerEnvironmentCB.SelectedIndex = index;
                    }
                    else
                    {
                        ServerEnvironmentCB.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the combo box from the folder's contents, with "Production" always first and
        /// one item per file after it, for example Test.xml becomes "Test". With no files the box
        /// is hidden, so ServiceUrls keeps its default Production value.
        /// </summary>
        private void ShowHideServerEnvironments()
        {
            string[] serverEnvironmentFiles = Directory.GetFiles(serverEnvironmentFolder);

            if (serverEnvironmentFiles.Length > 0)
            {
                ServerEnvironmentCB.Visible = true;
                ServerEnvironmentCB.Items.Clear();
                ServerEnvironmentCB.Items.Add("Production");

                foreach (string filePath in serverEnvironmentFiles)
                {
                    string fileName = Path.GetFileName(filePath);
                    ServerEnvironmentCB.Items.Add(fileName.Replace(".xml", string.Empty));
                }
            }
            else
            {
                ServerEnvironmentCB.Visible = false;
            }
        }

        /// <summary>
        /// Loads URLs only when the named file exists. Otherwise ServiceUrls is left as it was,
        /// keeping the previously chosen environment.
        /// </summary>
        private void LoadServerEnvironment(string serverEnvironmentName)
        {
            string serverEnvironmentFilePath = Path.Combine(this.serverEnvironmentFolder, serverEnvironmentName + ".xml");

            if (File.Exists(serverEnvironmentFilePath))
            {
                this.ServiceUrls.LoadFromXml(serverEnvironmentFilePath);
            }
        }

        /// <summary>
        /// "Production" is handled by building a new default ServiceUrlsClass, so it never needs a
        /// file of its own in the environments folder.
        /// </summary>
        private void ServerEnvironmentCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ServerEnvironmentCB.Text == "Production")
            {
                this.ServiceUrls = new ServiceURLs.ServiceUrlsClass();
            }
            else
            {
                LoadServerEnvironment(ServerEnvironmentCB.Text);
            }
        }

        /// <summary>
        /// XORs each character of text with the key, repeating the key cyclically. For example,
        /// with key "ab" the third text character uses 'a' again. A character equal to its key
        /// character would become char 0, so it is kept unchanged instead. An empty text or an
        /// empty key returns the text as given.
        /// </summary>
        private string EncryptDecrypt(string text, string key)
        {
            if ((text.Length == 0) || (key.Length == 0))
            {
                return text;
            }
            else
            {
                char[] temp = new char[text.Length];

                for (int i = 0; (i < temp.Length); i++)
                {
                    temp[i] = (char)(text[i] ^ key[i % key.Length]);
                    if (temp[i] == (char)(0)) temp[i] = text[i];
                }

                return new string(temp);
            }
        }

        /// <summary>
        /// Only leaving the account page or the change-pass-phrase page is checked. Moves from
        /// other pages, and Back moves, pass untouched.
        /// </summary>
        private void wizard1_BeforeSwitchPages(object sender, Wizard.BeforeSwitchPagesEventArgs e)
        {
            WizardPage oldPage = wizard1.Pages[e.OldIndex];
            if (oldPage == AccountPage)
            {
                // The trimmed text is written back into the box, so the length check and the value
                // sent to the server both use the trimmed form.
                PassPhraseTB.Text = PassPhraseTB.Text.Trim();
                if (PassPhraseTB.Text.Length > 64)
                {
                    MessageBox.Show("Please limit the length of the Pass Phrase to 64 characters or less.  ", MF.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    e.Cancel = true;
                    return;
                }

                // CheckAccountStatus reads the credentials from PostageAccount, not from the text
                // boxes, so they must be copied here first.
                PostageAccount.AccountNumber = AcctNumberTB.Text.Trim();
                PostageAccount.PassPhrase = PassPhraseTB.Text.Trim();

                int acctStatus = CheckAccountStatus();

                if (acctStatus == ACCT_STATUS_OK)
                {
                    // Jumping straight to FinishedPage skips the change-pass-phrase page, which
                    // sits between them in the page list.
                    e.NewIndex = wizard1.Pages.IndexOf(FinishedPage);
                    return;
                }
                else if (acctStatus == ACCT_STATUS_PASSPHRASE_RESET_REQUIRED)
                {
                    e.NewIndex = wizard1.Pages.IndexOf(ChangePassPhrasePage);
                    return;
                }
                else if (acctStatus == ACCT_STATUS_BAD_PASSPHRASE)
                {
                    PassPhraseTB.SelectAll();
                    PassPhraseTB.Focus();

                    // Cancel keeps the wizard on the account page with the pass phrase selected so
                    // it can be retyped.
                    e.Cancel = true;
                    return;
                }
                else if (acctStatus == ACCT_STATUS_BAD_ACCT_NUMBER)
                {
                    AcctNumberTB.SelectAll();
                    AcctNumberTB.Focus();
                    e.Cancel = true;
                    return;
                }
                else
                {

                    // Closed, suspended, wrong-type and unknown-error results end up here. The
                    // finish page is relabelled as a failure and the move is not cancelled.
                    FinishedPage.Description = "Click OK to close the wizard.";
                    FinishedPage.Title = "Setup could not be completed.";
                    e.NewIndex = wizard1.Pages.IndexOf(FinishedPage);
                }
            }
            else if (oldPage == ChangePassPhrasePage)
            {
                // Compares the raw, untrimmed texts. Either box being empty also counts as a
                // mismatch.
                if ((NewPassPhraseTB2.Text != NewPassPhraseTB.Text) || (NewPassPhraseTB.Text.Length == 0) || (NewPassPhraseTB2.Text.Length == 0))
                {
                    MessageBox.Show("Your Pass Phrase entries do not match. Make sure you enter    \nyour Pass Phrase exactly the same in both boxes.  ", MF.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    e.Cancel = true;
                    return;
                }

                // On success the wizard goes on to the next page in the Pages list, which is
                // FinishedPage. On failure it stays put so the user can try another pass phrase.
                if (DoPassPhraseChange())
                    // Let the original Next button go through normally
                    return;
                else
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Back is disabled on the account and change pages. Next is recomputed on arrival, so text
        /// already in the boxes enables Next without any keystroke.
        /// </summary>
        private void wizard1_AfterSwitchPages(object sender, Wizard.AfterSwitchPagesEventArgs e)
        {
            WizardPage NewPage = wizard1.Pages[e.NewIndex];

            if (NewPage == AccountPage)
            {
                wizard1.BackEnabled = false;
                AcctNumberTB.SelectAll();
                AcctNumberTB.Focus();

                // Same rule as the TextChanged handlers. KeyPress caps the account number at 7
                // digits, so only 6 or 7 digits pass.
                if ((AcctNumberTB.Text.Trim().Length >= 6) && (PassPhraseTB.Text.Trim().Length > 0))
                    wizard1.NextEnabled = true;
                else
                    wizard1.NextEnabled = false;
            }
            else if (NewPage == ChangePassPhrasePage)
            {
                if ((NewPassPhraseTB.Text.Trim().Length > 0) && (NewPassPhraseTB2.Text.Trim().Length > 0))
                    wizard1.NextEnabled = true;
                else
                    wizard1.NextEnabled = false;

                wizard1.BackEnabled = false;
            }
        }

        /// <summary>
        /// This rule must stay identical to PassPhraseTB_TextChanged and the account branch of
        /// wizard1_AfterSwitchPages, since any of them can set NextEnabled last.
        /// </summary>
        private void AcctNumberTB_TextChanged(object sender, System.EventArgs e)
        {
            if ((AcctNumberTB.Text.Trim().Length >= 6) && (PassPhraseTB.Text.Trim().Length > 0))
                wizard1.NextEnabled = true;
            else
                wizard1.NextEnabled = false;
        }

        private void PassPhraseTB_TextChanged(object sender, System.EventArgs e)
        {
            if ((AcctNumberTB.Text.Trim().Length >= 6) && (PassPhraseTB.Text.Trim().Length > 0))
                wizard1.NextEnabled = true;
            else
                wizard1.NextEnabled = false;
        }

        /// <summary>
        /// Wired to both new-pass-phrase boxes. Next and the green match label turn on only when
        /// the trimmed texts are equal and not empty. The check in wizard1_BeforeSwitchPages is
        /// stricter because it compares the untrimmed texts.
        /// </summary>
        private void NewPassPhraseTB_TextChanged(object sender, System.EventArgs e)
        {
            if ((NewPassPhraseTB.Text.Trim().Length > 0) && (NewPassPhraseTB.Text.Trim() == NewPassPhraseTB2.Text.Trim()))
            {
                wizard1.NextEnabled = true;
                PasswordMatchLBL.Visible = true;
            }
            else
            {
                wizard1.NextEnabled = false;
                PasswordMatchLBL.Visible = false;
            }
        }

        /// <summary>
        /// Shows a wait cursor, then calls the label server for status and balance. Only if that
        /// succeeds does it call the account information service. StatusOK becomes true only when
        /// both calls report success. The status codes are then checked in order, and the first
        /// match decides the result and any message shown. DoEvents lets the cursor change and
        /// closed dialogs repaint before the blocking calls.
        /// </summary>
        private int CheckAccountStatus()
        {
            this.Cursor = Cursors.WaitCursor;
            Application.DoEvents();

            if ((PostageAccount.AccountNumber.Length > 0) && (PostageAccount.PassPhrase.Length > 0))
            {
                // Cleared first, so a true value left from an earlier attempt cannot let a failed
                // check through.
                PostageAccount.StatusOK = false;

                QuatalixLabelServer e1 = new QuatalixLabelServer(ServiceUrls.LabelServerUrl);
                e1.AppVersion = MF.AppVersion;
                e1.Proxy = PostageAccount.Proxy;
                e1.AccountNumber = PostageAccount.AccountNumber;
                e1.PassPhrase = PostageAccount.PassPhrase;

                QuatalixAccountInformationService e2 = new QuatalixAccountInformationService(ServiceUrls.AccountInformationUrl);
                e2.TrackClientVersion = false;
                e2.AppVersion = MF.AppVersion;
                e2.Proxy = PostageAccount.Proxy;
                e2.AccountNumber = PostageAccount.AccountNumber;
                e2.PassPhrase = PostageAccount.PassPhrase;

                try
                {
                    e1.GetAccountStatus();

                    if (e1.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.Success)
                    {
                        // These fields are written as soon as the label server succeeds, even if
                        // the second call later fails.
                        PostageAccount.WebPassword = e1.AccountStatus.CertifiedIntermediary.ReferenceID.Trim();
                        PostageAccount.Balance = e1.AccountStatus.CertifiedIntermediary.PostageBalance;
                        PostageAccount.DeviceID = e1.AccountStatus.CertifiedIntermediary.DeviceID;

                        e2.GetAccountInformation();

                        if (e2.AccountInformation.Status == 0)
                        {
                            PostageAccount.StatusOK = true;

                            PostageAccount.LicenseZip = e2.AccountInformation.AdditionalAccountInfo.LicenseZip;
                            PostageAccount.PieceCount = e2.AccountInformation.AdditionalAccountInfo.PieceCount;
                            PostageAccount.CreditCardType = e2.AccountInformation.AdditionalAccountInfo.CreditCardType;
                            // Convert.ToDateTime parses with the current culture. A
                            // FormatException here is caught below and reported like any other
                            // error.
                            PostageAccount.CurrentDateTime = Convert.ToDateTime(e2.AccountInformation.ActivityDate);
                            PostageAccount.TorsaVelLW400Upgrade = e2.AccountInformation.TorsaVelLW400Upgrade;
                        }
                    }
                }
                catch (Exception e)
                {
                    this.Cursor = Cursors.Default;
                    string str = "An error occurred checking the account status.  Please contact Quatalix technical support for more information." + Environment.NewLine + Environment.NewLine + "Phone: (555) 555-0100 ext. 130" + "\nEmail: support@postagehelp.example";
                    // The detail text is cut to its first 1024 characters so the dialog stays a
                    // manageable size.
                    SYLATRO.Utilities.DetailMessageBox dmb = new SYLATRO.Utilities.DetailMessageBox(str, (e.Message.Length > 1024) ? e.Message.Substring(0, 1024) : e.Message, this.Text, this.Icon);
                    dmb.Owner = this;
                    dmb.ShowDialog();
                    Application.DoEvents();
                    return ACCT_STATUS_UNKNOWN_ERROR;
                }

                this.Cursor = Cursors.Default;
                Application.DoEvents();

                // Label server status codes are mapped to the wizard's ACCT_STATUS values. Any
                // nonzero code not listed below, or a failed account information call, gives
                // ACCT_STATUS_UNKNOWN_ERROR with a generic message.
                if (e1.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.RequestedPassPhraseChange)
                {
                    return ACCT_STATUS_PASSPHRASE_RESET_REQUIRED;
                }
                else if ((e1.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.RequestedPassPhraseReset) || (e1.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.AccountClosedByAdmin) || (e1.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.AccountSuspendedMultiFailedLogins))
                {
                    if (System.Windows.Forms.DialogResult.Yes == MessageBox.Show("This account has been suspended due to multiple login attempts with an incorrect Pass Phrase." + Environment.NewLine + Environment.NewLine + "Would you like to reset the Pass Phrase? You will then be prompted to enter a new Pass Phrase.", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        if (DoPassPhraseReset())
                        {
                            // The recursive run reads PostageAccount.PassPhrase, which
                            // DoPassPhraseReset has just replaced. PassPhraseTB still shows the
                            // old text.
                            return CheckAccountStatus();
                        }
                        else
                        {
                            Application.DoEvents();

                            PassPhraseTB.SelectAll();
                            PassPhraseTB.Focus();
                            return ACCT_STATUS_BAD_PASSPHRASE;
                        }
                    }
                    else
                    {
                        Application.DoEvents();

                        PassPhraseTB.SelectAll();
                        PassPhraseTB.Focus();
                        return ACCT_STATUS_BAD_PASSPHRASE;
                    }
                }
                else if ((e1.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.AccountClosed) || (e1.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.AccountClosedSelfRequested))
                {
                    MessageBox.Show("This account is closed. Please contact Quatalix technical support for more information.  \n\nPhone: (555) 555-0100 ext. 130\nEmail: support@postagehelp.example", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Application.DoEvents();

                    return ACCT_STATUS_CLOSED;
                }
                else if ((e1.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.DatabaseConnectError) || (e1.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.GeneralFailedProcess) || (e1.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.DatabaseUpdateError))
                {
                    string str = "Postage server error. Please contact Quatalix technical support for more information. Phone: (555) 555-0100 ext. 130. Email: support@postagehelp.example.";
                    MessageBox.Show(str, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Application.DoEvents();
                    return ACCT_STATUS_UNKNOWN_ERROR;
                }
                else if (e1.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.SerialNumberInvalid)
                {
                    MessageBox.Show("The account number is invalid. Please contact Quatalix technical support for more information.  \n\nPhone: (555) 555-0100 ext. 130\nEmail: support@postagehelp.example", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Application.DoEvents();
                    
                    return ACCT_STATUS_BAD_ACCT_NUMBER;
                }
                else if (e1.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.AccountInactive)
                {
                    string str = "This account is not active. Please contact Quatalix technical support for more information. " + Environment.NewLine + Environment.NewLine + "Phone: (555) 555-0100 ext. 130" + Environment.NewLine + "Email: support@postagehelp.example";
                    MessageBox.Show(str, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Application.DoEvents();
                    // SUSPENDED has no branch of its own in wizard1_BeforeSwitchPages, so this
                    // leads to the failure finish page.
                    return ACCT_STATUS_SUSPENDED;
                }
                else if (e1.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.ServerBusy)
                {
                    string str = "The account is busy. Please contact Quatalix technical support for more information.  \n\nPhone: (555) 555-0100 ext. 130\nEmail: support@postagehelp.example";
                    MessageBox.Show(str, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Application.DoEvents();
                    return ACCT_STATUS_UNKNOWN_ERROR;
                }
                else if (e1.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.PassPhraseInvalid)
                {
                    MessageBox.Show("The Pass Phrase is incorrect.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Application.DoEvents();

                    PassPhraseTB.SelectAll();
                    PassPhraseTB.Focus();
                    return ACCT_STATUS_BAD_PASSPHRASE;
                }
                else if ((e1.AccountStatus.Status != (int)QuatalixLabelServer.CGIReturnCodes.Success) || !PostageAccount.StatusOK)
                {
                    MessageBox.Show("An error occurred.  Please contact Quatalix technical support for more information.  \n\nPhone: (555) 555-0100 ext. 130\nEmail: support@postagehelp.example", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Application.DoEvents();
                    return ACCT_STATUS_UNKNOWN_ERROR;
                }
                else
                {
                    // Reached only when both calls returned 0. The account is accepted only
                    // if SoftwareModel starts with "1V" or "1S". Any other model clears StatusOK
                    // and returns ACCT_STATUS_BAD_ACCT_TYPE.
                    if (!((e2.AccountInformation.AdditionalAccountInfo.SoftwareModel.StartsWith("1V")) || (e2.AccountInformation.AdditionalAccountInfo.SoftwareModel.StartsWith("1S"))))
                    {
                        PostageAccount.StatusOK = false;
                        MessageBox.Show("Please check your account setup.  " + this.Text + " requires an Quatalix account for Windows applications.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Application.DoEvents();
                        return ACCT_STATUS_BAD_ACCT_TYPE;
                    }
                    
                    // The third character of Flags picks the main form's account type: 'Y' and 'E'
                    // select the two matching types, and anything else selects
                    // ACCOUNT_TYPE_NOT_DYMO.
                    if ((e2.AccountInformation != null) && (e2.AccountInformation.AdditionalAccountInfo.Flags.Substring(2, 1) == "Y"))
                    {
                        MF.CurrentAccountType = MainForm.ACCOUNT_TYPE_DYMO;
                    }
                    else if ((e2.AccountInformation != null) && (e2.AccountInformation.AdditionalAccountInfo.Flags.Substring(2, 1) == "E"))
                    {
                        MF.CurrentAccountType = MainForm.ACCOUNT_TYPE_DYMO_2D;
                    }
                    else
                    {
                        MF.CurrentAccountType = MainForm.ACCOUNT_TYPE_NOT_DYMO;
                    }
                }
            }
            else
            {
                // With either credential empty no request is made, and the result is the generic
                // error without a message.
                this.Cursor = Cursors.Default;
                Application.DoEvents();
                return ACCT_STATUS_UNKNOWN_ERROR;
            }
            
            this.Cursor = Cursors.Default;
            Application.DoEvents();

            // Reached only after both services succeeded and the software model was accepted.
            return ACCT_STATUS_OK;
        }

        /// <summary>
        /// Authenticates with the current PostageAccount.PassPhrase and asks the label server to
        /// change it to the untrimmed text of NewPassPhraseTB. Returns false after showing the
        /// error detail if the call throws. On success it shows the new pass phrase and returns
        /// true.
        /// </summary>
        private bool DoPassPhraseChange()
        {
            this.Cursor = Cursors.WaitCursor;
            Application.DoEvents();

            QuatalixLabelServer e1 = new QuatalixLabelServer(ServiceUrls.LabelServerUrl);
            e1.AppVersion = MF.AppVersion;
            e1.Proxy = PostageAccount.Proxy;
            e1.AccountNumber = PostageAccount.AccountNumber;
            e1.PassPhrase = PostageAccount.PassPhrase;

            try
            {
                // The old pass phrase is the one last checked: the trimmed text from the account
                // page, or the one a reset set. PostageAccount.PassPhrase is updated only if the
                // call returns without an exception.
                e1.ChangePassPhrase(PostageAccount.PassPhrase, NewPassPhraseTB.Text);
                PostageAccount.PassPhrase = NewPassPhraseTB.Text;
            }
            catch (Exception e)
            {
                this.Cursor = Cursors.Default;

                SYLATRO.Utilities.DetailMessageBox dmb = new SYLATRO.Utilities.DetailMessageBox("Could not change the Pass Phrase.", (e.Message.Length > 1024) ? e.Message.Substring(0, 1024) : e.Message, this.Text, this.Icon);
                dmb.Owner = this;
                dmb.ShowDialog();
                Application.DoEvents();
                return false;
            }

            this.Cursor = Cursors.Default;

            MessageBox.Show("Your Pass Phrase has been changed to:" +
                Environment.NewLine + Environment.NewLine + PostageAccount.PassPhrase + 
                Environment.NewLine + Environment.NewLine + "Be sure to remember your Pass Phrase -- you cannot access your postage account without it.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            Application.DoEvents();

            return true;
        }

        /// <summary>
        /// Opens the reset dialog modally. Only DialogResult.OK copies its NewPassPhrase into
        /// PostageAccount. Any other result returns false and leaves the pass phrase unchanged.
        /// </summary>
        private bool DoPassPhraseReset()
        {
            ResetPassPhraseForm resetPhraseForm = new ResetPassPhraseForm(MF);

            if (DialogResult.OK == resetPhraseForm.ShowDialog())
            {
                PostageAccount.PassPhrase = resetPhraseForm.NewPassPhrase;
                // Repaints the wizard behind the closed reset dialog before the next message box
                // appears.
                this.Refresh();
                this.Cursor = Cursors.Default;
                MessageBox.Show("Your Pass Phrase has been changed to:" +
                    Environment.NewLine + Environment.NewLine + PostageAccount.PassPhrase + 
                    Environment.NewLine + Environment.NewLine + "Be sure to remember your Pass Phrase -- you cannot access your postage account without it.   ", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                Application.DoEvents();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Each visibility box sets the other. Setting Checked raises CheckedChanged only when the
        /// value actually changes, so the echo back from VisiblePassPhraseCB2 stops after one
        /// round. In effect either box toggles masking for all three pass phrase fields.
        /// </summary>
        private void VisiblePassPhraseCB_CheckedChanged(object sender, EventArgs e)
        {
            if (VisiblePassPhraseCB.Checked)
            {
                PassPhraseTB.UseSystemPasswordChar = false;
                VisiblePassPhraseCB2.Checked = true;
            }
            else
            {
                PassPhraseTB.UseSystemPasswordChar = true;
                VisiblePassPhraseCB2.Checked = false;
            }
        }

        private void VisiblePassPhraseCB2_CheckedChanged(object sender, EventArgs e)
        {
            if (VisiblePassPhraseCB2.Checked)
            {
                NewPassPhraseTB.UseSystemPasswordChar = false;
                NewPassPhraseTB2.UseSystemPasswordChar = false;
                VisiblePassPhraseCB.Checked = true;
            }
            else
            {
                NewPassPhraseTB.UseSystemPasswordChar = true;
                NewPassPhraseTB2.UseSystemPasswordChar = true;
                VisiblePassPhraseCB.Checked = false;
            }
        }

        // Prevent alpha characters in the Account Number
        private void AcctNumberTB_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Back)
            {
                e.Handled = false;
            }
            else if ((AcctNumberTB.Text.Length >= 7) && ((AcctNumberTB.SelectedText.Length == 0)))
            {
                e.Handled = true;
            }
            else if ((e.KeyChar < '0') || (e.KeyChar > '9'))
                e.Handled = true;
        }

        private void PassPhraseTB_KeyPress(object sender, KeyPressEventArgs e)
        {
            // At 64 characters with no selection, any key press is swallowed. This matches the
            // 64-character limit that wizard1_BeforeSwitchPages enforces.
            if ((PassPhraseTB.Text.Length >= 64) && (PassPhraseTB.SelectedText.Length == 0))
            {
                e.Handled = true;
            }
        }

        private void NewPassPhraseTB_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((NewPassPhraseTB.Text.Length >= 64) && (NewPassPhraseTB.SelectedText.Length == 0))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Reads the dialog's radio buttons after it closes, whatever its DialogResult. The chosen
        /// mode sets both the public proxy fields and PostageAccount.Proxy, which is what the
        /// service clients actually use.
        /// </summary>
        private void AdvancedButton_Click(object sender, System.EventArgs e)
        {
            AdvancedSettingsForm f = new AdvancedSettingsForm(MF);
            f.ShowDialog();

            if (f.UseProxyServerRB.Checked)
            {
                ProxyUrl = f.ProxyServerTB.Text;
                // The port defaults to 8080 when the text does not parse as an Int32. For example,
                // "3128" gives 3128, while "", "abc" or an overflowing number give 8080.
                int port = 8080;
                try
                {
                    port = Convert.ToInt32(f.ProxyPortTB.Text);
                }
                catch
                {
                    // Note: This catch block left intentionally empty
                }
                ProxyPort = port;
                ProxyUser = f.ProxyUserNameTB.Text;
                ProxyPassword = f.ProxyPasswordTB.Text;

                PostageAccount.Proxy = new WebProxy(ProxyUrl, ProxyPort);
                PostageAccount.Proxy.Credentials = new NetworkCredential(ProxyUser, ProxyPassword);
            }
            else if (f.BypassProxyServerRB.Checked)
            {
                ProxyUrl = "";
                ProxyPort = 0;
                ProxyUser = "";
                ProxyPassword = "";
                PostageAccount.Proxy = null;
            }
            else
            {
                ProxyUrl = "Default";
                ProxyPort = 0;
                ProxyUser = "";
                ProxyPassword = "";
                PostageAccount.Proxy = WebRequest.GetSystemWebProxy();
            }
        }

        /// <summary>
        /// Keeps the two "Remember Pass Phrase" boxes in step. The echo ends after one round
        /// because CheckedChanged fires only on a real change.
        /// </summary>
        private void SavePwdCB_CheckedChanged(object sender, EventArgs e)
        {
            SavePwdCB2.Checked = SavePwdCB.Checked;
        }

        private void SavePwdCB2_CheckedChanged(object sender, EventArgs e)
        {
            SavePwdCB.Checked = SavePwdCB2.Checked;
        }

        private void SheetStampsSetupWizard_Load(object sender, EventArgs e)
        {
        }

        private void SheetStampsSetupWizard_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs on each paint so the layout follows the label widths as actually rendered. The text
        /// box column starts at label11's right edge, and label12 is right-aligned to that same
        /// edge.
        /// </summary>
        private void ChangePassPhrasePage_Paint(object sender, PaintEventArgs e)
        {
            NewPassPhraseTB.Left = label11.Right;
            label12.Left = label11.Right - label12.Width;
            NewPassPhraseTB2.Left = VisiblePassPhraseCB2.Left = SavePwdCB2.Left = NewPassPhraseTB.Left;
        }

        private void AccountPage_Paint(object sender, PaintEventArgs e)
        {
            // With the designer sizes, label4 at X 99 and width 87 has Right 186. So the account
            // box and the controls below it move to X 186, and label5, which is 66 wide, moves to
            // X 120.
            AcctNumberTB.Left = label4.Right;
            label5.Left = label4.Right - label5.Width;
            PassPhraseTB.Left = VisiblePassPhraseCB.Left = SavePwdCB.Left = AcctNumberTB.Left;
        }

        private void PasswordMatchLBL_Click(object sender, EventArgs e)
        {
        }

        private void SheetStampsSetupWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Disposes the designer's component container before the base form cleans up its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The order given to Pages.AddRange (welcome, account, change pass
        /// phrase, finished) is what wizard1_BeforeSwitchPages relies on when it lets the change
        /// page's Next fall through to the finish page.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SheetStampsSetupWizard));
            this.wizard1 = new CristiPotlog.Controls.Wizard();
            this.ChangePassPhrasePage = new CristiPotlog.Controls.WizardPage();
            this.PasswordMatchLBL = new System.Windows.Forms.Label();
            this.SavePwdCB2 = new System.Windows.Forms.CheckBox();
            this.VisiblePassPhraseCB2 = new System.Windows.Forms.CheckBox();
            this.CreateNewPassPhraseLabel = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.NewPassPhraseTB2 = new System.Windows.Forms.TextBox();
            this.NewPassPhraseTB = new System.Windows.Forms.TextBox();
            this.AccountPage = new CristiPotlog.Controls.WizardPage();
            this.ServerEnvironmentCB = new System.Windows.Forms.ComboBox();
            this.AdvancedButton = new System.Windows.Forms.Button();
            this.PassPhraseTB = new System.Windows.Forms.TextBox();
            this.AcctNumberTB = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.SavePwdCB = new System.Windows.Forms.CheckBox();
            this.VisiblePassPhraseCB = new System.Windows.Forms.CheckBox();
            this.AccountPageLabel2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.AccountPageLabel1 = new System.Windows.Forms.Label();
            this.welcomePage = new CristiPotlog.Controls.WizardPage();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.FinishedPage = new CristiPotlog.Controls.WizardPage();
            this.wizard1.SuspendLayout();
            this.ChangePassPhrasePage.SuspendLayout();
            this.AccountPage.SuspendLayout();
            this.welcomePage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // wizard1
            // 
            this.wizard1.AutoSize = true;
            this.wizard1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.wizard1.Controls.Add(this.AccountPage);
            this.wizard1.Controls.Add(this.welcomePage);
            this.wizard1.Controls.Add(this.FinishedPage);
            this.wizard1.Controls.Add(this.ChangePassPhrasePage);
            this.wizard1.HeaderImage = ((System.Drawing.Image)(resources.GetObject("wizard1.HeaderImage")));
            this.wizard1.Location = new System.Drawing.Point(0, 0);
            this.wizard1.Margin = new System.Windows.Forms.Padding(2);
            this.wizard1.Name = "wizard1";
            this.wizard1.Pages.AddRange(new CristiPotlog.Controls.WizardPage[] {
            this.welcomePage,
            this.AccountPage,
            this.ChangePassPhrasePage,
            this.FinishedPage});
            this.wizard1.Size = new System.Drawing.Size(464, 365);
            this.wizard1.TabIndex = 0;
            this.wizard1.WelcomeFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wizard1.WelcomeImage = ((System.Drawing.Image)(resources.GetObject("wizard1.WelcomeImage")));
            this.wizard1.WelcomeTitleFont = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wizard1.BeforeSwitchPages += new CristiPotlog.Controls.Wizard.BeforeSwitchPagesEventHandler(this.wizard1_BeforeSwitchPages);
            this.wizard1.AfterSwitchPages += new CristiPotlog.Controls.Wizard.AfterSwitchPagesEventHandler(this.wizard1_AfterSwitchPages);
            // 
            // ChangePassPhrasePage
            // 
            this.ChangePassPhrasePage.Controls.Add(this.PasswordMatchLBL);
            this.ChangePassPhrasePage.Controls.Add(this.SavePwdCB2);
            this.ChangePassPhrasePage.Controls.Add(this.VisiblePassPhraseCB2);
            this.ChangePassPhrasePage.Controls.Add(this.CreateNewPassPhraseLabel);
            this.ChangePassPhrasePage.Controls.Add(this.label12);
            this.ChangePassPhrasePage.Controls.Add(this.label11);
            this.ChangePassPhrasePage.Controls.Add(this.NewPassPhraseTB2);
            this.ChangePassPhrasePage.Controls.Add(this.NewPassPhraseTB);
            this.ChangePassPhrasePage.Location = new System.Drawing.Point(0, 0);
            this.ChangePassPhrasePage.Margin = new System.Windows.Forms.Padding(2);
            this.ChangePassPhrasePage.Name = "ChangePassPhrasePage";
            this.ChangePassPhrasePage.Size = new System.Drawing.Size(428, 256);
            this.ChangePassPhrasePage.TabIndex = 12;
            this.ChangePassPhrasePage.Title = "Create a New Pass Phrase";
            this.ChangePassPhrasePage.Paint += new System.Windows.Forms.PaintEventHandler(this.ChangePassPhrasePage_Paint);
            // 
            // PasswordMatchLBL
            // 
            this.PasswordMatchLBL.AutoSize = true;
            this.PasswordMatchLBL.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PasswordMatchLBL.ForeColor = System.Drawing.Color.Green;
            this.PasswordMatchLBL.Location = new System.Drawing.Point(324, 231);
            this.PasswordMatchLBL.Name = "PasswordMatchLBL";
            this.PasswordMatchLBL.Size = new System.Drawing.Size(98, 13);
            this.PasswordMatchLBL.TabIndex = 39;
            this.PasswordMatchLBL.Text = "Pass Phrase match";
            this.PasswordMatchLBL.Visible = false;
            this.PasswordMatchLBL.Click += new System.EventHandler(this.PasswordMatchLBL_Click);
            // 
            // SavePwdCB2
            // 
            this.SavePwdCB2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.SavePwdCB2.AutoSize = true;
            this.SavePwdCB2.Location = new System.Drawing.Point(189, 215);
            this.SavePwdCB2.Margin = new System.Windows.Forms.Padding(2);
            this.SavePwdCB2.Name = "SavePwdCB2";
            this.SavePwdCB2.Size = new System.Drawing.Size(139, 17);
            this.SavePwdCB2.TabIndex = 38;
            this.SavePwdCB2.Text = "Remember Pass Phrase";
            this.SavePwdCB2.CheckedChanged += new System.EventHandler(this.SavePwdCB2_CheckedChanged);
            // 
            // VisiblePassPhraseCB2
            // 
            this.VisiblePassPhraseCB2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.VisiblePassPhraseCB2.AutoSize = true;
            this.VisiblePassPhraseCB2.Location = new System.Drawing.Point(189, 195);
            this.VisiblePassPhraseCB2.Margin = new System.Windows.Forms.Padding(2);
            this.VisiblePassPhraseCB2.Name = "VisiblePassPhraseCB2";
            this.VisiblePassPhraseCB2.Size = new System.Drawing.Size(147, 17);
            this.VisiblePassPhraseCB2.TabIndex = 37;
            this.VisiblePassPhraseCB2.Text = "Make Pass Phrase visible";
            this.VisiblePassPhraseCB2.CheckedChanged += new System.EventHandler(this.VisiblePassPhraseCB2_CheckedChanged);
            // 
            // CreateNewPassPhraseLabel
            // 
            this.CreateNewPassPhraseLabel.Location = new System.Drawing.Point(31, 72);
            this.CreateNewPassPhraseLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.CreateNewPassPhraseLabel.Name = "CreateNewPassPhraseLabel";
            this.CreateNewPassPhraseLabel.Size = new System.Drawing.Size(368, 123);
            this.CreateNewPassPhraseLabel.TabIndex = 36;
            // 
            // label12
            // 
            this.label12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(28, 171);
            this.label12.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(158, 13);
            this.label12.TabIndex = 35;
            this.label12.Text = "Re-enter your New Pass Phrase";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label11
            // 
            this.label11.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(42, 149);
            this.label11.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(144, 13);
            this.label11.TabIndex = 34;
            this.label11.Text = "Enter Your New Pass Phrase";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // NewPassPhraseTB2
            // 
            this.NewPassPhraseTB2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.NewPassPhraseTB2.Location = new System.Drawing.Point(189, 167);
            this.NewPassPhraseTB2.Margin = new System.Windows.Forms.Padding(2);
            this.NewPassPhraseTB2.MaxLength = 64;
            this.NewPassPhraseTB2.Name = "NewPassPhraseTB2";
            this.NewPassPhraseTB2.Size = new System.Drawing.Size(133, 20);
            this.NewPassPhraseTB2.TabIndex = 33;
            this.NewPassPhraseTB2.UseSystemPasswordChar = true;
            this.NewPassPhraseTB2.TextChanged += new System.EventHandler(this.NewPassPhraseTB_TextChanged);
            // 
            // NewPassPhraseTB
            // 
            this.NewPassPhraseTB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.NewPassPhraseTB.Location = new System.Drawing.Point(189, 145);
            this.NewPassPhraseTB.Margin = new System.Windows.Forms.Padding(2);
            this.NewPassPhraseTB.MaxLength = 64;
            this.NewPassPhraseTB.Name = "NewPassPhraseTB";
            this.NewPassPhraseTB.Size = new System.Drawing.Size(133, 20);
            this.NewPassPhraseTB.TabIndex = 32;
            this.NewPassPhraseTB.UseSystemPasswordChar = true;
            this.NewPassPhraseTB.TextChanged += new System.EventHandler(this.NewPassPhraseTB_TextChanged);
            this.NewPassPhraseTB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NewPassPhraseTB_KeyPress);
            // 
            // AccountPage
            // 
            this.AccountPage.Controls.Add(this.ServerEnvironmentCB);
            this.AccountPage.Controls.Add(this.AdvancedButton);
            this.AccountPage.Controls.Add(this.PassPhraseTB);
            this.AccountPage.Controls.Add(this.AcctNumberTB);
            this.AccountPage.Controls.Add(this.label4);
            this.AccountPage.Controls.Add(this.label5);
            this.AccountPage.Controls.Add(this.SavePwdCB);
            this.AccountPage.Controls.Add(this.VisiblePassPhraseCB);
            this.AccountPage.Controls.Add(this.AccountPageLabel2);
            this.AccountPage.Controls.Add(this.label1);
            this.AccountPage.Controls.Add(this.AccountPageLabel1);
            this.AccountPage.Location = new System.Drawing.Point(0, 0);
            this.AccountPage.Margin = new System.Windows.Forms.Padding(2);
            this.AccountPage.Name = "AccountPage";
            this.AccountPage.Size = new System.Drawing.Size(464, 317);
            this.AccountPage.TabIndex = 11;
            this.AccountPage.Title = "Quatalix Account";
            this.AccountPage.Paint += new System.Windows.Forms.PaintEventHandler(this.AccountPage_Paint);
            // 
            // ServerEnvironmentCB
            // 
            this.ServerEnvironmentCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ServerEnvironmentCB.FormattingEnabled = true;
            this.ServerEnvironmentCB.Location = new System.Drawing.Point(327, 204);
            this.ServerEnvironmentCB.Name = "ServerEnvironmentCB";
            this.ServerEnvironmentCB.Size = new System.Drawing.Size(134, 21);
            this.ServerEnvironmentCB.TabIndex = 38;
            this.ServerEnvironmentCB.Visible = false;
            this.ServerEnvironmentCB.SelectedIndexChanged += new System.EventHandler(this.ServerEnvironmentCB_SelectedIndexChanged);
            // 
            // AdvancedButton
            // 
            this.AdvancedButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.AdvancedButton.AutoSize = true;
            this.AdvancedButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AdvancedButton.Location = new System.Drawing.Point(384, 272);
            this.AdvancedButton.Margin = new System.Windows.Forms.Padding(2);
            this.AdvancedButton.Name = "AdvancedButton";
            this.AdvancedButton.Size = new System.Drawing.Size(66, 23);
            this.AdvancedButton.TabIndex = 37;
            this.AdvancedButton.Text = "Advanced";
            this.AdvancedButton.Click += new System.EventHandler(this.AdvancedButton_Click);
            // 
            // PassPhraseTB
            // 
            this.PassPhraseTB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.PassPhraseTB.Location = new System.Drawing.Point(189, 226);
            this.PassPhraseTB.Margin = new System.Windows.Forms.Padding(2);
            this.PassPhraseTB.MaxLength = 64;
            this.PassPhraseTB.Name = "PassPhraseTB";
            this.PassPhraseTB.Size = new System.Drawing.Size(133, 20);
            this.PassPhraseTB.TabIndex = 32;
            this.PassPhraseTB.UseSystemPasswordChar = true;
            this.PassPhraseTB.TextChanged += new System.EventHandler(this.PassPhraseTB_TextChanged);
            this.PassPhraseTB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.PassPhraseTB_KeyPress);
            // 
            // AcctNumberTB
            // 
            this.AcctNumberTB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.AcctNumberTB.Location = new System.Drawing.Point(189, 204);
            this.AcctNumberTB.Margin = new System.Windows.Forms.Padding(2);
            this.AcctNumberTB.Name = "AcctNumberTB";
            this.AcctNumberTB.Size = new System.Drawing.Size(133, 20);
            this.AcctNumberTB.TabIndex = 31;
            this.AcctNumberTB.TextChanged += new System.EventHandler(this.AcctNumberTB_TextChanged);
            this.AcctNumberTB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.AcctNumberTB_KeyPress);
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(99, 208);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(87, 13);
            this.label4.TabIndex = 35;
            this.label4.Text = "Account Number";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(120, 230);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(66, 13);
            this.label5.TabIndex = 36;
            this.label5.Text = "Pass Phrase";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SavePwdCB
            // 
            this.SavePwdCB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.SavePwdCB.AutoSize = true;
            this.SavePwdCB.Location = new System.Drawing.Point(189, 276);
            this.SavePwdCB.Margin = new System.Windows.Forms.Padding(2);
            this.SavePwdCB.Name = "SavePwdCB";
            this.SavePwdCB.Size = new System.Drawing.Size(139, 17);
            this.SavePwdCB.TabIndex = 34;
            this.SavePwdCB.Text = "Remember Pass Phrase";
            this.SavePwdCB.CheckedChanged += new System.EventHandler(this.SavePwdCB_CheckedChanged);
            // 
            // VisiblePassPhraseCB
            // 
            this.VisiblePassPhraseCB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.VisiblePassPhraseCB.AutoSize = true;
            this.VisiblePassPhraseCB.Location = new System.Drawing.Point(189, 256);
            this.VisiblePassPhraseCB.Margin = new System.Windows.Forms.Padding(2);
            this.VisiblePassPhraseCB.Name = "VisiblePassPhraseCB";
            this.VisiblePassPhraseCB.Size = new System.Drawing.Size(147, 17);
            this.VisiblePassPhraseCB.TabIndex = 33;
            this.VisiblePassPhraseCB.Text = "Make Pass Phrase visible";
            this.VisiblePassPhraseCB.CheckedChanged += new System.EventHandler(this.VisiblePassPhraseCB_CheckedChanged);
            // 
            // AccountPageLabel2
            // 
            this.AccountPageLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AccountPageLabel2.Location = new System.Drawing.Point(93, 99);
            this.AccountPageLabel2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.AccountPageLabel2.Name = "AccountPageLabel2";
            this.AccountPageLabel2.Size = new System.Drawing.Size(279, 14);
            this.AccountPageLabel2.TabIndex = 29;
            this.AccountPageLabel2.Text = "For new accounts:";
            this.AccountPageLabel2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(93, 117);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(304, 76);
            this.label1.TabIndex = 28;
            this.label1.Text = "Use the Account Number you received in the Welcome email and the Pass Phrase you created during the Quatalix account sign-up process.";
            // 
            // AccountPageLabel1
            // 
            this.AccountPageLabel1.Location = new System.Drawing.Point(93, 76);
            this.AccountPageLabel1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.AccountPageLabel1.Name = "AccountPageLabel1";
            this.AccountPageLabel1.Size = new System.Drawing.Size(304, 23);
            this.AccountPageLabel1.TabIndex = 30;
            this.AccountPageLabel1.Text = "Enter your Account Number and Pass Phrase.";
            // 
            // welcomePage
            // 
            this.welcomePage.Controls.Add(this.pictureBox2);
            this.welcomePage.Description = "Click the Next button to enter your Quatalix account information.";
            this.welcomePage.Location = new System.Drawing.Point(0, 0);
            this.welcomePage.Margin = new System.Windows.Forms.Padding(2);
            this.welcomePage.Name = "welcomePage";
            this.welcomePage.Size = new System.Drawing.Size(464, 317);
            this.welcomePage.Style = CristiPotlog.Controls.WizardPageStyle.Welcome;
            this.welcomePage.TabIndex = 10;
            this.welcomePage.Title = "Welcome to DYMO Printable Postage";
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox2.Location = new System.Drawing.Point(243, 134);
            this.pictureBox2.Margin = new System.Windows.Forms.Padding(2);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(128, 128);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 0;
            this.pictureBox2.TabStop = false;
            // 
            // FinishedPage
            // 
            this.FinishedPage.Description = "Click the OK button to start printing postage!";
            this.FinishedPage.Location = new System.Drawing.Point(0, 0);
            this.FinishedPage.Margin = new System.Windows.Forms.Padding(2);
            this.FinishedPage.Name = "FinishedPage";
            this.FinishedPage.Size = new System.Drawing.Size(428, 256);
            this.FinishedPage.Style = CristiPotlog.Controls.WizardPageStyle.Finish;
            this.FinishedPage.TabIndex = 14;
            this.FinishedPage.Title = "Finished!";
            // 
            // SheetStampsSetupWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(464, 365);
            this.Controls.Add(this.wizard1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SheetStampsSetupWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Quatalix";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SheetStampsSetupWizard_FormClosing);
            this.Load += new System.EventHandler(this.SheetStampsSetupWizard_Load);
            this.Resize += new System.EventHandler(this.SheetStampsSetupWizard_Resize);
            this.wizard1.ResumeLayout(false);
            this.ChangePassPhrasePage.ResumeLayout(false);
            this.ChangePassPhrasePage.PerformLayout();
            this.AccountPage.ResumeLayout(false);
            this.AccountPage.PerformLayout();
            this.welcomePage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
