/*
 * Serves as the lazily created single instance of an iocbev subclass that keeps TC-net
 * address-book files (*.adr) in step with the server. The constructor points iocd at the client's
 * TC-net folder. iooy lists the server's .adr files, compares them with the local ones in
 * NeedsUpdate, and on a difference opens the iomb dialog to download them. ioox, when the base
 * reports a state change, calls iook on every iomabs connection held in iomjp.ape.iomt.
 */
using System;

internal class iomabl : iocbev
{
    protected static iomabl _singleton;
    /// <summary>
    /// Gets the singleton instance of the system.
    /// </summary>
    public static iomabl ioma
    {
        get
        {
            // The first access creates the instance and also stores it in iocbev.ioca, so
            // base-class code reaches the same object.
            if (iomabl._singleton == null)
            {
                iomabl._singleton = new iomabl();
                iocbev.ioca = iomabl._singleton;
            }
            return iomabl._singleton;
        }
    }

    protected iomabl()
    {
        this.iocd = qualelia.Utility.ClientPath.GetAbsolutePath("TC-net");
    }

    /// <summary>
    /// Retrieves the list of available ADR files from the server.
    /// </summary>
    protected override void iooy()
    {
        try
        {
            base.iooy();
            qualelia.IPdaServerManager2 pda = (iomjp.ape.ioma as qualelia.IPdaServerManager2);
            if (pda == null)
                return;

            qualelia.IPdaServerFiles serverfiles = pda.GetServerSideFileHandler();
            if (serverfiles == null)
                return;

            qualelia.ServerFileInfo[] info = serverfiles.GetFilesInfo(@"%serverpath%TC-net", "*.adr");
            // An empty or missing server list calls ioca() and skips the download.
            if (info == null || info.Length == 0)
                this.ioca();
            else
            {
                if (this.NeedsUpdate(info))
                {
                    this.DownloadAddressBooks(serverfiles, info);
                }
            }
        }
        catch (Exception ea)
        {
            // Any exception is only logged at debug level and is not rethrown.
            qualelia.Logging.qualeliaLogger.DebugFormat("Error when trying to retrieve TC-net addressbooks: {0}", ea);
        }
    }

    protected void DownloadAddressBooks(qualelia.IPdaServerFiles serverfiles, qualelia.ServerFileInfo[] info)
    {
        // ioca() runs before the dialog opens and runs again when the dialog does not end with OK.
        this.ioca();

        // show overview dialog
        using (iomb cadOverview = new iomb(info, this.iocd, serverfiles))
        {
            if (cadOverview.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                this.ioca();
            }
        }
    }

    protected bool NeedsUpdate(qualelia.ServerFileInfo[] info)
    {
        // The check reads iocg, not the iocd set in the constructor.
        if (!System.IO.Directory.Exists(this.iocg))
            return true; //we dont have the files so we need to load them.

        System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(this.iocg);
        System.IO.FileInfo[] infos = di.GetFiles("*.adr");

        if (infos.Length != info.Length)
            return true;

        // Files are paired by array position, so both lists must come in the same order; any
        // mismatch in write time or size triggers an update.
        for (int i = 0; i < infos.Length; i++)
        {
            if (infos[i].LastWriteTimeUtc != info[i].LastWriteTimeUtc ||
                infos[i].Length != info[i].FileSize)
            {
                return true;
            }
        }

        return false;
    }

    public override bool ioox(bool passive)
    {
        bool stateChanged = base.ioox(passive);

        // Connections are refreshed only when the base call reports a change.
        if (stateChanged)
        {
            System.Collections.IDictionaryEnumerator e = iomjp.ape.iomt.GetEnumerator();
            while (e.MoveNext())
            {
                iomabs ixsConnection = e.Value as iomabs;
                if (ixsConnection != null)
                    ixsConnection.iook();
            }
        }

        return stateChanged;
    }
}
