/*
 * Maps an n-state label's settings to properties: update interval, tooltip flag, data source
 * channel, alignment, font and number format. Save writes them back into the same settings object.
 */
using System.Collections.Generic;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.Persisters;
using qualelia.Client.View.Plr.ViewObjects.NStateLabel;

namespace qualelia.Client.View.Plr.PropertyModel.View
{
    using Properties = qualelia.Client.View.Plr.PropertyModel.Core.Properties;

    class NStateLabel : Persisters.IPropertyPersister
    {
        private readonly IView view;

        public NStateLabel(IView view)
        {
            this.view = view;
        }

        public IList<Property> Load()
        {
            // The view must be the NStateLabel view object; the settings are read and later
            // changed in place.
            var settings = ((Plr.ViewObjects.NStateLabel.NStateLabel) view).settings;

            return new List<Property>
                {
                    Properties.UpdateInterval.Instantiate(settings.UpdateTime),
                    Properties.ShowTooltip.Instantiate(settings.ShowTooltip),
                    Properties.DataSource.Instantiate(new qualelia.View.Utility.SettingSupport.ChannelId(settings.SignalID)),
                    Properties.TextAlign.Instantiate(settings.TextAlign),
                    Properties.Font.Instantiate(settings.Font),
                    Properties.NumberFormat.Instantiate(settings.NumberFormat),
                };
        }

        public void Save(IList<Property> values)
        {
            var settings = ((Plr.ViewObjects.NStateLabel.NStateLabel) view).settings;
            var pc = new PropertyCollection(values);
            // The order of assignments in Save does not follow the Load list, because each value
            // is fetched by its descriptor.
            settings.UpdateTime = pc.GetInt(Properties.UpdateInterval);
            settings.ShowTooltip = pc.GetBool(Properties.ShowTooltip);
            settings.TextAlign = (System.Drawing.ContentAlignment)pc.GetGeneric(Properties.TextAlign);
            // Only the Value of the ChannelId is stored back as the signal id.
            settings.SignalID = pc.GetChannelId(Properties.DataSource).Value;
            settings.Font = (System.Drawing.Font)pc.GetGeneric(Properties.Font);
            settings.NumberFormat = (qualelia.View.Utility.NumberFormatter)pc.Get(Properties.NumberFormat);
        }
    }
}
