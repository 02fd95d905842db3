using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using Xunit;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Client.IoManager.Tests
{
    // The link pages the link node (ioMME.cs) opens for the links of L2B, GCOM, PCMCIA and energy controller interfaces and the FOB link
    // placeholder page an empty slot's node (ioMMG.cs) opens, opened from the node in the window on the server
    // stand-in's configuration: the page is handed the node's link and reads the card by the link's address when it
    // gets the diagnose provider.
    public class LinkPagesTests
    {
        // The node of the interface's link with that number (the window names it "<interface> / In <n>").
        static Node LinkNode(iomjp window, PcInterfaceType type, int linkNr) =>
            WindowPages.Nodes(WindowPages.Find<TreeControl>(window).Nodes).First(n => n.Tag is iomme && ((iocarf)((iomls)n.Tag).ioma).iocax.iokf == type && ((iocarf)((iomls)n.Tag).ioma).ioca.LinkNr == linkNr);

        // The node of the link with that number, after the node of the interface's first link was selected: the
        // links of an interface share one page, which has to follow the node.
        static Node AfterFirstLink(iomjp window, PcInterfaceType type, int linkNr)
        {
            WindowPages.Find<TreeControl>(window).SelectedNode = LinkNode(window, type, 0);
            Application.DoEvents();
            return LinkNode(window, type, linkNr);
        }

        // An interface of the type with three input links (numbers 0 to 2).
        static iocarg ThreeLinks(iocagx config, PcInterfaceType type)
        {
            iocarg itf = config.iocad(new PhysId(type, 0));
            itf.iocc.Add(new iocarf(itf, new PhysId(type, 0, 1), iocahb.Input));
            itf.iocc.Add(new iocarf(itf, new PhysId(type, 0, 2), iocahb.Input));
            return itf;
        }

        // The third link of an L2B card serves slaves 8 to 11 (also when its first link was shown before); its page
        // reads the card's link memory by the link's address.
        [Fact]
        public void L2BLinkNodeShowsItsSlavesAndReadsItsLink()
        {
            LinkDiagnoseProvider provider = new LinkDiagnoseProvider();
            provider.Memory[150] = System.BitConverter.GetBytes((short)40).Concat(Encoding.ASCII.GetBytes("MICRO-ID")).ToArray();
            iocagx applied = WindowPages.ApplyOnPage<JallaNex.FormAddDialog.L2BInterfaceLinkControl>(config => ThreeLinks(config, PcInterfaceType.L2B), window => AfterFirstLink(window, PcInterfaceType.L2B, 2), page =>
            {
                TabControl slaves = WindowPages.Find<TabControl>(page, "tabControlSlaves");
                Assert.Equal(new[] { "Slave 8", "Slave 9", "Slave 10", "Slave 11" }, slaves.TabPages.Cast<TabPage>().Select(p => p.Title));

                ((iomih)page).ionl(provider);
                Assert.Equal("MICRO-ID", WindowPages.Find<TextBox>(page, "tbMicroId").Text);
                Assert.All(provider.Requests, r => Assert.Equal((int)new PhysId(PcInterfaceType.L2B, 0, 2), r.Id));
            });
            Assert.Equal(3, applied.iocd.Single(i => i.iokf == PcInterfaceType.L2B).iocc.Count);
        }

        // The second link of a GCOM interface groups its message rows by the message grouping of the interface's
        // second link setting (not the first link's, shown before), and reads its card memory by the link's address
        // and its link state by its number.
        [Fact]
        public void GcomLinkNodeGroupsItsMessagesByItsLinksSettings()
        {
            LinkDiagnoseProvider provider = new LinkDiagnoseProvider();
            iocagx applied = WindowPages.ApplyOnPage<GcomInterfaceLinkControl>(config =>
            {
                iocaaa gcom = (iocaaa)ThreeLinks(config, PcInterfaceType.Gcom);
                gcom.iocb(0, "9");
                gcom.iocb(1, "1,2;5-7");
            }, window => AfterFirstLink(window, PcInterfaceType.Gcom, 1), page =>
            {
                var rows = (IEnumerable<GcomInterfaceLinkControl.GcomDiagRow>)typeof(GcomInterfaceLinkControl).GetField("diagData", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
                // the 12 counter rows, then one row per message number: groups 1 and 2 have the types 3 and 4, the rest is ungrouped (259)
                int[] messageTypes = rows.Skip(12).Select(r => (int)r.Type).ToArray();
                Assert.Equal(256, messageTypes.Length);
                Assert.Equal(new[] { 259, 3, 3, 259, 259, 4, 4, 4, 259, 259 }, messageTypes.Take(10));

                ((iomih)page).ionl(provider);
                Assert.Equal((int)new PhysId(PcInterfaceType.Gcom, 0, 1), provider.Requests[0].Id);
                Assert.Equal(DiagnoseRequestType.GcomGetException, provider.Requests[1].RequestType);
                Assert.Equal(1, provider.Requests[1].Id);
                Assert.Equal(1, provider.Commands.Single(c => c.Item1 == DiagCommandType.GetInfoGcomLink).Item2);
            });
            Assert.Equal("1,2;5-7", (string)((iocaaa)applied.iocd.Single(i => i.iokf == PcInterfaceType.Gcom)).iocb(1));
        }

        // A PCMCIA card's link opens the card's page, which reads the card by its board id, the card's address.
        [Fact]
        public void PcmciaLinkNodeReadsTheCard()
        {
            LinkDiagnoseProvider provider = new LinkDiagnoseProvider();
            WindowPages.ApplyOnPage<PcmciaInterfaceControl>(config => config.iocad(new PhysId(PcInterfaceType.Pcmcia, 0)), window => LinkNode(window, PcInterfaceType.Pcmcia, 0), page =>
            {
                ((iomih)page).ionl(provider);
                Assert.Equal(3, provider.Requests.Length);
                Assert.All(provider.Requests, r => Assert.Equal((int)new PhysId(PcInterfaceType.Pcmcia, 0), r.Id));
            });
        }

        // An energy controller interface's link opens its link page with its network link: the port typed there is applied
        // and read back from the server's file.
        [Fact]
        public void EnergyControllerLinkNodeKeepsItsPort()
        {
            iocagx applied = WindowPages.ApplyOnPage<iomalj>(config => config.iocad(new PhysId(PcInterfaceType.EnergyControllerIO, 0)), window => LinkNode(window, PcInterfaceType.EnergyControllerIO, 0),
                page => WindowPages.Find<NumericUpDown>(page, "nudPortNo").Text = "7");
            Assert.Equal(7, ((iocbv)applied.iocd.Single(i => i.iokf == PcInterfaceType.EnergyControllerIO).iocc[0]).iocc);
        }

        // Deleting an interface's link from its node (as a COM port's node offers it) looks up the interface of the
        // unmapped links; the applied file keeps no such interface while it has no points.
        [Fact]
        public void DeletedLinkLeavesNoEmptyInterface()
        {
            WithoutDeleteQuestion(() =>
            {
                iocagx applied = WindowPages.ApplyOnPage<iomalj>(config => config.iocad(new PhysId(PcInterfaceType.EnergyControllerIO, 0)), window => LinkNode(window, PcInterfaceType.EnergyControllerIO, 0),
                    page => iomjp.apt.iomaf.PerformClick());
                Assert.Empty(applied.iocd.Single(i => i.iokf == PcInterfaceType.EnergyControllerIO).iocc);
                Assert.DoesNotContain(applied.iocd, i => i.iokf == PcInterfaceType.Unmapped);
            });
        }

        // An input deleted with the module on it leaves the module on the interface of the unmapped links (whose node the
        // window's delete handler shows again), not on the deleted input's address.
        [Fact]
        public void DeletedInputLeavesItsModuleUnmapped()
        {
            WithoutDeleteQuestion(() =>
            {
                iocagx applied = WindowPages.ApplyOnPage<Control>(config => { }, window => LinkNode(window, PcInterfaceType.Virtual, 0),
                    page => iomjp.apt.iomaf.PerformClick());
                Assert.Equal(PcInterfaceType.Unmapped, applied.ioccm.Single(m => m.Name == "Generator").Links[0].ioch?.iocax.iokf);
            });
        }

        // Inputs deleted with their modules show the modules on the interface of the unmapped links at once: the first one
        // while the tree shows no such interface yet, the second one on a new input of it.
        [Fact]
        public void DeletedInputsShowTheirModulesUnmappedAtOnce()
        {
            WithoutDeleteQuestion(() => WindowPages.ApplyOnPage<Control>(PcInterfaceType.Virtual, ModuleType.UserDefined, "Second", page =>
            {
                TreeControl tree = WindowPages.Find<TreeControl>(iomjp.ape);
                foreach (int nr in new[] { 0, 1 })
                {
                    tree.SelectedNode = LinkNode(iomjp.ape, PcInterfaceType.Virtual, nr);
                    iomjp.apt.iomaf.PerformClick();
                }
                Assert.Equal(new[] { "Unmapped / In 1 1: Generator", "Unmapped / In 2 2: Second" },
                    WindowPages.Nodes(tree.Nodes).Where(n => n.Parent != null && n.Parent.Text.StartsWith("Unmapped /")).Select(n => n.Parent.Text + " " + n.Text));
            }));
        }

        // An input of the interface of the unmapped links deleted with its module takes the module out of the configuration.
        [Fact]
        public void DeletedUnmappedInputTakesItsModuleOut()
        {
            WithoutDeleteQuestion(() =>
            {
                iocagx applied = WindowPages.ApplyOnPage<Control>(config => config.ioce.iocac(config.ioccm.Single(m => m.Name == "Generator").Links[0]),
                    window => LinkNode(window, PcInterfaceType.Unmapped, 0), page => iomjp.apt.iomaf.PerformClick());
                Assert.DoesNotContain(applied.ioccm, m => m.Name == "Generator");
            });
        }

        // An input deleted below the one a module is on leaves that module on its input in the applied configuration.
        [Fact]
        public void DeletedInputLeavesTheModuleAboveOnItsInput()
        {
            WithoutDeleteQuestion(() =>
            {
                iocagx applied = WindowPages.ApplyOnPage<Control>(config =>
                {
                    config.ioccm.Single(m => m.Name == "Generator").Links[0].iocj = new PhysId(PcInterfaceType.Virtual, 0, 7);
                    config.ioci(true);
                }, window => LinkNode(window, PcInterfaceType.Virtual, 0), page => iomjp.apt.iomaf.PerformClick());
                Assert.Equal(7, applied.ioccm.Single(m => m.Name == "Generator").Links[0].ioch?.ioca.LinkNr);
            });
        }

        static void WithoutDeleteQuestion(Action test)
        {
            const string keyPath = @"Software\qualelia\cytaRio\Client\MessageBoxes", valueName = "DoNotShowIoManagerDeleteConfirmation";
            using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(keyPath))
                key.SetValue(valueName, (int)DialogResult.Yes, Microsoft.Win32.RegistryValueKind.DWord);
            try
            {
                test();
            }
            finally
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(keyPath))
                    key.DeleteValue(valueName);
            }
        }

        // An empty slot (a module of type None) on a FobF link opens the FOB link placeholder page, which asks for the
        // values, the mode and the protocol of the slot's link by the link's address and shows the answers.
        [Fact]
        public void EmptySlotShowsItsFobLinksValues()
        {
            LinkDiagnoseProvider provider = new LinkDiagnoseProvider();
            provider.Answer = (command, args) => (int)FobLinkModeEnum.fmReal;
            iocagx applied = WindowPages.ApplyOnPage<jallaNex.DummyModuleControl>(PcInterfaceType.FobF, ModuleType.Analog, "EmptySlot", page =>
            {
                ((iomih)page).ionl(provider);
                Assert.Equal(new[] { (int)DiagnoseRequestType.ReadModuleData, (int)DiagnoseRequestType.GetLinkMode_Device, (int)DiagnoseRequestType.GetLinkProtocol }, provider.Requests.Select(r => (int)r.RequestType));
                Assert.All(provider.Requests, r => Assert.Equal((int)new PhysId(PcInterfaceType.FobF, 0), r.Id));

                object[] values = Enumerable.Range(0, 16).Select(i => (object)(float)i).ToArray();
                ((iomih)page).iomac("link", provider.RequestId, new object[] { values, (int)FobLinkModeEnum.fmReal, (int)FobLinkProtocolEnum.m5Mbit });
                Assert.Equal("3", WindowPages.Find<TextBox>(page, "tbAn3").Text);
                Assert.Equal("11", WindowPages.Find<TextBox>(page, "tbDig3").Text);
            }, (itf, module) => module.iojn = ModuleType.None);
            Assert.Equal(ModuleType.None, applied.ioccm.Single(m => m.Name == "EmptySlot").iojn);
        }
    }
}
