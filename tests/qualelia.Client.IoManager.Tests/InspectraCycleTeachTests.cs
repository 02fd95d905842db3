using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.Inspectra;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// An Inspectra cycle teach module gets the cycle teach panel from the main window's tree; a setting changed in the
// panel's property grid is in the configuration the window applies, and the module stays a cycle teach module.
public class InspectraCycleTeachTests
{
    // The grid item of a property of the module, as the property grid hands it on a change.
    class Item : GridItem
    {
        readonly PropertyDescriptor descriptor;
        public Item(PropertyDescriptor descriptor) { this.descriptor = descriptor; }
        public override GridItemCollection GridItems => null;
        public override GridItemType GridItemType => GridItemType.Property;
        public override string Label => descriptor.Name;
        public override GridItem Parent => null;
        public override PropertyDescriptor PropertyDescriptor => descriptor;
        public override object Value => null;
        public override bool Select() => false;
    }

    [Fact]
    public void ACycleTeachModuleRenamedOnItsPanelIsAppliedAsACycleTeachModule()
    {
        iocagx config = ApplyOnPage<qualelia.Client.InspectraCycleTeachControl>(PcInterfaceType.Virtual, ModuleType.InspectraCycleTeach, "cycle", page =>
        {
            var module = Assert.IsType<InspectraCycleProfile>(page.iomt());
            PropertyGrid grid = Find<PropertyGrid>(page);
            Assert.Same(module, grid.SelectedObject);
            PropertyDescriptor name = TypeDescriptor.GetProperties(module)["Name"];
            name.SetValue(module, "cycle 2");
            typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new PropertyValueChangedEventArgs(new Item(name), "cycle") });
        });
        InspectraCycleProfile read = Assert.Single(config.ioccm.OfType<InspectraCycleProfile>());
        Assert.Equal("cycle 2", read.Name);
    }
}
