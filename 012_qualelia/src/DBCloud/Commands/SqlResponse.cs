using System;
using System.Collections.Generic;
using System.Linq;

namespace qualelia.DBCloud.Commands
{
    [Serializable]
    public class SqlResponse
    {
        public bool Connected;

        public bool IsSuccessful { get; set; }
        public string ErrorMessage { get; set; }
        public Exception Exception { get; set; }

        public DateTime Sent { get; set; }
        public float ElapsedMilliseconds { get; set; }



        /// <summary>
        /// Marks the response as failed and keeps the exception. A message that is already set wins
        /// over the exception text. The one exception is the "not executed" resource text, which
        /// gets the exception text appended, e.g. "SQL command not executed: timeout".
        /// </summary>
        internal void WithException(Exception ex)
        {
            IsSuccessful = false;
            if (ErrorMessage == Properties.Resources.SqlCommandNotExecuted)
                ErrorMessage += ": " + ex.Message;
            else
                ErrorMessage = ErrorMessage ?? ex.Message;
            Exception = ex;
        }
    }

    [Serializable]
    public class SqlCommandResponse : SqlResponse
    {
        /// <summary>
        /// Number of rows affected by the SQL command (inserted/updated/deleted rows).
        /// </summary>
        public int AffectedRows { get; set; }
    }

    [Serializable]
    public class SqlQueryResponse : SqlResponse
    {
        /// <summary>
        /// The result column names returned from the last query only.
        /// </summary>
        public string[] ResultColumnNames { get; set; }

        /// <summary>
        /// The first row type array. The length of the query results correspond to this array length.
        /// </summary>
        public Type[] ResultColumnTypes { get; set; }

        /// <summary>
        /// The results returned from the last query only.
        /// </summary>
        public List<object[]> ResultSet { get; set; }

        /// <summary>
        /// True only when the result set exists and both indexes lie inside it, e.g. row 2 needs at
        /// least 3 rows. The row's own length is checked because rows may differ in length.
        /// </summary>
        public bool ResultContainsCell(int row, int col) =>
            ResultSet != null && row >= 0 && col >= 0 && ResultSet.Count > row && ResultSet[row].Length > col;
    }
}
