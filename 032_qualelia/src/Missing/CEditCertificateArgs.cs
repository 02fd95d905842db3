using System;

namespace qualelia.Certificates
{
    /// <summary>Arguments of the server's EditCertificate command: the certificate (by thumbprint) and its new permissions.</summary>
    [Serializable]
    public class CEditCertificateArgs
    {
        public CEditCertificateArgs(string thumbprint, CertificatePermissions permissions)
        {
            Thumbprint = thumbprint;
            Permissions = permissions;
        }

        public string Thumbprint { get; }
        public CertificatePermissions Permissions { get; }
    }
}
