/*
 * Creates properties bound to this descriptor that carry a UserString value, with no extra
 * settings.
 */
using qualelia.View.Utility.UserStrings.UI;

namespace qualelia.Client.View.Plr.PropertyModel.Core.Descriptor
{
    internal class UserStringPropertyDescriptor : PropertyDescriptor
    {
        public Property Instantiate(UserString value)
        {
            return new Property() { Descriptor = this, Value = value };
        }
    }
}
