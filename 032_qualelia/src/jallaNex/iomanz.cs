using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.IoConfiguration;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace jallaNex
{
    /// <summary>
    /// Usercontrol for showing the diagnose information of a MMS connection
    /// </summary>
    internal class iomanz : UserControl
    {
        /// <summary>
        /// The analog grid sits in the analog tab panel and the digital grid in the digital one.
        /// Each keeps its own rows.
        /// </summary>
        private iomany m_mmsDiagGrd;
        private iomany m_mmsDiagDigiGrd;

        #region constructors

        /// <summary>
        /// Default Constructor.
        /// Initializes a diagnose control without a module
        /// </summary>
        public iomanz() : this(null)
        {
        }

        /// <summary>
        /// Constructor.
        /// Initializes a diagnose control with a given module
        /// </summary>
        /// <param name="parent">The module owning this control</param>
        public iomanz(iomjl parent)
        {
            InitializeComponent();

            m_parent = parent;

            // false builds the analog grid, which keeps its unit column visible.
            m_mmsDiagGrd = new iomany(false);
            m_mmsDiagGrd.Dock = DockStyle.Fill;
            this.analogPanel.Controls.Add(m_mmsDiagGrd);

            m_mmsDiagDigiGrd = new iomany(true);
            m_mmsDiagDigiGrd.Dock = DockStyle.Fill;
            this.digitalPanel.Controls.Add(m_mmsDiagDigiGrd);
            // Initialize the tabcontrol appearance
            cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl1);
            tabControl1.IDE2005PixelBorder = true;

            tabControl1.SelectedIndex = 0;
            tabControl1.ImageList = SignalTreeImageList.List;
            tabAnalog.ImageIndex = 0;
            tabDigital.ImageIndex = 1;    // TabDigital
        }
        #endregion

        #region public interface

        /// <summary>
        /// required for maintab interface
        /// </summary>
        public Control UserControl
        {
            get { return this; }
        }

        /// <summary>
        /// Gets the module for which this control is showing diagnostic info
        /// </summary>
        public iocalv Module
        {
            get { return m_mod; }
        }

        /// <summary>
        /// Interface for the maintab to show diagnostic information
        /// </summary>
        /// <param name="mod">the module for which diagnostic information is requested</param>
        public void SetModule(iocalv mod)
        {
            // Both grids are reset for the new module, so readings from the previous module
            // disappear from both tabs.
            m_mod = mod;
            m_mmsDiagGrd.SetModule(m_mod, false);
            m_mmsDiagDigiGrd.SetModule(m_mod, true);
        }

        /// <summary>
        /// Interface where the given module can put the diagnostic requests
        /// </summary>
        /// <param name="mod">The ABB MMs module</param>
        /// <param name="reqList">List of IDiagnoseRequests</param>
        /// <param name="retryMs">Suggest how many milliseconds before trying to get diagnostic info again</param>
        public void AddRequestedDiagInfo(IDiagnoseProvider mod, System.Collections.Generic.List<qualelia.DiagnoseRequest> reqList, ref int retryMs)
        {
            // No request is added until a module has been set.
            if (mod == null || m_mod == null)
                return;

            // Prepare request for info
            m_reqIdx = reqList.Count;
            // The caller is asked to poll again after 250 ms.
            retryMs = 250;

            int offset = 0; // no offset is possible for this module

            // Prepare the diagnostic request to read the named value
            qualelia.DiagnoseRequest req = new qualelia.DiagnoseRequest();
            req.RequestType = qualelia.DiagnoseRequestType.AbbMmsReadSignalInfo;
            req.Id = m_mod.ModuleNr;
            // The offset tells which signal set is requested: 0 for analog, 1 for digital. Only
            // the selected tab's signals are read.
            req.Offset = offset + (tabDigital.Selected ? 1 : 0);
            reqList.Add(req);
        }

        /// <summary>
        /// Interface for filling in the data from the diagnostic request
        /// </summary>
        /// <param name="responseList">Array of diagnostic responses</param>
        public void UpdateRequestedDiagInfo(object[] responseList)
        {
            // m_reqIdx starts at int.MaxValue, so nothing is read before the first request has
            // been added.
            if (responseList == null || m_reqIdx >= responseList.Length)
                return;

            // The response goes to the grid of the tab selected at this moment.
            if (this.tabAnalog.Selected)
            {
                // A response of another type becomes null through "as", which clears the grid rows
                // to "?".
                qualelia.IoConfiguration.CAbbMmsSignalInfo[] sigInfos = responseList[m_reqIdx] as qualelia.IoConfiguration.CAbbMmsSignalInfo[];
                m_mmsDiagGrd.UpdateReadInfo(sigInfos);
            }
            else if (this.tabDigital.Selected)
            {
                CAbbMmsSignalInfo[] sigInfos = responseList[m_reqIdx] as CAbbMmsSignalInfo[];
                m_mmsDiagDigiGrd.UpdateReadInfo(sigInfos);
            }
        }
        #endregion

        #region event handlers

        /// <summary>
        /// Called when the selected tab has changed, notifies the parent.
        /// </summary>
        private void OnSelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
        {
            // fire event
            if (m_parent != null)
                m_parent.SetDiagAvailable();
        }
        #endregion

        #region methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(iomanz));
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
            // analogPanel
            // 
            resources.ApplyResources(this.analogPanel, "analogPanel");
            this.analogPanel.Name = "analogPanel";
            // 
            // digitalPanel
            // 
            resources.ApplyResources(this.digitalPanel, "digitalPanel");
            this.digitalPanel.Name = "digitalPanel";
            // 
            // OpcUAClientDiagnoseControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "OpcUAClientDiagnoseControl";
            this.tabControl1.ResumeLayout(false);
            this.tabAnalog.ResumeLayout(false);
            this.tabDigital.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        #region data members
        /// <summary>
        /// index of the last inserted diagnostic request.
        /// </summary>
        private int m_reqIdx = int.MaxValue;

        private iomjl m_parent = null;
        private iocalv m_mod;

        private System.ComponentModel.IContainer components = null;
        private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
        private Crownwood.DotNetMagic.Controls.TabPage tabAnalog;
        private System.Windows.Forms.Panel analogPanel;
        private Crownwood.DotNetMagic.Controls.TabPage tabDigital;
        private System.Windows.Forms.Panel digitalPanel;
        #endregion
    }
}
