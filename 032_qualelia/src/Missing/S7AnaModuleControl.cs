using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>
/// Page of an S7 request module (S7AnaModule, ModuleType.S7Ana): the request module page (iomik) with a
/// Connection tab after the general page holding the connection page (iomaeh) of the module's connection, as
/// the DP master's S7 request module page (iomald) holds its connection panels: S7-200 CPUs get the S7-200
/// PC/CP page, S7-1200/1500 (TIA) CPUs the TSAP page iomaeb, S5 connections the S5 page, the others the
/// TCP/IP and PC/CP page iomady. Showing the module loads the page (iosk), storing the view's edits and a
/// change of the CPU family store it (iosl).
/// </summary>
internal class S7AnaModuleControl : iomik
{
    readonly Dictionary<Type, Control> pages = new Dictionary<Type, Control>();
    Crownwood.DotNetMagic.Controls.TabPage connectionTab;
    iomaeh connection;

    public override void iomax(object selectedObject, object module)
    {
        base.iomax(selectedObject, module);
        LoadConnection();
    }

    public override void iomay()
    {
        connection?.iosl();
        base.iomay();
    }

    protected override void iomag(bool p)
    {
        base.iomag(p);
        S7AnaModule module = iomcz as S7AnaModule;
        if (module == null)
        {
            if (connectionTab != null && iomcv.TabPages.Contains(connectionTab))
                iomcv.TabPages.Remove(connectionTab);
            connection = null;
            return;
        }
        Type kind = module.CPUType == S7CPUType.S7_200 ? typeof(S7Ana200ConfigControl)
            : module.CPUType == S7CPUType.S7_TIA ? typeof(qualelia.IOManagerNS.iomaeb)
            : module.iogs(0).ConnMode == S7ConnMode.S5 ? typeof(qualelia.IoManagement.S5Connection)
            : typeof(iomady);
        Control page;
        if (!pages.TryGetValue(kind, out page))
            pages[kind] = page = (Control)Activator.CreateInstance(kind, true);
        connection = (iomaeh)page;
        if (connectionTab == null)
            connectionTab = new Crownwood.DotNetMagic.Controls.TabPage(iomf.ioma("Connection"), page, iomcv.ImageList, 89);
        connectionTab.Control = page;
        if (iomcv.TabPages.IndexOf(connectionTab) != 1)
        {
            if (iomcv.TabPages.Contains(connectionTab))
                iomcv.TabPages.Remove(connectionTab);
            iomcv.TabPages.Insert(1, connectionTab);
        }
    }

    protected override void iomae(object sender, PropertyValueChangedEventArgs e)
    {
        base.iomae(sender, e);
        // Another CPU family has another connection page: the edits of the shown one are kept first (its own
        // CPU box, if any, gives way to the family just chosen).
        S7AnaModule module = iomcz as S7AnaModule;
        if (module != null && e.ChangedItem?.PropertyDescriptor?.Name == "CPUType")
        {
            S7CPUType chosen = module.CPUType;
            connection?.iosl();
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
    }
}
