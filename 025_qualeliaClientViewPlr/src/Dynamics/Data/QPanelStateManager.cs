/*
 * Takes snapshots of a PlrView's dynamic-capable view properties as QPanelState objects, compares
 * two snapshots, and writes snapshot values back into views. Reading and writing both go through a
 * new ViewPropertyModel per view: Load returns the view's properties and Save writes a list back.
 * Snapshots are keyed by each view instance's Guid string. Every apply method parses that string
 * back into a Guid and skips views the PlrView no longer contains. The apply methods differ in
 * scope: all properties of all views, one named property across views, or one view's properties
 * whose stored value is not null.
 */
using System.Collections.Generic;
using System.Linq;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.Dynamics.Data
{
    public class QPanelStateManager
    {
        private readonly PlrView plrView;

        public QPanelStateManager(PlrView plrView)
        {
            this.plrView = plrView;
        }

        /// <summary>
        /// Retrieve all properties of all views.
        /// </summary>
        /// <returns></returns>
        public QPanelState GetState()
        {
            var state = new QPanelState();

            // Captures every view instance as it is at call time.
            foreach (var viewInstance in plrView.ViewInstances)
            {
                state.AddViewState(CreateViewState(viewInstance));
            }

            return state;
        }

        /// <summary>
        /// Tries to retrieve the properties for a given state
        /// </summary>
        public PropertySet GetPropertiesUsingState(QPanelState state, ViewGuidReference view,
            PropertyNameSet propertyNames)
        {
            // When the view was not captured, a snapshot is taken now and added to the given
            // state, so the caller's state grows. Later calls then read that stored snapshot
            // rather than the view's current values.
            if (state.GetViewState(view) == null)
            {
                // Throws FormatException if the reference's Guid string does not parse.
                var containedView = plrView.GetContainedView(new System.Guid(view.Guid));
                if (containedView != null)
                {
                    var viewState = CreateViewState(plrView.GetViewInstance(containedView.View));
                    state.AddViewState(viewState);
                }
            }

            // Returns an empty set when the view is neither in the state nor in the PlrView.
            return state.GetPropertiesOfView(view, propertyNames);
        }

        private QPanelViewState CreateViewState(PlrViewInstance viewInstance)
        {
            var viewPropertyModel = new ViewPropertyModel(viewInstance.View, plrView);
            var properties = viewPropertyModel.Load();

            PropertySet propertySet = new PropertySet();
            foreach (var property in properties)
            {
                // Only properties that can be dynamic go into the snapshot.
                if (property.CanBeDynamic)
                {
                    object propertyValue = property.Value;

                    //Make a clone if the property type is Setting
                    if (propertyValue is Settings settings)
                    {
                        // The clone is built from the runtime type, which needs a public
                        // parameterless constructor, and is filled by SettingsCopier so later
                        // edits to the live object do not reach the snapshot. Other values are
                        // stored as they are.
                        var settingsClone = (Settings) System.Activator.CreateInstance(settings.GetType());
                        SettingsCopier.Copy(settings, settingsClone);
                        propertyValue = settingsClone;
                    }

                    // Keyed by descriptor name, the same key the apply methods use to look values
                    // up.
                    propertySet.Set(property.Descriptor.Name, propertyValue);
                }
            }

            return new QPanelViewState
            {
                ViewGuid = new ViewGuidReference(viewInstance.Guid.ToString()),
                Properties = propertySet,
            };

        }


        public QPanelStateDifference Difference(QPanelState state1, QPanelState state2)
        {
            QPanelStateDifference stateDiff = new QPanelStateDifference();

            // Only views present in both states are compared, and only properties held by state1;
            // a property present only in state2 is not reported.
            foreach (ViewGuidReference view in state1.GetViews())
            {
                QPanelViewState s1 = state1.GetViewState(view);
                QPanelViewState s2 = state2.GetViewState(view);
                if ((s1 != null) && (s2 != null))
                {
                    foreach (var property in s1.Properties.Items)
                    {
                        string propertyName = property.Key;
                        object s2Val = s2.Properties.Get(propertyName);
                        // A property missing or null in state2 is not reported; a null state1
                        // value differs from any non-null state2 value.
                        if (s2Val != null && !object.Equals(property.Value, s2Val))
                        {
                            // Example: Left is 10 for view A in state1 and 20 in state2, giving
                            // DifferingProperties["Left"] = [(A, 10, 20)].
                            if (!stateDiff.DifferingProperties.TryGetValue(propertyName, out var viewPropertyDiffs))
                            {
                                viewPropertyDiffs = new List<ViewGuidReferenceAndValues>();
                                stateDiff.DifferingProperties[propertyName] = viewPropertyDiffs;
                            }

                            if (viewPropertyDiffs.Find(x => x.GuidReference.Guid == view.Guid) == null) //Dont add duplicates
                                viewPropertyDiffs.Add(new ViewGuidReferenceAndValues(view, property.Value, s2Val));
                        }
                    }
                }
            }

            return stateDiff;
        }

        public void ApplyState(QPanelState state)
        {
            foreach (ViewGuidReference viewGuidRef in state.GetViews())
            {
                QPanelViewState viewState = state.GetViewState(viewGuidRef);
                if (viewState != null)
                {
                    IView view = plrView.GetContainedView(new System.Guid(viewGuidRef.Guid))?.View;
                    if (view != null)
                    {
                        var viewPropertyModel = new ViewPropertyModel(view, plrView);

                        // Every loaded property is given the state's value for its name, with
                        // nothing filtered out, and the whole list is saved.
                        List<PropertyModel.Core.Property> properties = viewPropertyModel.Load()
                            .Select(property => property.NewPropertyWithValue(
                                viewState.Properties.Get(property.Descriptor.Name)
                            )).ToList();

                        viewPropertyModel.Save(properties);
                    }
                }
            }
        }



        public void ApplyStateForProperty(QPanelState state, string propertyName)
        {
            foreach (ViewGuidReference viewGuidRef in state.GetViews())
            {
                QPanelViewState viewState = state.GetViewState(viewGuidRef);
                if (viewState != null)
                {
                    IView view = plrView.GetContainedView(new System.Guid(viewGuidRef.Guid))?.View;
                    if (view != null)
                    {
                        var viewPropertyModel = new ViewPropertyModel(view, plrView);

                        // NewPropertyWithValue runs for every loaded property, but only properties
                        // named propertyName survive the filter and reach Save.
                        List<PropertyModel.Core.Property> properties = viewPropertyModel.Load()
                            .Select(property => property.NewPropertyWithValue(
                                viewState.Properties.Get(property.Descriptor.Name)
                            ))
                            .Where((property) => property.Descriptor.Name == propertyName)
                            .ToList();

                        viewPropertyModel.Save(properties);
                    }
                }
            }
        }

        public void ApplyStateForView(QPanelState state, ViewGuidReference viewGuidReference)
        {
            // A view absent from the state is left unchanged.
            QPanelViewState viewState = state.GetViewState(viewGuidReference);
            if (viewState == null)
                return;

            ApplyStateForView(viewState);
        }
        
        public void ApplyStateForView(QPanelViewState viewState)
        {
            if (viewState == null)
                return;

            IView view = plrView.GetContainedView(new System.Guid(viewState.ViewGuid.Guid))?.View;
            if (view == null)
                return;

            var viewPropertyModel = new ViewPropertyModel(view, plrView);

            // A null stored value keeps the property out of Save, so the property keeps its
            // current value rather than being set to null.
            List<PropertyModel.Core.Property> properties = viewPropertyModel.Load()
                .Select(property =>
                {
                    var oldPropertyValue = viewState.Properties.Get(property.Descriptor.Name);
                    if (oldPropertyValue != null)
                        return property.NewPropertyWithValue(oldPropertyValue);

                    return null; //optional property, new instance will not have the property, by doing nothing we can ignore it
                })
                .Where(x => x != null)
                .ToList();

            viewPropertyModel.Save(properties);
        }


        /// <summary>
        /// Views are applied in list order; the single-view overload skips null entries and views
        /// that are no longer contained.
        /// </summary>
        public void ApplyStateForViews(List<QPanelViewState> states)
        {
            foreach (var viewState in states)
            {
                ApplyStateForView(viewState);
            }
        }
    }
}
