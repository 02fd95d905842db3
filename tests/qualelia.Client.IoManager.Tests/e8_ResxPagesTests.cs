using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class e8_ResxPagesTests
{
    // A WAGO coupler's bus terminal node opens the WAGO terminal page: its Analog tab, with the coupler's
    // analog channels. No module kind of the configuration is made as a terminal module yet, so the coupler is
    // put into the window's configuration the way the configuration makes a module (one input link on a free
    // input of an interface) and the window's tree is built again; the window is not applied (a configuration read
    // back from the server has no terminal modules).
    [Fact]
    public void WagoTerminalNodeOpensTheTerminalPage()
    {
        WagoModuleControl page = null;
        string tab = null;
        int rows = -1;
        OnWindow(window =>
        {
            iocagx config = window.IoConfig;
            var coupler = new iocbkb { iojn = ModuleType.IMAQ, Name = "Coupler", ModuleNr = config.ioccm.Max(m => m.ModuleNr) + 1 };
            var link = new iocals { iocc = iocahb.Input, iocd = ModuleType.IMAQ, Name = "Coupler" };
            Set(link, "ioca", coupler);
            var channels = new iocbap[] { new iocbkk { Name = "AI 1", SignalNr = 0 }, new iocbkk { Name = "AI 2", SignalNr = 1 } };
            foreach (iocbap channel in channels)
                Set(channel, "Link", link);
            link.iocag = channels;
            coupler.Links = new[] { link };
            coupler.iopb(iocbgo.iocg.First(t => t.iocc == "750-467"));
            config.iocd.First().iocac(link);
            config.iocz(coupler);
            window.UpdateAllIos();
            return Nodes(Find<TreeControl>(window).Nodes).First(n => n.Text.StartsWith("750-467"));
        }, window =>
        {
            page = Find<WagoModuleControl>(window);
            tab = Find<Crownwood.DotNetMagic.Controls.TabControl>(page).SelectedTab.Title;
            rows = Find<z>(page, "analogGrid").Grid.DataRowCount;
        });
        Assert.NotNull(page);
        Assert.Equal("Analog", tab);
        Assert.Equal(2, rows);
    }

    // On the diagnostics tab of an HPCi request interface's page a CPU of the answer is listed; selecting it
    // shows the HPCi CPU page, which fills in the CPU's answer: its name, the cycles of its time classes and
    // its data interface mapped to a PC interface of the window's configuration (found: 1 of 1).
    [Fact]
    public void CpuPageShowsTheCpusAnswer()
    {
        iomvp cpuPage = null;
        string name = null, cycle = null, found = null;
        ApplyOnPage<iomvs>(PcInterfaceType.HPCiRequest, page =>
        {
            ((Crownwood.DotNetMagic.Controls.TabPage)Field(page, "tabDiag")).Selected = true;
            var group = new CHPCiInfo { CpuInfos = new[] { new CHPCiCPUInfo { FullName = @"ctrl\cpu1", ControllerName = "ctrl", CpuName = "cpu1", Status = HPCiCPUStatusEnum.CpuAlive } } };
            var provider = new Provider();
            page.ionl(provider);
            page.iomac("", Provider.Id, new object[] { group });
            cpuPage = Find<iomvp>(page);

            var cpu = new CHPCiFullCPUInfo { FullName = @"ctrl\cpu1", Status = HPCiCPUStatusEnum.HPCiEnabled, TimeClassCycle = new[] { 2500, 5000, 10000, 20000 } };
            cpu.DataInterfaces = new[] { new CHPCiFullCPUInfo.CHPCiCPUDataInterface { Name = "itf1", PCItf = new PhysId(PcInterfaceType.HPCiRequest, 0).Value } };
            page.ionl(provider);
            page.iomac("", Provider.Id, new object[] { group, cpu });
            name = Find<TextBox>(cpuPage, "tbFullName").Text;
            cycle = Find<TextBox>(cpuPage, "tbT1").Text;
            found = Find<TextBox>(cpuPage, "tbDataStatus").Text;
        });
        Assert.NotNull(cpuPage);
        Assert.Equal(@"ctrl\cpu1", name);
        Assert.Equal((2.5).ToString() + " ms", cycle);
        Assert.Equal("1/1", found);
    }

    // Opens the window on the stand-in's configuration, selects the node `node` gives (it may add it first) and
    // lets `check` look at the window; nothing is applied and the server's file is put back.
    static void OnWindow(Func<iomjp, Node> node, Action<iomjp> check)
    {
        string serverFile = ServerState.IoConfigPath;
        byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
        try
        {
            iocagx config = iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml"));
            var state = new ServerState();
            state.ApplyIoConfig(config, "test");
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            {
                window.Show();
                Application.DoEvents();
                Find<TreeControl>(window).SelectedNode = node(window);
                Application.DoEvents();
                check(window);
            }
        }
        finally
        {
            if (serverFileBefore != null)
                File.WriteAllBytes(serverFile, serverFileBefore);
            else
                File.Delete(serverFile);
        }
    }

    // The module and signal of a link are set by the configuration itself (internal setters).
    static void Set(object o, string name, object value) =>
        o.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);

    static object Field(object o, string name) =>
        o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

    class Provider : IDiagnoseProvider3
    {
        public const int Id = 4712;
        public object DoCommandEx(DiagCommandType command, object commandArgs) { return null; }
        public bool DoCommand(DiagCommandType command, object commandArgs) { return false; }
        public byte[] ReadMemory(int id, int offset, int size) { return null; }
        public void WriteMemory(int id, int offset, byte[] data) { }
        public string GetLastDriverError() { return ""; }
        public void ResetProcessor(int id) { }
        public int UpdateTime { get; set; }
        public void ClearRequests() { }
        public int SetRequests(DiagnoseRequest[] requests, int updateTime) { return Id; }
        public void Advise(IDiagnoseEventHandler eventHandler) { }
        public void Unadvise(IDiagnoseEventHandler eventHandler) { }
    }
}
