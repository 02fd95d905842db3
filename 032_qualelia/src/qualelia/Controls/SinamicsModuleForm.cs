/*
 * Edits a drive device module in a tabbed control: a parameter-browser "connection" tab and an
 * optional diagnostics tab are added next to the inherited main, analog and digital signal pages.
 * Diagnose requests and results go only to whichever tab is selected. SinamicsAddForm turns
 * parameter, array and bit ranges into a list of DiagnoseSignal objects and hands it to
 * AddSignals. AddSignals writes them into the analog or digital signal grid, asking before it
 * overwrites rows and offering to grow the signal count when rows run out. The two
 * needToResetHighWaterMark flags carry state between AddSignals calls and ExpandSignalList.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DotNetMagicTabPage = Crownwood.DotNetMagic.Controls.TabPage;
using DotNetMagicTabControl = Crownwood.DotNetMagic.Controls.TabControl;

namespace qualelia.Controls
{
	internal class SinamicsModuleControl : DeviceModuleControl, ISinamicsParamProvider
	{
		#region constructor

		/// <summary>
		/// The browser and diagnostics controls are created here, but their tab pages are only
		/// created later in AssignAffinity.
		/// </summary>
		public SinamicsModuleControl()
		{
			InitializeComponent();

			m_paramBrowser = new ParamBrowserControl(false);

			tabPages.SelectedIndex = 0;

			tabPages.SelectionChanged += SetTabButtonsAccordingSelectedTab;

			this.tabPages.AllowDrop = true;

			m_diagControl = new SinamicsDiagCtrl(this, false);
			m_diagControl.Dock = DockStyle.Fill;

			// Runs after InitializeComponent, so it overrides the Font scaling mode the designer
			// code sets.
			AutoScaleMode = AutoScaleMode.None;
			SetMargin(190);

			// Makes the whole label text clickable, not just part of it.
			linkAddParams.LinkArea = new LinkArea(0, linkAddParams.Text.Length);
		}

		#endregion

		#region IOModuleControl Members

		public void Init()
		{
			analogSignalsControl.Init();
			UpdateButtons();
		}

		/// <summary>
		/// Keeps the connection page at index 1. The diagnostics page is appended only while the
		/// module supports diagnostics for DeviceType; otherwise it is removed. Repeated calls
		/// reuse the existing pages.
		/// </summary>
		protected override void AssignAffinity(bool premium)
		{
			base.AssignAffinity(premium);

			if (m_connectionPage == null)
			{
				m_connectionPage = new DotNetMagicTabPage(Strings.Connection, m_paramBrowser.PageControl, this.tabPages.ImageList, 89);
				tabPages.TabPages.Insert(1, m_connectionPage);
			}
			else if (tabPages.TabPages.IndexOf(m_connectionPage) != 1)
			{
				if (tabPages.TabPages.Contains(m_connectionPage))
					tabPages.TabPages.Remove(m_connectionPage);
				tabPages.TabPages.Insert(1, m_connectionPage);
			}

			if (!ioModule.SupportsDiagnostics(DeviceType))
			{
				if (m_diagPage != null && tabPages.TabPages.Contains(m_diagPage))
				{
					tabPages.TabPages.Remove(m_diagPage);
				}
			}
			else if (m_diagPage == null)
			{
				m_diagPage = new DotNetMagicTabPage(Strings.Diagnostics, m_diagControl, this.tabPages.ImageList, 56);
				tabPages.TabPages.Add(m_diagPage);
			}
			else if (!tabPages.TabPages.Contains(m_diagPage))
				tabPages.TabPages.Add(m_diagPage);

			// keep the digital signals page behind the analog signals page
			int index_a = tabPages.TabPages.IndexOf(analogSignalsPage);
			int index_d = tabPages.TabPages.IndexOf(digitalSignalsPage);
			// Only acts when both pages sit beyond index 0 (a missing page gives -1). Example:
			// analog at 3, digital at 2. Removing digital shifts analog to 2, so inserting at the
			// old index 3 puts digital directly after analog.
			if (index_a > 0 && index_d > 0 && index_a > index_d)
			{
				if (tabPages.TabPages.Contains(digitalSignalsPage))
				{
					tabPages.TabPages.Remove(digitalSignalsPage);
				}
				tabPages.TabPages.Insert(index_a, digitalSignalsPage);
			}
		}

		protected override void SetEdit()
		{
			base.SetEdit();

			linkAddParams.Enabled = !ioModule.IsReadOnly;

			m_paramBrowser.SetEdit(ioModule.IsReadOnly);
		}

		/// <summary>
		/// m_sinamicsModule is null when appliedModule is not a SinamicsModule, and the browser
		/// then receives null.
		/// </summary>
		public override void SetDataSource(object appl, object appliedModule)
		{
			base.SetDataSource(appl, appliedModule);
			m_sinamicsModule = appliedModule as SinamicsModule;

			m_paramBrowser.SetDataSource(m_sinamicsModule);
			m_diagControl.SetDataSource(ioModule, DeviceType);
		}

		/// <summary>
		/// Browser edits are pulled before the base GetDataSource runs.
		/// </summary>
		public override void GetDataSource()
		{
			m_paramBrowser.GetDataSource();
			base.GetDataSource();
		}

		#endregion

		#region DeviceModuleControl Members

		/// <summary>
		/// Only the selected tab contributes requests; the connection page is checked first. When
		/// the main or digital page is selected, nothing is added.
		/// </summary>
		protected override void GetDiagnoseProviders(IDiagnoseProvider diagProv, List<DiagnoseRequest> diagTagInfos,
			ref int diagTagId)
		{
			if (m_connectionPage.Selected)
			{
				m_paramBrowser.GetDiagnoseProviders(diagProv, diagTagInfos, ref diagTagId);
				return;
			}
			if (m_diagPage != null && m_diagPage.Selected)
			{
				m_diagControl.GetDiagnoseProviders(diagProv, diagTagInfos, ref diagTagId);
				return;
			}
			if (analogSignalsPage.Selected)
			{
				base.GetDiagnoseProviders(diagProv, diagTagInfos, ref diagTagId);
			}
		}

		/// <summary>
		/// Uses the same tab routing as GetDiagnoseProviders, so data goes to whichever page is
		/// selected when it arrives.
		/// </summary>
		public override void SetDiagnoseData(string tag, int id, object[] diagInfo)
		{
			if (id != diagIdCounter)
			{
				// Data for the other module.
				return;
			}

			if (m_connectionPage.Selected)
			{
				m_paramBrowser.SetDiagnoseData(diagInfo);
				return;
			}

			if (m_diagPage != null && m_diagPage.Selected)
			{
				m_diagControl.SetDiagnoseData(diagInfo);
				return;
			}
			if (analogSignalsPage.Selected)
			{
				base.SetDiagnoseData(tag, id, diagInfo);
			}
		}

		/// <summary>
		/// Handles the selection of DotNetMagic tabs.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="oldPage"></param>
		/// <param name="newPage"></param>
		protected virtual void SetTabButtonsAccordingSelectedTab(DotNetMagicTabControl sender, DotNetMagicTabPage oldPage, DotNetMagicTabPage newPage)
		{
			if (newPage != null)
				UpdateButtons();

			// leaving the connection page: take over its settings
			if (oldPage == m_connectionPage)
			{
				m_paramBrowser.GetDataSource();
				propertiesGrid.Refresh();
			}
		}

		/// <summary>
		/// Writes each signal into consecutive rows of the grid for its kind, starting at a chosen
		/// row in each grid. The user is asked before occupied rows are overwritten and when the
		/// signal count must grow. m_addingSignals stays true for the whole call and is cleared in
		/// finally, even on an early return.
		/// </summary>
		public virtual void AddSignals(List<DiagnoseSignal> signals)
		{
			m_addingSignals = true;

			try
			{
				if (signals == null || signals.Count == 0)
					return;

				int nrAnalog = 0;
				int nrDigital = 0;
				foreach (DiagnoseSignal signal in signals)
				{
					if (signal.IsDigital)
						nrDigital++;
					else
						nrAnalog++;
				}

				int analogRow = 0;
				GridView analogView = null;
				int analogFree = 0;
				int analogOverwritable = 0;
				bool analogRowFree = true;
				if (tabPages.TabPages.Contains(analogSignalsPage))
				{
					analogView = analogSignalsControl.GridView;
					// The start row is the focused row or, if there is none, the first row at or
					// after FirstFreeSignalIndex with an empty Symbol. If the focus sits on the
					// last row and that row was filled by an earlier call, the start moves one
					// past the end.
					analogRow = analogView.FocusedRowHandle;
					if (analogRow < 0)
						analogRow = FirstNonFreeRow(analogView);
					if (analogRow >= 0 && analogRow < FirstFreeSignalIndex(analogView))
						analogRow = FirstNonFreeRow(analogView);
					if (analogRow == analogView.DataRowCount - 1 && needToResetHighWaterMark[0])
						analogRow = analogView.DataRowCount;
					analogRowFree = IsFreeRow(analogView, analogRow);
					// At this call site the first out value is the number of empty rows from the
					// start row on, and the second is the number of filled rows.
					CountFreeRos(analogView, out analogFree, out analogOverwritable, analogRow);
				}

				int digitalRow = 0;
				GridView digitalView = null;
				int digitalFree = 0;
				int digitalOverwritable = 0;
				bool digitalRowFree = true;
				if (tabPages.TabPages.Contains(digitalSignalsPage))
				{
					digitalView = digitalSignalsControl.GridView;
					digitalRow = digitalView.FocusedRowHandle;
					if (digitalRow < 0)
						digitalRow = FirstNonFreeRow(digitalView);
					if (digitalRow >= 0 && digitalRow < FirstFreeSignalIndex(digitalView))
						digitalRow = FirstNonFreeRow(digitalView);
					if (digitalRow == digitalView.DataRowCount - 1 && needToResetHighWaterMark[1])
						digitalRow = digitalView.DataRowCount;
					digitalRowFree = IsFreeRow(digitalView, digitalRow);
					CountFreeRos(digitalView, out digitalFree, out digitalOverwritable, digitalRow);
				}

				bool overwrite = false;
				bool asked = false;
				// Asks when a start row is occupied, or when the empty rows are too few but filled
				// rows lie after the start. No moves each start to the next empty row; Cancel
				// aborts.
				if (nrAnalog > 0 && (!analogRowFree || analogRow >= 0 && nrAnalog > analogFree && analogOverwritable > 0) ||
					nrDigital > 0 && (!digitalRowFree || digitalRow >= 0 && nrDigital > digitalFree && digitalOverwritable > 0))
				{
					asked = true;
					DialogResult res = MessageBox.Show(this.ParentForm, Strings.BrowserOverwiteSignals, ParentForm.Text,
						MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
					if (res == DialogResult.Yes)
					{
						overwrite = true;
					}
					else
					{
						if (res == DialogResult.Cancel)
							return;
						if (res == DialogResult.No)
						{
							analogRow = FirstNonFreeRow(analogView, analogRow);
							digitalRow = FirstNonFreeRow(digitalView, digitalRow);
						}
					}
				}

				// A start of -1 means no empty row was found, so writing begins past the end, in
				// rows only an expansion can supply.
				if (analogRow < 0)
					analogRow = analogView.DataRowCount;
				if (digitalRow < 0)
					digitalRow = digitalView.DataRowCount;

				// Filled rows count as space only when overwriting was accepted.
				int availableAnalog = overwrite ? analogFree + analogOverwritable : analogFree;
				int availableDigital = overwrite ? digitalFree + digitalOverwritable : digitalFree;

				if (nrAnalog > 0 && nrAnalog > availableAnalog || nrDigital > 0 && nrDigital > availableDigital)
				{
					if (CanExpand())
					{
						if (MessageBox.Show(this.ParentForm, Strings.NoMoreFreeSignalsExpand, ParentForm.Text,
							MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
							return;

						// May pass zero or negative shortfalls; ExpandSignalList changes only the
						// kinds whose rounded amount is positive. A grid skipped earlier because
						// its page was absent is fetched afterwards so its signals can be written.
						ExpandSignalList(nrAnalog - availableAnalog, nrDigital - availableDigital);
						if (analogView == null)
							analogView = analogSignalsControl.GridView;
						if (digitalView == null)
							digitalView = digitalSignalsControl.GridView;
					}
					else
					{
						MessageBox.Show(this.ParentForm, Strings.NoMoreFreeSignals, ParentForm.Text,
							MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
				}

				bool digital = false;
				GridView view = null;
				int row = 0;
				foreach (DiagnoseSignal signal in signals)
				{
					digital = signal.IsDigital;
					view = digital ? digitalView : analogView;
					row = digital ? digitalRow : analogRow;

					// Running past the rows that exist yields no row object; the loop then stops
					// and keeps the signals already written.
					SinamicsSgnlsRow signalRow = view.GetRow(row) as SinamicsSgnlsRow;
					if (signalRow == null)
					{
						MessageBox.Show(this.ParentForm, Strings.NoMoreFreeSignals, ParentForm.Text,
							MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}

					signalRow.Symbol = signal.ToString();
					view.SetRowCellValue(row, view.Columns["Symbol"], signalRow.Symbol);
					if (digital)
						view.SetRowCellValue(row, view.Columns["BitNr"], signal.BitNr);

					row++;
					// Asks at most once per call. After advancing, an occupied next row triggers
					// the question if it was not asked before.
					if (!asked && !IsFreeRow(view, row))
					{
						asked = true;
						DialogResult res = MessageBox.Show(this.ParentForm, Strings.BrowserOverwiteSignals, ParentForm.Text,
							MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
						if (res == DialogResult.No)
							overwrite = false;
						else if (res == DialogResult.Yes)
							overwrite = true;
						else if (res == DialogResult.Cancel)
							return;
					}

					// Without overwrite, occupied rows are skipped, and the result is -1 when no
					// empty row remains.
					if (!overwrite)
						row = FirstNonFreeRow(view, row);

					if (digital)
						digitalRow = row;
					else
						analogRow = row;

					// Filling the last row marks that kind, so the next call starts after it
					// instead of overwriting it. ExpandSignalList clears the mark.
					if (row == view.DataRowCount)
						needToResetHighWaterMark[digital ? 1 : 0] = true;
				}

				if (view == null)
					return;

				// Shows the page of the last signal's kind. Focus is clamped because the next row
				// may equal DataRowCount.
				tabPages.SelectedTab = digital ? digitalSignalsPage : analogSignalsPage;
				if (analogView != null)
					analogView.FocusedRowHandle = Math.Min(analogRow, analogView.DataRowCount - 1);
				if (digitalView != null)
					digitalView.FocusedRowHandle = Math.Min(digitalRow, digitalView.DataRowCount - 1);
				view.LayoutChanged();
			}
			finally
			{
				m_addingSignals = false;
			}
		}

		#endregion

		#region member functions

		/// <summary>
		/// First row that may hold an added signal; 0 here, so no rows are reserved.
		/// </summary>
		protected virtual int FirstFreeSignalIndex(GridView view)
		{
			return 0;
		}

		/// <summary>
		/// A row counts as free when its Symbol is null or empty, or when the grid has no Symbol
		/// column.
		/// </summary>
		private bool IsFreeRow(GridView view, int index)
		{
			GridColumn symbolColumn = view.Columns["Symbol"];
			if (symbolColumn != null)
			{
				object val = view.GetRowCellValue(index, symbolColumn);
				if (val != null && val.ToString() != "")
					return false;
			}
			return true;
		}

		/// <summary>
		/// Scans forward from index, or from FirstFreeSignalIndex if index is negative, and returns
		/// the first row with an empty Symbol, or -1. Without a Symbol column the start row is
		/// returned. A null view returns index unchanged.
		/// </summary>
		private int FirstNonFreeRow(GridView view, int index = -1)
		{
			if (null == view)
			{
				return index;
			}

			GridColumn symbolColumn = view.Columns["Symbol"];
			if (index < 0)
				index = FirstFreeSignalIndex(view);

			for (int i = index; i < view.DataRowCount; i++)
			{
				if (symbolColumn != null)
				{
					object val = view.GetRowCellValue(i, symbolColumn);
					if (val != null && val.ToString() != "")
						continue;
				}
				return i;
			}
			return -1;
		}

		/// <summary>
		/// Example: 10 rows, index 4, rows 5 and 7 filled. The first out value is 4 (empty rows)
		/// and the second is max(0, 10-4-4) = 2 (filled rows).
		/// </summary>
		private void CountFreeRos(GridView view, out int usedSignalsIndex, out int freeSignals, int index = -1)
		{
			GridColumn symbolColumn = view.Columns["Symbol"];
			if (index < 0)
				index = FirstFreeSignalIndex(view);

			usedSignalsIndex = 0;
			for (int i = index; i < view.DataRowCount; i++)
			{
				if (symbolColumn != null)
				{
					object val = view.GetRowCellValue(i, symbolColumn);
					if (val != null && val.ToString() != "")
						continue;
				}
				usedSignalsIndex++;
			}
			freeSignals = Math.Max(0, view.DataRowCount - index - usedSignalsIndex);
		}

		protected virtual bool CanExpand()
		{
			return ioModule is IoConfiguration.IVariableNrSignalsModule;
		}

		/// <summary>
		/// Each requested amount is rounded up to a multiple of 16 before it is added to the
		/// module's count.
		/// </summary>
		protected virtual void ExpandSignalList(int analog, int digital)
		{
			bool needToggleAffinity = false;
			var venm = ioModule as IoConfiguration.IVariableNrSignalsModule;
			if (null == venm)
			{
				return;
			}

			// Example: 5 becomes 16 and 17 becomes 32, while 0 and small negatives become 0.
			analog = 16 * ((analog + 15) / 16);
			digital = 16 * ((digital + 15) / 16);

			int analogSignals = venm.NrAnalogSignals + analog; //analog
			int digitalSignals = venm.NrDigitalSignals + digital; //digital

			if (analog > 0)
			{
				// When a kind goes from no signals to some, CheckRights runs afterwards.
				if (venm.NrAnalogSignals == 0)
					needToggleAffinity = true;

				venm.NrAnalogSignals = analogSignals;
				needToResetHighWaterMark[0] = false;
			}

			if (digital > 0)
			{
				if (venm.NrDigitalSignals == 0)
					needToggleAffinity = true;

				venm.NrDigitalSignals = digitalSignals;
				needToResetHighWaterMark[1] = false;
			}

			if (needToggleAffinity)
				CheckRights();

			UpdateNrOfSignals();
			this.propertiesGrid.Refresh();
		}

		/// <summary>
		/// The modal dialog receives this control and calls back into AddSignals.
		/// </summary>
		private void OnLinkClicked(object s, LinkLabelLinkClickedEventArgs e)
		{
			using (SinamicsAddForm form = new SinamicsAddForm(this))
				form.ShowDialog();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region private data

		protected ParamBrowserControl m_paramBrowser;
		protected DotNetMagicTabPage m_connectionPage;
		protected DotNetMagicTabPage m_diagPage;
		private SinamicsDiagCtrl m_diagControl;
		private SinamicsModule m_sinamicsModule;
		/// <summary>
		/// True only while AddSignals runs.
		/// </summary>
		protected bool m_addingSignals;

		private System.ComponentModel.IContainer components = null;
		private BorderPanel addPanel;
		protected LinkLabel linkAddParams;

		/// <summary>
		/// Index 0 is analog and index 1 is digital; set when AddSignals filled the last row of
		/// that grid.
		/// </summary>
		protected bool[] needToResetHighWaterMark = new bool[2] { false, false };

		#endregion

		/// <summary>
		/// Adds the panel holding the add-parameters link to the main tab and moves it to the front
		/// of the z-order.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SinamicsModuleControl));
			this.addPanel = new BorderPanel();
			this.linkAddParams = new LinkLabel();
			this.tabPages.SuspendLayout();
			this.tabMainPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.moduleInfoGrid)).BeginInit();
			this.analogSignalsPage.SuspendLayout();
			this.digitalSignalsPage.SuspendLayout();
			this.addPanel.SuspendLayout();
			this.SuspendLayout();

			// 
			// tabPages
			//
			this.tabPages.Controls.SetChildIndex(this.tabMainPage, 0);
			this.tabMainPage.Controls.Add(this.addPanel);
			this.tabMainPage.Controls.SetChildIndex(this.propertiesGrid, 0);
			this.tabMainPage.Controls.SetChildIndex(this.moduleInfoGrid, 0);
			this.tabMainPage.Controls.SetChildIndex(this.addPanel, 0);
			//
			//propertiesGrid
			//
			resources.ApplyResources(this.propertiesGrid, "propGrid");
			//
			// addPanel
			// 
			resources.ApplyResources(this.addPanel, "addPanel");
			this.addPanel.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.addPanel.Controls.Add(this.linkAddParams);
			this.addPanel.Name = "addPanel";
			//
			// linkAddParams
			// 
			resources.ApplyResources(this.linkAddParams, "linkAddParams");
			this.linkAddParams.LinkBehavior = LinkBehavior.AlwaysUnderline;
			this.linkAddParams.Name = "linkAddParams";
			this.linkAddParams.TabStop = true;
			this.linkAddParams.UseCompatibleTextRendering = true;
			this.linkAddParams.LinkClicked += new LinkLabelLinkClickedEventHandler(OnLinkClicked);
			//
			// SinamicsModuleControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "SinamicsModuleControl";

			this.tabPages.ResumeLayout(false);
			this.tabMainPage.ResumeLayout(false);
			this.tabMainPage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.moduleInfoGrid)).EndInit();
			this.analogSignalsPage.ResumeLayout(false);
			this.digitalSignalsPage.ResumeLayout(false);
			this.addPanel.ResumeLayout(false);
			this.addPanel.PerformLayout();
			this.ResumeLayout(false);
		}
	}

	/// <summary>
	/// Dialog to add some more parameters to be diagnosed by hand
	/// </summary>
	internal class SinamicsAddForm : Form
	{
		#region construct

		/// <summary>
		/// Calling both handlers directly syncs the panels' visibility, because setting a Checked
		/// value that is already current raises no CheckedChanged.
		/// </summary>
		public SinamicsAddForm(ISinamicsParamProvider ownerCtrl)
		{
			InitializeComponent();

			m_ownerCtrl = ownerCtrl;
			rbAnalog.Checked = true;
			ckArrayIndex.Checked = false;
			OnAnalogChanged(null, EventArgs.Empty);
			OnArrayChanged(null, EventArgs.Empty);
		}

		#endregion

		#region event handler

		/// <summary>
		/// Both radio buttons share this handler; the bit range is shown only for digital signals.
		/// </summary>
		void OnAnalogChanged(object sender, EventArgs e)
		{
			pnlBitNumber.Visible = rbDigital.Checked;
		}

		void OnArrayChanged(object sender, EventArgs e)
		{
			pnlArray.Visible = ckArrayIndex.Checked;
		}

		void m_btCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Builds every combination of the entered ranges, in order parameter, then array index,
		/// then bit, with -1 meaning no array index or no bit. Example: parameters 10–11, array
		/// 0–1, bits 0–2 (digital) give 2×2×3 = 12 signals, the first being (10,0,0),(10,0,1). The
		/// dialog stays open after adding.
		/// </summary>
		void m_btAdd_Click(object sender, EventArgs e)
		{
			if (m_ownerCtrl == null)
				return;

			int startParamIndex = (int)numParamBegin.Value;
			int endParamIndex = (int)numParamEnd.Value;
			int startArrayIndex = (int)numArrayBegin.Value;
			int endArrayIndex = (int)numArrayEnd.Value;
			int startBitIndex = (int)numBitBegin.Value;
			int endBitIndex = (int)numBitEnd.Value;

			// Any reversed range rejects the whole request before a signal is built.
			if (startParamIndex > endParamIndex || startArrayIndex > endArrayIndex || startBitIndex > endBitIndex)
			{
				MessageBox.Show(this, Strings.RangeEndLargerThanBegin, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			bool addArrays = ckArrayIndex.Checked;
			bool digital = rbDigital.Checked;

			List<DiagnoseSignal> diagSignals = new List<DiagnoseSignal>();
			for (int paramIndex = startParamIndex; paramIndex <= endParamIndex; paramIndex++)
			{
				if (addArrays)
				{
					for (int arrayIndex = startArrayIndex; arrayIndex <= endArrayIndex; arrayIndex++)
					{
						if (digital)
						{
							for (int bitIndex = startBitIndex; bitIndex <= endBitIndex; bitIndex++)
								diagSignals.Add(new DiagnoseSignal(paramIndex, arrayIndex, bitIndex, '\0'));
						}
						else
						{
							diagSignals.Add(new DiagnoseSignal(paramIndex, arrayIndex, -1, '\0'));
						}
					}
				}
				else
				{
					if (digital)
					{
						for (int bitIndex = startBitIndex; bitIndex <= endBitIndex; bitIndex++)
							diagSignals.Add(new DiagnoseSignal(paramIndex, -1, bitIndex, '\0'));
					}
					else
					{
						diagSignals.Add(new DiagnoseSignal(paramIndex, -1, -1, '\0'));
					}
				}
			}

			m_ownerCtrl.AddSignals(diagSignals);
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region members
		/// <summary>
		/// Receives the built signal list; when null, Add does nothing.
		/// </summary>
		private ISinamicsParamProvider m_ownerCtrl;
		private System.ComponentModel.IContainer components;
		private Label label1;
		private RadioButton rbAnalog;
		private RadioButton rbDigital;
		private Label label2;
		private Label label3;
		private CheckBox ckArrayIndex;
		private NumericUpDown numParamBegin;
		private NumericUpDown numParamEnd;
		private NumericUpDown numArrayBegin;
		private NumericUpDown numArrayEnd;
		private Label label6;
		private Panel pnlBitNumber;
		private Label label7;
		private NumericUpDown numBitBegin;
		private NumericUpDown numBitEnd;
		private Button btAdd;
		private Button btCancel;
		private Panel pnlArray;
		#endregion

		/// <summary>
		/// Limits parameter and array indices to 0–65535 and bit numbers to 0–31.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SinamicsAddForm));
			this.label1 = new System.Windows.Forms.Label();
			this.rbAnalog = new System.Windows.Forms.RadioButton();
			this.rbDigital = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.ckArrayIndex = new System.Windows.Forms.CheckBox();
			this.numParamBegin = new System.Windows.Forms.NumericUpDown();
			this.numParamEnd = new System.Windows.Forms.NumericUpDown();
			this.numArrayBegin = new System.Windows.Forms.NumericUpDown();
			this.numArrayEnd = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.pnlBitNumber = new System.Windows.Forms.Panel();
			this.label7 = new System.Windows.Forms.Label();
			this.numBitBegin = new System.Windows.Forms.NumericUpDown();
			this.numBitEnd = new System.Windows.Forms.NumericUpDown();
			this.btAdd = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.pnlArray = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.numParamBegin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numParamEnd)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numArrayBegin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numArrayEnd)).BeginInit();
			this.pnlBitNumber.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numBitBegin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numBitEnd)).BeginInit();
			this.pnlArray.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// rbAnalog
			// 
			resources.ApplyResources(this.rbAnalog, "rbAnalog");
			this.rbAnalog.Name = "rbAnalog";
			this.rbAnalog.TabStop = true;
			this.rbAnalog.UseVisualStyleBackColor = true;
			this.rbAnalog.CheckedChanged += new System.EventHandler(OnAnalogChanged);
			// 
			// rbDigital
			// 
			resources.ApplyResources(this.rbDigital, "rbDigital");
			this.rbDigital.Name = "rbDigital";
			this.rbDigital.TabStop = true;
			this.rbDigital.UseVisualStyleBackColor = true;
			this.rbDigital.CheckedChanged += new System.EventHandler(OnAnalogChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// ckArrayIndex
			// 
			resources.ApplyResources(this.ckArrayIndex, "ckArrayIndex");
			this.ckArrayIndex.Name = "ckArrayIndex";
			this.ckArrayIndex.UseVisualStyleBackColor = true;
			this.ckArrayIndex.CheckedChanged += new System.EventHandler(OnArrayChanged);
			// 
			// numParamBegin
			// 
			resources.ApplyResources(this.numParamBegin, "numParamBegin");
			this.numParamBegin.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.numParamBegin.Name = "numParamBegin";
			// 
			// numParamEnd
			// 
			resources.ApplyResources(this.numParamEnd, "numParamEnd");
			this.numParamEnd.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.numParamEnd.Name = "numParamEnd";
			// 
			// numArrayBegin
			// 
			resources.ApplyResources(this.numArrayBegin, "numArrayBegin");
			this.numArrayBegin.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.numArrayBegin.Name = "numArrayBegin";
			// 
			// numArrayEnd
			// 
			resources.ApplyResources(this.numArrayEnd, "numArrayEnd");
			this.numArrayEnd.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.numArrayEnd.Name = "numArrayEnd";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// pnlBitNumber
			// 
			this.pnlBitNumber.Controls.Add(this.label7);
			this.pnlBitNumber.Controls.Add(this.numBitBegin);
			this.pnlBitNumber.Controls.Add(this.numBitEnd);
			this.pnlBitNumber.Controls.Add(this.label3);
			resources.ApplyResources(this.pnlBitNumber, "pnlBitNumber");
			this.pnlBitNumber.Name = "pnlBitNumber";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// numBitBegin
			// 
			resources.ApplyResources(this.numBitBegin, "numBitBegin");
			this.numBitBegin.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
			this.numBitBegin.Name = "numBitBegin";
			// 
			// numBitEnd
			// 
			resources.ApplyResources(this.numBitEnd, "numBitEnd");
			this.numBitEnd.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
			this.numBitEnd.Name = "numBitEnd";
			// 
			// btAdd
			// 
			resources.ApplyResources(this.btAdd, "btAdd");
			this.btAdd.Name = "btAdd";
			this.btAdd.UseVisualStyleBackColor = true;
			this.btAdd.Click += new System.EventHandler(m_btAdd_Click);
			// 
			// btCancel
			// 
			resources.ApplyResources(this.btCancel, "btCancel");
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Name = "btCancel";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new System.EventHandler(this.m_btCancel_Click);
			// 
			// pnlArray
			// 
			this.pnlArray.Controls.Add(this.numArrayBegin);
			this.pnlArray.Controls.Add(this.numArrayEnd);
			this.pnlArray.Controls.Add(this.label6);
			resources.ApplyResources(this.pnlArray, "pnlArray");
			this.pnlArray.Name = "pnlArray";
			// 
			// SinamicsParamForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.Controls.Add(this.pnlArray);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btAdd);
			this.Controls.Add(this.pnlBitNumber);
			this.Controls.Add(this.numParamEnd);
			this.Controls.Add(this.numParamBegin);
			this.Controls.Add(this.ckArrayIndex);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.rbDigital);
			this.Controls.Add(this.rbAnalog);
			this.Controls.Add(this.label1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SinamicsParamForm";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.numParamBegin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numParamEnd)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numArrayBegin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numArrayEnd)).EndInit();
			this.pnlBitNumber.ResumeLayout(false);
			this.pnlBitNumber.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numBitBegin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numBitEnd)).EndInit();
			this.pnlArray.ResumeLayout(false);
			this.pnlArray.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
