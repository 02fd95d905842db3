using System.Collections.Generic;
using System.Linq;
using qualelia.Client.View.Plr.PropertyModel.Core;

namespace qualelia.Client.View.Plr.Dynamics.Evaluate
{
    /// <summary>
    /// This object reads PropertyDescriptors using the ViewPropertyModel; these indicate which
    /// properties there are and which values there are at the moment
    ///
    /// For each property the descriptors are updated using the PropertyEvaluators.
    /// </summary>
    public class ViewEvaluator
    {
        private readonly IPropertyModel propertyModel;
        private readonly List<PropertyEvaluator> propertyEvaluators;
        
        public ViewEvaluator(IPropertyModel propertyModel, List<PropertyEvaluator> propertyEvaluators)
        {
            this.propertyModel = propertyModel;
            this.propertyEvaluators = propertyEvaluators;
        }

        /// <summary>
        /// Takes a DynamicProgress which describes at which point in time the Dynamic is.
        /// Each propertyEvaluator evaluates itself for this DynamicProgress.
        /// </summary>
        public void Evaluate(DynamicProgress dynamicProgress)
        {
            // All properties of the view are collected first and saved in one call.
            var propertyList = propertyEvaluators.Select(evaluator => 
                new Property
                {
                    Descriptor = evaluator.PropertyDescriptor,
                    Value = evaluator.Evaluate(dynamicProgress)
                }).ToList();
            propertyModel.Save(propertyList);
        }
    }
}
