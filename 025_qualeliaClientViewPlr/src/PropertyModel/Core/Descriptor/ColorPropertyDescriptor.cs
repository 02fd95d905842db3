/*
 * Describes a Color-valued property with an AllowTransparency flag; Instantiate binds a Color
 * value to this descriptor.
 */
using System.Drawing;

namespace qualelia.Client.View.Plr.PropertyModel.Core.Descriptor
{
    internal class ColorPropertyDescriptor : PropertyDescriptor
    {
        public bool AllowTransparency { get; set; }

        public Property Instantiate(Color value)
        {
            return new Property() { Descriptor = this, Value = value };
        }
    }
}
