using System.Collections.Generic;

/// <summary>
/// The S7 symbol address books: the symbols of the CPUs (iocayw, by CPU name) read so far. ioma is the
/// one instance; iocc() forgets what was read (the I/O manager's window does it when it closes), and so
/// does ioma() (AddressBookCalls), which the window calls when it is disposed. It is qualelia.Plugins.S7AdbClientBase
/// (S7Client.cs names it so), which waits for the main window: when both come in, this file gives way to
/// `global using iomads = qualelia.Plugins.S7AdbClientBase;` (its Calls.cs has ioma, iocc and the rest).
/// </summary>
internal partial class iomads
{
    private static iomads instance;

    public static iomads ioma
    {
        get { return instance ?? (instance = new iomads()); }
    }

    /// <summary>The CPU symbols read so far, by CPU name.</summary>
    internal readonly Dictionary<string, iocayw> cpus = new Dictionary<string, iocayw>(System.StringComparer.OrdinalIgnoreCase);

    public void iocc()
    {
        cpus.Clear();
    }
}
