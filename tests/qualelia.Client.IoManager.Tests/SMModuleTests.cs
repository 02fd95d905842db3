/*
 * Runs the SM module page against a recording diagnose provider. The page is loaded with a module,
 * asked to register its requests, and then fed a reply with the id the provider returned. After
 * the page is disposed, the link's settings are read back to check that the reported FOB link mode
 * was stored.
 */
using System.Collections.Generic;
using System.Linq;
using qualelia;
using qualelia.BaseClientInterface;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using Xunit;

public class SMModuleTests
{
    // The SM page polls the mode of each assigned FOB link and keeps the mode the device reports in the link's settings.
    [Fact]
    public void ReportedFobLinkModeIsKeptInTheLinkSettings()
    {
        var link = new iocyb { iocc = iocahb.Input };
        var module = new iocalv { iojn = ModuleType.SM128, Links = new iocals[] { link } };
        // This assigns the link to a FobD interface, and the page builds a mode request only for
        // links assigned this way.
        new iocarg(null, new PhysId(PcInterfaceType.FobD, 0, 0), 1, 0).iocac(link);
        var provider = new Provider();
        using (var page = new SMModuleControl())
        {
            page.iomax(null, module);
            // Registering hands the FOB link request to the provider, whose SetRequests records
            // it.
            page.ionl(provider);
            var request = provider.Requests.Single();
            Assert.Equal(DiagnoseRequestType.eDRT_FobLinkMode, request.RequestType);
            // The request is identified by the link's own iocj value.
            Assert.Equal((int)link.iocj.Value, request.Id);

            // The reply uses id 7, the value SetRequests returned, and carries the mode as an int.
            page.iomac("sm", 7, new object[] { (int)FobLinkModeEnum.fmReal });
        }
        // This is read after the page is disposed, which shows the mode was written into the
        // link's settings and not only shown on the page.
        Assert.Equal(FobLinkModeEnum.fmReal, ((ModbusLinkSettings)new IoLinkSettings(link).Settings).FobLinkMode);
    }

    class Provider : IDiagnoseProvider
    {
        public List<DiagnoseRequest> Requests = new List<DiagnoseRequest>();
        public byte[] ReadMemory(int id, int offset, int size) { return null; }
        public void WriteMemory(int id, int offset, byte[] data) { }
        public string GetLastDriverError() { return ""; }
        public void ResetProcessor(int id) { }
        public int UpdateTime { get; set; }
        public void ClearRequests() { Requests.Clear(); }
        /// <summary>
        /// The fixed return value 7 is the request id the tests then reply with.
        /// </summary>
        public int SetRequests(DiagnoseRequest[] requests, int updateTime) { Requests.AddRange(requests); return 7; }
        public void Advise(IDiagnoseEventHandler eventHandler) { }
        public void Unadvise(IDiagnoseEventHandler eventHandler) { }
    }

    // A link on no interface before the FOB link: the reply to the FOB link's only request sets that link's mode.
    [Fact]
    public void ReportedModeReachesTheFobLinkAfterAnUnassignedLink()
    {
        // This link is never assigned to an interface, so it gets no request. The test shows the
        // single reply still reaches the second link rather than the first one in the module.
        var unassigned = new iocyb { iocc = iocahb.Input };
        var link = new iocyb { iocc = iocahb.Input };
        var module = new iocalv { iojn = ModuleType.SM128, Links = new iocals[] { unassigned, link } };
        new iocarg(null, new PhysId(PcInterfaceType.FobD, 0, 0), 1, 0).iocac(link);
        var provider = new Provider();
        using (var page = new SMModuleControl())
        {
            page.iomax(null, module);
            page.ionl(provider);
            Assert.Equal((int)link.iocj.Value, provider.Requests.Single().Id);
            page.iomac("sm", 7, new object[] { (int)FobLinkModeEnum.fmReal });
        }
        Assert.Equal(FobLinkModeEnum.fmReal, ((ModbusLinkSettings)new IoLinkSettings(link).Settings).FobLinkMode);
    }
}
