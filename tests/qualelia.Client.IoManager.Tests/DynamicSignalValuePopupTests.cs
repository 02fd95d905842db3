using System.Drawing;
using cytaRio.Shared.Gui.Controls.Tree;
using qualelia.Module.Common.UserControls;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class DynamicSignalValuePopupTests
    {
        // The dynamic signal value editor's popup opens below its cell, with the size grip at the bottom: the
        // signal tree fills the popup from its top and leaves the 25 pixels of the grip bar free.
        [Fact]
        public void SignalTreeLeavesTheGripBarAtTheBottomFree()
        {
            DynamicSignalValueProperties.Initialize();
            using (var edit = new DynamicSignalValueEdit())
            using (var tree = new CSignalTreeEx())
            {
                ((DynamicSignalValueProperties)edit.Properties)._tree = tree;
                using (var popup = new DynamicSignalValuePopup(edit))
                {
                    popup.ClientSize = new Size(300, 200);
                    Assert.Equal(new Rectangle(0, 0, 300, 175), tree.Bounds);
                    popup.Controls.Remove(tree);
                }
            }
        }
    }
}
