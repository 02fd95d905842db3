using System.Windows.Forms;
using qualelia.IoConfiguration;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Controls
{
    /// <summary>
    /// Base of the I/O manager's configuration plug-in pages: a tab control whose first tab holds the
    /// general settings of the module shown (m_nodeModule) and, when shown, an OPC tab; below it the
    /// button that sets the settings for the current module.
    /// </summary>
    internal abstract class ConfigPlugin_IOManagerBase : UserControl
    {
        protected TabControl tabControl;
        protected IoModule m_nodeModule;
        protected Button m_btSetForCurrentModule;
        private readonly TabPage tabPageGeneral;
        private readonly TabPage tabPageOPC;
        private readonly PropertyGrid generalGrid;

        protected ConfigPlugin_IOManagerBase()
        {
            this.generalGrid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };
            this.tabControl = new TabControl { Dock = DockStyle.Fill, ImageList = qualelia.IoConfiguration.SignalTreeImageList.List };
            this.tabPageGeneral = new TabPage(ManagerStrings.Get("General"), this.generalGrid);
            this.tabPageOPC = new TabPage("OPC", new Panel());
            this.tabControl.TabPages.Add(this.tabPageGeneral);
            this.m_btSetForCurrentModule = new Button { Dock = DockStyle.Bottom, Text = ManagerStrings.Get("SetForCurrentModule"), Enabled = false };
            this.m_btSetForCurrentModule.Click += (sender, e) => this.UpdateView();
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.m_btSetForCurrentModule);
        }

        /// <summary>Shows the OPC tab (behind the general tab) or takes it away.</summary>
        protected virtual void ShowOPCTab(bool bShow)
        {
            bool shown = this.tabControl.TabPages.Contains(this.tabPageOPC);
            if (bShow && !shown)
                this.tabControl.TabPages.Add(this.tabPageOPC);
            else if (!bShow && shown)
                this.tabControl.TabPages.Remove(this.tabPageOPC);
        }

        /// <summary>Another module is shown (e is the module): the pages show its settings.</summary>
        public virtual void OnModuleSetChanged(object sender, object e)
        {
            this.m_nodeModule = e as IoModule;
            this.m_btSetForCurrentModule.Enabled = this.m_nodeModule != null && !this.m_nodeModule.IsReadOnly;
            // The configuration keeps no OPC settings of a module, so the OPC tab is not shown.
            this.ShowOPCTab(false);
            this.UpdateView();
        }

        /// <summary>Shows the module's settings anew.</summary>
        public virtual void UpdateView()
        {
            this.generalGrid.SelectedObject = this.m_nodeModule;
        }

        public abstract void Diagnose(qualelia.IDiagnoseProvider provider);

        public abstract void UpdateDiag(string strParam, int iObjId, object[] strSub);
    }

    /// <summary>A module of the configuration plug-in pages that sends e-mail messages.</summary>
    internal abstract class EmailSettingsNode : IoModule
    {
    }

    /// <summary>The e-mail tab of the configuration plug-in page: shows the e-mail settings of the module.</summary>
    internal class EmailFormatControl : UserControl
    {
        private readonly PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };

        public EmailFormatControl()
        {
            this.Controls.Add(this.grid);
        }

        public void Initialize(EmailSettingsNode node)
        {
            this.grid.SelectedObject = node;
        }

        /// <summary>Shows the settings anew (after an edit on another tab).</summary>
        public void UpdateView()
        {
            this.grid.Refresh();
        }
    }

    /// <summary>The I/O manager's texts by key, as the configuration plug-in pages ask for them.</summary>
    internal static class ManagerStrings
    {
        public static string Get(string key)
        {
            return global::iomf.ioma(key);
        }
    }
}
