/*
 * Shows live diagnostic state for a fixed table of 240 TwinCAT connections in a banded grid, and
 * edits the driver settings held in a TwinCATXplorerProperties object. OnSet must run first: it
 * stores the properties object and copies it into the check boxes, while OnDiagnose and
 * SaveSettings depend on that stored object. OnDiagnose registers one diagnose request and keeps
 * the returned client address. OnUpdate accepts only results for that address, copies them into
 * the row objects bound to the grid, and repaints. The custom-draw and tooltip handlers then read
 * those row objects to pick colors, cell text and overload tooltips.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors.Repository;
using qualelia.IoConfiguration;
using System.Collections.Generic;
using qualelia;
namespace qualelia.Client.IoManager.TwinCAT
{
	internal partial class TwinCATXplorerInterfaceControl : UserControl, IIODriverProperties, IDiagnoseClient
	{
        private TwinCATXplorerProperties _Props;
        /// <summary>
        /// Client address returned by SetRequests. It stays 0 until a request succeeds, and
        /// OnUpdate drops results carrying any other address.
        /// </summary>
        private int _diagClntAddr;
        /// <summary>
        /// Bound once as the grid's data source and never reallocated, so each update changes these
        /// entries in place.
        /// </summary>
        private TwinCATConnectionInfo[] _ConnectionInfos;
        /// <summary>
        /// Created on the first row-indicator paint and reused for every later one.
        /// </summary>
        private StringFormat _RI_NumStringFormat;

		public TwinCATXplorerInterfaceControl()
		{
			InitializeComponent();

            // With 240 rows, entries past index 239 in a diagnose result are never shown.
            _ConnectionInfos = new TwinCATConnectionInfo[240];
            for (int i = 0; i < _ConnectionInfos.Length; ++i)
                _ConnectionInfos[i] = new TwinCATConnectionInfo();
            _GridControlVariables.DataSource = _ConnectionInfos;

            foreach (GridBand gb in _BandedGridView.Bands)
            {
                // Resource captions hold the literal characters backslash-r-backslash-n; replacing
                // them with a real line break lets band and column captions span two lines.
                gb.Caption = gb.Caption.Replace(@"\r\n", "\r\n");
            }
            foreach (GridColumn gc in _BandedGridView.Columns)
            {
                gc.Caption = gc.Caption.Replace(@"\r\n", "\r\n");
            }
		}

        public void SaveSettings()
        {
            // EnableOutputs is not copied here because its change handler writes it to the
            // properties at once.
            _Props.ClearData		= _CheckBoxClear.Checked;
            _Props.AllowInaccessibleProperties   = _CheckBoxAllowInaccessible.Checked;
			_Props.AllowInaccessibleConstants    = _CheckBoxAllowInaccessibleConstants.Checked;
            _Props.CheckAdbAtStart = _CheckBoxCheckAdbAtStart.Checked;
        }

		public void OnSet( object prop, object sett )
		{
            _Props = prop as TwinCATXplorerProperties;
			
			_CheckBoxClear.Checked               = _Props.ClearData;
            _CheckBoxAllowInaccessible.Checked   = _Props.AllowInaccessibleProperties;
			_CheckBoxAllowInaccessibleConstants.Checked = _Props.AllowInaccessibleConstants;
            _CheckBoxCheckAdbAtStart.Checked = _Props.CheckAdbAtStart;
            // This raises CheckedChanged, but the box now equals the stored value, so the handler
            // shows no warning.
            _CheckBoxEnableOutputs.Checked = _Props.EnableOutputs;
		}

        /// <summary>
        /// Both interface members just forward to the public methods below.
        /// </summary>
        void IDiagnoseClient.SetDiagnoseProvider(qualelia.IDiagnoseProvider provider) => OnDiagnose(provider);
        void IDiagnoseClient.OnDiagnoseResult(string key, int index, object[] values) => OnUpdate(key, index, values);

        public void OnDiagnose(qualelia.IDiagnoseProvider diagProv)
        {
            if (_Props == null || diagProv == null)
                return;

            try
            {
                // If SetRequests throws, the exception is discarded and the previous client
                // address stays in place.
                _diagClntAddr = diagProv.SetRequests(new DiagnoseRequest[] { new DiagnoseRequest() { RequestType = qualelia.DiagnoseRequestType.TwinCATXplorerRequestDiag } }, 250);
            }
            catch (Exception) { }
        }

        public void OnUpdate(string servername, int clientAddr, object[] data)
        {			
            if (_diagClntAddr != clientAddr)
                return;

            // Only a list of CTwinCATXplorerDiag in the first element counts; anything else ends
            // the update.
            List<CTwinCATXplorerDiag> result = data[0] as List<CTwinCATXplorerDiag>;
            if (result == null)
                return;

            // Example: a result of 3 entries updates rows 0 to 2 from it, and rows 3 to 239 get
            // UpdateInfo(null).
            for (int i = 0; i < _ConnectionInfos.Length; ++i)
            {
                if (i < result.Count)
                    _ConnectionInfos[i].UpdateInfo(result[i]);
                else
                    _ConnectionInfos[i].UpdateInfo(null);
            }
            // The bound array object itself does not change, so repainting is enough for the draw
            // handlers to read the new values.
            _BandedGridView.Invalidate();
        }

        private void Button_Click(object sender, EventArgs e)
        {
            IDiagnoseProvider2 diag = (iomjp.ape.iomhb(false) as IDiagnoseProvider2);
            if (diag == null)
                return;
            try
            {
                diag.DoCommand(DiagCommandType.TwinCATXplorerResetCounters, null);
            }
            catch (Exception) { }
        }

        private void GridView_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            GridView gv = sender as GridView;
            // Negative handles are left to the grid's default drawing.
            if (e.RowHandle < 0 || gv == null) return;
            // The default text and image are cleared, the background is drawn, and the zero-based
            // row handle is drawn right-aligned instead, so the first row shows 0.
            e.Info.DisplayText = null;
            e.Info.ImageIndex = -1;
            e.Painter.DrawObject(e.Info);

            if (_RI_NumStringFormat == null)
            {
                _RI_NumStringFormat = new StringFormat();
                _RI_NumStringFormat.Alignment = StringAlignment.Far;
            }

            Rectangle r = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
            e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), r, _RI_NumStringFormat);
            e.Handled = true;
        }

        private void GridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            GridView gv = sender as GridView;
            if (gv == null) return;
            TwinCATConnectionInfo ci = gv.GetRow(e.RowHandle) as TwinCATConnectionInfo;
            if (ci == null) return;

            // Gainsboro means not configured, Red means configured but not connected, Orange means
            // connected and overloaded, and PaleGreen means connected with no overload.
            e.Appearance.BackColor = ci.Configured ? (ci.Connected ? ci.IsOverload ? Color.Orange : Color.PaleGreen : Color.Red) : Color.Gainsboro;
            e.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
            if (ci.Configured)
            {
                if (e.Column == this._ColumnName)
                {
                    e.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                    e.DisplayText = ci.Name;
                }
                else if (e.Column == this._ColumnError)
                    e.DisplayText = ci.NrErrors.ToString();
                else if (e.Column == this._ColumnDataSize)
                    e.DisplayText = ci.DataSize;
                else if (e.Column == this._ColumnUpdate)
                    e.DisplayText = ci.ActUpdateTime.ToString("f1") + " ms";
                else if (e.Column == this._ColumnAct)
                    e.DisplayText = ci.ActCycleTime.ToString("f1") + " ms";
                else if (e.Column == this._ColumnAvg)
                    e.DisplayText = ci.AvgCycleTime.ToString("f1") + " ms";
                else if (e.Column == this._ColumnMin)
                    e.DisplayText = ci.MinCycleTime.ToString("f1") + " ms";
                else if (e.Column == this._ColumnMax)
                    e.DisplayText = ci.MaxCycleTime.ToString("f1") + " ms";
                else if (e.Column == this._ColumnWrites)
                    e.DisplayText = ci.NrWrites.ToString();
                else if (e.Column == this._ColumnLostWrites)
                    e.DisplayText = ci.NrLostWrites.ToString();
            }
            else
            {
                // Unconfigured rows show a question mark in every column.
                e.DisplayText = "?";
            }
        }

        /// <summary>
        /// Row currently under the mouse and its tooltip. The tooltip is rebuilt only when the
        /// pointer moves to another row, so an overload that starts while the pointer stays on the
        /// row does not show until it leaves.
        /// </summary>
        private int _TTRow = -1;
        private ToolTipControlInfo _TTInfo = null;

        private void GridView_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl != _GridControlVariables)
                return;

            GridView gv = _GridControlVariables.GetViewAt(e.ControlMousePosition) as GridView;
            if (gv == null)
                return;

            GridHitInfo hi = gv.CalcHitInfo(e.ControlMousePosition);
            if (hi.InRow)
            {
                if (_TTRow != hi.RowHandle)
                {
                    _TTRow = hi.RowHandle;
                    var ci = gv.GetRow(_TTRow) as TwinCATConnectionInfo;
                    if (ci != null && ci.IsOverload)
                        _TTInfo = new ToolTipControlInfo(hi.HitTest.ToString() + hi.RowHandle.ToString(),
                            iomf.ioma("CodesysAnalyzerOverloadDetected", ci.UpdateTime));
                    else
                        _TTInfo = null;
                }

                // When the pointer is outside a row, e.Info is left as it is and no tooltip is
                // set.
                if (_TTInfo != null)
                    e.Info = _TTInfo;
            }
        }

        private void Button1_Click(object sender, EventArgs e)
        {
            iomjp.ape.iomhy(@"%serverpath%log", @"TwinCATLog.txt");
        }

        private void CheckBoxEnableOutputs_CheckedChanged(object sender, EventArgs e)
        {
            // Only switching from off to on while the stored value is off asks for confirmation;
            // answering No unchecks the box, which runs this handler again and stores false.
            if (_CheckBoxEnableOutputs.Checked && !_Props.EnableOutputs &&
                MessageBox.Show(this, iomf.ioma("TwinCATXplorerOutputsWarning"), _CheckBoxEnableOutputs.Text,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                _CheckBoxEnableOutputs.Checked = false;

            // The value goes to the properties on every change instead of waiting for
            // SaveSettings.
            _Props.EnableOutputs = _CheckBoxEnableOutputs.Checked;
        }
    }
}
