/*
 * Exposes only the combo box's display font as a property and writes the edited font back into the
 * same settings object.
 */
using System.Collections.Generic;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.ViewObjects.InputComboBox;

namespace qualelia.Client.View.Plr.PropertyModel.View
{
    using Properties = qualelia.Client.View.Plr.PropertyModel.Core.Properties;

    class InputComboBox : Persisters.IPropertyPersister
    {
        private readonly IView view;
        
        public InputComboBox(IView view)
        {
            this.view = view;
        }

        public IList<Property> Load()
        {
            var settings = ((InputComboBoxView)view).settings;
                       
            return new List<Property>
                {
                    Properties.Font.Instantiate(settings.DisplayFont)
                };
        }

        public void Save(IList<Property> values)
        {
            // The view must be an InputComboBoxView; the settings are changed in place.
            var settings = ((InputComboBoxView)view).settings;
            var pc = new PropertyCollection(values);
            settings.DisplayFont = (System.Drawing.Font)pc.GetGeneric(Properties.Font);
        }
    }
}
