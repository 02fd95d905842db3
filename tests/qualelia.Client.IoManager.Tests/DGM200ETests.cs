using System.Linq;
using DevExpress.XtraGrid.Views.Grid;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.Client.IoManager.DGM200E;
using qualelia.Client.IoManager.Tests;
using qualelia.Driver;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class DGM200ETests
{
    // The node of a DGM200E interface opens its page, which asks for the state of the interface's links and shows
    // each link the answer reports (an active link with its adapter) and the others as inactive; it keeps no settings.
    [Fact]
    public void TheDGM200EPageShowsTheLinksTheServerReports()
    {
        iocagx config = ApplyOnPage<DGM200EInterfaceControl>(PcInterfaceType.DGM200E, page =>
        {
            var provider = new LinkDiagnoseProvider();
            ((iomih)page).ionl(provider);
            Assert.Equal(DiagnoseRequestType.DGM200EDiag, provider.Requests.Single().RequestType);

            var link = new DGM200ELinkStatus { Active = true, RecOK = 7, NdisStatus = new NdisStatus { NetConnectionID = "Ethernet 2", NetConnectionStatus = Ndis_net_connection_status.NET_CONNECTED } };
            ((iomih)page).iomac("DGM200E", provider.RequestId, new object[] { new[] { link } });
            GridView view = Find<DevExpress.XtraGrid.GridControl>(page).MainView as GridView;
            var first = (DGM200ELinkDiagInfo)view.GetRow(0);
            var second = (DGM200ELinkDiagInfo)view.GetRow(1);
            Assert.True(first.Active && first.CableConnected);
            Assert.Equal("Ethernet 2", first.NdisName);
            Assert.Equal(7u, first.RcvOk);
            Assert.False(second.Active);
            Assert.Equal("?", second.NdisName);
        });
        Assert.Contains(config.iocd, i => i.iokf == PcInterfaceType.DGM200E);
    }
}
