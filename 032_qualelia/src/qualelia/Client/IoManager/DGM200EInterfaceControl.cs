/*
 * Shows a grid of link diagnostics with one fixed row per interface slot, up to
 * DGM200ELinkIoModule.MaxNumInterfaces. SetData must store a ConfigStampedCfgDevice before
 * StartShowingPerformance will register anything. StartShowingPerformance registers one
 * link-status request with the diagnose provider and keeps the id it returns. UpdatePerformance
 * accepts only results carrying that id, copies each status into the reused row wrappers and
 * repaints. The cell-draw handler takes colors and text from those wrappers. The file also holds a
 * drawer subclass that formats CurrentValue cells in hex.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client.IoManager.DGM200E;
using qualelia.Controls;
using qualelia.Driver;
using qualelia.IoConfig.Devices;
using qualelia.Logging;


namespace qualelia.Client.IoManager
{
    public partial class DGM200EInterfaceControl : UserControl, IDevicePropertyControl, IPerformanceControl
    {
        private ConfigStampedCfgDevice _ccfg;
        /// <summary>
        /// Id returned by SetRequests; UpdatePerformance compares incoming request ids against it
        /// to drop results meant for other requests.
        /// </summary>
        private int _requestId;
        /// <summary>
        /// The grid is bound to this array once, and its row objects are only updated in place,
        /// never replaced.
        /// </summary>
        private DGM200ELinkDiagInfo[] _linkDiag;
        /// <summary>
        /// Created on the first row-indicator paint and reused for later paints.
        /// </summary>
        private StringFormat _rowSF;


        public DGM200EInterfaceControl()
        {
            InitializeComponent();

            // Every slot starts with a null status, so each row shows as inactive with "?" until
            // data arrives.
            _linkDiag = new DGM200ELinkDiagInfo[DGM200ELinkIoModule.MaxNumInterfaces];
            for (var i = 0; i < _linkDiag.Length; ++i)
                _linkDiag[i] = new DGM200ELinkDiagInfo();

            gridControl1.DataSource = _linkDiag;

            foreach (GridColumn col in gridView1.Columns)
            {
                // A caption may contain the literal characters \r\n; this turns them into a real
                // line break so a header can span two lines.
                col.Caption = col.Caption.Replace("\\r\\n", "\r\n");
            }
        }

        public void Init()
        {
        }

        public void SetData(object sender, object data)
        {
            // Any sender that is not a ConfigStampedCfgDevice leaves this null, and
            // StartShowingPerformance then requests nothing.
            _ccfg = sender as ConfigStampedCfgDevice;
        }

        public void StartShowingPerformance(IDiagnoseProvider diag)
        {
            if (_ccfg == null || diag == null)
                return;

            try
            {
                var req = new DiagnoseRequest[1];
                req[0] = new DiagnoseRequest();
                req[0].RequestType = (DiagnoseRequestType)IRT.DGM200ELinkStatusRequest;
                req[0].Id = int.MaxValue;
                req[0].Offset = 0;
                req[0].Size = 0;

                // Passes 250 with the request. The new id replaces any earlier one, so only
                // results for the latest request are shown. An exception is swallowed and leaves
                // _requestId unchanged.
                _requestId = diag.SetRequests(req, 250);
            }
            catch (Exception)
            {
            }
        }

        public void UpdatePerformance(string devicename, int requestid, object[] requestdata)
        {
            if (_requestId != requestid)
                return;

            // Only an array of DGM200ELinkStatus is accepted; any other payload leaves the rows as
            // they were.
            var diag = requestdata[0] as DGM200ELinkStatus[];
            if (diag == null)
                return;

            // Example with 4 slots and 2 statuses: rows 0 and 1 take the data, rows 2 and 3 are
            // reset to null. Statuses beyond the slot count are dropped.
            for (var i = 0; i < _linkDiag.Length; ++i)
            {
                if (i < diag.Length)
                    _linkDiag[i].UpdateInfo(diag[i]);
                else
                    _linkDiag[i].UpdateInfo(null);
            }

            // The wrappers change in place without notifying the grid, so a repaint is forced
            // here.
            gridView1.Invalidate();
        }

        #region grid

        private void gridView1_CustomDrawRowIndicator(object sender,
            RowIndicatorCustomDrawEventArgs e)
        {
            var view = sender as GridView;
            if (e.RowHandle < 0 || view == null)
                return;

            // Clearing the default text and image makes the painter draw an empty indicator, and
            // the row number is drawn over it.
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;

            e.Painter.DrawObject(e.Info);

            if (_rowSF == null)
            {
                _rowSF = new StringFormat();
                _rowSF.Alignment = StringAlignment.Far;
            }

            // Shifted down 2 pixels and narrowed by 4 so the right-aligned number keeps clear of
            // the edge. The handle is zero-based, so the first row shows "0".
            var r = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4,
                e.Bounds.Height);
            e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), r, _rowSF);

            e.Handled = true;
        }

        private void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            var view = sender as GridView;
            if (view == null)
                return;

            var row = view.GetRow(e.RowHandle) as DGM200ELinkDiagInfo;
            if (row == null)
                return;

            // colors
            e.Appearance.BackColor = Color.Gainsboro;
            // Gray unless the row is active and has NDIS info; then green if the cable is
            // connected, red otherwise.
            if (row.Active)
            {
                if (row.HasNdisInfo)
                {
                    e.Appearance.BackColor = row.CableConnected
                        ? Color.PaleGreen
                        : Color.Red;
                }
                else
                {
                    e.Appearance.BackColor = Color.Gainsboro;
                }
            }
            else
            {
                e.Appearance.BackColor = Color.Gainsboro;
            }

            e.Appearance.TextOptions.HAlignment = HorzAlignment.Center;

            // Inactive rows show "?" in every column, whatever values the wrapper holds.
            if (row.Active)
            {
                // text
                if (e.Column == colNdisName)
                {
                    e.DisplayText = row.NdisName;
                }
                else if (e.Column == colNdisDevName)
                {
                    e.DisplayText = row.NdisDevName;
                }
                else if (e.Column == colNdisStatus)
                {
                    e.DisplayText = row.NdisStatus;
                }
                else if (e.Column == colRecPackets)
                {
                    e.DisplayText = row.RcvOk.ToString();
                }
                else if (e.Column == colSentPackets)
                {
                    e.DisplayText = row.SndOk.ToString();
                }
                else
                {
                    e.DisplayText = "?";
                }
            }
            else
            {
                e.DisplayText = "?";
            }
        }

        #endregion
    }

    // a custom drawer to show 0x1234 values in HEX
    class CustomDrawerIoModuleStatus3 : CustomDrawerIoModuleStatus1
    {
        public CustomDrawerIoModuleStatus3()
        {
            gridView1.CustomDrawCell += gridView1_CustomDrawCellBool;
        }

        private void gridView1_CustomDrawCellBool(object sender, RowCellCustomDrawEventArgs e)
        {
            var view = sender as GridView;
            // Only CurrentValue cells are reformatted; other columns keep the base drawer's
            // output.
            if (e.Column.FieldName != "CurrentValue")
                return;

            var row = view.GetRow(e.RowHandle) as DiagnoseInfo;
            var t = row.CurrentValue;

            // NaN gives an empty cell. The uint cast drops fractions, so 0.7 shows "OK (0)". A
            // value of 26 shows "0x001A" for dtUInt16, "0x0000001A" for dtUInt32 and "0x1A"
            // otherwise.
            if (double.IsNaN(t))
            {
                e.DisplayText = "";
            }
            else if ((uint)t == 0)
            {
                e.DisplayText = @"OK (0)";
            }
            else if (row.DataType == qualelia.DataType.dtUInt32)
            {
                e.DisplayText = $"0x{(uint)t:X8}";
            }
            else if (row.DataType == qualelia.DataType.dtUInt16)
            {
                e.DisplayText = $"0x{(uint)t:X4}";
            }
            else
            {
                e.DisplayText = $"0x{(uint)t:X}";
            }
        }

    }
}

namespace qualelia.Client.IoManager.DGM200E
{
    /// <summary>
    /// Wraps the latest status for one interface slot. A null status makes every property fall back
    /// to inactive, "?" or 0.
    /// </summary>
    class DGM200ELinkDiagInfo
    {
        private DGM200ELinkStatus diag;

        public DGM200ELinkDiagInfo()
        {
        }

        public void UpdateInfo(DGM200ELinkStatus diag)
        {
            this.diag = diag;
        }

        public bool Active => diag?.Active ?? false;
        public bool HasNdisInfo => diag?.NdisStatus != null;
        /// <summary>
        /// True only for NET_CONNECTED. A missing status or missing NDIS info gives false.
        /// </summary>
        public bool CableConnected => diag?.NdisStatus?.NetConnectionStatus == Ndis_net_connection_status.NET_CONNECTED;
        public string NdisName => diag?.NdisStatus?.NetConnectionID ?? "?";
        public string NdisDevName => diag?.NdisStatus?.Description ?? "?";
        public string NdisStatus => diag?.NdisStatus == null ? "?" : diag.NdisStatus.NetConnectionStatus.EnumToString();
        public UInt32 RcvOk => diag?.RecOK ?? 0;
        public UInt32 SndOk => diag?.SndOK ?? 0;
    }
}
