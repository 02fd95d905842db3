/*
 * Exposes the enable and visible conditions of the view instance that a PlrView holds for a given
 * view. The instance is looked up once, in the constructor. If no instance is found, Load returns
 * an empty list and Save does nothing. Conditions pass through Clone when read and when written
 * back.
 */
namespace qualelia.Client.View.Plr.PropertyModel.Persisters
{
    using System.Collections.Generic;
    using Core;
    using static Core.Properties;
    using QPanelSettings;

    internal class PlrViewInstancePropertyPersister : IPropertyPersister
    {
        private readonly PlrViewInstance viewInstance;

        public PlrViewInstancePropertyPersister(IView view, PlrView plrView)
        {
            // A null result is kept and checked in both Load and Save.
            viewInstance = plrView.GetViewInstance(view);
        }

        public IList<Property> Load()
        {
            if (viewInstance == null)
            {
                return new List<Property>();
            }

            return new List<Property>
            {
                new Property
                {
                    Descriptor = EnableCondition,
                    Value = viewInstance.EnableCondition.Clone()
                },
                new Property
                {
                    Descriptor = VisibleCondition,
                    Value = viewInstance.VisibleCondition.Clone()
                }
            };
        }

        public void Save(IList<Property> values)
        {
            if (viewInstance == null)
            {
                return;
            }

            // Merging with the current conditions lets a list that carries only one of the two
            // descriptors keep the other one.
            var propertyCollection = new PropertyCollection(Load())
                .Union(new PropertyCollection(values));

            // If the stored value is not a SignalOrUserCondition, this cast throws
            // InvalidCastException.
            viewInstance.EnableCondition = ((SignalOrUserCondition)propertyCollection.Get(EnableCondition)).Clone();
            viewInstance.VisibleCondition = ((SignalOrUserCondition)propertyCollection.Get(VisibleCondition)).Clone();
        }
    }
}
