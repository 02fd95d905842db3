using System.Collections.Generic;

/// <summary>
/// The PlusControl address books of the devices (ioczk, by device number) as the I/O manager has read
/// them: ioma is the one instance; ioma() (AddressBookCalls) makes the next use read them again.
/// </summary>
internal partial class iomaaa
{
    private static iomaaa instance;

    public static iomaaa ioma
    {
        get { return instance ?? (instance = new iomaaa()); }
    }

    /// <summary>The books read so far, by device number.</summary>
    internal readonly Dictionary<int, ioczk> books = new Dictionary<int, ioczk>();
}
