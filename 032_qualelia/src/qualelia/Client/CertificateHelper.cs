using System;
using System.Windows.Forms;
using qualelia.Certificates;

namespace qualelia.Client
{
    /// <summary>The certificate jobs a certificate box starts through the server of its configuration context.</summary>
    public static class CertificateHelper
    {
        /// <summary>
        /// Asks the server to generate a certificate for this computer once the user agrees. Returns (null, true)
        /// when the user cancels, (null, false) without a server or when the server returns no certificate.
        /// </summary>
        public static (CCertificate certificate, bool cancelled) CreateCertificate(ConfigurationContext context)
        {
            IDiagnoseProvider3 provider = context?.GetDiagnoseProvider();
            if (provider == null)
                return (null, false);

            if (MessageBox.Show(context.Owner, ResourceHelper.GetString("GenerateCertificateCaption"), ResourceHelper.GetString("GenerateCertificateCaption"),
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                return (null, true);

            return (provider.DoCommandEx(DiagCommandType.GenerateCertificate, Environment.MachineName) as CCertificate, false);
        }

        /// <summary>Lets the server accept the certificate for authentication; throws when the server refuses.</summary>
        public static void EnableAuthentication(ConfigurationContext context, CCertificate certificate)
        {
            IDiagnoseProvider3 provider = context?.GetDiagnoseProvider();
            if (provider == null)
                throw new InvalidOperationException("No connection to the server");

            var args = new CEditCertificateArgs(certificate.Certificate.Thumbprint, certificate.Permissions | CertificatePermissions.OPCAuthenticate);
            if (!(provider.DoCommandEx(DiagCommandType.EditCertificate, args) is bool done) || !done)
                throw new InvalidOperationException("The server did not change the certificate");
        }
    }
}
