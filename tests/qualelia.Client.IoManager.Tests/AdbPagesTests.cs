using qualelia.Client;
using qualelia.IoConfiguration;
using Xunit;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;

public class AdbPagesTests
{
    // The address book node shows one page per address book kind the configuration holds (an address
    // book interface or a module of that kind); a kind that goes loses its page, ShowPage selects one.
    [Fact]
    public void PagesFollowTheConfigurationsAddressBookKinds()
    {
        var config = new iocagx();
        var s7 = new iocarg(config, PhysId.GetAddressbook(PcInterfaceType.interfaceSimatic, 0), 1, 0);
        config.iocd.Add(s7);
        config.AddModule(config.CreateModule(ModuleType.itfTwincat));
        using (var control = new AddressbooksControl())
        {
            control.UpdateObject(config, null);
            var tabs = (TabControl)control.Controls[0];
            Assert.Equal(new[] { "Simatic S7", "TwinCAT" }, System.Linq.Enumerable.Select(tabs.TabPages, p => p.Title));
            control.ShowPage(PhysId.GetAddressbook(PcInterfaceType.interfaceTwinCAT, 0));
            Assert.Equal("TwinCAT", tabs.SelectedTab.Title);

            config.iocd.Remove(s7);
            control.UpdateObject(config, null);
            Assert.Equal(new[] { "TwinCAT" }, System.Linq.Enumerable.Select(tabs.TabPages, p => p.Title));
        }
    }
}
