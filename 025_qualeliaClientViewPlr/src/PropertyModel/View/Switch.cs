/*
 * Converts a switch's settings into seven editable properties and back. They cover its checked
 * state, the on, off, disabled-on and disabled-off images, the target channel, and whether images
 * are saved in the layout. Both methods fetch the settings through BaseView.GetSettings cast to
 * SwitchSettings.
 */
namespace qualelia.Client.View.Plr.PropertyModel.View
{
  using System.Collections.Generic;
  using qualelia.Client.View.Plr.ViewObjects.ToggleButton.Switch;

  using qualelia.Client.View.Plr.PropertyModel.Core;
  using qualelia.Client.View.Plr.PropertyModel.Persisters;
  using qualelia.Client.View.Plr.ViewObjects.Shared;

  internal class Switch : IPropertyPersister
  {
    private readonly IView view;
    public Switch(IView view)
    {
      this.view = view;
    }
    public IList<Property> Load()
    {
      var settings = (SwitchSettings)((BaseView)view).GetSettings();

      return new List<Property>
           {
             Properties.Checked.Instantiate(settings.Checked),
             Properties.OnImage.Instantiate(settings.OnImage),
             Properties.OffImage.Instantiate(settings.OffImage),
             Properties.DisabledOnImage.Instantiate(settings.DisabledOnImage),
             Properties.DisabledOffImage.Instantiate(settings.DisabledOffImage),
             Properties.NumericTargetChannel.Instantiate(settings.NumericTargetChannel),
             Properties.SaveInLayout.Instantiate(settings.SaveInLayout)
           };
    }

    public void Save(IList<Property> values)
    {
      var settings = (SwitchSettings)((BaseView)view).GetSettings();
      var props = new PropertyCollection(values);

      settings.Checked = props.GetBool(Properties.Checked);
      // All four images are read with GetPath, matching the image descriptors Load used.
      settings.OnImage = props.GetPath(Properties.OnImage);
      settings.OffImage = props.GetPath(Properties.OffImage);
      settings.DisabledOnImage = props.GetPath(Properties.DisabledOnImage);
      settings.DisabledOffImage = props.GetPath(Properties.DisabledOffImage);
      settings.NumericTargetChannel = props.GetChannelId(Properties.NumericTargetChannel);
      // The same SaveInLayout descriptor is used by the panel persister, but here it is written to
      // the switch's own settings.
      settings.SaveInLayout = props.GetBool(Properties.SaveInLayout);
    }
  }
}
