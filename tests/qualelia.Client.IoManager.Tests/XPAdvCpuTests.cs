/*
 * Drives the request interface page with hand-made diagnose answers and a stub provider, then
 * reads the CPU page's text boxes. The group answer is passed in first so that the CPU page can be
 * found. A second answer carrying the CPU's full data then fills that page in.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class XPAdvCpuTests
{
    // On the diagnostics tab of an X-Pact advanced request interface's page, a CPU of the group answer is
    // listed; selecting it shows the CPU page, which fills in the CPU's answer and names the PC interface
    // each of its data interfaces is mapped to from the window's configuration (found: 1 of 1).
    [Fact]
    public void CpuPageShowsTheCpuAndFindsItsPcInterfaces()
    {
        // These are set inside the lambda and checked only after ApplyOnPage returns.
        XPAdvCPUControl cpuPage = null;
        string name = null, found = null;
        ApplyOnPage<iomto>(PcInterfaceType.XPAdvRequest, page =>
        {
            ((Crownwood.DotNetMagic.Controls.TabPage)Field(page, "tabDiag")).Selected = true;
            var group = new CHPCiInfo { CpuInfos = new[] { new CHPCiCPUInfo { FullName = @"ctrl\cpu1" } } };
            var provider = new Provider();
            ((iomih)page).ionl(provider);
            ((iomih)page).iomac("", Provider.Id, new object[] { group });
            cpuPage = Find<XPAdvCPUControl>(page);

            var cpu = new CHPCiFullCPUInfo { FullName = @"ctrl\cpu1", Status = HPCiCPUStatusEnum.RunMode };
            // The data interface points at the value of the request interface at index 0, which is
            // the page's own interface.
            cpu.DataInterfaces = new[] { new CHPCiFullCPUInfo.CHPCiCPUDataInterface { Name = "itf1", PCItf = new PhysId(PcInterfaceType.XPAdvRequest, 0).Value } };
            ((iomih)page).ionl(provider);
            ((iomih)page).iomac("", Provider.Id, new object[] { group, new XPAdvCpuInfo { CpuInfo = cpu } });
            name = Find<TextBox>(cpuPage, "tbFullName").Text;
            found = Find<TextBox>(cpuPage, "tbDataStatus").Text;
        });
        Assert.NotNull(cpuPage);
        Assert.Equal(@"ctrl\cpu1", name);
        Assert.Equal("1/1", found);
    }

    /// <summary>
    /// Reads an instance field, public or not; a missing name makes GetField return null, so
    /// GetValue throws.
    /// </summary>
    static object Field(object o, string name) =>
        o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

    /// <summary>
    /// A stub whose members return empty or default values, except SetRequests, which returns Id,
    /// the same number passed to iomac.
    /// </summary>
    class Provider : IDiagnoseProvider3
    {
        public const int Id = 4711;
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
