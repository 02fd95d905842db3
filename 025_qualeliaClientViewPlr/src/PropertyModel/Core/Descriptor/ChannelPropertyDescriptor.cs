/*
 * Describes a channel-valued property: it holds a ChannelTreeFilter and creates properties bound
 * to this descriptor that carry a ChannelId.
 */
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.PropertyModel.Core.Descriptor
{
    internal class ChannelPropertyDescriptor : PropertyDescriptor
    {
        public ChannelTreeFilter Filter { get; set; }

        public Property Instantiate(ChannelId value)
        {
            return new Property() { Descriptor = this, Value = value };
        }
    }
}
