using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace qualelia.Client.View
{
    /// <summary>
    /// Names the plug-in class of a View.*.dll; the client's ViewPluginManager creates one
    /// instance per attribute found on the assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ViewPluginClassAttribute : Attribute
    {
        private readonly Type pluginType;

        public ViewPluginClassAttribute(Type pluginType)
        {
            if (pluginType == null) throw new ArgumentNullException("pluginType");
            if (!typeof(IViewPlugin).IsAssignableFrom(pluginType))
                throw new ArgumentException(pluginType.FullName + " does not implement IViewPlugin");
            this.pluginType = pluginType;
        }

        public Type PluginType
        {
            get { return pluginType; }
        }
    }

    /// <summary>
    /// Describes one view type a plug-in offers: the unique type name, the name shown to the
    /// user and the images of the add-view menu and toolbar.
    /// </summary>
    public class ViewInfo
    {
        private readonly string type;
        private readonly string displayName;
        private readonly Image smallImage;
        private readonly Image largeImage;

        public ViewInfo(string type, string displayName, Image smallImage, Image largeImage)
        {
            this.type = type;
            this.displayName = displayName ?? type;
            this.smallImage = smallImage;
            this.largeImage = largeImage;
        }

        public string Type { get { return type; } }
        public string DisplayName { get { return displayName; } }
        public Image SmallImage { get { return smallImage; } }
        public Image LargeImage { get { return largeImage; } }

        public override string ToString()
        {
            return displayName;
        }
    }

    public interface IViewPlugin
    {
        void SetHost(IViewHost host);
        ViewInfo[] GetViews();
        IView CreateView(string viewType);
        /// <summary>Adds the channel ids stored below a saved view node, without creating the view.</summary>
        void GetChannels(XmlNode parentNode, List<string> channels);
        IViewPreferences GetPreferences();
    }

    /// <summary>Plug-ins that take the host with each view and preference request.</summary>
    public interface IViewPlugin2 : IViewPlugin
    {
        IView CreateView(string viewType, IViewHost host);
        IViewPreferences GetPreferences(IViewHost host);
    }
}
