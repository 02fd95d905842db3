using System.Runtime.Serialization;
using qualelia.Client;
using Xunit;

public class DialogsChannelsOverviewTests
{
    // Help → Channels overview… (made for the client's window as its menu does): the dialog is made with its
    // tabs' image strip (the client's image servers.bmp: 0 the selected client, 1 the others); with no client
    // window open it has no tabs.
    [Fact]
    public void ChannelsOverviewOpensWithItsTabImages()
    {
        var client = (ClientInstanceControl)FormatterServices.GetUninitializedObject(typeof(ClientInstanceControl));
        using (var overview = new cytaRio.Dialogs.Monitor.ChannelsOverview(client))
        {
            overview.Show();
            var tabs = (Crownwood.DotNetMagic.Controls.TabControl)overview.Controls.Find("tabControl", true)[0];
            Assert.Equal(2, tabs.ImageList.Images.Count);
            Assert.Empty(tabs.TabPages);
        }
    }
}
