/*
 * Abstract base for per-database connection settings. It holds the shared fields (address,
 * database name, user, password, id, display name, timeout), while each subclass supplies the
 * database-specific parts: connection strings, extra XML fields, copying on edit and the archiver
 * comparison. The XmlDocument save writes a "Connection" element with the shared fields, and
 * overrides append their own elements to it. Loading first runs the subclass's single-node
 * LoadFromXml on the same node and then reads the shared fields. Any element missing from the XML
 * leaves the current value in place, because the current value is passed as the default.
 */
using System;
using System.Xml;
using qualelia.DBCloud.DbConfiguration;
using qualelia.Utility;
using System.Data.SqlClient;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;

namespace qualelia.Server.Archiver
{
    public abstract class BaseDbSpecificConfiguration : IDbSpecificConfiguration
    {
        public BaseDbSpecificConfiguration()
        {
            DbAddress = "";
            DbName = "";
            DbUser = "";
            DbPassword = "";
            // Starts as int.MinValue; LoadFromXml keeps this value when the node has no "id"
            // attribute.
            ConnectionConfigId = int.MinValue;
            connectionTimeout = defaultConnectionTimeout;
        }

        [Obfuscation]
        public byte[] DbTypeImage
        {
            get { return DBTypeExt.GetIcon(DBType); }
        }

        public string DbAddress { get; set; }

        public string DbName { get; set; }

        public string DbUser { get; set; }

        public string DbPassword { get; set; }

        [Obfuscation]
        public int ConnectionConfigId { get; set; }

        public bool Offline;
        private int connectionTimeout;
        private const int minConnectionTimeout = 2;
        private const int maxConnectionTimeout = 120;
        private const int defaultConnectionTimeout = 5;

        /// <summary>
        /// Both accessors clamp to 2..120 seconds, so 0 reads as 2, 300 as 120, and 30 stays 30;
        /// subclasses can pass this value straight to their builders.
        /// </summary>
        public int ConnectionTimeout
        {
            get { return Math.Max(minConnectionTimeout, Math.Min(maxConnectionTimeout, connectionTimeout)); }
            set { connectionTimeout = Math.Max(minConnectionTimeout, Math.Min(maxConnectionTimeout, value)); }
        }

        #region IDbSpecificConfiguration Members

        public abstract void SaveToXml(XmlWriter xmlOut);
        public abstract IDbSpecificConfiguration LoadFromXml(XmlNode levelNode);
        public abstract string GetConnectionString(string dbAddress, string dbName, string dbUser, string dbPassword);
        public abstract string GetConnectionString(string dbAddress, string dbUser, string dbPassword);
        public abstract DBType DBType { get; }
        public virtual XmlElement SaveToXml(XmlDocument pDoc, bool bFull)
        {
            XmlElement eNew = pDoc.CreateElement("Connection");
            XmlHelper.AddElement(eNew, "DbAddress", DbAddress);
            XmlHelper.AddElement(eNew, "DbName", DbName);
            XmlHelper.AddElement(eNew, "DbUser", DbUser);
            // The password is written only through Crypt.Encrypt, under the element name
            // "DbPasswd".
            XmlHelper.AddElement(eNew, "DbPasswd", Crypt.Encrypt(DbPassword));
            XmlHelper.WriteAttribute(eNew, "id", ConnectionConfigId);
            // This goes through the ConnectionName getter, so an unset name is saved as the
            // derived "user@database" text rather than left empty.
            XmlHelper.AddElement(eNew, "ConnectionName", ConnectionName);
            XmlHelper.AddElement(eNew, "ConnectionTimeout", ConnectionTimeout);

            return eNew;
        }

        public virtual void LoadFromXml(XmlNode connNode, int version, bool bFull)
        {
            // Subclass fields are read before the shared ones, both from the same node.
            LoadFromXml(connNode);
            DbAddress = XmlHelper.LoadElementString(connNode, "DbAddress", DbAddress);
            DbName = XmlHelper.LoadElementString(connNode, "DbName", DbName);
            DbUser = XmlHelper.LoadElementString(connNode, "DbUser", DbUser);
            // The fallback is the current password encrypted, so a missing "DbPasswd" element
            // passes through the same Decrypt call as a stored value.
            DbPassword = Crypt.Decrypt(
                XmlHelper.LoadElementString(connNode, "DbPasswd",
                    Crypt.Encrypt(DbPassword)));
            // If decryption yields null or empty, a plain "DbPassword" element is read instead.
            if (String.IsNullOrEmpty(DbPassword))
                DbPassword = XmlHelper.LoadElementString(connNode, "DbPassword", DbPassword);

            ConnectionConfigId = XmlHelper.LoadAttributeInt(connNode, "id", ConnectionConfigId);
            ConnectionName = XmlHelper.LoadElementString(connNode, "ConnectionName", ConnectionName);
            // Goes through the clamping setter, so an out-of-range stored timeout is pulled back
            // into 2..120.
            ConnectionTimeout = XmlHelper.LoadElementInt(connNode, "ConnectionTimeout", ConnectionTimeout);
        }

        #endregion

        public string GetConnectionString()
        {
            return GetConnectionString(DbAddress, DbName, DbUser, DbPassword);
        }

        [Obfuscation]
        public string Text
        {
            get
            {
                // With no server version the text is just the connection name; otherwise the
                // version is appended in parentheses after the name.
                if (String.IsNullOrEmpty(DbServerVersion))
                    return ConnectionName ?? "";
                return ConnectionName + @" (" + DbServerVersion + @")";
            }
        }

        public string DbServerVersion { get; set; }

        string connName = "";
        public string ConnectionName
        {
            // A null or empty stored name falls back to GetDefaultConnectionName, and the setter
            // turns null into "".
            get { return !String.IsNullOrEmpty(connName) ? connName : GetDefaultConnectionName(); }
            set { connName = value ?? ""; }
        }

        public abstract void Edit(BaseDbSpecificConfiguration connectionConfig);

        public string GetDefaultConnectionName()
        {
            // For example, DbUser "app" and DbName "Sales" give "app@Sales"; if both are empty the
            // result is "@".
            return DbUser + @"@" + DbName;
        }
        public abstract bool IsSameForArchiver(IDbSpecificConfiguration dbExtra);
    }
}
