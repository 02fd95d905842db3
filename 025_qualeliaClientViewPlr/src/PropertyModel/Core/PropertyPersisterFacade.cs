/*
 * Combines three persisters behind one IPropertyPersister. Load runs them in constructor order and
 * merges their results by descriptor, so a later persister's property replaces an earlier one's.
 * Save gives each persister only those properties whose descriptors that persister's own Load
 * currently returns. Values therefore go back to where they came from, and descriptors no
 * persister returns are dropped.
 */
using System.Collections.Generic;
using System.Linq;
using qualelia.Client.View.Plr.PropertyModel.Persisters;

namespace qualelia.Client.View.Plr.PropertyModel.Core
{
    internal class PropertyPersisterFacade : IPropertyPersister
    {
        private readonly List<IPropertyPersister> propertyPersisters;

        public PropertyPersisterFacade(IView view, PlrView plrView)
        {
            propertyPersisters = new List<IPropertyPersister>
            {
                new CommonPropertyPersister(view),
                new PlrViewInstancePropertyPersister(view, plrView),
                new ViewSpecificPropertyPersister(view)
            };
        }

        public IList<Property> Load()
        {
            Dictionary<Descriptor.PropertyDescriptor, Property> properties = new Dictionary<Descriptor.PropertyDescriptor, Property>();

            foreach (IPropertyPersister persister in propertyPersisters)
            {
                foreach (Property property in persister.Load())
                {
                    properties[property.Descriptor] = property;
                }
            }

            return properties.Values.ToList();
        }

        public void Save(IList<Property> properties)
        {
            // GroupBy keeps the first property for each descriptor, so ToDictionary below never
            // throws on duplicates.
            IEnumerable<Property> distinctProperties = properties.GroupBy(x => x.Descriptor).Select(x => x.First());
            Dictionary<Descriptor.PropertyDescriptor, Property> propertyDictionary = distinctProperties.ToDictionary(property => property.Descriptor, property => property);

            foreach (IPropertyPersister persister in propertyPersisters)
            {
                // Each persister is loaded again here only to learn which descriptors it owns; a
                // descriptor returned by several persisters is saved to each of them.
                IList<Property> existingProperties = persister.Load().Select(property => property.Descriptor)
                    .Where(descriptor => propertyDictionary.ContainsKey(descriptor))
                    .Select(descriptor => propertyDictionary[descriptor])
                    .ToList();
                persister.Save(existingProperties);
            }
        }

        public bool ViewReloadRequired
        {
            get
            {
                // Index 2 depends on the list order set in the constructor; if that slot isn't a
                // ViewSpecificPropertyPersister, a reload is reported as required.
                ViewSpecificPropertyPersister viewSpecificPersister = propertyPersisters[2] as ViewSpecificPropertyPersister;
                return viewSpecificPersister == null || viewSpecificPersister.ViewReloadRequired;
            }
        }
    }
}
