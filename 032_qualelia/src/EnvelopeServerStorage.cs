using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.Logging;
using qualelia.Utility;
using cytaRio.Shared.Inspectra;

/// <summary>
/// Moves envelope files per module between a local temp folder and the server, in subfolders named
/// by module number under either the cycle or the normal envelope root.
/// </summary>
internal partial class EnvelopeServerStorage
{
    private qualelia.IPdaServerManager2 server;

    /// <summary>
    /// The "%serverpath%" prefix is kept as text here and passed as is to the server file handler.
    /// </summary>
    private static readonly string serverEnvelopesDir = "%serverpath%Envelopes";
    private static readonly string serverCycleEnvelopesDir = "%serverpath%EnvelopesCycle";
    private static readonly string localEnvelopesDir;
    private static readonly string localCycleEnvelopesDir;
    private EnvelopeSource envSource;


    internal EnvelopeServerStorage(EnvelopeSource envSource)
    {
        this.envSource = envSource;
        this.server = iomjp.Instance.ServerManager as IPdaServerManager2;
    }

    /// <summary>
    /// Local roots are fixed once per process under the user's local application data folder.
    /// </summary>
    static EnvelopeServerStorage()
    {
        string appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        localEnvelopesDir = Path.Combine(appData, @"qualelia\cytaRio\temp\Envelopes");
        localCycleEnvelopesDir = Path.Combine(appData, @"qualelia\cytaRio\temp\EnvelopesCycle");
    }


    private string ServerDir
    {
        get
        {
            if (envSource == EnvelopeSource.Cycle)
            {
                return serverCycleEnvelopesDir;
            }
            return serverEnvelopesDir;
        }
    }

    private string LocalDir
    {
        get
        {
            if (envSource == EnvelopeSource.Cycle)
            {
                return localCycleEnvelopesDir;
            }
            return localEnvelopesDir;
        }
    }

    public EnvelopeSource Source
    {
        get { return envSource; }
    }

    private string GetServerModuleDir(int i)
    {
        // The server side path
        return this.ServerDir + @"\" + i.ToString();
    }

    private string GetLocalModuleDir(int i)
    {
        // The local path
        return LocalDir + @"\" + i.ToString();
    }


    /// <summary>
    /// Retrieve all envelopes from the server
    /// </summary>
    /// <returns>
    /// a Dictionary with per module its list of envelopes
    /// if an error occured, null is returned
    /// </returns>
    public Dictionary<int, List<InspectraEnvelopeHolder>> LoadEnvelopes()
    {
        // Created before the try so an exception part way through still returns the modules read
        // so far, not null.
        Dictionary<int, List<InspectraEnvelopeHolder>> result = new Dictionary<int, List<InspectraEnvelopeHolder>>();

        try
        {
            // Only null returns below mean the server manager or file handler was unavailable;
            // other failures are logged and a partial result is returned.
            IPdaServerManager2 manager2 = iomjp.Instance.ServerManager as IPdaServerManager2;
            if (manager2 == null)
            {
                return null;
            }

            IPdaServerFiles2 fileHandler = manager2.GetServerSideFileHandler() as IPdaServerFiles2;
            if (fileHandler == null)
            {
                return null;
            }

            Dictionary<int, List<ServerFileInfo>> serverFiles = new Dictionary<int, List<ServerFileInfo>>();

            using (var waitCursor = new WaitCursor())
            {

                // Get the module folders from the server
                FileSystemEntry[] entries = fileHandler.Browse(ServerDir, false);

                // Get the .txt files per module folder from the server
                if (entries != null)
                {
                    // Only folders whose name parses as an integer count as modules; any other
                    // entry is skipped.
                    foreach (FileSystemEntry entry in entries)
                    {
                        int module = -1;
                        if (int.TryParse(entry.Name, out module))
                        {
                            // Step 1: Get all the server side txt-files
                            ServerFileInfo[] envs = fileHandler.GetFilesInfo(GetServerModuleDir(module), "*.txt");
                            if (envs == null)
                            {
                                continue;
                            }

                            // The dialog is shown once per module and is modal, so downloads run
                            // module by module before any local file is parsed.
                            using (DownloadQuestionForm form = new DownloadQuestionForm(envs, GetLocalModuleDir(module), fileHandler))
                            {
                                form.ShowDialog();
                            }

                            // Remembers the server file list so step 2 reads exactly the files
                            // that were offered for download.
                            serverFiles[module] = new List<ServerFileInfo>(envs);
                        }
                    }
                }

                // Step 2: Read the local copies of the files
                foreach (var item in serverFiles)
                {
                    int module = item.Key;

                    List<InspectraEnvelopeHolder> insentries = new List<InspectraEnvelopeHolder>();
                    // The local path is built from the server name only, so a file the dialog did
                    // not download gets parsed from whatever is left in the temp folder.
                    foreach (var srvFile in item.Value)
                    {
                        // local file name: same as server side name.
                        string localFileName = GetLocalModuleDir(module) + @"\" + Path.GetFileName(srvFile.LocalFileName);

                        // The holder is added even if parsing the local file fails inside
                        // ParseEnvelopeFile without throwing.
                        InspectraEnvelopeHolder insEnvHolder = new InspectraEnvelopeHolder(module, envSource);
                        insEnvHolder.ParseEnvelopeFile(localFileName);
                        insentries.Add(insEnvHolder);
                    }

                    // assign the result
                    result[module] = insentries;
                }
            }
        }
        catch (Exception ex)
        {
            qualeliaLogger.Log("Error loading envelopes from server: ", ex);
        }

        return result;
    }


    /// <summary>
    /// Save a list of envelopes to the server.
    /// </summary>
    /// <param name="envelopes">
    /// The envelopes to save, organised per module.
    /// </param>
    /// <returns>
    /// true if successful. false if an error occured.
    /// </returns>
    public bool SaveEnvelopes(IEnumerable<KeyValuePair<int, List<InspectraEnvelopeHolder>>> envelopes)
    {
        try
        {
            IPdaServerManager2 manager2 = iomjp.Instance.ServerManager as IPdaServerManager2;
            if (manager2 == null)
            {
                return false;
            }

            IPdaServerFiles2 fileHandler = manager2.GetServerSideFileHandler() as IPdaServerFiles2;
            if (fileHandler == null)
            {
                return false;
            }


            // Each module is written and uploaded in turn; an exception or a cancelled or failed upload
            // stops the loop, leaving earlier modules already replaced on the server.
            foreach (var item in envelopes)
            {
                int module = item.Key;

                // Zuallererst: Empty PC Folder
                List<string> localFileNames = new List<string>();
                string localModuleFolder = GetLocalModuleDir(module);
                // Clearing the local folder first keeps stale envelopes from an earlier save out
                // of this upload.
                try
                {
                    if (Directory.Exists(localModuleFolder))
                    {
                        DirectoryInfo dirInfo = new DirectoryInfo(localModuleFolder);
                        foreach (FileInfo file in dirInfo.GetFiles())
                        {
                            file.Delete();
                        }
                    }
                    else
                    {
                        Directory.CreateDirectory(localModuleFolder);
                    }
                }
                catch (Exception)
                {
                    // don't throw, the folder could be empty. just go merrily on and try to write the files there anyway
                }

                foreach (var holder in item.Value)
                {
                    // The file name comes from condition number and profile hash, so two holders
                    // with the same pair overwrite one local file.
                    string localFileName = CPathCleaner.CleanFile(InspectraEnvelopeHolder.GetFileName(holder.Envelope.ConditionNumber, holder.Envelope.ProfileHash));
                    localFileName = localModuleFolder + @"\" + localFileName;

                    // WriteLine adds a trailing line break after the generated content.
                    string strContent = holder.CreateEnvelopeFile();
                    using (StreamWriter sw = File.CreateText(localFileName))
                    {
                        sw.WriteLine(strContent);
                    }

                    localFileNames.Add(localFileName);
                }

                // Upload them; the remote .txt files of the module that the upload did not write are
                // deleted only after all were copied, so a cancelled or failed upload keeps them.
                string remoteModuleFolder = GetServerModuleDir(module);

                using (var form = new UploadQuestionForm(localFileNames.ToArray(), remoteModuleFolder, fileHandler))
                {
                    if (form.ShowDialog() != DialogResult.OK)
                    {
                        return false;
                    }
                }

                DeleteAllRemoteFilesForModule(module, localFileNames);
            }
        }
        catch (Exception ex)
        {
            qualeliaLogger.Log("Error loading envelopes from server: ", ex);
            return false;
        }

        return true;
    }


    /// <summary>
    /// Silently does nothing when the server manager or file handler is unavailable.
    /// </summary>
    private void DeleteAllRemoteFilesForModule(int module, List<string> keep = null)
    {
        IPdaServerManager2 manager2 = iomjp.Instance.ServerManager as IPdaServerManager2;
        if (manager2 == null)
        {
            return;
        }

        IPdaServerFiles2 fileHandler = manager2.GetServerSideFileHandler() as IPdaServerFiles2;

        if (fileHandler == null)
        {
            return;
        }

        ServerFileInfo[] files = fileHandler.GetFilesInfo(GetServerModuleDir(module), "*.txt");

        // Only .txt files in the module folder are removed, except those named as a file in keep;
        // other files and the folder remain.
        if (files != null)
        {
            fileHandler.DeleteFiles(files.Where(f => keep == null || !keep.Exists(k => Path.GetFileName(k) == Path.GetFileName(f.LocalFileName))).Select(f => f.LocalFileName).ToArray());
        }

    }

    /// <summary>
    /// Stops at the first module whose deletion throws; later modules keep their files.
    /// </summary>
    public void DeleteEnvelopes(HashSet<int> affectedModules)
    {
        try
        {
            foreach (int module in affectedModules)
            {
                DeleteAllRemoteFilesForModule(module);
            }
        }
        catch (Exception ex)
        {
            qualeliaLogger.Log("", ex);
        }
    }

}
