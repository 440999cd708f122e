/*
 * Runs a job file the way the command line does: it sets the private bProcessingXML flag by
 * reflection, calls the private ProcessXML on a signed-in MainForm and reads the results back from
 * the same XML file. The account check is also driven directly with a wrong pass phrase, counting
 * attempts until the account is suspended.
 */
using System.IO;
using System.Reflection;
using System.Xml;
using Xunit;

namespace TorsaVel.Tests
{
    // The command line: `TorsaVel.exe job.xml` runs the job file through ProcessXML, as
    // MainForm_Load does in XML mode, and writes the results back into the file.
    public class CommandLineTests
    {
        [Fact]
        public void CheckBalanceJob_WritesTheBalanceBack()
        {
            string job = Path.Combine(TestApp.Home, "check-balance.xml");
            File.WriteAllText(job, "<Job Action=\"Check Balance\"/>");
            MainForm form;
            TestApp.ShowMainForm(out form);
            // The credit gives the account a known change; finally removes it so other tests see
            // the original balance.
            TestApp.Server.Credit(TestApp.Account, 12.34m);
            try
            {
                // Disposing the form here, rather than calling TestApp.Close, ends it before the
                // job file is read back.
                using (form)
                {
                    typeof(MainForm).GetField("bProcessingXML", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, true);
                    TestApp.WithDialogs(() => typeof(MainForm).GetMethod("ProcessXML", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { job }));
                }
                XmlDocument result = new XmlDocument();
                result.Load(job);
                Assert.Equal("1", result.DocumentElement["TransactionReturnCode"].InnerText);
                // "f2" writes two decimals with no currency sign, so a balance of 12.34 must
                // appear as "12.34" in the current culture.
                Assert.Equal(TestApp.Server.Balance(TestApp.Account).ToString("f2"), result.DocumentElement["AccountBalance"].InnerText);
            }
            finally
            {
                TestApp.Server.Credit(TestApp.Account, -12.34m);
            }
        }

        [Fact]
        public void AccountCheckOfAJob_FailsForAWrongPassPhraseAndForTheAccountItSuspends()
        {
            MainForm form;
            TestApp.ShowMainForm(out form);
            using (form)
            {
                typeof(MainForm).GetField("bProcessingXML", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, true);
                // An account no other test signs in to: the third wrong pass phrase suspends it.
                form.PostageAccount.AccountNumber = "2345678";
                form.PostageAccount.PassPhrase = "not the pass phrase";
                // Calls one and two report the wrong pass phrase; call three reports the
                // suspension.
                foreach (string expected in new[] { "The Pass Phrase is incorrect.", "The Pass Phrase is incorrect.", "Account has been suspended" })
                {
                    // LastError is private, so its message is read through TestApp.Get after each
                    // failed check.
                    Assert.False(form.CheckAccount(false));
                    Assert.StartsWith(expected, TestApp.Get<string>(form, "LastError"));
                }
            }
        }
    }
}
