using System.Windows.Forms;

namespace qualelia.Server.Archiver
{
    /// <summary>
    /// The SQL Server page of the connection dialog (iomabv): server (with its instance), database
    /// (listed from the server), Windows authentication (the OS authentication box) or user and
    /// password, and the SQL Server version the server reports (SetSqlVersion); the database panel
    /// of the PostgreSQL page without its port.
    /// </summary>
    public class UcMsSql : UcPostgres
    {
        private readonly Label lbVersion = new Label { Dock = DockStyle.Bottom, AutoSize = false, Height = 20 };
        private MsSqlServerAuthenticationType otherAuthentication = MsSqlServerAuthenticationType.SqlServerAuthentication;

        public UcMsSql()
        {
            Controls.Find("txtPort", true)[0].Visible = false;
            Controls.Find("lblPort", true)[0].Visible = false;
            Controls.Add(lbVersion);
        }

        /// <summary>Windows authentication while the OS authentication box is checked, else the other kind the connection had.</summary>
        public MsSqlServerAuthenticationType AuthenticationType
        {
            get => UseOsAuthentication ? MsSqlServerAuthenticationType.WindowsAuthentication : otherAuthentication;
            set
            {
                if (value != MsSqlServerAuthenticationType.WindowsAuthentication)
                    otherAuthentication = value;
                UseOsAuthentication = value == MsSqlServerAuthenticationType.WindowsAuthentication;
            }
        }

        public void SetSqlVersion(string version)
        {
            lbVersion.Text = version ?? "";
        }
    }
}
