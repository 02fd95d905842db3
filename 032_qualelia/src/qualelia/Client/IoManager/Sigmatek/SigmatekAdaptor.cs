/*
 * A singleton adaptor that keeps a local folder of Sigmatek .txt address books in step with the
 * server's Sigmatek folder and lets the user add new ones. After the base address-book check,
 * OnAddressbookChecked lists the server files and compares them with the local copies. If they
 * differ, it opens a selection dialog to fetch them. CreateNewAddressbook copies a chosen text
 * file into the local folder, tags it with its source, uploads it and refreshes the list. After
 * each successful list update, every SigmatekModuleControl among the client's interface controls
 * reloads its address book.
 */
using System;
using System.Windows.Forms;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using qualelia.Client.VersTree;
using qualelia.IoConfiguration;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using qualelia.Data;
using qualelia.Client.IoManager.Gui;
using Version = qualelia.Utility.Version;

namespace qualelia.Client.IoManager.Sigmatek
{
    class SigmatekAdaptor : IoAdaptor
    {

        protected static SigmatekAdaptor sigAdaptor = null;

        /// <summary>
        /// Created on first access; the getter also assigns the instance to adaptor, making it the
        /// active adaptor from then on.
        /// </summary>
        public static SigmatekAdaptor SigAdaptor
        {
            get
            {
                if (sigAdaptor == null)
                {
                    sigAdaptor = new SigmatekAdaptor();
                    adaptor = sigAdaptor;
                }
                return sigAdaptor;
            }
        }

        protected SigmatekAdaptor()
        {
            // Local address books live in the "Sigmatek" folder under the client path.
            adbFolder = qualelia.Utility.ClientPath.GetAbsolutePath("Sigmatek");
        }

        /// <summary>
        /// A missing server manager or file handler ends the check quietly. With no server files,
        /// only the local list is refreshed. Any exception is only logged at debug level.
        /// </summary>
        protected override void OnAddressbookChecked()
        {
            try
            {
                base.OnAddressbookChecked();

                IPdaServerManager2 prov = IoManagerClient.Instance.ServerManager as IPdaServerManager2;
                if (prov == null)
                    return;
                IPdaServerFiles fileHandler = prov.GetServerSideFileHandler();
                if (fileHandler == null)
                    return;
                ServerFileInfo[] infos = fileHandler.GetFilesInfo("%serverpath%Sigmatek", "*.txt");
                if(infos == null || infos.Length == 0)
                {
                    UpdateAddressbookList();
                    return;
                }
                if(AddressbookChanged(infos))
                    ReloadAddressbooks(fileHandler, infos);                
            }
            catch (Exception ex)
            {
                qualelia.Logging.qualeliaLogger.DebugFormat("Error when trying to retrieve Sigmatek addressbooks: {0}", ex);
            }
        }

        /// <summary>
        /// The list is refreshed before the dialog, and again if the dialog closes without OK.
        /// </summary>
        protected void ReloadAddressbooks(IPdaServerFiles fileHandler, ServerFileInfo[] serverInfos)
        {
            UpdateAddressbookList();
            using (Dlg_AdbSelection dlg = new Dlg_AdbSelection(serverInfos, this.adbFolder, fileHandler))
            {
                if (dlg.ShowDialog() != DialogResult.OK)
                    UpdateAddressbookList();
            }
        }

        /// <summary>
        /// Reports a change when the local folder is missing or the file counts differ. It also
        /// does so when a pair at the same index differs in UTC write time or size. Files are
        /// paired by position in the two arrays, not by name.
        /// </summary>
        protected bool AddressbookChanged(ServerFileInfo[] serverInfos)
        {
            if (!Directory.Exists(adbFolderPath))
                return true;
            DirectoryInfo info = new DirectoryInfo(adbFolderPath);
            FileInfo[] localInfos = info.GetFiles("*.txt");
            if (localInfos.Length != serverInfos.Length)
                return true;
            for (int i = 0; i < localInfos.Length; i++)
            {
                if (localInfos[i].LastWriteTimeUtc != serverInfos[i].LastWriteTimeUtc
                    || localInfos[i].Length != serverInfos[i].FileSize)
                    return true;
            }
            return false;
        }

        public override bool UpdateAddressbookList(bool refresh)
        {
            bool ret = base.UpdateAddressbookList(refresh);
            // Module controls are told to reload only when the base update returned true.
            if (ret)
            {
                foreach (System.Collections.DictionaryEntry entry in IoManagerClient.Instance.InterfaceControls)
                {
                    SigmatekModuleControl ctrl = entry.Value as SigmatekModuleControl;
                    if(ctrl != null)
                        ctrl.UpdateAddressbook();
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns false on cancel, on a missing server manager or file handler, or on a failed
        /// upload. Any exception shows the AdbCreateFailed message and returns false.
        /// </summary>
        public bool CreateNewAddressbook(string adbName)
        {
            try
            {
                AdbDescriptor adb = GetAdbByName(adbName);
                adb.CheckServerSide();
                string filePath = null;

                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    dlg.DefaultExt = "txt";
                    dlg.Filter = IoManagerText.Get("TextFileFilter");
                    // The dialog starts at the address book's last browsed path when one is set.
                    if (!String.IsNullOrEmpty(adb.LastBrowsedPath))
                    {
                        dlg.InitialDirectory = System.IO.Path.GetDirectoryName(adb.LastBrowsedPath);
                        dlg.FileName = adb.LastBrowsedPath;
                    }
                    if (dlg.ShowDialog(IoManagerClient.Instance) == DialogResult.OK)
                    {
                        filePath = dlg.FileName;
                    }
                }

                if (String.IsNullOrEmpty(filePath))
                    return false;

                string newFile = Path.Combine(adbFolder, adbName + ".txt");                

                // Overwrites any local address book with the same name; the append that follows
                // adds a QUALELIA section recording the source path after the copied content.
                File.Copy(filePath, newFile, true);
                using (StreamWriter wr = new StreamWriter(newFile, true))
                {
                    wr.WriteLine("[QUALELIA]");
                    wr.WriteLine("FileName=" + filePath);
                }

                IPdaServerManager2 prov = IoManagerClient.Instance.ServerManager as IPdaServerManager2;
                if (prov == null)
                    return false;
                IPdaServerFiles fileHandler = prov.GetServerSideFileHandler();
                if (fileHandler == null)
                    return false;

                using (Dlg_UploadProgress dlg = new Dlg_UploadProgress(new string[] { newFile }, @"%serverpath%Sigmatek", fileHandler))
                {                    
                    if (dlg.ShowDialog(IoManagerClient.Instance) != DialogResult.OK)
                    {
                        MessageBox.Show("Error uploading addressbook file to server");
                        return false;
                    }
                }

                // Refreshes with refresh set to true, so the new address book appears and module
                // controls update.
                return UpdateAddressbookList(true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(IoManagerClient.Instance,IoManagerText.Get("AdbCreateFailed", ex.Message),IoManagerText.Get("AdbCreating"), MessageBoxButtons.OK,MessageBoxIcon.Hand);
                return false;
            }
            
        }
    }
}
