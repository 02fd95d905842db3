/*
 * Describes a property carrying a SignalOrUserCondition; Type records whether it serves the
 * Visible or the Enabled setting, and Instantiate binds a value to this descriptor.
 */
using qualelia.Client.View.Plr.QPanelSettings;

namespace qualelia.Client.View.Plr.PropertyModel.Core.Descriptor
{
    internal class SignalOrUserConditionPropertyDescriptor : PropertyDescriptor
    {
        public enum PropertyType { Visible, Enabled }
        public PropertyType Type { get; set; }

        public Property Instantiate(SignalOrUserCondition value)
        {
            return new Property() { Descriptor = this, Value = value };
        }
    }
}
