/*
 * Describes a property carrying DynValueSettings, with a ChannelTreeFilter; Instantiate binds such
 * settings to this descriptor.
 */
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.PropertyModel.Core.Descriptor
{
    internal class DynValuePropertyDescriptor : PropertyDescriptor
    {
        public ChannelTreeFilter Filter { get; set; }

        public Property Instantiate(DynValueSettings value)
        {
            return new Property() { Descriptor = this, Value = value };
        }
    }
}
