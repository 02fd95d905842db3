using System.Linq;
using System.Windows.Forms;
using qualelia.Client.IoManager.TwinCAT;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class XplInterfacePageTests
    {
        // The TwinCAT Xplorer interface's page (IIODriverProperties) shows the stand-in's interface; two options
        // changed on the page reach the server with Apply and are read back with the configuration.
        [Fact]
        public void TwinCATXplorerInterfaceOptionsAreApplied()
        {
            iocagx applied = ApplyOnPage<TwinCATXplorerInterfaceControl>("TwinCATXplorer", page =>
            {
                CheckBox allowInaccessible = Find<CheckBox>(page, "ckAllowInaccessible"), checkAdb = Find<CheckBox>(page, "ckCheckAdbAtStart");
                Assert.False(allowInaccessible.Checked || checkAdb.Checked);
                allowInaccessible.Checked = checkAdb.Checked = true;
            });
            var itf = (TwinCATXplorerProperties)applied.iocd.Single(i => i.iokf == PcInterfaceType.TwinCATXplorer);
            Assert.True(itf.AllowInaccessibleProperties && itf.CheckAdbAtStart && !itf.ClearData);
        }

        // The Sinumerik interface's page (opened for a SinamicsSinumerik interface) shows the stand-in's interface; its
        // clear option (the iocqo setting iocbmx hides) and its restart option are kept apart through Apply and reading back.
        [Fact]
        public void SinumerikInterfaceOptionsAreApplied()
        {
            iocagx applied = ApplyOnPage<SinumerikInterfaceControl>("SinamicsSinumerik",
                page => Find<CheckBox>(page, "ckAutoRestartPda").Checked = true);
            var itf = (iocbmx)applied.iocd.Single(i => i.iokf == PcInterfaceType.SinamicsSinumerik);
            Assert.True(itf.ioca && !((iocqo)itf).ioca);
        }

        // The ABB MMS interface's page (iomaoa, opened for an Mms interface) shows the stand-in's interface; an option
        // set on it reaches the server with Apply.
        [Fact]
        public void MmsInterfaceOptionIsApplied()
        {
            iocagx applied = ApplyOnPage<iomaoa>("Mms", page => Find<CheckBox>(page, "ckAllowInaccessibleOperands").Checked = true);
            var itf = (iocll)applied.iocd.Single(i => i.iokf == PcInterfaceType.Mms);
            Assert.True(itf.iocat && !itf.iocb);
        }
    }
}
