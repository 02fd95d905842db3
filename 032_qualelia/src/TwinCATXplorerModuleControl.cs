/*
 * Editor control for TwinCAT modules. It keeps the connection, analog (symbolTable), digital
 * (iec61131Table) and diagnostics tabs in order, and drives a floating symbol picker that the main
 * form owns, while PasteSymbols writes a list of symbols into free rows of the two grids. A paste
 * can ask before overwriting and can grow the module's signal counts in blocks of 16. appended2
 * holds one flag per grid, index 0 analog and 1 digital. suppressRowChanged mutes the focus
 * handler during a paste, and firstActivation, reset when workspace variables change, decides with
 * SymbolPickerSettings whether activation closes the picker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Docking;

using System.Resources;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;

partial class TwinCATXplorerModuleControl : ModuleControl, ITwinCATSymbolPickerOwner
{
    private System.ComponentModel.IContainer components;
    protected TabPage connectionTab;
    private ColorPanel addPanel;
    protected LinkLabel selectSymbols;              // "Select symbols" label
    /// <summary>
    /// Stays null when a subclass's addDiagnosticTab leaves it so; then no diagnostics tab is
    /// created and diagnostic calls are skipped.
    /// </summary>
    protected ModuleDiagnosticsPanel diagPanel;
    protected TabPage diagnosticsTab;
    /// <summary>
    /// Set by addDiagnosticTab. It supplies the connection tab page and is paused whenever the
    /// picker is fetched or the control is deactivated.
    /// </summary>
    protected TwinCATConnectionControl connControl;
    /// <summary>
    /// Created on first use by getSigPicker and set back to null when the picker is disposed, so a
    /// non-null value means a live picker.
    /// </summary>
    private TwinCATSymbolPicker sigPicker;
    /// <summary>
    /// True only while PasteSymbols runs, so the focus changes it makes neither clear appended2 nor
    /// move the picker's selection.
    /// </summary>
    protected bool suppressRowChanged;
    /// <summary>
    /// A true flag means focus sits on the grid's last row but the next paste must start one past
    /// it, at DataRowCount. It is set when a table has no empty row or a paste runs off the end,
    /// and cleared by a user focus change or by expansion.
    /// </summary>
    protected bool[] appended2;
    /// <summary>
    /// Starts true and is set again when workspace variables change; onActivated passes it to
    /// SymbolPickerSettings and then clears it.
    /// </summary>
    private bool firstActivation;

    public TwinCATXplorerModuleControl()
    {
        this.appended2 = new bool[2];
        this.firstActivation = true;

        this.InitializeComponent();

        // The designer text is replaced by the localized one, and the link area is widened to
        // cover its full length instead of the fixed 30 characters set by the designer.
        this.selectSymbols.Text = LanguageManager.GetString("SelectSymbols");
        this.selectSymbols.LinkArea = new System.Windows.Forms.LinkArea(0, this.selectSymbols.Text.Length);

        // Virtual call: a subclass override runs here, before the subclass constructor body, and
        // must set connControl because later methods use it unchecked.
        this.addDiagnosticTab();

        this.symbolTable.GridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.grid_FocusedRowChanged);
        this.iec61131Table.GridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.grid_FocusedRowChanged);


        this.tabControl1.SelectedIndex = 0;                 //"General" tab
        this.tabControl1.SelectionChanged += new SelectTabHandler(this.tabControl1_SelectionChanged);
        this.tabControl1.AllowDrop = true;
        this.AutoScaleMode = AutoScaleMode.None;

        
        this.InitPropGrid(190);

        
        // The subscription is made only when a main form exists; Dispose removes it under the same
        // check so the main form's event no longer references this control.
        if (MainForm.Instance != null)
        {
            MainForm.Instance.VariablesChanged += variableChanged;
        }
    }


    protected override void Dispose(Boolean disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }

            if (MainForm.Instance != null)
            {
                MainForm.Instance.VariablesChanged -= variableChanged;
            }
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Adds a panel with the select-symbols link to the general tab, applies the layout resources
    /// to the inherited controls, and routes the link's Click to linkEditSymbols_LinkClicked.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TwinCATXplorerModuleControl));
        this.addPanel = new ColorPanel();
        this.selectSymbols = new LinkLabel();
        this.tabControl1.SuspendLayout();
        this.modTab.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
        this.analogTab.SuspendLayout();
        this.digitalTab.SuspendLayout();
        this.addPanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // tabControl1
        // 
        this.tabControl1.Controls.SetChildIndex(this.modTab, 0);
        resources.ApplyResources(this.tabControl1, "tabControl1");
        // 
        // pictureBox1
        // 
        resources.ApplyResources(this.pictureBox1, "pictureBox1");
        // 
        // analogTab
        // 
        resources.ApplyResources(this.analogTab, "analogTab");
        // 
        // digitalTab
        // 
        resources.ApplyResources(this.digitalTab, "digitalTab");
        // 
        // modTab
        // 
        this.modTab.Controls.Add(this.addPanel);
        resources.ApplyResources(this.modTab, "modTab");
        this.modTab.Controls.SetChildIndex(this.propGrid, 0);
        this.modTab.Controls.SetChildIndex(this.pictureBox1, 0);
        this.modTab.Controls.SetChildIndex(this.addPanel, 0);
        // 
        // propGrid
        // 
        this.propGrid.Size = new System.Drawing.Size(338, 463);
        resources.ApplyResources(this.propGrid, "propGrid");
        // 
        // addPanel
        // 
        resources.ApplyResources(this.addPanel, "addPanel");
        this.addPanel.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left);
        this.addPanel.PanelColor = System.Drawing.SystemColors.ControlDark;
        this.addPanel.Controls.Add(this.selectSymbols);
        this.addPanel.Location = new System.Drawing.Point(16, 476);
        this.addPanel.Name = "addPanel";
        this.addPanel.Size = new System.Drawing.Size(338, 32);
        this.addPanel.TabIndex = 5;
        // 
        // linkEditSymbols
        // 
        resources.ApplyResources(this.selectSymbols, "linkEditSymbols");
        this.selectSymbols.AutoSize = true;
        this.selectSymbols.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.selectSymbols.LinkArea = new System.Windows.Forms.LinkArea(0, 30);
        this.selectSymbols.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
        this.selectSymbols.Location = new System.Drawing.Point(5, 8);
        this.selectSymbols.Name = "linkEditSymbols";
        this.selectSymbols.Size = new System.Drawing.Size(103, 17);
        this.selectSymbols.TabIndex = 0;
        this.selectSymbols.TabStop = true;
        this.selectSymbols.Text = "Select symbols";
        this.selectSymbols.UseCompatibleTextRendering = true;
        this.selectSymbols.Click += new System.EventHandler(this.linkEditSymbols_LinkClicked);
        // 
        // $this
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.Name = "TwinCATXplorerModuleControl";
        this.tabControl1.ResumeLayout(false);
        this.modTab.ResumeLayout(false);
        this.modTab.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
        this.analogTab.ResumeLayout(false);
        this.digitalTab.ResumeLayout(false);
        this.addPanel.ResumeLayout(false);
        this.addPanel.PerformLayout();
        this.ResumeLayout(false);
        this.tabControl1.SelectedIndex = 0;
        this.tabControl1.SelectionChanged += new SelectTabHandler(this.tabControl1_SelectionChanged);
        this.tabControl1.AllowDrop = true;
    }

    /// <summary>
    /// Default setup: an Xplorer connection control plus a diagnostics panel that fills its tab.
    /// Overrides may leave diagPanel null to drop the diagnostics tab.
    /// </summary>
    protected virtual void addDiagnosticTab()
    {
        this.connControl = new TwinCATXplorerConnectionControl();
        this.diagPanel = new ModuleDiagnosticsPanel(this);
        this.diagPanel.Panel.Dock = System.Windows.Forms.DockStyle.Fill;
    }

    protected override void manageRights(Boolean seemsActive)
    {
        base.manageRights(seemsActive);

        if (this.connectionTab == null)
        {
            // The connection tab is created once and placed at index 1, right after the first tab.
            this.connectionTab = new TabPage(LanguageManager.GetString("Connection"), this.connControl.ConnectionPage, this.tabControl1.ImageList, 89);
            this.tabControl1.TabPages.Insert(1, this.connectionTab);
        }
        else if (this.tabControl1.TabPages.IndexOf(this.connectionTab) != 1)
        {
            // IndexOf returns -1 when the tab has been taken out of the collection, so the tab is
            // removed only if it is still present and then re-inserted at index 1.
            if (this.tabControl1.TabPages.Contains(this.connectionTab))
                this.tabControl1.TabPages.Remove(this.connectionTab);
            this.tabControl1.TabPages.Insert(1, this.connectionTab);
        }
        if (this.diagPanel != null)
        {
            // The diagnostics tab is kept last: created on the first call, and moved to the end if
            // other tabs were added after it.
            if (this.diagnosticsTab == null)
            {
                this.diagnosticsTab = new TabPage(LanguageManager.GetString("Diagnostics"), this.diagPanel.Panel, this.tabControl1.ImageList, 56);
                this.tabControl1.TabPages.Add(this.diagnosticsTab);
            }
            else if (this.tabControl1.TabPages.IndexOf(this.diagnosticsTab) != this.tabControl1.TabPages.Count - 1)
            {
                this.tabControl1.TabPages.Remove(this.diagnosticsTab);
                this.tabControl1.TabPages.Add(this.diagnosticsTab);
            }
        }


        //shift update signals 
        int index1 = this.tabControl1.TabPages.IndexOf(this.analogTab);
        int index2 = this.tabControl1.TabPages.IndexOf(this.digitalTab);
        
        // Puts the digital tab after the analog tab. Example: analog at 3 and digital at 2;
        // removing digital shifts analog to 2, and inserting digital at 3 gives analog 2, digital
        // 3. Nothing moves while either tab is missing or at index 0.
        if (index1 > 0 && index2 > 0 && index1 > index2)
        {
            if (this.tabControl1.TabPages.Contains(this.digitalTab))
                this.tabControl1.TabPages.Remove(this.digitalTab);
            this.tabControl1.TabPages.Insert(index1, this.digitalTab);
        }
    }

    protected override void manageEnableState()
    {
        base.manageEnableState();

        // Needs a current module. The link follows the read-only state, and the connection control
        // receives the same flag.
        this.selectSymbols.Enabled = !this.currentModule.IsReadOnly;
        this.connControl.EnableData(this.currentModule.IsReadOnly);
    }

    /// <summary>
    /// Has the same effect on the link as manageEnableState, without touching the connection
    /// control.
    /// </summary>
    protected void updateSelectSymbols()
    {
        if (this.currentModule.IsReadOnly)
        {
            this.selectSymbols.Enabled = false;
            return;
        }
        this.selectSymbols.Enabled = true;
    }

    public virtual qualelia.IoConfiguration.CTwinCATConfig getConfig()
    {
        // Null when the current module is not a TwinCATXplorerModule.
        TwinCATXplorerModule module = this.currentModule as TwinCATXplorerModule;
        return module == null ? null : module.Config;
    }

    /// <summary>
    /// Connection updates are paused on every call. The picker is created only once, offset by
    /// 10,10 from the parent form and made an owned form of the main form, so the first call needs
    /// both forms; the current config is pushed on every call.
    /// </summary>
    public virtual TwinCATSymbolPicker getSigPicker()
    {
        this.connControl.PauseUpdating();

        if (this.sigPicker == null)
        {
            this.sigPicker = new TwinCATSymbolPicker(this);
            var loc = this.ParentForm.Location;
            loc.Offset(10, 10);
            this.sigPicker.Location = loc;
            this.sigPicker.Disposed += this.sigPicker_Disposed;

            MainForm.Instance.AddOwnedForm(this.sigPicker);
        }

        this.sigPicker.SetConfig(this.getConfig());
        return this.sigPicker;
    }

    /// <summary>
    /// Runs however the picker ends, including through CloseSigPicker. It drops ownership, unhooks
    /// itself, clears the field and brings the main form back to the front.
    /// </summary>
    private void sigPicker_Disposed(object sender, EventArgs e)
    {
        if (this.sigPicker != null)
        {
            var mainForm = MainForm.Instance;
            if (mainForm != null)
            {
                mainForm.RemoveOwnedForm(this.sigPicker);
            }
            this.sigPicker.Disposed -= this.sigPicker_Disposed;
            this.sigPicker = null;
            if (mainForm != null)
            {
                mainForm.Activate();
            }
        }
    }

    public void CloseSigPicker()
    {
        if (this.sigPicker != null)
        {
            // Disposing raises Disposed, whose handler already clears the field and reactivates
            // the main form.
            this.sigPicker.Dispose();
            this.sigPicker = null;
        }
    }

    private void hideSigPicker()
    {
        if (sigPicker != null)
            this.sigPicker.Hide();
    }

    /// <summary>
    /// Symbols flagged isLabel go to the digital grid and all others to the analog grid. Each kind
    /// starts at the focused row or the first free row and fills onward. The user may be asked
    /// about overwriting or about growing the tables, and Cancel or No at those prompts stops
    /// without further changes.
    /// </summary>
    public void PasteSymbols(List<TwinCATSymbol> symbols)
    {
        // The finally block clears the flag on every exit path, including the early returns.
        this.suppressRowChanged = true;
        try
        {
            if (symbols.Count == 0)
                return;
            // Counts how many rows each grid must take.
            int freeSymbolCount = 0, freeLabelCount = 0;
            foreach (TwinCATSymbol symbol in symbols)
            {
                if (symbol.isLabel)
                    freeLabelCount++;
                else
                    freeSymbolCount++;
            }

            // A missing analog tab leaves its start at 0 and its free and used counts at 0.
            int firstFreeSymbol = 0, nrFreeSymbols = 0, nrUsedSymbols = 0;
            bool symbolsAllFree = true;
            DevExpress.XtraGrid.Views.Grid.GridView symGrid = null;

            // are there free symbol fields?
            if (this.tabControl1.TabPages.Contains(this.analogTab))
            {
                symGrid = symbolTable.GridView;
                firstFreeSymbol = symGrid.FocusedRowHandle;
                if (firstFreeSymbol < 0)                                    // no focused row, try first
                {
                    // With no focused row, the search begins at the analog offset.
                    firstFreeSymbol = findFirstFreeRow(symGrid);
                }
                // A focus inside the reserved leading rows is replaced by the first free row after
                // them; with the base offset of 0 this never applies.
                if (firstFreeSymbol >= 0 && firstFreeSymbol < getAnalogOffset(symGrid))
                {
                    firstFreeSymbol = findFirstFreeRow(symGrid);
                }
                // Example: 32 rows, focus on row 31, appended flag set; the start becomes 32, one
                // past the last row.
                if (firstFreeSymbol == symGrid.DataRowCount - 1 && this.appended2[0])        // last row, but we have appended
                {
                    firstFreeSymbol = symGrid.DataRowCount;
                }
                // symbolsAllFree only says whether the start row itself is empty; the counts cover
                // every row from the start down.
                symbolsAllFree = checkFreeSymbols(symGrid, firstFreeSymbol);
                findFreeSymbols(symGrid, out nrFreeSymbols, out nrUsedSymbols, firstFreeSymbol);
            }

            int firstFreeLabel = 0, nrFreeLabels = 0, nrUsedLabels = 0;
            bool labelsAllFree = true;
            DevExpress.XtraGrid.Views.Grid.GridView labGrid = null;

            // are there free label fields?
            if (this.tabControl1.TabPages.Contains(this.digitalTab))
            {
                labGrid = iec61131Table.GridView;
                firstFreeLabel = labGrid.FocusedRowHandle;
                if (firstFreeLabel < 0)                                     // no focused row --> look for first
                {
                    firstFreeLabel = findFirstFreeRow(labGrid);
                }
                if (firstFreeLabel >= 0 && firstFreeLabel < getAnalogOffset(labGrid))
                {
                    firstFreeLabel = findFirstFreeRow(labGrid);
                }
                // Same end-of-table rule as for the analog grid, using the digital flag.
                if (firstFreeLabel == labGrid.DataRowCount - 1 && this.appended2[1])        // last row, but we have appended
                {
                    firstFreeLabel = labGrid.DataRowCount;
                }
                labelsAllFree = checkFreeSymbols(labGrid, firstFreeLabel);
                findFreeSymbols(labGrid, out nrFreeLabels, out nrUsedLabels, firstFreeLabel);
            }

            // first question: overwrite?
            bool overwrite = false;
            bool overwriteAsked = false;
            // Asks when a kind has symbols and either its start row is occupied, or there are too
            // few free rows after a valid start while some are used. Example: 5 analog symbols,
            // start row empty, 3 free and 4 used rows below; 5 > 3 and 4 > 0, so the user is
            // asked.
            if (freeSymbolCount > 0 && (!symbolsAllFree || firstFreeSymbol >= 0 && freeSymbolCount > nrFreeSymbols && nrUsedSymbols > 0) ||
                freeLabelCount > 0 && (!labelsAllFree || firstFreeLabel >= 0 && freeLabelCount > nrFreeLabels && nrUsedLabels > 0))
            {
                overwriteAsked = true;
                DialogResult result = MessageBox.Show(this.ParentForm, LanguageManager.GetString("BrowserOverwiteSignals"),
                    this.ParentForm.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                // Yes overwrites occupied rows in sequence, Cancel aborts before anything is
                // written, and No moves each start to the next free row.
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
                    // find next free
                    firstFreeSymbol = findFirstFreeRow(symGrid, firstFreeSymbol);
                    // With a null grid the start comes back unchanged.
                    firstFreeLabel = findFirstFreeRow(labGrid, firstFreeLabel);
                }
            }

            // ensure to start at the end
            if (firstFreeSymbol < 0)
                firstFreeSymbol = symGrid.DataRowCount;
            // A negative start means no free row was found, so pasting begins past the end. It can
            // only be negative when that grid exists, because a missing grid keeps its start at 0.
            if (firstFreeLabel < 0)
                firstFreeLabel = labGrid.DataRowCount;

            // check if we have enough free signal slots...
            int totalFreeSymbols = overwrite ? nrFreeSymbols + nrUsedSymbols : nrFreeSymbols;
            // With overwrite, used rows count as capacity too: 3 free and 4 used give 7 slots, and
            // without overwrite only 3.
            int totalFreeLabels = overwrite ? nrFreeLabels + nrUsedLabels : nrFreeLabels;
            // A shortfall in either kind either grows the tables after the user agrees or ends the
            // paste with an error.
            if (freeSymbolCount > 0 && freeSymbolCount > totalFreeSymbols ||
                freeLabelCount > 0 && freeLabelCount > totalFreeLabels)
            {
                if (canExpandSymbolTables())
                {
                    // question to expand symbol tables
                    if (MessageBox.Show(this.ParentForm, LanguageManager.GetString("NoMoreFreeSignalsExpand"),
                        this.ParentForm.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                        return;
                    // The shortfalls are passed as they are; a kind that already fits yields zero
                    // or a negative value, which expandSymbolTables turns into no growth.
                    expandSymbolTables(freeSymbolCount - totalFreeSymbols, freeLabelCount - totalFreeLabels);
                    // A grid whose tab was missing is fetched now, with its start still at 0.
                    if (symGrid == null)
                        symGrid = symbolTable.GridView;
                    if (labGrid == null)
                        labGrid = iec61131Table.GridView;
                }
                else
                {
                    // not supported. Show error message
                    MessageBox.Show(this.ParentForm, LanguageManager.GetString("NoMoreFreeSignals"),
                        this.ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // now paste the symbols
            bool labels = false;
            DevExpress.XtraGrid.Views.Grid.GridView grid = null;
            int startRow = 0;
            foreach (TwinCATSymbol symbol in symbols)
            {
                labels = symbol.isLabel;
                grid = labels ? labGrid : symGrid;
                startRow = labels ? firstFreeLabel : firstFreeSymbol;
                // Each symbol takes the current start of its kind. A null row stops the paste with
                // an error, and symbols already written stay in place.
                var row = grid.GetRow(startRow) as TwinCATSignalRow;

                if (row == null)
                {
                    MessageBox.Show(this.ParentForm, LanguageManager.GetString("NoMoreFreeSignals"),
                        this.ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                row.SetSymbol(symbol);
                // The cell is also written through the grid so that the grid holds the row's new
                // symbol.
                grid.SetRowCellValue(startRow, grid.Columns["Symbol"], row.Symbol);

                startRow++;
                // If no question has been asked yet, the first time the next row is occupied the
                // user is asked once. After No, later symbols skip occupied rows; after Yes, they
                // fill consecutive rows.
                if (!overwriteAsked && !checkFreeSymbols(grid, startRow))
                {
                    overwriteAsked = true;
                    DialogResult result = MessageBox.Show(this.ParentForm, LanguageManager.GetString("BrowserOverwiteSignals"),
                        this.ParentForm.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                    if (result == DialogResult.No)
                    {
                        overwrite = false;
                    }
                    else if (result == DialogResult.Yes)
                    {
                        overwrite = true;
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        return;
                    }
                }
                // find next free row if not overwrite
                if (!overwrite)
                {
                    // Returns -1 when no free row remains below.
                    startRow = findFirstFreeRow(grid, startRow);
                }

                if (labels)
                    firstFreeLabel = startRow;
                else
                    firstFreeSymbol = startRow;

                // Running past the last row marks that grid so a later paste continues after its
                // end.
                if (startRow == grid.DataRowCount)
                    appended2[labels ? 1 : 0] = true;
            }

            if (grid == null) return;

            // change tab to reflect what we have modified most recently
            this.tabControl1.SelectedTab = labels ? this.digitalTab : this.analogTab;

            // setting the focused row of the signal tables to the row next to the last one filled
            if (symGrid != null)
                symGrid.FocusedRowHandle = Math.Min(firstFreeSymbol, symGrid.DataRowCount-1);
            // Focus is clamped to an existing row: with 32 rows and a next start of 32, focus goes
            // to 31. Because suppressRowChanged is still true, this does not clear the appended
            // flag.
            if (labGrid != null)
                labGrid.FocusedRowHandle = Math.Min(firstFreeLabel, labGrid.DataRowCount - 1);

            grid.LayoutChanged();
        }
        finally
        {
            this.suppressRowChanged = false;
        }
    }

    /// <summary>
    /// Number of leading rows that free-row searches skip; 0 here, overrides can reserve rows.
    /// </summary>
    protected virtual int getAnalogOffset(DevExpress.XtraGrid.Views.Grid.GridView grid)
    {
        return 0;
    }

    /// <summary>
    /// A row counts as free when its Symbol cell is null or converts to an empty string; without a
    /// Symbol column every row counts as free.
    /// </summary>
    private bool checkFreeSymbols(DevExpress.XtraGrid.Views.Grid.GridView grid, int row)
    {
        // check if cell at this position is empty or occupied
        var column = grid.Columns["Symbol"];
        if (column != null)
        {
            var symbol = grid.GetRowCellValue(row, column);
            if (symbol != null && symbol.ToString() != "")
                return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the first free row at or after start, or -1 if none. A negative start becomes the
    /// analog offset, a null grid returns start unchanged, and a grid without a Symbol column
    /// returns the start itself when it lies inside the grid.
    /// </summary>
    private int findFirstFreeRow(DevExpress.XtraGrid.Views.Grid.GridView grid, int start = -1)
    {
        if (grid == null)
            return start;

        var column = grid.Columns["Symbol"];

        if (start < 0)
            start = getAnalogOffset(grid);             // no start found, use analog offset 

        for (int row = start; row < grid.DataRowCount; row++)           // check if cell is empty or occupied from given position downwards
        {
            if (column != null)
            {
                var symbol = grid.GetRowCellValue(row, column);
                if (symbol != null && symbol.ToString() != "")
                    continue;
            }
            return row;
        }

        return -1;
    }

    // counts free and occupied rows from start index downwards
    private void findFreeSymbols(DevExpress.XtraGrid.Views.Grid.GridView grid, out int nrFreeSymb, out int nrUsedSymb, int start = -1)
    {
        var column = grid.Columns["Symbol"];

        if (start < 0)
            start = getAnalogOffset(grid);

        nrFreeSymb = 0;                        // number of free spaces
        for (int row = start; row < grid.DataRowCount; row++)
        {
            if (column != null)
            {
                var symbol = grid.GetRowCellValue(row, column);
                if (symbol != null && symbol.ToString() != "")
                    continue;
            }
            nrFreeSymb++;
        }

        // Example: 32 rows, start 10, 5 free gives 17 used. The clamp keeps the result at 0 when
        // start lies at or beyond the row count.
        nrUsedSymb = Math.Max(0, grid.DataRowCount - start - nrFreeSymb);        // nr of rows - free spaces = occupied spaces

    }

    /// <summary>
    /// Only modules with a variable number of signals can grow; the direction is not checked here.
    /// </summary>
    protected virtual bool canExpandSymbolTables()
    {
        return this.currentModule is qualelia.IoConfiguration.IVariableNrSignalsModule;
    }

    /// <summary>
    /// Grows the module's signal counts, for the output or input direction, by the requested
    /// amounts rounded up to multiples of 16. Tabs are rebuilt only when a count leaves 0, since a
    /// new tab is then needed.
    /// </summary>
    protected virtual void expandSymbolTables(int freeSymb, int freeLab)
    {
        bool tabsChanged = false;
        if (this.signalDirection == SignalDirection.Output)
        {
            var module = this.currentModule as qualelia.IoConfiguration.IVariableNrOutputSignalsModule;
            if (module == null)
                return;
            // keep the amounts on multiples of 16
            freeSymb = 16 * ((freeSymb + 15) / 16);
            // Integer rounding up: 5 gives 16, 17 gives 32, 0 gives 0, and a negative shortfall
            // gives 0 or less, which the checks below skip.
            freeLab = 16 * ((freeLab + 15) / 16);
            int newSymbSize = module.NrAnalogOutputSignals + freeSymb;
            int newLabSize = module.NrDigitalOutputSignals + freeLab;

            if (freeSymb > 0)
            {
                if (module.NrAnalogOutputSignals == 0)
                    tabsChanged = true;
                module.NrAnalogOutputSignals = newSymbSize;
                // The new rows lie after the old end, so the append-after-last-row mark no longer
                // applies.
                this.appended2[0] = false;
            }
            if (freeLab > 0)
            {
                if (module.NrDigitalOutputSignals == 0)
                    tabsChanged = true;
                module.NrDigitalOutputSignals = newLabSize;
                this.appended2[1] = false;
            }
        }
        else
        {
            var module = this.currentModule as qualelia.IoConfiguration.IVariableNrSignalsModule;
            if (module == null)
                return;
            // keep the amounts on multiples of 16
            freeSymb = 16 * ((freeSymb + 15) / 16);
            freeLab = 16 * ((freeLab + 15) / 16);
            int newSymbSize = module.NrAnalogSignals + freeSymb;
            int newLabSize = module.NrDigitalSignals + freeLab;

            if (freeSymb > 0)
            {
                if (module.NrAnalogSignals == 0)
                    tabsChanged = true;
                module.NrAnalogSignals = newSymbSize;
                this.appended2[0] = false;
            }
            if (freeLab > 0)
            {
                if (module.NrDigitalSignals == 0)
                    tabsChanged = true;
                module.NrDigitalSignals = newLabSize;
                this.appended2[1] = false;
            }
        }

        if (tabsChanged)
            this.refreshTabs();
        // Marks the edit data as changed and redraws the property grid so the new counts appear.
        this.onEditDataChanged();
        this.propGrid.Refresh();
    }

    /// <summary>
    /// For each grid it finds the first empty row from the offset and the last symbol above it; if
    /// the offset row is already empty, that symbol stays empty. It then focuses those rows and
    /// opens the picker in insert mode with the symbol preselected.
    /// </summary>
    private void linkEditSymbols_LinkClicked(object sender, EventArgs e)
    {
        // first free analog row and the last symbol before it
        int freeSymbolRow = -1;
        string lastSymbol = "";
        SignalRow[] rows = this.currentModule.GetAnalogSignals(this.signalDirection, true) as SignalRow[];
        int offset = getAnalogOffset(this.symbolTable.GridView);
        if (rows.Length > offset)
        {
            lastSymbol = rows[offset].Symbol;
            for (int i = offset; i < rows.Length; i++)
            {
                if (rows[i].Symbol == "")
                {
                    freeSymbolRow = i;
                    break;
                }
                lastSymbol = rows[i].Symbol;
            }
        }

        // first free digital row and the last symbol before it
        int freeLabelRow = -1;
        string lastLabel = "";
        rows = this.currentModule.GetDigitalSignals(this.signalDirection, true) as SignalRow[];
        offset = getAnalogOffset(this.iec61131Table.GridView);
        if (rows.Length > offset)
        {
            lastLabel = rows[offset].Symbol;
            for (int i = offset; i < rows.Length; i++)
            {
                if (rows[i].Symbol == "")
                {
                    freeLabelRow = i;
                    break;
                }
                lastLabel = rows[i].Symbol;
            }
        }

        // The digital tab is shown only when the analog table is full but the digital one still
        // has room.
        bool showLabels = freeSymbolRow < 0 && freeLabelRow >= 0;
        // A table with no empty row gets focus on its last row and its appended flag set.
        if (freeSymbolRow < 0)
        {
            freeSymbolRow = this.symbolTable.GridView.DataRowCount - 1;
            this.appended2[0] = true;
        }
        if (freeLabelRow < 0)
        {
            freeLabelRow = this.iec61131Table.GridView.DataRowCount - 1;
            this.appended2[1] = true;
        }

        this.symbolTable.GridView.FocusedRowHandle = freeSymbolRow;
        this.iec61131Table.GridView.FocusedRowHandle = freeLabelRow;
        this.tabControl1.SelectedTab = showLabels ? this.digitalTab : this.analogTab;

        TwinCATSymbolPicker picker = this.getSigPicker();
        picker.InsertMode = true;
        picker.DataTypeMode = qualelia.Client.IoManager.DataTypeMode.Auto;
        // The preselected symbol belongs to the tab being shown.
        picker.SelectedSignal = showLabels ? lastLabel : lastSymbol;
        picker.Show();
        picker.Activate();
    }

    public void RefreshSigPicker()
    {
        if (this.sigPicker != null)
        {
            this.sigPicker.RefreshSymbols();
        }
    }

    // gets called when the workspace variables have changed
    private void variableChanged(object sender, EventArgs e)
    {
        // The next activation is then treated as a first one.
        this.firstActivation = true;
    }

    public override void onActivated(object sender, object module)
    {
        base.onActivated(sender, module);
        // Whether the picker closes depends on the settings and on whether this is a first
        // activation; the flag is cleared only afterwards.
        if (SymbolPickerSettings.Instance.CloseOnActivation(this.firstActivation))
        {
            this.CloseSigPicker();
        }
        this.updateSelectSymbols();
        this.firstActivation = false;
        // The connection control always gets the module; the diagnostics panel gets it only when
        // one exists.
        this.connControl.SetValues(this.currentModule);
        if (this.diagPanel != null)
            this.diagPanel.SetModule(this.currentModule, this.signalDirection);
    }

    public override void onDeactivated()
    {
        // Connection updates stop before the base deactivation runs.
        this.connControl.PauseUpdating();
        base.onDeactivated();
    }

    protected override void onGetDiagnosisValues(qualelia.IDiagnoseProvider prov, System.Collections.Generic.List<qualelia.DiagnoseRequest> makeRequest, ref int nr)
    {
        // Requests are added, and nr passed on, only while the diagnostics tab exists and is
        // selected.
        if (this.diagnosticsTab != null && this.diagnosticsTab.Selected)
        {
            this.diagPanel.GetDiagnosisValues(prov, makeRequest, ref nr);
        }
    }

    public override void onDiagnosticValues(string IP, int id, object[] values)
    {
        // Replies to any other request id are ignored.
        if (id != this.diagnosticRequestId)
            return;
        if (this.diagnosticsTab != null && this.diagnosticsTab.Selected)
        {
            this.diagPanel.SetDiagnosticValues(values);
        }
    }

    /// <summary>
    /// Any selection that lands on a page resets the notification icon.
    /// </summary>
    protected virtual void tabControl1_SelectionChanged(TabControl previous, TabPage pagePrevious, TabPage pageSelected)
    {
        if (pageSelected != null)
        {
            resetNotificationIcon();
        }
    }

    // user changed currently selected row in symbol tables
    private void grid_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
    {
        // Focus moves made by PasteSymbols are ignored here.
        if (suppressRowChanged) return;

        DevExpress.XtraGrid.Views.Grid.GridView gv = sender as DevExpress.XtraGrid.Views.Grid.GridView;
        if (gv == null) return;

        // A user focus change in a grid cancels that grid's append-after-last-row mark.
        if (gv == this.symbolTable.GridView)
        {
            appended2[0] = false;
        }
        else if (gv == this.iec61131Table.GridView)
        {
            appended2[1] = false;
        }

        SignalRow row = gv.GetRow(e.FocusedRowHandle) as SignalRow;
        if (row == null) return;

        // The picker follows the focused row only while it is visible.
        if (sigPicker != null && sigPicker.Visible)
        {
            if (row.Symbol != "")
                sigPicker.SelectedSignal = row.Symbol;
            else
            {
                // no symbol selected. Use previous symbol
                String sig = "";
                // Example: focus on empty row 5 with row 4 holding a symbol selects row 4's
                // symbol; at row 0, or with an empty previous row, the selection is cleared to an
                // empty string.
                int previous = e.FocusedRowHandle - 1;
                if (previous >= 0)
                {
                    SignalRow rowPrev = gv.GetRow(previous) as SignalRow;
                    if (rowPrev != null && rowPrev.Symbol != "")
                        sig = rowPrev.Symbol;
                }
                sigPicker.SelectedSignal = sig;
            }
            sigPicker.Activate();
        }
    }

    #region Diagnostics information

    /// <summary>
    /// Forwards to the connection control.
    /// </summary>
    public void ResetDiagInfo(qualelia.DiagCommandType ty, qualelia.IQualeliaCallback ca)
    {
        connControl.ResetDiagInfo(ty, ca);
    }

    #endregion
}
