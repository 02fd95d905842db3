using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives a DP master's S7 request module (ModuleType.DpmsS7Request) the DP master's S7 request
// page with its Diagnostics tab, kept in the window's page cache under the name the S7 address book page looks for;
// the CPU set in its settings grid is the module's and stays in the saved configuration; on the Diagnostics tab the
// page asks the server for the module's S7 request system (a DP master's request module numbered from 1000000).
public class DpmsS7RequestTests
{
    // A grid item of the page's property grid for a property of the module.
    class Item : GridItem
    {
        readonly PropertyDescriptor descriptor;
        readonly object value;
        public Item(PropertyDescriptor descriptor, object value) { this.descriptor = descriptor; this.value = value; }
        public override GridItemCollection GridItems => null;
        public override GridItemType GridItemType => GridItemType.Property;
        public override string Label => descriptor.Name;
        public override GridItem Parent => null;
        public override PropertyDescriptor PropertyDescriptor => descriptor;
        public override object Value => value;
        public override bool Select() => false;
    }

    [Fact]
    public void TheCpuSetOnThePageIsKeptInTheSavedConfiguration()
    {
        iocagx config = ApplyOnPage<DpmsS7RequestModuleControl>(PcInterfaceType.Profibus, ModuleType.DpmsS7Request, "DpS7Req1", page =>
        {
            Assert.Same(page, ((iomjp)page.FindForm()).iomt["DpmsS7RequestModuleControl"]);
            var tabs = Find<Crownwood.DotNetMagic.Controls.TabControl>(page);
            tabs.SelectedTab = tabs.TabPages.Cast<Crownwood.DotNetMagic.Controls.TabPage>().Single(t => t.Control is DpmsDiagnoseControl);
            var provider = new qualelia.Client.IoManager.Tests.LinkDiagnoseProvider();
            page.RefreshDiagnoseControl(provider);
            Assert.Equal(qualelia.DiagCommandType.GetS7RequestSystemDiag, provider.Commands.Single().Item1);
            Assert.Equal(1000000 + ((iocsn)Find<PropertyGrid>(page, "propGrid").SelectedObject).ModuleNr, provider.Commands.Single().Item2);
            tabs.SelectedIndex = 0;

            PropertyGrid grid = Find<PropertyGrid>(page, "propGrid");
            var module = Assert.IsType<iocsn>(grid.SelectedObject);
            PropertyDescriptor cpu = TypeDescriptor.GetProperties(module)["CPUName"];
            cpu.SetValue(module, "CPU1");
            typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new PropertyValueChangedEventArgs(new Item(cpu, "CPU1"), "") });
        }, (itf, module) => ((iocsn)module).SlaveNr = 12);
        var applied = Assert.IsType<iocsn>(config.ioccm.Single(m => m.Name == "DpS7Req1"));
        Assert.Equal("CPU1", applied.CPUName);
        Assert.Equal(12, applied.SlaveNr);
    }
}
