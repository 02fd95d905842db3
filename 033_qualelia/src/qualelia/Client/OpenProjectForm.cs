/*
 * Lets the user pick a project archive and open it on the server. The archive is either a .zip
 * already in the server's Projects folder, listed in the grid, or a local .zip that is uploaded
 * first. LoadProjects fills the grid from the server-side file handler. The radio buttons, the
 * path box and the grid selection all feed UpdateSelection, which enables or disables Open and
 * Delete. btOpen_Click runs a chain of confirmations, builds PdaProjectOptions and calls
 * OpenProject, then can copy layout files locally and expose the first one through LayoutFileName.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Windows.Forms;
// ReSharper disable PossibleNullReferenceException
namespace qualelia.Client
{
	public partial class OpenProjectForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// The project being opened; it supplies the server file handler, the user's rights, the
		/// running state and OpenProject itself.
		/// </summary>
		qualeliaAnalyzerProject m_project;
		// the name of the template file that was created as part of loading the project
		string m_templateFileName;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.RadioButton rbFile;
		private System.Windows.Forms.RadioButton rbServer;
		private System.Windows.Forms.TextBox tbFile;
		private System.Windows.Forms.DataGridView grid;
		private System.Windows.Forms.Button btOpen;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Button btBrowse;
		private System.Windows.Forms.CheckBox ckLayout;
		private System.Windows.Forms.Button btDelete;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.DataGridViewTextBoxColumn colName;
		private System.Windows.Forms.DataGridViewTextBoxColumn colDate;

		/// <summary>
		/// LoadProjects and UpdateSelection run before the saved settings are restored. Setting
		/// tbFile.Text and rbFile.Checked below fires tbFile_TextChanged and
		/// rbServer_CheckedChanged, which re-run UpdateSelection against the restored state.
		/// </summary>
		public OpenProjectForm(qualeliaAnalyzerProject project)
		{
			InitializeComponent();
			m_project = project;
			m_templateFileName = null;
			btOpen.Enabled = false;
            
            LoadProjects();
            UpdateSelection();

			ckLayout.Checked = false;
		    // The layout checkbox can only be used with the ModifyVisualization right. Without
		    // that right it stays unchecked, and btOpen_Click sets the user layout list to null.
		    ckLayout.Enabled = project.Rights.HasRight(PdaClientRightsFlag.ModifyVisualization);
            if (ckLayout.Enabled)
		        ckLayout.Checked = qualelia.Utility.Profiler.ReadProfileBool("Project", "LoadLayout", true);

            // Setting the text fires tbFile_TextChanged, which checks rbFile whenever the text is
            // non-empty. The next two lines then override that with the saved LoadFromFile flag.
            tbFile.Text = qualelia.Utility.Profiler.ReadProfileString("Project", "LoadFile", "");
		    rbFile.Checked = qualelia.Utility.Profiler.ReadProfileBool("Project", "LoadFromFile", false);
		    rbServer.Checked = !rbFile.Checked;
		}
		/// <summary>
		/// returns the name of the template file if one was selected
		/// </summary>
		public string LayoutFileName { get { return m_templateFileName; } }
		
        protected override void OnLoad(EventArgs e)
	    {
	        base.OnLoad(e);
            // Auto-complete needs the text box's window handle, which exists once OnLoad runs;
            // only file-system paths are suggested.
            qualelia.Utility.Win32.WindowsAPI.SHAutoComplete(tbFile.Handle, qualelia.Utility.Win32.SHAutoCompleteFlags.SHACF_FILESYS_ONLY);
	    }

	    /// <summary>
	    /// Rebuilds the grid from the *.zip files in the server's Projects folder. Each row shows
	    /// the name without extension and the local last-write time, and keeps the ServerFileInfo
	    /// in Tag for the overwrite check in btOpen_Click. A missing handler, a null list or any
	    /// exception leaves the grid as far as it got, with no message.
	    /// </summary>
	    void LoadProjects()
		{
			try
			{
				grid.Rows.Clear();

                // Delete stays disabled unless at least one row is added below.
                btDelete.Enabled = false;
				var serverFiles = m_project.GetServerSideFileHandler();
				if (serverFiles == null)
					return;

                var list = serverFiles.GetFilesInfo("%serverpath%Projects", "*.zip");

                if (list == null) return;

                foreach (var file in list)
                {
                    var date = file.LastWriteTimeUtc.ToLocalTime();
                    string name = Path.GetFileNameWithoutExtension(file.LocalFileName);
                    int idx = grid.Rows.Add(name, date);
                    grid.Rows[idx].Tag = file;
                }
                if (grid.Rows.Count > 0)
                {
                    grid.Rows[0].Selected = true;
                    btDelete.Enabled = true;
                }

                // Sorts by the date column, index 1, newest first.
                grid.Sort(grid.Columns[1], System.ComponentModel.ListSortDirection.Descending);
            }
			catch (Exception)
			{}
		}

		/// <summary>
		/// Pre-fills the dialog from tbFile: the file name only when the text has an extension, and
		/// the starting folder from its directory part. Path text that the Path methods reject is
		/// ignored. Picking a file fills tbFile and switches to file mode.
		/// </summary>
		void btBrowse_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.AddExtension = true;
                dialog.DefaultExt = "zip";
				dialog.Multiselect = false;
                dialog.Filter = StringTable.ProjectFileFilter;
			    

				string fileName = tbFile.Text;
				try
                {
                    if (!string.IsNullOrEmpty(Path.GetExtension(fileName)))
					    dialog.FileName = fileName;

                    dialog.InitialDirectory = Path.GetDirectoryName(fileName);
                }
                catch (Exception)
				{}
                
                if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
				{
                    this.tbFile.Text = dialog.FileName;
					rbFile.Checked = true;
				}
            }
		}
		
		/// <summary>
		/// Any No or Cancel answer returns early and leaves the dialog open. DialogResult becomes
		/// OK only after every step, OpenProject included, has succeeded. StopPreventionException
		/// and any other exception are shown in a message box, and the dialog stays open.
		/// </summary>
		void btOpen_Click(object sender, EventArgs e)
		{
			var serverfile = m_project.GetServerSideFileHandler();
            if (serverfile == null)
                return;

            // If the server is running, opening needs the user's consent; No aborts before
            // anything is uploaded.
            if (this.m_project.IsRunning())
            {
                //PDA is running --> ask if it should be stopped
                if (MessageBox.Show(this, StringTable.RequestServerStop, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) != DialogResult.Yes)
                    return; //"No" --> exit
            }

			try
			{
				using (new qualelia.Utility.WaitCursor())
				{
					string projectName = null;
                    
                    // upload the file first
                    if (rbFile.Checked)
					{
                        // Upload the file from the control computer to the PDA server
						string zipfile = tbFile.Text.Trim();
						// The project name is the zip's file name without extension, e.g.
						// C:\work\Line1.zip gives Line1. It is compared case-insensitively with
						// the names in the grid.
						projectName = Path.GetFileNameWithoutExtension(zipfile);

                        // prompt for upload of project file if it would overwrite existing;
                        // fixes problem with project file forgotten and not in sync with current PDA config
                        foreach (DataGridViewRow row in grid.Rows)
                        {
                            // Only rows that carry a ServerFileInfo take part; LoadProjects sets
                            // one on each row it adds.
                            var rowTag = row.Tag as ServerFileInfo;
                            if (rowTag != null)
                            {
                                string rowName = row.Cells[0].Value.ToString();
                                if (String.Compare(projectName, rowName, true) == 0)
                                { // match! prompt for confirmation
                                    string mb_text;
                                    try
                                    {
                                        var localInfo = new FileInfo(zipfile);
                                        var sb = new StringBuilder(64);
                                        // Both sizes are formatted into the same StringBuilder,
                                        // which is cleared after each use, with its capacity of 64
                                        // passed as the limit.
                                        HumanReadableFileSize(rowTag.FileSize, sb, sb.Capacity);
                                        var currentSize = sb.ToString(); sb.Clear();
                                        HumanReadableFileSize(localInfo.Length, sb, sb.Capacity);
                                        var newSize = sb.ToString(); sb.Clear();
                                        mb_text = StringTable.ProjectAlreadyExistsEx(
                                            newSize, localInfo.LastWriteTimeUtc,
                                            currentSize, rowTag.LastWriteTimeUtc
                                        );
                                    }
                                    catch (Exception)
                                    {
                                        // Used when the local file can't be read or the detailed
                                        // text can't be built; this message carries no sizes or
                                        // dates.
                                        mb_text = StringTable.ProjectAlreadyExists;
                                    }

                                    // The default button is No, so pressing Enter does not
                                    // overwrite the server copy.
                                    if (MessageBox.Show(this,
                                        mb_text, this.Text,
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2
                                    ) != DialogResult.Yes)
                                        return;
                                }
                            }
                        }




                        // Copies the single zip into the server's Projects folder; any result
                        // other than OK aborts the open.
                        using (var copyform = new FileUploadForm(new [] { zipfile }, "%serverpath%Projects", serverfile))
                        {
                            if (copyform.ShowDialog(this) != DialogResult.OK)
                            {
                                MessageBox.Show("Error uploading project file to server");
                                return;
                            }
                        }
                        // Refreshes the grid so that it lists the uploaded archive.
                        LoadProjects();

					}
					else //rbServer
					{
                        // Server mode takes the name column of the selected row; with no selection
                        // the click does nothing.
                        if (grid.SelectedRows.Count == 0) return;
                        projectName = grid.SelectedRows[0].Cells[0].Value.ToString();
					}


				    // The project information says which optional parts the archive contains. Each
				    // flag below is switched off when the user declines that part.
				    var projectInformation = m_project.GetProjectInformation(projectName);
					if (projectInformation == null)
					{
						throw new Exception("Failed to get project information from server");
					}

					if (projectInformation.UserManagementIncluded)
					{
				        // Yes keeps user management in the load, No drops it, and Cancel aborts
				        // the whole open.
				        DialogResult userloadresult = MessageBox.Show(this, StringTable.ProjectLoadUserManagement, this.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                        if (userloadresult == DialogResult.Cancel)
                            return;

                        if (userloadresult == DialogResult.No)
                            projectInformation.UserManagementIncluded = false;
					}

                    if (projectInformation.SACIncluded)
                    {
                        // Same three-way choice for the SAC part.
                        DialogResult saconfigloadresult = MessageBox.Show(this, StringTable.ProjectLoadSAC, this.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                        if (saconfigloadresult == DialogResult.Cancel)
                            return;

                        if (saconfigloadresult == DialogResult.No)
                            projectInformation.SACIncluded = false;
                    }

					// The plugin dialog appears only when some plugin differs from what the server
					// has loaded. A plugin that is not loaded at all raises it without a warning;
					// a version or size mismatch raises it with a warning. The loop stops at the
					// first such plugin, so needWarning reflects only that one.
					bool loadPlugins = false;
                    if (projectInformation.ServerPlugins != null && projectInformation.ServerPlugins.Count > 0)
                    {
                        bool needLoad = false;
                        bool needWarning = false;
                        foreach (var info in projectInformation.ServerPlugins)
					    {
					        if (info.LoadedFile == null)
					        {
					            needLoad = true;
					            break;
					        }
					        if (info.ProjectFile.Version != info.LoadedFile.Version ||
					            info.ProjectFile.Size != info.LoadedFile.Size)
					        {
					            needLoad = needWarning = true;
					            break;
					        }
						}

						if (needLoad)
						{
                            using (var pluginForm = new ProjectPlugins(projectInformation, needWarning))
                            {
                                DialogResult pluginResult = pluginForm.ShowDialog(this);
                                if (pluginResult == DialogResult.Cancel)
                                    return;

                                // Only Yes loads plugins; any other result that is not Cancel
                                // leaves loadPlugins false.
                                if (pluginResult == DialogResult.Yes)
                                    loadPlugins = true;
                            }
                        }
					}

                    // Address books are compared by creation time and size. Unlike the plugin
                    // loop, this one checks every entry, so needWarning is set if any loaded book
                    // differs.
                    string[] addressBooksToLoad = null;
                    if (projectInformation.AddressBooks != null && projectInformation.AddressBooks.Count > 0)
                    {
                        // check our packaged project version vs. what we have on the server for each address book
                        bool needLoad = false;
                        bool needWarning = false;
                        foreach (var info in projectInformation.AddressBooks)
                        {
                            if (info.LoadedFile == null)
                            {
                                needLoad = true;
                            }
                            else if (info.ProjectFile.Created != info.LoadedFile.Created ||
                                info.ProjectFile.Size != info.LoadedFile.Size)
                            {
                                needLoad = needWarning = true;
                            }
                        }

                        if (needLoad)
                        {
                            using (var abForm = new ProjectAddressBooks(projectInformation, needWarning))
                            {
                                DialogResult abookResult = abForm.ShowDialog(this);
                                if (abookResult == DialogResult.Cancel)
                                    return;

                                if (abookResult == DialogResult.OK)
                                {
                                    // Accepting the address book dialog also sets loadPlugins to
                                    // true.
                                    loadPlugins = true;
                                    addressBooksToLoad = abForm.SelectedBooks.ToArray();
                                }
                            }
                        }
                    }

                    // With the layout right, the user picks whose layouts to load, and leaving the
                    // selection without OK clears the list so that none are loaded. Without the
                    // right, Users becomes null.
                    if (ckLayout.Enabled)
					{
						if (projectInformation.Users != null && projectInformation.Users.Count > 0)
						{
							using (UserSelectionForm usersForm = new UserSelectionForm(StringTable.LoadUserLayouts, StringTable.SelectUsersForLoadLayout, StringTable.Continue))
							{
								usersForm.CheckOne = true;
								usersForm.SetNames(projectInformation.Users, null);
								if (usersForm.ShowDialog(this) != DialogResult.OK)
									projectInformation.Users.Clear();
							}
						}
					}
                    else
						projectInformation.Users = null; // dont load layout

                    // Retentive values are loaded only when the warning returns LoadAll; with no
                    // retentive modules the flag stays false.
                    bool loadRetentiveValues = false;

                    if (projectInformation.RetentiveModules != null && projectInformation.RetentiveModules.Count > 0)
                    {
                        loadRetentiveValues = RetentiveWarning.WarningBeforeDownloadFile(this, this.Text, projectInformation.RetentiveModules, false) == RetentiveResult.LoadAll;
                    }

					var options = new PdaProjectOptions() {
						UserLayoutsToLoad = projectInformation.Users,
						UserManagement = projectInformation.UserManagementIncluded,
                        SAC = projectInformation.SACIncluded,
						ServerPlugins = loadPlugins,
                        LoadRetentiveValues = loadRetentiveValues,
                        AddressBooks = (addressBooksToLoad != null ? addressBooksToLoad.Length : 0) > 0,
                        AddressBooksToLoad = addressBooksToLoad,
                    };
                    this.m_project.OpenProject(projectName, options);


				    // now set template directory
					if (ckLayout.Checked)
					{
                        // copy the layout files of the project to the local PC and remember the first one
                        var serverfiles = this.m_project.GetServerSideFileHandler();
                        // A null handler after the open is reported as a lost server connection.
                        if (serverfiles == null)
                        {
                            throw new Exception(StringTable.ErrorServerConnectionLost(this.m_project.ServerName));
                        }
                        var layoutfiles = serverfiles.GetFilesInfo(@"%serverpath%Projects\temp", "*.lay");
					    // With no .lay files nothing is copied, and LayoutFileName stays null.
					    if (layoutfiles.Length > 0)
					    {
					        string localPath = qualelia.Utility.ClientPath.GetAbsolutePath("temp");
					        using (var layoutForm = new LayoutCopyForm(layoutfiles, localPath, serverfiles))
					        {
					            if (layoutForm.ShowDialog(this) == DialogResult.OK)
					            {
					                // LayoutFileName points at the local copy of the first listed
					                // layout, e.g. a server file A.lay becomes A.lay in the client
					                // temp folder.
					                m_templateFileName = Path.Combine(localPath, Path.GetFileName(layoutfiles[0].LocalFileName));
					            }
					        }
						}
					}

                    // Settings are saved only after a successful open, and the layout preference
                    // only when the checkbox could be changed.
                    if (ckLayout.Enabled)
                        qualelia.Utility.Profiler.WriteProfileBool("Project", "LoadLayout", ckLayout.Checked);
                    qualelia.Utility.Profiler.WriteProfileBool("Project", "LoadFromFile", rbFile.Checked);
                    qualelia.Utility.Profiler.WriteProfileString("Project", "LoadFile", tbFile.Text);

					DialogResult = System.Windows.Forms.DialogResult.OK;
				}
			}
			catch (qualelia.IoConfiguration.StopPreventionException exc)
			{
				MessageBox.Show(this, exc.Message, ClientResources.ibavb, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (Exception x)
			{
				MessageBox.Show(this, x.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		void btCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

		/// <summary>
		/// Selecting a row switches to server mode; an empty selection switches to file mode.
		/// </summary>
		private void grid_SelectionChanged(object sender, EventArgs e)
		{
            rbServer.Checked = grid.SelectedRows.Count > 0;
            rbFile.Checked = !rbServer.Checked;

            UpdateSelection();
        }

        /// <summary>
        /// Double-clicking a data row opens it directly when Open is enabled. Header cells have
        /// RowIndex -1 and are ignored.
        /// </summary>
        private void grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (grid.SelectedRows.Count == 0 || e.RowIndex < 0)
                return;
            this.rbServer.Checked = grid.SelectedRows.Count > 0;
            this.rbFile.Checked = !rbServer.Checked;
            if (btOpen.Enabled)
                btOpen_Click(sender, e);
        }

        /// <summary>
        /// Typing a path switches to file mode; clearing the text switches back to server mode.
        /// </summary>
        void tbFile_TextChanged(object sender, EventArgs e)
        {
            this.rbFile.Checked = this.tbFile.Text.Length > 0;
            this.rbServer.Checked = !rbFile.Checked;
            UpdateSelection();
        }

        /// <summary>
        /// Open needs an existing local file in file mode, or a selected row in server mode. Delete
        /// depends only on the grid selection.
        /// </summary>
        void UpdateSelection()
        {
            if (rbFile.Checked)
            {    
                btOpen.Enabled = File.Exists(tbFile.Text);
            }
            else if (rbServer.Checked)
            {
                btOpen.Enabled = grid.SelectedRows.Count > 0;
            }
            else
            {
                btOpen.Enabled = false;
            }
            btDelete.Enabled = grid.SelectedRows.Count > 0;
        }

        /// <summary>
        /// Deleting needs the IPdaServerFiles2 handler; otherwise the click does nothing. The
        /// server path is rebuilt from the row name, e.g. Line1 becomes
        /// %serverpath%Projects\Line1.zip, and the grid is reloaded afterwards.
        /// </summary>
        void btDelete_Click(object sender, EventArgs e)
        {
            if (grid.SelectedRows.Count == 0)
                return;
            var serverfiles = this.m_project.GetServerSideFileHandler() as IPdaServerFiles2;
            if (serverfiles == null)
                return;

            string name = grid.SelectedRows[0].Cells[0].Value.ToString();

            if (MessageBox.Show(this, StringTable.DeleteProject(name), "", MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;

            try
            {
                serverfiles.DeleteFiles(new [] {
                    "%serverpath%Projects\\" + name + ".zip"
                });
                LoadProjects();
            }
            catch (Exception x)
            {
                MessageBox.Show(x.Message);
            }
        }

        /// <summary>
        /// Handles CheckedChanged for both radio buttons.
        /// </summary>
        void rbServer_CheckedChanged(object sender, EventArgs e)
		{
            UpdateSelection();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenProjectForm));
			this.rbFile = new System.Windows.Forms.RadioButton();
			this.rbServer = new System.Windows.Forms.RadioButton();
			this.tbFile = new System.Windows.Forms.TextBox();
			this.grid = new System.Windows.Forms.DataGridView();
			this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.btOpen = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.btBrowse = new System.Windows.Forms.Button();
			this.ckLayout = new System.Windows.Forms.CheckBox();
			this.btDelete = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.SuspendLayout();
			// 
			// rbFile
			// 
			resources.ApplyResources(this.rbFile, "rbFile");
			this.rbFile.Checked = true;
			this.rbFile.Name = "rbFile";
			this.rbFile.TabStop = true;
			this.rbFile.UseVisualStyleBackColor = true;
			this.rbFile.CheckedChanged += new System.EventHandler(this.rbServer_CheckedChanged);
			// 
			// rbServer
			// 
			resources.ApplyResources(this.rbServer, "rbServer");
			this.rbServer.Name = "rbServer";
			this.rbServer.TabStop = true;
			this.rbServer.UseVisualStyleBackColor = true;
			this.rbServer.CheckedChanged += new System.EventHandler(this.rbServer_CheckedChanged);
			// 
			// tbFile
			// 
			resources.ApplyResources(this.tbFile, "tbFile");
			this.tbFile.Name = "tbFile";
			this.tbFile.TextChanged += new System.EventHandler(this.tbFile_TextChanged);
			// 
			// grid
			// 
			this.grid.AllowUserToAddRows = false;
			this.grid.AllowUserToDeleteRows = false;
			this.grid.AllowUserToResizeRows = false;
			resources.ApplyResources(this.grid, "grid");
			this.grid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
				this.colName,
				this.colDate});
			this.grid.MultiSelect = false;
			this.grid.Name = "grid";
			this.grid.ReadOnly = true;
			this.grid.RowHeadersVisible = false;
			this.grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.grid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grid_CellDoubleClick);
			this.grid.SelectionChanged += new System.EventHandler(this.grid_SelectionChanged);
			// 
			// colName
			// 
			this.colName.FillWeight = 65F;
			resources.ApplyResources(this.colName, "colName");
			this.colName.Name = "colName";
			this.colName.ReadOnly = true;
			// 
			// colDate
			// 
			this.colDate.FillWeight = 35F;
			resources.ApplyResources(this.colDate, "colDate");
			this.colDate.Name = "colDate";
			this.colDate.ReadOnly = true;
			// 
			// btOpen
			// 
			resources.ApplyResources(this.btOpen, "btOpen");
			this.btOpen.Name = "btOpen";
			this.btOpen.UseVisualStyleBackColor = true;
			this.btOpen.Click += new System.EventHandler(this.btOpen_Click);
			// 
			// btCancel
			// 
			resources.ApplyResources(this.btCancel, "btCancel");
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Name = "btCancel";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// btBrowse
			// 
			resources.ApplyResources(this.btBrowse, "btBrowse");
			this.btBrowse.Name = "btBrowse";
			this.btBrowse.UseVisualStyleBackColor = true;
			this.btBrowse.Click += new System.EventHandler(this.btBrowse_Click);
			// 
			// ckLayout
			// 
			resources.ApplyResources(this.ckLayout, "ckLayout");
			this.ckLayout.Name = "ckLayout";
			this.ckLayout.UseVisualStyleBackColor = true;
			// 
			// btDelete
			// 
			resources.ApplyResources(this.btDelete, "btDelete");
			this.btDelete.Name = "btDelete";
			this.toolTip.SetToolTip(this.btDelete, resources.GetString("btDelete.ToolTip"));
			this.btDelete.UseVisualStyleBackColor = true;
			this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
			// 
			// OpenProjectForm
			// 
			this.AcceptButton = this.btOpen;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.ControlBox = false;
			this.Controls.Add(this.btDelete);
			this.Controls.Add(this.ckLayout);
			this.Controls.Add(this.btBrowse);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOpen);
			this.Controls.Add(this.grid);
			this.Controls.Add(this.tbFile);
			this.Controls.Add(this.rbServer);
			this.Controls.Add(this.rbFile);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "OpenProjectForm";
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}

}
