/*
 * Wraps a SqlModuleDiag snapshot for display, forwarding its counters and timings as read-only
 * properties, while Update swaps in a newer snapshot and reports whether the connection label
 * changed.
 */
using qualelia.IoConfiguration.SqlDatabase;

namespace qualelia.Client.IoManager.SqlDatabase
{
    /// <summary>
    /// A view model class to wrap qualelia.IoConfiguration.SqlDatabase.SqlModuleDiag
    /// </summary>
    internal class SqlModuleDiagVM
    {
        public SqlModuleDiagVM(SqlModuleDiag diag)
        {
            this.diag = diag;
        }

        /// <summary>
        /// Returns true when either the connection id or its name differs from the previous
        /// snapshot; changes to counters or timings alone return false.
        /// </summary>
        public bool Update(SqlModuleDiag diag)
        {
            string oldName = DbConnName;
            this.diag = diag;
            return oldName != DbConnName;
        }

        public int ConnectionIndex => diag.ConnectionConfigId;

        public string Name => diag.Name;

        /// <summary>
        /// For example, id 3 and name "Main" give "3: Main".
        /// </summary>
        public string DbConnName => string.Format("{0}: {1}", diag.ConnectionConfigId, diag.DbConnName);

        public uint StatementsErrors => diag.StatementsErrors;

        public uint StatementsSent => diag.StatementsSent;

        public int Rows => diag.Rows;

        public int MaxRows => diag.MaxRows;

        public double ExecTime => diag.ExecTime;

        public double ExecTimeAvg => diag.ExecTimeAvg;

        public double ExecTimeMax => diag.ExecTimeMax;

        public double ExecTimeMin => diag.ExecTimeMin;

        public bool Connected => diag.Connected;

        public bool LastStatementOk => diag.LastStatementOk;

        /// <summary>
        /// Every property reads through this field, so after Update all values reflect the new
        /// snapshot.
        /// </summary>
        private SqlModuleDiag diag;
    }
}
