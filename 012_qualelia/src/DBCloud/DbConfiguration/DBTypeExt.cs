/*
 * Extension methods map each DBType to a tree-image index, a cached PNG icon, a display name and a
 * discovery-support flag, with generic fallbacks for unlisted types; two archiver enums with alias
 * members follow.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;

namespace qualelia.DBCloud.DbConfiguration
{
    public static class DBTypeExt
    {
        /// <summary>
        /// Filled lazily by GetIcon and never cleared, so later calls for a type return the same
        /// byte array instance.
        /// </summary>
        private static readonly Dictionary<DBType, byte[]> cachedIcons = new Dictionary<DBType, byte[]>();

        /// <summary>
        /// Indices into SignalTreeImageList.List.Images; any type not listed here falls back to
        /// 291.
        /// </summary>
        public static int GetImageIndex(this DBType dbType)
        {
            switch (dbType)
            {
                case DBType.MsSqlServer:
                    return 287;
                case DBType.Oracle:
                    return 286;
                case DBType.Postgres:
                    return 289;
                case DBType.SAPHanaDB:
                    return 290;
                case DBType.MySql:
                    return 288;
                default:
                    return 291;
            }
        }

        public static byte[] GetIcon(this DBType dbType)
        {
            // On a miss, the image chosen by GetImageIndex is encoded as PNG and cached; callers
            // share the stored array, so changing it alters later results.
            if (cachedIcons.ContainsKey(dbType))
                return cachedIcons[dbType];
            var imageIndex = dbType.GetImageIndex();
            var image = SignalTreeImageList.List.Images[imageIndex];
            var ms = new MemoryStream();
            image.Save(ms, ImageFormat.Png);
            var result = ms.ToArray();
            cachedIcons[dbType] = result;
            return result;
        }

        /// <summary>
        /// Unknown types yield the generic "DBMS" label.
        /// </summary>
        public static string GetDbmsType(this DBType dbType)
        {
            switch (dbType)
            {
                case DBType.SAPHanaDB:
                    return "SAP Hana";
                case DBType.MsSqlServer:
                    return "SQL Server/Azure SQL";
                case DBType.Oracle:
                    return "Oracle";
                case DBType.Postgres:
                    return "Postgres";
                case DBType.MySql:
                    return "MySQL/MariaDB";
                default:
                    return "DBMS";
            }
        }

        /// <summary>
        /// True only for SQL Server, MySQL and Postgres; Oracle, SAP Hana and any other type return
        /// false.
        /// </summary>
        public static bool SupportsDatabaseDiscovery(this DBType dbType)
        {
            switch (dbType)
            {
                case DBType.MsSqlServer:
                case DBType.MySql:
                case DBType.Postgres:
                    return true;
                default:
                    return false;
            }
        }
    }

    public interface IDbSpecific
    {
        DBType DbType { get; }
    }
}

namespace qualelia.Server.Archiver
{
    /// <summary>
    /// ConnectionString equals TnsContent (2), Tns equals TnsName (0) and Ez equals ServerName (1),
    /// so each alias compares equal to its partner.
    /// </summary>
    public enum DbOracleAddressHandling
    {
        TnsName,
        ServerName,
        TnsContent,
        // the name the client's data base time level page gives the connect descriptor
        ConnectionString = TnsContent,
        // the names of the Oracle connection page: a TNS name, or Easy Connect (server, port, service)
        Tns = TnsName,
        Ez = ServerName
    }

    /// <summary>
    /// Standard has the same value as SqlServerAuthentication (1).
    /// </summary>
    public enum MsSqlServerAuthenticationType
    {
        WindowsAuthentication,
        SqlServerAuthentication,
        AzureAuthentication,
        ActiveDirectoryPassword,
        ActiveDirectoryIntegrated,
        // the name the client's data base time level page gives the user and password login
        Standard = SqlServerAuthentication
    }
}
