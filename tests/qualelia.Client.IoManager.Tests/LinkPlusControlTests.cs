/*
 * Checks the PlusControl link page. Handed the point, it shows the point's iocaj text as the base
 * group. Given the provider, it registers one status request addressed by the point. It then turns
 * the status register of the answer into text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.Controls.Config;
using qualelia.IoConfiguration;
using Xunit;

public class LinkPlusControlTests
{
    // The PlusControl link page asks for the link status of the shown connection point and shows the link, the
    // data telegram and the telegram time its status register reports.
    [Fact]
    public void LinkPageShowsTheReportedLinkState()
    {
        // The board and point belong to PlusControl interface 1, and the point's address is the
        // request id checked below.
        var board = new iocarg(null, new PhysId(PcInterfaceType.FobPlusControl, 1), 0, 0);
        var point = new iocarf(board, new PhysId(PcInterfaceType.FobPlusControl, 1, 0), iocahb.Input) { iocaj = "Plus" };
        var provider = new Provider();
        using (var page = new FobPlusControlInterfaceLinkControl())
        {
            ((iomid)page).iomax(point, null);
            Assert.Equal("Plus", page.Controls.Find("tbBaseGroup", true).Single().Text);
            ((iomih)page).ionl(provider);
            DiagnoseRequest request = provider.Requests.Single();
            Assert.Equal(DiagnoseRequestType.PlusControlStatus, request.RequestType);
            Assert.Equal((int)point.ioca, request.Id);

            ((iomih)page).iomac("plus", 7, new object[] { new CFobPlusControlLinkDiagnose { linkStatusRegister = (500u << 16) | 0xA0 } });
            // The register holds 500 in its upper 16 bits, shown as the telegram time "500 μs".
            // Its low byte 0xA0 yields "OK" for both the link and the data telegram.
            Assert.Equal("OK", page.Controls.Find("tbLinkConnected", true).Single().Text);
            Assert.Equal("OK", page.Controls.Find("tbDataTel", true).Single().Text);
            Assert.Equal("500 μs", page.Controls.Find("tbTime", true).Single().Text);
        }
    }

    /// <summary>
    /// Recording stub whose SetRequests keeps the requests and returns 7, the set id the answer is
    /// passed with.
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
