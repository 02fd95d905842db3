using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class QualeliaLogicTests
{
    // A qualeliaLogic TCP/IP interface's node opens its page (on the TCP/IP interface page); the port set there
    // reaches the server's I/O configuration with Apply.
    [Fact]
    public void ThePortIsStored()
    {
        iocagx config = ApplyOnPage<qualeliaLogic.iomjo>(PcInterfaceType.QualeliaLogic, page =>
        {
            NumericUpDown port = Find<NumericUpDown>(page, "spPortNr");
            Assert.Equal(40002, port.Value);
            port.Value = 40010;
        });
        Assert.Equal(40010, ((iocbfo)config.iocd.Single(i => i.iokf == PcInterfaceType.QualeliaLogic)).ioca);
    }
}
