/*
 * Exposes four tabbed-layout options as editable properties and writes them back onto the settings
 * field of the concrete TabbedLayouts view. It also implements IPropertyPersister2 and reports
 * through ViewReloadRequired that saving these values does not need a view reload.
 */
namespace qualelia.Client.View.Plr.PropertyModel.View
{
  using System.Collections.Generic;
  using qualelia.Client.View.Plr.ViewObjects.TabbedLayout;

  using qualelia.Client.View.Plr.PropertyModel.Core;
  using qualelia.Client.View.Plr.PropertyModel.Persisters;

  internal class TabbedLayouts : IPropertyPersister2, IPropertyPersister
  {
    private readonly IView view;

    public TabbedLayouts(IView view)
    {
      this.view = view;
    }

    public IList<Property> Load()
    {
      TabbedLayoutsSettings settings = ((global::qualelia.Client.View.Plr.ViewObjects.TabbedLayout.TabbedLayouts)view).settings;

      var properties = new List<Property>
      {
        Properties.HideTabs.Instantiate(settings.HideTabs),
        Properties.HideTabsSubLayouts.Instantiate(settings.HideTabsSubLayouts),
        Properties.LockSubLayouts.Instantiate(settings.LockSubLayouts),
        Properties.StartupLayout.Instantiate(settings.StartupLayout)
      };

      // Load builds new Property objects on every call, so CanBeDynamic must be set to false here
      // each time for every returned property.
      foreach (var property in properties)
      {
        property.CanBeDynamic = false;
      }

      return properties;
    }

    public void Save(IList<Property> values)
    {
      TabbedLayoutsSettings settings = ((global::qualelia.Client.View.Plr.ViewObjects.TabbedLayout.TabbedLayouts)view).settings;

      var props = new PropertyCollection(values);

      settings.HideTabs = props.GetBool(Properties.HideTabs);
      settings.HideTabsSubLayouts = props.GetBool(Properties.HideTabsSubLayouts);
      settings.LockSubLayouts = props.GetBool(Properties.LockSubLayouts);
      settings.StartupLayout = props.GetInt(Properties.StartupLayout);
    }

    /// <summary>
    /// Constant false: Save only assigns settings values and never asks the caller to reload the
    /// view.
    /// </summary>
    public bool ViewReloadRequired => false;
  }
}
