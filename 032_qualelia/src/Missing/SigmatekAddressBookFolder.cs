using System;
using System.Collections.Generic;
using System.IO;
using qualelia.IoConfiguration;

/// <summary>
/// The local copies of the Sigmatek connections' address books (*.adr): iooc(force) brings them up to date once, or
/// again when forced (after a scan of a connection), and tells whether a check ran; ioma(name) is the address book of
/// a connection (file "name.adr"), read by the book itself and kept until the next check.
/// </summary>
public class SigmatekAddressBookFolder : AddressBookFolder
{
    private readonly Dictionary<string, ioczk> books = new Dictionary<string, ioczk>(StringComparer.OrdinalIgnoreCase);
    private bool checkedOnce;

    public bool iooc(bool force)
    {
        if (checkedOnce && !force)
            return false;
        checkedOnce = true;
        Download();
        books.Clear();
        return true;
    }

    public ioczk ioma(string connectionName)
    {
        connectionName = connectionName ?? "";
        ioczk book;
        if (!books.TryGetValue(connectionName, out book))
            books[connectionName] = book = new ioczk(0, Path.Combine(iocg, connectionName + ".adr"));
        book.ioca();
        return book;
    }

    protected override void OnCleared()
    {
        books.Clear();
    }

    /// <summary>Brings the local copies up to date with the server's; the base only makes the folder.</summary>
    protected virtual void Download()
    {
        if (!string.IsNullOrEmpty(iocd))
            Directory.CreateDirectory(iocd);
    }
}
