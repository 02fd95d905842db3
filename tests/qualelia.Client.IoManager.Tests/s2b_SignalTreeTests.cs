using System.Drawing;
using qualelia.Controls;
using Xunit;

public class s2b_SignalTreeTests
{
    // The generic signal tree lists each source added with an image at once, finds it by its id,
    // and is empty again after ResetEntries.
    [Fact]
    public void AddedSourcesAreListedAndReset()
    {
        using (var tree = new SignalTree())
        using (var image = new Bitmap(16, 16))
        {
            tree.AddSource(7UL, "first", "Source 7", image);
            tree.AddSource(9UL, "second", "Source 9", image);
            Assert.Equal(SourceFlags.Device, tree.SourceType);
            Assert.Equal(2, tree.Tree.Nodes.Count);
            Assert.Equal("Source 9", tree.GetSource(9UL).Text);
            Assert.Null(tree.GetSource(8UL));
            tree.ResetEntries();
            Assert.Equal(0, tree.Tree.Nodes.Count);
        }
    }
}
