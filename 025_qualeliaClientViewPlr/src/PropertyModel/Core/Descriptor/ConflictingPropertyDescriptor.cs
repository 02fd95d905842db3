/*
 * A descriptor type that adds nothing to the base Name and Text.
 */
namespace qualelia.Client.View.Plr.PropertyModel.Core.Descriptor
{
    internal class ConflictingPropertyDescriptor : PropertyDescriptor
    {
    }
}
