/*
 * Adapts SvgSettings to the property-editor model: Load turns the settings into a list of Property
 * values and Save writes an edited list back. The CustomizedSymbol flag picks the path in both, so
 * it must be the same at Save as at Load. A customised symbol hands the list to the settings' own
 * LoadProperties and SaveProperties. Any other symbol uses the fixed set of path, line, fill,
 * rotation, scale and layout values built here, and Save reads each one back by the same property
 * definition.
 */
using System.Collections.Generic;
using qualelia.Client.View.Plr.PropertyModel.Core;

namespace qualelia.Client.View.Plr.ViewObjects.Svg
{
    using Props = qualelia.Client.View.Plr.PropertyModel.Core.Properties;

    /// <summary>
    /// Property model over symbol settings for the settings pages: a customised symbol edits its
    /// attributes, any other symbol the fixed set of path, line, fill, rotation and scale values.
    /// </summary>
    public class SvgPropertyModel : IPropertyModel
    {
        private readonly SvgSettings settings;

        public SvgPropertyModel(SvgSettings settings)
        {
            this.settings = settings;
        }

        public object Tag { get; set; }

        public IList<Property> Load()
        {
            if (settings.CustomizedSymbol)
                return settings.LoadProperties();
            // Each value sits next to its Override flag; adding a value here needs a matching read
            // in Save, or the edit is lost.
            return new List<Property>
            {
                Props.SvgPath.Instantiate(settings.SvgPath),
                Props.LineWidth.Instantiate(settings.LineWidth),
                Props.OverrideLineWidth.Instantiate(settings.OverrideLineWidth),
                Props.LineColor.Instantiate(settings.LineColor),
                Props.OverrideLineColor.Instantiate(settings.OverrideLineColor),
                Props.FillColor.Instantiate(settings.FillColor),
                Props.OverrideFillColor.Instantiate(settings.OverrideFillColor),
                Props.Rotation.Instantiate(settings.Rotation),
                Props.OverrideRotation.Instantiate(settings.OverrideRotation),
                Props.ScaleX.Instantiate(settings.ScaleX),
                Props.OverrideScaleX.Instantiate(settings.OverrideScaleX),
                Props.ScaleY.Instantiate(settings.ScaleY),
                Props.OverrideScaleY.Instantiate(settings.OverrideScaleY),
                Props.SaveInLayout.Instantiate(settings.SaveInLayout),
            };
        }

        public void Save(IList<Property> values)
        {
            if (settings.CustomizedSymbol)
            {
                settings.SaveProperties(values);
                return;
            }
            // Values are read with typed getters that match their settings fields: LineWidth as
            // int, Rotation and both scales as float, FillColor through GetFillColor and the path
            // through GetPath.
            var props = new PropertyCollection(values);
            settings.SvgPath = props.GetPath(Props.SvgPath);
            settings.LineWidth = props.GetInt(Props.LineWidth);
            settings.OverrideLineWidth = props.GetBool(Props.OverrideLineWidth);
            settings.LineColor = props.GetColor(Props.LineColor);
            settings.OverrideLineColor = props.GetBool(Props.OverrideLineColor);
            settings.FillColor = props.GetFillColor(Props.FillColor);
            settings.OverrideFillColor = props.GetBool(Props.OverrideFillColor);
            settings.Rotation = props.GetFloat(Props.Rotation);
            settings.OverrideRotation = props.GetBool(Props.OverrideRotation);
            settings.ScaleX = props.GetFloat(Props.ScaleX);
            settings.OverrideScaleX = props.GetBool(Props.OverrideScaleX);
            settings.ScaleY = props.GetFloat(Props.ScaleY);
            settings.OverrideScaleY = props.GetBool(Props.OverrideScaleY);
            settings.SaveInLayout = props.GetBool(Props.SaveInLayout);
        }
    }
}
