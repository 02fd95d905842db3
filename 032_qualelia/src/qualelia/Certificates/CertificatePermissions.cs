using System;

namespace qualelia.Certificates
{
    /// <summary>What the server lets a certificate of its store do (CCertificate.Permissions); combine with OR.</summary>
    [Flags]
    public enum CertificatePermissions
    {
        NoPermissions = 0,
        IsAuthentication = 1,
        OPCAuthenticate = IsAuthentication
    }
}
