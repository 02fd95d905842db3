/*
 * Serializable carrier of the database type, connection string and connection timeout for a
 * discovery request.
 */
using System;
using qualelia.Server.Archiver;

namespace qualelia.DBCloud.Commands
{
    [Serializable]
    public class DiscoverDatabaseRequest
    {
        public DBType DbType { get; set; }
        public string ConnectionString { get; set; }
        public int ConnectionTimeout { get; set; }
    }
}
