/*
 * Forwards Load and Save to a persister chosen by view type from one static provider. Save unions
 * the delegate's current values with the input and passes the full list down.
 */
namespace qualelia.Client.View.Plr.PropertyModel.Persisters
{
    using System.Collections.Generic;
    using Core;
    using View;

    internal class ViewSpecificPropertyPersister : IPropertyPersister
    {
        private static readonly ViewSpecificPropertyPersisterProvider Provider = new ViewSpecificPropertyPersisterProvider();
        private readonly IPropertyPersister delegatingPersister;

        public ViewSpecificPropertyPersister(IView view)
        {
            // The delegate is created once per wrapper and reused for every Load and Save.
            delegatingPersister = Provider.CreatePropertyPersister(view);
        }

        public IList<Property> Load()
        {
            return delegatingPersister.Load();
        }

        public void Save(IList<Property> values)
        {
            var propertyCollection = new PropertyCollection(Load())
                .Union(new PropertyCollection(values));

            // Delegates such as TextInput read only from this list, so it must hold every
            // descriptor.
            delegatingPersister.Save(propertyCollection.ToList());
        }

        /// <summary>
        /// This is true unless the delegate implements IPropertyPersister2 and reports false.
        /// </summary>
        public bool ViewReloadRequired => !(delegatingPersister is IPropertyPersister2 persister2) || persister2.ViewReloadRequired;
    }
}
