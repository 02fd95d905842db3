/*
 * Checks the FOB-SDe link page's timing tab against a recording diagnose provider. The page gets a
 * link on a board it builds and then the provider. The test checks the single request the page
 * registers, then feeds a hand-made link diagnose back as the answer to that request set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Plugins;
using Xunit;

public class LinkFobSTeTests
{
    // The FOB-SDe link page's timing tab asks for the link diagnose of the shown link and shows the cycle time
    // and the share of valid transfers of each time class ("-" when the link has no statistic).
    [Fact]
    public void TimingTabShowsTheTimeClasses()
    {
        // The link's address (FobSDe interface 0, link 0) is the request id checked below.
        var board = new iocarg(new iocagx(), new PhysId(PcInterfaceType.FobSDe, 0), 0, 0);
        var link = new ioczt(board, new PhysId(PcInterfaceType.FobSDe, 0, 0), iocahb.Input);
        var provider = new Provider();
        using (var page = new FobSTeInterfaceLinkControl(false))
        {
            ((Crownwood.DotNetMagic.Controls.TabControl)page.Controls.Find("tabControl1", true).Single()).SelectedIndex = 2;
            ((iomid)page).iomax(link, null);
            ((iomih)page).ionl(provider);
            DiagnoseRequest request = provider.Requests.Single();
            Assert.Equal(DiagnoseRequestType.FobSTeLinkDiag, request.RequestType);
            Assert.Equal((int)((iocarf)link).ioca, request.Id);

            var diag = new CFobSTeLinkDiag();
            diag.cycleTimes[0] = 25000;
            diag.validTransfers[0] = 98;
            diag.validTransfers[1] = 255;
            ((iomih)page).iomac("ste", 7, new object[] { diag });
            // The 25000 in the first cycle-time slot shows as 2.5 ms. The expected text is
            // formatted with the current culture so its decimal separator matches the page's.
            Assert.Equal(2.5.ToString("f1") + " ms", page.Controls.Find("tbCycleT1", true).Single().Text);
            Assert.Equal("98%", page.Controls.Find("tbTransferT1", true).Single().Text);
            // A valid-transfer value of 255 shows as "-", while 98 in the first slot shows as
            // "98%".
            Assert.Equal("-", page.Controls.Find("tbTransferT2", true).Single().Text);
        }
    }

    /// <summary>
    /// Stub provider whose SetRequests records every request and returns 7, the set id the answer
    /// above is sent with; its other members do nothing.
    /// </summary>
    class Provider : IDiagnoseProvider
    {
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
