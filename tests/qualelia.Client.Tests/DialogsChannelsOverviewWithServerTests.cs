using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using qualelia;
using qualelia.Client;
using Xunit;

public class DialogsChannelsOverviewWithServerTests
{
    static T Find<T>(Control c) where T : Control
        => c as T ?? c.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(x => x != null);

    // The client's main window (ClientForm) connected to the stand-in, a ScopeView with three signals dropped, then
    // Help → Channels overview…: the client's tab lists the three channels the view requests (before, each client
    // instance was handed no signal store, and the tab stayed empty).
    [Fact]
    public void ChannelsOverviewListsTheChannelsTheViewsRequest()
    {
        string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "overview" + Guid.NewGuid().ToString("N"))).FullName;
        using (Process host = StandInServer.Start(out int port, "/hdport:0"))
        {
            try
            {
                // the view plug-ins and native stand-ins, which the build puts beside the program (out/)
                string bin = Path.GetDirectoryName(typeof(ClientForm).Assembly.Location);
                string built = Path.Combine(bin, "..", "..", "..", "..", "out");
                foreach (string file in Directory.GetFiles(built, "libqualelia-*.so").Concat(Directory.GetFiles(built, "*.dll")).Concat(Directory.GetFiles(Path.Combine(built, "Plugins"))))
                {
                    string copy = Path.Combine(bin, file.Substring(built.Length + 1));
                    Directory.CreateDirectory(Path.GetDirectoryName(copy));
                    if (!File.Exists(copy))
                        File.Copy(file, copy);
                }
                ClientConfiguration.SetConfigurationFileName(new[] { "/config:\"" + Path.Combine(dir, "client.cfg") + "\"" });
                var config = new ClientConfiguration();
                config.ServerInfo.Address = "127.0.0.1";
                config.ServerInfo.PortNr = port;
                Assert.True(config.WriteCfg());
                using (var form = new ClientForm())
                {
                    form.Show();
                    ClientInstanceControl client = form.ClientInstance;
                    var watch = Stopwatch.StartNew();
                    while (!(client.ClientInstance != null && client.ClientInstance.Connected) && watch.ElapsedMilliseconds < 20000) { Application.DoEvents(); Thread.Sleep(20); }
                    qualelia.Client.View.IView view = client.ViewContainer.AddView("ScopeView");
                    foreach (string id in new[] { "[1:0]", "[1:1]", "[1:2]" })
                        view.AddChannel(id);
                    using (var overview = new cytaRio.Dialogs.Monitor.ChannelsOverview(client))
                        Assert.Equal(3, Find<ListView>(overview).Items.Count);
                    form.Close();
                }
            }
            finally
            {
                if (!host.HasExited)
                    host.Kill();
                Directory.Delete(dir, true);
            }
        }
    }
}
