/*
 * Keeps an ordered list of property names, serialized as PropertyName elements under
 * PropertyNameSet, and is used to select which properties a view query returns. Add does not check
 * for duplicates, while Remove drops every element with the given name. Lookups compare names
 * exactly.
 */
using System.Collections.Generic;
using System.Linq;
using qualelia.Client.View.Plr.Dynamics.Data;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.Dynamics.Data
{
    public class PropertyNameSet : Settings
    {
        public List<PropertyNameSetElement> Elements { get; set; } = new List<PropertyNameSetElement>();

        public override void VisitAll(Visitor visitor)
        {
            Elements = visitor.VisitList("PropertyNameSet", "PropertyName", Elements);
        }

        public bool HasProperty(string propertyName)
        {
            return Elements.Any(element => element.PropertyName == propertyName);
        }

        public List<string> GetNames()
        {
            // Returns a new list in stored order, duplicates included.
            return Elements.Select(element => element.PropertyName).ToList();
        }

        public static PropertyNameSet OfNames(params string[] names)
        {
            // Builds a set from the given names in their order; a null array makes Select throw.
            return new PropertyNameSet {Elements = names.Select(name => new PropertyNameSetElement(name)).ToList()};
        }

        public void Add(string propertyName)
        {
            Elements.Add(new PropertyNameSetElement(propertyName));
        }

        public void Remove(string removedProperty)
        {
            Elements.RemoveAll(element => element.PropertyName == removedProperty);
        }
    }
}
