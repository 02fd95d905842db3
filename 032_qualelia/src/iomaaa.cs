using System.Collections.Generic;
using System.IO;
using qualelia.Utility;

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

    /// <summary>
    /// The address book of a PlusControl device (its interface number): "number.adr" in the client's PlusControl
    /// folder, which the registered address book manager (ioczj.ioca) brings up to date once; the book reads itself.
    /// </summary>
    public ioczk ioca(int device)
    {
        ioczj.ioca?.iojq(false);
        ioczk book;
        if (!books.TryGetValue(device, out book))
            books[device] = book = new ioczk(device, Path.Combine(ClientPath.GetAbsolutePath("PlusControl"), device + ".adr"));
        return book;
    }
}
