using System.Windows.Forms;

namespace qualelia.Client
{
    /// <summary>
    /// The page of a playback module (CPlaybackChannel; the first commit's explorer opens it for playback modules,
    /// TreeViewPresenters.cs): the file module it plays back, its timebase and which file signal each of its signals
    /// plays. The playback interface page calls RefreshConfig after it made the playback modules anew.
    /// </summary>
    public class PlaybackModuleControl : UserControl, iomid
    {
        private readonly Label header = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 40 };
        private readonly ListView signals = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true, HideSelection = false };
        private iocalv module;

        public PlaybackModuleControl()
        {
            Name = "PlaybackModuleControl";
            signals.Columns.Add("Signal", 80);
            signals.Columns.Add("Name", 200);
            signals.Columns.Add("File signal", 200);
            Controls.Add(signals);
            Controls.Add(header);
        }

        /// <summary>Shows the module again as the configuration now holds it.</summary>
        public void RefreshConfig()
        {
            signals.Items.Clear();
            CPlaybackChannel playback = module as CPlaybackChannel;
            if (playback == null)
            {
                header.Text = "";
                return;
            }
            header.Text = playback.DisplayName + "\r\nFile module " + playback.FileModuleNr + ", timebase " + playback.FileMinTimebase / 10000.0 + " ms";
            foreach (iocals link in playback.Links)
                foreach (iocbao signal in System.Linq.Enumerable.Concat<iocbao>(link.iocag, link.iocah))
                    if (signal.ctrlKey != "dummy")
                        signals.Items.Add(new ListViewItem(new[] { signal.Id.ToString(), signal.Name ?? "", signal.ctrlKey ?? "" }));
        }

        void iomid.iomax(object data, object context)
        {
            module = data as iocalv ?? (data as iocals)?.ioca;
            RefreshConfig();
        }

        void iomid.iomay()
        {
        }
    }
}
