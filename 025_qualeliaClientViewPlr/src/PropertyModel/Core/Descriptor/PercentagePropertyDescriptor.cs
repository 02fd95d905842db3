/*
 * Describes a float percentage whose bounds default to 0 and 1; Instantiate stores the value
 * without checking it against them.
 */
namespace qualelia.Client.View.Plr.PropertyModel.Core.Descriptor
{
    internal class PercentagePropertyDescriptor : PropertyDescriptor
    {
        public float Minimum { get; set; }
        public float Maximum { get; set; } = 1;

        public Property Instantiate(float value)
        {
            return new Property() { Descriptor = this, Value = value };
        }
    }
}
