using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia;
using qualelia.Client;
using qualelia.Server.Archiver;
using Xunit;

public class ArchiverDataStoreDialogTests
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

    static object Call(object target, string name, params object[] args)
        => target.GetType().GetMethod(name, Any).Invoke(target, args);

    static T Field<T>(object target, string name)
        => (T)target.GetType().GetField(name, Any).GetValue(target);

    /// <summary>
    /// The data store dialog of a client connected to a new stand-in server, as the client's data store menu
    /// makes it; body gets the dialog and a second client's view of the server's stored configuration.
    /// </summary>
    static void OnDialog(Action<ibagn, Func<ArchiverConfiguration>> body)
    {
        // the data base level types' settings, as the client's start provides them (ibabz)
        DBLevelConfiguration.ProvideDbLevelConfigurationService(new qualelia.DBCloud.DbConfigurationService());
        // the stand-in starts from an empty configuration (it keeps the applied one beside itself)
        File.Delete(Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "qualelia.Server.Archiver.xml"));
        using (Process host = StandInServer.Start(out int port))
        {
            var server = new ibaau(new ServerInfo("127.0.0.1", port), new ibagg(), 0);
            var other = new ibaau(new ServerInfo("127.0.0.1", port));
            try
            {
                Assert.True(server.Connect(true));
                Assert.True(other.Connect(true));
                using (var dialog = new ibagn(server, null))
                {
                    Assert.False(dialog.ibab);
                    body(dialog, () => ArchiverConfiguration.Uncompress(((IArchiverCompressedXml)other.Archiver).GetArchiverConfigXmlCompressed()));
                }
            }
            finally
            {
                other.Disconnect();
                server.Disconnect();
                if (!host.HasExited)
                    host.Kill();
            }
        }
    }

    /// <summary>Adds a level as the dialog's "add data store" choice does and selects its node: its page opens.</summary>
    static Control AddAndOpen(ibagn dialog, string add)
    {
        string name = (string)Call(dialog, add);
        Call(dialog, "BuildTree");
        return Open(dialog, Nodes(dialog).First(n => n.Text == name));
    }

    static System.Collections.Generic.IEnumerable<Crownwood.DotNetMagic.Controls.Node> Nodes(ibagn dialog)
        => Field<Crownwood.DotNetMagic.Controls.TreeControl>(dialog, "tree").Nodes.Cast<Crownwood.DotNetMagic.Controls.Node>();

    static System.Collections.Generic.IEnumerable<string> Texts(Crownwood.DotNetMagic.Controls.NodeCollection nodes)
        => nodes.Cast<Crownwood.DotNetMagic.Controls.Node>().SelectMany(n => new[] { n.Text }.Concat(Texts(n.Nodes)));

    static Control Open(ibagn dialog, Crownwood.DotNetMagic.Controls.Node node)
    {
        Field<Crownwood.DotNetMagic.Controls.TreeControl>(dialog, "tree").SelectedNode = node;
        return Field<Panel>(dialog, "pnlContainer").Controls[0];
    }

    // The data store dialog (the client's data store menu) on the stand-in server: a file level and a data
    // base level are added as its "add data store" choices do; on the data base level's page the level is
    // renamed and set to MySQL, whose connection editor reaches MariaDB through the server (its data base
    // list), a second one is set to PostgreSQL; Apply hands the configuration to the server, which connects
    // to both data bases and keeps it; the archiver status view then shows the levels.
    [Fact]
    public void TwoLevelsAreEditedAndAppliedToTheServer()
    {
        OnDialog((dialog, stored) =>
        {
            var fileLevel = Assert.IsType<cytaRio.Client.Controls.ArchiverConfig.ArchiverLevelCtrl>(AddAndOpen(dialog, "AddStandardLevel"));
            string fileLevelName = Field<TextBox>(fileLevel, "tbRecorderName").Text;
            var page = Assert.IsType<cytaRio.qualelia.PdaServer.DBTimeLevelCtrl>(AddAndOpen(dialog, "AddDbTimeLevel"));
            Field<TextBox>(page, "tbDataStoreName").Text = "Line 1 data base";

            // MariaDB as .ci/databases starts it: the MySQL editor's connection fields, and the data base
            // list it asks the server for when its list opens
            Field<ComboBox>(page, "cbDbTypes").SelectedIndex = Array.IndexOf(ServerUtilities.DatabaseTypes, DBType.MySql);
            var editor = Assert.IsType<ibahb>(Field<Panel>(page, "pnlDbConfig").Controls[0]);
            var connection = Field<iomdb>(editor, "connectionCtrl");
            connection.ServerAddress = "127.0.0.1";
            connection.Port = 3306;
            connection.UserName = "dbcloud_test";
            connection.Password = "dbcloud_pw";
            connection.DatabaseName = "dbcloud_test";
            Call(connection, "cbDbName_DropDown", connection, EventArgs.Empty);
            Assert.Contains("dbcloud_test", Field<ComboBox>(connection, "cbDbName").Items.Cast<string>());

            // a second data base level on PostgreSQL as .ci/databases starts it, through its editor's fields
            var pgPage = AddAndOpen(dialog, "AddDbTimeLevel");
            Field<ComboBox>(pgPage, "cbDbTypes").SelectedIndex = Array.IndexOf(ServerUtilities.DatabaseTypes, DBType.PostgreSql);
            var pgEditor = Assert.IsType<cytaRio.qualelia.PdaServer.DBPostgreSqlConfigCtrl>(Field<Panel>(pgPage, "pnlDbConfig").Controls[0]);
            var fields = Field<cytaRio.qualelia.PdaServer.DbConnectionFields>(pgEditor, "Conn");
            fields.Server = "127.0.0.1";
            fields.Database = "dbcloud_test";
            fields.User = "dbcloud_test";
            fields.Password = "dbcloud_pw";
            Field<NumericUpDown>(pgEditor, "portBox").Value = 5432;

            // the stand-in answers Apply with its messages: the window listing them is closed
            using (var closer = new Timer { Interval = 100 })
            {
                closer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f is ibaq).ToList()) f.Close(); };
                closer.Start();
                Call(dialog, "ApplyConfiguration", false);
            }

            ArchiverConfiguration held = stored();
            DBLevelConfiguration db = held.DBLevels.Single(l => l.Name == "Line 1 data base");
            Assert.Equal(DBType.MySql, db.DbType);
            Assert.Equal("127.0.0.1", db.DbAddress);
            Assert.Equal("dbcloud_pw", db.DbPassword);
            Assert.Equal(3306, ((DbMysqlConfiguration)db.DbExtra).Port);
            Assert.Contains(held.Levels, l => l.Name == fileLevelName);
            Assert.Contains(held.DBLevels, l => l.DbType == DBType.PostgreSql && l.DbAddress == "127.0.0.1");

            // the archiver status view (the client's Archiver status pane) lists the applied levels as
            // the server reports them while it runs: the data base level at its address, without a licence
            Assert.True(dialog.Server.Start(null));
            using (var status = new ArchiverStatusControl())
            {
                status.Client = dialog.Server;
                var texts = Texts(Field<Crownwood.DotNetMagic.Controls.TreeControl>(status, "tree").Nodes).ToList();
                Assert.Contains(fileLevelName, texts);
                Assert.Contains(texts, t => t.Contains("127.0.0.1") && t.Contains("No data store licence"));
            }
        });
    }

    // An Oracle data base level: the level page opens the Oracle page (ibahc, with 032's connection panel), and its
    // Easy Connect address, port and data base name are stored in the level when the page is left. (The stand-in
    // server has no Oracle data base, so it would refuse to apply the level.)
    [Fact]
    public void OracleLevelStoresItsConnection()
    {
        OnDialog((dialog, stored) =>
        {
            var page = Assert.IsType<cytaRio.qualelia.PdaServer.DBTimeLevelCtrl>(AddAndOpen(dialog, "AddDbTimeLevel"));
            Field<TextBox>(page, "tbDataStoreName").Text = "Oracle level";
            Field<ComboBox>(page, "cbDbTypes").SelectedIndex = Array.IndexOf(ServerUtilities.DatabaseTypes, DBType.Oracle);
            var editor = Assert.IsType<ibahc>(Field<Panel>(page, "pnlDbConfig").Controls[0]);
            var connection = Field<OracleConnectionCtrl>(editor, "connectionCtrl");
            connection.DbOracleAddressHandling = DbOracleAddressHandling.Ez;
            connection.SimpleAddress = "db-host";
            connection.Port = 1522;
            connection.DatabaseName = "ORCL";
            Call(dialog, "ApplyActivePanel");

            DBLevelConfiguration db = Field<ArchiverConfiguration>(dialog, "config").DBLevels.Single(l => l.Name == "Oracle level");
            Assert.Equal(DBType.Oracle, db.DbType);
            Assert.Equal("db-host", db.DbAddress);
            Assert.Equal("ORCL", db.DbName);
            Assert.Equal(1522, ((DbOracleConfiguration)db.DbExtra).Port);
        });
    }

    // The file level's and the MQTT level's pages as the dialog opens them: a file level without flushing
    // keeps its flush interval negated, its Files page stores the base directory; the MQTT client id is
    // stored with letters and digits only.
    [Fact]
    public void FileAndMqttLevelPagesStoreTheirEdits()
    {
        OnDialog((dialog, stored) =>
        {
            var filePage = Assert.IsType<cytaRio.Client.Controls.ArchiverConfig.ArchiverLevelCtrl>(AddAndOpen(dialog, "AddStandardLevel"));
            ArchiverLevelConfiguration level = Field<ArchiverLevelConfiguration>(filePage, "curLevel");
            Field<NumericUpDown>(filePage, "spFlush").Value = 30;
            Field<CheckBox>(filePage, "ckFlush").Checked = false;

            // its Files page: the base directory typed there goes to the level's file settings
            var levelNode = Nodes(dialog).First(n => n.Text == level.Name);
            var files = Assert.IsType<qualelia.Client.Admin.ArchiverLevelFilesCtrl>(Open(dialog, levelNode.Nodes.Cast<Crownwood.DotNetMagic.Controls.Node>().First(n => n.Text == "Files")));
            Assert.Equal(-30, level.FlushInterval);
            Field<TextBox>(files, "tbDir").Text = "/data/line1";

            var mqttPage = Assert.IsType<cytaRio.Configuration.Controls.Devices.MqttTimeLevelCtrl>(AddAndOpen(dialog, "AddMqttLevel"));
            Assert.Equal("/data/line1", level.FileConfig.BaseDirectory);
            MqttLevelConfiguration mqtt = Field<MqttLevelConfiguration>(mqttPage, "cfg");
            Field<TextBox>(mqttPage, "tbIPAddress").Text = "127.0.0.1";
            Field<TextBox>(mqttPage, "tbClientId").Text = "line-1/recorder #2";
            dialog.ApplyActivePanel();
            Assert.Equal("127.0.0.1", mqtt.Settings.BrokerIpAddress);
            Assert.Equal("line1recorder2", mqtt.Settings.ClientId);
        });
    }
    // The QDR (length based) level's page as the dialog opens it: a product file minimum length and a line
    // stop time that are switched off are kept negated; a line stop switched on keeps its minutes.
    [Fact]
    public void QdrLevelPageStoresItsLimits()
    {
        OnDialog((dialog, stored) =>
        {
            var page = Assert.IsType<qualelia.Server.GUI.Config.ArchiverQDRLevelCtrl>(AddAndOpen(dialog, "AddQdrLevel"));
            Field<NumericUpDown>(page, "spProductFileMinLength").Value = 5;
            Field<CheckBox>(page, "ckProductFileMinLength").Checked = false;
            Field<NumericUpDown>(page, "spStopTime").Value = 2;
            dialog.ApplyActivePanel();
            QdrLevelConfiguration qdr = Field<ArchiverConfiguration>(dialog, "config").QdrLevel;
            Assert.Equal(-5f, qdr.ProductFileMinLength);
            Assert.Equal(TimeSpan.FromMinutes(-2), qdr.LineStopTime);
            Field<CheckBox>(page, "ckStopTime").Checked = true;
            dialog.ApplyActivePanel();
            Assert.True(qdr.IsLineStopEnabled);
            Assert.Equal(TimeSpan.FromMinutes(2), qdr.LineStopTime);
        });
    }
}
