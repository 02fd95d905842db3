/*
 * Builds a module editor with a connection tab, a diagnostics tab and a "Select symbols" link that
 * opens one shared symbol form. Picked symbols are fed into the analog or digital grid.
 * `GetSymbolForm` creates that form lazily and reuses it; its `Disposed` handler clears the field,
 * so the next call builds a fresh form. `AddSymbol` fills rows one by one and wraps between the
 * analog and digital grids. Diagnose requests and results are routed only to whichever of the
 * diagnostics or connection tab is selected.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using qualelia;
using qualelia.IoConfiguration;

internal partial class iomxt : iomjl
{
	private IContainer components;
	protected Crownwood.DotNetMagic.Controls.TabPage connectionTab;
	private iomw addPanel;
	protected LinkLabel linkEditSymbols;
	protected iomxo diagControl;
	protected Crownwood.DotNetMagic.Controls.TabPage diagnosticsTab;

	protected iomxv connectionControl;

	private iomxq symbolForm;

	/// <summary>
	/// Stays true until the first `iomax` call and is passed to `iomxr.ioma.iooc`, whose result
	/// decides whether the symbol form is closed.
	/// </summary>
	private bool firstLoad;

	public iomxt()
	{
		firstLoad = true;
		InitializeComponent();
		linkEditSymbols.Text = iomf.ioma("SelectSymbols");
		// `InitializeComponent` fixed the link area at 30 characters; it is reset to the localized
		// text length so the whole text is clickable.
		linkEditSymbols.LinkArea = new LinkArea(0, linkEditSymbols.Text.Length);
		CreateTabControls();
		diagControl.DiagPanel.Dock = DockStyle.Fill;
		iomcv.SelectedIndex = 0;
		iomcv.SelectionChanged += OnTabSelectionChanged;
		((Control)iomcv).AllowDrop = true;
		AutoScaleMode = AutoScaleMode.None;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		components = new Container();
		ComponentResourceManager resources = new ComponentResourceManager(typeof(iomxt));
		addPanel = new iomw();
		linkEditSymbols = new LinkLabel();
		iomcv.SuspendLayout();
		iomcw.SuspendLayout();
		((ISupportInitialize)iomcy).BeginInit();
		iomdb.SuspendLayout();
		iomdc.SuspendLayout();
		addPanel.SuspendLayout();
		SuspendLayout();
		iomcv.Controls.SetChildIndex(iomcw, 0);
		resources.ApplyResources(iomcv, "tabControl1");
		resources.ApplyResources(iomcy, "pictureBox1");
		resources.ApplyResources(iomdb, "analogTab");
		resources.ApplyResources(iomdc, "digitalTab");
		iomcw.Controls.Add(addPanel);
		resources.ApplyResources(iomcw, "modTab");
		iomcw.Controls.SetChildIndex(iomcx, 0);
		iomcw.Controls.SetChildIndex(iomcy, 0);
		iomcw.Controls.SetChildIndex(addPanel, 0);
		iomcx.Size = new System.Drawing.Size(338, 463);
		resources.ApplyResources(iomcx, "propGrid");
		resources.ApplyResources(addPanel, "addPanel");
		addPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		addPanel.ioma = System.Drawing.SystemColors.ControlDark;
		addPanel.Controls.Add(linkEditSymbols);
		addPanel.Location = new System.Drawing.Point(16, 476);
		addPanel.Name = "addPanel";
		addPanel.Size = new System.Drawing.Size(338, 32);
		addPanel.TabIndex = 5;
		resources.ApplyResources(linkEditSymbols, "linkEditSymbols");
		linkEditSymbols.AutoSize = true;
		linkEditSymbols.ImeMode = ImeMode.NoControl;
		linkEditSymbols.LinkArea = new LinkArea(0, 30);
		linkEditSymbols.LinkBehavior = LinkBehavior.AlwaysUnderline;
		linkEditSymbols.Location = new System.Drawing.Point(5, 8);
		linkEditSymbols.Name = "linkEditSymbols";
		linkEditSymbols.Size = new System.Drawing.Size(103, 17);
		linkEditSymbols.TabIndex = 0;
		linkEditSymbols.TabStop = true;
		linkEditSymbols.Text = "Select symbols";
		linkEditSymbols.UseCompatibleTextRendering = true;
		linkEditSymbols.Click += OnEditSymbolsClick;
		resources.ApplyResources(this, "$this");
		AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		Name = "SigmatekModuleControl";
		iomcv.ResumeLayout(false);
		iomcw.ResumeLayout(false);
		iomcw.PerformLayout();
		((ISupportInitialize)iomcy).EndInit();
		iomdb.ResumeLayout(false);
		iomdc.ResumeLayout(false);
		addPanel.ResumeLayout(false);
		addPanel.PerformLayout();
		ResumeLayout(false);
		iomcv.SelectedIndex = 0;
		iomcv.SelectionChanged += OnTabSelectionChanged;
		((Control)iomcv).AllowDrop = true;
	}

	/// <summary>
	/// Must run before `iomag` uses `connectionControl` and `diagControl`, which is why the
	/// constructor calls it right after `InitializeComponent`.
	/// </summary>
	protected virtual void CreateTabControls()
	{
		connectionControl = new iomxv();
		diagControl = new iomxo(this);
	}

	/// <summary>
	/// Repairs the tab order on every call: connection at index 1, diagnostics last, and digital
	/// directly after analog.
	/// </summary>
	protected override void iomag(bool value)
	{
		base.iomag(value);

		// insert Connection tab
		if(connectionTab == null)
		{
			connectionTab = new Crownwood.DotNetMagic.Controls.TabPage(iomf.ioma("Connection"), connectionControl, iomcv.ImageList, 89);
			iomcv.TabPages.Insert(1, connectionTab);
		}
		else if (iomcv.TabPages.IndexOf(connectionTab) != 1)
		{
			if (iomcv.TabPages.Contains(connectionTab))
				iomcv.TabPages.Remove(connectionTab);
			iomcv.TabPages.Insert(1, connectionTab);
		}

		// put Diagnostics tab at end
		if (diagnosticsTab == null)
		{
			diagnosticsTab = new Crownwood.DotNetMagic.Controls.TabPage(iomf.ioma("Diagnostics"), diagControl.DiagPanel, iomcv.ImageList, 56);
			iomcv.TabPages.Add(diagnosticsTab);
		}
		else if (iomcv.TabPages.IndexOf(diagnosticsTab) != (iomcv.TabPages.Count - 1))
		{
			iomcv.TabPages.Remove(diagnosticsTab);
			iomcv.TabPages.Add(diagnosticsTab);
		}

		//put digitalTab after analogTab
		int analogIndex = iomcv.TabPages.IndexOf(iomdb);
		int digitalIndex = iomcv.TabPages.IndexOf(iomdc);
		// Example: analog at 4 and digital at 2. Removing digital shifts analog to 3, and
		// inserting at 4 puts digital right after it.
		if (analogIndex > 0 && digitalIndex > 0)
		{
			if(analogIndex > digitalIndex)
			{
				if (iomcv.TabPages.Contains(iomdc))
					iomcv.TabPages.Remove(iomdc);
				iomcv.TabPages.Insert(analogIndex, iomdc);
			}
		}
	}

	protected override void ionk()
	{
		base.ionk();
		linkEditSymbols.Enabled = !iomcz.IsReadOnly;
		connectionControl.SetReadOnly(iomcz.IsReadOnly);
	}

	protected void UpdateLinkState()
	{
		if (iomcz.IsReadOnly)
		{
			linkEditSymbols.Enabled = false;
			return;
		}
		linkEditSymbols.Enabled = true;
	}

	public virtual CSigmatekConnectionConfig GetConnectionConfig()
	{
		// Returns null when the config item is not an `iocbab`.
		iocbab connectionItem = iomcz as iocbab;
		if (connectionItem != null)
		{
			return connectionItem.ioca;
		}
		return null;
	}

	public virtual iomxq GetSymbolForm()
	{
		// Pending connection edits are applied first, so the form gets the current address, port
		// and timeout.
		connectionControl.ApplyChanges();
		if (symbolForm == null)
		{
			symbolForm = new iomxq(this);
			// On first creation the form opens 10 pixels right of and below the parent form and is
			// registered as owned by `iomjp.ape`.
			System.Drawing.Point location = ParentForm.Location;
			location.Offset(10, 10);
			symbolForm.Location = location;
			symbolForm.Disposed += OnSymbolFormDisposed;
			iomjp.ape.AddOwnedForm(symbolForm);
		}
		// The config is pushed on every call, not only at creation.
		symbolForm.ioma(GetConnectionConfig());
		return symbolForm;
	}

	/// <summary>
	/// Runs however the form is disposed: it drops ownership, unhooks itself, clears the field and
	/// reactivates the main form.
	/// </summary>
	private void OnSymbolFormDisposed(object sender, EventArgs e)
	{
		if (symbolForm != null)
		{
			iomjp form = iomjp.ape;
			if (form != null)
			{
				form.RemoveOwnedForm(symbolForm);
			}
			symbolForm.Disposed -= OnSymbolFormDisposed;
			symbolForm = null;
			form?.Activate();
		}
	}

	public void CloseSymbolForm()
	{
		if (symbolForm != null)
		{
			symbolForm.Dispose();
			symbolForm = null;
		}
	}

	/// <summary>
	/// `iocf` selects the digital grid (`iomdc`/`iomde`), otherwise the analog one
	/// (`iomdb`/`iomdd`). Returns false if no free row is found or the row is not an `iocbah`.
	/// </summary>
	public virtual bool AddSymbol(iocazy selectSymbolData, string newSymbol)
	{
		GridView view = null;
		bool tabChanged = false;
		if (selectSymbolData.iocf)
		{
			if (!iomdc.Selected)
			{
				base.iomcv.SelectedTab = iomdc;
				tabChanged = true;
				symbolForm.Activate();
			}
			view = iomde.iomb;
		}
		else
		{
			if (!iomdb.Selected)
			{
				base.iomcv.SelectedTab = iomdb;
				tabChanged = true;
				symbolForm.Activate();
			}
			view = iomdd.iomb;
		}
		int row = view.FocusedRowHandle;
		// After a tab switch, the target is the first row with an empty Symbol cell rather than
		// the focused row. If none is free, a message is shown and false is returned.
		if (tabChanged)
		{
			bool foundFree = false;
			GridColumn symbolColumn = view.Columns["Symbol"];
			for (int i = 0; i < view.DataRowCount; i++)
			{
				object rowCellValue = view.GetRowCellValue(i, symbolColumn);
				if (rowCellValue == null || rowCellValue.ToString() == "")
				{
					row = i;
					view.FocusedRowHandle = row;
					foundFree = true;
					break;
				}
			}
			if (!foundFree)
			{
				MessageBox.Show(ParentForm, iomf.ioma("NoMoreFreeSignals"), this.ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				symbolForm.Activate();
				return false;
			}
		}
		// A negative handle means no row is focused, so row 0 is used.
		if (row < 0)
		{
			row = 0;
			view.FocusedRowHandle = row;
		}
		if (view.GetRow(row) is iocbah)
		{
			view.SetRowCellValue(row, view.Columns["Symbol"], newSymbol);
			if (selectSymbolData.iocf)
			{
				// The Digital type comes from `iocb` and the analog type from `iocj`, written only
				// if the grid has that column.
				GridColumn dtcol = view.Columns["DataTypeAsString"];
				if (dtcol != null)
				{
					view.SetRowCellValue(row, dtcol, selectSymbolData.iocb);
				}
			}
			else
			{
				GridColumn dtcol = view.Columns["DataTypeAsString"];
				if (dtcol != null)
				{
					view.SetRowCellValue(row, dtcol, selectSymbolData.iocj);
				}
			}
			// Example: with 8 rows, filling row 7 makes row equal to 8, which equals
			// `DataRowCount`. The other tab is selected and its row 0 is focused.
			row++;
			if (row == view.DataRowCount)
			{
				if (iomdc.Selected)
				{
					view = iomdd.iomb;
					iomdb.Selected = true;
					symbolForm.Activate();
				}
				else
				{
					view = iomde.iomb;
					iomdc.Selected = true;
					symbolForm.Activate();
				}
				view.FocusedRowHandle = -1;
				row = 0;
			}
			view.FocusedRowHandle = row;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Focuses the first analog row with no symbol, else the first free digital row, else analog
	/// row 0. `lastSymbol` is the symbol just before the free row. Example: analog symbols "A",
	/// "B", "" give row 2 and prefill "B".
	/// </summary>
	private void OnEditSymbolsClick(object sender, EventArgs e)
	{
		int row = -1;
		bool analog = true;
		string lastSymbol = "";
		iocbah[] analogAddresses = iomcz.iocj(iocahb.iocd, true) as iocbah[];
		lastSymbol = ((analogAddresses.Length != 0) ? analogAddresses[0].Symbol : "");
		for (int i = 0; i < analogAddresses.Length; i++)
		{
			if (analogAddresses[i].Symbol == "")
			{
				row = i;
				break;
			}
			lastSymbol = analogAddresses[i].Symbol;
		}
		if (row < 0)
		{
			analog = false;
			iocbah[] digitalAddresses = iomcz.iocl(iocahb.iocd, true) as iocbah[];
			lastSymbol = ((digitalAddresses.Length != 0) ? digitalAddresses[0].Symbol : "");
			for (int j = 0; j < digitalAddresses.Length; j++)
			{
				if (digitalAddresses[j].Symbol == "")
				{
					row = j;
					break;
				}
				lastSymbol = digitalAddresses[j].Symbol;
			}
		}
		if (row < 0)
		{
			row = 0;
			analog = true;
		}
		if (analog)
		{
			iomdb.Selected = true;
			iomdd.iomb.FocusedRowHandle = row;
		}
		else
		{
			iomdc.Selected = true;
			iomde.iomb.FocusedRowHandle = row;
		}
		iomxq form = GetSymbolForm();
		form.AddMode = true;
		form.DataTypeMode = qualelia.Client.IoManager.DataTypeMode.Auto;
		form.Symbol = lastSymbol;
		// Shown modeless in add mode, unlike the modal dialog opened from a grid cell.
		form.Show();
		form.Activate();
	}

	public void NotifySymbolForm()
	{
		if (symbolForm != null)
		{
			symbolForm.iomc();
		}
	}

	public void RunCommand(DiagCommandType command, IQualeliaCallback callback)
	{
		connectionControl.RunCommand(command, callback);
	}

	/// <summary>
	/// On each load the link state, connection control and diagnostics control are refreshed for
	/// the new config item.
	/// </summary>
	public override void iomax(object src, object gridObj)
	{
		base.iomax(src, gridObj);
		if (iomxr.ioma.iooc(firstLoad))
			CloseSymbolForm();
		UpdateLinkState();
		firstLoad = false;
		connectionControl.SetConfigItem(iomcz);
		diagControl.ConfigItem = iomcz;
	}

	public override void iomay()
	{
		connectionControl.ApplyChanges();
		base.iomay();
	}

	/// <summary>
	/// Only the selected tab adds requests; with neither selected, none are added.
	/// </summary>
	protected override void iomar(IDiagnoseProvider diagDataProv, System.Collections.Generic.List<DiagnoseRequest> reqs, ref int i)
	{
		if (diagnosticsTab.Selected)
		{
			diagControl.ioma(diagDataProv, reqs, ref i);
		}
		else if (connectionTab.Selected)
		{
			connectionControl.AddDiagnoseRequests(diagDataProv, reqs, ref i);
		}
	}

	public override void iomac(string diagCommand, int cmdId, object[] succArgs)
	{
		// Results whose `cmdId` is not `iomdh` are ignored.
		if (cmdId != iomdh)
			return;
		if (diagnosticsTab.Selected)
		{
			diagControl.ioma(succArgs);
		}
		else if (connectionTab.Selected)
		{
			connectionControl.OnDiagnoseResult(succArgs);
		}
	}

	protected virtual void OnTabSelectionChanged(Crownwood.DotNetMagic.Controls.TabControl tabControl, Crownwood.DotNetMagic.Controls.TabPage previousPage, Crownwood.DotNetMagic.Controls.TabPage selectedPage)
	{
		if (selectedPage != null)
		{
			ioml();
		}
	}
}
