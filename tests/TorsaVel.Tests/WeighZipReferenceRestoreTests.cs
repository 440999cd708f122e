/*
 * Tests four roll-mode behaviours through a MainForm created by TestApp.ShowMainForm. Private
 * controls and handlers are reached by reflection, and modal dialogs are answered through
 * TestApp.WithDialogs. The weight test runs six cases through WeightResponseAction, the first read
 * from a temporary file set as the scale's device path. The ZIP test compares OneStamp's rate
 * before and after a zone change, the Reference ID test turns on two registry switches, and the
 * restore test closes and reopens the form twice. Tests that change stored settings put the
 * roll-mode values back in finally, so the next form starts the same way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace TorsaVel.Tests
{
    // Weigh (the weight dialog the code picks, and the rate chosen in it), the ZIP code (its zone
    // re-prices First-Class packages), the Reference ID history and "Require Reference ID when
    // printing", and closing (it saves mode, printer, tray and Reference IDs; the next start restores
    // them), each through a real MainForm.
    public class WeighZipReferenceRestoreTests
    {
        /// <summary>
        /// Used before ShowMainForm so that the loading form sees the value, and in finally so that
        /// later tests start from the roll-mode defaults.
        /// </summary>
        private static void SetRegistry(string name, object value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(TestApp.Settings))
                key.SetValue(name, value);
        }

        /// <summary>
        /// With nothing selected the cast gives null and reading PostageRate throws, which fails
        /// the test.
        /// </summary>
        private static PostageRate Selected(MainForm form)
        {
            return ((PostageValueIndentComboBoxItem)TestApp.Get<ComboBox>(form, "PostageValueCB").SelectedItem).PostageRate;
        }

        [Fact]
        public void Weigh_OpensEachWeightDialogForItsCase_AndItsChoiceSelectsTheRate()
        {
            // mail piece, weight (tenths of an ounce), dialog, button pressed, mail piece and service chosen, weight tier
            var cases = new[]
            {
                new { Piece = "RateCollection_Postcard", Tenths = 20, Dialog = typeof(WeightDialogA), Button = "FirstClassLetterButton", To = "RateCollection_Letter", Service = MailService.First, Tier = 20 },
                new { Piece = "RateCollection_Postcard", Tenths = 50, Dialog = typeof(WeightDialogB), Button = "FirstClassLgEnvButton", To = "RateCollection_LargeEnvelope", Service = MailService.First, Tier = 50 },
                new { Piece = "RateCollection_Letter", Tenths = 140, Dialog = typeof(WeightDialogC), Button = "ExpressFrEnvButton", To = "RateCollection_FlatRateEnvelope", Service = MailService.ExpressFlatRateEnvelope, Tier = 0 },
                new { Piece = "RateCollection_Letter", Tenths = 50, Dialog = typeof(WeightDialogD), Button = "FirstClassPackageButton", To = "RateCollection_Package", Service = MailService.First, Tier = 50 },
                new { Piece = "RateCollection_LargeEnvelope", Tenths = 140, Dialog = typeof(WeightDialogE), Button = "PriorityLgFrBoxButton", To = "RateCollection_FlatRateLargeBox", Service = MailService.PriorityLargeFlatRateBox, Tier = 0 },
                new { Piece = "RateCollection_Package", Tenths = 140, Dialog = typeof(WeightDialogF), Button = "PrioritySmFrBoxButton", To = "RateCollection_FlatRateSmallBox", Service = MailService.PrioritySmallFlatRateBox, Tier = 0 },
            };
            // Each case maps a starting piece and a weight to the dialog expected and the button
            // pressed in it. For example, a postcard at 20 tenths (2.0 oz) gets WeightDialogA,
            // whose First-Class letter button moves to the letter piece at tier 20. Tier 0 marks
            // flat-rate choices, whose weight tier is not checked.
            string scale = Path.GetTempFileName();
            // Takes the weight in tenths of an ounce, as the Weigh button hands it on, so a case
            // skips the scale and the label's fade.
            MethodInfo weightResponseAction = typeof(MainForm).GetMethod("WeightResponseAction", BindingFlags.NonPublic | BindingFlags.Instance);
            MainForm form;
            TestApp.ShowMainForm(out form);
            // The form is disposed after all cases, which share it; each case starts by selecting
            // its own piece.
            using (form)
            {
                ComboBox pieces = TestApp.Get<ComboBox>(form, "MailPieceImageCB");
                foreach (var c in cases)
                {
                    pieces.SelectedItem = TestApp.Get<ImageComboBoxItem>(form, c.Piece);
                    // The first case is weighed on the scale, as a user does (its reports as
                    // stubs/scale/weigh.sh writes them: report 3, stable, ounces, 10^-1, weight); the
                    // others hand their weight on as the Weigh button does (it fades the weight label
                    // for six seconds after each reading).
                    Action weigh = () => weightResponseAction.Invoke(form, new object[] { c.Tenths });
                    // Only the first case goes through the scale file and the Weigh button.
                    if (c == cases[0])
                    {
                        // The weight goes low byte first, then high byte: 20 gives 20, 0, and 300
                        // would give 44, 1.
                        byte[] report = { 3, 4, 0x0b, 0xFF, (byte)c.Tenths, (byte)(c.Tenths >> 8) };
                        File.WriteAllBytes(scale, report.Concat(report).Concat(report).ToArray());
                        // The Weigh button reads the device path from myUSB, so pointing it at the
                        // file makes the button read these reports.
                        TestApp.Get<USBSharpNS.USBSharp>(form, "myUSB").DevicePathName = scale;
                        weigh = () => TestApp.Get<Button>(form, "WeighButton").PerformClick();
                    }

                    // The expected dialog gets its choice button pressed through its public field.
                    // Any other dialog is closed, but it still shows up in the list and fails the
                    // check below.
                    List<Form> dialogs = TestApp.WithDialogs(weigh,
                        d => { if (d.GetType() == c.Dialog) ((Button)d.GetType().GetField(c.Button).GetValue(d)).PerformClick(); else d.Close(); });

                    // Exactly one dialog must open, and it must be of the expected type.
                    Assert.Equal(new[] { c.Dialog }, dialogs.Select(d => d.GetType()));
                    Assert.Same(TestApp.Get<ImageComboBoxItem>(form, c.To), pieces.SelectedItem);
                    Assert.Equal(c.Service, Selected(form).MailService);
                    if (c.Tier > 0)
                        Assert.Equal(c.Tier, Selected(form).WeightTenths);
                }
            }
            File.Delete(scale);
        }

        [Fact]
        public void ZipCode_ZoneFromTheChartRepricesTheFirstClassPackage_ZipPlus4Too()
        {
            MainForm form;
            TestApp.ShowMainForm(out form);
            using (form)
            {
                // The package piece is chosen because its First-Class rate depends on the zone.
                TestApp.Get<ComboBox>(form, "MailPieceImageCB").SelectedItem = TestApp.Get<ImageComboBoxItem>(form, "RateCollection_Package");
                ComboBox values = TestApp.Get<ComboBox>(form, "PostageValueCB");
                // Picks the first First-Class entry at 5.0 oz or more; entries without a rate are
                // skipped.
                values.SelectedItem = values.Items.Cast<PostageValueIndentComboBoxItem>()
                    .First(i => i.PostageRate != null && i.PostageRate.MailService == MailService.First && i.PostageRate.WeightTenths >= 50);
                TextBox zip = TestApp.Get<TextBox>(form, "ZIPCodeTB");
                // The sample account mails from 10001: 10001 is zone 1, 90210 zone 8 (stubs/server/data/zones.txt).
                zip.Text = "10001";
                // The rate at zone 1, kept to compare against the distant zone.
                decimal nearby = TestApp.Get<SingleStamp2>(form, "OneStamp").PostageRate.Rate;

                // A ZIP+4 code; the test expects its first five digits to select zone 8.
                zip.Text = "90210-1234";

                PostageRate rate = TestApp.Get<SingleStamp2>(form, "OneStamp").PostageRate;
                Assert.Equal(8, rate.Zone);
                Assert.True(rate.Rate > nearby);
                // The combo box item and the total label must follow the re-priced stamp, not keep
                // the zone 1 rate.
                Assert.Equal(rate.Rate, Selected(form).Rate);
                Assert.Equal(rate.Rate.ToString("c2"), TestApp.Get<Label>(form, "PostageTotalLabel2").Text);
            }
        }

        [Fact]
        public void RequiredReferenceId_StopsThePrintUntilOneIsEntered_AndJoinsTheHistory()
        {
            // Both switches are stored before the form loads, so the Reference ID box is shown and
            // required from the start.
            SetRegistry("Enable Reference ID", "True");
            SetRegistry("Require Reference ID", "True");
            MainForm form;
            TestApp.ShowMainForm(out form);
            try
            {
                ComboBox referenceId = TestApp.Get<ComboBox>(form, "ReferenceIdCB");
                // Emptied, whatever history the form loaded into the box.
                referenceId.Text = "";
                Button testPrint = TestApp.Get<Button>(form, "TestPrintButton");

                // Single fails unless exactly one dialog opens, the message asking for an ID.
                List<Form> refused = TestApp.WithDialogs(() => testPrint.PerformClick());

                Assert.Contains("Please enter a Reference ID", TestApp.Text(refused.Single()));

                referenceId.Text = "DEPT-18";
                // Leaving the box puts the new ID at the top of both modes' lists.
                typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(referenceId, new object[] { EventArgs.Empty });
                Assert.Equal("DEPT-18", referenceId.Items[0]);
                Assert.Equal("DEPT-18", TestApp.Get<ComboBox>(form, "SheetStampsReferenceIdCB").Items[0]);

                // The second test print must not ask for a Reference ID again; any dialog it opens
                // is closed.
                List<Form> printed = TestApp.WithDialogs(() => testPrint.PerformClick());

                Assert.DoesNotContain(printed, d => TestApp.Text(d).Contains("Reference ID"));
            }
            finally
            {
                form.Dispose();
                // Turned off so that later forms do not require an ID.
                SetRegistry("Enable Reference ID", "False");
                SetRegistry("Require Reference ID", "False");
            }
        }

        [Fact]
        public void Closing_SavesModePrinterTrayAndReferenceId_TheNextStartRestoresThem()
        {
            MainForm form;
            TestApp.ShowMainForm(out form);
            try
            {
                ComboBox tray = TestApp.Get<ComboBox>(form, "PrinterLabelCB");
                // The tray is chosen by its exact text so that the restored value can be compared
                // by name.
                tray.SelectedIndex = tray.FindStringExact("Right Roll");
                // The printer in use is recorded to compare after the restart, whichever printer
                // the form picked.
                string printer = TestApp.Get<ComboBox>(form, "PrinterCB").Text;
                TestApp.Get<ComboBox>(form, "ReferenceIdCB").Text = "DEPT-20";
                // Closing saves the settings; TestApp.Close also disposes the form before the next
                // one is created.
                TestApp.Close(form);

                TestApp.ShowMainForm(out form);
                Assert.Equal(MainForm.TORSAVEL, form.CurrentMode);
                Assert.Equal(printer, TestApp.Get<ComboBox>(form, "PrinterCB").Text);
                Assert.Equal("Right Roll", TestApp.Get<ComboBox>(form, "PrinterLabelCB").Text);
                Assert.Equal("DEPT-20", TestApp.Get<ComboBox>(form, "ReferenceIdCB").Text);
                Assert.Contains("DEPT-20", TestApp.Get<ComboBox>(form, "ReferenceIdCB").Items.Cast<string>());

                // The menu handler switches to sheet mode, and any dialog it opens is closed, so
                // the next close saves sheet mode.
                TestApp.WithDialogs(() => typeof(MainForm).GetMethod("menuSwitchtoSheetStamps_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty }));
                TestApp.Close(form);

                TestApp.ShowMainForm(out form);
                Assert.Equal(MainForm.SHEETSTAMPS_356_2, form.CurrentMode);
                // The Reference ID saved in roll mode is restored into the sheet mode's box too.
                Assert.Equal("DEPT-20", TestApp.Get<ComboBox>(form, "SheetStampsReferenceIdCB").Text);
                // Closing in sheets, where the roll toolbars are hidden, keeps the Quick Stamps toolbar shown.
                TestApp.WithDialogs(() => typeof(MainForm).GetMethod("toolStripMenuSheetStampsFileSwitchToRolls_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty }));
                Assert.True(TestApp.Get<ToolStrip>(form, "QuickStampsToolStrip").Visible);
            }
            finally
            {
                TestApp.Close(form);
                // Puts back the roll mode and the left tray and removes the saved Reference ID
                // history; false lets the delete pass when the subkey is absent.
                SetRegistry("Mode", MainForm.TORSAVEL);
                SetRegistry("DYMO Twin Turbo Tray", "Left Roll");
                Registry.CurrentUser.DeleteSubKeyTree(TestApp.Settings + @"\Reference ID", false);
            }
        }
    }
}
