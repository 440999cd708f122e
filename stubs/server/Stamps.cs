// Stand-in server (see StandInServer.cs): stamp images (GetStamps and the GetStampsXML post) and print
// authorization (PrintRequest, PostPrintRequest posts of MainForm.XmlJobAndPrintAuthorization.cs). A
// stamp is a plain PNG drawn from the request, and no postage; a sheet request (MediaType "356-2") gets
// one image per sheet, its stamps laid out as the client shows them. A non-test request is charged
// against the balance and refused when it is short; a test request (Test "YES") is not charged. Print
// authorization answers unpaid ("GetCode", then "Deny") unless a test sets ApprovePrinting.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace StandIn
{
    public partial class StandInServer
    {
        private const int Dpi = 300;
        // A sheet: the client sends its 24 stamps (4 across, 6 down) for each sheet it prints.
        private const int SheetStamps = 24, SheetColumns = 4;

        /// <summary>The fields of a StampsResponse for a StampsRequest (SOAP and post alike).</summary>
        private string Stamps(XmlElement r)
        {
            int status;
            Account a = SignIn(V(r, "AccountID"), V(r, "PassPhrase"), out status);
            bool test = V(r, "Test") == "YES";
            string error = a == null ? Message(status) : string.Empty;
            List<string> images = new List<string>();
            decimal total = 0;
            int printed = 0;
            XmlElement list = Child(r, "StampRequests");
            if (a != null && list != null)
            {
                bool sheet = V(r, "MediaType") == "356-2";
                List<XmlElement> stamps = new List<XmlElement>();
                foreach (XmlNode n in list.ChildNodes)
                {
                    XmlElement s = n as XmlElement;
                    if (s == null)
                        continue;
                    int count = V(s, "Count").Length > 0 ? int.Parse(V(s, "Count")) : 1;
                    if (V(s, "MailClass") != "EMPTY")
                    {
                        total += Rate(s) * count;
                        printed += count;
                    }
                    for (int i = 0; i < count; i++)
                        stamps.Add(s);
                }
                for (int i = 0; i < stamps.Count; i += sheet ? SheetStamps : 1)
                    images.Add(Convert.ToBase64String(sheet ? SheetPng(stamps.GetRange(i, Math.Min(SheetStamps, stamps.Count - i)), a.Number, test)
                                                             : StampPng(stamps[i], a.Number, test)));
                if (!test && total > a.Balance)
                {
                    error = string.Format(CultureInfo.InvariantCulture, "Insufficient postage balance: {0:0.00} needed, {1:0.00} available.", total, a.Balance);
                    images.Clear();
                    printed = 0;
                }
                else if (!test)
                    a.Balance -= total;
                Console.Error.WriteLine("Stamps for account {0}: {1} image(s), {2:0.00}{3}, balance {4:0.00}", a.Number, images.Count, total,
                                        test ? " (test, not charged)" : string.Empty, a.Balance);
            }
            StringBuilder data = new StringBuilder();
            foreach (string image in images)
                data.Append(E("string", image));
            return E("ErrorMessagePrinting", string.Empty) + E("ErrorMessagePostage", error) + E("PostageBalance", a == null ? 0 : a.Balance) +
                   E("SuccessCountPostage", printed) + N("ImageData", data.ToString());
        }

        private static decimal Rate(XmlElement s)
        {
            return V(s, "UserRate").Length > 0 ? decimal.Parse(V(s, "UserRate"), CultureInfo.InvariantCulture) : 0;
        }

        /// <summary>A 2 x 1 inch stamp at 300 dpi.</summary>
        private static byte[] StampPng(XmlElement s, string accountNumber, bool test)
        {
            using (Bitmap bmp = new Bitmap(2 * Dpi, Dpi))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    DrawStamp(g, s, accountNumber, test);
                }
                return Png(bmp);
            }
        }

        /// <summary>A sheet at 300 dpi: cells of 1.75 x 1.55 inches, 4 across, each stamp 1.6 x 0.8 inches.</summary>
        private static byte[] SheetPng(List<XmlElement> stamps, string accountNumber, bool test)
        {
            int cellWidth = Dpi * 7 / 4, cellHeight = Dpi * 31 / 20;
            using (Bitmap bmp = new Bitmap(SheetColumns * cellWidth, SheetStamps / SheetColumns * cellHeight))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    for (int i = 0; i < stamps.Count; i++)
                    {
                        g.ResetTransform();
                        g.TranslateTransform(i % SheetColumns * cellWidth, i / SheetColumns * cellHeight);
                        g.ScaleTransform(0.8f, 0.8f);
                        DrawStamp(g, stamps[i], accountNumber, test);
                    }
                }
                return Png(bmp);
            }
        }

        /// <summary>Draws one stamp into 600 x 300 units: class, shape, amount, date, and TEST for test prints.</summary>
        private static void DrawStamp(Graphics g, XmlElement s, string accountNumber, bool test)
        {
            if (V(s, "MailClass") == "EMPTY")
                return;
            using (Font big = new Font(FontFamily.GenericSansSerif, 40, FontStyle.Bold, GraphicsUnit.Pixel))
            using (Font small = new Font(FontFamily.GenericSansSerif, 22, GraphicsUnit.Pixel))
            {
                string date = V(s, "Date").Length > 0 ? V(s, "Date") : DateTime.Now.ToString("MM/dd/yyyy");
                g.DrawRectangle(Pens.Black, 4, 4, 2 * Dpi - 9, Dpi - 9);
                g.DrawRectangle(Pens.Black, 20, 60, 180, 180);
                g.DrawString(test ? "TEST" : "US POSTAGE", big, Brushes.Black, 20, 12);
                g.DrawString(Rate(s).ToString("$0.00", CultureInfo.InvariantCulture), big, Brushes.Black, 220, 70);
                g.DrawString(V(s, "MailClass") + " " + V(s, "MailpieceShape"), small, Brushes.Black, 220, 130);
                g.DrawString(date + "  " + V(s, "ToCountryCode"), small, Brushes.Black, 220, 165);
                g.DrawString("Account " + accountNumber, small, Brushes.Black, 220, 200);
                g.DrawString(test ? "TEST PRINT - NOT POSTAGE" : "stand-in server image", small, Brushes.Black, 20, 255);
            }
        }

        private static byte[] Png(Bitmap bmp)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Png);
                return WithResolution(ms.ToArray());
            }
        }

        // The client draws a stamp at pixels / dpi inches; Mono's PNG writer leaves the dpi out, so
        // a pHYs chunk (pixels per metre) goes in after IHDR.
        private static byte[] WithResolution(byte[] png)
        {
            int ppm = (int)Math.Round(Dpi / 0.0254);
            byte[] chunk = new byte[21];
            byte[] body = { (byte)'p', (byte)'H', (byte)'Y', (byte)'s', (byte)(ppm >> 24), (byte)(ppm >> 16), (byte)(ppm >> 8), (byte)ppm,
                            (byte)(ppm >> 24), (byte)(ppm >> 16), (byte)(ppm >> 8), (byte)ppm, 1 };
            chunk[3] = 9;
            Array.Copy(body, 0, chunk, 4, body.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            crc = ~crc;
            chunk[17] = (byte)(crc >> 24); chunk[18] = (byte)(crc >> 16); chunk[19] = (byte)(crc >> 8); chunk[20] = (byte)crc;
            const int afterHeader = 8 + 25;
            byte[] result = new byte[png.Length + chunk.Length];
            Array.Copy(png, result, afterHeader);
            Array.Copy(chunk, 0, result, afterHeader, chunk.Length);
            Array.Copy(png, afterHeader, result, afterHeader + chunk.Length, png.Length - afterHeader);
            return result;
        }

        /// <summary>The request echoed with its Status and StatusMessage, under the given root.</summary>
        private string PrintAuthorization(string xml, string responseName)
        {
            XmlElement request = Parse(xml);
            string status, message;
            if (responseName == "PostPrintResponse")
            {
                status = "OK";
                message = "Print count registered.";
            }
            else if (ApprovePrinting)
            {
                status = "Approve";
                message = "Printing is authorized.";
            }
            else if (V(request, "ActivationCode").Length == 0)
            {
                status = "GetCode";
                message = "Enter the activation code for this print.";
            }
            else
            {
                status = "Deny";
                message = "Printing is not authorized: the stand-in server takes no payment.";
            }
            foreach (string name in new[] { "Status", "StatusMessage" })
            {
                XmlElement old = Child(request, name);
                if (old != null)
                    request.RemoveChild(old);
                XmlElement e = request.OwnerDocument.CreateElement(name);
                e.InnerText = name == "Status" ? status : message;
                request.AppendChild(e);
            }
            Console.Error.WriteLine("{0} for account {1}: {2}", responseName, V(request, "AccountNumber"), status);
            return "<" + responseName + ">" + request.OuterXml + "</" + responseName + ">";
        }
    }
}
