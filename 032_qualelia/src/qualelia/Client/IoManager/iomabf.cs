/*
 * Shows live diagnostics for up to 240 PVI connections in a banded grid, and copies three option
 * checkboxes to and from a PVIXplorerSettings object. InitControl must run first: it stores the
 * settings, and both TakeOver and ReInitializeDiag need them. ReInitializeDiag registers a
 * diagnose request and keeps its id. UpdateData accepts only replies carrying that id, loads the
 * returned CPVIXplorerDiag list into a fixed array of row wrappers and repaints the grid. The
 * custom-draw handlers then build each cell's text and colour from those wrappers, and the tooltip
 * handler uses the same rows to warn about overload.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using qualelia.IoConfiguration;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;

namespace qualelia.Client.IoManager
{
	#region PVIConnectionInfo properties
	namespace PVI
	{
	/// <summary>
	/// Row object for the grid. Every getter checks Configured first, so a row with no diag returns
	/// placeholders ("?", 0 or an empty string) instead of touching a null reference.
	/// </summary>
	class PVIConnectionInfo
	{
		IoConfiguration.CPVIXplorerDiag diag;
		public PVIConnectionInfo()
		{
		}
		/// <summary>
		/// Passing null puts the row back into the unconfigured state.
		/// </summary>
		public void UpdateInfo(IoConfiguration.CPVIXplorerDiag diag)
		{
			this.diag = diag;
		}

		#region Properties
		public bool Configured
		{
			get { return diag != null; }
		}
		public bool Connected
		{
			get { return Configured && diag.Connected; }
		}

		public string Name
		{
			get
			{
				if (Configured)
					return diag.Name;
				else
					return "?";
			}
		}

		public int NrErrors
		{
			get
			{
				if (Configured)
					return (int)diag.NrErrors;
				else
					return 0;
			}
		}

		public int UpdateTime
		{
			get
			{
				if (Configured)
					return (int)diag.UpdateTime;
				else
					return 0;
			}
		}
		public float ActUpdateTime
		{
			get
			{
				if (Configured)
					return (float)diag.ActUpdateTime;
				else
					return 0f;
			}
		}

		public float ActRespTime
		{
			get
			{
				if (Configured)
					return (float)diag.ActRespTime;
				else
					return 0f;
			}
		}

		public float AvgRespTime
		{
			get
			{
				if (Configured)
					return (float)diag.AvgRespTime;
				else
					return 0f;
			}
		}

		public float MinRespTime
		{
			get
			{
				// Returns 0 when the row is unconfigured, and also when the stored minimum is not
				// below float.MaxValue.
				if (Configured && diag.MinRespTime < float.MaxValue)
					return (float)diag.MinRespTime;
				else
					return 0f;
			}
		}

		public float MaxRespTime
		{
			get
			{
				if (Configured)
					return (float)diag.MaxRespTime;
				else
					return 0f;
			}
		}

		/// <summary>
		/// True when the configured cycle is shorter than the average response. For example,
		/// UpdateTime 10 and AvgRespTime 12.5 count as overload. This drives the orange row colour
		/// and the tooltip.
		/// </summary>
		public bool IsOverload
		{
			get
			{
				return Configured && diag.UpdateTime < diag.AvgRespTime;
			}
		}

		/// <summary>
		/// Data size followed by the command count in brackets; DataSize 512 with NrCommands 8
		/// gives "512 (8)".
		/// </summary>
		public string DataSize
		{
			get
			{
				if (Configured)
					return diag.DataSize.ToString() + " (" + diag.NrCommands.ToString() + ")";
				else
					return "";
			}
		}

		#endregion
	}
	}
	#endregion

	partial class PVIXplorerInterfaceControl : UserControl, IGuiSettingsDataSource, IDiagnoseDataReceiver
	{
		/// <summary>
		/// Null until InitControl runs.
		/// </summary>
		PVIXplorerSettings    settings;

		/// <summary>
		/// Created on the first indicator draw and reused after that.
		/// </summary>
		StringFormat indicatorFormat = null;

		/// <summary>
		/// Fixed 240 rows bound as the grid's data source. The objects are only updated in place
		/// and never replaced, so the binding stays valid.
		/// </summary>
		PVI.PVIConnectionInfo[] connections;

		public PVIXplorerInterfaceControl()
		{
			InitializeComponent();

			connections = new qualelia.Client.IoManager.PVI.PVIConnectionInfo[240];
			for (int i = 0 ; i < connections.Length ; ++i)
			{
				connections[i] = new qualelia.Client.IoManager.PVI.PVIConnectionInfo();
			}

			this.gridControl1.DataSource = connections;

            // replace \r\n with newline
            foreach (GridBand band in bandedGridView1.Bands)
                band.Caption = band.Caption.Replace("\\r\\n", "\r\n");
            foreach (GridColumn column in bandedGridView1.Columns)
                column.Caption = column.Caption.Replace("\\r\\n", "\r\n");
		}
	

		#region IGuiSettingsDataSource Members

		public void TakeOver()
		{
			settings.ClearData = ckClear.Checked;
			settings.AllowInaccessible = ckAllowInaccessible.Checked;
			settings.AllowInaccessibleSymbols = ckAllowInaccessibleSymbols.Checked;
		}

		public void InitControl(object _settings, object _module)
		{
			settings             = _settings as PVIXplorerSettings;
			ckClear.Checked    = settings.ClearData;
			ckAllowInaccessible.Checked = settings.AllowInaccessible;
			ckAllowInaccessibleSymbols.Checked = settings.AllowInaccessibleSymbols;
		}

		#endregion

		#region Diag update

		/// <summary>
		/// Id returned by SetRequests. UpdateData drops any reply with a different id.
		/// </summary>
		int requestId = 0;

		/// <summary>
		/// Does nothing before InitControl or without a provider. Exceptions are swallowed, so the
		/// previous requestId stays in effect.
		/// </summary>
		public void ReInitializeDiag(qualelia.IDiagnoseProvider diagProv)
		{
			if (settings == null || diagProv == null)
				return;
			try
			{
				qualelia.DiagnoseRequest[] request = new qualelia.DiagnoseRequest[1];
				request[0] = new qualelia.DiagnoseRequest();
				request[0].RequestType = qualelia.DiagnoseRequestType.PVIXplorerDiag;
				requestId = diagProv.SetRequests(request, 250);
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Expects _retvals[0] to be a List&lt;CPVIXplorerDiag&gt;, and diag i fills row i. With 3
		/// diags, rows 0–2 are filled and rows 3–239 are cleared to the grey "?" state. Diags past
		/// index 239 are ignored.
		/// </summary>
		public void UpdateData(string strHost, int _UpdateId, object[] _retvals)
		{
			if (requestId != _UpdateId)
				return;

            List<CPVIXplorerDiag> diags = _retvals[0] as List<CPVIXplorerDiag>;
			if (diags == null)
				return;
			// convert
			for (int i = 0; i < connections.Length; ++i)
			{
				if (i < diags.Count)
					connections[i].UpdateInfo(diags[i]);
				else
					connections[i].UpdateInfo(null);
			}
			// Forces a repaint so CustomDrawCell picks up the new values.
			bandedGridView1.Invalidate();
		}

		/// <summary>
		/// Sends the reset only when the active document implements IDiagnoseProvider2; any
		/// exception is ignored.
		/// </summary>
		private void btResetCounters_Click(object sender, EventArgs e)
		{
			qualelia.IDiagnoseProvider2 prov = IoManagerMain.Instance.GetActiveIocDoc(false) as qualelia.IDiagnoseProvider2;
			if (prov == null)
				return;

			try
			{
				prov.DoCommand(qualelia.DiagCommandType.ResetPVIXplorerCounters, null);
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Draws the row handle as a right-aligned number in the row indicator. Negative handles
		/// keep the default drawing.
		/// </summary>
		private void bandedGridView1_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
		{
			GridView view = sender as GridView;
			if (e.RowHandle < 0 || view == null) return;
			e.Info.DisplayText = null;
			e.Info.ImageIndex = -1;
			e.Painter.DrawObject(e.Info);
			if (indicatorFormat == null)
			{
				indicatorFormat = new StringFormat();
				indicatorFormat.Alignment = StringAlignment.Far;
			}

			// Moves the text 2 px down and keeps it 4 px away from the right edge.
			Rectangle r = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
			e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), r, indicatorFormat);
			e.Handled = true;
		}

		private void bandedGridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			GridView view = sender as GridView;
			if (view == null) return;

			PVI.PVIConnectionInfo conn = view.GetRow(e.RowHandle) as PVI.PVIConnectionInfo;
			if (conn == null)
				return;

			// Colour priority: unconfigured rows are Gainsboro, configured but unconnected rows
			// Red, connected overloaded rows Orange, and all others PaleGreen.
			e.Appearance.BackColor = conn.Configured ?	conn.Connected ? conn.IsOverload ? Color.Orange :  Color.PaleGreen : Color.Red : Color.Gainsboro;
			e.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
			if (conn.Configured)
			{
				if (e.Column == colName)
				{
					e.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
					e.DisplayText = conn.Name;
				}
				else if (e.Column == colError)
					e.DisplayText = conn.NrErrors.ToString();
				else if (e.Column == colDataSize)
					e.DisplayText = conn.DataSize;
				else if (e.Column == colUpdateAct)
					e.DisplayText = conn.ActUpdateTime.ToString("f1") + " ms";
				else if (e.Column == colAct)
					e.DisplayText = conn.ActRespTime.ToString("f1") + " ms";
				else if (e.Column == colAvg)
					e.DisplayText = conn.AvgRespTime.ToString("f1") + " ms";
				else if (e.Column == colMin)
					e.DisplayText = conn.MinRespTime.ToString("f1") + " ms";
				else if (e.Column == colMax)
					e.DisplayText = conn.MaxRespTime.ToString("f1") + " ms";
			}
			else
			{
				// Unconfigured rows show "?" in every column.
				e.DisplayText = "?";
			}
		}

		/// <summary>
		/// Caches the tooltip per row, so it is rebuilt only when the mouse moves to another row.
		/// </summary>
		int          lastToolTipRow = -1;
		ToolTipControlInfo  toolTipInfo = null;

		private void bandedGridView1_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
			if (e.SelectedControl != gridControl1) return;
			GridView view = gridControl1.GetViewAt(e.ControlMousePosition) as GridView;
			if (view == null) return;
			GridHitInfo info = view.CalcHitInfo(e.ControlMousePosition);
			if (info.InRow) {
				if (lastToolTipRow != info.RowHandle)
				{
					lastToolTipRow = info.RowHandle;
					PVI.PVIConnectionInfo ecp = view.GetRow(lastToolTipRow) as PVI.PVIConnectionInfo;
					// Only overloaded rows get a tooltip, and its text is formatted with the row's
					// UpdateTime. Its key combines the hit-test kind with the row handle.
					if (ecp != null && ecp.IsOverload)
						toolTipInfo = new ToolTipControlInfo(info.HitTest.ToString() + info.RowHandle.ToString(), LocalizedStrings.Format("CodesysAnalyzerOverloadDetected", ecp.UpdateTime));
					else
						toolTipInfo = null;
				}
				// When toolTipInfo is null, e.Info is left untouched and no tooltip appears.
				if (toolTipInfo != null)
					e.Info = toolTipInfo;
			}
		}

		#endregion

		#region Button Handlers

		/// <summary>
		/// Passes the folder and file name unchanged to IoManagerMain.OpenServerFile.
		/// </summary>
		private void btOpenLogFile_Click(object sender, EventArgs e)
		{
			IoManagerMain.Instance.OpenServerFile( "%serverpath%log","B&RLog.txt");
		}

		#endregion
	}
}
