using System;
using System.Globalization;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Win32;

/// <summary>
/// Keeps the column layout (order, visibility, width) of a grid view per key for the current user:
/// the stored layout is applied when the handler is made and again on Reload, and the layout the
/// user left is stored on Release (Dispose) and whenever a column is resized. A stored layout of
/// another version is ignored. Rows are made high enough for the most lines a cell shows
/// (multi-line values), again on each Reload or AdjustRowHight.
/// </summary>
public class GridViewLayoutHandler : IDisposable
{
    private const string Root = @"Software\qualelia\IoManager\GridLayouts\";
    private readonly GridView view;
    private readonly int version;
    private bool released;

    public GridViewLayoutHandler(GridView view, string key, int version)
    {
        this.view = view;
        Key = key;
        this.version = version;
        Reload();
        view.ColumnWidthChanged += OnLayoutChanged;
    }

    public string Key { get; }

    /// <summary>Applies the stored layout of the key again, e.g. after the columns were rebuilt.</summary>
    public void Reload()
    {
        RestoreLayout();
        AdjustRowHight();
    }

    /// <summary>Sets the row height to fit the cell with the most text lines.</summary>
    public void AdjustRowHight()
    {
        int lines = 1;
        for (int row = 0; row < view.DataRowCount; row++)
            foreach (GridColumn column in view.Columns)
            {
                if (!column.Visible)
                    continue;
                string text = view.GetRowCellDisplayText(row, column);
                if (!string.IsNullOrEmpty(text))
                    lines = Math.Max(lines, text.Split('\n').Length);
            }
        int lineHeight = System.Windows.Forms.Control.DefaultFont.Height;
        view.RowHeight = lines == 1 ? -1 : lines * lineHeight + 4;
    }

    private void RestoreLayout()
    {
        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Root + Key))
        {
            if (key == null || !(key.GetValue("Version") is int stored) || stored != version)
                return;
            foreach (GridColumn column in view.Columns)
            {
                string name = NameOf(column);
                if (key.GetValue(name) is string text)
                {
                    string[] parts = text.Split(';');
                    if (parts.Length == 3 && int.TryParse(parts[0], out int index) && int.TryParse(parts[2], out int width))
                    {
                        column.Visible = parts[1] == "1";
                        if (column.Visible)
                            column.VisibleIndex = index;
                        column.Width = width;
                    }
                }
            }
        }
    }

    /// <summary>Stores the layout and lets the view go; the handler is not used afterwards.</summary>
    public void ioma()
    {
        if (released)
            return;
        Save();
        view.ColumnWidthChanged -= OnLayoutChanged;
        released = true;
    }

    public void Release()
    {
        ioma();
    }

    public void Dispose()
    {
        ioma();
    }

    private void OnLayoutChanged(object sender, EventArgs e)
    {
        Save();
    }

    private void Save()
    {
        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Root + Key))
        {
            key.SetValue("Version", version, RegistryValueKind.DWord);
            foreach (GridColumn column in view.Columns)
                key.SetValue(NameOf(column), string.Format(CultureInfo.InvariantCulture, "{0};{1};{2}",
                    column.VisibleIndex, column.Visible ? 1 : 0, column.Width));
        }
    }

    private static string NameOf(GridColumn column)
    {
        return string.IsNullOrEmpty(column.Name) ? column.FieldName : column.Name;
    }
}

/// <summary>
/// The layout handler as the diagnose grids name it: ioma is its key, ioma() releases it (in the
/// readable base, since a class cannot hold a method and a property of one name), iomb() reloads.
/// </summary>
public class iombj : GridViewLayoutHandler
{
    public iombj(GridView view, string key, int version) : base(view, key, version)
    {
    }

    public new string ioma => Key;

    public void iomb()
    {
        Reload();
    }
}
