using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia.Client.IoManager.Controls;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class TdcRequestInterfaceTests
{
    // A TDC request interface's node opens the TDC links page: it has no channel detection (the request
    // button is hidden and the log button takes its place) and lists the interface's filled link slots; its
    // settings reach the server's configuration with Apply.
    [Fact]
    public void TheTdcPageHasNoDetectionAndStoresItsSettings()
    {
        iocagx config = ApplyOnPage<TDCConnectionsControl>(PcInterfaceType.TDCRequest, page =>
        {
            Button detect = Find<Button>(page, "btAutoDetect");
            Button log = Find<Button>(page, "btLog");
            Assert.False(detect.Visible);
            Assert.True(log.Visible);
            Assert.Equal(detect.Location, log.Location);
            var rows = (System.Collections.IList)Find<DevExpress.XtraGrid.GridControl>(page).DataSource;
            Assert.NotEmpty(rows);
            Find<CheckBox>(page, "ckIgnore").Checked = true;
        });
        var itf = (iocbcj)config.iocd.Single(i => i.iokf == PcInterfaceType.TDCRequest);
        Assert.True(itf.ioca.AutoDisableSignals);
    }
}
