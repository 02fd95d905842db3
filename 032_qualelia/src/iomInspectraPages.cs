using System.Drawing;
using System.Windows.Forms;

// Pieces of the Inspectra (profile analysis) panels.

/// <summary>
/// How the spectrum an Inspectra diagnosis reports relates to the module's own profile
/// (InspectraDiagnosticsControl works it out): ioma the same calculations, bands and markers and no
/// protection id, iomb the same and protected by the module's protection scheme (a shared
/// spectrum, shown inside the protection panel), iomc missing or not matching (no editing, only a
/// notice).
/// </summary>
public enum iomapw
{
    ioma,
    iomb,
    iomc
}

/// <summary>
/// FFT page of an Inspectra device panel (Panel_qualelia_InspectraPadu): shows the settings of the
/// device's Inspectra interface in a property grid, locked while the interface is read-only; iomb
/// shows an interface, ioma takes a cell edit that is still open into it before the panel stores.
/// </summary>
internal class iomapo : UserControl
{
    private readonly PropertyGrid grid = new PropertyGrid
    {
        Dock = DockStyle.Fill,
        ToolbarVisible = false,
        PropertySort = PropertySort.Categorized,
        LineColor = SystemColors.ScrollBar,
    };

    public iomapo()
    {
        Size = new Size(600, 400);
        Controls.Add(grid);
    }

    public void iomb(iocjb module)
    {
        grid.SelectedObject = module;
        grid.Enabled = module != null && !module.IsReadOnly;
    }

    public void ioma(iocjb module)
    {
        // The grid writes each value when its edit box is left; validating ends an open edit.
        if (module != null && grid.SelectedObject == module && grid.Enabled)
            Validate();
    }
}
