using System.Linq;
using System.Windows.Forms;
using qualelia.Hardware.ModbusCifX;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class ModbusTests
{
    // A Modbus (CIFX board) interface's node opens its page; swapping floats is offered only with the
    // network, and the options set there reach the server's I/O configuration with Apply.
    [Fact]
    public void NetworkOptionsAreStored()
    {
        iocagx config = ApplyOnPage<qualelia.Hardware.ModbusInterfaceControl>(PcInterfaceType.Modbus, page =>
        {
            CheckBox swapFloat = Find<CheckBox>(page, "ckSwapFloat");
            Assert.False(swapFloat.Enabled);
            Find<RadioButton>(page, "rbUseNet").Checked = true;
            swapFloat.Checked = true;
            Find<CheckBox>(page, "ckIgnoreSequence").Checked = true;
        });
        var modbus = (ModbusCifXData)config.iocd.Single(i => i.iokf == PcInterfaceType.Modbus);
        Assert.True(modbus.useNet);
        Assert.True(modbus.swapFloat);
        Assert.True(modbus.bIgnoreSequence);
        Assert.False(modbus.sendResponse);
    }
}
