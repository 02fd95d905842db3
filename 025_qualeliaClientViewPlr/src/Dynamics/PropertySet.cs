/*
 * Holds a name-to-value map that is stored through the Settings visitor as a list of
 * DynamicProperty name/value pairs. It supports get, set, merge, remove, building from a list and
 * cloning.
 */
using System.Collections.Generic;
using qualelia.View.Utility.SettingSupport;
using System.Linq;
using qualelia.Client.View.Plr.Dynamics.Data;

namespace qualelia.Client.View.Plr.Dynamics
{
    public class PropertySet : Settings
    {
        public IEnumerable<KeyValuePair<string, object>> Items
        {
            get
            {
                return properties;
            }
        }

        /// <summary>
        /// A missing name returns null, which looks the same as a stored null. Use HasProperty to
        /// tell the two apart.
        /// </summary>
        public object Get(string name)
        {
            if ( !HasProperty(name) )
            {
                return null;
            }

            return properties[name];
        }

        /// <summary>
        /// Adds the name, or overwrites its existing value.
        /// </summary>
        public void Set(string name, object value)
        {
            properties[name] = value;
        }

        public bool HasProperty(string name)
        {
            return properties.ContainsKey(name);
        }

        public IEnumerable<string> GetNames()
        {
            return properties.Keys;
        }

        /// <summary>
        /// The dictionary is round-tripped through a list because the visitor works on lists. When
        /// writing, the current pairs go out; when reading, the list the visitor returns rebuilds
        /// the map.
        /// </summary>
        public override void VisitAll(Visitor visitor)
        {
            List<DynamicProperty> tempDynamicProperties = properties.Select(property => new DynamicProperty
                                                                            {
                                                                                Name = property.Key,
                                                                                Value = property.Value
                                                                            }).ToList();

            tempDynamicProperties = visitor.VisitList("Properties", "Property", tempDynamicProperties);

            // Replaces the dictionary object, so an Items or GetNames enumerable taken earlier
            // still points to the old map. ToDictionary throws if the list holds the same name
            // twice.
            properties = tempDynamicProperties.ToDictionary(element => element.Name, element => element.Value);
        }

        /// <summary>
        /// Where a name exists in both sets, the value from the incoming set wins.
        /// </summary>
        public void UnionWith(PropertySet propertySet)
        {
            foreach (KeyValuePair<string, object> property in propertySet.Items)
            {
                Set(property.Key, property.Value);
            }
        }

        public void RemoveProperty(string removedProperty)
        {
            properties.Remove(removedProperty);
        }

        /// <summary>
        /// A name repeated in the list keeps its last value, because Set overwrites.
        /// </summary>
        public static PropertySet FromList(List<DynamicProperty> properties)
        {
            PropertySet result = new PropertySet();
            foreach (DynamicProperty property in properties)
            {
                result.Set(property.Name, property.Value);
            }
            return result;
        }

        public PropertySet Clone()
        {
            return SettingsCopier.Copy(this, new PropertySet());
        }

        private Dictionary<string, object> properties = new Dictionary<string, object>();
    }
}
