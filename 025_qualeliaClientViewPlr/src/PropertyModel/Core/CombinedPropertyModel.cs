/*
 * Merges several property models into one. Load reads each downstream model in list order and keys
 * its properties by descriptor, so a descriptor whose models disagree becomes one
 * ConflictingProperty. Save gives each downstream model back only those incoming properties whose
 * descriptors that model itself loads. Both directions match properties through descriptors used
 * as dictionary keys.
 */
using System.Collections.Generic;
using System.Linq;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;

namespace qualelia.Client.View.Plr.PropertyModel.Core
{
    internal class CombinedPropertyModel : IPropertyModel
    {
        private readonly IList<IPropertyModel> downstreamPropertyModels;

        public CombinedPropertyModel(IList<IPropertyModel> downstreamPropertyModels)
        {
            this.downstreamPropertyModels = downstreamPropertyModels;
        }

        public object Tag { get; set; }

        public IList<Property> Load()
        {
            var propertyBag = new Dictionary<PropertyDescriptor, Property>();

            foreach (var model in downstreamPropertyModels)
            {
                foreach (var property in model.Load())
                {
                    if (!propertyBag.ContainsKey(property.Descriptor))
                    {
                        propertyBag.Add(property.Descriptor, property);
                    }
                    else
                    {
                        // A repeated descriptor is folded in. For example, values 5, 5 and 7 from
                        // three models keep the first 5 on the match and then become a conflict
                        // holding both the 5 and the 7.
                        propertyBag[property.Descriptor] = CombineProperties(propertyBag[property.Descriptor], property);
                    }
                }
            }

            return propertyBag.Values.ToList();
        }


        private Property CombineProperties(Property property1, Property property2)
        {
            // Equals is called on the earlier value, so a null Value there would throw. Once a
            // conflict exists, its Value is a list, which won't equal a plain value, so later
            // properties fall through to the append below.
            if (property1.Value.Equals(property2.Value))
            {
                return property1;
            }

            // An existing conflict is extended rather than nested, so its list of downstream
            // properties stays flat.
            if (property1 is ConflictingProperty cp)
            {
                return new ConflictingProperty(cp.DownstreamProperties.Concat(new List<Property> { property2 }));
            }

            return new ConflictingProperty(new List<Property> { property1, property2 });
        }

        public void Save(IList<Property> values)
        {
            var valuesBag = new Dictionary<PropertyDescriptor, Property>();

            foreach (var value in values)
            {
                // Add throws if the incoming list holds two properties with the same descriptor.
                valuesBag.Add(value.Descriptor, value);
            }

            foreach (var model in downstreamPropertyModels)
            {
                // Each model is loaded again only to learn which descriptors it owns. It is handed
                // the incoming property objects, not the ones it loaded.
                var list = model.Load()
                    .Where(property => valuesBag.ContainsKey(property.Descriptor))
                    .Select(
                        property => valuesBag[property.Descriptor])
                    .ToList();

                model.Save(list);
            }
        }
    }
}
