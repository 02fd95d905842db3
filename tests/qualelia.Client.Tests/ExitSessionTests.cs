using System.IO;
using System.Linq;
using qualelia.Client;
using Xunit;

public class ExitSessionTests
{
    // File → Exit (the window's close) after a ScopeView, Save layout as and a second ScopeView left unsaved: the
    // client started again on the same configuration shows both views, and the file saved as is as it was written
    // (before, nothing was saved at the exit and the restart showed no view).
    [Fact]
    public void ExitKeepsTheSession()
    {
        LayoutsWithServerTests.WithServer((port, dir) =>
        {
            string saved = Path.Combine(dir, "saved.lay");
            byte[] written = null;
            LayoutsWithServerTests.WithClient(port, dir, form =>
            {
                form.ClientInstance.ViewContainer.AddView("ScopeView");
                form.ClientInstance.SaveLayoutTo(saved);
                written = File.ReadAllBytes(saved);
                form.ClientInstance.ViewContainer.AddView("ScopeView");
            });
            LayoutsWithServerTests.WithClient(port, dir, form =>
            {
                Assert.Equal(2, form.ClientInstance.ViewContainer.GetContainedViews("ScopeView").Count());
            });
            Assert.Equal(written, File.ReadAllBytes(saved));
        });
    }
}
