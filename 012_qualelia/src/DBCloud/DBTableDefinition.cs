/*
 * Describes database tables and the outcome of checking one against a live schema. TableDefinition
 * holds a named list of ColumnDefinition entries. A check fills a TableCheckResult with a
 * table-level status plus ColumnCheckResult entries, and each of those carries the native type
 * string. IsAllOk and GetErrorSummary turn these into a pass or fail answer and readable text, and
 * BufferSchemaCompatibleWith decides whether two definitions match closely enough by name and
 * column types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace qualelia.DBCloud
{
    [Serializable]
    public class TableCheckResult
    {
        public TableDefinition Definition;

        public DBTableCheckStatus TableStatus;
        public string StatusMessage;

        public List<ColumnCheckResult> Columns;

        public TableCheckResult(TableDefinition def)
        {
            Definition = def;
            TableStatus = DBTableCheckStatus.OK;
            Columns = new List<ColumnCheckResult>();
        }

        /// <summary>
        /// Error results leave Definition and Columns null, and IsAllOk still works because the
        /// non-OK status returns before the column loop.
        /// </summary>
        public TableCheckResult(string error)
        {
            TableStatus = DBTableCheckStatus.UnexpectedError;
            StatusMessage = error;
        }

        public bool IsAllOk(bool bAllowObsolete)
        {
            if (TableStatus != DBTableCheckStatus.OK)
                return false;

            foreach (ColumnCheckResult col in Columns)
                if (col.Status != DBTableCheckStatus.OK && (!bAllowObsolete || col.Status != DBTableCheckStatus.Obsolete))
                    return false;

            return true;
        }

        public String GetErrorSummary()
        {
            // A table-level message takes precedence over column details.
            if (!String.IsNullOrEmpty(StatusMessage))
                return StatusMessage;

            StringBuilder sb = new StringBuilder();
            foreach (ColumnCheckResult col in Columns)
            {
                // Obsolete columns are left out of the summary, and the rest are joined one per
                // line as "name: message".
                if (col.Status == DBTableCheckStatus.OK || col.Status == DBTableCheckStatus.Obsolete)
                    continue;

                if (sb.Length > 0)
                    sb.Append("\r\n");
                sb.Append(col.Definition.Name + ": " + col.StatusMessage);
            }

            return sb.ToString();
        }
    }

    [Serializable]
    public class ColumnCheckResult
    {
        public ColumnDefinition Definition;

        public DBTableCheckStatus Status;
        public string StatusMessage;

        public string NativeDbType;
        
        public ColumnCheckResult(ColumnDefinition def, String dataType, DBTableCheckStatus status, String msg)
        {
            Definition = def;
            Status = status;
            StatusMessage = msg;
            NativeDbType = dataType;
        }

        public override string ToString()
        {
            return String.Format("{0} - {1} ({2})", Status, Definition?.Name, Definition?.DBDataType);
        }
    }

    [Serializable]
    public class TableDefinition : IComparable<TableDefinition>
    {
        public String Name;
        public List<ColumnDefinition> Columns;

        public TableDefinition(String name)
        {
            Name = name;
            Columns = new List<ColumnDefinition>();
        }

        public ColumnDefinition GetColumn(String columnName)
        {
            // Matches by exact, case-sensitive name and returns null when the name is absent, or
            // the first match if names repeat.
            return Columns.FirstOrDefault(c => c.Name == columnName);
        }

        /// <summary>
        /// Base tables have no local-time column, and the time-series subclass overrides this.
        /// </summary>
        public virtual int FindLocalTimeColumnIndex()
        {
            return -1;
        }

        /// <summary>
        /// Orders by name, then by column count, then column by column on the ToString text of
        /// same-named columns. A column that the other table lacks sorts this table after it.
        /// </summary>
        public int CompareTo(TableDefinition other)
        {
            if (other == null)
                return 1;
            int retval = Name.CompareTo(other.Name);
            if (retval != 0)
                return retval;

            retval = Columns.Count - other.Columns.Count;
            if (retval != 0)
                return retval;

            foreach (ColumnDefinition col in Columns)
            {
                ColumnDefinition c = other.GetColumn(col.Name);
                if (c == null)
                    return 1;
                retval = col.ToString().CompareTo(c.ToString());
                if (retval != 0)
                    return retval;
            }

            return 0;
        }

        public virtual bool BufferSchemaCompatibleWith(TableDefinition other, DB db)
        {
            if (other == null)
                return false;

            // Differing names are still accepted when the database reports them as compatible.
            if (Name != other.Name && !db.TableNamesCompatible(Name, other.Name))
                return false;

            if (Columns.Count != other.Columns.Count)
                return false;

            foreach (ColumnDefinition col in Columns)
            {
                ColumnDefinition o = other.GetColumn(col.Name);
                if (o == null)
                    return false;
                // Only the mapped DataType is compared, so the native DBDataType string and IsKey
                // may differ.
                if (col.DataType != o.DataType)
                    return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Class which defines a column
    /// </summary>
    [Serializable]
    public class ColumnDefinition
    {
        public String Name;
        public DBDataType DataType;
        public String DBDataType;
        public bool IsKey;

        public ColumnDefinition()
        {

        }

        public ColumnDefinition(String name, DBDataType dType, String dbDataType)
        {
            Name = name;
            DataType = dType;
            DBDataType = dbDataType;
            IsKey = false;
        }

        public override string ToString()
        {
            return String.Format("{0} ({1} - {2})", Name, DataType, DBDataType);
        }
    }
}
