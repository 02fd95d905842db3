/*
 * Shows per-connection diagnostics in a banded DevExpress grid and mirrors three configuration
 * flags in checkboxes. iomax takes a configuration object and fills the checkboxes, and iomay
 * writes their states back into that same object. ionl registers a diagnose request with a
 * provider and keeps the returned id. iomac accepts only results carrying that id and loads them
 * into a fixed array of 240 MelsecConnectionInfo wrappers that the grid is bound to. Custom-draw
 * handlers then colour each row and format its cells, and a tooltip handler shows an overload
 * message for the row under the mouse.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Base;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager.Melsec
{
    public partial class MelsecInterfaceControl : UserControl, iomid, iomih
    {
        /// <summary>
        /// Stays null until iomax runs; ionl returns early while it is null, and iomay requires
        /// iomax to have been called first.
        /// </summary>
        private iocajw mMELSECConfigurationData = null;

        /// <summary>
        /// Writes to the object received in iomax, so the checkbox states reach the caller's
        /// configuration directly.
        /// </summary>
        public void iomay()
        {
            mMELSECConfigurationData.ioca = ckClear.Checked;
            mMELSECConfigurationData.iocb = ckAllowInaccessible.Checked;
            
            mMELSECConfigurationData.iocat = ckAllowInaccessibleOperands.Checked;
        }

        /// <summary>
        /// The as-cast gives null for any type other than iocajw, and the following line then
        /// throws NullReferenceException; hardwareSettings is not read.
        /// </summary>
        public void iomax(object configurationData, object hardwareSettings)
        {
            mMELSECConfigurationData = configurationData as iocajw;
            ckClear.Checked = mMELSECConfigurationData.ioca;
            ckAllowInaccessible.Checked = mMELSECConfigurationData.iocb;
            ckAllowInaccessibleOperands.Checked = mMELSECConfigurationData.iocat;
        }


        /// <summary>
        /// Holds one wrapper per grid row and is allocated once; rows are refreshed in place rather
        /// than by rebinding the grid.
        /// </summary>
        MelsecConnectionInfo[] mMelsecData = null;
        
        /// <summary>
        /// Fixed id passed to SetRequests; the id the provider returns is stored in mRequestId and
        /// later compared with contextId in iomac.
        /// </summary>
        private const int requestId = 250;
        private int mRequestId = 0;

        /// <summary>
        /// Registers a single MELSEC-type request; any exception is swallowed, so mRequestId keeps
        /// its previous value.
        /// </summary>
        public void ionl(IDiagnoseProvider provider)
        {
            if (mMELSECConfigurationData == null) return;
            if (provider == null) return;
            try
            {
                DiagnoseRequest[] requests = new DiagnoseRequest[1];
                requests[0] = new DiagnoseRequest();
                requests[0].RequestType = DiagnoseRequestType.MELSEC;
                mRequestId = provider.SetRequests(requests, requestId);
            }
            catch (Exception) { }
        }
        public MelsecInterfaceControl()
        {
            InitializeComponent();
            // The grid always shows 240 rows; rows without a diagnostic entry are drawn as
            // unconfigured.
            this.mMelsecData = new MelsecConnectionInfo[240];
            for (int i = 0; i < this.mMelsecData.Length; i++)
            {
                this.mMelsecData[i] = new MelsecConnectionInfo();
            }
            this.gridControl1.DataSource = mMelsecData;

            // Resource captions hold a literal backslash-r-backslash-n; replacing it with a real
            // line break lets headers wrap within the 40-pixel column panel row.
            foreach(GridBand band in bandedGridView1.Bands)
                band.Caption = band.Caption.Replace(@"\r\n", "\r\n");
            
            foreach(GridColumn col in bandedGridView1.Columns)
                col.Caption = col.Caption.Replace(@"\r\n", "\r\n");

        }
       
        /// <summary>
        /// Returns without change if the context id or the type of parameters[0] does not match.
        /// For example, with 3 entries rows 0 to 2 get data and rows 3 to 239 are reset to null, so
        /// connections that have disappeared show as unconfigured. Entries past 240 are not shown.
        /// </summary>
        public void iomac(string message, int contextId, object[] parameters)
        {
            if (mRequestId != contextId) return;
            List<CMelsecXplorerDiag> d = parameters[0] as List<CMelsecXplorerDiag>;
            if (d == null) return;
            for (int i = 0; i < mMelsecData.Length; i++)
            {
                if (i < d.Count)
                    mMelsecData[i].UpdateInfo(d[i]);
                else
                    mMelsecData[i].UpdateInfo(null);

            }
            // The wrappers raise no change notifications, so an explicit repaint is needed to show
            // the new values.
            bandedGridView1.Invalidate();
        }

        private void btResetCounters_Click(object sender, EventArgs e)
        {
            // Does nothing if the object returned by iomhb(false) is not an IDiagnoseProvider2;
            // exceptions from the command are swallowed.
            IDiagnoseProvider2 pro = iomjp.ape.iomhb(false) as IDiagnoseProvider2;
            if (pro == null) return;
            try
            {
                pro.DoCommand(DiagCommandType.ResetMelsecParsers, null);
            }
            catch (Exception) { }
        }

        StringFormat mDrawStringFormat = null;
        /// <summary>
        /// Replaces the default indicator content with the row handle, drawn right-aligned, so the
        /// first row shows 0. Negative handles keep default drawing, and the StringFormat is
        /// created on first use and then reused.
        /// </summary>
        private void bandedGridView1_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            if (e.RowHandle < 0 || view == null) return;
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);
            if (mDrawStringFormat == null)
            {
                mDrawStringFormat = new StringFormat();
                mDrawStringFormat.Alignment = StringAlignment.Far;
            }
            // Offsets the text 2 pixels down from the top and keeps it 4 pixels from the right
            // edge.
            Rectangle r = new Rectangle(e.Bounds.Left, e.Bounds.Top +
                2, e.Bounds.Width -4, e.Bounds.Height);
            e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), r, mDrawStringFormat);
            e.Handled = true;
        }

        private void bandedGridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            if (view == null) return;
            
            MelsecConnectionInfo mi = view.GetRow(e.RowHandle) as MelsecConnectionInfo;
            if (mi == null) return;

            // Unconfigured rows are gray, configured but unconnected rows red, connected
            // overloaded rows orange, and all other rows pale green.
            e.Appearance.BackColor = !mi.Configured ? Color.Gainsboro :
                (mi.Connected ? (mi.IsOverload ? Color.Orange : Color.PaleGreen) : Color.Red);

            e.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
            if (mi.Configured)
            {
                if (e.Column == this.colName)
                {
                    e.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                    e.DisplayText = mi.Name;
                    return;
                }

                if (e.Column == this.colError)
                {
                    e.DisplayText = mi.NrErrors.ToString();
                    return;
                }
                if (e.Column == this.colDataSize)
                {
                    e.DisplayText = mi.DataSize;
                    return;
                }

                if (e.Column == this.colUpdate)
                {
                    // One decimal place, so 12.34 becomes "12.3 ms".
                    e.DisplayText = mi.ActUpdateTime.ToString("f1") + " ms";
                    return;
                }
                if (e.Column == this.colAct)
                {
                    e.DisplayText = mi.ActCycleTime.ToString("f1") + " ms";
                    return;
                }

                if (e.Column == this.colAvg)
                {
                    e.DisplayText = mi.AvgCycleTime.ToString("f1") + " ms";
                    return;
                }

                if (e.Column == this.colMin)
                {
                    e.DisplayText = mi.MinCycleTime.ToString("f1") + " ms";
                    return;
                }

                if (e.Column == this.colMax)
                {
                    e.DisplayText = mi.MaxCycleTime.ToString("f1") + " ms";
                    return;
                }
            }
            else
                e.DisplayText = "?";
        }

        /// <summary>
        /// Caches the row that mToolTip was built for, so a new ToolTipControlInfo is created only
        /// when the mouse moves to a different row.
        /// </summary>
        int mLastRowHandle = -1;
        ToolTipControlInfo mToolTip = null;

        private void OnGetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl != this.gridControl1) return;
            GridView view = this.gridControl1.GetViewAt(e.ControlMousePosition) as GridView;
            if (view == null) return;
            GridHitInfo hi = view.CalcHitInfo(e.ControlMousePosition);
            if ( hi.InRow)
            {
                if (mLastRowHandle != hi.RowHandle)
                {
                    mLastRowHandle = hi.RowHandle;
                    MelsecConnectionInfo mi = view.GetRow(mLastRowHandle) as MelsecConnectionInfo;
			    
                    if (mi != null && mi.IsOverload)
                    {
                        // Uses the hit-test kind plus the row handle as the object key so the
                        // controller treats each row as its own tooltip target; the text comes
                        // from iomf.ioma with UpdateTime as its argument.
                        mToolTip = new ToolTipControlInfo(hi.HitTest.ToString() + hi.RowHandle.ToString(),
                            iomf.ioma(@"CodesysAnalyzerOverloadDetected", mi.UpdateTime));
                    }
                    else
                        mToolTip = null;

                }
                if (mToolTip != null)
                    e.Info = mToolTip; 
            }

        }

        private void btOpenLogFile_Click(object sender, EventArgs e)
        {
            iomjp.ape.iomhy(@"%serverpath%log", "MELSECLog.txt");
        }
       
    }
    /// <summary>
    /// Wraps one CMelsecXplorerDiag that may be null; null means the slot is unconfigured, and
    /// every property then returns a neutral default.
    /// </summary>
    class MelsecConnectionInfo
    {
        private CMelsecXplorerDiag diag = null;

        public MelsecConnectionInfo()
        {
            
        }
        public void UpdateInfo(CMelsecXplorerDiag diag)
        {
            this.diag = diag;
        }

        public bool Configured { get { return diag != null; } }
        public bool Connected { get { return Configured && diag.Connected; } }
        public string Name { get { return Configured ? diag.Name : "?"; } }
        public int NrErrors { get { return Configured ? diag.NrErrors : 0; } }

        public int UpdateTime { get { return Configured ? diag.UpdateTime : 0; } }
        public float ActUpdateTime { get { return Configured ? diag.ActUpdateTime : 0; } }

        public float ActCycleTime { get { return Configured ? diag.ActCycle : 0; } }
        public float AvgCycleTime { get { return Configured ? diag.AvgCycle : 0; } }
        /// <summary>
        /// A MinCycle still at float.MaxValue is shown as 0.
        /// </summary>
        public float MinCycleTime { get { return Configured && diag.MinCycle < float.MaxValue ? diag.MinCycle : 0; } }
        public float MaxCycleTime { get { return Configured ? diag.MaxCycle : 0; } }
        /// <summary>
        /// For example, UpdateTime 10 with AvgCycle 12.5 gives true, which turns the row orange and
        /// enables the tooltip.
        /// </summary>
        public bool IsOverload { get { return Configured && diag.UpdateTime < diag.AvgCycle; } }
        /// <summary>
        /// For example, DataSize 128 with NrCommands 4 gives "128 (4)".
        /// </summary>
        public string DataSize { get { return Configured ? diag.DataSize.ToString() + " (" + diag.NrCommands.ToString() + ")" : ""; } }

    }

}
