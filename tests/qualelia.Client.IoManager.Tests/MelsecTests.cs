/*
 * Drives the Melsec interface page with a recording diagnose provider, binding it to a Melsec
 * interface and collecting its requests. It then feeds the page answers through iomac tagged with
 * request ids. An answer tagged 8 differs from the 7 the provider returned and leaves the rows
 * unconfigured. Answers tagged 7 fill the grid's MelsecConnectionInfo rows in list order, and a
 * shorter later answer moves plc2 to the first row and leaves the second named "?".
 */
using System.Collections.Generic;
using System.Linq;
using qualelia;
using qualelia.Client.IoManager.Melsec;
using qualelia.IoConfiguration;
using Xunit;

public class MelsecTests
{
    // The Melsec interface page asks for the Melsec diagnostics and shows one row per connection of the
    // answer to its own request: answers to other requests are ignored, connections that disappear are cleared.
    [Fact]
    public void AnswerToItsRequestFillsTheRowsAndClearsVanishedConnections()
    {
        var provider = new Provider();
        using (var page = new MelsecInterfaceControl())
        {
            page.iomax(new iocajw(null, new PhysId(PcInterfaceType.Melsec, 0, 0), 0, 0), null);
            page.ionl(provider);
            Assert.Equal(DiagnoseRequestType.MELSEC, provider.Requests.Single().RequestType);
            // The DataSource array is taken once here, so the later assertions depend on the page
            // updating these entries in place.
            var rows = (MelsecConnectionInfo[])((DevExpress.XtraGrid.GridControl)page.Controls.Find("gridControl1", true).Single()).DataSource;

            var plc1 = new CMelsecXplorerDiag { Name = "plc1", Connected = true, UpdateTime = 10, AvgCycle = 12.5f, DataSize = 128, NrCommands = 4 };
            var plc2 = new CMelsecXplorerDiag { Name = "plc2", UpdateTime = 50, AvgCycle = 20 };
            page.iomac("melsec", 8, new object[] { new List<CMelsecXplorerDiag> { plc2 } });
            Assert.False(rows[0].Configured);

            page.iomac("melsec", 7, new object[] { new List<CMelsecXplorerDiag> { plc1, plc2 } });
            Assert.Equal("plc1", rows[0].Name);
            // The byte count is shown with the command count in brackets: 128 and 4 give "128
            // (4)".
            Assert.Equal("128 (4)", rows[0].DataSize);
            // Only plc1 has an average cycle (12.5) above its update time (10); plc2 has 20
            // against 50.
            Assert.True(rows[0].IsOverload);
            Assert.False(rows[1].IsOverload);
            Assert.Equal(0, rows[1].MinCycleTime);

            page.iomac("melsec", 7, new object[] { new List<CMelsecXplorerDiag> { plc2 } });
            Assert.Equal("plc2", rows[0].Name);
            Assert.Equal("?", rows[1].Name);
        }
    }

    /// <summary>
    /// Keeps every request the page sets and answers SetRequests with 7, the id the answers above
    /// carry. Its other members return empty results or do nothing.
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
