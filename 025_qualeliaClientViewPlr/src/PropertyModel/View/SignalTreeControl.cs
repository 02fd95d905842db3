/*
 * Provides no editable properties for this control: Load returns a new empty list each time and
 * Save ignores its input, so the stored view is never used.
 */
namespace qualelia.Client.View.Plr.PropertyModel.View
{
  using System.Collections.Generic;

  using qualelia.Client.View.Plr.PropertyModel.Core;
  using qualelia.Client.View.Plr.PropertyModel.Persisters;

  internal class SignalTreeControl : IPropertyPersister
  {
    private readonly IView view;

    public SignalTreeControl(IView view)
    {
      this.view = view;
    }
    public IList<Property> Load()
    {
      return new List<Property>();
    }

    public void Save(IList<Property> values)
    {
    }
  }
}
