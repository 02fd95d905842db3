/*
 * SQL Server connection settings, whose only extra field is AuthenticationType. That field is
 * written by both XML save paths and read back by LoadFromXml. Connection strings are built with
 * SqlConnectionStringBuilder, and the authentication type decides which credentials go into the
 * string.
 */
using System.Data.SqlClient;
using System.Xml;
using qualelia.DBCloud.DbConfiguration;
using qualelia.Utility;

namespace qualelia.Server.Archiver
{
    public class DbMsSqlServerConfiguration : BaseDbSpecificConfiguration
    {
        public override DBType DBType { get; } = DBType.MsSqlServer;

        public MsSqlServerAuthenticationType AuthenticationType;

        public DbMsSqlServerConfiguration()
        {
            // This is the same default that LoadFromXml uses when the element is absent.
            AuthenticationType = MsSqlServerAuthenticationType.SqlServerAuthentication;
        }

        public override void SaveToXml(XmlWriter xmlOut)
        {
            XmlHelper.AddElementEnum(xmlOut, "AuthenticationType", AuthenticationType);
        }

        public override IDbSpecificConfiguration LoadFromXml(XmlNode levelNode)
        {
            AuthenticationType = (MsSqlServerAuthenticationType)(XmlHelper.LoadElementEnum(levelNode,
                    "AuthenticationType",
                    MsSqlServerAuthenticationType.SqlServerAuthentication));

            return this;
        }

        public override string GetConnectionString(string dbAddress, string dbUser, string dbPassword)
        {
            // Passing null for the name means no InitialCatalog is set.
            return GetConnectionString(dbAddress, null, dbUser, dbPassword);
        }

        public override string GetConnectionString(string dbAddress, string dbName, string dbUser, string dbPassword)
        {
            // Reconnect retries are turned off with ConnectRetryCount 0. ConnectTimeout takes the
            // clamped 2..120 value.
            SqlConnectionStringBuilder builder =
                new SqlConnectionStringBuilder
                {
                    ApplicationIntent = ApplicationIntent.ReadWrite,
                    Enlist = false,
                    ApplicationName = "cytaRio",
                    ConnectRetryCount = 0,
                    ConnectRetryInterval = 1,
                    DataSource = dbAddress,
                    ConnectTimeout = ConnectionTimeout
                };
            // Only null skips the catalog; an empty string still sets an empty InitialCatalog.
            if (dbName != null)
                builder.InitialCatalog = dbName;
            switch (AuthenticationType)
            {
                // Integrated security is used and no user or password is set.
                case MsSqlServerAuthenticationType.WindowsAuthentication:
                    builder.IntegratedSecurity = true;
                    break;
                case MsSqlServerAuthenticationType.AzureAuthentication:
                    // The Azure server suffix is appended to the address, so "myserver" becomes
                    // "myserver.database.windows.net". Only the user id is set and no password.
                    builder.DataSource = dbAddress + ".database.windows.net";
                    builder.UserID = dbUser;
                    break;
                case MsSqlServerAuthenticationType.ActiveDirectoryIntegrated:
                    builder.IntegratedSecurity = true;
                    break;
                // SqlServerAuthentication, and any other value, sends both user id and password.
                default:
                    builder.UserID = dbUser;
                    builder.Password = dbPassword;
                    break;
            }

            return builder.ToString();
        }

        public override XmlElement SaveToXml(XmlDocument pDoc, bool bFull)
        {
            XmlElement eNew = base.SaveToXml(pDoc, bFull);
            XmlHelper.AddElementEnum(eNew, "AuthenticationType", AuthenticationType);
            return eNew;
        }

        public override void Edit(BaseDbSpecificConfiguration connectionConfig)
        {
            // An argument of another type is ignored. ConnectionName, ConnectionConfigId and the
            // timeout are not copied.
            DbMsSqlServerConfiguration msSqlServerConfiguration = connectionConfig as DbMsSqlServerConfiguration;
            if (msSqlServerConfiguration != null)
            {
                this.DbAddress = msSqlServerConfiguration.DbAddress;
                this.DbName = msSqlServerConfiguration.DbName;
                this.DbPassword = msSqlServerConfiguration.DbPassword;
                this.DbUser = msSqlServerConfiguration.DbUser;
                this.AuthenticationType = msSqlServerConfiguration.AuthenticationType;
            }
        }

        public override bool IsSameForArchiver(IDbSpecificConfiguration dbExtra)
        {
            DbMsSqlServerConfiguration msSqlExtra = dbExtra as DbMsSqlServerConfiguration;
            // Only the authentication type is compared, not the address, name or credentials.
            return msSqlExtra != null && AuthenticationType == msSqlExtra.AuthenticationType;
        }
    }
}
