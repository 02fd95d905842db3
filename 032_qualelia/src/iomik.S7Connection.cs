using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>
/// The S7 request module page (iomik) of an S7 request module (S7AnaModule, ModuleType.S7Ana): a Connection tab
/// after the general page holding the connection page (iomaeh) of the module's connection, as
/// the DP master's S7 request module page (iomald) holds its connection panels: S7-200 CPUs get the S7-200
/// PC/CP page, S7-1200/1500 (TIA) CPUs the TSAP page iomaeb, S5 connections the S5 page, the others the
/// TCP/IP and PC/CP page iomady; a redundant device gets the redundant connection page for each of its two
/// connections, on two tabs titled by the connections' names. Showing the module loads the pages (iosk),
/// storing the view's edits and a change of the CPU family or of the redundancy store them (iosl).
/// </summary>
public partial class iomik
{
    readonly Dictionary<Type, Control> pages = new Dictionary<Type, Control>();
    Crownwood.DotNetMagic.Controls.TabPage connectionTab;
    Crownwood.DotNetMagic.Controls.TabPage secondTab;
    qualelia.IoManagement.S7AnaRedundantConnection secondPage;
    iomaeh connection;
    iomaeh second;

    public override void iomax(object selectedObject, object module)
    {
        base.iomax(selectedObject, module);
        LoadConnection();
    }

    public override void iomay()
    {
        connection?.iosl();
        second?.iosl();
        base.iomay();
    }

    protected override void iomag(bool p)
    {
        base.iomag(p);
        S7AnaModule module = iomcz as S7AnaModule;
        if (module == null)
        {
            ShowTab(connectionTab, null, 1);
            ShowTab(secondTab, null, 2);
            connection = second = null;
            return;
        }
        Type kind = module.IsRedundant ? typeof(qualelia.IoManagement.S7AnaRedundantConnection)
            : module.CPUType == S7CPUType.S7_200 ? typeof(S7Ana200ConfigControl)
            : module.CPUType == S7CPUType.S7_TIA ? typeof(qualelia.IOManagerNS.iomaeb)
            : module.iogs(0).ConnMode == S7ConnMode.S5 ? typeof(qualelia.IoManagement.S5Connection)
            : typeof(iomady);
        Control page;
        if (!pages.TryGetValue(kind, out page))
            pages[kind] = page = (Control)Activator.CreateInstance(kind, true);
        connection = (iomaeh)page;
        if (connectionTab == null)
            connectionTab = new Crownwood.DotNetMagic.Controls.TabPage(iomf.ioma("Connection"), page, iomcv.ImageList, 89);
        ShowTab(connectionTab, page, 1);
        second = null;
        if (module.IsRedundant)
        {
            if (secondPage == null)
                secondPage = new qualelia.IoManagement.S7AnaRedundantConnection();
            if (secondTab == null)
                secondTab = new Crownwood.DotNetMagic.Controls.TabPage(iomf.ioma("Connection") + " 1", secondPage, iomcv.ImageList, 89);
            second = secondPage;
            connectionTab.Title = module.ConnectionNames[0] == "" ? iomf.ioma("Connection") : module.ConnectionNames[0];
            secondTab.Title = module.ConnectionNames[1] == "" ? iomf.ioma("Connection") + " 1" : module.ConnectionNames[1];
        }
        else
            connectionTab.Title = iomf.ioma("Connection");
        ShowTab(secondTab, second as Control, 2);
    }

    /// <summary>Shows the tab with the page at the index, or takes it away (no page).</summary>
    void ShowTab(Crownwood.DotNetMagic.Controls.TabPage tab, Control page, int index)
    {
        if (tab == null)
            return;
        if (page == null)
        {
            if (iomcv.TabPages.Contains(tab))
                iomcv.TabPages.Remove(tab);
            return;
        }
        tab.Control = page;
        if (iomcv.TabPages.IndexOf(tab) != index)
        {
            if (iomcv.TabPages.Contains(tab))
                iomcv.TabPages.Remove(tab);
            iomcv.TabPages.Insert(Math.Min(index, iomcv.TabPages.Count), tab);
        }
    }

    protected override void iomae(object sender, PropertyValueChangedEventArgs e)
    {
        base.iomae(sender, e);
        // Another CPU family or redundancy has other connection pages: the edits of the shown ones are kept
        // first (a page's own CPU box gives way to the family just chosen).
        S7AnaModule module = iomcz as S7AnaModule;
        string name = e.ChangedItem?.PropertyDescriptor?.Name;
        if (module != null && (name == "CPUType" || name == "IsRedundant"))
        {
            S7CPUType chosen = module.CPUType;
            connection?.iosl();
            second?.iosl();
            module.CPUType = chosen;
            iomag(false);
            LoadConnection();
        }
    }

    void LoadConnection()
    {
        S7AnaModule module = iomcz as S7AnaModule;
        if (module == null || connection == null)
            return;
        connection.iosk(module, 0);
        connection.iosm(module.IsReadOnly);
        second?.iosk(module, 1);
        second?.iosm(module.IsReadOnly);
    }
}
