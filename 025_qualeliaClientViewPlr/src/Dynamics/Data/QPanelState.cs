/*
 * Holds per-view snapshots of property values, keyed by the view Guid string, and answers queries
 * for a view's properties. Adding a snapshot for a Guid already present replaces the earlier one.
 * For a view with no snapshot, GetViewState returns null and GetPropertiesOfView returns an empty
 * PropertySet.
 */
using System.Collections.Generic;
using System.Linq;
using qualelia.View.Utility.SettingSupport;
using qualelia.View.Utility.SettingSupport.Detail;

namespace qualelia.Client.View.Plr.Dynamics.Data
{
    public class QPanelState
    {
        private readonly Dictionary<string, QPanelViewState> viewStates = new Dictionary<string, QPanelViewState>();

        public List<ViewGuidReference> GetViews()
        {
            // Builds new reference objects on each call, in the dictionary's key order, which
            // Dictionary does not guarantee.
            return viewStates.Keys.Select(guid => new ViewGuidReference(guid)).ToList();
        }

        public QPanelViewState GetViewState(ViewGuidReference viewGuidReference)
        {
            return !viewStates.ContainsKey(viewGuidReference.Guid) ? null : viewStates[viewGuidReference.Guid];
        }

        public void AddViewState(QPanelViewState viewState)
        {
            viewStates[viewState.ViewGuid.Guid] = viewState;
        }

        public PropertySet GetPropertiesOfView(ViewGuidReference viewGuidReference, PropertyNameSet selectedPropertyNames)
        {
            var viewState = GetViewState(viewGuidReference);
            if (viewState == null)
                return new PropertySet();

            PropertySet result = new PropertySet();

            // Copies only the properties named in selectedPropertyNames; values are set as they
            // are, not cloned.
            foreach (var property in viewState.Properties.Items)
            {
                if (selectedPropertyNames.HasProperty(property.Key))
                {
                    result.Set(property.Key, property.Value);
                }
            }

            return result;
        }

        public object GetPropertyOfView(ViewGuidReference viewGuidReference, string name)
        {
            // Null when the view has no snapshot.
            return GetViewState(viewGuidReference)?.Properties.Get(name);
        }
    }
}
