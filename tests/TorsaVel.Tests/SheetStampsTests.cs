/*
 * Drives a MainForm opened in sheet mode through reflection: mouse events raised on the sheet
 * picture select stamps, context menu items set single stamps, and combo boxes set the mail piece
 * and the number of sheets. Each test stores sheet mode before showing the form and puts roll mode
 * back when closing it, so the registry is left as TestApp stores it for the other tests. The paid
 * print tests credit the account on TestApp.Server, answer the print's dialogs through Answer,
 * then check the balance, the pages printed, the authorization request or the test-print flag.
 */
using System;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace TorsaVel.Tests
{
    // Stamp sheets (selection, rates, totals) and their print, through a MainForm started in sheet
    // mode.
    public class SheetStampsTests
    {
        /// <summary>
        /// Calls the control's protected handler whose single parameter is e's runtime type, as
        /// real input would. Matching on that type picks OnMouseDown(MouseEventArgs) rather than an
        /// overload taking plain EventArgs.
        /// </summary>
        static void Raise(Control control, string method, EventArgs e)
        {
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null)
                .Invoke(control, new object[] { e });
        }

        // Presses the mouse on stamp "from", moves it to stamp "to" and lets go.
        static void Mouse(MainForm form, MouseButtons button, int from, int to)
        {
            PictureBox sheet = TestApp.Get<PictureBox>(form, "BlankSheet");
            SingleStamp2[] stamps = TestApp.Get<SingleStamp2[]>(form, "Stamp");
            // Each point is 5 pixels inside the stamp's top-left corner, so it falls on that stamp
            // and not on a border or a neighbour.
            Func<int, MouseEventArgs> at = i => new MouseEventArgs(button, 1, stamps[i].Bounds.X + 5, stamps[i].Bounds.Y + 5, 0);
            // Press, move, then release, in this order: the selection is a drag from the first
            // stamp to the second.
            Raise(sheet, "OnMouseDown", at(from));
            Raise(sheet, "OnMouseMove", at(to));
            Raise(sheet, "OnMouseUp", at(to));
        }

        static MainForm SheetForm()
        {
            MainForm form;
            _ = TestApp.Server; // stores the account (in roll mode) on first use
            // Written after Server is first read, because that first read stores the account with
            // Mode set to roll mode and would overwrite sheet mode.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(TestApp.Settings))
                key.SetValue("Mode", MainForm.SHEETSTAMPS_356_2);
            TestApp.ShowMainForm(out form);
            return form;
        }

        static void Close(MainForm form)
        {
            // Closing saves the current mode, as the closing test in the other file shows, so Mode
            // is set back to roll mode; otherwise the next form would start in sheets.
            TestApp.WithDialogs(form.Close);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(TestApp.Settings))
                key.SetValue("Mode", MainForm.TORSAVEL);
        }

        [Fact]
        public void SelectedStampsTakeTheMailPieceAndValue_AndTheTotalCountsEverySheet()
        {
            MainForm form = SheetForm();
            try
            {
                SingleStamp2[] stamps = TestApp.Get<SingleStamp2[]>(form, "Stamp");
                Label selected = TestApp.Get<Label>(form, "PrintSummaryLBL2");
                // A left drag from stamp 0 to stamp 5 covers a block the test expects to hold 4
                // stamps.
                Mouse(form, MouseButtons.Left, 0, 5);
                Assert.Equal("4 stamps selected.", selected.Text);
                Assert.True(selected.Height >= TextRenderer.MeasureText(selected.Text, selected.Font).Height, "the count must fit its label");

                // Index 0 is expected to be the postcard: the selected stamps 0 and 5 take its
                // rate, while stamp 2, outside the block, keeps the letter rate.
                TestApp.Get<ComboBox>(form, "SheetStampsMailPieceImageCB").SelectedIndex = 0;
                decimal postcard = stamps[0].PostageRate.Rate, letter = stamps[2].PostageRate.Rate;
                Assert.NotEqual(letter, postcard);
                Assert.Equal(postcard, stamps[5].PostageRate.Rate);

                // A right click on stamp 23 opens the context menu for that stamp. Blank Stamp
                // then sets its rate to 0, and Make Your Own on stamp 22 opens a dialog whose
                // value is filled in and confirmed.
                Mouse(form, MouseButtons.Right, 23, 23);
                TestApp.Get<ToolStripMenuItem>(form, "itemBlankStamp").PerformClick();
                Mouse(form, MouseButtons.Right, 22, 22);
                TestApp.WithDialogs(TestApp.Get<ToolStripMenuItem>(form, "itemMakeYourOwn").PerformClick, d =>
                {
                    d.Controls["PostageValueTB"].Text = "2.45";
                    ((Button)d.Controls["OkButton"]).PerformClick();
                });
                TestApp.Get<ContextMenuStrip>(form, "SheetStampsContextMenu").Close();
                Assert.Equal(0m, stamps[23].PostageRate.Rate);
                Assert.Equal(2.45m, stamps[22].PostageRate.Rate);

                // Ctrl+A selects all 24 stamps of the sheet.
                Raise(form, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.A));
                Assert.Equal("24 stamps selected.", selected.Text);

                // Index 1 of the count box stands for two sheets, as the doubled total below
                // shows.
                TestApp.Get<ComboBox>(form, "SheetStampsNumberPrintCB").SelectedIndex = 1;
                // The sheet now holds 4 postcards, 18 letters, one 2.45 stamp and one blank. If a
                // postcard were 0.40 and a letter 0.55, that is 2 × (1.60 + 9.90 + 2.45) = 27.90,
                // formatted as currency with two decimals in the current culture.
                Assert.Equal((2 * (4 * postcard + 18 * letter + 2.45m)).ToString("c2"), TestApp.Get<Label>(form, "TotalPrintCostLBL").Text);
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void PaidSheetPrint_ChargesTheAccount_PrintsOnePagePerSheet_AndKeepsItsSettingsAndASafetyCopy()
        {
            // The credit makes sure the balance covers two sheets. With ApprovePrinting on, the
            // test expects no activation code dialog, only the print dialog and the confirmation.
            TestApp.Server.Credit(TestApp.Account, 100m);
            TestApp.Server.ApprovePrinting = true;
            // Read after the credit, so the expected drop in the balance is exactly the cost of
            // the print.
            decimal balance = TestApp.Server.Balance(TestApp.Account);
            string data = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            MainForm form = SheetForm();
            try
            {
                TestApp.Get<ComboBox>(form, "SheetStampsNumberPrintCB").SelectedIndex = 1;
                // The cost is the sum of the 24 rates the sheet loaded with, times two sheets.
                decimal cost = 2 * TestApp.Get<SingleStamp2[]>(form, "Stamp").Sum(s => s.PostageRate.Rate);
                int pages = 0;
                // Counting PrintPage events gives the number of pages printed; two sheets should
                // give two pages.
                TestApp.Get<PrintDocument>(form, "printSheet").PrintPage += (s, e) => pages++;

                // Accepts the printer dialog, confirms the paid print with its PrintButton and
                // closes anything else.
                var dialogs = TestApp.WithDialogs(TestApp.Get<Button>(form, "SheetStampsPrintButton").PerformClick, Answer("PrintButton", d => { }));

                // Only two dialogs open, in this order: the printer dialog's form, then the
                // postage confirmation.
                Assert.Equal(new[] { "DialogForm", "PostageConfirmationForm" }, dialogs.Select(d => d.GetType().Name));
                Assert.Equal(balance - cost, TestApp.Server.Balance(TestApp.Account));
                Assert.Equal(2, pages);
                // Printing saves the printer settings and a PDF copy of the sheet under
                // ApplicationData, which TestApp places in the test's own home.
                Assert.True(File.Exists(Path.Combine(data, "InstaPostage", "printersettings.bin")));
                Assert.NotEmpty(Directory.GetFiles(Path.Combine(data, "DYMO Stamps"), "*.pdf"));
            }
            finally
            {
                // Reset so the later tests go through authorization again.
                TestApp.Server.ApprovePrinting = false;
                Close(form);
            }
        }

        // Answers a sheet print's dialogs: the printer dialog with OK, the postage confirmation with
        // the named button; closes the others.
        static Action<Form> Answer(string confirmation, Action<Form> other)
        {
            // WithDialogs runs this for each new dialog. A dialog that is neither the confirmation
            // nor a print dialog goes to the callback first and is closed afterwards, so the
            // callback can still read its fields, as the authorization test does with
            // ActivationCodeForm.
            return d =>
            {
                if (d is PostageConfirmationForm)
                    ((Button)d.Controls.Find(confirmation, true)[0]).PerformClick();
                else if (d.GetType().DeclaringType == typeof(CommonDialog))
                    ((Button)d.AcceptButton).PerformClick();
                else
                {
                    other(d);
                    d.Close();
                }
            };
        }

        [Fact]
        public void PaidSheetPrint_AsksAuthorizationForEachMailClassOnTheSheet()
        {
            TestApp.Server.Credit(TestApp.Account, 100m);
            MainForm form = SheetForm();
            try
            {
                // An international First-Class letter on the first stamp, domestic First-Class after it.
                Mouse(form, MouseButtons.Right, 0, 0);
                // The first item of the international letter submenu is expected to be
                // First-Class.
                TestApp.Get<ToolStripMenuItem>(form, "itemLetterIntl").DropDownItems[0].PerformClick();
                TestApp.Get<ContextMenuStrip>(form, "SheetStampsContextMenu").Close();
                Assert.Contains(TestApp.Get<SingleStamp2[]>(form, "Stamp"), s => s.PostageRate.MailService == MailService.First && s.PostageRate.Rate > 0);

                // The stand-in answers "GetCode": the activation code form gets the request as sent.
                PrintRequest request = null;
                // ApprovePrinting is left off here, so the print reaches the activation code form.
                // The callback copies its Request before Answer closes it.
                TestApp.WithDialogs(TestApp.Get<Button>(form, "SheetStampsPrintButton").PerformClick, Answer("PrintButton", d =>
                {
                    if (d is ActivationCodeForm)
                        request = TestApp.Get<PrintRequest>(d, "Request");
                }));

                // The request lists its mail classes separated by commas. Sorting makes their
                // order irrelevant, and exactly two entries means each class is sent once, though
                // 23 stamps share the domestic class. If no activation code form opened, request
                // stays null and Split throws.
                Assert.Equal(new[] { "FIRST", "INTLFIRST" }, request.MailClasses.Split(',').OrderBy(c => c));
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void ATestPrintChosenInTheConfirmationThatFails_LeavesTheNextPrintPaid()
        {
            TestApp.Server.Credit(TestApp.Account, 100m);
            MainForm form = SheetForm();
            try
            {
                // The stamps service cannot be reached.
                form.ServiceUrls.StampApiUrl = "http://127.0.0.1:1/LabelService/TorsaVelService.asmx";
                // The confirmation is answered with its test print button instead of the paid
                // print.
                var dialogs = TestApp.WithDialogs(TestApp.Get<Button>(form, "SheetStampsPrintButton").PerformClick, Answer("TestPrintButton", d => { }));

                Assert.Contains(dialogs, d => d is PostageConfirmationForm);
                // The failure is reported in a detail message box after the confirmation.
                Assert.Contains(dialogs, d => d is SYLATRO.Utilities.DetailMessageBox);
                // The flag is back to false after the failed test print, so the next print is a
                // paid one.
                Assert.False(TestApp.Get<bool>(form, "bTestPrint"));
            }
            finally
            {
                Close(form);
            }
        }
    }
}
