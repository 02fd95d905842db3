/*
 * Edits one IO module: the control adds a connection tab and an optional diagnostics tab, keeps a
 * single reusable add-symbols dialog, routes diagnose traffic to whichever tab is selected, and
 * writes chosen symbols into the analog and digital signal grids. The select-symbols link focuses
 * the first free row of each grid and opens the dialog without blocking; AddSymbols then starts
 * writing at those focused rows, asking before it overwrites and offering to add signals when rows
 * run short. The `_mustRemove` flags carry one piece of state between these steps: a grid whose
 * focused last row is taken gets its start moved past the end. `_solutionChanged` links the
 * solution dialog to SetData, so the next SetData refreshes the symbol store with a true flag.
 */
using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.IoManager.Forms
{
    /// <summary>
    /// Modules of this type can be used with the simotion variable manager to
    /// provide an IoConfiguration.
    /// </summary>
    public partial class SimotionModuleControl : IoModuleControl, IVariableSignalsModuleHandler
    {
        protected SimotionConnectionComponent _connectionComp;
        protected TabPage _connectionPage;
        protected TabPage _diagnosticsPage;
        private IoModuleSymbolicDiagCtrlContainer _diagComp;
        private IoModuleAddSymbols _addSymbolsDlg;
        private IoModuleSimotion _simotionModule;
        /// <summary>
        /// Starts true so the first SetData passes true to the symbol store refresh; SetData resets
        /// it, and OnSolutionDialogClosed sets it again.
        /// </summary>
        private bool _solutionChanged = true;
        /// <summary>
        /// True only while AddSymbols runs, so view_FocusedRowChanged ignores the focus moves
        /// AddSymbols makes and does not clear `_mustRemove` or change the dialog preselection.
        /// </summary>
        protected bool _bSignalsUpdate;
        /// <summary>
        /// Index 0 is the analog grid, 1 the digital grid. When a flag is set and the focused row
        /// is the last one, AddSymbols starts at DataRowCount. From there CountFreeRows finds zero
        /// free and zero used rows, so any symbol of that kind leads to the expand prompt instead
        /// of overwriting the last row.
        /// </summary>
        protected bool[] _mustRemove = new bool[2];

        /// <summary>
        /// Create a SimotionModuleControl.
        /// </summary>
        public SimotionModuleControl()
        {
            // Must run first: the designer creates linkEditSymbols and addPanel, which the lines
            // below configure.
            InitializeComponent();
            SimotionSymbolHelper.Initialize();
            _connectionComp = new SimotionConnectionComponent(true);

            CommonTabs.SelectedIndex = 0;
            CommonTabs.SelectionChanged += new SelectTabHandler(CommonTabs_SelectionChanged);
            CommonTabs.AllowDrop = true; // for dragging symbols to select symbols dialog
            _diagComp = new IoModuleSymbolicDiagCtrlContainer(this, true);
            _diagComp.Dock = DockStyle.Fill;
            linkEditSymbols.Text = ResourceStrings.Get(@"SelectSymbols");
            // The designer fixed the link area at 30 characters; it is recomputed so the whole
            // localized text is clickable.
            linkEditSymbols.LinkArea = new LinkArea(0, linkEditSymbols.Text.Length);
            // Stays disabled until UpdateSelectSymbolsLink finds an editable module with an
            // AdbName.
            linkEditSymbols.Enabled = false;
            addPanel.Visible = true;

            // Both grids share one handler, which tells them apart by sender to clear the matching
            // `_mustRemove` flag.
            _analogSignalsCtrl.view.FocusedRowChanged += new FocusedRowChangedEventHandler(view_FocusedRowChanged);
            _digitalSignalsCtrl.view.FocusedRowChanged += new FocusedRowChangedEventHandler(view_FocusedRowChanged);
            AutoScaleMode = AutoScaleMode.None;
            SetMinimumHeight(190);
            // Subscribes to the main form; Dispose removes the handler, otherwise the main form
            // keeps a reference to this control.
            MainForm.Instance.SolutionDialogClosed += OnSolutionDialogClosed;
        }

        /// <summary>
        /// An AdbName change returns before the base handler runs. It re-evaluates the link and
        /// passes the new address to the connection component.
        /// </summary>
        protected override void MProperties_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // if the module address changes, update the link and the connection page
            if (e.ChangedItem.PropertyDescriptor.Name == @"AdbName")
            {
                UpdateSelectSymbolsLink();
                _connectionComp.SetAddress((Module as IoModuleSimotion).AdbName);
                return;
            }

            base.MProperties_PropertyValueChanged(s, e);
        }

        /// <summary>
        /// (re)fills in all view elements of the control. 
        /// </summary>
        public void Fill()
        {
            _analogSignalsCtrl.FillIn();
            FillPages();
        }

        /// <summary>
        /// Adjust the visibility of the wizards and connection dialog
        /// to the protocol type of the current module.
        /// </summary>
        /// <param name="isNewModule">True if a new module 
        /// was just created.</param>
        protected override void ProtocolAdjust(bool isNewModule)
        {
            base.ProtocolAdjust(isNewModule);

            // The connection page always comes right after the first page.
            if (_connectionPage == null)
            {
                // The page wraps the connection component's panel, created once and reused on
                // every later protocol adjustment.
                _connectionPage = new TabPage(ResourceStrings.Get(@"Connection"), _connectionComp.Panel, this.CommonTabs.ImageList, 89);
                CommonTabs.TabPages.Insert(1, _connectionPage);
            }
            else if (CommonTabs.TabPages.IndexOf(_connectionPage) != 1)
            {
                // The page exists but was moved by other page changes; it is taken out and put
                // back at index 1.
                if (CommonTabs.TabPages.Contains(_connectionPage))
                    CommonTabs.TabPages.Remove(_connectionPage);
                CommonTabs.TabPages.Insert(1, _connectionPage);
            }

            // The diagnostics page is built on first need and kept when hidden, so support
            // toggling back and forth reuses the same page and component.
            if (!Module.SupportsDiagnostics(IoConfig))
            {
                if (_diagnosticsPage != null && CommonTabs.TabPages.Contains(_diagnosticsPage))
                    CommonTabs.TabPages.Remove(_diagnosticsPage);
            }
            else if (_diagnosticsPage == null)
            {
                _diagnosticsPage = new TabPage(ResourceStrings.Get("Diagnostics"), _diagComp, this.CommonTabs.ImageList, 56);
                CommonTabs.TabPages.Add(_diagnosticsPage);
            }
            else if (!CommonTabs.TabPages.Contains(_diagnosticsPage))
                CommonTabs.TabPages.Add(_diagnosticsPage);

            //make sure the digital signals page comes after the analog signals page
            int nFirstIdx = CommonTabs.TabPages.IndexOf(_analogSignalsPage);
            // IndexOf gives -1 for a missing page, so the check below acts only when both pages
            // are present and neither is first.
            int nLastIdx = CommonTabs.TabPages.IndexOf(_digitalSignalsPage);
            if (nFirstIdx > 0 && nLastIdx > 0 && nFirstIdx > nLastIdx)
            {
                if (CommonTabs.TabPages.Contains(_digitalSignalsPage))
                    CommonTabs.TabPages.Remove(_digitalSignalsPage);
                // Removing the digital page, which sat before the analog page, shifts the analog
                // page down by one. Inserting at the old analog index therefore lands right after
                // it: digital 2 and analog 3 become analog 2 and digital 3.
                CommonTabs.TabPages.Insert(nFirstIdx, _digitalSignalsPage);
            }
        }

        protected override void UpdateReadOnly()
        {
            base.UpdateReadOnly();
            UpdateSelectSymbolsLink();
            // The connection component follows the module's read-only state together with the
            // link.
            _connectionComp.SetReadOnly(Module.IsReadOnly);
        }

        /// <summary>
        /// Enables the select symbols link when the module is editable and has an address.
        /// </summary>
        protected void UpdateSelectSymbolsLink()
        {
            IoModuleSimotion module = Module as IoModuleSimotion;
            if (module == null || module.IsReadOnly)
            {
                linkEditSymbols.Enabled = false;
                return;
            }
            // Enabled only for a writable IoModuleSimotion with a non-empty AdbName, because the
            // dialog needs an address to browse.
            linkEditSymbols.Enabled = !string.IsNullOrEmpty(module.AdbName);
        }

        /// <summary>
        /// Returns the add symbols dialog, creating it on first use.
        /// </summary>
        public virtual IoModuleAddSymbols GetIoModuleAddSymbols()
        {
            if (_addSymbolsDlg == null)
            {
                // Only one dialog exists per control. Its position, 10 pixels right and down from
                // the parent form, is set only when it is created.
                _addSymbolsDlg = new IoModuleAddSymbols(this);
                Point location = ParentForm.Location;
                location.Offset(10, 10);
                _addSymbolsDlg.Location = location;
                _addSymbolsDlg.Disposed += new EventHandler(OnAddSymbolsDialogDisposed);
                MainForm.Instance.AddOwnedForm(_addSymbolsDlg);
            }
            // Called on every request, so a reused dialog always follows the module now shown,
            // even if another module was loaded since it was created.
            _addSymbolsDlg.SetModule(Module as IoModuleSimotion);
            return _addSymbolsDlg;
        }

        /// <summary>
        /// Runs whenever the dialog is disposed, whether the user closed it or
        /// CloseAddSymbolsDialog did. It drops ownership and the field so the next
        /// GetIoModuleAddSymbols builds a fresh dialog.
        /// </summary>
        private void OnAddSymbolsDialogDisposed(object sender, EventArgs e)
        {
            if (_addSymbolsDlg == null)
                return;

            MainForm mainForm = MainForm.Instance;
            if (mainForm != null)
                mainForm.RemoveOwnedForm(_addSymbolsDlg);
            // Unsubscribing here stops a later dispose from calling back into this control.
            _addSymbolsDlg.Disposed -= new EventHandler(OnAddSymbolsDialogDisposed);
            _addSymbolsDlg = null;
            // Hands focus back to the main form once the owned dialog is gone.
            if (mainForm != null)
                mainForm.Activate();
        }

        /// <summary>
        /// Closes the add symbols dialog if it is open.
        /// </summary>
        public void CloseAddSymbolsDialog()
        {
            if (_addSymbolsDlg != null)
            {
                _addSymbolsDlg.Dispose();
                _addSymbolsDlg = null;
            }
        }

        public override void SetData(object config, object module)
        {
            base.SetData(config, module);
            _simotionModule = module as IoModuleSimotion;
            _connectionComp.SetModule(_simotionModule);
            _diagComp.SetModule(Module, IoConfig);
            // When the store refresh reports true, the open dialog is disposed, so the next
            // request creates a new dialog.
            if (SimotionSymbolStore.Instance.Refresh(_solutionChanged))
                CloseAddSymbolsDialog();
            UpdateSelectSymbolsLink();
            _solutionChanged = false;
        }

        private void OnSolutionDialogClosed(object sender, EventArgs e)
        {
            _solutionChanged = true;
        }

        public override void UpdateView()
        {
            _connectionComp.UpdateView();
            base.UpdateView();
        }

        protected override void CollectDiagnoseRequests(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int count)
        {
            // Requests go to exactly one source: the connection page if selected, else the
            // diagnostics page, else the base signal handling when the analog page is selected.
            // Other tabs request nothing.
            if (_connectionPage.Selected)
            {
                _connectionComp.CollectDiagnoseRequests(provider, requests, ref count);
                return;
            }
            if (_diagnosticsPage.Selected)
            {
                _diagComp.CollectDiagnoseRequests(provider, requests, ref count);
                return;
            }
            if (_analogSignalsPage.Selected)
                base.CollectDiagnoseRequests(provider, requests, ref count);
        }

        public override void OnDiagnoseResponse(string name, int requestId, object[] data)
        {
            // Responses with another id are ignored. The rest are routed by the same tab order as
            // CollectDiagnoseRequests, so they reach the component that asked.
            if (requestId != DiagnoseId)
                return;

            if (_connectionPage.Selected)
            {
                _connectionComp.OnDiagnoseResponse(data);
                return;
            }
            if (_diagnosticsPage.Selected)
            {
                _diagComp.OnDiagnoseResponse(data);
                return;
            }
            if (_analogSignalsPage.Selected)
                base.OnDiagnoseResponse(name, requestId, data);
        }

        protected virtual void CommonTabs_SelectionChanged(TabControl tabControl, TabPage oldPage, TabPage newPage)
        {
            if (newPage != null)
                FillPages();

            // Leaving the connection page refreshes the property grid and the link, since the
            // connection component may have changed the module address.
            if (oldPage == _connectionPage)
            {
                _connectionComp.UpdateView();
                mProperties.Refresh();
                UpdateSelectSymbolsLink();
            }
        }

        /// <summary>
        /// Writes the given symbols into free rows of the analog and digital signal grids,
        /// starting at the focused rows. Asks before overwriting and offers to add signals
        /// if there are not enough rows.
        /// </summary>
        public virtual void AddSymbols(List<SimotionSymbol> symbols)
        {
            // Set before the try and cleared in finally, so every early return below restores
            // normal focus handling.
            _bSignalsUpdate = true;
            try
            {
                if (symbols == null || symbols.Count == 0)
                    return;

                // The count of each kind decides which grid must supply rows; a kind with zero
                // count never causes a conflict or an expansion.
                int analogNeeded = 0;
                int digitalNeeded = 0;
                foreach (SimotionSymbol symbol in symbols)
                {
                    if (symbol.IsDigital)
                        digitalNeeded++;
                    else
                        analogNeeded++;
                }

                // Determine the start row in the analog grid
                GridView analogView = null;
                // Defaults for a missing page: start row 0 with no free or used rows, a free start
                // and a null view. FindFreeRow leaves these values unchanged later.
                int analogRow = 0;
                int analogFree = 0;
                int analogUsed = 0;
                bool analogStartFree = true;
                if (CommonTabs.TabPages.Contains(_analogSignalsPage))
                {
                    analogView = _analogSignalsCtrl.view;
                    // The start row is the focused row. No focus, or a focus above the first
                    // signal row, falls back to the first free row. A focused last row with its
                    // `_mustRemove` flag set moves one past the end.
                    analogRow = analogView.FocusedRowHandle;
                    if (analogRow < 0)
                        analogRow = FindFreeRow(analogView);
                    if (analogRow >= 0 && analogRow < GetFirstSignalRow(analogView))
                        analogRow = FindFreeRow(analogView);
                    if (analogRow == analogView.DataRowCount - 1 && _mustRemove[0])
                        analogRow = analogView.DataRowCount;
                    analogStartFree = IsRowFree(analogView, analogRow);
                    // Counts only from the start row. With 8 rows, start 2 and symbols in rows 2
                    // and 5, this gives 4 free rows and 2 used.
                    CountFreeRows(analogView, out analogFree, out analogUsed, analogRow);
                }

                // Determine the start row in the digital grid
                GridView digitalView = null;
                int digitalRow = 0;
                int digitalFree = 0;
                int digitalUsed = 0;
                bool digitalStartFree = true;
                if (CommonTabs.TabPages.Contains(_digitalSignalsPage))
                {
                    digitalView = _digitalSignalsCtrl.view;
                    digitalRow = digitalView.FocusedRowHandle;
                    if (digitalRow < 0)
                        digitalRow = FindFreeRow(digitalView);
                    if (digitalRow >= 0 && digitalRow < GetFirstSignalRow(digitalView))
                        digitalRow = FindFreeRow(digitalView);
                    if (digitalRow == digitalView.DataRowCount - 1 && _mustRemove[1])
                        digitalRow = digitalView.DataRowCount;
                    digitalStartFree = IsRowFree(digitalView, digitalRow);
                    CountFreeRows(digitalView, out digitalFree, out digitalUsed, digitalRow);
                }

                bool overwrite = false;
                bool asked = false;
                // A conflict exists when the start row is taken, or when there are not enough free
                // rows and some rows after the start are used. In the 8-row example, any analog
                // symbol conflicts because row 2 is taken.
                bool analogConflict = analogNeeded > 0
                    && (!analogStartFree || analogRow >= 0 && analogNeeded > analogFree && analogUsed > 0);
                bool digitalConflict = digitalNeeded > 0
                    && (!digitalStartFree || digitalRow >= 0 && digitalNeeded > digitalFree && digitalUsed > 0);
                if (analogConflict || digitalConflict)
                {
                    asked = true;
                    // Yes allows overwriting used rows; Cancel leaves the grids untouched. No
                    // moves each start to the next free row at or after it, which may be -1.
                    DialogResult answer = MessageBox.Show(ParentForm, ResourceStrings.Get("BrowserOverwiteSignals"), ParentForm.Text,
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                    if (answer == DialogResult.Yes)
                        overwrite = true;
                    else if (answer == DialogResult.Cancel)
                        return;
                    else if (answer == DialogResult.No)
                    {
                        analogRow = FindFreeRow(analogView, analogRow);
                        digitalRow = FindFreeRow(digitalView, digitalRow);
                    }
                }

                // A row of -1 means no free row is left, so writing starts one past the last row
                // and the shortage check below must expand the grid.
                if (analogRow < 0)
                    analogRow = analogView.DataRowCount;
                if (digitalRow < 0)
                    digitalRow = digitalView.DataRowCount;

                // With overwrite, used rows also count as room. Needing 5 analog rows with 2 free
                // and 2 used gives 4 available, still one short.
                int analogAvailable = overwrite ? analogFree + analogUsed : analogFree;
                int digitalAvailable = overwrite ? digitalFree + digitalUsed : digitalFree;
                if (analogNeeded > 0 && analogNeeded > analogAvailable || digitalNeeded > 0 && digitalNeeded > digitalAvailable)
                {
                    // Only modules with a variable signal count can grow; otherwise the whole
                    // request is refused before any symbol is written.
                    if (!CanExpandSignals())
                    {
                        MessageBox.Show(ParentForm, ResourceStrings.Get("NoMoreFreeSignals"), ParentForm.Text,
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }

                    if (MessageBox.Show(ParentForm, ResourceStrings.Get("NoMoreFreeSignalsExpand"), ParentForm.Text,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                        return;

                    // Shortfalls can be zero or negative for the kind that has room; ExpandSignals
                    // ignores those. Views are fetched again because the expansion can create a
                    // page that was missing before.
                    ExpandSignals(analogNeeded - analogAvailable, digitalNeeded - digitalAvailable);
                    if (analogView == null)
                        analogView = _analogSignalsCtrl.view;
                    if (digitalView == null)
                        digitalView = _digitalSignalsCtrl.view;
                }

                bool isDigital = false;
                GridView targetView = null;
                int targetRow = 0;
                // Each symbol goes to the grid of its own kind at that kind's current row, so
                // analog and digital rows advance separately while symbol order is kept within
                // each grid.
                foreach (SimotionSymbol symbol in symbols)
                {
                    isDigital = symbol.IsDigital;
                    targetView = isDigital ? digitalView : analogView;
                    targetRow = isDigital ? digitalRow : analogRow;

                    IoConfigRow row = targetView.GetRow(targetRow) as IoConfigRow;
                    // A missing row means the pointer ran past the grid. Symbols written before
                    // this point stay in place.
                    if (row == null)
                    {
                        MessageBox.Show(ParentForm, ResourceStrings.Get("NoMoreFreeSignals"), ParentForm.Text,
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }

                    row.Symbol = symbol.GetFullSymbolName();
                    // Both the row object and the grid cell are set, so the model and the display
                    // agree without reloading.
                    targetView.SetRowCellValue(targetRow, targetView.Columns["Symbol"], row.Symbol);
                    targetRow++;

                    // Asks at most once per call: the first time the next row is taken and no
                    // answer was given before, that answer holds for all remaining symbols.
                    if (!asked && !IsRowFree(targetView, targetRow))
                    {
                        asked = true;
                        DialogResult answer = MessageBox.Show(ParentForm, ResourceStrings.Get("BrowserOverwiteSignals"), ParentForm.Text,
                            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                        if (answer == DialogResult.No)
                            overwrite = false;
                        else if (answer == DialogResult.Yes)
                            overwrite = true;
                        else if (answer == DialogResult.Cancel)
                            return;
                    }

                    // Without overwrite, taken rows are skipped. FindFreeRow returns -1 when none
                    // is left after this point.
                    if (!overwrite)
                        targetRow = FindFreeRow(targetView, targetRow);

                    if (isDigital)
                        digitalRow = targetRow;
                    else
                        analogRow = targetRow;

                    // A pointer at DataRowCount means the grid is full. The flag makes a later
                    // call start past the end instead of rewriting the last row.
                    if (targetRow == targetView.DataRowCount)
                        _mustRemove[isDigital ? 1 : 0] = true;
                }

                if (targetView == null)
                    return;

                // Shows the page of the last symbol's kind. Focus is clamped to the last row
                // because the pointer can stand one past it.
                CommonTabs.SelectedTab = isDigital ? _digitalSignalsPage : _analogSignalsPage;
                if (analogView != null)
                    analogView.FocusedRowHandle = Math.Min(analogRow, analogView.DataRowCount - 1);
                if (digitalView != null)
                    digitalView.FocusedRowHandle = Math.Min(digitalRow, digitalView.DataRowCount - 1);
                targetView.LayoutChanged();
            }
            finally
            {
                _bSignalsUpdate = false;
            }
        }

        /// <summary>
        /// Returns the first grid row that holds a signal.
        /// </summary>
        protected virtual int GetFirstSignalRow(GridView view)
        {
            // Every search and count starts here. Derived controls that return a higher value keep
            // the rows above it out of AddSymbols and the link handler.
            return 0;
        }

        private bool IsRowFree(GridView view, int rowHandle)
        {
            // A row counts as free when the grid has no Symbol column or its cell is null or an
            // empty string.
            DevExpress.XtraGrid.Columns.GridColumn symbolColumn = view.Columns["Symbol"];
            if (symbolColumn != null)
            {
                object value = view.GetRowCellValue(rowHandle, symbolColumn);
                if (value != null && value.ToString() != "")
                    return false;
            }
            return true;
        }

        private int FindFreeRow(GridView view, int startRow = -1)
        {
            // A null view stands for a missing page; the start row is returned unchanged so the
            // caller's defaults survive.
            if (view == null)
                return startRow;

            DevExpress.XtraGrid.Columns.GridColumn symbolColumn = view.Columns["Symbol"];
            if (startRow < 0)
                startRow = GetFirstSignalRow(view);

            // Returns the first free row at or after the start, or -1 when every remaining row
            // holds a symbol.
            for (int rowHandle = startRow; rowHandle < view.DataRowCount; rowHandle++)
            {
                if (symbolColumn != null)
                {
                    object value = view.GetRowCellValue(rowHandle, symbolColumn);
                    if (value != null && value.ToString() != "")
                        continue;
                }
                return rowHandle;
            }
            return -1;
        }

        private void CountFreeRows(GridView view, out int freeRows, out int usedRows, int startRow = -1)
        {
            DevExpress.XtraGrid.Columns.GridColumn symbolColumn = view.Columns["Symbol"];
            if (startRow < 0)
                startRow = GetFirstSignalRow(view);

            freeRows = 0;
            for (int rowHandle = startRow; rowHandle < view.DataRowCount; rowHandle++)
            {
                if (symbolColumn != null)
                {
                    object value = view.GetRowCellValue(rowHandle, symbolColumn);
                    if (value != null && value.ToString() != "")
                        continue;
                }
                freeRows++;
            }
            // The clamp covers a start past the end: 8 rows with start 8 gives 8 − 8 − 0 = 0 used
            // rows.
            usedRows = Math.Max(0, view.DataRowCount - startRow - freeRows);
        }

        protected virtual bool CanExpandSignals()
        {
            // Expansion depends only on the module type; ExpandSignals uses the same interface.
            return Module is IVariableNrSignalsModule;
        }

        /// <summary>
        /// Adds signals to the module, rounded up to blocks of 16.
        /// </summary>
        protected virtual void ExpandSignals(int analogCount, int digitalCount)
        {
            bool pagesChanged = false;
            IVariableNrSignalsModule module = Module as IVariableNrSignalsModule;
            if (module == null)
                return;

            // Integer division rounds positive counts up to whole blocks of 16: 3 becomes 16 and
            // 17 becomes 32. Zero or negative counts stay at most zero and are skipped below.
            analogCount = 16 * ((analogCount + 15) / 16);
            digitalCount = 16 * ((digitalCount + 15) / 16);
            int newAnalogCount = module.NrAnalogSignals + analogCount;
            int newDigitalCount = module.NrDigitalSignals + digitalCount;

            if (analogCount > 0)
            {
                // A kind that had no signals may have had no page, so the signal pages are rebuilt
                // before the grids reload.
                if (module.NrAnalogSignals == 0)
                    pagesChanged = true;
                module.NrAnalogSignals = newAnalogCount;
                // New rows now follow the old last row, so starting past the end is no longer
                // needed.
                _mustRemove[0] = false;
            }
            if (digitalCount > 0)
            {
                if (module.NrDigitalSignals == 0)
                    pagesChanged = true;
                module.NrDigitalSignals = newDigitalCount;
                _mustRemove[1] = false;
            }

            if (pagesChanged)
                UpdateSignalPages();
            // Reloads the grids so the new rows exist before AddSymbols reads them, then refreshes
            // the property grid to show the new counts.
            ReloadSignals();
            mProperties.Refresh();
        }

        /// <summary>Shows the add symbols dialog, which allows to select symbols from symbolic
        /// communication files.</summary>
        /// <remarks>Name "LinkListLabel3_LinkClicked" is a remnant of previous generations</remarks>
        void LinkListLabel3_LinkClicked(object sender, EventArgs e)
        {
            // Scans the analog input rows from the first signal row for the first empty symbol.
            // symbolAnalog keeps the last symbol before it: "A", "B", "" gives index 2 and "B"; an
            // empty first row gives "".
            int indexFieldBusCfg = -1;
            string symbolAnalog = "";
            IoConfigRow[] analogRows = Module.GetAnalogConfigRows(IoDirection.Input, true) as IoConfigRow[];
            int firstRow = GetFirstSignalRow(_analogSignalsCtrl.view);
            if (analogRows.Length > firstRow)
            {
                symbolAnalog = analogRows[firstRow].Symbol;
                for (int i = firstRow; i < analogRows.Length; i++)
                {
                    if (analogRows[i].Symbol == "")
                    {
                        indexFieldBusCfg = i;
                        break;
                    }
                    symbolAnalog = analogRows[i].Symbol;
                }
            }

            int indexFieldBusDigital = -1;
            string symbolDigital = "";
            IoConfigRow[] digitalRows = Module.GetDigitalConfigRows(IoDirection.Input, true) as IoConfigRow[];
            firstRow = GetFirstSignalRow(_digitalSignalsCtrl.view);
            if (digitalRows.Length > firstRow)
            {
                symbolDigital = digitalRows[firstRow].Symbol;
                for (int i = firstRow; i < digitalRows.Length; i++)
                {
                    if (digitalRows[i].Symbol == "")
                    {
                        indexFieldBusDigital = i;
                        break;
                    }
                    symbolDigital = digitalRows[i].Symbol;
                }
            }

            // The digital tab is chosen only when the analog grid has no free row but the digital
            // grid has one.
            bool bAddDigital = indexFieldBusCfg < 0 && indexFieldBusDigital >= 0;

            // no free signal? -->select last one.
            if (indexFieldBusCfg < 0)
            {
                indexFieldBusCfg = _analogSignalsCtrl.view.DataRowCount - 1;
                // No free row: focus goes to the last row and the flag asks AddSymbols to start
                // past it.
                _mustRemove[0] = true;
            }
            if (indexFieldBusDigital < 0)
            {
                indexFieldBusDigital = _digitalSignalsCtrl.view.DataRowCount - 1;
                _mustRemove[1] = true;
            }

            _analogSignalsCtrl.view.FocusedRowHandle = indexFieldBusCfg;
            _digitalSignalsCtrl.view.FocusedRowHandle = indexFieldBusDigital;
            CommonTabs.SelectedTab = bAddDigital ? _digitalSignalsPage : _analogSignalsPage;

            IoModuleAddSymbols dlg = GetIoModuleAddSymbols();
            // Unlike the in-grid editor, this path allows several symbols and lets the dialog
            // choose the signal type by itself.
            dlg.Multiple = true;
            dlg.InitialSigType = DataTypeMode.Auto;
            // Preselect symbol
            dlg.InitialSym = bAddDigital ? symbolDigital : symbolAnalog;

            // Shown without blocking. Activate brings an already open, reused dialog to the front.
            dlg.Show();
            dlg.Activate();
        }

        /// <summary>
        /// Refreshes the symbols of the add symbols dialog if it is open.
        /// </summary>
        public void RefreshAddSymbolsDialog()
        {
            if (_addSymbolsDlg != null)
                _addSymbolsDlg.RefreshSymbols();
        }

        private void view_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // Focus moves made by AddSymbols are ignored; only the user's focus changes reach the
            // logic below.
            if (_bSignalsUpdate) return;
            GridView view = sender as GridView;
            if (view == null) return;

            // A focus change by the user cancels the start-past-the-end request for that grid.
            if (view == _analogSignalsCtrl.view)
                _mustRemove[0] = false;
            else if (view == _digitalSignalsCtrl.view)
                _mustRemove[1] = false;

            IoConfigRow row = view.GetRow(e.FocusedRowHandle) as IoConfigRow;
            if (row == null) return;
            if (_addSymbolsDlg != null && _addSymbolsDlg.Visible)
            {
                // Preselects the focused row's symbol or, for an empty row, the previous row's
                // symbol. This is the same rule the in-grid symbol editor uses, so the dialog
                // opens near related symbols.
                if (row.Symbol != "")
                {
                    _addSymbolsDlg.InitialSym = row.Symbol;
                }
                else
                {
                    string prevSym = "";
                    int index = e.FocusedRowHandle - 1;
                    if (index >= 0)
                    {
                        IoConfigRow rowPrev = view.GetRow(index) as IoConfigRow;
                        if (rowPrev != null && rowPrev.Symbol != "")
                        {
                            prevSym = rowPrev.Symbol;
                        }
                    }
                    _addSymbolsDlg.InitialSym = prevSym;
                }
                _addSymbolsDlg.Activate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();

                // Matches the subscription in the constructor, so the main form no longer calls
                // into a disposed control.
                MainForm.Instance.SolutionDialogClosed -= OnSolutionDialogClosed;
            }

            base.Dispose(disposing);
        }

    }
}
