/*
 * Creates properties bound to this descriptor that carry a float value.
 */
namespace qualelia.Client.View.Plr.PropertyModel.Core.Descriptor
{
    internal class FloatPropertyDescriptor : PropertyDescriptor
    {
        public Property Instantiate(float value)
        {
            return new Property() { Descriptor = this, Value = value };
        }
    }
}
