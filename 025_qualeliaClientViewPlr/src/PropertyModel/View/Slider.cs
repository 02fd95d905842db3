/*
 * Exposes a slider's range, step sizes, appearance and target channel as eight editable properties
 * and writes edits back. Both methods get the settings from BaseView.GetSettings cast to
 * SliderSettings, and Save reads each value by the descriptor Load used.
 */
namespace qualelia.Client.View.Plr.PropertyModel.View
{
  using System.Collections.Generic;
  using qualelia.Client.View.Plr.ViewObjects.Slider;

  using qualelia.Client.View.Plr.PropertyModel.Core;
  using qualelia.Client.View.Plr.PropertyModel.Persisters;
  using qualelia.Client.View.Plr.ViewObjects.Shared;

  internal class Slider : IPropertyPersister
  {
    private readonly IView view;
    public Slider(IView view)
    {
      this.view = view;
    }
    public IList<Property> Load()
    {
      var settings = (SliderSettings)((BaseView)view).GetSettings();

      return new List<Property>
      {
        Properties.MinimumFloat.Instantiate(settings.Minimum),
        Properties.MaximumFloat.Instantiate(settings.Maximum),
        Properties.SmallChange.Instantiate(settings.SmallChange),
        Properties.LargeChange.Instantiate(settings.LargeChange),
        Properties.BackColor.Instantiate(settings.BackColor),
        Properties.Orientation.Instantiate(settings.Orientation),
        Properties.TickStyle.Instantiate(settings.TickStyle),
        Properties.NumericTargetChannel.Instantiate(settings.NumericTargetChannel)
      };
    }

    public void Save(IList<Property> values)
    {
      var settings = (SliderSettings)((BaseView)view).GetSettings();

      var props = new PropertyCollection(values);

      // The range uses the float descriptors MinimumFloat and MaximumFloat read with GetFloat,
      // while SmallChange and LargeChange are read as integers.
      settings.Minimum = props.GetFloat(Properties.MinimumFloat);
      settings.Maximum = props.GetFloat(Properties.MaximumFloat);
      settings.SmallChange = props.GetInt(Properties.SmallChange);
      settings.LargeChange = props.GetInt(Properties.LargeChange);
      settings.BackColor = props.GetColor(Properties.BackColor);
      // Orientation and TickStyle come back untyped from GetEnum and are cast to the Windows Forms
      // enums.
      settings.Orientation = (System.Windows.Forms.Orientation)props.GetEnum(Properties.Orientation);
      settings.TickStyle = (System.Windows.Forms.TickStyle)props.GetEnum(Properties.TickStyle);
      // The channel is read through GetChannelId to match the NumericTargetChannel descriptor.
      settings.NumericTargetChannel = props.GetChannelId(Properties.NumericTargetChannel);
    }
  }
}
