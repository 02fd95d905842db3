using System.Collections.Generic;

/// <summary>
/// The TwinCAT symbol configurations of the devices (by AMS net id) read so far. ioma is the one instance;
/// iocb() forgets them, so the next use reads them again (the I/O manager's window does it when it opens).
/// </summary>
internal partial class iomhd
{
    private static iomhd instance;

    public static iomhd ioma
    {
        get { return instance ?? (instance = new iomhd()); }
    }

    /// <summary>The symbol configurations read so far, by net id.</summary>
    internal readonly Dictionary<string, object> configurations = new Dictionary<string, object>(System.StringComparer.OrdinalIgnoreCase);

    public void iocb()
    {
        configurations.Clear();
    }
}
