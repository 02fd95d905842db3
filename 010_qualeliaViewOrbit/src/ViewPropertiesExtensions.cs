/*
 * Shortens GenericViewProperties.AddNode for this plug-in: it takes name, image, parent node and
 * control factory and forwards them with the last argument fixed to false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.View.Utility;

namespace qualelia.View.Orbit
{
    internal static class ViewPropertiesExtensions
    {
        /// <summary>The properties dialog adds its pages without scrolling.</summary>
        public static DynamicViewPropertiesNode AddNode(this GenericViewProperties props, string name, Image image, IViewPreferencesNode parent, Func<Control> createControl)
        {
            return props.AddNode(name, image, parent, createControl, false);
        }
    }
}
