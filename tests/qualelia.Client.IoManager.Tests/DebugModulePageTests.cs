using System.Linq;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using Xunit;

// The Inspectra debug module page (InspectraDebugModuleControl, of the controller InspectraDBGModuleControl; nothing in
// the window makes that controller) lays its grid out itself: the module page's ShowModule (iomax) calls the page's
// iomag(), which shows the debug module's debug signals of its input link, the inactive ones only while the module is
// empty (iocalv.ioca(): no active signal).
public class DebugModulePageTests
{
    // A debug module with an active and an inactive debug signal shows the active one; once none is active (the module
    // is empty) and the module is shown again, the page shows both.
    [Fact]
    public void TheDebugPageShowsInactiveDebugSignalsOnlyWhileTheModuleIsEmpty()
    {
        var flow = new iocagn { Name = "Flow", SignalNr = 0, Active = true };
        var spare = new iocagn { Name = "Spare", SignalNr = 1, Active = false };
        var debug = new iocafn { Name = "Debug" };
        debug.Links[0].iocag = new iocbap[] { flow, spare };
        new iocagx().iocz(debug);

        var page = (InspectraDebugModuleControl)new qualelia.Client.IoManager.InspectraDBGModuleControl(null, debug).CreateDerivedControl();
        page.iomax(debug.Links[0], debug);
        GridView view = page.iomdd.iomb;
        Assert.Equal(new object[] { flow }, Enumerable.Range(0, view.DataRowCount).Select(view.GetRow));

        flow.Active = false;
        page.iomax(debug.Links[0], debug);
        Assert.Equal(new object[] { flow, spare }, Enumerable.Range(0, view.DataRowCount).Select(view.GetRow));
    }
}
