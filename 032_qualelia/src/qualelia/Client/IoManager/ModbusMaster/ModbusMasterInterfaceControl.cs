/*
 * Lists the Modbus master's connections in a read-only grid, one ModbusMasterConnectionInfo per
 * row. It also exchanges two checkbox settings with a ModbusMasterInterfaceData object.
 * handleStartConfigDataExchange supplies that object and must run before requestInfo does
 * anything. requestInfo sends a ModbusMasterInfo request and stores its number; DataResilt takes
 * the matching reply, resizes the row array if the connection count changed, and refreshes each
 * row. Cell text, colours and row numbers are painted by hand from the bound row objects.
 */
using System;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client.IoManager.ModbusMaster;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;

namespace qualelia.Client.IoManager.ModbusMaster
{
	partial class ModbusMasterInterfaceControl : UserControl, IDealWithConfigData, IModbusMasterDiagnoseData
	{
		#region Fields

		/// <summary>
		/// Rows bound to the grid; the array is replaced whenever a reply reports a different
		/// count.
		/// </summary>
		private ModbusMasterConnectionInfo[] connectionInfos;
		private ModbusMasterInterfaceData data;
		// Use designer

		int requestNr;

		/// <summary>
		/// Created on the first row-indicator paint and reused afterwards for right alignment.
		/// </summary>
		StringFormat sf;

		#endregion Fields

		#region Constructors / Destructors
		public ModbusMasterInterfaceControl()
		{
			InitializeComponent();

			// 64 placeholder rows let the grid show entries before the first reply; each renders
			// as "?" on grey.
			connectionInfos = new ModbusMasterConnectionInfo[64];
			for (int i = 0; i < connectionInfos.Length; i++)
				connectionInfos[i] = new ModbusMasterConnectionInfo();

			gridControl1.DataSource = connectionInfos;

			//Workaround, as gridview does not wrap colum caption at VS CLI
			foreach (GridColumn col in gridView1.Columns)
			{
				// Resource captions hold the literal characters backslash-r-backslash-n; this
				// turns them into a real line break.
				col.Caption = col.Caption.Replace("\\r\\n", "\r\n");
			}
		}

		#endregion Constructors / Destructors

		#region Methods

		public void handleEndConfigDataExchange()
		{
			// Writes the checkbox states back into the object received in
			// handleStartConfigDataExchange, so that must have run first.
			data.ModbusMasterLogEnabled = ckClear.Checked;
			data.ModbusMasterAllowInaccessibleMemory = ckAllowInaccessible.Checked;
		}

		public void handleStartConfigDataExchange(object dataToDeal, object ioConfig)
		{
			// Kept so handleEndConfigDataExchange and requestInfo can use it later.
			data = dataToDeal as ModbusMasterInterfaceData;
			ckClear.Checked = data.ModbusMasterLogEnabled;
			ckAllowInaccessible.Checked = data.ModbusMasterAllowInaccessibleMemory;
		}


		public void requestInfo(IDiagnoseProvider diag)
		{
			if (data == null || diag == null)
				return;

			try
			{
				DiagnoseRequest[] requests = new DiagnoseRequest[1];
				requests[0] = new DiagnoseRequest();
				requests[0].RequestType
					= DiagnoseRequestType.ModbusMasterInfo;

				// The stored number lets DataResilt ignore replies to any other request.
				requestNr = diag.SetRequests(requests, 250);
			}
			catch (Exception)
			{
			}
		}

		public void DataResilt(string connectionname, int requestNr,
			object[] requestData)
		{
			if (this.requestNr != requestNr)
				return;

			CModbusMasterDiag diag = requestData[0] as CModbusMasterDiag;

			if (diag == null)
				return;

			// Row count is the larger of allowed and reported connections. For example, 8 allowed
			// and 10 reported gives 10 rows, while 8 allowed and 3 reported gives 8 rows, 5 of
			// them inactive.
			int count = Math.Max(diag.AllowedConnections, diag.Connections.Length);
			if (count != connectionInfos.Length)
			{
				// A new array means the grid must be rebound; when the count is unchanged, the
				// existing rows are updated in place.
				connectionInfos = new ModbusMasterConnectionInfo[count];
				for (int i = 0; i < connectionInfos.Length; i++)
					connectionInfos[i] = new ModbusMasterConnectionInfo();

				gridControl1.DataSource = connectionInfos;
			}

			// Update
			bool[] refd = new bool[connectionInfos.Length];

			// The count is never below Connections.Length, so the index stays in range; rows left
			// unmarked afterwards are reset to inactive.
			for (int i = 0; i < diag.Connections.Length; i++)
			{
				connectionInfos[i].UpdateInfo(diag.Connections[i]);
				refd[i] = true;
			}

			// Clear the reset
			for (int i = 0; i < refd.Length; i++)
				if (!refd[i])
					connectionInfos[i].UpdateInfo(null);

			// The row objects changed but the bound array did not, so the view is repainted
			// explicitly.
			gridView1.Invalidate();
		}

		#endregion Methods


		void btOpenLog_Click(object sender, EventArgs e)
		{
			ModbusMasterApplication.Instance.OpenLog("%serverpath%Log", "ModbusClientLog.txt");
		}

		void btResetCounters_Click(object sender, EventArgs e)
		{
			// Resetting needs IDiagnoseProvider2; with a provider lacking it, the button does
			// nothing.
			IDiagnoseProvider2 dprov = ModbusMasterApplication.Instance.getDiagDataProvider(false) as IDiagnoseProvider2;
			if (dprov == null)
				return;
			try
			{
				dprov.DoCommand(DiagCommandType.ResetCounter, null);
			}
			catch (Exception)
			{
			}
		}

		private void gridView1_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
		{
			GridView view = sender as GridView;

			if (e.RowHandle < 0 || view == null)
				return;

			// Clearing the default text and image makes the painter draw only the background. The
			// row handle is then drawn right-aligned, 4 px from the right edge and 2 px down, so
			// the first row shows "0".
			e.Info.DisplayText = null;
			e.Info.ImageIndex = -1;
			e.Painter.DrawObject(e.Info);

			if (sf == null)
			{
				sf = new StringFormat();
				sf.Alignment = StringAlignment.Far;
			}

			Rectangle r = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
			e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), r, sf);
			e.Handled = true;
		}



		private void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			GridView view = sender as GridView;

			if (view == null)
				return;

			ModbusMasterConnectionInfo info = view.GetRow(e.RowHandle) as ModbusMasterConnectionInfo;

			if (info == null)
				return;

			// Active and connected rows are pale green, active but disconnected rows orange-red,
			// and inactive rows grey.
			e.Appearance.BackColor = (info.Active) ? (info.Connected) ? Color.PaleGreen : Color.OrangeRed : Color.Gainsboro;
			e.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
			// Inactive rows show "?" in every column.
			if (!info.Active)
				e.DisplayText = "?";
			else

				switch (e.Column.VisibleIndex)
				{
					// Text is chosen by visible position, not field name, so moving or hiding a
					// column changes which value it shows. Position 0 is the left-aligned name,
					// and positions 3 to 7 get an " ms" suffix.
					case 0:
						e.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
						e.DisplayText = info.Name;
						break;
					case 1:
						e.DisplayText = info.ReadErrors.ToString();
						break;
					case 2:
						e.DisplayText = info.MsgPerCycle.ToString();
						break;
					case 3:
						e.DisplayText = info.UpdateTime.ToString() + " ms";
						break;
					case 4:
						e.DisplayText = info.ActCycleTime.ToString() + " ms";
						break;
					case 5:
						e.DisplayText = info.AvgCycleTime.ToString() + " ms";
						break;
					case 6:
						e.DisplayText = info.MinCycleTime.ToString() + " ms";
						break;
					case 7:
						e.DisplayText = info.MaxCycleTime.ToString() + " ms";
						break;
				}
		}
	}
}
