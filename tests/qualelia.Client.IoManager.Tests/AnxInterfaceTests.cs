using System.Linq;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.Driver;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class AnxInterfaceTests
{
    // The window opens the AN-X interface page for the stand-in's AN-X interface (port 47920 unless set); a port set on
    // the page reaches the server with Apply and is read back with the configuration file.
    [Fact]
    public void AnxPortIsAppliedWithTheInterface()
    {
        iocagx applied = ApplyOnPage<AnxInterfaceControl>("Anx", page =>
        {
            NumericUpDown port = All(page).OfType<NumericUpDown>().Single();
            Assert.Equal(47920, port.Value);
            port.Value = 5000;
        });
        Assert.Equal(5000, applied.iocd.OfType<AnxInterfaceConfig>().Single().PortNr);
    }
}
