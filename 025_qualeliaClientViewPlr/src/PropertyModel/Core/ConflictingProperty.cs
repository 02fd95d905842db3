/*
 * Stands for disagreeing values from several sources. Its Value is the list of those source
 * properties, and its descriptor takes name and text from the first of them.
 */
using System.Collections.Generic;
using System.Linq;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;

namespace qualelia.Client.View.Plr.PropertyModel.Core
{
    public class ConflictingProperty : Property
    {
        /// <summary>
        /// Distinct values are counted through their Equals and GetHashCode.
        /// </summary>
        public int DifferentValues => new HashSet<object>(DownstreamProperties.Select(property => property.Value)).Count;

        public List<Property> DownstreamProperties => (List<Property>) Value;
        public ConflictingProperty(IEnumerable<Property> values)
        {
            Value = values.ToList();

            Descriptor = new ConflictingPropertyDescriptor();

            // With an empty list, no name or text is copied onto the new descriptor.
            if (DownstreamProperties.Count > 0)
            {
                var downstreamDescriptor = DownstreamProperties[0].Descriptor;
                Descriptor.Name = downstreamDescriptor.Name;
                Descriptor.Text = downstreamDescriptor.Text;
            }
        }

        public void AddValue(Property property)
        {
            DownstreamProperties.Add(property);
        }

        public override Property NewPropertyWithValue(object value)
        {
            return new ConflictingProperty(value as IEnumerable<Property>)
            {
                Descriptor = Descriptor
            };
        }
    }
}
