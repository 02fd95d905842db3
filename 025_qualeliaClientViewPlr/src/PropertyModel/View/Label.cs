/*
 * Maps a label's settings to properties: update interval, colors, font, alignment, mode, static
 * and dynamic text, units, time format and number formatter. Save converts each value back to the
 * settings' own type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.ViewObjects.Label;

namespace qualelia.Client.View.Plr.PropertyModel.View
{
    using Properties = qualelia.Client.View.Plr.PropertyModel.Core.Properties;

    class Label : Persisters.IPropertyPersister
    {
        private readonly IView view;

        public Label(IView view)
        {
            this.view = view;
        }

        public IList<Property> Load()
        {
            var settings = ((LabelViewObject)view).Settings;

            return new List<Property>
                {
                    Properties.UpdateInterval.Instantiate((int) settings.UpdateTime.TotalMilliseconds),
                    Properties.ForeColor.Instantiate(settings.ForeColor),
                    Properties.BackColor.Instantiate(settings.BackColor),
                    Properties.Font.Instantiate(settings.Font),
                    Properties.TextAlign.Instantiate(settings.TextAlign),
                    Properties.LabelMode.Instantiate(settings.Mode),
                    Properties.Text.Instantiate(settings.StaticText),
                    Properties.DynamicText.Instantiate(new qualelia.View.Utility.SettingSupport.ChannelId(settings.DynamicTextId)),
                    Properties.UnitType.Instantiate(settings.unitType),
                    Properties.CustomUnit.Instantiate(settings.customUnit),
                    Properties.TimeFormat.Instantiate(settings.TimeFormat),
                    Properties.NumberFormat.Instantiate(settings.numberFormatter),
                };
        }

        public void Save(IList<Property> values)
        {
            var settings = ((LabelViewObject)view).Settings;
            var pc  = new PropertyCollection(values);
            // Restores the TimeSpan from the integer milliseconds that Load produced.
            settings.UpdateTime = TimeSpan.FromMilliseconds(pc.GetInt(Properties.UpdateInterval));
            settings.ForeColor = pc.GetColor(Properties.ForeColor);
            settings.BackColor = pc.GetColor(Properties.BackColor);
            settings.Font = (System.Drawing.Font)pc.GetGeneric(Properties.Font);
            settings.TextAlign = (System.Drawing.ContentAlignment)pc.GetGeneric(Properties.TextAlign);
            settings.Mode = (LabelMode)pc.GetEnum(Properties.LabelMode);
            settings.StaticText = pc.GetUserString(Properties.Text);
            // The label's dynamic text id is set from the Value of the chosen ChannelId.
            settings.DynamicTextId = pc.GetChannelId(Properties.DynamicText).Value;
            settings.unitType = (UnitType)pc.GetEnum(Properties.UnitType);
            settings.customUnit = pc.GetUserString(Properties.CustomUnit);
            settings.TimeFormat = pc.GetString(Properties.TimeFormat);
            // The formatter object from the collection is stored as is, so it must be a
            // NumberFormatter or the cast throws.
            settings.numberFormatter = (qualelia.View.Utility.NumberFormatter)pc.Get(Properties.NumberFormat);
        }
    }
}
