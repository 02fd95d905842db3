/*
 * Checks that PanelHW swaps the page it shows. A stub manager with an empty Hashtable stands in
 * for iomie, and after each SetPanel the active control is the newest manager's "EmptyControl"
 * entry.
 */
using System.Collections;
using qualelia.Manager;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class PanelHWTests
    {
        class Manager : iomie
        {
            public Hashtable iomt { get; } = new Hashtable();
        }

        [Fact]
        public void SetPanelShowsTheSelectedNodesPageInPlaceOfThePreviousOne()
        {
            Manager first = new Manager(), second = new Manager();
            using (PanelHW panel = new PanelHW())
            {
                panel.SetPanel(new iomls(first, "a"));
                Assert.Same(first.iomt["EmptyControl"], panel.ActivePanelControl());
                panel.SetPanel(new iomls(second, "b"));
                Assert.Same(second.iomt["EmptyControl"], panel.ActivePanelControl());
                // A count of one shows the first page was taken out of the shared parent, not left
                // beneath the second.
                Assert.Equal(1, panel.ActivePanelControl().Parent.Controls.Count);
            }
        }
    }
}
