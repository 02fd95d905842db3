using System;
using System.Linq;
using System.Windows.Forms;

namespace jallaNex
{
    /// <summary>
    /// Singleton for Simadyn adr files
    /// </summary>
    partial class SimadynFileHolder : FileHolder
    {
        // singleton instance
        protected static SimadynFileHolder m_instance = null;

        protected static string filemask = "*.adr";

        protected string servername;

        /// <summary>
        /// Gets the singleton instance
        /// </summary>
        public static SimadynFileHolder Instance
        {
            get
            {
                if (m_instance == null)
                    m_instance = new SimadynFileHolder();
                return m_instance;
            }
        }

        // added variable to reload the files from server => will prevent caching
        private bool m_forceReload = true;

        // protected constructor
        protected SimadynFileHolder()
        	:base()
        {
            m_clientpath = qualelia.Utility.ClientPath.GetAbsolutePath("Simadyn");
            // Passed unchanged to GetFilesInfo together with filemask.
            servername = "%serverpath%Simadyn";
            SetBackup();
        }


        public void ForceReload()
        {
            m_forceReload = true;
        }

        public override bool LoadFromServer(bool p_p)
        {
            try
            {
                // cancel caching
                p_p |= m_forceReload;
                m_forceReload = false;

                return base.LoadFromServer(p_p);
            }
            catch (Exception e)
            {
                // Failures are shown as an error box and still report true.
                Log(true, e.Message);
            }

            return true;
        }

        // perform everything locally
        protected override bool LoadFromConfig()
        {
            // get filehandler
            qualelia.IPdaServerManager2 mgr = iomjp.Instance.ioma as qualelia.IPdaServerManager2;
            // Without a server-side file handler nothing is loaded and false is returned.
            if (mgr == null) return false;

            qualelia.IPdaServerFiles servfiles = mgr.GetServerSideFileHandler();
            if (servfiles == null) return false;

            // get all files in server directory
            qualelia.ServerFileInfo[] files = servfiles.GetFilesInfo(servername, filemask);

            // An empty or missing server directory counts as success after restoring the backup.
            if (files == null || files.Length == 0) // no files
            {
                RestoreBackup();
                return true; // is ok, maybe no files available
            }

            // copy to simplefiles
            SimpleFile[] realfiles = new SimpleFile[files.Length];
            for (int i = 0; i < files.Length; ++i) realfiles[i] = new SimpleFile(files[i]);

            // retrieve versions
            SimpleFile[] clientfiles = GetFilesInfo(m_clientpath);

            // compare, assume client files are ok when there are the same size/tyoe/save date
            if (!SameFiles(clientfiles, realfiles, false))
            {
                // ask user to download or cancel
                SynchronizeDialog(servfiles, files);  // execute dialog

            }
            else
                return false;

            return true;
        }
        /// <summary>
        /// open dialog and start downloading selected updates
        /// </summary>
        /// <param name="servfiles"></param>
        /// <param name="files"></param>
        protected void SynchronizeDialog(qualelia.IPdaServerFiles servfiles, qualelia.ServerFileInfo[] files)
        {
            // restore backup entones
            RestoreBackup();

            using (DialogSimadyn dlg = new DialogSimadyn(files, m_clientpath, servfiles))
            {
                if (dlg.ShowDialog() != DialogResult.OK)
                    RestoreBackup(); // back to the original files in case of error
            }
        }

        public override void Log(bool p_error, string p_s)
        {
            // Only errors are shown; other messages are dropped.
            if (p_error)
                MessageBox.Show(iomjp.Instance, p_s, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Singleton for TDC adr files
    /// </summary>
    partial class TdcFileHolder : SimadynFileHolder
    {
        // singleton instance
        protected static TdcFileHolder m_instance = null;

        /// <summary>
        /// gets the singleton instance
        /// </summary>
        public new static TdcFileHolder Instance
        {
            get
            {
                // This class has its own m_instance, so the TDC holder never shares the Simadyn
                // instance.
                if (m_instance == null)
                    m_instance = new TdcFileHolder();
                return m_instance;
            }
        }

        // protected constructor
        protected TdcFileHolder()
        {
            // The base constructor has already run with the Simadyn paths and called SetBackup, so
            // the paths are replaced and SetBackup repeated for TDC.
            m_clientpath = qualelia.Utility.ClientPath.GetAbsolutePath("TDC");
            servername = "%serverpath%TDC";
            SetBackup();
        }
    }
}
