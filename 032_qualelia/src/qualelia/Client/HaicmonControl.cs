/*
 * A Windows Forms control that edits a set of stored settings: a data directory, a user name, a
 * password, a backup directory, a memory value limited to 50..150 and three snapshot switches. It
 * also shows snapshot diagnose results. SetServer decides whether the target is local, which
 * changes the path labels, shell auto-completion, path clean-up on validation and which folder
 * browser is used. SetSettings fills the controls and GetSettings copies them back.
 * AddDiagnoseRequests remembers where its request sits in a shared list, and HandleDiagnose reads
 * the response at that same position, so both calls depend on the same list order.
 */
namespace qualelia.Client
{
	using System;
	using System.Net;
	using System.Drawing;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;

	using DevExpress.XtraEditors;

	using qualelia.Utility;
	using qualelia.Utility.Win32;
	using qualelia.View.Utility;

	/// <summary>The HaicmonControl is used by the Device Configurator.</summary>
	public class HaicmonControl : UserControl
	{
		/// <summary>
		/// Created in the constructor rather than by the designer and docked to fill the diagnose
		/// group box; HandleDiagnose passes each accepted result to it.
		/// </summary>
		private qualelia.SnapshotDiagnoseControl snapshotDiagnoseControl;
		/// <summary>
		/// isLocal is true only when SetServer's name lookup succeeded and the caller passed local
		/// = true.
		/// </summary>
		private bool updatingBackupDir, isLocal;
		/// <summary>
		/// Resolved host name, or the raw text given to SetServer when the lookup throws.
		/// </summary>
		private string serverName;

		// to validate manual edit of the client's file path 
		private string lastDir;
		/// <summary>
		/// Starts at 0 until AddDiagnoseRequests runs; later calls overwrite it, so only the last
		/// request added is matched.
		/// </summary>
		private int diagnoseRequestIndex;

		private PasswordEdit pePassword;
		private IContainer components;
		private Button btCheckPath;
		private TextBox tbPassDummy;
		private TextBox tbUserName;
		private Label label8;
		private Label label7;
		private Button btBrowse2;
		private TextBox tbBackupDir;
		private Label label6;
		private Label lblServer;
		private Button btBrowse;
		private Label lblPath;
		private TextBox tbDir;
		private Label label1;
		private GroupBox groupBoxSettings;
		private Label labelMemoryUse;
		private ProgressBarControl pbInpBufFill;
		private GroupBox groupBoxMemoryLimitions;
		private Label label3;
		private NumericUpDown numUpDownMemory;
		private Label labelMemory;
		private Label labelMax;
		private GroupBox groupboxDiagnoseFiles;
		private GroupBox groupBox1;
		private CheckBox cbEnableSnapshots;
		private CheckBox cbCMUSnapshots;
		private CheckBox cbWriteSnapshotsAsReal;

		/// <summary>Constructs an instance of the HaicmonControl class.</summary>
		public HaicmonControl()
			: base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// replace the dummy text box by a password edit
			pePassword = PasswordEdit.ReplaceControl(tbPassDummy);

			// set the extremes of the Numeric
			numUpDownMemory.Minimum = new decimal(50);
			// SetSettings ignores stored values outside these bounds; for example, 200 leaves the
			// current value in place.
			numUpDownMemory.Maximum = new decimal(150);

			// hide the buffer size text
			labelMax.Visible = false;

			snapshotDiagnoseControl = new qualelia.SnapshotDiagnoseControl();
			snapshotDiagnoseControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			snapshotDiagnoseControl.Dock = DockStyle.Fill;
			groupboxDiagnoseFiles.Controls.Add(snapshotDiagnoseControl);
		}

		/// <summary>
		/// lblServer is placed 3 pixels after lblPath's right edge; for example, lblPath ending at
		/// 120 puts lblServer at 123.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			// place the server label behind the path label
			lblServer.Left = lblPath.Right + 3;

			base.OnLoad(e);
		}

		/// <summary>Set server path.</summary>
		/// <param name="p">The server path to set.</param>
		/// <param name="local">The server is a local server.</param>
		public void SetServer(string p, bool local)
		{
			// Reset first, so a failed lookup leaves remote mode even when local was passed.
			isLocal = false;
			try
			{
				// If Dns.Resolve throws, the catch shows the text exactly as given.
				IPHostEntry ihe = Dns.Resolve(p);
				serverName = ihe.HostName;
				isLocal = local;
			}
			catch (Exception)
			{
				serverName = p;
			}
			lblServer.Text = serverName;
			
			// Server and path labels are shown only for a remote target.
			lblServer.Visible = !isLocal;
			lblPath.Visible = !isLocal;

			if (isLocal)
			{
				// Shell directory auto-completion is attached only in local mode.
				WindowsAPI.SHAutoComplete(tbDir.Handle, SHAutoCompleteFlags.SHACF_FILESYS_DIRS);
				WindowsAPI.SHAutoComplete(tbBackupDir.Handle, SHAutoCompleteFlags.SHACF_FILESYS_DIRS);
			}
		}

		/// <summary>Get the HAICMON settings to save.</summary>
		/// <param name="p">The HAICMON settings to save.</param>
		public void GetSettings(iocafu p)
		{
			// An empty backup directory is filled from tbDir before saving, so it is saved empty
			// only when tbDir is empty too.
			if (string.IsNullOrEmpty(tbBackupDir.Text))
			{
				updatingBackupDir = true;
				tbBackupDir.Text = tbDir.Text;
				updatingBackupDir = false;
			}
			p.ioca = tbDir.Text;
			p.iocc = tbUserName.Text;
			p.iocb = pePassword.Password;
			p.iocd = tbBackupDir.Text;
			// The cast takes the whole-number value that the control holds within 50..150.
			p.ioce = (int) numUpDownMemory.Value;
			p.iocf = cbEnableSnapshots.Checked;
			p.iocg = cbCMUSnapshots.Checked;
			p.ioch = cbWriteSnapshotsAsReal.Checked;
		}

		/// <summary>Set the HAICMON settings.</summary>
		/// <param name="p">The HAICMON settings to set.</param>
		public void SetSettings(iocafu p)
		{
			tbDir.Text = p.ioca;
			lastDir = p.ioca;
			tbUserName.Text = p.iocc;
			pePassword.Password = p.iocb;
			tbBackupDir.Text = p.iocd;
			int v = p.ioce;
			if (v >= numUpDownMemory.Minimum && v <= numUpDownMemory.Maximum)
				numUpDownMemory.Value = v;
			cbEnableSnapshots.Checked = p.iocf;
			cbCMUSnapshots.Checked = p.iocg;
			cbWriteSnapshotsAsReal.Checked = p.ioch;
		}

		/// <summary>
		/// Returns the given path unchanged when the dialog is cancelled, when no
		/// IPdaServerManager2 is available in remote mode, or when anything throws. In local mode,
		/// the chosen folder is converted with Shares.PathToUnc before it is returned.
		/// </summary>
		private string BrowseFolder(string path)
		{
			Form parentForm = iomjp.ape as Form;
			string res = path;

			try
			{
				if (isLocal)
				{
					FolderBrowserDialogEx folderBrowserDialog = new FolderBrowserDialogEx();
					folderBrowserDialog.ShowNewFolderButton = true;
					folderBrowserDialog.SelectedPath = path;
					if (folderBrowserDialog.ShowDialog(parentForm) == DialogResult.OK)
					{
						res = Shares.PathToUnc(folderBrowserDialog.SelectedPath, false);
					}
					folderBrowserDialog.Dispose();
				}
				else
				{
					if (iomjp.ape.ioma is IPdaServerManager2 newManager)
					{
						ServerPathBrowser browse = new ServerPathBrowser(newManager);
						browse.iomb = true;
						browse.ioma = false;
						browse.ioma = path;
						if (browse.ShowDialog(parentForm) == DialogResult.OK)
						{
							res = browse.ioma;
						}
						browse.Dispose();
					}
				}
			}
			catch (Exception) { }

			return res;
		}

		private void tbDir_TextChanged(object sender, EventArgs e)
		{
			if (updatingBackupDir) return;

			// && binds before ||. The backup follows tbDir when it still equals the previous data
			// path and the new path does not start with a backslash, or whenever it is empty. For
			// example, with a backup of C:\Data and lastDir C:\Data, typing C:\Data2 copies it,
			// but typing \\srv\x does not.
			if (tbBackupDir.Text == lastDir && !tbDir.Text.StartsWith("\\") || string.IsNullOrEmpty(tbBackupDir.Text))
			{
				updatingBackupDir = true;
				tbBackupDir.Text = tbDir.Text;
				updatingBackupDir = false;
			}

			// Updated on every change, so btBrowse_Click always starts from the current data path.
			lastDir = tbDir.Text;
		}

		private void btCheckPath_Click(object sender, EventArgs e)
		{
			// Passes the current, unvalidated path text and credentials.
			iomjp.ape.iomhz(tbDir.Text, tbUserName.Text, pePassword.Password, true);
		}

		/// <summary>
		/// Only in local mode: invalid characters are removed and the result is converted to UNC
		/// form. Errors leave the text as typed, and e.Cancel is never set, so focus can always
		/// leave.
		/// </summary>
		private void tbDir_Validating(object sender, CancelEventArgs e)
		{
			if (isLocal)
			{
				try
				{
					string txt = tbDir.Text;
					txt = qualelia.Utility.CPathCleaner.RemoveInvalidDirectoryCharacters(txt);
					tbDir.Text = Shares.PathToUnc(txt, false);
				}
				catch(Exception) { }
			}
		}

		private void tbBackupDir_Validating(object sender, CancelEventArgs e)
		{
			if (isLocal) 
			{
				try
				{
					string txt = tbBackupDir.Text;
					txt = qualelia.Utility.CPathCleaner.RemoveInvalidDirectoryCharacters(txt);
					tbBackupDir.Text = Shares.PathToUnc(txt, false);
				}
				catch (Exception) { }
			}
		}

		private void btBrowse_Click(object sender, EventArgs e)
		{
			// Setting tbDir.Text raises tbDir_TextChanged, so the backup path may follow the new
			// choice.
			string dir = BrowseFolder(lastDir);
			tbDir.Text = dir;
		}

		private void btBrowse2_Click(object sender, EventArgs e)
		{
			tbBackupDir.Text = BrowseFolder(tbBackupDir.Text);
		}

		/// <summary>Adds a diagnose request to the given request list.</summary>
		/// <param name="provider">The diagnose provider to request to.</param>
		/// <param name="diagnoseRequests">The diagnose request list to add to.</param>
		public void AddDiagnoseRequests(IDiagnoseProvider provider, List<DiagnoseRequest> diagnoseRequests)
		{
			DiagnoseRequest diagnoseRequest = new DiagnoseRequest();
			diagnoseRequest.RequestType = DiagnoseRequestType.InspectraSnapshots;

			// Count taken before Add is the new item's index; with three requests already listed,
			// the index is 3.
			diagnoseRequestIndex = diagnoseRequests.Count;

			diagnoseRequests.Add(diagnoseRequest);
		}

		/// <summary>Handles diagnose information.</summary>
		/// <param name="diagnoseIdentifierTag">The diagnose identifier (usually a tag string).</param>
		/// <param name="responseType">The diagnose response type that was requested.</param>
		/// <param name="diagnoseDatas">An array with diagnose data objects.</param>
		public void HandleDiagnose(string diagnoseIdentifierTag, int responseType, object[] diagnoseDatas)
		{
			// A short or missing array, a wrong entry type or missing module objects return
			// silently, and the previous display stays as it was.
			if (diagnoseDatas == null || diagnoseDatas.Length <= diagnoseRequestIndex)
				return;

			var diagnose = diagnoseDatas[diagnoseRequestIndex] as InspectraSnapshotDiagnose;
			if (diagnose == null)
				return;

			if (diagnose.ModuleDiagnoseObjects == null)
				return;

			snapshotDiagnoseControl.UpdateSnapshotDiagnoseValues(diagnose);

			UpdateBufferFill(diagnose);
		}

		private void UpdateBufferFill(InspectraSnapshotDiagnose diagnose)
		{
			int maxbytes = diagnose.InputBufferSizeBytesMax;
			int usedbytes = diagnose.InputBufferSizeBytes;

			// The text is hidden when the maximum is not positive or the server is stopped, and
			// the progress bar keeps its last position.
			if (maxbytes <= 0 || !diagnose.ServerIsRunning) // extra check to guard against division by 0
			{
				// hide the buffer size text
				labelMax.Visible = false;
			}
			else
			{
				// show the buffer size text
				labelMax.Visible = true;

				// calculate percentage
				pbInpBufFill.Position = (int) Math.Ceiling(100.0 * usedbytes / maxbytes);

				// calculate mb's
				double MbUsed = Math.Ceiling(usedbytes / 1024.0 / 1024.0);
				// Values are rounded up. For example, 1,500,000 of 4,000,000 bytes shows 38 % and
				// 2 of 4 MB.
				double MbMax = Math.Ceiling(maxbytes / 1024.0 / 1024.0);

				// display mb's
				labelMax.Text = string.Format(IOManagerResources.iomagn, MbUsed, MbMax);
			}
		}

		
		/// <summary>
		/// Disposing the control also disposes its child controls, including the snapshot control
		/// added in the constructor.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
				components.Dispose();

			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(HaicmonControl));
			btCheckPath = new Button();
			tbPassDummy = new TextBox();
			tbUserName = new TextBox();
			label8 = new Label();
			label7 = new Label();
			btBrowse2 = new Button();
			tbBackupDir = new TextBox();
			label6 = new Label();
			lblServer = new Label();
			btBrowse = new Button();
			lblPath = new Label();
			tbDir = new TextBox();
			label1 = new Label();
			groupBoxSettings = new GroupBox();
			labelMax = new Label();
			labelMemoryUse = new Label();
			pbInpBufFill = new ProgressBarControl();
			groupBoxMemoryLimitions = new GroupBox();
			numUpDownMemory = new NumericUpDown();
			labelMemory = new Label();
			label3 = new Label();
			groupboxDiagnoseFiles = new GroupBox();
			groupBox1 = new GroupBox();
			cbCMUSnapshots = new CheckBox();
			cbEnableSnapshots = new CheckBox();
			cbWriteSnapshotsAsReal = new CheckBox();
			groupBoxSettings.SuspendLayout();
			((ISupportInitialize)pbInpBufFill.Properties).BeginInit();
			groupBoxMemoryLimitions.SuspendLayout();
			((ISupportInitialize)numUpDownMemory).BeginInit();
			groupBox1.SuspendLayout();
			SuspendLayout();
			// 
			// btCheckPath
			// 
			resources.ApplyResources(btCheckPath, "btCheckPath");
			btCheckPath.Name = "btCheckPath";
			btCheckPath.Click += new EventHandler(btCheckPath_Click);
			// 
			// tbPassDummy
			// 
			resources.ApplyResources(tbPassDummy, "tbPassDummy");
			tbPassDummy.Name = "tbPassDummy";
			tbPassDummy.UseSystemPasswordChar = true;
			// 
			// tbUserName
			// 
			resources.ApplyResources(tbUserName, "tbUserName");
			tbUserName.Name = "tbUserName";
			// 
			// label8
			// 
			resources.ApplyResources(label8, "label8");
			label8.Name = "label8";
			// 
			// label7
			// 
			resources.ApplyResources(label7, "label7");
			label7.Name = "label7";
			// 
			// btBrowse2
			// 
			resources.ApplyResources(btBrowse2, "btBrowse2");
			btBrowse2.Name = "btBrowse2";
			btBrowse2.Click += new EventHandler(btBrowse2_Click);
			// 
			// tbBackupDir
			// 
			resources.ApplyResources(tbBackupDir, "tbBackupDir");
			tbBackupDir.Name = "tbBackupDir";
			tbBackupDir.Validating += new CancelEventHandler(tbBackupDir_Validating);
			// 
			// label6
			// 
			resources.ApplyResources(label6, "label6");
			label6.Name = "label6";
			// 
			// lblServer
			// 
			resources.ApplyResources(lblServer, "lblServer");
			lblServer.ForeColor = Color.Red;
			lblServer.Name = "lblServer";
			// 
			// btBrowse
			// 
			resources.ApplyResources(btBrowse, "btBrowse");
			btBrowse.Name = "btBrowse";
			btBrowse.Click += new EventHandler(btBrowse_Click);
			// 
			// lblPath
			// 
			resources.ApplyResources(lblPath, "lblPath");
			lblPath.FlatStyle = FlatStyle.System;
			lblPath.ForeColor = Color.Red;
			lblPath.Name = "lblPath";
			// 
			// tbDir
			// 
			resources.ApplyResources(tbDir, "tbDir");
			tbDir.Name = "tbDir";
			tbDir.TextChanged += new EventHandler(tbDir_TextChanged);
			tbDir.Validating += new CancelEventHandler(tbDir_Validating);
			// 
			// label1
			// 
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			// 
			// groupBoxSettings
			// 
			resources.ApplyResources(groupBoxSettings, "groupBoxSettings");
			groupBoxSettings.Controls.Add(label7);
			groupBoxSettings.Controls.Add(btCheckPath);
			groupBoxSettings.Controls.Add(label1);
			groupBoxSettings.Controls.Add(tbPassDummy);
			groupBoxSettings.Controls.Add(tbDir);
			groupBoxSettings.Controls.Add(tbUserName);
			groupBoxSettings.Controls.Add(lblPath);
			groupBoxSettings.Controls.Add(label8);
			groupBoxSettings.Controls.Add(btBrowse);
			groupBoxSettings.Controls.Add(lblServer);
			groupBoxSettings.Controls.Add(btBrowse2);
			groupBoxSettings.Controls.Add(label6);
			groupBoxSettings.Controls.Add(tbBackupDir);
			groupBoxSettings.Name = "groupBoxSettings";
			groupBoxSettings.TabStop = false;
			// 
			// labelMax
			// 
			resources.ApplyResources(labelMax, "labelMax");
			labelMax.Name = "labelMax";
			// 
			// labelMemoryUse
			// 
			resources.ApplyResources(labelMemoryUse, "labelMemoryUse");
			labelMemoryUse.Name = "labelMemoryUse";
			// 
			// pbInpBufFill
			// 
			resources.ApplyResources(pbInpBufFill, "pbInpBufFill");
			pbInpBufFill.Name = "pbInpBufFill";
			pbInpBufFill.Properties.AutoHeight = (bool)resources.GetObject("pbInpBufFill.Properties.AutoHeight");
			pbInpBufFill.Properties.EndColor = Color.LimeGreen;
			pbInpBufFill.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
			pbInpBufFill.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
			pbInpBufFill.Properties.ShowTitle = true;
			pbInpBufFill.Properties.StartColor = Color.LimeGreen;
			pbInpBufFill.Properties.Step = 1;
			// 
			// groupBoxMemoryLimitions
			// 
			resources.ApplyResources(groupBoxMemoryLimitions, "groupBoxMemoryLimitions");
			groupBoxMemoryLimitions.Controls.Add(labelMax);
			groupBoxMemoryLimitions.Controls.Add(numUpDownMemory);
			groupBoxMemoryLimitions.Controls.Add(pbInpBufFill);
			groupBoxMemoryLimitions.Controls.Add(labelMemoryUse);
			groupBoxMemoryLimitions.Controls.Add(labelMemory);
			groupBoxMemoryLimitions.Controls.Add(label3);
			groupBoxMemoryLimitions.Name = "groupBoxMemoryLimitions";
			groupBoxMemoryLimitions.TabStop = false;
			// 
			// numUpDownMemory
			// 
			resources.ApplyResources(numUpDownMemory, "numUpDownMemory");
			numUpDownMemory.Name = "numUpDownMemory";
			// 
			// labelMemory
			// 
			resources.ApplyResources(labelMemory, "labelMemory");
			labelMemory.Name = "labelMemory";
			// 
			// label3
			// 
			resources.ApplyResources(label3, "label3");
			label3.Name = "label3";
			// 
			// groupboxDiagnoseFiles
			// 
			resources.ApplyResources(groupboxDiagnoseFiles, "groupboxDiagnoseFiles");
			groupboxDiagnoseFiles.Name = "groupboxDiagnoseFiles";
			groupboxDiagnoseFiles.TabStop = false;
			// 
			// groupBox1
			// 
			resources.ApplyResources(groupBox1, "groupBox1");
			groupBox1.Controls.Add(cbWriteSnapshotsAsReal);
			groupBox1.Controls.Add(cbCMUSnapshots);
			groupBox1.Controls.Add(cbEnableSnapshots);
			groupBox1.Name = "groupBox1";
			groupBox1.TabStop = false;
			// 
			// cbCMUSnapshots
			// 
			resources.ApplyResources(cbCMUSnapshots, "cbCMUSnapshots");
			cbCMUSnapshots.Name = "cbCMUSnapshots";
			cbCMUSnapshots.UseVisualStyleBackColor = true;
			// 
			// cbEnableSnapshots
			// 
			resources.ApplyResources(cbEnableSnapshots, "cbEnableSnapshots");
			cbEnableSnapshots.Name = "cbEnableSnapshots";
			cbEnableSnapshots.UseVisualStyleBackColor = true;
			// 
			// cbWriteSnapshotsAsReal
			// 
			resources.ApplyResources(cbWriteSnapshotsAsReal, "cbWriteSnapshotsAsReal");
			cbWriteSnapshotsAsReal.Name = "cbWriteSnapshotsAsReal";
			cbWriteSnapshotsAsReal.UseVisualStyleBackColor = true;
			// 
			// HaicmonControl
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(groupBox1);
			Controls.Add(groupboxDiagnoseFiles);
			Controls.Add(groupBoxMemoryLimitions);
			Controls.Add(groupBoxSettings);
			Name = "HaicmonControl";
			Click += new EventHandler(btBrowse_Click);
			groupBoxSettings.ResumeLayout(false);
			groupBoxSettings.PerformLayout();
			((ISupportInitialize)pbInpBufFill.Properties).EndInit();
			groupBoxMemoryLimitions.ResumeLayout(false);
			groupBoxMemoryLimitions.PerformLayout();
			((ISupportInitialize)numUpDownMemory).EndInit();
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			ResumeLayout(false);
		}
	}
}
