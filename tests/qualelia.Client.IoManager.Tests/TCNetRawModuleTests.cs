using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.IO.TCPUDP;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives a TCNet station module read raw (ModuleType.TCNetStationRo) the TCNet raw module
// page; the scan block set in its settings grid is the module's and stays in the saved configuration.
public class TCNetRawModuleTests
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
        iocagx config = ApplyOnPage<TCNetRawModuleControl>(PcInterfaceType.TCNet, ModuleType.TCNetStationRo, "Station1", page =>
        {
            PropertyGrid grid = Find<PropertyGrid>(page);
            var module = Assert.IsType<CTCNetStationRoModule>(grid.SelectedObject);
            PropertyDescriptor scanBlock = TypeDescriptor.GetProperties(grid.SelectedObject)["ScanBlock"];
            scanBlock.SetValue(module, 12);
            typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new PropertyValueChangedEventArgs(new Item(scanBlock, 12), 0) });
        });
        Assert.Equal(12, Assert.IsType<CTCNetStationRoModule>(config.ioccm.Single(m => m.Name == "Station1")).ScanBlock);
    }
}
