/*
 * Extends the IO manager module control with a Connections tab hosting a ConfigPage form, a
 * Diagnostics tab, and a "Select symbols" link that opens one shared SelectionWindow.
 * AddSymbolAnalog writes each chosen symbol into the analog or digital signal grid and moves focus
 * to the next free row. SetModuleConfig asks the addressbook plugin handler to refresh client data
 * and closes the selector when that refresh reports true. Diagnostic requests and callbacks go to
 * whichever of the two extra tabs is selected. IOPropertyGridGridEditor adds an ellipsis cell
 * editor that opens the same window modally and writes the chosen name back into the row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Controls;
using qualelia.IO;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Utility;

using qualelia.Properties;

namespace qualelia.Client
{
    internal class CodesysAnalyzerModuleControl : IOManagerBaseUserControl
    {
        #region ##### designer buttons, labels, TextBoxes, PicBoxes
        IContainer components;
        protected Crownwood.DotNetMagic.Controls.TabPage m_pageConnections;
        protected ConfigPage m_handler;
        protected LinkLabel m_selectSymbols;
        protected IOSimpleDiagnoseSymbols m_diagPanelTabPage;
        protected Crownwood.DotNetMagic.Controls.TabPage m_diagPanelTabPageCon;
        private SelectionWindow m_selectionWindow;
        /// <summary>
        /// Passed to UpdateClientData as true only on the first SetModuleConfig call, and cleared
        /// right after that call.
        /// </summary>
        private bool firstCall = true;


        WhiteBackgroundPanel addPanel;

        protected void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CodesysAnalyzerModuleControl));
            this.addPanel = new qualelia.Controls.WhiteBackgroundPanel();
            this.m_selectSymbols = new System.Windows.Forms.LinkLabel();
            this.m_tabControl.SuspendLayout();
            this.m_pagePG.SuspendLayout();            
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPG)).BeginInit();
            this.digitalTab.SuspendLayout();
            this.analogTab.SuspendLayout();
            this.addPanel.SuspendLayout();
            this.SuspendLayout();
            this.m_tabControl.Controls.SetChildIndex(this.m_pagePG, 0);
            // 
            // m_tabControl
            // 
            resources.ApplyResources(this.m_tabControl, "tabControl1");
            // 
            // pictureBoxPG
            // 
            resources.ApplyResources(this.pictureBoxPG, "pictureBox1");
            // 
            // digitalTab
            // 
            resources.ApplyResources(this.digitalTab, "analogTab");
            // 
            // analogTab
            // 
            resources.ApplyResources(this.analogTab, "digitalTab");
            // 
            // m_pagePG
            // 
            this.m_pagePG.Controls.Add(this.addPanel);
            resources.ApplyResources(this.m_pagePG, "modTab");
            this.m_pagePG.Controls.SetChildIndex(this.m_propertyGrid, 0);
            this.m_pagePG.Controls.SetChildIndex(this.pictureBoxPG, 0);
            this.m_pagePG.Controls.SetChildIndex(this.addPanel, 0);
            // 
            // m_propertyGrid
            // 
            this.m_propertyGrid.Size = new System.Drawing.Size(338, 463);
            resources.ApplyResources(this.m_propertyGrid, "propGrid");
            // 
            // addPanel
            // 
            resources.ApplyResources(this.addPanel, "addPanel");
            this.addPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.addPanel.BackColr1 = System.Drawing.SystemColors.ControlDark;
            this.addPanel.Controls.Add(this.m_selectSymbols);
            this.addPanel.Location = new System.Drawing.Point(16, 476);
            this.addPanel.Name = "addPanel";
            this.addPanel.Size = new System.Drawing.Size(338, 32);
            this.addPanel.TabIndex = 5;
            // 
            // m_selectSymbols
            // 
            resources.ApplyResources(this.m_selectSymbols, "linkEditSymbols");
            this.m_selectSymbols.AutoSize = true;
            this.m_selectSymbols.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_selectSymbols.LinkArea = new System.Windows.Forms.LinkArea(0, 30);
            this.m_selectSymbols.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.m_selectSymbols.Location = new System.Drawing.Point(5, 8);
            this.m_selectSymbols.Name = "linkEditSymbols";
            this.m_selectSymbols.Size = new System.Drawing.Size(103, 17);
            this.m_selectSymbols.TabIndex = 0;
            this.m_selectSymbols.TabStop = true;
            this.m_selectSymbols.Text = "Select symbols";
            this.m_selectSymbols.UseCompatibleTextRendering = true;
            this.m_selectSymbols.Click += new System.EventHandler(this.OnSelectSymbolsClickEvent);
            // 
            // CodesysAnalyzerModuleControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "CodesysAnalyzerModuleControl";
            this.m_tabControl.ResumeLayout(false);
            this.m_pagePG.ResumeLayout(false);
            this.m_pagePG.PerformLayout();
            
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPG)).EndInit();
            this.digitalTab.ResumeLayout(false);
            this.analogTab.ResumeLayout(false);
            this.addPanel.ResumeLayout(false);
            this.addPanel.PerformLayout();
            this.ResumeLayout(false);

            m_tabControl.SelectedIndex = 0;
            m_tabControl.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(OnSelectTabHandler);

            //enable drag & drop of explorer tree nodes 
            m_tabControl.AllowDrop = true;
        }

        public CodesysAnalyzerModuleControl()
        {
            InitializeComponent();
            // The LinkArea is reset to the length of the localized text so the whole text stays
            // clickable; the designer value covered only 30 characters.
            m_selectSymbols.Text = Resources.SelectSymbols;
            m_selectSymbols.LinkArea = new LinkArea(0, m_selectSymbols.Text.Length);
            // ObjInit must run before the next line, because it creates m_diagPanelTabPage.
            ObjInit();
            m_diagPanelTabPage.DiagPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            m_tabControl.SelectedIndex = 0;
            m_tabControl.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(OnSelectTabHandler);
            //enable drag & drop of explorer tree nodes 
            m_tabControl.AllowDrop = true;
            //does not work nicely
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        }
        #endregion
        protected override void Dispose(bool disposing)
        {                       
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// An override must assign both m_handler and m_diagPanelTabPage, because the constructor,
        /// ConnectionDialog and the diagnostic routing dereference them.
        /// </summary>
        protected virtual void ObjInit()
        {
            m_handler = new ConfigPageCustom();
            m_diagPanelTabPage = new CodesysDiagnoseSymbols(this);
        }

        /// <summary>
        /// The two extra pages are created once and reused. Connections is kept at index 1 and
        /// Diagnostics last, and each is moved only when it is out of place.
        /// </summary>
        protected override void ConnectionDialog(bool initiallyMoved)
        {
            base.ConnectionDialog(initiallyMoved);
            if (m_pageConnections == null)
            {
                m_pageConnections = new Crownwood.DotNetMagic.Controls.TabPage(Resources.Connection, m_handler.m_configForm, m_tabControl.ImageList, 89);
                m_tabControl.TabPages.Insert(1, m_pageConnections);
            }
            else
            {
                if (m_tabControl.TabPages.IndexOf(m_pageConnections) != 1)
                {
                    if (m_tabControl.TabPages.Contains(m_pageConnections))
                        m_tabControl.TabPages.Remove(m_pageConnections);
                    m_tabControl.TabPages.Insert(1, m_pageConnections);
                }
            }
            if (m_diagPanelTabPageCon == null)
            {
                m_diagPanelTabPageCon = new Crownwood.DotNetMagic.Controls.TabPage(Resources.Diagnostics, m_diagPanelTabPage.DiagPanel, m_tabControl.ImageList, 56);
                m_tabControl.TabPages.Add(m_diagPanelTabPageCon);
            }
            else
            {
                if (m_tabControl.TabPages.IndexOf(m_diagPanelTabPageCon) != m_tabControl.TabPages.Count - 1)
                {
                    m_tabControl.TabPages.Remove(m_diagPanelTabPageCon);
                    m_tabControl.TabPages.Add(m_diagPanelTabPageCon);
                }
            }

            // make sure sequence is
            // digital
            // analog
            // if both are there

            int index1 = m_tabControl.TabPages.IndexOf(digitalTab);
            int index2 = m_tabControl.TabPages.IndexOf(analogTab);
            // Index 0 and -1 are both excluded, so a tab missing from the control, or at the
            // front, skips the reordering.
            if (index1 > 0 && index2 > 0)
            {
                if (index1 > index2)
                {
                    // switch around
                    if (m_tabControl.TabPages.Contains(analogTab))
                        m_tabControl.TabPages.Remove(analogTab);
                    // Example: analog at 2 and digital at 3. Removing analog shifts digital to 2,
                    // and inserting analog at 3 gives digital 2, analog 3.
                    m_tabControl.TabPages.Insert(index1, analogTab);
                }
            }
        }

        protected override void Update_Control_States_ReadOnly()
        {
            base.Update_Control_States_ReadOnly();

            // The link follows the module's read-only flag as well, so guests cannot open the
            // selector.
            m_selectSymbols.Enabled = !m_analyserModule.IsReadOnly;
            //this is called when user changes read only/ guest for instance
            //must disable edit controls
            m_handler.SetReadOnly(m_analyserModule.IsReadOnly);
        }

        protected void EditSymbols()
        {
            if (m_analyserModule.IsReadOnly)
            {
                m_selectSymbols.Enabled = false;
                return;
            }
            else
                m_selectSymbols.Enabled = true;
        }

        /// <summary>
        /// Returns null for any module whose config is not a CCodesysModuleConfig;
        /// SelectionWindow.FillData then receives null.
        /// </summary>
        public virtual CCodesysConfig GetCodesysConfig()
        {
            if (m_analyserModule is CCodesysModuleConfig)
                return (m_analyserModule as CCodesysModuleConfig).CodesysConfig;
            else
                return null;
        }

        /// <summary>
        /// Pending config-page edits are flushed first so FillData sees them. The window is built
        /// once, placed 10 pixels right and down from the parent form, and owned by the main
        /// application form. Later calls reuse it and refill its data each time.
        /// </summary>
        public virtual SelectionWindow CreateShowSelectionWindow()
        {
            m_handler.UpdateConfig();
            if (m_selectionWindow == null)
            {
                m_selectionWindow = new SelectionWindow(this);
                Point location = ParentForm.Location;
                location.Offset(10, 10);
                m_selectionWindow.Location = location;          
                //handle closing of form
                m_selectionWindow.Disposed += new EventHandler(OnSelectionWindowClosed);
                GlobalPurple.apt.AddOwnedForm(m_selectionWindow);

            }
            m_selectionWindow.FillData(GetCodesysConfig());
            return m_selectionWindow;
        }

        /// <summary>
        /// Clearing the field lets the next CreateShowSelectionWindow build a fresh window.
        /// Ownership is released and the main form is reactivated when the application object still
        /// exists.
        /// </summary>
        void OnSelectionWindowClosed(Object sender, EventArgs e)
        {
            if (m_selectionWindow != null)
            {
                GlobalPurple p = GlobalPurple.apt;
                if (p != null)
                    p.RemoveOwnedForm(m_selectionWindow);

                m_selectionWindow.Disposed -= new EventHandler(OnSelectionWindowClosed);

                m_selectionWindow = null;

                if (p != null)
                   p.Activate();
            }
        }

        public void DestroyAnalogSelector()
        {
            if (m_selectionWindow != null)
            {
                // Dispose raises Disposed, which runs OnSelectionWindowClosed to unhook the
                // handler and release ownership.
                m_selectionWindow.Dispose();
                m_selectionWindow = null;
            }
        }

        void HideSelectionWindow()
        {
            if (m_selectionWindow != null)
            {
                m_selectionWindow.Hide();
            }
        }

        /// <summary>
        /// Writes the symbol's full name into the analog or digital table, as chosen by m_analog.
        /// If that tab was not shown, or its focused row has a symbol (after the other table's last
        /// row focus moves to this table's first row), the first row with an empty Symbol is used instead of the
        /// focused row. Returns false when no empty row exists or the row is not a SignalRow.
        /// </summary>
        public virtual bool AddSymbolAnalog(CSymbol symbol)
        {
            GridView view = null;
            bool hasNoFreeRow = false;

            //dermine row number
            if (symbol.m_analog)
            {
                // Switching tabs sets hasNoFreeRow, so the focused row of the newly shown grid is
                // never trusted and a search for an empty Symbol cell follows.
                if (!this.analogTab.Selected)
                {
                    this.m_tabControl.SelectedTab = this.analogTab;
                    hasNoFreeRow = true;
                    // The tab switch happens in the module control, so the selection window is
                    // brought back to the front.
                    m_selectionWindow.Activate();
                }
                view = gridAna.General;
            }
            else
            {
                if (!this.digitalTab.Selected)
                {
                    this.m_tabControl.SelectedTab = this.digitalTab;
                    hasNoFreeRow = true;
                    m_selectionWindow.Activate();
                }
                view = gridDig.General;
            }
            int rowNr = view.FocusedRowHandle;
            // Convert.ToString turns a null cell into "", so a null Symbol counts as free and the
            // focused row is used directly.
            if (hasNoFreeRow || Convert.ToString(view.GetRowCellValue(rowNr, view.Columns["Symbol"])) != "")
            {
                bool b = false;
                DevExpress.XtraGrid.Columns.GridColumn gc = view.Columns["Symbol"];
                for (int index = 0; index < view.DataRowCount; index++)
                {
                    object o = view.GetRowCellValue(index, gc);
                    if (o == null || o.ToString() == "")
                    {
                        rowNr = index;
                        view.FocusedRowHandle = rowNr;
                        b = true;
                        break;
                    }
                }
                if (!b)
                {
                    MessageBox.Show(ParentForm, Resources.NoMoreFreeSignals, ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);                    
                    m_selectionWindow.Activate();
                    return false;
                }
            }
            // A negative handle, for example when nothing is focused, falls back to the first row.
            if (rowNr < 0)
            {
                rowNr = 0;
                view.FocusedRowHandle = rowNr;
            }
            SignalRow row = view.GetRow(rowNr) as SignalRow;
            if (row == null)
                return false;

            view.SetRowCellValue(rowNr, view.Columns["Symbol"], symbol.GetFullSymbolName());
            // Focus moves one row down. When the filled row was the last, with 8 rows and row 7
            // written, rowNr becomes 8 and focus jumps to row 0 of the other table. The branch
            // follows the selected tab, not symbol.m_analog.
            rowNr++;
            if (rowNr == view.DataRowCount)
            {
               if (this.analogTab.Selected)
               {
                    view = gridDig.General;
                    this.digitalTab.Selected = true;
                    m_selectionWindow.Activate();
               }
               else
               {
                    view = gridAna.General;
                    this.analogTab.Selected = true;
                    m_selectionWindow.Activate();
               }
               view.FocusedRowHandle = -1;
               rowNr = 0;
            }
            view.FocusedRowHandle = rowNr;
            return true;
        }



        //handle clicking on select symbols
        private void OnSelectSymbolsClickEvent(object sender, System.EventArgs e)
        {
            // Searches the digital input rows for the first empty Symbol. iniValue keeps the
            // symbol just before it, for example "B" for ["A","B",""] at index 2. If no digital
            // row is free, the analog rows are searched the same way. If none is free there
            // either, focus goes to digital row 0 and iniValue is the last analog symbol.
            int lastEmptySymbolIndex = -1;
            bool isDigital = true;
            string iniValue = "";

            SignalRow[] digSymbols = m_analyserModule.ReconstructedDigitalSymbols(ioDirection.Input, true) as SignalRow[];
            iniValue = digSymbols.Length > 0 ? digSymbols[0].Symbol : "";
            for (int index = 0; index < digSymbols.Length; index++)
                if (digSymbols[index].Symbol == "")
                {
                    lastEmptySymbolIndex = index;
                    break;
                }
                else
                    iniValue = digSymbols[index].Symbol;
            if (lastEmptySymbolIndex < 0)
            {
                isDigital = false;
                SignalRow[] anaSymbols = m_analyserModule.ReconstructedAnalogSymbols(ioDirection.Input, true) as SignalRow[];
                iniValue = anaSymbols.Length > 0 ? anaSymbols[0].Symbol : "";
                for (int index = 0; index < anaSymbols.Length; index++)
                    if (anaSymbols[index].Symbol == "")
                    {
                        lastEmptySymbolIndex = index;
                        break;
                    }
                    else
                        iniValue = anaSymbols[index].Symbol;
            }
            if (lastEmptySymbolIndex < 0)
            {
                lastEmptySymbolIndex = 0;
                isDigital = true;
            }

            if (isDigital)
            {
                this.digitalTab.Selected = true;
                ((GridView)this.gridDig.General).FocusedRowHandle = lastEmptySymbolIndex;
            }
            else
            {
                this.analogTab.Selected = true;
                ((GridView)this.gridAna.General).FocusedRowHandle = lastEmptySymbolIndex;
            }

            SelectionWindow window = CreateShowSelectionWindow();
            // Unlike the grid cell editor, which sets false and a data type mode from the grid,
            // the link always opens the window with SetAnalog true and Auto data types.
            window.SetAnalog = true;
            window.DataTypeMode = IoManager.DataTypeMode.Auto;
            window.SetSignalName = iniValue;
            window.Show();
            window.Activate();
            return;            
        }

        /// <summary>
        /// Called from PluginHandlerUsingAddressbooks.UpdateClientData for every Codesys page after
        /// addressbooks change.
        /// </summary>
        public void CloseSelectionWindow()
        {
            if (m_selectionWindow != null)
                m_selectionWindow.CloseAndDispose();
        }
        #region IO Diagnosis Interface - Codesys
        //provide PluginHandler with parameters of selected module
        public void FillParameters(DiagCommandType type, IQualeliaCallback callBackObject)
        {
            m_handler.FireOnDiagCommand(type, callBackObject);
        }
        #endregion

        #region overridden from IOManagerBaseUserControl

        public override void SetModuleConfig(object moduleConfig, object tag)
        {
            base.SetModuleConfig(moduleConfig, tag);
            // The refresh result decides whether the selector is torn down; firstCall tells the
            // handler whether this is the first module shown.
            if (PluginHandlerUsingAddressbooks.NewInstance.UpdateClientData(firstCall))
                DestroyAnalogSelector();  //close symbol selector window
            EditSymbols();
            firstCall = false;
            // The config page and the diagnostics page receive m_analyserModule only after the
            // base call and the read-only update.
            m_handler.SetModuleConfig(m_analyserModule);
            m_diagPanelTabPage.ModuleConfig = m_analyserModule;
        }

        public override void GetModuleConfig()
        {
            // Config-page edits are written into the module before the base reads the module
            // config.
            m_handler.UpdateConfig();
            base.GetModuleConfig();
        }

        //serve module specific diagnosis to diagnose module
        protected override void SetModuleSpecificDiagModule(IDiagnoseProvider module, List<DiagnoseRequest> requests, ref int idRequest)
        {
            // Only the selected extra page adds parameters; when another tab is selected, no
            // module-specific requests are added.
            if (m_diagPanelTabPageCon.Selected)
                m_diagPanelTabPage.FillParameters(module, requests, ref idRequest);
            else if (m_pageConnections.Selected)
                m_handler.SerializeParameters(module, requests, ref idRequest);
        }

        //serve values to module
        public override void diagCallback(string taskName, int requestId, object[] rets)
        {
            // Replies whose requestId differs from the last request id are dropped. They are
            // routed by the tab selected now, which should match the tab that sent the request.
            if (requestId != m_idRequest) return;
            if (m_diagPanelTabPageCon.Selected)
                    m_diagPanelTabPage.SetReturnValues(rets);
            else if (m_pageConnections.Selected)
                m_handler.DeserializeParameters(rets);
        }

        protected virtual void OnSelectTabHandler(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
        {
            if (newPage != null)
            {
                // Each tab change reapplies the read-only state to the newly shown controls.
                UpdateReadOnly();
            }
        }
        #endregion
    }


    internal class IOPropertyGridGridEditor
    {
        protected DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit m_repositoryItemSymbolSelectionButtonEdit;
        /// <summary>
        /// Must be set before a button is clicked, since OnClickHandler reads its grid, parent form
        /// and parents.
        /// </summary>
        public IOPropertyGrid m_dialogParent;
        public DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit RepositoryItemSymbolSelectionButtonEdit { get { return m_repositoryItemSymbolSelectionButtonEdit; } }
        public IOPropertyGridGridEditor()
        {
            this.m_repositoryItemSymbolSelectionButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.m_repositoryItemSymbolSelectionButtonEdit.Name = "CodesysSymbolGridEditor";
            this.m_repositoryItemSymbolSelectionButtonEdit.Buttons.Clear();
            this.m_repositoryItemSymbolSelectionButtonEdit.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis));
            this.m_repositoryItemSymbolSelectionButtonEdit.ButtonClick += OnClickHandler;
        }
        //handle clicks in gridcontrol
        protected virtual void OnClickHandler(Object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            DevExpress.XtraEditors.ButtonEdit be = sender as DevExpress.XtraEditors.ButtonEdit;
            DevExpress.XtraGrid.Views.Grid.GridView gridView = m_dialogParent.m_grid;
            Form parentForm = m_dialogParent.ParentForm;
            try
            {
                // The module control is expected exactly three Parent levels up; any other layout
                // gives null, and the click does nothing.
                CodesysAnalyzerModuleControl dialog = m_dialogParent.Parent.Parent.Parent as CodesysAnalyzerModuleControl;
                if (dialog == null)
                    return;
                SignalRow sr = gridView.GetRow(gridView.FocusedRowHandle) as SignalRow;
                if (sr == null)
                    return;
                SelectionWindow window = dialog.CreateShowSelectionWindow();
                if (window != null)
                {
                    window.SetAnalog = false;
                    // m_useDataTypes picks Auto; otherwise the window is restricted to Integer.
                    window.DataTypeMode = m_dialogParent.m_useDataTypes ? IoManager.DataTypeMode.Auto : IoManager.DataTypeMode.Integer;
                    string strSymbol = be.Text;
                    // An empty cell is prefilled with the previous row's symbol, when it has one,
                    // so consecutive signals can start from their neighbour.
                    if (strSymbol == "")
                    {
                        int previousRow = gridView.FocusedRowHandle - 1;
                        if (previousRow >= 0)
                        {
                            SignalRow srPrev = gridView.GetRow(previousRow) as SignalRow;
                            if (srPrev != null && srPrev.Symbol != "")
                                strSymbol = srPrev.Symbol;
                        }
                    }
                    window.SetSignalName = strSymbol;
                    // The window is modal here. On OK the name goes into both the editor and the
                    // SignalRow, and CloseEditor commits the cell.
                    if (window.ShowDialog(m_dialogParent) == DialogResult.OK)
                    {
                        be.EditValue = window.SetSignalName;
                        be.SelectAll();
                        sr.Symbol = window.SetSignalName;
                        gridView.CloseEditor();
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
