/*
 * Builds a module configuration panel on the base tab control that adds a connection page and a
 * diagnostics page, and fills the Symbol column of an analog and a digital signal grid from one
 * shared symbol browser dialog. iomax loads the module parameters, which iooi, the link handler
 * and iory need, and iomag keeps the page order. The link opens the browser in add mode at each
 * grid's first empty row, and iorg writes a batch of symbols into consecutive rows, asking about
 * overwriting or adding signals when needed. iorg, the link handler and the focus handler share
 * m_bAISIStopped and m_bIgnoreFocusedRowChanged to track when a grid was filled to its end.
 * Diagnose requests and results go to whichever extra page is selected, and iomafj supplies a grid
 * cell editor whose ellipsis button opens the same browser modally for one row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Utility;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia
{
	/// <summary>
	/// User control for the LogixModule. Handles diagnostics and symbol browsing for an Allen Bradley Logix Logic Controller
	/// </summary>
	class iomafi : iomjl, iomafh
	{
		private System.ComponentModel.IContainer components;
		iomw addPanel;
		protected System.Windows.Forms.LinkLabel linkEditSymbols;
		protected qualelia.Plugins.LogixXplorerConnControl proto_tab_page;
		protected Crownwood.DotNetMagic.Controls.TabPage pageProtocol;
		protected iomaff diag_tab_page;
		protected Crownwood.DotNetMagic.Controls.TabPage pageDiagnostics;
		
		/// <summary>
		/// The single browser dialog, created on demand by iooi and used by the link, the grid
		/// editor and the focus handler. It is set back to null when the dialog is disposed, so
		/// null means no dialog exists.
		/// </summary>
		private LogixXplorerSymbolBrowser m_dlgSymbolNameForm;
		/// <summary>
		/// True while iorg writes symbols, so the focus changes it makes neither clear
		/// m_bAISIStopped nor retarget the dialog.
		/// </summary>
		protected bool m_bIgnoreFocusedRowChanged;
		/// <summary>
		/// Index 0 is the analog grid and index 1 the digital grid. A true entry means the grid was
		/// filled through its last row, so the focused last row stands for the position after the
		/// end and the next iorg starts at DataRowCount.
		/// </summary>
		protected bool[] m_bAISIStopped;
		/// <summary>
		/// True until the first iomax after construction or after the interface starts
		/// disconnecting. It is passed to ioko to decide whether the open dialog is disposed.
		/// </summary>
		private bool m_bFirstModuleLoaded;
		/// <summary>
		/// Parameters of the loaded module, set by iomax. iooi and iory read it, so they need iomax
		/// to have run first.
		/// </summary>
		private iocaji m_xl_variable_params;

		public iomafi()
			: base()
		{
			m_bAISIStopped = new bool[2];
			m_bFirstModuleLoaded = true;

			InitializeComponent();
			this.linkEditSymbols.Text = global::iomf.ioma("SelectSymbols");
			this.linkEditSymbols.LinkArea = new LinkArea(0, this.linkEditSymbols.Text.Length);
			// Both grids show the controller's tags (their symbol columns), as other module pages set their row type.
			iomdd.iomc(typeof(iocajf));
			iomde.iomc(typeof(iocajf));
			// ioqj must create the page controls before the next line touches DiagnoseControl.
			// iomag later wraps those controls in tab pages.
			this.ioqj();
			this.diag_tab_page.DiagnoseControl.Dock = DockStyle.Fill;
			((GridView)iomdd.iomb).FocusedRowChanged += new FocusedRowChangedEventHandler(SymbolGridView_FocusedRowChanged);
			((GridView)iomde.iomb).FocusedRowChanged += new FocusedRowChangedEventHandler(SymbolGridView_FocusedRowChanged);
			this.iomcv.SelectedIndex = 0;
			this.iomcv.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(OnModuleConfigTab_Changed);
			this.iomcv.AllowDrop = true;

			this.AutoScaleMode = AutoScaleMode.None;
			iomi(190);

			// The event source is reached through a static member, so Dispose removes this
			// handler; otherwise the source would keep this control reachable.
			iomjp.ape.InterfaceDisconnecting += new EventHandler(Interface_Disconnecting);
		}
		
		protected override void Dispose(bool a)
		{
			if(a)
			{
				if(components != null)
				{
					components.Dispose();
				}
				// Removing with a new delegate works because delegates compare equal by target and
				// method.
				iomjp.ape.InterfaceDisconnecting -= new EventHandler(Interface_Disconnecting);
			}
			base.Dispose(a);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomafi));
			this.addPanel = new iomw();
			this.linkEditSymbols = new System.Windows.Forms.LinkLabel();
			this.iomcv.SuspendLayout();
			this.iomcw.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.iomcy)).BeginInit();
			((System.Windows.Forms.Control)iomdb).SuspendLayout();
			this.iomdc.SuspendLayout();
			this.addPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_tabControl
			// 
			this.iomcv.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(OnModuleConfigTab_Changed);
			this.iomcv.Controls.SetChildIndex(this.iomcw, 0);
			// 
			// m_pageConfig
			// 
			this.iomcw.Controls.Add(addPanel);
			this.iomcw.Controls.SetChildIndex(this.iomcx, 0);
			this.iomcw.Controls.SetChildIndex(this.iomcy, 0);
			this.iomcw.Controls.SetChildIndex(this.addPanel, 0);
			// 
			// m_PropGrid
			// 
			resources.ApplyResources(this.iomcx, "propGrid");
			// 
			// addPanel
			// 
			resources.ApplyResources(this.addPanel, "addPanel");
			this.addPanel.ioma = SystemColors.ControlDark;
			this.addPanel.Controls.Add(this.linkEditSymbols);
			this.addPanel.Name = "addPanel";
			// 
			// linkEditSymbols
			// 
			resources.ApplyResources(this.linkEditSymbols, "linkEditSymbols");
			this.linkEditSymbols.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			this.linkEditSymbols.Name = "linkEditSymbols";
			this.linkEditSymbols.TabStop = true;
			this.linkEditSymbols.UseCompatibleTextRendering = true;
			this.linkEditSymbols.Click += new System.EventHandler(this.linkEditSymbols_Click);
			// 
			// LogixXplorerModuleControl
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "LogixXplorerModuleControl";

			this.iomcv.ResumeLayout(false);
			this.iomcw.ResumeLayout(false);
			this.iomcw.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.iomcy)).EndInit();
			((System.Windows.Forms.Control)iomdb).ResumeLayout(false);
			this.iomdc.ResumeLayout(false);
			this.addPanel.ResumeLayout(false);
			this.addPanel.PerformLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Virtual factory for the connection and diagnostics page controls. The constructor calls
		/// it before those controls are used.
		/// </summary>
		protected virtual void ioqj()
		{
			this.proto_tab_page = new qualelia.Plugins.LogixXplorerConnControl();
			this.diag_tab_page = new iomaff(this);
		}
		
		/// <summary>
		/// Keeps the tab order with the connection page at index 1, the diagnostics page last and
		/// the analog page before the digital page. Each page is created on the first call and
		/// moved on later calls if the base has rearranged the tabs.
		/// </summary>
		protected override void iomag(bool bReadOnly)
		{
			base.iomag(bReadOnly);
			if (pageProtocol == null)
			{
				pageProtocol = new Crownwood.DotNetMagic.Controls.TabPage(global::iomf.ioma("Connection"), proto_tab_page.ControlHandle, iomcv.ImageList, 89);
				iomcv.TabPages.Insert(1, pageProtocol);
			}
			else if (iomcv.TabPages.IndexOf(pageProtocol) != 1)
			{
				if (iomcv.TabPages.Contains(pageProtocol))
					iomcv.TabPages.Remove(pageProtocol);
				iomcv.TabPages.Insert(1, pageProtocol);
			}

			if (pageDiagnostics == null)
			{
				pageDiagnostics = new Crownwood.DotNetMagic.Controls.TabPage(global::iomf.ioma("Diagnostics"), diag_tab_page.DiagnoseControl, iomcv.ImageList, 56);
				iomcv.TabPages.Add(pageDiagnostics);
			}
			else if (iomcv.TabPages.IndexOf(pageDiagnostics) != iomcv.TabPages.Count - 1)
			{
				iomcv.TabPages.Remove(pageDiagnostics);
				iomcv.TabPages.Add(pageDiagnostics);
			}

			// Example: digital at 2, analog at 3. Removing digital shifts analog to 2, and
			// inserting at 3 puts digital right after it. The > 0 tests leave out a page that is
			// missing or at index 0.
			int nAnalog = iomcv.TabPages.IndexOf(iomdb);
			int nDigital = iomcv.TabPages.IndexOf(iomdc);
			if (nAnalog > 0 && nDigital > 0 && nAnalog > nDigital)
			{
				if (iomcv.TabPages.Contains(iomdc))
					iomcv.TabPages.Remove(iomdc);
				iomcv.TabPages.Insert(nAnalog, iomdc);

			}
		}

		/// <summary>
		/// Applies the module's read-only state to the symbol link and the connection page after
		/// the base has done its part.
		/// </summary>
		protected override void ionk()
		{
			base.ionk();
			linkEditSymbols.Enabled = !iomcz.IsReadOnly;
			proto_tab_page.SetReadOnly(iomcz.IsReadOnly);
		}

		/// <summary>
		/// Parameterless overload, not the click handler. It only matches the link's enabled state
		/// to read-only mode and is called from iomax.
		/// </summary>
		protected void linkEditSymbols_Click()
		{
			if (iomcz.IsReadOnly)
			{
				linkEditSymbols.Enabled = false;
				return;
			}
			linkEditSymbols.Enabled = true;
		}
		
		/// <summary>
		/// Returns the one shared browser dialog and creates it on first use, 10 pixels right of
		/// and below the parent form and owned by the main form. It first pulls the connection
		/// page's edits into the parameters, then points the dialog at the controller from
		/// m_xl_variable_params, so iomax must have run.
		/// </summary>
		public virtual LogixXplorerSymbolBrowser iooi()
		{
			proto_tab_page.GetParameters();
			if (m_dlgSymbolNameForm == null)
			{
				m_dlgSymbolNameForm = new LogixXplorerSymbolBrowser(this);
				Point location = this.ParentForm.Location;
				location.Offset(10, 10);
				m_dlgSymbolNameForm.Location = location;
				m_dlgSymbolNameForm.Disposed += new EventHandler(dlgSymbolNameForm_Disposed);

				iomjp xpact = iomjp.ape;
				xpact.AddOwnedForm(m_dlgSymbolNameForm);
			}
			m_dlgSymbolNameForm.SetController(m_xl_variable_params.iocf);
			return m_dlgSymbolNameForm;
		}

		

		/// <summary>
		/// Runs whenever the dialog is disposed, whether the user closed it or iomc did. It drops
		/// the ownership and the reference so that iooi builds a new dialog, then gives focus back
		/// to the owner.
		/// </summary>
		private void dlgSymbolNameForm_Disposed(object sender, EventArgs e)
		{
			if (m_dlgSymbolNameForm != null)
			{
				iomjp xpact = iomjp.ape;
				if (xpact != null)
					xpact.RemoveOwnedForm(m_dlgSymbolNameForm);
				m_dlgSymbolNameForm.Disposed -= new EventHandler(dlgSymbolNameForm_Disposed);
				m_dlgSymbolNameForm = null;
				if (xpact != null)
					xpact.Activate();
			}
		}

		/// <summary>
		/// Disposes the dialog if one exists. Its Disposed handler does the rest of the cleanup.
		/// </summary>
		public void iomc()
		{
			if (m_dlgSymbolNameForm != null)
			{
				m_dlgSymbolNameForm.Dispose();
				m_dlgSymbolNameForm = null;
			}
		}

		private void HideDialog()
		{
			if (m_dlgSymbolNameForm != null)
				m_dlgSymbolNameForm.Hide();
		}

		/// <summary>
		/// Writes a batch of symbols into consecutive rows of the analog and digital grids,
		/// choosing the grid for each pair by iocaw. Each grid starts at its focused row, or at its
		/// first empty row when no row is focused or the focus lies in the reserved rows. The user
		/// may be asked once whether to overwrite occupied rows and, if rows run out and the module
		/// allows it, whether to add more. An empty list does nothing.
		/// </summary>
		public void iorg(List<Pair<iocajb, string>> signals)
		{
			m_bIgnoreFocusedRowChanged = true;
			try
			{
				if (signals.Count == 0)
					return;

				// first, look where we are
				int nrSelectedAnalog = 0;
				int nrSelectedDigital = 0;
				foreach (Pair<iocajb, string> s in signals)
				{
					if (s.First.iocaw) // is digital
						nrSelectedDigital++;
					else
						nrSelectedAnalog++;
				}

				// check if they are empty
				int nFirstSelectedRowAnalog = 0;
                GridView viewAnalog = null;
                int nFirstEmptyRowAnalog = 0;
                int nrEmptyRowsAnalog = 0;
                bool bFreeSpaceAnalog = true;
				// A grid is examined only if its tab page is present. Otherwise its view stays
				// null, its counters keep their defaults and free space is assumed.
				if (iomcv.TabPages.Contains(iomdb))
				{
					viewAnalog = iomdd.iomb;
					nFirstSelectedRowAnalog = viewAnalog.FocusedRowHandle;
					if (nFirstSelectedRowAnalog < 0)
						nFirstSelectedRowAnalog = FindFirstEmptyRow(viewAnalog, -1);
					// Rows below NrRealSignalRows are never written here. With the base value of 0
					// this test is never true.
					if (nFirstSelectedRowAnalog >= 0 && nFirstSelectedRowAnalog < NrRealSignalRows(viewAnalog))
						nFirstSelectedRowAnalog = FindFirstEmptyRow(viewAnalog, -1);

					// A set stopped flag means the last row is already filled, so insertion starts
					// past the end and the grid has no room.
					if (nFirstSelectedRowAnalog == viewAnalog.DataRowCount - 1 && m_bAISIStopped[0])
						nFirstSelectedRowAnalog = viewAnalog.DataRowCount;

					bFreeSpaceAnalog = RowAvailable(viewAnalog, nFirstSelectedRowAnalog);
					// Despite the names, nFirstEmptyRowAnalog receives the count of empty rows
					// from the start row onward, and nrEmptyRowsAnalog the count of occupied ones.
					FindFreeSpace(viewAnalog, out nFirstEmptyRowAnalog, out nrEmptyRowsAnalog, nFirstSelectedRowAnalog);
				}

				int nFirstSelectedRowDigital = 0;
                GridView viewDigital = null;
                int nFirstEmptyRowDigital = 0;
                int nrEmptyRowsDigital = 0;
                bool bFreeSpaceDigital = true;
				if (iomcv.TabPages.Contains(iomdc))
				{
					viewDigital = iomde.iomb;
					nFirstSelectedRowDigital = viewDigital.FocusedRowHandle;
					if (nFirstSelectedRowDigital < 0)
						nFirstSelectedRowDigital = FindFirstEmptyRow(viewDigital, -1);
					if (nFirstSelectedRowDigital >= 0 && nFirstSelectedRowDigital < NrRealSignalRows(viewDigital))
						nFirstSelectedRowDigital = FindFirstEmptyRow(viewDigital, -1);

					if (nFirstSelectedRowDigital == viewDigital.DataRowCount - 1 && m_bAISIStopped[1])
						nFirstSelectedRowDigital = viewDigital.DataRowCount;

					bFreeSpaceDigital = RowAvailable(viewDigital, nFirstSelectedRowDigital);
					FindFreeSpace(viewDigital, out nFirstEmptyRowDigital, out nrEmptyRowsDigital, nFirstSelectedRowDigital);
				}

				// calculate if there is enough space and if we can offer choice to overwrite
				bool bOverwrite = false;
				bool bChoice = false;
				// The user is asked when a start row is occupied, or when there are fewer empty
				// rows than symbols while some rows are occupied, so overwriting could help.
				// Example: 12 rows from the start, 3 of them occupied, and 10 analog symbols; 10 >
				// 9 and 3 > 0, so the user is asked.
				if ((nrSelectedAnalog > 0 && (!bFreeSpaceAnalog ||
												(nFirstSelectedRowAnalog >= 0 && nrSelectedAnalog > nFirstEmptyRowAnalog && nrEmptyRowsAnalog > 0)))
					|| (nrSelectedDigital > 0 && (!bFreeSpaceDigital ||
													(nFirstSelectedRowDigital >= 0 && nrSelectedDigital > nFirstEmptyRowDigital && nrEmptyRowsDigital > 0))))
				{
					bChoice = true;

					DialogResult dr = MessageBox.Show(
						this.ParentForm,
						global::iomf.ioma("BrowserOverwiteSignals"),
						this.ParentForm.Text,
						MessageBoxButtons.YesNoCancel,
						MessageBoxIcon.Warning);
					if (dr == DialogResult.Yes)
						bOverwrite = true;
					else if (dr == DialogResult.Cancel)
						return;
					else if (dr == DialogResult.No)
					{
						// On No, each cursor moves to the first empty row at or after its start,
						// or to -1 if none. A null view leaves the value as it is.
						nFirstSelectedRowAnalog = FindFirstEmptyRow(viewAnalog, nFirstSelectedRowAnalog);
						nFirstSelectedRowDigital = FindFirstEmptyRow(viewDigital, nFirstSelectedRowDigital);
					}
				}

				// A -1 from the search becomes DataRowCount, a position past the end.
				if (nFirstSelectedRowAnalog < 0)
					nFirstSelectedRowAnalog = viewAnalog.DataRowCount;
				if (nFirstSelectedRowDigital < 0)
					nFirstSelectedRowDigital = viewDigital.DataRowCount;

				// calculate if we need to add extra AI/SI
				int nNrAvailableAI = (bOverwrite ? nFirstEmptyRowAnalog + nrEmptyRowsAnalog : nFirstEmptyRowAnalog);
				int nNrAvailableSI = (bOverwrite ? nFirstEmptyRowDigital + nrEmptyRowsDigital : nFirstEmptyRowDigital);
				if ((nrSelectedAnalog > 0 && nrSelectedAnalog > nNrAvailableAI)
					|| (nrSelectedDigital > 0 && nrSelectedDigital > nNrAvailableSI))
				{
					if (CanHaveVariableNrOfSignals())
					{
						if (MessageBox.Show(
						this.ParentForm,
						global::iomf.ioma("NoMoreFreeSignalsExpand"),
						this.ParentForm.Text,
						MessageBoxButtons.YesNo,
						MessageBoxIcon.Warning) == DialogResult.No)
							return;

						// The shortfall for one kind may be zero or negative, and
						// OverrideNrSignals grows only a kind whose rounded amount is positive. A
						// grid whose tab was just created gets its view fetched below.
						OverrideNrSignals(nrSelectedAnalog - nNrAvailableAI, nrSelectedDigital - nNrAvailableSI);
						if (viewAnalog == null)
                            viewAnalog = iomdd.iomb;
						if (viewDigital == null)
							viewDigital = iomde.iomb;
					}
					else
					{
						MessageBox.Show(
						this.ParentForm,
						global::iomf.ioma("NoMoreFreeSignals"),
						this.ParentForm.Text,
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
						return;
					}
				}

				bool bDigital = false;
                GridView view = null;
                int nRowHandle = 0;
				// Each symbol goes into the current row of its grid, and that grid's cursor moves
				// on after every write.
				foreach (Pair<iocajb, string> s in signals)
				{
					bDigital = s.First.iocaw;
					view = (bDigital ? viewDigital : viewAnalog);
					nRowHandle = (bDigital ? nFirstSelectedRowDigital : nFirstSelectedRowAnalog);
					// A row past the end gives null and stops the batch with an error; symbols
					// already written stay in place.
					iocajf iFace = view.GetRow(nRowHandle) as iocajf;
					if (iFace == null)
					{
						MessageBox.Show(
						this.ParentForm,
						global::iomf.ioma("NoMoreFreeSignals"),
						this.ParentForm.Text,
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
						return;
					}
					iFace.Symbol = s.Second;
					
					view.SetRowCellValue(nRowHandle, view.Columns["Symbol"] as GridColumn, s.Second);
					nRowHandle++;
					// If no question was asked yet, the first occupied row met while writing
					// triggers it once. No makes the rest of the batch skip occupied rows.
					if (!bChoice && !RowAvailable(view, nRowHandle))
					{
						bChoice = true;
						DialogResult dr = MessageBox.Show(
							this.ParentForm,
							global::iomf.ioma("BrowserOverwiteSignals"),
							this.ParentForm.Text,
							MessageBoxButtons.YesNoCancel,
							MessageBoxIcon.Warning);
						if (dr == DialogResult.No)
							bOverwrite = false;
						else if (dr == DialogResult.Yes)
							bOverwrite = true;
						else if (dr == DialogResult.Cancel)
							return;
					}

					// Without overwrite the cursor jumps to the next empty row, or to -1 when none
					// is left.
					if (!bOverwrite)
						nRowHandle = FindFirstEmptyRow(view, nRowHandle);
					if (bDigital)
						nFirstSelectedRowDigital = nRowHandle;
					else
						nFirstSelectedRowAnalog = nRowHandle;

					// Reaching exactly DataRowCount marks the grid as filled to the end for the
					// next call.
					if (nRowHandle == view.DataRowCount)
							m_bAISIStopped[(bDigital ? 1 : 0)] = true;
				}

				if (view == null)
				{
					// should never happen
					return;
				}

				// The tab shown belongs to the last symbol's kind. Focus is clamped to the last
				// row because DataRowCount itself is not a row.
				this.iomcv.SelectedTab = (bDigital ? this.iomdc : iomdb);
                if (viewAnalog != null)
                    viewAnalog.FocusedRowHandle = Math.Min(nFirstSelectedRowAnalog, viewAnalog.DataRowCount - 1);
                if (viewDigital != null)
                    viewDigital.FocusedRowHandle = Math.Min(nFirstSelectedRowDigital, viewDigital.DataRowCount - 1);
				view.LayoutChanged();
			}
			finally
			{
				m_bIgnoreFocusedRowChanged = false;
			}
		}

		/// <summary>
		/// Count of leading rows that symbol placement skips; empty-row searches start here when no
		/// start row is given. It returns 0 here, so every row is a candidate.
		/// </summary>
		protected virtual int NrRealSignalRows(GridView view)
		{
			return 0;
		}

		/// <summary>
		/// A row is free when its Symbol cell is null or empty, or when the grid has no Symbol
		/// column.
		/// </summary>
		private bool RowAvailable(GridView view, int nRowHandle)
		{
			GridColumn column = (GridColumn)view.Columns["Symbol"];
			if (column != null)
			{
				object o = view.GetRowCellValue(nRowHandle, column);
				if (o != null && o.ToString() != "")
					return false;
			}
			return true;
		}

		/// <summary>
		/// Returns the first row at or after nRowHandle whose Symbol cell is empty, or -1 if there
		/// is none. A negative start means starting after the reserved rows. A null view returns
		/// the start unchanged, which iorg relies on for a grid without a tab.
		/// </summary>
		private int FindFirstEmptyRow(GridView view, int nRowHandle = -1)
		{
			if (view == null)
				return nRowHandle;
			GridColumn column = (GridColumn)view.Columns["Symbol"];
			if (nRowHandle < 0)
				nRowHandle = NrRealSignalRows(view);

			for (int i = nRowHandle; i < view.DataRowCount; i++)
			{
				if (column != null)
				{
					object o = view.GetRowCellValue(i, column);
					if (o != null && o.ToString() != "")
						continue;
				}
				return i;
			}

			return -1;
		}

		/// <summary>
		/// Scans from nRowHandle to the end. nFirstNonUsedRow receives the number of empty rows,
		/// not an index, and nrNonUsedRows the number of occupied rows. Example: 16 rows, start 4,
		/// three rows filled gives 9 and 3.
		/// </summary>
		private void FindFreeSpace(GridView view, out int nFirstNonUsedRow, out int nrNonUsedRows, int nRowHandle = -1)
		{
			GridColumn column = (GridColumn)view.Columns["Symbol"];
			if (nRowHandle < 0)
				nRowHandle = NrRealSignalRows(view);

			nFirstNonUsedRow = 0;
			for (int i = nRowHandle; i < view.DataRowCount; i++)
			{
				if (column != null)
				{
					object o = view.GetRowCellValue(i, column);
					if (o != null && o.ToString() != "")
						continue;
				}
				nFirstNonUsedRow++;
			}
			// Math.Max keeps the result at 0 when the start lies past the end.
			nrNonUsedRows = Math.Max(0, view.DataRowCount - nRowHandle - nFirstNonUsedRow);
		}

		/// <summary>
		/// Only modules that implement IVariableNrSignalsModule can grow their signal counts.
		/// </summary>
		protected virtual bool CanHaveVariableNrOfSignals()
		{
			return iomcz is IVariableNrSignalsModule;
		}

		/// <summary>
		/// Grows the module's analog and digital signal counts by at least the requested amounts,
		/// in steps of 16. If a kind went from no signals to some, it rebuilds the tabs. It then
		/// refreshes the property grid.
		/// </summary>
		protected virtual void OverrideNrSignals(int nAddAI, int nAddSI)
		{
			bool bStructureChanged = false;
			IVariableNrSignalsModule module = iomcz as IVariableNrSignalsModule;
			if (module == null)
				return;

			// Integer division rounds up for positive input: 5 gives 16, 17 gives 32 and 0 gives
			// 0. Negative input gives 0 or less, which the > 0 tests below ignore.
			nAddAI = 16 * ((nAddAI + 15) / 16); // round up to multiple of 16
			nAddSI = 16 * ((nAddSI + 15) / 16); // round up to multiple of 16
			int nNewAI = module.NrAnalogSignals + nAddAI;
			int nNewSI = module.NrDigitalSignals + nAddSI;
			if (nAddAI > 0)
			{
				if (module.NrAnalogSignals == 0)
				{
					bStructureChanged = true;
				}
				module.NrAnalogSignals = nNewAI;
				// New empty rows exist again, so the stopped flag for this kind is cleared.
				m_bAISIStopped[0] = false;
			}
			if (nAddSI > 0)
			{
				if (module.NrDigitalSignals == 0)
				{
					bStructureChanged = true;
				}
				module.NrDigitalSignals = nNewSI;
				m_bAISIStopped[1] = false;
			}
			if (bStructureChanged) // update number of tabs
				iomag();

			iomai();
			iomcx.Refresh();
		}

		/// <summary>
		/// Opens the browser in add mode, set up for appending. For each grid it finds the first
		/// empty row after the reserved ones and the last symbol before it, focuses that row and
		/// offers that symbol as the starting tag. The digital tab and symbol are chosen only when
		/// the analog grid has no empty row but the digital grid does.
		/// </summary>
		private void linkEditSymbols_Click(object sender, EventArgs e)
		{
			int firstAISymbol = -1;
			string lastAISymbol = "";
			iocajf[] aifAllRows = iomcz.iocj(iocahb.GidiInput, true) as iocajf[];
			int index = NrRealSignalRows(iomdd.iomb);
			if (aifAllRows.Length > index)
			{
				// Starts with the first scanned row's symbol, and each occupied row replaces it.
				// It ends as the symbol just above the first empty row, or as the last row's
				// symbol if no row is empty.
				lastAISymbol = ((iocbah)aifAllRows[index]).Symbol;
				for (int i = index; i < aifAllRows.Length; i++)
				{
					if (((iocbah)aifAllRows[i]).Symbol == "")
					{
						firstAISymbol = i;
						break;
					}
					lastAISymbol = ((iocbah)aifAllRows[i]).Symbol;
				}
			}

			int firstSISymbol = -1;
			string lastSISymbol = "";
			aifAllRows = iomcz.iocl(iocahb.GidiInput, true) as iocajf[];
			index = NrRealSignalRows(iomde.iomb);
			if (aifAllRows.Length > index)
			{
				lastSISymbol = ((iocbah)aifAllRows[index]).Symbol;
				for (int j = index; j < aifAllRows.Length; j++)
				{
					if (((iocbah)aifAllRows[j]).Symbol == "")
					{
						firstSISymbol = j;
						break;
					}
					lastSISymbol = ((iocbah)aifAllRows[j]).Symbol;
				}
			}

			bool digital = (firstAISymbol < 0 && firstSISymbol >= 0);

			// A full grid gets its last row focused and its stopped flag set, so that iorg starts
			// past the end.
			if (firstAISymbol < 0)
			{
				firstAISymbol = iomdd.iomb.DataRowCount - 1;
				m_bAISIStopped[0] = true;
			}

			if (firstSISymbol < 0)
			{
				firstSISymbol = iomde.iomb.DataRowCount - 1;
				m_bAISIStopped[1] = true;
			}
			iomdd.iomb.FocusedRowHandle = firstAISymbol;
			iomde.iomb.FocusedRowHandle = firstSISymbol;

            // show the dialog
			this.iomcv.SelectedTab = (digital ? this.iomdc : iomdb);
			LogixXplorerSymbolBrowser dialog = iooi();
			// Add mode and the modeless Show differ from the grid editor, which opens the same
			// dialog modally with AddMode off.
			dialog.AddMode = true;
			dialog.DataTypeMode = qualelia.Client.IoManager.DataTypeMode.Auto;
			dialog.TagName = (digital ? lastSISymbol : lastAISymbol);
			dialog.Show();
			dialog.Activate();
		}

		/// <summary>
		/// Makes an open browser reload its content; does nothing when no dialog exists.
		/// </summary>
		public void iook()
		{
			if (m_dlgSymbolNameForm != null)
			{
				m_dlgSymbolNameForm.Reload();
			}
		}

		/// <summary>
		/// Asks the active driver to run CreateLogixAdb with the module parameters and reports the
		/// outcome through the callback. Every path after the null check calls Finished, and with
		/// no driver nothing is reported. A null reply is reported as a lost connection and a
		/// non-empty ErrorMessage as failure; both become errors through the catch block.
		/// </summary>
		public void iory(qualelia.IQualeliaCallback pTheCB)
		{
			if (pTheCB == null)
				return;
			
			var driver = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
			if (driver == null)
			{
				pTheCB.Finished();
				return;
			}
			try
			{
				var args = new CLogixAdbCreateArgs(m_xl_variable_params);
				args = driver.DoCommandEx(DiagCommandType.CreateLogixAdb, args) as CLogixAdbCreateArgs;
				if (args == null)
					throw new Exception(global::iomf.ioma("PDAServerConnectionLost"));
				if (!string.IsNullOrEmpty(args.ErrorMessage))
					throw new Exception(args.ErrorMessage);
				pTheCB.Report(qualeliaMessageType.Information, global::iomf.ioma("LogixUpdateTagsOk"), false);
				pTheCB.Finished();
			}
			catch (Exception ex)
			{
				pTheCB.Report(qualeliaMessageType.Error, ex.Message, false);
				pTheCB.Finished();
			}
		}

		/// <summary>
		/// Loads a module, and b becomes the parameter object that iooi and iory use. ioko, given
		/// the first-load flag, decides whether the open dialog is disposed, and the flag is then
		/// cleared. The parameters are passed to both extra pages as iocalv.
		/// </summary>
		public override void iomax(object a, object b)
		{
			base.iomax(a, b);
			m_xl_variable_params = b as iocaji;
			if (iomfq.ioma.ioko(m_bFirstModuleLoaded))
				iomc();
			// Calls the parameterless overload, which only matches the link to read-only mode.
			linkEditSymbols_Click();
			m_bFirstModuleLoaded = false;
			proto_tab_page.SetParameters((iocalv)m_xl_variable_params);
			diag_tab_page.Module = (iocalv)m_xl_variable_params;
		}
		
		/// <summary>
		/// Collects the connection page's edits into the parameters before the base step runs.
		/// </summary>
		public override void iomay()
		{
			proto_tab_page.GetParameters();
			base.iomay();
		}
		
		/// <summary>
		/// Setting the flag makes the next iomax treat its load as a first load.
		/// </summary>
		private void Interface_Disconnecting(object sender, EventArgs e)
		{
			m_bFirstModuleLoaded = true;
		}

		
		/// <summary>
		/// Routes the building of diagnose requests to the selected page. Diagnostics wins when it
		/// is selected, and no requests are added when neither page is selected.
		/// </summary>
		protected override void iomar(IDiagnoseProvider a, List<DiagnoseRequest> b, ref int c)
		{
			if (pageDiagnostics.Selected)
			{
				diag_tab_page.AddRequests(a, b, ref c);
				return;
			}

			if (pageProtocol.Selected)
				proto_tab_page.AddDiagnoseRequests(a, b, ref c);	        
		}

		/// <summary>
		/// Results are used only when b equals iomdh. They go to the page selected at arrival time,
		/// so results arriving after a tab switch reach the new page or no page at all.
		/// </summary>
		public override void iomac(string a, int b, object[] c)
		{
			if (b != iomdh)
				return;
			
			if (pageDiagnostics.Selected)
			{	
				diag_tab_page.SetResults(c);
				return;
			}

			if (pageProtocol.Selected)
				proto_tab_page.SetQualeliaHandle(c);
		}

		/// <summary>
		/// Any tab selection calls ioml; a null new tab is ignored.
		/// </summary>
		protected virtual void OnModuleConfigTab_Changed(Crownwood.DotNetMagic.Controls.TabControl tabControl, Crownwood.DotNetMagic.Controls.TabPage tabPageOld, Crownwood.DotNetMagic.Controls.TabPage tabPageNew)
		{
			if (tabPageNew != null)
				ioml();
		}
	    
		/// <summary>
		/// Keeps the stopped flag and the open browser in step with navigation by the user. Any
		/// focus change outside iorg clears that grid's flag. If the browser is visible, its tag is
		/// set to the focused row's symbol, or to the symbol of the row above when the row is
		/// empty, and the browser is activated.
		/// </summary>
		private void SymbolGridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			if (m_bIgnoreFocusedRowChanged)
				return;

			GridView view = sender as GridView;
			if (view == null)
				return;

			if (view == iomdd.iomb)
				m_bAISIStopped[0] = false;
			else if (view == iomde.iomb)
				m_bAISIStopped[1] = false;

			iocajf iFace = view.GetRow(e.FocusedRowHandle) as iocajf;
			if (iFace == null)
				return;
			
			if (m_dlgSymbolNameForm != null && m_dlgSymbolNameForm.Visible)
			{
				if (iFace.Symbol != "")
					m_dlgSymbolNameForm.TagName = iFace.Symbol;
				else
				{
					string symbol = "";
					int nPrevRowHandle = e.FocusedRowHandle - 1;
					if (nPrevRowHandle >= 0)
					{
						iocajf prevIface = view.GetRow(nPrevRowHandle) as iocajf;
						if (prevIface != null && prevIface.Symbol != "")
							symbol = prevIface.Symbol;
					}
					m_dlgSymbolNameForm.TagName = symbol;
				}
				m_dlgSymbolNameForm.Activate();
			}
		}
	}

	/// <summary>
	/// Wraps a grid cell button editor with a single ellipsis button that opens the module
	/// control's symbol browser modally for the focused row.
	/// </summary>
	internal class iomafj
    {
        protected RepositoryItemButtonEdit m_ctlSymbolGridEditor;
        public z iomb;

        public RepositoryItemButtonEdit ioma
        {
            get { return m_ctlSymbolGridEditor; }
        }
        
        public iomafj()
        {
            m_ctlSymbolGridEditor = new RepositoryItemButtonEdit();
            ((RepositoryItem)m_ctlSymbolGridEditor).Name = "LogixSymbolGridEditor";
            // Clears the default buttons so that only the ellipsis remains.
            m_ctlSymbolGridEditor.Buttons.Clear();
            m_ctlSymbolGridEditor.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
            m_ctlSymbolGridEditor.ButtonClick += new ButtonPressedEventHandler(OnSymbol_ButtonClick);
        }

        /// <summary>
        /// Finds the owning iomafi three parents up and the focused row's signal, and returns
        /// quietly if either is missing. The browser opens modally in edit mode, with the cell text
        /// as starting tag, or the row above's symbol when the cell is empty. On OK the tag is
        /// written into the editor and the signal, and the editor closes. Any exception is
        /// swallowed.
        /// </summary>
        protected virtual void OnSymbol_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            ButtonEdit ButtonEditSender = sender as ButtonEdit;
            GridView view = iomb.iomb;
            IWin32Window pWnd = iomb.ParentForm;

            try
            {
                iomafi pModCtrl = iomb.Parent.Parent.Parent as iomafi;
                if (pModCtrl == null)
                    return;

                iocajf signal = view.GetRow(view.FocusedRowHandle) as iocajf;
                if (signal == null)
                    return;

                LogixXplorerSymbolBrowser dialog = pModCtrl.iooi();
                if (dialog != null)
                {
                    dialog.AddMode = false;
                    // The value 1 or 2 is chosen by iomb.ioma and cast to the enum as a number.
                    dialog.DataTypeMode = (qualelia.Client.IoManager.DataTypeMode)((iomb.ioma)  ? 1 : 2);
                    string symbol = ButtonEditSender.Text;
                    if (symbol == "")
                    {
                        int prevRowHandle = view.FocusedRowHandle - 1;
                        if (prevRowHandle >= 0)
                        {
                            iocajf prevSignal = view.GetRow(prevRowHandle) as iocajf;
                            if (prevSignal != null && prevSignal.Symbol != "")
                                symbol = prevSignal.Symbol;
                        }
                    }
                    dialog.TagName = symbol;

                    if (dialog.ShowDialog(iomb) == DialogResult.OK)
                    {
                        ButtonEditSender.EditValue = dialog.TagName;
                        ButtonEditSender.SelectAll();

                        signal.Symbol = dialog.TagName;
                        view.CloseEditor();
                    }
                }
            }
            catch (Exception)
            { }
        }
    }
}
