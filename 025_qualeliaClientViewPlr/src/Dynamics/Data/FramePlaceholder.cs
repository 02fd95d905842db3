/*
 * Holds one frame's value for one placeholder: the placeholder's Id, which links it to a
 * PlaceholderInstance, and a DynamicProperty carrying the property name and value.
 */
using System;
using qualelia.Client.View.Plr.PropertyModel;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.Dynamics.Data
{
    public class FramePlaceholder : Settings
    {
        public Guid PlaceholderId = Guid.Empty;
        public DynamicProperty Property = new DynamicProperty();

        public FramePlaceholder()
        {

        }

        /// <summary>
        /// Id and property name are copied from the instance at creation.
        /// </summary>
        public FramePlaceholder(PropertyModel.PlaceholderInstance pi, object value)
        {
            PlaceholderId = pi.Id;
            Property.Name = pi.PropertyName;
            Property.Value = value;
        }

        public override void VisitAll(Visitor visitor)
        {
            visitor.Visit(nameof(PlaceholderId), ref PlaceholderId);
            visitor.VisitSubSettings(nameof(Property), Property);
        }
    }
}
