/*
 * Handles the form's menu, toolbar and Weigh actions: menu and button handlers open help, account
 * or supply pages, show the About dialog, toggle the Quick Stamps strip or run a test print. The
 * Weigh button reads six-byte reports from a USB scale and converts the last one to tenths of an
 * ounce. It passes that number to WeightResponseAction, which compares it with the selected mail
 * piece type and the selected rate's mail service. Depending on the range, it either reselects a
 * rate directly or shows a weight dialog whose Result chooses one. The Select helpers change
 * MailPieceImageCB first and then PostageValueCB, the Return helpers only look prices up in the
 * RateCollection lists, and ReturnWeightString turns tenths into display text.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using USBSharpNS;
using SYLATRO.Utilities;


namespace TorsaVel
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        #region Help Menu

        /// <summary>
        /// The page is chosen on each call, so a change of account type takes effect on the next
        /// click; both pages share the ServiceUrls base address.
        /// </summary>
        private void DoOnlineHelp() //for the Help|Online Help menu item
        {
            // Account type 3 gets the TorsaVelHelp page. Every other type gets
            // PrintablePostageHelp.
            if (CurrentAccountType == ACCOUNT_TYPE_DYMO)
                OpenWebPage(ServiceUrls.QuatalixWebsiteServerUrl + "/TorsaVelHelp/");
            else
                OpenWebPage(ServiceUrls.QuatalixWebsiteServerUrl + "/PrintablePostageHelp/");
        }

        private void testPrintToolStripMenuItem1_Click(object sender, System.EventArgs e)
        {
            // The flag is set before the printer check and cleared at the end, so a test print
            // that stops early does not turn the next print into a test.
            bTestPrint = true;
            bool bOK = false;
            // The printer named in PrinterCB must still be installed; the match is an exact,
            // case-sensitive string comparison against every installed printer name.
            foreach (string strPrinter in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
            {
                if (strPrinter == this.PrinterCB.Text)
                {
                    bOK = true;
                    break;
                }
            }
            // When no installed printer matches, nothing prints and CheckForLabelWriter runs
            // instead, so a removed or renamed printer is handled there.
            if (bOK == true)
            {
                // The stamp is built first so PrintTorsaVel prints the current selection.
                this.SetDymoStamp(System.EventArgs.Empty, System.EventArgs.Empty);
                this.PrintTorsaVel(this.PrinterCB.Text, this.PrinterLabelCB.Text);
            }
            else
                this.CheckForLabelWriter();
            bTestPrint = false;
        }

        private void exitToolStripMenuItem1_Click(object sender, System.EventArgs e)
        {
            // Application.Exit closes every form on the message loop, so this ends the whole
            // program rather than just this window.
            System.Windows.Forms.Application.Exit();
        }

        #endregion

        #region Account Menu

        private void manageAccountToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            DoAcctOnline();
        }

        private void viewUsageReportsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            DoAcctTransactionLog();
        }

        #endregion

        #region USPS.com Postage Menu

        private void preferencesToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.DoAccountSetup(false);
            // The ZIP handler is run again with empty event args after setup returns, as if the
            // ZIP text had changed, so it sees whatever the setup dialog left in ZIPCodeTB.
            ZIPCodeTB_TextChanged(this.ZIPCodeTB, System.EventArgs.Empty);
        }

        #endregion

        #region Direct Mail Menu

        private void buyToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.DoBuySupplies();
        }

        #endregion

        private void buyMailingToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.DoOrderUspsSupplies();
        }

        private void howAboutSomePicturesWithYourStampsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Any exception from ShowHelp is swallowed, so a failure to open the page gives
                // the user no message.
                System.Windows.Forms.Help.ShowHelp(this, "http://www.photo-stamp-partner.example/?referredby=wi05");
            }
            catch
            {
            }
        }

        private void instaPostageWebHelpToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            OpenWebPage(ServiceUrls.QuatalixWebsiteServerUrl + "/PrintablePostageHelp/");
        }

        private void aboutInstaPostageByQuatalixToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            AboutForm af = new AboutForm(this);
            // ShowDialog blocks until the About form closes; a new form is built on each click.
            af.ShowDialog();
        }

        private void torsaVelHelpToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            DoOnlineHelp();
        }

        private void aboutTorsaVelToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            AboutForm af = new AboutForm(this);
            // Same About form as the other About menu item.
            af.ShowDialog();
        }

        private void buyPostageButton_Click(object sender, System.EventArgs e)
        {
            DoBuyPostage(0);
        }

        private void buySuppliesButton_Click(object sender, System.EventArgs e)
        {
            DoBuySupplies();
        }

        private void accountButton_Click(object sender, System.EventArgs e)
        {
            DoAcctOnline();
        }

        #region Quick Stamps

        private void quickStampsButton_Click(object sender, System.EventArgs e)
        {
            // The tooltip names the action the next click will take, so it is set from the
            // visibility just applied.
            this.QuickStampsToolStrip.Visible = !this.QuickStampsToolStrip.Visible;
            if (this.QuickStampsToolStrip.Visible)
                this.quickStampsButton.ToolTipText = "Hide Quick Stamps";
            else
                this.quickStampsButton.ToolTipText = "Show Quick Stamps";
            // The strip's visibility changes the space the form needs, so the size is recalculated
            // after every toggle.
            this.SetFormSize();
        }

        /// <summary>
        /// Reads the scale, converts the reading to tenths of an ounce and hands it to
        /// WeightResponseAction; the weight label is updated only after that call returns. An empty
        /// DevicePathName means no scale is known, and the catch block below clears it again so the
        /// next click searches anew.
        /// </summary>
        private void WeighButton_Click(object sender, System.EventArgs e)
        {
            int readWeight = 0;
            // A lookup runs only when no path is stored; if it still finds nothing, the label
            // shows the not-connected message instead.
            if (this.myUSB.DevicePathName.Length == 0)
                this.GetFirstUsbScalePath();
            if (this.myUSB.DevicePathName.Length > 0)
            {
                try
                {
                    // Opened for read and write with read and write sharing and OPEN_EXISTING, so
                    // the device is opened as found and other open handles to it are not blocked.
                    int handle = CreateFile(this.myUSB.DevicePathName, GENERIC_READ | GENERIC_WRITE, FILE_SHARE_READ | FILE_SHARE_WRITE, 0, OPEN_EXISTING, 0, 0);
                    // ownsHandle is true, so closing the reader or stream also closes the native
                    // handle returned by CreateFile.
                    Microsoft.Win32.SafeHandles.SafeFileHandle usbHandle = new Microsoft.Win32.SafeHandles.SafeFileHandle((IntPtr)handle, true);
                    // The six-byte buffer matches the six-byte reports read below.
                    FileStream usbStream = new FileStream(usbHandle, System.IO.FileAccess.Read, 6);
                    BinaryReader usbReader = new BinaryReader(usbStream);
                    byte[] usbReport = new Byte[6];
                    // The wait cursor is reset to Default on every exit from the try block,
                    // including both early returns and the catch.
                    this.Cursor = Cursors.WaitCursor;
                    int attempts = 0;
                    int success = 0;
                    // Keeps reading until two qualifying reports have been counted, the zero-reset
                    // code appears, or the attempt limit is passed.
                    while (true)
                    {
                        // The last report read is the one parsed after the loop, so the weight
                        // comes from the report that ended it.
                        usbReport = usbReader.ReadBytes(6);


                        // The success count is raised before the limit check, but the limit check
                        // breaks first, so a qualifying 201st report still ends in the failure
                        // message.
                        attempts++;
                        if (usbReport[0] == 0x03)
                            if (usbReport[1] == 0x02 || usbReport[1] == 0x04)
                                success += 1;
                        if (attempts > 200)
                            break;

                        // This code is checked in byte 1 whatever byte 0 holds, and it stops the
                        // read immediately with the reset message.
                        if (usbReport[1] == 0x05)
                        {
                            //scale needs to be reset to zero
                            this.Cursor = Cursors.Default;
                            MessageBox.Show("The scale must be reset to zero. Remove items from the scale and press the Tare button.    ", this.AppTitle);
                            usbReader.Close();
                            return;
                        }
                        // Two qualifying reports are needed in total, not in a row; other reports
                        // in between do not reset the count.
                        if (usbReport[0] == 0x03)
                        {
                            if (usbReport[1] == 0x02 || usbReport[1] == 0x04)
                            {
                                if (success >= 2)
                                    break;
                            }
                        }

                    }
                    this.Cursor = Cursors.Default;
                    // This is true only when the loop ended through the attempt limit (201 reads). A
                    // break on success always leaves attempts at 200 or below.
                    if (attempts > 200)
                    {
                        this.Cursor = Cursors.Default;
                        MessageBox.Show("Could not read the weight from scale!   ", this.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        usbReader.Close();
                        return;
                    }
                    //Parse the data. It comes in ounces, pounds and ounces, grams or kilograms
                    if (usbReport[0] == 0x03)
                    {
                        // Byte 2 selects the unit, byte 3 is a signed power of ten and bytes 4 and
                        // 5 hold a signed 16-bit value in BitConverter's platform byte order. A
                        // unit value not listed here leaves readWeight at 0.
                        if (usbReport[2] == 0x0b) //oz
                        {
                            // The cast to sbyte makes byte values above 127 negative, e.g. 0xFF
                            // becomes -1, which scales the reading down by ten.
                            sbyte mult10 = (sbyte)usbReport[3];
                            Int16 weighInt = BitConverter.ToInt16(usbReport, 4);
                            double weigh = weighInt * Math.Pow(10, mult10);
                            // Example: weighInt 52 with mult10 -1 gives 5.2 oz and readWeight 52;
                            // the cast truncates any finer fraction.
                            readWeight = (int)(weigh * 10);
                        }
                        else if (usbReport[2] == 0x0c) //lb:oz
                        {
                            sbyte mult10 = (sbyte)usbReport[3];
                            Int16 weighInt = BitConverter.ToInt16(usbReport, 4);
                            // The scaled value is treated as pounds and multiplied by 16; e.g. 15
                            // with mult10 -1 is 1.5 lb, 24 oz, readWeight 240.
                            double weigh = (weighInt * Math.Pow(10, mult10) * 16);
                            readWeight = (int)(weigh * 10);
                        }
                        else if (usbReport[2] == 0x02) //grams
                        {
                            sbyte mult10 = (sbyte)usbReport[3];
                            Int16 weighInt = BitConverter.ToInt16(usbReport, 4);

                            // Grams are divided by 28.35 to get ounces; e.g. 100 g gives 3.527 oz,
                            // 35.27 tenths, truncated to 35.
                            double weightInGrams = (weighInt * Math.Pow(10, mult10)) / 28.35;
                            readWeight = (int)(weightInGrams * 10);
                        }
                        else if (usbReport[2] == 0x03) //kg
                        {
                            sbyte mult10 = (sbyte)usbReport[3];
                            Int16 weighInt = BitConverter.ToInt16(usbReport, 4);
                            double weightInKilograms = (weighInt * Math.Pow(10, mult10));

                            // Kilograms become pounds with a 2.202 factor, then the leftover
                            // fraction of a pound becomes ounces.
                            double lbFull = 2.202 * weightInKilograms;
                            int lbInt = (int)lbFull;
                            // Unlike the other units this rounds up to a whole ounce; e.g. 0.5 kg
                            // is 1.101 lb, leftover 0.101 × 16 = 1.616, ceiling 2 oz.
                            double oz = Math.Ceiling((lbFull - lbInt) * 16);
                            // Continuing that example: (1 × 16 + 2) × 10 = 180 tenths.
                            readWeight = (int)((lbInt * 16 + oz) * 10);
                        }
                    }
                    usbReader.Close();
                    // The rate selection and any weight dialog run before the label update below,
                    // so the label shows the new weight only after that dialog closes.
                    WeightResponseAction(readWeight);
                }
                catch (Exception ex)
                {
                    // Clearing the path makes the next Weigh click call GetFirstUsbScalePath
                    // again, so a replugged scale can be found.
                    this.myUSB.DevicePathName = "";
                    this.Cursor = Cursors.Default;

                    DetailMessageBox detMsgBox = new DetailMessageBox(this.AppTitle + " could not read the weight from scale.", ex.Message, this.AppTitle, Icon);
                    detMsgBox.Owner = this;
                    detMsgBox.ShowDialog();
                    return;
                }
                // Reached only after a successful read; both early returns and the catch skip the
                // label update.
                this.WeighLabel.Text = ReturnWeightString(readWeight);
                AnimateWeightLabel();
            }
            else
            {
                // The alignment is switched only for the not-connected message and set back
                // afterwards, so later weight text is again right-aligned.
                this.WeighLabel.TextAlign = ContentAlignment.BottomLeft;
                this.WeighLabel.Text = "Scale not connected.";
                AnimateWeightLabel();
                this.WeighLabel.TextAlign = ContentAlignment.BottomRight;
            }
        }

        /// <summary>
        /// Compares the weight with the mail piece chosen in MailPieceImageCB and the selected
        /// rate's mail service, then either reselects a rate or asks through a dialog. Thresholds
        /// are in tenths: 10 is 1 oz, 35 is 3.5 oz, 130 is 13 oz and 11200 is 70 lb. Weights
        /// outside the ranges handled for a piece type leave the selection unchanged.
        /// </summary>
        private void WeightResponseAction(int tenthOunces)
        {
            // A selected postage item is expected; its rate and mail service are read in every
            // branch that shows a dialog or checks the service.
            PostageValueIndentComboBoxItem curPostageItem = (PostageValueIndentComboBoxItem)this.PostageValueCB.SelectedItem;

            //Postcard
            if (this.MailPieceImageCB.SelectedItem == this.RateCollection_Postcard)
            {
                // A postcard of 1 oz or less needs no change and falls through to the return
                // below.
                if (tenthOunces > 10 && tenthOunces <= 35)
                {
                    decimal letterPostage = this.ReturnLetterPostageFromWeight(tenthOunces);
                    // Each price is shown with three decimals only when it holds a fraction of a
                    // cent, e.g. a rate of 0.365 shows three places and 0.55 shows two; the
                    // currency symbol follows the current culture.
                    WeightDialogA weightForm = new WeightDialogA(this.Icon, this.Text, this.ReturnWeightString(tenthOunces),
                        "(" + (letterPostage % (decimal).01 > 0 ? letterPostage.ToString("c3") : letterPostage.ToString("c2")) + ")",
                        " (" + curPostageItem.PostageRate.Rate.ToString(curPostageItem.PostageRate.Rate % (decimal).01 > 0 ? "c3" : "c2") + ")",
                        "USPS does not allow Postcard rate postage for postcards weighing more than 1 oz.\n\nClick Use First-Class Letter from the buttons to the right.\n\nClick Keep Selected Rate to keep the postage amount selected prior to clicking Weigh.");
                    // Any result other than Cancel switches to the letter rate for this weight.
                    if (weightForm.ShowDialog() != DialogResult.Cancel)
                    {
                        this.SelectLetterRateFromWeight(tenthOunces);
                    }
                }
                // Same choice as above but offering the large envelope rate, found by the same
                // weight scan.
                if (tenthOunces > 35 && tenthOunces <= 130)
                {
                    decimal largeEnvPostage = this.ReturnLargeEnvelopePostageFromWeight(tenthOunces);
                    WeightDialogB weightForm = new WeightDialogB(this.Icon, this.Text, this.ReturnWeightString(tenthOunces),
                        "(" + (largeEnvPostage % (decimal).01 > 0 ? largeEnvPostage.ToString("c3") : largeEnvPostage.ToString("c2")) + ")",
                        " (" + curPostageItem.PostageRate.Rate.ToString(curPostageItem.PostageRate.Rate % (decimal).01 > 0 ? "c3" : "c2") + ")",
                        "USPS does not allow Postcard rate postage for postcards weighing more than 1 oz.\n\nClick Use First-Class Large Envelope (Flat) from the buttons to the right.\n\nClick Keep Selected Rate to keep the postage amount selected prior to clicking Weigh.");
                    if (weightForm.ShowDialog() != DialogResult.Cancel)
                    {
                        this.SelectLargeEnvelopeRateFromWeight(tenthOunces);
                    }
                }
                // Above 13 oz only the two flat-rate envelope prices are offered; each is 0 if no
                // rate with that service exists in the flat-rate list.
                if (tenthOunces > 130 && tenthOunces <= 11200)
                {
                    decimal priorityFlatRateEnv = this.ReturnFlatRateEnvelopePostage(MailService.PriorityFlatRateEnvelope);
                    decimal expressFlatRateEnv = this.ReturnFlatRateEnvelopePostage(MailService.ExpressFlatRateEnvelope);
                    WeightDialogC weightForm = new WeightDialogC(this.Icon, this.Text,
                        " (" + curPostageItem.PostageRate.Rate.ToString(curPostageItem.PostageRate.Rate % (decimal).01 > 0 ? "c3" : "c2") + ")",
                        " (" + priorityFlatRateEnv.ToString(priorityFlatRateEnv % (decimal).01 > 0 ? "c3" : "c2") + ")",
                        " (" + expressFlatRateEnv.ToString(expressFlatRateEnv % (decimal).01 > 0 ? "c3" : "c2") + ")",
                        "USPS does not allow postcard postage for mailpieces at this weight.\n\n" +
                        (this.CurrentAccountType == ACCOUNT_TYPE_DYMO ? "DYMO Stamps" : "DYMO Printable Postage") +
                        " supports printing Priority Mail or Priority Mail Express postage for mailpieces at this weight.\n\n" +
                        "Select a rate class from the buttons to the right. For Priority Mail or Priority Mail Express Flat Rate postage, you must use the appropriate USPS Flat Rate packaging.\n\n" +
                        "Click Keep Selected Rate to keep the postage amount selected prior to clicking Weigh.");
                    if (weightForm.ShowDialog() != DialogResult.Cancel)
                    {
                        // Result 1 and 2 choose the two flat-rate envelopes; any other non-Cancel
                        // result keeps the current rate.
                        if (weightForm.Result == 1)
                        {
                            this.SelectFlatRateEnvelope(MailService.PriorityFlatRateEnvelope);
                        }
                        if (weightForm.Result == 2)
                        {
                            this.SelectFlatRateEnvelope(MailService.ExpressFlatRateEnvelope);
                        }
                    }
                }
                // Ends the postcard case so the letter and other piece checks below never run for
                // a postcard.
                return;
            }

            //Letter
            if (this.MailPieceImageCB.SelectedItem == this.RateCollection_Letter)
            {
                if (tenthOunces <= 35)
                {
                    // International First-Class over 1 oz stops with a message and changes
                    // nothing.
                    if (tenthOunces > 10 && curPostageItem.PostageRate.MailService == MailService.FirstClassMailInternational)
                    {
                        MessageBox.Show("Your international mailpiece weighs over 1 oz.\n\n" +
                            (this.CurrentAccountType == ACCOUNT_TYPE_DYMO ? "DYMO Stamps" : "DYMO Printable Postage") +
                            " does not support international postage for mailpieces over 1 oz.  \n\nIf this mailpiece is not international, select a domestic mail class and click Weigh again.",
                            this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    // A letter up to 3.5 oz is re-rated only when the selected rate is domestic
                    // First-Class; any other service is left alone.
                    if (curPostageItem.PostageRate.MailService == MailService.First)
                    {
                        this.SelectLetterRateFromWeight(tenthOunces);
                    }
                    return;
                }
                if (tenthOunces > 35 && tenthOunces <= 130)
                {
                    // Unlike the other dialogs, every price here is always formatted with three
                    // decimals.
                    WeightDialogD weightForm = new WeightDialogD(this.Icon, this.Text,
                        this.ReturnWeightString(tenthOunces),
                        " (" + curPostageItem.PostageRate.Rate.ToString("c3") + ")",
                        " (" + this.ReturnLargeEnvelopePostageFromWeight(tenthOunces).ToString("c3") + ")",
                        " (" + this.ReturnPackagePostageFromWeight(tenthOunces).ToString("c3") + ")",
                        " (" + this.ReturnFlatRateEnvelopePostage(MailService.PriorityFlatRateEnvelope).ToString("c3") + ")",
                        " (" + this.ReturnFlatRateEnvelopePostage(MailService.ExpressFlatRateEnvelope).ToString("c3") + ")",
                        "USPS no longer classifies this mailpiece as a letter. Depending on the dimensions, this mailpiece is either a large envelope (flat) or a package.\n\n" +
                        "Select a rate class from the buttons to the right. For Priority Mail Express or Priority Mail Flat Rate postage, you must use the appropriate USPS Flat Rate packaging.\n\n" +
                        "Click Keep Selected Rate to keep the postage amount selected prior to clicking Weigh.");
                    // Results 1, 2, 4 and 5 map to large envelope, package and the two flat-rate
                    // envelopes; result 3 and any other value leave the selection as it was.
                    if (weightForm.ShowDialog() != DialogResult.Cancel)
                    {
                        if (weightForm.Result == 1)
                        {
                            this.SelectLargeEnvelopeRateFromWeight(tenthOunces);
                        }
                        if (weightForm.Result == 2)
                        {
                            this.SelectPackageRateFromWeight(tenthOunces);
                        }
                        if (weightForm.Result == 4)
                        {
                            this.SelectFlatRateEnvelope(MailService.PriorityFlatRateEnvelope);
                        }
                        if (weightForm.Result == 5)
                        {
                            this.SelectFlatRateEnvelope(MailService.ExpressFlatRateEnvelope);
                        }
                    }
                    return;
                }
                // Letters over 70 lb match no branch here or below and leave the selection
                // unchanged.
                if (tenthOunces > 130 && tenthOunces <= 11200) //Only show Express and Priority PFRE
                {
                    decimal priorityFlatRateEnv = this.ReturnFlatRateEnvelopePostage(MailService.PriorityFlatRateEnvelope);
                    decimal expressFlatRateEnv = this.ReturnFlatRateEnvelopePostage(MailService.ExpressFlatRateEnvelope);
                    WeightDialogC weightForm = new WeightDialogC(this.Icon, this.Text,
                        " (" + curPostageItem.PostageRate.Rate.ToString(curPostageItem.PostageRate.Rate % (decimal).01 > 0 ? "c3" : "c2") + ")",
                        " (" + priorityFlatRateEnv.ToString(priorityFlatRateEnv % (decimal).01 > 0 ? "c3" : "c2") + ")",
                        " (" + expressFlatRateEnv.ToString(expressFlatRateEnv % (decimal).01 > 0 ? "c3" : "c2") + ")",
                        "USPS does not allow First-Class postage for mailpieces at this weight.\n\n" +
                        (this.CurrentAccountType == ACCOUNT_TYPE_DYMO ? "DYMO Stamps" : "DYMO Printable Postage") +
                        " supports printing Priority Mail Express or Priority Mail Flat Rate postage for mailpieces at this weight.\n\n" +
                        "Select a rate class from the buttons to the right. For Priority Mail Express or Priority Mail Flat Rate postage, you must use the appropriate USPS Flat Rate packaging." +
                        "\n\nClick Keep Selected Rate to keep the postage amount selected prior to clicking Weigh.");
                    // Result 1 is the Priority envelope and 2 the Express envelope, matching the
                    // argument order given to the dialog.
                    if (weightForm.ShowDialog() != DialogResult.Cancel)
                    {
                        if (weightForm.Result == 1)
                        {
                            this.SelectFlatRateEnvelope(MailService.PriorityFlatRateEnvelope);
                        }
                        if (weightForm.Result == 2)
                        {
                            this.SelectFlatRateEnvelope(MailService.ExpressFlatRateEnvelope);
                        }
                    }
                    return;
                }
            }
            //Large Envelope
            if (this.MailPieceImageCB.SelectedItem == this.RateCollection_LargeEnvelope)
            {
                //Large Envelope
                if (tenthOunces <= 130)
                {
                    // Same international limit as for letters, checked only within the 13 oz range
                    // for large envelopes.
                    if (tenthOunces > 10 && curPostageItem.PostageRate.MailService == MailService.FirstClassMailInternational)
                    {
                        MessageBox.Show("Your international mailpiece weighs over 1 oz.\n\n" +
                            (this.CurrentAccountType == ACCOUNT_TYPE_DYMO ? "DYMO Stamps" : "DYMO Printable Postage") +
                        " does not support international postage for mailpieces over 1 oz.  \n\nIf this mailpiece is not international, select a domestic mail class and click Weigh again.",
                        this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    // Re-rates only when domestic First-Class is selected, using the large
                    // envelope weight scan.
                    if (curPostageItem.PostageRate.MailService == MailService.First)
                    {
                        this.SelectLargeEnvelopeRateFromWeight(tenthOunces);
                    }
                    return;
                }
                // Weights over 13 oz reach this check; above 70 lb nothing is offered or changed.
                if (tenthOunces <= 11200)
                {
                    decimal priorityFlatRateEnv = this.ReturnFlatRateEnvelopePostage(MailService.PriorityFlatRateEnvelope);
                    decimal priorityFlatRateBox = this.ReturnFlatRateBoxPostage(MailService.PriorityFlatRateBox);
                    decimal priorityFlatRateBoxLarge = this.ReturnLargeFlatRateBoxPostage(MailService.PriorityLargeFlatRateBox);
                    decimal expressFlatRateEnv = this.ReturnFlatRateEnvelopePostage(MailService.ExpressFlatRateEnvelope);
                    // Four flat-rate prices are offered here; the small box appears only in the
                    // package dialog.
                    WeightDialogE weightForm = new WeightDialogE(this.Icon, this.Text,
                        "Your mailpiece weighs over 13 oz.",
                        " (" + curPostageItem.PostageRate.Rate.ToString(curPostageItem.PostageRate.Rate % (decimal).01 > 0 ? "c3" : "c2") + ")",
                        " (" + priorityFlatRateEnv.ToString(priorityFlatRateEnv % (decimal).01 > 0 ? "c3" : "c2") + ")",
                        " (" + priorityFlatRateBox.ToString(priorityFlatRateBox % (decimal).01 > 0 ? "c3" : "c2") + ")",
                        " (" + priorityFlatRateBoxLarge.ToString(priorityFlatRateBoxLarge % (decimal).01 > 0 ? "c3" : "c2") + ")",
                        " (" + expressFlatRateEnv.ToString(expressFlatRateEnv % (decimal).01 > 0 ? "c3" : "c2") + ")",
                        "USPS does not allow First-Class postage for mailpieces at this weight.\n\n" +
                        (this.CurrentAccountType == ACCOUNT_TYPE_DYMO ? "DYMO Stamps" : "DYMO Printable Postage") +
                        " supports printing Priority Mail Express or Priority Mail Flat Rate postage for mailpieces at this weight.\n\n" +
                        "Select a rate class from the buttons to the right. For Priority Mail Express or Priority Mail Flat Rate postage, you must use the appropriate USPS Flat Rate packaging." +
                        "\n\nClick Keep Selected Rate to keep the postage amount selected prior to clicking Weigh.");
                    // Results 1 to 4 map to Priority envelope, Priority box, large box and Express
                    // envelope in the order the prices were passed.
                    if (weightForm.ShowDialog() != DialogResult.Cancel)
                    {
                        if (weightForm.Result == 1)
                        {
                            this.SelectFlatRateEnvelope(MailService.PriorityFlatRateEnvelope);
                        }
                        if (weightForm.Result == 2)
                        {
                            this.SelectFlatRateBox(MailService.PriorityFlatRateBox);
                        }
                        if (weightForm.Result == 3)
                        {
                            this.SelectLargeFlatRateBox(MailService.PriorityLargeFlatRateBox);
                        }
                        if (weightForm.Result == 4)
                        {
                            this.SelectFlatRateEnvelope(MailService.ExpressFlatRateEnvelope);
                        }
                    }
                    return;
                }
            }
            if (this.MailPieceImageCB.SelectedItem == this.RateCollection_Package)
            {
                // For packages the international check runs before any weight range, so it covers
                // every weight over 1 oz.
                if (tenthOunces > 10 && curPostageItem.PostageRate.MailService == MailService.FirstClassMailInternational)
                {
                    MessageBox.Show("Your international mailpiece weighs over 1 oz.\n\n" +
                        (this.CurrentAccountType == ACCOUNT_TYPE_DYMO ? "DYMO Stamps" : "DYMO Printable Postage") +
                        " does not support international postage for mailpieces over 1 oz.  \n\nIf this mailpiece is not international, select a domestic mail class and click Weigh again.",
                        this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                // Up to 13 oz a package is re-rated only when domestic First-Class is selected.
                if (tenthOunces <= 130)
                {
                    if (curPostageItem.PostageRate.MailService == MailService.First)
                    {
                        this.SelectPackageRateFromWeight(tenthOunces);
                    }
                }
                else if (tenthOunces > 130 && tenthOunces <= 11200)
                {
                    // Five flat-rate prices are gathered for the package dialog, including the
                    // small box.
                    decimal priorityFlatRateEnv = this.ReturnFlatRateEnvelopePostage(MailService.PriorityFlatRateEnvelope);
                    decimal priorityFlatRateBox = this.ReturnFlatRateBoxPostage(MailService.PriorityFlatRateBox);
                    decimal priorityFlatRateBoxSmall = this.ReturnSmallFlatRateBoxPostage(MailService.PrioritySmallFlatRateBox);
                    decimal priorityFlatRateBoxLarge = this.ReturnLargeFlatRateBoxPostage(MailService.PriorityLargeFlatRateBox);
                    decimal expressFlatRateEnv = this.ReturnFlatRateEnvelopePostage(MailService.ExpressFlatRateEnvelope);
                    WeightDialogF weightForm = new WeightDialogF(this.Icon, this.Text,
                        "Your mailpiece weighs over 13 oz.",
                        " (" + curPostageItem.PostageRate.Rate.ToString(curPostageItem.PostageRate.Rate % (decimal).01 > 0 ? "c3" : "c2") + ")",
                        " (" + priorityFlatRateEnv.ToString(priorityFlatRateEnv % (decimal).01 > 0 ? "c3" : "c2") + ")",
                        " (" + priorityFlatRateBox.ToString(priorityFlatRateBox % (decimal).01 > 0 ? "c3" : "c2") + ")",
                        " (" + priorityFlatRateBoxSmall.ToString(priorityFlatRateBoxSmall % (decimal).01 > 0 ? "c3" : "c2") + ")",
                        " (" + priorityFlatRateBoxLarge.ToString(priorityFlatRateBoxLarge % (decimal).01 > 0 ? "c3" : "c2") + ")",
                        " (" + expressFlatRateEnv.ToString(expressFlatRateEnv % (decimal).01 > 0 ? "c3" : "c2") + ")",
                        "USPS does not allow First-Class postage for mailpieces at this weight\n\n" +
                        (this.CurrentAccountType == ACCOUNT_TYPE_DYMO ? "DYMO Stamps" : "DYMO Printable Postage") +
                        " supports printing Priority Mail Express or Priority Mail Flat Rate postage for mailpieces at this weight.\n\n" +
                        "Select a rate class from the buttons to the right. For Priority Mail Express or Priority Mail Flat Rate postage, you must use the appropriate USPS Flat Rate packaging." +
                        "\n\nClick Keep Selected Rate to keep the postage amount selected prior to clicking Weigh.");
                    // Results 1 to 5 map to Priority envelope, Priority box, small box, large box
                    // and Express envelope.
                    if (weightForm.ShowDialog() != DialogResult.Cancel)
                    {
                        if (weightForm.Result == 1)
                        {
                            this.SelectFlatRateEnvelope(MailService.PriorityFlatRateEnvelope);
                        }
                        if (weightForm.Result == 2)
                        {
                            this.SelectFlatRateBox(MailService.PriorityFlatRateBox);
                        }
                        if (weightForm.Result == 3)
                        {
                            this.SelectSmallFlatRateBox(MailService.PrioritySmallFlatRateBox);
                        }
                        if (weightForm.Result == 4)
                        {
                            this.SelectLargeFlatRateBox(MailService.PriorityLargeFlatRateBox);
                        }
                        if (weightForm.Result == 5)
                        {
                            this.SelectFlatRateEnvelope(MailService.ExpressFlatRateEnvelope);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Switches the mail piece to letter and picks the first postage entry heavy enough for the
        /// weight.
        /// </summary>
        private void SelectLetterRateFromWeight(int tenthOunces)
        {
            // RateCollection_Letter is both an entry of MailPieceImageCB, compared here by
            // reference, and the rate list read by ReturnLetterPostageFromWeight.
            foreach (ImageComboBoxItem item in this.MailPieceImageCB.Items)
            {
                if (item == this.RateCollection_Letter)
                {
                    this.MailPieceImageCB.SelectedItem = item;
                    break;
                }
            }
            PostageValueIndentComboBoxItem curPostageItem = (PostageValueIndentComboBoxItem)this.PostageValueCB.SelectedItem;
            // The postage list is scanned only after the piece is selected, so it sees whatever
            // items that selection leaves in it. The scan keeps the first entry in list order
            // whose WeightTenths is at least the weight; e.g. entries of 10, 20, 30 and 35 with
            // weight 22 pick 30.
            foreach (PostageValueIndentComboBoxItem item in this.PostageValueCB.Items)
            {
                // Assigning before the test means a weight above every entry ends on the last
                // item, e.g. 40 picks 35; an empty list keeps the previously selected item.
                curPostageItem = item;
                if (item.PostageRate.WeightTenths >= tenthOunces)
                {
                    break;
                }
            }
            // Null only when the list is empty and nothing was selected before.
            if (curPostageItem != null)
            {
                this.PostageValueCB.SelectedItem = curPostageItem;
            }
        }

        /// <summary>
        /// Same steps as SelectLetterRateFromWeight, for the large envelope piece and its postage
        /// list.
        /// </summary>
        private void SelectLargeEnvelopeRateFromWeight(int tenthOunces)
        {
            foreach (ImageComboBoxItem item in this.MailPieceImageCB.Items)
            {
                if (item == this.RateCollection_LargeEnvelope)
                {
                    this.MailPieceImageCB.SelectedItem = item;
                    break;
                }
            }
            PostageValueIndentComboBoxItem curPostageItem = (PostageValueIndentComboBoxItem)this.PostageValueCB.SelectedItem;
            foreach (PostageValueIndentComboBoxItem item in this.PostageValueCB.Items)
            {
                curPostageItem = item;
                if (item.PostageRate.WeightTenths >= tenthOunces)
                {
                    break;
                }
            }
            if (curPostageItem != null)
            {
                this.PostageValueCB.SelectedItem = curPostageItem;
            }
        }

        /// <summary>
        /// Same steps as SelectLetterRateFromWeight, for the package piece and its postage list.
        /// </summary>
        private void SelectPackageRateFromWeight(int tenthOunces)
        {
            foreach (ImageComboBoxItem item in this.MailPieceImageCB.Items)
            {
                if (item == this.RateCollection_Package)
                {
                    this.MailPieceImageCB.SelectedItem = item;
                    break;
                }
            }
            PostageValueIndentComboBoxItem curPostageItem = (PostageValueIndentComboBoxItem)this.PostageValueCB.SelectedItem;
            foreach (PostageValueIndentComboBoxItem item in this.PostageValueCB.Items)
            {
                curPostageItem = item;
                if (item.PostageRate.WeightTenths >= tenthOunces)
                {
                    break;
                }
            }
            if (curPostageItem != null)
            {
                this.PostageValueCB.SelectedItem = curPostageItem;
            }
        }

        /// <summary>
        /// Selects the flat-rate envelope piece, then the first postage entry whose mail service
        /// matches; with no match the postage selection is left as it was.
        /// </summary>
        private void SelectFlatRateEnvelope(MailService mailservice)
        {
            foreach (ImageComboBoxItem item in this.MailPieceImageCB.Items)
            {
                if (item == this.RateCollection_FlatRateEnvelope)
                {
                    this.MailPieceImageCB.SelectedItem = item;
                    break;
                }
            }
            // The match is by mail service rather than weight, since each flat-rate service has
            // its own entry.
            foreach (PostageValueIndentComboBoxItem item in this.PostageValueCB.Items)
            {
                if (item.PostageRate.MailService == mailservice)
                {
                    this.PostageValueCB.SelectedItem = item;
                    break;
                }
            }
        }

        /// <summary>
        /// Same pattern as SelectFlatRateEnvelope, for the flat-rate box piece.
        /// </summary>
        private void SelectFlatRateBox(MailService mailservice)
        {
            foreach (ImageComboBoxItem item in this.MailPieceImageCB.Items)
            {
                if (item == this.RateCollection_FlatRateBox)
                {
                    this.MailPieceImageCB.SelectedItem = item;
                    break;
                }
            }
            foreach (PostageValueIndentComboBoxItem item in this.PostageValueCB.Items)
            {
                if (item.PostageRate.MailService == mailservice)
                {
                    this.PostageValueCB.SelectedItem = item;
                    break;
                }
            }
        }

        /// <summary>
        /// Same pattern as SelectFlatRateEnvelope, for the small flat-rate box piece.
        /// </summary>
        private void SelectSmallFlatRateBox(MailService mailservice)
        {
            foreach (ImageComboBoxItem item in this.MailPieceImageCB.Items)
            {
                if (item == this.RateCollection_FlatRateSmallBox)
                {
                    this.MailPieceImageCB.SelectedItem = item;
                    break;
                }
            }
            foreach (PostageValueIndentComboBoxItem item in this.PostageValueCB.Items)
            {
                if (item.PostageRate.MailService == mailservice)
                {
                    this.PostageValueCB.SelectedItem = item;
                    break;
                }
            }
        }

        /// <summary>
        /// Same pattern as SelectFlatRateEnvelope, for the large flat-rate box piece.
        /// </summary>
        private void SelectLargeFlatRateBox(MailService mailservice)
        {
            foreach (ImageComboBoxItem item in this.MailPieceImageCB.Items)
            {
                if (item == this.RateCollection_FlatRateLargeBox)
                {
                    this.MailPieceImageCB.SelectedItem = item;
                    break;
                }
            }
            foreach (PostageValueIndentComboBoxItem item in this.PostageValueCB.Items)
            {
                if (item.PostageRate.MailService == mailservice)
                {
                    this.PostageValueCB.SelectedItem = item;
                    break;
                }
            }
        }

        /// <summary>
        /// Reads a price from the flat-rate envelope collection without touching any combo box, so
        /// dialogs can show prices before the user chooses.
        /// </summary>
        private decimal ReturnFlatRateEnvelopePostage(MailService mailservice)
        {
            // Stays 0 when no entry has the requested service, and the dialogs then display a zero
            // price.
            decimal p = 0;
            foreach (PostageValueIndentComboBoxItem item in this.RateCollection_FlatRateEnvelope)
            {
                if (item.PostageRate.MailService == mailservice)
                {
                    p = item.PostageRate.Rate;
                    break;
                }
            }
            return p;
        }

        /// <summary>
        /// Same lookup as ReturnFlatRateEnvelopePostage, over the flat-rate box collection.
        /// </summary>
        private decimal ReturnFlatRateBoxPostage(MailService mailservice)
        {
            decimal p = 0;
            foreach (PostageValueIndentComboBoxItem item in this.RateCollection_FlatRateBox)
            {
                if (item.PostageRate.MailService == mailservice)
                {
                    p = item.PostageRate.Rate;
                    break;
                }
            }
            return p;
        }

        /// <summary>
        /// Same lookup over the small flat-rate box collection.
        /// </summary>
        private decimal ReturnSmallFlatRateBoxPostage(MailService mailservice)
        {
            decimal p = 0;
            foreach (PostageValueIndentComboBoxItem item in this.RateCollection_FlatRateSmallBox)
            {
                if (item.PostageRate.MailService == mailservice)
                {
                    p = item.PostageRate.Rate;
                    break;
                }
            }
            return p;
        }

        /// <summary>
        /// Same lookup over the large flat-rate box collection.
        /// </summary>
        private decimal ReturnLargeFlatRateBoxPostage(MailService mailservice)
        {
            decimal p = 0;
            foreach (PostageValueIndentComboBoxItem item in this.RateCollection_FlatRateLargeBox)
            {
                if (item.PostageRate.MailService == mailservice)
                {
                    p = item.PostageRate.Rate;
                    break;
                }
            }
            return p;
        }

        /// <summary>
        /// Mirrors the weight scan in SelectLetterRateFromWeight but only returns the price: the
        /// first rate whose WeightTenths covers the weight, else the last rate, else 0 for an empty
        /// list.
        /// </summary>
        private decimal ReturnLetterPostageFromWeight(int tenthOunces)
        {
            decimal postage = 0;
            foreach (PostageValueIndentComboBoxItem item in this.RateCollection_Letter)
            {
                postage = item.PostageRate.Rate;
                if (item.PostageRate.WeightTenths >= tenthOunces)
                {
                    break;
                }
            }
            return postage;
        }

        /// <summary>
        /// Same scan as ReturnLetterPostageFromWeight over the large envelope collection.
        /// </summary>
        private decimal ReturnLargeEnvelopePostageFromWeight(int tenthOunces)
        {
            decimal postage = 0;
            foreach (PostageValueIndentComboBoxItem item in this.RateCollection_LargeEnvelope)
            {
                postage = item.PostageRate.Rate;
                if (item.PostageRate.WeightTenths >= tenthOunces)
                {
                    break;
                }
            }
            return postage;
        }

        /// <summary>
        /// Same scan over the package collection; used only for the price shown in the letter
        /// dialog.
        /// </summary>
        private decimal ReturnPackagePostageFromWeight(int tenthOunces)
        {
            decimal rate = 0;
            foreach (PostageValueIndentComboBoxItem item in this.RateCollection_Package)
            {
                rate = item.PostageRate.Rate;
                if (item.PostageRate.WeightTenths >= tenthOunces)
                {
                    break;
                }
            }
            return rate;
        }

        /// <summary>
        /// Formats tenths of an ounce as pounds and ounces, with 160 tenths to the pound; e.g. 245
        /// gives "1 lb., 8.5 oz." and 160 gives "1 lb.".
        /// </summary>
        private string ReturnWeightString(int tenthOunces)
        {
            int lb = (tenthOunces / 160);
            decimal oz = (tenthOunces % 160);
            string weighString = "";
            if (lb > 0)
            {
                weighString = lb.ToString() + " lb.";
            }
            // Zero ounces are left out, so whole pounds show no ounce part.
            if (oz > 0)
            {
                if (weighString.Length > 0)
                {
                    weighString += ", ";
                }
                // Dividing the decimal remainder by 10 keeps the tenth, e.g. 85 shows as 8.5, with
                // the decimal separator of the current culture.
                weighString += (oz / 10).ToString("f1") + " oz.";
            }
            // Zero gives "0 lb., 0 oz."; a negative input also lands here, since neither part is
            // above zero.
            if (weighString.Length == 0)
            {
                weighString = "0 lb., 0 oz.";
            }
            return weighString;
        }

        #endregion
    }
}
