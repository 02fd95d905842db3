using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using qualelia.Client.Data;

namespace qualelia.Client.View
{
    /// <summary>What the client (or a PLR panel, or a file source) offers to the views it hosts.</summary>
    public interface IViewHost
    {
        ITimeSynchronizer TimeSynchronizer { get; }
        IDataProvider DataProvider { get; }
        ImageList GetChannelImageList();
        /// <summary>Returns the channel id held by a clipboard or drag-and-drop object, or null.</summary>
        string GetChannelIdFromClipboard(IDataObject dataObject);
        /// <summary>Gives a control the client's look.</summary>
        void Style(object control);
        string HelpNamespace { get; }
    }

    public interface IViewHost2 : IViewHost
    {
        IChannelTree CreateChannelTree();
    }

    public interface IViewHost3 : IViewHost2
    {
        /// <summary>Returns the service of the given type, or null when the host has none.</summary>
        object GetService(Type serviceType);
    }

    public interface IViewHostNameProvider
    {
        string GetHostName();
    }

    public static class ViewHostExtensions
    {
        public static T GetService<T>(this IViewHost3 host) where T : class
        {
            return host == null ? null : host.GetService(typeof(T)) as T;
        }

        /// <summary>The designer's service of type T, or null when it has none.</summary>
        public static T GetService<T>(this IDesignerHost host) where T : class
        {
            return host == null ? null : host.GetService(typeof(T)) as T;
        }
    }
}
