using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.Client;
using qualelia.Client.Data;
using qualelia.HD.Client.Interfaces;
using qualelia.IoConfiguration;
using cytaRio.Shared.Gui.Data;

namespace cytaRio
{
    /// <summary>
    /// Panel of an HD data store level: SetIoConfiguration shows a level (an
    /// IOManagerConfiguration), ItemStatusChanged follows its lock or active state, SetServerEvents
    /// writes the edited events back into the level.
    /// </summary>
    public interface IHDArchiverLevelControl
    {
        void SetIoConfiguration(object ioConfiguration);
        void ItemStatusChanged();
        void SetServerEvents();
    }

    /// <summary>
    /// Names and images of the channels of an HD event configuration. Signal ids are resolved in
    /// the I/O configuration being edited (which may differ from the one the client is connected
    /// to); other ids (HD channels, text channels) go to the client's id parser. The id
    /// "{t:*CLIENT_ID*}" is the text channel holding the client's id.
    /// </summary>
    internal class EventContext : IChannelIdParser
    {
        private const string ClientIdChannel = "{t:*CLIENT_ID*}";
        private readonly IChannelIdParser clientParser;
        private CIoConfig ioConfig;

        public EventContext(ClientInstanceControl clientInstanceControl, CIoConfig ioConfig)
        {
            clientParser = new ibafg(clientInstanceControl);
            this.ioConfig = ioConfig;
        }

        public void UpdateIoconfig(CIoConfig config)
        {
            ioConfig = config;
        }

        private CSignal FindSignal(string id)
        {
            SignalId signalId;
            if (ioConfig == null || id == null || !PdaId.ParseSignalId(id, out signalId))
                return null;
            return ioConfig.Search(signalId);
        }

        private CGroup FindVector(string id)
        {
            string name;
            if (ioConfig == null || id == null || !PdaId.ParseVectorId(id, out name))
                return null;
            return Array.Find(ioConfig.Groups, g => g.Name == name);
        }

        public ChannelType GetChannelType(string id)
        {
            if (id == ClientIdChannel)
                return ChannelType.Text;
            CSignal signal = FindSignal(id);
            if (signal != null)
                return signal.IsText ? ChannelType.Text : signal.Digital ? ChannelType.Digital : ChannelType.Analog;
            return clientParser.GetChannelType(id);
        }

        public string GetDisplayName(string id)
        {
            CSignal signal = FindSignal(id);
            if (signal != null)
                return signal.Name;
            CGroup vector = FindVector(id);
            if (vector != null)
                return vector.Name;
            return clientParser.GetDisplayName(id);
        }

        public int GetChannelDimension(string id)
        {
            if (FindSignal(id) != null)
                return 1;
            CGroup vector = FindVector(id);
            if (vector != null)
                return vector.Signals.Length;
            return clientParser.GetChannelDimension(id);
        }

        public Image GetImage(string id)
        {
            if (id == ClientIdChannel)
                return SignalTreeImageList.List.Images[SignalTreeImages.Text];
            CSignal signal = FindSignal(id);
            if (signal != null)
                return SignalTreeImageList.List.Images[signal.ImageIndex];
            if (FindVector(id) != null)
                return SignalTreeImageList.List.Images[SignalTreeImages.Vector];
            return clientParser.GetImage(id);
        }
    }

    /// <summary>
    /// Trigger panel of the local HD events (HDEventTriggerCtrl); IoConfiguration is the
    /// configuration its trigger signal is picked from.
    /// </summary>
    internal class TriggerHandler : HDEventTriggerCtrl
    {
        private CIoConfig ioConfiguration;

        public CIoConfig IoConfiguration
        {
            get { return ioConfiguration; }
            set
            {
                ioConfiguration = value;
                IoConfig = value;
            }
        }
    }

    /// <summary>
    /// The client's channel tree with a search bar above it (ShowToolbar). Return in the search box
    /// selects the channels whose name matches.
    /// </summary>
    internal class SignalSelectorControl : UserControl
    {
        private readonly ToolStrip toolbar = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
        private readonly ToolStripTextBox searchBox = new ToolStripTextBox();

        public SignalSelectorControl(ClientInstanceControl clientInstanceControl)
        {
            ChannelTree = new SignalSelectorTree(clientInstanceControl);
            Control tree = ChannelTree.Control;
            tree.Dock = DockStyle.Fill;
            toolbar.Items.Add(new ToolStripLabel("Search:"));
            toolbar.Items.Add(searchBox);
            searchBox.KeyDown += OnSearchKeyDown;
            Controls.Add(tree);
            Controls.Add(toolbar);
        }

        public SignalSelectorTree ChannelTree { get; }

        public bool ShowToolbar
        {
            get { return toolbar.Visible; }
            set { toolbar.Visible = value; }
        }

        private void OnSearchKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter || searchBox.Text.Length == 0)
                return;
            e.SuppressKeyPress = true;
            var found = ChannelTree.Search(searchBox.Text, false);
            if (found == null || found.Count == 0)
                return;
            string[] ids = new string[ChannelTree.MultiSelect ? found.Count : 1];
            for (int i = 0; i < ids.Length; i++)
                ids[i] = found[i].Id;
            ChannelTree.SelectChannels(ids);
        }
    }

    /// <summary>The client's channel tree over a given I/O configuration (Config).</summary>
    internal class SignalSelectorTree : qualeliaVision.ChannelTree
    {
        private CIoConfig config;

        public SignalSelectorTree(ClientInstanceControl clientInstanceControl)
            : base(clientInstanceControl, false)
        {
        }

        public CIoConfig Config
        {
            get { return config; }
            set
            {
                config = value;
                SetIoConfig(value);
            }
        }
    }
}
