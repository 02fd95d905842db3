using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Plugins;
using qualelia.Server.Archiver;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class SqlDatabaseInterfaceTests
{
    // An SQL database interface's node opens its page: two connections come from the connection dialog (each
    // gets its own id), the focused first one is removed (no SQL module uses it), both options are ticked;
    // with Apply the server's configuration keeps the second connection and the options.
    [Fact]
    public void ConnectionsAndOptionsAreApplied()
    {
        qualelia.Utility.CryptBase64.Install(); // as the client's start does: the connections' passwords are kept encoded
        iocagx config = ApplyOnPage<SqlDatabaseInterfaceControl>(PcInterfaceType.SqlDatabase, page =>
        {
            SqlConnectionsControl list = Find<SqlConnectionsControl>(page);
            var itf = Find<DiagnoseControl>(page).Configuration;
            itf.AddConnection(new DbMysqlConfiguration { DbAddress = "db1", DbName = "plant", DbUser = "reader" });
            itf.AddConnection(new DbPostgresConfiguration { DbAddress = "db2", DbName = "quality", DbUser = "writer", Port = 5433 });
            list.LoadData(itf);
            Find<Button>(list, "btRemove").PerformClick();
            Find<CheckBox>(page, "ckSetValuesToZero").Checked = true;
            Find<CheckBox>(page, "ckStartAcquisitionAlways").Checked = true;
        });
        var saved = (SqlDatabaseConfiguration)config.iocd.Single(i => i.iokf == PcInterfaceType.SqlDatabase);
        var connection = Assert.IsType<DbPostgresConfiguration>(Assert.Single(saved.GetConnections()));
        Assert.Equal(2, connection.ConnectionConfigId);
        Assert.Equal("writer@quality", connection.ConnectionName);
        Assert.Equal(5433, connection.Port);
        Assert.True(saved.SetValuesToZero);
        Assert.True(saved.StartAcquisitionAlways);
    }
}
