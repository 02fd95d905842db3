namespace qualelia.Server.Archiver
{
    /// <summary>
    /// The MySQL/MariaDB page of the connection dialog (iomabv): server, port (3306 unless the
    /// connection says otherwise), database (listed from the server), user and password; the
    /// database panel of the PostgreSQL page without its OS authentication.
    /// </summary>
    public class UcMysql : UcPostgres
    {
        public UcMysql()
        {
            Port = 3306;
            Controls.Find("chkUseOsAuthentication", true)[0].Visible = false;
        }
    }
}
