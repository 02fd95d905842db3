using System;
using System.Collections.Generic;
using System.IO;
using qualelia.IoConfiguration;

/// <summary>
/// The local copies of the Sigmatek connections' address books (*.adr), brought up to date with the server's as the
/// PlusControl address books are (PlusControlAddressBookManager, from its server folder):
/// iooc(force) does it once, or again when forced (after a scan of a connection), and tells whether a check ran;
/// ioma(name) is the address book of a connection (file "name.adr"), read by the book itself and kept until the next check.
/// </summary>
internal class SigmatekAddressBookFolder : IoManagerSigmatek.PlusControl.PlusControlAddressBookManager
{
    private readonly Dictionary<string, ioczk> books = new Dictionary<string, ioczk>(StringComparer.OrdinalIgnoreCase);

    public bool iooc(bool force)
    {
        if (!iojq(force))
            return false;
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
}
