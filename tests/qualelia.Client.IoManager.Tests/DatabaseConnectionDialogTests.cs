using System.Linq;
using System.Windows.Forms;
using qualelia;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia.Plugins;
using qualelia.Server.Archiver;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class DatabaseConnectionDialogTests
{
    // "New" on an SQL database interface's page opens the connection dialog: a MySQL/MariaDB server chosen from
    // its type list, with server, database, user and port typed into that type's panel, becomes a connection of
    // the interface (named user@database by default) that the server's configuration keeps after Apply.
    [Fact]
    public void ANewConnectionFromTheDialogIsApplied()
    {
        qualelia.Utility.CryptBase64.Install(); // as the client's start does: the connections' passwords are kept encoded
        iocagx config = ApplyOnPage<SqlDatabaseInterfaceControl>(PcInterfaceType.SqlDatabase, page =>
        {
            var fill = new Timer { Interval = 100 };
            fill.Tick += (sender, e) =>
            {
                iomabv dialog = Application.OpenForms.OfType<iomabv>().FirstOrDefault();
                if (dialog == null)
                    return;
                fill.Stop();
                try
                {
                    ComboBox types = Find<ComboBox>(dialog, "cbDbTypes");
                    types.SelectedIndex = types.Items.IndexOf("MySQL/MariaDB");
                    UcMysql panel = Find<UcMysql>(dialog);
                    panel.IP = "db1";
                    panel.TxtName = "plant";
                    panel.TxtUserName = "reader";
                    panel.TxtPassword = "s3cret";
                    panel.Port = 3307;
                    Find<Button>(dialog, "btOk").PerformClick();
                }
                finally
                {
                    if (dialog.Visible)
                        dialog.DialogResult = DialogResult.Cancel; // a failed step must not leave the dialog open
                }
            };
            fill.Start();
            Find<Button>(Find<SqlConnectionsControl>(page), "btNew").PerformClick();
            fill.Dispose();
        });
        var saved = (SqlDatabaseConfiguration)config.iocd.Single(i => i.iokf == PcInterfaceType.SqlDatabase);
        var connection = Assert.IsType<DbMysqlConfiguration>(Assert.Single(saved.GetConnections()));
        Assert.Equal("db1", connection.DbAddress);
        Assert.Equal("reader@plant", connection.ConnectionName);
        Assert.Equal(3307, connection.Port);
        Assert.Equal("s3cret", connection.DbPassword);
    }

    // "Edit" on a stored Oracle connection whose database name is a SID shows that choice in the dialog, so OK
    // keeps it and does not write back the panel's default (a service name).
    [Fact]
    public void AnEditedOracleConnectionKeepsItsSidChoice()
    {
        qualelia.Utility.CryptBase64.Install();
        iocagx config = ApplyOnPage<SqlDatabaseInterfaceControl>(
            cfg => ((SqlDatabaseConfiguration)cfg.iocad(new PhysId(PcInterfaceType.SqlDatabase, 0))).AddConnection(new DbOracleConfiguration
            {
                AddressHandling = DbOracleAddressHandling.ServerName, DbAddress = "ora1", DbName = "PLANT", Port = 1521, UseSid = true, DbUser = "reader", DbPassword = "s3cret",
            }),
            window => Find<TreeControl>(window).Nodes.Cast<Node>().First(n => n.Text.Split(' ')[0] == "SqlDatabase"),
            page =>
            {
                var ok = new Timer { Interval = 100 };
                ok.Tick += (sender, e) =>
                {
                    iomabv dialog = Application.OpenForms.OfType<iomabv>().FirstOrDefault();
                    if (dialog == null)
                        return;
                    ok.Stop();
                    try
                    {
                        Find<Button>(dialog, "btOk").PerformClick();
                    }
                    finally
                    {
                        if (dialog.Visible)
                            dialog.DialogResult = DialogResult.Cancel;
                    }
                };
                ok.Start();
                Find<Button>(Find<SqlConnectionsControl>(page), "btEdit").PerformClick();
                ok.Dispose();
            });
        var saved = (SqlDatabaseConfiguration)config.iocd.Single(i => i.iokf == PcInterfaceType.SqlDatabase);
        var connection = Assert.IsType<DbOracleConfiguration>(Assert.Single(saved.GetConnections()));
        Assert.Equal("PLANT", connection.DbName);
        Assert.True(connection.UseSid);
    }
}
