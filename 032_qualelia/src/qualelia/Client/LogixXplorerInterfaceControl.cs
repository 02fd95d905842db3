/*
 * Shows Logix connection diagnostics in a fixed 240-row banded grid, next to three checkboxes
 * bound to a LogixRuntimeConfigData. ObjectToGui must run first, because it stores the config that
 * GuiToObject writes back and that DiagnoseUpdate needs before it sends anything. DiagnoseUpdate
 * posts one summary request and remembers its id. DiagnoseCallback ignores replies carrying any
 * other id and copies the returned list into the row objects, which the draw handlers read
 * directly. Cell drawing colours each row by state, and the tooltip handler adds an overload hint
 * per hovered row.
 */
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraEditors.Repository;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Data;
using System.Collections.Generic;
using System;
using qualelia.IoConfiguration;
using DevExpress.XtraEditors;
using System.Drawing;
using qualelia.Utility;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Client.IoManager.Logix;

namespace qualelia.Client
{
    internal partial class LogixXplorerInterfaceControl : UserControl, IPluginRuntimeInterfaceControl, IPluginUiInterfaceControl
    {
        LogixRuntimeConfigData _config;
        /// <summary>
        /// Id of the most recent request only, so replies to earlier requests are dropped.
        /// </summary>
        int _reqId;
        LogixConnectionInfo[] _connectionInfos;
        StringFormat fmtCenterNear1;
        /// <summary>
        /// -1 matches no row, so the first row hovered always builds its tooltip.
        /// </summary>
        int _lastItemHandle = -1;
        /// <summary>
        /// Tooltip built for _lastItemHandle, reused while the mouse stays on that row.
        /// </summary>
        ToolTipControlInfo _toolTip;

        public LogixXplorerInterfaceControl()
        {
            InitializeComponent();

            // The row count is fixed: entries past index 239 in a reply are never shown.
            _connectionInfos = new LogixConnectionInfo[240];
            for(int a=0;a<_connectionInfos.Length;a++)
            {
                _connectionInfos[a] = new LogixConnectionInfo();
            }
            // Bound once; the callback updates these objects in place, so the array is never
            // replaced.
            gridControl1.DataSource = _connectionInfos;

            // Captions hold the literal characters backslash-r-backslash-n, and these are turned
            // into real line breaks here.
            foreach (GridBand b in bandedGridView1.Bands)
                b.Caption = b.Caption.Replace(@"\r\n", Environment.NewLine);

            foreach (DevExpress.XtraGrid.Columns.GridColumn c in bandedGridView1.Columns)
                c.Caption = c.Caption.Replace(@"\r\n", Environment.NewLine);
        }

        #region IPluginRuntimeInterfaceControl Members

        /// <summary>
        /// Requires _config from an earlier ObjectToGui call.
        /// </summary>
        public void GuiToObject()
        {
            _config.DisablePermanently = ckClear.Checked;
            _config.AllowInaccessibleMembers = ckAllowInaccessible.Checked;
            _config.AllowInaccessibleSymbols = ckAllowInaccessibleSymbols.Checked;
        }

        public void ObjectToGui(object obj, object readOnly)
        {
            // obj must be a LogixRuntimeConfigData; any other type yields null, and the next line
            // then throws.
            _config = obj as LogixRuntimeConfigData;
            ckClear.Checked = _config.DisablePermanently;
            ckAllowInaccessible.Checked = _config.AllowInaccessibleMembers;
            ckAllowInaccessibleSymbols.Checked = _config.AllowInaccessibleSymbols;
        }

        public void DiagnoseUpdate(IDiagnoseProvider source)
        {
            if (_config == null || source == null)
                return;

            // If posting fails, the exception is swallowed and the previous _reqId stays in place.
            try
            {
                DiagnoseRequest[] reqs = new DiagnoseRequest[1];
                reqs[0] = new DiagnoseRequest();
                reqs[0].RequestType = DiagnoseRequestType.LogixConnSummary;
                // The returned id is kept so DiagnoseCallback accepts only the reply to this
                // request.
                _reqId = source.SetRequests(reqs, 250);
            }
            catch (Exception)
            {

            }
        }

        public void DiagnoseCallback(string sender, int reqId, object[] data)
        {
            if (_reqId != reqId) return;
            // The first element must be the connection list; any other payload is ignored.
            List<CLogixConnDiag> state = data[0] as List<CLogixConnDiag>;
            if (state == null) return;

            // For example, a list of 3 fills rows 0 to 2 and clears rows 3 to 239, which then draw
            // grey with "?".
            for (int c = 0; c < _connectionInfos.Length; c++)
            {
                if (c < state.Count)
                    _connectionInfos[c].UpdateInfo(state[c]);
                else
                    _connectionInfos[c].UpdateInfo(null);
            }
            // CustomDrawCell reads the row objects live, so a redraw is enough to show the new
            // values.
            bandedGridView1.Invalidate();   //times may have changed
        }

        private void ResetCounters_Click(object sender, EventArgs e)
        {
            // If no provider is returned, or it lacks IDiagnoseProvider2, the click does nothing.
            IDiagnoseProvider2 diagP = Util.MainApp.GetDiagnoseProvider(false) as IDiagnoseProvider2;
            if (diagP == null)
                return;
            try
            {
                // Errors from the command are swallowed, so the click has no visible effect on
                // failure.
                diagP.DoCommand(DiagCommandType.LogixSummaryReset, null);
            }
            catch (Exception)
            {

            }
        }

        #endregion

        #region IPluginUiInterfaceControl Members

        void bandedGridView1_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            GridView indicatorView = sender as GridView;
            if (e.RowHandle < 0 || indicatorView == null)
                return;

            // Clears the default text and image and draws only the background, so the row number
            // below is not painted twice.
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);

            // Created on first use and then reused; despite its name, the alignment is Far, so the
            // number is right-aligned.
            if(fmtCenterNear1 == null)
            {
                fmtCenterNear1 = new StringFormat();
                fmtCenterNear1.Alignment = StringAlignment.Far;
            }

            // Inset 2 px from the top and 4 px from the right edge.
            Rectangle r = new Rectangle(e.Bounds.Left, e.Bounds.Top+2, e.Bounds.Width - 4, e.Bounds.Height);
            e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), r, fmtCenterNear1);
            // Marks the event handled so the grid skips its own indicator drawing.
            e.Handled = true;
        }

        void bandedGridView1_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            if (view == null)
                return;
            LogixConnectionInfo info = view.GetRow(e.RowHandle) as LogixConnectionInfo;
            if (info == null)
                return;
            // Grey when unconfigured, red when configured but disconnected, orange when connected
            // and overloaded, pale green otherwise.
            e.Appearance.BackColor = info.Configured
                    ? (info.Connected
                        ? (info.IsOverload ? Color.Orange : Color.PaleGreen) 
                        : Color.Red) 
                    : Color.Gainsboro;
            // Centred by default; only the name column switches to left alignment below.
            e.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
            
            // Text is built from the row object rather than the bound value, for example 12.345
            // becomes "12.3 ms"; unconfigured rows show "?" in every column.
            if (info.Configured)
            {
                if (e.Column == colName)
                {
                    e.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                    e.DisplayText = info.Name;
                }
                else if (e.Column == colError)
                    e.DisplayText = info.NrErrors.ToString();
                else if (e.Column == colDataSize)
                    e.DisplayText = info.DataSize;
                else if (e.Column == colUpdate)
                    e.DisplayText = info.ActUpdateTime.ToString("f1") + " ms";
                else if (e.Column == colAct)
                    e.DisplayText = info.ActCycleTime.ToString("f1") + " ms";
                else if (e.Column == colAvg)   
                    e.DisplayText = info.AvgCycleTime.ToString("f1") + " ms";
                else if (e.Column == colMin)
                    e.DisplayText = info.MinCycleTime.ToString("f1") + " ms";
                else if (e.Column == colMax)
                    e.DisplayText = info.MaxCycleTime.ToString("f1") + " ms";
            }
            else
            {
                e.DisplayText = "?";
            }
        }

        private void gridControl1_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // Don't show the hint, when another control is active
            if (e.SelectedControl != gridControl1)
                return;

            GridView view = gridControl1.GetViewAt(e.ControlMousePosition) as GridView;
            if (view == null)
                return;

            GridHitInfo info = view.CalcHitInfo(e.ControlMousePosition);

            if (info.InRow)
            {
                // Rebuilds the tooltip only when the hovered row changes, so the controller keeps
                // getting the same object while the mouse stays on one row.
                if (_lastItemHandle != info.RowHandle)
                {
                    _lastItemHandle = info.RowHandle;
                    LogixConnectionInfo li = view.GetRow(_lastItemHandle) as LogixConnectionInfo;
                    if (li != null && li.IsOverload)
                    {
                        // The id combines the hit-test kind with the row handle, so each row gets
                        // its own tooltip; the text includes that row's UpdateTime.
                        _toolTip = new ToolTipControlInfo(info.HitTest.ToString() + info.RowHandle, Util.GetLocalizedString("CodesysAnalyzerOverloadDetected", li.UpdateTime));
                    }
                    else
                    {
                        _toolTip = null;
                    }
                }

                // Rows without overload leave e.Info unset, so no hint appears.
                if (_toolTip != null)
                    e.Info = _toolTip;
            }
        }

        private void btOpenLogFile_Click(object sender, EventArgs e)
        {
            // Opens LogixLog.txt from the server log path through the main application.
            Util.MainApp.OpenDisplayFile("%serverpath%log", "LogixLog.txt");
        }
        #endregion
    }
}
