// What the time sync panel (cytaRio/TimeSyncControl.cs) asks of the main window besides selecting
// nodes: whether the server's clock may be set (a time sync source or PTP master is configured), and
// showing the configuration again after the panel added the qualelia clock module to it.
public partial class iomjp
{
    /// <summary>True while the configuration has a time sync source or makes the server the PTP master.</summary>
    public bool SetClockEnabled { get; private set; }

    public void EnableSetClock(bool enable) => SetClockEnabled = enable;

    /// <summary>Rebuilds the tree from the configuration, which a page changed directly (a module added).</summary>
    public void ResetConfigDataEvents() => UpdateModuleTree();
}
