using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client.IoManager.Raytek;
using qualelia.IoConfiguration;
using qualelia.IoSettings;
using qualelia.Server.Host;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class InterfacePagesTests
    {
        // A Raytek interface's node opens its page; an option set there reaches the server with Apply, apart
        // from the other one, and is read back with the configuration.
        [Fact]
        public void RaytekInterfaceOptionIsApplied()
        {
            iocagx config = ApplyOnPage<RaytekInterfaceControl>(PcInterfaceType.Raytek,
                page => Find<CheckBox>(page, "ckAllowInaccessible").Checked = true);
            var itf = (RaytekInterface)config.iocd.Single(i => i.iokf == PcInterfaceType.Raytek);
            Assert.True(itf.AllowInaccessible && !itf.Clear);
        }

        // The Raytek page asks for the connection diagnostics of its interface and shows only the answer to its
        // own request: a row per connection reported, the slots after the last reported connection unconfigured.
        [Fact]
        public void RaytekPageShowsTheAnswerToItsOwnRequestOnly()
        {
            using (var page = new RaytekInterfaceControl())
            {
                var provider = new Provider();
                ((iomid)page).iomax(new RaytekInterface(new iocagx(), new PhysId(PcInterfaceType.Raytek, 0), 1, 1), null);
                ((iomih)page).ionl(provider);
                Assert.Equal(DiagnoseRequestType.RaytekConnDiag, provider.Requests.Single().RequestType);
                var rows = (RaytekConnectionInfo[])Find<DevExpress.XtraGrid.GridControl>(page).DataSource;
                ((iomih)page).iomac("", 8, new object[] { new[] { new CRaytekConnDiag { Name = "other" } } });
                Assert.False(rows[0].Configured);
                ((iomih)page).iomac("", 7, new object[] { new[] { new CRaytekConnDiag { Name = "a", Connected = true }, new CRaytekConnDiag { Name = "b" } } });
                Assert.True(rows[0].Connected && rows[1].Configured && !rows[1].Connected && !rows[2].Configured);
                ((iomih)page).iomac("", 7, new object[] { new[] { new CRaytekConnDiag { Name = "a" } } });
                Assert.Equal("?", rows[1].Name);
            }
        }

        class Provider : IDiagnoseProvider
        {
            public List<DiagnoseRequest> Requests = new List<DiagnoseRequest>();
            public byte[] ReadMemory(int id, int offset, int size) { return null; }
            public void WriteMemory(int id, int offset, byte[] data) { }
            public string GetLastDriverError() { return ""; }
            public void ResetProcessor(int id) { }
            public int UpdateTime { get; set; }
            public void ClearRequests() { Requests.Clear(); }
            public int SetRequests(DiagnoseRequest[] requests, int updateTime) { Requests.AddRange(requests); return 7; }
            public void Advise(IDiagnoseEventHandler eventHandler) { }
            public void Unadvise(IDiagnoseEventHandler eventHandler) { }
        }

        // The DTBox UDP interface's page keeps only digits, ',', '-' and spaces of a typed port list, and
        // Apply stores the list in the interface.
        [Fact]
        public void DTBoxUdpPortListIsFilteredAndApplied()
        {
            iocagx config = ApplyOnPage<DTBoxUdpInterfaceControl>(PcInterfaceType.DTBoxUDP,
                page =>
                {
                    TextBox ports = Find<TextBox>(page, "tbPortList");
                    ports.Text = "5000, 5010-5012";
                    ports.AppendText(";x");
                });
            Assert.Equal("5000, 5010-5012", ((DTBoxNode)config.iocd.Single(i => i.iokf == PcInterfaceType.DTBoxUDP)).PortList);
        }

        // The Sinamics interface's page edits options of the configuration (its node hands on the configuration's
        // Sinamics options): one set on the page is kept with the configuration the server applies.
        [Fact]
        public void SinamicsInterfaceOptionIsApplied()
        {
            iocagx config = ApplyOnPage<SinamicsInterfaceControl>(PcInterfaceType.Sinamics,
                page => Find<CheckBox>(page, "ckAllowInaccessibleOperands").Checked = true);
            var options = new IoRoot(config);
            Assert.True(options.SinamicLogInaccessibleOperand && !options.AllowInaccessibleOperands && !options.ClearDevicesEnabled);
        }

        // The PVI Xplorer interface's page likewise keeps its options in the interface.
        [Fact]
        public void PviXplorerInterfaceOptionIsApplied()
        {
            iocagx config = ApplyOnPage<PVIXplorerInterfaceControl>(PcInterfaceType.PVIXplorer,
                page => Find<CheckBox>(page, "ckAllowInaccessibleSymbols").Checked = true);
            var itf = (PVIXplorerSettings)config.iocd.Single(i => i.iokf == PcInterfaceType.PVIXplorer);
            Assert.True(itf.AllowInaccessibleSymbols && !itf.AllowInaccessible && !itf.ClearData);
        }
    }
}
