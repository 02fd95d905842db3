using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.Client;
using qualelia.IoConfiguration;

// Module pages whose own parts live in their derived classes (LogixSubModuleControl,
// PNSignalGridHost) and the diagnostics page of a Modbus device.

/// <summary>
/// Settings page of a sub-module of a Logix controller: the module page of iomjl (property grid and
/// signal pages); LogixSubModuleControl adds the produced tag handling.
/// </summary>
internal class iomlb : iomjl
{
    public iomlb()
    {
    }
}

/// <summary>
/// Settings page of a PROFINET device module: the module page of iomjl, whose signal pages come from
/// the grid factory ionf; PNSignalGridHost gives the input side the PN connector grid.
/// </summary>
internal class iomahi : iomjl
{
    public iomahi()
    {
    }
}

/// <summary>
/// Diagnostics page of a Modbus device: the live values of its read requests and of its write
/// requests, one ModbusMasterDiagGrid each. ioma(module, mode) shows a module's requests, ioma(provider)
/// asks the provider for their values and ioma(name, id, values) takes the answer to that request.
/// </summary>
internal class iomxc : UserControl
{
    readonly ModbusMasterDiagGrid readGrid = new ModbusMasterDiagGrid();
    readonly ModbusMasterDiagGrid writeGrid = new ModbusMasterDiagGrid();
    iocalv module;
    int requestId = -1;

    public iomxc()
    {
        SplitContainer split = new SplitContainer();
        split.Dock = DockStyle.Fill;
        split.Orientation = Orientation.Horizontal;
        split.Panel1.Controls.Add(Framed(readGrid, iomf.ioma("Read")));
        split.Panel2.Controls.Add(Framed(writeGrid, iomf.ioma("Write")));
        this.Controls.Add(split);
    }

    static GroupBox Framed(Control grid, string title)
    {
        GroupBox box = new GroupBox();
        box.Text = title;
        box.Dock = DockStyle.Fill;
        grid.Dock = DockStyle.Fill;
        box.Controls.Add(grid);
        return box;
    }

    /// <summary>Shows the requests of the module in the given mode; values arrive with the next answer.</summary>
    public void ioma(iocalv module, iocahb mode)
    {
        this.module = module;
        this.requestId = -1;
        if (module == null)
            return;
        this.readGrid.SetDevice(module, mode, true);
        this.writeGrid.SetDevice(module, mode, false);
    }

    /// <summary>
    /// Registers the two requests of the module (offset 0: read requests, 1: write requests), polled
    /// every 250 ms; the provider's number for them tells the answer apart.
    /// </summary>
    public void ioma(IDiagnoseProvider provider)
    {
        if (provider == null || this.module == null)
            return;
        DiagnoseRequest[] requests =
        {
            new DiagnoseRequest(DiagnoseRequestType.ModbusMasterConnDiag, this.module.ModuleNr, 0, 0),
            new DiagnoseRequest(DiagnoseRequestType.ModbusMasterConnDiag, this.module.ModuleNr, 1, 0),
        };
        this.requestId = provider.SetRequests(requests, 250);
    }

    /// <summary>Answer to registered requests: only the answer to this page's requests is shown.</summary>
    public void ioma(string name, int id, object[] values)
    {
        if (id != this.requestId || values == null)
            return;
        this.readGrid.UpdateValues(values.Length > 0 ? values[0] as CModbusMasterSignalInfo[] : null);
        this.writeGrid.UpdateValues(values.Length > 1 ? values[1] as CModbusMasterSignalInfo[] : null);
    }
}
