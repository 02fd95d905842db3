using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using Xunit;

public class LinkFobDTests
{
    // The flex panel of a FobD 32 Mbit link reads the flex master registers from the link diagnose: the master
    // frame time in board clock periods, and each active device's frame (size per frame times frames per class clock).
    [Fact]
    public void FlexPanelShowsFrameTimeAndActiveDevices()
    {
        var board = new iocwr(null, new PhysId(PcInterfaceType.FobD, 0), 0, 0);
        var link = new iocwt(board, new PhysId(PcInterfaceType.FobD, 0, 0), iocahb.Input) { iocad = 10 };
        var response = new MCFGFO_LINK_DIAG_RESP();
        response.LinkCtrl.FlexMasterTxSettings = 99;
        response.LinkCtrl.FlexClassClocks[1] = 3;
        response.LinkCtrl.FlexMasterFrameSettings[1] = 0x80000000u | (1u << 16) | 63;
        using (var panel = new iomaie())
        {
            var requests = new List<DiagnoseRequest> { link.iocbd(iocws.Link) };
            panel.iotd(link, requests);
            panel.iote(true, new object[] { response });

            Assert.Equal("100 μs", panel.Controls.Find("tbFrameTime", true).Single().Text);
            Assert.Equal("Disabled", panel.Controls.Find("tbMirrorMode", true).Single().Text);
            var row = ((DataGridView)panel.Controls.Find("grid", true).Single()).Rows[1];
            Assert.Equal("400 μs", row.Cells[1].Value);
            Assert.Equal(256, row.Cells[2].Value);
        }
    }
}
