/*
 * Provides a settings panel that shows analog modules, their valid signals and the image triggers
 * attached to each signal as a checkable tree, with an editor panel on the right that changes with
 * the selected node. LoadData takes an ArchiverLevelData and rebuilds the tree from the IO
 * configuration and the level's image trigger configuration. Triggers whose module or signal is
 * not in the IO configuration get placeholder nodes. Selecting a node first stores the edits of
 * the editor now shown, then loads the trigger, camera file name or server editor for it. Add,
 * remove, copy, paste and drag-and-drop change the server configs' trigger lists first and then
 * rebuild only the affected signal node; SaveData writes pending editor edits and checkbox states
 * back unless the level is locked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client.Properties;
using qualelia.Data;
using qualelia.Plugins;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;
using qualelia.Client;
using qualelia.Utility;


namespace qualelia.UI
{
	/// <summary>
	/// User control for configuring image triggers
	/// </summary>
	public partial class ArchiverImageTriggersCtrl : UserControl, ISettingsControl, IImageTriggerOwner
	{
		/// <summary>
		/// Never assigned, so it keeps the default 0 and module nodes use the first image of the
		/// strip; the other indexes pick later 16x16 images of the same strip.
		/// </summary>
		readonly int                             imgModule;
		/// <summary>
		/// Marks placeholder module nodes; RebuildSignalNode checks this image index to decide
		/// whether an emptied module node may be dropped.
		/// </summary>
		readonly int                             imgMissingModule         = 1; // module
		readonly int                             imgSignal        = 2; // analog
		/// <summary>
		/// Marks placeholder signal nodes; only nodes with this image index are removed when their
		/// last trigger goes.
		/// </summary>
		readonly int                             imgMissingSignal       = 3; // non existing signal
		readonly int                             imgTrigger      = 4; // image trigger channel
		readonly int                             imgAdd        = 5; // tab add
		readonly int                             imgRemove       = 6; // tab remove
		ServerConnection server;
		/// <summary>
		/// Computed once in the Server setter, so it does not follow later changes of the
		/// connection state.
		/// </summary>
		bool                                     isConnected;
		ImageTriggerCtrl triggerCtrl;
		CameraFileNameCtrl cameraCtrl;
		ImageServerCtrl serverCtrl;

		CIoConfig                                ioConfig;
		ArchiverLevelConfiguration               levelConfig;
		TreeStateHelper treeState;
		bool                                     locked;
		ImageList                                imageList;
		/// <summary>
		/// While true, tree_AfterSelect ignores selection changes, so rebuilding or reselecting
		/// nodes does not flush and reload the editor panels.
		/// </summary>
		bool                                     suppressSelect;

		#region constructor

		public ArchiverImageTriggersCtrl()
		{
			InitializeComponent();

			imageList = new ImageList();
			imageList.ImageSize = new Size(16, 16);
			imageList.ColorDepth = ColorDepth.Depth24Bit;
			imageList.TransparentColor = Color.Magenta;
			// AddStrip cuts the strip bitmap into 16x16 images in order, which is what the img*
			// indexes refer to.
			imageList.Images.AddStrip(Resources.ImageTriggerImages);

			tree.ImageList = imageList;
			treeState = new TreeStateHelper(tree);

			toolStrip1.ImageList = imageList;
			btAdd.ImageIndex = imgAdd;
			btRemove.ImageIndex = imgRemove;
			btRemove.Enabled = false;
			// Must run after InitializeComponent, because the menu items copy the text and image
			// of the toolbar buttons.
			InitContextMenu();

			triggerCtrl = new ImageTriggerCtrl(this);
			cameraCtrl = new CameraFileNameCtrl();
			serverCtrl = new ImageServerCtrl(this);
		}

		#endregion

		#region UserControl members

		/// <summary>
		/// Setting a server passes its name and connection state to the server editor; null gives
		/// an empty name and not connected.
		/// </summary>
		public ServerConnection Server
		{
			get
			{
				return server;
			}

			set
			{
				server = value; 
				isConnected = server != null && server.IsConnected();
				serverCtrl.SetServer(server != null ? server.ServerName : "", isConnected);
			}
		}

		public bool IsConnected
		{
			get { return isConnected; }
		}

		#endregion

		#region ISettingsControl Members

		/// <summary>
		/// Rebuilds the tree only when the IO or level configuration is a different object than
		/// before, or when the level is locked; otherwise only the lock state of the toolbar is
		/// refreshed.
		/// </summary>
		public void LoadData(object a)
		{
			data = (ArchiverLevelData)a;

			bool changed = false;
			if (ioConfig != data.IoConfig)
			{
				ioConfig = data.IoConfig;
				changed = true;
			}

			if (levelConfig != data.LevelConfig)
			{
				levelConfig = data.LevelConfig;
				changed = true;
			}

			// A locked level always forces a rebuild, even when both configurations are the same
			// objects.
			changed |= levelConfig.Locked;
			locked = levelConfig.Locked;
			toolStrip1.Enabled = !locked;

			// nothing has changed
			if (!changed)
				return;

			// The trigger editor receives the IO configuration before the tree is filled and a
			// node is selected.
			triggerCtrl.SetIoConfig(ioConfig);
			FillTree();

			// Selects the first trigger of the first server by its key; with servers but no
			// triggers the first module node is selected, and with no servers the selection is
			// left as FillTree cleared it.
			if (levelConfig.ImageTriggerConfiguration.Servers.Count > 0)
			{
				if (levelConfig.ImageTriggerConfiguration.Servers[0].Triggers.Count > 0)
				{
					tree.SelectedNode = tree.GetNodeFromKey(levelConfig.ImageTriggerConfiguration.Servers[0].Triggers[0].Id.ToString());
				}
				else if (tree.Nodes.Count > 0)
					tree.SelectedNode = tree.Nodes[0];
				else
					tree.SelectedNode = null;
			}
		}

		/// <summary>
		/// Does nothing when locked. Otherwise each editor first applies its pending edits, then
		/// the checkboxes of all trigger nodes are written into their Active flags.
		/// </summary>
		public void SaveData()
		{
			if (locked)
				return;

			triggerCtrl.ApplyChanges();
			cameraCtrl.ApplyChanges();
			serverCtrl.ApplyChanges();
			SaveCheckStates(tree.Nodes);
		}

		private ArchiverLevelData data;
		#endregion

		///<summary> Lock controls </summary>
		public void LockControls()
		{
			tree.Locked = locked;
			pnlRight.Enabled = !locked;
		}

		#region private members

		///<summary>Populates tree with modules,signals,triggers</summary>
		private void FillTree()
		{
			tree.SelectedNode = null;
			treeState.Updating = true;
			tree.Nodes.Clear();
			int i;
			
			//Fill treeview with servers
			foreach (CModule module in ioConfig.Modules)
			{
				if (module.ModuleType != (int)ModuleType.Analog)
					continue;

				Node node = new Node(string.Format("{0}. {1}", module.ModuleNr, module.Name), imgModule);
				node.Tag = module;
				node.Key = module.ModuleNr.ToString();
				// Called for every analog module on each fill, before the trigger pass walks the
				// servers.
				levelConfig.ImageTriggerConfiguration.AddServer(module);

				foreach (CSignal signal in module.Analog)
				{
					// Only valid (active) signals are displayed in tree
					if (signal.Valid)
					{
						Node n2 = new Node(string.Format("{0}:{1}: {2}", signal.Id.ModuleNr, signal.Id.SignalNr, signal.Name), imgSignal);
						n2.Tag = signal;
						n2.Key = signal.Id.ToString();
						node.Nodes.Add(n2);
					}
				}

				tree.Nodes.Add(node);
			}

            //fill treeview with triggers
			i = 0;
			foreach (ImageTriggerServerConfig serverConfig in levelConfig.ImageTriggerConfiguration.Servers)
			{
				foreach (ImageTriggerChannelConfiguration triggerConfig in serverConfig.Triggers)
				{
					// The trigger's camera index is used as the signal number, so a trigger hangs
					// under the signal that acts as its camera.
					SignalId id = new SignalId((int)triggerConfig.Id.ModuleNr, triggerConfig.CameraIndex, false);
					Node csnode = tree.GetNodeFromKey(id.ToString());
					if (csnode == null)
					{
						Node parent = tree.GetNodeFromKey(triggerConfig.Id.ModuleNr.ToString());
						if (parent == null)
						{
							int ioNr = (int)triggerConfig.Id.ModuleNr;
							// Looks the module up in all IO modules, not only analog ones, so a
							// non-analog module still gives its name to the placeholder.
							CModule mod = Array.Find(ioConfig.Modules, delegate (CModule m) { return (m.ModuleNr == ioNr); });

							if (mod != null)
							{
								parent = new Node(string.Format("{0}. {1}", triggerConfig.Id.ModuleNr, mod.Name + " " + Texts.Get("ModuleUnavailable")), imgMissingModule);
								parent.Tag = mod;
							}
							else
							{
								parent = new Node(string.Format("{0}. {1}", triggerConfig.Id.ModuleNr, Texts.Get("ModuleUnavailable")), imgMissingModule);
								// With no module of that number a dummy analog module without
								// signals is used as the tag, so selecting the node still shows
								// the server editor.
								CModule module = new CModule("dummy", ioNr, 0, (int)ModuleType.Analog, new CSignal[0], new CSignal[0]);
								parent.Tag = module;

							}
							parent.Key = ioNr.ToString();

							// Keeps top-level nodes in ascending module number; every key is a
							// module number string, so int.Parse holds. Example: keys "1" and "3"
							// and ioNr 2 stop the loop at i = 1, inserting between them.
							i = 0;
							while (i < tree.Nodes.Count)
							{
								if (ioNr < int.Parse((string)tree.Nodes[i].Key))
									break;

								i++;
							}
							tree.Nodes.Insert(i, parent);
						}
						//find the signalname
						CSignal sig = ioConfig.Search(id);
						if (sig != null)
						{
							csnode = new Node(string.Format("{0}:{1}: {2}", id.ModuleNr, id.SignalNr, sig.Name + " " + Texts.Get("ModuleUnavailable")), imgMissingSignal);
							csnode.Tag = sig;
						}
						else
						{
							csnode = new Node(string.Format("{0}:{1}: {2}", id.ModuleNr, id.SignalNr, Texts.Get("ModuleUnavailable")), imgMissingSignal);
							CSignal signal = new CSignal(id, csnode.Text, "", DataType.dtFloat, 100000, false, false, "", "");
							csnode.Tag = signal;

						}
						csnode.Key = id.ToString();

						// Inserts the placeholder signal before the first sibling whose SignalId
						// compares greater, keeping signal order.
						i = 0;
						while (i < parent.Nodes.Count)
						{
							if (id.CompareTo(SignalId.Parse((string)parent.Nodes[i].Key)) < 0)
								break;

							i++;
						}

						parent.Nodes.Insert(i, csnode);
					}

					Node node = new Node(string.Format("{0}.{1}: {2}", triggerConfig.Id.ModuleNr, triggerConfig.Id.SignalNr, triggerConfig.Name), imgTrigger);
					node.Tag = triggerConfig;
					node.Key = triggerConfig.Id.ToString();
					node.CheckState = triggerConfig.Active ? Crownwood.DotNetMagic.Controls.CheckState.Checked : Crownwood.DotNetMagic.Controls.CheckState.Unchecked;

					// Trigger nodes are placed in ascending trigger Id order under their signal
					// node.
					i = 0;
					while (i < csnode.Nodes.Count)
					{
						if (triggerConfig.Id.CompareTo(((ImageTriggerChannelConfiguration)csnode.Nodes[i].Tag).Id) < 0)
							break;

						i++;
					}
					csnode.Nodes.Insert(i, node);
				}
			}

			tree.ExpandAll();
			treeState.RestoreState();
			treeState.Updating = false;
		}

		/// <summary>
		/// Swaps the right panel by the tag type of the selected node. The panel is only replaced
		/// when the needed editor is not already shown, so staying on one node type keeps the same
		/// editor.
		/// </summary>
		private void tree_AfterSelect(TreeControl tree, NodeEventArgs e)
		{
			if (suppressSelect)
				return;

			if (e.Node == null)
			{
				ShowTrigger(null);
				return;
			}			

			if (e.Node.Tag is ImageTriggerChannelConfiguration)
			{
				// add a imagetrigger panel if needed
				if (!pnlRight.Controls.Contains(triggerCtrl))
				{
					pnlRight.Controls.Clear();
					pnlRight.Controls.Add(triggerCtrl);
				}

				// initiate
				ImageTriggerChannelConfiguration trigger = (ImageTriggerChannelConfiguration)e.Node.Tag;

				ShowTrigger(trigger);				
			}
			else if (e.Node.Tag is CSignal)
			{
				// add a camera filename panel if needed
				if (!pnlRight.Controls.Contains(cameraCtrl))
				{
					pnlRight.Controls.Clear();
					pnlRight.Controls.Add(cameraCtrl);
				}

				CSignal signal = (CSignal)e.Node.Tag;
				foreach (ImageTriggerServerConfig config in levelConfig.ImageTriggerConfiguration.Servers)
				{
					if (config.ModuleNr == signal.Id.ModuleNr)
					{
						// Every server config with the module number of the signal is loaded; the
						// signal number is passed as the camera index.
						ShowCameraConfig(config, (int)signal.Id.SignalNr);
					}
				}

				ShowTrigger(null);
			}
			else if (e.Node.Tag is CModule)
			{
				// add a server panel if needed
				if (!pnlRight.Controls.Contains(serverCtrl))
				{
					pnlRight.Controls.Clear();
					pnlRight.Controls.Add(serverCtrl);
				}

				CModule module = e.Node.Tag as CModule;


				foreach (ImageTriggerServerConfig config in levelConfig.ImageTriggerConfiguration.Servers)
				{
					if (config.ModuleNr == module.ModuleNr)
					{
						ShowServerConfig(config);
					}
				}
				ShowTrigger(null);
			}
			else
			{
				pnlRight.Controls.Clear();
				ShowTrigger(null);
			}
		}

		/// <summary>
		/// Remove and copy act only on triggers, so they are off for module nodes. ApplyChanges
		/// stores the edits of the previously shown config before LoadData replaces it.
		/// </summary>
		private void ShowServerConfig(ImageTriggerServerConfig config)
		{
			btRemove.Enabled = false;
			btCopy.Enabled = false;

			serverCtrl.ApplyChanges();
			serverCtrl.LoadData(config, locked);
		}

		private void ShowCameraConfig(ImageTriggerServerConfig config, int signal)
		{
			btRemove.Enabled = false;
			btCopy.Enabled = false;

			cameraCtrl.ApplyChanges();
			// The signal number is used directly as an index into CameraConfigs.
			cameraCtrl.LoadData(config.CameraConfigs[signal], config.FileConfig, locked);
		}

		/// <summary>
		/// Walks the whole tree recursively; only nodes tagged with a trigger are written, so
		/// module and signal checkboxes are ignored.
		/// </summary>
		private void SaveCheckStates(NodeCollection nodes)
		{
			foreach (Node node in nodes)
			{
				ImageTriggerChannelConfiguration trigger = node.Tag as ImageTriggerChannelConfiguration;
				if (trigger != null)
					trigger.Active = (node.CheckState == Crownwood.DotNetMagic.Controls.CheckState.Checked);

				if (node.Nodes.Count > 0)
					SaveCheckStates(node.Nodes);
			}
		}

		#region ImageTrigger add, remove, copy, paste

		///<summary> Adds image trigger setting to tree node</summary>
		private void RebuildSignalNode(Node node)
		{
			triggerCtrl.ApplyChanges();
			suppressSelect = true;
			node.Nodes.Clear();

			SignalId channel = SignalId.Parse(node.Key as string);

			//find triggers of channel
			foreach (ImageTriggerServerConfig config in levelConfig.ImageTriggerConfiguration.Servers)
			{
				if (config.ModuleNr == channel.ModuleNr)
				{
					foreach (ImageTriggerChannelConfiguration trigger in config.Triggers)
					{
						if ((trigger.Id.ModuleNr == channel.ModuleNr) && (trigger.CameraIndex == channel.SignalNr))
						{
							Node newnode = new Node(string.Format("{0}.{1}: {2}", trigger.Id.ModuleNr, trigger.Id.SignalNr, trigger.Name), imgTrigger);
							newnode.Tag = trigger;
							newnode.Key = trigger.Id.ToString();
							newnode.CheckState = trigger.Active ? Crownwood.DotNetMagic.Controls.CheckState.Checked : Crownwood.DotNetMagic.Controls.CheckState.Unchecked;
							node.Nodes.Add(newnode);
						}
					}
				}
			}

			// remove parent nodes if no more children will be present
			if (node.Nodes.Count == 0 && node.ImageIndex == imgMissingSignal)
			{
				Node p = node.Parent;

				node.Remove();

				if (p.Nodes.Count == 0 && p.ImageIndex == imgMissingModule)
					p.Remove();	
			}

			treeState.Updating = true;
			treeState.RestoreState();
			treeState.Updating = false;
			suppressSelect = false;
		}	

		/// <summary>
		/// Loads the trigger (or none) into the trigger editor and recomputes the enabled toolbar
		/// buttons. The context menu is rebuilt from the enabled buttons only, so a right-click
		/// offers only actions that apply now.
		/// </summary>
		private void ShowTrigger(ImageTriggerChannelConfiguration trigger)
		{
			triggerCtrl.ApplyChanges();
			triggerCtrl.LoadTrigger(trigger, locked);

			btRemove.Enabled = triggerCtrl.HasTrigger();
			btCopy.Enabled = triggerCtrl.HasTrigger();

			// determine whether we have a selected signal or a trigger
			// if its a signal we can create new triggers
			bool hassignal = false;

			if (tree.SelectedNode != null)
			{
				Node signalparent = null;

				if (tree.SelectedNode.Tag is CSignal)
				{
					signalparent = tree.SelectedNode;
				}
				else if (tree.SelectedNode.Tag is ImageTriggerChannelConfiguration)
				{
					signalparent = tree.SelectedNode.Parent;
				}

				// Adding or pasting needs a signal node with fewer than 10 triggers; a trigger
				// node counts its parent signal's children.
				hassignal = (signalparent != null && signalparent.Nodes.Count < 10);
			}

			btAdd.Enabled = hassignal;
			btPaste.Enabled = hassignal && Clipboard.ContainsData("ImageTrigger");

			contextMenu.Items.Clear();
			if (btAdd.Enabled)
			{
				contextMenu.Items.Add(miAdd);
			}
			if (btRemove.Enabled)
			{
				contextMenu.Items.Add(miRemove);
			}
			if (btCopy.Enabled)
			{
				contextMenu.Items.Add(miCopy);
			}
			if (btPaste.Enabled)
			{
				contextMenu.Items.Add(miPaste);
			}
		}

		///<summary> Adds new image trigger that is linked with the currently selected image trigger node</summary>
		private void AddTrigger(ImageTriggerChannelConfiguration a)
		{
			CSignal parentsignal = null;
			Node parentnode = null;

			// determine on which signal node we must paste
			if (tree.SelectedNode.Tag is CModule)
			{
				foreach (Node node in tree.SelectedNode.Nodes)
				{
					if (node.Nodes.Count < 10) // dont choose a full node
					{
						parentsignal = (CSignal)node.Tag;
						parentnode = node;
						break;
					}
				}
			}
			else if (tree.SelectedNode.Tag is CSignal)
			{
				parentsignal = (CSignal)tree.SelectedNode.Tag;
				parentnode = tree.SelectedNode;
			}
			else if (tree.SelectedNode.Tag is ImageTriggerChannelConfiguration)
			{
				parentnode = tree.SelectedNode.Parent;
				parentsignal = parentnode.Tag as CSignal;
			}

			if (parentsignal ==null)
				return;

			// determine new signal ID
			int signalnr = (int)parentsignal.Id.SignalNr * 10 + 400;

			// One pass over the children; a number is only skipped when a child with it comes
			// after the number was raised.
			foreach (Node node in parentnode.Nodes)
			{
				if (signalnr == ((ImageTriggerChannelConfiguration)node.Tag).Id.SignalNr)
					signalnr++;
			}

			// max 10 actions per input
			if ((signalnr - 400 - parentsignal.Id.SignalNr * 10) >= 10)
				return;

			ImageTriggerChannelConfiguration config;
			if (a == null)// or new message
			{
				config = new ImageTriggerChannelConfiguration();
				config.Name = Texts.Get("ImageTrigger");
			}
			else // or copy of existing a
				config = new ImageTriggerChannelConfiguration(a, signalnr);

			// The trigger lives in the module of the parent signal, so a paste or drop may move it
			// to another module.
			config.Id = new SignalId((int)parentsignal.Id.ModuleNr, signalnr, true);

			foreach (ImageTriggerServerConfig serverConfig in levelConfig.ImageTriggerConfiguration.Servers)
			{
				if (serverConfig.ModuleNr == parentsignal.Id.ModuleNr)
				{
					serverConfig.Triggers.Add(config);
					// The list is sorted after every add, and RebuildSignalNode builds the child
					// nodes in list order.
					serverConfig.Triggers.Sort();
				}
			}

			// rebuild and select new node
			RebuildSignalNode(parentnode);
			// Selecting the new node fires tree_AfterSelect, which shows it in the trigger editor.
			tree.SelectedNode = tree.GetNodeFromKey(config.Id.ToString());

		}

		///<summary> Adds image trigger to selected node</summary>
		private void btAdd_Click(object sender, EventArgs e)
		{
			if (tree.SelectedNode == null)
				return;

			AddTrigger(null);
		}

		///<summary> Removes selected image trigger</summary>
		private void btRemove_Click(object sender, EventArgs e)
		{
			if (tree.SelectedNode == null)
				return;

			ImageTriggerChannelConfiguration trigger = tree.SelectedNode.Tag as ImageTriggerChannelConfiguration;
			if (trigger == null)
				return;

			foreach (ImageTriggerServerConfig serverConfig in levelConfig.ImageTriggerConfiguration.Servers)
			{
				if (serverConfig.ModuleNr == trigger.Id.ModuleNr)
					serverConfig.Triggers.Remove(trigger);
			}

			// rebuild and select new node
			Node parent = tree.SelectedNode.Parent;
			RebuildSignalNode(parent);
			// After the rebuild a placeholder parent may have been removed; then it is no longer
			// in a tree and is not selected.
			if (parent.TreeControl != null)
				tree.SelectedNode = parent;

		}

		///<summary> Copy selected image trigger so it can be pasted </summary>
		private void btCopy_Click(object sender, EventArgs e)
		{
			// The trigger is put on the system clipboard under the format name "ImageTrigger",
			// which is also what ShowTrigger checks to enable paste.
			if (locked || tree.SelectedNode == null)
				return;

			ImageTriggerChannelConfiguration trigger = tree.SelectedNode.Tag as ImageTriggerChannelConfiguration;
			if (trigger != null)
			{
				Clipboard.SetData("ImageTrigger", trigger);
				btPaste.Enabled = true;
			}
		}

		///<summary> Paste selected image trigger </summary>
		private void btPaste_Click(object sender, EventArgs e)
		{
			// Pasted data that does not come back as a trigger configuration is ignored.
			ImageTriggerChannelConfiguration trigger = Clipboard.GetData("ImageTrigger") as ImageTriggerChannelConfiguration;
			if (trigger != null)
				AddTrigger(trigger);
		}
		
		#endregion

		/// <summary>
		/// Delete relies on btRemove_Click to ignore non-trigger nodes; Ctrl+C and Ctrl+V follow
		/// the button state, so they need the same conditions as the toolbar.
		/// </summary>
		private void tree_KeyDown(object sender, KeyEventArgs e)
		{
			if (locked)
				return;

			switch (e.KeyCode)
			{
				case Keys.Delete:
					btRemove_Click(sender, e);
					break;

				case Keys.C:
					if (e.Control && btCopy.Enabled)
						btCopy_Click(sender, e);
					break;

				case Keys.V:
					if (e.Control && btPaste.Enabled)
						btPaste_Click(sender, e);
					break;
			}
		}

		#region drag drop
		
		/// <summary>
		/// Only trigger nodes can be dragged, and the drag carries the trigger configuration
		/// itself.
		/// </summary>
		private void tree_NodeDrag(TreeControl tree, StartDragEventArgs e)
		{
			if (locked)
			{
				e.Cancel = true;
				return;
			}

			if (e.Node.Tag is ImageTriggerChannelConfiguration)
			{
				e.Effect = DragDropEffects.Copy | DragDropEffects.Move;
				e.Object = e.Node.Tag;
			}
			else
				e.Cancel = true;
		}

		private void tree_NodeDragOver(TreeControl tree, Node node, DragEventArgs e)
		{
			if (node != null)
			{
				if (node.Tag is CSignal || node.Tag is ImageTriggerChannelConfiguration)
				{
					// Bit 8 of KeyState is the Ctrl key: held it means copy, otherwise move. Only
					// signal and trigger nodes accept a drop.
					e.Effect = (e.KeyState & 8) != 0 ? DragDropEffects.Copy : DragDropEffects.Move;
					return;
				}
			}

			e.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// Copy selects the target and adds a copy through AddTrigger. Move takes the selected node
		/// as the dragged one: it removes the trigger from the data, rebuilds its old signal node,
		/// then adds it again under the target with a new number.
		/// </summary>
		private void tree_NodeDragDrop(TreeControl tree, Node node, DragEventArgs e)
		{
			ImageTriggerChannelConfiguration trigger = e.Data.GetData(typeof(ImageTriggerChannelConfiguration)) as ImageTriggerChannelConfiguration;
			if (trigger == null)
				return;

			if ((e.KeyState & 8) != 0) // 8 = control in KeyState -> copy node
			{
				this.tree.SelectedNode = node;
				AddTrigger(trigger);
			}
			else
			{
				// Dropping on the dragged node itself or on its own signal node would move it
				// nowhere, so it is ignored.
				if (this.tree.SelectedNode == node || this.tree.SelectedNode.Parent == node)
					return;

				foreach (ImageTriggerServerConfig serverConfig in levelConfig.ImageTriggerConfiguration.Servers)
				{
					if (serverConfig.ModuleNr == trigger.Id.ModuleNr)
						serverConfig.Triggers.Remove(trigger);
				}

				// rebuild and select new node
				Node parent = this.tree.SelectedNode.Parent;
				RebuildSignalNode(parent);
				this.tree.SelectedNode = node;
				AddTrigger(trigger);
			}
		}

		#endregion drag drop

		#region context menu

		/// <summary>
		/// The menu is created in components so that Dispose also disposes it; the items reuse the
		/// button texts, images and click handlers.
		/// </summary>
		void InitContextMenu()
		{
			if (components == null)
				components = new Container();

			contextMenu = new ContextMenuStrip(components);
			miAdd = new ToolStripMenuItem(btAdd.Text, btAdd.Image, btAdd_Click);
			miRemove = new ToolStripMenuItem(btRemove.Text, btRemove.Image, btRemove_Click);
			miCopy = new ToolStripMenuItem(btCopy.Text, btCopy.Image, btCopy_Click);
			miPaste = new ToolStripMenuItem(btPaste.Text, btPaste.Image, btPaste_Click);
		}

		private void tree_MouseDown(object sender, MouseEventArgs e)
		{
			if (locked)
				return;

			// The menu opens at the mouse position only with a selection and at least one item, as
			// ShowTrigger left them.
			if ((e.Button & MouseButtons.Right) == MouseButtons.Right)
			{
				if (tree.SelectedNode == null || contextMenu.Items.Count == 0)
					return;

				contextMenu.Show(sender as Control, e.X, e.Y);
			}
		}
		#endregion

		#endregion

		/// <summary>
		/// Changes only the label of the selected node; key and tag stay unchanged.
		/// </summary>
		public void UpdateTriggerName(string name)
		{
			if (locked)
				return;

			if (tree.SelectedNode == null)
				return;

			tree.SelectedNode.Text = name;
		}

		/// <summary>
		/// Re-sorts all trigger lists, rebuilds the signal node of the selected trigger and selects
		/// the node keyed a without firing the editor reload.
		/// </summary>
		public void ReselectTrigger(string a)
		{
			if (locked)
				return;

			if (tree.SelectedNode == null)
				return;

			foreach (ImageTriggerServerConfig serverConfig in levelConfig.ImageTriggerConfiguration.Servers)
				serverConfig.Triggers.Sort();
			RebuildSignalNode(tree.SelectedNode.Parent);
			suppressSelect = true;
			tree.SelectedNode = tree.GetNodeFromKey(a);
			suppressSelect = false;
		}

		/// <summary>
		/// Returns the video server of the first analog signal of the config's module, or null when
		/// the module is absent, has no analog signals or the first one is not a camera signal.
		/// </summary>
		public string GetVideoServer(ImageTriggerServerConfig config)
		{
			CModule module = ioConfig.Modules.FirstOrDefault(m => (m.ModuleNr == config.ModuleNr));
			if (module == null)
				return null;

			if (module.Analog.Length == 0)
				return null;

			CCameraSignal camera = module.Analog[0] as CCameraSignal;
			if (camera == null)
				return null;

			return camera.VideoServer;
		}

		/// <summary>
		/// Disposing components also disposes the context menu created in InitContextMenu.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region initial component code

		/// <summary>
		/// Sets the tree to check boxes, which SaveCheckStates reads, and to drag and drop, whose
		/// events are handled above; sizes and texts come from the resource file.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArchiverImageTriggersCtrl));
			this.tree = new Crownwood.DotNetMagic.Controls.TreeControl();
            this.pnlTree = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btAdd = new System.Windows.Forms.ToolStripButton();
            this.btRemove = new System.Windows.Forms.ToolStripButton();
            this.btCopy = new System.Windows.Forms.ToolStripButton();
            this.btPaste = new System.Windows.Forms.ToolStripButton();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.pnlRight = new System.Windows.Forms.Panel();
            this.pnlTree.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tree
            // 
            this.tree.AllowDrop = true;
            this.tree.AutoEdit = false;
            this.tree.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.None;
            this.tree.CheckStates = Crownwood.DotNetMagic.Controls.CheckStates.CheckBox;
            resources.ApplyResources(this.tree, "tree");
            this.tree.FocusNode = null;
            this.tree.HotBackColor = System.Drawing.Color.Empty;
            this.tree.HotForeColor = System.Drawing.Color.Empty;
            this.tree.Indicators = Crownwood.DotNetMagic.Controls.Indicators.ExpandedState;
            this.tree.LabelEdit = false;
            this.tree.Name = "tree";
            this.tree.SelectedNode = null;
            this.tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
            this.tree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.MultiSameLevel;
            this.tree.NodeDragOver += new NodeDragDropEventHandler(this.tree_NodeDragOver);
            this.tree.NodeDragDrop += new NodeDragDropEventHandler(this.tree_NodeDragDrop);
            this.tree.NodeDrag += new StartDragEventHandler(this.tree_NodeDrag);
            this.tree.AfterSelect += new NodeEventHandler(this.tree_AfterSelect);
            this.tree.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tree_KeyDown);
            this.tree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tree_MouseDown);
            // 
            // pnlTree
            // 
            this.pnlTree.Controls.Add(this.tree);
            this.pnlTree.Controls.Add(this.toolStrip1);
            resources.ApplyResources(this.pnlTree, "pnlTree");
            this.pnlTree.Name = "pnlTree";
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btAdd,
            this.btRemove,
            this.btCopy,
            this.btPaste});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // btAdd
            // 
            this.btAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btAdd, "btAdd");
            this.btAdd.Name = "btAdd";
            this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
            // 
            // btRemove
            // 
            this.btRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btRemove, "btRemove");
            this.btRemove.Name = "btRemove";
            this.btRemove.Click += new System.EventHandler(this.btRemove_Click);
            // 
            // btCopy
            // 
            this.btCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btCopy, "btCopy");
            this.btCopy.Name = "btCopy";
            this.btCopy.Click += new System.EventHandler(this.btCopy_Click);
            // 
            // btPaste
            // 
            this.btPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btPaste, "btPaste");
            this.btPaste.Name = "btPaste";
            this.btPaste.Click += new System.EventHandler(this.btPaste_Click);
            // 
            // splitter1
            // 
            this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // pnlRight
            // 
            resources.ApplyResources(this.pnlRight, "pnlRight");
            this.pnlRight.Name = "pnlRight";
            // 
            // ArchiverImageTriggersCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlTree);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.pnlRight);
            this.Name = "ArchiverImageTriggersCtrl";
            this.pnlTree.ResumeLayout(false);
            this.pnlTree.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
			
		}

		/// <summary>
		/// Holds the context menu; it may be created in InitContextMenu when InitializeComponent
		/// left it null.
		/// </summary>
		private IContainer components;
		private TreeControl tree;
		private Panel pnlTree;
		private ToolStrip toolStrip1;
		private ToolStripButton btAdd;
		private ToolStripButton btRemove;
		private ToolStripButton btCopy;
		private ToolStripButton btPaste;
		private Panel pnlRight;
		private Splitter splitter1;
		private ContextMenuStrip contextMenu;
		private ToolStripMenuItem miAdd;
		private ToolStripMenuItem miRemove;
		private ToolStripMenuItem miCopy;
		private ToolStripMenuItem miPaste;
		
		#endregion		
	}
}
