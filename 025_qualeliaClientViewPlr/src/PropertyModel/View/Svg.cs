/*
 * Exposes an SVG symbol's settings as editable properties in one of two forms, chosen by
 * settings.CustomizedSymbol. When the flag is set, Load and Save hand the whole property list to
 * the settings object's own LoadProperties and SaveProperties. Otherwise a fixed set of thirteen
 * properties is built and read back here. Each method tests the flag separately, so Save reads the
 * list in the form Load produced only if the flag has not changed in between.
 */
namespace qualelia.Client.View.Plr.PropertyModel.View
{
  using System.Collections.Generic;
  using qualelia.Client.View.Plr.ViewObjects.Svg;

  using qualelia.Client.View.Plr.PropertyModel.Core;
  using qualelia.Client.View.Plr.PropertyModel.Persisters;
  using qualelia.Client.View.Plr.ViewObjects.Shared;

  internal class Svg : IPropertyPersister
  {
    private readonly IView view;

    public Svg(IView view)
    {
      this.view = view;
    }
    public IList<Property> Load()
    {
      var settings = (SvgSettings)((BaseView)view).GetSettings();

      if (settings.CustomizedSymbol)
      {
        // The property set here comes from the settings object itself, so it can differ from the
        // fixed list below.
        return settings.LoadProperties();
      }
      else
      {
        return new List<Property>
               {
                 Properties.SvgPath.Instantiate(settings.SvgPath),
                 Properties.LineWidth.Instantiate(settings.LineWidth),
                 Properties.LineColor.Instantiate(settings.LineColor),
                 Properties.FillColor.Instantiate(settings.FillColor),
                 Properties.Rotation.Instantiate(settings.Rotation),
                 Properties.ScaleX.Instantiate(settings.ScaleX),
                 Properties.ScaleY.Instantiate(settings.ScaleY),
                 Properties.OverrideLineWidth.Instantiate(settings.OverrideLineWidth),
                 Properties.OverrideLineColor.Instantiate(settings.OverrideLineColor),
                 Properties.OverrideFillColor.Instantiate(settings.OverrideFillColor),
                 Properties.OverrideRotation.Instantiate(settings.OverrideRotation),
                 Properties.OverrideScaleX.Instantiate(settings.OverrideScaleX),
                 Properties.OverrideScaleY.Instantiate(settings.OverrideScaleY),
               };
      }
    }

    public void Save(IList<Property> values)
    {
      var settings = (SvgSettings)((BaseView)view).GetSettings();

      var props = new PropertyCollection(values);

      if (settings.CustomizedSymbol)
      {
        // The raw list is passed on unchanged, and the method returns before any fixed descriptor
        // is read.
        settings.SaveProperties(values);
        return;
      }
      settings.SvgPath = props.GetPath(Properties.SvgPath);
      settings.LineWidth = props.GetInt(Properties.LineWidth);
      settings.LineColor = props.GetColor(Properties.LineColor);
      settings.FillColor = props.GetFillColor(Properties.FillColor);
      settings.Rotation = props.GetFloat(Properties.Rotation);
      settings.ScaleX = props.GetFloat(Properties.ScaleX);
      settings.ScaleY = props.GetFloat(Properties.ScaleY);
      // Each Override flag pairs with the value of the same name above; the flag and the value are
      // both stored, independent of each other.
      settings.OverrideLineWidth = props.GetBool(Properties.OverrideLineWidth);
      settings.OverrideLineColor = props.GetBool(Properties.OverrideLineColor);
      settings.OverrideFillColor = props.GetBool(Properties.OverrideFillColor);
      settings.OverrideRotation = props.GetBool(Properties.OverrideRotation);
      settings.OverrideScaleX = props.GetBool(Properties.OverrideScaleX);
      settings.OverrideScaleY = props.GetBool(Properties.OverrideScaleY);
    }
  }
}
