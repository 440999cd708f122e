// Stand-in for Rebex.Net.HttpRequestCreator and TlsVersion (Rebex HTTPS, a paid library, not to be had
// here): only the members the client uses. The requests are System.Net's own HttpWebRequests; this class
// sets their TLS versions, proxy and certificate check.
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Rebex.Security.Certificates;

namespace Rebex.Net
{
    [Flags]
    public enum TlsVersion
    {
        Tls10 = 1,
        Tls11 = 2,
        Tls12 = 4
    }

    public class HttpRequestSettings
    {
        public TlsVersion SslAllowedVersions { get; set; }
    }

    public class HttpRequestCreator : IWebRequestCreate
    {
        private readonly HttpRequestSettings settings = new HttpRequestSettings();

        public HttpRequestSettings Settings
        {
            get { return settings; }
        }

        public Proxy Proxy { get; set; }

        public event EventHandler<SslCertificateValidationEventArgs> ValidatingCertificate;

        // From now on WebRequest.Create hands every http:// and https:// address to this creator.
        public void Register()
        {
            WebRequest.RegisterPrefix("http://", this);
            WebRequest.RegisterPrefix("https://", this);
        }

        public WebRequest Create(Uri uri)
        {
            if (settings.SslAllowedVersions != 0)
            {
                SecurityProtocolType protocols = 0;
                if ((settings.SslAllowedVersions & TlsVersion.Tls10) != 0) protocols |= SecurityProtocolType.Tls;
                if ((settings.SslAllowedVersions & TlsVersion.Tls11) != 0) protocols |= SecurityProtocolType.Tls11;
                if ((settings.SslAllowedVersions & TlsVersion.Tls12) != 0) protocols |= SecurityProtocolType.Tls12;
                ServicePointManager.SecurityProtocol = protocols;
            }
            // CreateDefault matches the scheme alone ("http:"), so it reaches the framework's creator, not this one.
            HttpWebRequest request = (HttpWebRequest)WebRequest.CreateDefault(uri);
            Prepare(request, Proxy, this, ValidatingCertificate);
            return request;
        }

        internal static void Prepare(HttpWebRequest request, Proxy proxy, object sender, EventHandler<SslCertificateValidationEventArgs> validating)
        {
            request.Proxy = proxy == null ? null : proxy.ToWebProxy();
            request.ServerCertificateValidationCallback = delegate(object s, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
            {
                if (validating == null)
                {
                    return errors == SslPolicyErrors.None;
                }
                SslCertificateValidationEventArgs e = new SslCertificateValidationEventArgs(request.Address.Host, new CertificateChain(errors));
                validating(sender, e);
                return e.Accepted;
            };
        }
    }
}
