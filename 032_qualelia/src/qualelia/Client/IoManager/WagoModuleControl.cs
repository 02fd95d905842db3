/*
 * Shows an I/O coupler module as a property grid tab plus analog and digital signal grid tabs, and
 * keeps the tabs, grids and selected module in step. The two Update methods pick the tab and focus
 * the group of rows for the current module, UpdatePropertyForm rebuilds which grid tabs exist and
 * what rows they hold, and grid focus changes push the focused signal's module back to Master. The
 * configLocked flag is shared by these paths, so selection changes made while the control
 * refreshes itself are ignored. Status of Ethernet DataIn links is polled through diagnose
 * requests whose list positions are remembered and matched when the response arrives; a changed
 * status reformats the property grid.
 */
namespace qualelia.Client.IoManager
{
    using qualelia.IoConfiguration;

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Resources;
    using System.Windows.Forms;

    using Crownwood.DotNetMagic.Controls;

    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using WagoPropertyForm = TerminalWizard; // the coupler's terminal wizard (TerminalWizard(module, page, analog))

    partial class WagoModuleControl : ModuleControlBase
    {
        IContainer components;
        /// <summary>
        /// The open terminal wizard, or null when none is open; NavigateWagoParameterize and
        /// CloseWagoParameterize are the only places here that set it.
        /// </summary>
        WagoPropertyForm myPropForm;
        /// <summary>
        /// List index of this control's first status request in the diagnose request list, or -1
        /// when it added none.
        /// </summary>
        protected int diagnoseId;

        /// <summary>
        /// Last known status byte for each entry of myModToUse.Links, at the same index as the
        /// link.
        /// </summary>
        protected int[] deviceStates;
        /// <summary>
        /// Set while the control updates itself; Update, Refresh and UpdateProperty return early
        /// while it is set.
        /// </summary>
        protected bool configLocked;

        #region construction & destruction

        public WagoModuleControl()
        {
            // With no diagnose slot and an empty status array, DiagnoseResponse does nothing until
            // requests are built and Update has sized the array.
            diagnoseId = -1;
            deviceStates = new int[0];

            InitializeComponent();

            // The registered type is the default row type; the resolver can replace it per module
            // type, see GetAnalogType and GetDigitalType.
            analogGrid.RegisterRowType(typeof(WagoAnalogSignal));
            analogGrid.ResolveRowType += GetAnalogType;
            analogGrid.Grid.FocusedRowChanged += OnGridFocusedRowChanged;

            digitalGrid.RegisterRowType(typeof(WagoDigitalSignal));
            digitalGrid.ResolveRowType += GetDigitalType;
            digitalGrid.Grid.FocusedRowChanged += OnGridFocusedRowChanged;

            tabControl1.SelectionChanged += iopl;
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }


        /// <summary>
        /// Applies names, tab titles, accessibility texts and layout values from this type's
        /// resources, with layout suspended for the control and its tabs until all are set.
        /// </summary>
        void InitializeComponent()
        {
            var resources = new ResourceManager(typeof(WagoModuleControl));
            tabControl1.SuspendLayout();
            modTab.SuspendLayout();
            analogTab.SuspendLayout();
            digitalTab.SuspendLayout();
            SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Name = "tabControl1";
            tabControl1.Controls.SetChildIndex(modTab, 0);
            // 
            // modTab
            // 
            this.modTab.Name = "modTab";
            modTab.Title = resources.GetString("modTab.Title");
            // 
            // propGrid
            // 
            this.propGrid.Name = "propGrid";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Name = "pictureBox1";
            // 
            // analogTab
            // 
            this.analogTab.AccessibleDescription = resources.GetString("analogTab.AccessibleDescription");
            this.analogTab.AccessibleName = resources.GetString("analogTab.AccessibleName");
            this.analogTab.Name = "analogTab";
            this.analogTab.Title = resources.GetString("analogTab.Title");
            // 
            // digitalTab
            // 
            this.digitalTab.AccessibleDescription = resources.GetString("digitalTab.AccessibleDescription");
            this.digitalTab.AccessibleName = resources.GetString("digitalTab.AccessibleName");
            this.digitalTab.Name = "digitalTab";
            this.digitalTab.Title = resources.GetString("digitalTab.Title");
            // 
            // analogGrid
            // 
            this.analogGrid.Name = "analogGrid";
            // 
            // digitalGrid
            // 
            this.digitalGrid.Name = "digitalGrid";
            // 
            // WagoModuleControl
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "WagoModuleControl";
            this.RightToLeft = ((RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            tabControl1.ResumeLayout(false);
            modTab.ResumeLayout(false);
            analogTab.ResumeLayout(false);
            digitalTab.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion construction & destruction

        #region public: overridden/new methods for handling update, view, ...
        public override void Update(object item, object propNode)
        {
            // Nested calls made while the lock is held, including those reached from grid focus
            // changes, return at once.
            if (configLocked)
                return;
            configLocked = true;
            MapModule m = item as MapModule;
            if (m != null)
            {
                ModuleType newType = (ModuleType)m.ModuleType;
                // A changed module type drops the cached module to use, so no module built for the
                // old type is kept.
                if (myModuleType != newType)
                {
                    myModuleType = newType;
                    myModToUse = null;
                }
            }

            base.Update(item, propNode);

            // Group rows show only the group value, without the column caption.
            analogGrid.Grid.GroupFormat = "{1}";
            digitalGrid.Grid.GroupFormat = "{1}";
            if (m != null)
            {
                // Any grid type other than Digital selects the analog tab.
                if (m.Module.Grid != MapModule.IoGridType.Digital)
                {
                    tabControl1.SelectedTab = analogTab;
                    UpdateGrid(m, analogGrid.Grid);
                }
                else
                {
                    tabControl1.SelectedTab = digitalTab;
                    UpdateGrid(m, digitalGrid.Grid);
                }
            }

            propGrid.Refresh();

            // The array is re-created with one slot per link and seeded from the StatusPort of
            // each Ethernet DataIn device; all other slots stay 0. DiagnoseResponse compares
            // incoming status bytes against these slots.
            deviceStates = new int[myModToUse.Links.Length];
            for (int i = 0; i < myModToUse.Links.Length; i++)
            {
                var linkObj = myModToUse.Links[i];
                if ((linkObj != null) && linkObj.Enabled && (linkObj.Direction == LinkDirection.DataIn))
                {
                    IoDevice ioDevice;
                    if (linkObj.Server.InterfaceType == PcInterfaceType.Ethernet)
                    {
                        ioDevice = linkObj.Device as IoDevice;
                        if (ioDevice != null)
                            deviceStates[i] = (int)ioDevice.StatusPort;
                    }
                }
            }

            myModToUse.UpdateLinkPropertiesStatus();

            configLocked = false;
        }

        /// <summary>
        /// Walks the view by moving the focus row by row from the first row, looking for a group
        /// row whose first child signal belongs to currentMod; on a match that group is expanded
        /// and stays focused. Because the walk moves the focus, callers hold configLocked so
        /// UpdateProperty ignores the focus changes.
        /// </summary>
        void UpdateGrid(MapModule currentMod, GridView view)
        {
            bool found = false;
            view.BeginUpdate();
            view.MoveFirst();
            for (int j = 0; j < view.RowCount; j++)
            {
                int idx = view.FocusedRowHandle;
                if (view.IsGroupRow(idx))
                {
                    int idxRow = view.GetChildRowHandle(idx, 0);
                    WagoBaseSignal sig = view.GetRow(idxRow) as WagoBaseSignal;
                    if (sig != null)
                    {
                        if (sig.WagoModule == currentMod)
                        {
                            view.SetRowExpanded(idx, true);
                            found = true;
                            break;
                        }
                    }
                }
                view.MoveNext();
            }
            view.EndUpdate();
            // With no match nothing is selected and focus goes to the first column, or to none if
            // the view has no columns.
            if (!found)
            {
                view.ClearSelection();
                view.FocusedColumn = view.Columns.Count > 0 ? view.Columns[0] : null;
            }
            else
            {
                view.MakeRowVisible(view.FocusedRowHandle, false);
            }
        }

        public override void Refresh()
        {
            if (configLocked)
                return;

            base.Refresh();

            // An open terminal wizard is closed on every refresh that is not locked.
            CloseWagoParameterize();
        }

        public void Update(MapModule module)
        {
            // Sets the lock without checking it and clears it on exit; the lock covers iopm and
            // the focus walk in UpdateGrid.
            configLocked = true;

            iopm();

            if (module != null)
            {
                if (module.Module.Grid != MapModule.IoGridType.Digital)
                {
                    tabControl1.SelectedTab = analogTab;
                    UpdateGrid(module, analogGrid.Grid);
                }
                else
                {
                    tabControl1.SelectedTab = digitalTab;
                    UpdateGrid(module, digitalGrid.Grid);
                }
            }

            configLocked = false;
        }

        /// <summary>
        /// Each grid tab is shown only when the module has I/O tags of that kind for the current
        /// module type and network mode. The analog tab is inserted at position 1 and the digital
        /// tab appended at the end. A grid already linked to this module is reset before remapping,
        /// so rows from the previous network mode do not remain.
        /// </summary>
        public virtual void UpdatePropertyForm()
        {
            RefreshModuleToUse();
            bool ethMode = myModToUse.IsEthernetMode();
            if (myModToUse.GetAnalogIoTags(myModuleType, ethMode).Length > 0)
            {
                if (!tabControl1.TabPages.Contains(analogTab))
                    tabControl1.TabPages.Insert(1, analogTab);

                if (analogGrid.LinkedModule == myModToUse)
                    analogGrid.ResetGrid();  //necessary if network type was changed

                analogGrid.AddMappings(myModToUse, true, ethMode, myModuleType);
                analogGrid.Grid.ExpandAllGroups();
                analogGrid.UpdateGroups();
            }
            else
            {
                if (tabControl1.TabPages.Contains(analogTab))
                    tabControl1.TabPages.Remove(analogTab);
            }

            if (myModToUse.GetDigitalIoTags(myModuleType, ethMode).Length > 0)
            {
                if (!tabControl1.TabPages.Contains(digitalTab))
                    tabControl1.TabPages.Add(digitalTab);

                if (digitalGrid.LinkedModule == myModToUse)
                    digitalGrid.ResetGrid();  //necessary if network type was changed

                digitalGrid.AddMappings(myModToUse, false, ethMode, myModuleType);
                digitalGrid.Grid.ExpandAllGroups();
                digitalGrid.UpdateGroups();
            }
            else
            {
                if (tabControl1.TabPages.Contains(digitalTab))
                    tabControl1.TabPages.Remove(digitalTab);
            }

            FormatPropGrid();


            propGrid.Refresh();
        }

        /// <summary>
        /// AddressMode and EcoMode changes re-apply the device of every enabled link and then the
        /// coupler itself through Master. EcoMode also rebuilds the analog rows, because
        /// GetAnalogType picks MapSignalEthernetGrid in eco mode.
        /// </summary>
        protected override void OnPropGridChanged(object s, PropertyValueChangedEventArgs e)
        {
            Master m = Master.Instance;
            if (e.ChangedItem.PropertyDescriptor.Name == "AddressMode" ||
                e.ChangedItem.PropertyDescriptor.Name == "EcoMode")
            {
                for (int i = 0; i < myModToUse.Links.Length; i++)
                {
                    if ((myModToUse.Links[i] != null) && myModToUse.Links[i].Enabled)
                        m.ChangeWorkingModule(myModToUse.Links[i].Device, false);
                }
                m.ChangeWagoModule(myModToUse);

                if (e.ChangedItem.PropertyDescriptor.Name == "EcoMode")
                {
                    analogGrid.ResetGrid();  //necessary if network type was changed
                    analogGrid.AddMappings(myModToUse, true, myModToUse.IsEthernetMode(), myModuleType);
                }

                FormatPropGrid();
            }
            else if (e.ChangedItem.PropertyDescriptor.Name == "ConnectionMode")
            {
                var prevModuleType = myModuleType;
                var wagoBase = myModToUse as WagoEthernetModule;
                // Standard requires type Io750; any other known mode requires a type other than
                // Io750, and a switch then goes to Io750_609. Example: type Io750 with a
                // non-Standard mode gives false != true, so the type changes; type Io750 with
                // Standard gives true != true, so nothing changes. Unknown never changes the type.
                if ((wagoBase.ConnectionMode != WagoConnectionMode.Unknown) && 
                    ((wagoBase.ConnectionMode == WagoConnectionMode.Standard) != (prevModuleType == ModuleType.Io750)))
                {
                    m.ChangeModuleType((wagoBase.ConnectionMode == WagoConnectionMode.Standard) ? Master.ModuleSelection.Io750 : Master.ModuleSelection.Io750_609, true, true, false);
                    m.ChangeWagoModule(wagoBase);
                }
            }
            else
            {
                base.OnPropGridChanged(s, e);
            }
        }

        /// <summary>
        /// Io750_841 always uses the angular-position row type; otherwise eco mode on a
        /// WagoBaseModule selects MapSignalEthernetGrid, and everything else, including a module
        /// that is not a WagoBaseModule, gets WagoAnalogSignal. The row object argument is not
        /// consulted.
        /// </summary>
        private Type GetAnalogType(object o)
        {
            WagoBaseModule module = myModToUse as WagoBaseModule;

            if (myModuleType == ModuleType.Io750_841)
                return typeof(WagoAngularPositionSignalGrid);

            if ((module == null) || !module.IsEcoMode())
                return typeof(WagoAnalogSignal);

            return typeof(MapSignalEthernetGrid);
        }

        private Type GetDigitalType(object o)
        {
            if (myModuleType == ModuleType.Io750_841)
                return typeof(WagoAngularPositionDigitalSignalGrid);

            return typeof(WagoDigitalSignal);
        }

        /// <summary>
        /// Only one wizard exists at a time; a second call just activates it. The wizard's analog
        /// flag is true only when Shift alone is held, since ModifierKeys must equal Keys.Shift
        /// exactly. Showing is deferred to the next Application.Idle.
        /// </summary>
        public void NavigateWagoParameterize()
        {
            if (myPropForm == null)
            {
                myPropForm = new WagoPropertyForm(myModToUse as WagoBaseModule, this, ModifierKeys == Keys.Shift);
                Master.Instance.AddOwnedForm(myPropForm);
                Application.Idle += OnApplicationIdle;
            }
            else
                myPropForm.Activate();
        }

        /// <summary>
        /// Detaches the wizard from Master, closes and disposes it and clears the field so the next
        /// NavigateWagoParameterize creates a new one, then returns focus to Master.
        /// </summary>
        public void CloseWagoParameterize()
        {
            if (myPropForm == null)
                return;

            Master.Instance.RemoveOwnedForm(myPropForm);
            myPropForm.Close();
            myPropForm.Dispose();
            myPropForm = null;

            Master.Instance.Activate();
        }

        /// <summary>
        /// Unsubscribes itself so the wizard is shown once; if it was closed before the application
        /// went idle, nothing is shown. In design mode it returns before unsubscribing.
        /// </summary>
        private void OnApplicationIdle(object o, EventArgs e)
        {
            if (DesignMode)
                return;

            Application.Idle -= OnApplicationIdle;
            if (myPropForm != null)
                myPropForm.Show();
        }

        /// <summary>
        /// Requests are appended after those of the base class, and diagnoseId records where this
        /// control's requests start. Each Ethernet DataIn link adds one two-byte data-word read at
        /// offset 578 of its device. Example: the base adds 3 requests and two links qualify, so
        /// diagnoseId is 3 and their answers sit at 3 and 4.
        /// </summary>
        protected override void AddDiagnoseRequests(IDiagnoseProvider diag, List<DiagnoseRequest> diagRequest, ref int shorten)
        {
            base.AddDiagnoseRequests(diag, diagRequest, ref shorten);

            diagnoseId = diagRequest.Count;
            for (int i = 0; i < myModToUse.Links.Length; i++)
            {
                var linkObj = myModToUse.Links[i];
                if ((linkObj != null) && linkObj.Enabled && (linkObj.Direction == LinkDirection.DataIn))
                {
                    DiagnoseRequest req = new DiagnoseRequest();
                    // Only Ethernet links get a status request. An enabled DataIn link on another
                    // interface is skipped, and DiagnoseResponse skips it the same way.
                    if (linkObj.Server.InterfaceType == PcInterfaceType.Ethernet)
                    {
                        req.RequestType = DiagnoseRequestType.DataWord;
                        req.Id = (int)linkObj.Device.IoId;
                        req.Offset = 578;
                        req.Size = 2;
                        diagRequest.Add(req);
                    }
                }
            }
            // With nothing added there is no slot to read back.
            if (diagRequest.Count == diagnoseId)
                diagnoseId = -1;  //don't use diagnose info
        }

        public override void DiagnoseResponse(string networkId, int diagId, object[] data)
        {
            base.DiagnoseResponse(networkId, diagId, data);
            if (diagId != myDiagId)
                return;
            if (diagnoseId < 0)   //no status request in request list
                return;
            bool hasChanged = false;
            int idx = diagnoseId;
            // Uses the same link filter as AddDiagnoseRequests, so the n-th matching link reads
            // data[diagnoseId + n]; the data.Length check stops reading once responses run out.
            // Example: links [Ethernet DataIn, null, Ethernet DataIn] with diagnoseId 3 read
            // data[3] into slot 0 and data[4] into slot 2.
            for (int i = 0; i < myModToUse.Links.Length; i++)
            {
                var linkObj = myModToUse.Links[i];
                if ((linkObj != null) && linkObj.Enabled && (linkObj.Direction == LinkDirection.DataIn) &&
                    (linkObj.Server.InterfaceType == PcInterfaceType.Ethernet) && (data.Length > idx))
                {
                    byte[] dat = data[idx++] as byte[];
                    if (dat != null)
                    {
                        // Only the first byte of each response is used, and it is compared with
                        // the link's slot, which is indexed by link position rather than response
                        // position.
                        int diag = dat[0];
                        if (deviceStates[i] != diag)
                        {
                            deviceStates[i] = diag;
                            hasChanged = true;
                            WagoEthernetModule ethMod = myModToUse as WagoEthernetModule;
                            if (ethMod != null)
                                ethMod.ReadStatusFlags(diag);
                        }
                    }
                }
            }
            // The property grid is reformatted once, after all links, if any status changed.
            if (hasChanged)
                FormatPropGrid();
        }

        protected override void AddOpcItem(MapAddress item, LinkDirection dir, bool tryVer)
        {
            base.AddOpcItem(item, dir, tryVer);
            // In eco mode the item name gets a .Real suffix; Type is set to 2 for every item after
            // the base has filled it in.
            if ((myModToUse as WagoBaseModule).IsEcoMode())
                item.ItemName += ".Real";
            item.Type = 2;
        }

        /// <summary>
        /// Pushes the module of the focused signal back to Master. A focused group row is replaced
        /// by its first child, and int.MinValue counts as no row. The lock is held during the
        /// Master call, so Update, Refresh and this method return at once if reached meanwhile.
        /// </summary>
        private void UpdateProperty(GridView view)
        {
            if (configLocked)
                return;

            if (view == null || Parent == null)
                return;

            int idx = view.FocusedRowHandle;
            if (view.IsGroupRow(idx))
                idx = view.GetChildRowHandle(idx, 0);
            if (idx != int.MinValue)
            {
                var signal = view.GetRow(idx) as WagoBaseSignal;
                if (signal != null)
                {
                    configLocked = true;
                    // With offset addressing, the group row's module index locates the terminal
                    // inside the coupler; if myModToUse is not a WagoCouplerModule or no terminal
                    // matches, nothing is selected.
                    if (signal.WagoModule.Module.IsOffsetAddressing)
                    {
                        int moduleIdx = MapSignalEthernetGrid.GetModuleIndex(signal.GroupRow);
                        WagoTerminalModule terminal = (myModToUse as WagoCouplerModule)?.GetTerminalModule(signal.WagoModule, moduleIdx);
                        if (terminal != null)
                        {
                            Master.Instance.ChangeWagoModule(terminal);
                        }
                    }
                    else
                    {
                        Master.Instance.SelectMapModule(signal.WagoModule);
                    }
                    configLocked = false;
                }
            }
            
        }

        /// <summary>
        /// Shared by both grids; the sender tells which view moved its focus.
        /// </summary>
        private void OnGridFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            UpdateProperty(sender as GridView);
        }

        #endregion public: overridden/new methods for handling update, view, ...

        /// <summary>
        /// Returns in design mode and does nothing otherwise; being virtual, derived controls can
        /// replace it.
        /// </summary>
        protected virtual void OnTabSelectionChanged(Crownwood.DotNetMagic.Controls.TabControl control, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
        {
            if (DesignMode)
                return;
        }
    }
}
