/*
 * Drives the program's main form and its account dialogs against the shared TestApp.Server, and
 * checks both the screens and the registry values under TestApp.Settings. Dialogs are answered by
 * callbacks passed to TestApp.ShowMainForm or TestApp.WithDialogs, which return the dialogs that
 * opened so a test can inspect them afterwards. Private MainForm event handlers are called by
 * reflection, so that Preferences opens and the hourly check runs without a menu click or a timer.
 * The server and the registry outlive each test, so tests that change the pass phrase, the balance
 * or stored settings put them back in finally blocks (Restore, StoreAccount, a negative Credit,
 * DeleteValue).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using StandIn;
using Xunit;

namespace TorsaVel.Tests
{
    // The account as the program handles it against the stand-in server: first run, the account
    // check, preferences, change and reset of the pass phrase (TestApp holds the signed-in account).
    public class AccountTests
    {
        /// <summary>
        /// Tests that set this pass phrase hand it to Restore in their finally blocks, which
        /// changes it back to TestApp.PassPhrase.
        /// </summary>
        private const string NewPassPhrase = "a changed pass phrase";

        [Fact]
        public void FirstRun_WizardChecksTheAccountAndLaterStartsSignInFromTheRegistry()
        {
            // Only the side effect of reading TestApp.Server is wanted; the value is discarded,
            // and the read happens before the registry values are removed.
            _ = TestApp.Server;
            // With false as the second argument, DeleteValue does not throw when a value is
            // already missing, so this works on a clean registry too.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(TestApp.Settings))
                foreach (string name in new[] { "Account", "PassPhrase", "Mode" })
                    key.DeleteValue(name, false);
            MainForm form = null;
            try
            {
                // No mode stored: sheets (MainForm.Constructor.cs), so the sheets wizard opens. Cancelled,
                // it ends the program there.
                Exception escaped = null;
                // Any exception that reaches the UI thread while the cancelled wizard closes the
                // form is recorded here, so that Assert.Null(escaped) can fail on it; the handler
                // is removed again right after the run.
                ThreadExceptionEventHandler caught = (s, e) => escaped = e.Exception;
                Application.ThreadException += caught;
                List<Form> dialogs = TestApp.ShowMainForm(out form);
                Application.ThreadException -= caught;
                Assert.IsType<SheetStampsSetupWizard>(dialogs.Single());
                Assert.True(form.IsDisposed);
                Assert.Null(escaped);
                // The quit message that would end the program's message loop is taken here.
                Application.DoEvents();

                // Second run: the wizard first gets a wrong pass phrase, with saving the pass
                // phrase checked, then the right one. Any other dialog, such as the
                // incorrect-pass-phrase message, is closed by the first branch.
                dialogs = TestApp.ShowMainForm(out form, dialog =>
                {
                    if (!(dialog is SheetStampsSetupWizard))
                    {
                        dialog.Close();
                        return;
                    }
                    Control wizard = TestApp.Get<Control>(dialog, "wizard1");
                    TestApp.Press(wizard, "Next >");
                    TestApp.Get<TextBox>(dialog, "AcctNumberTB").Text = TestApp.Account;
                    TestApp.Get<TextBox>(dialog, "PassPhraseTB").Text = "not the pass phrase";
                    ((SheetStampsSetupWizard)dialog).SavePwdCB.Checked = true;
                    TestApp.Press(wizard, "Next >");
                    TestApp.Get<TextBox>(dialog, "PassPhraseTB").Text = TestApp.PassPhrase;
                    TestApp.Press(wizard, "Next >");
                    TestApp.Press(wizard, "OK");
                });
                // dialogs[1] is expected to be the message raised by the second Next with the
                // wrong pass phrase.
                Assert.IsType<SheetStampsSetupWizard>(dialogs[0]);
                Assert.Equal("The Pass Phrase is incorrect.", TestApp.Text(dialogs[1]));
                Assert.True(form.PostageAccount.StatusOK);
                TestApp.Close(form);

                // Third run with no callback: the account and pass phrase saved by the wizard
                // should let the program sign in without opening any setup wizard or Preferences.
                dialogs = TestApp.ShowMainForm(out form);
                Assert.DoesNotContain(dialogs, d => d is SheetStampsSetupWizard || d is LabelWriterWizardForm || d is AccountSetupForm);
                Assert.True(form.PostageAccount.StatusOK);
            }
            finally
            {
                if (form != null)
                    TestApp.Close(form);
                // The test deleted Account and PassPhrase at its start, so they are stored again
                // whether or not the asserts passed.
                TestApp.StoreAccount(TestApp.Account, TestApp.PassPhrase);
            }
        }

        [Fact]
        public void FirstRun_AccountInformationRefused_BothWizardsEndUnfinished()
        {
            // An environment whose label service knows the account while its account information
            // service (another stand-in, with no accounts) refuses it.
            string data = Path.Combine(TestApp.Home, "no-accounts");
            Directory.CreateDirectory(data);
            File.WriteAllText(Path.Combine(data, "accounts.txt"), "");
            // An accounts.txt with no lines gives a StandInServer with no accounts, so its account
            // information service knows no account number.
            StandInServer info = new StandInServer(data, null);
            info.Start(0);
            // ServiceUrls builds a new object on each call, so replacing the account information
            // URL here leaves TestApp.Server's own URLs unchanged.
            var urls = TestApp.Server.ServiceUrls();
            urls.AccountInformationUrl = info.ServiceUrls().AccountInformationUrl;
            // The file is written into the Environments folder that WriteEnvironment also uses,
            // and the wizards' environment list is expected to offer it by its file name, Refused.
            string environment = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DYMO Stamps", "Environments", "Refused.xml");
            urls.WriteXml(environment);
            MainForm form;
            TestApp.ShowMainForm(out form);
            try
            {
                // As MainForm_Load opens them, for rolls and for sheets.
                foreach (Form wizard in new Form[] { new LabelWriterWizardForm(form), new SheetStampsSetupWizard(form) })
                {
                    // Each wizard is a new instance, opened modally as MainForm_Load would open
                    // it. The callback fills it in, and any other dialog it raises is closed.
                    List<Form> dialogs = TestApp.WithDialogs(() => wizard.ShowDialog(), dialog =>
                    {
                        if (dialog != wizard)
                        {
                            dialog.Close();
                            return;
                        }
                        try
                        {
                            ComboBox environments = TestApp.Get<ComboBox>(wizard, "ServerEnvironmentCB");
                            // FindStringExact returns -1 when no item matches, and setting
                            // SelectedIndex to -1 only clears the selection. A missing Refused
                            // entry would therefore not stop the steps that follow.
                            environments.SelectedIndex = environments.FindStringExact("Refused");
                            Control pages = TestApp.Get<Control>(wizard, "wizard1");
                            TestApp.Press(pages, "Next >");
                            TestApp.Get<TextBox>(wizard, "AcctNumberTB").Text = TestApp.Account;
                            TestApp.Get<TextBox>(wizard, "PassPhraseTB").Text = TestApp.PassPhrase;
                            TestApp.Press(pages, "Next >");
                        }
                        finally
                        {
                            // Closing the wizard in finally lets ShowDialog return even if a step
                            // above throws.
                            wizard.Close();
                        }
                    });
                    Assert.Contains(dialogs, d => TestApp.Text(d).StartsWith("An error occurred."));
                    // PostageAccount is read from the wizard's own field by name; the refused
                    // account information must leave it not OK.
                    Assert.False(TestApp.Get<PostageAccountClass>(wizard, "PostageAccount").StatusOK);
                }
            }
            finally
            {
                // The second server is stopped and Refused.xml deleted, so later tests and runs
                // see only the usual environments.
                info.Stop();
                File.Delete(environment);
                TestApp.Close(form);
            }
        }

        [Fact]
        public void AccountCheck_ShowsBalancePricesAndZonesAndTheHourlyCheckRefreshesTheBalance()
        {
            MainForm form;
            TestApp.ShowMainForm(out form);
            Label balance = TestApp.Get<Label>(form, "BalanceLabel2");
            // The balance is read from the server rather than assumed, since other tests credit
            // the same shared account.
            decimal before = TestApp.Server.Balance(TestApp.Account);
            try
            {
                Assert.Contains(before.ToString("N2"), balance.Text);
                ComboBox values = TestApp.Get<ComboBox>(form, "PostageValueCB");
                Assert.NotEmpty(values.Items);
                // Each listed postage value must have a price other than 0.00, which shows the
                // price files were loaded.
                Assert.DoesNotContain(values.Items.Cast<object>(), item => item.ToString().Contains("0.00)"));
                Assert.Equal(8, TestApp.Get<ZoneData.ZoneChart>(form, "ZoneChart").GetZone("90210", true));

                // For example, with a balance of 0.00 the label must come to show 12.50 once the
                // check has run.
                TestApp.Server.Credit(TestApp.Account, 12.5m);
                string after = (before + 12.5m).ToString("N2");
                TestApp.WithDialogs(() =>
                {
                    // The private handler of the hourly timer is called directly; the loop then
                    // pumps messages for up to 100 × 50 ms, about 5 seconds, until the label shows
                    // the new balance.
                    typeof(MainForm).GetMethod("CheckUspsPriceTimer_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                    for (int i = 0; i < 100 && !balance.Text.Contains(after); i++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(50);
                    }
                });
                Assert.Contains(after, balance.Text);

                // A check that fails to reach the server says so.
                form.ServiceUrls.LabelServerUrl = "http://127.0.0.1:1/"; // a closed port
                Form shown = null;
                TestApp.WithDialogs(() =>
                {
                    typeof(MainForm).GetMethod("CheckUspsPriceTimer_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                    // The callback stores the first dialog it is given, which ends this loop early
                    // once the error message appears.
                    for (int i = 0; i < 100 && shown == null; i++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(50);
                    }
                }, dialog => { shown = dialog; dialog.Close(); });
                Assert.Equal("An error occurred while communicating with the Quatalix server.", TestApp.Get<Label>(shown, "MessageLabel").Text);
            }
            finally
            {
                // The negative credit undoes the 12.50 added above, so the shared balance is the
                // same for later tests even when an assert failed.
                TestApp.Server.Credit(TestApp.Account, -12.5m);
                TestApp.Close(form);
            }
        }

        [Fact]
        public void Preferences_AreSavedToTheRegistryAndUsed()
        {
            MainForm form;
            TestApp.ShowMainForm(out form);
            try
            {
                Preferences(form, dialog =>
                {
                    if (dialog is AccountSetupForm)
                    {
                        // Index 0 of the warning threshold list is expected to be saved as 250 in
                        // the registry.
                        TestApp.Get<ComboBox>(dialog, "PostageValueWarnCBox").SelectedIndex = 0;
                        TestApp.Get<CheckBox>(dialog, "EnableReferenceIdCB").Checked = true;
                        // Advanced opens AdvancedSettingsForm, which the second branch answers,
                        // before OK closes Preferences.
                        TestApp.Get<Button>(dialog, "AdvancedButton").PerformClick();
                        TestApp.Get<Button>(dialog, "OkButton").PerformClick();
                    }
                    else if (dialog is AdvancedSettingsForm)
                    {
                        ((AdvancedSettingsForm)dialog).BypassProxyServerRB.Checked = true;
                        TestApp.Get<Button>(dialog, "OkButton").PerformClick();
                    }
                    else
                        dialog.Close();
                });
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(TestApp.Settings))
                {
                    Assert.Equal(250, key.GetValue("Postage Value Warning Threshold"));
                    Assert.Equal("Disable", key.GetValue("Use Proxy Server"));
                    Assert.Equal("True", key.GetValue("Enable Reference ID"));
                    Assert.Equal("StandIn", key.GetValue("Server Environment"));
                    Assert.Equal("10001", key.GetValue("Mail from ZIP Code"));
                }
                Assert.Equal("", form.ProxyUrl);
                Assert.StartsWith(TestApp.Server.BaseUrl, form.ServiceUrls.LabelServerUrl);
                Assert.True(TestApp.Get<ComboBox>(form, "ReferenceIdCB").Visible);
                Assert.True(form.PostageAccount.StatusOK);
            }
            finally
            {
                // Only the values this test set are deleted; Server Environment is left as it was.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(TestApp.Settings))
                    foreach (string name in new[] { "Postage Value Warning Threshold", "Use Proxy Server", "Enable Reference ID", "Mail from ZIP Code" })
                        key.DeleteValue(name, false);
                TestApp.Close(form);
            }
        }

        [Fact]
        public void ChangePassPhrase_ChangesItOnTheLabelServiceAndInTheRegistry()
        {
            MainForm form;
            TestApp.ShowMainForm(out form);
            try
            {
                List<Form> dialogs = Preferences(form, dialog =>
                {
                    if (dialog is AccountSetupForm)
                    {
                        // The change button opens ChangePassPhraseForm, which the next branch
                        // fills in; OK then closes Preferences.
                        TestApp.Get<Button>(dialog, "ChangePassphaseButton").PerformClick();
                        TestApp.Get<Button>(dialog, "OkButton").PerformClick();
                    }
                    else if (dialog is ChangePassPhraseForm)
                    {
                        TestApp.Get<TextBox>(dialog, "OldPassPhraseTB").Text = TestApp.PassPhrase;
                        TestApp.Get<TextBox>(dialog, "NewPassPhraseTB").Text = NewPassPhrase;
                        TestApp.Get<TextBox>(dialog, "NewPassPhraseTB2").Text = NewPassPhrase;
                        TestApp.Get<Button>(dialog, "OkButton").PerformClick();
                    }
                    else
                        dialog.Close();
                });
                // The change must show up in three places: a confirmation message, the stored pass
                // phrase and the signed-in account object.
                Assert.Contains(dialogs, d => TestApp.Text(d).Contains("has been changed to"));
                Assert.Equal(NewPassPhrase, TestApp.StoredPassPhrase());
                Assert.Equal(NewPassPhrase, form.PostageAccount.PassPhrase);
                Assert.True(form.PostageAccount.StatusOK);
            }
            finally
            {
                Restore(NewPassPhrase);
                TestApp.Close(form);
            }
        }

        [Fact]
        public void ForgotPassPhrase_ResetsTheSuspendedAccountWithTheChallengeAnswer()
        {
            QuatalixLabelServer client = new QuatalixLabelServer(TestApp.Server.ServiceUrls().LabelServerUrl) { AccountNumber = TestApp.Account, PassPhrase = "wrong" };
            // Three status calls with a wrong pass phrase are expected to suspend the account
            // before the program starts.
            for (int i = 0; i < 3; i++)
                client.GetAccountStatus();
            Assert.Equal((int)QuatalixLabelServer.CGIReturnCodes.AccountSuspendedMultiFailedLogins, client.AccountStatus.Status);
            MainForm form = null;
            try
            {
                // Starting the program with the suspended account must offer a reset. The callback
                // answers Yes, gives the email to get the challenge question, then the answer and
                // the new pass phrase.
                List<Form> dialogs = TestApp.ShowMainForm(out form, dialog =>
                {
                    if (TestApp.Text(dialog).Contains("suspended"))
                        TestApp.Press(dialog, "Yes");
                    else if (dialog is ResetPassPhraseForm)
                    {
                        TestApp.Get<TextBox>(dialog, "EmailTB").Text = "sample@mail.example";
                        TestApp.Get<Button>(dialog, "SubmitButton").PerformClick();
                        TestApp.Get<TextBox>(dialog, "SecurityQuestionAnswerTB").Text = "Rex";
                        TestApp.Get<TextBox>(dialog, "NewPassPhraseTB").Text = NewPassPhrase;
                        TestApp.Get<Button>(dialog, "CreatePassPhraseButton").PerformClick();
                    }
                    else
                        dialog.Close();
                });
                // Single also checks that the reset form opened exactly once.
                Form reset = dialogs.Single(d => d is ResetPassPhraseForm);
                Assert.Equal("What is the name of your first pet?", TestApp.Get<Label>(reset, "SecurityQuestionLBL").Text);
                Assert.Equal(NewPassPhrase, TestApp.StoredPassPhrase());
                Assert.True(form.PostageAccount.StatusOK);
            }
            finally
            {
                // Restore changes the pass phrase back only when the new one signs in, so it works
                // whether or not the reset succeeded.
                Restore(NewPassPhrase);
                if (form != null)
                    TestApp.Close(form);
            }
        }

        [Fact]
        public void Preferences_OkKeepsTheDialogOpen_WithoutAPassPhraseAndForAnAccountOfAnotherKind()
        {
            MainForm form;
            TestApp.ShowMainForm(out form);
            try
            {
                // An empty pass phrase must be refused before anything is saved, so the stored
                // pass phrase stays the sample one.
                List<Form> dialogs = RefusedOk(form, TestApp.Account, "");
                Assert.Contains(dialogs, d => TestApp.Text(d) == "Enter your Pass Phrase.");
                Assert.Equal(TestApp.PassPhrase, TestApp.StoredPassPhrase());

                // A web account (software model 2W in stubs/server/data/accounts.txt), checked with
                // its own account information.
                dialogs = RefusedOk(form, "3456789", "web pass phrase");
                // The web account is refused with a setup message, and the stored account number
                // must still be the test account.
                Assert.Contains(dialogs, d => TestApp.Text(d).StartsWith("Check your account setup."));
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(TestApp.Settings))
                    Assert.Equal(TestApp.Account, key.GetValue("Account"));
            }
            finally
            {
                // Both refused attempts leave the registry unchanged when all goes well; storing
                // again covers a run where OK did save.
                TestApp.StoreAccount(TestApp.Account, TestApp.PassPhrase);
                TestApp.Close(form);
            }
        }

        // Preferences: OK with this account and pass phrase must leave the dialog open; then Cancel.
        private static List<Form> RefusedOk(MainForm form, string account, string passPhrase)
        {
            // Abort is only a starting value: if the callback never reaches AccountSetupForm it
            // stays Abort, and the assert below fails instead of passing unnoticed.
            DialogResult afterOk = DialogResult.Abort;
            List<Form> dialogs = Preferences(form, dialog =>
            {
                if (dialog is AccountSetupForm)
                {
                    TestApp.Get<TextBox>(dialog, "AcctNumberTB").Text = account;
                    TestApp.Get<TextBox>(dialog, "PassPhraseTB").Text = passPhrase;
                    TestApp.Get<Button>(dialog, "OkButton").PerformClick();
                    // A DialogResult of None right after OK means OK did not close the form.
                    afterOk = dialog.DialogResult;
                    // ClButton closes the dialog, so the modal call inside Preferences can return.
                    TestApp.Get<Button>(dialog, "ClButton").PerformClick();
                }
                else
                    dialog.Close();
            });
            Assert.Equal(DialogResult.None, afterOk);
            return dialogs;
        }

        // Account > Preferences... (AccountSetupForm), its dialogs answered by answer.
        private static List<Form> Preferences(MainForm form, Action<Form> answer)
        {
            // The private menu handler is called with a null sender and empty event args, exactly
            // as the dialogs are reached from the menu.
            return TestApp.WithDialogs(() => typeof(MainForm).GetMethod("preferencesToolStripMenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { null, EventArgs.Empty }), answer);
        }

        // Gives the account its sample pass phrase back, on the server and in the registry.
        private static void Restore(string current)
        {
            // The status call decides whether the given pass phrase is the one the server now
            // holds.
            QuatalixLabelServer client = new QuatalixLabelServer(TestApp.Server.ServiceUrls().LabelServerUrl) { AccountNumber = TestApp.Account, PassPhrase = current };
            client.GetAccountStatus();
            if (client.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.Success)
                client.ChangePassPhrase(current, TestApp.PassPhrase);
            // The registry is set back to the sample pass phrase even when the server was not
            // changed.
            TestApp.StoreAccount(TestApp.Account, TestApp.PassPhrase);
        }
    }
}
