using System.Linq;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class DebugInterfaceTests
{
    // A debug interface's node opens its page, whose hex viewer shows the interface's memory (the stand-in
    // has no boards, so it stays empty); Apply keeps the interface.
    [Fact]
    public void DebugNodeShowsTheMemoryViewer()
    {
        iocagx config = ApplyOnPage<DebugInterfaceControl>(PcInterfaceType.Debug, page =>
        {
            HexViewer viewer = Find<HexViewer>(page);
            Assert.NotNull(viewer);
            Assert.True(viewer.Visible);
        });
        Assert.Single(config.iocd.Where(i => i.iokf == PcInterfaceType.Debug));
    }
}
