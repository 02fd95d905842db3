using System.Globalization;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Utility;

/// <summary>
/// Keeps the column widths a user gives a grid view: restores the widths saved under the view's name
/// (profile section "GridColumns") when made, and saves them after each change. Widths saved under
/// another layout version are not restored.
/// </summary>
public class BandedGridViewColumnPositionController
{
    const string Section = "GridColumns";
    readonly GridView view;
    readonly string name;
    readonly int version;

    public BandedGridViewColumnPositionController(GridView view, string name, int version)
    {
        this.view = view;
        this.name = name;
        this.version = version;
        Restore();
        view.ColumnWidthChanged += (sender, e) => Save();
    }

    // Saved as "version;column=width;...".
    void Restore()
    {
        string[] parts = Profiler.ReadProfileString(Section, name, "").Split(';');
        if (parts[0] != version.ToString(CultureInfo.InvariantCulture))
            return;
        for (int i = 1; i < parts.Length; i++)
        {
            string[] pair = parts[i].Split('=');
            int width;
            GridColumn column = pair.Length == 2 ? view.Columns[pair[0]] : null;
            if (column != null && int.TryParse(pair[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out width) && width > 0)
                column.Width = width;
        }
    }

    void Save()
    {
        string text = version.ToString(CultureInfo.InvariantCulture);
        foreach (GridColumn column in view.Columns)
            text += ";" + column.Name + "=" + column.Width.ToString(CultureInfo.InvariantCulture);
        Profiler.WriteProfileString(Section, name, text);
    }
}
