/*
 * Creates properties bound to this descriptor that carry a NumberFormatter value; the descriptor
 * adds no settings of its own.
 */
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.PropertyModel.Core.Descriptor
{
    internal class NumberFormatPropertyDescriptor : PropertyDescriptor
    {
        public Property Instantiate(NumberFormatter value)
        {
            return new Property() { Descriptor = this, Value = value };
        }
    }
}
