using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using qualelia;
using qualelia.Client;
using Xunit;

public class MainWindowMenusTests
{
    // The client's main window (ClientForm) on a configuration file of the test's own; server 0 is none.
    static void WithClient(int serverPort, Action<ClientForm> act)
    {
        // the client's native stand-ins (kernel32's clock and the like), libraries and view plug-ins, which the
        // build puts beside the program (out/)
        string bin = Path.GetDirectoryName(typeof(ClientForm).Assembly.Location);
        string built = Path.Combine(bin, "..", "..", "..", "..", "out");
        foreach (string file in Directory.GetFiles(built, "libqualelia-*.so").Concat(Directory.GetFiles(built, "*.dll")).Concat(Directory.GetFiles(Path.Combine(built, "Plugins"))))
        {
            string copy = Path.Combine(bin, file.Substring(built.Length + 1));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            if (!File.Exists(copy))
                File.Copy(file, copy);
        }
        string dir = Path.Combine(Path.GetTempPath(), "menus" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        ClientConfiguration.SetConfigurationFileName(new[] { "/config:\"" + Path.Combine(dir, "client.cfg") + "\"" });
        var config = new ClientConfiguration();
        config.ServerInfo.Address = serverPort == 0 ? "" : "127.0.0.1";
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
            Directory.Delete(dir, true);
        }
    }

    static ToolStripMenuItem Menu(ClientForm form, string menu, string item)
    {
        MenuStrip bar = Find<MenuStrip>(form);
        return (ToolStripMenuItem)((ToolStripMenuItem)bar.Items[menu]).DropDownItems[item];
    }

    static T Find<T>(Control c) where T : Control
        => c as T ?? c.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(x => x != null);

    static bool WaitFor(Func<bool> done)
    {
        var watch = Stopwatch.StartNew();
        while (!done() && watch.ElapsedMilliseconds < 20000) { Application.DoEvents(); Thread.Sleep(20); }
        return done();
    }

    // Layout → Clear layouts, answered Yes: the client is left with the one empty layout it has at a start
    // without a layout file, selected and named in the layouts box (not with no layout at all).
    [Fact]
    public void ClearLayoutsLeavesOneEmptyLayout()
    {
        WithClient(0, form =>
        {
            qualeliaLayoutCollection layouts = form.ClientInstance.LayoutController;
            layouts.AddLayout();
            Menu(form, "layoutMenu", "clearLayoutMenu").PerformClick();
            Assert.Equal("layout 1", Assert.Single(layouts.Layouts).Name);
            Assert.Same(layouts.Layouts[0], layouts.SelectedLayout);
            Assert.Equal("layout 1", ((ToolStrip)form.Controls.Find("layoutsBar", true).Single()).Items["layoutsComboButton"].Text);
        });
    }

    // Configure → Server access… is enabled once the client is connected to a server.
    [Fact]
    public void ServerAccessIsEnabledWhenConnected()
    {
        using (Process host = StandInServer.Start(out int port))
        {
            try
            {
                WithClient(port, form =>
                    Assert.True(WaitFor(() => Menu(form, "configureMenu", "serverAccessMenu").Enabled)));
            }
            finally
            {
                if (!host.HasExited)
                    host.Kill();
            }
        }
    }
}
