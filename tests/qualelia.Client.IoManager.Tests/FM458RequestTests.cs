using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.Controls.Designer;
using qualelia.IoConfiguration;
using qualeliaIoConfig;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives an FM458/TDC reply module (ModuleType.FM458V2Reply, made as FM458ConfigData) the FM458
// request module page: the CPU set in its settings grid reaches its Connection tab and stays in the saved configuration,
// as does the slave number set on the Connection tab,
// and its symbol link (the FM458 one for a reply module) is enabled once the CPU is one of the TDC project.
public class FM458RequestTests
{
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
    public void TheCpuSetOnThePageIsShownOnItsConnectionTabAndKept()
    {
        TDCGR.Instance.Add(new TdcCpu("CPU1"));
        iocagx config = ApplyOnPage<qualelia.Plugins.FM458RequestModuleControl>(PcInterfaceType.TDCRequest, ModuleType.FM458V2Reply, "Fm458", page =>
        {
            PropertyGrid grid = Find<PropertyGrid>(page, "propGrid");
            var module = Assert.IsType<FM458ConfigData>(grid.SelectedObject);
            foreach (var (name, value) in new (string, object)[] { ("BusNr", 1), ("CPUName", "CPU1") })
            {
                PropertyDescriptor property = TypeDescriptor.GetProperties(module)[name];
                property.SetValue(module, value);
                typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(grid, new object[] { new PropertyValueChangedEventArgs(new Item(property, value), "") });
            }

            var stream = Find<FM458streamTab>(page);
            Assert.Contains(stream.Controls.OfType<TextBox>(), t => t.Text == "CPU1");
            stream.Controls.OfType<NumericUpDown>().First().Value = 7;
            LinkLabel link = Find<LinkLabel>(page, "linkEditSymbols");
            Assert.True(link.Enabled);
            Assert.Contains("FM458", link.Text);
        }, (itf, module) => ((FM458ConfigData)module).SlaveFormat = 3);
        var applied = Assert.IsType<FM458ConfigData>(config.ioccm.Single(m => m.Name == "Fm458"));
        Assert.Equal("CPU1", applied.CPUName);
        Assert.Equal(3, applied.SlaveFormat);
        Assert.Equal(1, applied.BusNr);
        Assert.Equal(7, applied.SlaveNr);
    }

    // The "Edit FM458 symbols" link opens the TDC symbol editor modeless; a connection added there goes on the first free
    // analog signal, whose source (its symbol "CPU\chart.block.connection") stays in the saved configuration.
    [Fact]
    public void ASymbolAddedInTheSymbolEditorIsKeptOnTheFirstFreeSignal()
    {
        var cpu = new TdcCpu("CPU2");
        new TdcSymbol("X", new TdcObject("B1", new TdcObject("C1", cpu)), "R");
        TDCGR.Instance.Add(cpu);
        iocagx config = ApplyOnPage<qualelia.Plugins.FM458RequestModuleControl>(PcInterfaceType.TDCRequest, ModuleType.FM458Reply, "Fm458b", page =>
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find<LinkLabel>(page, "linkEditSymbols"), new object[] { System.EventArgs.Empty });
            var editor = Application.OpenForms.OfType<FM458EditorForm>().Single();
            var tree = Find<TreeView>(editor);
            tree.SelectedNode = tree.Nodes[0].Nodes[0].Nodes[0];
            editor.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<Button>()).First(b => b.DialogResult == DialogResult.None).PerformClick();
            editor.Close();
        }, (itf, module) =>
        {
            ((FM458RequestModuleConfigData)module).CPUName = "CPU2";
            module.Links[0].iocag = new[] { new iocbah { Name = "a1", Symbol = "" } };
        });
        var applied = Assert.IsType<FM458RequestModuleConfigData>(config.ioccm.Single(m => m.Name == "Fm458b"));
        Assert.Equal("CPU2\\C1.B1.X", applied.Links[0].iocag[0].Source);
    }
}
