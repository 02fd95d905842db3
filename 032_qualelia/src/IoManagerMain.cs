// The IEC 61850 analyzer page names the main window IoManagerMain (its open window m_MainDlg) and the
// configuration GuiIoConfig.
global using IoManagerMain = iomjp;
global using GuiIoConfig = iocagx;

using System.Collections.Generic;
using qualelia;
using qualelia.IoConfiguration;

public partial class iomjp
{
    /// <summary>The open main window.</summary>
    public static iomjp m_MainDlg => Instance;

    /// <summary>The connected server's diagnose provider (iomhb).</summary>
    public IDiagnoseProvider GetDiagnoseProviders(bool stopIfRunning) => iomhb(stopIfRunning);
}

/// <summary>Looks up a module of the configuration by its number.</summary>
public static class IoModuleLookup
{
    public static IoModule FindModuleById(this IEnumerable<IoModule> modules, int moduleNr)
    {
        foreach (IoModule module in modules)
            if (module.ModuleNr == moduleNr)
                return module;
        return null;
    }
}

/// <summary>A module that stands for a group of modules (Group): a connection marked as a group selects the group.</summary>
public class GroupedIoModule : iocalv
{
    public IoModule Group { get; set; }
}
