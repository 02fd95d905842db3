/*
 * Maps a flatness view's settings to a flat list of editable properties and back. Load reads the
 * general and color settings and wraps each value with its descriptor's Instantiate. Save wraps
 * the edited list in a PropertyCollection, reads every value back by the same descriptor and
 * writes it onto the same settings object. Both methods cast the stored view to FlatnessView, so
 * any other view type raises an InvalidCastException.
 */
namespace qualelia.Client.View.Plr.PropertyModel.View
{
  using System.Collections.Generic;
  using qualelia.Client.View.Plr.ViewObjects.Flatness;

  using qualelia.Client.View.Plr.PropertyModel.Core;
  using qualelia.Client.View.Plr.PropertyModel.Persisters;

  internal class Flatness : IPropertyPersister
  {
    /// <summary>
    /// View whose settings are read and written; it is kept as IView and cast again on every call,
    /// so no settings object is cached between Load and Save.
    /// </summary>
    private readonly IView view;

    public Flatness(IView view)
    {
      this.view = view;
    }
    public IList<Property> Load()
    {
      Settings settings = ((FlatnessView)view).settings;

      // Descriptor names do not always match setting names: BarCount carries rotorCount and
      // UpdateInterval carries updateMilis. Only the first color entry's Ok and Nok colors are
      // exposed.
      return new List<Property>
      {
        Properties.Text.Instantiate(settings.general.title),
        Properties.ShowTitle.Instantiate(settings.general.showTitle),
        Properties.BarCount.Instantiate(settings.general.rotorCount),
        Properties.UpdateInterval.Instantiate(settings.general.updateMilis),
        Properties.FlatnessAlignment.Instantiate(settings.general.alignment),
        Properties.FlatnessStyle.Instantiate(settings.general.style),
        Properties.Font.Instantiate(settings.general.font),
        Properties.AxisPlacement.Instantiate((object)settings.general.axisPlacement),
        Properties.ForeColor.Instantiate(settings.color.colorFore),
        Properties.BackColor.Instantiate(settings.color.colorBack),
        Properties.GridColor.Instantiate(settings.color.colorGrid),
        Properties.NoChannelColor.Instantiate(settings.color.colorNoChannel),
        Properties.WithinLimitColor.Instantiate(settings.color.entries[0].Ok),
        Properties.OutsideLimitColor.Instantiate(settings.color.entries[0].Nok),
        Properties.ProfileColor.Instantiate(settings.color.colorProfile),
        Properties.StripColor.Instantiate(settings.color.colorStrip)
      };
    }

    public void Save(IList<Property> values)
    {
      Settings settings = ((FlatnessView)view).settings;

      var props = new PropertyCollection(values);

      settings.general.title = props.GetUserString(Properties.Text);
      settings.general.showTitle = props.GetBool(Properties.ShowTitle);
      settings.general.rotorCount = props.GetInt(Properties.BarCount);
      settings.general.updateMilis = props.GetInt(Properties.UpdateInterval);
      // GetEnum returns an untyped value that must be cast to the concrete enum; the next line's
      // fully qualified name selects the flatness Style type.
      settings.general.alignment = (Alignment)props.GetEnum(Properties.FlatnessAlignment);
      settings.general.style = (global::qualelia.Client.View.Plr.ViewObjects.Flatness.Style)props.GetEnum(Properties.FlatnessStyle);
      settings.general.font = (System.Drawing.Font)props.GetGeneric(Properties.Font);
      // Load passes AxisPlacement to Instantiate as object, so here it comes back through
      // GetGeneric and is cast to AnchorStyles.
      settings.general.axisPlacement = (System.Windows.Forms.AnchorStyles)props.GetGeneric(Properties.AxisPlacement);

      settings.color.colorFore = props.GetColor(Properties.ForeColor);
      settings.color.colorBack = props.GetColor(Properties.BackColor);
      settings.color.colorGrid = props.GetColor(Properties.GridColor);
      settings.color.colorNoChannel = props.GetColor(Properties.NoChannelColor);
      // Only entries[0] is written; any further color entries keep their current colors.
      settings.color.entries[0].Ok = props.GetColor(Properties.WithinLimitColor);
      settings.color.entries[0].Nok = props.GetColor(Properties.OutsideLimitColor);
      settings.color.colorProfile = props.GetColor(Properties.ProfileColor);
      settings.color.colorStrip = props.GetColor(Properties.StripColor);
    }
  }
}
