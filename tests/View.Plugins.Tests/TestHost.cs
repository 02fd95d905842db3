using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.Client.Data;
using qualelia.Client.View;

namespace View.Plugins.Tests
{
    /// <summary>A tiny client: hands the views its channels (camera channels among them) and says it is not designing.</summary>
    class TestHost : IViewHost3, IDataProvider, IDesigningProvider
    {
        public readonly Dictionary<string, IChannel> Channels = new Dictionary<string, IChannel>();

        public ITimeSynchronizer TimeSynchronizer => null;
        public IDataProvider DataProvider => this;
        public ImageList GetChannelImageList() => null;
        public string GetChannelIdFromClipboard(IDataObject dataObject) => null;
        public void Style(object control) { }
        public string HelpNamespace => null;
        public IChannelTree CreateChannelTree() => null;
        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) && serviceType != typeof(IDataProvider2) ? this : null;
        public bool IsDesigning(bool checkParents) => false;

        public IChannelInfo[] AddReferences(string[] ids)
            => ids.Select(id => Channels.TryGetValue(id ?? "", out IChannel c) ? new Info(id, c) : null).ToArray();
        public void RemoveReferences(string[] ids) { }
        public bool IsDigital(string id) => false;

        class Info : IChannelInfo
        {
            public Info(string id, IChannel channel) { Id = id; Channel = channel; }
            public string Id { get; }
            public IChannel Channel { get; }
            public bool Valid { get => true; set { } }
            public IChannelData Data => null;
            public IChannelData CloneData() => null;
            public int ProviderId => 0;
        }

        /// <summary>Loads a plug-in as the client's ViewPluginManager does: the class named by its ViewPluginClass attribute.</summary>
        public IViewPlugin2 LoadPlugin(string dllName)
        {
            string dir = Path.GetDirectoryName(typeof(TestHost).Assembly.Location);
            Assembly asm = Assembly.LoadFrom(Path.Combine(dir, dllName));
            var attr = (ViewPluginClassAttribute)asm.GetCustomAttributes(typeof(ViewPluginClassAttribute), false).Single();
            var plugin = (IViewPlugin2)Activator.CreateInstance(attr.PluginType);
            plugin.SetHost(this);
            return plugin;
        }
    }

    class CameraChannel : ICameraChannel
    {
        public string IdString { get; set; }
        public string Name { get; set; }
        public string Unit => "";
        public bool Digital => false;
        public bool IsText => false;
        public int ImageIndex => 0;
        public int Timebase => 0;
        public long TimebaseL => 0;
        public string Comment1 => "";
        public string Comment2 => "";
        public int DataType => 0;
        public string Camera { get; set; }
        public string VideoServer { get; set; }
    }
}
