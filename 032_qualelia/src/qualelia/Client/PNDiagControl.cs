using System.Windows.Forms;

namespace qualelia.Client
{
    /// <summary>
    /// The diagnostics page of a PROFINET device (the page of its module node): one tab per device position of the
    /// device (X40 and X41, and the TAP X42, the sniffer slot), each holding the panel that CreateEmptyDiag makes
    /// for it. Handed the device (iomid), it hands each panel the device and its position; the diagnose provider and
    /// the answers go on to the panel of the selected tab (iomih, IDiagnoseControl), each panel reading only the
    /// answers to its own requests.
    /// </summary>
    internal class PNDiagControl : UserControl, IDiagnoseControl, iomid, iomih
    {
        private static readonly string[] positions = { "X40", "X41", "X42: TAP" };

        private readonly TabControl tabControl;
        private readonly IDiagnoseControl[] panels = new IDiagnoseControl[positions.Length];
        private IocashPNInet device;

        public PNDiagControl()
        {
            tabControl = new TabControl { Name = "tabControl", Dock = DockStyle.Fill };
            Controls.Add(tabControl);
        }

        /// <summary>The panel of a position: the PROFINET bus page of the device's interface, for a sniffer slot too.</summary>
        protected virtual IDiagnoseControl CreateEmptyDiag(bool sniffer)
        {
            return new PNBusControl();
        }

        private IDiagnoseControl SelectedPanel
        {
            get { return tabControl.SelectedIndex < 0 ? null : panels[tabControl.SelectedIndex]; }
        }

        void iomid.iomax(object data, object context)
        {
            device = context as IocashPNInet ?? (data as IoConfigNode)?.Entry as IocashPNInet;
            if (tabControl.TabPages.Count == 0)
            {
                for (int i = 0; i < positions.Length; i++)
                {
                    panels[i] = CreateEmptyDiag(i == 2);
                    Control panel = (Control)panels[i];
                    panel.Dock = DockStyle.Fill;
                    TabPage page = new TabPage(positions[i]);
                    page.Controls.Add(panel);
                    tabControl.TabPages.Add(page);
                }
            }
            for (int i = 0; i < positions.Length; i++)
                (panels[i] as iomid)?.iomax(new IoConfigNode(device), i);
        }

        void iomid.iomay()
        {
            foreach (IDiagnoseControl panel in panels)
                (panel as iomid)?.iomay();
        }

        void iomih.ionl(IDiagnoseProvider provider)
        {
            if (device != null)
                (SelectedPanel as iomih)?.ionl(provider);
        }

        void iomih.iomac(string name, int id, object[] results)
        {
            (SelectedPanel as iomih)?.iomac(name, id, results);
        }

        void IDiagnoseControl.ClearDiagnose(IDiagnoseProvider provider)
        {
            SelectedPanel?.ClearDiagnose(provider);
        }

        void IDiagnoseControl.UpdateDiagnoseInfo(string text, int type, object[] args)
        {
            SelectedPanel?.UpdateDiagnoseInfo(text, type, args);
        }
    }
}
