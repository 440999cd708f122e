// Stand-in for Rebex.Net.Proxy and ProxyType (Rebex networking, a paid library, not to be had here):
// only the members the client uses. A Proxy without a type means a direct connection.
using System.Net;

namespace Rebex.Net
{
    public enum ProxyType
    {
        None,
        HttpConnect
    }

    public class Proxy
    {
        private readonly ProxyType proxyType;
        private readonly string host;
        private readonly int port;

        public Proxy()
        {
        }

        public Proxy(ProxyType proxyType, string host, int port)
        {
            this.proxyType = proxyType;
            this.host = host;
            this.port = port;
        }

        public NetworkCredential Credentials { get; set; }

        internal IWebProxy ToWebProxy()
        {
            if (proxyType == ProxyType.None)
            {
                return null;
            }
            WebProxy webProxy = new WebProxy(host, port);
            webProxy.Credentials = Credentials;
            return webProxy;
        }
    }
}
