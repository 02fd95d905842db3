/*
 * Puts two OPC UA client diag grids on analog and digital tabs and connects them to the diagnose
 * request cycle. SetDataProvider stores the IO module node and the signal list mode and
 * initializes both grids. AddRequests appends one request for the selected tab to the shared list
 * and remembers its position. SetDiagnoseData then takes the response at that position and gives
 * it to the selected tab's grid. The calls must come in that order, and changing tabs stops the
 * client through the diagnose manager.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using Crownwood.DotNetMagic.Controls;
using cytaRio.Shared.Gui.Controls;

namespace qualelia.Utility
{
    class OpcUAClientDiagnoseControl : UserControl
    {
        private OpcUAClientDiagGrid gridView;
        private OpcUAClientDiagGrid gridViewDigital;
        /// <summary>
        /// Signal list mode; simulation mode shifts the request offset by 2.
        /// </summary>
        private SignalListMode moduleType;
        private DiagnoseManager diagnoseManager;
        /// <summary>
        /// Position of this control's request in the shared list; int.MaxValue until AddRequests
        /// runs, so SetDiagnoseData ignores responses before then.
        /// </summary>
        private int reqIndex;

        private System.ComponentModel.IContainer components = null;
        private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
        private Crownwood.DotNetMagic.Controls.TabPage tabAnalog;
        private Panel analogPanel;
        private Crownwood.DotNetMagic.Controls.TabPage tabDigital;
        private Panel digitalPanel;

        /// <summary>
        /// Without a manager, tab changes stop nothing.
        /// </summary>
        public OpcUAClientDiagnoseControl()
            : this(null)
        {
        }

        public OpcUAClientDiagnoseControl(DiagnoseManager diagnoseManager)
        {
            reqIndex = int.MaxValue;

            InitializeComponent();

            this.diagnoseManager = diagnoseManager;

            gridView = new OpcUAClientDiagGrid();
            gridView.Dock = DockStyle.Fill;
            this.analogPanel.Controls.Add(gridView);

            this.gridViewDigital = new OpcUAClientDiagGrid();
            this.gridViewDigital.Dock = System.Windows.Forms.DockStyle.Fill;
            this.digitalPanel.Controls.Add(this.gridViewDigital);

            TabControlStyle.Style(tabControl1);
            tabControl1.IDE2005PixelBorder = true;
            this.tabControl1.SelectedIndex = 0;

            this.tabControl1.ImageList = qualelia.IoConfiguration.SignalTreeImageList.List;
            // The analog and digital tabs use images 0 and 1 of the shared signal tree list.
            this.tabAnalog.ImageIndex = 0;
            this.tabDigital.ImageIndex = 1;

            moduleType = SignalListMode.ecsalRealTime;
        }

        public Control PluginGUI => this;
        IoModuleNode node = null;
        public IoModuleNode Node
        {
            get { return this.node; }
        }

        public void SetDataProvider(IoModuleNode node, SignalListMode moduleType)
        {
            this.moduleType = moduleType;

            this.node = node;
            gridView.InitGrid(this.node, false);
            gridViewDigital.InitGrid(this.node, true);
        }

        public void AddRequests(IDiagnoseProvider diagnoseProvider, List<DiagnoseRequest> reqs, ref int delay)
        {
            // Without a provider or a node, no request is added and reqIndex keeps its previous
            // value.
            if (diagnoseProvider == null || node == null)
                return;

            reqIndex = reqs.Count;
            // The caller's delay is always set to 250 here.
            delay = 250;

            int digShift = moduleType == SignalListMode.ecsalSimulation ? 2 : 0;

            DiagnoseRequest dr = new DiagnoseRequest();
            dr.RequestType = DiagnoseRequestType.OPCUAClientModDiag;
            // Module type goes in the upper 16 bits and module number in the lower 16 bits, so
            // type 3 with number 5 gives 0x30005.
            dr.Id = ((int)node.ModuleType << 16) | node.ModuleNr;
            // Offsets: 0 for real-time analog, 1 for real-time digital, 2 for simulation analog, 3
            // for simulation digital.
            dr.Offset = digShift + (tabDigital.Selected ? 1 : 0);

            reqs.Add(dr);
        }

        public void SetDiagnoseData(object[] reqs)
        {
            if (reqs == null || reqIndex >= reqs.Length)
                return;

            if (tabAnalog.Selected)
            {
                // A response of another type becomes null, and the grid then shows "?" in every
                // row.
                COpcUAClientSignalInfo[] cReqs = reqs[reqIndex] as COpcUAClientSignalInfo[];
                gridView.SetValues(cReqs);
            }
            else if (tabDigital.Selected)
            {
                COpcUAClientSignalInfo[] cReqs = reqs[reqIndex] as COpcUAClientSignalInfo[];
                gridViewDigital.SetValues(cReqs);
            }
        }

        /// <summary>
        /// Any tab change stops the client, so the next request is built for the newly selected
        /// tab.
        /// </summary>
        private void tabControl1_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl source, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
        {
            if (diagnoseManager != null)
                diagnoseManager.StopClient();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpcUAClientDiagnoseControl));
            this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            this.tabAnalog = new Crownwood.DotNetMagic.Controls.TabPage();
            this.analogPanel = new Panel();
            this.tabDigital = new Crownwood.DotNetMagic.Controls.TabPage();
            this.digitalPanel = new Panel();
            this.tabControl1.SuspendLayout();
            this.tabAnalog.SuspendLayout();
            this.tabDigital.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Appearance = VisualAppearance.MultiDocument;
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.IDEPixelBorder = true;
            this.tabControl1.MediaPlayerDockSides = false;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.OfficeDockSides = false;
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.ShowArrows = false;
            this.tabControl1.ShowClose = false;
            this.tabControl1.ShowDropSelect = false;
            this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Plain;
            this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabAnalog,
            this.tabDigital});
            this.tabControl1.TextTips = true;
            this.tabControl1.SelectionChanged += new SelectTabHandler(this.tabControl1_SelectionChanged);
            // 
            // tabAnalog
            // 
            this.tabAnalog.Controls.Add(this.analogPanel);
            this.tabAnalog.InactiveBackColor = Color.Empty;
            this.tabAnalog.InactiveTextBackColor = Color.Empty;
            this.tabAnalog.InactiveTextColor = Color.Empty;
            resources.ApplyResources(this.tabAnalog, "tabAnalog");
            this.tabAnalog.Name = "tabAnalog";
            this.tabAnalog.SelectBackColor = Color.Empty;
            this.tabAnalog.SelectTextBackColor = Color.Empty;
            this.tabAnalog.SelectTextColor = Color.Empty;
            // 
            // analogPanel
            // 
            resources.ApplyResources(this.analogPanel, "analogPanel");
            this.analogPanel.Name = "analogPanel";
            // 
            // tabDigital
            // 
            this.tabDigital.Controls.Add(this.digitalPanel);
            this.tabDigital.InactiveBackColor = Color.Empty;
            this.tabDigital.InactiveTextBackColor = Color.Empty;
            this.tabDigital.InactiveTextColor = Color.Empty;
            resources.ApplyResources(this.tabDigital, "tabDigital");
            this.tabDigital.Name = "tabDigital";
            this.tabDigital.SelectBackColor = Color.Empty;
            this.tabDigital.Selected = false;
            this.tabDigital.SelectTextBackColor = Color.Empty;
            this.tabDigital.SelectTextColor = Color.Empty;
            // 
            // digitalPanel
            // 
            resources.ApplyResources(this.digitalPanel, "digitalPanel");
            this.digitalPanel.Name = "digitalPanel";
            // 
            // OpcUAClientDiagnoseControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "OpcUAClientDiagnoseControl";
            this.tabControl1.ResumeLayout(false);
            this.tabAnalog.ResumeLayout(false);
            this.tabDigital.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
