using System.Windows.Forms;

namespace qualelia.Server.Archiver
{
    /// <summary>
    /// The SAP HANA page of the connection dialog (iomabv): server, database, user and password, and
    /// the version of the server's HANA client (SetHanaVersion); the database panel of the PostgreSQL
    /// page without its port and OS authentication.
    /// </summary>
    public class UcSapHana : UcPostgres
    {
        private readonly Label lbVersion = new Label { Dock = DockStyle.Bottom, AutoSize = false, Height = 20 };

        public UcSapHana()
        {
            Controls.Find("txtPort", true)[0].Visible = false;
            Controls.Find("lblPort", true)[0].Visible = false;
            Controls.Find("chkUseOsAuthentication", true)[0].Visible = false;
            Controls.Add(lbVersion);
        }

        public void SetHanaVersion(string version)
        {
            lbVersion.Text = version ?? "";
        }
    }
}
