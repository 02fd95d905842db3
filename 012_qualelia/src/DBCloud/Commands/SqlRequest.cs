/*
 * Serializable description of one SQL statement to run: target database, connection settings, SQL
 * text, named parameters and whether it is a command.
 */
using System;
using System.Collections.Generic;
using qualelia.Server.Archiver;

namespace qualelia.DBCloud.Commands
{
    [Serializable]
    public class SqlRequest
    {
        public SqlRequest()
        {
            commandTimeout = 5;
        }

        public DBType DbType { get; set; }
        public string ConnectionString { get; set; }
        public int ConnectionTimeout { get; set; }

        int commandTimeout;
        public int CommandTimeout
        {
            // Zero, whether never set or set explicitly, reads back as 5, and negative values pass
            // through unchanged.
            get => commandTimeout != 0 ? commandTimeout : 5;
            set => commandTimeout = value;
        }

        public bool IsCommand { get; set; }

        public string SqlContent { get; set; }
        public IDictionary<string, object> Parameters { get; set; }
    }
}
