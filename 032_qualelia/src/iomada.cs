using System;
using System.IO;
using qualelia.Utility;

/// <summary>
/// The Simotion address books as the Simotion symbol browser (iomadg) asks for them: ioma is the instance; ioca(name)
/// hands out the book of that name that the Simotion address book manager keeps (its file in the manager's folder
/// named on it); UpdateBooks(book) brings the books up to date with the server.
/// </summary>
internal class iomada
{
    private static readonly iomada instance = new iomada();

    public static iomada ioma { get { return instance; } }

    /// <summary>The book of the name, taken from the manager's folder when the manager has not read it yet; null when there is none.</summary>
    public iocbcz ioca(string name)
    {
        SimotionAddressBookManager manager = SimotionAddressBookManager.Instance;
        iocbcz book = manager.ioch.Find(b => string.Equals(b.ioca, name, StringComparison.OrdinalIgnoreCase));
        if (book == null)
        {
            manager.ioca(name);
            book = manager.ioch.Find(b => string.Equals(b.ioca, name, StringComparison.OrdinalIgnoreCase));
        }
        if (book != null)
            book.FileName = Path.Combine(ClientPath.GetAbsolutePath("Simotion"), book.ioca + ".adr");
        return book;
    }

    /// <summary>Reads the books again after fetching the server's ones; true when they were read and the book is still there.</summary>
    public bool UpdateBooks(iocbcz book)
    {
        SimotionAddressBookManager manager = SimotionAddressBookManager.Instance;
        return manager.ioon(true) && book != null && manager.ioch.Exists(b => string.Equals(b.ioca, book.ioca, StringComparison.OrdinalIgnoreCase));
    }
}
