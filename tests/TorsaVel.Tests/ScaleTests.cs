using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace TorsaVel.Tests
{
    // Weigh (WeighButton_Click, MainForm.MenusAndWeigh.cs) reads the scale's 6-byte HID reports from
    // its device path, opened through kernel32 CreateFile (stubs/winapi), and shows the weight in lb
    // and oz.
    public class ScaleTests
    {
        [Theory]
        [InlineData(0x0b, 0xFF, 123, "12.3 oz.")]       // 12.3 oz
        [InlineData(0x0c, 0xFE, 150, "1 lb., 8.0 oz.")] // 1.50 lb
        [InlineData(0x02, 0x00, 250, "8.8 oz.")]        // 250 g
        [InlineData(0x03, 0xFF, 20, "4 lb., 7.0 oz.")]  // 2.0 kg
        public void Weigh_ShowsEachUnitInPoundsAndOunces_AndClosesTheScale(byte unit, byte exponent, byte weight, string shown)
        {
            Reading reading = Weigh(0x04, unit, exponent, weight);

            Assert.Equal(shown, reading.Shown);
            // Mono's FileStream leaves a handle it was given open; the handle's finalizer closes it
            // when the handle owns it.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.DoesNotContain(OpenFiles(), f => f.StartsWith(reading.Device));
        }

        [Fact]
        public void Weigh_AsksForTareWhenTheScaleIsBelowZero()
        {
            Reading reading = Weigh(0x05, 0x0b, 0, 0);

            Assert.Null(reading.Shown);
            Assert.Contains("reset to zero", TestApp.Text(reading.Dialog));
        }

        private class Reading
        {
            public string Shown;
            public Form Dialog;
            public string Device;
        }

        private static Reading Weigh(byte status, byte unit, byte exponent, byte weight)
        {
            byte[] report = { 3, status, unit, exponent, weight, 0 };
            string device = Path.GetTempFileName();
            File.WriteAllBytes(device, report.Concat(report).Concat(report).ToArray());
            MainForm form = (MainForm)FormatterServices.GetUninitializedObject(typeof(MainForm));
            typeof(Form).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            Label label = new Label();
            Set(form, "WeighLabel", label);
            Set(form, "myUSB", new USBSharpNS.USBSharp { DevicePathName = device });
            Set(form, "AppTitle", "Scale test");
            Set(form, "PostageValueCB", new PostageValueIndentComboBox());
            Set(form, "MailPieceImageCB", new ImageComboBox());
            // No mail piece is selected, so the weight changes no rate and opens no weight dialog.
            foreach (string piece in new[] { "RateCollection_Postcard", "RateCollection_Letter", "RateCollection_LargeEnvelope", "RateCollection_Package" })
                Set(form, piece, FormatterServices.GetUninitializedObject(typeof(ImageComboBoxItem)));

            Reading reading = new Reading { Device = device };
            label.TextChanged += (s, e) => reading.Shown = reading.Shown ?? (label.Text.Length > 0 ? label.Text : null);
            Timer closer = new Timer { Interval = 200 };
            closer.Tick += (s, e) =>
            {
                // A form that Application.Exit disposed while it loaded stays listed under Mono.
                foreach (Form open in Application.OpenForms)
                    if (open != form && !open.IsDisposed)
                    {
                        reading.Dialog = open;
                        open.Close();
                        break;
                    }
            };
            closer.Start();
            typeof(MainForm).GetMethod("WeighButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
            closer.Stop();
            File.Delete(device);
            return reading;
        }

        [DllImport("libc")]
        private static extern int readlink(string path, byte[] buffer, int size);

        // What this process holds open: the targets of the links in Linux's /proc/self/fd.
        private static IEnumerable<string> OpenFiles()
        {
            byte[] target = new byte[4096];
            foreach (string fd in Directory.GetFileSystemEntries("/proc/self/fd"))
            {
                int length = readlink(fd, target, target.Length);
                if (length > 0)
                    yield return Encoding.UTF8.GetString(target, 0, length);
            }
        }

        private static void Set(MainForm form, string field, object value)
        {
            typeof(MainForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(form, value);
        }
    }
}
