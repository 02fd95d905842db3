/*
 * MySQL connection settings, with a Port field added to the shared ones. The port is persisted by
 * both XML save paths and read back with a default of 3306. Both connection-string overloads use
 * MySqlConnector's builder with the clamped timeout, and the three-argument overload leaves out
 * the database.
 */
using System.Xml;
using qualelia.DBCloud.DbConfiguration;
using qualelia.Utility;
using System.Data.SqlClient;
using System.Data.Common;
using MySqlConnector;

namespace qualelia.Server.Archiver
{
    public class DbMysqlConfiguration : BaseDbSpecificConfiguration
    {
        /// <summary>
        /// No constructor sets this, so it stays 0 until LoadFromXml or Edit assigns a value.
        /// </summary>
        public int Port;

        public override void SaveToXml(XmlWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "Port", Port);
        }

        public override IDbSpecificConfiguration LoadFromXml(XmlNode levelNode)
        {
            // Defaults to 3306 when the "Port" element is absent.
            Port = XmlHelper.LoadElementInt(levelNode, "Port", 3306);
            return this;
        }

        public override string GetConnectionString(string dbAddress, string dbUser, string dbPassword)
        {
            // Same settings as the four-argument overload but with no Database, for server-level
            // connections.
            return new MySqlConnectionStringBuilder
            {
                ApplicationName = "cytaRio",
                AutoEnlist = false,
                ConnectionTimeout = (uint)ConnectionTimeout,
                Password = dbPassword,
                UserID = dbUser,
                Port = (uint) Port,
                Server=dbAddress
            }.ToString();
        }

        public override string GetConnectionString(string dbAddress, string dbName, string dbUser, string dbPassword)
        {
            return new MySqlConnectionStringBuilder
            {
                ApplicationName = "cytaRio",
                AutoEnlist = false,
                ConnectionTimeout = (uint)ConnectionTimeout,
                Password = dbPassword,
                UserID = dbUser,
                Port = (uint) Port,
                Database=dbName,
                Server=dbAddress
            }.ToString();
        }

        public override XmlElement SaveToXml(XmlDocument pDoc, bool bFull)
        {
            XmlElement eNew = base.SaveToXml(pDoc, bFull);
            XmlHelper.AddElement(eNew, "Port", Port);
            return eNew;
        }

        public override void Edit(BaseDbSpecificConfiguration connectionConfig)
        {
            // An argument of another type is ignored. Only the address, name, credentials and port
            // are copied.
            DbMysqlConfiguration dbMysql = connectionConfig as DbMysqlConfiguration;
            if (dbMysql != null)
            {
                this.DbAddress = dbMysql.DbAddress;
                this.DbName = dbMysql.DbName;
                this.DbUser = dbMysql.DbUser;
                this.DbPassword = dbMysql.DbPassword;
                this.Port = dbMysql.Port;
            }
        }

        public override bool IsSameForArchiver(IDbSpecificConfiguration dbExtra)
        {
            DbMysqlConfiguration dbMysql = dbExtra as DbMysqlConfiguration;
            // Only the port is compared, so two configurations for different hosts still count as
            // the same here.
            return dbMysql != null && Port == dbMysql.Port;
        }

        public override DBType DBType { get; } = DBType.MySql;
    }
}
