/*
 * Module page for PVI-based IO configuration. It puts a Connection tab and a Diagnostics tab
 * around the inherited analog and digital signal grids, and adds a symbol-selection link that
 * opens a PVIBrowserForm. That form is created on demand and reused. SetConfigSignals writes a
 * list of selected PVI signals into the grids: from each grid's start row it counts free and
 * filled rows, asks before overwriting, can grow the module's signal count in steps of 16, and
 * fills consecutive rows. The _autoStopped flags record per grid that filling ran past the last
 * row, and _internalUpdate stops RowFocusedRowChanged from reacting while SetConfigSignals moves
 * focus. Diagnostic ticks and XML traces go to whichever added tab is selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.Controls;
using qualelia.Data;
using qualelia.Plugins;
using qualelia.IoConfiguration;
using qualelia.Utility;
using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Module.Vdaq
{
    class PVIXplorerModuleControl : ModuleControl, IPVIConfigForm
    {
        /// <summary>
        /// Holds the designer components; it is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected TabPage _connectionTab = null;
        private AddPanel _addPanel;
        protected LinkLabel _linkEditSymbols;
        protected PVIXplorerDiagControl _diagControl;
        protected TabPage _diagTab = null;
        protected PVIXplorerConnectionControl _moduleConnectionControl;
        private PVIBrowserForm _configForm;
        /// <summary>
        /// Set for the whole of SetConfigSignals so that the focus changes it makes are not handled
        /// as user navigation.
        /// </summary>
        protected bool _internalUpdate = false;
        /// <summary>
        /// Index 0 is the analog grid and index 1 the digital grid. A flag is true when filling
        /// reached the end of that grid or no free row was found. SetConfigSignals then starts
        /// after the last row instead of on it.
        /// </summary>
        protected bool[] _autoStopped = new bool[2];
        /// <summary>
        /// True until the first SetModuleData after construction or after a configuration load;
        /// CloseBrowserOnLoad receives it.
        /// </summary>
        private bool _first = true;

        public PVIXplorerModuleControl()
        {
            InitializeComponent();
            // The link area is reset to the full translated text, because the designer set a fixed
            // length of 30.
            _linkEditSymbols.Text = qualelia.Utility.Translator.Translate("SelectSymbols");
            _linkEditSymbols.LinkArea = new LinkArea(0, _linkEditSymbols.Text.Length);
            // Must run before the next line, which uses _diagControl.
            CreateControls();
            _diagControl.Control.Dock = DockStyle.Fill;
            // Both grids share one handler, which tells them apart by sender.
            this._analogGrid.GridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(RowFocusedRowChanged);
            this._digitalGrid.GridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(RowFocusedRowChanged);
            _tabControl.SelectedIndex = 0;
            _tabControl.SelectionChanged += new SelectTabHandler(TabControl_SelectionChanged);
            _tabControl.AllowDrop = true;
            AutoScaleMode = AutoScaleMode.None;
            this._addPropPanelWidth(190);
            // Dispose removes this subscription; the handler sets _first again so the next
            // SetModuleData counts as a first load.
            OpenClient.Instance.ConfigurationLoaded += new EventHandler(OnConfigurationLoaded);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // A new delegate with the same target and method compares equal, so this removes
                // the one added in the constructor.
                OpenClient.Instance.ConfigurationLoaded -= new EventHandler(OnConfigurationLoaded);
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PVIXplorerModuleControl));
            this._addPanel = new qualelia.Controls.AddPanel();
            this._linkEditSymbols = new System.Windows.Forms.LinkLabel();
            this._tabControl.SuspendLayout();
            this.modTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAdd)).BeginInit();
            this.analogTab.SuspendLayout();
            this.digitalTab.SuspendLayout();
            this._addPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tabControl
            // 
            this._tabControl.Controls.SetChildIndex(this.modTab, 0);

            resources.ApplyResources(this._tabControl, "tabControl1");
            // 
            // pictureBoxAdd
            // 
            resources.ApplyResources(this.pictureBoxAdd, "pictureBox1");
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
            this.modTab.Controls.Add(this._addPanel);

            resources.ApplyResources(this.modTab, "modTab");
            this.modTab.Controls.SetChildIndex(this.propertyGrid, 0);
            this.modTab.Controls.SetChildIndex(this.pictureBoxAdd, 0);
            this.modTab.Controls.SetChildIndex(this._addPanel, 0);
            // 
            // propertyGrid
            // 
            this.propertyGrid.Size = new System.Drawing.Size(338, 463);
            resources.ApplyResources(this.propertyGrid, "propGrid");
            // 
            // _addPanel
            // 
            resources.ApplyResources(this._addPanel, "addPanel");
            this._addPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this._addPanel.PanelColor = SystemColors.ControlDark;
            this._addPanel.Controls.Add(this._linkEditSymbols);
            this._addPanel.Location = new System.Drawing.Point(16, 476);
            this._addPanel.Name = "addPanel";
            this._addPanel.Size = new System.Drawing.Size(338, 32);
            this._addPanel.TabIndex = 5;
            resources.ApplyResources(this._linkEditSymbols, "linkEditSymbols");
            this._linkEditSymbols.AutoSize = true;
            this._linkEditSymbols.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._linkEditSymbols.LinkArea = new LinkArea(0, 30);
            this._linkEditSymbols.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this._linkEditSymbols.Location = new System.Drawing.Point(5, 8);
            this._linkEditSymbols.Name = "linkEditSymbols";
            this._linkEditSymbols.Size = new System.Drawing.Size(103, 17);
            this._linkEditSymbols.TabIndex = 0;
            this._linkEditSymbols.TabStop = true;
            this._linkEditSymbols.Text = "Select symbols";
            this._linkEditSymbols.UseCompatibleTextRendering = true;
            this._linkEditSymbols.Click += new EventHandler(linkEditSymbols_Click);
            // 
            // PVIXplorerModuleControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "PVIXplorerModuleControl";
            this._tabControl.ResumeLayout(false);
            this.modTab.ResumeLayout(false);
            this.modTab.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAdd)).EndInit();
            this.analogTab.ResumeLayout(false);
            this.digitalTab.ResumeLayout(false);
            this._addPanel.ResumeLayout(false);
            this._addPanel.PerformLayout();
            this.ResumeLayout(false);
            _tabControl.SelectedIndex = 0;
            _tabControl.SelectionChanged += new SelectTabHandler(TabControl_SelectionChanged);
            _tabControl.AllowDrop = true;
        }
        #endregion

        /// <summary>
        /// Virtual so that a derived module can supply its own connection and diagnostics controls.
        /// </summary>
        protected virtual void CreateControls()
        {
            _moduleConnectionControl = new PVIXplorerConnectionControl();
            _diagControl = new PVIXplorerDiagControl(this);
        }

        /// <summary>
        /// Keeps the tab order on every layout switch: Connection at index 1, Diagnostics last, and
        /// digital after analog. Both pages are created once and only moved afterwards.
        /// </summary>
        protected override void SwitchConnectionLayout(bool networkLayout)
        {
            base.SwitchConnectionLayout(networkLayout);
            if (_connectionTab == null)
            {
                _connectionTab = new TabPage(qualelia.Utility.Translator.Translate("Connection"), _moduleConnectionControl.Control, _tabControl.ImageList, 89);
                _tabControl.TabPages.Insert(1, _connectionTab);
            }
            else if (_tabControl.TabPages.IndexOf(_connectionTab) != 1)
            {
                if (_tabControl.TabPages.Contains(_connectionTab))
                    _tabControl.TabPages.Remove(_connectionTab);
                _tabControl.TabPages.Insert(1, _connectionTab);
            }
            if (_diagTab == null)
            {
                _diagTab = new TabPage(qualelia.Utility.Translator.Translate("Diagnostics"), _diagControl.Control, _tabControl.ImageList, 56);
                _tabControl.TabPages.Add(_diagTab);
            }
            else if (_tabControl.TabPages.IndexOf(_diagTab) != _tabControl.TabPages.Count - 1)
            {
                _tabControl.TabPages.Remove(_diagTab);
                _tabControl.TabPages.Add(_diagTab);
            }

            //digital tab must be behind analog tab
            int indexAnalog = _tabControl.TabPages.IndexOf(analogTab);
            int indexDigital = _tabControl.TabPages.IndexOf(digitalTab);
            // The checks against 0 skip pages that are missing (index -1) or at index 0. Example:
            // analog at 3 and digital at 2. Removing digital moves analog to 2, and inserting at 3
            // puts digital right after it.
            if (indexAnalog > 0 && indexDigital > 0 && indexAnalog > indexDigital)
            {
                if (_tabControl.TabPages.Contains(digitalTab))
                    _tabControl.TabPages.Remove(digitalTab);
                _tabControl.TabPages.Insert(indexAnalog, digitalTab);
            }
        }

        protected override void ReadOnlyChange()
        {
            base.ReadOnlyChange();
            // In read-only mode, symbol selection and the connection control are both locked.
            _linkEditSymbols.Enabled = !_ioConfigurationModule.IsReadOnly;
            _moduleConnectionControl.ReadOnlyChange(_ioConfigurationModule.IsReadOnly);
        }

        protected void UpdateEditSymbolsLink()
        {
            if (_ioConfigurationModule.IsReadOnly)
            {
                _linkEditSymbols.Enabled = false;
                return;
            }

            _linkEditSymbols.Enabled = true;
        }

        /// <summary>
        /// Returns null when the module is not a PVIConfigurationModule, and GetConfigForm passes
        /// that on to SetConfig.
        /// </summary>
        public virtual CPVIConfig Config()
        {
            PVIConfigurationModule module = _ioConfigurationModule as PVIConfigurationModule;
            if (module != null)
                return module.Config;
            return null;
        }

        //PVI config form
        
        public virtual PVIBrowserForm GetConfigForm()
        {
            // Every call clears the connection control's data and reloads the config into the
            // form, even when the form is reused.
            _moduleConnectionControl.ClearData();
            if (_configForm == null)
            {
                // The first call creates the form 10 pixels right and below the parent form and
                // registers it as owned by the client. This needs ParentForm to be set at that
                // point.
                _configForm = new PVIBrowserForm(this);
                Point p = this.ParentForm.Location;
                p.Offset(10, 10);
                _configForm.Location = p;
                // Once the form is disposed, the handler clears _configForm, so the next call
                // builds a new form.
                _configForm.Disposed += new EventHandler(OnConfigFormClosed);
                OpenClient.Instance.AddOwnedForm(_configForm);
            }

            _configForm.SetConfig(Config());
            return _configForm;
        }

        /// <summary>
        /// Runs only when the form is disposed, not when it is hidden. It unregisters the form,
        /// drops the reference and brings the client window forward.
        /// </summary>
        void OnConfigFormClosed(object sender, EventArgs e)
        {
            if (_configForm != null)
            {
                OpenClient client = OpenClient.Instance;
                if (client != null)
                    client.RemoveOwnedForm(_configForm);

                _configForm.Disposed -= new EventHandler(OnConfigFormClosed);
                _configForm = null;

                if (client != null)
                    client.Activate();
            }
        }

        public void HideConfigForm()
        {
            if (_configForm != null)
            {
                // Dispose raises Disposed, which runs OnConfigFormClosed. The assignment below
                // leaves the field null either way.
                _configForm.Dispose();
                _configForm = null;
            }
        }

        /// <summary>
        /// Hides the browser but keeps the instance, so GetConfigForm reuses it.
        /// </summary>
        void HideBrowserForm()
        {
            if (_configForm != null)
                _configForm.Hide();
        }

        public void SetConfigSignals(List<qualelia.Plugins.PVISignalConfig> selected)
        {
            _internalUpdate = true;
            try
            {
                // An empty list changes nothing; the finally block still clears _internalUpdate.
                if (selected.Count == 0)
                    return;
                int nrAnalog = 0;
                int nrDigital = 0;
                foreach (qualelia.Plugins.PVISignalConfig sig in selected)
                {
                    // The counts per kind decide how many rows each grid must provide.
                    if (sig.IsDigital)
                        nrDigital++;
                    else
                        nrAnalog++;
                }
                GridView av = null;
                int focusedAnalogRow = 0;
                int nrEmptyAnalog = 0;
                int nrFilledAnalog = 0;
                bool analogIsEmptyFromSelected = true;
                // Picks the analog start row. Normally it is the focused row; with no focus, or
                // with focus inside the fixed rows, it is the first empty row after the fixed
                // rows. The grid is only examined when its tab is present.
                if (_tabControl.TabPages.Contains(analogTab))
                {
                    av = _analogGrid.GridView;
                    focusedAnalogRow = av.FocusedRowHandle;
                    if (focusedAnalogRow < 0)
                        focusedAnalogRow = FindFirstEmptySignalIn(av, -1);
                    if (focusedAnalogRow >= 0 && focusedAnalogRow < NrFixedSignals(av))
                        focusedAnalogRow = FindFirstEmptySignalIn(av, -1); //out of bounds -> relocate selected signal
                    // Example: in a 10-row grid with focus on row 9 and _autoStopped[0] set, the
                    // start becomes 10. FindEmpties then counts 0 empty and 0 filled rows, so any
                    // analog selection needs more rows.
                    if (focusedAnalogRow == av.DataRowCount - 1 && _autoStopped[0])
                        focusedAnalogRow = av.DataRowCount; //exhausted and you selected the guessed line
                    analogIsEmptyFromSelected = IsSignalEmpty(av, focusedAnalogRow);
                    // Counts empty and filled rows from the start row to the end. Example: start 4
                    // in a 10-row grid with 2 symbols set gives 4 empty and 2 filled.
                    FindEmpties(av, out nrEmptyAnalog, out nrFilledAnalog, focusedAnalogRow);
                }
                GridView dv = null;
                int focusedDigitalRow = 0;
                int nrEmptyDigital = 0;
                int nrFilledDigital = 0;
                bool digitalIsEmptyFromSelected = true;
                if (_tabControl.TabPages.Contains(digitalTab))
                {
                    dv = _digitalGrid.GridView;
                    focusedDigitalRow = dv.FocusedRowHandle;
                    // The digital grid follows the same start-row rules as the analog one.
                    if (focusedDigitalRow < 0)
                        focusedDigitalRow = FindFirstEmptySignalIn(dv);
                    if (focusedDigitalRow >= 0 && focusedDigitalRow < NrFixedSignals(dv))
                        focusedDigitalRow = FindFirstEmptySignalIn(dv);
                    if (focusedDigitalRow == dv.DataRowCount - 1 && _autoStopped[1])
                        focusedDigitalRow = dv.DataRowCount;
                    digitalIsEmptyFromSelected = IsSignalEmpty(dv, focusedDigitalRow);
                    FindEmpties(dv, out nrEmptyDigital, out nrFilledDigital, focusedDigitalRow);
                }

                bool analogOverwrite = false;
                bool digitalOverwrite = false;
                // Asks before overwriting if a grid that receives signals already has a symbol at
                // its start row, or if it needs more rows than are empty and some rows after the
                // start are filled. Example: 3 analog signals, an empty start row, 2 empty and 1
                // filled rows: the user is asked.
                bool overwrite = (nrAnalog > 0 && (!analogIsEmptyFromSelected || (focusedAnalogRow >= 0 && nrAnalog > nrEmptyAnalog && nrFilledAnalog > 0))
                    || nrDigital > 0 && (!digitalIsEmptyFromSelected || (focusedDigitalRow >= 0 && nrDigital > nrEmptyDigital && nrFilledDigital > 0)));
                if (overwrite)
                {
                    DialogResult result =  MessageBox.Show(ParentForm, Translator.Translate("BrowserOverwiteSignals"), ParentForm.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                    // Yes allows overwriting from the start rows. No moves each start to the first
                    // empty row at or after it. Cancel returns before anything is written.
                    if (result == DialogResult.Yes)
                    {
                        analogOverwrite = true;
                        digitalOverwrite = true;
                    }
                    else if (result == DialogResult.Cancel)
                        return;
                    else if (result == DialogResult.No)
                    {
                        focusedAnalogRow = FindFirstEmptySignalIn(av, focusedAnalogRow);
                        focusedDigitalRow = FindFirstEmptySignalIn(dv, focusedDigitalRow);
                    }
                }

                // A start of -1 (no empty row found) becomes the row count, just past the last
                // row.
                if (focusedAnalogRow < 0)
                    focusedAnalogRow = av.DataRowCount;
                if (focusedDigitalRow < 0)
                    focusedDigitalRow = dv.DataRowCount;

                // Writable rows are the empty ones, or with overwrite allowed every row from the
                // start. Example: 4 empty and 2 filled rows with 5 analog signals and no overwrite
                // gives 4 rows, one short.
                int availableAnalogRows = analogOverwrite ? nrEmptyAnalog + nrFilledAnalog : nrEmptyAnalog; //empty signals available for insert
                int availableDigitalRows = digitalOverwrite ? nrEmptyDigital + nrFilledDigital : nrEmptyDigital;
                if (nrAnalog > 0 && nrAnalog > availableAnalogRows 
                    || nrDigital > 0 && nrDigital > availableDigitalRows)
                {
                    // Rows can only be added when the module implements IVariableNrSignalsModule.
                    // Otherwise an error is shown and nothing is written.
                    if (UserCanChangeNrOfSignals())
                    {
                        if (MessageBox.Show(this.ParentForm, Translator.Translate("NoMoreFreeSignalsExpand"), this.ParentForm.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                            return;
                        // Passes each grid's shortfall. A grid with enough rows gives zero or a
                        // negative value, which IncreaseNumberOfSignals does not apply.
                        IncreaseNumberOfSignals(nrAnalog - availableAnalogRows, nrDigital - availableDigitalRows);
                        // If a grid's tab was missing while counting, its view is only fetched
                        // now, after the rows were added.
                        if (av == null)
                            av = _analogGrid.GridView;
                        if (dv == null)
                            dv = _digitalGrid.GridView;
                    }
                    else
                    {
                        MessageBox.Show(this.ParentForm, Translator.Translate("NoMoreFreeSignals"), this.ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                bool gridIsDigital = false;
                GridView gridView = null;
                int currentRow = 0;
            //signals are distributed to analog/digital according to their symbol names
                foreach (qualelia.Plugins.PVISignalConfig signal in selected)
                {
                    gridIsDigital = signal.IsDigital;
                    gridView = gridIsDigital ? dv : av;
                    currentRow = gridIsDigital ? focusedDigitalRow : focusedAnalogRow;
                    // If no row exists at the target, an error is shown and the method returns;
                    // signals already written stay in place.
                    PVISignalRow row = gridView.GetRow(currentRow) as PVISignalRow;
                    if (row == null) //should not happen
                    {
                        MessageBox.Show(this.ParentForm, Translator.Translate("NoMoreFreeSignals"), this.ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    row.SetSymbol(signal);
                    // The row's resulting Symbol is also written through the grid view, so the
                    // Symbol cell holds the same text.
                    gridView.SetRowCellValue(currentRow, gridView.Columns["Symbol"], row.Symbol);

                    ++currentRow;
                    // The first time a filled next row is met without earlier consent, the user is
                    // asked once. Setting overwrite stops further questions in this call.
                    if (!overwrite && !IsSignalEmpty(gridView, currentRow))
                    {
                        overwrite = true;
                        DialogResult result =  MessageBox.Show(ParentForm, Translator.Translate("BrowserOverwiteSignals"), ParentForm.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                        if (result == DialogResult.No)
                            analogOverwrite = false;
                        else if (result == DialogResult.Yes)
                            analogOverwrite = true;
                        else if (result == DialogResult.Cancel)
                            return;
                    }

                    // Without overwrite, the row moves on to the next empty one, or -1 if there is
                    // none.
                    if (!analogOverwrite)
                        currentRow = FindFirstEmptySignalIn(gridView, currentRow);

                    if (gridIsDigital)
                        focusedDigitalRow = currentRow;
                    else
                        focusedAnalogRow = currentRow;
                    // Reaching the row count marks the grid exhausted, which the next
                    // SetConfigSignals checks.
                    if (currentRow == gridView.DataRowCount)
                        _autoStopped[gridIsDigital ? 1 : 0] = true;
                }

                if (gridView == null) //current grid not determined
                    return;

                // Shows the tab of the last signal written. Focus is capped at the last row,
                // because a current row can equal DataRowCount.
                this._tabControl.SelectedTab = gridIsDigital ? digitalTab : analogTab;
                if (av != null) 
                    av.FocusedRowHandle = Math.Min(focusedAnalogRow, av.DataRowCount - 1);
                if (dv != null)
                    dv.FocusedRowHandle = Math.Min(focusedDigitalRow, dv.DataRowCount - 1);
                gridView.LayoutChanged();
            }
            finally
            {
                _internalUpdate = false;
            }
        }

        /// <summary>
        /// Number of leading rows that searches and counts skip. The base returns 0; derived
        /// modules may override it.
        /// </summary>
        protected virtual int NrFixedSignals(GridView grid)
        {
            return 0;
        }

        /// <summary>
        /// A row counts as empty when there is no Symbol column, or its value is null or empty
        /// text.
        /// </summary>
        private bool IsSignalEmpty(GridView grid, int iRow)
        {
            GridColumn symbolCol = grid.Columns["Symbol"];
            if (symbolCol != null)
            {
                object val = grid.GetRowCellValue(iRow, symbolCol);
                if (val != null && val.ToString() != "")
                    return false;
            }
            return true;
        }

        /// <summary>
        /// gets first row with an empty symbol in grid
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="iStartRow">start searching for empty signal from this row inclusively</param>
        /// <returns>-1 if all are filled</returns>
        private int FindFirstEmptySignalIn(GridView grid, int iStartRow = -1)
        {
            // A null grid gives back the start row unchanged; SetConfigSignals calls this with a
            // null view when that grid's tab was missing.
            if (grid == null)
                return iStartRow;
            GridColumn symbolCol = grid.Columns["Symbol"];
            // A negative start begins right after the fixed rows. Example: with 2 fixed rows, rows
            // 2 and 3 filled and row 4 empty, the result is 4.
            if (iStartRow < 0)
                iStartRow = NrFixedSignals(grid);
            for (int i = iStartRow; i < grid.DataRowCount; ++i)
            {
                if (symbolCol != null)
                {
                    object val = grid.GetRowCellValue(i, symbolCol);
                    if (val != null && val.ToString() != "")
                        continue;
                }
                return i;
            }
            return -1;
        }

        private void FindEmpties(GridView grid, out int nrEmpty, out int nrFilled, int startRow = -1)
        {
            GridColumn symbolCol = grid.Columns["Symbol"];
            if (startRow < 0)
                startRow = NrFixedSignals(grid);
            nrEmpty = 0;
            for (int i = startRow; i < grid.DataRowCount; ++i)
            {
                if (symbolCol != null)
                {
                    object val = grid.GetRowCellValue(i, symbolCol);
                    if (val != null && val.ToString() != "")
                        continue;
                }
                ++nrEmpty;
            }
            // Filled rows are the rows scanned minus the empty ones. The value is held at 0 when
            // the start lies past the end.
            nrFilled = Math.Max(0, grid.DataRowCount - startRow - nrEmpty);
        }
        /// <summary>
        /// checks if automatically increasing number of signals is allowed
        /// </summary>
        /// <returns></returns>
        protected virtual bool UserCanChangeNrOfSignals()
        {
            return _ioConfigurationModule is IVariableNrSignalsModule;
        }

        /// <summary>
        /// called if too many signals selected for signal grid; tries to increase number of signals in grid
        /// </summary>
        /// <param name="increaseAnalog">number of analog signals to add</param>
        /// <param name="increaseDigital">number of digital signals to add</param>
        protected virtual void IncreaseNumberOfSignals(int increaseAnalog, int increaseDigital)
        {
            bool bNewSignalsAdded = false;
            IVariableNrSignalsModule module = _ioConfigurationModule as IVariableNrSignalsModule;
            if (module == null) return;

            increaseAnalog = 16 * ((increaseAnalog + 15) / 16);
            increaseDigital = 16 * ((increaseDigital + 15) / 16);

            int totalNrAnalog = (module.NrAnalogSignals + increaseAnalog);
            int totalNrDigital = (module.NrDigitalSignals + increaseDigital);
            if (increaseAnalog > 0)
            {
                if (module.NrAnalogSignals == 0)
                    bNewSignalsAdded = true;

                module.NrAnalogSignals = totalNrAnalog;
                _autoStopped[0] = false;
            }
            if (increaseDigital > 0)
            {
                if (module.NrDigitalSignals == 0)
                    bNewSignalsAdded = true;

                module.NrDigitalSignals = totalNrDigital;
                _autoStopped[1] = false;
            }

            if (bNewSignalsAdded)
                FillSignalGrids();
            FillConfigGrid();
            propertyGrid.Refresh();
        }

        /// <summary>
        /// opens the symbol browser at the first free analog or digital signal
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void linkEditSymbols_Click(object sender, EventArgs e)
        {
            // Finds the first analog row after the fixed ones with an empty symbol, and keeps the
            // last symbol before it as the browser's start text. Example: symbols "A", "B", ""
            // with no fixed rows give row 2 and text "B".
            int iAnalog = -1;
            String sAnalogSymbol = "";
            IoSignal[] data = _ioConfigurationModule.GetAnalogSignals(SignalFilter.All, true) as IoSignal[];
            int nrFixedSignals = this.NrFixedSignals(_analogGrid.GridView);
            if (data.Length > nrFixedSignals)
            {
                sAnalogSymbol = data[nrFixedSignals].Symbol;
                for (int i = nrFixedSignals; i < data.Length; ++i)
                {
                    if (data[i].Symbol == "")
                    {
                        iAnalog = i;
                        break;
                    }
                    sAnalogSymbol = data[i].Symbol;
                }
            }


            int iDigital = -1;
            String sDigitalSymbol = "";
            data = _ioConfigurationModule.GetDigitalSignals(SignalFilter.All, true) as IoSignal[];
            nrFixedSignals = this.NrFixedSignals(_digitalGrid.GridView);
            if (data.Length > nrFixedSignals)
            {
                sDigitalSymbol = data[nrFixedSignals].Symbol;
                for (int i = nrFixedSignals; i < data.Length; ++i)
                {
                    if (data[i].Symbol == "")
                    {
                        iDigital = i;
                        break;
                    }
                    sDigitalSymbol = data[i].Symbol;
                }
            }

            bool
                bScrollDigital =
                    iAnalog < 0 && iDigital >= 0; // we have no free analog signals, but free digitals, so scroll to digital grid

            // set data ranges to make sure we can click ok for the dataBrowser even if grids are empty..
            if (iAnalog < 0)
            {
                // With no free row, focus goes to the last row and the grid is marked exhausted,
                // so SetConfigSignals starts after it.
                iAnalog = this._analogGrid.GridView.DataRowCount - 1;
                _autoStopped[0] = true;
            }

            if (iDigital < 0)
            {
                iDigital = this._digitalGrid.GridView.DataRowCount - 1;
                _autoStopped[1] = true;
            }

            this._analogGrid.GridView.FocusedRowHandle = iAnalog;
            this._digitalGrid.GridView.FocusedRowHandle = iDigital;

            this._tabControl.SelectedTab = bScrollDigital
                ? this.digitalTab
                : this.analogTab; //select the grid to be filled

            // Unlike the grid cell editor, the browser is opened non-modally here. Tab events are
            // ignored, the data type is chosen automatically, and the start text comes from the
            // grid that was scrolled to.
            PVIBrowserForm form = GetConfigForm();
            form.IgnoreTabPageEvents = true;
            form.DesiredDataTypeMode = IoManager.DataTypeMode.Auto; //autoselect analog or digital tab
            form.CommandLine = bScrollDigital ? sDigitalSymbol : sAnalogSymbol;
            form.Show();
            form.Activate();
        }
        /// <summary>
        /// called on main window close, always, but no harm if there's no config form
        /// </summary>
        public void ClearBrowserForm()
        {
            if (_configForm != null)
                _configForm.ClearForm();

        }

        #region IModuleControlPlugin Members

        /// <summary>
        /// diagnostics callback
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="callback"></param>
        public void ExecuteCommand(qualelia.DiagCommandType cmd, qualelia.IQualeliaCallback callback)
        {
            // Diagnostic commands are handled by the connection control.
            _moduleConnectionControl.ExecuteCommand(cmd, callback);
        }

        public override void SetModuleData(object data, object runtimeData)
        {
            base.SetModuleData(data, runtimeData);
            // On the first data load after construction or after a configuration load, the browser
            // settings decide whether to dispose the browser.
            if (PVIBrowserSettings.Instance.CloseBrowserOnLoad(_first))
                HideConfigForm(); //make sure no traces of browser are left
            UpdateEditSymbolsLink();
            _first = false;

            // The connection and diagnostics controls get the module only after the base class has
            // set it.
            _moduleConnectionControl.SetModule(_ioConfigurationModule);
            _diagControl.Module = _ioConfigurationModule;
        }

        public override void OnHide()
        {
            // Clears connection data before the base class hides the control.
            _moduleConnectionControl.ClearData();
            base.OnHide();
        }

        private void OnConfigurationLoaded(object sender, EventArgs e)
        {
            _first = true;
        }

        protected override void OnDiagTick(IDiagnoseProvider iDiagnoseProvider, List<DiagnoseRequest> requests, ref int index)
        {
            // Only the selected tab's control receives diagnostic requests. Both tabs must already
            // exist from SwitchConnectionLayout.
            if (_diagTab.Selected)
            {
                _diagControl.OnDiagTick(iDiagnoseProvider, requests, ref index);
            }
            else if (_connectionTab.Selected)
            {
                _moduleConnectionControl.OnDiagTick(iDiagnoseProvider, requests, ref index);
            }
        }

        public override void TraceFromXml(string node, int iLine, object[] attr)
        {
            // Ignores trace lines that are not meant for this control's LineNr.
            if (iLine != LineNr)
                return;
            if (_diagTab.Selected)
                _diagControl.TraceFromXml(attr);
            else if (_connectionTab.Selected)
                _moduleConnectionControl.TraceFromXml(attr);
        }

        #endregion

        protected virtual void TabControl_SelectionChanged(TabControl owner, TabPage oldPage, TabPage newPage)
        {
            if (newPage != null) //loading, no problem
                UpdateLineNumbering(); //update xml-trace
        }

        /// <summary>
        /// Handles focus changes made by the user. It clears that grid's exhausted flag. If the
        /// browser is visible, it sets the browser's text to the row's symbol, or else the symbol
        /// of the row above (or empty), and activates the browser.
        /// </summary>
        private void RowFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (_internalUpdate)
                return;
            GridView gridView = sender as GridView;
            if (gridView == null)
                return;

            if (gridView == _analogGrid.GridView)
                _autoStopped[0] = false;
            else if (gridView == _digitalGrid.GridView)
                _autoStopped[1] = false;

            IoSignal row = gridView.GetRow(e.FocusedRowHandle) as IoSignal;
            if (row == null)
                return;
            if (_configForm != null && _configForm.Visible)
            {
                if (row.Symbol != "")
                    _configForm.CommandLine = row.Symbol;
                else
                {
                    string prevSymbol = "";
                    int iRow = e.FocusedRowHandle - 1;
                    if (iRow >= 0)
                    {
                        IoSignal prevRow = gridView.GetRow(iRow) as IoSignal;
                        if (prevRow != null && prevRow.Symbol != "")
                            prevSymbol = prevRow.Symbol;
                    }

                    _configForm.CommandLine = prevSymbol;
                }
                _configForm.Activate();
            }
        }
    }

}
