using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using CTabControl = Crownwood.DotNetMagic.Controls.TabControl;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// Page of a control module (a module of a controller's CPU): the module page's tabs (tabs) with the
    /// control module's configuration tab (tabConfig, holding its option pages), and the tabs of the CPU's
    /// data interfaces and interface statistics, each a list of the module's signals. When a module is shown its
    /// subclass decides from the module's signals which of them it shows (On_HardwareDLLsLoaded).
    /// </summary>
    public abstract class ControlModule : ModuleControl
    {
        protected readonly TabbedGroups tabOptionPages = new TabbedGroups { Dock = DockStyle.Fill };
        protected readonly HPCiSignalListControl hpciDataInterfaceControl1 = new HPCiSignalListControl { Dock = DockStyle.Fill };
        protected readonly HPCiSignalListControl hpcCpuItfStatsControl1 = new HPCiSignalListControl { Dock = DockStyle.Fill };
        protected readonly CTabPage tabConfig;
        protected readonly CTabPage tabDataInterfaces;
        protected readonly CTabPage tabHPCiItfStats;

        protected ControlModule()
        {
            tabConfig = new CTabPage(global::iomf.ioma("Configuration"), tabOptionPages);
            tabs.TabPages.Add(tabConfig);
            tabDataInterfaces = new CTabPage(global::iomf.ioma("DataInterfaces"), hpciDataInterfaceControl1);
            tabHPCiItfStats = new CTabPage(global::iomf.ioma("InterfaceStatistics"), hpcCpuItfStatsControl1);
        }

        protected CTabControl tabs => iomcv;

        /// <summary>The module shown.</summary>
        protected iocalv moduleInfoBase => iomcz;

        /// <summary>A module was shown: the subclass shows the tabs its signals need (offline: active signals only).</summary>
        public override void onActivated(object sender, object module)
        {
            base.onActivated(sender, module);
            if (moduleInfoBase != null)
                On_HardwareDLLsLoaded(false);
        }

        protected abstract void On_HardwareDLLsLoaded(bool isOnline);
    }
}
