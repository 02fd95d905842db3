/*
 * Extends an inherited grid control for digital signals. Cells edited with
 * EventsRepositoryItemButtonEdit show the row signal's description as a tooltip and turn red when
 * the signal has compilation errors. The constructor attaches a tooltip controller and a draw
 * handler before InitComponent. Both handlers convert the grid row handle to a data source index
 * and fetch the InspectraSignalItemObject from the SignalItemCollection data source. Dispose
 * unhooks the controller from the main view and releases it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Resources;

using cytaRio;
using cytaRio.Shared;
using cytaRio.Shared.Gui;
using cytaRio.Shared.Gui.Generic;
using cytaRio.Shared.Inspectra;
using cytaRio.Shared.Gui.Inspectra;
using cytaRio.Shared.Gui.Inspectra.Controls.Grid;
using qualelia.ViewInterfaces;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using qualelia.Client.Core.Client;
using qualelia.Client.Core.Client.Inspectra;
using qualelia.Plugins;


namespace qualelia.Client
{
    class InspectraSignalGridDigital : DiagnoseTabPageControlBase
    {
        /// <summary>
        /// Created in InitTooltip and owned by this control until Dispose.
        /// </summary>
        private ToolTipController toolTipController;

        public InspectraSignalGridDigital()
        {
            InitTooltip();
            InitCustomDraw();
            InitComponent();
        }

        /// <summary>
        /// Base disposal runs first. Then, only when disposing explicitly, the controller is
        /// detached from the view and disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                if (this.gridControl != null && this.gridControl.MainView != null)
                {
                    this.gridControl.MainView.ToolTipController = null;
                }
                if (this.toolTipController != null)
                {
                    this.toolTipController.Dispose();
                }
                this.toolTipController = null;
            }
        }

        /// <summary>
        /// Requires the grid's main view to exist, because the controller is set on it directly.
        /// </summary>
        protected void InitTooltip()
        {
            toolTipController = new ToolTipController();
            this.gridControl.MainView.ToolTipController = toolTipController;
            this.toolTipController.GetActiveObjectInfo += new ToolTipControllerGetActiveObjectInfoEventHandler(grid_GetActiveObjectInfo);
        }

        protected void InitCustomDraw()
        {
            this.gridControl.GridView.CustomDrawCell += new RowCellCustomDrawEventHandler(grid_CustomDrawCell);
        }

        /// <summary>
        /// A tooltip appears only over a data row in an events button column, and only when the hit
        /// point lies inside that cell's bounds.
        /// </summary>
        private void grid_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl != this.gridControl.MainView)
                return;

            ToolTipControlInfo info = null;
            DevExpress.XtraGrid.Views.Grid.GridView view = this.gridControl.MainView.GetViewAt(e.ControlMousePosition) as DevExpress.XtraGrid.Views.Grid.GridView;
            if (view == null)
                return;
            GridHitInfo hitInfo = view.CalcHitInfo(e.ControlMousePosition);
            int rowHandle = hitInfo.RowHandle;
            // Header and group rows give a negative data source index and get no tooltip.
            int rowIndex = view.GetDataSourceRowIndex(rowHandle);
            GridColumn column = hitInfo.Column;

            if (column != null && column.ColumnEdit is EventsRepositoryItemButtonEdit && rowIndex >= 0)
            {
                SignalItemCollection datasourceView = view.DataSource as SignalItemCollection;
                if (datasourceView != null)
                {
                    InspectraSignalItemObject inspectraObj = datasourceView[rowIndex] as InspectraSignalItemObject;
                    if (inspectraObj != null)
                    {
                        Point p = hitInfo.HitPoint;
                        Rectangle rect = ((GridViewInfo)view.GetViewInfo()).GetGridCellInfo(rowHandle, hitInfo.Column).Bounds;

                        if (rect.Contains(p))
                        {

                            // The key combines hit test kind and row handle, so the tooltip is
                            // replaced when the mouse moves to another row.
                            String p2 = hitInfo.HitTest.ToString() + hitInfo.RowHandle.ToString();
                            String desc = inspectraObj.Description;
                            info = new ToolTipControlInfo(p2, desc);
                            e.Info = info;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Paints events button cells red for a signal with compilation errors. Other columns and
        /// error-free signals are left unchanged.
        /// </summary>
        private void grid_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column.ColumnEdit is EventsRepositoryItemButtonEdit)
            {
                DevExpress.XtraGrid.Views.Grid.GridView view = this.gridControl.GridView;
                int rowhandle = e.RowHandle;

                int rowIndex = view.GetDataSourceRowIndex(rowhandle);

                SignalItemCollection datasourceView = view.DataSource as SignalItemCollection;
                if (datasourceView != null)
                {
                    InspectraSignalItemObject inspObj = datasourceView[rowIndex] as InspectraSignalItemObject;
                    if (inspObj != null)
                    {
                        if (inspObj.HasCompilationErrors)
                        {
                            e.Appearance.BackColor = Color.Red;
                        }
                    }
                }
            }
        }
    }
}
