/*
 * SAP HANA connection settings with no extra fields. Both single-node XML hooks do nothing, and
 * the XmlDocument save is not overridden, so only the shared fields are persisted. The connection
 * string is concatenated by hand, with pooling turned off.
 */
using System.Xml;
using qualelia.DBCloud.DbConfiguration;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

namespace qualelia.Server.Archiver
{ 
    public class DbSapHanaConfiguration : BaseDbSpecificConfiguration
    {
        public override void SaveToXml(XmlWriter xmlOut)
        {
        }

        public override DBType DBType { get; }

        public override IDbSpecificConfiguration LoadFromXml(XmlNode levelNode)
        {
            return this;
        }

        public override string GetConnectionString(string dbAddress, string dbUser, string dbPassword)
        {
            // Returns null; only the four-argument overload builds a string.
            return null;
        }

        public override string GetConnectionString(string dbAddress, string dbName, string dbUser, string dbPassword)
        {
            // A null or empty password is replaced by a fixed literal.
            string pwd = !string.IsNullOrEmpty(dbPassword) ? dbPassword : @"password"; 
            // Pooling is turned off and the connection lifetime is 1. The timeout is the clamped
            // 2..120 value.
            string connectionOptions = $@"Connection timeout={ConnectionTimeout};Connection lifetime=1;Pooling=false;";

            // A null or empty name leaves out the Database part.
            if (!string.IsNullOrEmpty(dbName))
                return @"Server=" + dbAddress +
                       @";Database=" + dbName +
                       @";UserName=" + dbUser +
                       @";Password=" + pwd + @";" +
                       connectionOptions;
            else
                return @"Server=" + dbAddress +
                       @";UserName=" + dbUser +
                       @";Password=" + pwd + @";" +
                       connectionOptions;
        }

        public override void Edit(BaseDbSpecificConfiguration connectionConfig)
        {
            // An argument of another type is ignored. Only the address, name and credentials are
            // copied.
            DbSapHanaConfiguration dbMssql = connectionConfig as DbSapHanaConfiguration;
            if (dbMssql != null)
            {
                this.DbAddress = dbMssql.DbAddress;
                this.DbName = dbMssql.DbName;
                this.DbUser = dbMssql.DbUser;
                this.DbPassword = dbMssql.DbPassword;
            }
        }

        public override bool IsSameForArchiver(IDbSpecificConfiguration dbExtra)
        {
            // Any other HANA configuration counts as the same, since there are no HANA-specific
            // fields to compare.
            return dbExtra is DbSapHanaConfiguration;
        }
    }
}
