/*
 * Windows Forms editor for S7-family analog module configurations. It extends the shared analog
 * module control with connection tabs, a diagnostics tab and grid cell locking.
 * BeforeTabPagesClear picks, by module type, which connection control fills the Connection tab;
 * for the S7/S5 analyzer it picks a pair of controls. It creates those controls once and keeps the
 * tabs at positions 1 and 2. SetValues(config, module) loads the module into the connection
 * controls, while the parameterless SetValues and leaving a connection tab write edits back. Two
 * flags coordinate the event handlers: settingSingleControlConnection suppresses write-back while
 * values load, and settingConnections2 defers a digital grid rebind until that tab is shown.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

using DevExpress.XtraGrid.Views.Grid;

using qualelia.Client;
using qualelia.Utility;
using qualelia.Controls;
using qualelia.IoConfiguration;
using qualelia.View;

using Crownwood.DotNetMagic.Controls;

using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using System.Drawing;

namespace qualelia.Client.IoManager.S7Analyzer
{
    class S7AnalyzerModuleControl : IoAnalogConfigModuleControl
    {
        #region variables
        private System.ComponentModel.IContainer components;

        private Crownwood.DotNetMagic.Controls.TabPage diagPage;

        private Crownwood.DotNetMagic.Controls.TabPage tabConnection;
        private Crownwood.DotNetMagic.Controls.TabPage tabConnection2;

        /// <summary>
        /// Each connection control is created at most once, on first need, and reused when the
        /// module type changes; only the ones currently assigned to connectionControl and
        /// connectionControl2 are hosted in tabs.
        /// </summary>
        private S7ModuleControl_Connection tabConnection_s7 = null;
        private S7S5AnalyzerModuleControl_Connection tabConnection_single = null;
        private S7GenericTriggerModuleControl_Connection tabConnection_dataless = null;
        private S7AnalyzerModuleControl_Connection tabConnection_1 = null;
        private S7AnalyzerModuleControl_Connection tabConnection_2 = null;
        private S7Driver_Connection tabConnection_driver = null;

        /// <summary>
        /// connectionControl backs the first Connection tab. connectionControl2 is set only for
        /// moduleTypeS7S5Analyzer and backs the second tab.
        /// </summary>
        private S7ConnectionControlBase connectionControl;
        private S7ConnectionControlBase connectionControl2;

        private LinkLabel linkDiag;
        private StatusLinkControl tabStatus;
        /// <summary>
        /// True while SetValues(config, module) loads values. During that time
        /// OnTabsSelectionChanged returns early, OnLinkClicked does not rename, and OnCPChanged
        /// does not reinitialize the module.
        /// </summary>
        private bool settingSingleControlConnection = false;
        /// <summary>
        /// Set by OnLinkClicked after a connection rename; the next switch to the digital tab
        /// rebinds the grid and clears it.
        /// </summary>
        private bool settingConnections2 = false;

        #endregion

        public S7AnalyzerModuleControl()
        {
            //This call is required by the Windows.Forms Designer.
            InitializeComponent();

            tabConnection_s7 = null;
            tabConnection_single = null;
            tabConnection_dataless = null;
            tabConnection_1 = null;
            tabConnection_2 = null;
            tabConnection_driver = null;
            // Status control hosted by the Diagnostics tab page; the page itself is only created
            // in BeforeTabPagesClear when the module has diagnostics.
            tabStatus = new StatusLinkControl(false, false);
            tabStatus.Dock = DockStyle.Fill;
            linkDiag.Text = MultiLanguage.TranslateString("S7AnalyzerDiagnosticOverview");
            // The link area is reset to the translated text's length so the whole translation
            // stays clickable, whatever length the designer text had.
            linkDiag.LinkArea = new LinkArea(0, linkDiag.Text.Length);

            //fix for .net 4.5
            AutoScaleMode = AutoScaleMode.None;

            // Both handlers rely on OnCellShowingEditor: one blocks editing of locked cells, the
            // other redraws those same cells.
            grid.grd.ShowingEditor += new CancelEventHandler(grd_ShowingEditor);
            grid.grd.CustomDrawCell += new RowCellCustomDrawEventHandler(grd_CustomDrawCell);
        }


        //Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
                // A connection control without a parent is not in any tab page's control tree, so
                // it would not be disposed with it; it is disposed explicitly here.
                if (tabConnection_s7 != null && tabConnection_s7.Parent == null) tabConnection_s7.Dispose();
                if (tabConnection_single != null && tabConnection_single.Parent == null) tabConnection_single.Dispose();
                if (tabConnection_dataless != null && tabConnection_dataless.Parent == null) tabConnection_dataless.Dispose();
                if (tabConnection_1 != null && tabConnection_1.Parent == null) tabConnection_1.Dispose();
                if (tabConnection_2 != null && tabConnection_2.Parent == null) tabConnection_2.Dispose();
                if (tabConnection_driver != null && tabConnection_driver.Parent == null) tabConnection_driver.Dispose();

                // The second connection tab page is disposed here only when it is no longer in the
                // tab control; while it is inside, the tab control holds it.
                if (tabConnection2 != null && !tabControl.TabPages.Contains(tabConnection2)) tabConnection2.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.linkDiag = new System.Windows.Forms.LinkLabel();
            moduleBox.SuspendLayout();
            moduleBox.Controls.Add(this.linkDiag);
            moduleBox.Controls.SetChildIndex(this.indexLabel, 0);
            moduleBox.Controls.SetChildIndex(this.linkDiag, 0);
            moduleBox.Controls.SetChildIndex(this.nameBox, 0);
            moduleBox.Controls.SetChildIndex(this.commentBox, 0);
            this.tabControl.Controls.SetChildIndex(this.commentLabel, 0);
            // 
            // linkDiag
            // 
            this.linkDiag.AutoSize = true;
            this.linkDiag.Location = new System.Drawing.Point(172, 25);
            this.linkDiag.Name = "linkDiag";
            this.linkDiag.Size = new System.Drawing.Size(103, 13);
            this.linkDiag.TabIndex = 2;
            this.linkDiag.TabStop = true;
            this.linkDiag.Text = "Diagnostic overview";
            this.linkDiag.Click += new System.EventHandler(this.linkDiag_Click);
            // 
            // S7AnalyzerModuleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "S7AnalyzerModuleControl";
            moduleBox.ResumeLayout(false);
            moduleBox.PerformLayout();

        }
        #endregion

        /// <summary>
        /// After the base handling, chooses the connection control or controls for
        /// Module.ModuleType and then positions the Connection, second connection, Diagnostics and
        /// digital tabs.
        /// </summary>
        protected override void BeforeTabPagesClear(bool reset)
        {
            base.BeforeTabPagesClear(reset);
            // Each branch reuses an existing control of the needed type or creates it, then points
            // connectionControl at it. Only the S7/S5 analyzer branch also sets
            // connectionControl2; every other branch clears it.
            if (Module.ModuleType == ModuleType.moduleTypeS7Analyzer)
            {
                //create connection tab
                if (tabConnection_single == null)
                    tabConnection_single = new S7S5AnalyzerModuleControl_Connection();
                connectionControl = tabConnection_single;
                connectionControl2 = null;
            }
            else if (Module.ModuleType == ModuleType.moduleTypeS7GenericTrigger)
            {
                if (tabConnection_dataless == null)
                    tabConnection_dataless = new S7GenericTriggerModuleControl_Connection();
                connectionControl = tabConnection_dataless;
                connectionControl2 = null;
            }
            else if (Module.ModuleType == ModuleType.moduleTypeS7Driver)
            {
                if (tabConnection_driver == null)
                    tabConnection_driver = new S7Driver_Connection();
                connectionControl = tabConnection_driver;
                connectionControl2 = null;
            }
            else if (Module.ModuleType == ModuleType.moduleTypeS7S5Analyzer)
            {
                if (tabConnection_1 == null)
                {
                    tabConnection_1 = new S7AnalyzerModuleControl_Connection();
                    // Both S7/S5 connection controls share OnLinkClicked, which tells them apart
                    // by comparing the sender with connectionControl2.
                    tabConnection_1.Link += new EventHandler(OnLinkClicked);
                }
                connectionControl = tabConnection_1;
                if (tabConnection_2 == null)
                {
                    tabConnection_2 = new S7AnalyzerModuleControl_Connection();
                    tabConnection_2.Link += new EventHandler(OnLinkClicked);
                }
                connectionControl2 = tabConnection_2;
            }
            else
            {
                if (tabConnection_s7 == null)
                {
                    tabConnection_s7 = new S7ModuleControl_Connection();
                    // A CPU change on the generic S7 connection runs OnCPChanged, which can
                    // reinitialize the module.
                    tabConnection_s7.CPChanged += new EventHandler(OnCPChanged);
                }
                connectionControl = tabConnection_s7;
                connectionControl2 = null;
            }

            if (connectionControl != null)
            {
                // The Connection tab is kept at index 1. If it exists at another position or was
                // removed, it is taken out and reinserted at 1; its hosted control is then swapped
                // to the current connection control.
                if (tabConnection == null)
                {
                    tabConnection = new Crownwood.DotNetMagic.Controls.TabPage(MultiLanguage.TranslateString("Connection"), connectionControl as Control, tabControl.ImageList, 89);
                    tabControl.TabPages.Insert(1, tabConnection);
                }
                else if (tabControl.TabPages.IndexOf(tabConnection) != 1)
                {
                    if (tabControl.TabPages.Contains(tabConnection))
                        tabControl.TabPages.Remove(tabConnection);
                    tabControl.TabPages.Insert(1, tabConnection);
                }
                tabConnection.Control = connectionControl as Control;
            }
            else if (tabConnection != null && tabControl.TabPages.Contains(tabConnection))
            {
                tabControl.TabPages.Remove(tabConnection);
            }

            //add or delete extra connection tab
            if (connectionControl2 != null)
            {
                // The second connection tab sits at index 2, right after the first. For
                // single-connection types it is removed from the tab control but the page object
                // is kept for reuse.
                if (tabConnection2 == null)
                {
                    tabConnection2 = new Crownwood.DotNetMagic.Controls.TabPage(MultiLanguage.TranslateString("Connection") + " 1", connectionControl2 as Control, tabControl.ImageList, 89);
                    tabControl.TabPages.Insert(2, tabConnection2);
                }
                else if (tabControl.TabPages.IndexOf(tabConnection2) != 2)
                {
                    if (tabControl.TabPages.Contains(tabConnection2))
                        tabControl.TabPages.Remove(tabConnection2);
                    tabControl.TabPages.Insert(2, tabConnection2);
                }
                tabConnection2.Control = connectionControl2 as Control;
            }
            else if (tabConnection2 != null && tabControl.TabPages.Contains(tabConnection2))
            {
                tabControl.TabPages.Remove(tabConnection2);
            }

            // The Diagnostics page is appended at the end when Module.HasDiagnostics is true for
            // the current managerMode and removed otherwise; the page object is created once and
            // re-added as needed.
            if (!Module.HasDiagnostics(managerMode))
            {
                if (diagPage != null && tabControl.TabPages.Contains(diagPage))
                    tabControl.TabPages.Remove(diagPage);
            }
            else if (diagPage == null)
            {
                diagPage = new Crownwood.DotNetMagic.Controls.TabPage(MultiLanguage.TranslateString("Diagnostics"), tabStatus, tabControl.ImageList, 56);
                tabControl.TabPages.Add(diagPage);
            }
            else if (!tabControl.TabPages.Contains(diagPage))
            {
                tabControl.TabPages.Add(diagPage);
            }

            // If both tabs are present (index above 0) and analog comes after digital, digital is
            // moved to analog's old index. Example: digital at 3 and analog at 4; removing digital
            // shifts analog to 3, and reinserting at 4 gives analog 3, digital 4.
            int analogIndex = tabControl.TabPages.IndexOf(tabAnalog);
            int digitalIndex = tabControl.TabPages.IndexOf(tabDigital);
            if (analogIndex > 0 && digitalIndex > 0 && analogIndex > digitalIndex)
            {
                if (tabControl.TabPages.Contains(tabDigital))
                    tabControl.TabPages.Remove(tabDigital);
                tabControl.TabPages.Insert(analogIndex, tabDigital);
            }

            // For the S7/S5 analyzer the two tab titles come from the module's ConnectionName
            // entries 0 and 1. All other types reset the first tab to the translated default
            // title.
            if (Module.ModuleType == ModuleType.moduleTypeS7S5Analyzer)
            {
                IOConfigurationAnalogS5 moduleS5 = (Module as IOConfigurationAnalogS5);
                if (tabConnection.Title != moduleS5.ConnectionName[0])
                    tabConnection.Title = moduleS5.ConnectionName[0];
                if (tabConnection2.Title != moduleS5.ConnectionName[1])
                    tabConnection2.Title = moduleS5.ConnectionName[1];
            }
            else
            {
                tabConnection.Title = MultiLanguage.TranslateString("Connection");
            }
        }

        protected override void OnPropertyValueChangedWhenOK(object s, PropertyValueChangedEventArgs e)
        {
            base.OnPropertyValueChangedWhenOK(s, e);
            // A CPU name change can alter which connection fields are enabled, so both controls
            // re-check against ioConfig and the status tab reloads the module.
            if (e.ChangedItem.PropertyDescriptor.Name == "CPUName")
            {
                if (connectionControl != null) connectionControl.CheckEnabled(ioConfig);
                if (connectionControl2 != null) connectionControl2.CheckEnabled(ioConfig);
                tabStatus.UpdateModule(Module, managerMode);
            }
        }

        protected override void UpdateControlsReadonly()
        {
            base.UpdateControlsReadonly();
            // Connection controls follow the module's read-only state alongside the base controls.
            if (connectionControl != null) connectionControl.SetReadOnly(Module.IsReadOnly);
            if (connectionControl2 != null) connectionControl2.SetReadOnly(Module.IsReadOnly);
        }

        /// <summary>
        /// Loads config and module into the base control, then into each connection control with
        /// its connection index (0 for the first, 1 for the second). It then refreshes the CPU
        /// type, the name box and the diagnostics status.
        /// </summary>
        public override void SetValues(object config, object module)
        {
            // The flag stays set through base.SetValues as well, so tab-selection, link and CPU
            // events raised during the load skip their write-back.
            settingSingleControlConnection = true;
            base.SetValues(config, module);
            IOConfigurationAnalogYMulti mod = Module as IOConfigurationAnalogYMulti;
            connectionControl.SetValues(mod, 0);
            if (connectionControl2 != null)
                connectionControl2.SetValues(mod, 1);
            settingSingleControlConnection = false;
            cpuType_global = mod.CPUType;
            // The name box is hidden for S7_PACPU CPUs; UpdateConfigComment also marks that CPU
            // type with a .TIA suffix.
            nameBox.Visible = !(cpuType_global == S7CPUType.S7_PACPU);
            tabStatus.UpdateModule(Module, managerMode);
        }

        public override void SetValues() //from control into config
        {
            // Connection controls write into the configuration before the base class stores its
            // own controls.
            if (connectionControl != null)
                connectionControl.SetValues();
            if (connectionControl2 != null)
                connectionControl2.SetValues();
            base.SetValues();
        }

        public override void GetDiagnoseInfo(IDiagnoseProvider dp)
        {
            Init_Ribbon(dp);
        }

        public override void FillRequests(string name, int channelIndex, object[] typesValues)
        {
            // Diagnostic requests reach the status control only while the Diagnostics page is the
            // selected tab.
            if (diagPage.Selected)
                tabStatus.FillRequests(name, channelIndex, typesValues);
        }

        protected void Gen_InitRibbon()
        {
            // Fetches a diagnose provider from the program-wide provider, passing false, and hands
            // it to Init_Ribbon.
            IDiagnoseProvider dp = Client.Program.provider.GetDiagnoseProvider(false);
            Init_Ribbon(dp);
        }

        protected void Init_Ribbon(IDiagnoseProvider dp)
        {
            // Nothing happens without a provider or module, or when Module.CheckNets() returns
            // true. With the Diagnostics tab selected the status control updates from the
            // provider; otherwise the provider's pending requests are cleared. Exceptions from
            // either path are caught and ignored.
            if (dp != null && Module != null && !Module.CheckNets())
            {
                try
                {

                    if (diagPage.Selected)
                    {
                        tabStatus.UpdateDiagnoseInfo(dp);
                    }
                    else
                    {
                        dp.ClearRequests();
                    }
                }
                catch (Exception)
                {
                }

            }
        }

        protected override void UpdateConfigComment(IoConfigurationComment com, IoManagerMode mode, bool run)
        {
            base.UpdateConfigComment(com, mode, run);
            // Module is cast directly to IOConfigurationAnalogS7 here, so this override assumes an
            // S7 analog module; PACPU modules get ".TIA" appended to the comment text.
            if (((IOConfigurationAnalogS7)Module).CPUType == S7CPUType.S7_PACPU)
                com.Text += ".TIA";
        }

        protected override void OnTabsSelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldTab, Crownwood.DotNetMagic.Controls.TabPage newTab)
        {
            // The whole handler is skipped without a module or while SetValues(config, module) is
            // loading, including the diagnostics refresh and the base call.
            if (Module == null) return;
            if (settingSingleControlConnection)
                return;
            if (newTab != null)
            {
                Gen_InitRibbon(); //diagnose
            }
            // Leaving a connection tab saves only that tab's control; the other control only
            // re-checks its enabled state against ioConfig.
            if (oldTab == tabConnection)
            {
                // connection tab
                IOConfigurationAnalogYMulti multi = (IOConfigurationAnalogYMulti)Module;
                if (connectionControl != null)
                    connectionControl.SetValues();
                if (connectionControl2 != null)
                    connectionControl2.CheckEnabled(ioConfig);
                bool dc = multi.DefineControl;
                // commentBox follows DefineControl. If DefineControl differs from
                // definedControl_global, a configuration change is raised, and the property grid
                // is refreshed to show the written-back values.
                commentBox.Visible = dc;
                if (dc != definedControl_global)
                    OnConfigurationChanged();
                propertyGrid.Refresh();
            }
            else if(oldTab == tabConnection2)
            {
                // connection tab 2
                IOConfigurationAnalogYMulti multi = (IOConfigurationAnalogYMulti)Module;
                if(connectionControl2 != null)
                    connectionControl2.SetValues();
                if(connectionControl != null)
                    connectionControl.CheckEnabled(ioConfig);
                bool dc = multi.DefineControl;
                commentBox.Visible = dc;
                if(dc != definedControl_global)
                    OnConfigurationChanged();
                propertyGrid.Refresh();
            }

            // After a connection rename, the digital grid's data source is rebuilt the first time
            // that tab is entered, and the flag is cleared so it happens only once.
            if (newTab == tabDigital && settingConnections2)
            {
                grid.ChangeDataSource();
                settingConnections2 = false;
            }

            base.OnTabsSelectionChanged(sender, oldTab, newTab);
        }

        protected override int MeasurementListColumn(GridView view)
        {
            // Returns 4 only for S5 analyzer modules and only for the main grid view; every other
            // case gives 0.
            if (Module is IOConfigurationAnalogS5)
            {
                if (view != grid.grd) return 0;
                return 4;
            }
            return 0;
        }

        void grd_ShowingEditor(object sender, CancelEventArgs e)
        {
            GridView view = sender as GridView;
            // Cancels editing of any cell that OnCellShowingEditor reports as locked.
            e.Cancel = OnCellShowingEditor(view, view.FocusedRowHandle, view.FocusedColumn);
        }

        void grd_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            // Locked operand-name cells show the static m_symbolReadOnly entry for the row,
            // indexed by row handle and drawn in black.
            if (OnCellShowingEditor(view, e.RowHandle, e.Column))
            {
                if (e.Column.FieldName == "S7OperandName")
                {
                    e.DisplayText = IOConfigurationAnalogS5.m_symbolReadOnly[e.RowHandle];
                    e.Appearance.ForeColor = Color.Black;
                }
            }
        }

        bool OnCellShowingEditor(GridView view, int rowHandle, GridColumn col)
        {
            // Returns true, meaning locked, for S7Symbol and S7OperandName cells in Online mode
            // whose row handle is below ST7DBNumber. For example, with ST7DBNumber 5, rows 0 to 4
            // are locked. Modules that are not IOConfigurationAnalogYMulti, null columns and other
            // modes never lock.
            IOConfigurationAnalogYMulti mod = Module as IOConfigurationAnalogYMulti;
            if (mod == null) return false;

            if (col != null)
            {
                if (col.FieldName == "S7Symbol" || col.FieldName == "S7OperandName") //symbol or address
                {
                    if (managerMode == IoManagerMode.Online)
                    {
                        return rowHandle < mod.ST7DBNumber; //hide the first bunch of rows
                    }
                }
            }
            return false;
        }

        #region event handlers

        void linkDiag_Click(object sender, EventArgs args)
        {
            // Navigates to the module type of the destination of the module's first link.
            Client.Program.provider.GoToModuleType(Module.Links[0].Destination.Type);
        }

        void OnLinkClicked(object sender, EventArgs args)
        {
            S7AnalyzerModuleControl_Connection c = sender as S7AnalyzerModuleControl_Connection;
            
            // The sender is matched by reference: connectionControl2 maps to the second tab and
            // index 1, anything else to the first tab and index 0.
            Crownwood.DotNetMagic.Controls.TabPage mb = (c == connectionControl2) ? tabConnection2 : tabConnection;
            IOConfigurationAnalogS5 mod = Module as IOConfigurationAnalogS5;
            if (mod != null && !settingSingleControlConnection)
            {
                // ChangeName receives the current tab title as the old name before mb.Title is
                // overwritten below, so this order matters. The rename is skipped for non-S5
                // modules and during loading, but the title is still updated.
                mod.ChangeName((c == connectionControl2)?1:0, mb.Title, c.Connection);
                settingConnections2 = true;
            }
            mb.Title = c.Connection;
        }

        void OnCPChanged(object sender, EventArgs args)
        {
            IOConfigurationAnalogYMulti mod = Module as IOConfigurationAnalogYMulti;
            if (mod == null) return;
            // The CPU type and name-box visibility are refreshed on every call. The module is
            // reinitialized and a configuration change is raised only outside SetValues(config,
            // module), so loading does not reset the module being loaded.
            cpuType_global = mod.CPUType;
            nameBox.Visible = !(cpuType_global == S7CPUType.S7_PACPU);
            if (!settingSingleControlConnection)
            {
                mod.Init();
                OnConfigurationChanged();
            }
        }
        #endregion
    
    }
}
