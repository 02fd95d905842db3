/*
 * PostgreSQL connection settings, with Port and UseOsAuthentication fields added. Both fields are
 * persisted by both XML save paths and read back with defaults of 5432 and false. Connection
 * strings come from Npgsql's builder. The three-argument overload targets the "postgres" database.
 */
using System.Threading;
using System.Xml;
using qualelia.DBCloud.DbConfiguration;
using qualelia.Utility;
using Npgsql;
using System.Diagnostics.CodeAnalysis;

namespace qualelia.Server.Archiver
{
    public class DbPostgresConfiguration : BaseDbSpecificConfiguration
    {
        public override DBType DBType { get; } = DBType.PostgreSql;
        public bool UseOsAuthentication;
        public int Port;
        public override void SaveToXml(XmlWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "Port", Port);
            XmlHelper.AddElement(xmlOut, "UseOsAuthentication", UseOsAuthentication);
        }

        public override IDbSpecificConfiguration LoadFromXml(XmlNode levelNode)
        {
            // Defaults are port 5432 and password authentication.
            Port = XmlHelper.LoadElementInt(levelNode, "Port", 5432);
            UseOsAuthentication = XmlHelper.LoadElementBool(levelNode, "UseOsAuthentication", false);
            return this;
        }

        public override string GetConnectionString(string dbAddress, string dbUser, string dbPassword)
        {
            // Server-level connections go to the "postgres" database.
            return GetConnectionString(dbAddress, "postgres", dbUser, dbPassword);
        }

        public override string GetConnectionString(string dbAddress, string dbName, string dbUser, string dbPassword)
        {
            // Timeout receives the clamped 2..120 value.
            NpgsqlConnectionStringBuilder connectionStringBuilder = new NpgsqlConnectionStringBuilder
            {
                ApplicationName = "cytaRio",
                Host = dbAddress,
                Port = Port,
                Database = dbName,
                Timeout = ConnectionTimeout
            };
            // With integrated security no username or password is written.
            if (UseOsAuthentication)
                connectionStringBuilder.IntegratedSecurity = true;
            else
            {
                connectionStringBuilder.Username = dbUser;
                connectionStringBuilder.Password = dbPassword;
            }

            return connectionStringBuilder.ToString();
        }

        public override XmlElement SaveToXml(XmlDocument pDoc, bool bFull)
        {
            XmlElement eNew = base.SaveToXml(pDoc, bFull);
            XmlHelper.AddElement(eNew, "Port", Port);
            XmlHelper.AddElement(eNew, "UseOsAuthentication", UseOsAuthentication);
            return eNew;
        }

        public override void Edit(BaseDbSpecificConfiguration connectionConfig)
        {
            // An argument of another type is ignored; ConnectionName, the id and the timeout are
            // not copied.
            DbPostgresConfiguration dbPostgres = connectionConfig as DbPostgresConfiguration;
            if (dbPostgres != null)
            {
                this.DbAddress = dbPostgres.DbAddress;
                this.DbName = dbPostgres.DbName;
                this.DbUser = dbPostgres.DbUser;
                this.DbPassword = dbPostgres.DbPassword;
                this.Port = dbPostgres.Port;
                this.UseOsAuthentication = dbPostgres.UseOsAuthentication;
            }
        }

        public override bool IsSameForArchiver(IDbSpecificConfiguration dbExtra)
        {
            DbPostgresConfiguration dbPostgres = dbExtra as DbPostgresConfiguration;
            // Only port and authentication mode are compared.
            return dbPostgres != null && Port == dbPostgres.Port && UseOsAuthentication == dbPostgres.UseOsAuthentication;
        }
    }
}
