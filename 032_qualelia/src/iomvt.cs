/*
 * Binds a module's analog and digital channel grids to a signal browser window and to drag and
 * drop, so that chosen signals are written row by row into each channel's HPCiSymbol column. Links
 * on the add panel open one browser (created lazily by eci, disposed by iomb or when it closes)
 * that hands signals back through IoManagerHost.AddSignals. In module mode each signal fills the
 * focused row and moves the focus on; otherwise iomb places a whole batch, asks before overwriting
 * used rows and can enlarge modules with a variable signal count. The two iombl flags make the
 * next batch start past a filled last row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.Utility;
using qualelia.IoConfiguration;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Base;
using qualelia.Utility.Win32;
using qualelia.HD.PlugIn;


//--------------------------------------------------------------------------------
internal partial class iomvt : iomjl, IoManagerHost
{
	#region Private members
	iomw addPanel;
	LinkLabel linkEditSymbols;
	LinkLabel linkSelectAnalog;
	LinkLabel linkSelectDigital;

	private IContainer components;
	private bool isModuleMode;
	/// <summary>
	/// Set in iomax from the first link: its LinkNr for Softing HPCI interfaces, else its
	/// InterfaceNr. eci passes it to a new browser and, in module mode, uses it as the browser's
	/// TimeClassIndex.
	/// </summary>
	private int linkNr;
	/// <summary>
	/// Null until eci creates it; OnBrowserDisposed sets it back to null, so a closed browser is
	/// rebuilt on the next request.
	/// </summary>
	private iomvw browser;

	/// <summary>
	/// Index 0 is the analog grid and 1 the digital grid. A flag is set when that grid's last row
	/// has been filled or focused by OnLinkClicked. It is cleared by a user focus change or by
	/// ExpandSignals. While it is set, iomb starts the next batch one row past the end.
	/// </summary>
	protected bool[] iombl;
	/// <summary>
	/// True while iomb runs, so the focus changes it makes itself don't clear the iombl flags in
	/// OnFocusedRowChanged.
	/// </summary>
	private bool updatingSignals;
	private ToolStripMenuItem menuUpdateSignalNames;
	private ToolStripMenuItem menuUpdateSignalNamesWithSymbols;
    #endregion

    //--------------------------------------------------------------------------------
    public iomvt(bool moduleMode)
	{
		// Created before InitializeComponent and before any handler is attached, since the
		// handlers index into it.
		iombl = new bool[2];
		InitializeComponent();
		isModuleMode = moduleMode;

		// Outside module mode, signals can be dragged onto both grids. The tab control only gets
		// DragOver, so hovering over it switches to the matching tab. The select links are hidden
		// and only the edit-symbols link is shown.
		if (!moduleMode)
		{
			iomdd.AllowDrop = true;
            iomdd.DragOver += OnDragOver;
            iomdd.DragDrop += OnDragDrop;
            iomdd.iomb.FocusedRowChanged += OnFocusedRowChanged;

            iomde.AllowDrop = true;
            iomde.DragOver += OnDragOver;
            iomde.DragDrop += OnDragDrop;
            iomde.iomb.FocusedRowChanged += OnFocusedRowChanged;

            iomcv.AllowDrop = true;
            iomcv.DragOver += OnDragOver;

			linkEditSymbols.LinkArea = new LinkArea(0, linkEditSymbols.Text.Length);

			linkSelectAnalog.Visible = false;
			linkSelectDigital.Visible = false;
		}
		else	// Module
		{
			// In module mode the two select links are shown instead of edit-symbols, and both
			// grids report iomh events to ioma, which reacts to HPCiSymbol changes.
			iomdd.iomh += ioma;
			iomdd.iomb.FocusedRowChanged += OnFocusedRowChanged;
			iomde.iomh += ioma;
			iomde.iomb.FocusedRowChanged += OnFocusedRowChanged;
			linkEditSymbols.Visible = false;

			linkSelectAnalog.LinkArea = new LinkArea(0, linkSelectAnalog.Text.Length);
			linkSelectDigital.LinkArea = new LinkArea(0, linkSelectDigital.Text.Length);
		}

        // Both menu items share one handler, and OnUpdateSignalNames tells them apart by sender.
        // OnGridPopupMenu adds them to a grid's context menu each time it opens.
        menuUpdateSignalNames = new System.Windows.Forms.ToolStripMenuItem(iomf.ioma("UpdateSignalNamesFromAddressbook"), null, OnUpdateSignalNames);
        menuUpdateSignalNamesWithSymbols = new System.Windows.Forms.ToolStripMenuItem(iomf.ioma("UpdateSignalNamesWithSymbolsFromAddressbook"), null, OnUpdateSignalNames);

        iomdd.iomj += OnGridPopupMenu;
        iomde.iomj += OnGridPopupMenu;
    }

	//--------------------------------------------------------------------------------
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	//--------------------------------------------------------------------------------
	private void InitializeComponent()
	{
		components = new Container();
		ComponentResourceManager resources = new ComponentResourceManager(typeof(iomvt));

        addPanel = new iomw();

		linkEditSymbols = new LinkLabel();
		linkSelectDigital = new LinkLabel();
		linkSelectAnalog = new LinkLabel();

		iomcv.SuspendLayout();
		iomcw.SuspendLayout();
		((ISupportInitialize)iomcy).BeginInit();
		iomdb.SuspendLayout();
		iomdc.SuspendLayout();
		addPanel.SuspendLayout();
		SuspendLayout();
		
        resources.ApplyResources(iomcv, "tabControl1");
        iomcv.Controls.SetChildIndex(iomcw, 0);
        iomcw.Controls.Add(addPanel);
		resources.ApplyResources(iomcw, "modTab");
		iomcw.Controls.SetChildIndex(iomcx, 0);
		iomcw.Controls.SetChildIndex(iomcy, 0);
		iomcw.Controls.SetChildIndex(addPanel, 0);
		resources.ApplyResources(iomcx, "propGrid");
		resources.ApplyResources(iomcy, "pictureBox1");
		resources.ApplyResources(iomdb, "analogTab");
		resources.ApplyResources(iomdc, "digitalTab");
		resources.ApplyResources(addPanel, "addPanel");
		addPanel.ioma = SystemColors.ControlDark;
		addPanel.Controls.Add(linkEditSymbols);
		addPanel.Controls.Add(linkSelectDigital);
		addPanel.Controls.Add(linkSelectAnalog);
		addPanel.Name = "addPanel";
		resources.ApplyResources(linkEditSymbols, "linkEditSymbols");
		linkEditSymbols.LinkBehavior = LinkBehavior.AlwaysUnderline;
		linkEditSymbols.Name = "linkEditSymbols";
		linkEditSymbols.TabStop = true;
		linkEditSymbols.UseCompatibleTextRendering = true;
		linkEditSymbols.Click += new EventHandler(OnLinkClicked);
		resources.ApplyResources(linkSelectDigital, "linkSelectDigital");
		linkSelectDigital.LinkBehavior = LinkBehavior.AlwaysUnderline;
		linkSelectDigital.Name = "linkSelectDigital";
		linkSelectDigital.TabStop = true;
		linkSelectDigital.UseCompatibleTextRendering = true;
		linkSelectDigital.Click += new EventHandler(OnLinkClicked);
		resources.ApplyResources(linkSelectAnalog, "linkSelectAnalog");
		linkSelectAnalog.LinkBehavior = LinkBehavior.AlwaysUnderline;
		linkSelectAnalog.Name = "linkSelectAnalog";
		linkSelectAnalog.TabStop = true;
		linkSelectAnalog.UseCompatibleTextRendering = true;
		linkSelectAnalog.Click += new EventHandler(OnLinkClicked);
		resources.ApplyResources(this, "$this");
		Name = "HPCiRequestModuleControl";
		iomcv.ResumeLayout(false);
		iomcw.ResumeLayout(false);
		iomcw.PerformLayout();
		((ISupportInitialize)iomcy).EndInit();
		iomdb.ResumeLayout(false);
		iomdc.ResumeLayout(false);
		addPanel.ResumeLayout(false);
		addPanel.PerformLayout();
		ResumeLayout(false);
	}

	//--------------------------------------------------------------------------------
	public override void ionl(IDiagnoseProvider provider)
	{
		// Outside module mode this override does nothing, so the base handling is skipped
		// entirely.
		if (isModuleMode)
		{
			base.ionl(provider);
			return;
		}
	}

	//--------------------------------------------------------------------------------
	public override void iomax(object sender, object data)
	{
		base.iomax(sender, data);

		// Only the first link is read; for Softing HPCI interfaces its LinkNr is used, for all
		// other interface types its InterfaceNr.
		if (iomcz.Links[0].iocj.InterfaceType == PcInterfaceType.PCI_SOFTING_HPCI)
		{
			linkNr = iomcz.Links[0].iocj.LinkNr;
		}
		else
		{
			linkNr = iomcz.Links[0].iocj.InterfaceNr;
		}

		// When iojy reports true, any open browser is disposed, so the next eci call builds a new
		// one with the current linkNr.
		if (iomvk.ioma.iojy(false, false))
		{
			iomb();
		}
	}

	//--------------------------------------------------------------------------------
	public override void iomay()
	{
		// The browser is hidden, not disposed, so eci can show the same window again.
		HideBrowser();
		base.iomay();
	}

	//--------------------------------------------------------------------------------
	public iomvw eci()
	{
		// The first call creates the window 10 pixels right of and below the parent form. It is
		// owned by the main form, and OnBrowserDisposed is registered to drop it again.
		if (browser == null)
		{
			browser = new iomvw(this, isModuleMode, linkNr);
			Point location = ParentForm.Location;
			location.Offset(10, 10);
			browser.Location = location;
			browser.Disposed += OnBrowserDisposed;
			iomjp.ape.AddOwnedForm(browser);
		}

		// Refreshed on every call, not only at creation, so a reused browser follows the module's
		// current time class.
		if (isModuleMode)
		{
			browser.CC100TimeClass = ((iocabo)iomcz).TimeClass;
			browser.TimeClassIndex = linkNr;
		}

		return browser;
	}

	//--------------------------------------------------------------------------------
	public void iomb()
	{
		if (browser != null)
		{
			// Dispose raises Disposed, so OnBrowserDisposed runs here first; setting the field to
			// null again afterwards is harmless.
			browser.Dispose();
			browser = null;
		}
	}

	//--------------------------------------------------------------------------------
	private void OnBrowserDisposed(object sender, EventArgs e)
	{
		// Unhooks the window from the main form and this handler, clears the field so eci
		// recreates it, and then reactivates the main form.
		if (browser != null)
		{
			iomjp mainForm = iomjp.ape;
			if (mainForm != null)
			{
				mainForm.RemoveOwnedForm(browser);
			}
			browser.Disposed -= OnBrowserDisposed;
			browser = null;
			if (mainForm != null)
			{
				mainForm.Activate();
			}
		}
	}

	//--------------------------------------------------------------------------------
	private void HideBrowser()
	{
		if (browser != null)
		{
			browser.Hide();
		}
	}

	//--------------------------------------------------------------------------------
	private void OnLinkClicked(object sender, EventArgs e)
	{
		// Finds, for each grid, the first channel with an empty symbol and the symbol just before
		// it. For symbols A, B, empty, C the result is index 2 and last symbol B. With no empty
		// channel the index stays -1 and the last symbol is that of the final channel.
		int firstFreeAnalog = -1;
		string lastAnalogSymbol = "";
		iocabq[] channels = iomcz.iocj(iocahb.DIGITAL, true) as iocabq[];
		lastAnalogSymbol = ((channels.Length != 0) ? channels[0].HPCiSymbol : "");
		for (int i = 0; i < channels.Length; i++)
		{
			if (channels[i].HPCiSymbol == "")
			{
				firstFreeAnalog = i;
				break;
			}
			lastAnalogSymbol = channels[i].HPCiSymbol;
		}
		int firstFreeDigital = -1;
		string lastDigitalSymbol = "";
		channels = (iomcz.iocl(iocahb.DIGITAL, true) as iocabq[]);
		lastDigitalSymbol = ((channels.Length != 0) ? channels[0].HPCiSymbol : "");
		for (int j = 0; j < channels.Length; j++)
		{
			if (channels[j].HPCiSymbol == "")
			{
				firstFreeDigital = j;
				break;
			}
			lastDigitalSymbol = channels[j].HPCiSymbol;
		}
		// The select links force a type. The edit-symbols link picks digital only when there is no
		// free analog row but there is a free digital one; otherwise it picks analog.
		bool selectDigital;
		if (sender == linkSelectAnalog)
		{
			selectDigital = false;
		}
		else if (sender == linkSelectDigital)
		{
			selectDigital = true;
		}
		else
		{
			selectDigital = (firstFreeAnalog < 0 && firstFreeDigital >= 0);
		}
		// A full grid gets its last row focused with its iombl flag set, so iomb appends past the
		// end instead of asking to overwrite that row.
		if (firstFreeAnalog < 0)
		{
			firstFreeAnalog = iomdd.iomb.DataRowCount - 1;
			iombl[0] = true;
		}
		if (firstFreeDigital < 0)
		{
			firstFreeDigital = iomde.iomb.DataRowCount - 1;
			iombl[1] = true;
		}
		iomdd.iomb.FocusedRowHandle = firstFreeAnalog;
		iomde.iomb.FocusedRowHandle = firstFreeDigital;
		iomcv.SelectedTab = (selectDigital ? iomdc : iomdb);
		iomvw signalBrowser = eci();
		// The browser opens on the last symbol before the free row of the chosen type, so the user
		// continues from where the list stopped.
		signalBrowser.AddMode = true;
		if (sender == linkSelectDigital)
		{
			signalBrowser.DataTypeMode = DataTypeMode.Digital;
		}
		else if (sender == linkSelectAnalog)
		{
			signalBrowser.DataTypeMode = DataTypeMode.Analog;
		}
		else
		{
			signalBrowser.DataTypeMode = DataTypeMode.Auto;
		}
		signalBrowser.Symbol = (selectDigital ? lastDigitalSymbol : lastAnalogSymbol);
		signalBrowser.Show();
		signalBrowser.Activate();
	}

	//--------------------------------------------------------------------------------
	public void ioma(List<CHPCiSignal> signals, bool useComment)
	{
		// An empty list changes nothing, not even the selected tab or the focus.
		if (signals.Count == 0)
		{
			return;
		}
		// Module mode writes signal by signal as the browser's mode decides (analog only when it
		// is Analog), stopping at the first one that doesn't fit. Otherwise the batch logic in
		// iomb runs.
		if (isModuleMode)
		{
			foreach (CHPCiSignal signal in signals)
			{
				if (!ioma(signal, browser.DataTypeMode == DataTypeMode.Analog, useComment))
				{
					return;
				}
			}
		}
		else
		{
			iomb(signals, useComment);
		}
	}

	// The browser (IoManagerHost) hands its picked signals to ioma and its reload to ecj.
	void IoManagerHost.AddSignals(List<CHPCiSignal> signals, bool useComment) => ioma(signals, useComment);
	bool IoManagerHost.ReloadSymbols() => ecj();

	//--------------------------------------------------------------------------------
	public bool ioma(CHPCiSignal signal, bool analog, bool useComment)
	{
		// Writes into the focused row, or into row 0 when nothing is focused, then moves the focus
		// down. It returns false when no row is left to continue with, and the written rows stay
		// written.
		if (analog)
		{
			iomcv.SelectedTab = iomdb;
			GridView view = iomdd.iomb;
			int row = view.FocusedRowHandle;
			if (row < 0)
			{
				row = 0;
				view.FocusedRowHandle = row;
			}
			iocabq channel = view.GetRow(row) as iocabq;
			if (channel == null)
			{
				return false;
			}
			channel.iokb(signal, true, useComment);
			view.SetRowCellValue(row, view.Columns["HPCiSymbol"], channel.HPCiSymbol);
			// After filling the last row the focus stays on it and false is returned, so a caller
			// looping over signals stops.
			row++;
			if (row == view.DataRowCount)
			{
				return false;
			}
			view.FocusedRowHandle = row;
		}
		else
		{
			iomcv.SelectedTab = iomdc;
			GridView view = iomde.iomb;
			int row = view.FocusedRowHandle;
			if (row < 0)
			{
				row = 0;
				view.FocusedRowHandle = row;
			}
			int bitCount;
			int bitNr;
			// A Bool signal takes one row with its own cc100BitNr. Any other type is spread over
			// 32 consecutive rows as bits 0 to 31, named as the full symbol plus the bit number.
			// For example, starting at row 5 it fills rows 5 to 36.
			if (signal.Type == DataType.Bool)
			{
				bitCount = 1;
				bitNr = signal.cc100BitNr;
			}
			else
			{
				bitCount = 32;
				bitNr = 0;
			}
			string symbolName = signal.GetFullSymbolName();
			for (int i = 0; i < bitCount; i++)
			{
				iocabs channel = view.GetRow(row) as iocabs;
				if (channel == null)
				{
					// Running out of rows part way returns false and leaves the bits already
					// written.
					return false;
				}
				channel.iokb(signal, true, useComment);
				channel.BitNr = bitNr;
				if (bitCount > 1)
				{
					channel.Name = symbolName + " " + bitNr.ToString();
				}
				view.SetRowCellValue(row, view.Columns["HPCiSymbol"], channel.HPCiSymbol);
				view.SetRowCellValue(row, view.Columns["BitNr"], bitNr);
				view.SetRowCellValue(row, view.Columns["NameWithoutPrefix"], channel.NameWithoutPrefix);
				row++;
				if (row == view.DataRowCount)
				{
					return false;
				}
				bitNr++;
			}
			view.FocusedRowHandle = row;
		}
		return true;
	}

    //--------------------------------------------------------------------------------
    public void iomb(List<CHPCiSignal> signals, bool useComment)
	{
        // The try/finally makes sure focus tracking is turned back on even after an early return
        // from a dialog.
        updatingSignals = true;
        try
        {
            int analogCount = 0;
            int digitalCount = 0;
            foreach (CHPCiSignal signal in signals)
            {
                if (signal.Type == DataType.Bool)
                {
                    digitalCount++;
                }
                else
                {
                    analogCount++;
                }
            }
            // For each grid present as a tab, the start row is the focused row, or the first free
            // row when nothing is focused. The start row can be -1 if no row is free.
            int analogRow = 0;
            GridView analogView = null;
            int freeAnalog = 0;
            int usedAnalog = 0;
            bool analogRowFree = true;
            if (iomcv.TabPages.Contains(iomdb))
            {
                analogView = iomdd.iomb;
                analogRow = analogView.FocusedRowHandle;
                if (analogRow < 0 && analogView.DataRowCount > 0)
                {
                    analogRow = FindFreeRow(analogView, 0);
                }
                // Last signal focused? Then perform no safety check on the grid
                if (analogRow == analogView.DataRowCount - 1 && iombl[0])
                {
                    analogRow = analogView.DataRowCount;
                }
                analogRowFree = IsRowFree(analogView, analogRow);
                // For example, with 10 rows, a start of 4 and three empty rows among rows 4 to 9,
                // this gives 3 free and 3 used.
                CountRows(analogView, out freeAnalog, out usedAnalog, analogRow);
            }
            int digitalRow = 0;
            GridView digitalView = null;
            int freeDigital = 0;
            int usedDigital = 0;
            bool digitalRowFree = true;
            if (iomcv.TabPages.Contains(iomdc))
            {
                digitalView = iomde.iomb;
                digitalRow = digitalView.FocusedRowHandle;
                if (digitalRow < 0 && digitalView.DataRowCount > 0)
                {
                    digitalRow = FindFreeRow(digitalView, 0);
                }
                // Last signal focused? Then perform no safety check on the grid
                if (digitalRow == digitalView.DataRowCount - 1 && iombl[1])
                {
                    digitalRow = digitalView.DataRowCount;
                }
                digitalRowFree = IsRowFree(digitalView, digitalRow);
                CountRows(digitalView, out freeDigital, out usedDigital, digitalRow);
            }
            bool overwrite = false;
            bool asked = false;
            // Asks once up front if a needed grid's start row is taken, or if the batch needs more
            // than the free rows from there and used rows lie in the way. Yes overwrites, No jumps
            // to the next free row, and Cancel aborts before anything is written.
            if ((analogCount > 0 && (!analogRowFree || (analogRow >= 0 && analogCount > freeAnalog && usedAnalog > 0))) || (digitalCount > 0 && (!digitalRowFree || (digitalRow >= 0 && digitalCount > freeDigital && usedDigital > 0))))
            {
                asked = true;
                DialogResult result = MessageBox.Show(ParentForm, iomf.ioma("BrowserOverwiteSignals"), ParentForm.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                if (result == DialogResult.Yes)
                {
                    overwrite = true;
                }
                else if (result == DialogResult.Cancel)
                {
                    return;
                }
                else if (result == DialogResult.No)
                {
                    // For a grid without a tab, FindFreeRow returns the start unchanged, so its
                    // row stays 0.
                    analogRow = FindFreeRow(analogView, analogRow);
                    digitalRow = FindFreeRow(digitalView, digitalRow);
                }
            }
            // No free row found means appending at the end, which then needs expansion.
            if (analogRow < 0)
            {
                analogRow = analogView.DataRowCount;
            }
            if (digitalRow < 0)
            {
                digitalRow = digitalView.DataRowCount;
            }
            // Overwriting makes every row from the start available; otherwise only the empty ones
            // count.
            int availableAnalog = (overwrite ? freeAnalog + usedAnalog : freeAnalog);
            int availableDigital = (overwrite ? freeDigital + usedDigital : freeDigital);
            if ((analogCount > 0 && analogCount > availableAnalog) || (digitalCount > 0 && digitalCount > availableDigital))
            {
                // Expansion is offered only when the module takes a variable signal count. If it
                // can't grow, the user gets an error and nothing is written.
                if (CanExpandSignals(analogCount - availableAnalog, digitalCount - availableDigital))
                {
                    DialogResult result = MessageBox.Show(ParentForm, iomf.ioma("NoMoreFreeSignalsExpand"), ParentForm.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                    if (result == DialogResult.No)
                    {
                        return;
                    }
                    ExpandSignals(analogCount - availableAnalog, digitalCount - availableDigital);
                    // Views still null are taken from the grids now, so the loop below has a view
                    // for each signal type.
                    if (analogView == null)
                    {
                        analogView = iomdd.iomb;
                    }
                    if (digitalView == null)
                    {
                        digitalView = iomde.iomb;
                    }
                }
                else
                {
                    MessageBox.Show(ParentForm, iomf.ioma("NoMoreFreeSignals"), ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }
            bool isDigital = false;
            GridView view = null;
            int row = 0;
            // Each signal goes to the next row of its own type's grid, so analog and digital
            // signals in one batch advance independently.
            foreach (CHPCiSignal signal in signals)
            {
                isDigital = (signal.Type == DataType.Bool);
                view = (isDigital ? digitalView : analogView);
                row = (isDigital ? digitalRow : analogRow);
                iocabq channel = view.GetRow(row) as iocabq;
                // A row past the end returns no channel. The batch stops with an error, and the
                // earlier signals stay written.
                if (channel == null)
                {
                    MessageBox.Show(ParentForm, iomf.ioma("NoMoreFreeSignals"), ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                channel.iokb(signal, true, useComment);
                view.SetRowCellValue(row, view.Columns["HPCiSymbol"], channel.HPCiSymbol);
                row++;
                // If no question was asked yet and the next row is already used, the user is asked
                // once, in the middle of the batch. The answer then holds for the rest of it.
                if (!asked && !IsRowFree(view, row))
                {
                    asked = true;
                    DialogResult answer = MessageBox.Show(ParentForm, iomf.ioma("BrowserOverwiteSignals"), ParentForm.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                    if (answer == DialogResult.No)
                    {
                        overwrite = false;
                    }
                    else if (answer == DialogResult.Yes)
                    {
                        overwrite = true;
                    }
                    else if (answer == DialogResult.Cancel)
                    {
                        return;
                    }
                }
                // Without overwrite the row skips ahead to the next empty one. That can be -1 when
                // none is left.
                if (!overwrite)
                {
                    row = FindFreeRow(view, row);
                }
                if (isDigital)
                {
                    digitalRow = row;
                }
                else
                {
                    analogRow = row;
                }
                // Filling the last row sets the grid's flag, so the next batch starts past the
                // end.
                if (row == view.DataRowCount)
                {
                    iombl[isDigital ? 1 : 0] = true;
                }
            }
            if (view == null)
            {
                return;
            }
            iomcv.SelectedTab = (isDigital ? iomdc : iomdb);
            if (analogView != null)
            {
                // Rows can sit one past the end after the loop, so the focus is clamped to the
                // last row.
                analogView.FocusedRowHandle = Math.Min(analogRow, analogView.DataRowCount - 1);
            }
            if (digitalView != null)
            {
                digitalView.FocusedRowHandle = Math.Min(digitalRow, digitalView.DataRowCount - 1);
            }
            view.LayoutChanged();
        }
        finally
        {
                updatingSignals = false;
        }
    }

    //--------------------------------------------------------------------------------
    private void OnFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
	{
        // Only a focus change made by the user clears the flag; changes made inside iomb are
        // ignored.
        if (updatingSignals)
        {
            return;
        }
        GridView view = sender as GridView;
        if (view == null)
        {
            return;
        }
        if (view == iomdd.iomb)
        {
            iombl[0] = false;
        }
        else if (view == iomde.iomb)
        {
            iombl[1] = false;
        }
    }

    //--------------------------------------------------------------------------------
    private bool IsRowFree(GridView view, int row)
	{
		// A null cell or one that is empty as text counts as free.
		return string.IsNullOrEmpty(view.GetRowCellValue(row, "HPCiSymbol")?.ToString());
    }

	//--------------------------------------------------------------------------------
	private int FindFreeRow(GridView view, int start = 0)
	{
		// A null view returns start unchanged, which keeps the row of a grid without a tab at its
		// initial value.
		if (view == null)
		{
			return start;
		}
		GridColumn column = view.Columns["HPCiSymbol"];
		// A negative start is treated as 0. The result is -1 when every row from start on has a
		// symbol.
		if (start < 0)
		{
			start = 0;
		}
		for (int i = start; i < view.DataRowCount; i++)
		{
			object rowCellValue = view.GetRowCellValue(i, column);
			if (rowCellValue == null || !(rowCellValue.ToString() != ""))
			{
				return i;
			}
		}
		return -1;
	}

	//--------------------------------------------------------------------------------
	private void CountRows(GridView view, out int freeRows, out int usedRows, int start = 0)
	{
		GridColumn column = view.Columns["HPCiSymbol"];
		if (start < 0)
		{
			start = 0;
		}
		freeRows = 0;
		for (int i = start; i < view.DataRowCount; i++)
		{
			object rowCellValue = view.GetRowCellValue(i, column);
			if (rowCellValue == null || !(rowCellValue.ToString() != ""))
			{
				freeRows++;
			}
		}
		// Used rows are the rows from start on minus the free ones, never below 0; a start at or
		// past the end gives 0 used.
		usedRows = Math.Max(0, view.DataRowCount - start - freeRows);
	}

	//--------------------------------------------------------------------------------
	private bool CanExpandSignals(int analogToAdd, int digitalToAdd)
	{
		IVariableNrSignalsModule variableNrSignalsModule = iomcz as IVariableNrSignalsModule;
		// Each signal count may reach at most 1000 after adding the shortfall, and a module
		// without a variable count can never grow.
		return variableNrSignalsModule != null && variableNrSignalsModule.NrAnalogSignals + analogToAdd <= 1000 && variableNrSignalsModule.NrDigitalSignals + digitalToAdd <= 1000;
	}

	//--------------------------------------------------------------------------------
	private void ExpandSignals(int analogToAdd, int digitalToAdd)
	{
		bool rebuild = false;
		IVariableNrSignalsModule variableNrSignalsModule = iomcz as IVariableNrSignalsModule;
		if (variableNrSignalsModule == null)
		{
			return;
		}
		// Growth is rounded up to whole blocks of 16: 5 becomes 16 and 17 becomes 32. A shortfall
		// of zero or less gives 0 (for example -3 becomes 0) or less, and that count is then left
		// as is.
		analogToAdd = 16 * ((analogToAdd + 15) / 16);
		digitalToAdd = 16 * ((digitalToAdd + 15) / 16);
		int newAnalogCount = variableNrSignalsModule.NrAnalogSignals + analogToAdd;
		int newDigitalCount = variableNrSignalsModule.NrDigitalSignals + digitalToAdd;
		if (analogToAdd > 0)
		{
			// A count that grows from 0 calls iomag as well. iomai is called in every case, and
			// the property grid is refreshed to show the new counts.
			if (variableNrSignalsModule.NrAnalogSignals == 0)
			{
				rebuild = true;
			}
			variableNrSignalsModule.NrAnalogSignals = newAnalogCount;
			// The grid gains empty rows, so the past-the-end flag no longer applies.
			iombl[0] = false;
		}
		if (digitalToAdd > 0)
		{
			if (variableNrSignalsModule.NrDigitalSignals == 0)
			{
				rebuild = true;
			}
			variableNrSignalsModule.NrDigitalSignals = newDigitalCount;
			iombl[1] = false;
		}
		if (rebuild)
		{
			iomag();
		}
		iomai();
        iomcx.Refresh();
    }

    //--------------------------------------------------------------------------------
    protected override void iomae(object sender, PropertyValueChangedEventArgs e)
	{
		iocabo module = iomcx.SelectedObject as iocabo;

        // In module mode a TimeClass change only updates an open browser and skips the base
        // handler. Every other property change goes to the base.
        if (isModuleMode && e.ChangedItem.PropertyDescriptor.Name == "TimeClass")
		{
			if (browser != null)
			{
				browser.CC100TimeClass = module.TimeClass;
			}
		}
		else
		{
            base.iomae(sender, e);
		}
	}

	//--------------------------------------------------------------------------------
	public bool ecj()
	{
		// Returns true only when iomhg succeeds and iojy then reports true. If iojy is false the
		// user is told the address book is up to date, in a box captioned with the browser's
		// title.
		if (iomjp.ape.iomhg(null, null))
		{
            if (!iomvk.ioma.iojy(false, false))
            {
                MessageBox.Show(ParentForm, iomf.ioma("AddressbookUptodate"), browser.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
		return false;
	}

	//--------------------------------------------------------------------------------
	protected override void ionk()
	{
		base.ionk();
		// All three links follow the module's read-only state.
		linkEditSymbols.Enabled = !iomcz.IsReadOnly;
		linkSelectAnalog.Enabled = !iomcz.IsReadOnly;
		linkSelectDigital.Enabled = !iomcz.IsReadOnly;
	}

	//--------------------------------------------------------------------------------
	private void OnGridPopupMenu(object sender, qualelia.Controls.GridContextMenuEventArgs e)
	{
		// A read-only module gets no update entries in its context menu.
		if (!iomcz.IsReadOnly)
		{
			e.TopMenu.Items.Add(menuUpdateSignalNames);
			e.TopMenu.Items.Add(menuUpdateSignalNamesWithSymbols);
		}
	}

	//--------------------------------------------------------------------------------
	private void OnUpdateSignalNames(object sender, EventArgs e)
    {
        iomvk addressBook = iomvk.ioma;
		iocabo module = iomcz as iocabo;
		if (module == null)
		{
			return;
		}
		// The names item passes true as iokb's last argument. The symbols item first clears each
		// channel's name and passes false.
		bool isNameUpdate = sender == menuUpdateSignalNames;
		// Pass 0 reads channels through iocj and pass 1 through iocl. Every channel is cast to
		// iocabq.
		for (int i = 0; i < 2; i++)
		{
			iocbao[] channels;
			if (i != 0)
			{
				channels = module.iocl(iocahb.DIGITAL, true);
			}
			else
			{
				channels = module.iocj(iocahb.DIGITAL, true);
			}
			foreach (iocbao channel in channels)
			{
				iocabq hpciChannel = (iocabq)channel;
				if (!string.IsNullOrEmpty(hpciChannel.HPCiSymbol))
				{
					CHPCiSignal signal = addressBook.ioca(hpciChannel.HPCiSymbol);
					// Symbols not found in the address book leave their channel untouched.
					if (signal != null)
					{
						if (!isNameUpdate)
						{
							channel.Name = "";
						}
						hpciChannel.iokb(signal, true, isNameUpdate);
					}
				}
			}
		}
		iomai();
	}

	//--------------------------------------------------------------------------------
	private void OnDragOver(object sender, DragEventArgs e)
	{
		// The default is no drop, which stays that way for read-only modules and for data without
		// signals.
		e.Effect = DragDropEffects.None;
		if (iomcz.IsReadOnly)
		{
			return;
		}
		CHPCiSignal[] signals = iomvk.ioma.ioca(e.Data);
		if (signals != null && signals.Length != 0)
		{
			// Hovering over something that is not a z, such as the tab control, only switches to
			// the tab for the first signal's type.
			z grid = sender as z;
			if (grid == null)
			{
				if (signals[0].Type == DataType.Bool)
				{
					iomcv.SelectedTab = iomdc;
					return;
				}
				iomcv.SelectedTab = iomdb;
				return;
			}
			else
			{
				GridView view = grid.iomb;
				bool isDigital = signals[0].Type == DataType.Bool;
				// Over the wrong grid, the tab switches to the right one and that grid's view is
				// hit-tested. The point is still converted relative to the control under the
				// cursor.
				if ((grid == iomde) != isDigital)
				{
					if (isDigital)
					{
						iomcv.SelectedTab = iomdc;
						view = iomde.iomb;
					}
					else
					{
						iomcv.SelectedTab = iomdb;
						view = iomdd.iomb;
					}
				}
				GridHitInfo gridHitInfo = view.CalcHitInfo(grid.PointToClient(new Point(e.X, e.Y)));
				// A drop is only allowed over a data row.
				if (gridHitInfo.IsValid && gridHitInfo.InRow)
				{
					e.Effect = e.AllowedEffect;
				}
				ParentForm.Activate();
				return;
			}
		}
	}

	//--------------------------------------------------------------------------------
	private void OnDragDrop(object sender, DragEventArgs e)
	{
		if (iomcz.IsReadOnly)
		{
			return;
		}
		// Only the first signal's type decides which grid receives the drop. iomb still sends each
		// signal to the grid of its own type.
		CHPCiSignal[] signals = iomvk.ioma.ioca(e.Data);
		if (signals == null)
		{
			return;
		}
		z grid = sender as z;
		GridView view = grid.iomb;
		bool isDigital = signals[0].Type == DataType.Bool;
		if ((grid == iomde) != isDigital)
		{
			if (isDigital)
			{
				iomcv.SelectedTab = iomdc;
				view = iomde.iomb;
			}
			else
			{
				iomcv.SelectedTab = iomdb;
				view = iomdd.iomb;
			}
		}
		GridHitInfo gridHitInfo = view.CalcHitInfo(grid.PointToClient(new Point(e.X, e.Y)));
		if (!gridHitInfo.IsValid || !gridHitInfo.InRow)
		{
			return;
		}
		// The dropped-on row becomes the start row for iomb. The profile setting decides whether
		// signal comments are used, and defaults to false.
		view.FocusedRowHandle = gridHitInfo.RowHandle;
		bool useComment = qualelia.Utility.Profiler.ReadProfileBool("HPCiSignalBrowser", "UseComment", false);
		ioma(new List<CHPCiSignal>(signals), useComment);
		BringP80iWindowToFront();
	}

	//--------------------------------------------------------------------------------
	private void BringP80iWindowToFront()
	{
		// EnumWindows calls ActivateP80iWindow for each top-level window until the callback
		// returns false.
		WindowsAPI.EnumWindows(ActivateP80iWindow, 0);
	}

	//--------------------------------------------------------------------------------
	private static bool ActivateP80iWindow(IntPtr hWnd, int lParam)
	{
		// Titles longer than the buffer are cut off, which doesn't matter for a prefix test.
		var title = new System.Text.StringBuilder(1000);
		WindowsAPI.GetWindowText(hWnd, title, title.Capacity);
		if (title.ToString().StartsWith("P80i"))
		{
			WindowsAPI.SetForegroundWindow(hWnd);
			// Returning false stops the enumeration, so only the first window with a matching
			// title is brought forward.
			return false;
		}
		return true;
	}

    protected void ioma(object sender, iomcd e)
    {
        // Only changes to the HPCiSymbol field trigger iomm, with false as its argument.
        if (e.iomb == "HPCiSymbol")
        {
            iomm(false);
        }
    }
}
