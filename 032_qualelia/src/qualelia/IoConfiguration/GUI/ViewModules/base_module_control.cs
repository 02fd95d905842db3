/*
 * Shows one module of the IO configuration in a tab control: a General tab with a property grid,
 * an optional picture or HTML documentation browser, and two grid tabs that are added or removed
 * depending on whether the module has analog or digital IOs of the current type.
 * activeObjectChanged is the entry point: it caches the module in io_List, binds it to the
 * property grid, subscribes to its Changed event, rebuilds the tabs through UpdateControl and
 * restores the tab last selected by any instance from static fields that IoListChanged saved.
 * Property edits come back through propGrid_PropertyValueChanged, which refreshes grids, tab set,
 * checks and diagnose requests according to the edited property. Diagnose data flows from a
 * provider into a DiagnoseCollector and then into the grid on the selected tab, and copy and paste
 * act on whichever grid tab is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using cytaRio.Shared.Gui.Controls;
using System.Drawing;
using qualelia;
using qualelia.IoConfiguration;

using cytaRio.Shared;
using qualelia.MainWindow.Actions;
using qualelia.Memory;
using qualelia.Processing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;

using qualelia.Gui.Controls; 
using System.Runtime.InteropServices;
using qualelia.IoConfiguration.Communication;
using System.ComponentModel;
using qualelia.Expressions.UI;
using qualelia.IoConfiguration.Expressions;
using qualelia.IoConfiguration.Expressions.UI;
using qualelia.IoConfiguration.Driver;
using qualelia.IoConfiguration.Driver.UI;
using qualelia.Gui.TreeView;
using qualelia.IoConfiguration.VirtualSignalSpace;
using qualelia.IoConfiguration.ModuleDescriptions;
using System.Xml.Serialization;

namespace qualelia.IoConfiguration.GUI.ViewModules
{
	partial class base_module_control: UserControl, qualelia.Diagnose.IDiagnoseReceiver, IModuleView,
        cytaRio.Shared.ICopyPasteHandler, IBaseModuleControl
	{
		private System.ComponentModel.Container components = null;        

        // Clean up any resources being used.
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (monitorGrid != null)
                    monitorGrid.Dispose();
                if (designGrid != null)
                    designGrid.Dispose();

                // The extra tab pages are disposed here only when their Parent is null, that is
                // when UpdateControl has taken them out of tabControl1; pages still attached are
                // not disposed by this code.
                if (tabPageMonitor != null && tabPageMonitor.Parent == null)
                    tabPageMonitor.Dispose();
                if (tabPageDesign != null && tabPageDesign.Parent == null)
                    tabPageDesign.Dispose();

                // Unsubscribes from the module's Changed event; activeObjectChanged subscribes
                // with the same handler method, and a new delegate over the same target and method
                // is enough for removal.
                if (io_List != null && io_List.Links.Length > 1)
                {
                    io_List.Changed -= new IoChangedEventHandler(io_List_Changed);
                }

                if (updateDiagnoseTimer != null)
                    updateDiagnoseTimer.Dispose();

                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Member Variables


        protected Crownwood.DotNetMagic.Controls.TabControl tabControl1;
        protected cytaRio.Shared.Gui.Controls.TabPageEx modTab;
        protected PropertyGrid propGrid;
        protected PictureBox pictureBox1;

        /// <summary>
        /// Null until activeObjectChanged runs for the first time; most methods below dereference
        /// it without a check and therefore need a module to be shown first.
        /// </summary>
        protected Module io_List;         // Here cached the module
        protected IoList io_ML;           // Here cached, the IO_List infront
        protected Crownwood.DotNetMagic.Controls.TabPage tabPageDesign;
        protected Crownwood.DotNetMagic.Controls.TabPage tabPageMonitor;
        protected ViewGrid designGrid;
        protected ViewGrid monitorGrid;
        /// <summary>
        /// IO type of the last selected ModuleLink; it filters which links and IOs the grids,
        /// diagnose requests and ModuleNr reassignment work on. Starts as IO_Analog.
        /// </summary>
        protected IoList.IO_Type designType;
        /// <summary>
        /// Handle returned by the diagnose provider for this control's requests; incoming diagnose
        /// data with any other handle is ignored.
        /// </summary>
        protected int mDiagnoseHandle;
        protected DiagnoseCollector diagnoseCollector;

        private System.Windows.Forms.Timer updateDiagnoseTimer;
        protected bool doConfigDiagnose;
        /// <summary>
        /// Static, so the tab index and title saved by IoListChanged are shared by every instance
        /// and let the next module shown reopen the same tab.
        /// </summary>
        protected static int s_TabIndex;
        protected static string s_TabTitle;

        #endregion

        public base_module_control()
        {

            designType = IoList.IO_Type.IO_Analog;
            // -1 marks that no diagnose requests have been registered yet.
            mDiagnoseHandle = -1;

            // Must run before anything below, which touches tabControl1, modTab and propGrid
            // created there.
            InitializeComponent();


            diagnoseCollector = new DiagnoseCollector();

            cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl1);

            tabControl1.ImageList = SignalTreeImageList.List;
            modTab.ImageList = SignalTreeImageList.List;
			modTab.Title = GlobalStrings.Get("General");

            propGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propGrid_PropertyValueChanged);
            propGrid.PropertySort = PropertySort.Categorized;
            propGrid.CategoryForeColor = System.Drawing.Color.Black;

			propGrid.UseCompatibleTextRendering = true;

			// Sets the height of the property grid's description pane to 150 pixels through
			// reflection.
			SetSplitterPosition(150);
			
            // The Analog and Digital tab pages are built here but not added to tabControl1;
            // UpdateControl adds or removes them per module.
            tabPageMonitor = new Crownwood.DotNetMagic.Controls.TabPage();
            tabPageMonitor.Title = GlobalStrings.Get("Analog");
            tabPageMonitor.ImageIndex = 0;
            // CreateViewGrid is virtual and called from the constructor, so an override runs
            // before the derived class's constructor body and must not rely on fields set there.
            monitorGrid = CreateViewGrid(false);
            monitorGrid.Dock = DockStyle.Fill;
            tabPageMonitor.Controls.Add(monitorGrid);
            monitorGrid.DataChanged += new EventHandler<DataChangedEventArgs>(TabNode_ArgumentTypeChanged);

            tabPageDesign = new Crownwood.DotNetMagic.Controls.TabPage();
            tabPageDesign.Title = GlobalStrings.Get("Digital");
            tabPageDesign.ImageIndex = 1;
            designGrid = CreateViewGrid(true);
            designGrid.Dock = DockStyle.Fill;
            tabPageDesign.Controls.Add(designGrid);
            designGrid.DataChanged += new EventHandler<DataChangedEventArgs>(TabNode_DigitalArgumentTypeChanged);


        }

        /// <summary>
        /// Factory hook for the two grids; isDigital is false for the Analog tab grid and true for
        /// the Digital tab grid.
        /// </summary>
        protected virtual ViewGrid CreateViewGrid(bool isDigital)
        {
            return new ViewGrid();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ReorientPictureBox();
            ReorientWebBrowserControl();
        }

        protected void HidePictureBox()
        {
            pictureBox1.Visible = false;
        }

        /// <summary>
        /// Centres the picture in the space right of the property grid, at least 3 pixels from it.
        /// Example: tab width 600, grid right edge 300, picture width 200 gives Left = 300 + (600 -
        /// 300 - 200) / 2 = 350; a 350 wide picture gives -25, so the minimum of 3 puts it at 303.
        /// </summary>
        protected void ReorientPictureBox()
        {
            if (pictureBox1.Image != null)
                pictureBox1.Left = propGrid.Right + Math.Max(3, (modTab.Width - propGrid.Right - pictureBox1.Width)/2);
        }

		/// <summary>
		/// Sizes the browser to 90 % of the space right of the property grid, as tall as the grid,
		/// and centres it in that space. Example: tab width 600, grid right 300 gives margins 300,
		/// width 270 and Left = 300 + max(3, 15) = 315.
		/// </summary>
		protected void ReorientWebBrowserControl()
		{
			if (m_webBrowser != null)
			{
				int allmargins = modTab.Width - propGrid.Right;
				int newWidth = allmargins * 9 / 10;
				int newHeight = propGrid.Height;
				m_webBrowser.Width = newWidth;
				m_webBrowser.Height = newHeight;
				
				m_webBrowser.Top = propGrid.Top;
				m_webBrowser.Left = propGrid.Right + Math.Max(3, (allmargins - m_webBrowser.Width)/2);
			}
		}

		protected System.Windows.Forms.WebBrowser m_webBrowser;

		protected void SetWebBrowserControl()
		{
			// The browser is recreated for each module shown, and modules with empty
			// Documentation get no browser at all.
			if (m_webBrowser != null)
			{
				modTab.Controls.Remove(m_webBrowser);
				m_webBrowser.Dispose();
				m_webBrowser = null;
			}
			// The browser shows the module's Documentation as HTML text; the picture box is hidden
			// whenever a browser is shown.
			string val = io_List.Documentation;
            if (string.IsNullOrEmpty(val))
				return;
			m_webBrowser = new System.Windows.Forms.WebBrowser();
			m_webBrowser.TabStop = false;
			m_webBrowser.AllowWebBrowserDrop = false;
			m_webBrowser.IsWebBrowserContextMenuEnabled = false;
			m_webBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(UpdateWebBrowser);
			m_webBrowser.DocumentText = val;
			modTab.Controls.Add(m_webBrowser);
            HidePictureBox();
			ReorientWebBrowserControl();
		}

		/// <summary>
		/// Runs once per browser: after the first document load it matches the background to the
		/// tab and sets the body font to the tab's font family at 11 pt, then unsubscribes itself.
		/// </summary>
		void UpdateWebBrowser(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			m_webBrowser.Document.BackColor = modTab.BackColor;
			if (m_webBrowser.Document.Body != null)
				m_webBrowser.Document.Body.Style = "font-family: " + modTab.Font.FontFamily.Name + ";font-size: "+ 11 +"pt";
			m_webBrowser.DocumentCompleted -= UpdateWebBrowser;
		}

        protected virtual void UpdateAdditionalControls()
        {}

        /// <summary>
        /// Reapplies the localized titles of the three fixed tabs; it is called on load so the
        /// titles follow the current language.
        /// </summary>
        protected virtual void RetranslateUi()
        {
            modTab.Title = GlobalStrings.Get("General");
            tabPageMonitor.Title = GlobalStrings.Get("Analog");
            tabPageDesign.Title = GlobalStrings.Get("Digital");
        }

        protected override void OnLoad(EventArgs e)
        {
            RetranslateUi();
			base.OnLoad(e);
			ReorientWebBrowserControl();
            ReorientPictureBox();
        }

		/// <summary>
		/// Rebuilds the tab set with the module's current config-lock state.
		/// </summary>
		internal virtual void UpdateControl()
		{
            bool designLocked = io_List.IsConfigLocked();
            UpdateControl(designLocked);
        }
        
		/// <summary>
		/// Keeps the tab order General, Analog, Digital. Each grid tab is present only while the
		/// module has IOs of the needed kind for designType and the lock state, and is then
		/// refreshed with UpdateModel.
		/// </summary>
		protected virtual void UpdateControl(bool configLocked)
		{
			if (io_List.IsPlaceholder)
			{
				// Placeholder modules have no General tab. The tab is removed here and added back
				// for other modules.
				if (tabControl1.TabPages.Contains(modTab))
					tabControl1.TabPages.Remove(modTab);
			}
			else if (!tabControl1.TabPages.Contains(modTab))
				tabControl1.TabPages.Insert(0, modTab);
			// Analog goes to index 1 when at least two pages exist, otherwise it is appended.
			// Example: a placeholder without General and no other tabs gets Analog at index 0.
			if (io_List.GetNrIOs(designType, configLocked).Length != 0)
			{
				if (!tabControl1.TabPages.Contains(tabPageMonitor))
				{
					if (tabControl1.TabPages.Count > 1)
						tabControl1.TabPages.Insert(1, tabPageMonitor);
					else
						tabControl1.TabPages.Add(tabPageMonitor);
				}
				//else nothing to do
				monitorGrid.UpdateModel(io_List, true, configLocked, designType);
			}
			else
			{
				if (tabControl1.TabPages.Contains(tabPageMonitor)) {
					tabControl1.TabPages.Remove(tabPageMonitor);
				}
			}

			// Digital goes to index 2 when more than two pages exist, otherwise it is appended, so
			// with only General and Analog present it lands at index 2 by appending.
			if (io_List.GetNrDigitalIOs(designType, configLocked).Length != 0)
			{
				if (!tabControl1.TabPages.Contains(tabPageDesign))
				{
					if (tabControl1.TabPages.Count > 2)
						tabControl1.TabPages.Insert(2, tabPageDesign);
					else
						tabControl1.TabPages.Add(tabPageDesign);
				}
				//else do nothing
				designGrid.UpdateModel(io_List, false, configLocked, designType);
			}
			else
			{
				if (tabControl1.TabPages.Contains(tabPageDesign))
					tabControl1.TabPages.Remove(tabPageDesign);
			}
		}

        protected virtual void UpdateAdditionalIoTab()
        { }

		/// <summary>
		/// Reacts to an edit in the property grid by the edited property's name; names not listed
		/// in the switch cause no action here.
		/// </summary>
		protected virtual void propGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			Module current_mod = propGrid.SelectedObject as Module;

            IoConfigManager mtf = IoConfigManager.Instance;
            string name = e.ChangedItem.PropertyDescriptor.Name;

            switch (name)
            {
                case "Locked":
                    UpdateModuleControlProperties(current_mod);
                    UpdateModuleControlOverlay(current_mod);
                    UpdateIo();
                    UpdateAdditionalIoTab();
                    break;
                case "Enabled":
                    UpdateEnabledRecursive(current_mod);
                    UpdateModuleControlProperties(current_mod);
                    UpdateModuleControlOverlay(current_mod);
                    break;

                case "ModuleNr":
                    // ModuleNr changed: the module that had the old number, looked up in the
                    // cached list, gets the assignments of its designType links reset with false
                    // as last argument, and the edited module's links are then reset with true.
                    // The old value must be an int, or the cast throws.
                    Module oldMod = io_ML.ModuleByNr((int)e.OldValue);
                    if (oldMod != null)
                    {
                        for (int i = 0; i < oldMod.Links.Length; ++i)
                        {
                            if (oldMod.Links[i].Type == designType)
                            {
                                mtf.ResetIoAssignment(oldMod.Links[i], oldMod.Links[i].IOAssignment, null, false);
                            }
                        }
                    }
                    for (int i = 0; i < current_mod.Links.Length; ++i)
                    {
                        if (current_mod.Links[i].Type == designType)
                        {
                            mtf.ResetIoAssignment(current_mod.Links[i], current_mod.Links[i].IOAssignment, null, true);
                        }
                    }
                    ActionManager.DoChecks(current_mod);
                    // Only user-defined modules rebuild their diagnose requests after a number
                    // change.
                    if (current_mod.ModuleType == ModuleType.UserDefined)
                        ConfigureDiagnose();
                    break;
                case "Name":
                    UpdateName(current_mod);
                    break;
                case "PrependModuleName":
                    ActionManager.DoChecks(current_mod);
                    break;


                // Signal count changes on the analog side refresh the Analog tab grid, the
                // diagnose requests and the tab set, which may add or remove a grid tab.
                case "NrSignals":
                case "NrAnalogSignals":
                case "NrAnalogOutputSignals":
                case "NrDrives":
                    monitorGrid.UpdateIOs();
                    ConfigureDiagnose();
                    UpdateControl();
                    ActionManager.DoChecks(current_mod);
                    break;

                case "NrDigitalSignals":
                case "NrDigitalOutputSignals":
                case "NrConnectors":
                    designGrid.UpdateIOs();
                    ConfigureDiagnose();
                    UpdateControl();
                    ActionManager.DoChecks(current_mod);
                    break;
                case "SD16DataType":
                    monitorGrid.UpdateIOs();
                    break;
                // After refreshing both grids, the first visible row of each grid is expanded
                // again.
                case "DPM64Mode":
                    monitorGrid.UpdateIOs();
                    monitorGrid.gridView.SetRowExpanded(monitorGrid.gridView.GetVisibleRowHandle(0), true);
                    designGrid.UpdateIOs();
                    designGrid.gridView.SetRowExpanded(designGrid.gridView.GetVisibleRowHandle(0), true);
                    ConfigureDiagnose();
                    break;
                case "RangeMin":
                case "RangeMax":
                    monitorGrid.UpdateIOs();
                    break;
                case "SwapDigitals":
                    ConfigureDiagnose();
                    break;
                case "DigitalAccess":
                    UpdateIo();
                    UpdateEnabled();
                    ConfigureDiagnose();
                    break;
            }
        }

        /// <summary>
        /// Looks only at the analog submodule at index 0; when its assignment is a SubMultiSignal
        /// at a valid position, each SubModuleLink among its sublinks gets its module refreshed so
        /// the new Enabled state reaches them.
        /// </summary>
        protected void UpdateEnabledRecursive(Module current_mod)
        {
            IoList.IO_Type type = IoList.IO_Type.IO_Analog;
            ModuleLink subMod = current_mod.GetSubModule(type, 0);

            if (subMod != null)
            {
                if (subMod.IOAssignment is SubMultiSignal && SubModuleLink.ValidPosition(subMod.Location.Position))
                {
                    foreach (ModuleLink link in subMod.IOAssignment.SubLinks)
                    {
                        if (link is SubModuleLink)
                            UpdateModuleControlProperties(link.Mod);
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the module and reruns the checks only when the module name is prepended, since
        /// only then does a rename change the derived names.
        /// </summary>
        protected void UpdateName(Module current_mod)
        {
            UpdateModuleControlProperties(current_mod);
            if (current_mod.PrependModuleName)
                ActionManager.DoChecks(current_mod);
        }

        /// <summary>
        /// Reaches non-public members of PropertyGrid by name: it marks the description pane as
        /// user-sized, sets its size to the grid width by val, and forces a layout. If any member
        /// is not found it returns without effect.
        /// </summary>
        protected void SetSplitterPosition(int val)
        {
            System.Type ptype = typeof(PropertyGrid);
            System.Reflection.FieldInfo pi_dc = ptype.GetField("doccomment", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (pi_dc == null)
                return;
            object doccomment = pi_dc.GetValue(propGrid); //the magic DocComment class is here!
            System.Type type = doccomment.GetType();
            System.Reflection.FieldInfo fi_userSized = type.GetField("userSized", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (fi_userSized == null)
                return;
            fi_userSized.SetValue(doccomment, true);
            System.Reflection.PropertyInfo p = type.GetProperty("Size");
            if (p == null)
                return;
            var newsize = new Size(propGrid.Width, val);
            p.SetValue(doccomment, newsize, null);
            System.Reflection.MethodInfo mi = ptype.GetMethod("OnLayoutInternal", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (mi == null)
                return;
            mi.Invoke(propGrid, new object[] { true });

        }

        /// <summary>
        /// Moves the splitter between the name and value columns to val by calling the non-public
        /// MoveSplitterTo of the grid's inner view; it does nothing if a member lookup fails.
        /// </summary>
        protected void MoveSplitterTo(int val)
        {
            System.Reflection.FieldInfo fi_gridView = propGrid.GetType().GetField("gridView", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (fi_gridView == null)
                return;
            System.Windows.Forms.Control p = fi_gridView.GetValue(propGrid) as System.Windows.Forms.Control;
            if (p == null)
                return;
            System.Reflection.MethodInfo mi_split = p.GetType().GetMethod("MoveSplitterTo",System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (mi_split == null)
                return;
            mi_split.Invoke(p, new object[] { val });
        }

        /// <summary>
        /// remove 3D effect from the Options button
        /// </summary>
        protected void UpdateOptionsButton()
        {
            // Only the first child whose type name is PropertyGridView is handled; its Button
            // children get visual-style background colours and the search then stops.
            foreach (Control p in propGrid.Controls)
            {
                if (p.GetType().Name == "PropertyGridView")
                {
                    foreach(object o in p.Controls)
                    {
                        Button b = o as Button;
                        if (b != null)
                            b.UseVisualStyleBackColor = true;
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Refresh goes through IoConfigManager so other views of the module are updated too.
        /// </summary>
        protected virtual void UpdateModuleControlProperties(Module active)
        {
            IoConfigManager.Instance.RefreshModule(active);
        }
        protected virtual void UpdateModuleControlProperties(ModuleIoAssignment assignment)
        {
            IoConfigManager.Instance.RefreshIoAssignment(assignment, true);
        }

        // ************************* Methods of IDiagnoseReceiver interface ************************

        public virtual void PrepareDiagnoseRequests(IDiagnoseProvider provider)
        {
            // No requests are prepared while no module is shown or while the configuration is
            // locked.
            if (this.io_List == null)
                return;
            //As this needs expensive calculation, so
            //only do this if we are realy in configure mode!
            //ENABLED is not yet checked
            if (this.io_List.IsConfigLocked())
                return;

            try
            {
                // Default interval of 200 is passed by reference, so overrides of
                // VisualizeDiagnoseRequests may change it; with no requests the provider is
                // cleared instead. Any exception is caught and ignored, and mDiagnoseHandle then
                // keeps its previous value.
                int diagnoseInterval = 200;
                List<DiagnoseRequest> diagnoseRequests = new List<DiagnoseRequest>();
                VisualizeDiagnoseRequests(provider, diagnoseRequests,
                     ref diagnoseInterval/* this can remain untouched if no analog signal present*/);
                //now set the requests;
                if (diagnoseRequests.Count > 0)
                    mDiagnoseHandle = provider.SetRequests(diagnoseRequests.ToArray(), diagnoseInterval);
                else
                    provider.ClearRequests();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The base version collects requests for the module's IOs of designType through the shared
        /// collector with no filter, and leaves the interval unchanged.
        /// </summary>
        protected virtual void VisualizeDiagnoseRequests(IDiagnoseProvider provider, List<DiagnoseRequest> requests,
            ref int interval)
        {
            diagnoseCollector.Collect(io_List, designType, requests, (Func<ModuleIO, bool>)null);
        }

        public virtual void HandleDiagnoseData(string node, int handle, object[] data)
        {
            // Until SetRequests has assigned a handle, only data tagged -1 would match here.
            if (handle != mDiagnoseHandle)
                return; //not for me
            diagnoseCollector.Handle(data);
            
            // Skips the grid refresh while the control is being disposed, though the collector
            // still takes the data.
            if (!Disposing)
                UpdateDesignGridDiagnoseData();
        }

        /// <summary>
        /// Only the grid on the selected tab is refreshed; with General selected no grid is
        /// touched.
        /// </summary>
        protected virtual void UpdateDesignGridDiagnoseData()
        {
            if (tabControl1.SelectedTab == tabPageMonitor)
            {
                monitorGrid.UpdateDiagnoseData();
            }
            else if (tabControl1.SelectedTab == tabPageDesign)
            {
                designGrid.UpdateDiagnoseData();
            }
        }

        /// <summary>
        /// Clears the provider before preparing, so the new requests replace earlier ones; without
        /// a provider nothing happens.
        /// </summary>
        internal void ConfigureDiagnose()
        {
            IDiagnoseProvider provider = IoConfigManager.Instance.GetDiagnoseProvider(false);
            if (provider != null)
            {
                provider.ClearRequests();
                PrepareDiagnoseRequests(provider);
            }
        }

        /// <summary>
        /// Debounces diagnose rebuilds: the 250 ms timer is created once and enabled on each call,
        /// and since each tick disables it, calls made before a tick lead to one rebuild using the
        /// last do_it value.
        /// </summary>
        protected void RequestConfigDiagnose(bool do_it)
        {
            doConfigDiagnose = do_it;
            if (updateDiagnoseTimer == null)
            {
                updateDiagnoseTimer = new System.Windows.Forms.Timer();
                updateDiagnoseTimer.Interval = 250;
                updateDiagnoseTimer.Tick += new EventHandler(updateDiagnoseTimer_Tick);
            }
            updateDiagnoseTimer.Enabled = true;
        }

        protected virtual void updateDiagnoseTimer_Tick(object sender, EventArgs e)
        {
            // Disabling first makes the timer one-shot.
            updateDiagnoseTimer.Enabled = false;
            if (doConfigDiagnose)
                io_List?.OnConfigChanged();
            ConfigureDiagnose();
        }

        /// <summary>
        /// Forwards every assignment change to IoConfigManager; the grids are refreshed only when
        /// an assignment was added or removed, that is when one side is null.
        /// </summary>
        protected virtual void io_List_Changed(ModuleLink link, ModuleIoAssignment oldIos, ModuleIoAssignment newIos)
        {
            IoConfigManager.Instance.ResetIoAssignment(link, oldIos, newIos, true);
            if (oldIos == null || newIos == null)
            {
                if (monitorGrid != null)
                    monitorGrid.UpdateIOs();
                if (designGrid != null)
                    designGrid.UpdateIOs();
            }
        }

		/// <summary>
		/// Called when leaving the shown module: commits any open cell edit in both grids,
		/// unsubscribes from the module, saves the selected tab's index and title for
		/// RestoreTabIndex and stops a pending diagnose rebuild.
		/// </summary>
		public virtual void IoListChanged()
		{
			if (monitorGrid != null)
            {
                monitorGrid.gridView.CloseEditor();
                monitorGrid.gridView.UpdateCurrentRow();
            }
            if (designGrid != null)
            {
                designGrid.gridView.CloseEditor();
                designGrid.gridView.UpdateCurrentRow();
            }

            if (io_List.Links.Length > 1) 
			{
				io_List.Changed -= new IoChangedEventHandler(io_List_Changed);
			}
            s_TabIndex = tabControl1.SelectedIndex;
            s_TabTitle = tabControl1.SelectedTab == null ? null : tabControl1.SelectedTab.Title;
            if (updateDiagnoseTimer != null)
                updateDiagnoseTimer.Enabled = false;
        }

		/// <summary>
		/// active_list may be a ModuleLink or a Module; the shown module is taken from active_list
		/// if it is a Module, otherwise from active_module.
		/// </summary>
		public virtual void activeObjectChanged(object active_list, object 
			active_module)
		{
            bool sameModule = false;

            ModuleLink temp = active_list as ModuleLink;
            if (temp != null)
            {
                // When the selected link has a different IO type, sameModule is set true, which
                // forces the full rebuild below even if the module stays the same.
                if (designType != temp.Type)
                {  //type changed so make sure to reselect the group module
                    designType = temp.Type;
                    sameModule = true;
                }
                Module.SelectedIOType = this.designType;
            }
            // Stores the Shift key state in a static of Module at the moment of selection.
            Module.KeyboardShiftPressed = ((Control.ModifierKeys & Keys.Shift) == Keys.Shift);

            Module a_module = null;
            if (active_list is Module)
                a_module = (Module)active_list;
            else if (active_module is Module)
                a_module = (Module)active_module;
            UpdateModuleControlOverlay(a_module);
            // Short path for reselecting the same module with unchanged type: the grids, tabs and
            // browser are kept, and only the event subscription, group expansion, checks, tab
            // selection and IO rows are refreshed.
            if (sameModule == false && a_module == io_List)
            {
				if (io_List.GetNrIOs(this.designType) > 1)
                {
					io_List.Changed += new IoChangedEventHandler(io_List_Changed);
                    TreeView_SelectionChanged(active_list as ModuleLink);
                }
				propGrid.Refresh();

                if (io_List is ModuleIoCounter || io_List is ModuleWordCounter || designType == IoList.IO_Type.IO_Digital_Out)
				    ActionManager.DoChecks(io_List);

                RestoreTabIndex();
                UpdateAdditionalIoTab();
                if (a_module is ModuleWithLabel)
                    UpdateLabel();
                UpdateIo();
				return;
			}

            // Full path: caches the new module and its list, binds it to the property grid and
            // rebuilds label, browser, tab set and selection. The Changed event is subscribed only
            // when the module has more than one IO of designType.
            io_List = a_module;
            io_ML = io_List.IOList;

			// deal events of changing the configuration
			if (io_List.GetNrIOs(this.designType) > 1)
			{
				io_List.Changed += new IoChangedEventHandler(io_List_Changed);
			}

		 	propGrid.SelectedObject = io_List;
			propGrid.ExpandAllGridItems();
            UpdateOptionsButton();
            UpdateLabel();

            SetWebBrowserControl();

            // Counter modules and digital output selections get their checks run each time they
            // are shown.
            if (io_List is ModuleIoCounter || io_List is ModuleWordCounter || designType == IoList.IO_Type.IO_Digital_Out)
            {
                ActionManager.DoChecks(io_List);
            }

            UpdateControl();

            if (io_List.GetNrIOs(this.designType) > 1)
            {
                TreeView_SelectionChanged(active_list as ModuleLink);
            }

            // Runs after UpdateControl so the saved tab is looked up in the rebuilt tab set.
            RestoreTabIndex();
            UpdateAdditionalIoTab();
        }

		/// <summary>
		/// Shows the module's image in the picture box when it has one, placing it before making it
		/// visible, and hides the box otherwise.
		/// </summary>
		protected void UpdateLabel()
		{
			Image image = io_List.Image;
			if (image != null)
			{
				pictureBox1.Image = image;
				ReorientPictureBox();
				pictureBox1.Visible = true;
			}
			else
				pictureBox1.Visible = false;
		}


		/// <summary>
		/// Prefers the saved title over the saved index, since the tab set differs between modules.
		/// Example: title Digital with pages General, Digital selects index 1. If the title is not
		/// found, the old index is clamped: index 2 with two pages gives 1, and with no pages gives
		/// 0.
		/// </summary>
		protected void RestoreTabIndex()
		{
            if (s_TabTitle != null)
            {
                for (int n = 0; n < tabControl1.TabPages.Count; ++n)
                {
                    if (tabControl1.TabPages[n].Title == s_TabTitle)
                    {
                        s_TabIndex = n;
                        break;
                    }
                }
            }
            int index = Math.Max(0, Math.Min(s_TabIndex, tabControl1.TabPages.Count - 1));
			tabControl1.SelectedIndex = index;
		}

        /// <summary>
        /// Overlay priority is disabled, then invalid, then read-only, then none (0); a disabled
        /// and invalid module shows only the disabled overlay.
        /// </summary>
        protected void UpdateModuleControlOverlay(Module module)
        {
            modTab.ImageIndex = module.ImageIndex;
            if (!module.Enabled)
                modTab.OverlayIndex = SignalTreeImageList.OverlayDisabled;
            else if (!module.IsValid)
                modTab.OverlayIndex = SignalTreeImageList.OverlayInvalid;
            else if (module.IsReadOnly)
                modTab.OverlayIndex = SignalTreeImageList.OverlayLocked;
            else
                modTab.OverlayIndex = 0;
        }

        /// <summary>
        /// In both grids, collapses all groups, then walks rows from the first and expands the
        /// first group row whose first child IO belongs to the given link. BeginUpdate and
        /// EndUpdate are paired in finally so the grid leaves update mode even on an exception.
        /// </summary>
        protected void TreeView_SelectionChanged(ModuleLink active)
        {
            if (active == null)
                return;
            for (int n = 0; n < 2; ++n)
            {
                ViewGrid grid;
                if (n == 0)
                    grid = monitorGrid;
                else
                    grid = designGrid;

                grid.gridView.BeginUpdate();
                try
                {
                    grid.gridView.CollapseAllGroups();

                    grid.gridView.MoveFirst();
                    for (int i = 0; i < grid.gridView.RowCount; ++i )
                    {
                        int ind = grid.gridView.FocusedRowHandle;
                        if (grid.gridView.IsGroupRow(ind))
                        {
                            int h = grid.gridView.GetChildRowHandle(ind, 0);
                            ModuleIO io = grid.gridView.GetRow(h) as ModuleIO;
                            if (io != null && io.Link == active)
                            {
                                grid.gridView.SetRowExpanded(ind, true);
                                break;
                            }
                        }
                        grid.gridView.MoveNext();
                    }
                }
                finally
                {
                    grid.gridView.EndUpdate();
                }
            }
        }


        public virtual void UpdateIo()
        {
            if (monitorGrid != null)
                monitorGrid.UpdateIOs();
            if (designGrid != null)
                designGrid.UpdateIOs();
        }

		public virtual void UpdateEnabled()
		{
			if(monitorGrid != null)
				monitorGrid.UpdateEnabled();
			if(designGrid != null)
				designGrid.UpdateEnabled();
		}

        public void UpdateProperties()
        {
            propGrid.Refresh();
            UpdateControl();
            UpdateIo();
        }

        /// <summary>
        /// Names the node from the module type, the grid side and the output flag. Example: a
        /// UserDefined module, isMultiModule false and type IO_Digital_Out gives
        /// UserDefined.Digital.Out.
        /// </summary>
        protected virtual void AddExpression(PropertyNode node, IoList.IO_Type type, bool isMultiModule)
        {
            string prefixForNodeName = io_List.ModuleType.ToString() + (isMultiModule ? ".Analog" : ".Digital");
            if (type == IoList.IO_Type.IO_Digital_Out)
                prefixForNodeName += ".Out";
            node.Name = prefixForNodeName;
        }

        /// <summary>
        /// Returns SG when the block type of the selected grid's rows implements ISignalGridSignal,
        /// otherwise an empty string; the result is used as prefix of the column property names, as
        /// in SGComment1 or Comment1.
        /// </summary>
        protected string GetGroupOrNameName(bool isMultiModule)
        {
            System.Type currentRowSignalType;
            if (isMultiModule)
                currentRowSignalType = monitorGrid.GridViewBlockType();
            else
                currentRowSignalType = designGrid.GridViewBlockType();
            if (currentRowSignalType == null || !typeof(ISignalGridSignal).IsAssignableFrom(currentRowSignalType))
                return string.Empty;
            return "SG";
        }

        /// <summary>
        /// Fills a node of the Analog tab grid with the module's IO properties except those of the
        /// given type. Non-placeholder signal-type blocks also get Comment1 and Comment2 columns
        /// keyed on the prefixed Name, plus VisualMin and VisualMax when HaveVisualMinMax allows
        /// them.
        /// </summary>
        protected virtual void TabNode_ArgumentTypeChanged(object sender, DataChangedEventArgs e)
        {
            if (io_List == null)
                return;

            PropertyNode node = e.Node;
            AddExpression(node, e.Type, true);

            node.Populate(io_List.GetIoPropertiesExcept(e.Type));

            ViewGrid grid = sender as ViewGrid;

            if (!io_List.IsPlaceholder && grid.IsSignalTypeBlock)
            {
                string groupOrSignalName = GetGroupOrNameName(true);
                node.Populate(groupOrSignalName+"Name", 
                    new GridPropertyInfo(groupOrSignalName+"Comment1", "Comment1", GridEditType.Static, -0.2f),
                    new GridPropertyInfo(groupOrSignalName+"Comment2", "Comment2", GridEditType.Static, -0.2f));
                if (HaveVisualMinMax())
                    node.Populate(groupOrSignalName+"Comment2",
                        new GridPropertyInfo(groupOrSignalName + "VisualMin", "VisualMin", GridEditType.MinMax, -0.12f),
                        new GridPropertyInfo(groupOrSignalName + "VisualMax", "VisualMax", GridEditType.MinMax, -0.12f));
            }
        }

        /// <summary>
        /// Only the four RFNet module types listed have no VisualMin and VisualMax columns; every
        /// other type has them.
        /// </summary>
        protected virtual bool HaveVisualMinMax()
        {
            ModuleType modType = this.io_List.ModuleType;
            switch(modType)
            {
                case ModuleType.RFNetWCM:
                case ModuleType.RFNetWeighingModule:
                case ModuleType.RFNetLoadControl:
                case ModuleType.RFNetLoadControlExt:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Digital counterpart of TabNode_ArgumentTypeChanged, without VisualMin and VisualMax.
        /// When any property of the node is named EventParameters, the Limit, DeadBand and
        /// TimeWithUnit expression columns are added once and the loop stops.
        /// </summary>
        protected virtual void TabNode_DigitalArgumentTypeChanged(object sender, DataChangedEventArgs e)
        {
            if (io_List == null)
                return;

            PropertyNode node = e.Node;
            AddExpression(node, e.Type, false);

            node.Populate(io_List.GetPropertiesExcept(e.Type));

            string groupOrSignalName = GetGroupOrNameName(false);
            ViewGrid grid = sender as ViewGrid;
            if (!io_List.IsPlaceholder && grid.IsSignalTypeBlock)
            {
                node.Populate(groupOrSignalName + "Name",
                    new GridPropertyInfo(groupOrSignalName + "Comment1", "Comment1", GridEditType.Static, -0.2f),
                    new GridPropertyInfo(groupOrSignalName + "Comment2", "Comment2", GridEditType.Static, -0.2f));
            }
            foreach (GridPropertyInfo item in node.Properties)
                if (item.Name == "EventParameters") {
                    node.Populate(groupOrSignalName + "Name", 
                     new GridPropertyInfo(groupOrSignalName + "LimitExpressionInfo", "Limit", GridEditType.ExpressionInfo, -0.2f),
                     new GridPropertyInfo(groupOrSignalName + "DeadBandExpressionInfo", "DeadBand", GridEditType.ExpressionInfo, -0.2f),
                     new GridPropertyInfo(groupOrSignalName + "TimeExpressionInfo", "TimeWithUnit", GridEditType.ExpressionInfo, -0.2f));
                    return;
                  }
              
        }

        /// <summary>
        /// Copy is offered only while one of the two grid tabs is selected.
        /// </summary>
        public virtual bool CanCopy()
        {
            return tabPageMonitor != null && tabPageMonitor.Selected
                || tabPageDesign != null && tabPageDesign.Selected;
        }
        
        public virtual bool CanPaste()
        {
            // Read-only modules never accept a paste; otherwise a grid tab must be selected and
            // the clipboard must hold text. Any exception from the clipboard check yields false.
            if (io_List.IsReadOnly)
                return false;
            if (tabPageMonitor != null && tabPageMonitor.Selected 
                || tabPageDesign != null && tabPageDesign.Selected)
            {
                try
                {
                    return System.Windows.Forms.Clipboard.ContainsText();
                }
                catch (System.Exception)
                { }
            }
            return false;
        }
        
        public virtual void Copy()
        {
            if (tabPageMonitor != null && tabPageMonitor.Selected)
            {
                monitorGrid.Copy(false);
            }
            else if (tabPageDesign != null && tabPageDesign.Selected)
            {
                designGrid.Copy(false);
            }
        }
        
        public virtual void Paste()
        {
            if (tabPageMonitor != null && tabPageMonitor.Selected)
            {
                monitorGrid.Paste();
            }
            else if (tabPageDesign != null && tabPageDesign.Selected)
            {
                designGrid.Paste();
            }
        }

        public Module GetModuleIoList()
        {
            return io_List;
        }

        /// <summary>
        /// Does nothing without a module or for a locked one. Enabling a disabled module must first
        /// pass TryConfigChange, which gets a delegate that enables the module and one that
        /// disables it again; if it returns false the method returns without toggling.
        /// </summary>
        public virtual void ToggleEnabled()
        {
            Module mod = propGrid.SelectedObject as Module;
            if (mod == null || mod.Locked)
                return;
            if (!mod.Enabled && !IoConfigManager.Instance.TryConfigChange(
                    new Func<bool>(() => { mod.Enabled = true; return mod.Enabled; }),
                    new Action(() => mod.Enabled = false)))
                return;
            mod.Enabled = !mod.Enabled;

            // After the toggle the property grid, the module's other views and the tab overlay are
            // refreshed.
            propGrid.Refresh();
            UpdateModuleControlProperties(mod);
            UpdateModuleControlOverlay(mod);
        }

        /// <summary>
        /// Digital IOs map to the Digital tab grid, all others to the Analog tab grid; nothing is
        /// selected when that tab is not currently in the tab set.
        /// </summary>
        public virtual void SelectIo(ModuleIO io)
        {
            Crownwood.DotNetMagic.Controls.TabPage tab = io.Digital ? tabPageDesign : tabPageMonitor;
            if (tabControl1.TabPages.Contains(tab))
            {
                tabControl1.SelectedTab = tab;
                (io.Digital ? designGrid : monitorGrid).SelectRow(io);
            }
        }
    }
}
