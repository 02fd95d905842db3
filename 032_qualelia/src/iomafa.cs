using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Diagnostics;
using qualelia.IoConfiguration;
using qualelia.Utility;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;

using qualelia.Client.IoManager;
using DevExpress.XtraGrid.Views.Base;

partial class iomafa : iomjl
{
	public iomafa()
	{
		operandMode = iocaju.Decimal;
		addRowPending = new bool[2];

		this.InitializeComponent();
		// the grids' rows are the Melsec signals (their operand columns)
		iomdd.iomc(typeof(iocajy));
		iomde.iomc(typeof(iocajy));
		connectionControl = new MelsecConnControl();

		// make sure the first tab is statistics, the second connection etc.
		iomcv.SelectedIndex = 0;
		iomcv.SelectionChanged += OnTabSelectionChanged;
		
		// enable drop support
		iomcv.AllowDrop = true;

		// add event handlers
		iomdd.iomb.FocusedRowChanged += OnGridFocusedRowChanged;
		iomdd.iomh += OnGridCellValueChanging;
		iomdd.iomj += OnGridContextMenuNeeded;
		iomdd.iomb.RowCellStyle += OnGridRowCellStyle;

		iomde.iomb.FocusedRowChanged += OnGridFocusedRowChanged;
		iomde.iomh += OnGridCellValueChanging;
		iomde.iomj += OnGridContextMenuNeeded;
		iomde.iomb.RowCellStyle += OnGridRowCellStyle;

		// diagnose tab
		diagnosticsControl = new qualelia.Dynamic.Profinet.MelsecDiagnoseControl(this);
		diagnosticsControl.Dock = DockStyle.Fill;

		AutoScaleMode = AutoScaleMode.None;
		iomi(190);

		linkAddParams.LinkArea = new LinkArea(0, linkAddParams.Text.Length);

		// -1 means no operand mode is stored. The older boolean hex setting is then used, and the
		// result is written back as the new setting by the property setter.
		int storedOperandMode = Profiler.ReadProfileInt("MELSEC", "OperandMode", -1);
		if (storedOperandMode != -1)
		{
			OperandMode = (iocaju) storedOperandMode;
		}
		else
		{
			bool showHex = Profiler.ReadProfileBool("MELSEC", "ShowHexOperands", false);
			OperandMode = showHex ? iocaju.Hexadecimal : iocaju.Decimal;
		}
	}

	#region #### members ####

	//* operands
	public iocaju OperandMode
	{
		get { return operandMode; }
		set
		{
			if (operandMode == value)
				return;
			operandMode = value;
			// store current setting
			Profiler.WriteProfileInt("MELSEC", "OperandMode", (int) operandMode);

			// set static value - is ok because the browser must be recreated for each job edit dialog
			iocajv.ioca = operandMode;
		}
	}
		
	protected MelsecConnControl connectionControl;
	protected TabPage connectionTab;
	protected TabPage diagnosticsTab;

	private qualelia.Dynamic.Profinet.MelsecDiagnoseControl diagnosticsControl;

	private ToolStripMenuItem operandModeMenu;
	private ToolStripMenuItem octalMenu;
	private ToolStripMenuItem decimalMenu;
	private ToolStripMenuItem hexadecimalMenu;
	private iocaju operandMode;
	private iocakb moduleData;

	protected bool addingSignals;
	/// <summary>Workaround for bug when starting browsing while focus on last item 
	/// (only when using synchronous notifications). </summary>
	protected bool[] addRowPending;
	protected bool isLoading;

	private qualelia.Plugins.Mitsubishi.MelsecOperandEditForm browser;
	#endregion

	public void RefreshOperands()
	{
		iomdd.iombw();
		ioml();
	}

	#region #### virtual things ####

	protected override void iomag(bool reload)
	{
		base.iomag(reload);

		// connection
		if (connectionTab == null)
		{
			connectionTab = new TabPage(global::iomf.ioma("Connection"), connectionControl.ConfigControl, iomcv.ImageList, (int)AppIcons.Connection);
			// The connection tab is kept at index 1. It is re-inserted if other tabs moved it.
			iomcv.TabPages.Insert(1, connectionTab);
		}
		else
		{
			if (iomcv.TabPages.IndexOf(connectionTab) != 1)
			{
				if ( iomcv.TabPages.Contains(connectionTab))
				{
					iomcv.TabPages.Remove(connectionTab);
				}
				iomcv.TabPages.Insert(1, connectionTab);
			}
		}

		// diagnose
		if (!iomcz.ioct(iomdf))
		{
			if (diagnosticsTab != null && iomcv.TabPages.Contains(diagnosticsTab))
			{
				iomcv.TabPages.Remove(diagnosticsTab);
			}
		}
		else if (diagnosticsTab == null)
		{
			diagnosticsTab = new TabPage(global::iomf.ioma("Diagnostics"), diagnosticsControl, iomcv.ImageList, (int)AppIcons.Diagnostics);
			iomcv.TabPages.Add(diagnosticsTab);
		}
		else if (!iomcv.TabPages.Contains(diagnosticsTab))
		{
			iomcv.TabPages.Add(diagnosticsTab);
		}

		// First digital, then analog -> would be nice to see analog first
		int analogIdx = iomcv.TabPages.IndexOf(iomdb);
		int digitalIdx = iomcv.TabPages.IndexOf(iomdc);

		// Digital is moved in front of analog only when both tabs are present past index 0.
		if (analogIdx > 0 && digitalIdx > 0 &&
		    analogIdx > digitalIdx)
		{
			if (iomcv.TabPages.Contains(iomdc))
			{
				iomcv.TabPages.Remove(iomdc);
			}
			iomcv.TabPages.Insert(analogIdx, iomdc);
		}
	}

	protected override void ionk()
	{
		base.ionk();
		linkAddParams.Enabled = !iomcz.IsReadOnly;
		connectionControl.SetReadOnly(iomcz.IsReadOnly);
	}

	public override void iomax(object config, object data)
	{
		// The flag blocks OnGridCellValueChanging from reacting to values set while loading.
		isLoading = true;
		base.iomax(config, data);
		isLoading = false;
		moduleData = data as iocakb;
		connectionControl.LoadData(moduleData);
		diagnosticsControl.ShowConfigurationGroup(iomcz, iomdf);
		AttachOperandEditors();
	}

	public override void iomay()
	{
		connectionControl.SaveData();
		base.iomay();
	}

	protected override void iomar(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int requestId)
	{
		// Only the visible tab collects diagnose requests. iomac below routes results the same way
		// and drops those whose id does not match iomdh.
		if (connectionTab.Selected)
		{
			connectionControl.AddDiagnoseRequests(provider, requests, ref requestId);
		}
		else if (diagnosticsTab != null && diagnosticsTab.Selected)
		{
			diagnosticsControl.AddRequests(provider, requests, ref requestId);
		}
		else if (iomdb.Selected)
		{
			base.iomar(provider, requests, ref requestId);
		}
	}

	public override void iomac(string name, int requestId, object[] results)
	{
		if (requestId != iomdh)
			return; // ignore result
		if (connectionTab.Selected)
		{
			connectionControl.HandleDiagnoseResults(results);
		}
		else if (diagnosticsTab != null && diagnosticsTab.Selected)
		{
			diagnosticsControl.DiagnoseResponse(results);
		}
		else if (iomdb.Selected)
		{
			base.iomac(name, requestId, results);
		}
	}
	#endregion

	#region #### events ####
	
	protected void OnGridFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
	{
		// Programmatic focus moves while signals are written must not reset the pending flags or
		// steer the browser.
		if (addingSignals)
			return;

		GridView g = sender as GridView;
		if (g == null)
			return;

		// 1.0.3: add new signals when kicking on last row
		if (g == iomdd.iomb)
			addRowPending[0] = false; // analog grid
		else if (g == iomde.iomb)
			addRowPending[1] = false; // digital grid

		iocajy dataRow = g.GetRow(e.FocusedRowHandle) as iocajy;
		if (dataRow == null)
			return;
		
		// modeless browse dialog => drag signals in browse dialog and drop in job dialog
		if (browser != null && browser.Visible)
		{
			if (dataRow.iojh != "")
			{
				browser.SetOperand(dataRow.Operand);
			}
			else
			{
				// if the new row has no operand, we're positioned
				// on the next free signal after a non-empty row. Decrease operand
				// so we're on the last used signal
				int prevRow = e.FocusedRowHandle - 1;
				
				if (prevRow >= 0)
				{
					iocajy prevDataRow = g.GetRow(prevRow) as iocajy;
					if (prevDataRow != null && prevDataRow.iojh != "")
					{
						MelsecOperand op = new MelsecOperand(prevDataRow.Operand);
						op.AdvanceAddress();
						browser.SetOperand(op);
					}
				}
			}
			browser.Activate();
		}
	}
	
	protected virtual void OnTabSelectionChanged(TabControl tabControl, TabPage tpOld, TabPage tpNew)
	{
		if (tpNew != null)
		{
			ioml();
		}

		if (tpOld == connectionTab)
		{
			connectionControl.SaveData(); // stop status timer
			iomcx.Refresh(); // dunno why this is necessary
		}

		// modeless browse dialog: change digital/analog stuff
		if (browser != null && browser.Visible)
		{
			if (tpNew == iomdb)
			{
				browser.DataType = DataTypeMode.Analog;
				// The handler is called directly so the browser follows the focused row of the
				// newly shown list. Handle -1 stands for "no previous row".
				OnGridFocusedRowChanged(iomdd.iomb, new FocusedRowChangedEventArgs(-1, iomdd.iomb.FocusedRowHandle));
			}
			else if (tpNew == iomdc)
			{
				browser.DataType = DataTypeMode.Digital;
				OnGridFocusedRowChanged(iomde.iomb, new FocusedRowChangedEventArgs(-1, iomde.iomb.FocusedRowHandle));
			}
		}
	}

	/// <summary>Color operand in red color if is not valid.</summary>
	private void OnGridRowCellStyle(object sender, RowCellStyleEventArgs e)
	{
		GridView g = sender as GridView;
		if (e.Column.FieldName == "Operand")
		{
			// The selected row in the focused grid keeps its selection colors.
			if (g.IsRowSelected(e.RowHandle) && g.IsFocusedView) return;

			iocajy dataRow = g.GetRow(e.RowHandle) as iocajy;

			if (dataRow != null)
			{
				if (dataRow.Operand.Error)
					e.Appearance.ForeColor = Color.Red;
				else
				{
					// mark signals where Digital flag differs from signal name with orange color (signals still work). Fixed#260
					if (dataRow is iocbao analogModule && analogModule.Digital != dataRow.Operand.IsDigital)
						e.Appearance.ForeColor = Color.Orange;
				}
			}
		}
	}

	/// <summary>
	/// Adds the given operands as signals to the analog and digital grids.
	/// </summary>
	/// <param name="operands">The operands to add</param>
	public virtual void AddOperands(List<MelsecOperand> operands)
	{
		addingSignals = true; // don't adopt MKS name
		try
		{
			if (operands == null || operands.Count == 0)
				return;

			int ana = 0; // count analog signals
			int dig = 0; // count digital signals

			// count how many analog/digital signals we have, prepare grids

			foreach (MelsecOperand op in operands)
			{
				if (op.IsDigital)
					dig++;
				else
					ana++;
			}

			int anaStart = 0;
			GridView ga = null;
			int anaUsed = 0;  // how many rows of the grid are used?
			int anaFree = 0;  // how many rows are free?
			bool anaFirstAdress = true;


			if (iomcv.TabPages.Contains(iomdb))
			{
				ga = iomdd.iomb;
				anaStart = ga.FocusedRowHandle;
				if (anaStart < 0)
				{
					// Can happen when FocusedRowHandle is on a group row
					anaStart = FindFreeRow(ga);
				}

				// The found Handle could be less then first valid Signal row of the grid.  
				// This could be decause some rows are unvalid... so we will check all from first signal row 
				// and get first valid new signal row
				if (anaStart >= 0 && anaStart < GetFirstSignalRow(ga))
				{
					// Sting of the row is less then first valid Signal row of the grid.   
					anaStart = FindFreeRow(ga);
				}

				// 1.0.3: if this is the last row, we have to add a row 
				// (workaround for celledit lag bug)
				if (anaStart == ga.DataRowCount - 1 && addRowPending[0])
					anaStart = ga.DataRowCount;

				anaFirstAdress = IsRowEmpty(ga, anaStart);
				CountRows(ga, out anaUsed, out anaFree, anaStart);
			}

			int digStart = 0;
			GridView gd = null;
			int digUsed = 0; // how many rows of the grid are used?
			int digFree = 0; // how many rows are free?
			bool digFirstAdress = true;

			if (iomcv.TabPages.Contains(iomdc))
			{
				gd = iomde.iomb;
				digStart = gd.FocusedRowHandle;
				if (digStart < 0)
				{
					// Can happen when FocusedRowHandle is on a group row
					digStart = FindFreeRow(gd);
				}

				// The found Handle could be less then first valid Signal row of the grid.  
				// This could be decause some rows are unvalid... so we will check all from first signal row 
				// and get first valid new signal row
				if (digStart >= 0 && digStart < GetFirstSignalRow(gd))
				{
					// Sting of the row is less then first valid Signal row of the grid.  
					digStart = FindFreeRow(gd);
				}
					
				// 1.0.3: if this is the last row, we have to add a row 
				// (workaround for celledit lag bug)
				if (digStart == gd.DataRowCount - 1 && addRowPending[1])
					digStart = gd.DataRowCount;

				digFirstAdress = IsRowEmpty(gd, digStart);
				CountRows(gd, out digUsed, out digFree, digStart);
			}

			bool overwrite = false;
			bool bAccepted = false;

			// The overwrite question is asked only if one of two things holds for a list that
			// receives operands. Either the start row already has a name, or there are more
			// operands than empty rows from the start and named rows follow. If the answer is No,
			// the start moves to the next empty row. Cancel leaves the grids unchanged.
			if ((ana > 0 && (anaFirstAdress == false || (anaStart >= 0 && ana > anaUsed && anaFree > 0))) ||
			    (dig > 0 && (digFirstAdress == false || (digStart >= 0 && dig > digUsed && digFree > 0))))
			{
				// there are already signals...
				bAccepted = true;
				DialogResult d = MessageBox.Show(ParentForm, global::iomf.ioma("BrowserOverwiteSignals"),
					ParentForm.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
				if (d == DialogResult.Yes)
					overwrite = true;
				else if (d == DialogResult.Cancel)
					return;
				else if (d == DialogResult.No)
				{
					anaStart = FindFreeRow(ga, anaStart);
					digStart = FindFreeRow(gd, digStart);
				}
			}

			// FindFreeRow returns -1 when every row from the start is named. The start then points
			// one past the last row, so the space check below forces expansion or stops.
			if (anaStart < 0)
			{
				// last row -> starts on last row always (not yet an empty row)
				anaStart = ga.DataRowCount;
			}

			if (digStart < 0)
			{
				digStart = gd.DataRowCount;
			}

			// With overwrite, named rows after the start also count as space. Otherwise only empty
			// rows count. For example, 4 empty and 6 named rows give room for 10 with overwrite
			// and 4 without.
			int anaStartFree = (overwrite ? anaUsed + anaFree : anaUsed);
			int digStartFree = (overwrite ? digUsed + digFree : digUsed);

			// When the analog or digital rows run out, the module is asked to grow by exactly the
			// missing count. For example, 5 analog operands with 2 usable rows ask for 3 more.
			// ExpandModule rounds that up to a multiple of 16. Writing then still begins at the
			// old start rows.
			if (ana > 0 && ana > anaStartFree ||
				dig > 0 && dig > digStartFree)
			{
				// no space for signals
				if (CanExpandModule())
				{
					// expandable
					// 1.0.3: confirm automatic update of signal rows
					if (MessageBox.Show(ParentForm, global::iomf.ioma("NoMoreFreeSignalsExpand"),
						ParentForm.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
						return;

					// resize module, new grid contents should be added (real scan)
					ExpandModule(ana - anaStartFree, dig - digStartFree);

					// resize grid and update "last" row (when no scan, immediately)
					if (ga == null)
						ga = iomdd.iomb;
					if (gd == null)
						gd = iomde.iomb;
				}
				else
				{
					MessageBox.Show(ParentForm, global::iomf.ioma("NoMoreFreeSignals"), ParentForm.Text,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}

			// write signals (when a resize occured, this still begins at start, because
			// the first row added by resize might be removed again)

			bool isDigital = false;
			GridView grid = null;
			int row = 0;

			foreach (MelsecOperand op in operands)
			{
				isDigital = op.IsDigital;
				grid = isDigital ? gd : ga;
				row = isDigital ? digStart : anaStart;

				// A row beyond the grid yields no data object. This stops writing partway through,
				// and operands already written stay in the grid.
				if (!(grid.GetRow(row) is iocajy data))
				{
					MessageBox.Show(ParentForm, global::iomf.ioma("NoMoreFreeSignals"), ParentForm.Text,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				grid.SetRowCellValue(row, grid.Columns["Operand"], op);
				row++;

				// If nothing was asked before, the question is put once, as soon as the next
				// target row already holds a name.
				if (!bAccepted)
				{
					if (!IsRowEmpty(grid, row))
					{
						// not my area...
						bAccepted = true;
						DialogResult d = MessageBox.Show(ParentForm, global::iomf.ioma("BrowserOverwiteSignals"),
							ParentForm.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
						if (d == DialogResult.No)
						{
							overwrite = false;
						}
						else if (d == DialogResult.Yes)
						{
							overwrite = true;
						}
						else if (d == DialogResult.Cancel)
							return;
					}
				}

				// Without overwrite, named rows are skipped, so the next operand lands on the
				// following empty row. The result may be -1 when none is left.
				if (!overwrite)
					row = FindFreeRow(grid, row);

				if (isDigital)
					digStart = row;
				else
					anaStart = row;

				// 1.0.3: bug workaround -> add row
				if (row == grid.DataRowCount)
					addRowPending[isDigital ? 1 : 0] = true;
			}

			if (grid == null)
				return;	// nothing to do

			// select tab and row "last" row
			iomcv.SelectedTab = isDigital ? iomdc : iomdb;
			if (ga != null)
				ga.FocusedRowHandle = Math.Min(anaStart, ga.DataRowCount - 1);
			if (gd != null)
				gd.FocusedRowHandle = Math.Min(digStart, gd.DataRowCount - 1);

			grid.LayoutChanged(); // repaint grid
		}
		finally
		{
			addingSignals = false;
		}
	}

	protected virtual int GetFirstSignalRow(GridView grid)
	{
		return 0;
	}

	/// <summary>
	/// Return whether or not the signal name is empty (valid position for new signal names)
	/// </summary>
	/// <param name="g">Grid which containing signal data</param>
	/// <param name="row">The row to check name for</param>
	private bool IsRowEmpty(GridView g, int row)
	{
		GridColumn opCol = g.Columns["OperandName"];
		if (opCol != null)
		{
			object val = g.GetRowCellValue(row, opCol);
			if (val != null && val.ToString() != "")
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Search for the first available position for adding a new signal.
	/// </summary>
	/// <param name="g">The grid to search within</param>
	/// <param name="start">The row to start the search</param>
	private int FindFreeRow(GridView g, int start = -1)
	{
		if (g == null)
			return start;
		GridColumn col = g.Columns["OperandName"];
		if (start < 0)
		{
			start = GetFirstSignalRow(g);
		}

		for (int i = start; i < g.DataRowCount; i++)
		{
			if (col != null)
			{
				object val = g.GetRowCellValue(i, col);
				if (val != null && val.ToString() != "")
				{
					continue; // not of interest (it is preset)
				}
			}

			return i; // not set yet
		}
		return -1; // searched end, not found
	}

	/// <summary>
	/// Count the rows available for new signals.
	/// </summary>
	/// <param name="g">The grid to search within</param>
	/// <param name="start">The row to start the search</param>
	/// <param name="use">Number of rows without signal name (starting with 'start')</param>
	/// <param name="free">Number of remaining rows after 'start'</param>
	private void CountRows(GridView g, out int use, out int free, int start = -1)
	{
		GridColumn col = g.Columns["OperandName"];
		if (start < 0)
		{
			start = GetFirstSignalRow(g);
		}

		use = 0;

		for (int i = start; i < g.DataRowCount; i++)
		{
			if (col != null)
			{
				object val = g.GetRowCellValue(i, col);
				if (val != null && val.ToString() != "")
				{
					continue; // not of interest (it is preset)
				}
			}

			// no operand => location for new signal
			use++;
		}

		// Named rows from the start onward, e.g. 10 rows from 2 with 3 empty leaves 5. The
		// Math.Max keeps it at 0 when start is past the end.
		free = Math.Max(0, g.DataRowCount - start - use);
	}

	/// <summary>Open context menu in browser when right-clicking gridcontrol.</summary>
	protected void OnGridContextMenuNeeded(object sender, qualelia.Controls.GridContextMenuEventArgs e)
	{
		// not when in detail view
		if (e.HitInfo.Column != null && ((BaseView) e.HitInfo.Column.View).IsDetailView)
			return;

		if (operandModeMenu == null)
		{
			operandModeMenu = new ToolStripMenuItem(global::iomf.ioma("OperandMode"));
			octalMenu = new ToolStripMenuItem(global::iomf.ioma("Octal"), null, OnOperandModeMenuClick);
			decimalMenu = new ToolStripMenuItem(global::iomf.ioma("Decimal"), null, OnOperandModeMenuClick);
			hexadecimalMenu = new ToolStripMenuItem(global::iomf.ioma("Hexadecimal"), null, OnOperandModeMenuClick);
			operandModeMenu.DropDownItems.Add(octalMenu);
			operandModeMenu.DropDownItems.Add(decimalMenu);
			operandModeMenu.DropDownItems.Add(hexadecimalMenu);
		}

		switch (OperandMode)
		{
			case iocaju.Octal:
				octalMenu.Checked = true;
				decimalMenu.Checked = false;
				hexadecimalMenu.Checked = false;
				break;
			case iocaju.Decimal:
				octalMenu.Checked = false;
				decimalMenu.Checked = true;
				hexadecimalMenu.Checked = false;
				break;
			case iocaju.Hexadecimal:
				octalMenu.Checked = false;
				decimalMenu.Checked = false;
				hexadecimalMenu.Checked = true;
				break;
		}

		e.TopMenu.Items.Add(operandModeMenu);
	}

	/// <summary>Handles context sensitive menu actions</summary>
	protected void OnOperandModeMenuClick(object sender, EventArgs e)
	{
		if (sender == octalMenu)
		{
			OperandMode = iocaju.Octal;
		}
		else if (sender == decimalMenu)
		{
			OperandMode = iocaju.Decimal;
		}
		else if (sender == hexadecimalMenu)
		{
			OperandMode = iocaju.Hexadecimal;
		}

		iomdd.iombw();
		iomde.iombw();
	}

	/// <summary>Disable editing variable names.</summary>
	protected void OnGridCellValueChanging(object sender, iomcd e)
	{
		if (isLoading || addingSignals)
			return;

		if (e.iomd)
			return;

		if (e.iomb == "OperandName")
		{
			// editing variable name
			iocajy data = e.ioma as iocajy;
			if (data != null)
				e.ioma.Active = !data.Operand.Error;
		}
	}
	#endregion

	protected virtual bool CanExpandModule()
	{
		return iomcz is IVariableNrSignalsModule;
	}

	protected virtual void ExpandModule(int ana, int dig)
	{
		bool wasEmpty = false;
		IVariableNrSignalsModule exmod = iomcz as IVariableNrSignalsModule;

		if (exmod == null)
			return;

		// round to multiple of 16
		ana = 16 * ((ana + 15) / 16);
		dig = 16 * ((dig + 15) / 16);

		int moduleAna = exmod.NrAnalogSignals + ana;
		int moduleDig = exmod.NrDigitalSignals + dig;
			
		if (ana > 0)
		{
			// When a list goes from zero signals to some, its tab may not exist yet. The tabs are
			// rebuilt before the grids are refreshed.
			if (exmod.NrAnalogSignals == 0)
				wasEmpty = true; // 0 tags -> no tags
			exmod.NrAnalogSignals = moduleAna;
			addRowPending[0] = false;
		}
		if (dig > 0)
		{
			if (exmod.NrDigitalSignals == 0)
				wasEmpty = true; // 0 tags -> no tags
			exmod.NrDigitalSignals = moduleDig;
			addRowPending[1] = false;
		}

		if (wasEmpty)
			iomag();
		iomai();
		iomcx.Refresh();
	}

	private void OnAddParamsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		if (moduleData == null)
			return;

		// PlcAddressbookProvider doesn't supply an xml
		iocajt.iocb gen = iocajt.iocb.ioca(moduleData.ioca.PlcType);
		if (gen == null)
			return;

		int startRow = -1;
		bool isAna = true;
		MelsecOperand todo = new MelsecOperand();
		MelsecOperand firstEmpty = todo;

		iocajy[] rows = iomcz.iocj(iocahb.SignalTypeStatisticsSync, true) as iocajy[];
		int i = GetFirstSignalRow(iomdd.iomb);
		// The first analog row at or after the first signal row that has no name becomes the
		// start. Otherwise the address after the last named row there seeds the browser. The
		// digital list is searched next only if analog has no empty row.
		if (rows.Length > i)
		{
			// first possible empty row before template is last existing name
			// (even before the first existing name)
			todo = rows[i].Operand;
			firstEmpty = rows[i].Operand;

			for (int j = i; j < rows.Length; j++)
			{
				if (rows[j].iojh == "")
				{
					// empty after staring to type something: use it!
					startRow = j;
					break;
				}

				// if typing starts after this, this could be the first "empty" 
				if (rows[j].iojh != "")
					firstEmpty = rows[j].Operand;
			}
		}

		if (startRow < 0)
		{
			// continue with digital grid
			isAna = false;

			// not found in analog => check digital
			rows = iomcz.iocl(iocahb.SignalTypeStatisticsSync, true) as iocajy[];
			i = GetFirstSignalRow(iomde.iomb);
			if (rows.Length > i)
			{
				// first possible empty row before template is last existing name
				// (even before the first existing name)
				firstEmpty = rows[i].Operand;

				for (int j = i; j < rows.Length; j++)
				{
					if (rows[j].iojh == "")
					{
						// empty after staring to type something: use it!
						startRow = j;
						break;
					}

					// if typing starts after this, this could be the first "empty" 
					if (rows[j].iojh != "")
						firstEmpty = rows[j].Operand;
				}
			}
		}

		// No empty row in either list sends focus to row 0. Analog is used if it has signals. The
		// browser starts from the first analog operand, or from a default operand.
		if (startRow < 0)
		{
			startRow = 0;	// start at the first row, analog grid if it has signals
			isAna = iomcz.iocj(iocahb.SignalTypeStatisticsSync, true).Length > 0;
			firstEmpty = new MelsecOperand(todo);
		}
		else
		{
			firstEmpty = new MelsecOperand(firstEmpty);
			firstEmpty.AdvanceAddress();
		}

		if (isAna)
		{
			iomdb.Selected = true;
			iomdd.iomb.FocusedRowHandle = startRow;
		}
		else
		{
			iomdc.Selected = true;
			iomde.iomb.FocusedRowHandle = startRow;
		}

		qualelia.Plugins.Mitsubishi.MelsecOperandEditForm dlg = GetBrowser();
		dlg.AccessMode = true;
		dlg.DataType = isAna ? DataTypeMode.Analog : DataTypeMode.Digital;
		dlg.MelsecCmdType = gen.iocc;
		dlg.SetOperand(firstEmpty);
		dlg.Show();
		dlg.Activate();
	}

	/// <summary>
	/// Return the browser, creating it if necessary
	/// </summary>
	/// <returns></returns>
	public virtual qualelia.Plugins.Mitsubishi.MelsecOperandEditForm GetBrowser()
	{
		if (browser == null)
		{
			browser = new qualelia.Plugins.Mitsubishi.MelsecOperandEditForm(this);
			Point p = ParentForm.Location;
			p.Offset(10, 10);
			browser.Location = p;
			// When the browser is disposed, the field is cleared, so GetBrowser builds a new one
			// next time.
			browser.Disposed += OnBrowserDisposed;
			iomjp.ape.AddOwnedForm(browser);
		}
		return browser;
	}

	private void OnBrowserDisposed(object sender, EventArgs e)
	{
		if (browser != null)
		{
			iomjp loader = iomjp.ape;
			if (loader != null)
				loader.RemoveOwnedForm(browser);
			browser.Disposed -= OnBrowserDisposed;
			browser = null;
			if (loader != null)
				loader.Activate(); // Fixed ticket #37425
				// take back focus from module dialog
				// (shouldn't we make it impossible for the module dialog to deactivate the main window)
		}
	}
	#region #### dispose ####

	private IContainer components;
	
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (components != null)
				components.Dispose();
		}
		base.Dispose(disposing);
	}

	#endregion

	#region #### designer oida ####
	private iomw addPanel;
	protected System.Windows.Forms.LinkLabel linkAddParams;

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomafa));
		this.addPanel = new iomw();
		this.linkAddParams = new System.Windows.Forms.LinkLabel();
		this.iomcv.SuspendLayout();
		this.iomcw.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.iomcy)).BeginInit();
		this.iomdb.SuspendLayout();
		this.iomdc.SuspendLayout();
		this.addPanel.SuspendLayout();
		this.SuspendLayout();
		//
		// iomcv
		//
		this.iomcv.Controls.SetChildIndex(this.iomcw, 0);
		//
		// iomcw
		//
		this.iomcw.Controls.Add(this.addPanel);
		this.iomcw.Controls.SetChildIndex(this.iomcx, 0);
		this.iomcw.Controls.SetChildIndex(this.iomcy, 0);
		this.iomcw.Controls.SetChildIndex(this.addPanel, 0);
		//
		// iomcx
		//
		resources.ApplyResources(this.iomcx, "propGrid");
		//
		// addPanel
		//
		resources.ApplyResources(this.addPanel, "addPanel");
		this.addPanel.ioma = System.Drawing.SystemColors.ControlDark;
		this.addPanel.Controls.Add(this.linkAddParams);
		this.addPanel.Name = "addPanel";
		//
		// linkAddParams
		//
		resources.ApplyResources(this.linkAddParams, "linkAddParams");
		this.linkAddParams.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
		this.linkAddParams.Name = "linkAddParams";
		this.linkAddParams.TabStop = true;
		this.linkAddParams.UseCompatibleTextRendering = true;
		this.linkAddParams.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnAddParamsLinkClicked);
		//
		// iomafa
		//
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Name = "MelsecModuleControl";
		this.iomcv.ResumeLayout(false);
		this.iomcw.ResumeLayout(false);
		this.iomcw.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.iomcy)).EndInit();
		this.iomdb.ResumeLayout(false);
		this.iomdc.ResumeLayout(false);
		this.addPanel.ResumeLayout(false);
		this.addPanel.PerformLayout();
		this.ResumeLayout(false);

	}



	#endregion
}
