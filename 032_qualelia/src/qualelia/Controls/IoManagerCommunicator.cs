using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Controls
{
    /// <summary>
    /// The live diagnostics of a FLEX unit link through the I/O manager: the values come with the
    /// answers to the diagnose requests the module page registers with the window's connection
    /// (its diagnostics pane puts them into the link's signals); while live diagnostics run (the
    /// diagnostics tab is shown) the tab lists the link's signals and shows their values again once
    /// a second. Stopping leaves the last values shown.
    /// </summary>
    public class IoManagerCommunicator : LiveDiagnosticsProvider
    {
        readonly Control page;
        readonly LinkSignalGrid grid = new LinkSignalGrid { Name = "liveDiagGrid", Dock = DockStyle.Fill, DpmsMode = true };
        readonly Timer timer = new Timer { Interval = 1000 };
        FlexUnitLink shown;

        public IoManagerCommunicator(Control page)
        {
            this.page = page;
            timer.Tick += (s, e) =>
            {
                if (this.page.IsDisposed)
                    StopLiveDiag();
                else
                    grid.RefreshValues();
            };
        }

        public override Control TabContents
        {
            get { return grid; }
        }

        public override void StartLiveDiag(FlexUnitLink link)
        {
            if (link != shown)
            {
                shown = link;
                grid.SetSignals(link == null ? new DeviceSignal[0] : link.Links.SelectMany(l => l.AnalogSignals.Concat(l.DigitalSignals)).ToArray());
            }
            else
                grid.RefreshValues();
            timer.Enabled = link != null;
        }

        public override void StopLiveDiag()
        {
            timer.Enabled = false;
        }
    }
}
