using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    // A diagnose page (iomih) opened from its node in the window on the server stand-in is handed the server's diagnose
    // provider by the window (iomhs) and asks it for its data: the GCOM link page reads its link's card memory, asks for
    // the link's information and sets its requests by the link's address.
    public class DiagProviderTests
    {
        // The node of the GCOM interface's link with that number ("Gcom / In <n>").
        static Node LinkNode(iomjp window, int linkNr) =>
            WindowPages.Nodes(WindowPages.Find<TreeControl>(window).Nodes).First(n => n.Tag is iomme && ((iocarf)((iomls)n.Tag).ioma).iocax.iokf == PcInterfaceType.Gcom && ((iocarf)((iomls)n.Tag).ioma).ioca.LinkNr == linkNr);

        // A GCOM interface with three input links (numbers 0 to 2).
        static void ThreeLinks(iocagx config)
        {
            iocarg itf = config.iocad(new PhysId(PcInterfaceType.Gcom, 0));
            itf.iocc.Add(new iocarf(itf, new PhysId(PcInterfaceType.Gcom, 0, 1), iocahb.Input));
            itf.iocc.Add(new iocarf(itf, new PhysId(PcInterfaceType.Gcom, 0, 2), iocahb.Input));
        }

        static DiagnoseRequest[] Requests(GcomInterfaceLinkControl page) =>
            (DiagnoseRequest[])typeof(GcomInterfaceLinkControl).GetField("diagRequestStructs", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);

        static int RequestHandle(GcomInterfaceLinkControl page) =>
            (int)typeof(GcomInterfaceLinkControl).GetField("diagRequest", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);

        // Selected in the window, the link's page gets the server's provider: the stand-in has no board, so the memory
        // view shows zeros and the link's information is unknown ("?"), and the page polls its link by its address.
        [Fact]
        public void GcomLinkNodeHandsItsPageTheServersProvider()
        {
            WindowPages.ApplyOnPage<GcomInterfaceLinkControl>(ThreeLinks, window => LinkNode(window, 2), page =>
            {
                Assert.Equal("?", WindowPages.Find<TextBox>(page, "tbActive").Text);
                Assert.True(RequestHandle(page) > 0);
                Assert.Equal((int)new PhysId(PcInterfaceType.Gcom, 0, 2), Requests(page)[0].Id);
                Assert.Equal(DiagnoseRequestType.GcomGetException, Requests(page)[1].RequestType);
                Assert.Equal(2, Requests(page)[1].Id);
            });
        }

        // The links of an interface share one page: selecting another link's node hands the page the provider again,
        // so its requests follow the node shown (not the link shown before).
        [Fact]
        public void AnotherLinkNodeMovesThePagesRequestsToItsLink()
        {
            int firstHandle = 0;
            WindowPages.ApplyOnPage<GcomInterfaceLinkControl>(ThreeLinks, window =>
            {
                WindowPages.Find<TreeControl>(window).SelectedNode = LinkNode(window, 0);
                Application.DoEvents();
                firstHandle = RequestHandle(WindowPages.Find<GcomInterfaceLinkControl>(window));
                return LinkNode(window, 1);
            }, page =>
            {
                Assert.True(firstHandle > 0);
                Assert.True(RequestHandle(page) > firstHandle);
                Assert.Equal((int)new PhysId(PcInterfaceType.Gcom, 0, 1), Requests(page)[0].Id);
                Assert.Equal(1, Requests(page)[1].Id);
            });
        }

        // The server's answers reach the page on the hardware panel: the panel's timer hands the newest answer to the
        // shown page, also when the page is only an iomih (the GCOM link page shows its link's open/bound state).
        [Fact]
        public void TheServersAnswerReachesTheShownLinkPage()
        {
            WindowPages.ApplyOnPage<GcomInterfaceLinkControl>(ThreeLinks, window => LinkNode(window, 1), page =>
            {
                Control panel = page;
                while (!(panel is qualelia.Manager.PanelHW))
                    panel = panel.Parent;
                ((qualelia.Manager.PanelHW)panel).OnNewDiagnoseInfo("localhost", RequestHandle(page), new object[] { null, new qualelia.Driver.CGcomDiag { IsActive = true, IsOpen = true } });
                typeof(qualelia.Manager.PanelHW).GetMethod("OnDiagnoseTimer", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(panel, new object[] { null, null });
                Assert.Equal("1", WindowPages.Find<TextBox>(page, "tbOpen").Text);
                Assert.Equal("0", WindowPages.Find<TextBox>(page, "tbBound").Text);
            });
        }
    }
}
