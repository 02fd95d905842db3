using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client.IoManager.Controls;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class SerialTests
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

    // A COM port's page: the baud rate and ASCII chosen there reach the server's I/O configuration with Apply.
    [Fact]
    public void ComPortPageSettingsAreApplied()
    {
        iocagx config = ApplyOnPage<ComPortLinkControl>(c => c.iocad(new PhysId(PcInterfaceType.ComPort, 0)),
            window => Nodes(Find<TreeControl>(window).Nodes).First(n => n.Text == "ComPort / In 1"), page =>
            {
                Find<ComboBox>(page, "cbBaud").Text = "38400";
                Find<RadioButton>(page, "rbAscii").Checked = true;
            });
        var port = ((iocala)config.iocd.Single(i => i.iokf == PcInterfaceType.ComPort).iocc[0]).iocaw;
        Assert.Equal(38400, port.ComSettings.baudRate);
        Assert.True(port.IsAscii);
    }
}
