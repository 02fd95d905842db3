/*
 * Extends the dummy-row handling of iomwj to every view of a Dig512SignalGrid. When ionf is called
 * with true, it builds that grid. The same editor and draw handlers are attached to each GridView
 * the grid registers and detached when the view is removed. ioqd also accepts CDig512Connector
 * rows, taking the connector's first non-"dummy" signal as its signal.
 */
using qualelia.Utility.Controls.Grid;
using DevExpress.XtraGrid.Views.Base;
using System.ComponentModel;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;

internal class iomwk : iomwj
{
    public iomwk()
    {
    }

    protected override z ionf(bool a)
    {
        // With false the base grid is created unchanged, without the per-view hooks.
        if (!a)
        {
            return base.ionf(a);
        }
        qualelia.Utility.Controls.Grid.Dig512SignalGrid grid = new qualelia.Utility.Controls.Grid.Dig512SignalGrid();
        // Handlers attach per view at registration, so views created later still get the blanking
        // and locking.
        grid.ViewRegistered += new DevExpress.XtraGrid.ViewOperationEventHandler(this.OnViewRegistered);
        grid.ViewRemoved += new DevExpress.XtraGrid.ViewOperationEventHandler(this.OnViewUnregistered);
        return grid;
    }

    private void OnViewRegistered(object sender, DevExpress.XtraGrid.ViewOperationEventArgs e)
    {
        DevExpress.XtraGrid.Views.Grid.GridView view = e.View as DevExpress.XtraGrid.Views.Grid.GridView;
        if (view == null)
        {
            return;
        }
        view.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.ioma);
        view.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.ioma);
    }

    private void OnViewUnregistered(object sender, DevExpress.XtraGrid.ViewOperationEventArgs e)
    {
        DevExpress.XtraGrid.Views.Grid.GridView view = e.View as DevExpress.XtraGrid.Views.Grid.GridView;
        if (view == null)
        {
            return;
        }
        // A new delegate with the same target and method compares equal, so this removes the
        // handler added in OnViewRegistered.
        view.ShowingEditor -= new System.ComponentModel.CancelEventHandler(this.ioma);
        view.CustomDrawCell -= new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.ioma);
    }

    protected override iocasb ioqd(DevExpress.XtraGrid.Views.Grid.GridView view, int rowHandle)
    {
        // A row that is itself a signal wins; only otherwise is it tried as a connector.
        iocasb signal = base.ioqd(view, rowHandle);
        if (signal != null)
        {
            return signal;
        }
        qualelia.IoConfiguration.CDig512Connector connector = view.GetRow(rowHandle) as qualelia.IoConfiguration.CDig512Connector;
        if (connector == null)
        {
            return null;
        }
        // A connector whose signals are all "dummy", or which has none, yields null, so its cells
        // are blanked and locked.
        foreach (iocbao item in connector.GetSignals())
        {
            iocasb connectorSignal = (iocasb)(object)item;
            if (connectorSignal.iokh != "dummy")
            {
                return connectorSignal;
            }
        }
        return null;
    }
}
