/*
 * Describes an int property whose bounds default to 0 and 100000; Instantiate stores the value
 * without checking it against those bounds.
 */
namespace qualelia.Client.View.Plr.PropertyModel.Core.Descriptor
{
    internal class IntPropertyDescriptor : PropertyDescriptor
    {
        public int Minimum { get; set; }
        public int Maximum { get; set; } = 100000;

        public Property Instantiate(int value)
        {
            return new Property() { Descriptor = this, Value = value };
        }
    }
}
