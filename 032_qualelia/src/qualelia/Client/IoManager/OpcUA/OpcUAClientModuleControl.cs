/*
 * Edits OPC UA client, server and loggers modules. Depending on the module type, it adds
 * connection and diagnostics tabs and places OPC UA tags chosen in a browser window into the
 * analog and digital signal grids. The select-symbols link focuses the first unmapped row of each
 * grid and opens one shared OpcUABrowserForm. SetOpcUATags writes the chosen tags into free rows
 * and prompts before overwriting symbols or growing the signal count. DoExpert must run before the
 * browser opens, because it stores the module that GetBrowserForm hands to the form. The
 * nrsignalsChanged flags remember between calls whether placement should continue past a grid's
 * last row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using qualelia;
using qualelia.Client;
using qualelia.Client.IoManager;
using qualelia.Client.LicInfo;
using qualelia.IoConfiguration;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

using Crownwood.DotNetMagic.Controls;

using ControlPanel;

using Opc.Ua;

using TabPage = Crownwood.DotNetMagic.Controls.TabPage;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;

namespace qualelia.Client.IoManager.OpcUA
{
    internal class OpcUAClientModuleControl : ModuleControl, IOpcUAMappingSignalEditControl
    {
        private System.ComponentModel.IContainer components = null;

        private AddPanel addPanel;
        protected LinkLabel linkEditSymbols;

        protected OpcUAConnectionControl conPage;
        protected TabPage connectionPage;
        protected OpcUADiagnosticsControl diagPage;
        protected TabPage diagnosticsPage;

        /// <summary>
        /// Fixed at construction. It decides which tabs setControls creates, which module
        /// GetBrowserForm hands to the browser, and the browser's data type mode.
        /// </summary>
        protected ModuleType type;       
        /// <summary>
        /// Browser window, created lazily by GetBrowserForm and reused by later calls. It is
        /// cleared again in pds_Disposed and closeForm.
        /// </summary>
        private OpcUABrowserForm dlg;

        /// <summary>
        /// Set while SetOpcUATags moves grid focus, so that Signals_FocusedRowChanged ignores those
        /// moves and leaves the flags and the browser unchanged.
        /// </summary>
        protected bool updatingSignals;
      
        /// <summary>
        /// Index 0 is the analog grid and index 1 the digital grid. True means the next placement
        /// starts after the last row instead of on it. A flag is set when placement reaches the
        /// grid's end or the link click finds no unmapped row. It is cleared when the user moves
        /// focus in that grid or ExpandNrSignals grows it.
        /// </summary>
        protected bool[] nrsignalsChanged = new bool[2];

        /// <summary>
        /// True until the first DoExpert, and true again after any module rename.
        /// OpcUABrowserState.CheckReset uses it to decide whether the open browser is closed.
        /// </summary>
        private bool isNew = true;

        /// <summary>
        /// Stored by DoExpert for client and server types only. loggersModule is stored only for
        /// the loggers type.
        /// </summary>
        private OpcUAModuleItem opcUAModule;
        private OpcUALoggersModule loggersModule;

        public bool editingServer
        {
            get { return type == ModuleType.OpcUAServerModule; }
        }

        public bool editingLoggers
        {
            get { return controlType == ModuleControlType.Loggers; }
        }

        public OpcUAClientModuleControl(ModuleType type)
        {
            this.type = type;
            InitializeComponents();
            this.linkEditSymbols.Text = LanguageManager.GetString("SelectSymbols");
            // The link area covers the whole localized text, so any part of the label is
            // clickable.
            this.linkEditSymbols.LinkArea = new LinkArea(0, this.linkEditSymbols.Text.Length);

            setControls();

            dGridAnalog.grid.FocusedRowChanged += Signals_FocusedRowChanged;
            dGrid.grid.FocusedRowChanged += Signals_FocusedRowChanged;
            this.modTab.SelectedIndex = 0;

            this.modTab.SelectionChanged += new SelectTabHandler(EmModTab_SelectionChanged);

            modTab.AllowDrop = true;

            this.AutoScaleMode = AutoScaleMode.None;
            SetScaling(190);

            // Unsubscribed in Dispose. Each rename sets isNew, so the next DoExpert can reset the
            // browser.
            JadeClientHost.client.ModuleRenamed += new EventHandler(LordeRel_ModuleDescriptionLich_ModuleRenamed);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                JadeClientHost.client.ModuleRenamed -= new EventHandler(LordeRel_ModuleDescriptionLich_ModuleRenamed);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the add panel holding the select-symbols link on the properties tab. Layout is
        /// suspended on every affected container before the changes and resumed afterwards, so the
        /// controls are laid out once.
        /// </summary>
        private void InitializeComponents()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpcUAClientModuleControl));

            addPanel = new AddPanel();
            this.linkEditSymbols = new System.Windows.Forms.LinkLabel();
          
            this.modTab.SuspendLayout();
            this.pdaTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.moduleGrid)).BeginInit();
            this.dAnalogPage.SuspendLayout();
            this.dDigitalPage.SuspendLayout();
            this.addPanel.SuspendLayout();
            this.SuspendLayout();

            //EmModTab
            this.modTab.SelectionChanged += new SelectTabHandler(EmModTab_SelectionChanged);

            //PdaModuleControl
            this.modTab.Controls.SetChildIndex(this.pdaTabPage, 0);
            // Each SetChildIndex(…, 0) moves its control to the front of the z-order. The
            // resulting order, front to back, is addPanel, moduleGrid, propGrid.
            this.pdaTabPage.Controls.Add(this.addPanel);
            this.pdaTabPage.Controls.SetChildIndex(this.propGrid, 0);
            this.pdaTabPage.Controls.SetChildIndex(this.moduleGrid, 0);
            this.pdaTabPage.Controls.SetChildIndex(this.addPanel, 0);

            //propGrid
            resources.ApplyResources(this.propGrid, "propGrid");

            //addPanel
            resources.ApplyResources(this.addPanel, "addPanel");
            this.addPanel.PanelColor = System.Drawing.SystemColors.ControlDark;
            this.addPanel.Controls.Add(this.linkEditSymbols);
            this.addPanel.Name = "addPanel";

            //////////////////
            // linkEditSymbols
            // 
            resources.ApplyResources(this.linkEditSymbols, "linkEditSymbols");
            this.linkEditSymbols.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.linkEditSymbols.Name = "linkEditSymbols";
            this.linkEditSymbols.TabStop = true;
            this.linkEditSymbols.UseCompatibleTextRendering = true;
            this.linkEditSymbols.Click += new System.EventHandler(this.linkEditSymbols_Click);

           
            ////////////////////
            // OpcUAClientModuleControl
            //
            resources.ApplyResources(this, "$this");
            this.Name = "OpcUAClientModuleControl";

            this.modTab.ResumeLayout(false);
            this.pdaTabPage.ResumeLayout(false);
            this.pdaTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.moduleGrid)).EndInit();
            this.dAnalogPage.ResumeLayout(false);
            this.dDigitalPage.ResumeLayout(false);
            this.addPanel.ResumeLayout(false);
            this.addPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Client and server types get a connection page, and client and loggers types get a
        /// diagnostics page. A type without a page leaves conPage or diagPage null, which AddPages,
        /// UpdateLicensing and the diagnosis methods check before use.
        /// </summary>
        protected virtual void setControls()
        {
            //Connections
            if (type == ModuleType.OpcUAClientModule || type == ModuleType.OpcUAServerModule)
            {
                 conPage = new OpcUAConnectionControl();
            }

            //Diagnostics
            if (type == ModuleType.OpcUAClientModule || type == ModuleType.OpcUALoggersModule)
            {
                diagPage = new OpcUADiagnosticsControl(this);
                diagPage.opcuaDiagPanel.Dock = DockStyle.Fill;  
            }
        }

        /// <summary>
        /// Runs whenever pages are rebuilt. Each TabPage is created only once, and an existing one
        /// is removed and re-inserted only when it is out of place.
        /// </summary>
        protected override void AddPages(bool fillInModules)
        {
            base.AddPages(fillInModules);

            //Connections
            if (conPage != null)
            {
                // The connection tab always goes to index 1, just after the properties tab.
                if (connectionPage == null)
                {
                    connectionPage = new TabPage(LanguageManager.GetString("Connection"), conPage.ConnectionPanel, modTab.ImageList, 89);
                    modTab.TabPages.Insert(1, connectionPage);
                }
                else if (modTab.TabPages.IndexOf(connectionPage) != 1)
                {
                    if (modTab.TabPages.Contains(connectionPage))
                        modTab.TabPages.Remove(connectionPage);
                    modTab.TabPages.Insert(1, connectionPage);
                }
            }
            // diag
            if (diagPage != null)
            {
                // The diagnostics tab is kept at the last position.
                if (diagnosticsPage == null)
                {
                    diagnosticsPage = new TabPage(LanguageManager.GetString("Diagnostics"), diagPage.opcuaDiagPanel, modTab.ImageList, 56);
                    modTab.TabPages.Add(diagnosticsPage);
                }
                else if (modTab.TabPages.IndexOf(diagnosticsPage) != modTab.TabPages.Count - 1)
                {
                    modTab.TabPages.Remove(diagnosticsPage);
                    modTab.TabPages.Add(diagnosticsPage);
                }
            }

            // If both signal tabs are present and analog sits after digital, digital is moved so
            // it follows analog. For example, with digital at 2 and analog at 3, removing digital
            // shifts analog to 2, and inserting at 3 puts digital right after it. Index 0 is
            // excluded by the > 0 checks.
            int analogIndex = modTab.TabPages.IndexOf(this.dAnalogPage);
            int digitalIndex = modTab.TabPages.IndexOf(this.dDigitalPage);
            if (analogIndex > 0 && digitalIndex > 0 && analogIndex > digitalIndex)
            {
                if (modTab.TabPages.Contains(this.dDigitalPage))
                    modTab.TabPages.Remove(this.dDigitalPage);
                modTab.TabPages.Insert(analogIndex, this.dDigitalPage);
            }
        }

        protected override void UpdateLicensing()
        {
            base.UpdateLicensing();

            // Read-only modules disable the symbol link and make the connection page read-only.
            linkEditSymbols.Enabled = !this.module.IsReadOnly;

            if (this.conPage != null)
            {
                conPage.SetReadOnly(module.IsReadOnly);
            }
        }

        //////////////////////////////////////////////////////////
        //GUI events

        protected void EnableLinks()
        {
            if (module.IsReadOnly)
            {
                linkEditSymbols.Enabled = false;
                return;
            }
            linkEditSymbols.Enabled = true;
        }

        /// <summary>
        /// Pending connection edits are applied first, so the form sees the current server
        /// settings. On first use, the form is placed 10 pixels right of and below the parent form
        /// and registered as owned by the client host. Every call re-sends the server name or
        /// loggers module, because DoExpert may have switched modules. For client and server types,
        /// opcUAModule.Server is read, so DoExpert must already have stored a module.
        /// </summary>
        public virtual OpcUABrowserForm GetBrowserForm()
        {
            if (conPage != null)
                conPage.ApplyChanges();


            if (this.dlg == null)
            {
                dlg = new OpcUABrowserForm(this);
                Point pt = ParentForm.Location;
                pt.Offset(10, 10);
                dlg.Location = pt;
                dlg.Disposed += new EventHandler(pds_Disposed);
                JadeClientHost.client.AddOwnedForm(dlg);
            }

            if (type == ModuleType.OpcUAClientModule || type == ModuleType.OpcUAServerModule)
            {
                dlg.pubserverMode = false;
                dlg.SetServer(opcUAModule.Server.Name);
            }
            else if (type == ModuleType.OpcUALoggersModule)
            {
                dlg.pubserverMode = true;
                dlg.SetLoggersModule(loggersModule);
            }

            return dlg;
        }

        /// <summary>
        /// Undoes the owned-form registration from GetBrowserForm and clears dlg, so the next
        /// request builds a new form. The client host is then activated.
        /// </summary>
        void pds_Disposed(object sender, EventArgs e)
        {
            if (dlg != null)
            {
                var tmp = JadeClientHost.client;
                if (tmp != null)
                    tmp.RemoveOwnedForm(dlg);

                dlg.Disposed -= new EventHandler(pds_Disposed);
                dlg = null;

                if (tmp != null)
                    tmp.Activate();
            }
        }

        public void closeForm()
        {
            if (this.dlg != null)
            {
                // Dispose raises the Disposed event, so pds_Disposed runs here too and unregisters
                // the form.
                this.dlg.Dispose();
                this.dlg = null;
            }
        }


        private void HideBrowser()
        {
            if (this.dlg != null)
            {
                this.dlg.Hide();
            }
        }

        /// <summary>
        /// Writes tags into the grids in list order: digital tags go to the digital grid and all
        /// others to the analog grid. For each grid it picks a start row, counts free and used rows
        /// from there, asks about overwriting, and offers to grow the module if rows run short.
        /// Cancel stops at once, but tags already written stay. updatingSignals is reset in
        /// finally, including on the early returns.
        /// </summary>
        public void SetOpcUATags(List<OpcUATag> tags)
        {
            updatingSignals = true;
            try
            {
                // An empty list changes nothing, not even focus.
                if (tags.Count == 0)
                    return;


                //count signals
                int nrAnalog = 0, nrDigital = 0;
                foreach (OpcUATag dr in tags)
                {
                    if (dr.IsDigital)
                        nrDigital++;
                    else
                        nrAnalog++;
                }

                //find first free row in Address Browsers
                int freeRowHandleA = 0;
                GridView freeViewA = null;
                int freeSignalsA = 0;
                int usedSignalsA = 0;
                bool analEmpty = true;
                if (modTab.TabPages.Contains(dAnalogPage))
                {
                    freeViewA = dGridAnalog.grid;
                    // The start row is the focused row. It becomes the first empty row when
                    // nothing is focused or focus lies within the first GetNrRealSignals rows. If
                    // focus is on the last row and the flag is set, the start moves past the end;
                    // for example, 10 rows, focus 9 and the flag set give start 10. Without the
                    // analog tab, the view stays null and the start stays 0.
                    freeRowHandleA = freeViewA.FocusedRowHandle;
                    if (freeRowHandleA < 0)
                        freeRowHandleA = FindFirstEmptyDataRow(freeViewA);
                    if (freeRowHandleA >= 0 && freeRowHandleA < GetNrRealSignals(freeViewA))
                        freeRowHandleA = FindFirstEmptyDataRow(freeViewA);
                    if (freeRowHandleA == freeViewA.DataRowCount - 1 && nrsignalsChanged[0] == true)
                        freeRowHandleA = freeViewA.DataRowCount;
                    // analEmpty is false when the start row already holds a symbol.
                    analEmpty = IsNewRow(freeViewA, freeRowHandleA);
                    CalculateFreeSignals(freeViewA, out freeSignalsA, out usedSignalsA, freeRowHandleA);
                }

                int freeRowHandleD = 0;
                GridView freeViewD = null;
                int freeSignalsD = 0;
                int usedSignalsD = 0;
                bool digEmpty = true;
                if (modTab.TabPages.Contains(dDigitalPage))
                {
                    freeViewD = dGrid.grid;
                    freeRowHandleD = freeViewD.FocusedRowHandle;
                    if (freeRowHandleD < 0)
                        freeRowHandleD = FindFirstEmptyDataRow(freeViewD);
                    if (freeRowHandleD >= 0 && freeRowHandleD < GetNrRealSignals(freeViewD))
                        freeRowHandleD = FindFirstEmptyDataRow(freeViewD);
                    if (freeRowHandleD == freeViewD.DataRowCount - 1 && nrsignalsChanged[1] == true)
                        freeRowHandleD = freeViewD.DataRowCount;
                    digEmpty = IsNewRow(freeViewD, freeRowHandleD);
                    CalculateFreeSignals(freeViewD, out freeSignalsD, out usedSignalsD, freeRowHandleD);
                }

                bool overwrite = false;
                bool asked = false;

                // Prompts only for a grid that receives tags and either starts on an occupied row,
                // or has fewer empty rows than tags while occupied rows lie below. For example, 5
                // analog tags with 3 free and 2 used rows from the start trigger the prompt.
                bool overwritable =
                    ((nrAnalog > 0 && (!analEmpty || (freeRowHandleA >= 0 && nrAnalog > freeSignalsA && usedSignalsA > 0))) ||
                     (nrDigital > 0 && (!digEmpty || (freeRowHandleD >= 0 && nrDigital > freeSignalsD && usedSignalsD > 0))));

                if (overwritable)
                {
                    asked = true;
                    DialogResult drres = MessageBox.Show(this.ParentForm, LanguageManager.GetString("BrowserOverwiteSignals"),
                         this.ParentForm.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                    // Yes allows writing over symbols. No moves each start row to the first empty
                    // row at or after it; for a grid without a view, FindFirstEmptyDataRow returns
                    // the start unchanged.
                    if (drres == DialogResult.Yes)
                        overwrite = true;
                    else if (drres == DialogResult.Cancel)
                        return;
                    else if (drres == DialogResult.No)
                    {
                        freeRowHandleA = FindFirstEmptyDataRow(freeViewA, freeRowHandleA);
                        freeRowHandleD = FindFirstEmptyDataRow(freeViewD, freeRowHandleD);
                    }
                }

                // A start of -1 (no empty row left) becomes one past the last row, the append
                // position.
                if (freeRowHandleA < 0 && freeViewA != null)
                    freeRowHandleA = freeViewA.DataRowCount;

                if (freeRowHandleD < 0 && freeViewD != null)
                    freeRowHandleD = freeViewD.DataRowCount;


                // With overwrite, used rows below the start also count as slots. For example, 3
                // free and 2 used give 5.
                int numberAvailableA = overwrite ? (freeSignalsA + usedSignalsA) : freeSignalsA;
                int numberAvailableD = overwrite ? (freeSignalsD + usedSignalsD) : freeSignalsD;

                if ((nrAnalog > 0 && nrAnalog > numberAvailableA) ||
                    (nrDigital > 0 && nrDigital > numberAvailableD))
                {
                    // Growing is offered only when the module's signal count is variable;
                    // otherwise the error is shown and nothing is written.
                    if (CanHaveMoreNrSignals())
                    {
                        DialogResult dr = MessageBox.Show(this.ParentForm, LanguageManager.GetString("NoMoreFreeSignalsExpand"),
                          this.ParentForm.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                        if (dr == DialogResult.No)
                            return;
                        ExpandNrSignals(nrAnalog - numberAvailableA, nrDigital - numberAvailableD);
                        // A grid whose tab was missing may have been created by the expansion, so
                        // its view is fetched now. Its start row keeps the value 0.
                        if (freeViewA == null)
                            freeViewA = dGridAnalog.grid;
                        if (freeViewD == null)
                            freeViewD = dGrid.grid;
                    }
                    else
                    {
                        MessageBox.Show(this.ParentForm, LanguageManager.GetString("NoMoreFreeSignals"),
                          this.ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }


                bool isDigital = false;
                GridView freeView = null;
                int freeRowHandle = 0;
                // Each tag fills its grid's current row, then that grid's pointer moves to the
                // next row. Without overwrite, the pointer then jumps to the next empty row.
                foreach (OpcUATag dr in tags)
                {
                    isDigital = dr.IsDigital;

                    freeView = isDigital ? freeViewD : freeViewA;
                    freeRowHandle = isDigital ? freeRowHandleD : freeRowHandleA;

                    OpcUAMapping aimag = freeView.GetRow(freeRowHandle) as OpcUAMapping;
                    // With no mapping at the pointer, the remaining tags are not placed. Tags
                    // already written stay.
                    if (aimag == null)
                    {
                        MessageBox.Show(this.ParentForm, LanguageManager.GetString("NoMoreFreeSignals"),
                         this.ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    aimag.SetOpcUATag(dr);

                    freeRowHandle++;
                    // The first time the next row is already occupied and no prompt has been
                    // shown, the user's answer sets overwrite for every following tag.
                    if (!asked && !IsNewRow(freeView, freeRowHandle))
                    {
                        asked = true;
                        DialogResult drres = MessageBox.Show(this.ParentForm, LanguageManager.GetString("BrowserOverwiteSignals"),
                             this.ParentForm.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                        if (drres == DialogResult.No)
                            overwrite = false;
                        else if (drres == DialogResult.Yes)
                            overwrite = true;
                        else if (drres == DialogResult.Cancel)
                            return;
                    }
                    if (!overwrite)
                        freeRowHandle = FindFirstEmptyDataRow(freeView, freeRowHandle);

                    if (isDigital)
                        freeRowHandleD = freeRowHandle;
                    else
                        freeRowHandleA = freeRowHandle;

                    // Reaching the end sets the grid's flag, so the next call continues after the
                    // last row instead of overwriting it.
                    if (freeRowHandle == freeView.DataRowCount)
                        nrsignalsChanged[isDigital ? 1 : 0] = true;
                }

                if (freeView == null)
                    return;
                // Shows the tab of the last tag placed. Focus is clamped to each grid's last row,
                // so a past-the-end pointer still yields a valid row; for example, 16 rows and
                // pointer 16 focus row 15.
                modTab.SelectedTab = isDigital ? dDigitalPage : dAnalogPage;

                if (freeViewA != null)
                {
                    freeViewA.FocusedRowHandle = Math.Min(freeRowHandleA, freeViewA.DataRowCount - 1);
                    freeViewA.LayoutChanged();
                }
                if (freeViewD != null)
                {
                    freeViewD.FocusedRowHandle = Math.Min(freeRowHandleD, freeViewD.DataRowCount - 1);
                    freeViewD.LayoutChanged();
                }
            }
            finally
            {
                updatingSignals = false;
            }
        }

        /// <summary>
        /// Number of leading rows skipped by the free-row searches and counts. Here it is 0, so
        /// searches start at the top unless a subclass overrides it.
        /// </summary>
        protected virtual int GetNrRealSignals(GridView gridView)
        { return 0; }


        /// <summary>
        /// A row counts as new when its Symbol cell is null or empty, or when the grid has no
        /// Symbol column.
        /// </summary>
        bool IsNewRow(GridView view, int rowhandle)
        {
            GridColumn column = view.Columns["Symbol"];
            if (column != null)
            {
                object symb = view.GetRowCellValue(rowhandle, column);
                if (symb != null && symb.ToString() != "")
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Scans from startFrom for the first row with an empty Symbol cell; a negative startFrom
        /// means scanning from GetNrRealSignals. Returns -1 when every row is filled. A null view
        /// returns startFrom unchanged, so a grid without a tab keeps its position. Without a
        /// Symbol column, the first scanned row is returned.
        /// </summary>
        int FindFirstEmptyDataRow(GridView view, int startFrom = -1)
        {
            if (view == null)
                return startFrom;
            GridColumn column = view.Columns["Symbol"];

            if (startFrom < 0)
                startFrom = GetNrRealSignals(view);

            for (int i = startFrom; i < view.DataRowCount; i++)
            {
                if (column != null)
                {
                    object symb = view.GetRowCellValue(i, column);
                    if (symb != null && symb.ToString() != "")
                        continue;
                }
                return i;
            }
            return -1;
        }

        /// <summary>
        /// Counts empty Symbol cells from startFrom to the end, and treats the rest of that range
        /// as used. For example, 20 rows, start 4 and 10 empty give 10 free and 6 used. Max(0, …)
        /// keeps used at 0 when the start is at or past the end.
        /// </summary>
        void CalculateFreeSignals(GridView view, out int freeSignals, out int usedSignals, int startFrom = -1)
        {
            GridColumn column = view.Columns["Symbol"];

            if (startFrom < 0)
                startFrom = GetNrRealSignals(view);
            freeSignals = 0;
            for (int i = startFrom; i < view.DataRowCount; i++)
            {
                if (column != null)
                {
                    object symb = view.GetRowCellValue(i, column);
                    if (symb != null && symb.ToString() != "")
                        continue;
                }
                freeSignals++;
            }
            usedSignals = Math.Max(0, view.DataRowCount - startFrom - freeSignals);
        }

        protected virtual bool CanHaveMoreNrSignals()
        {
            return this.module is IVariableNrSignalsModule;
        }

        /// <summary>
        /// Grows the module's counts by the shortfall rounded up to whole blocks of 16. For
        /// example, 5 missing analogs add 16, and 17 add 32.
        /// </summary>
        protected virtual void ExpandNrSignals(int nrAnalogs, int nrDigitals)
        {
            bool addedPages = false;
            IVariableNrSignalsModule vmod = this.module as IVariableNrSignalsModule;
            if (vmod == null)
                return;
            // A grid that already had enough rows has a shortfall of 0 or less. Integer division
            // rounds this to 0 or a negative number, so the > 0 checks below leave that count
            // unchanged; for example, -3 gives 0.
            nrAnalogs = 16 * ((nrAnalogs + 15) / 16);
            nrDigitals = 16 * ((nrDigitals + 15) / 16);

            int newnranalogs = vmod.NrAnalogSignals + nrAnalogs;
            int newnrdigitals = vmod.NrDigitalSignals + nrDigitals;

            if (nrAnalogs > 0)
            {
                // Pages are rebuilt only when a count grows from 0. Growing an existing grid only
                // adds rows past the old end, which is why its flag is cleared.
                if (vmod.NrAnalogSignals == 0)
                {
                    addedPages = true;
                }
                vmod.NrAnalogSignals = newnranalogs;
                nrsignalsChanged[0] = false;
            }
            if (nrDigitals > 0)
            {
                if (vmod.NrDigitalSignals == 0)
                {
                    addedPages = true;
                }
                vmod.NrDigitalSignals = newnrdigitals;
                nrsignalsChanged[1] = false;
            }
            if (addedPages)
            {
                AddPages();
            }
            SetTypeAndDatatype();
            propGrid.Refresh();
        }

        /// <summary>
        /// For each grid, finds the first mapping at or after GetNrRealSignals whose NodeId is
        /// null. It also keeps the mapping just before that one, or the first scanned one, to
        /// preset the browser. A grid with no such row focuses its last row and sets its flag, so
        /// the next placement appends after it.
        /// </summary>
        void linkEditSymbols_Click(object sender, EventArgs e)
        {
            int lastAnalogRow = -1;
            OpcUAMapping lastAnalogMapping = null;
            {
                OpcUAMapping[] ausigs = module.GetAnalogSignals(controlType, true) as OpcUAMapping[];
                int nrRealSignals = GetNrRealSignals(dGridAnalog.grid);
                if (ausigs.Length > nrRealSignals)
                {
                    lastAnalogMapping = ausigs[nrRealSignals];
                    for (int i = nrRealSignals; i < ausigs.Length; ++i)
                    {

                        if (ausigs[i].NodeId.IsNullNodeId)
                        {
                            lastAnalogRow = i;
                            break;
                        }
                        lastAnalogMapping = ausigs[i];
                    }
                }
            }

            int lastDigitalRow = -1;
            OpcUAMapping lastDigitalMapping = null;
            {
                OpcUAMapping[] dsigs = module.GetDigitalSignals(controlType, true) as OpcUAMapping[];

                int nrRealSignals = GetNrRealSignals(dGrid.grid);
                if (dsigs.Length > nrRealSignals)
                {
                    lastDigitalMapping = dsigs[nrRealSignals];
                    for (int i = nrRealSignals; i < dsigs.Length; ++i)
                    {
                        if (dsigs[i].NodeId.IsNullNodeId)
                        {
                            lastDigitalRow = i;
                            break;
                        }
                        lastDigitalMapping = dsigs[i];
                    }
                }
            }

            // The digital tab is chosen only when analog has no unmapped row and digital has one.
            // For example, analog fully mapped and a gap at digital row 3 give true.
            bool focusOnDigital = (lastAnalogRow < 0) && (lastDigitalRow > -1);

            if (lastAnalogRow < 0)
            {
                lastAnalogRow = dGridAnalog.grid.DataRowCount - 1;
                nrsignalsChanged[0] = true;
            }
            if (lastDigitalRow < 0)
            {
                lastDigitalRow = dGrid.grid.DataRowCount - 1;
                nrsignalsChanged[1] = true;
            }

            dGridAnalog.grid.FocusedRowHandle = lastAnalogRow;
            dGrid.grid.FocusedRowHandle = lastDigitalRow;

            modTab.SelectedTab = focusOnDigital ? dDigitalPage : dAnalogPage;

            OpcUABrowserForm cpu = GetBrowserForm();
            cpu.isSingleSelect = true;
            cpu.editingLoggers = editingLoggers;
            // Server modules open the browser in AT mode and all other types in MT mode.
            cpu.Mode = type == ModuleType.OpcUAServerModule ? DataTypeMode.AT : DataTypeMode.MT;

            // With nothing remembered for the chosen grid, the browser is reset to a null node.
            if (focusOnDigital)
            {
                if (lastDigitalMapping == null)
                {
                    cpu.setOpcUATag(NodeId.Null, null, null);
                }
                else
                {
                    cpu.setOpcUATag(lastDigitalMapping.NodeId, lastDigitalMapping.NodeClass, lastDigitalMapping.DataType);
                }
            }
            else
            {
                if (lastAnalogMapping == null)
                {
                    cpu.setOpcUATag(NodeId.Null, null, null);
                }
                else
                {
                    cpu.setOpcUATag(lastAnalogMapping.NodeId, lastAnalogMapping.NodeClass, lastAnalogMapping.DataType);
                }
            }
            cpu.Show();
            cpu.Activate();
           
        }

        public void closeOPcUAForm()
        {
            if (this.dlg != null)
            {
                this.dlg.Shutdown();
            }
        }

        //diag
        public void CreateAndWriteDbinfo(IQualeliaDialogCallback cb)
        {
            if (cb == null)
                return;
            // Without an IDiagnoseProvider3, the callback is finished at once with no report.
            IDiagnoseProvider3 diagProv = JadeClientHost.client.GetProvider(false) as IDiagnoseProvider3;
            if (diagProv == null)
            {
                cb.Finished();
                return;
            }

            try
            {
                COpcUAClientCreateAdbArgs arg = new COpcUAClientCreateAdbArgs(this.opcUAModule, cb);
               
                // A false result from the provider becomes a connection-lost error and follows the
                // same path as any thrown exception: Report, then Finished. On success, Finished
                // is not called here, and cb travels inside the args.
                if (!(bool)diagProv.DoCommandEx((DiagCommandType)DiagCommandTypeExtended2.CreateOpcUAClientDiagnose, arg))
                    throw new Exception(LanguageManager.GetString("PDAServerConnectionLost"));

            }
            catch (Exception ex)
            {
                cb.Report(qualeliaMessageType.ERROR, ex.Message, false);
                cb.Finished();
            }
        }


        /// <summary>
        /// Returns null until DoExpert stores an OPC UA module, which it never does for the loggers
        /// type.
        /// </summary>
        public COpcUAClientConnectionArgs GetOpcUAConnectioninfo()
        {

            if (opcUAModule != null)
            {
                return new COpcUAClientConnectionArgs(this.opcUAModule, null);
            }

            return null;
        }


        /// <summary>
        /// Loggers types look up their loggers module through the main module's parent. Other types
        /// store the module item and close the browser when CheckReset says so for a new or renamed
        /// module. They also refresh mappings flagged as changed and hand the module to the
        /// connection page. The diagnostics page and link state are then updated for every type.
        /// </summary>
        public override void DoExpert(object modToUse, object allDatForModule)
        {
            base.DoExpert(modToUse, allDatForModule);
            if (type == ModuleType.OpcUALoggersModule)
            {
                OpcUALoggersMainModule mainM = allDatForModule as OpcUALoggersMainModule;
                if (mainM != null)
                {
                    loggersModule = ((ModuleItem)mainM).Module.Parent.GetLoggersModule(((ModuleItem)mainM).Module);
                }
            }
            else
            {
                if (type == ModuleType.OpcUAServerModule)
                {
                    GlobalFlags.OpcUAServerUsed = true;
                }

                opcUAModule = allDatForModule as OpcUAModuleItem;
                if (OpcUABrowserState.Instance.CheckReset(isNew))
                    closeForm();
                // Cleared after the first check, so later calls pass false until a rename sets it
                // again.
                isNew = false;

                if (opcUAModule != null && opcUAModule.MappingsChanged == true)
                {
                    opcUAModule.UpdateMappings();
                    SetTypeAndDatatype();
                }

                if (conPage != null)
                    conPage.SetModule((ModuleItem)opcUAModule);
            }

            if (diagPage != null)
                diagPage.SetModule(allDatForModule as ModuleItem, controlType);

            EnableLinks();
        }

        public override void ApplyChanges()
        {
            // Connection edits are committed before the base class applies the rest.
            if (this.conPage != null)
                this.conPage.ApplyChanges();

            base.ApplyChanges();
        }

        void LordeRel_ModuleDescriptionLich_ModuleRenamed(object sender, EventArgs e)
        {
            // Reacts to every rename event from the client host, not only renames of this module.
            isNew = true;
        }


        /// <summary>
        /// Only the selected tab adds diagnosis requests, with the diagnostics tab taking
        /// precedence. With neither selected, no requests are added.
        /// </summary>
        protected override void DoDiagnosis(IDiagnoseProvider diagProv, List<DiagnoseRequest> requests, ref int responseFrom)
        {
            if (diagnosticsPage != null && diagnosticsPage.Selected)
            {
                diagPage.DoDiagnosis(diagProv, requests, ref responseFrom);
                return;
            }
            if (connectionPage != null && connectionPage.Selected)
            {
                conPage.DoDiagnosis(diagProv, requests, ref responseFrom);
            }
        }

        public override void MustUpdateDiagnosis(string modId, int responseFrom, object[] reqResponses)
        {
            if (responseFrom != diagFrom)
                return;

            // Responses go to the same tab that issued the requests in DoDiagnosis.
            if (diagnosticsPage != null && diagnosticsPage.Selected)
            {
                diagPage.UpdateDiagnosis(reqResponses);
                return;
            }
            if (connectionPage != null && connectionPage.Selected)
            {
                conPage.UpdateDiagnosis(reqResponses);
            }
        }


        protected virtual void EmModTab_SelectionChanged(TabControl c, TabPage prevSelected, TabPage selected)
        {
            if ( selected != null)
                UpdateButtons();

        }

        /// <summary>
        /// A user focus move clears that grid's flag. If the browser is visible, it is pointed at
        /// the focused mapping's node. For an unmapped row it uses the row above, or resets to a
        /// null node when that row is also unmapped or focus is on the first row.
        /// </summary>
        void Signals_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (updatingSignals) return;

            GridView gridView = sender as GridView;
            if (gridView == null) return;

            if (gridView == this.dGridAnalog.grid)
                nrsignalsChanged[0] = false;
            else if (gridView == this.dGrid.grid)
                nrsignalsChanged[1] = false;

            OpcUAMapping aimag = gridView.GetRow(e.FocusedRowHandle) as OpcUAMapping;
            if (aimag == null) return;

            if (dlg != null && dlg.Visible == true)
            {
                if (aimag.NodeId != "")
                {
                    dlg.setOpcUATag(aimag.NodeId, aimag.NodeClass, aimag.DataType);
                }
                else
                {
                    int row = e.FocusedRowHandle - 1;
                    if (row >= 0)
                    {
                        OpcUAMapping aimag2 = gridView.GetRow(row) as OpcUAMapping;
                        if (aimag2 != null && aimag2.NodeId != "")
                        {
                            dlg.setOpcUATag(aimag2.NodeId, aimag2.NodeClass, aimag2.DataType);
                        }
                        else
                        {
                            dlg.setOpcUATag(NodeId.Null, null, null);
                        }
                    }
                    else
                    {
                        dlg.setOpcUATag(NodeId.Null, null, null);
                    }
                }
                // Brings the browser to the front after it has been updated.
                dlg.Activate();
            }
        }

     }
}
