using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.Client.IoManager.Tests;
using qualelia.IoConfiguration;
using Xunit;
using CTabControl = Crownwood.DotNetMagic.Controls.TabControl;
using Page = qualelia.Controls.CompactModuleControl;

// The compact module page (the page of a FLEX unit link). No node of the window opens it: its controller
// (ModuleBase.cs's CompactModuleControl) makes it, but the window's tree makes no such controller; the tests
// take the page from the controller or make it as the DPMS configuration would.
public class CompactModulePageTests
{
    // A FLEX unit (module type iQ550Isolated) with an analog link (0) and a binary link (1), placed on a DPMS
    // whose link configuration (the unit's first module link) has the same two links for the unit's device.
    static FlexUnitLink Unit(out object device, out FlexUnitLink dpms)
    {
        // the unit's device (no ModuleDevice: the page would select its node in the window, which these tests do not open)
        device = "unit 3";
        var unit = new FlexUnitLink { Name = "FLEX 3", TypeID = ModuleType.iQ550Isolated, IpAddress = "192.168.1.30", IndexInSystem = 3 };
        unit.Links = new[]
        {
            new UnitLink { Owner = unit, Device = device, Address = new PhysId(PcInterfaceType.FobD, 0, 1, 0),
                AnalogSignals = new[] { Signal("Flow", 1, false), Signal("Pressure", 2, false) } },
            new UnitLink { Owner = unit, Device = device, Address = new PhysId(PcInterfaceType.FobD, 0, 1, 1),
                DigitalSignals = new[] { Signal("Pump on", 1, true) } },
        };
        dpms = new FlexUnitLink { Name = "DPMS slot", IsLinkFlex = true };
        // the DPMS link configuration's links of the unit's device: its signals take the unit's values by id, "Level" has no counterpart
        dpms.Links = new[]
        {
            new UnitLink { Owner = dpms, Device = device, AnalogSignals = new[] { Signal("Pressure", 2, false), Signal("Level", 9, false) } },
            new UnitLink { Owner = dpms, Device = device, DigitalSignals = new[] { Signal("Pump on", 1, true) } },
        };
        unit.ModuleLinks.Add(dpms);
        return unit;
    }

    static DeviceSignal Signal(string name, int nr, bool digital)
    {
        var id = new SignalId(3, nr, digital);
        return new DeviceSignal { Name = name, Unit = digital ? "" : "bar", Active = true, Id = id, SignalId = id };
    }

    static string[] Column(DataGridView grid, int column) =>
        grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[column].FormattedValue).ToArray();

    // The controller of a compact module's node shows the compact module page; on a unit's link the page shows the
    // unit's first module link in its property grid and the unit's analog and binary signals on its analog and binary
    // pages, and its diagnostics tab lists the unit's signals while that tab is shown.
    [Fact]
    public void ControllerPageShowsTheUnitOfTheLink()
    {
        var compact = new IocCompactBase();
        compact.Controllers.Add(new IocController());
        compact.Controllers[0].Links.Add(new IocController());
        var controller = new qualelia.Client.IoManager.CompactModuleControl(null, new IocController { Container = compact });
        var page = Assert.IsType<Page>(controller.CreateDerivedControl());
        var unit = Unit(out _, out var dpms);
        using (var form = new Form { Size = new System.Drawing.Size(600, 600) })
        {
            page.Dock = DockStyle.Fill;
            form.Controls.Add(page);
            form.Show();
            page.SetLink(unit.Links[0], null);
            Application.DoEvents();

            Assert.Same(dpms, WindowPages.Find<PropertyGrid>(page, "propGrid").SelectedObject);
            Assert.Equal(new[] { "Flow", "Pressure" }, Column(WindowPages.Find<DataGridView>(page, "analogGrid"), 0));
            Assert.Equal(new[] { "Pump on" }, Column(WindowPages.Find<DataGridView>(page, "digitalGrid"), 0));
            Assert.True(WindowPages.Find<LinkLabel>(page, "linkReadConfig").Enabled);

            var tabs = WindowPages.Find<CTabControl>(page, "xmcTab");
            var diagnostics = tabs.TabPages.Cast<Crownwood.DotNetMagic.Controls.TabPage>().Single(p => p.Control?.Name == "liveDiagGrid");
            tabs.SelectedTab = diagnostics;
            Application.DoEvents();
            Assert.Equal(new[] { "Flow", "Pressure", "Pump on" }, Column((DataGridView)diagnostics.Control, 0));
            page.KillFocus();
            form.Close();
        }
    }

    // In the DPMS configuration the page asks for the unit's values of the page shown (the analog link on the analog
    // page, the binary link on the binary page) and shows, in the DPMS link configuration's link of the unit's device,
    // each signal with the value of the unit's signal of the same id (none for a signal without counterpart); answers
    // under another id leave the values.
    [Fact]
    public void DpmsPageShowsTheUnitValuesByIdAndAsksForTheShownPage()
    {
        var unit = Unit(out _, out var dpms);
        var provider = new LinkDiagnoseProvider();
        using (var form = new Form { Size = new System.Drawing.Size(600, 600) })
        using (var page = new Page(true) { Dock = DockStyle.Fill })
        {
            form.Controls.Add(page);
            form.Show();
            page.ionl(provider);
            page.SetLink(unit.Links[1], null);
            var tabs = WindowPages.Find<CTabControl>(page, "xmcTab");
            tabs.SelectedTab = tabs.TabPages.Cast<Crownwood.DotNetMagic.Controls.TabPage>().Single(p => p.Name == "analogPage");
            Application.DoEvents();

            var request = Assert.Single(provider.Requests);
            Assert.Equal(DiagnoseRequestType.ReadModuleData, request.RequestType);
            Assert.Equal((int)unit.Links[0].Address.Value, request.Id);
            Assert.Equal(new[] { "Pressure", "Level" }, Column(WindowPages.Find<DataGridView>(page, "analogGrid"), 0));

            page.iomac("unit", provider.RequestId, new object[] { new object[] { 4.5, 1.25 } });
            Assert.Equal(1.25, dpms.Links[0].AnalogSignals[0].CurrentValue);
            Assert.True(double.IsNaN(dpms.Links[0].AnalogSignals[1].CurrentValue));
            Assert.Equal(new[] { "1.25", "" }, Column(WindowPages.Find<DataGridView>(page, "analogGrid"), 3));

            page.iomac("unit", provider.RequestId + 1, new object[] { new object[] { 7.0, 8.0 } });
            Assert.Equal(1.25, dpms.Links[0].AnalogSignals[0].CurrentValue);

            tabs.SelectedTab = tabs.TabPages.Cast<Crownwood.DotNetMagic.Controls.TabPage>().Single(p => p.Name == "digitalPage");
            Application.DoEvents();
            Assert.Equal((int)unit.Links[1].Address.Value, Assert.Single(provider.Requests).Id);
            page.KillFocus();
            form.Close();
        }
    }
}
