using System;
using System.Windows.Forms;
using qualelia.Client;
using Xunit;

public class DialogsChannelsOverviewWithServerTests
{
    // The client's main window (ClientForm) connected to the stand-in, a ScopeView with three signals dropped, then
    // Help → Channels overview…: the client's tab lists the three channels the view requests (before, each client
    // instance was handed no signal store, and the tab stayed empty).
    [Fact]
    public void ChannelsOverviewListsTheChannelsTheViewsRequest()
    {
        LayoutsWithServerTests.WithServerAndClient(form =>
        {
            ClientInstanceControl client = form.ClientInstance;
            LayoutsWithServerTests.WaitFor(() => client.ClientInstance != null && client.ClientInstance.Connected);
            qualelia.Client.View.IView view = client.ViewContainer.AddView("ScopeView");
            foreach (string id in new[] { "[1:0]", "[1:1]", "[1:2]" })
                view.AddChannel(id);
            using (var overview = new cytaRio.Dialogs.Monitor.ChannelsOverview(client))
                Assert.Equal(3, LayoutsWithServerTests.Find<ListView>(overview).Items.Count);
        });
    }
}
