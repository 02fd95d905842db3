using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// Picks a trigger channel of a module: lists the module's channels (RequestChannels lets the page
    /// give its own list) when it is opened first; ResetChannels drops the list after the module's
    /// channels changed.
    /// </summary>
    public class EasyTriggerPicker : ComboBox
    {
        IoSignalBase[] channels;

        public EasyTriggerPicker()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public event iocagx.ChannelsRequestHandler RequestChannels;

        /// <summary>The configuration holding the module (null for a module of no configuration).</summary>
        public iocagx Configuration { get; set; }

        public IoModule Module { get; set; }

        /// <summary>The channels listed, asked for on first use.</summary>
        public IoSignalBase[] Channels
        {
            get
            {
                if (channels == null && Module != null)
                {
                    channels = RequestChannels != null
                        ? RequestChannels(Configuration, Module, false, ChannelListMode.All, false)
                        : Module.AvailableChannels(ChannelListMode.All, false);
                    Items.Clear();
                    foreach (IoSignalBase channel in channels)
                        Items.Add(channel.Name);
                }
                return channels ?? new IoSignalBase[0];
            }
        }

        public void ResetChannels()
        {
            channels = null;
            Items.Clear();
        }

        protected override void OnDropDown(System.EventArgs e)
        {
            _ = Channels;
            base.OnDropDown(e);
        }
    }
}
