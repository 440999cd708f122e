// Stand-in for the vendor's web services, for runs and tests on this machine (README, "Stand-ins").
// One HttpListener on 127.0.0.1 answers the SOAP and HTTP calls of TorsaVel's clients: label
// service and account information (LabelService.cs), stamps and print authorization (Stamps.cs),
// zone chart, price files, release manager and pages (Files.cs). Accounts come from
// data/accounts.txt. Every balance starts at 0.00; only a test's own call (Credit,
// ApprovePrinting) changes what billing answers.
//
//   mono StandInServer.exe PORT [--state FOLDER] [--environment NAME]
// PORT 0 takes a free one. --state keeps pass phrase changes in FOLDER/accounts.txt (a copy; the
// tracked data file is never written). --environment writes Environments\NAME.xml in the
// program's data folder and the registry value "Server Environment" naming it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;
using Microsoft.Win32;
using ServiceURLs;

namespace StandIn
{
    public partial class StandInServer
    {
        private class Account
        {
            public string Number, PassPhrase, Email, Question, Answer, LicenseZip, MailingZip, SoftwareModel, Flags, CardType;
            public decimal Balance;
            public int BadTries;
        }

        private readonly string dataFolder;
        private readonly string stateFile;
        private readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        private HttpListener listener;

        public int Port;
        public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }

        /// <summary>Print authorization answers "GetCode" or "Deny" unless a test sets this.</summary>
        public bool ApprovePrinting;

        public StandInServer() : this(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"), null) { }

        public StandInServer(string dataFolder, string stateFolder)
        {
            this.dataFolder = dataFolder;
            string file = Path.Combine(dataFolder, "accounts.txt");
            if (stateFolder != null)
            {
                Directory.CreateDirectory(stateFolder);
                stateFile = Path.Combine(stateFolder, "accounts.txt");
                if (File.Exists(stateFile))
                    file = stateFile;
            }
            foreach (string[] f in DataLines(file))
            {
                Account a = new Account { Number = f[0], PassPhrase = f[1], Email = f[2], Question = f[3], Answer = f[4], LicenseZip = f[5],
                                          MailingZip = f[6], SoftwareModel = f[7], Flags = f[8], CardType = f[9] };
                accounts[a.Number] = a;
            }
        }

        public void Start(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        /// <summary>Tests only: adds postage to an account. No request of the client can do this.</summary>
        public void Credit(string accountNumber, decimal amount)
        {
            lock (this) accounts[accountNumber].Balance += amount;
        }

        public decimal Balance(string accountNumber)
        {
            lock (this) return accounts[accountNumber].Balance;
        }

        /// <summary>The program's service addresses, all pointing at this server.</summary>
        public ServiceUrlsClass ServiceUrls()
        {
            ServiceUrlsClass urls = new ServiceUrlsClass();
            urls.StampApiUrl = BaseUrl + "LabelService/TorsaVelService.asmx";
            urls.LabelServerUrl = BaseUrl + "LabelService/EwsLabelService.asmx";
            urls.AccountInformationUrl = BaseUrl + "LabelService/AccountInformationService.asmx";
            urls.SecurityCodeServerUrl = BaseUrl + "PrintablePostageV2/PPEService.asmx";
            urls.VersionControlUrl = BaseUrl + "VersionControl/VcService.asmx";
            urls.QuatalixWebsiteServerUrl = BaseUrl.TrimEnd('/');
            urls.ObderaSupportChatUrl = BaseUrl + "support/live-chat";
            urls.ReleaseManagerUrl = BaseUrl + "VersionControlService/ReleaseManager.asmx";
            urls.MailPieceGuidmeUrl = BaseUrl + "mailpiece-guide";
            urls.GetZoneTableUrl = BaseUrl + "dazservice/v2.0/GetZoneChartForOriginZip?";
            urls.EditMailFromZipUrl = BaseUrl + "Account/LogIn/?SerialNumber=$AccountNumber&AccountPW=$Password&UpdateProfile";
            return urls;
        }

        /// <summary>Points the program at this server (MainForm.Constructor.cs LoadServerEnvironment).</summary>
        public void WriteEnvironment(string name)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DYMO Stamps", "Environments");
            Directory.CreateDirectory(folder);
            ServiceUrlsClass urls = ServiceUrls();
            urls.EnvironmentName = name;
            urls.WriteXml(Path.Combine(folder, name + ".xml"));
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Quatalix\InstaPostage"))
                key.SetValue("Server Environment", name);
        }

        public static int Main(string[] args)
        {
            string state = null, environment = null;
            for (int i = 1; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--state") state = args[i + 1];
                if (args[i] == "--environment") environment = args[i + 1];
            }
            StandInServer server = new StandInServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"), state);
            server.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
            if (environment != null)
                server.WriteEnvironment(environment);
            Console.WriteLine("Stand-in server listening on " + server.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch { return; }
                try
                {
                    lock (this) Handle(ctx);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    try { ctx.Response.StatusCode = 500; } catch { }
                }
                finally
                {
                    try { ctx.Response.Close(); } catch { }
                }
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
            if (path.EndsWith("/GetStampsXML"))
                Reply(ctx, "text/xml", N("StampsResponse", Stamps(Parse(FormField(body, "stampsRequestXML")))));
            else if (path.EndsWith("/PrintRequest"))
                Reply(ctx, "text/xml", PrintAuthorization(FormField(body, "inputString"), "PrePrintTransactionResponse"));
            else if (path.EndsWith("/PostPrintRequest"))
                Reply(ctx, "text/xml", PrintAuthorization(FormField(body, "inputString"), "PostPrintResponse"));
            else if (path.EndsWith("/GetZoneChartForOriginZip"))
                Reply(ctx, "text/xml", ZoneChart(ctx.Request.QueryString["input"] ?? string.Empty));
            else if (path.StartsWith("/prices/"))
                PriceFile(ctx, Path.GetFileName(HttpUtility.UrlDecode(path)));
            else if (path.StartsWith("/ClientNotification"))
                Reply(ctx, "text/html", File.ReadAllText(Path.Combine(dataFolder, "notification.html")));
            else if (ctx.Request.HttpMethod == "POST" && body.Contains("Envelope"))
                Soap(ctx, body);
            else
                Reply(ctx, "text/html", "<html><body><p>" + SecurityElement.Escape(path) + ": the stand-in server has no web site.</p></body></html>");
        }

        private void Soap(HttpListenerContext ctx, string body)
        {
            XmlElement envelope = Parse(body);
            XmlElement header = Child(envelope, "Header");
            XmlElement op = First(Child(envelope, "Body"));
            XmlElement request = First(op);
            string result;
            switch (op.LocalName)
            {
                case "GetAccountStatus": result = GetAccountStatus(request); break;
                case "ChangePassPhrase": result = ChangePassPhrase(request); break;
                case "BuyPostage": result = BuyPostage(request); break;
                case "GetChallengeQuestion": result = GetChallengeQuestion(request); break;
                case "ResetSuspendedAccount": result = ResetSuspendedAccount(request); break;
                case "AccountAndContractInformation": result = AccountAndContractInformation(request, header); break;
                case "RateDownloadFailure": result = RateDownloadFailure(request); break;
                case "GetStamps": result = Stamps(request); break;
                case "CheckVersion": result = CheckVersion(request); break;
                default:
                    ctx.Response.StatusCode = 500;
                    Reply(ctx, "text/xml", Envelope("<soap:Fault><faultcode>soap:Client</faultcode><faultstring>Unknown operation " + op.LocalName + "</faultstring></soap:Fault>"));
                    return;
            }
            Reply(ctx, "text/xml", Envelope("<" + op.LocalName + "Response xmlns=\"" + op.NamespaceURI + "\">" + N(op.LocalName + "Result", result) + "</" + op.LocalName + "Response>"));
        }

        private static string Envelope(string body)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" + body + "</soap:Body></soap:Envelope>";
        }

        private static void Reply(HttpListenerContext ctx, string contentType, string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            ctx.Response.ContentType = contentType + "; charset=utf-8";
            ctx.Response.ContentLength64 = data.Length;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
        }

        // A form post: the print requests send the XML as it is, the stamps post URL-encodes it.
        private static string FormField(string body, string name)
        {
            string value = body.StartsWith(name + "=") ? body.Substring(name.Length + 1) : body;
            return value.StartsWith("<") ? value : HttpUtility.UrlDecode(value);
        }

        // Reading requests: elements are found by local name, whatever their namespace.
        private static XmlElement Parse(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            return doc.DocumentElement;
        }

        private static XmlElement Child(XmlElement e, string name)
        {
            if (e != null)
                foreach (XmlNode n in e.ChildNodes)
                    if (n is XmlElement && n.LocalName == name)
                        return (XmlElement)n;
            return null;
        }

        private static XmlElement First(XmlElement e)
        {
            foreach (XmlNode n in e.ChildNodes)
                if (n is XmlElement)
                    return (XmlElement)n;
            return null;
        }

        /// <summary>The text at a path of child names ("CertifiedIntermediary/AccountID"), or "".</summary>
        private static string V(XmlElement e, string path)
        {
            foreach (string name in path.Split('/'))
                e = Child(e, name);
            return e == null ? string.Empty : e.InnerText;
        }

        // Writing answers: E is an element with a value, N one with the given XML inside.
        private static string E(string name, object value)
        {
            string text = value is bool ? ((bool)value ? "true" : "false") : Convert.ToString(value, CultureInfo.InvariantCulture);
            return "<" + name + ">" + SecurityElement.Escape(text ?? string.Empty) + "</" + name + ">";
        }

        private static string N(string name, string innerXml)
        {
            return "<" + name + ">" + innerXml + "</" + name + ">";
        }

        /// <summary>The lines of a data file split at '|', without blank lines and '#' comments.</summary>
        private static List<string[]> DataLines(string file)
        {
            List<string[]> lines = new List<string[]>();
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                    continue;
                string[] fields = line.Split('|');
                for (int i = 0; i < fields.Length; i++)
                    fields[i] = fields[i].Trim();
                lines.Add(fields);
            }
            return lines;
        }

        private void SaveAccounts()
        {
            if (stateFile == null)
                return;
            StringBuilder sb = new StringBuilder("# Copy of the stand-in server's accounts with this machine's pass phrase changes.\n");
            foreach (Account a in accounts.Values)
                sb.AppendLine(string.Join(" | ", a.Number, a.PassPhrase, a.Email, a.Question, a.Answer, a.LicenseZip, a.MailingZip, a.SoftwareModel, a.Flags, a.CardType));
            File.WriteAllText(stateFile, sb.ToString());
        }
    }
}
