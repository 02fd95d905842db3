using System;

namespace qualelia.IoConfiguration.SqlDatabase
{
    /// <summary>Diagnostics of one SQL module: its database connection, statements sent and their execution times.</summary>
    [Serializable]
    public class SqlModuleDiag
    {
        public string Name { get; set; }
        public int ConnectionConfigId { get; set; }
        public string DbConnName { get; set; }
        /// <summary>Index of the module's database connection (its configuration id).</summary>
        public int ConnectionIndex => ConnectionConfigId;
        /// <summary>The database connection the module writes to, as the server reports it (null: not reported).</summary>
        public SqlConnectionProperties ConnectionProperties { get; set; }
        public bool Connected { get; set; }
        public bool LastStatementOk { get; set; }
        public uint StatementsSent { get; set; }
        public uint StatementsErrors { get; set; }
        public int Rows { get; set; }
        public int MaxRows { get; set; }
        public double ExecTime { get; set; }
        public double ExecTimeAvg { get; set; }
        public double ExecTimeMin { get; set; }
        public double ExecTimeMax { get; set; }
    }
}
