/*
 * Shows one module's diagnostic signals on two tabs, each holding a grid, and asks a diagnose
 * provider for data only for the tab that is visible. Setting Module binds both grids.
 * RequestDiagnose or a tab switch then registers a single request, with Offset 0 for the analog
 * tab and 1 for the digital tab, and keeps the id the provider returns. OnDiagnoseData accepts
 * only data carrying that id and passes the first element to the selected tab's grid, so replies
 * to an earlier request are ignored after a switch.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using cytaRio.Shared;
using cytaRio.Shared.Gui.Controls;
using qualelia.IoConfiguration;

namespace qualelia.Client
{

    public class AbEthDiagnoseControl : System.Windows.Forms.UserControl
    {
        private Crownwood.DotNetMagic.Controls.TabControl tabControl;
        private Crownwood.DotNetMagic.Controls.TabPage tabAnalog;
        private Crownwood.DotNetMagic.Controls.TabPage tabDigital;



        private System.ComponentModel.IContainer components;
        private AbEthDiagnoseGrid analogGrid;
        private System.Windows.Forms.Panel analogPanel;
        private System.Windows.Forms.Panel digitalPanel;
        private AbEthDiagnoseGrid digitalGrid;

        /// <summary>
        /// Module whose number is sent with each request; SetRequests does nothing while it is
        /// null.
        /// </summary>
        private iocalv module;


        #region Initialisierung
        /// <summary>
        /// Id returned by the last successful provider.SetRequests call. It is -1 until then, so
        /// before the first request only data with id -1 gets through OnDiagnoseData.
        /// </summary>
        private int requestId;
        public AbEthDiagnoseControl()
        {
            this.requestId = -1;
            this.InitializeComponent();
            

		    // The grids are added to panels that InitializeComponent creates, so this must run
		    // after that call.
		    this.analogGrid = new AbEthDiagnoseGrid();
		    this.analogGrid.Dock = System.Windows.Forms.DockStyle.Fill;
		    this.analogPanel.Controls.Add(this.analogGrid);

		    this.digitalGrid = new AbEthDiagnoseGrid();
		    this.digitalGrid.Dock = System.Windows.Forms.DockStyle.Fill;
		    this.digitalPanel.Controls.Add(this.digitalGrid);
            TabControlStyle.Style(this.tabControl);
            this.tabControl.IDE2005PixelBorder = true;
            this.tabControl.SelectedIndex = 0;
            // Bilder für Diagnose Tabs
            this.tabControl.ImageList = SignalTreeImageList.List;
            // Indices into SignalTreeImageList.List: entry 0 for the analog tab and entry 1 for
            // the digital tab.
            this.tabAnalog.ImageIndex = 0;
            this.tabDigital.ImageIndex = 1;

        }
        #endregion
        /// <summary>
        /// Releases the resources used by the form.
        /// </summary>
        /// <param name="disposing">True if releasing managed and unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer generated GUI Layout stuff here.
        /// This function can be changed using the form designer.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AbEthDiagnoseControl));
            this.tabControl = new Crownwood.DotNetMagic.Controls.TabControl();
            this.tabAnalog = new Crownwood.DotNetMagic.Controls.TabPage();
            this.analogPanel = new System.Windows.Forms.Panel();
            this.tabDigital = new Crownwood.DotNetMagic.Controls.TabPage();
            this.digitalPanel = new System.Windows.Forms.Panel();

            this.tabControl.SuspendLayout();
            this.tabAnalog.SuspendLayout();
            this.tabDigital.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
            resources.ApplyResources(this.tabControl, "tabControl1");
            this.tabControl.IDEPixelBorder = true;
            this.tabControl.MediaPlayerDockSides = false;
            this.tabControl.Name = "tabControl1";
            this.tabControl.OfficeDockSides = false;
            this.tabControl.SelectedIndex = 0;
            this.tabControl.ShowArrows = false;
            this.tabControl.ShowClose = false;
            this.tabControl.ShowDropSelect = false;
            this.tabControl.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
            this.tabControl.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabAnalog,
            this.tabDigital});
            this.tabControl.TextTips = true;
            this.tabControl.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl_SelectionChanged);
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
            // AbEthDiagnoseControl
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "AbEthDiagnoseControl";
            this.tabControl.ResumeLayout(false);
            this.tabAnalog.ResumeLayout(false);
            this.tabDigital.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        //bindet FB und aktualisiert Analog/Digital Anzeige
        public iocalv Module
        {
            set
            {
                this.module = value;
                // The same module fills both grids; the flag picks the digital (true) or analog
                // (false) signal list and layout key.
                this.analogGrid.SetModule(this.module, false);
                this.digitalGrid.SetModule(this.module, true);
            }
            get { return this.module; }
        }
        public void RequestDiagnose()
        {
            // Gets the provider with argument false and delegates, so callers without a provider
            // reference can refresh the request.
            qualelia.IDiagnoseProvider provider = iomjp.ape.iomhb(false);
            this.SetRequests(provider);
        }
        public void SetRequests(qualelia.IDiagnoseProvider provider)
        {
            if (provider == null || this.module == null)
            {
                return;
            }
            try
            {
                int moduleNr = this.module.ModuleNr;
                int interval = 250;
                // Only the selected tab gets a request; the other tab receives no data until it is
                // selected.
                qualelia.DiagnoseRequest[] requests = new qualelia.DiagnoseRequest[1];
                if (this.tabAnalog.Selected)
                {
                    requests[0] = new qualelia.DiagnoseRequest();
                    requests[0].RequestType = (qualelia.DiagnoseRequestType)51;
                    requests[0].Id = moduleNr;
                    requests[0].Offset = 0;
                }
                else if (this.tabDigital.Selected)
                {
                    requests[0] = new qualelia.DiagnoseRequest();
                    requests[0].RequestType = (qualelia.DiagnoseRequestType)51;
                    requests[0].Id = moduleNr;
                    requests[0].Offset = 1;
                }
                // If building the request or this call throws, the exception is swallowed and
                // requestId keeps its previous value.
                this.requestId = provider.SetRequests(requests, interval);
            }
            catch (Exception)
            {

            }
        }
        // wird vom Provider aufgerufen, sobald neue Daten anliegen
        public void OnDiagnoseData(string name, int id, object[] data)
        {
            // Drops empty payloads and data from any request other than the latest one.
            if (id != this.requestId || data == null || data.Length < 1)
            {
                return;
            }
            if (this.tabAnalog.Selected)
            {
                // If the element is of another type, the cast yields null, which UpdateSignals
                // turns into "?" in every row.
                qualelia.IoConfiguration.CABEthSignalInfo[] analogSignals = data[0] as qualelia.IoConfiguration.CABEthSignalInfo[];
                this.analogGrid.UpdateSignals(analogSignals);
            }
            else if (this.tabDigital.Selected)
            {
                qualelia.IoConfiguration.CABEthSignalInfo[] digitalSignals = data[0] as qualelia.IoConfiguration.CABEthSignalInfo[];
                this.digitalGrid.UpdateSignals(digitalSignals);
            }
        }

        private void tabControl_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
        {
            // Switching tabs registers the request again so its Offset matches the newly visible
            // tab.
            this.RequestDiagnose();
        }
    }
}
