/*
 * Keeps placeholder instances in a list and offers lookups by property name and by view; nothing
 * here prevents two instances with the same name.
 */
using System.Collections.Generic;
using System.Linq;
using qualelia.Client.View.Plr.PropertyModel;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.Dynamics.Data
{
    public class PlaceholderInstanceSet : Settings
    {
        public List<PlaceholderInstance> Elements { get; set; } = new List<PlaceholderInstance>();
        public override void VisitAll(Visitor visitor)
        {
            // Stored under the element names "PropertyNameSet" and "PropertyName", not the
            // property name.
            Elements = visitor.VisitList("PropertyNameSet", "PropertyName", Elements);
        }

        public bool HasProperty(string propertyName)
        {
            return Elements.Any(element => element.PropertyName == propertyName);
        }

        public List<string> GetNames()
        {
            return Elements.Select(element => element.PropertyName).ToList();
        }

        public void Add(PlaceholderInstance pp)
        {
            Elements.Add(pp);
        }

        /// <summary>
        /// Removes the first element equal to the argument, whereas RemoveAll below drops every
        /// instance with the given property name.
        /// </summary>
        public void Remove(PlaceholderInstance pp)
        {
            Elements.Remove(pp);
        }

        public void RemoveAll(string propertyName)
        {
            Elements.RemoveAll(x => x.PropertyName == propertyName);
        }

        /// <summary>
        /// Returns, in list order, the instances whose ContainsGuid accepts the reference; the
        /// result is empty if none match.
        /// </summary>
        public List<PlaceholderInstance> GetPlaceholderInstances(ViewGuidReference guidReference)
        {
            var propertyNames = new List<PlaceholderInstance>();

            foreach (var element in Elements)
            {
                if (element.ContainsGuid(guidReference))
                {
                    propertyNames.Add(element);
                }
            }

            return propertyNames;
        }
    }
}
