/*
 * Checks the CP1616 interface page against a fake diagnose provider and a round trip through the
 * configuration's writer and reader. The page, once handed an interface and then a provider, sends
 * its requests. It then shows an answer only when the answer's request id matches the id that
 * SetRequests returned.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraGrid;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Profinet;
using Xunit;

public class CP1616InterfaceTests
{
    // The CP1616 (PROFINET controller) interface's node gets the CP1616 page: handed the interface, it asks for the
    // board data and the controller diagnostics of its card and shows the answer to its own request (status, IO device slots, ports);
    // answers to other requests are ignored.
    [Fact]
    public void PageAsksForTheCardsDiagnosticsAndShowsTheAnswer()
    {
        using (iomjp window = new iomjp())
        {
            iocagx config = new iocagx();
            // iocad on a fresh configuration yields the CP1616 interface for this PhysId, already
            // typed as CPNControllerCfgInfo.
            var card = Assert.IsType<CPNControllerCfgInfo>(config.iocad(new PhysId(PcInterfaceType.CP1616, 0)));
            // The page is obtained the way the main window gets it for the interface's node, not
            // constructed directly.
            var page = Assert.IsType<CP1616InterfaceControl>(window.iomao(card).iopc());
            ((iomid)page).iomax(card, null);
            // Provider must be handed over only after iomax, so the page already knows which card
            // to ask about.
            var provider = new Provider();
            ((iomih)page).ionl(provider);
            DiagnoseRequest request = provider.Requests.Single();
            Assert.Equal(DiagnoseRequestType.CP1616CtrlDiag, request.RequestType);
            // The request is keyed by the card's PhysId taken as an int.
            Assert.Equal((int)card.PhysId, request.Id);
            // The bus number 5 can only come from the PciInfo that Provider returns for
            // GetPciInfo, so the page also issues that command.
            Assert.Equal("5", page.Controls.Find("tbBusNr", true).Single().Text);

            // PortsStatus 2 is what the tbPort2 colour check further down depends on.
            var answer = new CPNControllerConfig { ControllerName = "ctrl", Status = "Online", PortsStatus = 2 };
            answer.Slots.Add(new CPNCtrlSlot { Input = true, LogicalAddress = 256, Length = 4, Station = 3, Good = true });
            ((iomih)page).iomac("cp1616", 8, new object[] { answer });
            // Id 8 differs from the 7 that SetRequests returned, so this answer must leave the
            // status label unchanged.
            Assert.NotEqual("ctrl : Online", page.Controls.Find("lbStatus", true).Single().Text);

            ((iomih)page).iomac("cp1616", 7, new object[] { answer });
            Assert.Equal("ctrl : Online", page.Controls.Find("lbStatus", true).Single().Text);
            var slots = (List<CPNCtrlSlot>)((GridControl)page.Controls.Find("gridControl1", true).Single()).DataSource;
            Assert.Equal(3, slots.Single().Station);
            // With PortsStatus 2 the second port's box turns lime.
            Assert.Equal(System.Drawing.Color.Lime, page.Controls.Find("tbPort2", true).Single().BackColor);
        }
    }

    // An Altusi card (kept with the interface, as its region sizes are) shows four ports and five memory regions.
    [Fact]
    public void AltusiCardKeptWithTheInterfaceShowsFourPortsAndFiveRegions()
    {
        iocagx config = new iocagx();
        var card = (CPNControllerCfgInfo)config.iocad(new PhysId(PcInterfaceType.CP1616, 0));
        card.IsAltusi = true;
        card.MemorySizes[4] = 4096;
        // Writing with ioccc and reading back with ioccd proves that IsAltusi and the region sizes
        // survive serialization.
        var read = Assert.IsType<CPNControllerCfgInfo>(iocagx.ioccd(config.ioccc()).iocd.Single(i => i.iokf == PcInterfaceType.CP1616));
        // Only region 4 was set, so the four regions before it read back as 0x10000.
        Assert.Equal(new[] { 0x10000, 0x10000, 0x10000, 0x10000, 4096 }, read.MemorySizes);
        using (var page = new CP1616InterfaceControl())
        {
            ((iomid)page).iomax(read, null);
            // Five memory regions and a visible fourth port are what the page shows for an Altusi
            // card.
            Assert.Equal(5, ((System.Windows.Forms.ComboBox)page.Controls.Find("cbMemRegion", true).Single()).Items.Count);
            Assert.True(page.Controls.Find("tbPort4", true).Single().Visible);
        }
    }

    /// <summary>
    /// Records every DiagnoseRequest it receives and always hands back request id 7; the other
    /// members do nothing or return empty values.
    /// </summary>
    class Provider : IDiagnoseProvider3
    {
        public object DoCommandEx(DiagCommandType command, object args) =>
            command == DiagCommandType.GetPciInfo ? new qualelia.Driver.PciInfo { BusNr = 5, SlotNr = 2, VendorName = "vendor" } : null;
        public bool DoCommand(DiagCommandType command, object args) { return false; }
        public List<DiagnoseRequest> Requests = new List<DiagnoseRequest>();
        public byte[] ReadMemory(int id, int offset, int size) { return null; }
        public void WriteMemory(int id, int offset, byte[] data) { }
        public string GetLastDriverError() { return ""; }
        public void ResetProcessor(int id) { }
        public int UpdateTime { get; set; }
        public void ClearRequests() { Requests.Clear(); }
        public int SetRequests(DiagnoseRequest[] requests, int updateTime) { Requests.AddRange(requests); return 7; }
        public void Advise(IDiagnoseEventHandler eventHandler) { }
        public void Unadvise(IDiagnoseEventHandler eventHandler) { }
    }
}
