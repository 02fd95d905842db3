using System.Drawing;
using System.Windows.Forms;
using qualelia;
using Xunit;

public class ToolStripRowsTests
{
    // The main window widened from its first size to 1270 px, then Layout → Toolbars → Archiver toolbar off and File → Exit; the
    // client started again at 1270 px and the entry on again: each time the layouts strip and the data store strip ("Level0")
    // lie inside the top tool strip panel (before, the data store strip was on a second row, after the hidden ActiveX strip,
    // in a panel one row high).
    [Fact]
    public void DataStoreStripShowsOnAWideWindow()
    {
        LayoutsWithServerTests.WithServer((port, dir) =>
        {
            LayoutsWithServerTests.WithClient(port, dir, form =>
            {
                Widen(form);
                AssertShown(form);
                Archiver(form);
            });
            LayoutsWithServerTests.WithClient(port, dir, form =>
            {
                Widen(form);
                Archiver(form);
                AssertShown(form);
            });
        });
    }

    static void Widen(ClientForm form)
    {
        LayoutsWithServerTests.WaitFor(() => false, 2000);
        form.Size = new Size(1270, 1000);
        LayoutsWithServerTests.WaitFor(() => false, 1000);
    }

    static void Archiver(ClientForm form)
    {
        ToolStripMenuItem toolbars = LayoutsWithServerTests.Menu(form, "layoutMenu", "toolbarsMenu");
        toolbars.ShowDropDown();
        toolbars.DropDownItems["datastoreToolbarMenu"].PerformClick();
        toolbars.HideDropDown();
    }

    static void AssertShown(ClientForm form)
    {
        ToolStripPanel panel = LayoutsWithServerTests.Find<ToolStripContainer>(form).TopToolStripPanel;
        foreach (string name in new[] { "layoutsBar", "dataStoreBar" })
            Assert.True(panel.Controls[name].Visible && panel.ClientRectangle.Contains(panel.Controls[name].Bounds), name + " " + panel.Controls[name].Bounds + " in " + panel.Bounds);
    }
}
