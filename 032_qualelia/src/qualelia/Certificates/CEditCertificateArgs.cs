using System;

namespace qualelia.Certificates
{
    /// <summary>
    /// Arguments of the server's EditCertificate command: the certificate (by thumbprint) and either its new
    /// permissions or whether it is trusted; the other stays null (unchanged).
    /// </summary>
    [Serializable]
    public class CEditCertificateArgs
    {
        public CEditCertificateArgs(string thumbprint, CertificatePermissions permissions)
        {
            Thumbprint = thumbprint;
            Permissions = permissions;
        }

        public CEditCertificateArgs(string thumbprint, bool trusted)
        {
            Thumbprint = thumbprint;
            Trusted = trusted;
        }

        public string Thumbprint { get; }
        public CertificatePermissions? Permissions { get; }
        public bool? Trusted { get; }
    }
}
