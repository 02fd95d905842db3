/*
 * Two WinForms controls for EtherCAT I/O configuration and diagnostics. EtherCATPanel supplies an
 * EtherCATSignalGrid and pushes the manager's symbol-browser and timeout options into it on
 * refresh and on back navigation. It also checks connectors for empty symbols, and writes a chosen
 * signal into the focused grid row before moving focus on. EtherCATDiagModuleControl adds an
 * update-signals link; that link and a single 100 ms timer on first display both take the same
 * path. The path is: an Identify firmware check on port 62000, then the runtime's XML sent on port
 * 62101, with the answer passed to updateProtocol before connectors and both grids are refreshed.
 * Rows without a real EtherCATSymbolConnector are painted blank and cannot be edited.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using qualelia.IoConfiguration;

using qualelia.Logging;
using qualelia.Utility;
using qualelia.Utility.Controls.Grid;
using qualelia.Utility.Config;

using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;

namespace qualelia.Client
{
    internal partial class EtherCATPanel : DataConnectorPanel
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="EtherCATPanel"/> class.
        /// </summary>
        public EtherCATPanel()
        {
        }

        public override bool ShowSignalGrid
        {
            get { return true; }
        }

        /// <summary>
        /// The methods below cast m_gridInput to EtherCATSignalGrid, and only UpdateUcEpfeFromGroup
        /// tolerates another grid type, so the custom path is the one they rely on.
        /// </summary>
        protected override SignalGridControl CreateSignalGrid(bool custom)
        {
            if (!custom) return base.CreateSignalGrid(custom);
            return new EtherCATSignalGrid();
        }

        public override void BackOnClick(object sender, object e)
        {
            base.BackOnClick(sender, e);

            UpdateUcEpfeFromGroup();
        }

        public override void RefreshPage()
        {
            // Options are applied before the base refresh, so that refresh runs with the current
            // UseSymbolBrowser and DefaultValueOnTimeout settings.
            UpdateUcEpfeFromGroup();
            base.RefreshPage();
        }

        private void UpdateUcEpfeFromGroup()
        {
            EtherCATManager manager = m_connector as EtherCATManager;
            // Does nothing when the connector is not an EtherCATManager; the null-conditional call
            // below also skips grids that are not EtherCATSignalGrid.
            if (manager == null) return;

            (m_gridInput as EtherCATSignalGrid)?.SetOptions(manager.UseSymbolBrowser, manager.Configuration.DefaultValueOnTimeout);
        }

        /// <summary>
        /// Returns the index of the first connector with an empty symbol, with error holding the
        /// previous connector's symbol. For symbols "A", "B", "" it returns 2 with error "B". A
        /// result of 0 is ambiguous: error is "" when the first symbol is empty, and the first
        /// symbol when none are. changedIo is always false.
        /// </summary>
        protected override int CommitIOChecks(out bool changedIo, out string error)
        {
            changedIo = false;
            error = "";
            int index = 0;
            CDig512Connector[] connectors = (m_connector as Dig512ConnectorManager).GetConnectors();
            foreach (CDig512Connector connector in connectors)
            {
                // A hard cast, so any connector that is not an EtherCATSymbolConnector throws
                // here.
                EtherCATSymbolConnector signal = (EtherCATSymbolConnector)connector;
                if (string.IsNullOrEmpty(signal.Symbol)) return index;
                error = signal.Symbol;
                index++;
            }

            error = (connectors[0] as EtherCATSymbolConnector).Symbol;
            return 0;
        }

        /// <summary>
        /// Focuses the first row whose connector is inactive, then brings up the EtherCAT form.
        /// </summary>
        protected override void SelectGridOnTab()
        {
            Dig512ConnectorManager manager = m_connector as Dig512ConnectorManager;
            int index = 0;
            foreach (CDig512Connector connector in manager.GetConnectors())
            {
                if (connector.Active == 0) break;
                index++;
            }

            EtherCATSignalGrid grid = m_gridInput as EtherCATSignalGrid;
            // With Active values 1, 1, 0 the index is 2. With only two grid rows it falls back to
            // row 0.
            if (index >= grid.Gridview.DataRowCount) index = 0;
            grid.Gridview.FocusedRowHandle = index;
            m_tabControl.Selected = true;   // this grid is on the tab so must be selected.
            EtherCATForm form = GetEcatForm();
            form.Show();
            form.Activate();
        }

        /// <summary>
        /// Fills the focused row from the selected signal and advances focus, so repeated
        /// selections fill consecutive rows. The tab is selected before any check, even when the
        /// signal is rejected.
        /// </summary>
        public override bool SelectSignal(ElementSelectArgument arg)
        {
            m_tabControl.Selected = true;
            EtherCATManager manager = m_connector as EtherCATManager;
            EtherCATConnector connector;

            // The byte-order check only applies to typed signals wider than one byte. A mismatch
            // shows an error and returns false without touching the grid.
            if (arg.Type != default(DataType) && arg.Type.GetSize() > 1 && arg.ByteOrder != manager.ByteOrder)
            {
                // attr labels the manager's order and attr2 the signal's; default(ByteOrderEnum)
                // is shown as big endian. The signal's label is passed to the format first.
                string attr = manager.ByteOrder == default(ByteOrderEnum) ? IOManagerResources.ByteOrder_BigEndian : IOManagerResources.ByteOrder_LittleEndian;
                string attr2 = arg.ByteOrder == default(ByteOrderEnum) ? IOManagerResources.ByteOrder_BigEndian : IOManagerResources.ByteOrder_LittleEndian;
                MessageBox.Show(this, string.Format(IOManagerResources.EtherCATConnect, attr2, attr), "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            GridView view = (m_gridInput as EtherCATSignalGrid).Gridview;
            int focusedRowHandle = view.FocusedRowHandle;
            // With no focused row, writing starts at row 0.
            if (focusedRowHandle < 0)
            {
                focusedRowHandle = 0;
                view.FocusedRowHandle = focusedRowHandle;
            }

            connector = view.GetRow(focusedRowHandle) as EtherCATConnector;
            if (connector == null) return false;

            connector.LogicalAddress = arg.LogicalAddress;
            connector.Output = arg.Direction == Direction.Out;
            connector.Active = 2;   // so that the ColumnEditor and TextEditor are updated correctly
            view.RefreshRow(focusedRowHandle);
            int currentIndex = focusedRowHandle + 1;
            view.FocusedRowHandle = currentIndex;
            return true;
        }
    }

    /// <summary>
    /// Diagnostics view that adds a link for re-reading the module's signal list, and hides dummy
    /// diagnostic rows in both signal grids.
    /// </summary>
    internal class EtherCATDiagModuleControl : DataConnectorDiagnosticsControl
    {
        private ColoredPanel addPanel;
        private System.Windows.Forms.LinkLabel linkUpdateSignals;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The whole localized text becomes the link area, replacing the fixed 30-character area
        /// set in InitializeComponent. Both grids share the same two handlers.
        /// </summary>
        public EtherCATDiagModuleControl() : base()
        {
            ((EtherCATDiagModuleControl)this).InitializeComponent();
            linkUpdateSignals.Text = IOManagerStrings.Get("UpdateSignals");
            linkUpdateSignals.LinkArea = new LinkArea(0, linkUpdateSignals.Text.Length);
            m_sigGrid_Input.Gridview.ShowingEditor += new System.ComponentModel.CancelEventHandler(diagGridSignalSymbol_ShowingEditor);
            this.m_sigGrid_Input.Gridview.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.m_sigGrid_Input_CustomDrawCell);
            this.m_sigGrid_Output.Gridview.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.diagGridSignalSymbol_ShowingEditor);
            this.m_sigGrid_Output.Gridview.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.m_sigGrid_Input_CustomDrawCell);
        }

        /// <summary>
        /// Designer layout that adds addPanel, holding linkUpdateSignals, to _MainContainer. Each
        /// SetChildIndex to 0 moves a control to the front, leaving _BottomPanel frontmost, then
        /// _splitContainer, then addPanel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            addPanel = new ColoredPanel();
            linkUpdateSignals = new System.Windows.Forms.LinkLabel();
            _MainPanel.SuspendLayout();
            ((System.Windows.Forms.Control)_MainContainer).SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_BottomPanel).BeginInit();
            ((System.Windows.Forms.Control)_gridContainer_Input).SuspendLayout();
            ((System.Windows.Forms.Control)_gridContainer_Output).SuspendLayout();
            addPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _MainPanel
            // 
            _MainPanel.Controls.SetChildIndex((System.Windows.Forms.Control)_MainContainer, 0);
            // 
            // _MainContainer
            // 
            ((System.Windows.Forms.Control)_MainContainer).Controls.Add((System.Windows.Forms.Control)addPanel);
            ((System.Windows.Forms.Control)_MainContainer).Controls.SetChildIndex((System.Windows.Forms.Control)addPanel, 0);
            ((System.Windows.Forms.Control)_MainContainer).Controls.SetChildIndex((System.Windows.Forms.Control)_splitContainer, 0);
            ((System.Windows.Forms.Control)_MainContainer).Controls.SetChildIndex((System.Windows.Forms.Control)_BottomPanel, 0);
            // 
            // _splitContainer
            // 
            _splitContainer.Size = new System.Drawing.Size(338, 461);
            // 
            // addPanel
            // 
            addPanel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            addPanel.PanelColor = System.Drawing.SystemColors.ControlDark;
            addPanel.Controls.Add((System.Windows.Forms.Control)linkUpdateSignals);
            addPanel.Location = new System.Drawing.Point(16, 472);
            addPanel.Name = "addPanel";
            addPanel.Size = new System.Drawing.Size(338, 32);
            addPanel.TabIndex = 6;
            // 
            // linkUpdateSignals
            // 
            linkUpdateSignals.AutoSize = true;
            linkUpdateSignals.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            linkUpdateSignals.LinkArea = new System.Windows.Forms.LinkArea(0, 30);
            linkUpdateSignals.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            linkUpdateSignals.Location = new System.Drawing.Point(3, 8);
            linkUpdateSignals.Name = "linkUpdateSignals";
            linkUpdateSignals.Size = new System.Drawing.Size(79, 17);
            linkUpdateSignals.TabIndex = 1;
            linkUpdateSignals.TabStop = true;
            linkUpdateSignals.Text = "Update signals";
            linkUpdateSignals.UseCompatibleTextRendering = true;
            linkUpdateSignals.Click += new System.EventHandler(this.OnAutoSearchClick);
            // 
            // EtherCATDiagModuleControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            Name = "EtherCATDiagModuleControl";
            _MainPanel.ResumeLayout(false);
            ((System.Windows.Forms.Control)_MainContainer).ResumeLayout(false);
            ((System.Windows.Forms.Control)_MainContainer).PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_BottomPanel).EndInit();
            ((System.Windows.Forms.Control)_gridContainer_Input).ResumeLayout(false);
            ((System.Windows.Forms.Control)_gridContainer_Output).ResumeLayout(false);
            addPanel.ResumeLayout(false);
            addPanel.PerformLayout();
            ResumeLayout(false);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void m_btnApply_ChangeUICues()
        {
            base.m_btnApply_ChangeUICues();
            // The link follows the apply button's cues and is disabled while the module runtime is
            // read-only.
            linkUpdateSignals.Enabled = !m_ModuleRuntime.IsReadOnly;
        }

        /// <summary>
        /// Module changes are ignored and the base implementation is not called.
        /// </summary>
        public override void ModuleChanged(IDiagnoseProvider diagnoseProvider)
        {
        }

        /// <summary>
        /// The flag is set on the runtime before the timer starts, so later calls for the same
        /// runtime start no second automatic read.
        /// </summary>
        public override void showDiagnostics(object sender, object ea)
        {
            base.showDiagnostics(sender, ea);
            EtherCATDiagModuleRuntime m_EtherCATModuleRuntime = m_ModuleRuntime as EtherCATDiagModuleRuntime;
            if(!m_EtherCATModuleRuntime.FirstReadAvailable)
            {
                m_EtherCATModuleRuntime.FirstReadAvailable = true;
                System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer() {Interval = 100};
                m_Timer.Tick += new System.EventHandler(this.m_Timer_Tick);
                m_Timer.Start();
            }
        }

        /// <summary>
        /// Disposing the sender stops the timer after its first tick. The automatic read shows no
        /// success message.
        /// </summary>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            (sender as System.Windows.Forms.Timer)?.Dispose();
            ManualStartClick(false);
        }

        private void OnAutoSearchClick(object sender, EventArgs e)
        {
            ManualStartClick(true);
        }

        /// <summary>
        /// Runs the firmware check and signal read under a wait cursor. It returns silently without
        /// an IDiagnoseProvider3 or when the answer is empty. Any exception, including a firmware
        /// version that is too low, is logged and shown as an error box. Only the link click asks
        /// for the success message.
        /// </summary>
        private void ManualStartClick(bool showFinishedMessage)
        {
            IDiagnoseProvider3 diagProv = DiagnosticsProvider.Instance.getDiagnoseProvider(false) as IDiagnoseProvider3;
            if (diagProv == null) return;
            using (new WaitCursor())
            {
                try
                {
                    EtherCATDiagModuleRuntime moduleRuntime = (EtherCATDiagModuleRuntime)this.m_ModuleRuntime;

                    if(!this.checkSufficentFirmwareVersion(moduleRuntime, diagProv))
                    {
                        throw new Exception(IOManagerStrings.Get("EcatDiagReadSignalsFwTooLow"));
                    }

                    SendXmlFileArgs args = new SendXmlFileArgs(((ModuleConfiguration)moduleRuntime.Configuration).VirtualModule.IpAddress, 62101, moduleRuntime.createXml(), TimeSpan.FromSeconds(10.0), false);
                    // Any answer that is not a string becomes null and ends the read silently.
                    object res = diagProv.DoCommandEx(DiagCommandType.SendXmlFileAndWaitForAnswer, args) as string;
                    if (res == null || string.IsNullOrEmpty((string)res)) return;
                
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    // A null resolver stops the XML parser from loading external resources
                    // referenced by the answer.
                    doc.XmlResolver = null;
                    doc.LoadXml((string)res);
                    // The protocol is updated first, then connectors are rebuilt from the runtime,
                    // and only then do the grids rebind their data.
                    moduleRuntime.updateProtocol(doc);
                    this.updateModuleRuntimeCfgConnectors();
                    m_sigGrid_Input?.updateDataSource();
                    m_sigGrid_Output?.updateDataSource();
                    if (showFinishedMessage)
                    {
                        MessageBox.Show(this, IOManagerStrings.Get("UpdateSignalsOk"), linkUpdateSignals.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    return;
                }
                catch(Exception ex)
                {
                    qualeliaLogger.DebugFormat("Error updating signals for module {0}: {1}", this.m_ModuleRuntime.Name, ex.ToString());
                    MessageBox.Show(this, IOManagerStrings.Get("EcatDiagReadSignalsError", ex.Message), linkUpdateSignals.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Sends an Identify request and expects a System root element. A missing answer or root
        /// yields false; otherwise SystemInfo/VersionSW, read with "" as its default, is compared
        /// against the minimum version.
        /// </summary>
        private bool checkSufficentFirmwareVersion(EtherCATDiagModuleRuntime moduleRuntime, IDiagnoseProvider3 diagProv)
        {
            var ms_cmd = new SendXmlFileArgs(((ModuleConfiguration)moduleRuntime.Configuration).VirtualModule.IpAddress, 62000, "<?xml version=\"1.0\" encoding=\"utf-8\" ?><Identify />", TimeSpan.FromSeconds(10.0), false);
            object res = diagProv.DoCommandEx(DiagCommandType.SendXmlFileAndWaitForAnswer, ms_cmd) as string;
            if (res == null || string.IsNullOrEmpty((string)res)) return false;
                
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml((string)res);
            var identify_answer = doc["System"];
            if (identify_answer == null) return false;

            // compare version: version must be >= v02.05.001
            return StringNumericComparer.Compare(XmlHelper.LoadElementString(identify_answer["SystemInfo"], "VersionSW", ""), "v02.05.001") >= 0;
        }

        /// <summary>
        /// Cancels editing on the focused row when it holds no EtherCATSymbolConnector or holds a
        /// dummy diagnostic signal.
        /// </summary>
        protected void diagGridSignalSymbol_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            GridView view = sender as GridView;
            EtherCATSymbolConnector ethercatConnector = view.GetRow(view.FocusedRowHandle) as EtherCATSymbolConnector;
            if(ethercatConnector == null || ethercatConnector.IsDummyDiagSignal())
                e.Cancel = true;
        }

        protected void m_sigGrid_Input_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            EtherCATSymbolConnector ethercatConnector = (sender as GridView).GetRow(e.RowHandle) as EtherCATSymbolConnector;
            if(ethercatConnector == null || ethercatConnector.IsDummyDiagSignal())
            {
                // The cell bounds are widened by 1 px on each side, so (10, 20, 50, 16) becomes
                // (9, 19, 52, 18). Setting Handled skips the grid's own drawing of the cell.
                Rectangle rowRect = new Rectangle(e.Bounds.X - 1, e.Bounds.Y - 1, e.Bounds.Width + 2, e.Bounds.Height + 2);  //add 1px to each side so no gridline will be drawn on the Signalvalue cells
                e.Graphics.FillRectangle(SystemBrushes.Control, rowRect);
                e.Handled = true;

            }
        }
    }
}
