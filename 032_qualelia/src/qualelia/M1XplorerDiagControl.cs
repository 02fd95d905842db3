/*
 * Shows a device's signals on two tabs, one for analog and one for digital, each holding its own
 * M1XplorerDiagGrid. SetDevice gives the same device to both grids, and each grid builds its rows
 * from it. RequestDiagnose adds one request to a shared list and stores that request's index in
 * m_lastPageIndex. EvaluateDiagnose later reads the result at that same index and passes it to the
 * grid of the tab that is selected at that moment, so it only acts after a RequestDiagnose whose
 * list produced the results array. A tab change calls the owner's ioml.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia;
using Crownwood.DotNetMagic.Controls;

using cytaRio.Shared.Gui.Controls;

namespace qualelia
{
    internal class M1XplorerDiagControl : UserControl
    {
        private M1XplorerDiagGrid m_analogGrid, m_digitalGrid;

        private iomjl m_owner = null;

        private iocalv m_device = null;

        /// <summary>
        /// Index of this control's entry in the last request list; int.MaxValue before any request,
        /// which makes EvaluateDiagnose return without doing anything.
        /// </summary>
        private int m_lastPageIndex = int.MaxValue;

        /// <summary>
        /// Parameterless form with no owner, so a tab change notifies no one.
        /// </summary>
        public M1XplorerDiagControl() : this(null)
        {   
        }

        public M1XplorerDiagControl(iomjl owner)
        {
            m_lastPageIndex = int.MaxValue;

            InitializeComponent();

            m_owner = owner;
            // The flag is true for the digital grid only, and that grid's constructor then hides
            // the unit column.
            m_analogGrid = new M1XplorerDiagGrid(false);
            m_analogGrid.Dock = DockStyle.Fill;
            analogPanel.Controls.Add(m_analogGrid);

            m_digitalGrid = new M1XplorerDiagGrid(true);
            m_digitalGrid.Dock = DockStyle.Fill;
            digitalPanel.Controls.Add(m_digitalGrid);

            TabControlStyle.Style(tabControl1);
            tabControl1.IDE2005PixelBorder = true;
            tabControl1.SelectedIndex = 0;
            // Image indexes 0 and 1 of the shared list mark the analog and digital tabs.
            tabControl1.ImageList = SignalTreeImageList.List;
            this.tabAnalog.ImageIndex = 0;
            this.tabDigital.ImageIndex = 1;
        }

        public System.Windows.Forms.Control ControlPtr { get { return this; } }

        public iocalv Device { get { return m_device; } }
        public void SetDevice(iocalv device)
        {
            this.m_device = device;

            m_analogGrid.SetSignals(this.m_device, false);
            m_digitalGrid.SetSignals(this.m_device, true);
        }

        /// <summary>
        /// Exits without adding a request while there is no provider or no device; the evaluate
        /// step then keeps the index from the previous call.
        /// </summary>
        public void RequestDiagnose(IDiagnoseProvider diagProvider, List<DiagnoseRequest> requests, ref int reqTimeout)
        {
            if ((diagProvider == null) || (m_device == null))
                return;

            // Count before the Add is the new request's position, e.g. a list already holding 3
            // requests puts this one at index 3, where its result is later read.
            m_lastPageIndex = requests.Count;

            // Overwrites whatever timeout the caller passed in.
            reqTimeout = 250;

            //the base number where the 'diag collection' request is placed inside the array.
            int offset = 0;

            DiagnoseRequest req = new DiagnoseRequest();
            req.RequestType = DiagnoseRequestType.ModulesLocaleM1X1IdObj_GetValues;
            // Casting through object compiles for any type and throws InvalidCastException at run
            // time if the device is not an iocli.
            req.Id = ((iocli)(object)m_device).iocar;

            //if we're showing the analog tab, request analog values.
            //otherwise we need the digital values...
            req.Offset = offset + ((tabDigital.Selected) ? (1) : (0));

            requests.Add(req);
        }

        public void EvaluateDiagnose(object[] results)
        {
            // Also returns when the results array is shorter than the stored index, which covers
            // the int.MaxValue start value.
            if ((results == null) || (m_lastPageIndex >= results.Length))
                return;

            if (tabAnalog.Selected == true)
            {
                // Yields null if the entry is not a CM1XplorerSignalInfo array, and the grid then
                // clears all its rows.
                var cm1_analogSignalInfo = results[m_lastPageIndex] as CM1XplorerSignalInfo[];
                m_analogGrid.SetSignalValues(cm1_analogSignalInfo);
            }
            else if (tabDigital.Selected == true)
            {
                var cm1_digitalSignalInfo = results[m_lastPageIndex] as CM1XplorerSignalInfo[];
                m_digitalGrid.SetSignalValues(cm1_digitalSignalInfo);
            }
        }

        /// <summary>
        /// Passes every tab switch on to the owner, if there is one.
        /// </summary>
        private void tabControl1_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
        {
            if (m_owner != null)
                m_owner.ioml();
        }

        #region windows code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
        private Crownwood.DotNetMagic.Controls.TabPage tabAnalog;
        private System.Windows.Forms.Panel analogPanel;
        private Crownwood.DotNetMagic.Controls.TabPage tabDigital;
        private System.Windows.Forms.Panel digitalPanel;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(M1XplorerDiagControl));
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
            this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE;
            this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabAnalog,
            this.tabDigital});
            this.tabControl1.TextTips = true;
            this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl1_SelectionChanged);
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
            // M1XplorerDiagControl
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
    }
}
