using System.Linq;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Utility;

namespace qualelia.Controls
{
    /// <summary>
    /// Keeps the column widths of a grid view in the user's profile under a key (Memento): they are restored when
    /// the persister is made and by Restore, and saved whenever a column's width changes, until Stop. A layout
    /// saved with another version is not restored.
    /// </summary>
    internal class GridColumnLayoutPersister
    {
        private readonly GridView view;
        private readonly int version;

        public GridColumnLayoutPersister(GridView view, string memento, int version)
        {
            this.view = view;
            this.version = version;
            Memento = memento;
            Restore();
            view.ColumnWidthChanged += OnColumnWidthChanged;
        }

        public string Memento { get; }

        private string Entry => "ColumnLayout." + Memento;

        public void Restore()
        {
            string[] parts = Profiler.ReadProfileString("IOManager", Entry, "").Split(';');
            if (parts.Length != view.Columns.Count + 1 || parts[0] != version.ToString())
                return;
            for (int i = 0; i < view.Columns.Count; i++)
                if (int.TryParse(parts[i + 1], out int width) && width > 0)
                    view.Columns[i].Width = width;
        }

        public void Stop()
        {
            view.ColumnWidthChanged -= OnColumnWidthChanged;
        }

        private void OnColumnWidthChanged(object sender, DevExpress.XtraGrid.Views.Base.ColumnEventArgs e)
        {
            string layout = version + ";" + string.Join(";", view.Columns.Cast<GridColumn>().Select(c => c.Width.ToString()));
            Profiler.WriteProfileString("IOManager", Entry, layout);
        }
    }
}
