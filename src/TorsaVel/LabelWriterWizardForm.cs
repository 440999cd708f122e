/*
 * Runs a setup wizard that signs a postage account in, makes the user change the pass phrase when
 * the server asks for it, picks a label printer and prints one test stamp. Every page change goes
 * through wizard1_BeforeSwitchPages; leaving the account page calls CheckAccountStatus, which
 * queries the label server and the account information service, fills PostageAccount and sets the
 * owner form's account type, and its result code picks the next page. BuildPrinterList then
 * filters installed printers by driver name using that account type and the upgrade flag, so it
 * must run after a successful check. TestPrint fetches a stamp image from the stamp service into
 * stampImages, which the print-page handler draws and counts. The proxy dialog and the server
 * environment combo box change which proxy and which service URLs those calls use.
 */
namespace TorsaVel
{
    using CristiPotlog.Controls;
    using Microsoft.Win32;
    using SYLATRO.Utilities;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Printing;
    using System.IO;
    using System.Net;
    using System.Runtime.ExceptionServices;
    using System.Security.Principal;
    using System.Text;
    using System.Windows.Forms;
    using System.Collections.Generic;

    //**********************************************************************
    /// <summary>
    /// Provides wizard for setting up a LabelWriter. 
    /// </summary>
    //**********************************************************************
    public class LabelWriterWizardForm : Form
    {

        //--------------------------------------------------------------------------
        //--------------------------------------------------------------------------
		private const int ACCT_STATUS_OK		            = 1;
		/// <summary>
		/// Result codes of CheckAccountStatus, with the OK value above. wizard1_BeforeSwitchPages
		/// branches on OK, PASSPHRASE_RESET_REQUIRED, BAD_PASSPHRASE and BAD_ACCT_NUMBER, and sends
		/// every other value to the finish page retitled as a failure.
		/// </summary>
		private const int ACCT_STATUS_PASSPHRASE_RESET_REQUIRED	    = 2;
		private const int ACCT_STATUS_CLOSED			    = 3;
		private const int ACCT_STATUS_SUSPENDED			    = 4;
		private const int ACCT_STATUS_SUSPENDED_MULTIPLE_LOGINS	    = 5;
		private const int ACCT_STATUS_BAD_PASSPHRASE		    = 6;
		private const int ACCT_STATUS_UNKNOWN_ERROR		    = 7;
		private const int ACCT_STATUS_BAD_ACCT_TYPE		    = 8;
		private const int ACCT_STATUS_BAD_ACCT_NUMBER		    = 9;

        /// <summary>
        /// Wizard control holding all seven pages; the switch handlers redirect by each page's
        /// index in its Pages collection.
        /// </summary>
        private Wizard wizard1;
        /// <summary>
        /// Writable settings subkey under the current user, opened or created in the constructor;
        /// read for the saved server environment and the saved label roll.
        /// </summary>
        private Microsoft.Win32.RegistryKey sk;
        /// <summary>
        /// Current-user registry root, kept so TestPrint can open the Printers subkey apart from
        /// sk.
        /// </summary>
        private Microsoft.Win32.RegistryKey rk;
        /// <summary>
        /// Service endpoints for every network call. It is replaced by a new default instance or
        /// reloaded from an XML file when the server environment changes, and each call reads it at
        /// that moment.
        /// </summary>
        public  ServiceURLs.ServiceUrlsClass ServiceUrls = new ServiceURLs.ServiceUrlsClass();
        /// <summary>
        /// Account data shared by the wizard steps: credentials copied from the account page,
        /// server results from CheckAccountStatus, and the proxy used by the account and pass
        /// phrase calls.
        /// </summary>
        public  PostageAccountClass PostageAccount = new PostageAccountClass();
        /// <summary>
        /// True when the selected printer's driver name contains the model text tested in
        /// PrintersCBox_SelectedValueChanged; it is set again on every printer selection.
        /// </summary>
        private bool bPrinterLW4XL;
        /// <summary>
        /// Folder of server environment files under the user's roaming application data; the
        /// constructor creates it if absent.
        /// </summary>
        private string serverEnvironmentFolder;
        /// <summary>
        /// Proxy mode read by GetWebProxy: "Default" uses the system proxy, an empty string uses
        /// none, and any other text is a host used with ProxyPort and the credentials below.
        /// </summary>
        public  string ProxyUrl = "Default";
        public  int    ProxyPort;
        public  string ProxyUser = string.Empty;
        public  string ProxyPassword = string.Empty;
        /// <summary>
        /// Stamp images fetched by TestPrint. The print-page handler draws the image at
        /// PrintedLabelIndex and then advances the index, and TestPrint treats an index still at 0
        /// as a refused print.
        /// </summary>
        private LabelImageSet stampImages;
        private bool bCreditCardResetDone;
        /// <summary>
        /// Set once Test Print is clicked; wizard1_AfterSwitchPages enables Next on the test page
        /// only while it is true.
        /// </summary>
        private bool bTestPrinted;
        /// <summary>
        /// Owner form. It supplies the title, icon and app version, receives the account type from
        /// CheckAccountStatus and hands that type to BuildPrinterList.
        /// </summary>
        private MainForm MF;

        /// <summary>
        /// Bold Arial fonts at fixed point sizes, created in the constructor.
        /// </summary>
        private System.Drawing.Font FontArial14Bold;
        private System.Drawing.Font FontArial10Bold;
        private System.Drawing.Font FontArial8Bold;
        private System.Drawing.Font FontArial5Bold;

        private WizardPage SelectPrinterPage;
        private Label label2;
        private Label label3;
        /// <summary>
        /// Bound by BuildPrinterList to the matching printers, showing each printer name and
        /// holding its driver name as the value.
        /// </summary>
        public ComboBox PrintersCBox;
        /// <summary>
        /// Holds the two roll names; it is shown only when PrintersCBox_SelectedValueChanged
        /// matches the selected driver name.
        /// </summary>
        public ComboBox TrayCBox;
        private WizardPage TestPrintPage;
        private Button TestPrintButton;
        private WizardPage FinishedPage;
        private WizardPage WelcomePage;
        private WizardPage AccountPage;
        private Label AccountPageLabel1;
        private TextBox PassPhraseTB;
        private TextBox AcctNumberTB;
        private Label label4;
        private Label label5;
        public CheckBox SavePwdCB;
        public CheckBox VisiblePassPhraseCB;
        private Label label8;
        private Label label9;
        private Button LwHelpButton;
        private Label label10;
        private Button AdvancedButton;
        private ToolTip toolTip1;
        private WizardPage ChangePassPhrasePage;
        private Label label12;
        private Label label11;
        private TextBox NewPassPhraseTB2;
        private TextBox NewPassPhraseTB;
        private WizardPage NoPrinterPage;
        private Label label13;
        public CheckBox SavePwdCB2;
        public CheckBox VisiblePassPhraseCB2;
        private Label CreateNewPassPhraseLabel;
        private Label AccountPageLabel2;
        private Label label1;
        private LinkLabel DymoDotComLinkLabel;
        private Label label6;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Shown while the two new pass phrase boxes hold the same trimmed, non-empty text.
        /// </summary>
        private Label PasswordMatchLBL;
        /// <summary>
        /// Hidden unless the environment folder holds files; its selection chooses which service
        /// URLs are loaded.
        /// </summary>
        private ComboBox ServerEnvironmentCB;



        //**********************************************************************
        //**********************************************************************
        public LabelWriterWizardForm(MainForm mf)
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();
            // InitializeComponent has to run before these lines, because every statement below
            // uses controls it builds.
            this.FontArial14Bold = new Font("Arial", 14, FontStyle.Bold);
            this.FontArial10Bold = new Font("Arial", 10, FontStyle.Bold);
            this.FontArial8Bold  = new Font("Arial", 8, FontStyle.Bold);
            this.FontArial5Bold = new Font("Arial", 5, FontStyle.Bold);
            
            // CreateSubKey opens the settings key when it exists and creates it otherwise,
            // returning a writable key, so later GetValue calls also work on first run.
            rk = Microsoft.Win32.Registry.CurrentUser;
			sk = rk.CreateSubKey("Software\\Quatalix\\InstaPostage");

            // Kept so the wizard can read the app title, version and account type from the owner
            // form.
            this.MF = mf;
            this.Icon = mf.Icon;
            this.Text = mf.Text;
            // Selects the first roll so TrayCBox.Text is never empty; TestPrint passes that text
            // as the tray even when the combo box is hidden.
            TrayCBox.SelectedIndex = 0;

            int linkStart;
            // Marks only the site text inside the label as a link and stores that text as link
            // data for the click handler; if the text is absent, no link is added.
            if ((linkStart = this.DymoDotComLinkLabel.Text.IndexOf("www.labelprinter.example")) >= 0)
            {
                this.DymoDotComLinkLabel.Links.Add(linkStart, ("www.labelprinter.example").Length, "www.labelprinter.example");
            }

            // Set in code because the text needs line breaks from Environment.NewLine.
            this.CreateNewPassPhraseLabel.Text = "You must now create a new Pass Phrase." + Environment.NewLine + Environment.NewLine +
                                                    "For your security, we recommend that your Pass Phrase is at least ten characters long. You should include "+
                                                    "more than one word, use at least one uppercase and one lowercase letter, one number, and one non-text character (such as a comma or period). "+
                                                    "Change your Pass Phrase regularly, at least every 90 days." + Environment.NewLine + Environment.NewLine +
                                                    "Remember your Pass Phrase.  You cannot access your account without it.";
            
            // Builds the environments path in two Combine steps and creates the folder, so
            // Directory.GetFiles in ShowHideServerEnvironments never meets a missing folder.
            this.serverEnvironmentFolder = System.IO.Path.Combine(global::System.Environment.GetFolderPath(global::System.Environment.SpecialFolder.ApplicationData), "DYMO Stamps");
            this.serverEnvironmentFolder = System.IO.Path.Combine(serverEnvironmentFolder, "Environments");
            if (!System.IO.Directory.Exists(this.serverEnvironmentFolder))
            {
                System.IO.Directory.CreateDirectory(this.serverEnvironmentFolder);
            }
            // Fills the environment combo box from the folder's files; with no files it stays
            // empty and hidden, and the selection below is skipped.
            this.ShowHideServerEnvironments();
            if (ServerEnvironmentCB.Items.Count > 0)
            {
                // Picks the saved environment name. When that name is not listed, "Dev" is tried,
                // then index 0, which is always "Production". Setting SelectedIndex from -1 raises
                // SelectedIndexChanged, which loads the chosen environment's URLs. Example: no
                // saved value and a file Dev.xml present selects "Dev".
                string env = (string)sk.GetValue("Server Environment", String.Empty);
                int i = this.ServerEnvironmentCB.FindStringExact(env);
                if (i >= 0)
                {
                    ServerEnvironmentCB.SelectedIndex = i;
                }
                else
                {
                    i = this.ServerEnvironmentCB.FindStringExact("Dev");
                    if (i >= 0)
                        ServerEnvironmentCB.SelectedIndex = i;
                    else
                        ServerEnvironmentCB.SelectedIndex = 0;
                }
            }
        }
        //**********************************************************************
        //**********************************************************************

        //**********************************************************************
        //**********************************************************************
        private void BuildPrinterList()
        {
            // Rebuilds the list from installed printers and keeps the earlier choice when the same
            // printer name is still listed. The old text is read first because binding a new list
            // changes the selection.
            string sOldPrinterName = this.PrintersCBox.Text;

            string sDriverName = string.Empty;
            ArrayList printerArrayList = new ArrayList();
            PrinterSettings ps = new PrinterSettings();
            PrinterSettings.StringCollection printers = PrinterSettings.InstalledPrinters;
            foreach (string printer in printers)
            {
                // Each installed printer's driver name is looked up from the registry; the printer
                // name alone does not decide the match.
                sDriverName = PrinterHelper.PrinterAttributeHelper.GetDriverNameFromRegistry(printer);
                // For the two printer-specific account types, only the listed driver names are
                // accepted. The first name is compared case-sensitively and the rest ignore case.
                // Two of the models are accepted only when the upgrade flag set by
                // CheckAccountStatus is true.
                if (MF.CurrentAccountType == MainForm.ACCOUNT_TYPE_DYMO ||
                    MF.CurrentAccountType == MainForm.ACCOUNT_TYPE_DYMO_2D)
                {
                    if(  (sDriverName.Equals("DYMO LabelWriter 4XL" )) 
                       || (string.Equals(sDriverName,"DYMO LabelWriter 400 Turbo",StringComparison.CurrentCultureIgnoreCase))
                       || (string.Equals(sDriverName,"DYMO LabelWriter 400",StringComparison.CurrentCultureIgnoreCase)               && PostageAccount.TorsaVelLW400Upgrade )
                       || (string.Equals(sDriverName,"DYMO LabelWriter 450",StringComparison.CurrentCultureIgnoreCase)               && PostageAccount.TorsaVelLW400Upgrade )
                       || (string.Equals(sDriverName,"DYMO LabelWriter 450 Turbo",StringComparison.CurrentCultureIgnoreCase))
                       || (string.Equals(sDriverName,"DYMO LabelWriter 450 Twin Turbo",StringComparison.CurrentCultureIgnoreCase))
                       || (string.Equals(sDriverName,"DYMO LabelWriter 450 DUO Label",StringComparison.CurrentCultureIgnoreCase))
                       || (string.Equals(sDriverName,"DYMO LabelWriter Twin Turbo",StringComparison.CurrentCultureIgnoreCase))
                       || (string.Equals(sDriverName,"DYMO LabelWriter DUO Label",StringComparison.CurrentCultureIgnoreCase))
                       || (string.Equals(sDriverName,"DYMO LabelWriter Wireless",StringComparison.CurrentCultureIgnoreCase))
                     )
                    {
                        printerArrayList.Add(new DymoPrinter(printer, sDriverName));
                    }
                }
                else
                {
                    // Any other account type accepts every driver whose lower-cased name contains
                    // the brand text, except names containing "duo tape".
                    if (sDriverName.ToLower().IndexOf("dymo") >= 0)
                    {
                        if (sDriverName.ToLower().IndexOf("duo tape") < 0)
                        {
                            printerArrayList.Add(new DymoPrinter(printer, sDriverName));
                        }
                    }
                }
            }
            // The list is bound only when something matched; callers then read Items.Count to
            // choose between the printer page and the no-printer page.
            if (printerArrayList.Count > 0)
            {
                // DisplayMember and ValueMember name properties of the bound items, so the combo
                // box text is the printer name that TestPrint sends to the print system.
                this.PrintersCBox.DataSource = printerArrayList;
                this.PrintersCBox.DisplayMember = "PrinterName";
                this.PrintersCBox.ValueMember = "DriverName";
                // Restores the old selection by exact name; an empty old name, or one no longer
                // installed, selects the first printer. Setting SelectedIndex runs
                // PrintersCBox_SelectedValueChanged, which updates the tray controls and the model
                // flag.
                if (sOldPrinterName.Length > 0)
                {
                    int i = this.PrintersCBox.FindStringExact(sOldPrinterName);
                    if (i >= 0)
                    {
                        PrintersCBox.SelectedIndex = i;
                    }
                    else
                    {
                        PrintersCBox.SelectedIndex = 0;
                    }
                }
                else
                {
                    PrintersCBox.SelectedIndex = 0;
                }
            }
        }
        //**********************************************************************
        //**********************************************************************

        //**********************************************************************
        //**********************************************************************
        public IWebProxy GetWebProxy()
        {
            // Builds the stamp service proxy from ProxyUrl. Example: a host name with ProxyPort
            // 3128 gives a WebProxy for that host and port, with a NetworkCredential made from
            // ProxyUser and ProxyPassword even when both are empty.
            IWebProxy p = null;
            try
            {
                if (ProxyUrl.Length == 0)
                {
                    p = null;
                }
                else if (ProxyUrl == "Default")
                {
                    // The system proxy follows the user's Windows proxy settings.
                    p = WebRequest.GetSystemWebProxy();
                }
                else
                {
                    p = new WebProxy(ProxyUrl, ProxyPort);
                    p.Credentials = new NetworkCredential(ProxyUser, ProxyPassword);
                }
            }
            catch (Exception ex)
            {
                // On failure a dialog shows the message, cut to 1024 characters, and the method
                // returns whatever p held, which is null when the WebProxy constructor threw.
                DetailMessageBox dlg = new DetailMessageBox("Could not read proxy server settings.", ex.Message.Length > 1024 ? ex.Message.Substring(0, 1024) : ex.Message, this.Text, this.Icon);
                dlg.Owner = this;
                dlg.ShowDialog();
            }
            return p;
        }
        //**********************************************************************
        //**********************************************************************
        private string EncryptDecrypt(string text, string key)
        {
            // XORs each character with the key character at the same index modulo the key length,
            // so a 3-character key is reused: text index 4 uses key[1]. Empty text or an empty key
            // returns the text unchanged.
            if (text.Length == 0 || key.Length == 0)
                return text;
            char[] abuffer = new char[text.Length];
            for (var i = 0; i < abuffer.Length; i++)
            {
                abuffer[i] = (char)(text[i] ^ key[i % key.Length]);
                // A character equal to its key character would XOR to 0, so it is kept as is. A
                // second pass with the same key XORs it to 0 again and keeps it, so running the
                // method twice restores such characters too.
                if (abuffer[i] == 0)
                { //We do not want 0 which is a string terminator since it will truncate the string
                    abuffer[i] = text[i]; //Just use the original character, don't XOR
                }
            }
            return new string(abuffer);
        }
        //**********************************************************************
        //**********************************************************************

        private void PrintersCBox_SelectedValueChanged(object sender, EventArgs e)
        {
            // Wired to SelectedIndexChanged, so it also runs when BuildPrinterList sets the index;
            // the count check skips an empty list.
            if (this.PrintersCBox.Items.Count > 0)
            {
                // The selected item is the bound printer object; its driver name decides the tray
                // controls and the model flag, and both tests are case-sensitive.
                DymoPrinter dp = (DymoPrinter)this.PrintersCBox.SelectedItem;
                // Drivers whose name contains this text get the roll selector, preset to the roll
                // saved in the settings key, or "Left Roll" by default. A saved name that matches
                // neither item leaves the current roll selected.
                if (dp.DriverName.IndexOf("Twin Turbo") > -1)
                {
                    this.TrayCBox.Visible = true;
                    this.label3.Visible = true;
                    string sSavedTray = (string)sk.GetValue("DYMO Twin Turbo Tray", "Left Roll");
                    int i = this.TrayCBox.FindStringExact(sSavedTray);
                    if (i > -1)
                        this.TrayCBox.SelectedIndex = i;
                }
                else
                {
                    this.TrayCBox.Visible = false;
                    this.label3.Visible = false;
                }
                // Sets the model flag from the same driver name on every selection, so switching
                // to another printer clears it.
                if (dp.DriverName.IndexOf("4XL") > -1)
                    this.bPrinterLW4XL = true;
                else
                    this.bPrinterLW4XL = false;

            }
        }

        //**********************************************************************
        //**********************************************************************

        //**********************************************************************
        //--------------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // The designer container, which owns the tool tip, is disposed only on an explicit
            // Dispose and not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        //--------------------------------------------------------------------------

        #region Windows Form Designer generated code
        //--------------------------------------------------------------------------
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LabelWriterWizardForm));
            this.wizard1 = new CristiPotlog.Controls.Wizard();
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
            this.WelcomePage = new CristiPotlog.Controls.WizardPage();
            this.FinishedPage = new CristiPotlog.Controls.WizardPage();
            this.TestPrintPage = new CristiPotlog.Controls.WizardPage();
            this.label8 = new System.Windows.Forms.Label();
            this.TestPrintButton = new System.Windows.Forms.Button();
            this.LwHelpButton = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.SelectPrinterPage = new CristiPotlog.Controls.WizardPage();
            this.label9 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.PrintersCBox = new System.Windows.Forms.ComboBox();
            this.TrayCBox = new System.Windows.Forms.ComboBox();
            this.NoPrinterPage = new CristiPotlog.Controls.WizardPage();
            this.DymoDotComLinkLabel = new System.Windows.Forms.LinkLabel();
            this.label6 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.ChangePassPhrasePage = new CristiPotlog.Controls.WizardPage();
            this.PasswordMatchLBL = new System.Windows.Forms.Label();
            this.SavePwdCB2 = new System.Windows.Forms.CheckBox();
            this.VisiblePassPhraseCB2 = new System.Windows.Forms.CheckBox();
            this.CreateNewPassPhraseLabel = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.NewPassPhraseTB2 = new System.Windows.Forms.TextBox();
            this.NewPassPhraseTB = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.wizard1.SuspendLayout();
            this.AccountPage.SuspendLayout();
            this.TestPrintPage.SuspendLayout();
            this.SelectPrinterPage.SuspendLayout();
            this.NoPrinterPage.SuspendLayout();
            this.ChangePassPhrasePage.SuspendLayout();
            this.SuspendLayout();
            // 
            // wizard1
            // 
            this.wizard1.AutoSize = true;
            this.wizard1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.wizard1.Controls.Add(this.AccountPage);
            this.wizard1.Controls.Add(this.ChangePassPhrasePage);
            this.wizard1.Controls.Add(this.WelcomePage);
            this.wizard1.Controls.Add(this.FinishedPage);
            this.wizard1.Controls.Add(this.TestPrintPage);
            this.wizard1.Controls.Add(this.SelectPrinterPage);
            this.wizard1.Controls.Add(this.NoPrinterPage);
            this.wizard1.HeaderImage = ((System.Drawing.Image)(resources.GetObject("wizard1.HeaderImage")));
            this.wizard1.Location = new System.Drawing.Point(0, 0);
            this.wizard1.Name = "wizard1";
            this.wizard1.Pages.AddRange(new CristiPotlog.Controls.WizardPage[] {
            this.WelcomePage,
            this.AccountPage,
            this.ChangePassPhrasePage,
            this.NoPrinterPage,
            this.SelectPrinterPage,
            this.TestPrintPage,
            this.FinishedPage});
            this.wizard1.Size = new System.Drawing.Size(520, 362);
            this.wizard1.TabIndex = 0;
            this.wizard1.WelcomeImage = ((System.Drawing.Image)(resources.GetObject("wizard1.WelcomeImage")));
            this.wizard1.WelcomeTitleFont = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wizard1.BeforeSwitchPages += new CristiPotlog.Controls.Wizard.BeforeSwitchPagesEventHandler(this.wizard1_BeforeSwitchPages);
            this.wizard1.AfterSwitchPages += new CristiPotlog.Controls.Wizard.AfterSwitchPagesEventHandler(this.wizard1_AfterSwitchPages);
            this.wizard1.Cancel += new System.ComponentModel.CancelEventHandler(this.wizard1_Cancel);
            this.wizard1.Finish += new System.EventHandler(this.wizard1_Finish);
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
            this.AccountPage.Name = "AccountPage";
            this.AccountPage.Size = new System.Drawing.Size(520, 314);
            this.AccountPage.TabIndex = 14;
            this.AccountPage.Title = "DYMO Stamps Account";
            // 
            // ServerEnvironmentCB
            // 
            this.ServerEnvironmentCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ServerEnvironmentCB.FormattingEnabled = true;
            this.ServerEnvironmentCB.Location = new System.Drawing.Point(357, 197);
            this.ServerEnvironmentCB.Name = "ServerEnvironmentCB";
            this.ServerEnvironmentCB.Size = new System.Drawing.Size(150, 21);
            this.ServerEnvironmentCB.TabIndex = 28;
            this.ServerEnvironmentCB.Visible = false;
            this.ServerEnvironmentCB.SelectedIndexChanged += new System.EventHandler(this.ServerEnvironmentCB_SelectedIndexChanged);
            // 
            // AdvancedButton
            // 
            this.AdvancedButton.AutoSize = true;
            this.AdvancedButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AdvancedButton.Location = new System.Drawing.Point(391, 274);
            this.AdvancedButton.Name = "AdvancedButton";
            this.AdvancedButton.Size = new System.Drawing.Size(81, 27);
            this.AdvancedButton.TabIndex = 27;
            this.AdvancedButton.Text = "Advanced";
            this.toolTip1.SetToolTip(this.AdvancedButton, "Enter proxy server settings");
            this.AdvancedButton.Click += new System.EventHandler(this.AdvancedButton_Click);
            // 
            // PassPhraseTB
            // 
            this.PassPhraseTB.Location = new System.Drawing.Point(176, 221);
            this.PassPhraseTB.MaxLength = 64;
            this.PassPhraseTB.Name = "PassPhraseTB";
            this.PassPhraseTB.Size = new System.Drawing.Size(176, 20);
            this.PassPhraseTB.TabIndex = 2;
            this.PassPhraseTB.UseSystemPasswordChar = true;
            this.PassPhraseTB.TextChanged += new System.EventHandler(this.PassPhraseTB_TextChanged);
            this.PassPhraseTB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.PassPhraseTB_KeyPress);
            // 
            // AcctNumberTB
            // 
            this.AcctNumberTB.Location = new System.Drawing.Point(176, 197);
            this.AcctNumberTB.Name = "AcctNumberTB";
            this.AcctNumberTB.Size = new System.Drawing.Size(176, 20);
            this.AcctNumberTB.TabIndex = 1;
            this.AcctNumberTB.TextChanged += new System.EventHandler(this.AcctNumberTB_TextChanged);
            this.AcctNumberTB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.AcctNumberTB_KeyPress);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(27, 197);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(141, 20);
            this.label4.TabIndex = 21;
            this.label4.Text = "Account Number";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(27, 221);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(141, 20);
            this.label5.TabIndex = 22;
            this.label5.Text = "Pass Phrase";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SavePwdCB
            // 
            this.SavePwdCB.AutoSize = true;
            this.SavePwdCB.Location = new System.Drawing.Point(176, 282);
            this.SavePwdCB.Name = "SavePwdCB";
            this.SavePwdCB.Size = new System.Drawing.Size(139, 17);
            this.SavePwdCB.TabIndex = 5;
            this.SavePwdCB.Text = "Remember Pass Phrase";
            this.SavePwdCB.CheckedChanged += new System.EventHandler(this.SavePwdCB_CheckedChanged);
            // 
            // VisiblePassPhraseCB
            // 
            this.VisiblePassPhraseCB.AutoSize = true;
            this.VisiblePassPhraseCB.Location = new System.Drawing.Point(176, 258);
            this.VisiblePassPhraseCB.Name = "VisiblePassPhraseCB";
            this.VisiblePassPhraseCB.Size = new System.Drawing.Size(147, 17);
            this.VisiblePassPhraseCB.TabIndex = 4;
            this.VisiblePassPhraseCB.Text = "Make Pass Phrase visible";
            this.VisiblePassPhraseCB.CheckedChanged += new System.EventHandler(this.VisiblePassPhraseCB_CheckedChanged);
            // 
            // AccountPageLabel2
            // 
            this.AccountPageLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AccountPageLabel2.Location = new System.Drawing.Point(78, 109);
            this.AccountPageLabel2.Name = "AccountPageLabel2";
            this.AccountPageLabel2.Size = new System.Drawing.Size(372, 17);
            this.AccountPageLabel2.TabIndex = 0;
            this.AccountPageLabel2.Text = "For new accounts:";
            this.AccountPageLabel2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(78, 131);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(372, 63);
            this.label1.TabIndex = 0;
            this.label1.Text = "Use the Account Number you received in the Welcome email and the Pass Phrase you " +
    "created during the DYMO Stamps sign-up process.";
            // 
            // AccountPageLabel1
            // 
            this.AccountPageLabel1.Location = new System.Drawing.Point(78, 81);
            this.AccountPageLabel1.Name = "AccountPageLabel1";
            this.AccountPageLabel1.Size = new System.Drawing.Size(372, 28);
            this.AccountPageLabel1.TabIndex = 0;
            this.AccountPageLabel1.Text = "Enter your Account Number and Pass Phrase.";
            // 
            // WelcomePage
            // 
            this.WelcomePage.Description = "Click the Next button to enter your DYMO Stamps account information and set up yo" +
    "ur printer.";
            this.WelcomePage.Location = new System.Drawing.Point(0, 0);
            this.WelcomePage.Name = "WelcomePage";
            this.WelcomePage.Size = new System.Drawing.Size(520, 314);
            this.WelcomePage.Style = CristiPotlog.Controls.WizardPageStyle.Welcome;
            this.WelcomePage.TabIndex = 13;
            this.WelcomePage.Title = "Welcome to DYMO Stamps™";
            // 
            // FinishedPage
            // 
            this.FinishedPage.Description = "Click the OK button to start printing postage!";
            this.FinishedPage.Location = new System.Drawing.Point(0, 0);
            this.FinishedPage.Name = "FinishedPage";
            this.FinishedPage.Size = new System.Drawing.Size(428, 256);
            this.FinishedPage.Style = CristiPotlog.Controls.WizardPageStyle.Finish;
            this.FinishedPage.TabIndex = 12;
            this.FinishedPage.Title = "Finished!";
            // 
            // TestPrintPage
            // 
            this.TestPrintPage.Controls.Add(this.label8);
            this.TestPrintPage.Controls.Add(this.TestPrintButton);
            this.TestPrintPage.Controls.Add(this.LwHelpButton);
            this.TestPrintPage.Controls.Add(this.label10);
            this.TestPrintPage.Location = new System.Drawing.Point(0, 0);
            this.TestPrintPage.Name = "TestPrintPage";
            this.TestPrintPage.Size = new System.Drawing.Size(428, 256);
            this.TestPrintPage.TabIndex = 11;
            this.TestPrintPage.Title = "Test Print";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(74, 70);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(372, 81);
            this.label8.TabIndex = 1;
            this.label8.Text = "Important! To avoid lost postage, print a test stamp before you print actual post" +
    "age.  Click the Test Print button below and make sure that a voided postage labe" +
    "l is printed correctly.";
            // 
            // TestPrintButton
            // 
            this.TestPrintButton.AutoSize = true;
            this.TestPrintButton.Location = new System.Drawing.Point(206, 227);
            this.TestPrintButton.Name = "TestPrintButton";
            this.TestPrintButton.Size = new System.Drawing.Size(107, 32);
            this.TestPrintButton.TabIndex = 9;
            this.TestPrintButton.Text = "Test Print";
            this.TestPrintButton.Click += new System.EventHandler(this.TestPrintButton_Click);
            this.TestPrintButton.Paint += new System.Windows.Forms.PaintEventHandler(this.TestPrintButton_Paint);
            // 
            // LwHelpButton
            // 
            this.LwHelpButton.AutoSize = true;
            this.LwHelpButton.Location = new System.Drawing.Point(135, 269);
            this.LwHelpButton.Name = "LwHelpButton";
            this.LwHelpButton.Size = new System.Drawing.Size(248, 32);
            this.LwHelpButton.TabIndex = 9;
            this.LwHelpButton.Text = "Troubleshoot your DYMO LabelWriter Printer";
            this.LwHelpButton.Click += new System.EventHandler(this.LwHelpButton_Click);
            this.LwHelpButton.Paint += new System.Windows.Forms.PaintEventHandler(this.LwHelpButton_Paint);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(74, 157);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(372, 64);
            this.label10.TabIndex = 1;
            this.label10.Text = "If the label does not print or is printed incorrectly, click the Back button to s" +
    "elect another printer or click the Troubleshoot your DYMO LabelWriter Printer bu" +
    "tton for help.";
            // 
            // SelectPrinterPage
            // 
            this.SelectPrinterPage.Controls.Add(this.label9);
            this.SelectPrinterPage.Controls.Add(this.label2);
            this.SelectPrinterPage.Controls.Add(this.label3);
            this.SelectPrinterPage.Controls.Add(this.PrintersCBox);
            this.SelectPrinterPage.Controls.Add(this.TrayCBox);
            this.SelectPrinterPage.Location = new System.Drawing.Point(0, 0);
            this.SelectPrinterPage.Name = "SelectPrinterPage";
            this.SelectPrinterPage.Size = new System.Drawing.Size(428, 256);
            this.SelectPrinterPage.TabIndex = 10;
            this.SelectPrinterPage.Title = "DYMO LabelWriter Printer Setup";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(56, 92);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(372, 48);
            this.label9.TabIndex = 39;
            this.label9.Text = "Select the DYMO LabelWriter printer you will use to print postage.";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(64, 151);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(109, 23);
            this.label2.TabIndex = 37;
            this.label2.Text = "Printer:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(51, 183);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(122, 23);
            this.label3.TabIndex = 38;
            this.label3.Text = "Label Roll:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label3.Visible = false;
            // 
            // PrintersCBox
            // 
            this.PrintersCBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PrintersCBox.Location = new System.Drawing.Point(176, 152);
            this.PrintersCBox.Name = "PrintersCBox";
            this.PrintersCBox.Size = new System.Drawing.Size(240, 21);
            this.PrintersCBox.TabIndex = 7;
            this.PrintersCBox.SelectedIndexChanged += new System.EventHandler(this.PrintersCBox_SelectedValueChanged);
            // 
            // TrayCBox
            // 
            this.TrayCBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TrayCBox.Items.AddRange(new object[] {
            "Left Roll",
            "Right Roll"});
            this.TrayCBox.Location = new System.Drawing.Point(176, 184);
            this.TrayCBox.Name = "TrayCBox";
            this.TrayCBox.Size = new System.Drawing.Size(121, 21);
            this.TrayCBox.TabIndex = 8;
            this.TrayCBox.Visible = false;
            // 
            // NoPrinterPage
            // 
            this.NoPrinterPage.Controls.Add(this.DymoDotComLinkLabel);
            this.NoPrinterPage.Controls.Add(this.label6);
            this.NoPrinterPage.Controls.Add(this.label13);
            this.NoPrinterPage.Location = new System.Drawing.Point(0, 0);
            this.NoPrinterPage.Name = "NoPrinterPage";
            this.NoPrinterPage.Size = new System.Drawing.Size(428, 256);
            this.NoPrinterPage.TabIndex = 17;
            this.NoPrinterPage.Title = "Printer Not Found";
            // 
            // DymoDotComLinkLabel
            // 
            this.DymoDotComLinkLabel.AutoSize = true;
            this.DymoDotComLinkLabel.Location = new System.Drawing.Point(52, 183);
            this.DymoDotComLinkLabel.Name = "DymoDotComLinkLabel";
            this.DymoDotComLinkLabel.Size = new System.Drawing.Size(340, 13);
            this.DymoDotComLinkLabel.TabIndex = 30;
            this.DymoDotComLinkLabel.TabStop = true;
            this.DymoDotComLinkLabel.Text = "You may purchase a compatible LabelWriter printer at www.labelprinter.example.";
            this.DymoDotComLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.DymoDotComLinkLabel_LinkClicked);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(52, 218);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(372, 28);
            this.label6.TabIndex = 29;
            this.label6.Text = "Click Next to continue.";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(52, 93);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(372, 85);
            this.label13.TabIndex = 29;
            this.label13.Text = resources.GetString("label13.Text");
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
            this.ChangePassPhrasePage.Name = "ChangePassPhrasePage";
            this.ChangePassPhrasePage.Size = new System.Drawing.Size(520, 314);
            this.ChangePassPhrasePage.TabIndex = 16;
            this.ChangePassPhrasePage.Title = "Create a New Pass Phrase";
            // 
            // PasswordMatchLBL
            // 
            this.PasswordMatchLBL.AutoSize = true;
            this.PasswordMatchLBL.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PasswordMatchLBL.ForeColor = System.Drawing.Color.Green;
            this.PasswordMatchLBL.Location = new System.Drawing.Point(378, 236);
            this.PasswordMatchLBL.Name = "PasswordMatchLBL";
            this.PasswordMatchLBL.Size = new System.Drawing.Size(98, 13);
            this.PasswordMatchLBL.TabIndex = 32;
            this.PasswordMatchLBL.Text = "Pass Phrase match";
            this.PasswordMatchLBL.Visible = false;
            // 
            // SavePwdCB2
            // 
            this.SavePwdCB2.AutoSize = true;
            this.SavePwdCB2.Location = new System.Drawing.Point(200, 286);
            this.SavePwdCB2.Name = "SavePwdCB2";
            this.SavePwdCB2.Size = new System.Drawing.Size(139, 17);
            this.SavePwdCB2.TabIndex = 31;
            this.SavePwdCB2.Text = "Remember Pass Phrase";
            this.SavePwdCB2.CheckedChanged += new System.EventHandler(this.SavePwdCB2_CheckedChanged);
            // 
            // VisiblePassPhraseCB2
            // 
            this.VisiblePassPhraseCB2.AutoSize = true;
            this.VisiblePassPhraseCB2.Location = new System.Drawing.Point(200, 262);
            this.VisiblePassPhraseCB2.Name = "VisiblePassPhraseCB2";
            this.VisiblePassPhraseCB2.Size = new System.Drawing.Size(147, 17);
            this.VisiblePassPhraseCB2.TabIndex = 30;
            this.VisiblePassPhraseCB2.Text = "Make Pass Phrase visible";
            this.VisiblePassPhraseCB2.CheckedChanged += new System.EventHandler(this.VisiblePassPhraseCB2_CheckedChanged);
            // 
            // CreateNewPassPhraseLabel
            // 
            this.CreateNewPassPhraseLabel.Location = new System.Drawing.Point(40, 73);
            this.CreateNewPassPhraseLabel.Name = "CreateNewPassPhraseLabel";
            this.CreateNewPassPhraseLabel.Size = new System.Drawing.Size(391, 127);
            this.CreateNewPassPhraseLabel.TabIndex = 29;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(3, 232);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(194, 20);
            this.label12.TabIndex = 27;
            this.label12.Text = "Re-enter your New Pass Phrase";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(3, 208);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(194, 20);
            this.label11.TabIndex = 27;
            this.label11.Text = "Enter Your New Pass Phrase";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // NewPassPhraseTB2
            // 
            this.NewPassPhraseTB2.Location = new System.Drawing.Point(200, 232);
            this.NewPassPhraseTB2.MaxLength = 64;
            this.NewPassPhraseTB2.Name = "NewPassPhraseTB2";
            this.NewPassPhraseTB2.Size = new System.Drawing.Size(176, 20);
            this.NewPassPhraseTB2.TabIndex = 4;
            this.NewPassPhraseTB2.UseSystemPasswordChar = true;
            this.NewPassPhraseTB2.TextChanged += new System.EventHandler(this.NewPassPhraseTB_TextChanged);
            // 
            // NewPassPhraseTB
            // 
            this.NewPassPhraseTB.Location = new System.Drawing.Point(200, 208);
            this.NewPassPhraseTB.MaxLength = 64;
            this.NewPassPhraseTB.Name = "NewPassPhraseTB";
            this.NewPassPhraseTB.Size = new System.Drawing.Size(176, 20);
            this.NewPassPhraseTB.TabIndex = 2;
            this.NewPassPhraseTB.UseSystemPasswordChar = true;
            this.NewPassPhraseTB.TextChanged += new System.EventHandler(this.NewPassPhraseTB_TextChanged);
            // 
            // LabelWriterWizardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(520, 362);
            this.Controls.Add(this.wizard1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LabelWriterWizardForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LabelWriterWizardForm_FormClosing);
            this.Load += new System.EventHandler(this.LabelWriterWizardForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.LabelWriterWizardForm_HelpRequested);
            this.wizard1.ResumeLayout(false);
            this.AccountPage.ResumeLayout(false);
            this.AccountPage.PerformLayout();
            this.TestPrintPage.ResumeLayout(false);
            this.TestPrintPage.PerformLayout();
            this.SelectPrinterPage.ResumeLayout(false);
            this.NoPrinterPage.ResumeLayout(false);
            this.NoPrinterPage.PerformLayout();
            this.ChangePassPhrasePage.ResumeLayout(false);
            this.ChangePassPhrasePage.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void LabelWriterWizardForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Pressing F1 anywhere on the form opens the help page through OpenWebPage.
        /// </summary>
        private void LabelWriterWizardForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
          this.OpenWebPage("http://help.vendor.example/StampsHelp/");
        }
        /// <summary>
        /// Starts the URL through the shell, so the system's default handler for it opens the page;
        /// no arguments and no output redirection are used.
        /// </summary>
        private void OpenWebPage(string url)
        {
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo.FileName = url;
            p.StartInfo.UseShellExecute = true;
            p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
            p.StartInfo.RedirectStandardOutput = false;
            p.StartInfo.Arguments = "";
            try
            {
                // A start failure resets the cursor, which the caller may have set to wait, and
                // shows an error; nothing is thrown to the caller.
                p.Start();
            }
            catch
            {
                this.Cursor = Cursors.Default;
                System.Windows.Forms.MessageBox.Show(
                  "Could not open the requested web page.",
                  this.MF.AppTitle,
                  System.Windows.Forms.MessageBoxButtons.OK,
                  System.Windows.Forms.MessageBoxIcon.Error);
                  System.Windows.Forms.Application.DoEvents();
            }
        }


        //**********************************************************************
        //**********************************************************************
        private void wizard1_BeforeSwitchPages(object sender, Wizard.BeforeSwitchPagesEventArgs e)
        {
            // Runs before every page change in either direction. Setting e.NewIndex sends the
            // wizard to another page, and e.Cancel keeps the current one.
            int newIndex = e.NewIndex;
            int oldIndex = e.OldIndex;
            WizardPage pageOld = wizard1.Pages[oldIndex];
            WizardPage pageNew = wizard1.Pages[newIndex];
            // Entering the printer page by any path, including Back from the test page, lists the
            // printers again.
            if (pageNew == SelectPrinterPage)
            {
                BuildPrinterList();
            }

            // Leaving the account page runs the account check; Back is disabled on that page, so
            // this is the Next step.
            if (pageOld == AccountPage)
            {
                this.PassPhraseTB.Text = this.PassPhraseTB.Text.Trim();
                // The text is trimmed first, so only the remaining characters count toward the
                // 64-character limit.
                if (PassPhraseTB.Text.Length > 64)
                {
                    System.Windows.Forms.MessageBox.Show(
                      "Please limit the length of the Pass Phrase to 64 characters or less.",
                      this.MF.AppTitle,
                      System.Windows.Forms.MessageBoxButtons.OK,
                      System.Windows.Forms.MessageBoxIcon.Exclamation);
                    
                    e.Cancel = true;
                    return;
                }
                // Copied into the shared account object because CheckAccountStatus and later calls
                // read the credentials from there, not from the text boxes.
                PostageAccount.AccountNumber = AcctNumberTB.Text.Trim();
                PostageAccount.PassPhrase = PassPhraseTB.Text.Trim();
                // Blocks while contacting the servers and may show its own dialogs, including a
                // reset prompt, before returning a code.
                int i = CheckAccountStatus();
                if (i == ACCT_STATUS_OK)
                {
                    // Pass Phrase ok.  We check for printers.
                    this.BuildPrinterList();
                    // Printers are listed right after a good check, since the check has just set
                    // the account type the filter uses.
                    if (PrintersCBox.Items.Count > 0)
                    {
                        e.NewIndex = this.wizard1.Pages.IndexOf(this.SelectPrinterPage);
                    }
                    else
                    {
                        e.NewIndex = this.wizard1.Pages.IndexOf(this.NoPrinterPage);
                    }
                }
                else if (i == ACCT_STATUS_PASSPHRASE_RESET_REQUIRED)
                {
                    // The server asks for a new pass phrase, so the wizard goes to the change page
                    // instead of the printer pages.
                    e.NewIndex = this.wizard1.Pages.IndexOf(this.ChangePassPhrasePage);
                }
                else if (i == ACCT_STATUS_BAD_PASSPHRASE)
                {
                    // A wrong pass phrase keeps the account page open, with its text selected for
                    // retyping.
                    this.PassPhraseTB.SelectAll();
                    this.PassPhraseTB.Focus();
                    e.Cancel = true;
                }
                else if (i == ACCT_STATUS_BAD_ACCT_NUMBER)
                {
                    // An invalid account number keeps the page open, with the number selected.
                    this.AcctNumberTB.SelectAll();
                    this.AcctNumberTB.Focus();
                    e.Cancel = true;
                }
                else
                {
                    // Closed, suspended, wrong-type and unknown-error results end setup: the
                    // finish page is retitled as a failure and shown.
                    this.FinishedPage.Description = "Click OK to close the wizard.";
                    this.FinishedPage.Title = "Setup could not be completed.";
                    e.NewIndex = this.wizard1.Pages.IndexOf(this.FinishedPage);
                }
            }
            else if (pageOld == ChangePassPhrasePage)
            {
                // The text-changed check compares trimmed text. Here the raw text is compared, so
                // empty entries and entries that differ only in surrounding spaces are refused.
                if ((NewPassPhraseTB2.Text != NewPassPhraseTB.Text) || (NewPassPhraseTB.Text.Length == 0) || (NewPassPhraseTB2.Text.Length == 0))
                {
                    // The message box explains the mismatch, and cancelling keeps both entries for
                    // correction.
                    System.Windows.Forms.MessageBox.Show(
                      "Your Pass Phrase entries do not match. Make sure you enter    \nyour Pass Phrase exactly the same in both boxes.  ",
                      this.MF.AppTitle,
                      System.Windows.Forms.MessageBoxButtons.OK,
                      System.Windows.Forms.MessageBoxIcon.Exclamation);
                    e.Cancel = true;
                }
                else if (this.DoPassPhraseChange())
                {
                    this.CheckAccountStatus();
                    this.BuildPrinterList();
                    if (PrintersCBox.Items.Count > 0)
                    {
                        e.NewIndex = this.wizard1.Pages.IndexOf(this.SelectPrinterPage);
                    }
                    else
                    {
                        e.NewIndex = this.wizard1.Pages.IndexOf(this.NoPrinterPage);
                    }
                }
                else
                {
                    // A failed change has already shown its error, so the page stays open for
                    // another try.
                    e.Cancel = true;
                }
            }
            else if (pageOld == NoPrinterPage)
            {
                // With no usable printer, the printer and test pages are skipped.
                e.NewIndex = this.wizard1.Pages.IndexOf(this.FinishedPage);
            }
        }
        //**********************************************************************
        //**********************************************************************

        //**********************************************************************
        //**********************************************************************
        private void wizard1_AfterSwitchPages(object sender, Wizard.AfterSwitchPagesEventArgs e)
        {
            // Sets Back and Next for the page just shown; pages not listed here keep the wizard's
            // own button state.
            WizardPage page = wizard1.Pages[e.NewIndex];
            if (page == AccountPage)
            {
                // Back is turned off. Next follows the same rule as the two text-changed handlers:
                // at least 6 trimmed account characters and a non-empty trimmed pass phrase.
                wizard1.BackEnabled = false;
                this.AcctNumberTB.SelectAll();
                this.AcctNumberTB.Focus();
                if ((AcctNumberTB.Text.Trim().Length >= 6) && (PassPhraseTB.Text.Trim().Length > 0))
                {
                    wizard1.NextEnabled = true;
                }
                else
                {
                    wizard1.NextEnabled = false;
                }
            }
            else if (page == ChangePassPhrasePage)
            {
                wizard1.BackEnabled = false;
                // Next needs both new entries non-empty here; NewPassPhraseTB_TextChanged enforces
                // the match while typing, and the raw comparison runs when the page is left.
                if ((NewPassPhraseTB.Text.Trim().Length > 0) && (this.NewPassPhraseTB2.Text.Trim().Length > 0))
                {
                    wizard1.NextEnabled = true;
                }
                else
                {
                    wizard1.NextEnabled = false;
                }
            }
            else if (page == NoPrinterPage)
            {
                // Back is disabled on the no-printer page, as on the printer page below.
                wizard1.BackEnabled = false;
            }
            else if (page == SelectPrinterPage)
            {
                wizard1.BackEnabled = false;
            }
            else if (page == TestPrintPage)
            {
                // Next opens on the test page only after Test Print has been clicked at least
                // once.
                if (this.bTestPrinted == true)
                {
                    wizard1.NextEnabled = true;
                }
                else
                {
                    wizard1.NextEnabled = false;
                }
            }
        }
        //**********************************************************************
        //**********************************************************************

        //**********************************************************************
        //**********************************************************************
        private void wizard1_Cancel(object sender, CancelEventArgs e)
        {

        }
        //**********************************************************************
        //**********************************************************************

        //**********************************************************************
        //**********************************************************************
        private void wizard1_Finish(object sender, EventArgs e)
        {

        }
        //**********************************************************************
        //**********************************************************************

        private void AcctNumberTB_TextChanged(object sender, EventArgs e)
        {
            // Next needs a trimmed account number of 6 or more characters and a non-empty trimmed
            // pass phrase; typing is capped at 7 digits, so 6 or 7 digits pass. Example: " 12345 "
            // trims to 5 characters and keeps Next off.
            if ((this.AcctNumberTB.Text.Trim().Length >= 6) && (PassPhraseTB.Text.Trim().Length > 0))
            {
                wizard1.NextEnabled = true;
            }
            else
            {
                wizard1.NextEnabled = false;
            }
        }


        /// <summary>
        /// Same rule as the account number handler, so an edit in either box updates Next.
        /// </summary>
        private void PassPhraseTB_TextChanged(object sender, EventArgs e)
        {
            if ((AcctNumberTB.Text.Trim().Length >= 6) && (PassPhraseTB.Text.Trim().Length > 0))
            {
                wizard1.NextEnabled = true;
            }
            else
            {
                wizard1.NextEnabled = false;
            }
        }

        /// <summary>
        /// Wired to both new pass phrase boxes, so an edit in either one re-evaluates the match.
        /// Example: "ab" in the second box against "abc" in the first hides the match label and
        /// disables Next.
        /// </summary>
        private void NewPassPhraseTB_TextChanged(object sender, EventArgs e)
        {
            // Enables Next whenever the trimmed entries are equal and not empty.
            if ((NewPassPhraseTB.Text.Trim().Length > 0) && (this.NewPassPhraseTB.Text.Trim() == this.NewPassPhraseTB2.Text.Trim()))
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


        //**********************************************************************
        //**********************************************************************
        private int CheckAccountStatus()
        {
            // Sets the wait cursor, and DoEvents lets it paint before the blocking server calls.
            this.Cursor = Cursors.WaitCursor;
            Application.DoEvents();
            // Empty credentials return an unknown error without contacting the servers.
            if ((PostageAccount.AccountNumber.Length > 0) &&
                (PostageAccount.PassPhrase.Length > 0))
            {
                // Cleared first so a true value from an earlier check cannot carry over; only a
                // full success sets it again.
                PostageAccount.StatusOK = false;
				// Both clients get the app version, PostageAccount.Proxy (null after a bypass
				// choice in the Advanced dialog) and the credentials. The account information
				// client is built here but called only after the label server succeeds.
				QuatalixLabelServer efs = new QuatalixLabelServer(ServiceUrls.LabelServerUrl);
				efs.AppVersion				= this.MF.AppVersion;
				efs.Proxy					= PostageAccount.Proxy;
				efs.AccountNumber			= PostageAccount.AccountNumber;
				efs.PassPhrase				= PostageAccount.PassPhrase;

                QuatalixAccountInformationService eas = new QuatalixAccountInformationService(ServiceUrls.AccountInformationUrl);
				eas.TrackClientVersion		= false;
				eas.AppVersion				= this.MF.AppVersion;
				eas.Proxy					= PostageAccount.Proxy;
				eas.AccountNumber			= PostageAccount.AccountNumber;
				eas.PassPhrase				= PostageAccount.PassPhrase;
                try
                {
					efs.GetAccountStatus();
                    
					// On success the trimmed reference ID, the balance and the device ID are
					// stored before the second call, so they stay set even if that call then
					// fails.
					if (efs.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.Success)
                    {
                        this.PostageAccount.WebPassword = efs.AccountStatus.CertifiedIntermediary.ReferenceID.Trim();
                        this.PostageAccount.Balance = efs.AccountStatus.CertifiedIntermediary.PostageBalance;
                        this.PostageAccount.DeviceID = efs.AccountStatus.CertifiedIntermediary.DeviceID;
                        eas.GetAccountInformation();
						// A status of 0 from the second call is the only path that sets StatusOK;
						// a non-zero status falls through to the unknown-error branch below. The
						// activity date string becomes the account's current date, which TestPrint
						// uses when rating the test stamp.
						if (eas.AccountInformation.Status == 0)
						{
							this.PostageAccount.StatusOK = true;
							this.PostageAccount.LicenseZip = eas.AccountInformation.AdditionalAccountInfo.LicenseZip;
						    this.PostageAccount.PieceCount = eas.AccountInformation.AdditionalAccountInfo.PieceCount;
						    this.PostageAccount.CreditCardType = eas.AccountInformation.AdditionalAccountInfo.CreditCardType;
						    this.PostageAccount.CurrentDateTime = Convert.ToDateTime(eas.AccountInformation.ActivityDate);
						    this.PostageAccount.TorsaVelLW400Upgrade = eas.AccountInformation.TorsaVelLW400Upgrade;
						}
					}
				}
				catch (Exception ex)
				{
					// Any exception from either call or from the date conversion ends the check
					// with an unknown error, after a detail dialog showing up to 1024 characters
					// of the message.
					this.Cursor = Cursors.Default;
					string sMessage = "An error occurred checking the account status.  Please contact Quatalix technical support for more information." + Environment.NewLine + Environment.NewLine + "Phone: (555) 555-0100 ext. 130" + '\n' + "Email: support@vendor.example";
					DetailMessageBox dlg = new DetailMessageBox(sMessage, ex.Message.Length > 1024 ? ex.Message.Substring(0, 1024) : ex.Message, this.Text, this.Icon);
					dlg.Owner = this;
					dlg.ShowDialog();
					Application.DoEvents();
					return ACCT_STATUS_UNKNOWN_ERROR;
				}
				this.Cursor = Cursors.Default;
				Application.DoEvents();
				// Maps label server status codes to wizard results: 2011 needs a new pass phrase,
				// 2012, 2013 and 12525 offer a reset, 2014 and 2015 mean closed, 12101 a bad
				// account number, 12103 not active, 12507 a wrong pass phrase, and every other
				// non-zero code, or a failed account information call, an unknown error.
				if (efs.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.RequestedPassPhraseChange)
                {
                    return ACCT_STATUS_PASSPHRASE_RESET_REQUIRED;
                }
				else if ((efs.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.RequestedPassPhraseReset) || (efs.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.AccountClosedByAdmin) || (efs.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.AccountSuspendedMultiFailedLogins))
                {
					// The reset, admin-closed and multiple-failure codes all get the same
					// suspension prompt.
					DialogResult dr = MessageBox.Show(
						"This account has been suspended due to multiple login attempts with an incorrect Pass Phrase." + Environment.NewLine + Environment.NewLine +
						"Would you like to reset the Pass Phrase? You will then be prompted to enter a new Pass Phrase.",
						this.Text,
						MessageBoxButtons.YesNo,
						MessageBoxIcon.Question);
					if (dr == DialogResult.Yes)
					{
						// After a completed reset the whole check runs again with the new pass
						// phrase and its result is returned; each further suspension code prompts
						// again.
						if (DoPassPhraseReset() == true)
						{
							return CheckAccountStatus();
						}
						else
						{
							Application.DoEvents();
							this.PassPhraseTB.SelectAll();
							this.PassPhraseTB.Focus();
							// A cancelled reset returns the bad pass phrase code, which keeps the
							// account page open.
							return ACCT_STATUS_BAD_PASSPHRASE;
						}
					}
					else
					{
						Application.DoEvents();
						this.PassPhraseTB.SelectAll();
						this.PassPhraseTB.Focus();
                        return ACCT_STATUS_BAD_PASSPHRASE;
                    }
                }
				else if ((efs.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.AccountClosed) || (efs.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.AccountClosedSelfRequested))
                {
                    // Closed accounts return CLOSED, which sends the wizard to the failure page.
                    System.Windows.Forms.MessageBox.Show(
					  "This account is closed. Please contact Quatalix technical support for more information.  \n\nPhone: (555) 555-0100 ext. 130\nEmail: support@vendor.example",
                      this.Text,
                      System.Windows.Forms.MessageBoxButtons.OK,
                      System.Windows.Forms.MessageBoxIcon.Error);
                    Application.DoEvents();
                    return ACCT_STATUS_CLOSED;
				}
				else if ((efs.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.DatabaseConnectError) || (efs.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.GeneralFailedProcess) || (efs.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.DatabaseUpdateError))
				{
					// Database and general server failures map to an unknown error after a
					// warning.
					string sMessage = "Postage server error. Please contact Quatalix technical support for more information. Phone: (555) 555-0100 ext. 130. Email: support@vendor.example.";
					MessageBox.Show(sMessage, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					Application.DoEvents();
					return ACCT_STATUS_UNKNOWN_ERROR;
				}
				else if (efs.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.SerialNumberInvalid)
				{
					MessageBox.Show(
						"The account number is invalid. Please contact Quatalix technical support for more information.  \n\nPhone: (555) 555-0100 ext. 130\nEmail: support@vendor.example",
						this.Text,
						MessageBoxButtons.OK,
                      	MessageBoxIcon.Error);
					Application.DoEvents();
					return ACCT_STATUS_BAD_ACCT_NUMBER;
				}
				else if (efs.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.AccountInactive)
				{
					string sMessage = "This account is not active. Please contact Quatalix technical support for more information. " + Environment.NewLine + Environment.NewLine + "Phone: (555) 555-0100 ext. 130" + Environment.NewLine + "Email: support@vendor.example";
					MessageBox.Show(sMessage, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					Application.DoEvents();
					// Inactive accounts return SUSPENDED, which BeforeSwitchPages treats like any
					// other failure.
					return ACCT_STATUS_SUSPENDED;
				}
				else if (efs.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.ServerBusy)
				{
					string sMessage = "The account is busy. Please contact Quatalix technical support for more information.  \n\nPhone: (555) 555-0100 ext. 130\nEmail: support@vendor.example";
					MessageBox.Show(sMessage, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					Application.DoEvents();
					return ACCT_STATUS_UNKNOWN_ERROR;
				}
				else if (efs.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.PassPhraseInvalid)
				{
					MessageBox.Show("The Pass Phrase is incorrect.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					Application.DoEvents();
					this.PassPhraseTB.SelectAll();
					this.PassPhraseTB.Focus();
					return ACCT_STATUS_BAD_PASSPHRASE;
				}
				else if ((efs.AccountStatus.Status != (int)QuatalixLabelServer.CGIReturnCodes.Success) || !this.PostageAccount.StatusOK)
				{
					// Reached when the label server reported success but the account information
					// call did not return 0, or for any label server code not handled above.
					MessageBox.Show(
					  "An error occurred.  Please contact Quatalix technical support for more information.  \n\nPhone: (555) 555-0100 ext. 130\nEmail: support@vendor.example",
					  this.Text,
					  MessageBoxButtons.OK,
					  MessageBoxIcon.Warning);
					Application.DoEvents();
					return ACCT_STATUS_UNKNOWN_ERROR;
				}
				else // if Status == 0
				{
					// Reached only when both calls returned 0. The software model must start
					// with "1V" or "1S"; any other value clears StatusOK and stops setup with a
					// bad account type.
					if ((eas.AccountInformation.AdditionalAccountInfo.SoftwareModel.StartsWith("1V")) || (eas.AccountInformation.AdditionalAccountInfo.SoftwareModel.StartsWith("1S")))
					{
					}
					else
					{
                        // StatusOK is cleared because it was set when the second call succeeded.
                        this.PostageAccount.StatusOK = false;
						MessageBox.Show(
							"Please check your account setup.  " + this.Text + " requires an Quatalix account for Windows applications.",
							this.Text,
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
						Application.DoEvents();
						return ACCT_STATUS_BAD_ACCT_TYPE;
					}
					// The third character of the flags string (index 2) picks the account type.
					// 'Y' and 'E' select the two printer-specific types that BuildPrinterList
					// restricts to the listed driver names; anything else selects the general
					// type. Example: flags "NNE" give the second printer-specific type.
					if ((eas.AccountInformation != null) && (eas.AccountInformation.AdditionalAccountInfo.Flags.Substring(2,1) == "Y"))
					{
						MF.CurrentAccountType = MainForm.ACCOUNT_TYPE_DYMO;
					}
					else if ((eas.AccountInformation != null) && (eas.AccountInformation.AdditionalAccountInfo.Flags.Substring(2, 1) == "E"))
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
                this.Cursor = Cursors.Default;
                Application.DoEvents();
                return ACCT_STATUS_UNKNOWN_ERROR;
            }
            // Only the full success path, with an accepted software model and an account type set,
            // reaches here.
            this.Cursor = Cursors.Default;
            Application.DoEvents();
            return ACCT_STATUS_OK;
        }
        //**********************************************************************
        //**********************************************************************

        //**********************************************************************
        //**********************************************************************
        private bool DoPassPhraseChange()
        {
            // Sends the change through the label server client with the current credentials and
            // the account's proxy.
            this.Cursor = Cursors.WaitCursor;
            Application.DoEvents();
            QuatalixLabelServer efs = new QuatalixLabelServer(ServiceUrls.LabelServerUrl);
			efs.AppVersion				= this.MF.AppVersion;
			efs.Proxy					= PostageAccount.Proxy;
			efs.AccountNumber			= PostageAccount.AccountNumber;
			efs.PassPhrase				= PostageAccount.PassPhrase;
			try
			{
				// The old pass phrase is the one last checked: the Account page text, trimmed when
				// that page was left, or the one a reset set.
				efs.ChangePassPhrase(PostageAccount.PassPhrase, this.NewPassPhraseTB.Text);
				// The stored phrase is updated only after the call returns without throwing. It
				// takes the untrimmed text of the first box, which matches the raw equality check
				// made before this call.
				PostageAccount.PassPhrase = this.NewPassPhraseTB.Text;
			}
			catch (Exception ex)
            {
                // Any exception shows its message and returns false, which keeps the change page
                // open.
                this.Cursor = Cursors.Default;
                MessageBox.Show(
                  "Could not change the Pass Phrase. Error: " + ex.Message,
                  this.Text,
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Error);
                Application.DoEvents();
                return false;
            }
            this.Cursor = Cursors.Default;
				// The new pass phrase is shown in the message box in plain text.
				MessageBox.Show(
				  "Your Pass Phrase has been changed to:" + Environment.NewLine + Environment.NewLine +
				  PostageAccount.PassPhrase + Environment.NewLine + Environment.NewLine +
				  "Be sure to remember your Pass Phrase -- you cannot access your postage account without it.",
				  this.Text,
				  MessageBoxButtons.OK,
				  MessageBoxIcon.Information);
            Application.DoEvents();
            return true;
        }
        //**********************************************************************
        //**********************************************************************

        //**********************************************************************
        //**********************************************************************
        private bool DoPassPhraseReset()
        {
            // The reset itself happens in a separate dialog. Only an OK result counts; any other
            // result returns false and leaves the stored phrase unchanged.
            ResetPassPhraseForm frmResetPassPhrase = new ResetPassPhraseForm(this.MF);
            if (frmResetPassPhrase.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The dialog's new phrase replaces the stored one, so the retried check in
                // CheckAccountStatus uses it.
                PostageAccount.PassPhrase = frmResetPassPhrase.NewPassPhrase;
                // Repaints the form after the dialog closes, before the confirmation message
                // appears.
                this.Refresh();
                this.Cursor = Cursors.Default;
                System.Windows.Forms.MessageBox.Show(
                "Your Pass Phrase has been changed to:" + Environment.NewLine + Environment.NewLine +
                PostageAccount.PassPhrase + Environment.NewLine + Environment.NewLine +
                "Be sure to remember your Pass Phrase -- you cannot access your postage account without it.   ",
                this.Text,
                System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Information);
                System.Windows.Forms.Application.DoEvents();
                return true;
            }
            return false;
        }
        //**********************************************************************
        //**********************************************************************

        private void VisiblePassPhraseCB_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the choice into the change page's checkbox. Setting Checked raises
            // CheckedChanged only when the value changes, so the two handlers stop after one round
            // instead of calling each other endlessly.
            if (this.VisiblePassPhraseCB.Checked == true)
            {
                this.PassPhraseTB.UseSystemPasswordChar = false;
                this.VisiblePassPhraseCB2.Checked = true;
            }
            else
            {
                this.PassPhraseTB.UseSystemPasswordChar = true;
                this.VisiblePassPhraseCB2.Checked = false;
            }
        }

        /// <summary>
        /// Shows or hides both new pass phrase boxes and mirrors the choice back to the account
        /// page's checkbox.
        /// </summary>
        private void VisiblePassPhraseCB2_CheckedChanged(object sender, EventArgs e)
        {
            if (this.VisiblePassPhraseCB2.Checked == true)
            {
                this.NewPassPhraseTB.UseSystemPasswordChar = false;
                this.NewPassPhraseTB2.UseSystemPasswordChar = false;
                this.VisiblePassPhraseCB.Checked = true;
            }
            else
            {
                this.NewPassPhraseTB.UseSystemPasswordChar = true;
                this.NewPassPhraseTB2.UseSystemPasswordChar = true;
                this.VisiblePassPhraseCB.Checked = false;
            }
        }

        /// <summary>
        /// Accepts only digits, up to 7 characters, and always lets Backspace through. Example:
        /// with "1234567" typed and nothing selected, an '8' is dropped; with two digits selected,
        /// a typed digit replaces them.
        /// </summary>
        private void AcctNumberTB_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Back)
            {
                e.Handled = false;
                return;
            }
            // The length is measured before the key is applied, so the seventh digit is still
            // accepted and the eighth is not.
            if ((AcctNumberTB.Text.Length >= 7) && (AcctNumberTB.SelectedText.Length == 0))
            {
                e.Handled = true;
                return;
            }
            // Every other character, including letters and spaces, is discarded.
            if ((e.KeyChar < '0') || (e.KeyChar > '9'))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Records that a test print was tried. When a printer name is shown, it prints and then
        /// enables Next whatever TestPrint returns.
        /// </summary>
        private void TestPrintButton_Click(object sender, EventArgs e)
        {
            this.bTestPrinted = true;
            if (this.PrintersCBox.Text.Length > 0)
            {
                TestPrint(this.PrintersCBox.Text, this.TrayCBox.Text);
                this.wizard1.NextEnabled = true;
            }
        }

        /// <summary>
        /// Prints one stamp on the named printer and returns true only when the stamp was fetched
        /// and at least one page was drawn.
        /// </summary>
        private bool TestPrint(string PrinterName, string PaperTray)
        {
            this.Cursor = Cursors.WaitCursor;
            
            System.Drawing.Printing.PrintDocument pd = new PrintDocument();

            // Assigning PrinterName makes the paper size and source lists below come from that
            // printer.
            pd.PrinterSettings.PrinterName = PrinterName;

            // The first paper size whose name starts with this prefix is used; if none does, the
            // printer's default size stays and the page handler refuses to print.
            foreach (System.Drawing.Printing.PaperSize paperSize in pd.PrinterSettings.PaperSizes)
            {
                if (paperSize.PaperName.StartsWith("30334"))
                {
                    pd.DefaultPageSettings.PaperSize = paperSize;
                    break;
                }
            }

            // The source whose name equals the tray text is chosen. There is no break, so the last
            // match wins, and no match leaves the printer's default source.
            foreach (System.Drawing.Printing.PaperSource paperSource in pd.PrinterSettings.PaperSources)
            {
                if (paperSource.SourceName == PaperTray)
                {
                    pd.DefaultPageSettings.PaperSource = paperSource;
                }
            }

            pd.DefaultPageSettings.Landscape = false;
            // Names the print job after the form title.
            pd.DocumentName = this.Text + " (1 stamp)";
            
            // StandardPrintController suppresses the printing status dialog that Windows Forms
            // shows by default.
            pd.PrintController = new StandardPrintController();
            // set StandardPrintController object for the PrintDocument object 

            pd.PrintPage += new PrintPageEventHandler(this._OnPrintRollStampImages);

            // The stamp service takes its proxy from GetWebProxy, which builds it from the form's
            // proxy fields rather than PostageAccount.Proxy; AdvancedButton_Click sets both from
            // the same choice.
            QuatalixStampsService svc = new QuatalixStampsService(this.ServiceUrls.StampApiUrl);
            svc.Proxy = this.GetWebProxy();
            svc.AccountNumber = this.PostageAccount.AccountNumber;
            svc.PassPhrase = this.PostageAccount.PassPhrase;
            svc.ActivationCode = string.Empty;

            stampImages = new LabelImageSet();

            try
            {
                // Requests one stamp for a first-class letter, rated with the account's meter type
                // and the date from the last account check.
                stampImages = svc.GetRollStampsPOST2(new SingleStamp2(new PostageRate(MailService.First, Shape.Letter, 10, string.Empty, PostageAccount.MeterType, this.PostageAccount.CurrentDateTime)), 1, true);
                // A non-empty error message from the service is turned into an exception, so the
                // catch below shows it.
                if (stampImages.ErrorMessage.Length > 0)
                {
                    throw new Exception(stampImages.ErrorMessage);
                }

                // Print calls _OnPrintRollStampImages once per page until it reports no more pages
                // or cancels; exceptions thrown there come out of this call.
                pd.Print();
                // The page handler cancels the job, after saying why, when the paper or margins
                // are wrong: then no label was printed.
                if (stampImages.PrintedLabelIndex == 0)
                {
                    this.Cursor = Cursors.Default;
                    return false;
                }

            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                // Any failure, from the service or from printing, shows up to 1024 characters of
                // its message and returns false.
                DetailMessageBox dlg = new DetailMessageBox("A problem occured while attempting to print.", ex.Message.Length > 1024 ? ex.Message.Substring(0, 1024) : ex.Message, this.Text, this.Icon);
                dlg.Owner = this;
                dlg.ShowDialog();
                return false;
            }
            // Reached only after the stamp was fetched and printed; a failed attempt records
            // nothing. The Printers subkey is opened apart, so sk stays on the settings key.
            using (Microsoft.Win32.RegistryKey printers = rk.CreateSubKey("Software\\Quatalix\\InstaPostage\\Printers"))
                printers.SetValue(PrinterName, "True");
            this.Cursor = Cursors.Default;

				
			return true;

        }

        private void _OnPrintRollStampImages(object sender, PrintPageEventArgs ppea)
        {
            // Small offsets in inches, added to the printable-area origin when the image is
            // placed.
            float PrintableAreaBufferLeft = 0.02f;
            float PrintableAreaBufferTop = 0.15f;

            string errorMessage = "";
            // All three checks run and their messages are joined with line breaks, so the user
            // sees every problem at once.
            if (!(ppea.PageSettings.PaperSize.PaperName.StartsWith("30334")))
            {
                //paperSize does not exist, or is incorrect
                errorMessage = "The paper size could not be set.";
            }

			System.Drawing.Rectangle bounds = ppea.PageBounds;
            // The page bounds are in hundredths of an inch, so the label must be 2.25 by 1.25
            // inches.
            if (!((bounds.Height == 125) && (bounds.Width == 225)))
            {
                if (errorMessage.Length > 0)
                {
                    errorMessage += "\n";
                }
                errorMessage += "The printer bounds are not correct.";
            }

			// Each margin must be exactly 100, in the hundredths of an inch that PageSettings
			// uses.
			if (!((ppea.PageSettings.Margins.Left == 100) &&
				(ppea.PageSettings.Margins.Right == 100) &&
				(ppea.PageSettings.Margins.Bottom == 100) &&
				(ppea.PageSettings.Margins.Top == 100)))
			{
				if (errorMessage.Length > 0)
				{
					errorMessage += "\n";
				}
				errorMessage += "The printer margins are not correct.";
			}

			// Cancelling stops the job before anything is drawn and returns before the index is
			// advanced, so TestPrint sees an index still at 0.
			if (errorMessage.Length > 0)
            {
				MessageBox.Show(
                  errorMessage.Trim() + "   ",
                  MF.AppTitle,
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Error);
				ppea.Cancel = true;
              return;
            }

            Graphics grfx = ppea.Graphics;
            // With inch units, the offsets below and the image size in _DrawLabelImage are all in
            // inches.
            grfx.PageUnit = GraphicsUnit.Inch;

            // Nearest-neighbour scaling copies pixels without blending them.
            grfx.InterpolationMode = InterpolationMode.NearestNeighbor;
            grfx.PixelOffsetMode = PixelOffsetMode.HighQuality;

            // PrintableArea is in hundredths of an inch, so dividing by 100 gives inches. Example:
            // a left edge of 6 gives 0.06, and with the 0.02 buffer the image starts 0.08 inch
            // from the left.
            float marginLeft = (float)(ppea.PageSettings.PrintableArea.Left / 100);
			float marginTop = (float)(ppea.PageSettings.PrintableArea.Top / 100);
			float marginBottom = (float)((ppea.PageSettings.PrintableArea.Bottom - (ppea.PageSettings.PrintableArea.Height)) / 100);

            // Another page is requested while images remain after the current one: with one image
            // and index 0, the test 0 < 0 is false, so exactly one page prints.
            if (stampImages.LabelImages.Count > 0)
            {
                if (stampImages.PrintedLabelIndex < (stampImages.LabelImages.Count - 1))
                    ppea.HasMorePages = true;
                else
                    ppea.HasMorePages = false;
            }
            else
                ppea.HasMorePages = false;
        
            // In landscape the offsets swap axes. After drawing, the index is advanced, so the
            // next page uses the next image and TestPrint sees a non-zero count.
            if (!ppea.PageSettings.Landscape)
            {
                //Normal orientation
                this._DrawLabelImage(grfx, marginLeft + PrintableAreaBufferLeft, marginTop + PrintableAreaBufferTop);
            }
			else
			{
				//Rotated orientation
				this._DrawLabelImage(grfx, marginBottom + PrintableAreaBufferLeft, marginLeft + PrintableAreaBufferTop);
			}

            //go to next page
            stampImages.PrintedLabelIndex += 1;
        }

        /// <summary>
        /// Draws the current image at its physical size: pixels divided by dots per inch give
        /// inches. Example: 675 pixels wide at 300 dpi gives 2.25 inches.
        /// </summary>
        private void _DrawLabelImage(Graphics grfx, float x, float y)
        {
            try
            {
                grfx.DrawImage(
                  stampImages.LabelImages[stampImages.PrintedLabelIndex],
                  new RectangleF(
                  x, y,
                  stampImages.LabelImages[stampImages.PrintedLabelIndex].Width / stampImages.LabelImages[stampImages.PrintedLabelIndex].HorizontalResolution,
                  stampImages.LabelImages[stampImages.PrintedLabelIndex].Height / stampImages.LabelImages[stampImages.PrintedLabelIndex].VerticalResolution));
            }
            catch (Exception ex)
            {
                // Any drawing error is rethrown wrapped; it leaves Print and reaches the catch in
                // TestPrint.
                throw new ApplicationException("Error in DoPage", ex);
            }
        }


        /// <summary>
        /// Opens the printer troubleshooting page under the website URL of the current environment;
        /// the empty catch ignores any error raised while building or opening the address.
        /// </summary>
        private void LwHelpButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.OpenWebPage(this.ServiceUrls.QuatalixWebsiteServerUrl + "/PrintablePostageHelp/Default_CSH.htm#labelwriter_printer_setup_verification.htm");
            }
            catch { }
        }

        /// <summary>
        /// Once 64 characters are present and nothing is selected, further key presses are dropped;
        /// with a selection, the typed key replaces it.
        /// </summary>
        private void PassPhraseTB_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((this.PassPhraseTB.Text.Length >= 64) && (this.PassPhraseTB.SelectedText.Length == 0))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same 64-character rule, for the first new pass phrase box.
        /// </summary>
        private void NewPassPhraseTB_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((this.NewPassPhraseTB.Text.Length >= 64) && (this.NewPassPhraseTB.SelectedText.Length == 0))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Shows the proxy dialog modally, then applies one of three choices both to the fields
        /// GetWebProxy reads and to PostageAccount.Proxy, which the account calls use.
        /// </summary>
        private void AdvancedButton_Click(object sender, EventArgs e)
        {
            AdvancedSettingsForm dlg = new AdvancedSettingsForm(this.MF);
            dlg.ShowDialog();
            if (dlg.UseProxyServerRB.Checked == true)
            {
                this.ProxyUrl = dlg.ProxyServerTB.Text;
                // A port that is not a number, including an empty box, falls back to 8080: "abc"
                // gives 8080, "3128" gives 3128.
                int i = 8080;
                try { i = Convert.ToInt32(dlg.ProxyPortTB.Text); }
                catch { }
                this.ProxyPort = i;
                this.ProxyUser = dlg.ProxyUserNameTB.Text;
                this.ProxyPassword = dlg.ProxyPasswordTB.Text;
                this.PostageAccount.Proxy = new WebProxy(ProxyUrl, ProxyPort);
                this.PostageAccount.Proxy.Credentials = new NetworkCredential(ProxyUser, ProxyPassword);
            }
            else if (dlg.BypassProxyServerRB.Checked == true)
            {
                // Bypass: an empty ProxyUrl makes GetWebProxy return null, and the account proxy
                // is null as well.
                this.ProxyUrl = "";
                this.ProxyPort = 0;
                this.ProxyUser = "";
                this.ProxyPassword = "";
                this.PostageAccount.Proxy = null;
            }
            else
            {
                // Any other choice uses the system proxy for both.
                this.ProxyUrl = "Default";
                this.ProxyPort = 0;
                this.ProxyUser = "";
                this.ProxyPassword = "";
                this.PostageAccount.Proxy = WebRequest.GetSystemWebProxy();
            }
        }

        /// <summary>
        /// Re-centres the button on each paint. Example: page width 428 and button width 248 give a
        /// left edge of 214 - 124 = 90.
        /// </summary>
        private void LwHelpButton_Paint(object sender, PaintEventArgs e)
        {
            this.LwHelpButton.Left = (this.TestPrintPage.ClientRectangle.Width / 2) - (this.LwHelpButton.Width / 2);
        }

        /// <summary>
        /// Same centring: button width 107 gives 214 - 53 = 161, with integer division.
        /// </summary>
        private void TestPrintButton_Paint(object sender, PaintEventArgs e)
        {
            this.TestPrintButton.Left = (this.TestPrintPage.ClientRectangle.Width / 2) - (this.TestPrintButton.Width / 2);
        }

        /// <summary>
        /// Keeps the two Remember checkboxes in step; the other handler fires only if the value
        /// changed, so the pair stops after one round.
        /// </summary>
        private void SavePwdCB_CheckedChanged(object sender, EventArgs e)
        {
            this.SavePwdCB2.Checked = this.SavePwdCB.Checked;
        }

        private void SavePwdCB2_CheckedChanged(object sender, EventArgs e)
        {
            this.SavePwdCB.Checked = this.SavePwdCB2.Checked;
        }

        /// <summary>
        /// The link data was set in the constructor. Only text starting with "www" is started,
        /// through the shell's default handler.
        /// </summary>
        private void DymoDotComLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string target = e.Link.LinkData as string;
            if (target != null)
            {
                if (target.StartsWith("www"))
                {
                    System.Diagnostics.Process.Start(target);
                }
            }
        }

        /// <summary>
        /// Enables Next when both trimmed entries are non-empty and equal in length; it compares
        /// only the lengths, not the characters.
        /// </summary>
        private void NewPassPhraseTB_TextChanged_1(object sender, EventArgs e)
        {
            if ((NewPassPhraseTB.Text.Trim().Length > 0) && 
                (this.NewPassPhraseTB2.Text.Trim().Length > 0) &&
                (this.NewPassPhraseTB.Text.Trim().Length == this.NewPassPhraseTB2.Text.Trim().Length))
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
        /// Each file in the environment folder becomes an item named after its file name with
        /// ".xml" removed, placed after a fixed "Production" entry; "Dev.xml" becomes "Dev". Items
        /// are cleared first so repeated calls do not add duplicates.
        /// </summary>
        private void ShowHideServerEnvironments()
        {
            string[] filePaths = Directory.GetFiles(this.serverEnvironmentFolder);
            if (filePaths.Length > 0)
            {
                ServerEnvironmentCB.Visible = true;
                ServerEnvironmentCB.Items.Clear();
                ServerEnvironmentCB.Items.Add("Production");
                foreach (string XmlPath in filePaths)
                {
                    string fileName = Path.GetFileName(XmlPath);
                    ServerEnvironmentCB.Items.Add(fileName.Replace(".xml",string.Empty));
                }
            }
            else
            {
                ServerEnvironmentCB.Visible = false;
            }
            
        }

        /// <summary>
        /// Loads the URLs from the name plus ".xml" in the environment folder into the current
        /// ServiceUrls object; a missing file leaves the URLs unchanged.
        /// </summary>
        private void LoadServerEnvironment(string serverEnvironmentName)
        {
            string xmlPath = System.IO.Path.Combine(this.serverEnvironmentFolder, serverEnvironmentName + ".xml");
            if (System.IO.File.Exists(xmlPath))
            {
                ServiceUrls.LoadFromXml(xmlPath);
            }
        }

        /// <summary>
        /// "Production" replaces ServiceUrls with a new instance holding its constructor's values;
        /// any other name loads that environment's file.
        /// </summary>
        private void ServerEnvironmentCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.ServerEnvironmentCB.Text == "Production")
            {
                ServiceUrls = new ServiceURLs.ServiceUrlsClass();
            }
            else
            {
                this.LoadServerEnvironment(this.ServerEnvironmentCB.Text);
            }
        }

        private void LabelWriterWizardForm_FormClosing(object sender, FormClosingEventArgs e)
        {

        }
    }
    //**********************************************************************
    //**********************************************************************  
}
