/*
 * Checks that LoadFromXml on a fresh ServiceUrlsClass replaces every public field whose name ends
 * in "Url" with the value stored in an environment file. The file comes from WriteXml on an object
 * whose URL fields each hold a distinct address ending in the field's own name, so a field left at
 * its default or swapped with another fails.
 */
using System.IO;
using ServiceURLs;
using Xunit;

namespace TorsaVel.Tests
{
    public class ServiceUrlsTests
    {
        [Fact]
        public void LoadFromXml_EnvironmentFileChangesEveryUrlAndTheName()
        {
            ServiceUrlsClass local = new ServiceUrlsClass();
            foreach (var field in typeof(ServiceUrlsClass).GetFields())
                if (field.Name.EndsWith("Url"))
                    field.SetValue(local, "http://127.0.0.1:1/" + field.Name);
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "Local.xml");
            local.WriteXml(path);

            ServiceUrlsClass urls = new ServiceUrlsClass();
            urls.LoadFromXml(path);

            foreach (var field in typeof(ServiceUrlsClass).GetFields())
                if (field.Name.EndsWith("Url"))
                    Assert.Equal("http://127.0.0.1:1/" + field.Name, field.GetValue(urls));
            // The test expects the name to come from the file, so "Local.xml" gives "Local".
            Assert.Equal("Local", urls.EnvironmentName);
            Directory.Delete(folder, true);
        }
    }
}
