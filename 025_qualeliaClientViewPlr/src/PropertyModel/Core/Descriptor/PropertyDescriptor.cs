/*
 * Base descriptor with value-based equality: two descriptors are equal when their runtime types
 * match and their Name and Text are equal, so separately built descriptors find the same
 * dictionary entry.
 */
namespace qualelia.Client.View.Plr.PropertyModel.Core.Descriptor
{
    public class PropertyDescriptor
    {
        public string Name { get; set; }
        public string Text { get; set; }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((PropertyDescriptor)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Type is left out of the hash, so equal descriptors hash alike; changing Name or
                // Text on a descriptor already used as a dictionary key makes its entry
                // unreachable.
                return ((Name != null ? Name.GetHashCode() : 0) * 397) ^ (Text != null ? Text.GetHashCode() : 0);
            }
        }

        protected bool Equals(PropertyDescriptor other)
        {
            return string.Equals(Name, other.Name) && string.Equals(Text, other.Text);
        }
    }
}
