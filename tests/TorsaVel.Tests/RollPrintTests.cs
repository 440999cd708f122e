/*
 * Drives roll-stamp printing on a signed-in MainForm: the stamp preview and total for a chosen
 * value and quantity, paid prints from the Print button and a quick-stamp button, and the
 * activation-code path when printing is not approved. It also covers a test print stopped by a
 * missing reference ID, and the registry lookup of a connected printer's driver name. Paid prints
 * need TestApp.Server.ApprovePrinting set and funds credited beforehand. Confirm answers the
 * postage confirmation and closes every other dialog. Registry values and the approval flag are
 * restored in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace TorsaVel.Tests
{
    // Roll stamps: the preview and totals, the paid print through the Print button and a quick
    // stamp, the activation code asked for by the print authorization.
    public class RollPrintTests
    {
        // Print on (OK) through the postage confirmation, close every other dialog.
        private static void Confirm(Form dialog)
        {
            // Setting DialogResult on a modal form closes it with that result, so the print goes
            // on as if OK were pressed.
            if (dialog is PostageConfirmationForm)
                dialog.DialogResult = DialogResult.OK;
            else
                dialog.Close();
        }

        [Fact]
        public void PostageValueAndQuantity_GiveThePreviewAndTheTotal()
        {
            MainForm form;
            TestApp.ShowMainForm(out form);
            using (form)
            {
                ComboBox values = TestApp.Get<ComboBox>(form, "PostageValueCB");
                // The three-ounce First-Class entry is the indented one with weight 30; First
                // throws if the list has none.
                PostageValueIndentComboBoxItem threeOunces = values.Items.Cast<PostageValueIndentComboBoxItem>()
                    .First(i => i.Indent && i.PostageRate.MailService == MailService.First && i.PostageRate.WeightTenths == 30);
                values.SelectedItem = threeOunces;
                TestApp.Get<NumericUpDown>(form, "QuantityUpDown").Value = 3;

                decimal rate = threeOunces.PostageRate.Rate;
                Assert.True(rate > 0);
                // The total is quantity times rate in currency format; for example, 3 times 1.07
                // reads as 3.21.
                Assert.Equal((3 * rate).ToString("c2"), TestApp.Get<Label>(form, "PostageTotalLabel2").Text);

                // The lower lines of the label (device ID, ZIP, piece count) sit in its lower part,
                // not on top of the amount.
                Bitmap preview = (Bitmap)TestApp.Get<PictureBox>(form, "OneStampPictureBox").Image;
                bool lowerText = false;
                // The scan covers only the lower half of the preview. Any pixel with brightness
                // below 0.5 counts as dark text there.
                for (int y = preview.Height / 2; y < preview.Height && !lowerText; y++)
                    for (int x = 0; x < preview.Width && !lowerText; x++)
                        lowerText = preview.GetPixel(x, y).GetBrightness() < 0.5f;
                Assert.True(lowerText);
            }
        }

        [Fact]
        public void PrintButton_ChargesPrintsAndKeepsASafetyCopy()
        {
            MainForm form;
            TestApp.ShowMainForm(out form);
            using (form)
            {
                TestApp.Server.Credit(TestApp.Account, 10m);
                // With approval on, the server authorises the print without asking for an
                // activation code; finally turns it off again for the other tests.
                TestApp.Server.ApprovePrinting = true;
                try
                {
                    string copies = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DYMO Stamps");
                    // Counting the files already there lets the check below ask for exactly one
                    // new PDF, whatever earlier runs left behind.
                    int copiesBefore = Directory.Exists(copies) ? Directory.GetFiles(copies, "*.pdf").Length : 0;
                    decimal before = TestApp.Server.Balance(TestApp.Account);
                    // The expected charge is the shown stamp's rate times the current quantity,
                    // read before the click.
                    decimal total = TestApp.Get<SingleStamp2>(form, "OneStamp").PostageRate.Rate * TestApp.Get<NumericUpDown>(form, "QuantityUpDown").Value;

                    List<Form> dialogs = TestApp.WithDialogs(() => TestApp.Get<Button>(form, "PrintButton").PerformClick(), Confirm);

                    // Any dialog other than the confirmation, such as an error message, fails the
                    // test.
                    Assert.DoesNotContain(dialogs, d => !(d is PostageConfirmationForm));
                    Assert.Equal(before - total, TestApp.Server.Balance(TestApp.Account));
                    Assert.Equal(copiesBefore + 1, Directory.GetFiles(copies, "*.pdf").Length);
                }
                finally
                {
                    TestApp.Server.ApprovePrinting = false;
                }
            }
        }

        [Fact]
        public void QuickStampButton_PrintsItsOwnRate()
        {
            MainForm form;
            TestApp.ShowMainForm(out form);
            using (form)
            {
                TestApp.Server.Credit(TestApp.Account, 10m);
                TestApp.Server.ApprovePrinting = true;
                try
                {
                    decimal before = TestApp.Server.Balance(TestApp.Account);
                    // The test expects quickStampButton2 to charge the rate at index 1 of the
                    // quick-stamp collection.
                    decimal rate = TestApp.Get<PostageRates_ObjectCollection>(form, "RateCollection_QuickStamps")[1].Rate;
                    // A quantity of 1 makes the expected charge exactly one rate.
                    TestApp.Get<NumericUpDown>(form, "QuantityUpDown").Value = 1;

                    TestApp.WithDialogs(() => TestApp.Get<ToolStripButton>(form, "quickStampButton2").PerformClick(), Confirm);

                    Assert.True(rate > 0);
                    Assert.Equal(before - rate, TestApp.Server.Balance(TestApp.Account));
                }
                finally
                {
                    TestApp.Server.ApprovePrinting = false;
                }
            }
        }

        [Fact]
        public void GetCode_OpensActivationCodeForm_AndADeniedCodePrintsNothing()
        {
            MainForm form;
            TestApp.ShowMainForm(out form);
            using (form)
            {
                TestApp.Server.Credit(TestApp.Account, 10m);
                decimal before = TestApp.Server.Balance(TestApp.Account);
                // The code is typed only the first time the activation form appears.
                bool typed = false;

                List<Form> dialogs = TestApp.WithDialogs(() => TestApp.Get<Button>(form, "PrintButton").PerformClick(), d =>
                {
                    if (d is ActivationCodeForm)
                    {
                        if (!typed)
                        {
                            typed = true;
                            d.Controls["ActivationCodeTB"].Text = "12345";
                            // BeginInvoke queues the click, so it runs once the form's modal loop
                            // is pumping messages rather than inside this handler.
                            d.BeginInvoke(() => ((Button)d.Controls["OkButton"]).PerformClick());
                        }
                    }
                    else
                        Confirm(d);
                });

                Assert.Contains(dialogs, d => d is ActivationCodeForm);
                Assert.Contains(dialogs, d => TestApp.Text(d).Contains("not authorized"));
                // The denied code must leave the balance exactly as it was, so nothing was
                // charged.
                Assert.Equal(before, TestApp.Server.Balance(TestApp.Account));
            }
        }

        [Fact]
        public void ATestPrintThatStopsEarly_LeavesTheNextPrintPaid()
        {
            MainForm form;
            TestApp.ShowMainForm(out form);
            using (form)
            using (RegistryKey settings = Registry.CurrentUser.CreateSubKey(TestApp.Settings))
            {
                // With a reference ID required and the combo left empty, the test print stops at a
                // message naming the field.
                settings.SetValue("Require Reference ID", "True");
                try
                {
                    TestApp.Get<ComboBox>(form, "ReferenceIdCB").Text = string.Empty;
                    List<Form> dialogs = TestApp.WithDialogs(() => TestApp.Get<Button>(form, "TestPrintButton").PerformClick());

                    Assert.Contains(dialogs, d => TestApp.Text(d).Contains("Reference ID"));
                    // bTestPrint must be false after the stopped test print, so the next print is
                    // charged normally.
                    Assert.False(TestApp.Get<bool>(form, "bTestPrint"));
                }
                finally
                {
                    settings.SetValue("Require Reference ID", "False");
                }
            }
        }

        // The label printer's driver name, for a printer connected from a print server: a queue that
        // none of the server's printer keys names has none, not the last key's.
        [Fact]
        public void DriverName_OfAConnectedPrinter_IsThatOfItsOwnQueue()
        {
            string server = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Print\Providers\Client Side Rendering Print Provider\Servers\printserver";
            try
            {
                // One printer key under the server names the queue "Labels" and gives its driver.
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(server + @"\Printers\{1}\DsSpooler"))
                {
                    key.SetValue("PrinterName", "Labels");
                    key.SetValue("driverName", "DYMO LabelWriter Twin Turbo");
                }
                Assert.Equal("DYMO LabelWriter Twin Turbo", PrinterHelper.PrinterAttributeHelper.GetDriverNameFromRegistry(@"\\printserver\Labels"));
                // A queue that no printer key names gets an empty string, not the driver of the
                // last key read.
                Assert.Equal("", PrinterHelper.PrinterAttributeHelper.GetDriverNameFromRegistry(@"\\printserver\Office"));
            }
            finally
            {
                // Passing false means no exception if the key tree is already gone.
                Registry.LocalMachine.DeleteSubKeyTree(server, false);
            }
        }
    }
}
