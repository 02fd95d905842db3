using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Modules;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class ClockTests
    {
        // A qualelia clock module (as the time sync page makes it on a FOB-D card) gets the clock page with its
        // diagnose tab in the main window; its serial number and debug mode set in the page's property grid reach
        // the server with Apply.
        [Fact]
        public void ClockSettingsSetOnItsPageAreApplied()
        {
            iocagx config = ApplyOnPage<qualeliaClockModuleControl>(PcInterfaceType.FobD, ModuleType.QualeliaClock, "Clock1", page =>
            {
                Assert.True(page.Visible);
                Assert.NotNull(Find<qualeliaClockDiagControl>(page));
                var shown = Assert.IsType<ClockDevice>(Find<PropertyGrid>(page, "propGrid").SelectedObject);
                shown.SerialNumber = 4711;
                shown.DebugMode = true;
            });
            ClockDevice applied = Assert.IsType<ClockDevice>(config.ioccm.Single(m => m.Name == "Clock1"));
            Assert.Equal(4711, applied.GetSerial());
            Assert.True(applied.DebugMode);
        }
    }
}
