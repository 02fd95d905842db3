using System.Collections.Generic;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Utility;

namespace qualelia.Client
{
    /// <summary>
    /// Keeps the column layout (visibility, order, width) of a grid view in the user profile under
    /// the link name: Initialize (also on creation) applies the saved layout, Release saves the current one.
    /// A layout saved with another version is ignored.
    /// </summary>
    public class GridViewLayoutInfo
    {
        private const string Section = @"GridLayouts";
        private readonly GridView view;
        private readonly int version;

        public GridViewLayoutInfo(GridView view, string linkName, int version, IOManagerData data)
        {
            this.view = view;
            this.version = version;
            LinkName = linkName;
            Initialize();
        }

        public string LinkName { get; }

        public void Initialize()
        {
            string[] parts = Profiler.ReadProfileString(Section, LinkName, "").Split(';');
            if (parts[0] != version.ToString())
                return;
            var columns = new Dictionary<string, GridColumn>();
            foreach (GridColumn column in view.Columns)
                columns[column.Name] = column;
            for (int i = 1; i < parts.Length; i++)
            {
                // name:visible index:width; a visible index below 0 hides the column
                string[] fields = parts[i].Split(':');
                if (fields.Length != 3 || !columns.TryGetValue(fields[0], out GridColumn column)
                    || !int.TryParse(fields[1], out int index) || !int.TryParse(fields[2], out int width))
                    continue;
                column.Visible = index >= 0;
                if (index >= 0)
                    column.VisibleIndex = index;
                column.Width = width;
            }
        }

        public void Release()
        {
            var text = new List<string> { version.ToString() };
            foreach (GridColumn column in view.Columns)
                text.Add(column.Name + ":" + (column.Visible ? column.VisibleIndex : -1) + ":" + column.Width);
            Profiler.WriteProfileString(Section, LinkName, string.Join(";", text));
        }
    }
}
