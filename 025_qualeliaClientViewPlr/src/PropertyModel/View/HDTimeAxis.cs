/*
 * Exposes the whole time-axis settings object as one property. Save replaces the view's settings
 * with the object taken from the collection instead of editing fields one by one.
 */
using System.Collections.Generic;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.ViewObjects.HDTimeAxis;

namespace qualelia.Client.View.Plr.PropertyModel.View
{
    using Properties = qualelia.Client.View.Plr.PropertyModel.Core.Properties;

    class HDTimeAxis : Persisters.IPropertyPersister
    {
        private readonly IView view;

        public HDTimeAxis(IView view)
        {
            this.view = view;
        }

        public IList<Property> Load()
        {
            var settings = ((Plr.ViewObjects.HDTimeAxis.HDTimeAxis)view).settings;

            return new List<Property>
                {
                    Properties.HDTimeAxis.Instantiate(settings)
                };
        }

        public void Save(IList<Property> values)
        {
            var pc = new PropertyCollection(values);

            var oldSettings = ((Plr.ViewObjects.HDTimeAxis.HDTimeAxis)view).settings;
            // Whatever object the collection holds for this property becomes the view's settings,
            // so it must be an HDTimeAxisSettings or the cast throws.
            var newSettings = (HDTimeAxisSettings) pc.Get(Properties.HDTimeAxis);
            ((Plr.ViewObjects.HDTimeAxis.HDTimeAxis)view).settings = newSettings;
        }
    }
}
