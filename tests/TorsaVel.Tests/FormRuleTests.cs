/*
 * Checks the input rules of two small dialogs, CustomPostageForm and ActivationCodeForm, on a
 * MainForm built without its constructor.
 */
using System.Runtime.Serialization;
using System.Windows.Forms;
using Xunit;

namespace TorsaVel.Tests
{
    public class FormRuleTests
    {
        // The forms read only Icon and AppTitle from MainForm; its own constructor needs the whole program.
        static MainForm UnbuiltMainForm()
        {
            // GetUninitializedObject runs no constructor and no field initialiser, so every field
            // is null or zero except AppTitle, set below.
            MainForm mf = (MainForm)FormatterServices.GetUninitializedObject(typeof(MainForm));
            mf.AppTitle = "TorsaVel";
            return mf;
        }

        [Fact]
        public void CustomPostageTakesOnlyAValueAboveZeroInTenthsOfACent()
        {
            using (CustomPostageForm f = new CustomPostageForm(UnbuiltMainForm()))
            {
                TextBox value = (TextBox)f.Controls["PostageValueTB"];
                Button ok = (Button)f.Controls["OkButton"];
                // Each of these is rejected: empty, not a number, zero, negative, and 1.2345,
                // which has four decimals and so is finer than a tenth of a cent.
                foreach (string bad in new[] { "", "abc", "0", "-1.00", "1.2345" })
                {
                    value.Text = bad;
                    Assert.False(ok.Enabled, bad);
                }
                // 2.455 has three decimals, a whole number of tenths of a cent, so it is accepted.
                value.Text = "2.455";
                // Button.PerformClick does nothing unless the button can be selected, which needs
                // a visible form, so the form is shown first.
                f.Show();
                ok.PerformClick();
                Assert.Equal(DialogResult.OK, f.DialogResult);
                Assert.Equal(2.455m, f.PostageRate.Rate);
                Assert.True(f.PostageRate.UserDefinedRate);
            }
        }

        [Fact]
        public void AnEmptyActivationCodeIsNotSent()
        {
            PrintRequest request = new PrintRequest { Status = "GetCode" };
            using (ActivationCodeForm f = new ActivationCodeForm(request, UnbuiltMainForm()))
            {
                TextBox code = (TextBox)f.Controls["ActivationCodeTB"];
                Button ok = (Button)f.Controls["OkButton"];
                // A code of spaces only must not be stored, and the dialog must stay open with
                // DialogResult None.
                code.Text = "   ";
                f.Show();
                ok.PerformClick();
                Assert.Null(request.ActivationCode);
                Assert.Equal(DialogResult.None, f.DialogResult);
                code.Text = "12345";
                Assert.True(ok.Enabled);
            }
        }
    }
}
