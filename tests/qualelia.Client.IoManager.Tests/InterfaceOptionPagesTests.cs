using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client.IoManager.BachmannM1;
using qualelia.Client.IoManager.Gui;
using qualelia.Client.IoManager.IEC61850;
using qualelia.Client.IoManager.Sigmatek;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class InterfaceOptionPagesTests
    {
        // The M1 Xplorer interface's node opens its page on the stand-in's interface; an option set on the
        // page reaches the server with Apply, apart from the other two, and is read back with the configuration.
        [Fact]
        public void M1XplorerInterfaceOptionIsApplied()
        {
            var itf = (Cm1xplnu)ApplyOnPage<M1XplorerInterfaceControl>("M1Xplorer", page => Find<CheckBox>(page, "ckAllowInaccessible").Checked = true).iocd.Single(i => i.iokf == PcInterfaceType.M1Xplorer);
            Assert.True(itf.allowSpyAll && !itf.allowClear && !itf.allowInaccessibleOperands);
        }

        // The Sigmatek interface's page likewise (its settings provider is the window's page interface).
        [Fact]
        public void SigmatekInterfaceOptionIsApplied()
        {
            var itf = (SigmatekOptions)ApplyOnPage<SigmatekInterfaceControl>("Sigmatek", page => Find<CheckBox>(page, "ckAllowInaccessibleSymbols").Checked = true).iocd.Single(i => i.iokf == PcInterfaceType.Sigmatek);
            Assert.True(itf.AllowInaccessibleSymbols && !itf.AllowInaccessibleData && !itf.ClearPerformanceCounters);
        }

        // The IEC 61850 analyzer interface's page edits options of the configuration (its node hands on the configuration).
        [Fact]
        public void Iec61850AnalyzerOptionIsApplied()
        {
            iocagx config = ApplyOnPage<Iec61850InterfaceControl>("iec61850Analyzer", page => Find<CheckBox>(page, "ckAllowInaccessible").Checked = true);
            Assert.True(config.AllowInaccessibleArrays && !config.AllowInaccessibleSymbols && !config.ClearCountersOnLoaded);
        }
    }
}
