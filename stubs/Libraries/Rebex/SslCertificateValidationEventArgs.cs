// Stand-in for Rebex.Net.SslCertificateValidationEventArgs and Rebex.Security.Certificates'
// CertificateChain and ValidationResult (Rebex, a paid library, not to be had here): only the members
// the client uses. The chain check itself is System.Net's, made for the name the request went to.
using System;
using System.Net.Security;
using Rebex.Security.Certificates;

namespace Rebex.Net
{
    public class SslCertificateValidationEventArgs : EventArgs
    {
        internal SslCertificateValidationEventArgs(string serverName, CertificateChain certificateChain)
        {
            ServerName = serverName;
            CertificateChain = certificateChain;
        }

        public string ServerName { get; private set; }

        public CertificateChain CertificateChain { get; private set; }

        internal bool Accepted { get; private set; }

        public void Accept()
        {
            Accepted = true;
        }

        public void Reject()
        {
            Accepted = false;
        }
    }
}

namespace Rebex.Security.Certificates
{
    public class CertificateChain
    {
        private readonly SslPolicyErrors errors;

        internal CertificateChain(SslPolicyErrors errors)
        {
            this.errors = errors;
        }

        // serverName is the host the request went to, which System.Net has already checked the
        // certificate against.
        public ValidationResult Validate(string serverName, int options)
        {
            return new ValidationResult(errors == SslPolicyErrors.None);
        }
    }

    public class ValidationResult
    {
        internal ValidationResult(bool valid)
        {
            Valid = valid;
        }

        public bool Valid { get; private set; }
    }
}
