/*
 * Configures an MQTT I/O module in a tabbed editor. It adds a connection tab and a diagnostics tab
 * to the inherited module pages and keeps them in a fixed order. It passes the module and its
 * read-only state on to the hosted connection and diagnose controls. Browsed tags are checked
 * against the analog and digital signal grids by picking a start row and counting rows with an
 * empty Topic; the user is asked before filled rows are overwritten, and lists grow in blocks of
 * 16 where the module allows it. Diagnosis requests and results go to whichever added tab is
 * selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia;
using qualelia.IoConfiguration;
using cytaRio.Shared.Gui.Controls;

using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

internal class MqttModuleControl : ModuleControl, IBrowseConnectionControl
{
    private IContainer components;
    protected MqttConnectControl _connectControl;
    protected TabPage _connectionTab;
    protected OpcUaClientDiagnoseControl _diagnoseControl;
    protected TabPage _diagnoseTab;
    /// <summary>
    /// Read by OnBrowserButtonClick: while true, MessageOffset edits on the analog list leave the
    /// row's data type alone.
    /// </summary>
    private bool _internalChange;
    private GridView _browserView;
    /// <summary>
    /// Module passed to SetModule, kept only when it is an MqttModule and null otherwise;
    /// GetCurrentDataBase returns it.
    /// </summary>
    private MqttModule _diagnoseOpcUaModule;

    public bool SupportsDiagnoseSession
    {
        get { return false; }
    }

    public MqttModuleControl()
    {
        // InitConnectionPage creates the controls whose ControlWindow OnCreationMode later wraps
        // in tab pages.
        InitializeComponent();
        
        //Init connection tab page
        InitConnectionPage();

        var diagnoseView = _analogSignalListControl.GridView;
        var diagnoseView1 = _digitalSignalListControl.GridView;

        // Both grids share one handler, which tells them apart by sender to clear the matching
        // _bFixNrSignal entry.
        diagnoseView.FocusedRowChanged += OnFocusedChanged;
        diagnoseView1.FocusedRowChanged += OnFocusedChanged;

        _tabControl.SelectedIndex = 0;

        // register for events
        _tabControl.SelectionChanged += OnClientTabSelect;
        _tabControl.AllowDrop = true;

        AutoScaleMode = AutoScaleMode.None;

        this.AddIconToResource(190);

        _browserView = _analogSignalListControl.GridView;
        // register for Browse Button event in the grid:
        _analogSignalListControl.OnBrowserButtonPress += OnBrowserButtonClick;
        _digitalSignalListControl.OnBrowserButtonPress += OnBrowserButtonClick;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
            components.Dispose();

        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MqttModuleControl));
        _tabControl.SuspendLayout();
        _generalPage.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(_modulePictureBox)).BeginInit();
        _analogSignalPage.SuspendLayout();
        _digitalSignalPage.SuspendLayout();
        SuspendLayout();
        // 
        // tabControl1
        // 
        _tabControl.SelectionChanged += OnClientTabSelect;
        _tabControl.Controls.SetChildIndex(_generalPage, 0);
        resources.ApplyResources(_propertyGrid, "propGrid");
        // 
        // MqttModuleControl
        // 
        resources.ApplyResources(this, "$this");
        Name = "MqttModuleControl";
        _tabControl.ResumeLayout(false);
        _generalPage.ResumeLayout(false);
        _generalPage.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(_modulePictureBox)).EndInit();
        _analogSignalPage.ResumeLayout(false);
        _digitalSignalPage.ResumeLayout(false);
        ResumeLayout(false);
    }

    #endregion

    #region Connection page code

    /// <summary>
    /// Creates the hosted controls only; the tab pages around them are built in OnCreationMode.
    /// Overrides must set both fields, since OnCreationMode, SetModule and the diagnosis methods
    /// use them without null checks.
    /// </summary>
    protected virtual void InitConnectionPage()
    {
        _connectControl = new MqttConnectControl();

        // diagnose control must have DockStyle.Fill
        _diagnoseControl = new OpcUaClientDiagnoseControl(this);
        _diagnoseControl.ControlWindow.Dock = DockStyle.Fill;
    }

    /// <summary>
    /// Each call restores a fixed tab order: the connection tab at index 1, the diagnostics tab
    /// last, and the digital signal page directly after the analog page. Both added tab pages are
    /// created on the first call and afterwards only moved.
    /// </summary>
    protected override void OnCreationMode(bool creationmode)
    {
        base.OnCreationMode(creationmode);

        if (_connectionTab == null)
        {
            _connectionTab = new TabPage(
                Properties.Resources.Connection, 
                _connectControl.ControlWindow,
                _tabControl.ImageList, 
                89);

            _tabControl.TabPages.Insert(1, _connectionTab);
        }
        else
        {
            // If the connection tab is not at index 1, or was removed, it is taken out when
            // present and inserted again at index 1.
            if (_tabControl.TabPages.IndexOf(_connectionTab) != 1)
            {
                if (_tabControl.TabPages.Contains(_connectionTab))
                {
                    _tabControl.TabPages.Remove(_connectionTab);
                }
                _tabControl.TabPages.Insert(1, _connectionTab);
            }
        }

        if (_diagnoseTab == null)
        {
            _diagnoseTab = new TabPage(
                Properties.Resources.Diagnostics,
                _diagnoseControl.ControlWindow,
                _tabControl.ImageList,
                56);

            _tabControl.TabPages.Add(_diagnoseTab);
        }
        else
        {
            // Removing and re-adding moves the diagnostics tab back to the end when other pages
            // were added after it.
            if (_tabControl.TabPages.IndexOf(_diagnoseTab) != _tabControl.TabPages.Count - 1)
            {
                _tabControl.TabPages.Remove(_diagnoseTab);
                _tabControl.TabPages.Add(_diagnoseTab);
            }
        }

        int indexSignals = _tabControl.TabPages.IndexOf(_analogSignalPage);
        int indexPart = _tabControl.TabPages.IndexOf(_digitalSignalPage);
        // Applies only when both pages are present past the first tab and analog comes after
        // digital. Example: digital at 2 and analog at 3; removing digital shifts analog to 2, so
        // inserting at 3 puts digital right after it.
        if (indexSignals > 0 && indexPart > 0 && indexSignals > indexPart)
        {
            if (_tabControl.TabPages.Contains(_digitalSignalPage))
            {
                _tabControl.TabPages.Remove(_digitalSignalPage);
            }
            _tabControl.TabPages.Insert(indexSignals, _digitalSignalPage);
        }
    }

    protected override void OnPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
    {
        base.OnPropertyValueChanged(s, e);

        // Only renaming the module or changing its number refreshes the connection control's
        // label; other property edits leave it unchanged.
        if (e.ChangedItem.PropertyDescriptor.Name == "Name" || 
            e.ChangedItem.PropertyDescriptor.Name == "ModuleNr")
        {
            _connectControl.UpdateLimitsLabely();
        }
    }

    protected override void DoReadOnChange()
    {
        base.DoReadOnChange();

        // Passes the module's current read-only flag to the connection page after the base has
        // handled the change.
        _connectControl.DoReadOnchange(_module.IsReadOnly);
    }

    /// <summary>
    /// True while AddBrowsedTags runs, so OnFocusedChanged ignores focus moves during that time;
    /// the finally block clears it on every exit path.
    /// </summary>
    protected bool _bAddSignalsToHand = false;
    /// <summary>
    /// Per list, index 0 analog and 1 digital: when set and the focused row is the list's last row,
    /// the start row moves past the end instead of using that row. Cleared when the user moves
    /// focus in that list and when ExpandSignalLists grows it.
    /// </summary>
    protected bool[] _bFixNrSignal = new bool[2] { false, false };

    // the adding functions
    public void AddBrowsedTags(List<BrowsedSampleDataModel> signalInfos)
    {
        // Counts the analog and digital signals the browsed tags need, picks a start row in each
        // visible list, and counts empty and filled rows from there. It then asks about
        // overwriting and expands the lists or stops when space is short. It returns early on
        // empty input, Cancel, a declined expansion, or a module that cannot grow.
        _bAddSignalsToHand = true;
        try
        {
            if (signalInfos.Count == 0) return;

            // count signals that we need
            int nrNeededAnalog = 0;
            int nrNeededDigital = 0;

            // One browsed model can carry several driver signals; each one is counted by its
            // Digital flag.
            foreach (var browserModel in signalInfos)
            {
                foreach (var sig in browserModel.driverSignals.Values)
                {
                    if (sig.Digital)
                        nrNeededDigital++;
                    else
                        nrNeededAnalog++;
                }
            }

            // Per list: the start row, the empty rows from the start, the filled rows from the
            // start, the grid, and whether the start row is empty. A list whose page is absent
            // keeps these defaults: start 0, no rows, start treated as free.
            int originalAnalogStore = 0;
            int growAnalogIfNecessaryStore = 0;
            int usedAnalogStore = 0;
            GridView analogView = null;
            bool stillFreeAnalogAfterAdding = true;
            int originalDigitalStore = 0;
            int growDigitalIfNecessaryStore = 0;
            int usedDigitalStore = 0;
            GridView digitalView = null;
            bool stillFreeDigitalAfterAdding = true;

            if (_tabControl.TabPages.Contains(_analogSignalPage))
            {
                analogView = _analogSignalListControl.GridView;

                // The start is the focused row. It moves to the first empty row after the
                // description rows when nothing is focused or the focus is on a description row.
                originalAnalogStore = analogView.FocusedRowHandle;
                if (originalAnalogStore < 0)
                    originalAnalogStore = GetUnusedRowHandle(analogView);

                if (originalAnalogStore >= 0 && originalAnalogStore < GetDescriptionRowCount(analogView))
                    originalAnalogStore = GetUnusedRowHandle(analogView);


                // With the fix flag set, a focused last row sends the start past the end, e.g. 32
                // rows focused on row 31 gives start 32.
                if (originalAnalogStore == analogView.DataRowCount - 1 && _bFixNrSignal[0])
                    originalAnalogStore = analogView.DataRowCount;


                stillFreeAnalogAfterAdding = IsFreeToUseRow(analogView, originalAnalogStore);

                // Example: 32 rows, start 10, rows 10-14 have a Topic and rows 15-31 are empty.
                // This gives free = 17 and used = 5, and the start row is not free.
                GetNrFreeRows(analogView, out growAnalogIfNecessaryStore, out usedAnalogStore, originalAnalogStore);
            }

            // Same start-row rules as the analog list, using _bFixNrSignal[1].
            if (_tabControl.TabPages.Contains(_digitalSignalPage))
            {
                digitalView = _digitalSignalListControl.GridView;
                originalDigitalStore = digitalView.FocusedRowHandle;
                if (originalDigitalStore < 0)
                    originalDigitalStore = GetUnusedRowHandle(digitalView);

                if (originalDigitalStore >= 0 && originalDigitalStore < GetDescriptionRowCount(digitalView))
                    originalDigitalStore = GetUnusedRowHandle(digitalView);

                if (originalDigitalStore == digitalView.DataRowCount - 1 && _bFixNrSignal[1])
                    originalDigitalStore = digitalView.DataRowCount;

                stillFreeDigitalAfterAdding = IsFreeToUseRow(digitalView, originalDigitalStore);

                GetNrFreeRows(digitalView, out growDigitalIfNecessaryStore, out usedDigitalStore, originalDigitalStore);
            }


            bool askOverwrite = false;

            // The user is asked when a list needs signals and either its start row is filled, or
            // it has filled rows after the start and more signals are needed than there are empty
            // rows.
            if (nrNeededAnalog > 0 && (!stillFreeAnalogAfterAdding || originalAnalogStore >= 0 && nrNeededAnalog > growAnalogIfNecessaryStore && usedAnalogStore > 0)
                || nrNeededDigital > 0 && (!stillFreeDigitalAfterAdding || originalDigitalStore >= 0 && nrNeededDigital > growDigitalIfNecessaryStore && usedDigitalStore > 0))
            {
                var ask = MessageBox.Show(ParentForm, Properties.Resources.BrowserOverwiteSignals, ParentForm.Text,
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

                // Yes lets filled rows count as space. No moves each start to the first empty row
                // at or after it; a list without a grid keeps its start. Cancel ends the method.
                if (ask == DialogResult.Yes)
                {
                    askOverwrite = true;
                }
                else if (ask == DialogResult.Cancel)
                {
                    return; // user cancel
                }
                else if (ask == DialogResult.No)
                {
                    originalAnalogStore = GetUnusedRowHandle(analogView, originalAnalogStore);
                    originalDigitalStore = GetUnusedRowHandle(digitalView, originalDigitalStore);
                }
            }

            // A start of -1, meaning no empty row was found, becomes the row count, so the tags go
            // after the last row.
            if (originalAnalogStore < 0)
                originalAnalogStore = analogView.DataRowCount;

            if (originalDigitalStore < 0)
                originalDigitalStore = digitalView.DataRowCount;

            // Space per list is the empty plus filled rows from the start when overwriting, or
            // only the empty rows otherwise. In the 32-row example this is 22 with overwrite and
            // 17 without.
            int neededWhenKeepValues = askOverwrite ? growAnalogIfNecessaryStore + usedAnalogStore : growAnalogIfNecessaryStore;
            int neededWhenKeepValuesDig = askOverwrite ? growDigitalIfNecessaryStore + usedDigitalStore : growDigitalIfNecessaryStore;

            // If either list is short, a growable module is expanded by the shortfall after
            // confirmation; otherwise an error is shown and nothing more happens. Needing 20
            // analog rows with 17 available requests 3 extra, which ExpandSignalLists rounds up to
            // 16.
            if ((nrNeededAnalog > 0 && nrNeededAnalog > neededWhenKeepValues)
                || (nrNeededDigital > 0 && nrNeededDigital > neededWhenKeepValuesDig))
            {
                if (CanDynamicGrow())
                {
                    if (MessageBox.Show(ParentForm, Properties.Resources.NoMoreFreeSignalsExpand, ParentForm.Text,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        return;

                    ExpandSignalLists(nrNeededAnalog - neededWhenKeepValues, nrNeededDigital - neededWhenKeepValuesDig);

                    // Reads the grids that were skipped earlier because their page was absent.
                    if (analogView == null)
                        analogView = _analogSignalListControl.GridView;

                    if (digitalView == null)
                        digitalView = _digitalSignalListControl.GridView;
                }
                else
                {
                    MessageBox.Show(ParentForm, Properties.Resources.NoMoreFreeSignals, ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
        }
        finally
        {
            _bAddSignalsToHand = false;
        }

    }

    /// <summary>
    /// Number of leading rows that are not signal rows; start-row searches begin after them. It is
    /// zero here, so every row counts unless an override says otherwise.
    /// </summary>
    protected virtual int GetDescriptionRowCount(GridView view)
    {
        return 0;
    }

    /// <summary>
    /// A row is free when the grid has no Topic column, or when the row's Topic is null or an empty
    /// string.
    /// </summary>
    private bool IsFreeToUseRow(GridView view, int rowHandle)
    {
        // first check if the topic is empty
        var col = view.Columns["Topic"];
        if (col != null)
        {
            var topicValue = view.GetRowCellValue(rowHandle, col);
            if (topicValue != null && topicValue.ToString() != "")
                return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the first row at or after rowHandleInit whose Topic is empty, or -1 if there is
    /// none. A negative start means the first row after the description rows. A null view returns
    /// the start unchanged. Without a Topic column, the start row is returned when it lies inside
    /// the grid.
    /// </summary>
    private int GetUnusedRowHandle(GridView view, int rowHandleInit = -1)
    {
        if (view == null)
            return rowHandleInit;

        var col = view.Columns["Topic"];
        if (rowHandleInit < 0) rowHandleInit = GetDescriptionRowCount(view);
        for (int r = rowHandleInit; r < view.DataRowCount; r++)
        {
            // first check if the topic is empty
            if (col != null)
            {
                var topicValue = view.GetRowCellValue(r, col);
                if (topicValue != null && topicValue.ToString() != "")
                    continue;
            }

            return r;
        }

        return -1;
    }

    /// <summary>
    /// Counts the empty-Topic rows from the start to the end. The remaining rows in that range are
    /// used rows, clamped at 0, so a start past the end (e.g. 32 of 32 rows) gives 0 instead of a
    /// negative count.
    /// </summary>
    private void GetNrFreeRows(GridView view, out int freeRows, out int usedRows, int rowHandleInit = -1)
    {
        var col = view.Columns["Topic"];
        if (rowHandleInit < 0) rowHandleInit = GetDescriptionRowCount(view);
        freeRows = 0;
        for (int r = rowHandleInit; r < view.DataRowCount; r++)
        {
            // first check if the topic is empty
            if (col != null)
            {
                var topicValue = view.GetRowCellValue(r, col);
                if (topicValue != null && topicValue.ToString() != "")
                    continue;
            }

            freeRows++;
        }

        usedRows = Math.Max(0, view.DataRowCount - rowHandleInit - freeRows);
    }

    // dynamic grow
    protected virtual bool CanDynamicGrow()
    {
        // Growth is possible only for modules implementing IVariableNrSignalsModule, whose signal
        // counts can be set.
        return _module is IVariableNrSignalsModule;
    }

    /// <summary>
    /// Adds at least the requested number of signals to each list of a growable module, rounded up
    /// to a multiple of 16; other modules are left unchanged.
    /// </summary>
    protected virtual void ExpandSignalLists(int extraAnalog, int extraDigital)
    {
        var mod = _module as IVariableNrSignalsModule;

        if (mod == null)
            return;

        // Rounds up to blocks of 16: 3 becomes 16, 17 becomes 32, and 0 stays 0. A negative
        // shortfall from a list that already had room, such as -5, becomes 0 or less, fails the
        // checks below, and leaves that list alone.
        extraAnalog = 16 * ((extraAnalog + 15) / 16);
        extraDigital = 16 * ((extraDigital + 15) / 16);

        var newNrAnalog = mod.NrAnalogSignals + extraAnalog;
        var newNrDigital = mod.NrDigitalSignals + extraDigital;

        // Growing a list from zero signals triggers UpdateLayout; growing a list that already had
        // signals does not.
        bool need2reAlignPropGrid = false;

        if (extraAnalog > 0)
        {
            if (mod.NrAnalogSignals == 0)
                need2reAlignPropGrid = true;

            mod.NrAnalogSignals = newNrAnalog;
            // Clearing the fix flag means a later add no longer pushes the start past the last row
            // of this list.
            _bFixNrSignal[0] = false;
        }

        if (extraDigital > 0)
        {
            if (mod.NrDigitalSignals == 0)
                need2reAlignPropGrid = true;

            mod.NrDigitalSignals = newNrDigital;
            _bFixNrSignal[1] = false;
        }

        if (need2reAlignPropGrid)
            UpdateLayout();

        // SignalsChanged and the property grid refresh run even when neither count changed.
        SignalsChanged();

        _propertyGrid.Refresh();

    }

    public void ProjectNameChanged()
    {
    }

    public void SetDialogCallback(IQualeliaDialogCallback callback)
    {
    }

    public MqttModule GetCurrentDataBase()
    {
        if (_diagnoseOpcUaModule != null)
            return _diagnoseOpcUaModule;
        else
            return null;
    }

    /// <summary>
    /// An edit of MessageOffset marks the row active and, on the analog list outside
    /// _internalChange, resets a text data type. Choosing a data type whose text starts with STRING
    /// runs the same reset on that row.
    /// </summary>
    void OnBrowserButtonClick(object sender, EditorValueEventArgs e)
    {
        bool isAnalogList = sender == _analogSignalListControl;

        if (e.FieldName == "MessageOffset")
        {
            OPCGenericSignalInfo rowInfo = e.RowObject as OPCGenericSignalInfo;

            if (rowInfo != null)
            {
                rowInfo.Active = true;

                if (!_internalChange && isAnalogList)
                {
                    AutoDetermineDataType(rowInfo, int.MinValue);
                }
            }
        }
        else if (e.FieldName == "RawDataTypeString")
        {
            var dtString = e.Value as string;
            if (dtString != null && dtString.StartsWith("STRING"))
                AutoDetermineDataType(e.RowObject as OPCGenericSignalInfo, (int)e.RowObjectID);
        }
    }

    /// <summary>
    /// Replaces a text raw data type with dtByte and leaves any other type unchanged. A null row,
    /// e.g. a row object that is not an OPCGenericSignalInfo, is ignored.
    /// </summary>
    private void AutoDetermineDataType(OPCGenericSignalInfo rowInfo, int stringSizeValue)
    {
        if (rowInfo == null)
            return;

        if (rowInfo.RawDataType.IsText())
            rowInfo.RawDataType = DataType.dtByte;
    }

    /// <summary>
    /// After the base call, the module (or null when it is not an MqttModule) is handed to both the
    /// connection and diagnose controls.
    /// </summary>
    public override void SetModule(object otherConfiguratorBuddy, object module)
    {
        base.SetModule(otherConfiguratorBuddy, module);

        _diagnoseOpcUaModule = module as MqttModule;
        _connectControl.SetModule(_diagnoseOpcUaModule);
        _diagnoseControl.SetModule(_diagnoseOpcUaModule);
    }

    public override void AddDiagnosisInfo()
    {
        // Writes the connection page's edits into the module before the base call runs.
        _connectControl.ApplyToModule(false);
        base.AddDiagnosisInfo();
    }

    /// <summary>
    /// Only the selected added tab contributes requests, and the diagnostics tab takes precedence.
    /// With any other tab selected, nothing is added here.
    /// </summary>
    protected override void InitializeDiagnosticsControl(IDiagnoseProvider adviceProvider, List<DiagnoseRequest> requests, ref int offset)
    {
        if (_diagnoseTab != null && _diagnoseTab.Selected)
        {
            _diagnoseControl.InitializeDiagnosis(adviceProvider, requests, ref offset);
        }
        else if (_connectionTab.Selected)
        {
            _connectControl.InitializeDiagnosis(adviceProvider, requests, ref offset);
        }
    }

    public override void SetDiagnosisResults(string moduleName, int moduleUniqueId, object[] results)
    {
        // Results tagged with an id other than the current _diagnoseRequestId are dropped. The
        // rest are routed to the selected tab, like the requests.
        if (moduleUniqueId != _diagnoseRequestId)
            return;
        
        if (_diagnoseTab != null && _diagnoseTab.Selected)
        {
            _diagnoseControl.SetDiagnosisResults(results);
        }
        else if (_connectionTab.Selected)
        {
            _connectControl.SetDiagnosisResults(results);
        }
    }

    #endregion

    #region TabControl code

    /// <summary>
    /// Any tab switch refreshes diagnosis. Leaving the connection tab commits its edits to the
    /// module and refreshes the property grid.
    /// </summary>
    protected virtual void OnClientTabSelect(TabControl sender, TabPage oldTab, TabPage newTab)
    {
        if (newTab != null)
        {
            UpdateDiagnosis();
        }

        if (oldTab != null && oldTab == _connectionTab)
        {
            _connectControl.ApplyToModule(false);
            _propertyGrid.Refresh();
        }
    }

    private void OnFocusedChanged(object sender, FocusedRowChangedEventArgs e)
    {
        // Focus moves made while AddBrowsedTags runs are ignored, so they do not clear the fix
        // flags.
        if (_bAddSignalsToHand)
            return;

        GridView focusedView = sender as GridView;

        if (focusedView == null) return;

        // A user focus change in a list clears that list's fix flag, so the next add can start on
        // its focused last row.
        if (focusedView == _analogSignalListControl.GridView)
            _bFixNrSignal[0] = false;
        else if (focusedView == _digitalSignalListControl.GridView)
            _bFixNrSignal[1] = false;

        var currrRow = focusedView.GetRow(e.FocusedRowHandle) as OPCUASignalInfo;
    }

    #endregion


}
