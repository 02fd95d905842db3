using System.Linq;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.Client.IoManager.EGD;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class EgdInterfaceTests
{
    // The window opens the EGD interface page for the stand-in's EGD interface (port 18246 unless set); a port set on
    // the page reaches the server with Apply and is read back with the configuration file.
    [Fact]
    public void EgdPortIsAppliedWithTheInterface()
    {
        iocagx applied = ApplyOnPage<EgdInterfaceControl>("Egd", page =>
        {
            NumericUpDown port = All(page).OfType<NumericUpDown>().Single();
            Assert.Equal(18246, port.Value);
            port.Value = 5000;
        });
        Assert.Equal(5000, applied.iocd.OfType<EGDIMConfig.EGDIMClient>().Single().DiagnosePort);
    }
}
