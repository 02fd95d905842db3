using System;
using System.Windows.Forms;
using qualelia.Client.IoManager;
using qualelia.Utility.Controls.Grid;

/// <summary>
/// Signal panel of a TCP/IP module with Dgm512 signals (cached as "TcpIpDig512ModuleControl"): the
/// plain TCP/IP panel whose digital grid is replaced by the Dig512 grid, as the Dgm512 panel
/// (iomit) does with the base panel.
/// </summary>
internal class iomln : TcpIpModuleControl
{
    public iomln() : base(false)
    {
        // The handler moves with the grid, so the panel only listens to the grid it shows.
        base.iomde.iomf -= new EventHandler<iomcl>(this.iombh);
        this.iomdc.Controls.Remove(base.iomde);
        base.iomde.Dispose();
        base.iomde = new Dig512SignalGrid();
        base.iomde.Dock = DockStyle.Fill;
        this.iomdc.Controls.Add(base.iomde);
        base.iomde.iomf += new EventHandler<iomcl>(this.iombh);
    }
}
