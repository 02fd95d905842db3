/*
 * Builds a DynamicEvaluator for a dynamic. Each referenced view guid is searched across the
 * PlrView's sub views and wrapped in a ViewPropertyModel. A ViewEvaluator is then created whose
 * property evaluators cover only the placeholders that list that view and name a property the view
 * really has. Views that cannot be found are left out silently, so the evaluator may drive fewer
 * views than the dynamic references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using qualelia.Client.View.Plr.Dynamics.Data;
using qualelia.Client.View.Plr.PropertyModel;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;

namespace qualelia.Client.View.Plr.Dynamics.Evaluate
{
    class DynamicEvaluatorFactory
    {
        public static DynamicEvaluator CreateDynamicEvaluator(PlrView plrView, Data.Dynamic dynamic)
        {
            List<ViewEvaluator> viewEvaluators = new List<ViewEvaluator>();
            foreach (ViewGuidReference viewGuid in dynamic.GetViews())
            {
                IView view = ResolveView(plrView, viewGuid);
                if (view == null)
                {
                    continue;
                }

                var viewPropertyModel = new ViewPropertyModel(view, plrView);
                ViewEvaluator viewEvaluator = CreateViewEvaluator(dynamic, viewGuid, viewPropertyModel);
                viewEvaluators.Add(viewEvaluator);
            }

            return new DynamicEvaluator(dynamic, viewEvaluators);
        }

        public static ViewEvaluator CreateViewEvaluator(Data.Dynamic dynamic, ViewGuidReference viewGuid, IPropertyModel propertyModel)
        {
            // The check runs for each view, so a corrupt dynamic throws from
            // CreateDynamicEvaluator on the first view that resolves.
            if (dynamic.IsCorrupt())
            {
                throw new Exception("Dynamic is corrupt");
            }

            // ToDictionary throws ArgumentException if the model returns two properties with the
            // same descriptor name.
            Dictionary<string, PropertyDescriptor> descriptors = propertyModel.Load().ToDictionary(property => property.Descriptor.Name, property => property.Descriptor);

            // Placeholders that name a property the view lacks are dropped here rather than
            // failing later during evaluation.
            var propertyEvaluators = dynamic.Placeholders.Elements
                .Where(x => x.ViewIds.GetIds().Contains(viewGuid.Guid))
                .Where(pl => descriptors.ContainsKey(pl.PropertyName))
                .Select(pl => PropertyEvaluatorFactory.CreatePropertyEvaluator(dynamic, pl, descriptors[pl.PropertyName])).ToList();

            return new ViewEvaluator(propertyModel, propertyEvaluators);
        }

        private static IView ResolveView(PlrView plrView, ViewGuidReference viewGuid)
        {
            var containedView = ContainedView.SearchAllSubViews(viewGuid.Guid, true, true, plrView);
            // A null search result becomes a null view, which CreateDynamicEvaluator skips.
            return containedView?.View;
        }
    }
}
