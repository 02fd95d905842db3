using System;
using System.Collections;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using qualelia.Client;
using qualelia.Client.Data;
using AdvanceInfo = qualelia.Client.View.AdvanceInfo;
using IMultiSourceView = qualelia.Client.View.IMultiSourceView;
using IViewHost3 = qualelia.Client.View.IViewHost3;
using qualelia.HD.Client;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;
using Xunit;

public class HdLiveDataTests
{
    static Process StartWithHd(out IHdReader reader)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int hdPort = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Process host = StandInServer.Start(out int port, "/hdport:" + hdPort);
        reader = HdClient.CreateReader(HdUserType.PdaClient);
        ServerInfo hd = new ClientConfiguration().HdServerInfo;
        reader.UserLoginInfo.UserName = hd.UserName;
        reader.UserLoginInfo.Password = hd.Password;
        // the stand-in starts its HD server just after it says it listens
        HdConnectResult result;
        for (int i = 0; (result = reader.ConnectEx("127.0.0.1", hdPort)) != HdConnectResult.Ok && i < 50; i++)
            Thread.Sleep(100);
        Assert.Equal(HdConnectResult.Ok, result);
        return host;
    }

    // The client's data manager as the client window joins it to the HD reader when the reader connects.
    static cytaRio.qualeliaTS ClientDataManager(IHdReader reader)
    {
        var client = (ClientInstanceControl)FormatterServices.GetUninitializedObject(typeof(ClientInstanceControl));
        var manager = new cytaRio.qualeliaTS();
        typeof(ClientInstanceControl).GetField("m_dataManager", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(client, manager);
        typeof(ClientInstanceControl).GetField("m_client", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(client, reader);
        typeof(ClientInstanceControl).GetMethod("JoinHdLiveData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(client, null);
        return manager;
    }

    // A user whose layouts live on the HD server logs in there (Select HD server, or a reconnect) while the
    // server holds no layout for him: the client window's LoadLayouts says none was read and leaves the
    // opened layout file as it was (before, it was emptied before the server was asked).
    [Fact]
    public void LayoutFileIsKeptWhenTheHdServerHoldsNoLayout()
    {
        string file = Path.Combine(Path.GetTempPath(), "hdlayout" + Guid.NewGuid().ToString("N") + ".lay");
        File.WriteAllText(file, "<Layouts><Layout Name=\"kept\" /></Layouts>");
        using (Process host = StartWithHd(out IHdReader reader))
        using (reader)
        {
            try
            {
                var client = (ClientInstanceControl)FormatterServices.GetUninitializedObject(typeof(ClientInstanceControl));
                var config = new ClientConfiguration { LayoutFile = file };
                typeof(ClientInstanceControl).GetField("m_config", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(client, config);
                typeof(ClientInstanceControl).GetField("m_client", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(client, reader);
                string directory = ((PdaClientUser)reader.UserManager.GetCurrentUser()).LayoutDirectory;
                var args = new object[] { directory, null };
                bool loaded = (bool)typeof(ClientInstanceControl).GetMethod("LoadLayouts", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(client, args);
                Assert.False(loaded);
                Assert.False((bool)args[1]);
                Assert.Equal("<Layouts><Layout Name=\"kept\" /></Layouts>", File.ReadAllText(file));
            }
            finally
            {
                if (!host.HasExited)
                    host.Kill();
                File.Delete(file);
            }
        }
    }

    // A view given a signal of the HD signal tree: the client's data manager hands the id to its HD slot (the
    // HD time base over the HD live data provider, joined when the reader connects), whose channel fills
    // with the HD server's values at the reader's advances, and the HD time source gives the views the time
    // those values reach.
    [Fact]
    public void HdSignalValuesReachAViewThroughTheDataManager()
    {
        using (Process host = StartWithHd(out IHdReader reader))
        using (reader)
        {
            try
            {
                cytaRio.qualeliaTS manager = ClientDataManager(reader);
                // Temperature, the first signal of the store named after the server (a sine of amplitude 10)
                string id = reader.Stores.Find(s => s.Id.StoreName == Environment.MachineName).Signals[0].Id;
                manager.AddReferencesEx(new[] { id }, out IChannelInfo2[] infos);
                IChannelInfo2 info = Assert.Single(infos);
                Assert.True(info.Valid);

                // the views' live time trails the newest values by a few update intervals
                long time = 0;
                for (int i = 0; i < 100 && (time == 0 || time < info.Data.AvailableTimeRange.Begin); i++)
                {
                    Thread.Sleep(100);
                    time = manager.Sources[1].ibaa(DateTime.Now, 100, out bool success, out bool jump);
                }
                Assert.NotEqual(0, time);
                Assert.InRange(time, info.Data.AvailableTimeRange.Begin, info.Data.AvailableTimeRange.End);
                Assert.InRange(info.Data.GetDouble(time), -10.0, 10.0);
                manager.RemoveReferences(new[] { id });
            }
            finally
            {
                if (!host.HasExited)
                    host.Kill();
            }
        }
    }
    // An HD signal dropped on the watch window: the window takes the channel from the client's data manager and
    // reads its value at the time of the channel's own source in the refresh tick's advance infos (source 0
    // PDA, source 1 HD), so its Value column shows the HD server's values.
    [Fact]
    public void HdSignalDroppedOnTheWatchWindowShowsAValue()
    {
        using (Process host = StartWithHd(out IHdReader reader))
        using (reader)
        {
            try
            {
                cytaRio.qualeliaTS manager = ClientDataManager(reader);
                string id = reader.Stores.Find(s => s.Id.StoreName == Environment.MachineName).Signals[0].Id;
                using (var view = (IMultiSourceView)new qualelia.View.Standard.StandardViewsPlugin().CreateView("WatchWindow", new ViewHost(manager)))
                {
                    view.AddChannel(id);
                    var item = ((IList)view.MainControl.GetType().GetField("items", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view.MainControl))[0];
                    PropertyInfo value = item.GetType().GetProperty("Value");
                    // the view area's refresh tick: each source's time in its slot of the advance infos
                    for (int i = 0; i < 100 && (string)value.GetValue(item) == ""; i++)
                    {
                        Thread.Sleep(100);
                        view.AdvanceTime(new[] { new AdvanceInfo(manager.Sources[0].ibaa(DateTime.Now, 100, out _, out _), false),
                            new AdvanceInfo(manager.Sources[1].ibaa(DateTime.Now, 100, out _, out _), false) });
                    }
                    string text = (string)value.GetValue(item);
                    Assert.NotEqual("", text);
                    Assert.InRange(double.Parse(text.Split(' ')[0]), -10.0, 10.0);
                }
                manager.RemoveReferences(new[] { id });
            }
            finally
            {
                if (!host.HasExited)
                    host.Kill();
            }
        }
    }

    class ViewHost : IViewHost3
    {
        readonly cytaRio.qualeliaTS manager;
        public ViewHost(cytaRio.qualeliaTS manager) { this.manager = manager; }
        public ITimeSynchronizer TimeSynchronizer => manager;
        public IDataProvider DataProvider => manager;
        public ImageList GetChannelImageList() => new ImageList();
        public string GetChannelIdFromClipboard(IDataObject dataObject) => null;
        public void Style(object control) { }
        public string HelpNamespace => string.Empty;
        public qualelia.Client.View.IChannelTree CreateChannelTree() => null;
        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(manager) ? manager : null;
    }
}
