/*
 * Maps an n-state picture's settings to properties: update interval, background color, tooltip
 * flag and the save-images-in-layout flag. Save writes the edited values back into the same
 * settings object.
 */
using System.Collections.Generic;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.ViewObjects.NStatePicture;

namespace qualelia.Client.View.Plr.PropertyModel.View
{
    using Properties = qualelia.Client.View.Plr.PropertyModel.Core.Properties;

    class NStatePicture : Persisters.IPropertyPersister
    {
        private readonly IView view;

        public NStatePicture(IView view)
        {
            this.view = view;
        }

        public IList<Property> Load()
        {
            var settings = ((Plr.ViewObjects.NStatePicture.NStatePicture)view).Settings;

            return new List<Property>
                {
                    Properties.UpdateInterval.Instantiate(settings.updateTime),
                    Properties.BackColor.Instantiate(settings.back),
                    Properties.ShowTooltip.Instantiate(settings.showTooltip),
                    Properties.SaveInLayout.Instantiate(settings.SaveImagesInLayout),
                };
        }

        public void Save(IList<Property> values)
        {
            var settings = ((Plr.ViewObjects.NStatePicture.NStatePicture)view).Settings;
            var pc = new PropertyCollection(values);
            settings.updateTime = pc.GetInt(Properties.UpdateInterval);
            settings.back = pc.GetColor(Properties.BackColor);
            settings.showTooltip = pc.GetBool(Properties.ShowTooltip);
            settings.SaveImagesInLayout = pc.GetBool(Properties.SaveInLayout);
        }
    }
}
