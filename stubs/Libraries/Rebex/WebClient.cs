// Stand-in for Rebex.Net.WebClient (Rebex HTTPS, a paid library, not to be had here): System.Net's
// WebClient with Rebex's Proxy and ValidatingCertificate members.
using System;
using System.Net;

namespace Rebex.Net
{
    public class WebClient : System.Net.WebClient
    {
        public new Proxy Proxy { get; set; }

        public event EventHandler<SslCertificateValidationEventArgs> ValidatingCertificate;

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            HttpWebRequest httpRequest = request as HttpWebRequest;
            if (httpRequest != null)
            {
                HttpRequestCreator.Prepare(httpRequest, Proxy, this, ValidatingCertificate);
            }
            return request;
        }
    }
}
