using System.Windows.Forms;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

// The data of the shown module as the data module pages (the X-Pact advanced data module page) read it:
// the module's configuration (m_configData), the grids of the input and output pages (the signal grids of
// the analog and digital pages, inputTabPage/outputTabPage) and the page of a second PLC device.
public partial class ModuleControl
{
    CTabPage plcDevice2Page;
    DataGridView plcDevice2DataGrid;

    /// <summary>The configuration of the shown module.</summary>
    protected ModuleConfigData m_configData => new ModuleConfigData(iomcz);

    /// <summary>The grid of the input page.</summary>
    protected z inputDataControl => iomdd;

    /// <summary>The grid of the output page.</summary>
    protected z outputDataControl => iomde;

    /// <summary>The grid of the second PLC device's data; no module of the window has a second PLC device, so it stays empty.</summary>
    protected DataGridView plcDevice2Grid => plcDevice2DataGrid ?? (plcDevice2DataGrid = new DataGridView { Dock = DockStyle.Fill, Name = "plcDevice2Grid", ReadOnly = true });

    /// <summary>The page of the second PLC device (its grid): made, last among the tabs, for a page that names it.</summary>
    protected CTabPage plcDevice2TabPage
    {
        get
        {
            if (plcDevice2Page == null)
            {
                plcDevice2Page = new CTabPage(global::iomf.ioma("PLC Device II"), plcDevice2Grid) { Name = "plcDevice2TabPage" };
                iomcv.TabPages.Add(plcDevice2Page);
            }
            return plcDevice2Page;
        }
    }
}

public partial class z
{
    /// <summary>
    /// Shows the module's data of one direction (the input data, else the output data; inactive signals only
    /// when includeInactive) and titles the grid's page after that direction.
    /// </summary>
    public void FillGridsFromIOConfiguration(ModuleConfigData data, bool input, bool includeInactive)
    {
        iombv(data.Module, true, includeInactive, input ? iocahb.Input : iocahb.Output);
        if (Parent is CTabPage page)
            page.Title = global::iomf.ioma(input ? "Inputs" : "Outputs");
    }
}
