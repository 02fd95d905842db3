// The timing page of the general page (GeneralTimingControl) and the generic TCP interface page name the
// configuration ioCfgGlobalx (iomjj hands its iocagx to ActivatedConfig) and the main window SettingsViewer
// (reached through its Instance: the output and client update times, their check, the diagnose provider).
global using ioCfgGlobalx = iocagx;
global using SettingsViewer = iomjp;

public partial class iomjp
{
    /// <summary>The end of the outputs' valid time and the clients' update time (iomhr), in 100 ns units.</summary>
    public void GetAllTimingInfo(out int outputTime, out int triggerTime) => iomhr(out outputTime, out triggerTime);

    /// <summary>Whether changed time bases may stay: a longer output or update time asks the user first (iomjd).</summary>
    public bool AreAllTimebasesChanged(int oldOutputTime, int newOutputTime, int oldTriggerTime, int newTriggerTime)
        => iomjd(oldOutputTime, newOutputTime, oldTriggerTime, newTriggerTime);

    public qualelia.IDiagnoseProvider GetServerInterface(bool stopIfRunning) => iomhb(stopIfRunning);

    /// <summary>A module double-clicked in a list: its links are selected in the tree.</summary>
    public void ModuleDoubleClicked(iocalv module) => SelectLinks(module);
}
