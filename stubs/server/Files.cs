// Stand-in server (see StandInServer.cs): the answers kept in data files - the zone chart for an
// origin ZIP (data/zones.txt, read by MainForm.ZipZoneAndProxy.cs GetZoneChart as a
// ZoneData.ZoneChart), the price files (data/prices, downloaded by
// MainForm.PriceFilesPdfAndUpdates.cs DownloadPriceFile as XML with a Blob) and the release
// manager's CheckVersion (data/version.txt).
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace StandIn
{
    public partial class StandInServer
    {
        /// <summary>The destination lines of the first chart in data/zones.txt whose origin range holds the ZIP.</summary>
        private string ZoneChart(string input)
        {
            string zip = Regex.Match(input, @"\d{5}").Value;
            string chart = null;
            StringBuilder values = new StringBuilder();
            foreach (string[] f in DataLines(Path.Combine(dataFolder, "zones.txt")))
            {
                string[] origin = f[0].Split('-');
                if (chart == null && zip.Length == 5 && string.CompareOrdinal(zip, origin[0]) >= 0 && string.CompareOrdinal(zip, origin[1]) <= 0)
                    chart = f[0];
                if (f[0] == chart)
                    values.Append(E("Value", f[1]));
            }
            return "<ZoneChart>" + E("ZIP", zip) + N("ZoneValues", values.ToString()) + "</ZoneChart>";
        }

        private void PriceFile(HttpListenerContext ctx, string name)
        {
            string file = Path.Combine(dataFolder, "prices", name);
            if (!File.Exists(file))
            {
                ctx.Response.StatusCode = 404;
                return;
            }
            Reply(ctx, "text/xml", "<PriceFile>" + E("FileName", name) + E("Blob", File.ReadAllText(file)) + "</PriceFile>");
        }

        /// <summary>Required below the minimum version of data/version.txt, Optional below the latest, else no update.</summary>
        private string CheckVersion(XmlElement r)
        {
            Version latest = null, minimum = null;
            string description = string.Empty;
            foreach (string[] f in DataLines(Path.Combine(dataFolder, "version.txt")))
            {
                if (f[0] == "Latest") latest = new Version(f[1]);
                if (f[0] == "Minimum") minimum = new Version(f[1]);
                if (f[0] == "Description") description = f[1];
            }
            Version client;
            if (!Version.TryParse(V(r, "AppVersion"), out client))
                client = new Version(0, 0);
            string action = client < minimum ? "Required" : client < latest ? "Optional" : string.Empty;
            return E("UpdateAction", action) + E("Version", latest.ToString()) +
                   E("Description", action.Length > 0 ? string.Format(description, latest) : string.Empty) + E("DownloadURL", BaseUrl + "download");
        }
    }
}
