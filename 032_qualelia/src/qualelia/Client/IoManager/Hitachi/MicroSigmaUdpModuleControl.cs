/*
 * Drives a module editor with analog and digital signal grids, chiefly by placing a list of
 * browser signals into free grid rows. InsertSignals picks a start row in each grid and asks
 * whether occupied rows may be overwritten. When free rows run short it offers ExpandSignals,
 * which grows the module's signal counts in blocks of 16. It then advances a row cursor per grid.
 * The appendAtEnd flags carry the "continue after the last row" state from one insert to the next,
 * and OnFocusedRowChanged clears them unless insertingSignals is set. A browser-change flag is set
 * by a singleton event and consumed on ActivateView.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.Client.IoManager.Hitachi
{
    internal partial class MicroSigmaUdpModuleControl : ModuleControlBase
    {
        /// <summary>
        /// Set for the whole of InsertSignals so that focus changes it makes do not clear
        /// appendAtEnd.
        /// </summary>
        protected bool insertingSignals;
        /// <summary>
        /// Index 0 is the analog grid and 1 the digital grid. True means the last insert reached
        /// one past the final row, so the next insert starting on the last row continues after it.
        /// </summary>
        protected bool[] appendAtEnd;
        /// <summary>
        /// Starts true so the first ActivateView reports a change. SignalsChanged sets it, and each
        /// activation clears it.
        /// </summary>
        private bool browserChanged;
        private IContainer components;

        public MicroSigmaUdpModuleControl()
        {
            appendAtEnd = new bool[2];
            browserChanged = true;
            InitializeComponent();
            // Both grids share one handler, which tells them apart by comparing the sender with
            // each grid's view.
            analogGrid.View.FocusedRowChanged += new FocusedRowChangedEventHandler(OnFocusedRowChanged);
            digitalGrid.View.FocusedRowChanged += new FocusedRowChangedEventHandler(OnFocusedRowChanged);
            tabControl.SelectedIndex = 0;
            tabControl.AllowDrop = true;
            AutoScaleMode = AutoScaleMode.None;
            SetSplitterPosition(190);
            // The singleton holds a delegate to this control until Dispose removes it, so the
            // control stays reachable while subscribed.
            BrowserEvents.Instance.SignalsChanged += new EventHandler(OnBrowserChanged);
        }

        /// <summary>
        /// After the base rebuilds the pages, this puts the analog tab before the digital tab when
        /// both sit past position 0.
        /// </summary>
        protected override void UpdateTabPages(bool force)
        {
            base.UpdateTabPages(force);
            int analogIndex = tabControl.TabPages.IndexOf(tabAnalog);
            int digitalIndex = tabControl.TabPages.IndexOf(tabDigital);
            // Example: with analog at 3 and digital at 2, removing digital shifts analog to 2, and
            // reinserting digital at 3 gives the order analog then digital. Indexes of -1 or 0
            // skip the swap.
            if (analogIndex > 0 && digitalIndex > 0 && analogIndex > digitalIndex)
            {
                if (tabControl.TabPages.Contains(tabDigital))
                    tabControl.TabPages.Remove(tabDigital);
                tabControl.TabPages.Insert(analogIndex, tabDigital);
            }
        }

        public DeviceNode GetLinkedDevice()
        {
            // Only the first link is consulted. The result is null when the link or its target is
            // missing, or when the target's owner is not a DeviceNode.
            ModuleLink link = Module.Links[0];
            if (link == null)
                return null;
            LinkTarget target = link.Target;
            if (target == null)
                return null;
            return target.Owner as DeviceNode;
        }

        public override void ExecuteCommand(string command, int index, object[] args)
        {
            base.ExecuteCommand(command, index, args);
        }

        public void RefreshBrowser()
        {
        }

        public void InsertSignals(List<SignalInfo> signals)
        {
            // The flag is reset in finally, so every early return (Cancel, No, or no room)
            // restores normal focus handling.
            insertingSignals = true;
            try
            {
                if (signals.Count == 0)
                    return;

                int analogCount = 0;
                int digitalCount = 0;
                foreach (SignalInfo signal in signals)
                {
                    if (signal.IsDigital)
                        digitalCount++;
                    else
                        analogCount++;
                }

                int analogRow = 0;
                GridView analogView = null;
                int analogFree = 0;
                int analogUsed = 0;
                bool analogRowEmpty = true;
                if (tabControl.TabPages.Contains(tabAnalog))
                {
                    analogView = analogGrid.View;
                    // The insert starts at the focused row. With nothing focused, or with focus
                    // above the first editable row, it starts at the first free editable row
                    // instead.
                    analogRow = analogView.FocusedRowHandle;
                    if (analogRow < 0)
                        analogRow = FindFreeRow(analogView, -1);
                    if (analogRow >= 0 && analogRow < GetFirstEditableRow(analogView))
                        analogRow = FindFreeRow(analogView, -1);
                    // If the previous insert ran past the end and focus still sits on the last
                    // row, the insert starts at DataRowCount, one past it.
                    if (analogRow == analogView.DataRowCount - 1 && appendAtEnd[0])
                        analogRow = analogView.DataRowCount;
                    analogRowEmpty = IsRowEmpty(analogView, analogRow);
                    // The counts cover only rows from the start row down, so rows above the cursor
                    // never add to capacity.
                    CountFreeRows(analogView, out analogFree, out analogUsed, analogRow);
                }

                int digitalRow = 0;
                GridView digitalView = null;
                int digitalFree = 0;
                int digitalUsed = 0;
                bool digitalRowEmpty = true;
                if (tabControl.TabPages.Contains(tabDigital))
                {
                    digitalView = digitalGrid.View;
                    digitalRow = digitalView.FocusedRowHandle;
                    if (digitalRow < 0)
                        digitalRow = FindFreeRow(digitalView, -1);
                    if (digitalRow >= 0 && digitalRow < GetFirstEditableRow(digitalView))
                        digitalRow = FindFreeRow(digitalView, -1);
                    if (digitalRow == digitalView.DataRowCount - 1 && appendAtEnd[1])
                        digitalRow = digitalView.DataRowCount;
                    digitalRowEmpty = IsRowEmpty(digitalView, digitalRow);
                    CountFreeRows(digitalView, out digitalFree, out digitalUsed, digitalRow);
                }

                bool overwrite = false;
                bool asked = false;
                // The user is asked when the start row is occupied, or when too few free rows lie
                // below it but used ones exist. Example: 5 analog signals, an empty start row, 3
                // free and 2 used rows gives 5 > 3 with used > 0, so the question is shown.
                if (analogCount > 0 && (!analogRowEmpty || analogRow >= 0 && analogCount > analogFree && analogUsed > 0)
                    || digitalCount > 0 && (!digitalRowEmpty || digitalRow >= 0 && digitalCount > digitalFree && digitalUsed > 0))
                {
                    asked = true;
                    DialogResult result = MessageBox.Show(ParentForm, LanguageStrings.GetText("BrowserOverwiteSignals"), ParentForm.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                    if (result == DialogResult.Yes)
                    {
                        overwrite = true;
                    }
                    else
                    {
                        if (result == DialogResult.Cancel)
                            return;
                        if (result == DialogResult.No)
                        {
                            // No moves each start row forward to the next free row. For a null
                            // view, FindFreeRow hands the start row back unchanged.
                            analogRow = FindFreeRow(analogView, analogRow);
                            digitalRow = FindFreeRow(digitalView, digitalRow);
                        }
                    }
                }

                // A -1 means no free row was found, so the cursor starts at the end of the grid.
                if (analogRow < 0)
                    analogRow = analogView.DataRowCount;
                if (digitalRow < 0)
                    digitalRow = digitalView.DataRowCount;

                // Overwriting lets used rows count as available. Example: 3 free and 2 used rows
                // with overwrite gives 5.
                int analogAvailable = overwrite ? analogFree + analogUsed : analogFree;
                int digitalAvailable = overwrite ? digitalFree + digitalUsed : digitalFree;
                if (analogCount > 0 && analogCount > analogAvailable || digitalCount > 0 && digitalCount > digitalAvailable)
                {
                    if (CanExpandSignals())
                    {
                        if (MessageBox.Show(ParentForm, LanguageStrings.GetText("NoMoreFreeSignalsExpand"), ParentForm.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                            return;
                        // The raw shortfalls are passed here, and ExpandSignals rounds them. The
                        // views are fetched afterwards because expansion can rebuild the tab pages
                        // when a grid gets its first signals.
                        ExpandSignals(analogCount - analogAvailable, digitalCount - digitalAvailable);
                        if (analogView == null)
                            analogView = analogGrid.View;
                        if (digitalView == null)
                            digitalView = digitalGrid.View;
                    }
                    else
                    {
                        MessageBox.Show(ParentForm, LanguageStrings.GetText("NoMoreFreeSignals"), ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                }

                bool isDigital = false;
                GridView view = null;
                int row = 0;
                foreach (SignalInfo signal in signals)
                {
                    isDigital = signal.IsDigital;
                    view = isDigital ? digitalView : analogView;
                    row = isDigital ? digitalRow : analogRow;
                    // A row that holds no SignalInfo stops the insert with the no-free-signals
                    // message.
                    if (!(view.GetRow(row) is SignalInfo))
                    {
                        MessageBox.Show(ParentForm, LanguageStrings.GetText("NoMoreFreeSignals"), ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                    // The cursor moves past the row just used. If the next row is occupied and
                    // nothing has been asked yet, the overwrite question is asked once here.
                    row++;
                    if (!asked && !IsRowEmpty(view, row))
                    {
                        asked = true;
                        DialogResult result = MessageBox.Show(ParentForm, LanguageStrings.GetText("BrowserOverwiteSignals"), ParentForm.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                        if (result == DialogResult.No)
                            overwrite = false;
                        else if (result == DialogResult.Yes)
                            overwrite = true;
                        else if (result == DialogResult.Cancel)
                            return;
                    }
                    // Without overwrite the cursor skips occupied rows, and FindFreeRow returns -1
                    // when none remain below it.
                    if (!overwrite)
                        row = FindFreeRow(view, row);
                    if (isDigital)
                        digitalRow = row;
                    else
                        analogRow = row;
                    // Reaching DataRowCount marks the grid so that the next insert can continue
                    // after its end.
                    if (row == view.DataRowCount)
                        appendAtEnd[isDigital ? 1 : 0] = true;
                }

                if (view == null)
                    return;

                tabControl.SelectedTab = isDigital ? tabDigital : tabAnalog;
                // Focus is clamped to the last data row because the cursor may point one past it.
                if (analogView != null)
                    analogView.FocusedRowHandle = Math.Min(analogRow, analogView.DataRowCount - 1);
                if (digitalView != null)
                    digitalView.FocusedRowHandle = Math.Min(digitalRow, digitalView.DataRowCount - 1);
                view.LayoutChanged();
            }
            finally
            {
                insertingSignals = false;
            }
        }

        protected virtual void ExpandSignals(int analogToAdd, int digitalToAdd)
        {
            bool firstSignals = false;
            qualelia.IoConfiguration.IVariableNrSignalsModule variableModule = Module as qualelia.IoConfiguration.IVariableNrSignalsModule;
            if (variableModule == null)
                return;

            // Rounds each amount up to a multiple of 16: 5 gives 16, 17 gives 32 and 0 gives 0.
            // Because integer division truncates toward zero, values from -30 to 0 give 0, and the
            // checks below skip any non-positive amount.
            analogToAdd = 16 * ((analogToAdd + 15) / 16);
            digitalToAdd = 16 * ((digitalToAdd + 15) / 16);
            int newAnalogCount = variableModule.NrAnalogSignals + analogToAdd;
            int newDigitalCount = variableModule.NrDigitalSignals + digitalToAdd;
            if (analogToAdd > 0)
            {
                // Growing a count from zero may require that grid's tab page to appear, so the tab
                // pages are rebuilt once after both counts are set.
                if (variableModule.NrAnalogSignals == 0)
                    firstSignals = true;
                variableModule.NrAnalogSignals = newAnalogCount;
                // New rows now follow the old last row, so append-at-end mode no longer applies.
                appendAtEnd[0] = false;
            }
            if (digitalToAdd > 0)
            {
                if (variableModule.NrDigitalSignals == 0)
                    firstSignals = true;
                variableModule.NrDigitalSignals = newDigitalCount;
                appendAtEnd[1] = false;
            }
            if (firstSignals)
                UpdateTabPages();
            RefreshSignalGrids();
            propGrid.Refresh();
        }

        /// <summary>
        /// Rows above this index are left out of free-row searches and counts. The base returns 0,
        /// and subclasses may override it.
        /// </summary>
        protected virtual int GetFirstEditableRow(GridView view)
        {
            return 0;
        }

        /// <summary>
        /// A row counts as empty when its Symbol cell is null or empty text. In a grid without a
        /// Symbol column, every row counts as empty.
        /// </summary>
        private bool IsRowEmpty(GridView view, int row)
        {
            GridColumn symbolColumn = view.Columns["Symbol"];
            if (symbolColumn != null)
            {
                object value = view.GetRowCellValue(row, symbolColumn);
                if (value != null && value.ToString() != "")
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the first row at or after startRow whose Symbol is empty, or -1 when there is
        /// none. A negative start means the first editable row, and a null view returns startRow
        /// unchanged.
        /// </summary>
        private int FindFreeRow(GridView view, int startRow = -1)
        {
            if (view == null)
                return startRow;
            GridColumn symbolColumn = view.Columns["Symbol"];
            if (startRow < 0)
                startRow = GetFirstEditableRow(view);
            for (int row = startRow; row < view.DataRowCount; row++)
            {
                if (symbolColumn != null)
                {
                    object value = view.GetRowCellValue(row, symbolColumn);
                    if (value != null && value.ToString() != "")
                        continue;
                }
                return row;
            }
            return -1;
        }

        private void CountFreeRows(GridView view, out int freeRows, out int usedRows, int startRow = -1)
        {
            GridColumn symbolColumn = view.Columns["Symbol"];
            if (startRow < 0)
                startRow = GetFirstEditableRow(view);
            freeRows = 0;
            for (int row = startRow; row < view.DataRowCount; row++)
            {
                if (symbolColumn != null)
                {
                    object value = view.GetRowCellValue(row, symbolColumn);
                    if (value != null && value.ToString() != "")
                        continue;
                }
                freeRows = freeRows + 1;
            }
            // Example: 10 rows, start row 2 and 5 free rows give 10 - 2 - 5 = 3 used rows, with a
            // lower bound of 0.
            usedRows = Math.Max(0, view.DataRowCount - startRow - freeRows);
        }

        /// <summary>
        /// Expansion is offered exactly when the module supports a variable number of signals.
        /// </summary>
        protected virtual bool CanExpandSignals()
        {
            return Module is qualelia.IoConfiguration.IVariableNrSignalsModule;
        }

        public void ResetView()
        {
        }

        public void ApplyCallback(qualelia.IQualeliaCallback3 callback)
        {
        }

        public override void ActivateView(object module, object context)
        {
            base.ActivateView(module, context);
            // The browser decides whether to refresh based on whether signals changed since the
            // last activation. The flag is cleared afterwards either way.
            if (SignalBrowser.Instance.NeedsRefresh(browserChanged))
                RefreshBrowser();
            browserChanged = false;
        }

        private void OnBrowserChanged(object sender, EventArgs e)
        {
            browserChanged = true;
        }

        protected virtual void OnTabSelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
        {
            // Any page switch commits pending grid edits. The General page's property grid is
            // refreshed so it shows counts changed by ExpandSignals.
            if (newPage != null)
                CommitEdits();
            if (newPage == tabGeneral)
                propGrid.Refresh();
        }

        private void OnFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // Focus changes made by InsertSignals itself are ignored. A user moving focus ends
            // append-at-end mode for that grid only.
            if (insertingSignals)
                return;
            GridView view = sender as GridView;
            if (view == null)
                return;
            if (view == analogGrid.View)
            {
                appendAtEnd[0] = false;
                return;
            }
            if (view == digitalGrid.View)
                appendAtEnd[1] = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                // A new delegate with the same target and method equals the subscribed one, so
                // this removes the constructor's subscription.
                BrowserEvents.Instance.SignalsChanged -= new EventHandler(OnBrowserChanged);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hooks tab selection to OnTabSelectionChanged and applies localized resources while
        /// layout of the tab pages and grid is suspended.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MicroSigmaUdpModuleControl));
            tabControl.SuspendLayout();
            tabGeneral.SuspendLayout();
            ((ISupportInitialize)signalsGridControl).BeginInit();
            tabAnalog.SuspendLayout();
            tabDigital.SuspendLayout();
            SuspendLayout();
            tabControl.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(OnTabSelectionChanged);
            tabControl.Controls.SetChildIndex(tabGeneral, 0);
            resources.ApplyResources(propGrid, "propGrid");
            resources.ApplyResources(this, "$this");
            Name = "MicroSigmaUdpModuleControl";
            tabControl.ResumeLayout(false);
            tabGeneral.ResumeLayout(false);
            tabGeneral.PerformLayout();
            ((ISupportInitialize)signalsGridControl).EndInit();
            tabAnalog.ResumeLayout(false);
            tabDigital.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
