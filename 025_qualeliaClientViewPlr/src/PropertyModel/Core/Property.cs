/*
 * Pairs a descriptor with a boxed value and a CanBeDynamic flag that starts as true.
 */
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;

namespace qualelia.Client.View.Plr.PropertyModel.Core
{
    public class Property
    {
        public PropertyDescriptor Descriptor { get; set; }
        public object Value { get; set; }
        public bool CanBeDynamic { get; set;  }

        public Property()
        {
            CanBeDynamic = true;
        }

        /// <summary>
        /// Keeps the descriptor but not CanBeDynamic: the copy gets true from the constructor even
        /// if this property's flag was false.
        /// </summary>
        public virtual Property NewPropertyWithValue(object value)
        {
            return new Property() { Descriptor = this.Descriptor, Value = value };
        }
    }
}
