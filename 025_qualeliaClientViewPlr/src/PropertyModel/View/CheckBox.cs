/*
 * Maps a check box's settings to properties: checked state, text, font, colors and target channel.
 * It writes edited values back into the same settings object it read them from.
 */
using System.Collections.Generic;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.ViewObjects.Shared;
using qualelia.Client.View.Plr.ViewObjects.ToggleButton.CheckBox;

namespace qualelia.Client.View.Plr.PropertyModel.View
{
    using Properties = qualelia.Client.View.Plr.PropertyModel.Core.Properties;

    class CheckBox : Persisters.IPropertyPersister
    {
        private readonly IView view;

        public CheckBox(IView view)
        {
            this.view = view;
        }

        public IList<Property> Load()
        {
            // The view must be a BaseView whose GetSettings returns CheckBoxSettings, or the casts
            // throw.
            var settings = (CheckBoxSettings)((BaseView)view).GetSettings();

            return new List<Property>
                {
                    Properties.Checked.Instantiate(settings.Checked),
                    Properties.Text.Instantiate(settings.Text),
                    Properties.Font.Instantiate(settings.Font),
                    Properties.ForeColor.Instantiate(settings.ForeColor),
                    Properties.BackColor.Instantiate(settings.BackColor),
                    Properties.NumericTargetChannel.Instantiate(settings.NumericTargetChannel),
                };
        }

        public void Save(IList<Property> values)
        {
            // Fetches the settings again rather than caching them. Each value is requested by its
            // descriptor, not by its position in the list.
            var settings = (CheckBoxSettings)((BaseView)view).GetSettings();
            var pc = new PropertyCollection(values);
            settings.Checked = pc.GetBool(Properties.Checked);
            settings.Text = pc.GetUserString(Properties.Text);
            settings.Font = (System.Drawing.Font)pc.GetGeneric(Properties.Font);
            settings.ForeColor = pc.GetColor(Properties.ForeColor);
            settings.BackColor = pc.GetColor(Properties.BackColor);
            settings.NumericTargetChannel = pc.GetChannelId(Properties.NumericTargetChannel);

        }
    }
}
