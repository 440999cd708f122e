/*
 * Runs a modal account-preferences dialog. The constructor copies the main form's account values
 * into its own PostageAccount and fills the controls from a per-user registry key. OK validates
 * the fields and calls CheckAccountStatus against the label and account-information services; only
 * when that succeeds does it write the settings back to the registry and close with OK.
 * CheckAccountStatus also drives the pass-phrase change and reset dialogs when the service asks
 * for them, and refreshes the mailing ZIP used by the edit link. The bCanClose flag, shared by OK,
 * the pass-phrase handlers and the Closing handler, keeps the dialog open after a failure. Server
 * environment and proxy choices change ServiceUrls and PostageAccount.Proxy, which the next status
 * check picks up.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Net;
using System.IO;
using Microsoft.Win32;
using System.Threading;

namespace TorsaVel
{
    public class AccountSetupForm : Form
    {
        // Postage Label Types
        private const int SHEETSTAMPS_356_1 = 1;
        private const int TORSAVEL = 2;
        /// <summary>
        /// TORSAVELONLY is the mode value that AccountSetupForm_HelpRequested compares with
        /// mainform.CurrentMode.
        /// </summary>
        private const int TORSAVELONLY = 3;
        private const int SHEETSTAMPS_356_2 = 4;

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox SavePwdCB;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox PassPhraseTB;
        private System.Windows.Forms.TextBox AcctNumberTB;
        private System.Windows.Forms.Button OkButton;
        private CheckBox VisiblePassPhraseCB;
        private Button ClButton;
        /// <summary>
        /// rk is HKEY_CURRENT_USER, so every stored setting is per Windows user. sk1 is reopened
        /// with CreateSubKey each time settings are read or written.
        /// </summary>
        private RegistryKey sk1;
        private RegistryKey rk;
        private Button ChangePassphaseButton;
        private GroupBox groupBox1;
        private GroupBox PostageWarningLimitGB;
        private CheckBox PostageValueWarnCB;
        private ComboBox PostageValueWarnCBox;
        /// <summary>
        /// One-shot close gate: when false, AccountSetupForm_Closing cancels the next close and
        /// sets it back to true. It starts true and is set false by a registry read failure, a
        /// failed check on OK, or a pass-phrase change.
        /// </summary>
        private bool bCanClose;

        /// <summary>
        /// ELS is first built from the main form's label-server URL. CheckAccountStatus later
        /// rebuilds it from this form's ServiceUrls and proxy, and DoPassPhraseChange uses
        /// whichever instance is current at the time.
        /// </summary>
        private QuatalixLabelServer ELS;
        /// <summary>
        /// AIS is built once; CheckAccountStatus only updates its Url, account number and pass
        /// phrase before each use.
        /// </summary>
        private QuatalixAccountInformationService AIS;
        /// <summary>
        /// Starts as a default ServiceUrlsClass. ServerEnvironmentCB_SelectedIndexChanged either
        /// replaces it or reloads it from an environment file. CheckAccountStatus and the edit-ZIP
        /// link read their URLs from it.
        /// </summary>
        public ServiceURLs.ServiceUrlsClass ServiceUrls = new ServiceURLs.ServiceUrlsClass();
        /// <summary>
        /// Working copy of the account. The constructor copies number, pass phrase and mailing ZIP
        /// into it. OK, the pass-phrase flows and CheckAccountStatus then update it, including
        /// balance, device ID, web password and ZIP.
        /// </summary>
        public PostageAccountClass PostageAccount;
        /// <summary>
        /// Folder of environment XML files under the user's roaming application data. Set in the
        /// constructor, then read by ShowHideServerEnvironments and LoadServerEnvironment.
        /// </summary>
        private string serverEnvironmentFolder;
        private string AppTitle;
        private MainForm mainform;
        private Button AdvancedButton;
        private ToolTip toolTip1;
        private GroupBox groupBox2;
        private CheckBox RequireReferenceIdCB;
        private CheckBox EnableReferenceIdCB;
        private Label ReferenceIdHelpLBL;
        private ComboBox ServerEnvironmentCB;
        private Label label3;
        private Label ZIPCodeLBL;
        private LinkLabel EditMailFromZIPlinkLBL;
        private System.ComponentModel.IContainer components;

        public AccountSetupForm(MainForm mf)
        {
            InitializeComponent();
            mainform = mf;

            ReferenceIdHelpLBL.Text = "Use the Reference ID to record postage expenses by projects or departments. You can then use the Account Transactions Report to track expenses by Reference ID.";
            // AppTitle is copied from the main form's caption and is used as the caption of every
            // message box in this form.
            this.Icon = mainform.Icon;

            AppTitle = mf.Text;

            this.bCanClose = true;
            // A new object rather than the main form's own, so edits here stay local until
            // button1_Click assigns this object to mainform.PostageAccount.
            PostageAccount = new PostageAccountClass();
            PostageAccount.AccountNumber = mainform.PostageAccount.AccountNumber;
            PostageAccount.PassPhrase = mainform.PostageAccount.PassPhrase;
            PostageAccount.MailingZip = mainform.PostageAccount.MailingZip;

            // These first instances use the main form's URLs and credentials. CheckAccountStatus
            // replaces ELS and re-points AIS before any status check.
            ELS = new QuatalixLabelServer(mainform.ServiceUrls.LabelServerUrl);
            ELS.AccountNumber = mainform.PostageAccount.AccountNumber;
            ELS.PassPhrase = mainform.PostageAccount.PassPhrase;

            AIS = new QuatalixAccountInformationService(mainform.ServiceUrls.AccountInformationUrl);
            AIS.AccountNumber = mainform.PostageAccount.AccountNumber;
            AIS.PassPhrase = mainform.PostageAccount.PassPhrase;

            rk = Registry.CurrentUser;
            int index = -1;

            try
            {
                // Account No.
                this.AcctNumberTB.Text = this.PostageAccount.AccountNumber;
                this.PassPhraseTB.Text = this.PostageAccount.PassPhrase;

                // Worked example: ZIP 12345 gives the text "12345  Edit", and IndexOf finds "Edit"
                // at 7, so only characters 7 to 10 are clickable. An empty ZIP gives "  Edit" with
                // the link starting at 2.
                this.EditMailFromZIPlinkLBL.Text = this.PostageAccount.MailingZip + "  Edit";
                index = this.EditMailFromZIPlinkLBL.Text.IndexOf("Edit");

                // The link data is the edit-ZIP URL template with $AccountNumber and $Password
                // filled in. The web password is escaped with Uri.EscapeDataString so reserved
                // characters survive in the URL. This reads this form's ServiceUrls as it stands
                // here, before the environment selection below can replace it.
                this.EditMailFromZIPlinkLBL.Links.Add(index, "Edit".Length, ServiceUrls.EditMailFromZipUrl.Replace("$AccountNumber", mf.PostageAccount.AccountNumber).Replace("$Password", Uri.EscapeDataString(mf.PostageAccount.WebPassword)));


                // CreateSubKey opens the key or creates it when missing, so a first run reads the
                // GetValue defaults instead of failing.
                sk1 = rk.CreateSubKey(@"Software\Quatalix\InstaPostage");

                // Save password
                string strSavePwd = (string)sk1.GetValue("Save Password", "False");
                // Compared case-insensitively here. The next two settings are compared with "True"
                // exactly, which matches what bool.ToString writes on OK.
                if (strSavePwd.ToLower() == "true")
                {
                    this.SavePwdCB.Checked = true;
                }

                // Visable password
                string strVisibleWord = (string)sk1.GetValue("Make Pass Phrase Visible", "False");
                if (strVisibleWord == "True")
                {
                    this.VisiblePassPhraseCB.Checked = true;
                }
                // Applied directly because CheckedChanged does not fire when Checked stays false,
                // so the handler would never mask the box in that case.
                if (this.VisiblePassPhraseCB.Checked)
                {
                    this.PassPhraseTB.UseSystemPasswordChar = false;
                }
                else
                {
                    this.PassPhraseTB.UseSystemPasswordChar = true;
                }

                string strPostageValueWarn = (string)sk1.GetValue("Postage Value Warning", "True");
                if (strPostageValueWarn == "True")
                {
                    this.PostageValueWarnCB.Checked = true;
                }

                // The threshold is stored as an integer in cents and maps to the drop-down items:
                // 250 is index 0 "$2.50", 400 is index 1 "$4.00", and so on up to 2500 at index 7
                // "$25.00". A missing value defaults to 400. Any unlisted value, such as 300,
                // selects index 4 "$10.00". OK writes the inverse mapping.
                int iPostageValueWarnThreshold = (int)sk1.GetValue("Postage Value Warning Threshold", 400);
                switch (iPostageValueWarnThreshold)
                {
                    case 250:
                        this.PostageValueWarnCBox.SelectedIndex = 0;
                        break;
                    case 400:
                        this.PostageValueWarnCBox.SelectedIndex = 1;
                        break;
                    case 500:
                        this.PostageValueWarnCBox.SelectedIndex = 2;
                        break;
                    case 750:
                        this.PostageValueWarnCBox.SelectedIndex = 3;
                        break;
                    case 1000:
                        this.PostageValueWarnCBox.SelectedIndex = 4;
                        break;
                    case 1500:
                        this.PostageValueWarnCBox.SelectedIndex = 5;
                        break;
                    case 2000:
                        this.PostageValueWarnCBox.SelectedIndex = 6;
                        break;
                    case 2500:
                        this.PostageValueWarnCBox.SelectedIndex = 7;
                        break;
                    default:
                        this.PostageValueWarnCBox.SelectedIndex = 4;
                        break;
                }

                // Enable is read before Require, so when Enable is true its CheckedChanged handler
                // has already enabled RequireReferenceIdCB before Require is checked.
                string enableReferenceId = (string)sk1.GetValue("Enable Reference ID", "false");
                if (enableReferenceId.ToLower() == "true")
                {
                    this.EnableReferenceIdCB.Checked = true;
                }

                string requireReferenceId = (string)sk1.GetValue("Require Reference ID", "false");
                if (requireReferenceId.ToLower() == "true")
                {
                    this.RequireReferenceIdCB.Checked = true;
                }

                // Environment files live in an Environments subfolder of a fixed folder under
                // roaming application data. Creating the folder here lets Directory.GetFiles in
                // ShowHideServerEnvironments run without a missing-directory error.
                serverEnvironmentFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DYMO Stamps");
                serverEnvironmentFolder = Path.Combine(serverEnvironmentFolder, "Environments");
                if (!Directory.Exists(serverEnvironmentFolder))
                {
                    Directory.CreateDirectory(serverEnvironmentFolder);
                }
                // Must run after the folder exists; it fills the items that the selection below
                // searches.
                ShowHideServerEnvironments();

                // The list has items only when at least one environment file was found. Setting
                // SelectedIndex raises ServerEnvironmentCB_SelectedIndexChanged, which loads the
                // chosen URLs. The order of preference is the saved name, then "Dev", then index
                // 0, which is "Production".
                if (ServerEnvironmentCB.Items.Count > 0)
                {
                    string serverEnvironmentName = (string)sk1.GetValue("Server Environment", String.Empty);

                    index = ServerEnvironmentCB.FindStringExact(serverEnvironmentName);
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
            catch (Exception ex)
            {
                // Any exception above, whether from the registry, folder creation or an unexpected
                // value type, leaves bCanClose false, so the first attempt to close the dialog is
                // cancelled.
                bCanClose = false;
                SYLATRO.Utilities.DetailMessageBox DMB = new SYLATRO.Utilities.DetailMessageBox("Could not read values from Windows registry.", ex.Message, AppTitle, this.Icon);
                DMB.Owner = this;
                DMB.ShowDialog();
            }
        }

        /// <summary>
        /// Rebuilds the list from the folder: "Production" first, then one entry per file with
        /// every ".xml" removed from its name. With no files the combo stays hidden, and OK then
        /// saves an empty environment name.
        /// </summary>
        private void ShowHideServerEnvironments()
        {
            // Show Server Environments drop-down if there are any files in the directory.
            string[] serverEnvironmentFiles = Directory.GetFiles(serverEnvironmentFolder);
            if (serverEnvironmentFiles.Length > 0)
            {
                this.ServerEnvironmentCB.Visible = true;
                this.ServerEnvironmentCB.Items.Clear();
                this.ServerEnvironmentCB.Items.Add("Production");
                string name;
                foreach (string serverEnvironmentFile in serverEnvironmentFiles)
                {
                    name = Path.GetFileName(serverEnvironmentFile);
                    this.ServerEnvironmentCB.Items.Add(name.Replace(".xml", String.Empty));
                }
            }
            else
            {
                this.ServerEnvironmentCB.Visible = false;
            }
        }

        /// <summary>
        /// Maps a list name back to "&lt;name&gt;.xml" in the environments folder. When no such
        /// file exists, ServiceUrls is left as it was.
        /// </summary>
        private void LoadServerEnvironment(string serverEnvironmentName)
        {
            string filePath = Path.Combine(serverEnvironmentFolder, serverEnvironmentName + ".xml");

            // Test to see that an endpoint file exists. If so, then load from same.
            if (File.Exists(filePath))
            {
                this.ServiceUrls.LoadFromXml(filePath);
            }
        }

        /// <summary>
        /// "Production" has no file; choosing it resets ServiceUrls to a fresh default object. Any
        /// other name loads that environment's file into the current ServiceUrls.
        /// </summary>
        private void ServerEnvironmentCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.ServerEnvironmentCB.Text == "Production")
            {
                this.ServiceUrls = new ServiceURLs.ServiceUrlsClass();
            }
            else
            {
                LoadServerEnvironment(this.ServerEnvironmentCB.Text);
            }
        }

        private string EncryptDecrypt(string text, string key)
        {
            // simple bitwise xor, this has to be symmetrical, that is, call twice with same
            // key and you will get back your plaintext
            if (text.Length == 0 || key.Length == 0)
            {
                return text;
            }

            char[] damp = new char[text.Length];

            for (int i = 0; i < damp.Length; i++)
            {
                damp[i] = (char)(text[i] ^ key[i % key.Length]);
                // A zero result means the text and key characters were equal. The original
                // character is kept in that position, and XOR with the same key restores it on the
                // way back.
                if (damp[i] == '\0')
                {
                    damp[i] = text[i];
                }
            }
            return new string(damp);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label2 = new System.Windows.Forms.Label();
            this.AcctNumberTB = new System.Windows.Forms.TextBox();
            this.SavePwdCB = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.PassPhraseTB = new System.Windows.Forms.TextBox();
            this.ClButton = new System.Windows.Forms.Button();
            this.OkButton = new System.Windows.Forms.Button();
            this.VisiblePassPhraseCB = new System.Windows.Forms.CheckBox();
            this.ChangePassphaseButton = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.EditMailFromZIPlinkLBL = new System.Windows.Forms.LinkLabel();
            this.ZIPCodeLBL = new System.Windows.Forms.Label();
            this.ServerEnvironmentCB = new System.Windows.Forms.ComboBox();
            this.AdvancedButton = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.PostageWarningLimitGB = new System.Windows.Forms.GroupBox();
            this.PostageValueWarnCBox = new System.Windows.Forms.ComboBox();
            this.PostageValueWarnCB = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ReferenceIdHelpLBL = new System.Windows.Forms.Label();
            this.RequireReferenceIdCB = new System.Windows.Forms.CheckBox();
            this.EnableReferenceIdCB = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.PostageWarningLimitGB.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(35, 66);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(73, 12);
            this.label2.TabIndex = 16;
            this.label2.Text = "Pass Phrase";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // AcctNumberTB
            // 
            this.AcctNumberTB.Location = new System.Drawing.Point(111, 28);
            this.AcctNumberTB.Name = "AcctNumberTB";
            this.AcctNumberTB.Size = new System.Drawing.Size(147, 20);
            this.AcctNumberTB.TabIndex = 1;
            this.AcctNumberTB.TextChanged += new System.EventHandler(this.AcctNumberTB_TextChanged);
            this.AcctNumberTB.KeyDown += new KeyEventHandler(this.AcctNumberTB_KeyDown);
            this.AcctNumberTB.KeyPress +=new KeyPressEventHandler(AcctNumberTB_KeyPress);
            // 
            // SavePwdCB
            // 
            this.SavePwdCB.AutoSize = true;
            this.SavePwdCB.Location = new System.Drawing.Point(111, 116);
            this.SavePwdCB.Name = "SavePwdCB";
            this.SavePwdCB.Size = new System.Drawing.Size(139, 17);
            this.SavePwdCB.TabIndex = 5;
            this.SavePwdCB.Text = "Remember Pass Phrase";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(15, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(93, 17);
            this.label1.TabIndex = 15;
            this.label1.Text = "Account Number";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // PassPhraseTB
            // 
            this.PassPhraseTB.Location = new System.Drawing.Point(111, 62);
            this.PassPhraseTB.Name = "PassPhraseTB";
            this.PassPhraseTB.Size = new System.Drawing.Size(147, 20);
            this.PassPhraseTB.TabIndex = 3;
            this.PassPhraseTB.KeyPress += new KeyPressEventHandler(PassPhraseTB_KeyPress);
            // 
            // ClButton
            // 
            this.ClButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ClButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ClButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ClButton.Location = new System.Drawing.Point(322, 465);
            this.ClButton.Name = "ClButton";
            this.ClButton.Size = new System.Drawing.Size(67, 25);
            this.ClButton.TabIndex = 12;
            this.ClButton.Text = "Cancel";
            this.ClButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // OkButton
            // 
            this.OkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.OkButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.OkButton.Location = new System.Drawing.Point(242, 465);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(67, 25);
            this.OkButton.TabIndex = 11;
            this.OkButton.Text = "OK";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // VisiblePassPhraseCB
            // 
            this.VisiblePassPhraseCB.AutoSize = true;
            this.VisiblePassPhraseCB.Location = new System.Drawing.Point(111, 93);
            this.VisiblePassPhraseCB.Name = "VisiblePassPhraseCB";
            this.VisiblePassPhraseCB.Size = new System.Drawing.Size(147, 17);
            this.VisiblePassPhraseCB.TabIndex = 4;
            this.VisiblePassPhraseCB.Text = "Make Pass Phrase visible";
            this.VisiblePassPhraseCB.CheckedChanged += new System.EventHandler(this.VisiblePassPhraseCB_CheckedChanged);
            // 
            // ChangePassphaseButton
            // 
            this.ChangePassphaseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ChangePassphaseButton.Location = new System.Drawing.Point(111, 145);
            this.ChangePassphaseButton.Name = "ChangePassphaseButton";
            this.ChangePassphaseButton.Size = new System.Drawing.Size(147, 24);
            this.ChangePassphaseButton.TabIndex = 6;
            this.ChangePassphaseButton.Text = "Change Pass Phrase";
            this.ChangePassphaseButton.Click += new System.EventHandler(this.button1_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.EditMailFromZIPlinkLBL);
            this.groupBox1.Controls.Add(this.ZIPCodeLBL);
            this.groupBox1.Controls.Add(this.ServerEnvironmentCB);
            this.groupBox1.Controls.Add(this.AdvancedButton);
            this.groupBox1.Controls.Add(this.PassPhraseTB);
            this.groupBox1.Controls.Add(this.AcctNumberTB);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.ChangePassphaseButton);
            this.groupBox1.Controls.Add(this.SavePwdCB);
            this.groupBox1.Controls.Add(this.VisiblePassPhraseCB);
            this.groupBox1.Location = new System.Drawing.Point(14, 14);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(375, 228);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Account Settings";
            // 
            // EditMailFromZIPlinkLBL
            // 
            this.EditMailFromZIPlinkLBL.AutoSize = true;
            this.EditMailFromZIPlinkLBL.Location = new System.Drawing.Point(108, 188);
            this.EditMailFromZIPlinkLBL.Name = "EditMailFromZIPlinkLBL";
            this.EditMailFromZIPlinkLBL.Size = new System.Drawing.Size(25, 13);
            this.EditMailFromZIPlinkLBL.TabIndex = 19;
            this.EditMailFromZIPlinkLBL.TabStop = true;
            this.EditMailFromZIPlinkLBL.Text = "Edit";
            this.EditMailFromZIPlinkLBL.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.EditMailFromZIPlinkLBL_LinkClicked);
            // 
            // ZIPCodeLBL
            // 
            this.ZIPCodeLBL.Location = new System.Drawing.Point(255, 201);
            this.ZIPCodeLBL.Name = "ZIPCodeLBL";
            this.ZIPCodeLBL.Size = new System.Drawing.Size(93, 13);
            this.ZIPCodeLBL.TabIndex = 18;
            this.ZIPCodeLBL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ServerEnvironmentCB
            // 
            this.ServerEnvironmentCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ServerEnvironmentCB.FormattingEnabled = true;
            this.ServerEnvironmentCB.Location = new System.Drawing.Point(260, 27);
            this.ServerEnvironmentCB.Name = "ServerEnvironmentCB";
            this.ServerEnvironmentCB.Size = new System.Drawing.Size(96, 21);
            this.ServerEnvironmentCB.TabIndex = 17;
            this.ServerEnvironmentCB.Visible = false;
            this.ServerEnvironmentCB.SelectedIndexChanged += new System.EventHandler(this.ServerEnvironmentCB_SelectedIndexChanged);
            // 
            // AdvancedButton
            // 
            this.AdvancedButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.AdvancedButton.Location = new System.Drawing.Point(286, 145);
            this.AdvancedButton.Name = "AdvancedButton";
            this.AdvancedButton.Size = new System.Drawing.Size(63, 24);
            this.AdvancedButton.TabIndex = 7;
            this.AdvancedButton.Text = "Advanced";
            this.toolTip1.SetToolTip(this.AdvancedButton, "Enter proxy server settings");
            this.AdvancedButton.Click += new System.EventHandler(this.AdvancedButton_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(11, 188);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(98, 13);
            this.label3.TabIndex = 16;
            this.label3.Text = "Mailing Post Office:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // PostageWarningLimitGB
            // 
            this.PostageWarningLimitGB.Controls.Add(this.PostageValueWarnCBox);
            this.PostageWarningLimitGB.Controls.Add(this.PostageValueWarnCB);
            this.PostageWarningLimitGB.Location = new System.Drawing.Point(14, 248);
            this.PostageWarningLimitGB.Name = "PostageWarningLimitGB";
            this.PostageWarningLimitGB.Size = new System.Drawing.Size(375, 67);
            this.PostageWarningLimitGB.TabIndex = 2;
            this.PostageWarningLimitGB.TabStop = false;
            this.PostageWarningLimitGB.Text = "Postage Warning Limit";
            // 
            // PostageValueWarnCBox
            // 
            this.PostageValueWarnCBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PostageValueWarnCBox.Items.AddRange(new object[] {
            "$2.50",
            "$4.00",
            "$5.00",
            "$7.50",
            "$10.00",
            "$15.00",
            "$20.00",
            "$25.00"});
            this.PostageValueWarnCBox.Location = new System.Drawing.Point(286, 26);
            this.PostageValueWarnCBox.Name = "PostageValueWarnCBox";
            this.PostageValueWarnCBox.Size = new System.Drawing.Size(62, 21);
            this.PostageValueWarnCBox.TabIndex = 9;
            // 
            // PostageValueWarnCB
            // 
            this.PostageValueWarnCB.AutoSize = true;
            this.PostageValueWarnCB.Location = new System.Drawing.Point(32, 28);
            this.PostageValueWarnCB.Name = "PostageValueWarnCB";
            this.PostageValueWarnCB.Size = new System.Drawing.Size(237, 17);
            this.PostageValueWarnCB.TabIndex = 8;
            this.PostageValueWarnCB.Text = "Confirm printing when postage total exceeds:";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.ReferenceIdHelpLBL);
            this.groupBox2.Controls.Add(this.RequireReferenceIdCB);
            this.groupBox2.Controls.Add(this.EnableReferenceIdCB);
            this.groupBox2.Location = new System.Drawing.Point(14, 321);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(375, 133);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Optional Details";
            // 
            // ReferenceIdHelpLBL
            // 
            this.ReferenceIdHelpLBL.Location = new System.Drawing.Point(32, 79);
            this.ReferenceIdHelpLBL.Name = "ReferenceIdHelpLBL";
            this.ReferenceIdHelpLBL.Size = new System.Drawing.Size(299, 39);
            this.ReferenceIdHelpLBL.TabIndex = 3;
            // 
            // RequireReferenceIdCB
            // 
            this.RequireReferenceIdCB.AutoSize = true;
            this.RequireReferenceIdCB.Enabled = false;
            this.RequireReferenceIdCB.Location = new System.Drawing.Point(76, 52);
            this.RequireReferenceIdCB.Name = "RequireReferenceIdCB";
            this.RequireReferenceIdCB.Size = new System.Drawing.Size(196, 17);
            this.RequireReferenceIdCB.TabIndex = 2;
            this.RequireReferenceIdCB.Text = "Require Reference ID when printing";
            // 
            // EnableReferenceIdCB
            // 
            this.EnableReferenceIdCB.AutoSize = true;
            this.EnableReferenceIdCB.Location = new System.Drawing.Point(76, 29);
            this.EnableReferenceIdCB.Name = "EnableReferenceIdCB";
            this.EnableReferenceIdCB.Size = new System.Drawing.Size(126, 17);
            this.EnableReferenceIdCB.TabIndex = 1;
            this.EnableReferenceIdCB.Text = "Enable Reference ID";
            this.EnableReferenceIdCB.CheckedChanged += new System.EventHandler(this.EnableReferenceIdCB_CheckedChanged);
            // 
            // AccountSetupForm
            // 
            this.AcceptButton = this.OkButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.ClButton;
            this.ClientSize = new System.Drawing.Size(403, 500);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.PostageWarningLimitGB);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.ClButton);
            this.Controls.Add(this.OkButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AccountSetupForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Account Preferences";
            this.Activated += new System.EventHandler(this.AccountSetup_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.AccountSetupForm_Closing);
            this.Load += new System.EventHandler(this.AccountSetupForm_Load);
            this.HelpRequested += new HelpEventHandler(AccountSetupForm_HelpRequested);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.PostageWarningLimitGB.ResumeLayout(false);
            this.PostageWarningLimitGB.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Runs on every activation. When an account number is filled in but the pass phrase is
        /// empty, focus moves to the pass-phrase box.
        /// </summary>
        private void AccountSetup_Activated(object sender, System.EventArgs e)
        {
            if ((this.AcctNumberTB.Text.Trim().Length > 0) && (this.PassPhraseTB.Text.Length == 0))
            {
                this.PassPhraseTB.Focus();
            }
        }

        /// <summary>
        /// The checks run in order: both fields empty, then account number only, then pass phrase
        /// only. OK carries no DialogResult (under Mono a button's DialogResult closes the dialog
        /// before its Click handler runs): only a successful account check closes the dialog with
        /// OK, after the registry values are written.
        /// </summary>
        private void OkButton_Click(object sender, System.EventArgs e)
        {
            if ((this.AcctNumberTB.Text.Trim().Length == 0) && (this.PassPhraseTB.Text.Trim().Length == 0))
            {
                MessageBox.Show("Enter your account number and Pass Phrase.", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (this.AcctNumberTB.Text.Trim().Length == 0)
            {
                MessageBox.Show("Enter your account number.", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            
            if (this.PassPhraseTB.Text.Trim().Length == 0)
            {
                MessageBox.Show("Enter your Pass Phrase.", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Both values are trimmed and written back to the boxes, so the status check and the
            // registry see the same text. The 64-character cap matches PassPhraseTB_KeyPress,
            // which only limits typed keys, not pasted text.
            this.Cursor = Cursors.WaitCursor;
            this.AcctNumberTB.Text = this.AcctNumberTB.Text.Trim();
            this.PassPhraseTB.Text = this.PassPhraseTB.Text.Trim();
            if (this.PassPhraseTB.Text.Length > 64)
            {
                this.PassPhraseTB.Text = this.PassPhraseTB.Text.Substring(0, 64);
            }

            this.PostageAccount.AccountNumber = this.AcctNumberTB.Text;
            this.PostageAccount.PassPhrase = this.PassPhraseTB.Text;
            this.PostageAccount.MailingZip = this.PostageAccount.MailingZip.Trim();
            // CheckAccountStatus shows its own messages. Its result decides both whether settings
            // are saved and whether the next close is allowed.
            bCanClose = this.CheckAccountStatus();
            this.Cursor = Cursors.Default;

            if (bCanClose)
            {
                // The stored pass phrase is XORed with the account number as key, so reading it
                // back needs the same account number.
                string temp = EncryptDecrypt(this.PassPhraseTB.Text, this.AcctNumberTB.Text);                
                try
                {
                    this.sk1 = this.rk.CreateSubKey(@"Software\Quatalix\InstaPostage");
                    sk1.SetValue("Account", this.AcctNumberTB.Text);
                    sk1.SetValue("Make Pass Phrase Visible", this.VisiblePassPhraseCB.Checked.ToString());
                    sk1.SetValue("Save Password", this.SavePwdCB.Checked.ToString());

                    // With Remember unchecked, an empty string overwrites any previously saved
                    // pass phrase.
                    if (this.SavePwdCB.Checked == true)
                        sk1.SetValue("PassPhrase", temp);
                    else
                        sk1.SetValue("PassPhrase", "");

                    // A hidden list means there were no environment files, so an empty name is
                    // stored.
                    sk1.SetValue("Server Environment", this.ServerEnvironmentCB.Visible ? this.ServerEnvironmentCB.Text : String.Empty);
                    sk1.SetValue("Mail from ZIP Code", this.PostageAccount.MailingZip);
                    sk1.SetValue("Postage Value Warning", this.PostageValueWarnCB.Checked.ToString());

                    // Inverse of the constructor's mapping: indexes 0 to 7 become 250 to 2500
                    // cents. Index -1, meaning nothing selected, falls to the default and stores
                    // 1000.
                    switch (this.PostageValueWarnCBox.SelectedIndex)
                    {
                        case 0:
                            sk1.SetValue("Postage Value Warning Threshold", 250);
                            break;
                        case 1:
                            sk1.SetValue("Postage Value Warning Threshold", 400);
                            break;
                        case 2:
                            sk1.SetValue("Postage Value Warning Threshold", 500);
                            break;
                        case 3:
                            sk1.SetValue("Postage Value Warning Threshold", 750);
                            break;
                        case 4:
                            sk1.SetValue("Postage Value Warning Threshold", 1000);
                            break;
                        case 5:
                            sk1.SetValue("Postage Value Warning Threshold", 1500);
                            break;
                        case 6:
                            sk1.SetValue("Postage Value Warning Threshold", 2000);
                            break;
                        case 7:
                            sk1.SetValue("Postage Value Warning Threshold", 2500);
                            break;
                        default:
                            sk1.SetValue("Postage Value Warning Threshold", 1000);
                            break;
                    }                   
                    
                    sk1.SetValue("Enable Reference ID", this.EnableReferenceIdCB.Checked.ToString());
                    sk1.SetValue("Require Reference ID", this.RequireReferenceIdCB.Checked.ToString());

                    if (this.ServerEnvironmentCB.Visible)
                    {
                        sk1.SetValue("Server Environment", this.ServerEnvironmentCB.Text);
                    }
                }
                catch (Exception ex)
                {
                    SYLATRO.Utilities.DetailMessageBox DMB = new SYLATRO.Utilities.DetailMessageBox("Could not write values to Windows registry.", ex.Message,AppTitle, this.Icon);
                    DMB.Owner = this;
                    DMB.ShowDialog();
                }
                // A registry write failure is reported, but the dialog still closes with OK
                // because the account check already passed.
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                // Setting DialogResult on a modal form starts a close. bCanClose is false here, so
                // AccountSetupForm_Closing cancels it and the dialog stays open for another
                // attempt.
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void AccountSetupForm_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Toggles masking of the pass phrase live; the choice is persisted only when OK succeeds.
        /// </summary>
        private void VisiblePassPhraseCB_CheckedChanged(object sender, System.EventArgs e)
        {
            if (VisiblePassPhraseCB.Checked)
            {
                this.PassPhraseTB.UseSystemPasswordChar = false;
            }
            else
            {
                PassPhraseTB.UseSystemPasswordChar = true;
            }
        }

        private void CancelButton_Click(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Runs a pass-phrase change, then hands this form's PostageAccount object to the main form
        /// and re-runs the account check. The result of that check overrides the bCanClose = false
        /// left by DoPassPhraseChange.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {

            if (DoPassPhraseChange(true)) // use the current Pass Phrase
            {
                this.Cursor = Cursors.WaitCursor;
                mainform.PostageAccount = PostageAccount;
                this.bCanClose = CheckAccountStatus();
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns true only when the change dialog returns OK with a non-blank new pass phrase and
        /// both service calls succeed; each failure after the dialog shows its own message. On
        /// success the new pass phrase is in ELS, PostageAccount and PassPhraseTB. The 6-character
        /// minimum sits below the 7-digit cap in AcctNumberTB_KeyPress.
        /// </summary>
        private bool DoPassPhraseChange(bool bUseCurrentPassPhrase)
        {
            if (this.AcctNumberTB.Text.Trim().Length < 6)
            {
                MessageBox.Show("Enter your account number.", AppTitle);
                return false;
            }
           
            ChangePassPhraseForm f = new ChangePassPhraseForm(mainform, this.VisiblePassPhraseCB.Checked);
            f.OldPassPhrase = PassPhraseTB.Text;
            if (!(f.ShowDialog() == DialogResult.OK))
            {
                return false;
            }
            if (!(f.NewPassPhrase.Trim().Length > 0))
            {
                return false;
            }

            MainForm.logger.Info("Attempting to change Pass Phrase");
            // The visibility choice made in the change dialog is carried back to this form.
            this.VisiblePassPhraseCB.Checked = f.VisiblePassPhraseCB.Checked;

            // Processes pending window messages so the form repaints after the child dialog
            // closes, before the blocking service calls.
            Application.DoEvents();
            this.Cursor = Cursors.WaitCursor;
            // ELS and PostageAccount switch to the new pass phrase before the status call, while
            // ChangePassPhrase still receives the old one separately.
            ELS.AccountNumber = this.AcctNumberTB.Text.Trim();
            ELS.PassPhrase = f.NewPassPhrase;
            this.PostageAccount.AccountNumber = this.AcctNumberTB.Text.Trim();
            this.PostageAccount.PassPhrase = f.NewPassPhrase;
            this.Cursor = Cursors.WaitCursor;

            // Check account status, a temporary password requires password change
            try
            {
                ELS.GetAccountStatus();
            }
            catch (Exception ex)
            {
                MainForm.logger.Error("Couldn't check account status. Exception: {0}", ex.Message);
                this.Cursor = Cursors.Default;
                // Service messages are capped at 1024 characters, and one fixed contact string in
                // them is swapped before display.
                SYLATRO.Utilities.DetailMessageBox ex_msg_box = new SYLATRO.Utilities.DetailMessageBox(
                    "An error ocurred while attempting to change the Pass Phrase.",
                    ex.Message.Length > 1024 ? ex.Message.Substring(0, 1024).Replace("labelserver@postage.example", "support@postage.example") : ex.Message.Replace("labelserver@postage.example", "support@postage.example"),
                    this.Text, Icon);
                ex_msg_box.Owner = this;
                ex_msg_box.ShowDialog();
                Application.DoEvents();
                return false;
            }

            // Need to wait between account status and the change password calls or the request may be rejected
            Thread.Sleep(1000);
            // Call the web service to change the Pass Phrase
            try
            {
                ELS.ChangePassPhrase(f.OldPassPhrase, f.NewPassPhrase);
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                SYLATRO.Utilities.DetailMessageBox ex_msg_box = new SYLATRO.Utilities.DetailMessageBox(
                    "An error ocurred while attempting to change the Pass Phrase.",
                    ex.Message.Length > 1024 ? ex.Message.Substring(0, 1024).Replace("labelserver@postage.example","support@postage.example") : ex.Message.Replace("labelserver@postage.example", "support@postage.example"),
                    this.Text, Icon);
                ex_msg_box.Owner = this;
                ex_msg_box.ShowDialog();
                Application.DoEvents();
                return false;
            }

            MainForm.logger.Info("Pass Phrase successfully changed");

            this.Cursor = Cursors.Default;
            // A successful change leaves bCanClose false, so one close is cancelled. button1_Click
            // overwrites this with a fresh status check.
            this.bCanClose = false;
            MessageBox.Show("Your Pass Phrase has been changed to:   \n\n" + f.NewPassPhrase + "\n\nBe sure to remember your Pass Phrase -- you cannot access your postage account without it.   ", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            Application.DoEvents();

            this.PostageAccount.PassPhrase = f.NewPassPhrase;
            this.PassPhraseTB.Text = f.NewPassPhrase;
            return true;
        }

        /// <summary>
        /// Cancels exactly one close when bCanClose is false, then rearms it, so a failed check on
        /// OK does not dismiss the dialog.
        /// </summary>
        private void AccountSetupForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!bCanClose)
            {
                e.Cancel = true;
                bCanClose = true;
            }
        }

        private void AcctNumberTB_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Help opens only when mainform.CurrentMode equals TORSAVELONLY. The .chm file is looked
        /// up next to the executable, and failures are ignored.
        /// </summary>
        private void AccountSetupForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (mainform.CurrentMode == TORSAVELONLY)
            {
                try
                {
                    Help.ShowHelp(this, Path.GetDirectoryName(Application.ExecutablePath) + "\\TorsaVel.chm");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Backspace always passes. At 7 trimmed characters with nothing selected, every other key
        /// is blocked; with a selection, a digit replaces it. Below the cap, only 0 to 9 are
        /// accepted.
        /// </summary>
        private void AcctNumberTB_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Allow the Backspace key to get through.
            if (e.KeyChar == (char)Keys.Back)
            {
                e.Handled = false;
                return;
            }
            
            // Block input once 7 chars are entered, unless some text
            // is selected and will be replaced by the entry.
            if ((AcctNumberTB.Text.Trim().Length >= 7) && (AcctNumberTB.SelectedText.Length == 0))
            {
                e.Handled = true;
                return;
            }
        
            // Ignore everything except digits 0 - 9.
            if ((e.KeyChar < '0') || (e.KeyChar > '9'))
            {
                e.Handled = true;
            }
        }

        private void AcctNumberTB_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Shows the proxy dialog, then applies one of three modes from its radio buttons: explicit
        /// proxy ("True"), no proxy ("Disable") or system default ("False"). The choice goes to the
        /// main form's proxy fields and the registry. PostageAccount.Proxy is used by the next
        /// CheckAccountStatus. This runs however the dialog was closed.
        /// </summary>
        private void AdvancedButton_Click(object sender, EventArgs e)
        {
            AdvancedSettingsForm settingsForm = new AdvancedSettingsForm(mainform);
            settingsForm.ShowDialog();

            // User may have made changes.
            try
            {
                RegistryKey rk = Registry.CurrentUser;
                RegistryKey sk = rk.CreateSubKey(@"Software\Quatalix\InstaPostage");
                if (settingsForm.UseProxyServerRB.Checked)
                {
                    this.PostageAccount.Proxy = new WebProxy(mainform.ProxyUrl, mainform.ProxyPort);
                    this.PostageAccount.Proxy.Credentials = new NetworkCredential(mainform.ProxyUser,mainform.ProxyPassword);
                                
                    // Store these in case the user washes out of control panel
                    mainform.ProxyUrl = settingsForm.ProxyServerTB.Text;
                    // A non-numeric or out-of-range port falls back to 8080 because conversion
                    // errors are swallowed.
                    int port = 8080;
                    try
                    {
                        port = Convert.ToInt32(settingsForm.ProxyPortTB.Text);
                    }
                    catch
                    { }
                    mainform.ProxyPort = port;
                    mainform.ProxyUser = settingsForm.ProxyUserNameTB.Text;
                    mainform.ProxyPassword = settingsForm.ProxyPasswordTB.Text;

                    sk.SetValue("Use Proxy Server", "True");
                } 
                else if (settingsForm.BypassProxyServerRB.Checked)
                {
                    this.PostageAccount.Proxy = null;
                    mainform.ProxyUrl = "";
                    mainform.ProxyPort = 0;
                    mainform.ProxyUser = "";
                    mainform.ProxyPassword = "";

                    sk.SetValue("Use Proxy Server", "Disable");
                }
                else
                {
                    this.PostageAccount.Proxy = WebRequest.GetSystemWebProxy();
                    mainform.ProxyUrl = "Default";
                    mainform.ProxyPort = 0;
                    mainform.ProxyUser = "";
                    mainform.ProxyPassword = "";

                    sk.SetValue("Use Proxy Server", "False");
                }

                // The "Default" marker is stored as an empty server name.
                sk.SetValue("ProxyServer", mainform.ProxyUrl == "Default" ? string.Empty : mainform.ProxyUrl);
                sk.SetValue("ProxyPort", mainform.ProxyPort);
                sk.SetValue("ProxyUserName", mainform.ProxyUser);
                // The proxy password is XORed with the proxy URL as key. With an empty password or
                // URL it is stored unchanged.
                string encPassword = EncryptDecrypt(mainform.ProxyPassword, mainform.ProxyUrl);
                sk.SetValue("ProxyPassword", encPassword);
            }
            catch (Exception ex)
            {
                // Any failure switches to the system proxy and clears the main form's explicit
                // proxy settings before reporting the error.
                this.PostageAccount.Proxy = WebRequest.GetSystemWebProxy();
                mainform.ProxyUrl = "Default";
                mainform.ProxyPort = 0;
                mainform.ProxyUser = "";
                mainform.ProxyPassword = "";
                
                this.Cursor = Cursors.Default;
                SYLATRO.Utilities.DetailMessageBox ex_msg_box = new SYLATRO.Utilities.DetailMessageBox(
                    "An error occurred while setting the proxy server.",
                    ex.Message.Length > 1024 ? ex.Message.Substring(0, 1024) : ex.Message,
                    this.Text, Icon);
                ex_msg_box.Owner = this;
                ex_msg_box.ShowDialog();
            }
        }

        /// <summary>
        /// Caps typing at 64 characters, the same limit OkButton_Click enforces by truncation. With
        /// a selection, the key replaces the selected text.
        /// </summary>
        private void PassPhraseTB_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((this.PassPhraseTB.Text.Length >= 64) && (PassPhraseTB.SelectedText.Length == 0))
            {
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// Require only applies together with Enable. Unchecking Enable disables Require and clears
        /// it.
        /// </summary>
        private void EnableReferenceIdCB_CheckedChanged(object sender, EventArgs e)
        {
            this.RequireReferenceIdCB.Enabled = this.EnableReferenceIdCB.Checked;
            if (!this.RequireReferenceIdCB.Enabled)
            {
                this.RequireReferenceIdCB.Checked = false;
            }
        }

        #region CheckAccountStatus
        /// <summary>
        /// Returns true only when the service reports status 0 and the software-model test passes.
        /// Every false path shows its own message first, so callers must not add another. ELS is
        /// rebuilt from the current ServiceUrls and proxy, so a server environment or proxy change
        /// takes effect here. AIS gets the same account number and pass phrase and the current URL.
        /// </summary>
        public bool CheckAccountStatus()
        {
            this.Cursor = Cursors.WaitCursor;
            // Processes pending messages so the wait cursor shows before the blocking network
            // calls.
            Application.DoEvents();
            PostageAccount.StatusOK = false;
            ELS = new QuatalixLabelServer(ServiceUrls.LabelServerUrl);
            ELS.Proxy = PostageAccount.Proxy;
            ELS.AccountNumber = PostageAccount.AccountNumber;
            ELS.PassPhrase = PostageAccount.PassPhrase;

            AIS.Url = ServiceUrls.AccountInformationUrl;
            AIS.AccountNumber = PostageAccount.AccountNumber;
            AIS.PassPhrase = PostageAccount.PassPhrase;

            // With an empty account number or pass phrase, no service call is made and false is
            // returned at the end without a message.
            if ((PostageAccount.AccountNumber.Length > 0) && (PostageAccount.PassPhrase.Length > 0))
            {
                // Check account status
                try
                {
                    ELS.GetAccountStatus();

                    if (ELS.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.Success)
                    {
                        // On a Success status, the reference ID from the reply becomes the web
                        // password used in the edit-ZIP link, and balance and device ID are
                        // stored.
                        PostageAccount.WebPassword = ELS.AccountStatus.CertifiedIntermediary.ReferenceID.Trim();
                        PostageAccount.Balance = ELS.AccountStatus.CertifiedIntermediary.PostageBalance;
                        PostageAccount.DeviceID = ELS.AccountStatus.CertifiedIntermediary.DeviceID;

                        // AIS is called only after a Success status. A nonzero AIS status leaves
                        // the mailing ZIP and the link unchanged.
                        AIS.GetAccountInformation();
                        if (AIS.AccountInformation.Status == 0)
                        {
                            // A non-null license ZIP from AIS replaces the mailing ZIP before the
                            // empty-value fallback below.
                            if (AIS.AccountInformation.LicenseZip5 != null)
                            {
                                PostageAccount.MailingZip = AIS.AccountInformation.LicenseZip5;
                            }

                            if (PostageAccount.MailingZip.Length == 0) // fall back to the license ZIP if empty
                            {
                                PostageAccount.MailingZip = PostageAccount.LicenseZip;
                            }

                            // Links are cleared before re-adding, so Links[0], which
                            // EditMailFromZIPlinkLBL_LinkClicked opens, is the URL built here with
                            // the current web password.
                            this.EditMailFromZIPlinkLBL.Links.Clear();
                            this.EditMailFromZIPlinkLBL.Text = PostageAccount.MailingZip + "  Edit";
                            var index = this.EditMailFromZIPlinkLBL.Text.IndexOf("Edit");
                            this.EditMailFromZIPlinkLBL.Links.Add(index, "Edit".Length, ServiceUrls.EditMailFromZipUrl.Replace("$AccountNumber", PostageAccount.AccountNumber).Replace("$Password", Uri.EscapeDataString(PostageAccount.WebPassword)));
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.Cursor = Cursors.Default;

                    // Exceptions from either service end here. The message is capped at 1024
                    // characters and a contact string is swapped before display.
                    string details = ex.Message.Length > 1024 ? ex.Message.Substring(0, 1024) : ex.Message;
                    details = details.Replace("labelserver@postage.example", "support@postage.example");
                    SYLATRO.Utilities.DetailMessageBox ex_msg_box = new SYLATRO.Utilities.DetailMessageBox("An error occurred checking the account status.  Please contact Quatalix technical support for more information." + Environment.NewLine + Environment.NewLine + "Phone: (555) 010-0100 ext. 130\nEmail: support@postage.example", details, AppTitle, Icon);
                    ex_msg_box.Owner = this;
                    ex_msg_box.ShowDialog();
                    return false;
                }


                this.Cursor = Cursors.Default;
                Application.DoEvents();
                // These branches run only when no exception occurred. A Success status skips every
                // branch except the final software-model test.
                if (ELS.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.RequestedPassPhraseChange)
                {
                    MessageBox.Show("Your Pass Phrase must be changed.", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    // A successful change falls through to return true without another status
                    // check.
                    if (!DoPassPhraseChange(true))
                        return false;
                }
                else if ((ELS.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.RequestedPassPhraseReset) || (ELS.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.AccountSuspendedMultiFailedLogins))
                {
                    if (DialogResult.Yes == MessageBox.Show(
                        "This account has been suspended due to multiple login attempts with an incorrect Pass Phrase." + Environment.NewLine + Environment.NewLine +
                        "Would you like to reset the Pass Phrase? You will then be prompted to enter a new Pass Phrase.",
                        AppTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        // After a reset the check runs again recursively, so status, balance and
                        // web password reflect the new pass phrase. Only that second result can
                        // make this call return true.
                        if (DoPassPhraseReset())
                        {
                            if (CheckAccountStatus()) // Call again so that the account status and web password are updated.
                                return true;
                        }
                    }

                    return false;
                }
                else if (ELS.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.AccountClosedByAdmin)
                {
                    MessageBox.Show(ELS.AccountStatus.ErrorMessage, AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                else if ((ELS.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.AccountClosed) || (ELS.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.AccountClosedSelfRequested))
                {
                    MessageBox.Show("This account is closed. Please contact Quatalix technical support for more information.  \n\nPhone: (555) 010-0100 ext. 130\nEmail: support@postage.example", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Application.DoEvents();
                    return false;
                }
                else if ((ELS.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.DatabaseConnectError) || (ELS.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.GeneralFailedProcess) || (ELS.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.DatabaseUpdateError))
                {
                    MessageBox.Show("Postage server error. Please contact Quatalix technical support for more information.  \n\nPhone: (555) 010-0100 ext. 130\nEmail: support@postage.example", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Application.DoEvents();
                    return false;
                }
                else if (ELS.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.SerialNumberInvalid)
                {
                    MessageBox.Show("The account number is invalid. Please contact Quatalix technical support for more information.  \n\nPhone: (555) 010-0100 ext. 130\nEmail: support@postage.example", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Application.DoEvents();
                    return false;
                }
                else if (ELS.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.AccountInactive)
                {
                    MessageBox.Show("The account is inactive. Please contact Quatalix technical support for more information.  \n\nPhone: (555) 010-0100 ext. 130\nEmail: support@postage.example", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Application.DoEvents();
                    return false;
                }
                else if (ELS.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.ServerBusy)
                {
                    MessageBox.Show("The account is busy. Please contact Quatalix technical support for more information.  \n\nPhone: (555) 010-0100 ext. 130\nEmail: support@postage.example", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Application.DoEvents();
                    return false;
                }
                else if (ELS.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.PassPhraseInvalid)
                {
                    MessageBox.Show("The Pass Phrase is incorrect.", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                else if (ELS.AccountStatus.Status != (int)QuatalixLabelServer.CGIReturnCodes.Success)
                {
                    MessageBox.Show("An error occurred.  Please contact Quatalix technical support for more information.  \n\nPhone: (555) 010-0100 ext. 130\nEmail: support@postage.example", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Application.DoEvents();
                    return false;
                }
                else if (AIS.AccountInformation.AdditionalAccountInfo != null && !AIS.AccountInformation.AdditionalAccountInfo.SoftwareModel.StartsWith("1V") && !AIS.AccountInformation.AdditionalAccountInfo.SoftwareModel.StartsWith("1S"))
                {
                    // User account must have either the 1S or the 1V software model.
                    PostageAccount.StatusOK = false;
                    MessageBox.Show("Check your account setup.  " + AppTitle + " requires an Quatalix account for Windows applications.", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Application.DoEvents();
                    return false;
                }
                
            }
            else
            {
                this.Cursor = Cursors.Default;
                return false;
            }
            this.Cursor = Cursors.Default;
            return true;
        }
        #endregion

        #region PPReset
        /// <summary>
        /// Shows the reset dialog. On OK, the new pass phrase goes into PostageAccount and the box,
        /// is saved according to the stored Remember setting, and is shown to the user. Any other
        /// dialog result returns false and changes nothing.
        /// </summary>
        private bool DoPassPhraseReset()
        {
            ResetPassPhraseForm f1 = new ResetPassPhraseForm(mainform);

            if (DialogResult.OK == f1.ShowDialog())
            {
                this.PostageAccount.PassPhrase = f1.NewPassPhrase;
                this.PassPhraseTB.Text = PostageAccount.PassPhrase;

                SavePassPhraseToRegistry();
                Refresh();
                this.Cursor = Cursors.Default;
                MessageBox.Show(
                    "Your Pass Phrase has been changed to:"
                    + Environment.NewLine
                    + Environment.NewLine
                    + PostageAccount.PassPhrase
                    + Environment.NewLine
                    + Environment.NewLine
                    + "Be sure to remember your Pass Phrase -- you cannot access your postage account without it.   ",
                    AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                Application.DoEvents();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Stores the pass phrase, XORed with the account number, only when the saved "Save
        /// Password" value is true in any letter case; otherwise it clears the stored value. It
        /// reads the registry setting rather than SavePwdCB, so an unsaved checkbox change has no
        /// effect here. The key is closed in finally.
        /// </summary>
        private void SavePassPhraseToRegistry()
        {
            RegistryKey rk = Registry.CurrentUser;
            RegistryKey sk = rk.CreateSubKey(@"Software\Quatalix\InstaPostage");
            try
            {
                string tmp1 = (string)sk.GetValue("Save Password", "False");
                if (tmp1.ToLower() == "true")
                {
                    try
                    {
                        string temp = EncryptDecrypt(this.PostageAccount.PassPhrase, this.PostageAccount.AccountNumber);
                        sk.SetValue("PassPhrase", temp);
                    }
                    catch (Exception ex)
                    {
                        SYLATRO.Utilities.DetailMessageBox DMB = new SYLATRO.Utilities.DetailMessageBox("Could not write values to Windows registry.", ex.Message, AppTitle, Icon);
                        DMB.Owner = this;
                        DMB.ShowDialog();
                    }
                } 
                else
                {
                    try
                    {
                        sk.SetValue("PassPhrase", "");
                    }
                    catch (Exception ex)
                    {
                        SYLATRO.Utilities.DetailMessageBox DMB = new SYLATRO.Utilities.DetailMessageBox("Could not write values to Windows registry.", ex.Message, AppTitle, Icon);
                        DMB.Owner = this;
                        DMB.ShowDialog();
                    }
                }
            }
            catch
            {
                MessageBox.Show("Could not write values to Windows registry.", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                sk.Close();
            }
        }
        #endregion

        /// <summary>
        /// Accepts digits only and stops at 5 trimmed characters unless a selection will be
        /// replaced; Backspace always passes. These are the same rules as AcctNumberTB_KeyPress
        /// with 5 in place of 7.
        /// </summary>
        private void ZIPCodeTB_KeyPress(object sender, KeyPressEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            // Allow the Backspace key to get through.
            if (e.KeyChar == (char)Keys.Back)
            {
                e.Handled = false;
                return;
            }

            // Block input once 5 chars are entered, unless some text
            // is selected and will be replaced by the entry.
            if ((tb.Text.Trim().Length >= 5) && (tb.SelectedText.Length == 0))
            {
                e.Handled = true;
                return;
            }
        
            // Ignore everything except digits 0 - 9.
            if ((e.KeyChar < '0') || (e.KeyChar > '9'))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Opens the URL stored in Links[0] in a 900×975 browser form, with a hint that depends on
        /// the main form's account type. It then re-runs CheckAccountStatus so a ZIP edited on the
        /// page refreshes the label. Exceptions, such as a malformed URL, are ignored.
        /// </summary>
        private void EditMailFromZIPlinkLBL_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string message = this.mainform.CurrentAccountType == MainForm.ACCOUNT_TYPE_DYMO ? "Click Physical Address on the account webpage to edit your Mailing Post Office." : "Click Update Profile, Physical Address & Local Post Office on the account webpage to edit your Mailing Post Office.";

                WebBrowserWithDoneButtonForm wf = new WebBrowserWithDoneButtonForm(new Uri(this.EditMailFromZIPlinkLBL.Links[0].LinkData.ToString()) , new Size(900 ,975), message, mainform.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                wf.Owner = this;
                wf.ShowDialog();

                CheckAccountStatus();
            }
            catch (Exception)
            {
            }
        }
    }
}
