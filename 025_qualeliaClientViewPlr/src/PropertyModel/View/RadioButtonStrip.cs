/*
 * Converts a radio button strip's settings into five editable properties and back. Both methods
 * fetch the settings through BaseView.GetSettings and cast them to RadioButtonStripSettings, so
 * the stored view must be a BaseView that returns that type. Save writes the edited values onto
 * the object returned by that call.
 */
namespace qualelia.Client.View.Plr.PropertyModel.View
{
  using System.Collections.Generic;
  using qualelia.Client.View.Plr.ViewObjects.RadioButtonStrip;

  using qualelia.Client.View.Plr.PropertyModel.Core;
  using qualelia.Client.View.Plr.PropertyModel.Persisters;
  using qualelia.Client.View.Plr.ViewObjects.Shared;

  internal class RadioButtonStrip : IPropertyPersister
  {
    private readonly IView view;
    public RadioButtonStrip(IView view)
    {
      this.view = view;
    }
    public IList<Property> Load()
    {
      var settings = (RadioButtonStripSettings)((BaseView)view).GetSettings();

      return new List<Property>
      {
        Properties.Font.Instantiate(settings.Font),
        Properties.ForeColor.Instantiate(settings.ForeColor),
        Properties.BackColor.Instantiate(settings.BackColor),
        Properties.Orientation.Instantiate(settings.Orientation),
        Properties.NumericTargetChannel.Instantiate(settings.NumericTargetChannel)
      };
    }

    public void Save(IList<Property> values)
    {
      var settings = (RadioButtonStripSettings)((BaseView)view).GetSettings();

      var props = new PropertyCollection(values);

      settings.Font = (System.Drawing.Font)props.GetGeneric(Properties.Font);
      settings.ForeColor = props.GetColor(Properties.ForeColor);
      settings.BackColor = props.GetColor(Properties.BackColor);
      // Orientation comes back untyped from GetEnum and is cast to the Windows Forms Orientation
      // enum.
      settings.Orientation = (System.Windows.Forms.Orientation)props.GetEnum(Properties.Orientation);
      // The target channel is read with GetChannelId, matching the NumericTargetChannel descriptor
      // used in Load.
      settings.NumericTargetChannel = props.GetChannelId(Properties.NumericTargetChannel);
    }
  }
}
