using System.Collections.Generic;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>The columns of a reset grid, with the name and version its saved layout is kept under.</summary>
    public class GridParams
    {
        readonly List<GridColumnParams> columns = new List<GridColumnParams>();

        public string TableName { get; set; } = "";
        public int LayoutVersion { get; set; }

        /// <summary>Starts the table anew (no columns).</summary>
        public void InitTable()
        {
            columns.Clear();
        }

        public void AddGridColumnParams(params GridColumnParams[] added)
        {
            columns.AddRange(added);
        }

        public IList<GridColumnParams> Columns => columns.AsReadOnly();
    }
}
