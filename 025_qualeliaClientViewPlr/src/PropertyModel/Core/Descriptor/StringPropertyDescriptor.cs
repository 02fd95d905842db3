/*
 * Describes a string property with a MaximumLength that defaults to 0; Instantiate stores the
 * string without checking its length.
 */
namespace qualelia.Client.View.Plr.PropertyModel.Core.Descriptor
{
    internal class StringPropertyDescriptor : PropertyDescriptor
    {
        public int MaximumLength { get; set; }

        public Property Instantiate(string value)
        {
            return new Property() { Descriptor = this, Value = value };
        }
    }
}
