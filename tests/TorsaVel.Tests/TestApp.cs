using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Microsoft.Win32;
using StandIn;

namespace TorsaVel.Tests
{
    // Shared by the tests that run the program's own forms. Before any test, the process gets a fresh
    // home: the registry (HKCU) and the data folder (%APPDATA%) live there, never in the real one.
    // On first use it starts the in-process stand-in server, points the program at it and stores the
    // sample roll account the way a finished first run leaves it, so a MainForm signs in from the
    // registry.
    internal static class TestApp
    {
        public const string Account = "1234567";
        public const string PassPhrase = "sample pass phrase";
        public const string Settings = @"Software\Quatalix\InstaPostage";

        public static readonly string Home = Path.Combine(Path.GetTempPath(), "torsavel-tests-" + Guid.NewGuid().ToString("N"));
        private static StandInServer server;

        [DllImport("__Internal")]
        private static extern int mono_runtime_set_main_args(int argc, string[] argv);

        // Mono reads HOME once, when it starts, and keeps the registry root from its first use: the
        // root is set here, before any test runs.
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void NewHome()
        {
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("HOME", Home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Home, ".config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Home, ".local", "share"));
            typeof(Registry).Assembly.GetType("Microsoft.Win32.KeyHandler").GetField("user_store", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, Path.Combine(Home, ".mono", "registry"));
            AppDomain.CurrentDomain.DomainUnload += (s, e) =>
            {
                server?.Stop();
                Directory.Delete(Home, true);
            };
        }

        public static StandInServer Server
        {
            get
            {
                if (server == null)
                {
                    server = new StandInServer();
                    server.Start(0);
                    server.WriteEnvironment("StandIn");
                    StoreAccount(Account, PassPhrase);
                    // MainForm_Load reads any command line argument as a job file (ProcessXML); the
                    // test host's own arguments must not be read so.
                    mono_runtime_set_main_args(1, new[] { "TorsaVel.exe" });
                    // As Program.Main starts the program's forms.
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                }
                return server;
            }
        }

        /// <summary>The registry values of a signed-in roll account (MainForm.Constructor.cs, MainForm_Load).</summary>
        public static void StoreAccount(string account, string passPhrase)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Settings))
            {
                key.SetValue("Account", account);
                key.SetValue("PassPhrase", Code(passPhrase, account));
                key.SetValue("Save Password", "True");
                key.SetValue("Mode", MainForm.TORSAVEL);
                key.SetValue("Account Type", MainForm.ACCOUNT_TYPE_NOT_DYMO);
            }
        }

        /// <summary>The pass phrase the program keeps in the registry, decoded.</summary>
        public static string StoredPassPhrase()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Settings))
                return Code((string)key.GetValue("PassPhrase", ""), (string)key.GetValue("Account", ""));
        }

        // The program's own coding of the stored pass phrase (MainForm.EncryptDecrypt, symmetric).
        private static string Code(string text, string key)
        {
            object form = FormatterServices.GetUninitializedObject(typeof(MainForm));
            return (string)typeof(MainForm).GetMethod("EncryptDecrypt", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { text, key });
        }

        /// <summary>
        /// Runs action while a timer hands each modal dialog that opens, once, to answer (by default
        /// it is closed); returns the dialogs in the order they opened.
        /// </summary>
        public static List<Form> WithDialogs(Action action, Action<Form> answer = null)
        {
            List<Form> seen = new List<Form>();
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // Only the innermost dialog: an outer one cannot close while it is open.
                Form open = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (open != null && !seen.Contains(open))
                {
                    seen.Add(open);
                    // Answered after this tick, so that the dialogs the answer opens are answered too.
                    open.BeginInvoke(answer ?? (f => f.Close()), open);
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            return seen;
        }

        /// <summary>A field of a form (its controls are private), by name.</summary>
        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Clicks the button with this text (without its '&') on a form or control.</summary>
        public static void Press(Control parent, string text)
        {
            ((IButtonControl)All(parent).First(c => c is IButtonControl && c.Text.Replace("&", "") == text)).PerformClick();
        }

        private static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control inner in All(c))
                    yield return inner;
            }
        }

        /// <summary>
        /// Creates the program's main form and shows it (MainForm_Load), as Program.Main does; returns
        /// the dialogs it opened (see WithDialogs).
        /// </summary>
        public static List<Form> ShowMainForm(out MainForm form, Action<Form> answer = null)
        {
            MainForm created = null;
            _ = Server;
            List<Form> dialogs = WithDialogs(() => { created = new MainForm(); created.Show(); }, answer);
            form = created;
            return dialogs;
        }

        /// <summary>Closes the main form (closing saves its settings) and frees it.</summary>
        public static void Close(MainForm form)
        {
            WithDialogs(() => form.Close());
            form.Dispose();
        }

        /// <summary>The text of a message box (Mono keeps it in msgbox_text) or of another dialog.</summary>
        public static string Text(Form dialog)
        {
            FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return text != null ? (string)text.GetValue(dialog) : dialog.Text;
        }
    }
}

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}
