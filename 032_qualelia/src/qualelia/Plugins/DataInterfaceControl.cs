/*
 * Shows per-connection diagnostics for a data interface in a grid. RequestDiagnostics registers
 * one TechnoConnDiag request with the diagnose provider and keeps the index it returns.
 * ProcessDiagnostics takes the answer with that same id and copies the returned list of
 * TechnoConnectionDiag into ConnectionInfo rows, which are the grid's data source. Rows start as
 * 64 placeholders, grow when a longer list arrives, and any row past the list is reset to
 * unconfigured. Displayed text and colours come from the two custom-draw handlers, not from column
 * binding. SetInterface must be called first, or requesting does nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using qualelia.IoConfiguration;
using qualelia.Utility;
using jallaNex;

namespace qualelia.Plugins
{
    public partial class DataInterfaceControl : UserControl, IInterfaceControl, ICleanup
    {
        /// <summary>
        /// Stays null when SetInterface gets an object that is not a DataInterface, which makes
        /// RequestDiagnostics return at once.
        /// </summary>
        private DataInterface _interface;
        /// <summary>
        /// Request index returned by server.SetRequests; ProcessDiagnostics drops any answer whose
        /// requestId differs.
        /// </summary>
        private int _reqIndex;
        /// <summary>
        /// Row i always shows element i of the last diagnostics list; the list only grows, it never
        /// shrinks.
        /// </summary>
        private List<ConnectionInfo> _connections;
        /// <summary>
        /// Right-aligned format for row numbers, created on first indicator paint and reused after
        /// that.
        /// </summary>
        private StringFormat format;

        /// <summary>
        /// Holds the latest TechnoConnectionDiag for one row; a null diag means unconfigured, and
        /// every text property then shows "?".
        /// </summary>
        private class ConnectionInfo
        {
            private TechnoConnectionDiag diag;

            public ConnectionInfo()
            {
            }

            /// <summary>
            /// Returns true only when the values changed, so ProcessDiagnostics can skip repainting
            /// when a poll brings nothing new.
            /// </summary>
            public bool UpdateDiag(TechnoConnectionDiag newDiag)
            {
                if (IsDiagSame(diag, newDiag))
                    return false;

                diag = newDiag;
                return true;
            }

            /// <summary>
            /// Compares field by field rather than by reference, so a fresh object with equal
            /// values counts as unchanged; two nulls are equal, one null is different.
            /// </summary>
            private bool IsDiagSame(TechnoConnectionDiag d1, TechnoConnectionDiag d2)
            {
                if ((d1 == null) != (d2 == null))
                    return false;
                if (d1 == null)
                    return true;


                return (d1.Module == d2.Module &&
                    d1.MessageCounter == d2.MessageCounter &&
                    d1.LastMessageTime == d2.LastMessageTime &&
                    d1.StatusOk == d2.StatusOk &&
                    d1.Status == d2.Status);
            }

            public string Module
            {
                get { return diag?.Module ?? "?"; }
            }
            public string MessageCounter
            {
                // With no diag the ?. yields null and the text falls back to "?".
                get { return diag?.MessageCounter.ToString() ?? "?"; }
            }
            public string LastMessageTime
            {
                get
                {
                    // The value is taken as ticks; zero or less is shown as "?" like an
                    // unconfigured row.
                    if (diag == null || diag.LastMessageTime <= 0)
                        return "?";
                    // Ticks are read as UTC and shown in local time; the date is prepended only
                    // when it is not today.
                    DateTime dt = new DateTime(diag.LastMessageTime, DateTimeKind.Utc).ToLocalTime();
                    if (dt.Date != DateTime.Today)
                        return dt.ToShortDateString() + " " + dt.ToLongTimeString();
                    else
                        return dt.ToLongTimeString();
                }
            }
            public string Status
            {
                get { return diag?.Status ?? "?"; }
            }
            public bool StatusOk
            {
                get { return diag?.StatusOk ?? false; }
            }

            public bool IsConfigured
            {
                get { return diag != null; }
            }
        }

        public DataInterfaceControl()
        {
            InitializeComponent();

            _connections = new List<ConnectionInfo>();
            // Fills a fixed table of 64 grey rows so the grid has content before the first answer
            // arrives.
            for (int i = 0; i < 64; i++)
                _connections.Add(new ConnectionInfo());

            gridControl.DataSource = _connections;
        }

        public void SetInterface(object intf, object autointf)
        {
            _interface = intf as DataInterface;
        }

        public void ResetTooltip()
        {
            //do nothing
        }

        /// <summary>
        /// Sends a single request and keeps its index; any exception is swallowed and leaves the
        /// previous _reqIndex in place.
        /// </summary>
        public void RequestDiagnostics(IDiagnoseProvider server)
        {
            if (_interface == null || server == null)
                return;

            try
            {
                DiagnoseRequest[] requests = new DiagnoseRequest[1];
                requests[0] = new DiagnoseRequest();
                requests[0].RequestType = DiagnoseRequestType.TechnoConnDiag;
                requests[0].Id = _interface.Options.InterfaceType;

                _reqIndex = server.SetRequests(requests, 250);
            }
            catch (System.Exception)
            {
                //ignore
            }
        }

        public void ProcessDiagnostics(string name, int requestId, Object[] values)
        {
            if (_reqIndex != requestId)
                return;

            // Exactly one value is expected, matching the single request sent.
            if (values.Length != 1)
                return;

            bool update = false;
            List<TechnoConnectionDiag> td = values[0] as List<TechnoConnectionDiag>;
            // A null answer or one that is not a list resets every row to unconfigured.
            if (td == null)
            {
                foreach (ConnectionInfo ci in _connections)
                {
                    if (ci.UpdateDiag(null))
                        update = true;
                }
            }
            else
            {
                // Saved so that added rows can be detected after the loop.
                int prevCount = _connections.Count;
                for (int i = 0; i < td.Count; i++)
                {
                    TechnoConnectionDiag diag = td[i];
                    // A row is appended only when the list is longer than the rows present.
                    if (i >= _connections.Count)
                        _connections.Add(new ConnectionInfo());
                    if (_connections[i].UpdateDiag(diag))
                        update = true;
                }
                // Rows past the list end are cleared; e.g. 3 entries and 64 rows update rows 0-2
                // and reset rows 3-63.
                for (int i = td.Count; i < _connections.Count; i++)
                {
                    if (_connections[i].UpdateDiag(null))
                        update = true;
                }

                if (prevCount != _connections.Count)
                {
                    // Reloading the data source repaints the grid, so the extra row invalidation
                    // is skipped.
                    gridControl.RefreshDataSource();
                    update = false; //don't call invalidate
                }
            }

            if (update)
                gridView.InvalidateRows();
        }

        private void OnCustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            GridView gv = sender as GridView;
            // Negative handles, such as the header, keep the default painting.
            if (e.RowHandle < 0 || gv == null)
                return;
            // Clears the default text and image, so the painter draws only the background.
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;

            e.Painter.DrawObject(e.Info);

            //Autorepositioning of row numbers didn't work, got the trick from the web.
            //Now shows the row handle as row number.
            if (format == null)
            {
                format = new StringFormat();
                format.Alignment = System.Drawing.StringAlignment.Far;
            }
            // Insets the text 2 px from the top and 4 px from the right edge.
            Rectangle bounds = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
            // Shows the row handle, which is zero-based, so the first row is numbered 0.
            e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), bounds, format);
            e.Handled = true;
        }

        private void OnCustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            GridView gv = sender as GridView;
            if (gv == null)
                return;
           
            ConnectionInfo ci = gv.GetRow(e.RowHandle) as ConnectionInfo;
            if (ci == null)
                return;

            // Every cell in a row gets the same colour: Gainsboro when unconfigured, PaleGreen
            // when the status is OK, and Red otherwise.
            e.Appearance.BackColor = ci.IsConfigured ? (ci.StatusOk ? System.Drawing.Color.PaleGreen : System.Drawing.Color.Red) : System.Drawing.Color.Gainsboro;

            if(e.Column == colModule)
            {
                // The "?" of an unconfigured row is centred; real text is left-aligned.
                e.Appearance.TextOptions.HAlignment = ci.IsConfigured ? DevExpress.Utils.HorzAlignment.Near : DevExpress.Utils.HorzAlignment.Center;
                e.DisplayText = ci.Module;
            }
            else if (e.Column == colMsgCounter)
            {
                e.DisplayText = ci.MessageCounter;
            }
            else if (e.Column == colLastMsg)
            {
                e.DisplayText = ci.LastMessageTime;
            }
            else if (e.Column == colStatus)
            {
                e.Appearance.TextOptions.HAlignment = ci.IsConfigured ? DevExpress.Utils.HorzAlignment.Near : DevExpress.Utils.HorzAlignment.Center;
                e.DisplayText = ci.Status;
            }
        }
    }
}
