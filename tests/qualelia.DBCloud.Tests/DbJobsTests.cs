/*
 * Exercises the database layer against live servers. The tests connect from a configuration built
 * the way the client builds it and run a parameterised query. They check an archive table and
 * repair a missing column through the table-check dialog, find a table given with its database,
 * list databases, and look at the server's error text for a wrong password. Each theory runs once
 * for MariaDB and once for PostgreSQL. The table tests first drop arch_check, so every check
 * begins from a missing table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.DBCloud;
using qualelia.DBCloud.Commands;
using qualelia.DBCloud.GUI;
using qualelia.Server.Archiver;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace qualelia.DBCloud.Tests
{
    // Runs against the MariaDB and PostgreSQL servers that .ci/databases starts on localhost.
    public class DbJobsTests
    {
        /// <summary>
        /// Shared by all tests. Database is also used to qualify the table name and as the name
        /// expected when databases are listed.
        /// </summary>
        const string User = "dbcloud_test", Password = "dbcloud_pw", Database = "dbcloud_test";
        // The configuration as the client's level editor fills it: default port per server type.
        static BaseDbSpecificConfiguration Config(DBType type, string password = Password)
        {
            // The service returns the type-specific configuration, and the casts set the port only
            // for the matching server type.
            var cfg = (BaseDbSpecificConfiguration)new DbConfigurationService().CreateExtraConfiguration(type);
            if (cfg is DbMysqlConfiguration my) my.Port = 3306;
            if (cfg is DbPostgresConfiguration pg) pg.Port = 5432;
            cfg.DbAddress = "localhost";
            cfg.DbName = Database;
            cfg.DbUser = User;
            cfg.DbPassword = password;
            return cfg;
        }

        static DB Connect(BaseDbSpecificConfiguration cfg)
        {
            var db = DB.CreateDB(cfg.DBType);
            // The whole configuration is passed along with the separate values, so type-specific
            // settings such as the port reach the connection.
            db.Connect(cfg.DbAddress, cfg.DbUser, cfg.DbPassword, cfg.DbName, cfg);
            return db;
        }

        /// <summary>
        /// The time column comes from the database object, with a 1 ms timebase. GetDBDataType
        /// supplies both type values for each of the four signals. The name parameter lets the
        /// MySQL test give the table qualified with its database.
        /// </summary>
        static TimeSeriesTableDefinition ArchiveTable(DB db, string name = "arch_check")
        {
            var time = db.CreateTimeColumn();
            var def = new TimeSeriesTableDefinition(name) { TimeColumnName = time.Name, Timebase = TimeSpan.FromMilliseconds(1) };
            def.Columns.Add(time);
            foreach (var sig in new[] { Tuple.Create("sig_a", DataType.dtFloat), Tuple.Create("sig_b", DataType.dtDouble),
                Tuple.Create("sig_c", DataType.dtBool), Tuple.Create("sig_d", DataType.dtString0 + 40) })
            {
                db.GetDBDataType(sig.Item2, out DBDataType dbType, out string sqlType);
                def.Columns.Add(new ColumnDefinition(sig.Item1, dbType, sqlType));
            }
            return def;
        }

        [Theory]
        [InlineData(DBType.MySql)]
        [InlineData(DBType.Postgres)]
        public void ConnectsWithConfigurationAndQueries(DBType type)
        {
            var db = Connect(Config(type));
            Assert.True(db.IsConnected);
            // @a takes 41 from the dictionary, so the single row must hold 42. Convert.ToInt64
            // keeps the comparison independent of the integer type the provider returns.
            var q = db.ExecuteQuery("select @a + 1", new Dictionary<string, object> { { "a", 41 } }, 10, 5);
            Assert.True(q.IsSuccessful, q.ErrorMessage + " " + q.Exception);
            Assert.Equal(42L, Convert.ToInt64(q.ResultSet.Single()[0]));
            Console.WriteLine("{0}: server {1}, select @a + 1 -> {2}", type, db.GetServerVersion(), q.ResultSet[0][0]);
        }

        [Theory]
        [InlineData(DBType.MySql)]
        [InlineData(DBType.Postgres)]
        public void ChecksArchiveTableAndRepairsMissingColumn(DBType type)
        {
            var db = Connect(Config(type));
            Assert.True(db.ExecuteCommand("DROP TABLE IF EXISTS arch_check", new Dictionary<string, object>(), 10).IsSuccessful);

            var missing = db.CheckTable(ArchiveTable(db));
            Assert.Equal(DBTableCheckStatus.Unavailable, missing.TableStatus);
            // CheckTable reports the whole table as Unavailable, and AlterTable creates it. Its
            // out text serves as the assertion message on failure.
            Assert.True(db.AlterTable(missing, out string created), created);

            var drop = db.ExecuteCommand("ALTER TABLE arch_check DROP COLUMN sig_b", new Dictionary<string, object>(), 10);
            Assert.True(drop.IsSuccessful, drop.ErrorMessage);
            var check = db.CheckTable(ArchiveTable(db));
            // With one column dropped, the table status stays OK and only that column is marked
            // Unavailable.
            Assert.True(check.TableStatus == DBTableCheckStatus.OK, check.TableStatus + " " + check.GetErrorSummary() + " | " + string.Join("; ", check.Columns));
            Assert.Equal(DBTableCheckStatus.Unavailable, check.Columns.Single(c => c.Definition.Name == "sig_b").Status);

            // The user confirms the dialog's Fix button, as in the client's table check.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.OfType<TableCheckForm>().FirstOrDefault();
                if (form != null) { timer.Stop(); form.AcceptButton.PerformClick(); }
            };
            timer.Start();
            // The check result is passed by ref, and its result decides the fix. AlterTable then
            // adds the missing column back.
            bool fix = TableCheckForm.ShowTableCheckResults(null, "Table check", ref check);
            timer.Dispose();
            Assert.True(fix);
            Assert.True(db.AlterTable(check, out string changed), changed);

            var again = db.CheckTable(ArchiveTable(db));
            Assert.True(again.IsAllOk(false), again.GetErrorSummary());
            Console.WriteLine("{0}: missing table -> {1} \"{2}\"; dropped sig_b -> {3} \"{4}\"; after fix -> {5}",
                type, missing.TableStatus, created, string.Join(", ", check.Columns.Select(c => c.Definition.Name + ":" + c.Status)), changed, again.TableStatus);
        }

        [Fact]
        public void MySqlFindsTableGivenWithItsDatabase()
        {
            var db = Connect(Config(DBType.MySql));
            Assert.True(db.ExecuteCommand("DROP TABLE IF EXISTS arch_check", new Dictionary<string, object>(), 10).IsSuccessful);
            Assert.True(db.AlterTable(db.CheckTable(ArchiveTable(db)), out string created), created);

            // The same table, named with its database in front, must still check as all OK.
            var check = db.CheckTable(ArchiveTable(db, Database + ".arch_check"));
            Assert.True(check.IsAllOk(false), check.TableStatus + " " + check.GetErrorSummary());
        }

        [Theory]
        [InlineData(DBType.MySql)]
        [InlineData(DBType.Postgres)]
        public void ListsDatabases(DBType type)
        {
            var cfg = Config(type);
            // As the I/O manager asks: a server-level connection string without a database.
            var names = DB.DiscoverDatabases(new DiscoverDatabaseRequest
            {
                DbType = cfg.DBType,
                ConnectionString = cfg.GetConnectionString(cfg.DbAddress, cfg.DbUser, cfg.DbPassword),
                ConnectionTimeout = cfg.ConnectionTimeout
            });
            Console.WriteLine("{0}: {1}", type, string.Join(", ", names));
            string expected = Database;
            if (type == DBType.Postgres)
            {
                // The given query selects pg_database.*, whose first column is the oid from PostgreSQL 12 on.
                var oid = Connect(cfg).ExecuteQuery("select oid from pg_database where datname = @name", new Dictionary<string, object> { { "name", Database } }, 1, 5);
                // For PostgreSQL the expected entry is the oid as a string, not the database name.
                expected = oid.ResultSet.Single()[0].ToString();
            }
            Assert.Contains(expected, names);
        }

        [Theory]
        [InlineData(DBType.MySql, "Access denied for user")]
        [InlineData(DBType.Postgres, "password authentication failed")]
        public void WrongPasswordReportsServerError(DBType type, string text)
        {
            var cfg = Config(type, "wrong");
            var ex = Assert.ThrowsAny<Exception>(() => Connect(cfg));
            Assert.Contains(text, ex.Message);
            // With a wrong password, listing databases returns an empty result instead of
            // throwing. Here the connection string comes from the configuration itself.
            Assert.Empty(DB.DiscoverDatabases(new DiscoverDatabaseRequest { DbType = cfg.DBType, ConnectionString = cfg.GetConnectionString(), ConnectionTimeout = cfg.ConnectionTimeout }));
            Console.WriteLine("{0}: {1}: {2}", type, ex.GetType().Name, ex.Message);
        }
    }
}
