using System.Collections;
using qualelia;
using qualelia.IoConfiguration;
using Xunit;

public class LinkFobFTests
{
    // A FobF link's standard link panel (also inside the IDR panels) asks for the link globals and the port flags
    // and puts the data mode the flags report on the link's fibre-optic links.
    [Fact]
    public void LinkPanelReadsTheLinkAndTakesItsDataMode()
    {
        var board = new iocarg(null, new PhysId(PcInterfaceType.FobF, 0), 0, 0);
        var point = new iocxh(board, new PhysId(PcInterfaceType.FobF, 0, 1), iocahb.Input);
        board.iocc.Add(point);
        var link = new iocyb { iocc = iocahb.Input };
        board.iocac(link);
        using (iomiw panel = new iomiw())
        {
            var requests = new ArrayList { new DiagnoseRequest() };
            ((iomiz)panel).iooq(point, requests);
            Assert.Equal(3, requests.Count);
            var flags = (DiagnoseRequest)requests[2];
            Assert.Equal(point.ioca, flags.Id);
            Assert.Equal(0x4080, flags.Offset);

            ((iomiz)panel).ioor(new object[] { null, new byte[22], new byte[] { 0x80, 0 } });
            Assert.Equal(FobLinkModeEnum.Float, link.ioca);
            ((iomiz)panel).ioor(new object[] { null, new byte[22], new byte[] { 0x04, 0 } });
            Assert.Equal(FobLinkModeEnum.Integer, link.ioca);
        }
    }
}
