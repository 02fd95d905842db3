/*
 * Keeps a local cache folder of address-book files (*.adr) in step with a server folder, and
 * creates or imports address books by uploading files to that folder. The Instance singleton also
 * stores itself in iocbcy.ioca on first access. ioon syncs the cache before calling
 * base.ioon(true), and on success counts the load and calls iook on every iomadd value in
 * iomjp.ape.iomt. SyncWithServer compares the server listing with an index file kept in the cache;
 * on any mismatch it clears the cache, downloads all files through a dialog and rewrites the
 * index. The create and import paths upload files and then reload through ioon(true).
 */
using System;
using System.IO;
using qualelia.IoConfiguration;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using System.Windows.Forms;
using qualelia;
using qualelia.Logging;
using qualelia.Utility;

class SimotionAddressBookManager : iocbcy
{
    /// <summary>
    /// Resolves the cache folder and creates it if needed; a failure here is swallowed, so later
    /// calls must cope with a missing folder, which ReadCacheIndex does by returning an empty
    /// index.
    /// </summary>
    protected SimotionAddressBookManager()
    {
        iocd = ClientPath.GetAbsolutePath("Simotion");
        try
        {
            if (!Directory.Exists(iocd))
                Directory.CreateDirectory(iocd);
        }
        catch (Exception) { }
    }
    protected static SimotionAddressBookManager instance;
    /// <summary>
    /// The constructor is protected, so this getter is the only way to get an instance; the first
    /// call creates it and publishes it to the base class's static field.
    /// </summary>
    public static SimotionAddressBookManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SimotionAddressBookManager();
                iocbcy.ioca = instance;
            }
            return instance;
        }
    }
    
    /// <summary>
    /// Counts the successful loads in ioon, not the attempts.
    /// </summary>
    protected int loadCount;
    public int LoadCount { get { return loadCount; } }
    /// <summary>
    /// The same literal is passed as the upload target in CreateAddressBookFromSti and
    /// UploadAddressBooks, so all three must change together.
    /// </summary>
    protected readonly string serverFolder = "%serverpath%SIMOTION";

    /// <summary>
    /// Without force, a set iocc makes this a no-op that returns false. The sync result is ignored,
    /// and the base load is always forced.
    /// </summary>
    public override bool ioon(bool force)
    {
        if (this.iocc && !force)
            return false;
        this.SyncWithServer(serverFolder);
        bool result = base.ioon(true);
        if (result)
        {
            ++this.loadCount;
            // Values that are not iomadd are skipped.
            IDictionaryEnumerator dictEnum = iomjp.ape.iomt.GetEnumerator();
            while (dictEnum.MoveNext())
            {
                iomadd current = dictEnum.Value as iomadd;
                if (current != null)
                    current.iook();
            }
        }
        return result;
    }

    /// <summary>
    /// Returns true only when the cache already matched the server. False covers a cleared cache,
    /// missing server services (the cache is then left untouched) and a fresh download.
    /// </summary>
    protected bool SyncWithServer(string folder)
    {
        if (folder == "")
        {
            this.ClearCache();
            return false;
        }
        IPdaServerManager2 iPdaServerManager2 = iomjp.ape.ioma as IPdaServerManager2;
        if (iPdaServerManager2 == null)
            return false;
        IPdaServerFiles serverSideFileHandler = iPdaServerManager2.GetServerSideFileHandler();
        if (serverSideFileHandler == null)
            return false;
        ServerFileInfo[] filesInfo = serverSideFileHandler.GetFilesInfo(folder, adrPattern);
        // An empty server listing clears the cache, so no stale address books remain locally.
        if (filesInfo == null || filesInfo.Length == 0)
        {
            this.ClearCache();
            return false;
        }
        bool flag1 = true;
        try
        {
            // The cache matches when both lists have the same count and each server file's
            // LocalFileName is found in the index with an equal LastWriteTimeUtc. Example: server
            // A(t1), B(t2) and index A(t1), B(t3) makes B fail, so flag1 becomes false and
            // everything is downloaded again.
            ServerFileInfo[] serverFileInfoArray1 = ReadCacheIndex();
            if (serverFileInfoArray1.Length == filesInfo.Length)
            {
                for (int index1 = 0; index1 < filesInfo.Length; ++index1)
                {
                    string localFileName = filesInfo[index1].LocalFileName;
                    bool flag2 = false;
                    for (int index2 = 0; index2 < serverFileInfoArray1.Length; ++index2)
                    {
                        if (serverFileInfoArray1[index2].LocalFileName == localFileName)
                        {
                            // A name match with a different timestamp leaves flag2 false, which
                            // marks the whole cache as stale.
                            if (!(serverFileInfoArray1[index2].LastWriteTimeUtc == filesInfo[index1].LastWriteTimeUtc))
                                break;
                            flag2 = true;
                            break;
                        }
                    }
                    if (!flag2)
                    {
                        flag1 = false;
                        break;
                    }
                }
            }
            else
                flag1 = false;
        }
        catch (Exception ex)
        {
            // A failure while comparing is shown to the user and forces a full download.
            MessageBox.Show(ex.Message);
            flag1 = false;
        }
        if (!flag1)
            this.DownloadFiles(serverSideFileHandler, filesInfo);
        return flag1;
    }

    /// <summary>
    /// The cache is deleted and then recreated in separate try blocks, so the recreate step still
    /// runs when the delete fails. Both failures are only logged.
    /// </summary>
    protected void ClearCache()
    {
        try
        {
            Directory.Delete(iocd, true);
        }
        catch (Exception ex)
        {
            qualeliaLogger.Log(Level.Exception, string.Format("Error deleting cached addressbooks in {0} : {1}", (object) iocd, (object) ex.Message));
        }
        try
        {
            Directory.CreateDirectory(iocd);
        }
        catch (Exception ex)
        {
            qualeliaLogger.Log(Level.Exception, string.Format("Error creating addressbooks cache path at {0} : {1}", (object) iocd, (object) ex.Message));
        }
    }

    /// <summary>
    /// Returns an empty array on any read or parse error, or when the index disagrees with the
    /// *.adr files on disk. SyncWithServer has already returned when the server has no files, so an
    /// empty index always counts as a mismatch.
    /// </summary>
    protected ServerFileInfo[] ReadCacheIndex()
    {
        ServerFileInfo[] serverFileInfoArray;
        string path = Path.Combine(iocd, "Addressbooks.idx");
        try
        {
            using (FileStream fileStream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(ServerFileInfo[]));
                serverFileInfoArray = (ServerFileInfo[])serializer.ReadObject((Stream)fileStream);
                string[] files = Directory.GetFiles(iocd, adrPattern);
                // Example: three .adr files on disk with an index of two entries gives an empty
                // result.
                if (files.Length != serverFileInfoArray.Length)
                    return new ServerFileInfo[0];
                for (int index = 0; index < files.Length; ++index)
                    files[index] = Path.GetFileName(files[index]);
                for (int index1 = 0; index1 < serverFileInfoArray.Length; ++index1)
                {
                    bool flag = false;
                    // Directory.GetFiles returns full paths, which the loop above trims to names,
                    // so the index entries are compared by file name only.
                    string fileName = Path.GetFileName(serverFileInfoArray[index1].LocalFileName);
                    for (int index2 = 0; index2 < files.Length; ++index2)
                    {
                        if (fileName == files[index2])
                        {
                            flag = true;
                            break;
                        }
                    }
                    if (!flag)
                        return new ServerFileInfo[0];
                }
            }
        }
        catch (Exception)
        {
            serverFileInfoArray = new ServerFileInfo[0];
        }
        return serverFileInfoArray;
    }

    /// <summary>
    /// Write errors are swallowed. A missing index makes the next sync download everything again.
    /// </summary>
    protected void WriteCacheIndex(ServerFileInfo[] files)
    {
        string path = Path.Combine(iocd, "Addressbooks.idx");
        try
        {
            using (FileStream fileStream = File.Create(path))
                new DataContractSerializer(typeof(ServerFileInfo[])).WriteObject((Stream)fileStream, (object)files);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// The cache is cleared before the download so no old files remain. If the dialog is not OK,
    /// the cache is cleared again and no index is written, so the next sync retries.
    /// </summary>
    protected void DownloadFiles(IPdaServerFiles fileHandler, ServerFileInfo[] files)
    {
        this.ClearCache();
        using (iomb dlg = new iomb(files, this.iocd, fileHandler))
        {
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                this.ClearCache();
                return;
            }
        }
        this.WriteCacheIndex(files);
    }

    public string CreateAddressBook()
    {
        return this.CreateAddressBook("", "");
    }

    /// <summary>
    /// Shows the form prefilled with the given values. Returns null on cancel, or when the name
    /// already exists in ioce and the user answers No to overwriting.
    /// </summary>
    public string CreateAddressBook(string stiFile, string adbName)
    {
        using (SimotionCreateAdbForm createForm = new SimotionCreateAdbForm())
        {
            createForm.StiFile = stiFile;
            createForm.AdbName = adbName;
            if (DialogResult.OK != createForm.ShowDialog())
                return (string) null;
            stiFile = createForm.StiFile;
            adbName = createForm.AdbName;
        }
        if (ioce.ContainsKey(adbName) && DialogResult.No == MessageBox.Show(iomf.ioma("CreateSimotionAdbAlreadyExists"), iomf.ioma("CreateSimotionAddressBookCaption"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
            return (string) null;
        return this.CreateAddressBookFromSti(stiFile, adbName);
    }

    /// <summary>
    /// Uploads the STI file to the server folder, then runs CreateSimotionAdb through the diagnose
    /// provider. On success it calls ioca with the returned name, reloads and returns that name.
    /// Every failure path, including an empty stiFile, returns null.
    /// </summary>
    public string CreateAddressBookFromSti(string stiFile, string adbName)
    {
        if (!string.IsNullOrEmpty(stiFile))
        {
            try
            {
                IPdaServerManager2 iPdaServerManager2 = iomjp.ape.ioma as IPdaServerManager2;
                if (iPdaServerManager2 == null)
                    return (string) null;
                IPdaServerFiles serverSideFileHandler = iPdaServerManager2.GetServerSideFileHandler();
                if (serverSideFileHandler == null)
                    return (string) null;
                using (iomc uploadDialog = new iomc(new string[1]
                {
          stiFile
                }, "%serverpath%SIMOTION", serverSideFileHandler))
                {
                    if (uploadDialog.ShowDialog() != DialogResult.OK)
                    {
                        MessageBox.Show("Error uploading STI file to server");
                        return (string) null;
                    }
                }
                IDiagnoseProvider3 diagnoseProvider3 = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
                if (diagnoseProvider3 == null)
                    return (string) null;
                CSimotionCreateAdbArgs data = new CSimotionCreateAdbArgs(stiFile, adbName);
                CSimotionCreateAdbResult result1 = diagnoseProvider3.DoCommandEx(DiagCommandType.CreateSimotionAdb, (object) data) as CSimotionCreateAdbResult;
                if (result1 == null || !result1.Success)
                {
                    string str;
                    // Falls back to the localized unknown text when the result carries no message.
                    if (result1 != null && !string.IsNullOrEmpty(result1.ErrorMsg))
                        str = result1.ErrorMsg;
                    else
                        str = iomf.ioma("strUnknown");
                    MessageBox.Show(iomf.ioma("CreateSimotionAddressBookFailed", str), iomf.ioma("CreateSimotionAddressBookCaption"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    this.ioca(result1.AdbName);
                    this.ioon(true);
                    return result1.AdbName;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(iomf.ioma("CreateSimotionAddressBookFailed", ex.Message), iomf.ioma("CreateSimotionAddressBookCaption"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        return (string) null;
    }

    /// <summary>
    /// Used both for the server listing and for checking the local cache against its index.
    /// </summary>
    protected static string adrPattern = "*.adr";

    /// <summary>
    /// Clears the cache before uploading so the reload that follows fetches fresh copies; the
    /// dialog result is not checked.
    /// </summary>
    protected void UploadFiles(IPdaServerFiles fileHandler, string[] files, string targetFolder)
    {
        this.ClearCache();
        using (iomc uploadDialog = new iomc(files, targetFolder, fileHandler))
            uploadDialog.ShowDialog();
    }

    /// <summary>
    /// If no file exists at ioch, the values only prefill the create form, and the method returns
    /// true whatever the user does there. Otherwise the import folder is emptied, the address book
    /// is created from the STI file and the folder's .adr files are uploaded.
    /// </summary>
    public bool CreateAddressBook(iocbcz request)
    {
        try
        {
            if (!File.Exists(request.ioch))
            {
                this.CreateAddressBook(request.ioch, request.ioca);
                return true;
            }
            string path = this.PrepareImportDirectory();
            if (path == null)
                return false;
            if (this.CreateAddressBookFromSti(request.ioch, request.ioca) == null)
                return false;
            this.UploadAddressBooks(path);
            return true;
        }
        catch (Exception ex)
        {
            MessageBox.Show((IWin32Window)iomjp.ape, ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        return false;
    }

    /// <summary>
    /// Lets the user pick several files. Zip archives are extracted into the import folder and .adr
    /// files are copied there; any other extension is skipped. Extensions are compared exactly, so
    /// ".ZIP" is not matched.
    /// </summary>
    public void ImportAddressBooks()
    {
        OpenFileDialog openFileDialog = new OpenFileDialog();
        openFileDialog.DefaultExt = "zip";
        openFileDialog.Multiselect = true;
        openFileDialog.Filter = iomf.ioma("AddressbookFilesFilter");
        if (openFileDialog.ShowDialog((IWin32Window)iomjp.ape) != DialogResult.OK)
            return;
        string path = this.PrepareImportDirectory();
        if (path == null)
            return;
        try
        {
            foreach (string fileName1 in openFileDialog.FileNames)
            {
                string extension = Path.GetExtension(fileName1);
                if (extension == ".zip")
                {
                    using (ZipInputStream zipInputStream = new ZipInputStream((Stream)File.OpenRead(fileName1)))
                    {
                        ZipEntry nextEntry;
                        while ((nextEntry = zipInputStream.GetNextEntry()) != null)
                        {
                            // Entries are flattened to their file names; an empty name marks a
                            // directory entry, which is skipped.
                            string fileName2 = Path.GetFileName(nextEntry.Name);
                            if (fileName2.Length != 0)
                            {
                                using (FileStream fileStream = File.Create(Path.Combine(path, fileName2)))
                                {
                                    // Copies in 2048-byte chunks until Read returns 0 at the end
                                    // of the entry.
                                    byte[] buffer = new byte[2048];
                                    int count = zipInputStream.Read(buffer, 0, buffer.Length);
                                    while (count > 0)
                                    {
                                        fileStream.Write(buffer, 0, count);
                                        count = zipInputStream.Read(buffer, 0, buffer.Length);
                                    }
                                }
                            }
                        }
                    }
                }
                else if (extension == ".adr")
                {
                    string str = Path.Combine(path, Path.GetFileName(fileName1));
                    // Avoids copying a file onto itself when the user picked it from the import
                    // folder.
                    if (!(str == fileName1))
                        File.Copy(fileName1, str, true);
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show((IWin32Window)iomjp.ape, ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return;
        }
        // The upload runs only after every file was extracted without an error.
        this.UploadAddressBooks(path);
    }

    /// <summary>
    /// Makes sure the import folder exists and removes its old .adr files, so only the files of
    /// this round get uploaded. Delete failures are ignored; null is returned only when the folder
    /// cannot be created.
    /// </summary>
    protected string PrepareImportDirectory()
    {
        string absolutePath = ClientPath.GetAbsolutePath("SIMOTIONADB\\");
        try
        {
            if (!Directory.Exists(absolutePath))
                Directory.CreateDirectory(absolutePath);
        }
        catch (Exception ex)
        {
            MessageBox.Show("Error creating temporary directory " + absolutePath + "\r\n" + ex.Message);
            return (string) null;
        }
        try
        {
            foreach (string file in Directory.GetFiles(absolutePath, "*.adr"))
                File.Delete(file);
        }
        catch (Exception)
        {
        }
        return absolutePath;
    }

    /// <summary>
    /// Uploads every .adr file in path, then sends an AddressBookInfo command. Missing server or
    /// diagnose services return before the reload; with no files, the upload is skipped but the
    /// reload still runs.
    /// </summary>
    protected void UploadAddressBooks(string path)
    {
        List<string> stringList = new List<string>();
        stringList.AddRange((IEnumerable<string>) Directory.GetFiles(path, "*.adr"));
        string[] array = stringList.ToArray();
        if (array.Length != 0)
        {
            IPdaServerManager2 iPdaServerManager2 = iomjp.ape.ioma as IPdaServerManager2;
            if (iPdaServerManager2 == null)
                return;
            IPdaServerFiles serverSideFileHandler = iPdaServerManager2.GetServerSideFileHandler();
            if (serverSideFileHandler == null)
                return;
            this.UploadFiles(serverSideFileHandler, array, "%serverpath%SIMOTION");
            IDiagnoseProvider2 diagnoseProvider2 = iomjp.ape.iomhb(false) as IDiagnoseProvider2;
            if (diagnoseProvider2 == null)
                return;
            diagnoseProvider2.DoCommand(DiagCommandType.AddressBookInfo, (object) new AddressbookArgs((int) iocbbk.ioca(PcInterfaceType.Simotion, 0)));
        }
        // Clears iocc before the forced reload.
        this.iocc = false;
        this.ioon(true);
    }
}
