using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using qualelia.IO.TCPUDP;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives a TCNet station module read raw (ModuleType.TCNetStationRo) the TCNet raw module
// page; the scan block set in its settings grid is the module's and stays in the saved configuration.
public class x6b_TCNetRawModuleTests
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
    public void TheScanBlockSetOnThePageIsKeptInTheSavedConfiguration()
    {
        iocagx config = new iocagx();
        var module = Assert.IsType<CTCNetStationRoModule>(config.iocab(ModuleType.TCNetStationRo));
        config.iocz(module);
        iocals link = module.Links[0];
        using (iomjp window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        {
            window.Show();
            var page = Assert.IsType<TCNetRawModuleControl>(window.iomao(link).iopc());
            page.iomax(module.ioce(link), module);
            PropertyGrid grid = Find<PropertyGrid>(page);
            Assert.Same(module, grid.SelectedObject);
            PropertyDescriptor scanBlock = TypeDescriptor.GetProperties(grid.SelectedObject)["ScanBlock"];
            scanBlock.SetValue(module, 12);
            typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new PropertyValueChangedEventArgs(new Item(scanBlock, 12), 0) });
            page.iomay();
        }

        string copy = Path.GetTempFileName();
        try
        {
            config.iocbo(copy, true);
            Assert.Equal(12, Assert.IsType<CTCNetStationRoModule>(iocagx.iocbu(copy).ioccm[0]).ScanBlock);
        }
        finally
        {
            File.Delete(copy);
        }
    }
}
