using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    // The link page of a FobF board's link (iomja, opened by the link node ioMME.cs) on the server stand-in's FobF
    // board: the board's points are fibre-optic links (iocxh), and the page reads the card by the link's address.
    public class FobFLinkPageTests
    {
        static Node LinkNode(iomjp window, string text) =>
            WindowPages.Nodes(WindowPages.Find<TreeControl>(window).Nodes).First(n => n.Text == text);

        // The first link of the stand-in's FobF board: its page reads the card's processor and memory by the link's
        // address and shows the link's firmware version and data mode from the reply; the page edits nothing of the
        // configuration, which is applied and read back with the board's points still fibre-optic links.
        [Fact]
        public void FobFLinkNodeReadsTheCardByItsLink()
        {
            int id = (int)new PhysId(PcInterfaceType.FobF, 0, 0);
            LinkDiagnoseProvider card = new LinkDiagnoseProvider();
            card.Memory[150] = BitConverter.GetBytes((short)40).Concat(Encoding.ASCII.GetBytes("FOBF-PCI")).ToArray();
            card.Memory[192] = BitConverter.GetBytes(262144);
            card.Memory[224] = new byte[] { 1 };
            iocagx applied = WindowPages.ApplyOnPage<iomja>(config => { }, window => LinkNode(window, "FobF / In 1"), page =>
            {
                // the stand-in server has no boards (its reads give nothing): the page is handed a card's diagnose provider
                ((iomih)page).ionl(card);
                Assert.Equal("FOBF-PCI", WindowPages.Find<TextBox>(page, "tbMicroId").Text);
                Assert.Equal("256 KB", WindowPages.Find<TextBox>(page, "tbAddress").Text);
                Assert.All(card.Requests, r => Assert.Equal(id, r.Id));

                byte[] globals = new byte[22];
                globals[20] = 7;
                globals[21] = 3;
                page.iomac("link", card.RequestId, new object[] { new byte[2], globals, new byte[] { 0x80, 0 }, new byte[2] });
                Assert.Equal("03.07", WindowPages.Find<TextBox>(page, "tbVer1").Text);
                Assert.Equal("real", WindowPages.Find<TextBox>(page, "tbMode").Text);
            });
            iocarg board = applied.iocd.Single(i => i.iokf == PcInterfaceType.FobF);
            Assert.Equal(new[] { id, id + 0x100 }, board.iocc.Select(p => Assert.IsType<iocxh>(p).ioca));
        }

        // The FobD board's link node opens its link page (iomaim) on the link, a fibre-optic link: a bandwidth typed in
        // reserves it on the link (in bytes), which the configuration keeps.
        [Fact]
        public void FobDLinkNodeReservesBandwidthOnItsLink()
        {
            iocagx applied = WindowPages.ApplyOnPage<iomaim>(config => config.iocad(new PhysId(PcInterfaceType.FobD, 0)), window => LinkNode(window, "FobD / In 1"),
                page => WindowPages.Find<NumericUpDown>(page, "spReserveBW").Value = 2.5m);
            iocwt link = (iocwt)applied.iocd.Single(i => i.iokf == PcInterfaceType.FobD).iocc.Single();
            Assert.Equal(2560, link.ioeo);
            Assert.Equal(FlexMirrorMode.Disabled, link.MirrorMode);
        }

        // Only the fibre-optic boards' points are fibre-optic links, inputs and outputs alike, also when the
        // configuration file is read back, each with its own settings; another board's points stay plain connection points.
        [Fact]
        public void OnlyFibreOpticBoardsHaveFibreOpticLinksAfterReadBack()
        {
            string file = System.IO.Path.GetTempFileName();
            try
            {
                iocagx config = iocagx.iocbu(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml"));
                iocarg fobD = config.iocad(new PhysId(PcInterfaceType.FobD, 0));
                ((iocwt)fobD.ioce[0]).MirrorMode = FlexMirrorMode.Master;
                ((iocwt)fobD.ioce[0]).ioep = true;
                ((iocwt)fobD.iocc[0]).ioeo = -2560;
                config.iocad(new PhysId(PcInterfaceType.L2B, 0));
                config.iocbo(file, true);
                iocagx read = iocagx.iocbu(file);
                foreach (PcInterfaceType kind in new[] { PcInterfaceType.FobF, PcInterfaceType.FobD, PcInterfaceType.L2B })
                {
                    iocarg board = read.iocd.Single(i => i.iokf == kind);
                    Assert.All(board.iocc.Concat(board.ioce), p => Assert.Equal(kind != PcInterfaceType.L2B, p is iocxh));
                    Assert.All(board.ioce, p => Assert.Equal(iocahb.Output, p.iocab));
                }
                iocarg readFobD = read.iocd.Single(i => i.iokf == PcInterfaceType.FobD);
                iocwt input = (iocwt)readFobD.iocc[0], output = (iocwt)readFobD.ioce[0];
                Assert.Equal(new object[] { FlexMirrorMode.Disabled, false, -2560 }, new object[] { input.MirrorMode, input.ioep, input.ioeo });
                Assert.Equal(new object[] { FlexMirrorMode.Master, true, 0 }, new object[] { output.MirrorMode, output.ioep, output.ioeo });
            }
            finally
            {
                System.IO.File.Delete(file);
            }
        }
    }
}
