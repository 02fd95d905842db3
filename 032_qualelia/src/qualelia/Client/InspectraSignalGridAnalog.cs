/*
 * Extends an inherited grid control with two behaviours for cells edited with
 * EventsRepositoryItemButtonEdit: a tooltip showing the row signal's description, and a red
 * background when that signal has compilation errors. The constructor wires the tooltip controller
 * and the draw handler before InitComponent. Both handlers map the grid row handle to a data
 * source index and read the InspectraSignalItemObject stored in the SignalItemCollection data
 * source. Dispose detaches the controller and releases it, and the control never reports modified
 * data.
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
    class InspectraSignalGridAnalog : DiagnoseTabPageControlBase
    {
        /// <summary>
        /// Owned by this control. It is created in InitTooltip and released in Dispose.
        /// </summary>
        private ToolTipController toolTipController;

        public InspectraSignalGridAnalog()
        {
            InitTooltip();
            InitCustomDraw();
            InitComponent();
        }

        /// <summary>
        /// Only on explicit disposal, after the base has disposed, the controller is detached from
        /// the main view and then disposed.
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
        /// The grid's main view must already exist here, because the controller is assigned to it
        /// directly.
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
        /// Supplies a tooltip only when the mouse is on the main view, over a data row, in an
        /// events button column, and inside that cell's bounds.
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
            // A negative data source index, for example on a header or group row, gets no tooltip.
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

                            // The tooltip key joins the hit test kind with the row handle, so
                            // moving to another row counts as a new tooltip object while staying
                            // in one cell keeps the same one.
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
        /// Colours events button cells red when the row's signal has compilation errors. All other
        /// cells keep their default appearance.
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


        /// <summary>
        /// Always false, so this control never reports unsaved changes.
        /// </summary>
        public override bool IsDataModified
        {
            get { return false; }
        }
    }
}
