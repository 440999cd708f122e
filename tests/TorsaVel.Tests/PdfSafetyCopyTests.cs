/*
 * Fills the private stampSafetyImages field of an unconstructed MainForm with one stamp image and
 * calls the private SavePdfSafetyCopies. The test then checks that exactly one PDF with an
 * embedded image appears under the application data folder. XDG_CONFIG_HOME is pointed at a fresh
 * temporary folder, so only this run's output is counted, and the variable and folder are removed
 * afterwards.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using Xunit;

namespace TorsaVel.Tests
{
    // After a print the printed stamp images are kept as a PDF safety copy in the app's data folder.
    public class PdfSafetyCopyTests
    {
        [Fact]
        public void SafetyCopy_IsAPdfHoldingTheStampImage()
        {
            // A new GUID in the name keeps the folder empty at the start, so any PDF found below
            // it was written by this call.
            string config = Path.Combine(Path.GetTempPath(), "pdfcopy-" + Guid.NewGuid().ToString("N"));
            string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            // On this platform the application data folder is taken from XDG_CONFIG_HOME, so the
            // safety copy lands under the temporary folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            try
            {
                MainForm form = (MainForm)FormatterServices.GetUninitializedObject(typeof(MainForm));
                LabelImageSet images = new LabelImageSet();
                Bitmap stamp = new Bitmap(300, 150);
                // 300 by 150 pixels at 300 dpi is a 1 by 0.5 inch image.
                stamp.SetResolution(300, 300);
                images.LabelImages.Add(stamp);
                typeof(MainForm).GetField("stampSafetyImages", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, images);

                typeof(MainForm).GetMethod("SavePdfSafetyCopies", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);

                // The search includes subfolders, because the copy is written into a folder below
                // the configuration root.
                string[] pdfs = Directory.GetFiles(config, "*.pdf", SearchOption.AllDirectories);
                Assert.Single(pdfs);
                // "/Subtype/Image" is how a PDF marks an image object. Code page 28591 maps each
                // byte to one character, so the binary PDF can be searched as text.
                Assert.Contains("/Subtype/Image", File.ReadAllText(pdfs[0], Encoding.GetEncoding(28591)));
            }
            finally
            {
                // Setting the variable to null, when it was unset before, removes it again.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
                if (Directory.Exists(config))
                {
                    Directory.Delete(config, true);
                }
            }
        }
    }
}
