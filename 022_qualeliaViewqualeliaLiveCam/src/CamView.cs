/*
 * Shows camera channels in a near-square grid of CamControls and keeps them in step with the data
 * provider, the monitor and the saved layout. AddChannel takes a reference on a channel, keeps its
 * IChannelInfo in infos under the channel id and adds a configured control to camControls, and
 * every change of that collection notifies the monitor and rebuilds the grid. OnChannelsUpdated
 * and ApplySettings push channel data and display settings into the controls again, and Dispose
 * gives back every reference taken. SaveToXml and LoadFromXml store channel ids, display settings
 * and the print background.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.qualeliaLiveCam.Properties;
using qualelia.View.Utility;

namespace qualelia.View.qualeliaLiveCam
{
    /// <summary>
    /// Shows the camera channels dropped on it side by side, one CamControl each. The camera and its
    /// server come from the channel (ICameraChannel); the monitor watches the servers' camera status
    /// and asks for OnChannelsUpdated when a camera's name changed there.
    /// </summary>
    public class CamView : IView, IPrintable
    {
        public const string PluginViewType = "CamView";

        readonly IViewHost host;
        readonly HostType hostType;
        /// <summary>
        /// Holds the camera grid that DoLayout rebuilds; its size is also PixelSize and the bitmap
        /// size Print draws from.
        /// </summary>
        readonly TableLayoutPanel mainControl = new TableLayoutPanel { BackColor = Color.Black, Size = new Size(400, 300) };
        readonly ObservableCollection<CamControl> camControls = new ObservableCollection<CamControl>();
        /// <summary>
        /// Maps a channel id to the info whose reference AddChannel took; a key here means the
        /// channel is shown, and Dispose releases these keys.
        /// </summary>
        readonly Dictionary<string, IChannelInfo> infos = new Dictionary<string, IChannelInfo>();
        readonly CamViewMonitor monitor;
        CamViewSettings settings = new CamViewSettings();
        PrintSettings printSettings = new PrintSettings();
        string name = Resources.CamView;

        public CamView(IViewHost host, HostType hostType)
        {
            this.host = host;
            this.hostType = hostType;
            monitor = new CamViewMonitor(this);
            // Any change of camControls hands the whole list to the monitor and lays the grid out
            // again, so callers only need to change the collection.
            camControls.CollectionChanged += (s, e) => { monitor.NotifyCamCollectionChanged(camControls); DoLayout(); };
        }

        public HostType HostType => hostType;
        public IList<CamControl> CamControls => camControls;
        public CamViewSettings Settings => settings;

        public Control MainControl => mainControl;
        public string ViewType => PluginViewType;
        public string ViewName { get { return name; } set { name = value; } }
        public bool Locked { get; set; }
        public bool Hidden { get; set; }
        public bool Realtime { get; set; } = true;
        public TimeSpan UpdateTime => TimeSpan.FromSeconds(1);

        public void AdvanceTime(long timeRef, bool resynchronize) { }
        public void HandleBeginDrag() { }
        public void HandleEndDrag() { }
        public event EventHandler BeginDrag { add { } remove { } }
        public event EventHandler EndDrag { add { } remove { } }

        /// <summary>Adds a camera channel; other channels and channels already shown are ignored.</summary>
        public void AddChannel(string id)
        {
            // Empty ids, ids already shown and a missing data provider end here before any
            // reference is taken, so a repeated drop adds nothing.
            if (string.IsNullOrEmpty(id) || infos.ContainsKey(id) || host?.DataProvider == null) return;
            IChannelInfo info = host.DataProvider.AddReferences(new[] { id })?.FirstOrDefault();
            // A channel that is no camera, or no info at all, is not shown, and the reference just
            // taken is given back.
            if (!(info?.Channel is ICameraChannel))
            {
                if (info != null) host.DataProvider.RemoveReferences(new[] { id });
                return;
            }
            infos.Add(id, info);
            var cc = new CamControl(id) { Dock = DockStyle.Fill };
            // Configured before it is added, so server and camera are already set when the
            // collection change notifies the monitor.
            UpdateControl(cc, info);
            camControls.Add(cc);
        }

        public void GetChannels(List<string> channels)
        {
            channels.AddRange(camControls.Select(c => c.ChannelId));
        }

        /// <summary>Reads camera, server and name of every camera again from its channel.</summary>
        public void OnChannelsUpdated()
        {
            // Controls whose id has no info stay as they are; the monitor is told afterwards
            // because a server address may have changed.
            foreach (CamControl cc in camControls)
                if (infos.TryGetValue(cc.ChannelId, out IChannelInfo info))
                    UpdateControl(cc, info);
            monitor.NotifyCamCollectionChanged(camControls);
        }

        void UpdateControl(CamControl cc, IChannelInfo info)
        {
            var cam = info.Channel as ICameraChannel;
            cc.Server = cam?.VideoServer;
            cc.Camera = cam?.Camera;
            // The channel name is shown when set, else the camera name; setting Camera also sends
            // the Live command to the player again.
            cc.CameraName = string.IsNullOrEmpty(info.Channel?.Name) ? cam?.Camera : info.Channel.Name;
            cc.ApplySettings(settings);
        }

        void DoLayout()
        {
            mainControl.SuspendLayout();
            mainControl.Controls.Clear();
            mainControl.ColumnStyles.Clear();
            mainControl.RowStyles.Clear();
            int n = camControls.Count;
            // Columns are the square root of the count rounded up, rows just enough to hold all: 5
            // cameras give 3 by 2, 4 give 2 by 2, and 0 still gives one cell.
            int cols = Math.Max(1, (int)Math.Ceiling(Math.Sqrt(n)));
            int rows = Math.Max(1, (n + cols - 1) / cols);
            mainControl.ColumnCount = cols;
            mainControl.RowCount = rows;
            for (int i = 0; i < cols; i++) mainControl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / cols));
            for (int i = 0; i < rows; i++) mainControl.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / rows));
            // Fills row by row: with 3 columns, control 3 lands in column 0 of row 1.
            for (int i = 0; i < n; i++) mainControl.Controls.Add(camControls[i], i % cols, i / cols);
            mainControl.ResumeLayout();
        }

        public void ApplySettings(CamViewSettings newSettings)
        {
            // Existing controls get the new object here; controls created later get it through
            // UpdateControl.
            settings = newSettings;
            foreach (CamControl cc in camControls) cc.ApplySettings(settings);
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement(PluginViewType);
            foreach (CamControl cc in camControls)
                xmlOut.WriteElementString("channelId", cc.ChannelId);
            settings.SaveToXml(xmlOut);
            printSettings.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
        }

        public void LoadFromXml(XmlNode xmlIn)
        {
            XmlNode node = xmlIn[PluginViewType];
            if (node == null) return;
            var loaded = new CamViewSettings();
            loaded.LoadFromXml(node);
            // Settings are applied before the channels are added, so each control created below
            // gets the loaded settings through UpdateControl.
            ApplySettings(loaded);
            printSettings = PrintSettings.LoadFromXml(node);
            // Each id goes through AddChannel, so ids that are not camera channels and repeated
            // ids are dropped.
            foreach (XmlNode channelNode in node.SelectNodes("channelId"))
                AddChannel(channelNode.InnerText);
        }

        public Size PixelSize => mainControl.Size;

        public void Print(Graphics g, Rectangle bounds)
        {
            using (var brush = new SolidBrush(printSettings.GetColor(ColorPurpose.Background, Color.White)))
                g.FillRectangle(brush, bounds);
            // A grid with no area cannot be drawn to a bitmap, so only the background is printed.
            if (mainControl.Width <= 0 || mainControl.Height <= 0) return;
            using (var bmp = new Bitmap(mainControl.Width, mainControl.Height))
            {
                mainControl.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                g.DrawImage(bmp, bounds);
            }
        }

        public void Dispose()
        {
            // Stops the monitor first, then gives back all channel references in one call before
            // disposing the controls.
            monitor.Dispose();
            if (host?.DataProvider != null && infos.Count > 0)
                host.DataProvider.RemoveReferences(infos.Keys.ToArray());
            infos.Clear();
            foreach (CamControl cc in camControls) cc.Dispose();
            mainControl.Dispose();
        }

        /// <summary>The print colour of the camera view: the background around and behind the pictures.</summary>
        public class PrintSettings : PrintColorSettings
        {
            const string Section = @"CamView\Printing";

            public PrintSettings()
            {
                // The background is the only print colour, so index 0 below refers to it; its
                // default comes from the registry, else white.
                printColors.Add(new PrintColor(Resources.Background, ColorPurpose.Background,
                    CamViewPlugin.Profiler.ReadProfileColor(Section, "Background", Color.White)));
            }

            public void SaveToXml(XmlWriter xmlOut)
            {
                // Stored as eight hex digits of the ARGB value, e.g. white as FFFFFFFF.
                xmlOut.WriteElementString("PrintBackground", printColors[0].Color.ToArgb().ToString("X8"));
            }

            public static PrintSettings LoadFromXml(XmlNode xmlIn)
            {
                // A missing PrintBackground element keeps the registry default read by the
                // constructor.
                var res = new PrintSettings { Defaults = false };
                res.printColors[0].Color = xmlIn.LoadElementColor("PrintBackground", res.printColors[0].Color);
                return res;
            }
        }
    }
}
