/*
 * Diagnostic panel with two tabs, each holding a signal grid: one for a module's analog signals
 * and one for its digital signals. Setting Module rebinds both grids. AddRequests then adds one
 * request for the module and notes its index in the shared list. SetResults sends the matching
 * result only to the grid on the selected tab, and switching tabs calls the owner's ioml.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using cytaRio.Shared.Gui.Controls;
using qualelia.IoConfiguration;

// ReSharper disable once CheckNamespace
namespace qualelia.LogixXplorer.IO
{
    internal class iomaff : UserControl
    {
        private iomafe analogGrid;
        private iomafe digitalGrid;
        private readonly iomjl owner;
        private iocalv module;
        /// <summary>
        /// Position of this control's request in the requests list; int.MaxValue until AddRequests
        /// runs, which makes SetResults return early.
        /// </summary>
        private int resultIndex;

        private System.ComponentModel.IContainer components;
        private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
        private Crownwood.DotNetMagic.Controls.TabPage tabAnalog;
        private System.Windows.Forms.Panel analogPanel;
        private Crownwood.DotNetMagic.Controls.TabPage tabDigital;
        private System.Windows.Forms.Panel digitalPanel;

        /// <summary>
        /// The parameterless constructor leaves owner null, so tab changes call nothing.
        /// </summary>
        public iomaff() : this(null) { }

        public iomaff(iomjl parent)
        {
            resultIndex = int.MaxValue;

            InitializeComponent();

            owner = parent;

            analogGrid = new iomafe();
            analogGrid.Dock = DockStyle.Fill;
            analogPanel.Controls.Add(analogGrid);

            digitalGrid = new iomafe();
            digitalGrid.Dock = DockStyle.Fill;
            digitalPanel.Controls.Add(digitalGrid);

            TabControlStyle.Style(tabControl1);
            tabControl1.IDE2005PixelBorder = true;
            tabControl1.SelectedIndex = 0;
            tabControl1.ImageList = SignalTreeImageList.List;

            tabAnalog.ImageIndex = 0;
            tabDigital.ImageIndex = 1;
        }

        public Control DiagnoseControl
        {
            get { return this; }
        }

        public iocalv Module
        {
            get { return module; }
            set
            {
                module = value;

                analogGrid.SetModule(module, false);
                digitalGrid.SetModule(module, true);
            }
        }

        /// <summary>
        /// Appends one request and sets interval to 250; leaves both the list and interval
        /// untouched when there is no provider or module.
        /// </summary>
        public void AddRequests(qualelia.IDiagnoseProvider provider, List<qualelia.DiagnoseRequest> requests, ref int interval)
        {
            if (provider == null || module == null)
                return;

            resultIndex = requests.Count;
            interval = 250;

            var request = new qualelia.DiagnoseRequest();
            request.RequestType = qualelia.DiagnoseRequestType.LogixXplorer;
            // Id packs iojn into the upper 16 bits and ModuleNr into the lower bits; for example,
            // iojn 3 and ModuleNr 5 give 0x30005.
            request.Id = (int)module.iojn << 16 | module.ModuleNr;
            // Offset is 1 while the digital tab is selected and 0 otherwise, matching the grid
            // that SetResults feeds.
            request.Offset = tabDigital.Selected ? 0x1 : 0;

            requests.Add(request);
        }

        /// <summary>
        /// A result that is not a CLogixSignalInfo array arrives as null, which turns every row of
        /// the selected grid to "?".
        /// </summary>
        public void SetResults(object[] results)
        {
            if (results == null || resultIndex >= results.Length)
                return;

            if (tabAnalog.Selected)
            {
                var analogSignals = results[resultIndex] as CLogixSignalInfo[];
                analogGrid.SetSignals(analogSignals);
            }
            else if (tabDigital.Selected)
            {
                var digitalSignals = results[resultIndex] as CLogixSignalInfo[];
                digitalGrid.SetSignals(digitalSignals);
            }
        }

        private void OnSelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
        {
            // AddRequests reads the selected tab, so the next request built after this call
            // carries the new Offset.
            if (owner != null) owner.ioml();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomaff));
            this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            this.tabAnalog = new Crownwood.DotNetMagic.Controls.TabPage();
            this.analogPanel = new System.Windows.Forms.Panel();
            this.tabDigital = new Crownwood.DotNetMagic.Controls.TabPage();
            this.digitalPanel = new System.Windows.Forms.Panel();
            this.tabControl1.SuspendLayout();
            this.tabAnalog.SuspendLayout();
            this.tabDigital.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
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
            this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.OnSelectionChanged);
            // 
            // tabAnalog
            // 
            this.tabAnalog.Controls.Add(this.analogPanel);
            this.tabAnalog.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabAnalog.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabAnalog.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabAnalog, "tabAnalog");
            this.tabAnalog.Name = "tabAnalog";
            this.tabAnalog.SelectBackColor = System.Drawing.Color.Empty;
            this.tabAnalog.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabAnalog.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // analogPanel
            // 
            resources.ApplyResources(this.analogPanel, "analogPanel");
            this.analogPanel.Name = "analogPanel";
            // 
            // tabDigital
            // 
            this.tabDigital.Controls.Add(this.digitalPanel);
            this.tabDigital.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabDigital.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabDigital.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabDigital, "tabDigital");
            this.tabDigital.Name = "tabDigital";
            this.tabDigital.SelectBackColor = System.Drawing.Color.Empty;
            this.tabDigital.Selected = false;
            this.tabDigital.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabDigital.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // digitalPanel
            // 
            resources.ApplyResources(this.digitalPanel, "digitalPanel");
            this.digitalPanel.Name = "digitalPanel";
            // 
            // LogixXplorerDiagnoseControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "LogixXplorerDiagnoseControl";
            this.tabControl1.ResumeLayout(false);
            this.tabAnalog.ResumeLayout(false);
            this.tabDigital.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
