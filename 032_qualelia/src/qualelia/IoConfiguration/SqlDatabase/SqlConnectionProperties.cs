using System;

namespace qualelia.IoConfiguration.SqlDatabase
{
    /// <summary>A database connection of the SQL modules as the server reports it: its name.</summary>
    [Serializable]
    public class SqlConnectionProperties
    {
        public string DbConnectionName { get; set; }
    }
}
