/*
 * Creates properties that carry DynValueSettings, like DynValuePropertyDescriptor but without a
 * filter; PropertyCollection.GetDynValueSettings accepts both descriptor types.
 */
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.PropertyModel.Core.Descriptor
{
    internal class PictureTransformPropertyDescriptor : PropertyDescriptor
    {
        public Property Instantiate(DynValueSettings value)
        {
            return new Property() { Descriptor = this, Value = value };
        }
    }
}
