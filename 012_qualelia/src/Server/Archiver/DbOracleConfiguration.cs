/*
 * Oracle connection settings, with extra fields for port, OS authentication, address handling and
 * SID versus service name. All four are persisted by both XML save paths. Connection strings are
 * built by plain concatenation. AddressHandling decides whether the address and port are wrapped
 * into a full TCP descriptor or the address is used directly as the data source. The credentials
 * part is shared by both address styles.
 */
using System.Threading;
using System.Xml;
using qualelia.DBCloud.DbConfiguration;
using qualelia.Utility;

namespace qualelia.Server.Archiver
{
    public class DbOracleConfiguration : BaseDbSpecificConfiguration
    {
        public override DBType DBType { get; } = DBType.Oracle;

        public int Port;
        public bool UseOsAuthentication;
        public DbOracleAddressHandling AddressHandling;
        public bool UseSid;

        public DbOracleConfiguration()
        { }

        public override IDbSpecificConfiguration LoadFromXml(XmlNode levelNode)
        {
            // The defaults are port 1521, no OS authentication, ServerName handling and service
            // name rather than SID.
            Port = XmlHelper.LoadElementInt(levelNode,
                "Port",
                1521);
            UseOsAuthentication = XmlHelper.LoadElementBool(levelNode,
                "UseOsAuthentication",
                false);
            AddressHandling = (DbOracleAddressHandling)(XmlHelper.LoadElementEnum(levelNode,
                    "AddressHandling",
                    DbOracleAddressHandling.ServerName));
            UseSid = XmlHelper.LoadElementBool(levelNode, "UseSid", false);
            return this;
        }

        public override void SaveToXml(XmlWriter xmlOut)
        {

            XmlHelper.AddElement(xmlOut, "Port", Port);
            XmlHelper.AddElement(xmlOut, "UseOsAuthentication", UseOsAuthentication);
            XmlHelper.AddElementEnum(xmlOut, "AddressHandling", AddressHandling);
            XmlHelper.AddElement(xmlOut, "UseSid", UseSid);
        }

        public override string GetConnectionString(string dbAddress, string dbUser, string dbPassword)
        {
            // Returns null instead of building a connection string without a database name.
            return null;
        }

        public override string GetConnectionString(string dbAddress, string dbName, string dbUser, string dbPassword)
        {
            // The password is placed inside double quotes, so a password that contains a quote
            // produces an empty string instead of a connection string.
            if (dbPassword.Contains(@""""))
                return string.Empty;

            // With OS authentication the user becomes "/" and no password is sent. Otherwise user
            // "scott" with password "x" gives User Id=scott;Password="x";.
            string connectionString = UseOsAuthentication ? @"User Id=/;" : @"User Id=" + dbUser + @";Password=""" + dbPassword + @""";";
            // Adds the clamped 2..120 timeout, followed by a fixed connection lifetime of 180.
            connectionString += @"Connection Timeout=" + ConnectionTimeout + @";";
            connectionString += @"Connection Lifetime=180;";

            switch (AddressHandling)
            {
                case DbOracleAddressHandling.ServerName:
                    // UseSid selects the SID or SERVICE_NAME key, and dbName supplies its value.
                    // For example, host "db1", port 1521 and name "ORCL" give
                    // ...(HOST=db1)(PORT=1521)))(CONNECT_DATA=(SERVER=DEDICATED)(SERVICE_NAME=ORCL)));.
                    string connectionType = UseSid ? "SID" : "SERVICE_NAME";
                    return
                        $@"Data Source=(DESCRIPTION=(ADDRESS_LIST=(ADDRESS=(PROTOCOL=TCP)(HOST={dbAddress})(PORT={Port})))" +
                        $@"(CONNECT_DATA=(SERVER=DEDICATED)({connectionType}={dbName})));{connectionString}";
                // For both TNS modes the address is passed as the Data Source unchanged, and Port
                // and dbName are not used.
                case DbOracleAddressHandling.TnsName:
                case DbOracleAddressHandling.TnsContent:
                    return @"Data Source=" + dbAddress + @";" + connectionString;
            }

            // Any other AddressHandling value yields an empty string.
            return string.Empty;
        }

        public override XmlElement SaveToXml(XmlDocument pDoc, bool bFull)
        {
            XmlElement eNew = base.SaveToXml(pDoc, bFull);
            XmlHelper.AddElement(eNew, "Port", Port);
            XmlHelper.AddElement(eNew, "UseOsAuthentication", UseOsAuthentication);
            XmlHelper.AddElementEnum(eNew, "AddressHandling", AddressHandling);
            XmlHelper.AddElement(eNew, "UseSid", UseSid);
            return eNew;
        }

        /// <summary>
        /// UseSid is among the copied fields, so the target takes the source's value.
        /// </summary>
        public override void Edit(BaseDbSpecificConfiguration connectionConfig)
        {
            // An argument of another type is ignored, and ConnectionName, the id and the timeout
            // are not copied.
            DbOracleConfiguration dbOracle = connectionConfig as DbOracleConfiguration;
            if (dbOracle != null)
            {
                this.DbUser = dbOracle.DbUser;
                this.DbPassword = dbOracle.DbPassword;
                this.AddressHandling = dbOracle.AddressHandling;
                this.Port = dbOracle.Port;
                this.DbName = dbOracle.DbName;
                this.DbAddress = dbOracle.DbAddress;
                this.UseOsAuthentication = dbOracle.UseOsAuthentication;
                this.UseSid = dbOracle.UseSid;
            }
        }

        public override bool IsSameForArchiver(IDbSpecificConfiguration dbExtra)
        {
            DbOracleConfiguration dbOracleExtra = dbExtra as DbOracleConfiguration;
            // Compares the four Oracle-specific fields only, not the address, name or credentials.
            return dbOracleExtra != null
                   && AddressHandling == dbOracleExtra.AddressHandling
                   && Port == dbOracleExtra.Port
                   && UseOsAuthentication == dbOracleExtra.UseOsAuthentication
                   && UseSid == dbOracleExtra.UseSid;
        }
    }
}
