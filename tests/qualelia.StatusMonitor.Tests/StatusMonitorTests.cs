using ChangeCfg;
using qualelia.Client;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StatusMonitorTests
{
    // The tray shows "not connected" with the disconnect icon until a server answers.
    [Fact]
    public void NotConnectedTextAndTrayImagesLoad()
    {
        Assert.Equal("Not connected", StatusResources.GetString("strNotConnected"));
        using (var icon = StatusResources.LoadClientIconResource("ServerIconDisconnect.ico"))
            Assert.Equal(16, icon.Width);
        using (var strip = StatusResources.LoadClientImageResource("tabs.bmp"))
            Assert.Equal(64, strip.Width); // four 16-pixel tab images
    }

    // The tray menu's About box opens without a server and shows "?" for what the server would tell.
    [Fact]
    public void AboutBoxOpensWithoutServer()
    {
        using (var about = new AboutForm(null, "1.2.3"))
            Assert.Equal("cytaRio v1.2.3", about.Controls.Find("lblProduct", true)[0].Text);
    }

    // Exit disposes the status form, which destroys its hidden control window; under Mono that must not throw.
    [Fact]
    public void HiddenControlWindowIsDestroyed()
    {
        var window = new StatusCloseWindow(null);
        window.CreateHandle(new System.Windows.Forms.CreateParams());
        window.DestroyHandle();
    }

    // Without the service's registry key the start mode reads as Disabled. (Mono's Unix
    // ServiceController does not implement Close, so the test leaves it open.)
    [Fact]
    public void MissingServiceReadsAsDisabled()
    {
        Assert.Equal(ServiceStartType.Disabled, new PdaServiceControl().StartMode);
    }
}
