using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.ServerConfig;
using qualelia.ViewUtilities.Controls;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Client.IoManager.Tests
{
    // The DPMS device page (ServerConfig/DpmsDeviceControl.cs). No node of the built window opens it (the DPMS module's
    // node opens the DPMS overview page, and only the left-out presenters create it), so it is shown in a form of its own.
    public class DpmsDevicePageTests
    {
        private const int DiagDataType = 1;

        private static void OnPage(Action<DpmsDeviceControl, TabControl> test)
        {
            using (Form form = new Form { Size = new System.Drawing.Size(700, 500) })
            {
                DpmsDeviceControl page = new DpmsDeviceControl { Dock = DockStyle.Fill };
                form.Controls.Add(page);
                form.Show();
                Application.DoEvents();
                test(page, Find<TabControl>(page));
            }
        }

        private static TabPage TabOf<T>(TabControl tabs) => tabs.TabPages.Cast<TabPage>().Single(p => p.Control is T);

        // The tabs follow the device variant: the signal tabs, diagnostics and the PROFIBUS browser for every DPMS device,
        // the event log last and only for a DPM-S device; it leaves with another variant and comes back at the end.
        [Fact]
        public void EventLogTabComesAndGoesWithTheDpmsSVariant()
        {
            OnPage((page, tabs) =>
            {
                Type[] dpmsS = { null, typeof(SignalGrid), typeof(SignalGrid), typeof(DpmsDiagnosticsControl), typeof(ProfibusBrowserControl), typeof(DpmsEventLogControl) };
                page.LoadConfig(new DpmsSDeviceConfig());
                Assert.Equal(dpmsS, tabs.TabPages.Cast<TabPage>().Select(p => p.Control?.GetType()));
                page.LoadConfig(new DpmsDeviceConfig());
                Assert.Equal(dpmsS.Take(5), tabs.TabPages.Cast<TabPage>().Select(p => p.Control?.GetType()));
                page.LoadConfig(new DpmsSDeviceConfig());
                Assert.Equal(dpmsS, tabs.TabPages.Cast<TabPage>().Select(p => p.Control?.GetType()));
            });
        }

        // A diagnostics answer is acknowledged by the interface's rule: over PROFINET IO the high bit of the header's
        // first byte, except for the answer to the IP settings request (low nibble 11 of the second byte); elsewhere
        // exactly 0x92. Selecting the diagnostics tab asks the host for data.
        [Fact]
        public void DiagnosticsAnswerIsAcknowledgedByTheInterfacesRule()
        {
            OnPage((page, tabs) =>
            {
                DpmsDeviceConfig config = new DpmsDeviceConfig();
                config.Links[0].Target.PhysId = new PhysId(PcInterfaceType.PROFINETIO, 0);
                page.LoadConfig(config);
                int requests = 0;
                page.DataRequested += (s, e) => requests++;
                TabOf<DpmsDiagnosticsControl>(tabs).Selected = true;
                Assert.Equal(1, requests);
                DpmsDiagnosticsControl diagnostics = Find<DpmsDiagnosticsControl>(page);
                byte[] cmd = { 0x2B, 0x01 };
                byte[] payload = { 0x0A, 0x00, 0x00, 0x05 };

                page.OnDataReceived("", DiagDataType, new object[] { cmd, new byte[] { 0x81, 0x01 }, payload });
                Assert.Equal("Acknowledged", Find<Label>(diagnostics, "state").Text);
                Assert.Equal("0A 00 00 05", Find<TextBox>(diagnostics, "response").Text);
                Assert.Equal("2B 01", Find<TextBox>(diagnostics, "command").Text);
                page.OnDataReceived("", DiagDataType, new object[] { cmd, new byte[] { 0x81, 0x2B }, payload });
                Assert.Equal("Not acknowledged", Find<Label>(diagnostics, "state").Text);

                config.Links[0].Target.PhysId = new PhysId(PcInterfaceType.Anx, 0);
                page.OnDataReceived("", DiagDataType, new object[] { cmd, new byte[] { 0x92 }, payload });
                Assert.Equal("Acknowledged", Find<Label>(diagnostics, "state").Text);
                page.OnDataReceived("", DiagDataType, new object[] { cmd, new byte[] { 0x93 }, payload });
                Assert.Equal("Not acknowledged", Find<Label>(diagnostics, "state").Text);
                page.OnDataReceived("", DiagDataType + 1, new object[] { cmd, new byte[] { 0x92 }, null });
                Assert.Equal("Not acknowledged", Find<Label>(diagnostics, "state").Text);
            });
        }

        // A slave opened on the DPMS bus panel (its bus, its station and the bus answer) is shown in the PROFIBUS browser
        // tab, which comes to the front; a station beyond 126 is refused and the shown tab stays.
        [Fact]
        public void OpenedSlaveComesToTheFrontInTheProfibusBrowser()
        {
            OnPage((page, tabs) =>
            {
                page.LoadConfig(new DpmsDeviceConfig());
                int block = System.Runtime.InteropServices.Marshal.SizeOf(typeof(iomakj));
                byte[] bus = new byte[block + 127];
                bus[block + 5] = 0x41;
                tabs.TabPages[0].Selected = true;
                page.ShowInProfibusBrowser(new iomakr(0, 127, null), bus);
                Assert.Same(tabs.TabPages[0], tabs.SelectedTab);
                page.ShowInProfibusBrowser(new iomakr(0, 5, null), bus);
                Assert.Same(TabOf<ProfibusBrowserControl>(tabs), tabs.SelectedTab);
                Assert.Equal("State 0x41", Find<Label>(Find<ProfibusBrowserControl>(page), "state").Text);
                page.OnDataReceived("", DiagDataType, new object[] { new byte[] { 0x02, 0x05 } });
                Assert.Equal("02 05", Find<TextBox>(Find<ProfibusBrowserControl>(page), "data").Text);
            });
        }

        // The configuration files are written to the chosen folder from a configuration that validates, and read back
        // into a new generic module linked to the device; a new module that gets no signals from the files is removed
        // again. The folder dialog and the message boxes are answered with OK; the main window is open, as the page
        // tells it about a new module.
        [Fact]
        public void ConfigurationFilesAreWrittenAndReadBackIntoANewModule()
        {
            string folder = Path.Combine(Path.GetTempPath(), "e2-dpms-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            qualelia.Utility.Profiler.WriteProfileString("DPMS", "ConfigurationFilesPath", folder);
            try
            {
                ApplyOnPage<Crownwood.DotNetMagic.Controls.TreeControl>(config => { return; }, window => Find<Crownwood.DotNetMagic.Controls.TreeControl>(window).Nodes[0], tree => OnPage((page, tabs) =>
                {
                    Form host = page.FindForm();
                    using (var timer = new Timer { Interval = 100 })
                    {
                        timer.Tick += (s, e) =>
                        {
                            foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f != host && !(f is iomjp)).ToList())
                                ((Button)dialog.AcceptButton ?? All(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == "OK")).PerformClick();
                        };
                        timer.Start();
                        var cfg = new DpmsSDeviceConfig { IpAddress = "192.168.1.20" };
                        page.LoadConfig(cfg);
                        Click(page, "linkWriteFiles");
                        Click(page, "linkReadFiles");
                        Assert.Empty(cfg.Modules);
                        Assert.Empty(cfg.Owner.Modules);

                        var module = (GenericModuleConfig)cfg.Owner.CreateModule(ModuleType.GenericModule);
                        cfg.Owner.AddModule(module);
                        cfg.LinkModule(module);
                        module.Signals().Add(new DpSignalConfig { Name = "Speed", Address = 0x1A, DPDirection = DPChannelDirection.Input, Module = module });
                        module.Signals().Add(new DpSignalConfig { Name = "Setpoint", Address = 0x10, DPDirection = DPChannelDirection.Output, Module = module });
                        Click(page, "linkWriteFiles");
                        cfg.Owner.RemoveModule(module);
                        Click(page, "linkReadFiles");
                    }
                    var read = Assert.Single(page.Config.Modules);
                    Assert.Equal(new[] { "Speed 1A Input", "Setpoint 10 Output" }, read.Signals().Select(x => x.Name + " " + x.Address.ToString("X") + " " + x.DPDirection));
                    Assert.Equal(1, Find<SignalGrid>(page, "inputGrid").GridView.RowCount);
                    Assert.Equal(1, Find<SignalGrid>(page, "outputGrid").GridView.RowCount);
                }));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        private static void Click(Control page, string link)
        {
            LinkLabel label = Find<LinkLabel>(page, link);
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(label, new object[] { new LinkLabelLinkClickedEventArgs(label.Links[0]) });
        }
    }
}
