using System.Drawing;
using System.Windows.Forms;
using cytaRio.Shared.Inspectra;

namespace qualelia
{
    /// <summary>
    /// The page framework of IOManagerControlBase that a readable module page overrides (the Inspectra export
    /// options page): the module it shows (_module, SetModule) on the server it is connected to, its tabs
    /// (configMainSession, made when first used, with the module's settings in configure on its first tab), the
    /// hooks the page overrides, and the module configuration forms it opens.
    /// </summary>
    public partial class IOManagerControlBase
    {
        /// <summary>The module the page shows; null: none.</summary>
        protected iocalv _module;
        /// <summary>The server whose diagnose the page takes (HandleDiagnoseData).</summary>
        protected int _connectedServerID;
        private Crownwood.DotNetMagic.Controls.TabControl session;
        private PropertyGrid settings;

        /// <summary>The page's tabs; the first holds the module's settings (configure).</summary>
        protected Crownwood.DotNetMagic.Controls.TabControl configMainSession
        {
            get
            {
                if (session == null)
                {
                    session = new Crownwood.DotNetMagic.Controls.TabControl { Dock = DockStyle.Fill };
                    var page = new Crownwood.DotNetMagic.Controls.TabPage { Title = iomf.ioma("Configuration") };
                    page.Controls.Add(configure);
                    session.TabPages.Add(page);
                    Controls.Add(session);
                }
                return session;
            }
        }

        /// <summary>The module's settings.</summary>
        protected PropertyGrid configure
        {
            get
            {
                if (settings == null)
                {
                    settings = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = _module };
                    settings.PropertyValueChanged += (s, e) => configure_PropertyValueChanged(s, e);
                }
                return settings;
            }
        }

        /// <summary>Shows the module (null: none) of the server: unlinks the one shown, links the new one.</summary>
        public void SetModule(iocalv module, int serverId)
        {
            if (_module != null)
                DoCallsOnConfigurationControlUnlink();
            _module = module;
            _connectedServerID = serverId;
            if (settings != null)
                settings.SelectedObject = module;
            DoCallsOnSetModule();
            if (module != null)
                DoCallsOnConfigurationControlLink();
        }

        /// <summary>Takes the answers of the commands the page sends at once.</summary>
        public virtual void ReceiveExpressDiagData(IDiagnoseProvider diagnoseProvider)
        {
        }

        /// <summary>The request of the page's diagnose; null: none.</summary>
        public virtual DiagnoseRequest OutputDiagData()
        {
            return null;
        }

        /// <summary>Takes a diagnose answer of a server.</summary>
        public virtual void HandleDiagnoseData(string hostName, int serverId, object[] diagnoseData)
        {
        }

        protected virtual void DoCallsOnConfigurationControlLink()
        {
        }

        protected virtual void DoCallsOnConfigurationControlUnlink()
        {
        }

        protected virtual void DoCallsOnSetModule()
        {
        }

        /// <summary>Puts the page's own tabs from the index on.</summary>
        protected virtual void onSelectTab(int index)
        {
        }

        protected virtual void onConfigureConnectionsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        protected virtual void onRestartLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        /// <summary>Runs the module's calculation once for a test.</summary>
        protected virtual void doTestRun()
        {
        }

        protected virtual void configure_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
        }

        /// <summary>A profile of the module was replaced (number: its place).</summary>
        protected virtual void fireValueChanged(object s, InspectraProfileBase oldProf, InspectraProfileBase newProf, int num)
        {
        }

        /// <summary>Opens the configuration form of the kind over the object (its settings in a grid).</summary>
        protected void openModuleConfigForm(IOManagerHandler.configurationForms form, object overview)
        {
            using (var dialog = new ModuleConfigForm(iomf.ioma(form.ToString()), overview))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    DefinitionChanged();
            }
        }

        /// <summary>Opens the configuration form of the object (its settings in a grid).</summary>
        protected void openModuleConfig(object overview)
        {
            using (var dialog = new ModuleConfigForm(iomf.ioma("Configuration"), overview))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    DefinitionChanged();
            }
        }

        /// <summary>The module's definition changed: the window shows its node anew.</summary>
        protected void DefinitionChanged()
        {
            if (_module != null)
                iomjp.ape?.iomch(_module);
        }

        private sealed class ModuleConfigForm : PropertyGridForm
        {
            public ModuleConfigForm(string title, object selected) : base(title, new Size(480, 520), selected, false)
            {
            }
        }

        /// <summary>A caption panel of a page with a line (LineColor) along its top edge.</summary>
        public class linkCaption : Panel
        {
            public Color LineColor { get; set; } = SystemColors.ControlDark;

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                using (var pen = new Pen(LineColor))
                    e.Graphics.DrawLine(pen, 0, 0, Width, 0);
            }
        }
    }

    /// <summary>The configuration forms a module page opens (openModuleConfigForm).</summary>
    public static class IOManagerHandler
    {
        public enum configurationForms
        {
            lorderelConfigureBandSettings,
            lorderelConfigureCalculationSettings
        }
    }
}
