using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using qualelia.Logging;

namespace qualelia.Utility
{
	/// <summary>
	/// Window that hosts the image server settings; Instance is the one currently open (null when
	/// none), PdaManager the server it configures.
	/// </summary>
	public class GarreNixForm : Form
	{
		private static GarreNixForm instance;

		public static GarreNixForm Instance { get { return instance; } }

		public IPdaServerManager2 PdaManager { get; set; }

		public GarreNixForm()
		{
			instance = this;
		}

		protected override void Dispose(bool disposing)
		{
			if (instance == this)
				instance = null;
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// Browses the folders (and files unless onlyFolders) of the server's file system through its
	/// file handler; networkPath is the starting path and, after OK, the chosen one. With browseOnly
	/// no folder can be created.
	/// </summary>
	public class NetworkForm : Form
	{
		public bool browseOnly;
		public bool onlyFolders;
		public string networkPath = "";

		private readonly IPdaServerManager2 manager;
		private readonly TreeView tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
		private readonly TextBox tbPath = new TextBox { Dock = DockStyle.Top };

		public NetworkForm(IPdaServerManager2 manager)
		{
			this.manager = manager;
			Text = "Network";
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(420, 400);
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			Controls.Add(tree);
			Controls.Add(tbPath);
			Controls.Add(buttons);
			AcceptButton = ok;
			CancelButton = cancel;
			tree.BeforeExpand += (s, e) => Fill(e.Node);
			tree.AfterSelect += (s, e) => tbPath.Text = (string)e.Node.Tag;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			tbPath.Text = networkPath;
			string root = String.IsNullOrEmpty(networkPath) ? "" : Path.GetPathRoot(networkPath);
			TreeNode rootNode = new TreeNode(String.IsNullOrEmpty(root) ? "\\\\" : root) { Tag = root };
			rootNode.Nodes.Add(new TreeNode());
			tree.Nodes.Add(rootNode);
			rootNode.Expand();
		}

		/// <summary>Lists the entries below the node's path on first expansion.</summary>
		private void Fill(TreeNode node)
		{
			if (node.Nodes.Count != 1 || node.Nodes[0].Tag != null)
				return;
			node.Nodes.Clear();
			try
			{
				IPdaServerFiles files = manager == null ? null : manager.GetServerSideFileHandler();
				FileSystemEntry[] entries = files == null ? null : files.Browse((string)node.Tag, false);
				if (entries == null)
					return;
				foreach (FileSystemEntry entry in entries)
				{
					if (entry.IsFile && onlyFolders)
						continue;
					TreeNode child = new TreeNode(entry.Name) { Tag = Path.Combine((string)node.Tag, entry.Name) };
					if (!entry.IsFile)
						child.Nodes.Add(new TreeNode());
					node.Nodes.Add(child);
				}
			}
			catch (Exception ex)
			{
				qualelia.Logging.qualeliaLogger.DebugFormat("Browsing {0} failed: {1}", node.Tag, ex.Message);
			}
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (DialogResult == DialogResult.OK)
				networkPath = tbPath.Text;
			base.OnFormClosing(e);
		}
	}
}
