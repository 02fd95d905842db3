using System.Collections.Generic;
using System.IO;
using qualelia.IoConfiguration;

/// <summary>
/// What the X-Pact link module page (iomtz) and its symbol form (iomud) read from the X-Pact address book of a link
/// module's configuration: the book is the one the I/O manager keeps in step with the server (iomtv) under the name of
/// the configuration of the board link the module's link is assigned to; its file is that name's .adr file in the
/// books' local folder (where iomtv reads them).
/// </summary>
internal static class XPactLinkModules
{
    /// <summary>The resources of the module's address book, in the book's order; null when the module's link is not
    /// assigned to a board link or its configuration has no book.</summary>
    public static List<string> Resources(this iocbkq module)
    {
        iocbld book = AddressBook(module);
        if (book == null)
            return null;
        return new List<string>(Read(book).Resources);
    }

    /// <summary>The address book of the configuration of the module's board link, or null.</summary>
    public static iocbld AddressBook(iocbkq module)
    {
        CXPactLink link = module == null ? null : module.ioca();
        iocbld book;
        if (link == null || link.Board == null || link.Board.Configuration == null)
            return null;
        return qualelia.iomtv.ioma.ioca.TryGetValue(link.Board.Configuration.Name, out book) ? book : null;
    }

    /// <summary>The devices, channels, signals (with their data types) and resources the book lists.</summary>
    public static XPactIoManager Read(iocbld book)
    {
        XPactIoManager reader = new XPactIoManager(book.Name, Path.Combine(qualelia.Utility.ClientPath.GetAbsolutePath("XPact"), book.Name + ".adr"));
        reader.RequestXpConfigurationAsync(null).Wait();
        return reader;
    }
}
