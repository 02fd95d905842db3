/*
 * Exposes a command button's settings as an editable property list (text, font, image path, text
 * and image alignment) and writes edited values back into the same settings object.
 */
using System.Collections.Generic;
using System.Drawing;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.ViewObjects.CommandButton;

namespace qualelia.Client.View.Plr.PropertyModel.View
{
    using Properties = qualelia.Client.View.Plr.PropertyModel.Core.Properties;

    internal class Button : Persisters.IPropertyPersister
    {
        private readonly IView view;

        public Button(IView view)
        {
            this.view = view;
        }

        public IList<Property> Load()
        {
            var commandButton = view as CommandButtonViewObject;

            // avoid fatal errors
            if (commandButton == null)
            {
                return new List<Property>();
            }

            // Load and Save both read the view's settings object and change it in place.
            var settings = commandButton.settings;

            return new List<Property>
            {
                Properties.Text.Instantiate(settings.Text),
                Properties.Font.Instantiate(settings.Font),
                Properties.ImagePath.Instantiate(new qualelia.View.Utility.SettingSupport.Path(settings.ImagePath)),
                Properties.TextAlign.Instantiate(settings.TextAlign),
                Properties.ImageAlign.Instantiate(settings.ImageAlign)
            };

        }

        public void Save(IList<Property> values)
        {
            

            // Unlike Load, Save requires the view to be a CommandButtonViewObject, and this cast
            // throws for any other view.
            var settings = ((CommandButtonViewObject)view).settings;
            var pc = new PropertyCollection(values);
            settings.Text = pc.GetUserString(Properties.Text);
            settings.Font = (Font)pc.GetGeneric(Properties.Font);
            settings.ImagePath = pc.GetPath(Properties.ImagePath).Value;
            // A null or empty path also clears Image, so no image stays from the previous path.
            if (string.IsNullOrEmpty(settings.ImagePath))
                settings.Image = null;
            settings.TextAlign = (ContentAlignment)pc.GetGeneric(Properties.TextAlign);
            settings.ImageAlign = (ContentAlignment)pc.GetGeneric(Properties.ImageAlign);
        }
    }
}
