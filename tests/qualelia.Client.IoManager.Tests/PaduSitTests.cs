using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The PADU module pages: a module added in the window (its add-module path, iomef) opens from its node the page of its
// kind (IEPE, PADU-SIT sub-module with the reset tab, PADU-S4X SIT diagnose with the frequency tab, UCO); what is
// changed on the page is in the configuration the window applies to the server.
public class PaduSitTests
{
    [Fact]
    public void AnIepeModuleKeepsItsMinMaxLoggingAndAChannelRenamedOnItsPage()
    {
        iocagx saved = OnAddedModule<IepeModuleControl>(ModuleType.Iepe, (page, link) =>
        {
            TypeDescriptor.GetProperties(Find<PropertyGrid>(page, "propGrid").SelectedObject)["ioca"].SetValue(link.ioca, true);
            GridView view = page.iomdd.View;
            view.SetRowCellValue(0, view.Columns["Name"], "Bearing");
        });
        iocapl iepe = saved.ioccm.OfType<iocapl>().Single();
        Assert.True(iepe.ioca);
        Assert.Equal("Bearing", iepe.Links[0].iocag[0].Name);
    }

    [Fact]
    public void ALockedSitSubModuleLetsOnlyTheActiveCellsOfItsSignalsBeEdited()
    {
        iocagx saved = OnAddedModule<PaduSitSubModuleWithResetControl>(ModuleType.SitModule, (page, link) =>
        {
            ((iocapd)link.ioca).ioca = true;
            iocawh error = new iocawh { Name = "Err16", SignalNr = 16, Digital = true, Active = true };
            link.iocah = new iocbao[] { error };
            page.iomde.SetRowType(typeof(iocawh));
            page.iomax(link, link.ioca);
            page.iomak(error);
            Application.DoEvents();
            GridView view = page.iomde.View;
            Assert.False(CanEdit(view, 0, "Name"));
            Assert.False(CanEdit(view, 0, "DebounceTime"));
            Assert.True(CanEdit(view, 0, "Active"));
            view.SetRowCellValue(0, view.Columns["Active"], false);
            // A SIT module of this kind shows no analog tab.
            Assert.DoesNotContain(Find<Crownwood.DotNetMagic.Controls.TabControl>(page).TabPages.Cast<Crownwood.DotNetMagic.Controls.TabPage>(), p => p == page.iomdd.Parent);
        }, analog: false);
        iocalv sit = saved.ioccm.Single(m => m.iojn == ModuleType.SitModule);
        Assert.IsType<iocapd>(sit);
        Assert.False(sit.Links[0].iocah[0].Active);
    }

    [Fact]
    public void APaduSitDiagnoseModuleShowsItsFrequencySignalsOnTheirOwnTabWhenAsked()
    {
        iocagx saved = OnAddedModule<PaduSitSubModuleWithFreqControl>(ModuleType.PaduS4XSitC81Ch16Diag, (page, link) =>
        {
            // Switched on for a module without its frequency elements, it shows no frequency tab.
            link.iocag = new iocbap[0];
            page.iomax(link, link.ioca);
            PropertyGrid grid = Find<PropertyGrid>(page, "propGrid");
            PropertyDescriptor show = TypeDescriptor.GetProperties(grid.SelectedObject)["ShowFreqSignals"];
            show.SetValue(grid.SelectedObject, true);
            typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new PropertyValueChangedEventArgs(new Item(show, true), false) });
            Assert.DoesNotContain(Find<Crownwood.DotNetMagic.Controls.TabControl>(page).TabPages.Cast<Crownwood.DotNetMagic.Controls.TabPage>(), p => p.Title == "GridFrequency");

            // 12 channels, then 3 frequencies.
            link.iocag = Enumerable.Range(0, 15).Select(n => new iocbap { Name = (n < 12 ? "I" : "F") + n, SignalNr = n, Active = true }).ToArray();
            page.iomax(link, link.ioca);

            Crownwood.DotNetMagic.Controls.TabPage tab = Find<Crownwood.DotNetMagic.Controls.TabControl>(page).TabPages
                .Cast<Crownwood.DotNetMagic.Controls.TabPage>().Single(p => p.Title == "GridFrequency");
            Find<Crownwood.DotNetMagic.Controls.TabControl>(page).SelectedTab = tab;
            Application.DoEvents();
            GridView view = ((ResetGrid)tab.Control).View;
            Assert.Equal(new[] { "F12", "F13", "F14" }, Enumerable.Range(0, view.RowCount).Select(r => ((GSignalConfiguration)view.GetRow(r)).Name));
            view.SetRowCellValue(0, view.Columns["Active"], false);
        });
        PaduS4XSitC81Ch16Diag diag = saved.ioccm.OfType<PaduS4XSitC81Ch16Diag>().Single();
        Assert.True(diag.ShowFreqSignals);
        Assert.False(diag.Links[0].iocag[12].Active);
    }

    [Fact]
    public void AUcoModuleKeepsAChannelSwitchedOffAndInVisModeOffersItsCountersForReset()
    {
        iocagx saved = OnAddedModule<UcoModuleControl>(ModuleType.PaduS4XUcoDiag, (page, link) =>
        {
            GridView view = page.iomdd.View;
            view.SetRowCellValue(0, view.Columns["Active"], false);
            // Its channels are on the analog tab (only a SIT sub-module's page hides that tab).
            Func<Crownwood.DotNetMagic.Controls.TabPage[]> tabs = () => Find<Crownwood.DotNetMagic.Controls.TabControl>(page).TabPages.Cast<Crownwood.DotNetMagic.Controls.TabPage>().ToArray();
            Assert.Contains(tabs(), p => p == page.iomdd.Parent);

            // Visualised without its counters it stays acquired: no reset tab.
            UnitConfiguration uco = Assert.IsType<UnitConfiguration>(link.ioca);
            uco.Mode = InputTypeMode.Vis;
            page.iomax(link, uco);
            Assert.DoesNotContain(tabs(), p => p.Title == "GridResetCounters");

            // With its counters (elements 8-11 of its second link) they can be reset from their own tab.
            uco.Links = new[] { link, new iocals { iocc = iocahb.Input, iocah = Enumerable.Range(0, 12).Select(n => new iocbao { Name = "C" + n, SignalNr = n, Digital = true, Active = true }).ToArray() } };
            page.iomax(link, uco);
            GridView reset = ((ResetGrid)tabs().Single(p => p.Title == "GridResetCounters").Control).View;
            Assert.Equal(new[] { "C8", "C9", "C10", "C11" }, Enumerable.Range(0, reset.RowCount).Select(r => ((GSignalConfiguration)reset.GetRow(r)).Name));
        });
        UnitConfiguration savedUco = saved.ioccm.OfType<UnitConfiguration>().Single(m => m.iojn == ModuleType.PaduS4XUcoDiag);
        Assert.False(savedUco.Links[0].iocag[0].Active);
        Assert.Equal(InputTypeMode.Vis, savedUco.Mode);
    }

    // Adds a module of the kind below the stand-in's first input, as the window's add-module menu does, gives it two
    // channels, lets `edit` change its page, applies and returns the configuration the server's file then holds.
    static iocagx OnAddedModule<TPage>(ModuleType kind, Action<TPage, iocals> edit, bool analog = true) where TPage : Control
        => ApplyOnPage<TPage>(config => { }, window =>
        {
            TreeControl tree = Find<TreeControl>(window);
            typeof(iomjp).GetMethod("iomef", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(window, new object[] { kind, tree.Nodes[0].Nodes.Cast<Node>().Last(), "Padu" });
            return tree.SelectedNode;
        }, page =>
        {
            iocals link = ((iommg)Find<TreeControl>(page.FindForm()).SelectedNode.Tag).iomf.Links[0];
            if (analog)
            {
                link.iocag = new iocbap[] { new iocbap { Name = "Ch1", SignalNr = 0, Active = true }, new iocbap { Name = "Ch2", SignalNr = 1, Active = true } };
                ((iomid)page).iomax(link, link.ioca);
                Application.DoEvents();
            }
            edit(page, link);
        });

    // A line of the property grid, as the grid reports a changed value.
    class Item : GridItem
    {
        readonly PropertyDescriptor descriptor;
        readonly object value;
        public Item(PropertyDescriptor descriptor, object value) { this.descriptor = descriptor; this.value = value; }
        public override GridItemCollection GridItems => null;
        public override GridItemType GridItemType => GridItemType.Property;
        public override string Label => descriptor.Name;
        public override GridItem Parent => null;
        public override PropertyDescriptor PropertyDescriptor => descriptor;
        public override object Value => value;
        public override bool Select() => false;
    }

    static bool CanEdit(GridView view, int row, string field)
    {
        view.CloseEditor();
        view.FocusedRowHandle = row;
        view.FocusedColumn = view.Columns[field];
        view.ShowEditor();
        bool editing = view.ActiveEditor != null;
        view.CloseEditor();
        return editing;
    }
}
