/*
 * Walks a user through resetting an account pass phrase against the label server web service, in
 * two stages. First the user enters the email on file, and SubmitButton_Click sends it to
 * GetChallengeQuestion; if it is accepted, the returned question is shown and the answer and new
 * pass phrase fields are enabled. Then CreatePassPhraseButton_Click sends the answer and new
 * phrase to ResetSuspendedAccount and, on success, stores the phrase in NewPassPhrase for the
 * caller. The CanClose flag, checked in FormClosing, keeps the dialog open until a reset succeeds
 * or Cancel is clicked.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SYLATRO.Utilities;
using Microsoft.Win32;

namespace TorsaVel
{
    public partial class ResetPassPhraseForm : Form
    {
        /// <summary>
        /// Stays empty until a reset succeeds; the caller reads the trimmed new phrase from here
        /// after the dialog closes.
        /// </summary>
        public string NewPassPhrase = String.Empty;
        private MainForm mainform;
        /// <summary>
        /// Gate read by ResetPassPhraseForm_FormClosing; it starts false, so every close attempt is
        /// cancelled until a handler sets it.
        /// </summary>
        private bool CanClose;
        /// <summary>
        /// The MainForm supplies the account, proxy, service URL and title used by Load and by
        /// every server call.
        /// </summary>
        public ResetPassPhraseForm(MainForm mf)
        {
            InitializeComponent();
            mainform = mf;
            // Must follow InitializeComponent, because it recolours controls that the designer
            // code creates.
            Color Quatalix_Blue = ColorTranslator.FromHtml("#003399");
            label1.ForeColor = Quatalix_Blue;
            label2.ForeColor = Quatalix_Blue;
            CreatePassPhraseButton.ForeColor = Quatalix_Blue;
        }

        private void ResetPassPhraseForm_Load(object sender, EventArgs e)
        {
            // Replaces the designer's placeholder prompt with the real account number.
            label1.Text = "What is the email address you provided for account " + mainform.PostageAccount.AccountNumber + "?";
            try
            {
                RegistryKey rk = Registry.CurrentUser;
                // CreateSubKey opens the key, or creates it if it is absent, so a first run reads
                // the "False" default instead of failing.
                RegistryKey subKey = rk.CreateSubKey("Software\\Quatalix\\InstaPostage");
                string MakeVisible = (string)subKey.GetValue("Make Pass Phrase Visible", "False"); 
                subKey.Close();
                // Only the exact string "True" checks the box; any other stored value leaves it
                // unchecked.
                if (MakeVisible == "True")
                {
                    VisiblePassPhraseCB.Checked = true;
                }
                // Masking is applied explicitly because CheckedChanged fires only when Checked
                // actually changes, and an unchecked box never raises it.
                if (VisiblePassPhraseCB.Checked)
                {
                    NewPassPhraseTB.UseSystemPasswordChar = false;
                }
                else
                {
                    NewPassPhraseTB.UseSystemPasswordChar = true;
                }
            }
            catch (Exception SettingsExcep)
            {
                DetailMessageBox MsgBox = new DetailMessageBox("Could not read values from Windows registry.", SettingsExcep.Message, this.Text, this.Icon);
                MsgBox.Owner = this;
                MsgBox.ShowDialog();
            }
        }
 
        private void SubmitButton_Click(object sender, EventArgs e)
        {
            //Trim and truncate if necessary
            EmailTB.Text = EmailTB.Text.Trim();
            // MaxLength stops typing past 64 characters but not text set by code, so the length is
            // capped again here.
            if (EmailTB.Text.Length > 64)
                EmailTB.Text = EmailTB.Text.Substring(0, 64);

            // Each call builds a fresh client from the current account settings; no client is kept
            // between clicks.
            QuatalixLabelServer ELS = new QuatalixLabelServer(mainform.ServiceUrls.LabelServerUrl);
            ELS.Proxy = mainform.PostageAccount.Proxy;
            ELS.AccountNumber = mainform.PostageAccount.AccountNumber;
            ELS.PassPhrase = mainform.PostageAccount.PassPhrase;

            try
            {
                ELS.GetChallengeQuestion(EmailTB.Text);
            }
            //Web Service threw exception - alert the user and try again
            catch (Exception ex)
            {
                // The log line and the dialog apply the same address substitution, but only the
                // dialog detail is cut to its first 1024 characters.
                MainForm.logger.Error("Couldn't get the account's challenge question.  Exception: {0}",ex.Message.Replace("service@mailer.example", "help@mailer.example"));

                DetailMessageBox MsgBox = new DetailMessageBox("An error ocurred while checking the account's challenge question.",
                        (ex.Message.Length > 1024 ? ex.Message.Substring(0, 1024).Replace("service@mailer.example", "help@mailer.example") : ex.Message.Replace("service@mailer.example", "help@mailer.example")), 
                          this.Text, this.Icon);
                MsgBox.Owner = this;
                MsgBox.ShowDialog();

                // The early return keeps the email stage active so the user can correct the
                // address and press Continue again.
                System.Windows.Forms.Application.DoEvents();
                this.Cursor = System.Windows.Forms.Cursors.Default;
                return;
            }
            // Only this status is treated as a mismatch; any other status is handled as a
            // confirmed address and shows the returned question.
            if (ELS.ChallengeQuestionResponse.Status == 12508)
            {
                MessageBox.Show("The email address provided does not match the address saved in the account.", mainform.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                EmailTB.SelectAll();
                EmailTB.Focus();
            }
            else
            {
                //The email address has been confirmed.  Show the challenge question and the rest of the controls.
                SubmitButton.Enabled = false;
                SecurityQuestionLBL.Text = ELS.ChallengeQuestionResponse.Question;
                // Every second-stage control is enabled only when the question is non-empty; with
                // Continue disabled, editing the email re-enables it through EmailTB_TextChanged.
                label2.Enabled = (SecurityQuestionLBL.Text.Length > 0);
                label3.Enabled = (SecurityQuestionLBL.Text.Length > 0);
                label4.Enabled = (SecurityQuestionLBL.Text.Length > 0);
                SecurityQuestionLBL.Enabled = (SecurityQuestionLBL.Text.Length > 0);
                SecurityQuestionAnswerTB.Enabled = (SecurityQuestionLBL.Text.Length > 0);
                if (SecurityQuestionAnswerTB.Enabled) {SecurityQuestionAnswerTB.Focus();}
                NewPassPhraseTB.Enabled = (SecurityQuestionLBL.Text.Length > 0);
                NewPassPhraseNotesLBL.Enabled = (SecurityQuestionLBL.Text.Length > 0);
            }
        }

        private void EmailTB_TextChanged(object sender, EventArgs e)
        {
            // Whitespace-only input keeps Continue disabled, e.g. "   " trims to length 0.
            SubmitButton.Enabled = (EmailTB.Text.Trim().Length > 0);
        }
        /// <summary>
        /// Trims the answer and caps it at 50 characters, and trims the new phrase and caps it at
        /// 64, the same limits as the boxes' MaxLength. It then sends both to ResetSuspendedAccount
        /// and reports the same two rejected statuses as CreatePassPhraseButton_Click; otherwise it
        /// only sets CanClose.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            SecurityQuestionAnswerTB.Text = SecurityQuestionAnswerTB.Text.Trim();
            if (SecurityQuestionAnswerTB.Text.Length > 50)
                SecurityQuestionAnswerTB.Text = SecurityQuestionAnswerTB.Text.Substring(0, 50);
            NewPassPhraseTB.Text = NewPassPhraseTB.Text.Trim();
            if (NewPassPhraseTB.Text.Length > 64)
                NewPassPhraseTB.Text = NewPassPhraseTB.Text.Substring(0, 64);

            QuatalixLabelServer ELS = new QuatalixLabelServer(mainform.ServiceUrls.LabelServerUrl);
            ELS.Proxy = mainform.PostageAccount.Proxy;
            ELS.AccountNumber = mainform.PostageAccount.AccountNumber;
            ELS.PassPhrase = mainform.PostageAccount.PassPhrase;

            try
            {
                ELS.ResetSuspendedAccount(SecurityQuestionAnswerTB.Text, NewPassPhraseTB.Text);
            }
            //Web Service threw exception - alert the user and try again
            catch (Exception ex)
            {
                MainForm.logger.Error("Couldn't get the account's challenge question.  Exception: {0}",ex.Message.Replace("service@mailer.example", "help@mailer.example"));

                DetailMessageBox MsgBox = new DetailMessageBox("An error ocurred while checking the account's challenge question.",
                        (ex.Message.Length > 1024 ? ex.Message.Substring(0, 1024).Replace("service@mailer.example", "help@mailer.example") : ex.Message.Replace("service@mailer.example", "help@mailer.example")), 
                          this.Text, this.Icon);
                MsgBox.Owner = this;
                MsgBox.ShowDialog();

                System.Windows.Forms.Application.DoEvents();
                this.Cursor = System.Windows.Forms.Cursors.Default;
                return;
            }
            // This status is reported as a wrong answer, and focus returns to the answer box for
            // another try.
            if (ELS.ResetSuspendedAccountRequestResponse.Status == 12509)
            {
                MessageBox.Show("The answer to the challenge question is not correct.", mainform.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                SecurityQuestionAnswerTB.SelectAll();
                SecurityQuestionAnswerTB.Focus();
            }
            else
            {
                // The return keeps CanClose false on this status.
                if (ELS.ResetSuspendedAccountRequestResponse.Status == 12669)
                {
                    MessageBox.Show("The new Pass Phrase cannot match up to the four previously used Pass Phrases.", mainform.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    NewPassPhraseTB.SelectAll();
                    NewPassPhraseTB.Focus();
                    return;
                }
                CanClose = true;
            }
        }

        private void EnableCreatePassPhraseButton()
        {
            // Both fields need non-whitespace text; both TextChanged handlers call this, so the
            // button follows edits to either box.
            CreatePassPhraseButton.Enabled = 
                (SecurityQuestionAnswerTB.Text.Trim().Length > 0 && NewPassPhraseTB.Text.Trim().Length > 0);
        }
        private void SecurityQuestionAnswerTB_TextChanged(object sender, EventArgs e)
        {
            EnableCreatePassPhraseButton();
        }

        private void NewPassPhraseTB_TextChanged(object sender, EventArgs e)
        {
            EnableCreatePassPhraseButton();
        }

        private void ResetPassPhraseForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Also blocks the title-bar close box, so while CanClose is false the dialog can only
            // be left through Cancel or a successful reset.
            if (!CanClose) {e.Cancel = true;}
        }

        private void CreatePassPhraseButton_Click(object sender, EventArgs e)
        {
            // Both are reset first. The close that the button's DialogResult of OK triggers is
            // then cancelled unless this attempt succeeds, and a failed attempt leaves no stale
            // phrase behind.
            CanClose = false;
            NewPassPhrase = String.Empty;

            QuatalixLabelServer ELS = new QuatalixLabelServer(mainform.ServiceUrls.LabelServerUrl);
            ELS.Proxy = mainform.PostageAccount.Proxy;
            ELS.AccountNumber = mainform.PostageAccount.AccountNumber;
            ELS.PassPhrase = mainform.PostageAccount.PassPhrase;

            try
            {
                // The values are trimmed but not truncated here; the boxes' MaxLength bounds typed
                // input to 50 and 64 characters.
                ELS.ResetSuspendedAccount(SecurityQuestionAnswerTB.Text.Trim(), NewPassPhraseTB.Text.Trim());
            }
            //Web Service threw exception - alert the user and try again
            catch (Exception ex)
            {
                MainForm.logger.Error("Couldn't reset the Pass Phrase.  Exception: {0}",ex.Message.Replace("service@mailer.example", "help@mailer.example"));

                DetailMessageBox MsgBox = new DetailMessageBox("An error ocurred while reseting the Pass Phrase.",
                        (ex.Message.Length > 1024 ? ex.Message.Substring(0, 1024).Replace("service@mailer.example", "help@mailer.example") : ex.Message.Replace("service@mailer.example", "help@mailer.example")), 
                          this.Text, this.Icon);
                MsgBox.Owner = this;
                MsgBox.ShowDialog();

                System.Windows.Forms.Application.DoEvents();
                this.Cursor = System.Windows.Forms.Cursors.Default;
                return;
            }
            // The checks run in this order: wrong answer, reused phrase, then any other
            // non-Success status shown with its code. Only Success reaches the assignment below.
            if (ELS.ResetSuspendedAccountRequestResponse.Status == 12509)
            {
                MessageBox.Show("The challenge question answer is not correct.", mainform.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                SecurityQuestionAnswerTB.SelectAll();
                SecurityQuestionAnswerTB.Focus();
            }
            else
            {
                if (ELS.ResetSuspendedAccountRequestResponse.Status == 12669)
                {
                    MessageBox.Show("The new Pass Phrase cannot match up to the four previously used Pass Phrases.", mainform.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    NewPassPhraseTB.SelectAll();
                    NewPassPhraseTB.Focus();
                    return;
                }
                // Covers every remaining status, e.g. a code other than 12509, 12669 or Success is
                // displayed as "Error code: N".
                if (ELS.ResetSuspendedAccountRequestResponse.Status != (int)QuatalixLabelServer.CGIReturnCodes.Success)
                {
                    MessageBox.Show("An error ocurred while creating a new Pass Phrase." + Environment.NewLine + Environment.NewLine +
                        "Error code: " + ELS.ResetSuspendedAccountRequestResponse.Status.ToString(), mainform.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    NewPassPhraseTB.SelectAll();
                    NewPassPhraseTB.Focus();
                    return;
                }

                // This is set before CanClose, so the phrase is available whenever the dialog
                // closes with OK.
                NewPassPhrase = NewPassPhraseTB.Text.Trim();
                CanClose = true;
                // Mono tries the close as soon as the button sets DialogResult, before this handler
                // has allowed it; set again, it closes now.
                DialogResult = DialogResult.OK;
            }
        }

        private void CncelButton_Click(object sender, EventArgs e)
        {
            // CanClose must be set before Close, or FormClosing would cancel it; the button's
            // DialogResult of Cancel tells the caller that nothing changed.
            CanClose = true;
            this.Close();
        }

        private void VisiblePassPhraseCB_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecked masks the text with the system password character. The choice is not
            // written back to the registry here.
            if (VisiblePassPhraseCB.Checked)
            {
                NewPassPhraseTB.UseSystemPasswordChar = false;
            }
            else
            {
                NewPassPhraseTB.UseSystemPasswordChar = true;   
            }
        }
}
}
