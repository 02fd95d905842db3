/*
 * A single shared instance keeps the local MMC address-book files in step with the server's copy.
 * iokw lists each folder under the server MMC path and fetches its "*.adr" file infos. It then
 * compares them with the files in the matching local folder by count, case-insensitive relative
 * name and UTC write time. On any difference, or on an error, it opens the iomb download dialog
 * with the full server file set. iokt forces the base check once after creation and once after
 * each ForceCheck.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia;
using qualelia.Utility;

internal class iomwn : MmcAddressBookSync
{
    /// <summary>
    /// Lazily creates the instance on first access and registers it in iocakd.iocc at the same
    /// time.
    /// </summary>
    public static iomwn ioma
    {
        get
        {
            if (bfb == null)
            {
                bfb = new iomwn();
                iocakd.iocc = bfb;
            }
            return bfb;
        }
    }

    protected iomwn()
    {
        // The local root is set before base.ioca runs.
        iocd = qualelia.Utility.ClientPath.GetAbsolutePath("MMC");
        base.ioca();
    }

    public override void ForceCheck()
    {
        this.m_forceCheck = true;
    }

    public override bool iokt(bool force)
    {
        // A pending force is consumed here: the flag starts true, and after each use it is cleared
        // until ForceCheck sets it again.
        force |= this.m_forceCheck;
        this.m_forceCheck = false;
        return base.iokt(force);
    }

    protected override bool iokw()
    {
        // Without the server manager or file handler nothing is compared, and false is returned.
        qualelia.IPdaServerManager2 serverManager = iomjp.ape.ioma as qualelia.IPdaServerManager2;
        if (serverManager == null)
        {
            return false;
        }
        qualelia.IPdaServerFiles fileHandler = serverManager.GetServerSideFileHandler();
        if (fileHandler == null)
        {
            return false;
        }
        List<qualelia.ServerFileInfo> serverFiles = new List<qualelia.ServerFileInfo>();
        bool upToDate = true;
        try
        {
            foreach (qualelia.FileSystemEntry entry in fileHandler.Browse(this.iomb, false))
            {
                qualelia.ServerFileInfo[] remoteInfos = fileHandler.GetFilesInfo(this.iomb + "\\" + entry.Name, iomc);
                if (remoteInfos != null && remoteInfos.Length != 0)
                {
                    serverFiles.AddRange(remoteInfos);
                    // After the first mismatch, later folders are still listed to gather the full
                    // file set but are no longer compared.
                    if (upToDate)
                    {
                        qualelia.ServerFileInfo[] localInfos = this.LocalFiles(entry.Name);
                        if (localInfos.Length == remoteInfos.Length)
                        {
                            for (int i = 0; i < remoteInfos.Length; i++)
                            {
                                string relativeName = remoteInfos[i].LocalFileName;
                                // Remote names are cut to the part after "\MMC\":
                                // "C:\srv\MMC\a\x.adr" gives "a\x.adr", the form LocalFiles
                                // produces.
                                int pos = relativeName.ToUpper().IndexOf("\\MMC\\");
                                relativeName = relativeName.Substring(pos + 5);
                                bool found = false;
                                for (int j = 0; j < localInfos.Length; j++)
                                {
                                    if (string.Compare(localInfos[j].LocalFileName, relativeName, true) == 0)
                                    {
                                        // A same-named local file with another write time leaves
                                        // found false, which marks the set out of date.
                                        if (!(localInfos[j].LastWriteTimeUtc == remoteInfos[i].LastWriteTimeUtc))
                                        {
                                            break;
                                        }
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found)
                                {
                                    upToDate = false;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Differing file counts alone mark the folder out of date.
                            upToDate = false;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // The error is shown and a synchronization with whatever was collected follows.
            this.iokv(true, ex.Message);
            upToDate = false;
        }
        // When the server has no files, base.iocb is called and true is returned without the
        // dialog.
        if (serverFiles.Count == 0)
        {
            base.iocb();
            return true;
        }
        if (!upToDate)
        {
            this.Synchronize(fileHandler, serverFiles.ToArray());
        }
        // Returns true when a synchronization was started, false when all files matched.
        return !upToDate;
    }

    /// <summary>
    /// Relative names are made by stripping the local root and one separator. A missing folder or
    /// any IO error yields an empty array, which then mismatches a non-empty remote set by count.
    /// </summary>
    protected qualelia.ServerFileInfo[] LocalFiles(string folderName)
    {
        qualelia.ServerFileInfo[] result;
        try
        {
            string[] files = System.IO.Directory.GetFiles(System.IO.Path.Combine(this.iocd, folderName));
            result = new qualelia.ServerFileInfo[files.Length];
            for (int i = 0; i < files.Length; i++)
            {
                result[i] = new qualelia.ServerFileInfo(files[i].Remove(0, this.iocd.Length + 1), System.IO.File.GetLastWriteTimeUtc(files[i]), 0L);
            }
        }
        catch (Exception)
        {
            result = new qualelia.ServerFileInfo[0];
        }
        return result;
    }

    protected void Synchronize(qualelia.IPdaServerFiles fileHandler, qualelia.ServerFileInfo[] files)
    {
        base.iocb();
        // The server root is the first file's path up to and including "\MMC\"; it goes to the
        // dialog with the local root.
        string serverFolder = files[0].LocalFileName;
        int pos = serverFolder.ToUpper().IndexOf("\\MMC\\");
        serverFolder = serverFolder.Substring(0, pos + 5);
        using (iomb dialog = new iomb(files, serverFolder, this.iocd, fileHandler))
        {
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                base.iocb();
            }
        }
    }

    public override void iokv(bool showError, string message)
    {
        if (showError)
        {
            // Errors appear in a modal box owned by iomjp.ape with a hand icon and an empty
            // caption; calls with showError false show nothing.
            MessageBox.Show(iomjp.ape, message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }

    protected static iomwn bfb;
    /// <summary>
    /// Passed unchanged to Browse and used as the prefix for each folder's file query.
    /// </summary>
    protected readonly string iomb = "%serverpath%MMC";
    protected static string iomc = "*.adr";
    private bool m_forceCheck = true;
}
