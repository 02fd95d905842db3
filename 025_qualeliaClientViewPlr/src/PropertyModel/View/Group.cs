/*
 * Exposes a group view's background color as its only property. Save writes the new color into the
 * group's settings and then calls ApplySettings on the group. ViewReloadRequired reports false.
 */
using System.Collections.Generic;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.Persisters;
using qualelia.Client.View.Plr.ViewObjects.Group;

namespace qualelia.Client.View.Plr.PropertyModel.View
{
    using Properties = qualelia.Client.View.Plr.PropertyModel.Core.Properties;

    class Group : Persisters.IPropertyPersister2
    {
        private readonly IView view;

        public Group(IView view)
        {
            this.view = view;
        }

        public IList<Property> Load()
        {
            // The view must be a Group view object, or this cast throws.
            var grp = (qualelia.Client.View.Plr.ViewObjects.Group.Group)view;
            var settings = grp.GetSettings();

            return new List<Property>
                {
                    Properties.BackColor.Instantiate(settings.BackColor)
                };
        }

        public void Save(IList<Property> values)
        {
            
            var grp = (qualelia.Client.View.Plr.ViewObjects.Group.Group) view;
            var settings = grp.GetSettings();

            var pc = new PropertyCollection(values);
            settings.BackColor = pc.GetColor(Properties.BackColor);

            // Runs after the color is written, so the group applies the updated settings.
            grp.ApplySettings();
        }

        /// <summary>
        /// Constant false for this persister, whatever values Save received.
        /// </summary>
        public bool ViewReloadRequired => false;
    }
}
