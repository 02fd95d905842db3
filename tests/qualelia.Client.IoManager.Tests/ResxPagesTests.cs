using System;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class ResxPagesTests
{
    // A WAGO coupler's bus terminal node opens the WAGO terminal page: its Analog tab, with the coupler's
    // analog channels. The coupler (a module of type IMAQ with a 750-467 terminal and two analog channels) is in
    // the server's configuration the window reads.
    [Fact]
    public void WagoTerminalNodeOpensTheTerminalPage()
    {
        string tab = null;
        int rows = -1;
        ApplyOnPage<WagoModuleControl>(config =>
        {
            var doc = new XmlDocument();
            doc.LoadXml("<IoConfiguration><Module Nr='0' Type='" + (int)ModuleType.IMAQ + "' Name='Coupler' Enabled='1' Timebase='1000'><Terminal Nr='750-467' />"
                + "<Link Nr='0' Dir='1' Type='" + (int)ModuleType.IMAQ + "'><Signal Nr='0' Digital='0' Active='1' Name='AI 1' /><Signal Nr='1' Digital='0' Active='1' Name='AI 2' /></Link></Module></IoConfiguration>");
            iocalv coupler = iocagx.iocbv(doc).ioccm.Single();
            coupler.ModuleNr = config.CreateModule(ModuleType.IMAQ).ModuleNr;
            config.iocd.First().iocac(coupler.Links[0]);
            config.iocz(coupler);
        }, window => Nodes(Find<TreeControl>(window).Nodes).First(n => n.Text.StartsWith("750-467")), page =>
        {
            tab = Find<Crownwood.DotNetMagic.Controls.TabControl>(page).SelectedTab.Title;
            rows = Find<z>(page, "analogGrid").Grid.DataRowCount;
        });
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
