/*
 * Lets the user top up a postage account from a fixed-size dialog. The constructor reads the
 * balance and the card code from the MainForm's PostageAccount and fills the labels. When a
 * shortfall is passed in, it also shows a red "needed" row and preselects the smallest preset
 * amount that covers it. Buy Now sends a purchase through QuatalixLabelServer with the account's
 * number, pass phrase and proxy, then UpdateStatus fetches the new balance before the dialog
 * closes itself through CloseButton. Change Payment Method and the help handler open pages in the
 * default browser via OpenWebPage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Resources;

namespace TorsaVel
{
    public class BuyPostage : System.Windows.Forms.Form
    {        
        /// <summary>
        /// Account-type codes compared against mainform.CurrentAccountType; the help handler tests
        /// TORSAVELONLY.
        /// </summary>
        private const int SHEETSTAMPS = 1;
        private const int TORSAVEL = 2;
        private const int TORSAVELONLY = 3;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label BalanceLabel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox AmountCB;
        private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button BuyButton;
        private System.Windows.Forms.Button CloseButton;

        private MainForm mainform;
        private string AppTitle;
        private string QuatalixWebsiteServerUrl;
        /// <summary>
        /// Read by MyClosingCode on every close attempt; it is set to true in the constructor and
        /// by CloseButton_Click.
        /// </summary>
        private bool CanClose;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label PaymentMethodLabel;
        private System.Windows.Forms.Button PaymentMethodButton;
		private System.Windows.Forms.Label PostageNeededLabel;
		private System.Windows.Forms.Label label3;
        private System.ComponentModel.Container components = null;

        public BuyPostage(MainForm mf, decimal postageneeded)
        {
            InitializeComponent();
            mainform = mf;
            Icon = mainform.Icon;
            // Copied once here, so PaymentMethodButton_Click uses the URL as it was when the
            // dialog opened.
            QuatalixWebsiteServerUrl = mainform.ServiceUrls.QuatalixWebsiteServerUrl;
            AppTitle = mainform.Text;

            this.Closing += new System.ComponentModel.CancelEventHandler(MyClosingCode);
            CanClose = true;
            // Index 0 is $10, the default that stays selected when no shortfall is given or it is
            // 10 or less.
            AmountCB.SelectedIndex = 0;
			decimal thebalance = mf.PostageAccount.Balance;
			thebalance = Utilities.RoundThirdDecimalPlaceToZeroOrFive(thebalance);
			// Three decimals only when a fraction of a cent remains; e.g. 12.345 % .01 is 0.005,
			// giving "c3", while 12.34 gives "c2".
			BalanceLabel.Text = thebalance.ToString((thebalance % .01m) > 0 ? "c3" : "c2");
			string creditcardtype;
			// Maps a single-letter card code to a display name; surrounding spaces are trimmed
			// first, and an unrecognised code falls back to the generic word "payment".
			switch (mainform.PostageAccount.CreditCardType.Trim())
			{
				case "Z":
					creditcardtype = "Direct Debit";
					break;
				case "B":
					creditcardtype = "Carte Blanche";
					break;
				case "V":
					creditcardtype = "Visa";
					break;
				case "M":
					creditcardtype = "MasterCard";
					break;
				case "A":
					creditcardtype = "American Express";
					break;
				case "D":
					creditcardtype = "Diner's Club";
					break;
				case "N":
					creditcardtype = "Discover/Novus";
					break;
				case "L":
					creditcardtype = "Bill Me Later";
					break;
				case "U":
					creditcardtype = "Bill Me Later Business account";
					break;
				default:
					creditcardtype = "payment";
					break;

			}
			PaymentMethodLabel.Text = "Your " + creditcardtype + " information is already on file. Click Change to change or update your information.";
			if (postageneeded > 0)
			{
				Graphics gr = this.CreateGraphics();
				// Grows the layout by 25 pixels at 96 DPI, scaled with screen DPI: at 120 DPI,
				// 1.25 * 25 = 31.25, truncated to 31.
				float Scale = gr.DpiX / 96.0f;
				int adjust = (int)(Scale * 25);
				this.Height = this.Height + adjust;
				groupBox2.Height = groupBox2.Height + adjust;
				label2.Top = label2.Top + adjust;
				AmountCB.Top = AmountCB.Top + adjust;
				BuyButton.Top = BuyButton.Top + adjust;
				groupBox1.Top = groupBox1.Top + adjust;
				CloseButton.Top = CloseButton.Top + adjust;
				// Centres the shortfall row between the balance row and the amount row after the
				// shift; e.g. with label1 at 30 and label2 at 64 + 31 = 95, it lands at 30 + 65 /
				// 2 = 62.
				label3.Top = label1.Top + (label2.Top - label1.Top) / 2;
				PostageNeededLabel.Top = label3.Top;
				PostageNeededLabel.Text = postageneeded.ToString((postageneeded % .01m) > 0 ? "c3" : "c2");
				label3.Visible = true;
				PostageNeededLabel.Visible = true;
				// These indexes must match the AmountCB item order. The smallest preset that
				// covers the shortfall is picked, e.g. 30.00 selects index 2 ($50); above $500 the
				// largest, index 8.
				if ((postageneeded > 10) && (postageneeded <= 25))
				{
					AmountCB.SelectedIndex = 1;
				}
				else if ((postageneeded > 25) && (postageneeded <= 50))
				{
					AmountCB.SelectedIndex = 2;
				}
				else if ((postageneeded > 50) && (postageneeded <= 75))
				{
					AmountCB.SelectedIndex = 3;
				}
				else if ((postageneeded > 75) && (postageneeded <= 100))
				{
					AmountCB.SelectedIndex = 4;
				}
				else if ((postageneeded > 100) && (postageneeded <= 200))
				{
					AmountCB.SelectedIndex = 5;
				}
				else if ((postageneeded > 200) && (postageneeded <= 300))
				{
					AmountCB.SelectedIndex = 6;
				}
				else if ((postageneeded > 300) && (postageneeded <= 400))
				{
					AmountCB.SelectedIndex = 7;
				}
				else if (postageneeded > 400)
				{
					AmountCB.SelectedIndex = 8;
				}
				else
					AmountCB.SelectedIndex = 0;
			}
        }

        /// <summary>
        /// Releases the designer container's components before the base form disposes itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the layout. The AmountCB item order here is what the constructor's SelectedIndex
        /// choices depend on, and the positions set here are the ones the constructor shifts when a
        /// shortfall is shown.
        /// </summary>
        private void InitializeComponent() 
        {
			this.BalanceLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.BuyButton = new System.Windows.Forms.Button();
			this.AmountCB = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
			this.PostageNeededLabel = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
            this.CloseButton = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.PaymentMethodLabel = new System.Windows.Forms.Label();
			this.PaymentMethodButton = new System.Windows.Forms.Button();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // BalanceLabel
            // 
            this.BalanceLabel.Location = new System.Drawing.Point(209, 30);
			this.BalanceLabel.Name = "BalanceLabel";
            this.BalanceLabel.Size = new System.Drawing.Size(89, 14);
            this.BalanceLabel.TabIndex = 0;
            this.BalanceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(42, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(168, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Current postage account balance:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.BuyButton);
            this.groupBox2.Controls.Add(this.AmountCB);
            this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.PostageNeededLabel);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.BalanceLabel);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Location = new System.Drawing.Point(13, 14);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(315, 140);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Postage Detail";
            // 
            // BuyButton
            // 
            this.BuyButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.BuyButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.BuyButton.Location = new System.Drawing.Point(109, 97);
            this.BuyButton.Name = "BuyButton";
            this.BuyButton.Size = new System.Drawing.Size(97, 28);
            this.BuyButton.TabIndex = 1;
            this.BuyButton.Text = "Buy Now";
            this.BuyButton.Click += new System.EventHandler(this.BuyButton_Click);
            // 
            // AmountCB
            // 
            this.AmountCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.AmountCB.Items.AddRange(new object[] {
												"$10",
                                                "$25",
                                                "$50",
                                                "$75",
                                                "$100",
                                                "$200",
                                                "$300",
                                                "$400",
                                                "$500"});
            this.AmountCB.Location = new System.Drawing.Point(228, 61);
            this.AmountCB.Name = "AmountCB";
            this.AmountCB.Size = new System.Drawing.Size(70, 21);
            this.AmountCB.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(52, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(158, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Amount of postage to purchase:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// PostageNeededLabel
			// 
			this.PostageNeededLabel.ForeColor = System.Drawing.Color.Red;
			this.PostageNeededLabel.Location = new System.Drawing.Point(209, 45);
			this.PostageNeededLabel.Name = "PostageNeededLabel";
			this.PostageNeededLabel.Size = new System.Drawing.Size(89, 14);
			this.PostageNeededLabel.TabIndex = 0;
			this.PostageNeededLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.ForeColor = System.Drawing.Color.Red;
			this.label3.Location = new System.Drawing.Point(74, 45);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(136, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "Additional postage needed:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label3.Visible = false;
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CloseButton.Location = new System.Drawing.Point(261, 278);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(67, 25);
            this.CloseButton.TabIndex = 3;
            this.CloseButton.Text = "Close";
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.PaymentMethodLabel);
            this.groupBox1.Controls.Add(this.PaymentMethodButton);
            this.groupBox1.Location = new System.Drawing.Point(14, 162);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(314, 110);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Payment Method";
            // 
            // PaymentMethodLabel
            // 
            this.PaymentMethodLabel.Location = new System.Drawing.Point(27, 21);
            this.PaymentMethodLabel.Name = "PaymentMethodLabel";
            this.PaymentMethodLabel.Size = new System.Drawing.Size(260, 41);
            this.PaymentMethodLabel.TabIndex = 0;
            // 
            // PaymentMethodButton
            // 
            this.PaymentMethodButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.PaymentMethodButton.Location = new System.Drawing.Point(79, 69);
			this.PaymentMethodButton.Name = "PaymentMethodButton";
            this.PaymentMethodButton.Size = new System.Drawing.Size(157, 28);
			this.PaymentMethodButton.TabIndex = 2;
			this.PaymentMethodButton.Text = "Change Payment Method";
            this.PaymentMethodButton.Click += new System.EventHandler(this.PaymentMethodButton_Click);
            // 
            // BuyPostage
            // 
            this.AcceptButton = this.CloseButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(341, 311);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BuyPostage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Buy Postage";
            this.Load += new System.EventHandler(this.BuyPostage_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        #region UpdateStatus
        /// <summary>
        /// Returns false if the status request throws, after showing the error; otherwise it shows
        /// the server's balance, rounded and formatted the same way as in the constructor.
        /// </summary>
        private bool UpdateStatus()
        {
            this.Cursor = Cursors.WaitCursor;

            // Each call builds a fresh request object and copies the credentials and proxy from
            // the shared PostageAccount.
            QuatalixLabelServer webRequest = new QuatalixLabelServer(mainform.ServiceUrls.LabelServerUrl);
            webRequest.AccountNumber = mainform.PostageAccount.AccountNumber;
            webRequest.PassPhrase = mainform.PostageAccount.PassPhrase;
            webRequest.Proxy = mainform.PostageAccount.Proxy;
            try
            {
                webRequest.GetAccountStatus();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error checking account status: " + ex.Message, AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            BalanceLabel.Text = webRequest.AccountStatus.CertifiedIntermediary.PostageBalance.ToString("C2");
			decimal thebalance = webRequest.AccountStatus.CertifiedIntermediary.PostageBalance;
			thebalance = Utilities.RoundThirdDecimalPlaceToZeroOrFive(thebalance);
			BalanceLabel.Text = thebalance.ToString((thebalance % .01m) > 0 ? "c3" : "c2");
			this.Cursor = Cursors.Default;
            return true;
        }
        #endregion

        #region BuyButton_Click
        private void BuyButton_Click(object sender, System.EventArgs e)
        {
            // The wait cursor is reset on both the failure and success paths below.
            this.Cursor = Cursors.WaitCursor;
            // BuyButton carries no DialogResult (under Mono a button's DialogResult closes the
            // dialog before its Click handler runs), so the dialog stays open when the purchase fails.
            MainForm.logger.Info("Attempting to buy {0} of postage", AmountCB.Text);
            // Set up the request
            QuatalixLabelServer webRequest = new QuatalixLabelServer(mainform.ServiceUrls.LabelServerUrl);
            webRequest.AccountNumber = mainform.PostageAccount.AccountNumber;
            webRequest.PassPhrase = mainform.PostageAccount.PassPhrase;
            webRequest.Proxy = mainform.PostageAccount.Proxy;           
            // Process the web request.
            try
            {
                // Strips the dollar sign from the selected preset, so "$25" becomes 25 before the
                // purchase; Convert.ToDecimal parses with the current culture.
                webRequest.BuyPostage(Convert.ToDecimal(AmountCB.Text.Replace("$", "")));
            }
            catch (Exception ex)
            {
                MainForm.logger.Error("Couldn't buy postage.  Exception: {0}", ex.Message);
                MessageBox.Show("An error ocurred while attempting to purchase postage.   \n\n" + ex.Message + "   ", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Lets pending window messages run, so the form can repaint once the message box
                // is gone and before the cursor is restored.
                System.Windows.Forms.Application.DoEvents();
                this.Cursor = Cursors.Default;
                return;
            }
            // Update balance display
            UpdateStatus();
            MainForm.logger.Info("Successfully bought {0} of postage", AmountCB.Text);
            MessageBox.Show(AmountCB.Text + " of postage was successfully purchased.   ", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            this.Cursor = Cursors.Default;
            // Raises CloseButton's Click, which sets CanClose, and its DialogResult of Cancel then
            // closes the dialog.
            CloseButton.PerformClick();
        }
        #endregion

        #region CloseButton_Click
        private void CloseButton_Click(object sender, EventArgs e)
        {
            CanClose = true;
        }
        #endregion

        #region MyClosingCode
        /// <summary>
        /// When CanClose is false, the close is cancelled once and the flag is reset, so the next
        /// close attempt goes through.
        /// </summary>
        protected void MyClosingCode(object sender, CancelEventArgs e)
        {
            if (CanClose)
                e.Cancel = false;
            else
            {
                e.Cancel = true;
                CanClose = true;
            }
        }
        #endregion

        #region PaymentMethodButton_Click
        private void PaymentMethodButton_Click(object sender, EventArgs e)
        {
            // Only the web password is URL-escaped; the account number is inserted into the query
            // string as is.
            OpenWebPage(QuatalixWebsiteServerUrl + "/Account/LogIn/?SerialNumber=" + mainform.PostageAccount.AccountNumber + "&AccountPW=" + Uri.EscapeDataString(mainform.PostageAccount.WebPassword) + "&ChangePayment=Yes");
        }
        #endregion
        #region OpenWebPage
        /// <summary>
        /// With UseShellExecute, the shell opens the URL in the default browser; a failure to start
        /// is reported in a DetailMessageBox instead of being thrown.
        /// </summary>
        private void OpenWebPage(string url)
        {
            Process myProcess = new Process();
            myProcess.StartInfo.FileName = url;
            myProcess.StartInfo.UseShellExecute = true;
            myProcess.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            myProcess.StartInfo.RedirectStandardOutput = false;
            myProcess.StartInfo.Arguments = "";
            try
            {
                myProcess.Start();
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                SYLATRO.Utilities.DetailMessageBox dlg = new SYLATRO.Utilities.DetailMessageBox("Could not open the requested web page.", ex.Message, AppTitle, Icon);
                dlg.ShowDialog();
                System.Windows.Forms.Application.DoEvents();
            }
        }
        #endregion

		#region BuyPostage_Load
		private void BuyPostage_Load(object sender, System.EventArgs e)
		{
		}
        #endregion

		#region BuyPostage_HelpRequested
		private void BuyPostage_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
            // Accounts of type TORSAVELONLY get their own help pages, and all other account types
            // share the printable-postage help.
            if (mainform.CurrentAccountType == TORSAVELONLY)
                OpenWebPage(mainform.ServiceUrls.QuatalixWebsiteServerUrl + "/TorsaVelHelp/");
            else
                OpenWebPage(mainform.ServiceUrls.QuatalixWebsiteServerUrl + "/PrintablePostageHelp/");
		}
		#endregion

	}
}
