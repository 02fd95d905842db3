using System;
using System.ComponentModel;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;

namespace qualelia
{
    /// <summary>One segment of a progress bar cell: percentage (0..100) and the icon drawn with it.</summary>
    public class ProgressBarValue
    {
        public ProgressBarValue(double percentage, Image image)
        {
            Percentage = percentage;
            Image = image;
        }

        public double Percentage { get; set; }
        public Image Image { get; }
    }
}

namespace qualelia.Certificates
{
    /// <summary>
    /// A certificate of the server's store as the diag provider returns it (GetCertificateList):
    /// the X.509 certificate with its trust state, permissions and users.
    /// </summary>
    [Serializable]
    public class CCertificate
    {
        public X509Certificate2 Certificate { get; set; }
        public bool Trusted { get; set; }
        public bool HasPrivateKey { get; set; }
        public CertificatePermissions Permissions { get; set; }
        public string UsedBy { get; set; }

        /// <summary>
        /// Value of one attribute (e.g. "CN=") of a distinguished name such as
        /// "CN=name, O=org, C=DE"; empty when the name lacks it. Quoted values keep their commas.
        /// </summary>
        public static string GetCertificateAttribute(string distinguishedName, string attribute)
        {
            if (string.IsNullOrEmpty(distinguishedName) || string.IsNullOrEmpty(attribute))
                return string.Empty;
            int i = 0;
            while (i < distinguishedName.Length)
            {
                while (i < distinguishedName.Length && (distinguishedName[i] == ' ' || distinguishedName[i] == ',' || distinguishedName[i] == ';'))
                    i++;
                bool match = string.Compare(distinguishedName, i, attribute, 0, attribute.Length, StringComparison.OrdinalIgnoreCase) == 0;
                int start = distinguishedName.IndexOf('=', i) + 1;
                if (start <= 0)
                    break;
                int end = start;
                bool quoted = false;
                while (end < distinguishedName.Length && (quoted || (distinguishedName[end] != ',' && distinguishedName[end] != ';')))
                {
                    if (distinguishedName[end] == '"')
                        quoted = !quoted;
                    end++;
                }
                if (match)
                    return distinguishedName.Substring(start, end - start).Trim().Trim('"');
                i = end;
            }
            return string.Empty;
        }
    }
}
