using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class x7_SerialTests
{
    // A serial interface's node opens its page; adding a Modbus COM port there gives the interface a new, active
    // port that reaches the server's I/O configuration with Apply.
    [Fact]
    public void AnAddedComPortIsStored()
    {
        iocagx config = ApplyOnPage<iomuy>(PcInterfaceType.Serial, page =>
        {
            Find<Button>(page, "btAddModbusCom").PerformClick();
        });
        var serial = (iocakz)config.iocd.Single(i => i.iokf == PcInterfaceType.Serial);
        Assert.Equal(2, serial.iocc.Count);
        Assert.False(((iocala)serial.iocc[0]).iocaw.Active);
        Assert.True(((iocala)serial.iocc[1]).iocaw.Active);
        Assert.Equal("COM2", ((iocala)serial.iocc[1]).iocaw.Port);
    }
}
