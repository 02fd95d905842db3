/*
 * A WinForms user control that shows diagnostics for up to 64 Sigmatek connections in a read-only
 * grid and edits three Sigmatek options. InitInterface must run first, since options stays null
 * until then and GetRequests does nothing without it. GetRequests registers one
 * connection-diagnose request with a provider and keeps the returned id. ReceiveResult accepts
 * only results carrying that id, copies each diagnosis into the fixed row objects bound to the
 * grid, and repaints. The draw handlers and the tooltip handler then read those row objects, and
 * ApplyInterface writes the checkbox states back into the same options object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;

namespace qualelia.Client.IoManager.Gui
{
    using qualelia.Client.IoManager.Sigmatek;

    partial class SigmatekInterfaceControl : UserControl, ISettingsProvider, IDiagnoseReceiver
    {
        /// <summary>
        /// Row handle that the cached tooltip info belongs to; -1 means no row yet, so the first
        /// hovered data row always builds its tooltip info.
        /// </summary>
        private int MouseOverRowHandle = -1;
        SigmatekOptions options;
        /// <summary>
        /// Id returned by SetRequests; ReceiveResult drops results carrying any other id.
        /// </summary>
        int diagRequestId;
        /// <summary>
        /// Fixed set of 64 row objects bound once as the grid's data source; updates change their
        /// contents in place instead of rebinding.
        /// </summary>
        SigmatekConnectionInfo[] infos;
        /// <summary>
        /// Created on the first row indicator draw and reused afterwards.
        /// </summary>
        StringFormat format = null;
        /// <summary>
        /// Tooltip for MouseOverRowHandle; null when that row is not overloaded.
        /// </summary>
        ToolTipControlInfo info;        

        public SigmatekInterfaceControl()
        {
            InitializeComponent();

            infos = new SigmatekConnectionInfo[64];
            for (int i = 0; i < infos.Length; i++)
                infos[i] = new SigmatekConnectionInfo();
            gridControl1.DataSource = infos;

            foreach (GridColumn col in gridView1.Columns)
            {
                // Resource captions hold a literal backslash-r-backslash-n sequence; turning it
                // into a real line break lets headers wrap onto two lines.
                col.Caption = col.Caption.Replace("\\r\\n", "\r\n");
            }

        }

        #region ISettingsProvider Members

        /// <summary>
        /// Writes into the options object taken by InitInterface, so it relies on InitInterface
        /// having run with a SigmatekOptions.
        /// </summary>
        public void ApplyInterface()
        {
            options.ClearPerformanceCounters = ckClear.Checked;
            options.AllowInaccessibleData = ckAllowInaccessible.Checked;
            options.AllowInaccessibleSymbols = ckAllowInaccessibleSymbols.Checked;
        }

        public void InitInterface(object provIm, object opt)
        {
            // provIm is expected to be a SigmatekOptions; its three flags fill the checkboxes.
            options = provIm as SigmatekOptions;
            ckClear.Checked = options.ClearPerformanceCounters;
            ckAllowInaccessible.Checked = options.AllowInaccessibleData;
            ckAllowInaccessibleSymbols.Checked = options.AllowInaccessibleSymbols;            
        }

        #endregion

        #region IDiagnoseReceiver Members

        public void GetRequests(IDiagnoseProvider provider)
        {
            if (options == null || provider == null)
                return;
            try
            {
                // Builds a single connection-diagnose request and keeps the id the provider
                // returns; exceptions are swallowed, leaving the previous id in place.
                DiagnoseRequest[] reqs = new DiagnoseRequest[1];
                reqs[0] = new DiagnoseRequest();
                reqs[0].RequestType = DiagnoseRequestType.SigmatekConnectionDiagnose;
                diagRequestId = provider.SetRequests(reqs, 250);
            }
            catch (Exception)
            {
            }
            return;
        }

        public void ReceiveResult(string deviceName, int reqId, object[] results)
        {
            if (diagRequestId != reqId)
                return; //not for me
            // Only results[0] is read; if it is not a list of CSigmatekConnDiag, nothing changes.
            List<IoConfiguration.CSigmatekConnDiag> diags = results[0] as List<IoConfiguration.CSigmatekConnDiag>;
            if (diags == null)
                return;
            // Diagnoses map to rows by position. With 3 entries, rows 0 to 2 take them and rows 3
            // to 63 are set to null, showing as grey "?" rows; entries past 64 are ignored.
            for (int i = 0; i < infos.Length; i++)
            {
                if (i < diags.Count)
                    infos[i].UpdateInfo(diags[i]);
                else
                    infos[i].UpdateInfo(null);

            }
            // Repaint is forced because the row objects changed in place without notifying the
            // grid.
            gridView1.Invalidate();
        }

        #endregion

        #region UI
        private void btResetCounters_Click(object sender, EventArgs e)
        {
            // No provider or a failing reset command is ignored silently.
            IDiagnoseProvider2 dp = IoManagerClient.Instance.GetDiagnoseProvider(false) as IDiagnoseProvider2;
            if (dp == null)
                return;
            try
            {
                dp.DoCommand(DiagCommandType.ResetDiagnostics, null);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Replaces the default indicator with the row handle number, right-aligned; negative
        /// handles keep the default drawing.
        /// </summary>
        private void gridView1_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            if (e.RowHandle < 0 || view == null)
                return;
            // Clearing text and image makes DrawObject paint only the indicator background. The
            // number is then drawn in a rectangle 2 pixels lower and 4 pixels narrower, keeping it
            // off the right edge.
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);   
            if (format == null)
            {
                format = new StringFormat();
                format.Alignment = StringAlignment.Far;
            }
            Rectangle r = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
            e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), r, format);
            e.Handled = true;        
        }

        private void gridView1_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            if(view == null)
                return;
            SigmatekConnectionInfo info = view.GetRow(e.RowHandle) as SigmatekConnectionInfo;
            if(info == null)
                return;

            // Unconfigured rows are Gainsboro, configured but disconnected rows Red, connected
            // overloaded rows Orange, and other connected rows PaleGreen.
            e.Appearance.BackColor = info.Configured ? (info.Connected ? (info.IsOverload ? Color.Orange : Color.PaleGreen) : Color.Red) : Color.Gainsboro;
            e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            if (info.Configured)
            {
                // Text is chosen by visible column index, not field name, so the order must match
                // the designer's column order. Column moving is disabled there. Times use one
                // decimal: an ActCycleTime of 12.34 shows "12.3 ms".
                switch (e.Column.VisibleIndex)
                {
                    case 0: e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                        e.DisplayText = info.Name; 
                        break;
                    case 1: e.DisplayText = info.Errors.ToString(); break;
                    case 2: e.DisplayText = info.ActUpdateTime.ToString("f1") + " ms"; break;
                    case 3: e.DisplayText = info.ActCycleTime.ToString("f1") + " ms"; break;
                    case 4: e.DisplayText = info.AvgCycleTime.ToString("f1") + " ms"; break;
                    case 5: e.DisplayText = info.MinCycleTime.ToString("f1") + " ms"; break;
                    case 6: e.DisplayText = info.MaxCycleTime.ToString("f1") + " ms"; break;
                    case 7: e.DisplayText = info.DataSize.ToString(); break;            
                    default: break;
                }
            }
            else
                e.DisplayText = "?";            
        }

        
        /// <summary>
        /// Tooltips apply only to grid rows. The info is rebuilt only when the mouse enters a
        /// different row, otherwise the cached one is reused. Its id joins the hit-test name and
        /// row handle, so each row counts as a separate object.
        /// </summary>
        private void toolTipController1_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl != gridControl1)
                return;

            GridView view = gridControl1.GetViewAt(e.ControlMousePosition) as GridView;
            if (view == null)
                return;
            GridHitInfo hi = view.CalcHitInfo(e.ControlMousePosition);
            if (!hi.InRow)
                return;
            if (MouseOverRowHandle != hi.RowHandle)
            {
                MouseOverRowHandle = hi.RowHandle;
                SigmatekConnectionInfo info = view.GetRow(MouseOverRowHandle) as SigmatekConnectionInfo;
                if (info != null && info.IsOverload)
                    this.info = new ToolTipControlInfo(hi.HitTest.ToString() + hi.RowHandle.ToString(), 
					IoManagerText.Get("CodesysAnalyzerOverloadDetected",info.UpdateTime));
                else
                    this.info = null;
            }
            if (this.info != null)
                e.Info = this.info;
            
        }

        #endregion

        private void btOpenLog_Click(object sender, EventArgs e)
        {
            // Opens SigmatekLog.txt from the server's Log folder.
            IoManagerClient.Instance.ShowServerFile(@"%serverpath%Log", "SigmatekLog.txt");
        }

    }
}
