// The generic UDP interface page keeps its grid layout as CachedInterface (ID, init, deinit).
global using CachedInterface = iombj;

using System;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

/// <summary>
/// The grid layout keeper (qualelia.IoConfiguration.GridLayout: the column layout of a grid view saved per key
/// and version) under the names the diagnose grids use (Key, Release, Reload), which also makes the rows high
/// enough for the most lines a cell shows (multi-line values), when made, on each Reload and on AdjustRowHight.
/// </summary>
public class GridViewLayoutHandler : qualelia.IoConfiguration.GridLayout, IDisposable
{
    private readonly GridView view;

    public GridViewLayoutHandler(GridView view, string key, int version)
        : base(view, key, version)
    {
        this.view = view;
        AdjustRowHight();
    }

    public string Key => Tag;

    /// <summary>Applies the stored layout of the key again, e.g. after the columns were rebuilt.</summary>
    public void Reload()
    {
        ReadValues();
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

    /// <summary>Lets the view go (the keeper saved each change); the handler is not used afterwards.</summary>
    public void ioma()
    {
        Dispose();
    }

    public void Release()
    {
        ioma();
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

    // under the generic UDP page's names (CachedInterface): its key, reload, release
    public string ID => Key;

    public void init() => Reload();

    public void deinit() => Release();
}
