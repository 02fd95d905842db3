/*
 * Stores properties keyed by descriptor and reads them back as typed values. Descriptors compare
 * by type, Name and Text, so a lookup works with any equal descriptor instance. The typed getters
 * check only the descriptor's type and return a fixed default when it doesn't match; otherwise
 * they read the stored value and cast it. For reference-type values they return the result of
 * Clone rather than the stored object. Union builds a new collection and leaves both inputs
 * unchanged.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;
using qualelia.Client.View.Plr.ViewObjects.Shape;
using qualelia.View.Utility;
using qualelia.View.Utility.SettingSupport;
using qualelia.View.Utility.UserStrings.UI;

namespace qualelia.Client.View.Plr.PropertyModel.Core
{
    internal class PropertyCollection
    {
        private readonly Dictionary<PropertyDescriptor, Property> properties = new Dictionary<PropertyDescriptor, Property>();

        public PropertyCollection(IEnumerable<Property> values)
        {
            foreach (Property property in values)
            {
                // This uses indexer assignment, not Add, so when descriptors repeat, the last
                // property in the sequence wins instead of an exception being thrown.
                properties[property.Descriptor] = property;
            }
        }

        public PropertyCollection(Dictionary<PropertyDescriptor, Property> properties)
        {
            foreach (KeyValuePair<PropertyDescriptor, Property> item in properties)
            {
                // Entries are copied into this collection's own dictionary, so later changes to
                // the passed dictionary don't affect it.
                this.properties.Add(item.Key, item.Value);
            }
        }

        public List<Property> ToList()
        {
            return properties.Values.ToList();
        }

        /// <summary>
        /// Returns null for an absent descriptor, the same as for a stored null value; a null
        /// descriptor throws from ContainsKey.
        /// </summary>
        public object Get(PropertyDescriptor descriptor)
        {
            if (!properties.ContainsKey(descriptor))
            {
                return null;
            }

            return properties[descriptor].Value;
        }

        public int GetInt(PropertyDescriptor descriptor)
        {
            // The type test guards only against the wrong descriptor kind. GetInt with a string
            // descriptor returns 0, and so does GetInt(null), but an IntPropertyDescriptor that
            // was never added throws KeyNotFoundException from the indexer.
            return !(descriptor is IntPropertyDescriptor) ? 0 : (int)properties[descriptor].Value;
        }

        public float GetFloat(PropertyDescriptor descriptor)
        {
            return !(descriptor is FloatPropertyDescriptor) ? 0 : (float)properties[descriptor].Value;
        }

        public float GetPercentage(PropertyDescriptor descriptor)
        {
            return !(descriptor is PercentagePropertyDescriptor) ? 0 : (float)properties[descriptor].Value;
        }

        public string GetString(PropertyDescriptor descriptor)
        {
            return !(descriptor is StringPropertyDescriptor) ? string.Empty : (string)properties[descriptor].Value;
        }

        public Color GetColor(PropertyDescriptor descriptor)
        {
            return !(descriptor is ColorPropertyDescriptor) ? Color.Black : (Color)properties[descriptor].Value;
        }

        public System.Enum GetEnum(PropertyDescriptor descriptor)
        {
            return !(descriptor is EnumPropertyDescriptor) ? null : (System.Enum)properties[descriptor].Value;
        }

        public object GetGeneric(PropertyDescriptor descriptor)
        {
            return !(descriptor is GenericPropertyDescriptor) ? null : properties[descriptor].Value;
        }

        public bool GetBool(PropertyDescriptor descriptor)
        {
            return !(descriptor is BoolPropertyDescriptor) ? false : (bool)properties[descriptor].Value;
        }

        public Path GetPath(PropertyDescriptor descriptor)
        {
            return !(descriptor is PathPropertyDescriptor) ? new Path(string.Empty) : (Path)properties[descriptor].Value;
        }

        public ChannelId GetChannelId(PropertyDescriptor descriptor)
        {
            // On a type mismatch the default is a new ChannelId built from "unassigned"; on a
            // match the method returns Clone of the stored id.
            return !(descriptor is ChannelPropertyDescriptor) ? new ChannelId("unassigned") : ((ChannelId)properties[descriptor].Value).Clone();
        }

        public UserString GetUserString(PropertyDescriptor descriptor)
        {
            return !(descriptor is UserStringPropertyDescriptor) ? UserString.FromString(string.Empty) : ((UserString)properties[descriptor].Value).Clone();
        }

        public FillColor GetFillColor(PropertyDescriptor descriptor)
        {
            return !(descriptor is FillColorPropertyDescriptor) ? new FillColor() : ((FillColor)properties[descriptor].Value).Clone();
        }

        public DynValueSettings GetDynValueSettings(PropertyDescriptor descriptor)
        {
            // DynValue and PictureTransform descriptors are read the same way because both store
            // DynValueSettings; any other kind yields new DynValueSettings(0).
            return (!(descriptor is DynValuePropertyDescriptor) && !(descriptor is PictureTransformPropertyDescriptor)) ? new DynValueSettings(0) : ((DynValueSettings)properties[descriptor].Value).Clone();
        }

        public PropertyCollection Union(PropertyCollection propertyCollection)
        {
            // This collection's properties come first and the argument's come after, so the
            // constructor's last-wins rule lets the argument override. If both hold descriptor D,
            // with values 1 and 2, the union holds 2.
            List<Property> properties = ToList();
            properties.AddRange(propertyCollection.ToList());
            return new PropertyCollection(properties);
        }
    }
}
