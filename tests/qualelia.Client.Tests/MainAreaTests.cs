using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client;
using Xunit;

public class MainAreaTests
{
    // At the start the view area begins at the splitter right of the Signal tree (before, an empty box 150 px wide,
    // the main form's tree holder docked left, stood between them: the view area began at 353, the splitter ended at 203).
    [Fact]
    public void ViewAreaStandsBesideTheSignalTree()
    {
        LayoutsWithServerTests.WithServerAndClient(form =>
        {
            RecorderContainer views = form.ClientInstance.ViewContainer;
            Splitter splitter = views.Parent.Controls.OfType<Splitter>().Single(s => s.Dock == DockStyle.Left);
            Assert.Equal(splitter.Right, views.Left);
        });
    }

    // A ScopeView on layout 1, a second layout, then layout 2 and layout 1 picked in the "layout 1" combo: the pick of
    // layout 1 reads its views once (before twice: the layout setter and then ibafo read them).
    [Fact]
    public void PickingALayoutReadsItsViewsOnce()
    {
        LayoutsWithServerTests.WithServerAndClient(form =>
        {
            ClientInstanceControl client = form.ClientInstance;
            client.ViewContainer.AddView("ScopeView");
            client.LayoutController.AddLayout();
            var combo = (ToolStripComboBox)((ToolStrip)form.Controls.Find("layoutsBar", true).Single()).Items["layoutsComboButton"];
            combo.ComboBox.DroppedDown = true;
            combo.ComboBox.DroppedDown = false;
            combo.SelectedIndex = 1;
            int reads = 0;
            LayoutsWithServerTests.Find<TabbedGroups>(client.ViewContainer).GlobalLoading += (g, x) => reads++;
            combo.SelectedIndex = 0;
            Assert.Equal(1, reads);
            Assert.Single(client.ViewContainer.GetContainedViews("ScopeView"));
        });
    }
}
