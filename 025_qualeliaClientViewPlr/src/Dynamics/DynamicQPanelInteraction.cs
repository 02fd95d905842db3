/*
 * Copies property values between a dynamic's frame placeholders and the views of a PlrView.
 * ApplyProperties writes each placeholder's stored value into the same-named property of every
 * view the placeholder lists. GetFramePlaceholders reads the current value from a placeholder's
 * first view to build frame placeholders. PruneViewsInPlaceholders drops view ids that no longer
 * resolve. All view lookups compare the string form of each entry in plrView.ViewInstances with
 * the stored id, so the same id rules apply in every direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using qualelia.Client.View.Plr.Dynamics.Data;
using qualelia.Client.View.Plr.PropertyModel;
using qualelia.Client.View.Plr.PropertyModel.Core;

namespace qualelia.Client.View.Plr.Dynamics
{
    class DynamicQPanelInteraction
    {
        private readonly PlrView plrView;

        public DynamicQPanelInteraction(PlrView plrView)
        {
            this.plrView = plrView;
        }

        public void ApplyProperties(List<FramePlaceholder> framePlaceholders)
        {
            foreach (FramePlaceholder framePlaceholder in framePlaceholders)
            {
                Guid placeholderId = framePlaceholder.PlaceholderId;
                // Placeholders that plrView does not know are skipped without error.
                var placeholderInstance = plrView.GetPlaceholderInstance(placeholderId);
                if (placeholderInstance != null)
                {
                    DynamicProperty dynamicProperty = framePlaceholder.Property;

                    foreach (string viewId in placeholderInstance.ViewIds.GetIds())
                    {
                        var view = ResolveView(viewId);
                        if (view != null)
                        {
                            var viewPropertyModel = new ViewPropertyModel(view, plrView);
                            // Only properties whose descriptor name equals the dynamic property's
                            // name get the new value. If the view has no such property, Save
                            // receives an empty list.
                            var propertyCopy = viewPropertyModel.Load()
                                .Where(property => property.Descriptor.Name == dynamicProperty.Name)
                                .Select(property => property.NewPropertyWithValue(dynamicProperty.Value)).ToList();

                            viewPropertyModel.Save(propertyCopy);
                        }
                    }
                }
            }
        }

        public List<FramePlaceholder> GetFramePlaceholders(PlaceholderInstanceSet placeholderInstances)
        {
            return placeholderInstances.Elements.Select(pi =>
            {
                // Placeholders without views map to null and are filtered out by the Where at the
                // end, so the result can be shorter than the input set.
                if (pi.ViewIds.GetIds().Count == 0)
                {
                    return null;
                }

                // Only the first listed view is read; the values on the other views of the same
                // placeholder are not consulted.
                string viewId = pi.ViewIds.GetIds().FirstOrDefault();
                var dynamicProperty = GetPropertyValue(viewId, pi.PropertyName);
                if (dynamicProperty == null)
                {
                    return null;
                }

                return new FramePlaceholder(pi, dynamicProperty.Value);
            }).Where(view => view != null).ToList();
        }

        /// <summary>
        /// Returns null when the view id does not resolve or the view has no property with that
        /// name. Callers treat null as "no value".
        /// </summary>
        public DynamicProperty GetPropertyValue(string viewId, string propertyName)
        {
            PropertySet propertySet = new PropertySet();
            var view = ResolveView(viewId);
            if (view == null)
            {
                return null;
            }

            var viewPropertyModel = new ViewPropertyModel(view, plrView);
            var property = viewPropertyModel.Load().Where(x => x.Descriptor.Name == propertyName).FirstOrDefault();
            if (property == null)
            {
                return null;
            }

            return new DynamicProperty {Name = propertyName, Value = property.Value};
        }

        private List<IView> ResolveViews(List<ViewGuidReference> viewGuids)
        {
            // The guid strings go into a set so each view instance is checked with one lookup. The
            // result follows the order of ViewInstances, not the order of the input list.
            var viewGuidSet = new HashSet<string>(viewGuids.Select(viewGuid => viewGuid.Guid));
            return plrView.ViewInstances
                .Where(viewInstance => viewGuidSet.Contains(viewInstance.Guid.ToString()))
                .Select(viewInstance => viewInstance.View).ToList();
        }

        private IView ResolveView(string viewId)
        {
            // Takes the first instance whose Guid.ToString() matches. That yields the lowercase
            // hyphenated form, so an id stored in a different format or case does not match.
            return plrView.ViewInstances
                .Where(view => view.Guid.ToString() == viewId)
                .FirstOrDefault()?.View;
        }

        /// <summary>
        /// Removes all views from the IDs list that were deleted.
        /// </summary>
        public void PruneViewsInPlaceholders(List<PlaceholderInstance> placeholders)
        {
            foreach (var placeholder in placeholders)
            {
                // Walks backwards so RemoveAt does not shift elements that are still to be
                // visited.
                for (int i = placeholder.ViewIds.Elements.Count - 1; i >= 0; i--)
                {
                    string viewId = placeholder.ViewIds.Elements[i].ViewId;
                    if (ResolveView(viewId) == null)
                    {
                        placeholder.ViewIds.Elements.RemoveAt(i);
                    }
                }
            }
        }
    }
}
