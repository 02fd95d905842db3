using System.Windows.Forms;
using qualelia.Client;
using Xunit;

public class DialogsAboutTests
{
    // Help → About… as the client opens it (no server connected): the about box is made with the client's
    // logo (its image qualelia.Client.Res.pdalogo.png) and shows "?" for the server's version.
    [Fact]
    public void AboutOpensWithTheClientsLogo()
    {
        using (var about = new AboutForm(null, ClientVersion.GetVersionString()))
        {
            about.Show();
            Assert.NotNull(((PictureBox)about.Controls.Find("picIcon", true)[0]).Image);
            Assert.Equal("?", about.Controls.Find("lblDetail2", true)[0].Text);
        }
    }
}
