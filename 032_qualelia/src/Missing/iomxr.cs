using System;
using System.IO;
using System.Windows.Forms;
using qualelia;
using qualelia.Logging;
using qualelia.Utility;

/// <summary>
/// The Sigmatek connections' address books of the I/O manager (ioma: the one instance): they are copied from the
/// server's Sigmatek folder (where a scan of a connection leaves its book) when they differ from the local copies.
/// </summary>
internal class iomxr : SigmatekAddressBookFolder
{
    private static iomxr instance;

    public static new iomxr ioma
    {
        get { return instance ?? (instance = new iomxr()); }
    }

    private iomxr()
    {
        iocd = ClientPath.GetAbsolutePath("Sigmatek");
    }

    protected override void Download()
    {
        try
        {
            base.Download();
            IPdaServerFiles files = (iomjp.ape?.ioma as IPdaServerManager2)?.GetServerSideFileHandler();
            if (files == null)
                return;
            ServerFileInfo[] serverFiles = files.GetFilesInfo("%serverpath%Sigmatek", "*.adr");
            // The server has no books: the local ones go too; else they are copied when any differs.
            if (serverFiles == null || serverFiles.Length == 0)
                ioca();
            else if (Changed(serverFiles))
            {
                ioca();
                using (iomb dialog = new iomb(serverFiles, iocd, files))
                    if (dialog.ShowDialog() != DialogResult.OK)
                        ioca();
            }
        }
        catch (Exception ex)
        {
            qualeliaLogger.DebugFormat("Error when trying to retrieve Sigmatek addressbooks: {0}", ex);
        }
    }

    private bool Changed(ServerFileInfo[] serverFiles)
    {
        if (!Directory.Exists(iocg))
            return true;
        FileInfo[] local = new DirectoryInfo(iocg).GetFiles("*.adr");
        if (local.Length != serverFiles.Length)
            return true;
        for (int i = 0; i < local.Length; i++)
            if (local[i].LastWriteTimeUtc != serverFiles[i].LastWriteTimeUtc || local[i].Length != serverFiles[i].FileSize)
                return true;
        return false;
    }
}
