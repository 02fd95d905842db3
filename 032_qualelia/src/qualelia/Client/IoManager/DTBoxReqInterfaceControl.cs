/*
 * Binds a driver configuration to the configuration tab's controls and shows per-connection
 * diagnostic counters in a banded grid on the diagnostics tab. CopyConfig must run first: it
 * stores the configuration that UpdateConfig writes back to, and OnStart does nothing until it is
 * set. OnStart registers one counter request, and OnDiagData accepts only answers carrying that
 * request id. Each answer refreshes the shared m_connInfos array behind the grid. The custom-draw
 * handlers then paint every row from those objects, so a pair of redundant connections shows one
 * merged row label.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using qualelia.Client.IoManager.DTBox;
using qualelia.Drawing;
using qualelia.Utility;
using qualeliaIoConfig;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using qualelia.IoConfiguration;
using qualelia.ProcessData;

namespace qualelia.Client.IoManager
{	
	internal partial class DTBoxReqInterfaceControl : UserControl, IInterfaceSettings, IDiagnoseClient
	{
		#region Constructor

		/// <summary>
		/// Constructor called by plugin creator function
		/// </summary>
		public DTBoxReqInterfaceControl()
		{
			InitializeComponent();

			// ResChangeDetModes is a field initializer, so it is already filled when the
			// constructor body runs.
			cbResChangeDetMode.Items.AddRange(ResChangeDetModes);
			m_S7_Standby_red = IoManStrings.ioMan.GetString("S7RedundantStandby");

			// Starting with an empty array lets the grid, InitConnCounterColumnWidth and
			// OnDiagData's length check work before any diagnostic data arrives.
			m_connInfos = new DTBoxControlConnInfo[0];
			gridControl1.DataSource = m_connInfos;

			foreach (GridColumn gc in bandedGridView1.Columns)
			{
				// Captions from resources hold a literal backslash-r-backslash-n sequence. This
				// turns it into a real line break so headers can span two lines in the 40-pixel
				// column panel.
				gc.Caption = gc.Caption.Replace(@"\r\n", "\r\n");
			}

			// OnBandedGridViewCustomDrawCell switches on these tags to choose what each cell
			// shows, so every grid column needs one.
			colEndpoint.Tag = DTBoxDiagColumn.Endpoint;
			colRcvOk.Tag = DTBoxDiagColumn.RcvOk;
			colInvalidMsg.Tag = DTBoxDiagColumn.InvalidMsg;
			colFailoverCount.Tag = DTBoxDiagColumn.FailoverCount;
			colAct.Tag = DTBoxDiagColumn.ActUpdate;
			colAvg.Tag = DTBoxDiagColumn.AvgUpdate;
			colMin.Tag = DTBoxDiagColumn.MinUpdate;
			colMax.Tag = DTBoxDiagColumn.MaxUpdate;

			InitConnCounterColumnWidth();

			tabControl1.SelectedTab = tabConfiguration;
		}

		#endregion

		#region Public methods

		#region IInterfaceSettings Members

		/// <summary>
		/// Used to transfer configuration from GUI to worker thread active DriverConfiguration.
		/// </summary>
		/// <remarks>
		/// Can be used to update combobox selections etc.
		/// </remarks>
		public void UpdateConfig()
		{
		    if (m_config == null) return;
            var mode = cbResChangeDetMode.SelectedItem as ResChangeDetModeCombo;
		    m_config.DTBoxEnabled = ckActive.Checked;
            // With no selection, the mode falls back to AlwaysAbort.
            m_config.DTBoxExpectedResChangeResponse = mode == null ? ExpectedResChangeResponse.AlwaysAbort : mode.Mode;
            m_config.DTBoxAllowInaccessibleAgents = ckAllowInaccessibleAgents.Checked;
            m_config.DTBoxAllowInaccessibleSymbols = ckAllowInaccessibleSymbols.Checked;
            m_config.DTBoxConnMaxAgentIdx = (int) numMinAgentId.Value;
            // The range is stored as a start value plus a count, for example min 1 and max 3 give
            // 1 and a count of 3. OnMinAgentIdValueChanged keeps max at least min, so the count is
            // at least 1.
            m_config.DTBoxConnCount = (int)numMaxAgentId.Value - (int)numMinAgentId.Value + 1;
        }

		/// <summary>
		/// Used to transfer configuration from active DriverConfiguration to GUI - to update GUI controls content.
		/// </summary>
		/// <param name="config">Driver configuration from worker thread.</param>
		public void CopyConfig(object config, object globalConfig)
		{
			m_config = config as DriverConfiguration;
			if (m_config == null) return;
            ckActive.Checked = m_config.DTBoxEnabled;
            // If no entry matches the stored mode, FirstOrDefault yields null and the combo box is
            // left with no selection.
            cbResChangeDetMode.SelectedItem = ResChangeDetModes.FirstOrDefault(i => i.Mode == m_config.DTBoxExpectedResChangeResponse);
            ckAllowInaccessibleAgents.Checked = m_config.DTBoxAllowInaccessibleAgents;
            ckAllowInaccessibleSymbols.Checked = m_config.DTBoxAllowInaccessibleSymbols;
            // Both values are clamped into each control's Minimum and Maximum range, because
            // setting NumericUpDown.Value outside that range throws. The maximum is rebuilt as
            // start + count - 1, for example 1 + 3 - 1 = 3.
            numMinAgentId.Value = Math.Min(numMinAgentId.Maximum, Math.Max(numMinAgentId.Minimum, m_config.DTBoxConnMaxAgentIdx));
            numMaxAgentId.Value = Math.Min(numMaxAgentId.Maximum, Math.Max(numMaxAgentId.Minimum, m_config.DTBoxConnMaxAgentIdx + m_config.DTBoxConnCount - 1));
        }

		/// <summary>
		/// Called when [show log file].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void OnShowLogFile(object sender, System.EventArgs e)
		{
			ClientAndConfigurationHandler.Instance.OpenTextFileInEditor("%serverpath%Log", "DTBoxLog.txt");
		}

		#endregion

		#region IDiagnoseClient Members

		/// <summary>
		/// Called on start.
		/// </summary>
		public void OnStart(IDiagnoseProvider serviceHandler)
		{
		    if (m_config == null || serviceHandler == null) return;
            try
			{
				var dr = new DiagnoseRequest[1];
				dr[0] = new DiagnoseRequest();
				dr[0].RequestType = DiagnoseRequestType.GetDTBoxCounters;
				// The returned id is kept so OnDiagData can ignore answers to other requests. Any
				// exception is swallowed, leaving the grid without updates.
				m_reqId = serviceHandler.SetRequests(dr, 250);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Called when [diag data].
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="requestId">The request id.</param>
		/// <param name="data">The data.</param>
		public void OnDiagData(string name, int requestId, object[] data)
		{
			if (m_reqId != requestId) return;
		    // Only an answer whose first element is a List of DTBoxControlConnDiag is used;
		    // anything else is ignored.
		    if (!(data[0] is List<DTBoxControlConnDiag> diags)) return;

		    var fullUpdateNeeded = false;

			// A change in connection count rebuilds the array and rebinds the grid. Otherwise the
			// existing objects are updated in place, so the grid keeps its binding.
			if (diags.Count != m_connInfos.Length)
			{
				m_connInfos = new DTBoxControlConnInfo[diags.Count];
				for (var i = 0; i < m_connInfos.Length; i++)
				{
					m_connInfos[i] = new DTBoxControlConnInfo();
					m_connInfos[i].UpdateInfo(diags[i]);
				}

				gridControl1.DataSource = m_connInfos;
				fullUpdateNeeded = true;
			}
			else
			{
				for (int i = 0; i < diags.Count; i++)
				{
					bool redundant = m_connInfos[i].IsRedundant;
					m_connInfos[i].UpdateInfo(diags[i]);
					// A connection changing between redundant and non-redundant changes the row
					// labels, so the indicator width must be measured again.
					if (m_connInfos[i].IsRedundant != redundant)
						fullUpdateNeeded = true;
				}
			}

			if (fullUpdateNeeded)
				InitConnCounterColumnWidth();

			// The cells are drawn from the info objects by custom-draw handlers, so a repaint is
			// needed to show the new values.
			bandedGridView1.Invalidate();
		}

		#endregion

		#endregion

		#region Private methods

		/// <summary>
		/// Called when [reset counters].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void OnResetCounters(object sender, EventArgs e)
		{
			var diag = ClientAndConfigurationHandler.Instance.GetDiagnoseProvider(false) as IDiagnoseProvider3;
			if (diag == null) return;
			try
			{
				diag.DoCommandEx(DiagCommandType.ResetDTBoxCounters, true);
			}
			catch (Exception)
			{
			}
		}

		void InitConnCounterColumnWidth()
		{
			// The widest label is measured: the last row index, or "i-1+i" for the last redundant
			// row. For example, with four rows and row 3 redundant, "2+3" is measured. With no
			// rows, "-1" is measured.
			string counterText = (m_connInfos.Length - 1).ToString();

			for (int i = m_connInfos.Length - 1; i >= 0; i--)
			{
				if (!m_connInfos[i].IsRedundant) continue;
				counterText = (i - 1).ToString() + "+" + i.ToString();
				break;
			}

			using (Graphics gfx = gridControl1.CreateGraphics())
			{
				DevExpress.Utils.AppearanceObject ao = bandedGridView1.Appearance.Row;
				SizeF sf = gfx.MeasureString(counterText, ao.Font);
				int minSize = (int)Math.Ceiling(sf.Width);

				// The width only grows, never below the designer's 28 pixels, so labels do not
				// make the column flicker narrower.
				if (minSize > bandedGridView1.IndicatorWidth)
					bandedGridView1.IndicatorWidth = minSize;
			}
		}

		void OnBandedGridViewCustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
		{
			GridView view = sender as GridView;

			if (e.RowHandle < 0 || view == null)
				return;

			// Row handles are used as indexes into m_connInfos. The grid disables sorting,
			// grouping and filtering in the designer, so the handles follow array order.
			DTBoxControlConnInfo connInfo = view.GetRow(e.RowHandle) as DTBoxControlConnInfo;

			if (connInfo == null)
				return;

			// Created once and shared by both paths: the text is right-aligned and centred
			// vertically.
			if (m_sf == null)
			{
				m_sf = new StringFormat();
				m_sf.Alignment = StringAlignment.Far;
				m_sf.LineAlignment = StringAlignment.Center;
			}

			if (connInfo.IsRedundant)
			{
				bool isPrimaryReg;
				Rectangle rowBounds;
				// Rows of a redundant pair share an Id. If the next row has the same Id this is
				// the first row, and the label area spans it and the row below. Otherwise it spans
				// the row above and this one.
				if (e.RowHandle + 1 < m_connInfos.Length && m_connInfos[e.RowHandle + 1].Id == connInfo.Id)
				{
					isPrimaryReg = true;
					rowBounds = new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height * 2);
				}
				else
				{
					isPrimaryReg = false;
					rowBounds = new Rectangle(e.Bounds.Left, e.Bounds.Top - e.Bounds.Height, e.Bounds.Width, e.Bounds.Height * 2);	
				}
				
				Rectangle bounds = e.Info.Bounds;
				// The indicator background is painted over the two-row area, then the original
				// bounds are restored. Clipping to this row makes each row draw only its half of
				// the shared centred label, so the two halves join into one label such as "2+3".
				e.Info.Bounds = rowBounds;
				e.Info.DisplayText = null;
				e.Info.ImageIndex = -1;
				e.Painter.DrawObject(e.Info);
				e.Info.Bounds = bounds;
				e.Graphics.SetClip(e.Bounds);

				rowBounds.Width -= 4;
				int firstRowIdx = isPrimaryReg ? e.RowHandle : e.RowHandle - 1;
				string displayText = firstRowIdx.ToString() + "+" + (firstRowIdx + 1).ToString();
				e.Appearance.DrawString(e.Cache, displayText, rowBounds, m_sf);

				// When the first row of the pair is scrolled out of view, the column header area
				// is repainted as well.
				if (!isPrimaryReg &&
					view.IsRowVisible(e.RowHandle - 1) != RowVisibleState.Visible)
				{
					view.InvalidateColumnHeader(null);
				}
			}
			else
			{
				e.Info.DisplayText = null;
				e.Info.ImageIndex = -1;
				e.Painter.DrawObject(e.Info);

				Rectangle bounds = new Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
				e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), bounds, m_sf);
			}

			// Marks the indicator as fully drawn here, so the grid does not paint its own over it.
			e.Handled = true;
		}

		void OnBandedGridViewCustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			GridView view = sender as GridView;
			if (view == null)
				return;

			DTBoxControlConnInfo connInfo = view.GetRow(e.RowHandle) as DTBoxControlConnInfo;

			if (connInfo == null)
				return;

			// Colour shows state: gray if not configured, red if not connected, orange if
			// connected but not active, pale green if active.
			e.Appearance.BackColor = !connInfo.Configured
				? Color.Gainsboro
				: (connInfo.Connected
					? (connInfo.IsActive
						? Color.PaleGreen
						: Color.Orange)
					: Color.Red);

			e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;

			if (!connInfo.Configured)
			{
				// Unconfigured connections show "?" in every column.
				e.DisplayText = "?";
				return;
			}

			switch ((DTBoxDiagColumn)e.Column.Tag)
			{
				case DTBoxDiagColumn.Endpoint:
					e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
					e.DisplayText = connInfo.Endpoint.ToString();
					break;
				case DTBoxDiagColumn.RcvOk:
					e.DisplayText = connInfo.RcvOk.ToString();
					break;
				case DTBoxDiagColumn.InvalidMsg:
					e.DisplayText = connInfo.InvalidMsg.ToString();
					break;
				case DTBoxDiagColumn.FailoverCount:
					// The failover count is shown only for redundant connections and is blank
					// otherwise.
					e.DisplayText = connInfo.IsRedundant ? connInfo.FailoverCount.ToString() : "";
					break;
				case DTBoxDiagColumn.ActUpdate:
					e.DisplayText = connInfo.ActUpdateTime.ToString() + " ms";
					break;
				case DTBoxDiagColumn.AvgUpdate:
					e.DisplayText = connInfo.AvgUpdateTime.ToString() + " ms";
					break;
				case DTBoxDiagColumn.MinUpdate:
					e.DisplayText = connInfo.MinUpdateTime.ToString() + " ms";
					break;
				case DTBoxDiagColumn.MaxUpdate:
					e.DisplayText = connInfo.MaxUpdateTime.ToString() + " ms";
					break;
			}
		}

		private void OnManageAdbsClick(object sender, EventArgs e)
		{
			// Depends on m_config having been set by CopyConfig.
			ClientAndConfigurationHandler.Instance.ShowSymbolManager(m_config.Parent);
		}

		private void OnMinAgentIdValueChanged(object sender, EventArgs e)
		{
			// Raising the maximum control's Minimum also lifts its Value when it is lower, so the
			// maximum never falls below the minimum.
			numMaxAgentId.Minimum = numMinAgentId.Value;
		}

		#endregion

		#region Private Variables

		private DriverConfiguration m_config;

		/// <summary>
		/// The combo box lists these in this order. Each entry pairs a localized label with the
		/// response mode stored in the configuration.
		/// </summary>
		private readonly ResChangeDetModeCombo[] ResChangeDetModes = {
		                                              new ResChangeDetModeCombo(IoManStrings.ioMan.GetString("DTBoxCRC_Warning"), ExpectedResChangeResponse.ReloadAdbIfPossibleOtherwiseAbort),
		                                              new ResChangeDetModeCombo(IoManStrings.ioMan.GetString("DTBoxCRC_Abort"), ExpectedResChangeResponse.AlwaysAbort),
		                                              new ResChangeDetModeCombo(IoManStrings.ioMan.GetString("DTBoxCRC_ReloadAdb"), ExpectedResChangeResponse.ReloadAdb)
			};

		private string m_S7_Standby_red;
		private int m_reqId;

		private DTBoxControlConnInfo[] m_connInfos;

		private StringFormat m_sf;

		#endregion

		#region Nested types

		/// <summary>
		/// Combo box item whose ToString supplies the displayed text, while Mode is read back in
		/// UpdateConfig.
		/// </summary>
		private class ResChangeDetModeCombo
		{
			private string m_text;
			private ExpectedResChangeResponse m_mode;

			public ResChangeDetModeCombo(string text, ExpectedResChangeResponse mode)
			{
				m_text = text;
				m_mode = mode;
			}

			public ExpectedResChangeResponse Mode
			{
				get { return m_mode; }
			}

			public override string ToString()
			{
				return m_text;
			}
		}

		#endregion
	}
}
