/*
 * Adapts a PlaceholderInstance for display and editing. Name and PropertyName read and write
 * straight through to the wrapped instance, so edits here change that instance. The property name
 * is also offered as a PropertyDescriptorViewModel, whose text is looked up in
 * Core.Properties.List. ToString returns the bare instance name when no PlrView is set. With a
 * PlrView it returns the instance followed by the names of the sub-views its view ids resolve to.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;

namespace qualelia.Client.View.Plr.PropertyModel
{
    public class PlaceholderInstanceViewModel
    {
        /// <summary>
        /// Name, PropertyName and ToString all dereference this field, so they throw while it is
        /// null, as after the parameterless constructor.
        /// </summary>
        public PlaceholderInstance Instance;
        /// <summary>
        /// Optional; when null, ToString skips the sub-view lookup entirely.
        /// </summary>
        public PlrView PlrView;

        public PlaceholderInstanceViewModel(PlaceholderInstance pi, PlrView plr)
        {
            Instance = pi;
            PlrView = plr;
        }
        public PlaceholderInstanceViewModel(PlaceholderInstance pi)
        {
            Instance = pi;
            PlrView = null;
        }
        public PlaceholderInstanceViewModel()
        {
            Instance = null;
            PlrView = null;
        }

        public string Name { get { return Instance.Name; } set { Instance.Name = value; } }
        public string PropertyName { get { return Instance.PropertyName; } set { Instance.PropertyName = value; } }

        /// <summary>
        /// The getter builds a new object on every read, so two reads are never the same reference;
        /// assigning null sets PropertyName to null.
        /// </summary>
        public PropertyDescriptorViewModel PropertyDescriptorViewModel
        {
            get
            {
                return new PropertyDescriptorViewModel(PropertyName);
            }
            set
            {
                PropertyName = value?.PropertyName;
            }
        }

        public override string ToString()
        {
            if (PlrView != null)
            {
                return GetDisplayName(Instance, PlrView);
            }
            return Instance.Name;
        }

        /// <summary>
        /// Starts from the instance's own ToString text and collects the view name of each view id
        /// that resolves to a sub-view. Ids that resolve to nothing are dropped. Example: ids
        /// resolving to "A" and "B" give "x {A, B}", and if none resolve no braces are added.
        /// </summary>
        public static string GetDisplayName(PlaceholderInstance instance, PlrView plrView)
        {
            StringBuilder res = new StringBuilder();
            res.Append(instance);

            List<string> unitNames = new List<string>();

            var viewids = instance.ViewIds.Elements.Select(x => x.ViewId);
            foreach (string id in viewids)
            {
                // A null search result short-circuits to null, and that id contributes nothing.
                string unitName = ContainedView.SearchAllSubViews(id, true, plrView)?.View.ViewName;
                if (unitName != null)
                {
                    unitNames.Add(unitName);
                }
            }

            if (unitNames.Count > 0)
            {
                res.Append(" {");
                res.Append(unitNames[0]);
                for (int i = 1; i < unitNames.Count; i++)
                {
                    res.Append(", ");
                    res.Append(unitNames[i]);
                }
                res.Append("}");
            }

            return res.ToString();
        }
    }

    public class PropertyDescriptorViewModel
    {
        public string PropertyName;

        public PropertyDescriptorViewModel(string propertyName)
        {
            PropertyName = propertyName;
        }

        public override string ToString()
        {
            // Uses the first descriptor whose Name equals PropertyName; an unknown or null name
            // displays as an empty string.
            var pdescr = Core.Properties.List.Find(x => x.Name == PropertyName);
            if (pdescr != null)
                return pdescr.Text;

            return string.Empty;
        }
    }
}
