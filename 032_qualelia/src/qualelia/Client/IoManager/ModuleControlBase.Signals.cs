using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using IoNode = qualelia.Module.Common.IoNode;
using ModuleIoNode = qualelia.Module.Common.ModuleIoNode;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The form of the module page that shows a FLEX unit (the pages made with the diagnostics
    /// placement, ModuleControlBase(bool)): beside the general, analog and binary pages a "Signals"
    /// page lists the unit's signals as its device names them (devConfig) with the current values of
    /// the configured signals (m_IoConfigModule), and a "Summary" page shows the unit's passport; the
    /// general page gets the group with the button that reads the configuration from the device.
    /// The page fills the lists in UpdateSignalGrid, makes its passport in CreatePassport and reads
    /// the device in btSeparateConfig_LinkClicked.
    /// </summary>
    public partial class ModuleControlBase
    {
        protected GroupBox gbMain;
        protected Panel pnlButtons;
        protected LinkLabel btSeparateConfig;
        protected CTabPage xpageSignals;
        protected CTabPage xpageSummary;
        protected SplitContainer spData;
        protected Panel pnlSignals;
        DataGridView signalGrid;

        /// <summary>The configured unit: its signals with their ids and current values.</summary>
        protected internal IoNode m_IoConfigModule;

        /// <summary>The unit's signals as its device lists them.</summary>
        protected internal IoNode devConfig;

        /// <summary>The unit's passport shown on the summary page.</summary>
        protected Control m_passport;

        /// <summary>How the unit's links count: on a PADU-S the first link is the device's DPMS slot.</summary>
        protected TotalLoadType m_TotalLoadType;

        public ModuleControlBase(bool verticalDiagnostics)
        {
            m_verticalDiagnostics = verticalDiagnostics;
            gbMain = new GroupBox();
            pnlButtons = new Panel();
            btSeparateConfig = new LinkLabel();
            xpageSignals = new CTabPage();
            xpageSummary = new CTabPage();
            spData = new SplitContainer();
            pnlSignals = new Panel();
            signalGrid = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)spData).BeginInit();
            spData.SuspendLayout();

            gbMain.Name = "gbMain";
            gbMain.Text = iomf.ioma("Device");
            gbMain.Location = new Point(377, 180);
            gbMain.Size = new Size(170, 60);
            gbMain.Controls.Add(pnlButtons);
            pnlButtons.Name = "pnlButtons";
            pnlButtons.Dock = DockStyle.Fill;
            pnlButtons.Controls.Add(btSeparateConfig);
            btSeparateConfig.Name = "btSeparateConfig";
            btSeparateConfig.Dock = DockStyle.Top;
            btSeparateConfig.LinkBehavior = LinkBehavior.AlwaysUnderline;
            btSeparateConfig.LinkClicked += (s, e) => btSeparateConfig_LinkClicked(s, e);
            iomcw.Controls.Add(gbMain);

            // The signal list beside (or above) the diagnostics pane, which a page adds in AddDiagnosticsPane.
            spData.Name = "spData";
            spData.Dock = DockStyle.Fill;
            spData.Orientation = verticalDiagnostics ? Orientation.Vertical : Orientation.Horizontal;
            spData.Panel2Collapsed = true;
            spData.Panel1.Controls.Add(pnlSignals);
            pnlSignals.Name = "pnlSignals";
            pnlSignals.Dock = DockStyle.Fill;
            pnlSignals.Controls.Add(signalGrid);
            signalGrid.Name = "signalGrid";
            signalGrid.Dock = DockStyle.Fill;
            signalGrid.ReadOnly = true;
            signalGrid.AllowUserToAddRows = false;
            signalGrid.RowHeadersVisible = false;
            signalGrid.Columns.Add("Name", iomf.ioma("Name"));
            signalGrid.Columns.Add("Unit", iomf.ioma("Unit"));
            signalGrid.Columns.Add("Value", iomf.ioma("Value"));
            xpageSignals.Name = "xpageSignals";
            xpageSignals.Title = iomf.ioma("Signals");
            xpageSignals.Controls.Add(spData);
            xpageSummary.Name = "xpageSummary";
            xpageSummary.Title = iomf.ioma("Summary");
            iomcv.TabPages.Add(xpageSignals);
            iomcv.TabPages.Add(xpageSummary);
            AddDiagnosticsPane(verticalDiagnostics);

            spData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)spData).EndInit();
        }

        /// <summary>A unit shown on the signals form of the page: its lists, passport, texts and signals follow.</summary>
        public override void onActivated(object sender, object module)
        {
            base.onActivated(sender, module);
            if (xpageSignals == null || iomcz == null)
                return;
            m_IoConfigModule = new IoNode(iomcz);
            ModuleIoNode device = new ModuleIoNode(iomcz);
            devConfig = device;
            m_TotalLoadType = device.ParentSystem != null && device.ParentSystem.iojn is ModuleType.PADU4 or ModuleType.PADU4A4 or ModuleType.PADU8 or ModuleType.PADU24
                ? TotalLoadType.PadusFlex : TotalLoadType.Standard;
            if (m_passport != null)
            {
                xpageSummary.Controls.Remove(m_passport);
                m_passport.Dispose();
                m_passport = null;
            }
            CreatePassport();
            if (m_passport != null)
            {
                m_passport.Dock = DockStyle.Fill;
                xpageSummary.Controls.Add(m_passport);
            }
            btSeparateConfig.Enabled = !iomcz.IsReadOnly;
            RetranslateUi(this, module);
            UpdatePreview();
        }

        /// <summary>While the signals page is shown, the values of the unit's signals are asked for (ReadModuleData per link).</summary>
        protected override void AddDiagnoseRequests(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int updateTime)
        {
            base.AddDiagnoseRequests(provider, requests, ref updateTime);
            if (xpageSignals != null && xpageSignals.Selected)
                m_liveValues.ioma(iomcz, iocahb.All, requests, this);
        }

        /// <summary>The values arrived: the configured signals take them and the list shows them.</summary>
        public override void DiagnoseResponse(string networkId, int diagId, object[] data)
        {
            base.DiagnoseResponse(networkId, diagId, data);
            if (xpageSignals == null || data == null)
                return;
            m_liveValues.ioma(data);
            UpdatePreview();
        }

        readonly iome m_liveValues = new iome();

        /// <summary>Compares the lists again (UpdateSignalGrid) and shows the device's signals with their values.</summary>
        protected void UpdatePreview()
        {
            if (devConfig == null)
                return;
            m_IoConfigModule = new IoNode(iomcz);
            UpdateSignalGrid();
            signalGrid.Rows.Clear();
            foreach (IoNode.LinkInfo link in devConfig.Links)
                foreach (IoNode.SignalInfo signal in link.Inputs.Concat(link.Outputs))
                    signalGrid.Rows.Add(signal.Name, signal.Unit, double.IsNaN(signal.CurrentValue) ? "" : signal.CurrentValue.ToString());
        }
    }
}
