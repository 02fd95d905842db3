using cytaRio.Shared.Gui.Controls.Tree;

namespace qualelia.Client.Properties
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Resources;

	using Crownwood.DotNetMagic.Controls;

	using qualelia.Client.Archiver;
	using qualelia.IoConfiguration;
	using qualelia.Server.Archiver;
	using qualelia.View.Utility;
	using qualelia.Utility;
	using CheckState = Crownwood.DotNetMagic.Controls.CheckState;

	/// <summary>
	/// Control for editing the video trigger channels of an archiver configuration.
	/// </summary>
	public class ArchiverVideoTriggersCtrl : UserControl, ibagl, iomeg
	{
		#region member variables

		#endregion member variables

		#region constructors/destructors

		/// <summary>
		/// Public constructor.
		/// </summary>
		public ArchiverVideoTriggersCtrl()
		{
			InitializeComponent() ;

			startSignalCombo = dorraDor.SignalTreeComboBox.Replace(lbStartTrig, SignalTreeFilter.Analog, true, null, 53);
			startSignalCombo.ValueChanged += startSignalCombo_ValueChanged;
			TriggerTypeComboItem[] members = new TriggerTypeComboItem[] {
				new TriggerTypeComboItem(TriggerType.FallingEdge),
				new TriggerTypeComboItem(TriggerType.RisingEdge),
				new TriggerTypeComboItem(TriggerType.AboveLevel),
				new TriggerTypeComboItem(TriggerType.BelowLevel) };
			cbStartType.DataSource = members;
			cbStartType.ValueMember = "ValueItem";
			cbStartType.DisplayMember = "DisplayItem";

			spPre.DataBindings.Add("Enabled", rbStartSignal, "Checked");

			stopSignalCombo = dorraDor.SignalTreeComboBox.Replace(lbStopTrig, SignalTreeFilter.Analog, true, null, 53);
			stopSignalCombo.ValueChanged += stopSignalCombo_ValueChanged;
			TriggerTypeComboItem[] membersStop = (TriggerTypeComboItem[])members.Clone();
			cbStopType.DataSource = membersStop;
			cbStopType.ValueMember = "ValueItem";
			cbStopType.DisplayMember = "DisplayItem";

			spPost.DataBindings.Add("Enabled", rbStopSignal, "Checked");

			imageList = new ImageList();
			imageList.ImageSize = new Size(16, 16);
			imageList.ColorDepth = ColorDepth.Depth24Bit;
			imageList.TransparentColor = Color.Magenta;
			imageList.Images.AddStrip(Client.Properties.Resources.ibaet);

			tree.ImageList = imageList;
			treeHelper = new ibalh(tree);

			toolStrip1.ImageList = imageList;
			btAdd.ImageIndex = imgAdd;
			btRemove.ImageIndex = imgRemove;
			btRemove.Enabled = false;

			pnlTrigger.Visible = false;
			CreateContextMenu();
		}

		#endregion constructors/destructors

		#region properties/indexers

		#endregion properties/indexers

		#region methods

		/// <summary>
		/// Called when the user selects this configuration control, so that it can update
		/// its contents with the input data.
		/// </summary>
		/// <param name="obj">An <see cref="ibagr"/> object acting as data source.</param>
		public void iomax(Object obj)
		{
			ibagr aco = (ibagr)obj;

			bool modified = false;
			if (!ReferenceEquals(ioConfig, aco.amk))
			{
				ioConfig = aco.amk;
				modified = true;
			}
			if (!ReferenceEquals(levelConfig, aco.ibac))
			{
				levelConfig = aco.ibac;
				modified = true;
			}
			modified |= levelConfig.Locked;
			locked = levelConfig.Locked;
			// not modified, we don't need an update ...
			if (!modified) return;

			startSignalCombo.Config = ioConfig; // configuration
			stopSignalCombo.Config = ioConfig; // configuration
			FillTree();

			if (levelConfig.VideoChannels.Count > 0)
				tree.SelectedNode = tree.GetNodeFromKey(levelConfig.VideoChannels[0].Id.ToString());
			else if (tree.Nodes.Count > 0)
				tree.SelectedNode = tree.Nodes[0];
			else
				tree.SelectedNode = null;
		}
		/// <summary>
		/// Called when saving the data in the configuration control.
		/// </summary>
		public void iomay()
		{
			if (locked) // locked
				return;

			StoreTrigger(currentTrigger);
			StoreActiveStates(tree.Nodes);
		}

		public void ibaby()
		{
			tree.Locked = locked;
			pnlTrigger.Enabled = !locked;
		}

		/// <summary>
		/// Fills the tree-control from the internal configurations
		/// </summary>
		private void FillTree()
		{
			tree.SelectedNode = null;
			treeHelper.ibaa = true;
			tree.Nodes.Clear();
			// add the hardware modules we need for selection
			foreach (qualelia.IoConfiguration.CModule module in ioConfig.Modules)
			{
				if (module.ModuleType != 84) continue;

				Node ModuleNode = new Node(String.Format("{0}. {1}", module.ModuleNr, module.Name), imgModule);
				ModuleNode.Tag = module;
				ModuleNode.Key = module.ModuleNr.ToString();
				foreach (CSignal signal in module.Analog)
				{
					if (signal.Valid)
					{
						Node SignalNode = new Node(String.Format("{0}:{1}: {2}", signal.Id.ModuleNr, signal.Id.SignalNr, signal.Name), imgSignal);
						SignalNode.Tag = signal;
						SignalNode.Key = signal.Id.ToString();
						ModuleNode.Nodes.Add(SignalNode);
					}
				}
				tree.Nodes.Add(ModuleNode);
			}

			int i;
			// add our known video trigger channels to the tree ...
			foreach (VideoTriggerChannelConfiguration ac in levelConfig.VideoChannels)
			{
				SignalId subId = new SignalId((int)ac.Id.ModuleNr, (int)ac.CameraIndex, false);
				Node subNode = tree.GetNodeFromKey(subId.ToString());
				if (subNode == null)
				{
					Node moduleNode = tree.GetNodeFromKey(ac.Id.ModuleNr.ToString());
					if (moduleNode == null)
					{
						CModule mod = Array.Find(ioConfig.Modules, delegate(CModule m) { return m.ModuleNr == ac.Id.ModuleNr; });
						if (mod != null)
						{
							moduleNode = new Node(String.Format("{0}. {1}", ac.Id.ModuleNr, mod.Name + " " + ibalm.ibaa("ModuleUnavailable")), imgModuleUnavailable);
							moduleNode.Tag = mod;
						}
						else
						{
							moduleNode = new Node(String.Format("{0}. {1}", ac.Id.ModuleNr, ibalm.ibaa("ModuleUnavailable")), imgModuleUnavailable);
							moduleNode.Tag = unavailableModuleTag;
						}
						moduleNode.Key = ((int)ac.Id.ModuleNr).ToString();
						for (i = 0; i < tree.Nodes.Count; ++i)
							if (ac.Id.ModuleNr < int.Parse((string)tree.Nodes[i].Key))
								break;
						tree.Nodes.Insert(i, moduleNode);
					}
					CSignal sig = ioConfig.Search(subId);
					if (sig != null)
					{
						subNode = new Node(String.Format("{0}:{1}: {2}", subId.ModuleNr, subId.SignalNr, sig.Name + " " + ibalm.ibaa("ModuleUnavailable")), imgSignalUnavailable);
						subNode.Tag = sig;
					}
					else
					{
						subNode = new Node(String.Format("{0}:{1}: {2}", subId.ModuleNr, subId.SignalNr, ibalm.ibaa("ModuleUnavailable")), imgSignalUnavailable);
						subNode.Tag = unavailableSignalTag;
					}
					subNode.Key = subId.ToString();
					for (i = 0; i < moduleNode.Nodes.Count; ++i)
						if (subId.CompareTo(SignalId.Parse((string)moduleNode.Nodes[i].Key)) < 0)
							break;
					moduleNode.Nodes.Insert(i, subNode);
				}
				Node node = new Node(String.Format("{0}.{1}: {2}", ac.Id.ModuleNr, ac.Id.SignalNr, ac.Name), imgTrigger);
				node.Tag = ac;
				node.Key = ac.Id.ToString();
				node.CheckState = ac.Active ? CheckState.Checked : CheckState.Unchecked;

				for (i = 0; i < subNode.Nodes.Count; ++i)
					if (ac.Id.CompareTo(((VideoTriggerChannelConfiguration)subNode.Nodes[i].Tag).Id) < 0)
						break;
				subNode.Nodes.Insert(i, node);
			}

			tree.ExpandAll();
			treeHelper.ibab();
			treeHelper.ibaa = false;
		}
		#endregion methods

		#region event handling
		/// <summary>
		/// Handles the node selection.
		/// </summary>
		/// <param name="sender">object that sent the event.</param>
		/// <param name="e">Event Arguments.</param>
		void tree_AfterSelect(TreeControl sender, NodeEventArgs e)
		{
			if (updatingTree)
				return;

			if (e.Node == null)
			{
				SelectTrigger(null);
				return;
			}
			SelectTrigger(e.Node.Tag as VideoTriggerChannelConfiguration);
		}

		private void StoreActiveStates(NodeCollection nc)
		{
			foreach (Node node in nc)
			{
				VideoTriggerChannelConfiguration ac = node.Tag as VideoTriggerChannelConfiguration;
				if (ac != null)
				{
					ac.Active = node.CheckState == CheckState.Checked;
				}
				if (node.Nodes.Count > 0)
					StoreActiveStates(node.Nodes);
			}
		}

		private void RefreshSignalNode(Node signalNode)
		{
			StoreTrigger(currentTrigger);
			updatingTree = true;
			signalNode.Nodes.Clear();
			SignalId signalId = SignalId.Parse(signalNode.Key as string);
			foreach (VideoTriggerChannelConfiguration trigger in levelConfig.VideoChannels)
			{
				if (trigger.Id.ModuleNr != signalId.ModuleNr)
					continue;
				if (trigger.Id.SignalNr / 10 != signalId.SignalNr)
					continue;

				Node node = new Node(String.Format("{0}.{1}: {2}", trigger.Id.ModuleNr, trigger.Id.SignalNr, trigger.Name), imgTrigger);
				node.Tag = trigger;
				node.Key = trigger.Id.ToString();
				node.CheckState = trigger.Active ? CheckState.Checked : CheckState.Unchecked;
				signalNode.Nodes.Add(node);
			}
			if (signalNode.Nodes.Count == 0 && signalNode.ImageIndex == imgSignalUnavailable)
			{
				Node parentNode = signalNode.Parent;
				signalNode.Remove();
				if (parentNode.Nodes.Count == 0 && parentNode.ImageIndex == imgModuleUnavailable) parentNode.Remove();
			}

			treeHelper.ibaa = true;
			treeHelper.ibab();
			treeHelper.ibaa = false;

			updatingTree = false;
		}

		private void spSec_ValueChanged(object sender, EventArgs e)
		{
			decimal value = spSec.Value;
			if (value == lastSeconds)
				return;
			else if (value > lastSeconds && value == 60)
			{
				spMin.Value += 1;
				lastSeconds = 0m;
				spSec.Value = lastSeconds;
			}
		}

		private void startSignalCombo_ValueChanged(object sender, CustomCombo.EventArgsValueChanged e)
		{
			SignalId signalId = startSignalCombo.Value;
			CSignal signal = ioConfig.Search(signalId);
			if (signal != null && !signal.Digital)
			{
				spStartLevel.Visible = true;
				lbStartUnit.Text = signal.Unit;
				lbStartUnit.Visible = true;
				UpdateTriggerTypes(cbStartType, true);
			}
			else
			{
				spStartLevel.Visible = false;
				lbStartUnit.Visible = false;
				UpdateTriggerTypes(cbStartType, false);
			}
			rbStartSignal.Checked = true;
		}
		private void stopSignalCombo_ValueChanged(object sender, CustomCombo.EventArgsValueChanged e)
		{
			SignalId signalId = stopSignalCombo.Value;
			CSignal signal = ioConfig.Search(signalId);
			if (signal != null && !signal.Digital)
			{
				spStopLevel.Visible = true;
				lbStopUnit.Text = signal.Unit;
				lbStopUnit.Visible = true;
				UpdateTriggerTypes(cbStopType, true);
			}
			else
			{
				spStopLevel.Visible = false;
				lbStopUnit.Visible = false;
				UpdateTriggerTypes(cbStopType, false);
			}
			rbStopSignal.Checked = true;
		}
		private void UpdateTriggerTypes(ComboBox comboBox, bool levelUsed)
		{
			int currentId = comboBox.SelectedIndex;

			TriggerTypeComboItem[] members = new TriggerTypeComboItem[4];
			members[0] = new TriggerTypeComboItem(TriggerType.FallingEdge);
			members[1] = new TriggerTypeComboItem(TriggerType.RisingEdge);
			members[2] = new TriggerTypeComboItem(TriggerType.AboveLevel, levelUsed ? "AboveLevel" : "AboveLevelDigital");
			members[3] = new TriggerTypeComboItem(TriggerType.BelowLevel, levelUsed ? "BelowLevel" : "BelowLevelDigital");

			comboBox.DataSource = members;
			comboBox.SelectedIndex = currentId;
		}

		private void SelectTrigger(VideoTriggerChannelConfiguration ac)
		{
			if (currentTrigger != null)
				StoreTrigger(currentTrigger);
			ShowTrigger(ac);
			currentTrigger = ac;

			btRemove.Enabled = !locked && currentTrigger != null;
			btCopy.Enabled = !locked && currentTrigger != null;

			bool canPaste = false;
			if (!locked && tree.SelectedNode != null)
			{
				Node selNode = null;
				if (tree.SelectedNode.Tag is CSignal)
					selNode = tree.SelectedNode;
				else if (tree.SelectedNode.Tag is VideoTriggerChannelConfiguration)
					selNode = tree.SelectedNode.Parent;

				canPaste = selNode != null && selNode.Nodes.Count < 10;
			}
			btAdd.Enabled = canPaste;
			btPaste.Enabled = canPaste && Clipboard.ContainsData("VideoTrigger");
			contextMenu.Items.Clear();
			if (btAdd.Enabled)
				contextMenu.Items.Add(menuAdd);
			if (btRemove.Enabled)
				contextMenu.Items.Add(menuRemove);
			if (btCopy.Enabled)
				contextMenu.Items.Add(menuCopy);
			if (btPaste.Enabled)
				contextMenu.Items.Add(menuPaste);
		}
		private void ShowTrigger(VideoTriggerChannelConfiguration ac)
		{
			if (ac == null)
			{
				pnlTrigger.Visible = false;
				return;
			}
			loading = true;
			tbName.Text = ac.Name;
			spIndex.BeginInit();
			spIndex.Minimum = (ac.Id.SignalNr / 10) * 10;
			spIndex.Maximum = spIndex.Minimum + 9;
			spIndex.Value = ac.Id.SignalNr;
			spIndex.EndInit();
			SetMaxVideoTime(ac.MaxVideoTime);
			startSignalCombo.Value = ac.StartTrigger.TriggerSignal;
			rbStartOnFile.Checked = ac.StartTrigger.TriggerOnFile;
			rbStartSignal.Checked = !rbStartOnFile.Checked;
			cbStartType.SelectedIndex = (int)ac.StartTrigger.Type;
			spStartLevel.Value = (decimal)ac.StartTrigger.Level;
			spPre.Value = (decimal)ac.PreTriggerTime.TotalSeconds;
			stopSignalCombo.Value = ac.StopTrigger.TriggerSignal;
			rbStopUncond.Checked = ac.UnconditionalStop;
			rbStopOnFile.Checked = ac.StopTrigger.TriggerOnFile;
			rbStopSignal.Checked = !rbStopUncond.Checked && !rbStopOnFile.Checked;
			cbStopType.SelectedIndex = (int)ac.StopTrigger.Type;
			spStopLevel.Value = (decimal)ac.StopTrigger.Level;
			spPost.Value = (decimal)ac.PostTriggerTime.TotalSeconds;
			pnlTrigger.Visible = true;

			loading = false;
		}

		private void StoreTrigger(VideoTriggerChannelConfiguration video)
		{
			if (video == null || locked)
				return;

			video.Name = tbName.Text;
			video.Id = new SignalId((int)video.Id.ModuleNr, Convert.ToInt32(spIndex.Value), true);
			video.MaxVideoTime = new TimeSpan(Convert.ToInt32(spMin.Value) * TimeSpan.TicksPerMinute + (Int64)(Convert.ToDouble(spSec.Value) * TimeSpan.TicksPerSecond));
			video.StartTrigger.TriggerOnFile = rbStartOnFile.Checked;
			video.StartTrigger.TriggerSignal = startSignalCombo.Value;
			video.StartTrigger.Type = (TriggerType)cbStartType.SelectedIndex;
			if (spStartLevel.Visible) video.StartTrigger.Level = Convert.ToDouble(spStartLevel.Value);
			video.PreTriggerTime = TimeSpanEx.FromSeconds(Convert.ToDouble(spPre.Value));
			video.UnconditionalStop = rbStopUncond.Checked;
			video.StopTrigger.TriggerOnFile = rbStopOnFile.Checked;
			video.StopTrigger.TriggerSignal = stopSignalCombo.Value;
			video.StopTrigger.Type = (TriggerType)cbStopType.SelectedIndex;
			if (spStopLevel.Visible) video.StopTrigger.Level = Convert.ToDouble(spStopLevel.Value);
			video.PostTriggerTime = TimeSpanEx.FromSeconds(Convert.ToDouble(spPost.Value));
		}

		private void SetMaxVideoTime(TimeSpan ts)
		{
			lastSeconds = (decimal)(ts.Seconds + ts.Milliseconds * 0.001);
			spMin.Value = (int)ts.TotalMinutes;
			spSec.Value = lastSeconds;
		}

		private void tbName_TextChanged(object sender, EventArgs e)
		{
			if (loading || locked)
				return;
			if (tree.SelectedNode == null || currentTrigger == null)
				return;

			currentTrigger.Name = tbName.Text;
			tree.SelectedNode.Text = String.Format("{0}.{1}: {2}", currentTrigger.Id.ModuleNr, currentTrigger.Id.SignalNr, currentTrigger.Name);
		}

		private void spIndex_ValueChanged(object sender, EventArgs e)
		{
			if (loading || locked)
				return;
			if (tree.SelectedNode == null || currentTrigger == null)
				return;

			StoreTrigger(currentTrigger);
			levelConfig.VideoChannels.Sort();
			RefreshSignalNode(tree.SelectedNode.Parent);
			updatingTree = true;
			tree.SelectedNode = tree.GetNodeFromKey(currentTrigger.Id.ToString());
			updatingTree = false;
		}

		private void rbStartOnFile_CheckedChanged(object sender, EventArgs e)
		{
			if (loading) return;
			if (!rbStartOnFile.Checked) return;
			rbStopOnFile.Checked = true;
			SetMaxVideoTime(levelConfig.MaxRecordTime);
		}

		private void AddTrigger(VideoTriggerChannelConfiguration ac)
		{
			CSignal sig = null;
			Node targetNode = null;
			if (tree.SelectedNode.Tag is CModule)
			{
				foreach (Node child in tree.SelectedNode.Nodes)
				{
					if (child.Nodes.Count < 10)
					{
						sig = (CSignal)child.Tag;
						targetNode = child;
						break;
					}
				}
			}
			else if (tree.SelectedNode.Tag is CSignal)
			{
				sig = (CSignal)tree.SelectedNode.Tag;
				targetNode = tree.SelectedNode;
			}
			else if (tree.SelectedNode.Tag is VideoTriggerChannelConfiguration)
			{
				targetNode = tree.SelectedNode.Parent;
				sig = targetNode.Tag as CSignal;
			}
			if (sig == null) return;

			int current = (int)sig.Id.SignalNr * 10;

			foreach (Node child in targetNode.Nodes)
			{
				VideoTriggerChannelConfiguration existing = child.Tag as VideoTriggerChannelConfiguration;
				if (current == existing.Id.SignalNr)
				{
					current = current + 1;
				}
			}

			if (current - (sig.Id.SignalNr * 10) >= 10) return;

			VideoTriggerChannelConfiguration ac2;
			if (ac == null)
			{
				ac2 = new VideoTriggerChannelConfiguration();
				ac2.Name = Client.Properties.Resources.ibaes;

				ac2.StartTrigger.TriggerOnFile = false;
				ac2.UnconditionalStop = true;
				ac2.MaxVideoTime = levelConfig.MaxRecordTime;
			}
			else
			{
				ac2 = new VideoTriggerChannelConfiguration(ac, current);
			}
			ac2.Id = new SignalId((int)sig.Id.ModuleNr, current, true);

			levelConfig.VideoChannels.Add(ac2);
			levelConfig.VideoChannels.Sort();
			RefreshSignalNode(targetNode);
			tree.SelectedNode = tree.GetNodeFromKey(ac2.Id.ToString());
		}

		private void btAdd_Click(object sender, System.EventArgs e)
		{
			// no selection - no add
			if (tree.SelectedNode == null)
				return;

			AddTrigger(null);
		}

		private void btRemove_Click(object sender, System.EventArgs e)
		{
			// no selection - no remove
			if (tree.SelectedNode == null)
				return;

			VideoTriggerChannelConfiguration ac = tree.SelectedNode.Tag as VideoTriggerChannelConfiguration;
			if (ac == null)
				return;

			levelConfig.VideoChannels.Remove(ac);

			Node parentNode = tree.SelectedNode.Parent;
			RefreshSignalNode(parentNode);
			if (parentNode.TreeControl != null)
				tree.SelectedNode = parentNode;
		}

		private void btCopy_Click(object sender, System.EventArgs e)
		{
			// no selection - no copy
			if (locked || tree.SelectedNode == null)
				return;

			VideoTriggerChannelConfiguration ac = tree.SelectedNode.Tag as VideoTriggerChannelConfiguration;
			if (ac != null)
			{
				Clipboard.SetData("VideoTrigger", ac);
				btPaste.Enabled = true;
			}
		}

		private void btPaste_Click(object sender, System.EventArgs e)
		{
			VideoTriggerChannelConfiguration ac = Clipboard.GetData("VideoTrigger") as VideoTriggerChannelConfiguration;
			if (ac != null)
				AddTrigger(ac);
		}

		private void tree_KeyDown(object sender, KeyEventArgs e)
		{
			if (locked) return;
			switch (e.KeyCode)
			{
				case System.Windows.Forms.Keys.Delete:
					btRemove_Click(sender, e);
					break;
				case System.Windows.Forms.Keys.C:
					if (e.Control && btCopy.Enabled)
						btCopy_Click(sender, e);
					break;
				case System.Windows.Forms.Keys.V:
					if (e.Control && btPaste.Enabled)
						btPaste_Click(sender, e);
					break;
			}
		}

		private void tree_NodeDrag(TreeControl sender, StartDragEventArgs e)
		{
			if (locked)
			{
				e.Cancel = true;
				return;
			}
			if (e.Node.Tag is VideoTriggerChannelConfiguration)
			{
				e.Effect = DragDropEffects.Copy | DragDropEffects.Move;
				e.Object = e.Node.Tag;
			}
			else
			{
				e.Cancel = true;
			}
		}

		private void tree_NodeDragOver(TreeControl sender, Node targetNode, DragEventArgs e)
		{
			if (targetNode != null)
			{
				if (targetNode.Tag is CSignal || targetNode.Tag is VideoTriggerChannelConfiguration)
				{
					e.Effect = (e.KeyState & 8) != 0 ? DragDropEffects.Copy : DragDropEffects.Move;
					return;
				}
			}
			e.Effect = DragDropEffects.None;
		}

		private void tree_NodeDragDrop(TreeControl sender, Node targetNode, DragEventArgs e)
		{
			VideoTriggerChannelConfiguration video = e.Data.GetData(typeof(VideoTriggerChannelConfiguration)) as VideoTriggerChannelConfiguration;
			if (video == null) return;
			if ((e.KeyState & 8) != 0)
			{
				tree.SelectedNode = targetNode;
				AddTrigger(video);
			}
			else
			{
				if (tree.SelectedNode == targetNode || tree.SelectedNode.Parent == targetNode)
					return;
				levelConfig.VideoChannels.Remove(video);
				Node node1 = tree.SelectedNode.Parent;
				RefreshSignalNode(node1);
				tree.SelectedNode = targetNode;
				AddTrigger(video);
			}
		}

		private void CreateContextMenu()
		{
			if (components == null)
			{
				components = new Container();
			}
			contextMenu = new ContextMenuStrip(components);
			menuAdd = new ToolStripMenuItem(btAdd.Text, btAdd.Image, btAdd_Click);
			menuRemove = new ToolStripMenuItem(btRemove.Text, btRemove.Image, btRemove_Click);
			menuCopy = new ToolStripMenuItem(btCopy.Text, btCopy.Image, btCopy_Click);
			menuPaste = new ToolStripMenuItem(btPaste.Text, btPaste.Image, btPaste_Click);
		}

		private void tree_MouseDown(object sender, MouseEventArgs e)
		{
			if (locked) return;
			if ((e.Button & MouseButtons.Right) == MouseButtons.Right)
			{
				if (tree.SelectedNode == null || contextMenu.Items.Count == 0)
					return;
				contextMenu.Show(sender as Control, e.X, e.Y);
			}
		}

		#endregion event handling

		#region overrides

		/// <summary>
		/// Call <see cref="UserControl.Dispose"/> override and dispose menu container.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion overrides

		#region temp code_designer
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ArchiverVideoTriggersCtrl));
			this.tree = new Crownwood.DotNetMagic.Controls.TreeControl();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.btAdd = new System.Windows.Forms.ToolStripButton();
			this.btRemove = new System.Windows.Forms.ToolStripButton();
			this.btCopy = new System.Windows.Forms.ToolStripButton();
			this.btPaste = new System.Windows.Forms.ToolStripButton();
			this.pnlTrigger = new System.Windows.Forms.Panel();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.spIndex = new System.Windows.Forms.NumericUpDown();
			this.tbName = new System.Windows.Forms.TextBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.rbStopSignal = new System.Windows.Forms.RadioButton();
			this.rbStopUncond = new System.Windows.Forms.RadioButton();
			this.spPost = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.lbStopUnit = new System.Windows.Forms.Label();
			this.spStopLevel = new System.Windows.Forms.NumericUpDown();
			this.cbStopType = new System.Windows.Forms.ComboBox();
			this.lbStopTrig = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.spPre = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.lbStartUnit = new System.Windows.Forms.Label();
			this.spStartLevel = new System.Windows.Forms.NumericUpDown();
			this.cbStartType = new System.Windows.Forms.ComboBox();
			this.lbStartTrig = new System.Windows.Forms.Label();
			this.spSec = new System.Windows.Forms.NumericUpDown();
			this.spMin = new System.Windows.Forms.NumericUpDown();
			this.label12 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.pnlTree = new System.Windows.Forms.Panel();
			this.pnlRight = new System.Windows.Forms.Panel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.rbStartSignal = new System.Windows.Forms.RadioButton();
			this.rbStartOnFile = new System.Windows.Forms.RadioButton();
			this.rbStopOnFile = new System.Windows.Forms.RadioButton();
			this.toolStrip1.SuspendLayout();
			this.pnlTrigger.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spIndex)).BeginInit();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spPost)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spStopLevel)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spPre)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spStartLevel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spSec)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spMin)).BeginInit();
			this.pnlTree.SuspendLayout();
			this.pnlRight.SuspendLayout();
			this.SuspendLayout();
			// 
			// tree
			// 
			this.tree.AllowDrop = true;
			this.tree.AutoEdit = false;
			this.tree.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.None;
			this.tree.CheckStates = Crownwood.DotNetMagic.Controls.CheckStates.TwoStateCheck;
			resources.ApplyResources(this.tree, "tree");
			this.tree.FocusNode = null;
			this.tree.HideLineNodes = null;
			this.tree.HotBackColor = Color.Empty;
			this.tree.HotForeColor = Color.Empty;
			this.tree.HotTrack = false;
			this.tree.Indicators = Crownwood.DotNetMagic.Controls.Indicators.TreeLines;
			this.tree.LabelEdit = false;
			this.tree.Name = "tree";
			this.tree.SelectedNode = null;
			this.tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
			this.tree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.OneNode;
			this.tree.SelectOnGotFocus = true;
			this.tree.NodeDragOver += new Crownwood.DotNetMagic.Controls.NodeDragDropEventHandler(this.tree_NodeDragOver);
			this.tree.NodeDragDrop += new Crownwood.DotNetMagic.Controls.NodeDragDropEventHandler(this.tree_NodeDragDrop);
			this.tree.NodeDrag += new Crownwood.DotNetMagic.Controls.StartDragEventHandler(this.tree_NodeDrag);
			this.tree.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.tree_AfterSelect);
			this.tree.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tree_KeyDown);
			this.tree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tree_MouseDown);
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
			// pnlTrigger
			// 
			this.pnlTrigger.Controls.Add(this.label6);
			this.pnlTrigger.Controls.Add(this.label5);
			this.pnlTrigger.Controls.Add(this.spIndex);
			this.pnlTrigger.Controls.Add(this.tbName);
			this.pnlTrigger.Controls.Add(this.groupBox2);
			this.pnlTrigger.Controls.Add(this.groupBox1);
			this.pnlTrigger.Controls.Add(this.spSec);
			this.pnlTrigger.Controls.Add(this.spMin);
			this.pnlTrigger.Controls.Add(this.label12);
			this.pnlTrigger.Controls.Add(this.label9);
			this.pnlTrigger.Controls.Add(this.label8);
			resources.ApplyResources(this.pnlTrigger, "pnlTrigger");
			this.pnlTrigger.Name = "pnlTrigger";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// spIndex
			// 
			resources.ApplyResources(this.spIndex, "spIndex");
			this.spIndex.Maximum = new System.Decimal(new int[] {
																  9,
																  0,
																  0,
																  0});
			this.spIndex.Name = "spIndex";
			this.spIndex.ValueChanged += new System.EventHandler(this.spIndex_ValueChanged);
			// 
			// tbName
			// 
			resources.ApplyResources(this.tbName, "tbName");
			this.tbName.Name = "tbName";
			this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.rbStopOnFile);
			this.groupBox2.Controls.Add(this.rbStopSignal);
			this.groupBox2.Controls.Add(this.rbStopUncond);
			this.groupBox2.Controls.Add(this.spPost);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.lbStopUnit);
			this.groupBox2.Controls.Add(this.spStopLevel);
			this.groupBox2.Controls.Add(this.cbStopType);
			this.groupBox2.Controls.Add(this.lbStopTrig);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// rbStopSignal
			// 
			resources.ApplyResources(this.rbStopSignal, "rbStopSignal");
			this.rbStopSignal.Name = "rbStopSignal";
			this.rbStopSignal.TabStop = true;
			this.rbStopSignal.UseVisualStyleBackColor = true;
			// 
			// rbStopUncond
			// 
			resources.ApplyResources(this.rbStopUncond, "rbStopUncond");
			this.rbStopUncond.Name = "rbStopUncond";
			this.rbStopUncond.TabStop = true;
			this.rbStopUncond.UseVisualStyleBackColor = true;
			// 
			// spPost
			// 
			this.spPost.DecimalPlaces = 3;
			resources.ApplyResources(this.spPost, "spPost");
			this.spPost.Maximum = new System.Decimal(new int[] {
																  900,
																  0,
																  0,
																  0});
			this.spPost.Name = "spPost";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// lbStopUnit
			// 
			resources.ApplyResources(this.lbStopUnit, "lbStopUnit");
			this.lbStopUnit.Name = "lbStopUnit";
			// 
			// spStopLevel
			// 
			resources.ApplyResources(this.spStopLevel, "spStopLevel");
			this.spStopLevel.DecimalPlaces = 3;
			this.spStopLevel.Increment = new System.Decimal(new int[] {
																	1,
																	0,
																	0,
																	65536});
			this.spStopLevel.Maximum = new System.Decimal(new int[] {
																  -727379968,
																  232,
																  0,
																  0});
			this.spStopLevel.Minimum = new System.Decimal(new int[] {
																  -727379968,
																  232,
																  0,
																  -2147483648});
			this.spStopLevel.Name = "spStopLevel";
			// 
			// cbStopType
			// 
			resources.ApplyResources(this.cbStopType, "cbStopType");
			this.cbStopType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbStopType.Name = "cbStopType";
			// 
			// lbStopTrig
			// 
			resources.ApplyResources(this.lbStopTrig, "lbStopTrig");
			this.lbStopTrig.Name = "lbStopTrig";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.rbStartOnFile);
			this.groupBox1.Controls.Add(this.rbStartSignal);
			this.groupBox1.Controls.Add(this.spPre);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label10);
			this.groupBox1.Controls.Add(this.lbStartUnit);
			this.groupBox1.Controls.Add(this.spStartLevel);
			this.groupBox1.Controls.Add(this.cbStartType);
			this.groupBox1.Controls.Add(this.lbStartTrig);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// spPre
			// 
			this.spPre.DecimalPlaces = 3;
			resources.ApplyResources(this.spPre, "spPre");
			this.spPre.Maximum = new System.Decimal(new int[] {
																  900,
																  0,
																  0,
																  0});
			this.spPre.Name = "spPre";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// lbStartUnit
			// 
			resources.ApplyResources(this.lbStartUnit, "lbStartUnit");
			this.lbStartUnit.Name = "lbStartUnit";
			// 
			// spStartLevel
			// 
			resources.ApplyResources(this.spStartLevel, "spStartLevel");
			this.spStartLevel.DecimalPlaces = 3;
			this.spStartLevel.Increment = new System.Decimal(new int[] {
																	1,
																	0,
																	0,
																	65536});
			this.spStartLevel.Maximum = new System.Decimal(new int[] {
																  -727379968,
																  232,
																  0,
																  0});
			this.spStartLevel.Minimum = new System.Decimal(new int[] {
																  -727379968,
																  232,
																  0,
																  -2147483648});
			this.spStartLevel.Name = "spStartLevel";
			// 
			// cbStartType
			// 
			resources.ApplyResources(this.cbStartType, "cbStartType");
			this.cbStartType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbStartType.Name = "cbStartType";
			// 
			// lbStartTrig
			// 
			resources.ApplyResources(this.lbStartTrig, "lbStartTrig");
			this.lbStartTrig.Name = "lbStartTrig";
			// 
			// spSec
			// 
			this.spSec.DecimalPlaces = 3;
			resources.ApplyResources(this.spSec, "spSec");
			this.spSec.Maximum = new System.Decimal(new int[] {
																  60,
																  0,
																  0,
																  0});
			this.spSec.Name = "spSec";
			this.spSec.ValueChanged += new System.EventHandler(this.spSec_ValueChanged);
			// 
			// spMin
			// 
			resources.ApplyResources(this.spMin, "spMin");
			this.spMin.Maximum = new System.Decimal(new int[] {
																  600,
																  0,
																  0,
																  0});
			this.spMin.Name = "spMin";
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// pnlTree
			// 
			this.pnlTree.Controls.Add(this.tree);
			this.pnlTree.Controls.Add(this.toolStrip1);
			resources.ApplyResources(this.pnlTree, "pnlTree");
			this.pnlTree.Name = "pnlTree";
			// 
			// pnlRight
			// 
			this.pnlRight.Controls.Add(this.pnlTrigger);
			resources.ApplyResources(this.pnlRight, "pnlRight");
			this.pnlRight.Name = "pnlRight";
			// 
			// splitter1
			// 
			this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.splitter1, "splitter1");
			this.splitter1.Name = "splitter1";
			this.splitter1.TabStop = false;
			// 
			// rbStartSignal
			// 
			resources.ApplyResources(this.rbStartSignal, "rbStartSignal");
			this.rbStartSignal.Name = "rbStartSignal";
			this.rbStartSignal.TabStop = true;
			this.rbStartSignal.UseVisualStyleBackColor = true;
			// 
			// rbStartOnFile
			// 
			resources.ApplyResources(this.rbStartOnFile, "rbStartOnFile");
			this.rbStartOnFile.Name = "rbStartOnFile";
			this.rbStartOnFile.TabStop = true;
			this.rbStartOnFile.UseVisualStyleBackColor = true;
			this.rbStartOnFile.CheckedChanged += new System.EventHandler(this.rbStartOnFile_CheckedChanged);
			// 
			// rbStopOnFile
			// 
			resources.ApplyResources(this.rbStopOnFile, "rbStopOnFile");
			this.rbStopOnFile.Name = "rbStopOnFile";
			this.rbStopOnFile.TabStop = true;
			this.rbStopOnFile.UseVisualStyleBackColor = true;
			// 
			// ArchiverVideoTriggersCtrl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnlTree);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.pnlRight);
			this.Name = "ArchiverVideoTriggersCtrl";
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.pnlTrigger.ResumeLayout(false);
			this.pnlTrigger.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spIndex)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spPost)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spStopLevel)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spPre)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spStartLevel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spSec)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spMin)).EndInit();
			this.pnlTree.ResumeLayout(false);
			this.pnlTree.PerformLayout();
			this.pnlRight.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion temp code_designer

		#region types/classes
		#endregion types/classes

		#region Unknown
		private dorraDor.SignalTreeComboBox startSignalCombo;
		private dorraDor.SignalTreeComboBox stopSignalCombo;

		/// <summary>
		/// The hardware configuration object.
		/// </summary>
		private qualelia.IoConfiguration.CIoConfig ioConfig = null;

		/// <summary>
		/// The data source of this configuration object.
		/// </summary>
		private qualelia.Server.Archiver.ArchiverLevelConfiguration levelConfig = null;

		/// <summary>
		/// Indicates whether this configuration object is locked or not.
		/// </summary>
		private bool locked = false;

		private ImageList imageList;

		private readonly int imgModule = 0;
		private readonly int imgModuleUnavailable = 1;
		private readonly int imgSignal = 2;
		private readonly int imgSignalUnavailable = 3;
		private readonly int imgTrigger = 4;
		private readonly int imgAdd = 5;
		private readonly int imgRemove = 6;

		private object unavailableModuleTag = new object();
		private object unavailableSignalTag = new object();

		private ibalh treeHelper;

		private bool updatingTree = false;

		private decimal lastSeconds;

		private VideoTriggerChannelConfiguration currentTrigger = null;
		private bool loading = false;
		private ContextMenuStrip contextMenu;
		private ToolStripMenuItem menuAdd;
		private ToolStripMenuItem menuRemove;
		private ToolStripMenuItem menuCopy;
		private ToolStripMenuItem menuPaste;
		private IContainer components;
		private NumericUpDown spSec;
		private NumericUpDown spMin;
		private Label label12;
		private Label label9;
		private Label label8;
		private TreeControl tree;
		private GroupBox groupBox1;
		private Label lbStartTrig;
		private NumericUpDown spStartLevel;
		private ComboBox cbStartType;
		private Label lbStartUnit;
		private GroupBox groupBox2;
		private NumericUpDown spPost;
		private Label label3;
		private Label label4;
		private Label lbStopUnit;
		private NumericUpDown spStopLevel;
		private ComboBox cbStopType;
		private Label lbStopTrig;
		private NumericUpDown spPre;
		private Label label2;
		private Label label10;
		private RadioButton rbStopSignal;
		private RadioButton rbStopUncond;
		private Label label6;
		private Label label5;
		private NumericUpDown spIndex;
		private TextBox tbName;
		private ToolStrip toolStrip1;
		private ToolStripButton btAdd;
		private ToolStripButton btRemove;
		private Panel pnlTrigger;
		private Panel pnlTree;
		private Panel pnlRight;
		private ToolStripButton btCopy;
		private Splitter splitter1;
		private ToolStripButton btPaste;
		private RadioButton rbStopOnFile;
		private RadioButton rbStartOnFile;
		private RadioButton rbStartSignal;
		#endregion Unknown
	}

}
