using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Managers;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class FobPlusControlTests
{
    // A FOB PlusControl board's node opens its page; the interface (PCI express) and simulation chosen there
    // reach the server's I/O configuration with Apply.
    [Fact]
    public void TheChosenInterfaceAndSimulationAreStored()
    {
        iocagx config = ApplyOnPage<FobPlusControlInterfaceControl>(PcInterfaceType.FobPlusControl, page =>
        {
            Find<ComboBox>(page, "cbIntMode").SelectedIndex = 0;
            Find<CheckBox>(page, "ckSimulation").Checked = true;
        });
        var board = (CModuleFobPlusControl)config.iocd.Single(i => i.iokf == PcInterfaceType.FobPlusControl);
        Assert.Equal(InterfaceType.PCIE, board.m_propInterface);
        Assert.True(board.m_bSimulation);
    }
}
