/*
 * Drives a signed-in MainForm through its private handlers, called by reflection, and checks the
 * results against the test server, the registry and the file system. Each test opens the form with
 * TestApp.ShowMainForm and answers the modal dialogs it raises through TestApp.WithDialogs. Each
 * test closes the form when it is done. A test that changes server state, a URL or the working
 * folder puts it back in a finally block, because later tests share the same server account. These
 * tests cover buying postage, the update check, the client notification message and the
 * transaction report page.
 */
using System;
using System.Diagnostics;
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
    // Buy postage, check for updates, the client notification message and the web pages, through a
    // signed-in MainForm.
    public class BuyUpdatesNoticeAndPagesTests
    {
        private static void Call(MainForm form, string method, params object[] args)
        {
            // GetMethod returns null for a misspelt or renamed handler, so the test fails with a
            // NullReferenceException; an exception thrown inside the handler arrives wrapped in a
            // TargetInvocationException.
            typeof(MainForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
        }

        [Fact]
        public void ShortfallOffer_PresetCoversIt_DeclineShownDialogStaysBalanceKept()
        {
            // A shortfall of 30 must appear in the dialog as the amount needed, with the amount
            // combo preset to "$50". Pressing Buy then reports a purchase error, leaves the dialog
            // open and changes no balance.
            MainForm form;
            TestApp.ShowMainForm(out form);
            decimal balance = TestApp.Server.Balance(TestApp.Account);
            // Both stay null if no BuyPostage dialog ever opens, so the assertions below fail
            // instead of passing on stale text.
            string needed = null, amount = null;
            // Starts at Abort rather than None, so the check that the dialog stayed open cannot
            // pass unless Buy was actually pressed.
            DialogResult afterBuy = DialogResult.Abort;
            var dialogs = TestApp.WithDialogs(() => Call(form, "DoBuyPostage", 30m), dialog =>
            {
                BuyPostage buy = dialog as BuyPostage;
                // Any other dialog, such as the purchase error message raised during the click
                // below, is closed so the calls waiting on it can go on.
                if (buy == null) { dialog.Close(); return; }
                needed = TestApp.Get<Label>(buy, "PostageNeededLabel").Text;
                amount = TestApp.Get<ComboBox>(buy, "AmountCB").Text;
                TestApp.Get<Button>(buy, "BuyButton").PerformClick();
                afterBuy = buy.DialogResult;
                buy.Close();
            });

            // "c2" formats with the current culture, so the label must match the culture's
            // currency text for 30, not a fixed string.
            Assert.Equal(30m.ToString("c2"), needed);
            Assert.Equal("$50", amount);
            Assert.Contains(dialogs, d => TestApp.Text(d).StartsWith("An error ocurred while attempting to purchase postage."));
            Assert.Equal(DialogResult.None, afterBuy);
            Assert.Equal(balance, TestApp.Server.Balance(TestApp.Account));
            Assert.Equal(balance, form.PostageAccount.Balance);
            TestApp.Close(form);
        }

        [Fact]
        public void BuyPostage_StatusAfterAPurchase_ShowsTheServersNewBalance()
        {
            MainForm form;
            TestApp.ShowMainForm(out form);
            decimal balance = TestApp.Server.Balance(TestApp.Account);
            string shown = null;
            // The 10 credited inside the dialog is taken back in finally, so the balance other
            // tests read stays the same even if the assertion fails.
            try
            {
                TestApp.WithDialogs(() => Call(form, "DoBuyPostage", 0m), dialog =>
                {
                    BuyPostage buy = dialog as BuyPostage;
                    if (buy == null) { dialog.Close(); return; }
                    // The stand-in takes no payment: the test credits the purchase, then the dialog
                    // refreshes its status as BuyButton_Click does after a purchase.
                    TestApp.Server.Credit(TestApp.Account, 10m);
                    typeof(BuyPostage).GetMethod("UpdateStatus", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(buy, null);
                    shown = TestApp.Get<Label>(buy, "BalanceLabel").Text;
                    buy.Close();
                });
                Assert.Equal((balance + 10m).ToString("c2"), shown);
            }
            finally
            {
                TestApp.Server.Credit(TestApp.Account, -10m);
                TestApp.Close(form);
            }
        }

        [Fact]
        public void OptionalUpdate_AskedFromTheMenu_DoNotAskAgainKeepsTheStartCheckQuiet()
        {
            MainForm form;
            TestApp.ShowMainForm(out form);
            // The check at start (asking the other server) has ended before the address changes.
            while (TestApp.Get<System.ComponentModel.BackgroundWorker>(form, "CheckForUpdatesWorker").IsBusy)
                Application.DoEvents();
            Application.DoEvents();
            // One build number past the running version makes the update newer; for example, 1.2.3
            // gives 1.2.4.
            Version latest = new Version(form.AppVersion.Major, form.AppVersion.Minor, form.AppVersion.Build + 1);
            string data = Path.Combine(TestApp.Home, "update-server");
            Directory.CreateDirectory(data);
            // The second server is given the same accounts file, so the signed-in account is known
            // to it as well.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "accounts.txt"), Path.Combine(data, "accounts.txt"), true);
            // A Minimum of 0.0 keeps the update optional. The dialog shows the Description with
            // {0} replaced by the version and <br> turned into a line break, as the assertion on
            // the message text shows.
            File.WriteAllText(Path.Combine(data, "version.txt"), "Latest | " + latest + "\nMinimum | 0.0\nDescription | Version {0}<br>is out.\n");
            StandInServer updates = new StandInServer(data, null);
            updates.Start(0);
            try
            {
                // Only the release manager URL is moved to the second server; every other call
                // still goes to TestApp.Server.
                form.ServiceUrls.ReleaseManagerUrl = updates.ServiceUrls().ReleaseManagerUrl;
                string asked = null;
                var dialogs = TestApp.WithDialogs(() => Call(form, "checkForUpdatesToolStripMenuItem_Click", null, EventArgs.Empty), dialog =>
                {
                    asked = TestApp.Get<Label>(dialog, "MessageLabel").Text;
                    // Ticking the reminder box before pressing No records the choice under
                    // Reminders, with the version string as the value name.
                    TestApp.Get<CheckBox>(dialog, "DoNotRemindCB").Checked = true;
                    TestApp.Press(dialog, "No");
                });
                Assert.IsType<YesNoRemindMsgBox>(Assert.Single(dialogs));
                Assert.StartsWith("Version " + latest + Environment.NewLine + "is out.", asked);
                using (RegistryKey reminders = Registry.CurrentUser.OpenSubKey(TestApp.Settings + @"\Reminders"))
                    Assert.Equal("True", reminders.GetValue(latest.ToString()));

                // The check at start (CheckForUpdatesWorker) with the same answer asks nothing.
                dialogs = TestApp.WithDialogs(() => Call(form, "CheckForUpdatesWorker_RunWorkerCompleted", null, new System.ComponentModel.RunWorkerCompletedEventArgs(null, null, false)));
                Assert.Empty(dialogs);
            }
            finally
            {
                updates.Stop();
                TestApp.Close(form);
            }
        }

        [Fact]
        public void ClientNotification_ShownOncePerMessageId()
        {
            // Resetting the stored id to 0 makes the server's message count as unseen, whatever an
            // earlier run left in the registry.
            using (RegistryKey settings = Registry.CurrentUser.CreateSubKey(TestApp.Settings))
                settings.SetValue("Client Notification Message ID", 0);
            MainForm form;
            var first = TestApp.ShowMainForm(out form);
            TestApp.Close(form);
            // The second start must find the id that the first start saved, 1 according to the
            // final assertion, and so show no browser window.
            var second = TestApp.ShowMainForm(out form);
            TestApp.Close(form);

            Assert.Single(first.OfType<WebBrowserForm>());
            Assert.Empty(second.OfType<WebBrowserForm>());
            using (RegistryKey settings = Registry.CurrentUser.OpenSubKey(TestApp.Settings))
                Assert.Equal(1, settings.GetValue("Client Notification Message ID"));
        }

        [Fact]
        public void TransactionReports_OpensTheAccountsLogInPage()
        {
            MainForm form;
            TestApp.ShowMainForm(out form);
            string webPassword = form.PostageAccount.WebPassword;
            Assert.NotEqual("", webPassword);
            // The expected link carries the account number, the account's web password and
            // AccountTrans=Yes as query values.
            string url = TestApp.Server.BaseUrl + "Account/LogIn/?SerialNumber=" + TestApp.Account + "&AccountPW=" + webPassword + "&AccountTrans=Yes";

            // Mono's shell execute first runs the "file" itself, as a path from the working folder:
            // a script at exactly that URL's path records that the program opened that URL.
            string folder = Path.Combine(TestApp.Home, "browser");
            // Path.Combine appends the whole URL below the folder, because "http:" is not a rooted
            // path here. The script's path therefore mirrors the URL, query string included.
            string page = Path.Combine(folder, url), opened = Path.Combine(TestApp.Home, "opened");
            Directory.CreateDirectory(Path.GetDirectoryName(page));
            File.WriteAllText(page, "#!/bin/sh\ntouch '" + opened + "'\n");
            // Without the execute bit the shell could not run the script. WaitForExit makes sure
            // chmod has finished before the menu item is clicked.
            Process.Start(new ProcessStartInfo("chmod", "+x \"" + page + "\"") { UseShellExecute = false }).WaitForExit();
            string cwd = Environment.CurrentDirectory;
            // The script is found relative to the working folder, so that folder must be the one
            // holding it during the click; finally restores the old one.
            Environment.CurrentDirectory = folder;
            try
            {
                TestApp.WithDialogs(() => Call(form, "viewUsageReportsToolStripMenuItem_Click", null, EventArgs.Empty));
                // The opened process runs on its own, so the test polls for the marker file up to
                // 50 times 100 ms, about 5 seconds.
                for (int i = 0; i < 50 && !File.Exists(opened); i++)
                    Thread.Sleep(100);
                Assert.True(File.Exists(opened), url);
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                TestApp.Close(form);
            }
        }
    }
}
