/*
 * Switches the main window between a sheet layout, a grid of 24 stamps in 4 columns, and a roll
 * layout, and runs the start-up sequence. That sequence reads proxy and account settings from the
 * current user's registry, runs a setup wizard when no account is stored, and checks for updates.
 * SetMode is the hub: mode buttons, menu items and the Load handler all call it with the new and
 * the previous mode. It swaps the visible panels, shortcut keys, icon and menu text, and saves the
 * roll settings when leaving roll mode. Sheet state lives in Stamp, StampCount and MaxColumnCount,
 * and InitStamps must run after SetMode has set StampCount. When a file path is passed on the
 * command line, the form stays hidden, the file is processed and the application exits.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Cryptography;
using System.Collections;
using Microsoft.Win32;
using System.IO.Ports;
using System.Diagnostics;
using System.Drawing.Printing;
using SYLATRO.Utilities;
using PrinterHelper;
using System.Security.AccessControl;
using System.Linq;

namespace TorsaVel
{
    public partial class MainForm : Form
    {
        #region MouseDown/Drag control code

        private void SheetStampsReferenceIdCB_DropDown(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sets the focus to the sheet stamps panel.
        /// </summary>
        private void SheetStampsPanel_Click(object sender, EventArgs e)
        {
            SheetStampsPanel.Focus();
        }

        private void InitStamps(int stampcount)
        {
            // Allocates one SingleStamp2 per sheet position. The same PostageRate instance, a
            // 10-unit first-class letter rate, is passed to each constructor.
            Stamp = new SingleStamp2[stampcount];
            PostageRate pr = new PostageRate(MailService.First, Shape.Letter, 10, "First-Class",
                PostageAccount.MeterType, PostageAccount.CurrentDateTime);
            for (int i = 0; i < stampcount; i++) Stamp[i] = new SingleStamp2(pr);
        }

        /// <summary>
        /// Selects all stamps on the sheet.
        /// </summary>
        private void SelectAllButton_Click(object sender, EventArgs e)
        {
            // Shows the full count at once. DrawStamps356_2 recounts the selected stamps and
            // writes this label again after redrawing.
            PrintSummaryLBL2.Text = StampCount.ToString() + " stamps selected.";
            PrintSummaryLBL2.Refresh();
            // Layout is suspended while every stamp is marked selected, and the whole sheet is
            // redrawn in one pass.
            SheetStampsPanel.SuspendLayout();
            for (int i = 0; i < StampCount; i++) Stamp[i].Selected = true;
            DrawStamps356_2();
            SheetStampsPanel.ResumeLayout();
        }

        /// <summary>
        /// Open the About page.
        /// </summary>
        private void toolStripMenuSheetStampsHelpAbout_Click(object sender, EventArgs e)
        {
            AboutForm f = new AboutForm(this);
            f.ShowDialog();
        }

        /// <summary>
        /// Open the online help.
        /// </summary>
        private void toolStripMenuSheetStampsHelpWebHelp_Click(object sender, EventArgs e)
        {
            DoOnlineHelp();
        }

        /// <summary>
        /// Opens the photo postage web page.
        /// </summary>
        private void toolStripMenuSheetStampsHelpPip_Click(object sender, EventArgs e)
        {
            OpenWebPage("http://www.photo-stamp.example/?referredby=wi05");
        }

        /// <summary>
        /// Link to the support chat page
        /// </summary>
        private void chatWithASupportSpecialistToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenWebPage(ServiceUrls.ObderaSupportChatUrl);
        }

        /// <summary>
        /// Link to do account properties/preferences.
        /// </summary>
		private void toolStripMenuSheetStampsAccountPreferences_Click(object sender, EventArgs e)
		{
		    DoAccountSetup(false);
		}

        /// <summary>
        /// Link to usage page.
        /// </summary>
        private void toolStripMenuSheetStampsAccountUsage_Click(object sender, EventArgs e)
        {
            DoAcctTransactionLog();
        }

        /// <summary>
        /// Link to refund request page.
        /// </summary>
		private void toolStripMenuSheetStampsRequestRefund_Click(object sender, EventArgs e)
		{
		    DoRequestRefund();
		}

        /// <summary>
        /// Link to buy more postage.
        /// </summary>
        private void toolStripMenuSheetStampsAccountBuyPostage_Click(object sender, EventArgs e)
        {
            DoBuyPostage(0);
        }

        /// <summary>
        /// Link to manage the account online.
        /// </summary>
        private void toolStripMenuSheetStampsAccountManage_Click(object sender, EventArgs e)
        {
            DoAcctOnline();
        }

        /// <summary>
        /// Link to buy more postage.
        /// </summary>
        private void toolStripMenuSheetStampsPostageBuyPostage_Click(object sender, EventArgs e)
        {
            DoBuyPostage(0);
        }

        /// <summary>
        /// Sets the mode to sheet stamps.
        /// </summary>
		private void SheetTypeButton_Click(object sender, EventArgs e)
		{
		    // The previous mode is captured before the change so SetMode can tell whether it is
		    // leaving roll mode and must save roll settings.
		    int previousmode = CurrentMode;
		    CurrentMode = SHEETSTAMPS_356_2;
		    SetMode(CurrentMode,previousmode);
		}

        /// <summary>
        /// Opens the mailpiece guide me form.
        /// </summary>
		private void SheetStampsMailpieceGuideMeButton_Click(object sender, EventArgs e)
		{
		    // Keeps a single guide window. If the flag says one is open, that window is focused
		    // and restored from minimized instead of creating a second one.
		    if (MailpieceGuidMeFormIsOpen)
		    {
		        MailpieceGuidMeForm.Focus();
		        if (MailpieceGuidMeForm.WindowState == FormWindowState.Minimized)
		            MailpieceGuidMeForm.WindowState = FormWindowState.Normal;
		        return;
		    }
		    MailpieceGuidMeForm = new WebBrowserForm(this, new Uri(ServiceUrls.MailPieceGuidmeUrl));
		    MailpieceGuidMeForm.Text = "Mailpiece Help";
		    // Making this form the owner keeps the guide window above the main window while
		    // staying non-modal.
		    MailpieceGuidMeForm.Owner = this;
		    MailpieceGuidMeForm.Show();
		    MailpieceGuidMeFormIsOpen = true;
		}
        /// <summary>
        /// Set the mode for sheets/stamps or rolls.
        /// </summary>
        private void SetMode(int currentMode, int previousMode)
        {
            // The title is set first, so both mode branches and any reminder dialogs below show
            // the current application title.
            SetAppTitle();

			if (currentMode == SHEETSTAMPS_356_2)
			{
                // Leaving roll mode saves the roll-only state: toolbar visibility, printer and
                // tray. Registry failures are ignored, so a failed save never blocks the mode
                // switch.
                if (previousMode == TORSAVEL)
                {
                    //save to registry
                    try
                    {
                        RegistryKey UserSettings = Registry.CurrentUser.CreateSubKey(@"Software\Quatalix\InstaPostage");
                        UserSettings.SetValue("Show QuickStamps Toolbar", QuickStampsToolStrip.Visible.ToString());
                        UserSettings.SetValue("DYMO Printer", PrinterCB.Text);
                        UserSettings.SetValue("DYMO Twin Turbo Tray", PrinterLabelCB.Text);
                        UserSettings.Close();
                    }
                    catch { }
                }
                toolStripContainerSheetStamps.Visible = true;
				SheetStampsPanel.Visible = true;
				toolStripContainer1.Visible = false;
				panel1.Visible = false;
				// Fixes the sheet grid at 24 stamps in 4 columns, which gives 6 rows.
				// DrawStamps356_2 and DrawClickDragStamps both derive row and column from these
				// two values.
				StampCount = 24;
				MaxColumnCount = 4;
				// Selections are cleared only when re-entering sheet mode from sheet mode, which
				// is the case where the Stamp array already exists. Coming from roll mode keeps
				// whatever selection the stamps had.
				if (previousMode == SHEETSTAMPS_356_2) for (int i = 0; i < StampCount; i++) Stamp[i].Selected = false;
				// A fresh PictureBox array is sized to the new StampCount. Its elements are left
				// null here.
				StampPictureBox = new PictureBox[StampCount];
				Icon = sheetstampsIcon;
				SetFormSize();
				this.Refresh();
                // Shortcut keys are moved so Ctrl+M and Ctrl+P belong only to the visible menu.
                // Two menus assigning the same shortcut at once would compete for it.
                toolStripMenuSheetStampsFileSwitchToRolls.ShortcutKeys = Keys.M | Keys.Control;
                menuSwitchtoSheetStamps.ShortcutKeys = Keys.None;
                menuDymoPrint.ShortcutKeys = Keys.None;
                toolStripMenuSheetStampsFilePrint.ShortcutKeys = Keys.P | Keys.Control;
                UpdateSheetStampsBalanceLabels();
                DrawStamps356_2();
                // Sends the sheet image behind the other controls in the panel after it has been
                // redrawn.
                BlankSheet.SendToBack();
                // The sheet-supply reminder is shown only to one account type and only when the
                // account status is OK. The registry key name is handed to the reminder box, and
                // the prompt is skipped once that value reads "True".
                if (PostageAccount.StatusOK && CurrentAccountType == ACCOUNT_TYPE_DYMO)
                {
                    string key = "Sheet help for DYMO Stamps users";
                    RegistryKey UserSettings = Registry.CurrentUser.CreateSubKey(@"Software\Quatalix\InstaPostage\Reminders");
                    string setting = (string)UserSettings.GetValue(key, "False");
                    if (setting != "True")
                    {
                        YesNoRemindMsgBox yn = new YesNoRemindMsgBox(Icon,
                            "Sheet printing requires USPS approved DYMO Printable Postage Stamp Sheets. " +
                            Environment.NewLine + "Would you like to go to the online store to buy label sheets now?",
                            AppTitle, key);
                        if (yn.ShowDialog() == DialogResult.Yes) DoBuySupplies();
                    }
                }
			}
			else if (currentMode == TORSAVEL)
			{
				// Roll mode mirrors the sheet branch: it shows the roll containers and hides the
				// sheet ones.
				toolStripContainer1.Visible = true;
				panel1.Visible = true;
				toolStripContainerSheetStamps.Visible = false;
				SheetStampsPanel.Visible = false;
				this.Icon = dymoIcon;
                // Stacks the toolbars directly under the menu strip so that toggling the Quick
                // Stamps strip does not leave a gap.
                toolStrip1.Top = menuStrip1.Bottom;
                QuickStampsToolStrip.Top = toolStrip1.Bottom;
                string Show_QuickStamps = string.Empty;
                try
                {
                    RegistryKey UserSettings = Registry.CurrentUser.CreateSubKey(@"Software\Quatalix\InstaPostage");
                    // Defaults to "True" when nothing is stored. Only the exact string "False"
                    // hides the toolbar, and any other value shows it.
                    Show_QuickStamps = (string)UserSettings.GetValue("Show QuickStamps Toolbar", "True");
                    UserSettings.Close();
                }
                catch { }
                if (Show_QuickStamps == "False") QuickStampsToolStrip.Visible = false;
                else QuickStampsToolStrip.Visible = true;
                // The tooltip always describes the opposite of the current state, so the button
                // reads as a toggle.
                if (!QuickStampsToolStrip.Visible) this.quickStampsButton.ToolTipText = "Show Quick Stamps";
                else this.quickStampsButton.ToolTipText = "Hide Quick Stamps";
                toolStripMenuSheetStampsFileSwitchToRolls.ShortcutKeys = Keys.None;
                menuSwitchtoSheetStamps.ShortcutKeys = Keys.M | Keys.Control;
                menuDymoPrint.ShortcutKeys = Keys.P | Keys.Control;
                toolStripMenuSheetStampsFilePrint.ShortcutKeys = Keys.None;
                // Preselects the "First-Class" entry when the postage list contains it.
                // FindStringExact returns -1 when the entry is missing, and the selection is then
                // left alone.
                int firstclass = PostageValueCB.FindStringExact("First-Class");
                if (firstclass >= 0) PostageValueCB.SelectedIndex = firstclass;
				// Rebuilds the printer list for the current account type before the form is sized
				// and the chosen printer is recorded.
				BuildDymoPrinterList();
				
                this.SetFormSize();
                this.Refresh();
                // Records the printer selected after the rebuild as the baseline and clears the
                // changed flag, so later changes are measured from this point.
                CurrentDymoPrinter = this.PrinterCB.Text;
                bDymoPrinterChanged = false;
                this.OneStampPictureBox.Image = OneStamp.DrawDymoDisplayImage(PostageAccount.DeviceID, this.PostageAccount.MailingZip, PostageAccount.PieceCount);
                // Lets pending paint messages run so the roll view is drawn before any modal
                // reminder below appears.
                Application.DoEvents();
                // This is the inverse of the sheet reminder: roll supplies are suggested only to
                // accounts that are not of the ACCOUNT_TYPE_DYMO type. It uses the same "True"
                // suppression rule.
                if (PostageAccount.StatusOK && CurrentAccountType != ACCOUNT_TYPE_DYMO)
                {
                    string key = "Roll help for Printable Postage users";
                    RegistryKey UserSettings = Registry.CurrentUser.CreateSubKey(@"Software\Quatalix\InstaPostage\Reminders");
                    string setting = (string)UserSettings.GetValue(key, "False");
                    if (setting != "True")
                    {
                        YesNoRemindMsgBox yn = new YesNoRemindMsgBox(Icon,
                            "Roll printing requires USPS approved DYMO Stamps Postage Labels. " +
                            Environment.NewLine + "Would you like to go to the online store to buy label rolls now?",
                            AppTitle, key);
                        if (yn.ShowDialog() == DialogResult.Yes) DoBuySupplies();
                    }
                }
            }

            // Menu captions depend on the account type, not on the mode. Both branches set the
            // same switch captions and hide the postage-rate link and picture.
            if (CurrentAccountType == ACCOUNT_TYPE_DYMO) // Dymo Stamps
            {
                menuSwitchtoSheetStamps.Text = "Switch to Stamp Sheets...";
                toolStripMenuSheetStampsFileSwitchToRolls.Text = "Switch to Label Rolls...";
                toolStripMenuSheetStampsHelpWebHelp.Text = "DYMO Stamps Help...";
                torsaVelHelpToolStripMenuItem.Text = "DYMO Stamps Help...";
                aboutTorsaVelToolStripMenuItem.Text = "About DYMO Stamps...";
                toolStripMenuSheetStampsHelpAbout.Text = "About DYMO Stamps...";
				AboutPostageRatesPB.Visible = false;
				AboutPostageRatesLinkLabel.Visible = false;
            }
            else // printable postage or dymo web services
            {
                menuSwitchtoSheetStamps.Text = "Switch to Stamp Sheets...";
                toolStripMenuSheetStampsFileSwitchToRolls.Text = "Switch to Label Rolls...";
                toolStripMenuSheetStampsHelpWebHelp.Text = "DYMO Printable Postage Help...";
                torsaVelHelpToolStripMenuItem.Text = "DYMO Printable Postage Help...";
                aboutTorsaVelToolStripMenuItem.Text = "About DYMO Printable Postage...";
                toolStripMenuSheetStampsHelpAbout.Text = "About DYMO Printable Postage...";
				AboutPostageRatesPB.Visible = false;
				AboutPostageRatesLinkLabel.Visible = false;
            }

            
        }

        /// <summary>
        /// Enumerates the locally installed DYMO printers.
        /// </summary>
        public void BuildDymoPrinterList()
        {
            // Captures the current on-screen printer and tray before the data source is reset,
            // because rebinding clears the selection. These values are reapplied at the end and
            // win over the saved registry value.
            string dymoprinter = PrinterCB.Text;
            string dymotray = PrinterLabelCB.Text;
            string drivername = "";

            ArrayList lNamesList = new ArrayList();
            PrinterSettings settings = new PrinterSettings();
            for (int s = 0; s < PrinterSettings.InstalledPrinters.Count; s++)
            {
                // Filters installed printers by the driver name read from the registry rather than
                // by the queue name shown to the user.
                drivername = PrinterAttributeHelper.GetDriverNameFromRegistry(PrinterSettings.InstalledPrinters[s]);
                // These two account types accept only a fixed list of driver models. Two of the
                // models also require the TorsaVelLW400Upgrade flag. All comparisons ignore case
                // except the first, which uses an exact match.
                if (CurrentAccountType == ACCOUNT_TYPE_DYMO || CurrentAccountType == ACCOUNT_TYPE_DYMO_2D) //Dymo Stamps or Dymo Web Services
                {
                    if (drivername.Equals("DYMO LabelWriter 4XL") ||
                        string.Equals(drivername, "DYMO LabelWriter 400 Turbo", StringComparison.CurrentCultureIgnoreCase) ||
                        (string.Equals(drivername, "DYMO LabelWriter 400", StringComparison.CurrentCultureIgnoreCase) && PostageAccount.TorsaVelLW400Upgrade) ||
                        (string.Equals(drivername, "DYMO LabelWriter 450", StringComparison.CurrentCultureIgnoreCase) && PostageAccount.TorsaVelLW400Upgrade) ||
                        string.Equals(drivername, "DYMO LabelWriter 450 Turbo", StringComparison.CurrentCultureIgnoreCase) ||
                        string.Equals(drivername, "DYMO LabelWriter 450 Twin Turbo", StringComparison.CurrentCultureIgnoreCase) ||
                        string.Equals(drivername, "DYMO LabelWriter 450 DUO Label", StringComparison.CurrentCultureIgnoreCase) ||
                        string.Equals(drivername, "DYMO LabelWriter Twin Turbo", StringComparison.CurrentCultureIgnoreCase) ||
                        string.Equals(drivername, "DYMO LabelWriter DUO Label", StringComparison.CurrentCultureIgnoreCase) ||
                        string.Equals(drivername, "DYMO LabelWriter Wireless", StringComparison.CurrentCultureIgnoreCase))
                        lNamesList.Add(new DymoPrinter(PrinterSettings.InstalledPrinters[s], drivername));
                }
                else //Printable Postage (no restrictions)
                {
                    // Other account types accept any driver whose lower-cased name contains the
                    // brand text, except tape models.
                    if(drivername.ToLower().IndexOf("dymo") >= 0 && drivername.ToLower().IndexOf("duo tape") < 0)
                        lNamesList.Add(new DymoPrinter(PrinterSettings.InstalledPrinters[s], drivername));
                }
            }
            try
            {
                RegistryKey UserSettings = Registry.CurrentUser.CreateSubKey(@"Software\Quatalix\InstaPostage");
                string dymoprint = (string)UserSettings.GetValue("DYMO Printer", "");
                UserSettings.Close();

                // Clearing DataSource first forces the combo to rebind even if the same list
                // object would be assigned. When no printer matches, the combo is left unbound and
                // empty.
                PrinterCB.DataSource = null;
                if (lNamesList.Count > 0)
                {
                    PrinterCB.DataSource = lNamesList;
                    // Items are DymoPrinter objects. The combo shows PrinterName and uses
                    // DriverName as the value, so FindStringExact matches against printer names.
                    PrinterCB.DisplayMember = "PrinterName";
                    PrinterCB.ValueMember = "DriverName";

                    // A saved printer name is selected only if it is still installed. With no
                    // saved name, the first matching printer is chosen.
                    if (dymoprint.Length > 0)
                    {
                        int sp = PrinterCB.FindStringExact(dymoprint);
                        if (sp > -1) PrinterCB.SelectedIndex = sp;
                    }
                    else PrinterCB.SelectedItem = lNamesList[0];
                    // Calls the selection handler directly so its work runs for the current
                    // selection even when the index did not change, and so no ComboBox event is
                    // needed.
                    PrinterCB_SelectedIndexChanged(EventArgs.Empty, EventArgs.Empty);
                }
            }
            catch { }

			// The printer that was on screen before the rebuild overrides the registry choice if
			// it is still in the new list.
			if (dymoprinter.Length > 0)
			{
				int p = PrinterCB.FindStringExact(dymoprinter);
				if (p >= 0) PrinterCB.SelectedIndex = p;
			}

			// The tray selection is restored the same way. This runs after the selection handler
			// above has had the chance to repopulate the tray list.
			if (dymotray.Length > 0)
			{
				int p = PrinterLabelCB.FindStringExact(dymotray);
				if (p >= 0) PrinterLabelCB.SelectedIndex = p;
			}
        }

        /// <summary>
        /// This is used primarily when the program cannot save the toolstrip
        /// positions for some reason through a drag/drop operation.
        /// </summary>
        public void ToolStripManagerResetSettings()
        {
            // Loads the toolbar layout stored under the settings key "reset", replacing the
            // current strip positions.
            ToolStripManager.LoadSettings(this, "reset");
        }

        /// <summary>
        /// Combines each character of text with the key by XOR, cycling through the key; for
        /// example text index 5 with a 3-character key uses key[2]. Empty text or an empty key
        /// returns the text unchanged.
        /// </summary>
        private string EncryptDecrypt(string text, string key)
        {
            if (text.Length == 0 || key.Length == 0)
                return text;

            char[] chars = new char[text.Length];

            for (int i = 0; i < chars.Length; i++)
            {
                chars[i] = (char) (text[i] ^ key[i%key.Length]);
                // A character equal to its key character would XOR to zero, so the original
                // character is kept instead. For example, 'A' with key 'A' stays 'A', while 'B'
                // with key 'A' becomes char 3.
                if (chars[i] == 0) chars[i] = text[i];
            }

            return new String(chars);
        }

        /// <summary>
        /// Switch to sheets button.
        /// </summary>
		private void menuSwitchtoSheetStamps_Click(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			// Forces the recorded previous mode to roll mode, so SetMode always saves the roll
			// toolbar and printer settings on this switch.
			if (CurrentMode != TORSAVEL) 
				CurrentMode = TORSAVEL;
			int previousmode = CurrentMode; 
			try
			{
				//Check last status of registry variable for the last mode of the app... either 2 or 4
				RegistryKey UserSettings = Registry.CurrentUser.CreateSubKey(@"Software\Quatalix\InstaPostage");
				// Casts the stored value to int. A value of any other type throws and goes to the
				// catch, which leaves CurrentMode at roll mode, so SetMode then simply reapplies
				// the roll layout.
				CurrentMode = (int)UserSettings.GetValue("SheetMode", SHEETSTAMPS_356_2);

				// Whatever was stored, the target becomes the sheet mode, and that mode is written
				// under "Mode".
				if(CurrentMode != SHEETSTAMPS_356_2)  
                    CurrentMode = SHEETSTAMPS_356_2;
				UserSettings.SetValue("Mode", CurrentMode);
				UserSettings.Close();
			}
			catch (Exception ex)
			{
				DetailMessageBox ee = new DetailMessageBox("Could not write user settings.", ex.Message, 
					AppTitle, Icon);
				ee.Owner = this;
				ee.ShowDialog();
			}
			SetMode(CurrentMode,previousmode);
			Cursor = Cursors.Default;
		}
        /// <summary>
        /// Do any load activity for the application on app first load.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            this.Cursor = Cursors.AppStarting;
           // SetMode runs first with previous mode 0, so it takes neither save path. It lays out
           // the panels and, in sheet mode, sets StampCount, which InitStamps relies on further
           // down.
           this.SetMode(CurrentMode, 0);
            SetFormSize();
            CenterToScreen();
#region set proxy

		        try
		        {
		            RegistryKey UserSettings = Registry.CurrentUser.CreateSubKey(@"Software\Quatalix\InstaPostage");
		            // The proxy setting is compared in lower case. "true" loads the stored server
		            // details, "disable" clears them, and any other value, including the default
		            // "False", sets ProxyUrl to the marker "Default".
		            string setting = (string) UserSettings.GetValue("Use Proxy Server", "False");
		            setting = setting.ToLower();
		            if (setting == "true")
		            {
		                ProxyUrl = (string) UserSettings.GetValue("ProxyServer", "");
		                // The port is cast to int, so a port stored as a string throws and is
		                // reported through the catch below. The default is 8080 when no value is
		                // stored.
		                ProxyPort = (int) UserSettings.GetValue("ProxyPort", 8080);
		                ProxyUser = (string) UserSettings.GetValue("ProxyUserName", "");
		                string tmpP = (string) UserSettings.GetValue("ProxyPassword", "");
		                // The stored proxy password is passed through EncryptDecrypt with the
		                // proxy URL as key, so it depends on the URL read just above.
		                ProxyPassword = EncryptDecrypt(tmpP, ProxyUrl);
		            }
                    else if ((setting == "disable"))
                    {
                        ProxyUrl = "";
                        ProxyPort = 0;
                        ProxyUser = "";
                        ProxyPassword = "";
                    }
		            else
		            {
		                ProxyUrl = "Default";
		                ProxyPort = 0;
		                ProxyUser = "";
		                ProxyPassword = "";
		            }
                    // The proxy is built only after all four proxy fields are set, whichever
                    // branch ran.
                    PostageAccount.Proxy = GetWebProxy();

		            UserSettings.Close();
		        }
		        catch(Exception ex)
		        {
		           DetailMessageBox ee = new DetailMessageBox("Could not read proxy server settings.", ex.Message, 
		               AppTitle, Icon);
		            ee.Owner = this;
		            ee.ShowDialog();
		        }
#endregion

		        try
		        {
		            RegistryKey UserSettings = Registry.CurrentUser.CreateSubKey(@"Software\Quatalix\InstaPostage");
		            // Records the running version for each start. Failures are ignored.
		            UserSettings.SetValue("Version", AppVersion.ToString());
		        }
		        catch { }

            // do not show mainform when a file is passed on the command line
            string[] args = Environment.GetCommandLineArgs();
            // The first argument is the executable path, so any further argument is taken as a
            // file to process. The form is then hidden, and all interactive steps below check
            // bProcessingXML.
            if (args.Length > 1)
            {
                bProcessingXML = true;
                WindowState = FormWindowState.Minimized;
                Visible = false;
            }

            // setup required account 
            if (PostageAccount.AccountNumber.Length == 0)
            {
                // With no stored account number, the wizard matching the current mode must
                // succeed. It succeeds only with OK plus a non-empty account number and pass
                // phrase; anything else exits the application and stops the rest of Load.
                if (CurrentMode == TORSAVEL) //rolls
                {
                    LabelWriterWizardForm lwwf = new LabelWriterWizardForm(this);
                    if (DialogResult.OK == lwwf.ShowDialog() &&
                        lwwf.PostageAccount.AccountNumber.Length > 0 &&
                        lwwf.PostageAccount.PassPhrase.Length > 0)
                    {
                        ProxyUrl = lwwf.ProxyUrl;
                        ProxyPort = lwwf.ProxyPort;
                        ProxyUser = lwwf.ProxyUser;
                        ProxyPassword = lwwf.ProxyPassword;

                        PostageAccount.AccountNumber = lwwf.PostageAccount.AccountNumber;
                        PostageAccount.PassPhrase = lwwf.PostageAccount.PassPhrase;
                        ServiceUrls = lwwf.ServiceUrls;
                        PostageAccount.Proxy = GetWebProxy();
                        // StatusOK is cleared so the account is checked again further down rather
                        // than trusted from the wizard.
                        PostageAccount.StatusOK = false;

                        // The pass phrase is stored combined with the account number as key. It is
                        // written only when the wizard's save checkbox is ticked; otherwise an
                        // empty value overwrites any earlier one.
                        string tmpP = EncryptDecrypt(PostageAccount.PassPhrase, PostageAccount.AccountNumber);
                        try
                        {
                            RegistryKey UserSettings = Registry.CurrentUser.CreateSubKey(@"Software\Quatalix\InstaPostage");
                            UserSettings.SetValue("Account", PostageAccount.AccountNumber);
                            UserSettings.SetValue("Make Pass Phrase Visible", lwwf.VisiblePassPhraseCB.Checked.ToString());
                            UserSettings.SetValue("Save Password", lwwf.SavePwdCB.Checked.ToString());
                            if (lwwf.SavePwdCB.Checked)
                                UserSettings.SetValue("PassPhrase", tmpP);
                            else UserSettings.SetValue("PassPhrase", "");
                            UserSettings.SetValue("DYMO Printer", lwwf.PrintersCBox.Text);
                            UserSettings.SetValue("DYMO Twin Turbo Tray", lwwf.TrayCBox.Text);
                            UserSettings.Close();

                            // Selects the wizard's printer and tray in the main combos when those
                            // names are present. A name not in the list leaves the selection
                            // unchanged.
                            int p = PrinterCB.FindStringExact(lwwf.PrintersCBox.Text);
                            if (p > -1) PrinterCB.SelectedIndex = p;
                            p = PrinterLabelCB.FindStringExact(lwwf.TrayCBox.Text);
                            if (p > -1) PrinterLabelCB.SelectedIndex = p;
                        }
                        catch (Exception ex)
                        {
                            Cursor = Cursors.Default;
                            DetailMessageBox ee = new DetailMessageBox("Could not write user settings.", ex.Message,
                                AppTitle, Icon);
                            ee.Owner = this;
                            ee.ShowDialog();
                            // Processes pending messages after the modal error box so the form
                            // repaints before start-up continues.
                            Application.DoEvents();
                        }
                    }
                    else
                    {
                        Application.Exit();
                        return;
                    }
                }
                else // sheets
                {
                    // The sheet wizard follows the same steps as the roll wizard, but it stores
                    // print X and Y offsets instead of a printer and tray.
                    SheetStampsSetupWizard ssf = new SheetStampsSetupWizard(this);
                    if (DialogResult.OK == ssf.ShowDialog() &&
                        ssf.PostageAccount.AccountNumber.Length > 0 &&
                        ssf.PostageAccount.PassPhrase.Length > 0)
                    {
                        ProxyUrl = ssf.ProxyUrl;
                        ProxyPort = ssf.ProxyPort;
                        ProxyUser = ssf.ProxyUser;
                        ProxyPassword = ssf.ProxyPassword;

                        PostageAccount.AccountNumber = ssf.PostageAccount.AccountNumber;
                        PostageAccount.PassPhrase = ssf.PostageAccount.PassPhrase;
                        ServiceUrls = ssf.ServiceUrls;
                        PostageAccount.Proxy = GetWebProxy();
                        PostageAccount.StatusOK = false;
                        string tmpP = EncryptDecrypt(PostageAccount.PassPhrase, PostageAccount.AccountNumber);
                        try
                        {
                            RegistryKey UserSettings = Registry.CurrentUser.CreateSubKey(@"Software\Quatalix\InstaPostage");
                            UserSettings.SetValue("Account", PostageAccount.AccountNumber);
                            UserSettings.SetValue("Make Pass Phrase Visible", ssf.VisiblePassPhraseCB.Checked.ToString());
                            UserSettings.SetValue("Save Password", ssf.SavePwdCB.Checked.ToString());
                            if (ssf.SavePwdCB.Checked)
                                UserSettings.SetValue("PassPhrase", tmpP);
                            else UserSettings.SetValue("PassPhrase", "");
                            UserSettings.SetValue("X Offset", ssf.PrintX);
                            UserSettings.SetValue("Y Offset", ssf.PrintY);
                            UserSettings.Close();
                        }
                        catch (Exception ex)
                        {
                            Cursor = Cursors.Default;
                            DetailMessageBox ee = new DetailMessageBox("Could not write user settings.", ex.Message,
                                AppTitle, Icon);
                            ee.Owner = this;
                            ee.ShowDialog();
                            Application.DoEvents();
                        }
                    }
                    else
                    {
                        Application.Exit();
                        return;
                    }
                }
            }
            else if (PostageAccount.PassPhrase.Length == 0 && !this.bProcessingXML)
            {
                DoAccountSetup(true);
            }

            Application.DoEvents();
            if (!bProcessingXML)
            {
                // USB scale lookup and showing the window happen only in interactive runs. A
                // file-processing run stays hidden.
                GetFirstUsbScalePath();
                Show(); Activate();
            }
            Application.DoEvents();
            logger.Info("App start.");

            // Preselects the second mail-piece image entry, so the combo must hold at least two
            // items at this point.
            SheetStampsMailPieceImageCB.SelectedIndex = 1;

            // Short-circuiting means CheckAccount runs only when status is not OK and no file is
            // being processed, and its argument is then always true. A failed check opens account
            // setup.
            if (!PostageAccount.StatusOK && !bProcessingXML && !CheckAccount(true && !bProcessingXML) && !bProcessingXML)
            {
                DoAccountSetup(false);
                Application.DoEvents();
            }

            // Rates are switched before OneStamp and the stamp array are built, because both
            // construct PostageRate values. The handlers below are called directly to apply the
            // current combo selections.
            SwitchRates();
            OneStamp = new SingleStamp2(new PostageRate(MailService.First, Shape.Letter, 10, "1 oz. ()",
                PostageAccount.MeterType, PostageAccount.CurrentDateTime));
            MailPieceImageCB_SelectedIndexChanged(EventArgs.Empty, EventArgs.Empty);
            // Uses the StampCount set by the earlier SetMode call, which is 24 in sheet mode.
            InitStamps(StampCount);
            SheetStampsPostageValueCB_SelectedIndexChanged(EventArgs.Empty, EventArgs.Empty);

            // Calling SetMode with the same mode twice reapplies the layout now that the stamps
            // exist. In sheet mode this clears selections and redraws; in roll mode no settings
            // are saved, because the previous mode is not a different mode.
            SetMode(this.CurrentMode, this.CurrentMode);
            if (CurrentMode == TORSAVEL)
            { CheckForLabelWriter(); }
            try
            {
                RegistryKey UserSettings = Registry.CurrentUser.CreateSubKey(@"Software\Quatalix\InstaPostage");
                string zeroPost = (string)UserSettings.GetValue("Zero Postage Printing", "");
                UserSettings.Close();
                // Any non-empty registry value enables zero-postage printing, whatever its
                // content.
                bAllowZeroPostagePrint = zeroPost.Length > 0;
            }
            catch { }
            
            if (!bProcessingXML)
            {
                // Interactive runs check for updates on the background worker, unless it is
                // already running.
                if (!CheckForUpdatesWorker.IsBusy)
                {
                    CheckForUpdatesWorker.RunWorkerAsync();
                }
            }
            else
            {
                try
                {
                    // File-processing runs check synchronously, because the result decides whether
                    // to continue. A failure shows the error plus any inner message and ends the
                    // process with exit code 0.
                    CheckForReleaseManagerUpdates();
                }
                catch (Exception ex)
                {
                    Cursor.Current = Cursors.Default;
                    string ex2 = ex.InnerException != null
                        ? Environment.NewLine + Environment.NewLine + ex.InnerException.Message
                        : String.Empty;
                    DetailMessageBox vcusr = new DetailMessageBox(ex.Message, ex2, AppTitle, Icon);
                    vcusr.Owner = this;
                    vcusr.ShowDialog();
                    Environment.Exit(0);
                }
                // A "Required" update always ends the application. Yes first opens the download
                // page, and No exits directly.
                if (VersionControlResponse.UpdateAction == "Required")
                {
                    DialogResult dr = MessageBox.Show(VersionControlResponse.Description,
                        AppTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dr == DialogResult.Yes)
                    {
                        OpenWebPage(VersionControlResponse.DownloadURL);
                        this.Invoke(new DelegateAppExit(AppExit));
                    }
                    else
                    {
                        this.Invoke(new DelegateAppExit(AppExit));
                    }
                }
                else if (VersionControlResponse.UpdateAction == "Optional")
                {
                    // An "Optional" update prompt is keyed by version under the reminders key.
                    // Once that version's value reads "true" in any case, the prompt is skipped.
                    bool bSkip = false;
                    RegistryKey regkey = Registry.CurrentUser.CreateSubKey(@"Software\Quatalix\InstaPostage\Reminders");
                    string setting = (string)regkey.GetValue(VersionControlResponse.Version, "False");
                    regkey.Close();
                    if (setting.ToLower() == "true") bSkip = true;
                    if (!bSkip)
                    {
                        YesNoRemindMsgBox yn = new YesNoRemindMsgBox(Icon,
                            VersionControlResponse.Description, AppTitle, VersionControlResponse.Version);
                        if (yn.ShowDialog() == DialogResult.Yes)
                        {
                            OpenWebPage(VersionControlResponse.DownloadURL);
                            this.Invoke(new DelegateAppExit(AppExit));
                        }
                    }
                }
            }
            try
            {
                RegistryKey UserSettings = Registry.CurrentUser.CreateSubKey(@"Software\Quatalix\InstaPostage");
                int ClientMessageID = (int)UserSettings.GetValue("Client Notification Message ID", 0);
                // Shows the notification page only when the current message ID is above the last
                // one stored and a URL exists. For example, stored 3 and current 4 shows it and
                // saves 4; the next start compares 4 with 4 and skips it.
                if (ClientNotificationMessageID > ClientMessageID && ClientNotificationMessageURL.Length > 0)
                {
                    // The Uri constructor throws on a malformed address, and that case is reported
                    // by the catch below as a server communication error.
                    Uri gotoUri = new Uri(ClientNotificationMessageURL);
                    if (gotoUri != null)
                    {
                        clientMessageForm = new WebBrowserForm(this, gotoUri);
                        clientMessageForm.Text = AppTitle;
                        clientMessageForm.FormBorderStyle = FormBorderStyle.FixedDialog;
                        clientMessageForm.StartPosition = FormStartPosition.CenterScreen;
                        clientMessageForm.ShowDialog();
                        clientMessageForm.BringToFront();
                        // The ID is saved only after the modal page closes, so a page that fails
                        // to show is offered again on the next start.
                        UserSettings.SetValue("Client Notification Message ID", ClientNotificationMessageID);
                    }
                }
            }
            catch (Exception exception)
            {
                DetailMessageBox dmb = new DetailMessageBox("An error occurred while communicating with the Quatalix server.", exception.Message, AppTitle, Icon);
                dmb.Owner = this;
                dmb.ShowDialog();
            }
            if (bProcessingXML)
            {
                // Processes the file named by the first extra argument. The application exits
                // afterwards unless the PDF worker exists and is still busy.
                ProcessXML(args[1]);
                if (SafetyPdfWorker == null || (SafetyPdfWorker != null && !SafetyPdfWorker.IsBusy))
                    Application.Exit();
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Draw the stamps for the sheet stamps mode.
        /// </summary>
        private void DrawStamps356_2()
        {
            BlankSheet.SuspendLayout();
            // The old sheet bitmap is held until the new scaled copy is assigned, then released.
            // The `using` block releases the full-size resource image once the scaled copy exists.
            Image previousSheet = BlankSheet.Image;
            using (Bitmap sheet = new Bitmap(typeof(MainForm), "Sheet356_2.png"))
                BlankSheet.Image = new Bitmap(sheet, new Size(BlankSheet.ClientSize.Width, BlankSheet.ClientSize.Height));
            if (previousSheet != null) previousSheet.Dispose();
            Graphics GP = Graphics.FromImage(BlankSheet.Image);
            GP.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            GP.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

            int x = 1;
            int y = 1;
            int xPos = 1;
            int yPos = 1;
            // The grid origin is scaled by the DPI factors so the first stamp lands on the sheet
            // artwork at any display scaling.
            int xOffset = (int)(28.0f * DpiXfactor);
            int yOffset = (int)(30.0f * DpiYfactor);
            int xIncrement = 4;
            int yIncrement = 7;
            int ssc = 0;
            for (int i = 0; i < StampCount; i++)
            {
                if(Stamp[i].Selected) ssc++;
                // Moves to the next row each time i reaches a multiple of MaxColumnCount. With 4
                // columns, i = 4 sets x back to 1 and y to 2.
                if (i == y * MaxColumnCount) { x = 1; y++; }
                Image b = Stamp[i].DrawDisplayImage356_2();
                // The position is the offset plus one stamp-plus-gap step per earlier column or
                // row. With a 100-pixel-wide image and a DPI factor of 1, column 2 starts at 28 +
                // 104 = 132.
                xPos = xOffset + ((x - 1) * (b.Width + xIncrement));
                yPos = yOffset + ((y - 1) * (b.Height + yIncrement));
                // Bounds is stored in sheet-image coordinates for each stamp as it is drawn. It
                // uses the actual image size, so it follows any change in stamp image size.
                Stamp[i].Bounds = new Rectangle(xPos, yPos, b.Width, b.Height);

                GP.DrawImage(b, new Point(xPos, yPos));
                // Each stamp image is drawn onto the sheet and then released, so only the sheet
                // bitmap keeps the pixels.
                b.Dispose();
                x++;
            }
            GP.Dispose();
            // The label uses the count gathered during drawing, with "stamp" made plural for every
            // count except 1, including 0.
            PrintSummaryLBL2.Text = ssc.ToString() + " stamp" + (ssc != 1 ? "s" : string.Empty) + " selected.";
            BlankSheet.ResumeLayout();
            BlankSheet.Refresh();
        }

        /// <summary>
        /// Selects the block of stamps between the stamp where the left mouse button
        /// went down and the stamp under the mouse, and deselects all others.
        /// </summary>
        private void DrawClickDragStamps(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Indices below zero or equal to int.MaxValue from the lookup are treated as no
                // stamp under the pointer, and nothing changes.
                int index = ReturnStampIndexFromClick(e.X, e.Y);
                
                if (index < 0 || index == int.MaxValue) return;
                // Despite the names, the x values are row numbers (index / columns) and the y
                // values are column numbers (index % columns). With 4 columns, index 5 is row 1,
                // column 1.
                int oldx = MouseDownIndex / MaxColumnCount;
                int oldy = MouseDownIndex % MaxColumnCount;
                int newx = index / MaxColumnCount;
                int newy = index % MaxColumnCount;
                int temp;
                // Swaps the corners so the rectangle is valid whichever way the mouse was dragged.
                // Drags up or left work the same as drags down or right.
                if (newx < oldx)
                {
                    temp = newx;
                    newx = oldx;
                    oldx = temp;
                }
                if (newy < oldy)
                {
                    temp = newy;
                    newy = oldy;
                    oldy = temp;
                }
                for (int i = 0; i < StampCount; i++)
                {
                    int x2 = i / MaxColumnCount;
                    int y2 = i % MaxColumnCount;
                    // Selects every stamp inside the rectangle. With 4 columns, a drag from 5 to
                    // 10 gives rows 1–2 and columns 1–2, selecting 5, 6, 9 and 10 and deselecting
                    // the rest.
                    if (x2 >= oldx && y2 >= oldy && x2 <= newx && y2 <= newy)
                    {
                        // Only stamps whose state actually changes are redrawn, which keeps
                        // redrawing cheap while the mouse moves.
                        if (!Stamp[i].Selected)
                        {
                            Stamp[i].Selected = true;
                            DrawOneSheetStamp(i);
                        }
                    }
                    else if (Stamp[i].Selected)
                    {
                        Stamp[i].Selected = false;
                        DrawOneSheetStamp(i);
                    }
                }
                // One refresh after all per-stamp draws pushes the changes to the screen together.
                // The selected count is then recomputed from the stamps themselves.
                BlankSheet.Refresh();
                int ssc = 0;
                for (int i = 0; i < StampCount; i++)
                {
                    if (Stamp[i].Selected) ssc++;
                }
                PrintSummaryLBL2.Text = ssc.ToString() + " stamp" + (ssc != 1 ? "s" : string.Empty) + " selected.";
            }
        }
        #endregion
    }
}
