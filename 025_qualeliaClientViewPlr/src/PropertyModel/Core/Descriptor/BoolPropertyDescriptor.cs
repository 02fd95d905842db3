/*
 * Creates properties bound to this descriptor that hold a bool value, with no extra settings.
 */
namespace qualelia.Client.View.Plr.PropertyModel.Core.Descriptor
{
    internal class BoolPropertyDescriptor : PropertyDescriptor
    {
        public Property Instantiate(bool value)
        {
            return new Property() { Descriptor = this, Value = value };
        }
    }
}
