/*
 * Creates properties bound to this descriptor that carry HDTimeAxisSettings, with no extra
 * descriptor settings.
 */
using qualelia.Client.View.Plr.ViewObjects.HDTimeAxis;

namespace qualelia.Client.View.Plr.PropertyModel.Core.Descriptor
{
    internal class HDTimeAxisPropertyDescriptor : PropertyDescriptor
    {
        public Property Instantiate(HDTimeAxisSettings value)
        {
            return new Property() { Descriptor = this, Value = value };
        }
    }
}
