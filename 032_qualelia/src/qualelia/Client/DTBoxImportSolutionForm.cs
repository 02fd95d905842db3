/*
 * A modal dialog that collects a solution file path with its user and password, a display name,
 * and a list of library files, each with its own path and credentials. Library entries are
 * NetworkFile objects wrapped in UserLibFile and held in a BindingList bound to lbLibFiles.
 * Selecting an entry loads its values into the library editors, and edits in those editors are
 * written straight back into that entry's NetworkFile. Browsing goes through the shared
 * IOManagerForm instance. Callers set SolutionPathAndCredentials and LibFiles before showing the
 * dialog and read them back afterwards.
 */
using System;
using System.Windows.Forms;
using System.IO;

using qualelia.Utility;

namespace qualelia.Client
{
    public class DTBoxImportSolutionForm : Form
    {
        private qualelia.View.Utility.PasswordEdit editSolutionPassword;
        private qualelia.View.Utility.PasswordEdit editLibPassword;
        /// <summary>
        /// Wraps a NetworkFile and re-raises its PropertyChanged with the wrapper as sender, so the
        /// BindingList reports item changes and the list box can refresh the text from ToString.
        /// </summary>
        private class UserLibFile : System.ComponentModel.INotifyPropertyChanged
        {
            internal NetworkFile m_nf;
            public UserLibFile(NetworkFile nf)
            {
                m_nf = nf;
                m_nf.PropertyChanged += OnPropertyChange;
            }
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
            private void OnPropertyChange(object sender, System.ComponentModel.PropertyChangedEventArgs args)
            {
                // Copying the delegate to a local keeps a handler removed between the null check
                // and the call from causing a null reference.
                var saveCopy = PropertyChanged;
                if (saveCopy != null)
                    saveCopy(this, args);
            }
            /// <summary>
            /// Unsubscribing drops the NetworkFile's reference to this wrapper, so later changes to
            /// the file no longer reach the list.
            /// </summary>
            public void Cleanup()
            {
                m_nf.PropertyChanged -= OnPropertyChange;
            }
            public override string ToString()
            {
                // Text shown in lbLibFiles; a new entry whose path is null shows as an empty line.
                return m_nf?.Path ?? "";
            }
        }

        private System.ComponentModel.BindingList<UserLibFile> m_list_Files;
        /// <summary>
        /// Entry whose values are currently shown in the library editors, or null when nothing is
        /// selected.
        /// </summary>
        private UserLibFile m_selectedFile;

        private System.ComponentModel.IContainer components = null;
        private Button btOpenSolutionFile;
        private Button btCancel;
        private Button btOK;
        private TextBox tbSolutionPath;
        private TextBox tbAdbName;
        private Label lbfile;
        private Label lbAdbname;
        private ListBox lbLibFiles;
        private Button btDeleteLibFile;
        private Button btAddLibFile;
        private Label label2;
        private TextBox tbSolutionUser;
        private TextBox tbSolutionPassDummy;
        private Label label3;
        private GroupBox gbSolution;
        private GroupBox gbLibraryFiles;
        private TextBox tbLibPath;
        private Label label4;
        private Label label5;
        private Button btOpenLibFile;
        private TextBox tbLibUser;
        private TextBox tbLibPassDummy;
        private Label label6;
        private Button btTestSolPath;
        private Button btTestLibPath;

        public DTBoxImportSolutionForm()
        {
            InitializeComponent();
            // Password text is read and written through these two PasswordEdit objects, not
            // through the placeholder text boxes created by the designer.
            editSolutionPassword = qualelia.View.Utility.PasswordEdit.ReplaceControl(tbSolutionPassDummy);
            editLibPassword = qualelia.View.Utility.PasswordEdit.ReplaceControl(tbLibPassDummy);
            // Only the library password needs a change handler, because the solution password is
            // read on demand by SolutionPathAndCredentials.
            editLibPassword.PasswordChanged += new EventHandler(OnLibPasswordChanged);
            m_list_Files = new System.ComponentModel.BindingList<UserLibFile>();
            lbLibFiles.DataSource = m_list_Files;
            m_selectedFile = null;
            // The library editors start disabled because no entry is selected yet;
            // OnUserFileSelect enables them.
            btDeleteLibFile.Enabled = false;
            tbLibPath.Enabled = false;
            tbLibUser.Enabled = false;
            editLibPassword.Enabled = false;
            btOpenLibFile.Enabled = false;
            btTestLibPath.Enabled = false;
        }

        void OnFileDialog_Solution_FileOk(object sender, EventArgs e)
        {
            string filename = tbSolutionPath.Text;

            OpenFileFile(ref filename);
            // An empty display name is filled from the chosen file, e.g. "plant.dat" gives
            // "plant"; a name already typed is kept.
            if (string.IsNullOrEmpty(this.AnalogDisplayName))
            {
                if (!string.IsNullOrEmpty(filename))
                {
                    this.AnalogDisplayName = Path.GetFileNameWithoutExtension(filename);
                }
            }

            tbSolutionPath.Text = filename;
        }

        void OnFileDialog_Lib_FileOk(object sender, EventArgs e)
        {
            var p = tbLibPath.Text;
            OpenFileFile(ref p);
            tbLibPath.Text = p;
        }

        /// <summary>
        /// Lets the user pick a file and replaces file only on OK. On cancel, on a server that does
        /// not implement IPdaServerManager2, or on any exception, the value passed in is left
        /// unchanged.
        /// </summary>
        static private void OpenFileFile(ref string file)
        {
            try
            {
                IOManagerForm diag = IOManagerForm.Instance;

                if (diag.IsLocalServer())
                {
                    // in local environment we browse with OpenFileDialog
                    OpenFileDialog filedialog = new OpenFileDialog();

                    filedialog.FileName = file;
                    filedialog.CheckFileExists = true;
                    filedialog.Filter = Properties.Resources.DTBoxFileFilter;

                    if (filedialog.ShowDialog(diag) == DialogResult.OK)
                    {
                        // The locally chosen path is converted with Shares.PathToUnc before it is
                        // stored.
                        file = Shares.PathToUnc(filedialog.FileName, false);
                    }
                    filedialog.Dispose();
                }
                else
                {
                    // remote - use browse on server computer
                    IPdaServerManager2 psi = diag.m_server as IPdaServerManager2;
                    if (psi == null)
                        return;

                    ServerBrowseForm sbf = new ServerBrowseForm(psi);
                    sbf.AllowAdb = false;
                    sbf.AllowFile = true;
                    sbf.InitPath = file;
                    if (sbf.ShowDialog(diag) == DialogResult.OK)
                    {
                        file = sbf.PathName;
                    }
                    sbf.Dispose();
                }
            }
            catch (Exception)
            {
            }
        }

        public string AnalogDisplayName
        {
            get { return tbAdbName.Text; }
            set { tbAdbName.Text = value; }
        }

        /// <summary>
        /// Each read builds a new NetworkFile from the current field values. Assigning null clears
        /// all three fields.
        /// </summary>
        public NetworkFile SolutionPathAndCredentials
        {
            get { return new NetworkFile(tbSolutionPath.Text, tbSolutionUser.Text, editSolutionPassword.Password, false); }
            set { tbSolutionPath.Text = value?.Path ?? "";
                tbSolutionUser.Text = value?.Username ?? "";
                editSolutionPassword.Password = value?.Password ?? ""; }
        }

        /// <summary>
        /// m_selectedFile is assigned before the text boxes are filled. Filling them raises
        /// OnLibPathChanged, which then writes the same values back into the new entry rather than
        /// into the previous one.
        /// </summary>
        private UserLibFile SelectedLibFile
        {
            get { return m_selectedFile; }
            set
            {
                if (m_selectedFile == value)
                    return;
                m_selectedFile = value;
                tbLibPath.Text = m_selectedFile?.m_nf?.Path ?? "";
                tbLibUser.Text = m_selectedFile?.m_nf?.Username ?? "";
                editLibPassword.Password = m_selectedFile?.m_nf?.Password ?? "";
            }
        }
        /// <summary>
        /// Reading calls Cleanup on every wrapper, so later edits stop refreshing the list; read
        /// this only once, when the dialog is done. Assigning null leaves the list empty.
        /// </summary>
        public NetworkFile[] LibFiles
        {
            get
            {
                NetworkFile[] ret = new NetworkFile[m_list_Files.Count];
                for (int i = 0; i < ret.Length; ++i)
                {
                    var uf = m_list_Files[i];
                    uf.Cleanup();
                    ret[i] = uf.m_nf;
                }
                return ret;
            }
            set
            {
                m_list_Files.Clear();
                if (value != null)
                {
                    foreach (var nf in value)
                    {
                        m_list_Files.Add(new UserLibFile(nf));
                    }
                }
            }
        }
        
        private void OnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void OnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void OnAddFileClick(object sender, EventArgs e)
        {
            // A new entry starts with a null path and an empty user and password, and is selected
            // at once.
            m_list_Files.Add(new UserLibFile(new NetworkFile(null, "", "", false)));
            lbLibFiles.SelectedIndex = lbLibFiles.Items.Count - 1;
            // When this is the only entry, the handler is called directly, so the editors are
            // loaded and enabled even if no selection-change event was raised.
            if (m_list_Files.Count == 1)
            {
                OnUserFileSelect(sender, e);
            }
            tbLibPath.Focus();
        }

        private void OnRemoveFile_Click(object sender, EventArgs e)
        {
            var sel = lbLibFiles.SelectedIndices;
            if (sel == null || sel.Count == 0)
                return;
            // Removing from the highest index down keeps the remaining indices valid; for selected
            // indices {1, 3}, index 3 is removed first, then index 1.
            for (int i = sel.Count - 1; i >= 0; --i)
            {
                m_list_Files.RemoveAt(sel[i]);
            }
        }

        private void OnCheckSolutionPath(object sender, EventArgs e)
        {
            CheckSolutionPath(tbSolutionPath.Text, tbSolutionUser.Text, editSolutionPassword.Password);
        }
        private void OnCheckLibPath(object sender, EventArgs e)
        {
            CheckSolutionPath(tbLibPath.Text, tbLibUser.Text, editLibPassword.Password);
        }
        /// <summary>
        /// Used for both the solution and the library path. An empty path does nothing. Otherwise
        /// the containing directory is tested, e.g. "\\srv\share\a\lib.dat" tests "\\srv\share\a",
        /// and any failure is shown as an error message box.
        /// </summary>
        private void CheckSolutionPath(string path, string user, string password)
        {
            if (string.IsNullOrEmpty(path))
                return;
            try
            {
                var dir = Path.GetDirectoryName(path);
                IOManagerForm.Instance.TestNetworkPath(dir, user, password, false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// The library editors are enabled only while an entry is selected.
        /// </summary>
        private void OnUserFileSelect(object sender, EventArgs e)
        {
            SelectedLibFile = lbLibFiles.SelectedItem as UserLibFile;
            bool selected = (SelectedLibFile != null);
            btDeleteLibFile.Enabled = selected;
            tbLibPath.Enabled = selected;
            tbLibUser.Enabled = selected;
            editLibPassword.Enabled = selected;
            btOpenLibFile.Enabled = selected;
            btTestLibPath.Enabled = selected;
        }
        /// <summary>
        /// Shared TextChanged handler for tbLibPath and tbLibUser. The sender decides which
        /// NetworkFile property receives the text.
        /// </summary>
        private void OnLibPathChanged(object sender, EventArgs e)
        {
            if (SelectedLibFile == null)
                return;
            TextBox tb = sender as TextBox;
            int selstart = tb.SelectionStart;
            if (tb == tbLibPath)
                SelectedLibFile.m_nf.Path = tbLibPath.Text;
            else if (tb == tbLibUser)
                SelectedLibFile.m_nf.Username = tbLibUser.Text;

            // The write-back can refresh the list box, so focus and the caret position are
            // restored to keep typing in place.
            tb.Focus();
            tb.SelectionStart = selstart;
            tb.SelectionLength = 0;
        }
        private void OnLibPasswordChanged(object sender, EventArgs e)
        {
            if (SelectedLibFile == null)
                return;
            // Password edits go into the selected entry the same way path and user edits do.
            SelectedLibFile.m_nf.Password = editLibPassword.Password;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout and event wiring. The two password text boxes created here are
        /// placeholders that the constructor replaces afterwards, which is why the library password
        /// handler is attached there rather than here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DTBoxImportSolutionForm));
            this.btOpenSolutionFile = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.tbSolutionPath = new System.Windows.Forms.TextBox();
            this.tbAdbName = new System.Windows.Forms.TextBox();
            this.lbfile = new System.Windows.Forms.Label();
            this.lbAdbname = new System.Windows.Forms.Label();
            this.lbLibFiles = new System.Windows.Forms.ListBox();
            this.btDeleteLibFile = new System.Windows.Forms.Button();
            this.btAddLibFile = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.tbSolutionUser = new System.Windows.Forms.TextBox();
            this.tbSolutionPassDummy = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.gbSolution = new System.Windows.Forms.GroupBox();
            this.btTestSolPath = new System.Windows.Forms.Button();
            this.gbLibraryFiles = new System.Windows.Forms.GroupBox();
            this.btTestLibPath = new System.Windows.Forms.Button();
            this.tbLibPath = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.btOpenLibFile = new System.Windows.Forms.Button();
            this.tbLibUser = new System.Windows.Forms.TextBox();
            this.tbLibPassDummy = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.gbSolution.SuspendLayout();
            this.gbLibraryFiles.SuspendLayout();
            this.SuspendLayout();
            // 
            // btOpenSolutionFile
            // 
            resources.ApplyResources(this.btOpenSolutionFile, "btOpenSolutionFile");
            this.btOpenSolutionFile.Name = "btOpenSolutionFile";
            this.btOpenSolutionFile.UseVisualStyleBackColor = true;
            this.btOpenSolutionFile.Click += new System.EventHandler(this.OnFileDialog_Solution_FileOk);
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.OnCancel_Click);
            // 
            // btOK
            // 
            resources.ApplyResources(this.btOK, "btOK");
            this.btOK.Name = "btOK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.OnOK_Click);
            // 
            // tbSolutionPath
            // 
            resources.ApplyResources(this.tbSolutionPath, "tbSolutionPath");
            this.tbSolutionPath.Name = "tbSolutionPath";
            // 
            // tbAdbName
            // 
            resources.ApplyResources(this.tbAdbName, "tbAdbName");
            this.tbAdbName.Name = "tbAdbName";
            // 
            // lbfile
            // 
            resources.ApplyResources(this.lbfile, "lbfile");
            this.lbfile.Name = "lbfile";
            // 
            // lbAdbname
            // 
            resources.ApplyResources(this.lbAdbname, "lbAdbname");
            this.lbAdbname.Name = "lbAdbname";
            // 
            // lbLibFiles
            // 
            resources.ApplyResources(this.lbLibFiles, "lbLibFiles");
            this.lbLibFiles.FormattingEnabled = true;
            this.lbLibFiles.Name = "lbLibFiles";
            this.lbLibFiles.SelectedIndexChanged += new System.EventHandler(this.OnUserFileSelect);
            // 
            // btDeleteLibFile
            // 
            resources.ApplyResources(this.btDeleteLibFile, "btDeleteLibFile");
            this.btDeleteLibFile.Image = qualelia.Client.IOManagerResources.Delete;
            this.btDeleteLibFile.Name = "btDeleteLibFile";
            this.btDeleteLibFile.UseVisualStyleBackColor = true;
            this.btDeleteLibFile.Click += new System.EventHandler(this.OnRemoveFile_Click);
            // 
            // btAddLibFile
            // 
            resources.ApplyResources(this.btAddLibFile, "btAddLibFile");
            this.btAddLibFile.Image = qualelia.Client.IOManagerResources.Add;
            this.btAddLibFile.Name = "btAddLibFile";
            this.btAddLibFile.UseVisualStyleBackColor = true;
            this.btAddLibFile.Click += new System.EventHandler(this.OnAddFileClick);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbSolutionUser
            // 
            resources.ApplyResources(this.tbSolutionUser, "tbSolutionUser");
            this.tbSolutionUser.Name = "tbSolutionUser";
            // 
            // tbSolutionPassDummy
            // 
            resources.ApplyResources(this.tbSolutionPassDummy, "tbSolutionPassDummy");
            this.tbSolutionPassDummy.Name = "tbSolutionPassDummy";
            this.tbSolutionPassDummy.UseSystemPasswordChar = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // gbSolution
            // 
            resources.ApplyResources(this.gbSolution, "gbSolution");
            this.gbSolution.Controls.Add(this.btTestSolPath);
            this.gbSolution.Controls.Add(this.tbSolutionPath);
            this.gbSolution.Controls.Add(this.label3);
            this.gbSolution.Controls.Add(this.label2);
            this.gbSolution.Controls.Add(this.btOpenSolutionFile);
            this.gbSolution.Controls.Add(this.tbSolutionUser);
            this.gbSolution.Controls.Add(this.tbSolutionPassDummy);
            this.gbSolution.Controls.Add(this.lbfile);
            this.gbSolution.Name = "gbSolution";
            this.gbSolution.TabStop = false;
            // 
            // btTestSolPath
            // 
            resources.ApplyResources(this.btTestSolPath, "btTestSolPath");
            this.btTestSolPath.Name = "btTestSolPath";
            this.btTestSolPath.UseVisualStyleBackColor = true;
            this.btTestSolPath.Click += new System.EventHandler(this.OnCheckSolutionPath);
            // 
            // gbLibraryFiles
            // 
            resources.ApplyResources(this.gbLibraryFiles, "gbLibraryFiles");
            this.gbLibraryFiles.Controls.Add(this.btTestLibPath);
            this.gbLibraryFiles.Controls.Add(this.tbLibPath);
            this.gbLibraryFiles.Controls.Add(this.label4);
            this.gbLibraryFiles.Controls.Add(this.btAddLibFile);
            this.gbLibraryFiles.Controls.Add(this.btDeleteLibFile);
            this.gbLibraryFiles.Controls.Add(this.label5);
            this.gbLibraryFiles.Controls.Add(this.lbLibFiles);
            this.gbLibraryFiles.Controls.Add(this.btOpenLibFile);
            this.gbLibraryFiles.Controls.Add(this.tbLibUser);
            this.gbLibraryFiles.Controls.Add(this.tbLibPassDummy);
            this.gbLibraryFiles.Controls.Add(this.label6);
            this.gbLibraryFiles.Name = "gbLibraryFiles";
            this.gbLibraryFiles.TabStop = false;
            // 
            // btTestLibPath
            // 
            resources.ApplyResources(this.btTestLibPath, "btTestLibPath");
            this.btTestLibPath.Name = "btTestLibPath";
            this.btTestLibPath.UseVisualStyleBackColor = true;
            this.btTestLibPath.Click += new System.EventHandler(this.OnCheckLibPath);
            // 
            // tbLibPath
            // 
            resources.ApplyResources(this.tbLibPath, "tbLibPath");
            this.tbLibPath.Name = "tbLibPath";
            this.tbLibPath.TextChanged += new System.EventHandler(this.OnLibPathChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // btOpenLibFile
            // 
            resources.ApplyResources(this.btOpenLibFile, "btOpenLibFile");
            this.btOpenLibFile.Name = "btOpenLibFile";
            this.btOpenLibFile.UseVisualStyleBackColor = true;
            this.btOpenLibFile.Click += new System.EventHandler(this.OnFileDialog_Lib_FileOk);
            // 
            // tbLibUser
            // 
            resources.ApplyResources(this.tbLibUser, "tbLibUser");
            this.tbLibUser.Name = "tbLibUser";
            this.tbLibUser.TextChanged += new System.EventHandler(this.OnLibPathChanged);
            // 
            // tbLibPassDummy
            // 
            resources.ApplyResources(this.tbLibPassDummy, "tbLibPassDummy");
            this.tbLibPassDummy.Name = "tbLibPassDummy";
            this.tbLibPassDummy.UseSystemPasswordChar = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // DTBoxImportSolutionForm
            // 
            this.AcceptButton = this.btOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.Controls.Add(this.gbLibraryFiles);
            this.Controls.Add(this.gbSolution);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.tbAdbName);
            this.Controls.Add(this.lbAdbname);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DTBoxImportSolutionForm";
            this.ShowInTaskbar = false;
            this.gbSolution.ResumeLayout(false);
            this.gbSolution.PerformLayout();
            this.gbLibraryFiles.ResumeLayout(false);
            this.gbLibraryFiles.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
