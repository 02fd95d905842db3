using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View;

namespace qualelia.View.Utility
{
    public static class GenericViewPropertiesTypeNodes
    {
        /// <summary>
        /// Adds a page whose control is made from its type when first shown: the type's constructor
        /// takes the settings object and the preferences flag (true: the page edits the defaults).
        /// </summary>
        public static DynamicViewPropertiesNode AddNode(this GenericViewProperties props, string name, Image image, IViewPreferencesNode parent,
            Type controlType, object settings, bool preferences, bool autoScroll)
        {
            return props.AddNode(name, image, parent, () => (Control)Activator.CreateInstance(controlType, settings, preferences), autoScroll);
        }
    }
}
