/*
 * Exposes the layout panel's own settings as editable properties and writes edits back. Load
 * gathers values from three places: the view's name, the width and height of the designer host's
 * root component, and the PlrSettings reached through the view's Surface. Save reads the same
 * descriptors from a PropertyCollection and writes them onto those settings and the view name. It
 * sends width and height into settings.Size rather than onto the root control.
 */
namespace qualelia.Client.View.Plr.PropertyModel.View
{
  using System.Collections.Generic;

  using qualelia.Client.View.Plr.PropertyModel.Core;
  using qualelia.Client.View.Plr.PropertyModel.Persisters;
  using qualelia.Client.View.Plr.QPanelSettings;
  using qualelia.View.Utility.SettingSupport;

  internal class PlrView : IPropertyPersister
  {
    private readonly IView view;

    public PlrView(IView view)
    {
      this.view = view;
    }
    public IList<Property> Load()
    {
      var v = (global::qualelia.Client.View.Plr.PlrView)view;
      PlrSettings settings = v.Surface.Settings;

      // The designer host's root component is cast to UserControl; Load reports that control's
      // current size, not settings.Size.
      System.Windows.Forms.UserControl qPanel = (System.Windows.Forms.UserControl)v.Designer.DesignerHost.RootComponent;

      List<Property> settingProps = new List<Property>
      {
        new Property
        {
          Descriptor = Properties.Name,
          Value = view.ViewName
        },
        new Property
        {
          Descriptor = Properties.Width,
          Value = qPanel.Width
        },
        new Property
        {
          Descriptor = Properties.Height,
          Value = qPanel.Height
        },
        new Property
        {
          Descriptor = Properties.BackColor,
          Value = settings.BackColor
        },
        new Property
        {
          Descriptor = Properties.ImagePath,
          Value = new Path(settings.BackgroundImageFile)
        },
        new Property
        {
          Descriptor = Properties.UseBackgroundImage,
          Value = settings.UseBackgroundImage
        },
        new Property
        {
          Descriptor = Properties.SaveInLayout,
          Value = settings.SaveBackgroundImageInLayout
        },
        new Property
        {
          Descriptor = Properties.AutomaticallyHideToolbar,
          Value = settings.AutoHide
        },
        new Property
        {
          Descriptor = Properties.AutomaticallyExtendQPanel,
          Value = settings.AutoResize
        }
      };

      return settingProps;
    }

    public void Save(IList<Property> values)
    {
      var v = (global::qualelia.Client.View.Plr.PlrView)view;
      PlrSettings settings = v.Surface.Settings;

      var props = new PropertyCollection(values);

      settings.BackColor = props.GetColor(Properties.BackColor);
      // Load wraps BackgroundImageFile in a Path, so the edited value is unwrapped through its
      // Value here.
      settings.BackgroundImageFile = props.GetPath(Properties.ImagePath).Value;
      settings.AutoHide = props.GetBool(Properties.AutomaticallyHideToolbar);
      settings.AutoResize = props.GetBool(Properties.AutomaticallyExtendQPanel);
      settings.AutoHide = props.GetBool(Properties.AutomaticallyHideToolbar);
      settings.UseBackgroundImage = props.GetBool(Properties.UseBackgroundImage);
      settings.SaveBackgroundImageInLayout = props.GetBool(Properties.SaveInLayout);

      // The name is written to the concrete view, while Load read it through the IView interface.
      v.ViewName = props.GetString(Properties.Name);

      int width = props.GetInt(Properties.Width);
      int height = props.GetInt(Properties.Height);

      // Width and height are stored together as settings.Size; Load does not read this value back
      // but takes the size from the root control.
      settings.Size = new System.Drawing.Size(width, height);
    }
  }
}
