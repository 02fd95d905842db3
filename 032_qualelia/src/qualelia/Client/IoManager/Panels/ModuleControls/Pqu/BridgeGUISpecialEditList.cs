/*
 * Locks and greys out the debounce filter and debounce time cells of PQU signals numbered 8 and
 * above, but only while the list shows a CPQU module opened from a module caller. One predicate
 * drives both grid events: ShowingEditor cancels the in-place editor whenever it returns true, and
 * CustomDrawCell paints those same cells with the control background and marks them handled so
 * their values are not drawn.
 */
using System.Drawing;
using System.ComponentModel;
using qualelia.Client.IoManager.DAL;
using qualelia.IoConfiguration;
using qualelia.NonResources;
using qualelia.Utility;
using cytaRio.Shared.PQU;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace qualelia.Client.IoManager.Panels.ModuleControls.Pqu;

internal class BridgeGUISpecialEditList : BridgeGUIEditList
{
    public BridgeGUISpecialEditList() : base(makeThisTheDefaultTableForTheForm: true)
    {
        base.mL.GridView.ShowingEditor += OnShowingEditor;
        base.mL.GridView.CustomDrawCell += OnCustomDrawCell;
    }

    private void OnShowingEditor(object? sender, CancelEventArgs e)
    {
        GridView? gridView = sender as GridView;
        e.Cancel = bridgeGUISpecialEditList_OKToStartEdit(gridView, gridView.FocusedRowHandle, gridView.FocusedColumn);
    }

    private void OnCustomDrawCell(object? sender, RowCellCustomDrawEventArgs e)
    {
        GridView? gridView = sender as GridView;
        if (bridgeGUISpecialEditList_OKToStartEdit(gridView, e.RowHandle, e.Column))
        {
            // Grows the cell bounds by one pixel on each side, e.g. (10, 20, 50, 16) becomes (9,
            // 19, 52, 18), so the fill reaches one pixel past every edge of the cell.
            Rectangle rect = new Rectangle(e.Bounds.X - 1, e.Bounds.Y - 1, e.Bounds.Width + 2, e.Bounds.Height + 2);
            e.Graphics.FillRectangle(SystemBrushes.Control, rect);
            e.Handled = true;
        }
    }

    /// <summary>
    /// Returns true for a cell that must stay locked; with the right module and caller, signal 7
    /// stays editable and signal 8 is locked.
    /// </summary>
    private bool bridgeGUISpecialEditList_OKToStartEdit(GridView? view, int rowHandle, DevExpress.XtraGrid.Columns.GridColumn? col)
    {
        if (Control == null || Control.IOModuleType != ModuleType.CPQU || mCaller != CurentCallerType.Module)
        {
            return false;
        }

        if (col != null && (col.FieldName == "DebounceFilterAsString" || col.FieldName == "DebounceTime"))
        {
            PQUSignal pQUSignal = view.GetRow(rowHandle) as PQUSignal;
            if (pQUSignal != null && pQUSignal.Id.SignalNr >= 8)
            {
                return true;
            }
        }

        return false;
    }
}
