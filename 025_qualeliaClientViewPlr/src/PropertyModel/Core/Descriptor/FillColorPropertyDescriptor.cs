/*
 * Creates properties bound to this descriptor that carry a FillColor value, with no further
 * settings.
 */
using qualelia.Client.View.Plr.ViewObjects.Shape;

namespace qualelia.Client.View.Plr.PropertyModel.Core.Descriptor
{
    internal class FillColorPropertyDescriptor : PropertyDescriptor
    {
        public Property Instantiate(FillColor value)
        {
            return new Property() { Descriptor = this, Value = value };
        }
    }
}
