using System.Linq;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.Client.IoManager.Logix;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class LogixInterfaceTests
{
    // The window opens the Logix Xplorer interface page for the stand-in's Logix Xplorer interface; an option set on
    // the page reaches the server with Apply and is read back with the configuration file.
    [Fact]
    public void LogixInterfaceOptionIsAppliedWithTheInterface()
    {
        iocagx applied = ApplyOnPage<LogixXplorerInterfaceControl>("LogixXplorer", page =>
        {
            CheckBox symbols = Find<CheckBox>(page, "ckAllowInaccessibleSymbols");
            Assert.False(symbols.Checked);
            symbols.Checked = true;
        });
        Assert.True(applied.iocd.OfType<LogixRuntimeConfigData>().Single().AllowInaccessibleSymbols);
    }
}
