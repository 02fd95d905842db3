/*
 * Picks the database-specific configuration object for each supported server type and builds
 * connection strings through it. CreateExtraConfiguration returns a new instance for SAP HANA, SQL
 * Server, Oracle, PostgreSQL and MySQL, and null for any other type. GetConnectionString passes
 * the address, name, user and password of the level configuration to its DbExtra object.
 */
using qualelia.Server.Archiver;

namespace qualelia.DBCloud
{
    public class DbConfigurationService : IDbLevelConfigurationService
    {
        public IDbSpecificConfiguration CreateExtraConfiguration(DBType dbType)
        {
            IDbSpecificConfiguration configuration = null;
            switch (dbType)
            {
                case DBType.SapHana:
                    configuration = new DbSapHanaConfiguration();
                    break;
                case DBType.MsSqlServer:
                    configuration = new DbMsSqlServerConfiguration();
                    break;
                case DBType.Oracle:
                    configuration = new DbOracleConfiguration();
                    break;
                case DBType.PostgreSql:
                    configuration = new DbPostgresConfiguration();
                    break;
                case DBType.MySql:
                    configuration = new DbMysqlConfiguration();
                    break;
                default:
                    configuration = null;
                    break;
            }
            return configuration;
        }

        public string GetConnectionString(DBLevelConfiguration conf)
        {
            switch (conf.DbType)
            {
                case DBType.SapHana:
                case DBType.MsSqlServer:
                case DBType.Oracle:
                case DBType.MySql:
                case DBType.PostgreSql:
                    // A null from the builder becomes an empty string here, and if DbExtra is null
                    // this line throws.
                    return conf.DbExtra.GetConnectionString(conf.DbAddress, conf.DbName, conf.DbUser, conf.DbPassword) ?? string.Empty;
                case DBType.Csv:
                    // Csv and unknown types return null, which sets them apart from a server type
                    // whose builder produced an empty string.
                    return null;
                default:
                    return null;
            }
        }
    }
}
