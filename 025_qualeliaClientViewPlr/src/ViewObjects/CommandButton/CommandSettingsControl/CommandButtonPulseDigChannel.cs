/*
 * Edits the channel a command button pulses, chosen from a channel tree limited to data in/out and
 * boolean channels, plus an extra unassigned entry. An empty channel id is shown as that entry and
 * saved back as an empty string.
 */
using qualelia.View.Utility;
using System.Windows.Forms;

namespace qualelia.Client.View.Plr.ViewObjects.CommandButton.CommandSettingsControl
{
    internal partial class CommandButtonPulseDigChannel : UserControl, ICommandButtonSettingsControl
    {
        /// <summary>
        /// Id of the special unassigned node; it stands for an empty CommandChannelID and is never
        /// stored itself.
        /// </summary>
        private const string InvalidId = "unassigned";
        private ChannelTreeCombobox cbSignal;

        public CommandButtonPulseDigChannel(IViewHost host)
        {
            InitializeComponent();
            // The tree combo takes the dummy's location, size and anchor and is added to the
            // dummy's parent; the dummy is then detached and disposed. The filter assignment
            // replaces the tree's filter rather than adding to it.
            cbSignal = new ChannelTreeCombobox(host as IViewHost2);
            cbSignal.Tree.Filter = ChannelTreeFilter.DataInAndOut | ChannelTreeFilter.Booleans;
            cbSignal.AddSpecialNode(InvalidId, Properties.Resources.Unassigned, Properties.Resources.Delete);
            cbSignal.Location = cbDummy.Location;
            cbSignal.Size = cbDummy.Size;
            cbSignal.Anchor = cbDummy.Anchor;
            cbSignal.MultiSource = true;
            cbDummy.Parent.Controls.Add(cbSignal);
            cbDummy.Parent = null;
            cbDummy.Dispose();
        }

        public void LoadSettings(CommandButtonCommand settings)
        {
            // Null and empty ids both map to the unassigned node.
            cbSignal.ChannelId = string.IsNullOrEmpty(settings.CommandChannelID) ? InvalidId : settings.CommandChannelID;
        }

        public void SaveSettings(CommandButtonCommand settings)
        {
            if (cbSignal.ChannelId == InvalidId)
                settings.CommandChannelID = string.Empty;
            else
                settings.CommandChannelID = cbSignal.ChannelId;
        }

        public Control SettingsControl { get { return this; } }
    }
}
