/*
 * Keeps a local folder of .adr address books mirrored from the server folder "%serverpath%M1",
 * behind a lazily created single instance. iokq drives the work: SyncFromServer compares the
 * server's file list with the Addressbooks.idx index in the cache by name and last write time. On
 * any mismatch, the cache is cleared and the iomb dialog downloads the files, and the index is
 * rewritten only when the dialog returns OK. Then base.iokq(true) loads, and on success every
 * iomalw control in iomjp.ape.iomt gets iome.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using qualelia;
using qualelia.Logging;
using qualelia.Utility;

internal class M1AddressBookManager : iocajk
{
    protected static M1AddressBookManager instance;
    protected string configuredPath;
    protected string cachePath;

    public static M1AddressBookManager Instance
    {
        get
        {
            // On first access, the instance is also stored in iocajk.ioca, so that static
            // reference and Instance give the same object.
            if (instance == null)
            {
                instance = new M1AddressBookManager();
                iocajk.ioca = instance;
            }
            return instance;
        }
    }
    protected readonly string serverPath = "%serverpath%M1";
    protected static string fileFilter = "*.adr";
    #region Construction

    protected M1AddressBookManager()
        : base()
    {
        // LoadPath runs before cachePath is set, and through the AddressBookPath setter it writes
        // only configuredPath.
        LoadPath();
        cachePath = ClientPath.GetAbsolutePath("M1");
        // A failure to create the folder is swallowed here; ClearCache later retries the creation
        // and logs its own errors.
        try
        {
            if (!Directory.Exists(cachePath))
                Directory.CreateDirectory(cachePath);
        }
        catch (Exception)
        {
        }
        iocb = cachePath;
    }
    #endregion Construction

    public string AddressBookPath { get { return cachePath; } set { configuredPath = value; } }

    /// <summary>The folder of the local copies (AddressBookPath) under the name the M1 pages read.</summary>
    public string ioma => AddressBookPath;

    public void SavePath()
    {
        Profiler.WriteProfileString("M1Config", "M1AddressBookPath", AddressBookPath);
    }

    public void LoadPath()
    {
        AddressBookPath = Profiler.ReadProfileString("M1Config", "M1AddressBookPath", "");
    }

    public void Invalidate()
    {
        // Clearing iocc makes the next iokq(false) sync and load again instead of returning early.
        iocc = false;
    }

    public override bool iokq(bool force)
    {
        // Once iocc is set, a call without force skips the sync and returns false.
        if (iocc && !force)
            return false;

        // The sync result is not checked; base.iokq is called with true whether a download ran,
        // was cancelled or was not needed.
        SyncFromServer(serverPath);
        bool loaded = base.iokq(true);
        if (loaded)
        {
            // Only values of iomt that are iomalw get iome; any other values are skipped.
            IDictionaryEnumerator enumerator =  (iomjp.ape.iomt.GetEnumerator());
            while (enumerator.MoveNext())
            {
                var control = enumerator.Value as iomalw;
                if (control != null)
                    control.iome();
            }
        }
        return loaded;
    }

    protected bool SyncFromServer(string path)
    {
        // An empty path empties the cache and returns false; serverPath, as passed by iokq, is
        // never empty.
        if (path == "")
        {
            ClearCache();
            return false;
        }

        object server = iomjp.ape.ioma;
        var manager = server as IPdaServerManager2;
        // Without a server manager or file handler, the cache is left untouched and false is
        // returned.
        if (manager == null) return false;
        
        IPdaServerFiles fileHandler = manager.GetServerSideFileHandler();
        if (fileHandler == null)
            return false;
        ServerFileInfo[] serverFiles = fileHandler.GetFilesInfo(path,fileFilter);
        
        // If the server lists no matching files, the local copies are deleted so that stale books
        // do not remain.
        if (serverFiles == null || serverFiles.Length == 0)
        {
            ClearCache();
            return false;
        }

        bool upToDate = true;

        try
        {
            ServerFileInfo[] cachedFiles = ReadCacheIndex();
            // The cache counts as current only if the counts match and each server file has a
            // cached entry with the same LocalFileName and LastWriteTimeUtc. Example: server
            // a.adr, b.adr against cache a.adr, c.adr; b.adr is not found, so the download runs.
            if (cachedFiles.Length == serverFiles.Length)
            {
                for (int i = 0; i < serverFiles.Length; i++)
                {
                    string fileName = serverFiles[i].LocalFileName;
                    bool found = false;
                    for (int j = 0; j < cachedFiles.Length; j++)
                    {
                        if (cachedFiles[j].LocalFileName == fileName)
                        {
                            // A timestamp mismatch breaks out with found still false, which marks
                            // the cache stale.
                            if (cachedFiles[j].LastWriteTimeUtc != serverFiles[i].LastWriteTimeUtc)
                                break;
                            found = true;
                            break;
                        }
                    }
                    if (found == false)
                    {
                        upToDate = false;
                        break;
                    }
                }
            }
            else
                upToDate = false;
        }
        catch (Exception ex)
        {
            // An error while comparing shows a message box through iokr(true) and forces a
            // download.
            iokr(true, ex.Message);
            upToDate = false;
        }
        if (!upToDate)
            DownloadAddressBooks(fileHandler, serverFiles);

        // Returns true only when no download was needed; after a download it returns false even if
        // the download succeeded.
        return upToDate;
    }

    protected void ClearCache()
    {
        try
        {
            // Deleting and then recreating empties the folder; each step logs its failure and
            // carries on.
            Directory.Delete(cachePath,true);
        }
        catch (Exception ex)
        {
            qualeliaLogger.Log(Level.Exception, string.Format("Error deleting cached addressbooks in {0} : {1}", cachePath, ex.Message));
        }
        try
        {
            Directory.CreateDirectory(cachePath);
        }
        catch (Exception ex)
        {
            qualeliaLogger.Log(Level.Exception, string.Format("Error creating addressbooks cache path at {0} : {1}", cachePath, ex.Message));
        }
    }

    protected ServerFileInfo[] ReadCacheIndex()
    {
        ServerFileInfo[] files;
        string indexPath = Path.Combine(cachePath,"Addressbooks.idx");
        try
        {
            using (FileStream stream = File.Open(indexPath,FileMode.Open,FileAccess.Read,FileShare.Read))
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(ServerFileInfo[]));
                files = (ServerFileInfo[])serializer.ReadObject(stream);
                // The index is accepted only if the folder holds exactly as many .adr files as it
                // lists and each listed name is present. Otherwise an empty array comes back,
                // which never matches the non-empty server list in SyncFromServer.
                string[] localFiles = Directory.GetFiles(cachePath, fileFilter);
                if (localFiles.Length != files.Length)
                    return new ServerFileInfo[0];
                for (int i = 0; i < localFiles.Length; i++)
                    localFiles[i] = Path.GetFileName(localFiles[i]);
                for (int j = 0; j < files.Length; j++)
                {
                    bool found = false;
                    // Names are compared with ==, which is ordinal and case-sensitive.
                    string fileName = Path.GetFileName(files[j].LocalFileName);
                    for (int k = 0; k < localFiles.Length; k++)
                        if (fileName == localFiles[k])
                        {
                            found = true;
                            break;
                        }
                    if (found == false)
                        return new ServerFileInfo[0];
                }
            }
        }
        catch (Exception)
        {
            // A missing or unreadable index gives an empty array instead of an exception.
            files = new ServerFileInfo[0];
        }
        return files;
    }

    protected void WriteCacheIndex(ServerFileInfo[] files)
    {
        string indexPath = Path.Combine(cachePath,"Addressbooks.idx");
        try
        {
            // File.Create replaces any existing index; a failed write is ignored, and without a
            // readable index the next sync downloads again.
            using (FileStream stream = File.Create(indexPath))
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(ServerFileInfo[]));
                serializer.WriteObject(stream,files);
            }
        }
        catch (Exception)
        {
        }
    }

    protected void DownloadAddressBooks(IPdaServerFiles fileHandler, ServerFileInfo[] files)
    {
        // The cache is emptied before the iomb dialog receives the file list, the cache folder and
        // the handler.
        ClearCache();
        //dialog
        using (iomb dialog = new iomb(files,cachePath,fileHandler))
        {
            // Any result other than OK empties the cache again, so partial downloads are not kept
            // and no index is written.
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                ClearCache();
                return;
            }
            //ok
            WriteCacheIndex(files);
        }
    }

    public override void iokr(bool showMessage, string message)
    {
        base.iokr(showMessage, message);
        // When showMessage is true, the message is also shown in an error box owned by iomjp.ape.
        if(showMessage)
            MessageBox.Show(iomjp.ape,message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
    }
}
