/*
 * Shows a dialog where project files are added to a check-box tree of project, station and CPU
 * nodes, and address books are generated for the checked CPUs. AddProjects puts a placeholder node
 * under each file and queues LoadProjects on the thread pool. LoadProjects runs two tasks that
 * hand each result back to the UI thread through Invoke to OnProjectLoaded. Once both tasks end,
 * OnLoadProjectsFinished prunes cpuList and re-enables the buttons. Selecting a node fills the
 * text boxes, and edits there are written into the shared S7AdbCpu objects that serve as CPU node
 * keys and are persisted through cpuList.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using qualelia.S7Adb;
using qualelia.Utility;
using Crownwood.DotNetMagic.Controls;
using ICSharpCode.SharpZipLib.Zip;

namespace qualelia.Client.IoManager.S7Symbol
{
	/// <summary>
	/// Image indices into imageList1, in the order the strip bitmap is split by AddStrip in the
	/// constructor.
	/// </summary>
	internal class S7Images
	{
		public static readonly int ProjectFile = 5;
		public static readonly int Project = 0;
		public static readonly int Station = 1;
		public static readonly int CPU = 2;
		public static readonly int Alias = 4;
		public static readonly int Scl = 3;
		public static readonly int Error = 6;
		public static readonly int HwConfigFile = 7;
		public static readonly int ProjectLoadFirst = 8;
		/// <summary>
		/// The animation frames are 8 through 15, so the count is 15 - 8 + 1 = 8 frames for
		/// loadTimer_Tick to cycle through.
		/// </summary>
		public static readonly int ProjectLoadLast = 15; // self is included, next index is len
		public static readonly int TiaProjectFile = 16;
		public static readonly int TiaProject = 17;
		public static readonly int TiaCPU = 18;
	}


	public class S7AdbForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btAdd;
		private TreeControl tree;
		private System.Windows.Forms.Button btRemove;
		private System.Windows.Forms.Button btCreate;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.OpenFileDialog openProjectDialog;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbCpuName;
		private System.Windows.Forms.Timer loadTimer;
		private System.Windows.Forms.OpenFileDialog openHwConfigDialog;
		private System.Windows.Forms.TextBox tbHwConfig;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btHwBrowse;
		private ToolTip toolTip1;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Chooses between two Create flows: save a zip chosen by the user, or write into
		/// DestinationDir and close the dialog with OK.
		/// </summary>
		bool StandAlone = false;
		Font boldNodeFont = null;

		TreeCheckBoxProcessor ckProc = null;

        /// <summary>
        /// Persisted CPU settings, loaded in OnLoad and saved on close, after loading, removal and
        /// Create; its entries are the keys of the CPU nodes.
        /// </summary>
        S7AdbCpuList cpuList;
		/// <summary>
		/// Read only when not StandAlone; if null or empty, Create writes to ClientPath's "S7ADB"
		/// instead.
		/// </summary>
		public string DestinationDir;
        /// <summary>
        /// Holds the name of the CPU created last, or null when more than one CPU was selected for
        /// Create.
        /// </summary>
        public string LastCreatedAddressbook;

		public S7AdbForm() : this(true)
		{
		}

        /// <summary>
        /// Reference-only markers: projectTag tags project nodes for tree_AfterSelect, and
        /// loadObject tags the animated placeholder child.
        /// </summary>
        object projectTag = new object();
        object loadObject = new object();

		public S7AdbForm(bool bStandAlone)
		{
			StandAlone = bStandAlone;

			//
			// Required for Windows Form Designer support
			//

			InitializeComponent();

			// add here to enable translation
            openProjectDialog.Filter = Properties.Resources.S7AdbOpenProjectFilter2 + "|*.s7p;*.ap*;*.als*|" + Properties.Resources.S7AdbOpenProjectFilterAll;
			
			// Called before any other S7AddressbookGenerator use, including IsTiaProject in
			// AddProjects.
			S7AddressbookGenerator.Initialize();

            Bitmap b = Properties.Resources.S7AdbImages;
			// AddStrip cuts the bitmap into images of the list's size, and that order gives the
			// S7Images indices.
			imageList1.Images.AddStrip(b);

            boldNodeFont = new Font(tree.Font, FontStyle.Bold);

            ckProc = new TreeCheckBoxProcessor(tree);

            cpuList = new S7AdbCpuList();
            // Both lists exist before OnLoad or LoadPdaCpuList can call Load on them.
            this.pdaCpuList = new S7AdbCpuList();

            if (StandAlone)
            {
                StartPosition = FormStartPosition.CenterScreen;
                // ToString(3) gives major.minor.build in the title.
                this.Text = this.Text + " v" + GetType().Assembly.GetName().Version.ToString(3);
            }

            // The process bitness is appended in both modes.
            if (Environment.Is64BitProcess)
                this.Text = this.Text + " (x64)";
            else
                this.Text = this.Text + " (x86)";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}

				// The bold font is created by this form and shared by every CPU node, so it is
				// freed here exactly once.
				if (boldNodeFont != null)
				{
					boldNodeFont.Dispose();
					boldNodeFont = null;
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S7AdbForm));
			this.openProjectDialog = new System.Windows.Forms.OpenFileDialog();
			this.btAdd = new System.Windows.Forms.Button();
			this.tree = new Crownwood.DotNetMagic.Controls.TreeControl();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.btRemove = new System.Windows.Forms.Button();
			this.btCreate = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.tbCpuName = new System.Windows.Forms.TextBox();
			this.loadTimer = new System.Windows.Forms.Timer(this.components);
			this.openHwConfigDialog = new System.Windows.Forms.OpenFileDialog();
			this.tbHwConfig = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.btHwBrowse = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// openProjectDialog
			// 
			this.openProjectDialog.DefaultExt = "s7p";
			resources.ApplyResources(this.openProjectDialog, "openProjectDialog");
			// 
			// btAdd
			// 
			resources.ApplyResources(this.btAdd, "btAdd");
			this.btAdd.Name = "btAdd";
			this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
			// 
			// tree
			// 
			resources.ApplyResources(this.tree, "tree");
			this.tree.FocusNode = null;
			this.tree.HideLineNodes = null;
			this.tree.HotBackColor = System.Drawing.Color.Empty;
			this.tree.HotForeColor = System.Drawing.Color.Empty;
			this.tree.HotTrack = false;
			this.tree.ImageList = this.imageList1;
			this.tree.LabelEdit = false;
			this.tree.Name = "tree";
			this.tree.SelectedNode = null;
			this.tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
			this.tree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.OneNode;
			this.tree.SelectOnGotFocus = true;
			this.tree.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.tree_AfterSelect);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			resources.ApplyResources(this.imageList1, "imageList1");
			this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// btRemove
			// 
			resources.ApplyResources(this.btRemove, "btRemove");
			this.btRemove.Name = "btRemove";
			this.btRemove.Click += new System.EventHandler(this.btRemove_Click);
			// 
			// btCreate
			// 
			resources.ApplyResources(this.btCreate, "btCreate");
			this.btCreate.Name = "btCreate";
			this.btCreate.Click += new System.EventHandler(this.btCreate_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// tbCpuName
			// 
			resources.ApplyResources(this.tbCpuName, "tbCpuName");
			this.tbCpuName.Name = "tbCpuName";
			this.tbCpuName.TextChanged += new System.EventHandler(this.tbCpuName_TextChanged);
			// 
			// loadTimer
			// 
			this.loadTimer.Tick += new System.EventHandler(this.loadTimer_Tick);
			// 
			// openHwConfigDialog
			// 
			this.openHwConfigDialog.DefaultExt = "cfg";
			resources.ApplyResources(this.openHwConfigDialog, "openHwConfigDialog");
			// 
			// tbHwConfig
			// 
			resources.ApplyResources(this.tbHwConfig, "tbHwConfig");
			this.tbHwConfig.Name = "tbHwConfig";
			this.toolTip1.SetToolTip(this.tbHwConfig, resources.GetString("tbHwConfig.ToolTip"));
			this.tbHwConfig.TextChanged += new System.EventHandler(this.tbHwConfig_TextChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			this.toolTip1.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
			// 
			// btHwBrowse
			// 
			resources.ApplyResources(this.btHwBrowse, "btHwBrowse");
			this.btHwBrowse.Name = "btHwBrowse";
			this.btHwBrowse.UseVisualStyleBackColor = true;
			this.btHwBrowse.Click += new System.EventHandler(this.btHwBrowse_Click);
			// 
			// toolTip1
			// 
			this.toolTip1.AutomaticDelay = 200;
			this.toolTip1.AutoPopDelay = 10000;
			this.toolTip1.InitialDelay = 200;
			this.toolTip1.ReshowDelay = 40;
			this.toolTip1.ShowAlways = true;
			// 
			// S7AdbForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btHwBrowse);
			this.Controls.Add(this.tbHwConfig);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.tbCpuName);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.tree);
			this.Controls.Add(this.btCreate);
			this.Controls.Add(this.btRemove);
			this.Controls.Add(this.btAdd);
			this.Name = "S7AdbForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			using (new WaitCursor())
			{
				// Restores the saved list with the same null argument used by every Save call in
				// this form.
				cpuList.Load(null);
                // Reopens the remembered projects with bCheckCpus false, so restored CPUs start
                // unchecked.
                this.AddProjects(cpuList.GetProjects(), false);
			}
		}

		protected override void OnClosed(EventArgs e)
		{
            // Persists CPU names and hardware config paths edited in the text boxes.
            cpuList.Save(null);

			base.OnClosed (e);
		}

		private void btAdd_Click(object sender, System.EventArgs e)
		{
            if (openProjectDialog.ShowDialog(this) != DialogResult.OK)
                return;

			this.Cursor = Cursors.WaitCursor;
			// Repaints now so the closed dialog's area is redrawn under the wait cursor.
			this.Update();
			// A project added by hand gets its CPUs checked.
			this.AddProjects(new string[] { openProjectDialog.FileName }, true);
			this.Cursor = Cursors.Default;
		}

        /// <summary>
        /// Bundles both arguments because a WaitCallback takes a single state object.
        /// </summary>
        class LoadProjectArgs
        {
            public string[] Projects;
            public bool CheckCpus;

            public LoadProjectArgs(string[] projects, bool bCheckCpus)
            {
                this.Projects = projects;
                this.CheckCpus = bCheckCpus;
            }
        }

		private void AddProjects(string[] s7Projects, bool bCheckCpus)
		{
            if (s7Projects.Length == 0)
                return;

			// Paths are compared with root node texts case-insensitively; on a duplicate the
			// existing node is selected and the method returns without queuing a load.
			foreach (string file in s7Projects)
			{
				foreach (Node nn in tree.Nodes)
				{
					if (String.Compare(nn.Text, file, true) == 0)
					{
						nn.Select();
						MessageBox.Show(Properties.Resources.S7AdbDuplicateProject);
						return;
					}
				}

				// The path is the root's text, tag and key; OnProjectLoaded finds the root again
				// through GetNodeFromKey with that key.
				Node n = new Node(file, S7AddressbookGenerator.IsTiaProject(file) ? S7Images.TiaProjectFile : S7Images.ProjectFile);
				n.Tag = file;
				n.Key = file;
				n.Expanded = true;

				// The placeholder is animated by loadTimer_Tick until OnProjectLoaded clears it.
				Node loadNode = new Node(Properties.Resources.S7AdbProjectLoading, S7Images.ProjectLoadFirst);
				loadNode.Tag = loadObject;
				n.Nodes.Add(loadNode);

				tree.Nodes.Add(n);
				tree.SelectedNode = n;
			}

			// The buttons stay off until OnLoadProjectsFinished, so no add, remove or create can
			// overlap a background load.
			btAdd.Enabled = false;
			btRemove.Enabled = false;
			btCreate.Enabled = false;
			loadTimer.Enabled = true;

            // Loading runs off the UI thread; each tree change comes back through Invoke.
            ThreadPool.QueueUserWorkItem(new WaitCallback(LoadProjects), new LoadProjectArgs(s7Projects, bCheckCpus));
		}

        private delegate void ProjectLoadedHandler(string s7File, S7Program[] programs, Exception ex, bool bCheckCpu);

        /// <summary>
        /// Runs on a thread-pool thread and must not touch controls except through Invoke.
        /// </summary>
        private void LoadProjects(object state)
		{
            try
            {
                LoadProjectArgs plArgs = (LoadProjectArgs)state;

                string[] s7Projects = plArgs.Projects;

                List<string> s7ProjectFiles = new List<string>();
                List<string> tiaProjectFiles = new List<string>();

                foreach (string p in s7Projects)
                {
                    // Only an extension starting with ".s7p" goes to the first list; for example
                    // "a.s7p" goes there and "b.ap17" goes to tiaProjectFiles.
                    if (Path.GetExtension(p).ToLower().StartsWith(".s7p"))
                        s7ProjectFiles.Add(p);
                    else
                        tiaProjectFiles.Add(p);
                }

                // Two tasks, one per list, so both kinds load in parallel while files within a
                // list load one after another.
                Task[] t = new Task[2];
                for (int i = 0; i < 2; i++)
                {
                    // The list is passed as the task state and chosen when StartNew is called, so
                    // the lambda does not depend on the loop variable i.
                    t[i] = Task.Factory.StartNew(arg =>
                    {
                        foreach (string s7File in (List<string>)arg)
                        {
                            try
                            {
                                S7Program[] programs = S7AddressbookGenerator.GetPrograms(s7File);
                                // Invoke blocks until the UI thread has built the nodes, and a
                                // failing file becomes an error node without stopping the rest of
                                // its list.
                                Invoke(new ProjectLoadedHandler(OnProjectLoaded), new object[] { s7File, programs, null, plArgs.CheckCpus });
                            }
                            catch (Exception e)
                            {
                                Invoke(new ProjectLoadedHandler(OnProjectLoaded), new object[] { s7File, null, e, plArgs.CheckCpus });
                            }
                        }
                    }, i == 0 ? s7ProjectFiles : tiaProjectFiles);
                }

                // Both tasks must finish before the buttons are re-enabled and the list is pruned.
                Task.WaitAll(t);

                Invoke(new MethodInvoker(OnLoadProjectsFinished));
            }
            catch (Exception)
            {
                // in case form has been closed!
            }
		}

        private void OnProjectLoaded(string s7File, S7Program[] programs, Exception ex, bool bCheckCpu)
		{
			// Returns null when the root was removed while loading, and the result is dropped.
			Node n = tree.GetNodeFromKey(s7File);

            if (n == null)
                return;

			// Clearing removes the placeholder, which ends its animation.
			n.Nodes.Clear();

			if (ex != null)
			{
				// The error text gets no check box, so it can never be selected for Create.
				Node problem = new Node(ex.Message, S7Images.Error);
				problem.CheckStates = NodeCheckStates.NoBox;
				problem.ForeColor = System.Drawing.Color.Red;
				n.Nodes.Add(problem);
				tree.SelectedNode = n;
				return;
			}

			// With no programs the root is left without children.
			if (programs.Length != 0)
			{
                bool bTia = S7AddressbookGenerator.IsTiaProject(s7File);

				// The project node is named after the first program's Project value.
				Node project = new Node(programs[0].Project, bTia ? S7Images.TiaProject : S7Images.Project);
				project.CheckStates = NodeCheckStates.ThreeState;
				project.Expanded = true;
                project.Tag = projectTag;
				n.Nodes.Add(project);

				for (int i = 0; i < programs.Length; i++)
				{
					S7Program p = programs[i];
					Node station = null;
					// Programs are grouped under a station node found by matching its text;
					// programs without a station hang directly under the project node.
					if (!String.IsNullOrEmpty(p.Station))
					{
						foreach (Node nn in project.Nodes)
						{
							if (nn.Text == p.Station)
							{
								station = nn;
								break;
							}
						}

						if (station == null)
						{
							station = new Node(p.Station, S7Images.Station);
							station.CheckStates = NodeCheckStates.ThreeState;
							station.Expanded = true;
							station.Tag = p.Station;
							project.Nodes.Add(station);
						}
					}
					else
					{
						station = project;
					}

                    // Returns the list entry for this file and program, so names and hardware
                    // config saved earlier reappear, and that object becomes the node key.
                    S7AdbCpu ac = cpuList.GetCpu(s7File, p);

                    Node cpu = new Node(ac.ToString(), bTia ? S7Images.TiaCPU : S7Images.CPU);
					cpu.Tag = ac;
                    cpu.Key = ac;
					cpu.CheckStates = NodeCheckStates.ThreeState;
                    cpu.Checked = bCheckCpu;
					cpu.NodeFont = boldNodeFont;
					cpu.ForeColor = System.Drawing.Color.Blue;
					station.Nodes.Add(cpu);

                    // Ancestors are checked as well so the tree shows the new CPUs as selected.
                    if (bCheckCpu)
                    {
                        station.Checked = true;
                        project.Checked = true;
                        n.Checked = true;
                    }

                    // Selects the first CPU when nothing is selected, or the first CPU of a
                    // project added by hand.
                    if (tree.SelectedNode == null || (bCheckCpu && (i == 0)))
					    tree.SelectedNode = cpu;
				}
			}
		}

        private void OnLoadProjectsFinished()
		{
			loadTimer.Enabled = false;

            // Walking backwards keeps RemoveAt from shifting entries not yet visited; CPUs with no
            // node in the tree are dropped before saving.
            for (int i = cpuList.Count - 1; i >= 0; i--)
            {
                S7AdbCpu cpu = cpuList[i];
                if (tree.GetNodeFromKey(cpu) == null)
                    cpuList.RemoveAt(i);
            }
            cpuList.Save(null);

			btAdd.Enabled = true;
			// Remove and Create are enabled only while at least one CPU is listed.
			btRemove.Enabled = (cpuList.Count > 0);
			btCreate.Enabled = (cpuList.Count > 0);
		}

		private void loadTimer_Tick(object sender, EventArgs e)
		{
            foreach (Node n in tree.Nodes)
            {
				// Only a first child tagged loadObject is animated, which is the placeholder while
				// loading runs.
				if (n.Nodes.Count == 0)
					continue;
				Node nn = n.Nodes[0];
				if (nn.Tag != loadObject)
					continue;

				// Example: image 15 gives index 7, and (7 + 1) % 8 = 0 wraps back to image 8.
				int index = (nn.ImageIndex - S7Images.ProjectLoadFirst);
				int count = (S7Images.ProjectLoadLast - S7Images.ProjectLoadFirst) + 1;
				index = (index + 1) % count;
				int imageIndex = S7Images.ProjectLoadFirst + index;
				nn.SelectedImageIndex = nn.ImageIndex = imageIndex;
			}
		}


		private void btRemove_Click(object sender, System.EventArgs e)
		{
			if (tree.SelectedNode == null)
				return;

			// find project node
			Node projectNode = tree.SelectedNode;
			// Walks up to the root, whose tag is the file path.
			while (projectNode.Parent != null)
				projectNode = projectNode.Parent;

			// get s7 file name
			string s7File = projectNode.Tag as string;

            cpuList.DeleteCpus(s7File);

			// select next in tree
			Node ss = projectNode.NextSiblingNode;
			if (ss == null)
				ss = projectNode.PreviousSiblingNode;

			tree.SelectedNode = ss;
			if (ss == null)
				this.tree_AfterSelect(tree, new NodeEventArgs(null));

			// The node is removed only after the selection has moved off it.
			projectNode.Remove();

            cpuList.Save(null);
		}

		void RefreshCpuNode(S7AdbCpu cpu)
		{
			Node n = tree.GetNodeFromKey(cpu);
			if (n == null)
				return;
			// Uses the same ToString text as OnProjectLoaded so a renamed CPU shows its new name.
			n.Text = cpu.ToString();
		}

		/// <summary>
		/// Set while this form writes the text boxes itself, so the TextChanged handlers do not
		/// copy those values back into a CPU.
		/// </summary>
		bool bIgnoreTextChange = false;

		/// <summary>
		/// Chooses by tag type: a CPU node enables name editing, and its hardware config field is
		/// enabled unless the CPU is TIA; other nodes leave the name disabled.
		/// </summary>
		private void tree_AfterSelect(TreeControl tc, NodeEventArgs e)
		{
            object tag = e.Node!=null? e.Node.Tag : null;
            var cpu = tag as S7AdbCpu;
			if (cpu != null)
			{
				bIgnoreTextChange = true;
				tbCpuName.Text = cpu.CpuName;
				tbHwConfig.Text = cpu.HwConfigFile;
				bIgnoreTextChange = false;

				tbCpuName.Enabled = true;
                tbHwConfig.Enabled = !cpu.IsTia;
                btHwBrowse.Enabled = !cpu.IsTia;
			}
			else if (tag is string && e.Node.Nodes.Count > 0)
			{
                cpu = (e.Node.Nodes[0].Tag as S7AdbCpu);
                if (cpu != null)
                {
                    bIgnoreTextChange = true;
                    tbCpuName.Text = "";
                    tbHwConfig.Text = cpu.HwConfigFile;
                    bIgnoreTextChange = false;

                    tbCpuName.Enabled = false;
                    tbHwConfig.Enabled = true;
                    btHwBrowse.Enabled = true;
                }
                else
                {
                    bIgnoreTextChange = true;
                    tbCpuName.Text = "";
                    tbHwConfig.Text = "";
                    bIgnoreTextChange = false;

                    tbCpuName.Enabled = false;
                    tbHwConfig.Enabled = false;
                    btHwBrowse.Enabled = false;
                }
			}
            else if (tag == projectTag && e.Node.Nodes.Count > 0)
            {
                cpu = (e.Node.Nodes[0].Tag as S7AdbCpu);
                bIgnoreTextChange = true;
                tbCpuName.Text = "";
                tbHwConfig.Text = "";
                bIgnoreTextChange = false;

                tbCpuName.Enabled = false;
                tbHwConfig.Enabled = false;
                btHwBrowse.Enabled = false;
            }
			else
			{
				bIgnoreTextChange = true;
				tbCpuName.Text = "";
				tbHwConfig.Text = "";
				bIgnoreTextChange = false;

				tbCpuName.Enabled = false;
				tbHwConfig.Enabled = false;
				btHwBrowse.Enabled = false;
			}
		}

		private void tbCpuName_TextChanged(object sender, System.EventArgs e)
		{
			if (bIgnoreTextChange)
				return;

			// The name box is enabled only while a CPU node is selected, so SelectedNode is
			// expected to be non-null here.
			S7AdbCpu cpu = tree.SelectedNode.Tag as S7AdbCpu;
			if (cpu == null)
				return;

			cpu.CpuName = tbCpuName.Text;
			RefreshCpuNode(cpu);

			// When the value read back from the CPU differs from what was typed, the box shows the
			// stored value with the caret kept in place.
			if (cpu.CpuName != tbCpuName.Text)
			{
				bIgnoreTextChange = true;
				int selStart = tbCpuName.SelectionStart;
				tbCpuName.Text = cpu.CpuName;
				tbCpuName.SelectionStart = selStart;
				bIgnoreTextChange = false;
			}
		}

		private void tbHwConfig_TextChanged(object sender, System.EventArgs e)
		{
			if (bIgnoreTextChange)
				return;

            Node n;

            // For a CPU node the file is applied to all its sibling CPUs under the parent; for a
            // station node, to all its direct CPU children.
            if (tree.SelectedNode.Tag is S7AdbCpu)
                n = tree.SelectedNode.Parent;
            else if (tree.SelectedNode.Tag is string)
                n = tree.SelectedNode;
            else
                return;

		    string hwConfigFile = this.tbHwConfig.Text;
            foreach (Node cn in n.Nodes)
            {
                S7AdbCpu cpu = cn.Tag as S7AdbCpu;
                if (cpu != null)
                    cpu.HwConfigFile = hwConfigFile;
            }
		}

		private void btHwBrowse_Click(object sender, System.EventArgs e)
		{
			// Choosing a file sets the text, which raises tbHwConfig_TextChanged and updates the
			// CPUs.
			this.openHwConfigDialog.FileName = this.tbHwConfig.Text;
			if (this.openHwConfigDialog.ShowDialog(this) == DialogResult.OK)
			{
				this.tbHwConfig.Text = this.openHwConfigDialog.FileName;
			}
		}

        /// <summary>
        /// The second list is used only for the overwrite warning in btCreate_Click; a missing file
        /// or failed load leaves it as it was.
        /// </summary>
        public void LoadPdaCpuList(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                return;
            try
            {
                pdaCpuList.Load(fileName);
            }
            catch (Exception)
            {
            }
        }

		/// <summary>
		/// Results follow cpuList order, and btCreate_Click matches creationForm.Success[i] to this
		/// list by index.
		/// </summary>
		private List<S7AdbCpu> GetSelectedCpus()
		{
			List<S7AdbCpu> selectedCpus = new List<S7AdbCpu>();

            foreach (S7AdbCpu cpu in cpuList)
            {
                Node n = tree.GetNodeFromKey(cpu);

                if (n != null && n.Checked)
                    selectedCpus.Add(cpu);
			}
			return selectedCpus;
		}

        private void btCreate_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Saves first so edits persist even if Create is cancelled later.
                cpuList.Save(null);

                // find all checked cpus
                List<S7AdbCpu> selectedCpus = GetSelectedCpus();

                if (selectedCpus.Count == 0)
                    return;

                // Check for duplicate cpu name
                foreach (S7AdbCpu cpu in selectedCpus)
                {
                    // A duplicate name in this form's own list stops Create outright.
                    S7AdbCpu dupCpu = cpuList.FindCpuWithDuplicateName(cpu);
                    if (dupCpu != null)
                    {
                        MessageBox.Show(string.Format(Properties.Resources.S7AdbDuplicateCPUName, cpu.CpuName), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // A duplicate in the second list only warns, and No is the default button.
                    dupCpu = this.pdaCpuList.FindCpuWithDuplicateName(cpu);
                    if (dupCpu != null)
                    {
                        if (MessageBox.Show(string.Format(Properties.Resources.S7AdbDuplicateCPUNameOverwrite, cpu.CpuName, dupCpu.ProjectFile, cpu.ProjectFile), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                            return;
                    }
                }

                Stream zipStream = null;
                string destinationDir;
                if (StandAlone)
                {
                    SaveFileDialog dlg = new SaveFileDialog();
                    dlg.AddExtension = true;
                    dlg.DefaultExt = "zip";
                    dlg.FileName = "addressbooks.zip";
                    dlg.Filter = Properties.Resources.S7AdbSaveFilter;
                    if (dlg.ShowDialog() != DialogResult.OK)
                        return;

                    // The zip file is created before generation, and files are written into a
                    // fresh GUID-named temporary directory.
                    zipStream = File.Create(dlg.FileName);
                    destinationDir = ClientPath.GetAbsolutePath(Guid.NewGuid().ToString());
                    Directory.CreateDirectory(destinationDir);
                }
                else
                {
                    if (!String.IsNullOrEmpty(this.DestinationDir))
                        destinationDir = this.DestinationDir;
                    else
                        destinationDir = ClientPath.GetAbsolutePath("S7ADB");
                }

                // The modal progress form does the generation and fills Success for each selected
                // CPU.
                S7AdbProgressForm creationForm = new S7AdbProgressForm(selectedCpus, destinationDir);
                creationForm.ShowDialog(this);

                // Successful CPUs are unchecked so a second Create skips them; because the loop
                // runs backwards, the lowest-index success sets LastCreatedAddressbook last.
                for (int i = creationForm.Success.Length - 1; i >= 0; i--)
                {
                    if (creationForm.Success[i])
                    {
                        S7AdbCpu cpu = selectedCpus[i];
                        Node n = tree.GetNodeFromKey(cpu);
                        if (n != null)
                        {
                            n.Checked = false;

                            LastCreatedAddressbook = cpu.CpuName;
                        }
                    }
                }

                if (selectedCpus.Count > 1)
                    LastCreatedAddressbook = null;

                // Only the .adr and .agl files in the temporary directory are packed, and the
                // directory is deleted afterwards.
                if (StandAlone)
                {
                    ZipOutputStream s = new ZipOutputStream(zipStream);
                    // set to maximum compression
                    s.SetLevel(9);

                    // disable zip64
                    s.UseZip64 = UseZip64.Off;

                    // add all adr files
                    string[] adrFiles = Directory.GetFiles(destinationDir, "*.adr");
                    for (int i = 0; i < adrFiles.Length; i++)
                        AddFileToZip(s, adrFiles[i]);

                    // add all agl files
                    string[] aglFiles = Directory.GetFiles(destinationDir, "*.agl");
                    for (int i = 0; i < aglFiles.Length; i++)
                        AddFileToZip(s, aglFiles[i]);

                    s.Finish();
                    s.Close();

                    Directory.Delete(destinationDir, true);
                }
                else
                {
                    // The dialog closes with OK only when no checked CPU remains, so failed ones
                    // keep it open.
                    selectedCpus = GetSelectedCpus();
                    if (selectedCpus.Count == 0)
                        DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ee)
            {
                // Any failure along the way is reported in a message box and the dialog stays
                // open.
                MessageBox.Show(ee.Message);
            }
        }

        private void AddFileToZip(ZipOutputStream zip, string filePath)
        {
            FileStream fs = File.OpenRead(filePath);
            // Reads the whole file into memory before writing it to the zip.
            byte[] data = new byte[fs.Length];
            fs.Read(data, 0, data.Length);
            fs.Close();

            // The entry name is the bare file name, so the archive has no folders.
            ZipEntry entry = new ZipEntry(Path.GetFileName(filePath));
            zip.PutNextEntry(entry);

            zip.Write(data, 0, data.Length);
        }

        /// <summary>
        /// CPU list from LoadPdaCpuList, checked for name clashes when creating address books.
        /// </summary>
        S7AdbCpuList pdaCpuList;
	}
}
