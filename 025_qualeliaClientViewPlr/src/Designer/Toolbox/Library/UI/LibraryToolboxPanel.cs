/*
 * Hosts the control library toolbox: a toolstrip with New and Open above a tree of the loaded
 * libraries. Init creates and loads the ControlLibraryStore, then btViewTree_Click builds a fresh
 * LibraryTreeView over it. Every store change the tree reports is saved at once. The tree's drag
 * and pick events are re-raised by the panel for whatever hosts it. New and Open change the store
 * and then rebuild the tree so it shows the result.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using qualelia.Client.View.Plr.Designer.Toolbox.Library.Tree;
using System.Drawing.Design;
using qualelia.Client.View.Plr.Properties;
using qualelia.View.Utility.TaskDialog;
using System.IO;

namespace qualelia.Client.View.Plr.Designer.Toolbox.Library.UI
{
	public class LibraryToolboxPanel : UserControl
	{
		private ControlLibraryStore controlLibraryStore;
		private Control currentView;
		private IViewHost3 host;
		private IContainer components = null;
		private ToolStrip toolstrip;
		private ToolStripButton open;
		private LibraryTreeView libraryTreeView;
		private ToolStripButton newButton;

		public delegate void ToolPickedHandler(ToolboxItem toolboxItem);

		public event EventHandler BeginDrag;
		public event DragDropEventHandler EndDrag;
		public event ToolPickedHandler ToolPicked;

		public LibraryToolboxPanel(IViewHost3 host)
		{
			this.host = host;
			InitializeComponent();
			Init();
		}

		public void Init()
		{
			controlLibraryStore = new ControlLibraryStore(host);
			controlLibraryStore.LoadStore();
			
			btViewTree_Click(this, null);
		}


		private void open_Click(object sender, EventArgs e)
		{
			var d = new OpenFileDialog()
			{
				InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
				Filter = Resources.ControlLibraryFileFilter
			};

			if (d.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}

			bool cancelImport = false;

			// check if library file with the same name is already loaded
			var selectedFilePath = d.FileName;
			// A clash means a loaded library already has the same name as the picked file without
			// its extension. For example, picking a file named Widgets with any extension clashes
			// with a loaded library named Widgets.
			var clash = this.controlLibraryStore.LoadedControlLibraries.FirstOrDefault(library => library.Name == Path.GetFileNameWithoutExtension(selectedFilePath));

			if (clash != null)
			{
				var answer = cTaskDialog.ShowCommandBox(this.FindForm(),
					Resources.DuplicateLibrary_Title,
					string.Format(Resources.DuplicateLibrary_MainMessage, clash.Name),
					Resources.DuplicateLibrary_Question,
					string.Empty, string.Empty, string.Empty,
					Resources.DuplicateLibrary_OptionOverwrite + "|" +
					Resources.DuplicateLibrary_OptionRenameImported + "|" +
					Resources.DuplicateLibrary_OptionDoNotImport,
					true,
					eSysIcons.Question, eSysIcons.Question);
				// The answer indexes the options in their "|" order. 0 closes the existing library
				// before loading, and 1 loads the file without closing anything. Any other result
				// cancels the import and leaves the tree as it was.
				if (answer == 0)
				{
					controlLibraryStore.Close(clash);
					controlLibraryStore.Load(d.FileName);
				}
				else if (answer == 1)
				{
					controlLibraryStore.Load(d.FileName);
				}
				else
				{
					cancelImport = true;
				}
			}
			else
			{
				controlLibraryStore.Load(d.FileName);
			}

			if (!cancelImport)
			{
				this.libraryTreeView.ControlLibraryStore = controlLibraryStore;

				btViewTree_Click(this, null);
			}
		}

		private void listView_Changed(object sender, EventArgs e)
		{
			controlLibraryStore.SaveStore();
		}

		private void listView_BeginDrag(object sender, EventArgs e)
		{
			BeginDrag?.Invoke(this, null);
		}

		private void listView_EndDrag(object sender, object dragDropHandler)
		{
			EndDrag?.Invoke(this, dragDropHandler);
		}

		/// <summary>
		/// Builds a new tree on each call rather than refreshing the old one, and wires its events
		/// before it is shown. The previous view is removed and disposed.
		/// </summary>
		private void btViewTree_Click(object sender, EventArgs e)
		{
			var view = new LibraryTreeView
			{
				ControlLibraryStore = controlLibraryStore,
			};
			view.Init(host);
			view.Changed += listView_Changed;
			view.BeginDrag += listView_BeginDrag;
			view.EndDrag += listView_EndDrag;
			view.ToolPicked += OnToolPicked;
			view.EditEnabled = true;

			if (currentView != null)
			{
				Controls.Remove(currentView);
				currentView.Dispose();
			}

			currentView = view;
			// Clearing and then adding the tree before the toolstrip relies on WinForms laying out
			// the later-added control first. The fill-docked tree therefore takes the space left
			// after the toolstrip is placed.
			Controls.Clear();
			Controls.Add(view);
			Controls.Add(toolstrip);
			view.Dock = DockStyle.Fill;
		}

		private void OnToolPicked(ToolboxItem toolboxItem)
		{
			ToolPicked?.Invoke(toolboxItem);
		}

		private void newButton_Click(object sender, EventArgs e)
		{
			// Adds an empty library to the store and rebuilds the tree so the new library appears.
			this.controlLibraryStore.NewLibrary();
			btViewTree_Click(null, null);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(LibraryToolboxPanel));
			this.toolstrip = new System.Windows.Forms.ToolStrip();
			this.newButton = new System.Windows.Forms.ToolStripButton();
			this.open = new System.Windows.Forms.ToolStripButton();
			this.libraryTreeView = new qualelia.Client.View.Plr.Designer.Toolbox.Library.Tree.LibraryTreeView();
			this.toolstrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolstrip
			// 
			this.toolstrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.newButton,
				this.open});
			resources.ApplyResources(this.toolstrip, "toolstrip");
			this.toolstrip.Name = "toolstrip";
			// 
			// newButton
			// 
			this.newButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.newButton.Image = qualelia.Client.View.Plr.Properties.Resources.newImage;
			resources.ApplyResources(this.newButton, "newButton");
			this.newButton.Name = "newButton";
			this.newButton.Click += new System.EventHandler(this.newButton_Click);
			// 
			// open
			// 
			this.open.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.open.Image = qualelia.Client.View.Plr.Properties.Resources.open_Image;
			resources.ApplyResources(this.open, "open");
			this.open.Name = "open";
			this.open.Click += new System.EventHandler(this.open_Click);
			// 
			// libraryTreeView
			// 
			this.libraryTreeView.ControlLibraryStore = null;
			resources.ApplyResources(this.libraryTreeView, "libraryTreeView");
			this.libraryTreeView.EditEnabled = false;
			this.libraryTreeView.Name = "libraryTreeView";
			// 
			// LibraryToolboxPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.libraryTreeView);
			this.Controls.Add(this.toolstrip);
			this.Name = "LibraryToolboxPanel";
			this.toolstrip.ResumeLayout(false);
			this.toolstrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
