/// <summary>What a page changed on a configuration entry and reports to the main window (iomjp.OnIoAssignChanged).</summary>
internal enum IoConfigEntry
{
    /// <summary>The mode of a PROFINET device interface of a PN master (argument: the interface, 0 or 1).</summary>
    ModeChanged,
}
