using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using qualelia;
using qualelia.Client;
using qualelia.HD.Client.Interfaces;
using qualelia.User.Forms;
using Xunit;

public class LayoutsWithServerTests
{
    // The client's main window (ClientForm) on a configuration file in the given folder (its data folder, which
    // holds its layout file CurrentLayout.lay), at the stand-in's port.
    internal static void WithClient(int serverPort, string dir, Action<ClientForm> act)
    {
        // the client's native stand-ins, libraries and view plug-ins, which the build puts beside the program (out/)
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
        config.ServerInfo.PortNr = serverPort;
        Assert.True(config.WriteCfg());
        // the boxes the client asks in (Clear layouts' question) are answered Yes
        var answer = new System.Windows.Forms.Timer { Interval = 100 };
        answer.Tick += (s, e) =>
        {
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                box.DialogResult = DialogResult.Yes;
        };
        answer.Start();
        try
        {
            using (var form = new ClientForm())
            {
                form.Show();
                act(form);
                form.Close();
            }
        }
        finally
        {
            answer.Dispose();
        }
    }

    // The same, at a stand-in started for it (without HD server), in a folder of its own; both are gone after.
    internal static void WithServerAndClient(Action<ClientForm> act) => WithServer((port, dir) => WithClient(port, dir, act));

    // A stand-in started (without HD server) and a folder of its own for `act`; both are gone after.
    internal static void WithServer(Action<int, string> act)
    {
        string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "layouts" + Guid.NewGuid().ToString("N"))).FullName;
        using (Process host = StandInServer.Start(out int port, "/hdport:0"))
        {
            try
            {
                act(port, dir);
            }
            finally
            {
                if (!host.HasExited)
                    host.Kill();
                Directory.Delete(dir, true);
            }
        }
    }

    internal static ToolStripMenuItem Menu(ClientForm form, string menu, string item)
    {
        MenuStrip bar = Find<MenuStrip>(form);
        return (ToolStripMenuItem)((ToolStripMenuItem)bar.Items[menu]).DropDownItems[item];
    }

    internal static T Find<T>(Control c) where T : Control
        => c as T ?? c.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(x => x != null);

    internal static bool WaitFor(Func<bool> done, int milliseconds = 20000)
    {
        var watch = Stopwatch.StartNew();
        while (!done() && watch.ElapsedMilliseconds < milliseconds) { Application.DoEvents(); Thread.Sleep(20); }
        return done();
    }

    // A ScopeView saved in the client's layout file (SaveCurrentLayout, as at the client's close), the client started
    // again on that file while the server is down, then the server started: once the client has connected (the
    // connect handler, which each reconnect runs as well), it still shows the file's view (before, the handler's
    // LoadDefaultLayout dropped the layouts for one empty layout whenever a layout file was in use, so a reconnect
    // emptied the view area).
    [Fact]
    public void ConnectKeepsTheViewsOfTheLayoutFile()
    {
        string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "layouts" + Guid.NewGuid().ToString("N"))).FullName;
        Process host = StandInServer.Start(out int port, "/hdport:0");
        try
        {
            host.Kill();
            host.WaitForExit();
            WithClient(port, dir, form =>
            {
                form.ClientInstance.ViewContainer.AddView("ScopeView");
                Assert.True(form.ClientInstance.SaveCurrentLayout());
            });
            WithClient(port, dir, form =>
            {
                ClientInstanceControl client = form.ClientInstance;
                Assert.Single(client.ViewContainer.GetContainedViews("ScopeView"));
                host = StandInServer.Start(out _, "/port:" + port + " /hdport:0");
                Assert.True(WaitFor(() => client.ClientInstance != null && client.ClientInstance.Connected, 30000));
                // the connect handler runs on the window's thread
                WaitFor(() => false, 2000);
                Assert.Single(client.ViewContainer.GetContainedViews("ScopeView"));
            });
        }
        finally
        {
            if (!host.HasExited)
                host.Kill();
            Directory.Delete(dir, true);
        }
    }

    // Signals on the watch window while the server acquires, then Layout → Clear layouts twice: the rows keep
    // showing new values (before, the layouts unsubscribed the watch window's signals, which each layout's xml
    // holds, and the rows stood still).
    [Fact]
    public void WatchWindowRowsKeepTheirValuesAfterClearLayouts()
    {
        WithServerAndClient(form =>
        {
            ClientInstanceControl client = form.ClientInstance;
            Assert.True(WaitFor(() => client.ClientInstance != null && client.ClientInstance.Connected));
            Menu(form, "configureMenu", "startServerMenu").PerformClick();
            Assert.True(WaitFor(() => client.ClientInstance.IsRunning()));
            client.AddChannelsToWatchWindow(new List<string> { "[1:1]" });
            object item = ((IList)client.WatchView.MainControl.GetType().GetField("items", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(client.WatchView.MainControl))[0];
            Func<string> value = () => (string)item.GetType().GetProperty("Value").GetValue(item);
            Assert.True(WaitFor(() => value() != ""));
            Menu(form, "layoutMenu", "clearLayoutMenu").PerformClick();
            Menu(form, "layoutMenu", "clearLayoutMenu").PerformClick();
            // the data of a signal no longer referenced stop coming a moment later
            WaitFor(() => false, 2000);
            string shown = value();
            Assert.True(WaitFor(() => value() != "" && value() != shown, 5000));
        });
    }

    // An HD user without the layouts right, for whom the HD server still keeps a layout, logs in: the client asks
    // to remove the user's stored layout and, answered Yes, removes it from the server's Users folder (before, only
    // users who kept the right were asked).
    [Fact]
    public void HdUserWithoutLayoutsRightIsAskedToRemoveTheLayout()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int hdPort = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "layouts" + Guid.NewGuid().ToString("N"))).FullName;
        using (Process host = StandInServer.Start(out int port, "/hdport:" + hdPort))
        {
            string name = "nolayouts" + port;
            string stored = Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "Users", name);
            try
            {
                var admin = new ibaau(new ServerInfo("127.0.0.1", port));
                Assert.True(admin.Connect(true));
                var users = new PdaUserManagementProvider(() => admin);
                Assert.True(users.StartEditing(null));
                var user = (PdaUserManagementProvider.PdaUser)users.AddUser(name, "pw");
                user.User.ClientRights = PdaClientRightsFlag.ChangeLayout;
                users.UpdateUser(user.User);
                users.StopEditing();
                admin.Disconnect();
                Directory.CreateDirectory(stored);
                File.WriteAllText(Path.Combine(stored, "currentlayout.lay"), "<Layouts />");
                WithClient(port, dir, form =>
                {
                    ClientInstanceControl client = form.ClientInstance;
                    Assert.True(WaitFor(() => client.ClientInstance != null && client.ClientInstance.Connected));
                    IHdReader reader = client.HdReader;
                    ServerInfo hd = new ClientConfiguration().HdServerInfo;
                    reader.UserLoginInfo.UserName = hd.UserName;
                    reader.UserLoginInfo.Password = hd.Password;
                    Assert.True(WaitFor(() => reader.ConnectEx("127.0.0.1", hdPort) == HdConnectResult.Ok));
                    reader.UserManager.SetLayout(form, new List<string> { name }, new MemoryStream(new byte[] { 1 }));
                    reader.UserManager.LoginUser(name, "pw");
                    typeof(PdaClientUserManager).GetMethod("AfterLoginUser", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(new PdaClientUserManager(client), new object[] { form, new HdUserLoginInfo { UserName = name, Password = "pw" } });
                    Assert.False(File.Exists(Path.Combine(stored, "currentlayout.lay")));
                });
            }
            finally
            {
                if (!host.HasExited)
                    host.Kill();
                Directory.Delete(dir, true);
                if (Directory.Exists(stored))
                    Directory.Delete(stored, true);
            }
        }
    }

    // The path service the client hands to its views (layouts keep the files they name relative to the client's
    // data folder): a file in the data folder gives its path relative to it, and back (before, the relative
    // path came back absolute).
    [Fact]
    public void ViewHostGivesRelativePaths()
    {
        var paths = new ibach();
        string absolute = paths.GetAbsolutePath(@"Layouts\a.lay");
        Assert.NotEqual(@"Layouts\a.lay", absolute);
        Assert.Equal(@"Layouts\a.lay", paths.GetRelativePath(absolute));
        Assert.Equal(absolute, paths.GetAbsolutePath(paths.GetRelativePath(absolute)));
    }
}
