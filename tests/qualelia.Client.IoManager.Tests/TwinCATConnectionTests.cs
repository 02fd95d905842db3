using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using qualelia.View.Utility;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    // The main window's tree gives a TwinCAT module its module page, whose Connection tab (the TwinCAT connection
    // page) edits the module's ADS connection: the address, a port picked from the list and a project file with its
    // logon are the module's when the page is left, and the I/O configuration keeps them.
    public class TwinCATConnectionTests
    {
        [Fact]
        public void TheConnectionTabWritesTheAdsConnectionIntoTheConfiguration()
        {
            qualelia.Utility.CryptBase64.Install(); // as the client's start does: passwords are kept encoded
            var config = new iocagx();
            var module = Assert.IsType<iocbih>(config.iocab(ModuleType.itfTwincat));
            config.iocz(module);
            using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
            {
                var page = Assert.IsType<iomTwinCATModulePage>(window.iomao(module.Links[0]).iopc());
                page.iomax(module.Links[0], module);
                var connection = Find<TwinCATConnControl>(page);
                Find<ComboBox>(connection, "cbAddress").Text = "5.12.34.56.1.1";
                Find<ComboBox>(connection, "cbPort").SelectedIndex = 4;
                Find<CheckBox>(connection, "ckUseSymbolFile").Checked = true;
                Find<TextBox>(connection, "tbSymbolFile").Text = @"\\plc\projects\line.tsproj ";
                Find<TextBox>(connection, "tbUserName").Text = "service";
                Find<PasswordEdit>(connection).Password = "s3cret";
                page.iomay();
            }

            var readBack = Assert.IsType<iocbih>(iocagx.ioccd(config.ioccc()).ioca(0));
            Assert.Equal("5.12.34.56.1.1", readBack.ioce.AdsAddress);
            Assert.Equal(851, readBack.ioce.AdsPort);
            Assert.True(readBack.ioce.UseSymbolFile);
            Assert.Equal(@"\\plc\projects\line.tsproj", readBack.ioce.SymbolFilePath);
            Assert.Equal("service", readBack.ioce.SymbolUserName);
            Assert.Equal("s3cret", readBack.ioce.SymbolPassword);
        }

        // The tab's rules: "project file" ticked without a file is switched off when the page is left, and the tab of a
        // read-only module is locked and writes nothing back.
        [Fact]
        public void AProjectFileNeedsAPathAndAReadOnlyModuleKeepsItsConnection()
        {
            var config = new iocagx();
            var module = Assert.IsType<iocbih>(config.iocab(ModuleType.itfTwincat));
            config.iocz(module);
            module.ioce.AdsAddress = "5.12.34.56.1.1";
            using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
            {
                var page = Assert.IsType<iomTwinCATModulePage>(window.iomao(module.Links[0]).iopc());
                page.iomax(module.Links[0], module);
                var connection = Find<TwinCATConnControl>(page);
                Find<CheckBox>(connection, "ckUseSymbolFile").Checked = true;
                page.iomay();
                Assert.False(module.ioce.UseSymbolFile);

                module.IsReadOnly = true;
                page.iomax(module.Links[0], module);
                Assert.False(Find<ComboBox>(connection, "cbAddress").Enabled);
                Find<ComboBox>(connection, "cbAddress").Text = "10.0.0.1.1.1";
                page.iomay();
            }
            Assert.Equal("5.12.34.56.1.1", module.ioce.AdsAddress);
        }
    }
}
