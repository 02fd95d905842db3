using System.IO;
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.IoConfiguration.SqlDatabase;
using qualelia.Server.Archiver;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The SQL database module page (iomabz, nothing in the window opens it: no module kind makes its module iocbmn) shown
// on a query module whose statement runs on an SQL Server connection: its SQL tab's editor (iomacb) shows the
// statement; a statement typed there whose parameters "Get parameters" reads adds the new parameter after the kept
// one (with its test value), and leaving the page (apply) writes statement, parameters and connection to the module.
public class SqlDatabaseModulePageTests
{
    [Fact]
    public void AStatementEditedOnThePageIsAppliedToTheModule()
    {
        iocagx config = iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml"));
        var module = new iocbmn { Name = "Line 1", iocb = "SELECT temp FROM plant WHERE line = @line" };
        module.NrAnalogSignals = 1;
        config.iocz(module);
        module.iocd = module.ioce.ioca(new DbMsSqlServerConfiguration { ConnectionConfigId = 0, DbName = "plant" });
        module.iocc.Add(new SqlParameterMapping { SqlParameter = "line", TestValue = 3 });
        const string statement = "SELECT temp, speed FROM plant WHERE line = @line AND shift = @shift";

        using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        using (var host = new Form { Width = 800, Height = 600 })
        {
            window.Show();
            Application.DoEvents();
            var page = new iomabz { Dock = DockStyle.Fill };
            host.Controls.Add(page);
            host.Show();
            page.iomax(module, module);
            Application.DoEvents();
            iomacb editor = Find<iomacb>(page);
            ((Crownwood.DotNetMagic.Controls.TabPage)editor.Parent).Selected = true; // the SQL tab
            Application.DoEvents();
            Assert.Equal("SELECT temp FROM plant WHERE line = @line", editor.SqlText);
            Assert.Equal(0, editor.SelectedConnectionId);

            editor.SqlText = statement;
            Find<Button>(editor, "btGetparameters").PerformClick();
            page.iomay();
        }

        Assert.Equal(statement, module.iocb);
        Assert.Equal(new[] { "line", "shift" }, module.iocc.Select(p => p.SqlParameter));
        Assert.Equal(3, module.iocc[0].TestValue);
        Assert.Equal("plant", module.SelectedSqlConnection().DbName);
    }

    // A test query's rows shown below the statement on the SQL tab go along to the Analog tab (the page moves the
    // editor's result panel onto the signal tab opened), so the result stays in view beside the signals it fills.
    [Fact]
    public void TheQueryResultGoesAlongToTheAnalogTab()
    {
        iocagx config = iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml"));
        var module = new iocbmn { Name = "Line 1", iocb = "SELECT temp FROM plant" };
        module.NrAnalogSignals = 1;
        config.iocz(module);
        module.iocd = module.ioce.ioca(new DbMsSqlServerConfiguration { ConnectionConfigId = 0, DbName = "plant" });

        using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        using (var host = new Form { Width = 800, Height = 600 })
        {
            window.Show();
            var page = new iomabz { Dock = DockStyle.Fill };
            host.Controls.Add(page);
            host.Show();
            page.iomax(module, module);
            iomacb editor = Find<iomacb>(page);
            var sqlTab = (Crownwood.DotNetMagic.Controls.TabPage)editor.Parent;
            sqlTab.Selected = true;
            editor.ShowTestResult(new qualelia.DBCloud.Commands.SqlQueryResponse
            {
                IsSuccessful = true,
                ResultColumnNames = new[] { "temp" },
                ResultColumnTypes = new[] { typeof(double) },
                ResultSet = new System.Collections.Generic.List<object[]> { new object[] { 21.5 }, new object[] { 22.0 } },
            });
            Assert.NotNull(Find<iomacc>(editor));

            var analog = All(page).OfType<Crownwood.DotNetMagic.Controls.TabPage>().Single(p => p.Name == "analogPage");
            analog.Selected = true;
            Application.DoEvents();

            Assert.Null(Find<iomacc>(editor));
            iomacc results = Find<iomacc>(analog);
            Assert.Equal(2, Find<DataGridView>(results).Rows.Count);
            Assert.Equal(21.5, Find<DataGridView>(results).Rows[0].Cells[0].Value);
        }
    }

    // A write module's periodic flush timeout of a fraction of a second (10.5 s) shown on the Buffer tab stays
    // 10500 ms when the page is left.
    [Fact]
    public void AFractionalFlushTimeoutIsKeptByTheBufferTab()
    {
        iocagx config = iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml"));
        var module = new iocbmn { Name = "Line 1", ioca = iocahb.iomc };
        config.iocz(module);
        module.iocg.PeriodicFlushEnabled = true;
        module.iocg.PeriodicFlushTimeoutMs = 10500;

        using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        using (var host = new Form { Width = 800, Height = 600 })
        {
            window.Show();
            var page = new iomabz { Dock = DockStyle.Fill };
            host.Controls.Add(page);
            host.Show();
            page.iomax(module, module);
            Assert.Equal(10.5m, Find<NumericUpDown>(Find<FileBufferConfigControl>(page), "spPeriodicFlush").Value);
            page.iomay();
        }

        Assert.Equal(10500, module.iocg.PeriodicFlushTimeoutMs);
    }
}
