using System.Linq;
using System.Windows.Forms;
using qualelia.Client;
using Xunit;

public class LayoutsComboTests
{
    // The layout saved (SaveCurrentLayout, as at the client's close), a ScopeView added, then the "layout 1" combo's
    // list opened twice (its DropDown rebuilds the list): the view stays (before, the rebuild ran the designer's
    // SelectedIndexChanged handler, which loaded the saved layout again and dropped the view).
    [Fact]
    public void OpeningTheListKeepsAnAddedView()
    {
        LayoutsWithServerTests.WithServerAndClient(form =>
        {
            Assert.True(form.ClientInstance.SaveCurrentLayout());
            form.ClientInstance.ViewContainer.AddView("ScopeView");
            var combo = (ToolStripComboBox)((ToolStrip)form.Controls.Find("layoutsBar", true).Single()).Items["layoutsComboButton"];
            for (int i = 0; i < 2; i++)
            {
                combo.ComboBox.DroppedDown = true;
                combo.ComboBox.DroppedDown = false;
            }
            Assert.Single(form.ClientInstance.ViewContainer.GetContainedViews("ScopeView"));
        });
    }
}
