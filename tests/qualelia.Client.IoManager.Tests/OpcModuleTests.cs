using System.Linq;
using System.Runtime.InteropServices;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using Xunit;

public class OpcModuleTests
{
    // Items picked in the OPC browser become signals of the OPC module the window made: a boolean
    // item a binary signal, the others analog ones, named by their description when asked, array
    // elements with their index in the tag; an empty pick is skipped.
    [Fact]
    public void PickedItemsBecomeTheModulesSignals()
    {
        iocagx config = new iocagx();
        iocalv module = config.iocab(ModuleType.OPC);
        config.iocz(module);
        OPCItem temp = Item("Temp", "Line1.Temp", "Oven temperature", VarEnum.VT_R4, -1);
        OPCItem run = Item("Run", "Line1.Run", "", VarEnum.VT_BOOL, -1);
        OPCItem speeds = Item("Speeds", "Line1.Speeds", "", VarEnum.VT_R8 | VarEnum.VT_ARRAY, 4);
        speeds.Index = 2;
        using (OPCModuleControl page = new OPCModuleControl(false))
        {
            page.iomax(module, module);
            page.AddOPCItems(new[] { temp, null, run, speeds }, DataTypeMode.Auto, true);
        }
        iocals link = config.ioca(module.ModuleNr).Links[0];
        Assert.Equal(new[] { "Line1.Temp", "Line1.Speeds[2_]" }, link.iocag.Select(s => ((iocamk)s).ItemTag));
        Assert.Equal(new[] { "Oven temperature", "Line1.Speeds[2]" }, link.iocag.Select(s => s.Name));
        iocamk binary = Assert.IsAssignableFrom<iocamk>(Assert.Single(link.iocah));
        Assert.Equal("Line1.Run", binary.ItemTag);
        Assert.True(binary.Digital);
    }

    static OPCItem Item(string name, string id, string description, VarEnum type, int arrayLength)
    {
        OPCItem item = new OPCItem(name);
        item.Initialize(new OPCItemProperties(id, description, AccessFlags.R, type, arrayLength));
        return item;
    }
}
