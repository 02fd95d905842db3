using System;

namespace qualelia.Certificates
{
    /// <summary>Arguments of the server's AddCertificates command: a certificate file on the server and its password.</summary>
    [Serializable]
    public class CAddCertificateArgs
    {
        public CAddCertificateArgs(string file, string password)
        {
            File = file;
            Password = password;
        }

        public string File { get; }
        public string Password { get; set; }
    }

    /// <summary>The server's answer to AddCertificates: added (its thumbprint), or the error and whether a password is missing.</summary>
    [Serializable]
    public class CAddCertificateResult
    {
        public bool Success { get; set; }
        public bool PasswordRequired { get; set; }
        public string ErrorMsg { get; set; }
        public string Thumbprint { get; set; }
    }

    /// <summary>Arguments of the certificate export commands: the certificate and the password protecting its private key (none: null).</summary>
    [Serializable]
    public class CExportCertificateArgs
    {
        public CExportCertificateArgs(string thumbprint, string password = null)
        {
            Thumbprint = thumbprint;
            Password = password;
        }

        public string Thumbprint { get; }
        public string Password { get; }
    }

    /// <summary>Arguments of the server's GenerateCertificate command: the application name the certificate is made for.</summary>
    [Serializable]
    public class CGenerateCertificateArgs
    {
        public string ApplicationName { get; set; }
    }
}
