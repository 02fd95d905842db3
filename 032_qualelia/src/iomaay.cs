using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.Logging;

/// <summary>
/// The PVI address books: the client's PVI folder holds the copies of the server's books
/// (%serverpath%PVI, *.adr), which ionu fetches (once, unless forced: after a connection test or a
/// symbol update the server may have written them anew); ioca(name) is the book of that name there
/// (CPVIConfig.AddressbookName, without ".adr"), one object per name, which reads its file again when
/// it changed.
/// </summary>
internal class iomaay : AdrFileManager
{
    static iomaay instance;
    readonly Dictionary<string, iocawy> books = new Dictionary<string, iocawy>();

    iomaay()
    {
        m_clientdir = qualelia.Utility.ClientPath.GetAbsolutePath("PVI");
    }

    public static iomaay ioma
    {
        get
        {
            if (instance == null)
                s_instance = instance = new iomaay();
            return instance;
        }
    }

    public iocawy ioca(string name)
    {
        if (string.IsNullOrEmpty(name))
            return null;
        iocawy book;
        lock (books)
        {
            if (!books.TryGetValue(name, out book))
                books[name] = book = new iocawy(Path.Combine(m_clientdir, name + ".adr"));
        }
        return book;
    }

    /// <summary>Fetches the server's books (once, unless forced); after a fetch the open PVI symbol browsers show their book anew.</summary>
    public bool ionu(bool force)
    {
        if (!DownloadFiles(force))
            return false;
        foreach (PVISymbolBrowser browser in new List<Form>(Application.OpenForms.Cast<Form>()).OfType<PVISymbolBrowser>())
            browser.RefreshSymbols();
        return true;
    }

    protected override void DoDownloadFiles()
    {
        base.DoDownloadFiles();
        try
        {
            IPdaServerFiles files = (PortCommunication.PEServer.pda_server as IPdaServerManager2)?.GetServerSideFileHandler();
            if (files == null)
                return;
            ServerFileInfo[] filesInfo = files.GetFilesInfo("%serverpath%PVI", "*.adr");
            // The local copies are replaced as a whole, so a book deleted on the server goes here too.
            CleanupLocalFiles();
            if (filesInfo == null || filesInfo.Length == 0)
                return;
            using (AdrFileDownloadProgress dlg = new AdrFileDownloadProgress(filesInfo, m_clientdir, files))
            {
                if (dlg.ShowDialog() != DialogResult.OK)
                    CleanupLocalFiles();
            }
        }
        catch (System.Exception exp)
        {
            qualeliaLogger.DebugFormat("Error when trying to retrieve PVI addressbooks: {0}", exp);
        }
    }
}
