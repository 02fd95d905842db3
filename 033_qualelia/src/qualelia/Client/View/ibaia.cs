/*
 * Edits a tree of event definitions for one archive level: folder nodes have a null Tag, and event
 * nodes carry their EventSignalConfig as Tag. SetConfiguration builds the tree from the level's
 * signal list, and GetConfiguration flattens it back in depth-first order, rebuilding each event's
 * Groups from its folder path. tree_AfterSelectionChanged fills the right-hand editors from the
 * selection and keeps the selected configs in m_prevPropVals. The change handlers write directly
 * into those objects, while m_clearList and m_ignoreSelection stop writes and re-entry during
 * programmatic updates. Adding, removing, moving, copying, dragging and importing change only the
 * tree until GetConfiguration runs, while property edits change the shared config objects at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Client.Properties;
using qualelia.HD.Client.Dialogs;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common.GraphConfig;
using qualelia.HD.View;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;
using qualelia.View.Utility;
using ClickExpandAction = Crownwood.DotNetMagic.Controls.ClickExpandAction;
using Node = Crownwood.DotNetMagic.Controls.Node;
using NodeCollection = Crownwood.DotNetMagic.Controls.NodeCollection;
using NodeEventArgs = Crownwood.DotNetMagic.Controls.NodeEventArgs;
using StartDragEventArgs = Crownwood.DotNetMagic.Controls.StartDragEventArgs;
using StartDragEventHandler = Crownwood.DotNetMagic.Controls.StartDragEventHandler;
using TreeControl = Crownwood.DotNetMagic.Controls.TreeControl;
using TreeLabelEditEventArgs = Crownwood.DotNetMagic.Controls.LabelEditEventArgs;
using TreeLabelEditEventHandler = Crownwood.DotNetMagic.Controls.LabelEditEventHandler;


namespace qualelia.Client.View
{
	public partial class ibaia : UserControl, AdvancedViewElement, ConfigurationElement
	{
		/// <summary>
		/// Win32 SendMessage; this class calls it only with WM_SETREDRAW, to freeze and then resume
		/// painting of tbMsgFormat while its placeholders are recoloured.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
		private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Wires the editors that InitializeComponent creates: a channel picker for each fields
		/// grid, the trend-signal popup tree and the add-signal menu. The float and text channel
		/// editors share one name parser but use separate channel trees with different filters.
		/// </summary>
		public ibaia(CIoConfig ioConfig, IHdReader hdReader)
		{
			// Must run first, because every later statement uses controls that this call creates.
			this.InitializeComponent();
			ClientInstanceControl clientInstanceControl = MainForm.Instance.ClientInstance;
			this.m_hdReader = hdReader;
			this.btnConnErr.FlatAppearance.MouseDownBackColor = this.btnConnErr.FlatAppearance.MouseOverBackColor = SystemColors.Control;
			this.m_ioNameParser = new IONameParserWithSlicePrefix(clientInstanceControl, ioConfig);
			this.m_signalTreeFloat = new ChannelTree(clientInstanceControl, false);
			// The numeric fields grid may pick analog or digital channels and modules.
			this.m_signalTreeFloat.Filter = ChannelTreeFilter.AnalogChannel | ChannelTreeFilter.DigitalChannel | ChannelTreeFilter.Module;
			this.m_repCtrlSignals = new RepositoryItemChannelTreeEdit();
			this.m_repCtrlSignals.ChannelTree = this.m_signalTreeFloat;
			this.m_repCtrlSignals.ChannelIdParser = this.m_ioNameParser;
			// Adds an "Unassigned" entry mapped to the invalid channel id, so a field's channel
			// can be cleared. view_CellValueChanging treats that id as an empty display name.
			this.m_repCtrlSignals.AddSpecialNode(EventSignalField.InvalidChannelId, Localizer.GetString("Unassigned"), SignalTreeImageList.List.Images[53]);
			this.gridFloat.RepositoryItems.Add(this.m_repCtrlSignals);
			this.m_signalTreeText = new ChannelTree(clientInstanceControl, false);
			// The text fields grid offers only string channels and modules.
			this.m_signalTreeText.Filter = ChannelTreeFilter.StringChannel | ChannelTreeFilter.Module;
			this.m_repCtrlSignalsText = new RepositoryItemChannelTreeEdit();
			this.m_repCtrlSignalsText.ChannelTree = this.m_signalTreeText;
			this.m_repCtrlSignalsText.ChannelIdParser = this.m_ioNameParser;
			this.m_repCtrlSignalsText.AddSpecialNode(EventSignalField.InvalidTextChannelId, Localizer.GetString("Unassigned"), SignalTreeImageList.List.Images[53]);
			this.gridText.RepositoryItems.Add(this.m_repCtrlSignalsText);
			// Left null so that the first SetConfiguration call sees a different IoConfig and
			// pushes it into the trigger control, the parser and both channel trees, unless that
			// IoConfig is itself null.
			this.m_ioConfig = null;
			this.m_prevPropVals = new List<EventSignalConfig>();
			this.tree.ImageList = MainForm.Instance.SignalsImages;
			// One point larger than the format box font and bold. updateCommentHighlighting
			// applies it to recognised "[name]" placeholders.
			this.m_boldFont = new Font(this.tbMsgFormat.Font.FontFamily, this.tbMsgFormat.Font.Size + 1f, FontStyle.Bold);
			this.colFloatChannel.ColumnEdit = this.m_repCtrlSignals;
			this.colTextChannel.ColumnEdit = this.m_repCtrlSignalsText;
			// The presenter is bound to viewFloat and supplies the editor used by the Format
			// column of the numeric fields grid.
			this.m_commentPatterns = new CommentPatternPresenter(this.viewFloat);
			this.colFloatFormat.ColumnEdit = this.m_commentPatterns.Editor;
			// Re-highlights the format text when a field name changes. This is in addition to the
			// view_CellValueChanged handlers that InitializeComponent attaches to the same events.
			this.viewText.CellValueChanged += new CellValueChangedEventHandler(this.fields_CellValueChanged);
			this.viewFloat.CellValueChanged += new CellValueChangedEventHandler(this.fields_CellValueChanged);
			this.m_signalTree = hdReader.CreateSignalTree(true);
			// The display, context, type and logical filter settings are grouped between
			// BeginStateChange and EndStateChange.
			this.m_signalTree.BeginStateChange();
			this.m_signalTree.Control.Dock = DockStyle.Fill;
			this.m_signalTree.ContextOptions = HdTreeContextOptions.None;
			HdSignalTree.ApplyMainTreeSettings(this.m_signalTree);
			this.m_signalTree.StoreTypeFilter = (HdTreeTypeFilter.Analog | HdTreeTypeFilter.Digital | HdTreeTypeFilter.Event);
			this.m_signalTree.LogicalFilter = (HdTreeLogicalFilter.Stored | HdTreeLogicalFilter.Inactive | HdTreeLogicalFilter.Empty | HdTreeLogicalFilter.Broken | HdTreeLogicalFilter.Duplicates);
			this.m_signalTree.EndStateChange();
			this.m_signalTree.ExpandAll(1);
			this.m_signalTree.DoubleClick += this.signalTree_DoubleClick;
			// signalTree_SelectionChanged is attached here. popupEditSignal_Popup sets the popup's
			// Tag only while it preselects a signal in this tree.
			this.m_signalTree.SelectionChanged += new Action(this.signalTree_SelectionChanged);
			PopupContainerControl popupContainerControl = new PopupContainerControl();
			// The popup is at least 250 pixels wide, or as wide as the signal column if that is
			// wider, and 300 pixels high. It holds the HD signal tree control.
			popupContainerControl.Width = Math.Max(250, this.colSignal.Width);
			popupContainerControl.Height = 300;
			popupContainerControl.Controls.Add(this.m_signalTree.Control);
			this.popupEditSignal.PopupControl = popupContainerControl;
			this.popupEditSignal.Popup += this.popupEditSignal_Popup;
			this.popupEditSignal.Disposed += this.popupEditSignal_Disposed;
			// Both menu entries call btnSignalsAdd_Click, the same handler that
			// InitializeComponent attaches to the button's Click event.
			this.btnSignalsAdd.DropDownControl = new DXPopupMenu
			{
				Items =
				{
					new DXMenuItem(Resources.ibaf, this.btnSignalsAdd_Click, Resources.ibaaw),
					new DXMenuItem(Resources.ibag, this.btnSignalsAdd_Click, Resources.ibaae)
				}
			};
		}

		/// <summary>
		/// Expects an HDEventsConfiguration. Any other object leaves the cast null, and the
		/// IoConfig access below then throws.
		/// </summary>
		public void SetConfiguration(object configuration)
		{
			HDEventsConfiguration hdeventsConfiguration = configuration as HDEventsConfiguration;
			// A reference comparison, so the parser and channel trees are reconfigured only when a
			// different IoConfig object arrives.
			if (this.m_ioConfig != hdeventsConfiguration.IoConfig)
			{
				this.m_ioConfig = hdeventsConfiguration.IoConfig;
				this.ctrlTrigger.IoConfig = this.m_ioConfig;
				this.m_ioNameParser.SetIoConfiguration(this.m_ioConfig);
				this.m_signalTreeFloat.SetIoConfig(this.m_ioConfig);
				this.m_signalTreeText.SetIoConfig(this.m_ioConfig);
			}
			this.m_activeLevel = hdeventsConfiguration.ArchiveConfig as HDEventArchiverLevelConfiguration;
			// The tree is rebuilt only when the level's signal list is a different object. Calling
			// this again with the same list keeps the current tree, including unsaved structural
			// edits.
			if (this.m_config != this.m_activeLevel.EventConfig.Signals)
			{
				this.m_config = this.m_activeLevel.EventConfig.Signals;
				this.UpdateEventTree(this.m_activeLevel.EventConfig);
			}
		}

		/// <summary>
		/// Writes the tree back into the active level, but does nothing while unauthorized or
		/// locked, so the stored list stays as it was.
		/// </summary>
		public void GetConfiguration()
		{
			if (this.m_unAuthorized || this.m_activeLevel.Locked)
			{
				return;
			}
			// Cleared first because commitTreeNode only appends. Afterwards the list order is the
			// tree's depth-first order.
			this.m_activeLevel.EventConfig.Signals.Clear();
			this.commitTreeNode(this.tree.Nodes, new List<string>(), this.m_activeLevel.EventConfig.Signals);
		}

		/// <summary>
		/// A non-empty token means access is refused: the token is formatted into the banner text,
		/// and the banner is shown above the splitter. A null or empty token hides the banner.
		/// </summary>
		public void SetAuthorized(string aToken)
		{
			this.m_unAuthorized = !string.IsNullOrEmpty(aToken);
			if (this.m_unAuthorized)
			{
				// Moves the splitter down by the banner height so the banner does not cover it.
				this.splitter.Top = this.pnlConnErr.Height;
				this.btnConnErr.Text = string.Format(Resources.ibas, aToken);
				this.pnlConnErr.Visible = true;
			}
			else
			{
				this.splitter.Top = 0;
				this.pnlConnErr.Visible = false;
			}
			this.UpdateEnabling();
		}

		/// <summary>
		/// Enables or disables the editing controls from one flag: unauthorized, or the active
		/// level locked. A null m_activeLevel counts as unlocked, so this can run before
		/// SetConfiguration.
		/// </summary>
		public void UpdateEnabling()
		{
			bool flag = this.m_unAuthorized || (this.m_activeLevel != null && this.m_activeLevel.Locked);
			this.pageView.Enabled = !flag;
			this.btnDown.Enabled = (!flag);
			this.btnUp.Enabled = (!flag);
			this.btnAddGroup.Enabled = (!flag);
			this.btnRemove.Enabled = (!flag);
			this.btnWizard.Enabled = (!flag);
			this.btnAddEvent.Enabled = (!flag);
			this.btnImport.Enabled = (!flag);
			this.btnExport.Enabled = (!flag);
			this.btnCopy.Enabled = (!flag);
			this.hProperties.Enabled = (!flag);
			this.hFormatting.Enabled = (!flag);
			this.colFloatName.OptionsColumn.AllowEdit = (!flag);
			this.colFloatFormat.OptionsColumn.AllowEdit = (!flag);
			this.colTextName.OptionsColumn.AllowEdit = (!flag);
			this.pnlBtnFloat.Enabled = (!flag);
			this.pnlBtnText.Enabled = (!flag);
			// Locking the tree and turning off LabelEdit blocks structural editing and renaming in
			// the tree itself, not only through the buttons.
			this.tree.Locked = flag;
			this.tree.LabelEdit = (!flag);
		}

		/// <summary>
		/// Walks the tree depth-first. groups is a stack of folder names: it is pushed before a
		/// folder's children are visited and popped after. For example, folder A holding folder B
		/// holding event E gives E.Groups = ["A","B"]. Folders are not stored themselves, so an
		/// empty folder is not written out.
		/// </summary>
		private void commitTreeNode(NodeCollection nodes, List<string> groups, List<EventSignalConfig> signals)
		{
			foreach (object obj in nodes)
			{
				Node node = (Node)obj;
				if (node.Tag == null)
				{
					groups.Add(node.Text);
					this.commitTreeNode(node.Nodes, groups, signals);
					// Pops this folder so that its siblings do not inherit its name.
					groups.RemoveAt(groups.Count - 1);
				}
				else
				{
					EventSignalConfig eventSignalConfig = node.Tag as EventSignalConfig;
					// Each event gets its own copy, because groups keeps changing as the walk goes
					// on.
					eventSignalConfig.Groups = new List<string>(groups);
					signals.Add(eventSignalConfig);
				}
			}
		}

		/// <summary>
		/// Creates the folder path named by signal.Groups and appends the event node at its end. At
		/// each level it reuses the first folder whose text matches exactly, and creates a missing
		/// one. For example, Groups ["A","B"] with an existing root folder A reuses A and creates B
		/// inside it. An empty Groups list puts the event at the root.
		/// </summary>
		private Node createEventNode(EventSignalConfig signal)
		{
			Node result = null;
			NodeCollection nodeCollection = this.tree.Nodes;
			foreach (string text in signal.Groups)
			{
				// Reset for each level, so a match found one level up is not reused.
				result = null;
				foreach (object obj in nodeCollection)
				{
					Node node = (Node)obj;
					// Only folder nodes (null Tag) match, so an event that has the same text as a
					// group name is never used as a folder.
					if (node.Tag == null && node.Text == text)
					{
						result = node;
						break;
					}
				}
				if (result == null)
				{
					result = new Node(text);
					result.SelectedImageIndex = result.ImageIndex = TreeImageIndex.Folder;
					result.Tag = null;
					nodeCollection.Add(result);
				}
				nodeCollection = result.Nodes;
			}
			Node node2 = new Node(signal.Name, TreeImageIndex.Event);
			// The overlay image shows whether the event is active. setColor and
			// ctrlTrigger_PropertyChanged keep it current later.
			node2.OverlayImageIndex = (signal.Active ? TreeImageIndex.Active : TreeImageIndex.Inactive);
			node2.Tag = signal;
			nodeCollection.Add(node2);
			return node2;
		}

		/// <summary>
		/// Rebuilds the whole tree from config.Signals. It reselects the previously selected event
		/// if that same object is still in the list, otherwise the first event, and selects nothing
		/// when the list is empty.
		/// </summary>
		private void UpdateEventTree(HdEventConfig config)
		{
			Node node = null;
			// Remembered by reference before Clear() below discards the nodes.
			EventSignalConfig eventSignalConfig = (this.tree.SelectedNode == null) ? null : (this.tree.SelectedNode.Tag as EventSignalConfig);
			this.tree.SuspendLayout();
			this.tree.Nodes.Clear();
			if (config.Signals.Count > 0)
			{
				// The first signal is the default selection. The loop below replaces it only when
				// it finds the previously selected config.
				node = this.createEventNode(config.Signals[0]);
				for (int i = 1; i < config.Signals.Count; i++)
				{
					if (config.Signals[i] == eventSignalConfig)
					{
						node = this.createEventNode(config.Signals[i]);
					}
					else
					{
						this.createEventNode(config.Signals[i]);
					}
				}
			}
			this.tree.ExpandAll();
			this.tree.ResumeLayout();
			this.tree.SelectedNode = node;
			// Refreshes the editors explicitly once the rebuilt tree has its selection.
			this.tree_AfterSelectionChanged(this.tree, EventArgs.Empty);
		}

		/// <summary>
		/// Collects, depth-first, the node's own config (if it is an event) and the configs of
		/// every event beneath it. A null node adds nothing.
		/// </summary>
		private void getEventsFromNodes(Node node, List<EventSignalConfig> list)
		{
			if (node == null)
			{
				return;
			}
			EventSignalConfig eventSignalConfig = node.Tag as EventSignalConfig;
			if (eventSignalConfig != null)
			{
				list.Add(eventSignalConfig);
			}
			foreach (Node node2 in node.Nodes)
			{
				this.getEventsFromNodes(node2, list);
			}
		}

		/// <summary>
		/// Starts renaming when the user clicks the node that is already the only selected node.
		/// The 300 ms gap since the last selection change stops the click that selected the node
		/// from also opening the editor.
		/// </summary>
		private void tree_MouseClick(object sender, MouseEventArgs e)
		{
			Node nodeAt = this.tree.GetNodeAt(e.Location);
			if (nodeAt != null && nodeAt == this.tree.SelectedNode && this.tree.SelectedNodes.Count == 1 && this.m_keepTime + TimeSpan.FromMilliseconds(300.0) < DateTime.Now)
			{
				nodeAt.BeginEdit();
			}
		}

		/// <summary>
		/// Rebuilds the editor panel from the tree selection. The selection first becomes a single
		/// kind: nodes of the other kind than the focus node are deselected, and the remaining
		/// event configs go into m_prevPropVals. Then one of three layouts is chosen: no events
		/// (folders or nothing selected), one event, or several events.
		/// </summary>
		private void tree_AfterSelectionChanged(object sender, EventArgs e)
		{
			if (this.m_ignoreSelection)
			{
				return;
			}
			// m_clearList makes the change handlers ignore the editor updates below.
			// m_ignoreSelection blocks re-entry caused by the Deselect calls.
			this.m_clearList = true;
			this.m_ignoreSelection = true;
			this.m_keepTime = DateTime.Now;
			this.m_prevPropVals.Clear();
			bool flag = true;
			if (this.tree.FocusNode != null)
			{
				// The focus node sets the kind to keep: events if it is an event, folders
				// otherwise. With no focus node, events are kept.
				flag = (this.tree.FocusNode.Tag is EventSignalConfig);
			}
			List<Node> list = new List<Node>(this.tree.SelectedNodes.Count);
			foreach (object obj in this.tree.SelectedNodes)
			{
				Node node = (Node)obj;
				if (flag != node.Tag is EventSignalConfig)
				{
					list.Add(node);
				}
				else if (node.Tag is EventSignalConfig)
				{
					this.m_prevPropVals.Add((EventSignalConfig)node.Tag);
				}
			}
			// Deselected after the loop, so that SelectedNodes is not changed while it is being
			// enumerated.
			foreach (Node node2 in list)
			{
				node2.Deselect();
			}
			// Folders or nothing are selected: only the Active state can be edited, and it applies
			// to every event inside the selected folders.
			if (this.m_prevPropVals.Count == 0)
			{
				List<EventSignalConfig> list2 = new List<EventSignalConfig>();
				foreach (object obj2 in this.tree.SelectedNodes)
				{
					Node node3 = (Node)obj2;
					this.getEventsFromNodes(node3, list2);
				}
				// A count of 1 is passed as 2, so SetEnabled gets 1 only when events are selected
				// directly.
				int num = list2.Count;
				if (num == 1)
				{
					num = 2;
				}
				this.ctrlTrigger.SetEnabled(num);
				this.hProperties.Enabled = (false);
				// The checkbox shows Checked, Indeterminate or Unchecked for the events in the
				// folders. A change is applied to all of them in ctrlTrigger_PropertyChanged.
				this.ctrlTrigger.SetCheckState(this.getActive(list2));
				this.ctrlTrigger.Slope = EventSignalConfig.TriggerSlope.DONTCARE;
				this.ctrlTrigger.Signal = SignalId.Unassigned;
				this.ctrlTrigger.Level = 0f;
				this.ctrlTrigger.DeadTime = 1;
				this.cbPriority.Text = "";
				this.tbName.Text = "";
				this.tbComment1.Text = "";
				this.tbComment2.Text = "";
				this.tbMsgFormat.Text = "";
				this.gridFloat.DataSource = null;
				this.gridText.DataSource = null;
				this.gridSignals.DataSource = null;
				this.btnAddFieldFloat.Enabled = (this.btnAddFieldText.Enabled = false);
				this.btnRemoveFieldFloat.Enabled = (this.btnRemoveFieldText.Enabled = false);
				this.hFormatting.Enabled = (false);
				this.hNumeric.Enabled = (false);
				this.hTextfields.Enabled = (false);
				this.hStyle.Enabled = (false);
				this.hTrend.Enabled = (false);
			}
			else if (this.m_prevPropVals.Count == 1)
			{
				this.ctrlTrigger.SetEnabled(1);
				EventSignalConfig eventSignalConfig = this.m_prevPropVals[0];
				this.ctrlTrigger.SetCheckState(eventSignalConfig.Active ? CheckState.Checked : CheckState.Unchecked);
				this.ctrlTrigger.Slope = eventSignalConfig.Slope;
				this.ctrlTrigger.Signal = eventSignalConfig.TriggerSignalId;
				this.ctrlTrigger.Level = eventSignalConfig.Level;
				this.ctrlTrigger.DeadTime = eventSignalConfig.HoldoffMs;
				this.cbPriority.Text = eventSignalConfig.Priority;
				this.tbName.Text = eventSignalConfig.Name;
				this.tbName.Enabled = (true);
				this.tbComment1.Text = (eventSignalConfig.Comment1);
				this.tbComment1.Enabled = (true);
				this.tbComment2.Text = (eventSignalConfig.Comment2);
				this.tbComment2.Enabled = (true);
				this.tbMsgFormat.Text = (eventSignalConfig.Format);
				// The grids get new wrapper lists around the same field objects. Edits through a
				// wrapper reach the field, but adding or removing rows must also update the
				// config's own list; see btnAddField_Click.
				this.gridFloat.DataSource = (GetViewModels(eventSignalConfig.FloatFields));
				this.gridText.DataSource = (GetViewModels(eventSignalConfig.TextFields));
				// Bound directly to the config's list, so the trend grid and the remove code work
				// on the same list.
				this.gridSignals.DataSource = (eventSignalConfig.TrendSignals);
				this.btnAddFieldFloat.Enabled = (this.btnAddFieldText.Enabled = true);
				this.btnRemoveFieldFloat.Enabled = (this.btnRemoveFieldText.Enabled = false);
				this.cbStyle.Checked = (eventSignalConfig.Stylize);
				// Called explicitly, because the CheckedChanged event raised by the line above
				// reaches control_ValueChanged while m_clearList is set and is ignored. The same
				// applies to the timespan and signals helpers below.
				this.enableStyleCtrls();
				this.cbBold.Checked = (eventSignalConfig.StyleBold);
				this.cbItalic.Checked = (eventSignalConfig.StyleItalic);
				this.btnColorFore.SelectedColor = (eventSignalConfig.StyleForeColor);
				this.btnColorBack.SelectedColor = (eventSignalConfig.StyleBackColor);
				this.cbTimeSpan.Checked = (eventSignalConfig.UseSpanX);
				this.enableTimespanCtrls();
				// The stored unit index is used only if the combo box has that many items.
				// Otherwise the previous selection stays.
				if (this.comboPreTime.Items.Count > eventSignalConfig.PreSpanXUnit)
				{
					this.comboPreTime.SelectedIndex = (int)eventSignalConfig.PreSpanXUnit;
				}
				if (this.comboPostTime.Items.Count > eventSignalConfig.PostSpanXUnit)
				{
					this.comboPostTime.SelectedIndex = (int)eventSignalConfig.PostSpanXUnit;
				}
				// Unit 0 shows seconds, 1 minutes, and any other value hours. The result is
				// clamped to the spinner's range, which InitializeComponent sets to 1 through
				// 1000000. For example, a 2-hour span with unit 0 shows 7200, and a zero span
				// shows 1.
				if (eventSignalConfig.PreSpanXUnit == 0)
				{
					this.udPreTime.Value = Math.Max(this.udPreTime.Minimum, Math.Min(this.udPreTime.Maximum, (decimal)eventSignalConfig.PreSpanX.TotalSeconds));
				}
				else if (eventSignalConfig.PreSpanXUnit == 1)
				{
					this.udPreTime.Value = Math.Max(this.udPreTime.Minimum, Math.Min(this.udPreTime.Maximum, (decimal)eventSignalConfig.PreSpanX.TotalMinutes));
				}
				else
				{
					this.udPreTime.Value = Math.Max(this.udPreTime.Minimum, Math.Min(this.udPreTime.Maximum, (decimal)eventSignalConfig.PreSpanX.TotalHours));
				}
				if (eventSignalConfig.PostSpanXUnit == 0)
				{
					this.udPostTime.Value = Math.Max(this.udPostTime.Minimum, Math.Min(this.udPostTime.Maximum, (decimal)eventSignalConfig.PostSpanX.TotalSeconds));
				}
				else if (eventSignalConfig.PostSpanXUnit == 1)
				{
					this.udPostTime.Value = Math.Max(this.udPostTime.Minimum, Math.Min(this.udPostTime.Maximum, (decimal)eventSignalConfig.PostSpanX.TotalMinutes));
				}
				else
				{
					this.udPostTime.Value = Math.Max(this.udPostTime.Minimum, Math.Min(this.udPostTime.Maximum, (decimal)eventSignalConfig.PostSpanX.TotalHours));
				}
				this.cbSignals.Checked = (eventSignalConfig.UseTrendSignals);
				this.enableSignalsCtrls();
				// Properties and formatting are editable only when authorized. The field, style
				// and trend groups are enabled regardless.
				this.hProperties.Enabled = (!this.m_unAuthorized);
				this.hFormatting.Enabled = (!this.m_unAuthorized);
				this.hNumeric.Enabled = (true);
				this.hTextfields.Enabled = (true);
				this.hStyle.Enabled = (true);
				this.hTrend.Enabled = (true);
			}
			else
			{
				this.ctrlTrigger.SetEnabled(1);
				this.ctrlTrigger.SetCheckState(this.getActive(this.m_prevPropVals));
				this.ctrlTrigger.Slope = EventSignalConfig.TriggerSlope.DONTCARE;
				this.ctrlTrigger.Signal = SignalId.Unassigned;
				this.ctrlTrigger.Level = 0f;
				this.ctrlTrigger.DeadTime = 1;
				this.cbPriority.Text = this.getPriority(this.m_prevPropVals);
				this.tbName.Text = "";
				this.tbName.Enabled = (false);
				this.tbComment1.Text = "";
				this.tbComment1.Enabled = (false);
				this.tbComment2.Text = "";
				this.tbComment2.Enabled = (false);
				this.tbMsgFormat.Text = "";
				this.gridFloat.DataSource = null;
				this.gridText.DataSource = null;
				this.gridSignals.DataSource = null;
				this.btnAddFieldFloat.Enabled = (this.btnAddFieldText.Enabled = false);
				this.btnRemoveFieldFloat.Enabled = (this.btnRemoveFieldText.Enabled = false);
				this.hProperties.Enabled = (!this.m_unAuthorized);
				this.hFormatting.Enabled = (false);
				this.hNumeric.Enabled = (false);
				this.hTextfields.Enabled = (false);
				this.hStyle.Enabled = (false);
				this.hTrend.Enabled = (false);
			}
			// Both guards are lowered before the helpers below, so later user edits are written
			// through again.
			this.m_clearList = false;
			this.m_ignoreSelection = false;
			// Clearing the focused column means no grid cell looks active after the selection
			// changed.
			this.viewText.FocusedColumn = (null);
			this.viewFloat.FocusedColumn = (null);
			this.updateCommentsHighlighting();
			this.updateMoveButtons();
			this.UpdateEnabling();
		}

		/// <summary>
		/// Returns Checked when every config is active, Indeterminate when some are, and Unchecked
		/// when none are or the list is null. An empty list gives Checked, because TrueForAll is
		/// true for an empty list.
		/// </summary>
		private CheckState getActive(List<EventSignalConfig> list)
		{
			if (list == null)
			{
				return CheckState.Unchecked;
			}
			if (list.TrueForAll((EventSignalConfig s) => s.Active))
			{
				return CheckState.Checked;
			}
			if (list.Exists((EventSignalConfig s) => s.Active))
			{
				return CheckState.Indeterminate;
			}
			return CheckState.Unchecked;
		}

		/// <summary>
		/// Returns the priority shared by all configs, or "" as soon as two differ. For example,
		/// ["High","High"] gives "High" and ["High","Low"] gives "". A null priority at the start
		/// is passed over, and an empty list gives "".
		/// </summary>
		private string getPriority(List<EventSignalConfig> list)
		{
			string text = null;
			foreach (EventSignalConfig eventSignalConfig in list)
			{
				if (text == null)
				{
					text = eventSignalConfig.Priority;
				}
				else if (text != eventSignalConfig.Priority)
				{
					return "";
				}
			}
			return text ?? "";
		}

		/// <summary>
		/// Keeps the label as it was before editing, so that an emptied label can be put back.
		/// </summary>
		private void tree_BeforeLabelEdit(object sender, TreeLabelEditEventArgs e)
		{
			this.m_oldLabel = e.Label;
			MainForm.Instance.BeginTextEdit(true);
		}

		/// <summary>
		/// An empty label reverts to the saved one. For an event, the name is copied into its
		/// config and the editors are refreshed so tbName shows it. A folder rename changes only
		/// the node text, which becomes the group name at the next commit.
		/// </summary>
		private void tree_AfterLabelEdit(object sender, TreeLabelEditEventArgs e)
		{
			EventSignalConfig eventSignalConfig = e.Node.Tag as EventSignalConfig;
			if (string.IsNullOrEmpty(e.Label))
			{
				e.Label = (this.m_oldLabel);
			}
			if (eventSignalConfig != null)
			{
				eventSignalConfig.Name = (e.Label);
				this.tree_AfterSelectionChanged(sender, new NodeEventArgs(e.Node));
			}
			MainForm.Instance.EndTextEdit(true);
		}

		/// <summary>
		/// Enables Remove and Copy for any selection. Up and Down are enabled only when the sibling
		/// just beyond the selected block is of the same kind, so a folder never swaps places with
		/// an event. For example, with siblings [F1,F2,E1,E2] and F2 selected, Down is disabled
		/// because E1 is an event.
		/// </summary>
		private void updateMoveButtons()
		{
			if (this.tree.SelectedNodes.Count == 0 || this.m_activeLevel.Locked)
			{
				this.btnRemove.Enabled = (false);
				this.btnCopy.Enabled = (false);
				this.btnDown.Enabled = (false);
				this.btnUp.Enabled = (false);
				return;
			}
			// The parent list of the first selected node is used as the sibling list for the whole
			// selection.
			NodeCollection parentNodes = this.tree.SelectedNodes[0].ParentNodes;
			int num = int.MaxValue;
			int num2 = int.MinValue;
			foreach (object obj in this.tree.SelectedNodes)
			{
				Node node = (Node)obj;
				if (node.Index < num)
				{
					num = node.Index;
				}
				if (node.Index > num2)
				{
					num2 = node.Index;
				}
			}
			this.btnRemove.Enabled = (true);
			this.btnCopy.Enabled = (true);
			bool flag = this.tree.SelectedNodes[0].Tag == null;
			this.btnDown.Enabled = (num2 + 1 < parentNodes.Count && flag == (parentNodes[num2 + 1].Tag == null));
			this.btnUp.Enabled = (num > 0 && flag == (parentNodes[num - 1].Tag == null));
		}

		/// <summary>
		/// Largest event Id anywhere in the tree, or -1 when there are no events, so "largest + 1"
		/// starts numbering at 0.
		/// </summary>
		private int getLargestIdFromNodes(NodeCollection nodes)
		{
			int result = -1;
			foreach (object obj in nodes)
			{
				Node node = (Node)obj;
				if (node.Tag == null)
				{
					result = Math.Max(result, this.getLargestIdFromNodes(node.Nodes));
				}
				else
				{
					result = Math.Max(result, ((EventSignalConfig)node.Tag).Id);
				}
			}
			return result;
		}

		/// <summary>
		/// Inserts a new node into the root when nothing is selected, into the selected folder, or
		/// beside the selected event among its siblings. The node then becomes the only selection
		/// and opens for renaming.
		/// </summary>
		private void insertNewNode(Node newNode)
		{
			this.tree.SuspendLayout();
			NodeCollection nodes;
			if (this.tree.SelectedNode == null)
			{
				nodes = this.tree.Nodes;
			}
			else if (this.tree.SelectedNode.Tag == null)
			{
				nodes = this.tree.SelectedNode.Nodes;
			}
			else
			{
				nodes = this.tree.SelectedNode.ParentNodes;
			}
			this.tree.ClearSelection();
			// Inserted at the position of the first event, which keeps folders ahead of events in
			// that list.
			int index = this.getControlInsertPos(0, nodes);
			nodes.Insert(index, newNode);
			this.tree.ResumeLayout();
			this.tree.Update();
			newNode.Select();
			newNode.BeginEdit();
		}

		/// <summary>
		/// Uses the same choice of target list as insertNewNode but appends at the end, then
		/// selects the first new node. newNodes must not be empty.
		/// </summary>
		private void insertNewNodes(IList<Node> newNodes)
		{
			this.tree.SuspendLayout();
			NodeCollection nodes;
			if (this.tree.SelectedNode == null)
			{
				nodes = this.tree.Nodes;
			}
			else if (this.tree.SelectedNode.Tag == null)
			{
				nodes = this.tree.SelectedNode.Nodes;
			}
			else
			{
				nodes = this.tree.SelectedNode.ParentNodes;
			}
			this.tree.ClearSelection();
			foreach (Node value in newNodes)
			{
				nodes.Add(value);
			}
			this.tree.ResumeLayout();
			this.tree.Update();
			newNodes[0].Select();
		}

		private void btnAddGroup_Click(object sender, EventArgs e)
		{
			Node node = new Node(Localizer.GetString("NewFolder"), TreeImageIndex.Folder);
			node.Tag = null;
			this.insertNewNode(node);
		}

		private void btnAddEvent_Click(object sender, EventArgs e)
		{
			// The new event gets Id largest + 1. For example, existing Ids 0, 3 and 7 give 8, and
			// an empty tree gives 0.
			int largestIdFromNodes = this.getLargestIdFromNodes(this.tree.Nodes);
			string text = Localizer.GetString("NewEvent");
			Node node = new Node(text, TreeImageIndex.Event);
			node.Tag = new EventSignalConfig(largestIdFromNodes + 1, text);
			this.insertNewNodes(new Node[]
			{
				node
			});
		}

		/// <summary>
		/// Creates events from the signals chosen in the wizard. Ids are numbered upward from
		/// largest + 1. A signal for which GetConfig returns null is counted as failed, and its Id
		/// is still used up: with largest Id 4 and the second of three failing, the events get 5
		/// and 7.
		/// </summary>
		private void btnWizard_Click(object sender, EventArgs e)
		{
			EventWizardForm eventWizardForm = new EventWizardForm(this.m_ioConfig, this.getAvailablePriorities());
			if (eventWizardForm.ShowDialog(MainForm.Instance) == DialogResult.OK && eventWizardForm.m_list.Count > 0)
			{
				int num = 0;
				int num2 = this.getLargestIdFromNodes(this.tree.Nodes) + 1;
				List<Node> list = new List<Node>(eventWizardForm.m_list.Count);
				EventWizardList list2 = eventWizardForm.m_list;
				foreach (CSignal signal in eventWizardForm.m_list)
				{
					EventSignalConfig eventSignalConfig = list2.GetConfig(num2++, signal);
					if (eventSignalConfig == null)
					{
						num++;
					}
					else
					{
						Node node = new Node(eventSignalConfig.Name, TreeImageIndex.Event);
						node.Tag = eventSignalConfig;
						list.Add(node);
					}
				}
				if (list.Count > 0)
				{
					this.insertNewNodes(list);
				}
				// Reports the number of signals for which no config was created.
				if (num > 0)
				{
					MessageBox.Show(this, string.Format(Localizer.GetString("EventWizardErrorMsg"), num), Localizer.GetString("EventWizardError"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
			eventWizardForm.Dispose();
		}

		/// <summary>
		/// Deep-copies nodes: every copy's text and every cloned event name get "_copy", and each
		/// cloned event takes the next Id from nextEventID, which is passed by ref so Ids stay
		/// unique across the whole copy. At the top level parentList is null and the callback
		/// receives each copy. Recursive calls do the opposite.
		/// </summary>
		private void copyNodes(IEnumerable nodes, NodeCollection parentList, ref int nextEventID, Action<Node> callback)
		{
			foreach (object obj in nodes)
			{
				Node node = (Node)obj;
				Node node2 = new Node(node.Text + "_copy", node.ImageIndex);
				EventSignalConfig eventSignalConfig = node.Tag as EventSignalConfig;
				if (eventSignalConfig != null)
				{
					EventSignalConfig eventSignalConfig2 = (EventSignalConfig)eventSignalConfig.Clone();
					// Cleared because commitTreeNode sets Groups from the copy's final position.
					eventSignalConfig2.Groups.Clear();
					eventSignalConfig2.Name += "_copy";
					eventSignalConfig2.Id = nextEventID++;
					node2.Tag = eventSignalConfig2;
				}
				if (parentList != null)
				{
					parentList.Add(node2);
				}
				this.copyNodes(node.Nodes, node2.Nodes, ref nextEventID, null);
				if (callback != null)
				{
					callback(node2);
				}
			}
		}

		/// <summary>
		/// The copies go into the parent folder of the first selected node, or the root when that
		/// node has no parent. They are appended there, selected and fully expanded.
		/// </summary>
		private void btnCopy_Click(object sender, EventArgs e)
		{
			if (this.tree.SelectedNodes.Count == 0)
			{
				return;
			}
			int num = this.getLargestIdFromNodes(this.tree.Nodes) + 1;
			List<Node> list = new List<Node>();
			this.copyNodes(this.tree.SelectedNodes, null, ref num, delegate (Node n)
			{
				list.Add(n);
			});
			Node parent = this.tree.SelectedNodes[0].Parent;
			// Selecting the parent, or leaving nothing selected at the root, makes insertNewNodes
			// choose that parent's children or the root as the target.
			this.tree.ClearSelection();
			if (parent != null)
			{
				parent.Select();
			}
			this.insertNewNodes(list);
			this.tree.ClearSelection();
			list.ForEach(delegate (Node n)
			{
				n.Select();
			});
			list.ForEach(delegate (Node n)
			{
				n.ExpandAll();
			});
		}

		/// <summary>
		/// Removes every selected node, then selects the sibling now at the smallest removed index,
		/// clamped to the last one. For example, removing B and C from [A,B,C,D] leaves [A,D], and
		/// D (index 1) is selected. The removed events leave the level's list only at the next
		/// GetConfiguration.
		/// </summary>
		private void btnRemove_Click(object sender, EventArgs e)
		{
			if (this.tree.SelectedNodes.Count == 0)
			{
				return;
			}
			List<Node> list = new List<Node>(this.tree.SelectedNodes.Count);
			int num = int.MaxValue;
			foreach (object obj in this.tree.SelectedNodes)
			{
				Node node = (Node)obj;
				list.Add(node);
				if (node.Index < num)
				{
					num = node.Index;
				}
			}
			// The collection to reselect in is taken from the first selected node's parent.
			Node parent = list[0].Parent;
			NodeCollection nodeCollection = (parent == null) ? this.tree.Nodes : parent.Nodes;
			foreach (Node node2 in list)
			{
				node2.Remove();
			}
			this.tree.ClearSelection();
			if (nodeCollection.Count > 0)
			{
				nodeCollection[Math.Min(num, nodeCollection.Count - 1)].Select();
			}
			else if (parent != null)
			{
				parent.Select();
			}
			else
			{
				// Nothing is left to select, so the editors are refreshed directly.
				this.tree_AfterSelectionChanged(this.tree, EventArgs.Empty);
			}
			this.updateMoveButtons();
		}

		/// <summary>
		/// Moves each selected node one place up or down among its siblings. The nodes are
		/// processed starting from the end that moves first, so they do not pass over one another.
		/// For example, moving indices 2 and 3 up moves 2 to 1 and then 3 to 2.
		/// </summary>
		private void btnMove_Click(object sender, EventArgs e)
		{
			if (this.tree.SelectedNodes.Count == 0)
			{
				return;
			}
			NodeCollection parentNodes = this.tree.SelectedNodes[0].ParentNodes;
			List<Node> list = new List<Node>(this.tree.SelectedNodes.Count);
			foreach (object obj in this.tree.SelectedNodes)
			{
				Node item = (Node)obj;
				list.Add(item);
			}
			bool flag = sender == this.btnUp;
			int num = flag ? -1 : 1;
			if (flag)
			{
				list.Sort((Node n1, Node n2) => n1.Index - n2.Index);
			}
			else
			{
				list.Sort((Node n1, Node n2) => n2.Index - n1.Index);
			}
			this.tree.SuspendLayout();
			// Selection events are suppressed while the nodes are removed, reinserted and
			// reselected, and the editors are refreshed once at the end.
			this.m_ignoreSelection = true;
			this.tree.ClearSelection();
			foreach (Node node in list)
			{
				int index = node.Index;
				parentNodes.RemoveAt(index);
				// Math.Max keeps the insert index at 0 or above.
				parentNodes.Insert(Math.Max(0, index + num), node);
				node.Select();
			}
			this.tree.ResumeLayout();
			this.m_ignoreSelection = false;
			this.tree_AfterSelectionChanged(this.tree, EventArgs.Empty);
		}

		/// <summary>
		/// Writes every event to a UTF-8 text file: one header line, then one line per event from
		/// HdEventsSerializer. Any exception is shown in a message box.
		/// </summary>
		private void btnExport_Click(object sender, EventArgs e)
		{
			try
			{
				using (SaveFileDialog saveFileDialog = new SaveFileDialog())
				{
					saveFileDialog.DefaultExt = "txt";
					saveFileDialog.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
					saveFileDialog.AddExtension = true;
					if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
					{
						HdEventsSerializer.Row row = new HdEventsSerializer.Row();
						List<string> list = new List<string>();
						List<EventSignalConfig> signals = new List<EventSignalConfig>();
						// A separate list, so the level's list is not changed. Note that
						// commitTreeNode still assigns Groups on the shared config objects.
						this.commitTreeNode(this.tree.Nodes, new List<string>(), signals);
						foreach (EventSignalConfig eventSignal in signals)
						{
							HdEventsSerializer.Transfer(row, false, eventSignal);
							list.Add(row.GetLine());
						}
						// FileMode.Create overwrites an existing file.
						using (FileStream fileStream = new FileStream(saveFileDialog.FileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
						{
							using (StreamWriter streamWriter = new StreamWriter(fileStream, Encoding.UTF8))
							{
								streamWriter.WriteLine(row.GetHeader());
								list.ForEach(delegate (string text)
								{
									streamWriter.WriteLine(text);
								});
							}
						}
						MessageBox.Show(this, Resources.ibaq, Resources.ibaq, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Resources.ibap, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Reads a file written in the export format and replaces the whole tree with its events. A
		/// row that fails to parse is reported with its line number and skipped. The success
		/// message appears only if no row failed.
		/// </summary>
		private void btnImport_Click(object sender, EventArgs e)
		{
			try
			{
				using (OpenFileDialog openFileDialog = new OpenFileDialog())
				{
					openFileDialog.DefaultExt = "txt";
					openFileDialog.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
					openFileDialog.AddExtension = true;
					openFileDialog.Multiselect = false;
					if (openFileDialog.ShowDialog(this) == DialogResult.OK)
					{
						bool flag = true;
						HdEventsSerializer.Row row = new HdEventsSerializer.Row();
						List<EventSignalConfig> list = new List<EventSignalConfig>();
						using (FileStream fileStream = new FileStream(openFileDialog.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
						{
							using (StreamReader streamReader = new StreamReader(fileStream, Encoding.Default))
							{
								string text = streamReader.ReadLine();
								// The header must parse before any row is read. Otherwise the list
								// stays empty.
								if (text != null && row.ParseHeader(text))
								{
									int num = 2;
									for (text = streamReader.ReadLine(); text != null; text = streamReader.ReadLine())
									{
										try
										{
											row.ParseLine(text, true);
											EventSignalConfig item = new EventSignalConfig(-1, "");
											HdEventsSerializer.Transfer(row, true, item);
											list.Add(item);
										}
										catch (Exception ex)
										{
											flag = false;
											MessageBox.Show(this, ex.Message, string.Format(Resources.ibaay, num), MessageBoxButtons.OK, MessageBoxIcon.Hand);
										}
										num++;
									}
								}
							}
						}
						// m_config no longer refers to the level's list, so a later
						// SetConfiguration with that level rebuilds the tree from the level's
						// list.
						this.m_config = list;
						this.UpdateEventTree(new HdEventConfig(list));
						if (flag)
						{
							MessageBox.Show(this, Resources.ibaaz, Resources.ibaaz, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
					}
				}
			}
			catch (Exception ex2)
			{
				MessageBox.Show(this, ex2.Message, Resources.ibaax, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Starts a drag carrying the selected nodes, each paired with its original index and
		/// sorted by index. The tree's own drag is cancelled. DoDragDrop returns only after the
		/// drop has finished.
		/// </summary>
		private void tree_NodeDrag(object sender, StartDragEventArgs e)
		{
			if (this.tree.SelectedNodes.Count == 0)
			{
				return;
			}
			NodeCollection parentNodes = this.tree.SelectedNodes[0].ParentNodes;
			List<Tuple<int, Node>> list = new List<Tuple<int, Node>>(this.tree.SelectedNodes.Count);
			foreach (object obj in this.tree.SelectedNodes)
			{
				Node item = (Node)obj;
				list.Add(new Tuple<int, Node>(item.Index, item));
			}
			list.Sort((Tuple<int, Node> t1, Tuple<int, Node> t2) => t1.Item1 - t2.Item1);
			this.DoDragDrop(list, DragDropEffects.Move);
			e.Cancel = (true);
		}

		/// <summary>
		/// Allows a move only when the drag carries this control's node list and the pointer is not
		/// over a dragged node. For a folder drag, the target also must not lie inside a dragged
		/// folder (that would nest a folder in itself) and must not be an event. Event drags may go
		/// onto any folder, any event or empty space.
		/// </summary>
		private void tree_DragOver(object sender, DragEventArgs e)
		{
			e.Effect = (DragDropEffects.None);
			List<Tuple<int, Node>> list = e.Data.GetData(typeof(List<Tuple<int, Node>>)) as List<Tuple<int, Node>>;
			if (list == null)
			{
				return;
			}
			Point point = this.tree.PointToClient(new Point(e.X, e.Y));
			// The target is found from the vertical position alone.
			Node nodeAt = this.tree.GetNodeAt(point.Y);
			foreach (Tuple<int, Node> tuple in list)
			{
				if (tuple.Item2 == nodeAt)
				{
					return;
				}
			}
			// The first dragged node stands for all of them, because tree_AfterSelectionChanged
			// keeps the selection to a single kind.
			if (list[0].Item2.Tag == null && nodeAt != null)
			{
				for (Node node = nodeAt.Parent; node != null; node = node.Parent)
				{
					foreach (Tuple<int, Node> tuple2 in list)
					{
						if (tuple2.Item2 == node)
						{
							return;
						}
					}
				}
				if (nodeAt.Tag is EventSignalConfig)
				{
					return;
				}
			}
			e.Effect = (DragDropEffects.Move);
		}

		/// <summary>
		/// Returns the index of the first event at or after origin, or Count if there is none. For
		/// example, [F1,F2,E1] gives 2. Folders are inserted there, so they stay ahead of events.
		/// </summary>
		private int getControlInsertPos(int origin, NodeCollection ctrls)
		{
			int num = origin;
			while (num < ctrls.Count && !(ctrls[num].Tag is EventSignalConfig))
			{
				num++;
			}
			return num;
		}

		/// <summary>
		/// Repeats the checks made in tree_DragOver, removes the dragged nodes and reinserts them
		/// at the target. Folders go to the folder boundary of the root, of the target folder or of
		/// the target event's siblings. Events are appended to the root or the target folder, or
		/// placed next to a target event.
		/// </summary>
		private void tree_DragDrop(object sender, DragEventArgs e)
		{
			e.Effect = (DragDropEffects.None);
			List<Tuple<int, Node>> list = e.Data.GetData(typeof(List<Tuple<int, Node>>)) as List<Tuple<int, Node>>;
			if (list == null)
			{
				return;
			}
			Point point = this.tree.PointToClient(new Point(e.X, e.Y));
			Node nodeAt = this.tree.GetNodeAt(point.Y);
			foreach (Tuple<int, Node> tuple in list)
			{
				if (tuple.Item2 == nodeAt)
				{
					return;
				}
			}
			// Computed before any node is removed, while indices and parents are still the
			// originals. It is true when the nodes come from the target's parent list and lie
			// above the target, and then they are placed after it.
			bool flag = nodeAt != null && list[0].Item2.Parent == nodeAt.Parent && list[0].Item1 < nodeAt.Index;
			if (list[0].Item2.Tag == null && nodeAt != null)
			{
				for (Node node = nodeAt.Parent; node != null; node = node.Parent)
				{
					foreach (Tuple<int, Node> tuple2 in list)
					{
						if (tuple2.Item2 == node)
						{
							return;
						}
					}
				}
			}
			foreach (Tuple<int, Node> tuple3 in list)
			{
				tuple3.Item2.Remove();
			}
			// Folder nodes are inserted in their sorted order, starting at the first event
			// position of the chosen list.
			if (list[0].Item2.Tag == null)
			{
				if (nodeAt == null)
				{
					int controlInsertPos = this.getControlInsertPos(0, this.tree.Nodes);
					for (int i = 0; i < list.Count; i++)
					{
						this.tree.Nodes.Insert(controlInsertPos + i, list[i].Item2);
					}
				}
				else if (nodeAt.Tag == null)
				{
					int controlInsertPos2 = this.getControlInsertPos(0, nodeAt.Nodes);
					for (int j = 0; j < list.Count; j++)
					{
						nodeAt.Nodes.Insert(controlInsertPos2 + j, list[j].Item2);
					}
				}
				else
				{
					int controlInsertPos3 = this.getControlInsertPos(0, nodeAt.ParentNodes);
					for (int k = 0; k < list.Count; k++)
					{
						if (flag)
						{
							nodeAt.ParentNodes.Insert(controlInsertPos3 + k + 1, list[k].Item2);
						}
						else
						{
							nodeAt.ParentNodes.Insert(controlInsertPos3 + k, list[k].Item2);
						}
					}
				}
			}
			else if (nodeAt == null)
			{
				foreach (Tuple<int, Node> tuple4 in list)
				{
					this.tree.Nodes.Add(tuple4.Item2);
				}
			}
			else if (nodeAt.Tag == null)
			{
				foreach (Tuple<int, Node> tuple5 in list)
				{
					nodeAt.Nodes.Add(tuple5.Item2);
				}
			}
			else
			{
				// Without flag, each event goes in at the target's current index, which pushes the
				// target down and keeps the dragged order, as in A, B, target.
				foreach (Tuple<int, Node> tuple6 in list)
				{
					if (flag)
					{
						nodeAt.ParentNodes.Insert(nodeAt.Index + 1, tuple6.Item2);
					}
					else
					{
						nodeAt.ParentNodes.Insert(nodeAt.Index, tuple6.Item2);
					}
				}
			}
			e.Effect = (DragDropEffects.Move);
			// The moved nodes are reselected with the selection handler suppressed, then the
			// editors are refreshed once.
			this.m_ignoreSelection = true;
			this.tree.ClearSelection();
			foreach (Tuple<int, Node> tuple7 in list)
			{
				tuple7.Item2.Select();
			}
			this.m_ignoreSelection = false;
			this.tree_AfterSelectionChanged(this.tree, EventArgs.Empty);
		}

		/// <summary>
		/// Marks each "[NAME]" in the format text in bold red, ignoring case. For example, a field
		/// "Temp" and the text "Value [temp] ok" give a match at 6 of length 6. The next search
		/// starts at the closing bracket of the match just found.
		/// </summary>
		private void updateCommentHighlighting(EventSignalField ctrl)
		{
			// A field without a name has no placeholder to mark.
			if (string.IsNullOrEmpty(ctrl.Name))
			{
				return;
			}
			string text = "[" + ctrl.Name.ToUpperInvariant() + "]";
			string upperInvariant = this.tbMsgFormat.Text.ToUpperInvariant();
			int num = upperInvariant.IndexOf(text);
			while (num >= 0)
			{
				this.tbMsgFormat.Select(num, text.Length);
				this.tbMsgFormat.SelectionFont = (this.m_boldFont);
				this.tbMsgFormat.SelectionColor = (Color.Red);
				num = upperInvariant.IndexOf(text, num + text.Length - 1);
			}
		}

		/// <summary>
		/// Recolours the format text for the selected event: it resets everything to the plain font
		/// and colour, then marks each text and numeric field's placeholder. Painting is frozen and
		/// the caret is put back afterwards.
		/// </summary>
		private void updateCommentsHighlighting()
		{
			if (this.tree.SelectedNode != null)
			{
				EventSignalConfig eventSignalConfig = this.tree.SelectedNode.Tag as EventSignalConfig;
				if (eventSignalConfig != null)
				{
					// The previous m_clearList value is kept and restored, because this also runs
					// while tree_AfterSelectionChanged already holds it true.
					bool clearList = this.m_clearList;
					this.m_clearList = (true);
					// Keeps tbMsgFormat_SelectionChanged from reacting to the Select calls below.
					this.m_ignoreCommentChanged = (true);
					SendMessage(this.tbMsgFormat.Handle, WM_SETREDRAW, new IntPtr(0), new IntPtr(0));
					int selectionStart = this.tbMsgFormat.SelectionStart;
					this.tbMsgFormat.Select(0, this.tbMsgFormat.Text.Length);
					this.tbMsgFormat.SelectionFont = (this.tbMsgFormat.Font);
					this.tbMsgFormat.SelectionColor = (this.tbMsgFormat.ForeColor);
					foreach (EventSignalField ctrl in eventSignalConfig.TextFields)
					{
						this.updateCommentHighlighting(ctrl);
					}
					foreach (EventSignalField ctrl2 in eventSignalConfig.FloatFields)
					{
						this.updateCommentHighlighting(ctrl2);
					}
					// Resetting the formatting at the end of the text means typed text does not
					// continue in red bold.
					this.tbMsgFormat.Select(this.tbMsgFormat.Text.Length, 0);
					this.tbMsgFormat.SelectionFont = (this.tbMsgFormat.Font);
					this.tbMsgFormat.SelectionColor = (this.tbMsgFormat.ForeColor);
					this.tbMsgFormat.Select(selectionStart, 0);
					SendMessage(this.tbMsgFormat.Handle, WM_SETREDRAW, new IntPtr(1), new IntPtr(0));
					this.tbMsgFormat.Invalidate();
					this.m_clearList = (clearList);
					this.m_ignoreCommentChanged = (false);
				}
			}
		}

		/// <summary>
		/// Sets the active or inactive overlay on every event at or below node.
		/// </summary>
		private void setColor(Node node, bool active)
		{
			if (node.Tag is EventSignalConfig)
			{
				node.OverlayImageIndex = (active ? TreeImageIndex.Active : TreeImageIndex.Inactive);
			}
			foreach (Node node2 in node.Nodes)
			{
				this.setColor(node2, active);
			}
		}

		/// <summary>
		/// The style controls follow the Stylize checkbox.
		/// </summary>
		private void enableStyleCtrls()
		{
			Control[] array = new Control[]
			{
				this.cbBold,
				this.cbItalic,
				this.btnColorFore,
				this.btnColorBack
			};
			foreach (Control control in array)
			{
				control.Enabled = (this.cbStyle.Checked);
			}
		}

		/// <summary>
		/// The pre and post time controls follow the timespan checkbox.
		/// </summary>
		private void enableTimespanCtrls()
		{
			Control[] array = new Control[]
			{
				this.udPreTime,
				this.udPostTime,
				this.comboPreTime,
				this.comboPostTime
			};
			foreach (Control control in array)
			{
				control.Enabled = (this.cbTimeSpan.Checked);
			}
		}

		private void enableSignalsCtrls()
		{
			// Remove needs both the checkbox and at least one row.
			this.btnSignalsRemove.Enabled = (this.cbSignals.Checked && this.viewSignals.RowCount > 0);
			Control[] array = new Control[]
			{
				this.gridSignals,
				this.btnSignalsAdd
			};
			foreach (Control control in array)
			{
				control.Enabled = (this.cbSignals.Checked);
			}
		}

		/// <summary>
		/// Copies trigger changes into the selected configs, chosen by property name. It is ignored
		/// while the editors are being filled. With folders selected, only Active is applied, to
		/// every event inside them. With one event, all five properties are written. With several
		/// events, only Active is written.
		/// </summary>
		private void ctrlTrigger_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (this.m_clearList || this.m_prevPropVals == null)
			{
				return;
			}
			if (this.m_prevPropVals.Count == 0)
			{
				if (e.PropertyName == "Active")
				{
					List<EventSignalConfig> list = new List<EventSignalConfig>();
					foreach (object obj in this.tree.SelectedNodes)
					{
						Node node = (Node)obj;
						this.getEventsFromNodes(node, list);
					}
					foreach (EventSignalConfig eventSignalConfig3 in list)
					{
						eventSignalConfig3.Active = (this.ctrlTrigger.Active);
					}
					foreach (object obj2 in this.tree.SelectedNodes)
					{
						Node node2 = (Node)obj2;
						// The overlay is set recursively from each selected folder, so nested
						// events show the new state.
						this.setColor(node2, this.ctrlTrigger.Active);
					}
				}
			}
			else if (this.m_prevPropVals.Count == 1)
			{
				EventSignalConfig eventSignalConfig = this.m_prevPropVals[0];
				if (eventSignalConfig == null)
				{
					return;
				}
				if (e.PropertyName == "Active")
				{
					eventSignalConfig.Active = (this.ctrlTrigger.Active);
					// The node's overlay is updated together with the config's flag.
					this.tree.SelectedNode.OverlayImageIndex = (eventSignalConfig.Active ? TreeImageIndex.Active : TreeImageIndex.Inactive);
					return;
				}
				if (e.PropertyName == "Slope")
				{
					eventSignalConfig.Slope = (this.ctrlTrigger.Slope);
					return;
				}
				if (e.PropertyName == "DeadTime")
				{
					eventSignalConfig.HoldoffMs = (this.ctrlTrigger.DeadTime);
					return;
				}
				if (e.PropertyName == "Level")
				{
					eventSignalConfig.Level = (this.ctrlTrigger.Level);
					return;
				}
				if (e.PropertyName == "Signal")
				{
					eventSignalConfig.TriggerSignalId = (this.ctrlTrigger.Signal);
					return;
				}
			}
			else if (this.m_prevPropVals.Count > 1 && e.PropertyName == "Active")
			{
				bool triggerActive = this.ctrlTrigger.Active;
				foreach (EventSignalConfig eventSignalConfig2 in this.m_prevPropVals)
				{
					eventSignalConfig2.Active = (triggerActive);
				}
				int imageIndex = triggerActive ? TreeImageIndex.Active : TreeImageIndex.Inactive;
				foreach (object obj3 in this.tree.SelectedNodes)
				{
					Node node3 = (Node)obj3;
					node3.OverlayImageIndex = (imageIndex);
				}
			}
		}

		/// <summary>
		/// Shared change handler for the property, format, style and timespan controls. The sender
		/// identifies the control, and the value is written into the single selected config. It is
		/// ignored while the editors are being filled. With several events selected, only Priority
		/// is applied, to all of them.
		/// </summary>
		private void control_ValueChanged(object sender, EventArgs e)
		{
			if (this.m_clearList || this.m_prevPropVals == null)
			{
				return;
			}
			if (this.m_prevPropVals.Count == 1)
			{
				EventSignalConfig eventSignalConfig = this.m_prevPropVals[0];
				if (eventSignalConfig == null)
				{
					return;
				}
				if (sender == this.cbPriority)
				{
					eventSignalConfig.Priority = this.cbPriority.Text;
					return;
				}
				if (sender == this.tbName)
				{
					eventSignalConfig.Name = (this.tbName.Text);
					// The tree node text follows the name as it is typed.
					this.tree.SelectedNode.Text = (eventSignalConfig.Name);
					return;
				}
				if (sender == this.tbComment1)
				{
					eventSignalConfig.Comment1 = (this.tbComment1.Text);
					return;
				}
				if (sender == this.tbComment2)
				{
					eventSignalConfig.Comment2 = (this.tbComment2.Text);
					return;
				}
				if (sender == this.tbMsgFormat)
				{
					eventSignalConfig.Format = (this.tbMsgFormat.Text);
					// Re-marks placeholders after each text change, since the edit may have
					// created or broken one.
					this.updateCommentsHighlighting();
					return;
				}
				if (sender == this.cbStyle)
				{
					eventSignalConfig.Stylize = (this.cbStyle.Checked);
					this.enableStyleCtrls();
					return;
				}
				if (sender == this.cbBold)
				{
					eventSignalConfig.StyleBold = (this.cbBold.Checked);
					return;
				}
				if (sender == this.cbItalic)
				{
					eventSignalConfig.StyleItalic = (this.cbItalic.Checked);
					return;
				}
				if (sender == this.btnColorBack)
				{
					eventSignalConfig.StyleBackColor = (this.btnColorBack.SelectedColor);
					return;
				}
				if (sender == this.btnColorFore)
				{
					eventSignalConfig.StyleForeColor = (this.btnColorFore.SelectedColor);
					return;
				}
				if (sender == this.cbTimeSpan)
				{
					eventSignalConfig.UseSpanX = (this.cbTimeSpan.Checked);
					this.enableTimespanCtrls();
					return;
				}
				// A unit change keeps the number shown and reads it in the new unit. For example,
				// 30 seconds switched to minutes becomes 30 minutes: the number comes from the old
				// unit, the unit is stored, and the spinner handler recomputes PreSpanX.
				if (sender == this.comboPreTime)
				{
					decimal value = Decimal.Zero;
					if (eventSignalConfig.PreSpanXUnit == 0)
					{
						value = Math.Max(this.udPreTime.Minimum, Math.Min(this.udPreTime.Maximum, (decimal)eventSignalConfig.PreSpanX.TotalSeconds));
					}
					else if (eventSignalConfig.PreSpanXUnit == 1)
					{
						value = Math.Max(this.udPreTime.Minimum, Math.Min(this.udPreTime.Maximum, (decimal)eventSignalConfig.PreSpanX.TotalMinutes));
					}
					else
					{
						value = Math.Max(this.udPreTime.Minimum, Math.Min(this.udPreTime.Maximum, (decimal)eventSignalConfig.PreSpanX.TotalHours));
					}
					eventSignalConfig.PreSpanXUnit = ((byte)this.comboPreTime.SelectedIndex);
					// Setting the spinner to its current value raises no ValueChanged, so in that
					// case the recompute is called directly.
					bool flag = this.udPreTime.Value != value;
					this.udPreTime.Value = (value);
					if (!flag)
					{
						this.control_ValueChanged(this.udPreTime, EventArgs.Empty);
						return;
					}
				}
				else if (sender == this.comboPostTime)
				{
					decimal value2 = Decimal.Zero;
					if (eventSignalConfig.PostSpanXUnit == 0)
					{
						value2 = Math.Max(this.udPostTime.Minimum, Math.Min(this.udPostTime.Maximum, (decimal)eventSignalConfig.PostSpanX.TotalSeconds));
					}
					else if (eventSignalConfig.PostSpanXUnit == 1)
					{
						value2 = Math.Max(this.udPostTime.Minimum, Math.Min(this.udPostTime.Maximum, (decimal)eventSignalConfig.PostSpanX.TotalMinutes));
					}
					else
					{
						value2 = Math.Max(this.udPostTime.Minimum, Math.Min(this.udPostTime.Maximum, (decimal)eventSignalConfig.PostSpanX.TotalHours));
					}
					eventSignalConfig.PostSpanXUnit = ((byte)this.comboPostTime.SelectedIndex);
					bool flag2 = this.udPostTime.Value != value2;
					this.udPostTime.Value = (value2);
					if (!flag2)
					{
						this.control_ValueChanged(this.udPostTime, EventArgs.Empty);
						return;
					}
				}
				else
				{
					// Turns the spinner value into a TimeSpan by the combo's unit: index 0 means
					// seconds, 1 minutes, anything else hours. For example, 2.5 with minutes gives
					// 150 seconds.
					if (sender == this.udPreTime || sender == this.udPostTime)
					{
						TimeSpan preSpanX;
						NumericUpDown numericUpDown = (sender == this.udPreTime) ? this.udPreTime : this.udPostTime;
						ComboBox comboBox = (sender == this.udPreTime) ? this.comboPreTime : this.comboPostTime;
						if (comboBox.SelectedIndex == 0)
						{
							preSpanX = TimeSpan.FromSeconds(Convert.ToDouble(numericUpDown.Value));
						}
						else if (comboBox.SelectedIndex == 1)
						{
							preSpanX = TimeSpan.FromMinutes(Convert.ToDouble(numericUpDown.Value));
						}
						else
						{
							preSpanX = TimeSpan.FromHours(Convert.ToDouble(numericUpDown.Value));
						}
						if (sender == this.udPreTime)
						{
							eventSignalConfig.PreSpanX = (preSpanX);
							return;
						}
						eventSignalConfig.PostSpanX = (preSpanX);
						return;
					}
					if (sender == this.cbSignals)
					{
						eventSignalConfig.UseTrendSignals = (this.cbSignals.Checked);
						this.enableSignalsCtrls();
						return;
					}
				}
			}
			else if (this.m_prevPropVals.Count > 1 && sender == this.cbPriority)
			{
				foreach (EventSignalConfig eventSignalConfig2 in this.m_prevPropVals)
				{
					eventSignalConfig2.Priority = (this.cbPriority.Text);
				}
			}
		}

		/// <summary>
		/// Re-marks placeholders after a field name change, but not while the editors are being
		/// filled.
		/// </summary>
		private void fields_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			if (!this.m_clearList && (e.Column == this.colFloatName || e.Column == this.colTextName))
			{
				this.updateCommentsHighlighting();
			}
		}

		/// <summary>
		/// Adds the non-empty priorities of all events below these nodes, each value once.
		/// </summary>
		private void getPriorityHelper(NodeCollection nodes, ICollection<string> list)
		{
			EventSignalConfig eventSignalConfig = null;
			foreach (object obj in nodes)
			{
				Node node = (Node)obj;
				eventSignalConfig = (node.Tag as EventSignalConfig);
				if (eventSignalConfig != null)
				{
					if (!string.IsNullOrEmpty(eventSignalConfig.Priority) && !list.Contains(eventSignalConfig.Priority))
					{
						list.Add(eventSignalConfig.Priority);
					}
				}
				else
				{
					this.getPriorityHelper(node.Nodes, list);
				}
			}
		}

		/// <summary>
		/// The three localized defaults plus every priority already used in the tree. The HashSet
		/// drops duplicates, and the result is sorted. It feeds both the priority drop-down and the
		/// wizard.
		/// </summary>
		private List<string> getAvailablePriorities()
		{
			HashSet<string> hashSet = new HashSet<string>();
			hashSet.Add(Localizer.GetString("HdPriorityLow"));
			hashSet.Add(Localizer.GetString("HdPriorityNormal"));
			hashSet.Add(Localizer.GetString("HdPriorityHigh"));
			this.getPriorityHelper(this.tree.Nodes, hashSet);
			List<string> list = new List<string>(hashSet);
			list.Sort();
			return list;
		}

		/// <summary>
		/// Refilled on every opening, so priorities typed in the meantime are included.
		/// </summary>
		private void cbPriority_DropDown(object sender, EventArgs e)
		{
			this.cbPriority.Items.Clear();
			foreach (string text in this.getAvailablePriorities())
			{
				this.cbPriority.Items.Add(text);
			}
		}

		/// <summary>
		/// Wraps each field in a new view model. The result is a new list, while the fields
		/// themselves are shared with the config.
		/// </summary>
		private static List<EventSignalFieldViewModel> GetViewModels(List<EventSignalField> list)
		{
			List<EventSignalFieldViewModel> list2 = new List<EventSignalFieldViewModel>();
			foreach (EventSignalField field in list)
			{
				list2.Add(new EventSignalFieldViewModel(field));
			}
			return list2;
		}

		/// <summary>
		/// Inserts "[Name]" for the focused row at the caret and selects it with its brackets. For
		/// example, the name "P" at caret 5 inserts "[P]" and selects 5 to 8. Setting Text still
		/// raises TextChanged, which saves Format and re-marks placeholders.
		/// </summary>
		private void createCommentLink(GridView view)
		{
			EventSignalFieldViewModel eventSignalFieldViewModel = view.GetRow(view.FocusedRowHandle) as EventSignalFieldViewModel;
			string text = (eventSignalFieldViewModel != null) ? eventSignalFieldViewModel.Name : null;
			if (!string.IsNullOrEmpty(text))
			{
				this.m_ignoreCommentChanged = true;
				int selectionStart = this.tbMsgFormat.SelectionStart;
				this.tbMsgFormat.Text = this.tbMsgFormat.Text.Insert(selectionStart, "[" + text + "]");
				this.tbMsgFormat.Select(selectionStart, text.Length + 2);
				this.m_ignoreCommentChanged = false;
			}
		}

		private void buttonEditText_ButtonPressed(object sender, ButtonPressedEventArgs e)
		{
			this.createCommentLink(this.viewText);
		}

		private void buttonEditFloat_ButtonPressed(object sender, ButtonPressedEventArgs e)
		{
			this.createCommentLink(this.viewFloat);
		}

		/// <summary>
		/// Focuses the first row whose name matches exactly, with case counted, and enables that
		/// grid's remove button.
		/// </summary>
		private void highlightSignal(GridView grid, string name)
		{
			if (!string.IsNullOrEmpty(name))
			{
				List<EventSignalFieldViewModel> list = grid.DataSource as List<EventSignalFieldViewModel>;
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].Name == name)
					{
						grid.OptionsSelection.EnableAppearanceFocusedRow = (true);
						grid.FocusedRowHandle = (grid.GetRowHandle(i));
						if (grid == this.viewText)
						{
							this.btnRemoveFieldText.Enabled = (true);
							return;
						}
						if (grid != this.viewFloat)
						{
							return;
						}
						this.btnRemoveFieldFloat.Enabled = (true);
						return;
					}
				}
			}
		}

		/// <summary>
		/// The focused row is drawn highlighted only while the grid has focus, and the remove
		/// button is enabled only when a data row is focused.
		/// </summary>
		private void grid_GotFocus(object sender, EventArgs e)
		{
			GridView gridView = sender as GridView;
			if (gridView != null)
			{
				gridView.OptionsSelection.EnableAppearanceFocusedRow = (true);
				if (gridView == this.viewFloat)
				{
					this.btnRemoveFieldFloat.Enabled = (gridView.FocusedRowHandle >= 0);
					return;
				}
				if (gridView == this.viewText)
				{
					this.btnRemoveFieldText.Enabled = (gridView.FocusedRowHandle >= 0);
				}
			}
		}

		/// <summary>
		/// Hides the focused-row appearance and disables that grid's remove button.
		/// </summary>
		private void grid_LostFocus(object sender, EventArgs e)
		{
			GridView gridView = sender as GridView;
			if (gridView != null)
			{
				gridView.OptionsSelection.EnableAppearanceFocusedRow = (false);
				if (gridView == this.viewFloat)
				{
					this.btnRemoveFieldFloat.Enabled = (false);
					return;
				}
				if (gridView == this.viewText)
				{
					this.btnRemoveFieldText.Enabled = (false);
				}
			}
		}

		/// <summary>
		/// When the caret sits inside a "[name]" placeholder, focuses the matching field row. For
		/// example, in "a [Temp] b" with the caret at 5, '[' is found at 2 and ']' at 7, giving
		/// "Temp". The row focus of both grids is dropped first. Adjacent brackets ("[]") give no
		/// name.
		/// </summary>
		private void tbMsgFormat_SelectionChanged(object sender, EventArgs e)
		{
			if (this.m_ignoreCommentChanged)
			{
				return;
			}
			this.grid_LostFocus(this.viewText, e);
			this.grid_LostFocus(this.viewFloat, e);
			if (this.tbMsgFormat.SelectionLength == 0)
			{
				int selectionStart = this.tbMsgFormat.SelectionStart;
				int length = this.tbMsgFormat.Text.Length;
				if (selectionStart > 0 && selectionStart <= length)
				{
					// Searches back from the character before the caret for '[' and forward from
					// the same character for ']'.
					int num = this.tbMsgFormat.Text.LastIndexOf('[', selectionStart - 1, selectionStart);
					int num2 = this.tbMsgFormat.Text.IndexOf(']', selectionStart - 1, length - selectionStart + 1);
					if (num != -1 && num2 != -1 && num != num2 - 1)
					{
						string name = this.tbMsgFormat.Text.Substring(num + 1, num2 - num - 1);
						this.highlightSignal(this.viewFloat, name);
						this.highlightSignal(this.viewText, name);
					}
				}
			}
		}

		/// <summary>
		/// Clears the focused column when focus leaves, unless a cell editor still has focus.
		/// </summary>
		private void grid_ClearFocusedColumn(object sender, EventArgs e)
		{
			GridView gridView = sender as GridView;
			if (!gridView.IsEditorFocused)
			{
				gridView.FocusedColumn = (null);
			}
		}

		private void tbMsgFormat_Enter(object sender, EventArgs e)
		{
			MainForm.Instance.BeginTextEdit(false);
			// Also runs the caret check, so entering the box with the caret inside a placeholder
			// focuses that field.
			this.tbMsgFormat_SelectionChanged(sender, e);
		}

		private void tbMsgFormat_Leave(object sender, EventArgs e)
		{
			MainForm.Instance.EndTextEdit(false);
		}

		/// <summary>
		/// Adds an empty field to the grid's wrapper list and to the selected config's list, which
		/// are separate lists. Then it focuses the new row. This needs a single selected event, the
		/// only case in which the add buttons are enabled.
		/// </summary>
		private void btnAddField_Click(object sender, EventArgs e)
		{
			GridView gridView = null;
			if (sender == this.btnAddFieldFloat)
			{
				gridView = this.viewFloat;
			}
			else if (sender == this.btnAddFieldText)
			{
				gridView = this.viewText;
			}
			EventSignalField ctrl = new EventSignalField();
			List<EventSignalFieldViewModel> list = gridView.DataSource as List<EventSignalFieldViewModel>;
			list.Add(new EventSignalFieldViewModel(ctrl));
			if (sender == this.btnAddFieldFloat)
			{
				this.m_prevPropVals[0].FloatFields.Add(ctrl);
			}
			else if (sender == this.btnAddFieldText)
			{
				this.m_prevPropVals[0].TextFields.Add(ctrl);
			}
			gridView.RefreshData();
			gridView.FocusedRowHandle = (gridView.GetRowHandle(list.Count - 1));
			gridView.Focus();
		}

		/// <summary>
		/// Removes the focused field from the wrapper list and from the config's list, then focuses
		/// the row at the same position, clamped. For example, removing the last of 3 rows focuses
		/// the new last row, index 1.
		/// </summary>
		private void btnRemoveField_Click(object sender, EventArgs e)
		{
			GridView gridView = null;
			if (sender == this.btnRemoveFieldFloat)
			{
				gridView = this.viewFloat;
			}
			else if (sender == this.btnRemoveFieldText)
			{
				gridView = this.viewText;
			}
			int focusedRowHandle = gridView.FocusedRowHandle;
			List<EventSignalFieldViewModel> list = gridView.DataSource as List<EventSignalFieldViewModel>;
			// The row handle is mapped to a list index, because handles and data-source indices
			// are separate numberings.
			EventSignalFieldViewModel eventSignalFieldViewModel = list[gridView.GetDataSourceRowIndex(focusedRowHandle)];
			list.RemoveAt(gridView.GetDataSourceRowIndex(focusedRowHandle));
			if (sender == this.btnRemoveFieldFloat)
			{
				this.m_prevPropVals[0].FloatFields.Remove(eventSignalFieldViewModel.Field);
			}
			else if (sender == this.btnRemoveFieldText)
			{
				this.m_prevPropVals[0].TextFields.Remove(eventSignalFieldViewModel.Field);
			}
			gridView.RefreshData();
			if (gridView.RowCount > 0)
			{
				gridView.FocusedRowHandle = (Math.Min(focusedRowHandle, gridView.RowCount - 1));
			}
			gridView.Focus();
			// The removed name's placeholder is no longer marked.
			this.updateCommentsHighlighting();
		}

		/// <summary>
		/// When an editor opens under a left click, its text is selected in full on that click's
		/// MouseUp. activeEditor_MouseUp then unsubscribes itself, so later clicks place the caret
		/// normally.
		/// </summary>
		private void view_ShownEditor(object sender, EventArgs e)
		{
			GridView gridView = sender as GridView;
			if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left)
			{
				gridView.ActiveEditor.MouseUp += this.activeEditor_MouseUp;
			}
		}

		private void activeEditor_MouseUp(object sender, MouseEventArgs e)
		{
			BaseEdit baseEdit = sender as BaseEdit;
			if (baseEdit == null)
			{
				return;
			}
			baseEdit.MouseUp -= this.activeEditor_MouseUp;
			baseEdit.SelectAll();
		}

		/// <summary>
		/// Uses the signal's name from the IO configuration, or the id itself when no signal is
		/// found or its name is empty.
		/// </summary>
		private string getSignalDisplayName(string id)
		{
			CSignal signal = this.m_ioConfig.Search(id);
			if (signal != null && !string.IsNullOrEmpty(signal.Name))
			{
				return signal.Name;
			}
			return id;
		}

		/// <summary>
		/// Removes the "{t:" prefix and the final character before the lookup. For example,
		/// "{t:abc}" looks up "abc". Ids without the prefix are returned unchanged.
		/// </summary>
		private string getTextSignalDisplayName(string id)
		{
			if (id.StartsWith("{t:"))
			{
				return this.getSignalDisplayName(id.Substring(3, id.Length - 4));
			}
			return id;
		}

		/// <summary>
		/// When a channel changes and the field's name still equals the old channel's display name,
		/// the field is renamed to the new channel's display name and "[old]" becomes "[new]" in
		/// the format text. For example, "Speed" becomes "Torque". A name typed by hand is kept. An
		/// unassigned channel counts as an empty name.
		/// </summary>
		private void view_CellValueChanging(object sender, CellValueChangedEventArgs e)
		{
			if (this.m_clearList)
			{
				return;
			}
			GridView gridView = sender as GridView;
			EventSignalFieldViewModel eventSignalFieldViewModel = gridView.GetRow(e.RowHandle) as EventSignalFieldViewModel;
			if (eventSignalFieldViewModel == null)
			{
				return;
			}
			if (e.Column == this.colFloatChannel)
			{
				string text = e.Value as string;
				if (text == null)
				{
					return;
				}
				string b = (text == EventSignalField.InvalidChannelId) ? "" : this.getSignalDisplayName(text);
				string channel = (eventSignalFieldViewModel.Channel == EventSignalField.InvalidChannelId) ? "" : this.getSignalDisplayName(eventSignalFieldViewModel.Channel);
				if (eventSignalFieldViewModel.Name == channel)
				{
					eventSignalFieldViewModel.Name = b;
					gridView.SetRowCellValue(e.RowHandle, this.colFloatName, b);
					gridView.InvalidateRowCell(e.RowHandle, this.colFloatName);
					// Suppresses the caret handler during the text replacement. TextChanged still
					// saves the new format.
					this.m_ignoreCommentChanged = true;
					this.tbMsgFormat.Text = this.tbMsgFormat.Text.Replace("[" + channel + "]", "[" + b + "]");
					this.m_ignoreCommentChanged = false;
				}
				// Stored last, so the comparison above uses the old channel.
				eventSignalFieldViewModel.Channel = text;
				return;
			}
			if (e.Column == this.colTextChannel)
			{
				string text3 = e.Value as string;
				if (text3 == null)
				{
					return;
				}
				// The text grid works with "{t:...}" ids, so the display names go through
				// getTextSignalDisplayName.
				string text4 = (text3 == EventSignalField.InvalidTextChannelId) ? "" : this.getTextSignalDisplayName(text3);
				string textChannel = (eventSignalFieldViewModel.TextChannel == EventSignalField.InvalidTextChannelId) ? "" : this.getTextSignalDisplayName(eventSignalFieldViewModel.TextChannel);
				if (eventSignalFieldViewModel.Name == textChannel)
				{
					eventSignalFieldViewModel.Name = text4;
					gridView.SetRowCellValue(e.RowHandle, this.colTextName, text4);
					gridView.InvalidateRowCell(e.RowHandle, this.colTextName);
					this.m_ignoreCommentChanged = true;
					this.tbMsgFormat.Text = this.tbMsgFormat.Text.Replace("[" + textChannel + "]", "[" + text4 + "]");
					this.m_ignoreCommentChanged = false;
				}
				eventSignalFieldViewModel.TextChannel = text3;
			}
		}

		/// <summary>
		/// After a name edit, replaces "[OldName]" with "[Name]" in the format text. For example,
		/// renaming "T" to "Temp" turns "[T] C" into "[Temp] C". The replacement is case-sensitive,
		/// and an emptied name is left out.
		/// </summary>
		private void view_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			if (this.m_clearList)
			{
				return;
			}
			GridView gridView = sender as GridView;
			EventSignalFieldViewModel eventSignalFieldViewModel = gridView.GetRow(e.RowHandle) as EventSignalFieldViewModel;
			if (eventSignalFieldViewModel == null)
			{
				return;
			}
			if (e.Column == this.colTextName || e.Column == this.colFloatName)
			{
				string name = eventSignalFieldViewModel.Name;
				if (string.IsNullOrEmpty(name))
				{
					return;
				}
				string oldName = eventSignalFieldViewModel.OldName;
				if (oldName != name)
				{
					this.tbMsgFormat.Text = this.tbMsgFormat.Text.Replace("[" + oldName + "]", "[" + name + "]");
				}
			}
		}

		/// <summary>
		/// Draws the trend grid's rows and empty area in the control colour while it is disabled.
		/// </summary>
		private void gridSignals_EnabledChanged(object sender, EventArgs e)
		{
			bool enabled = this.gridSignals.Enabled;
			this.viewSignals.OptionsSelection.EnableAppearanceFocusedRow = (enabled);
			this.viewSignals.Appearance.Empty.BackColor = (enabled ? SystemColors.Window : SystemColors.Control);
			this.viewSignals.Appearance.Row.BackColor = (enabled ? SystemColors.Window : SystemColors.Control);
		}

		/// <summary>
		/// From a group row, steps to the next visible row until it reaches a data row, which is
		/// the first signal under the focused graph or axis. Data rows are returned unchanged.
		/// </summary>
		private static int GetBaseRowHandle(GridView gridView)
		{
			int focusedRowHandle = gridView.FocusedRowHandle;
			while (gridView.IsGroupRow(focusedRowHandle))
			{
				focusedRowHandle = gridView.GetVisibleIndex(focusedRowHandle);
				focusedRowHandle = gridView.GetVisibleRowHandle(focusedRowHandle + 1);
			}
			return focusedRowHandle;
		}

		/// <summary>
		/// Removes according to the focused row's level, which follows the grouping by GraphIndex
		/// and then YAxisIndex. Level 0 removes a whole graph and lowers the later graph indices by
		/// one. Level 1 removes one axis and lowers the later axis indices in that graph. Level 2
		/// removes a single signal.
		/// </summary>
		private void btnSignalsRemove_Click(object sender, EventArgs e)
		{
			if (this.viewSignals.RowCount == 0)
			{
				return;
			}
			int num = GetBaseRowHandle(this.viewSignals);
			int rowLevel = this.viewSignals.GetRowLevel(this.viewSignals.FocusedRowHandle);
			int visibleIndex = this.viewSignals.GetVisibleIndex(this.viewSignals.FocusedRowHandle);
			List<EventSignalConfig.TrendSignal> trendSignals = this.m_prevPropVals[0].TrendSignals;
			EventSignalConfig.TrendSignal trendSignal = trendSignals[this.viewSignals.GetDataSourceRowIndex(num)];
			if (rowLevel == 0)
			{
				// For example, with graphs 0, 1 and 2, removing graph 1 makes the old graph 2 into
				// graph 1, so the graph numbers stay without gaps.
				trendSignals.RemoveAll((EventSignalConfig.TrendSignal ts) => ts.GraphIndex == trendSignal.GraphIndex);
				trendSignals.FindAll((EventSignalConfig.TrendSignal ts) => ts.GraphIndex > trendSignal.GraphIndex).ForEach(delegate (EventSignalConfig.TrendSignal ts)
				{
					EventSignalConfig.TrendSignal trendSignal2 = ts;
					int graphIndex = trendSignal2.GraphIndex;
					trendSignal2.GraphIndex = graphIndex - 1;
				});
			}
			else if (rowLevel == 1)
			{
				trendSignals.RemoveAll((EventSignalConfig.TrendSignal ts) => ts.GraphIndex == trendSignal.GraphIndex && ts.YAxisIndex == trendSignal.YAxisIndex);
				trendSignals.FindAll((EventSignalConfig.TrendSignal ts) => ts.GraphIndex == trendSignal.GraphIndex && ts.YAxisIndex > trendSignal.YAxisIndex).ForEach(delegate (EventSignalConfig.TrendSignal ts)
				{
					EventSignalConfig.TrendSignal trendSignal3 = ts;
					int yaxisIndex = trendSignal3.YAxisIndex;
					trendSignal3.YAxisIndex = yaxisIndex - 1;
				});
			}
			else if (rowLevel == 2)
			{
				int index = this.viewSignals.GetDataSourceRowIndex(num);
				trendSignals.RemoveAt(index);
			}
			this.viewSignals.RefreshData();
			if (this.viewSignals.RowCount > 0)
			{
				// GetVisibleRowHandle returns int.MinValue (the invalid handle) past the end, so
				// the loop steps back until a valid row is found.
				num = int.MinValue;
				while (num == int.MinValue)
				{
					num = this.viewSignals.GetVisibleRowHandle(visibleIndex--);
				}
				this.viewSignals.FocusedRowHandle = (num);
			}
			this.btnSignalsRemove.Enabled = (this.viewSignals.RowCount > 0);
		}

		/// <summary>
		/// Widens the popup to at least the focused signal cell's width. It never shrinks it.
		/// </summary>
		private void adjustPopupWidth(object sender, EventArgs e)
		{
			GridViewInfo viewInfo = this.viewSignals.GetViewInfo() as GridViewInfo;
			GridCellInfo gridCellInfo = viewInfo.GetGridCellInfo(this.viewSignals.FocusedRowHandle, this.colSignal);
			this.popupEditSignal.PopupControl.Width = (Math.Max(this.popupEditSignal.PopupControl.Width, gridCellInfo.Bounds.Width));
		}

		/// <summary>
		/// Preselects the focused signal in the popup tree and shows its display name in the
		/// editor. On a group row (negative handle), the selection is cleared instead. Tag is 1
		/// only while this method runs.
		/// </summary>
		private void popupEditSignal_Popup(object sender, EventArgs e)
		{
			this.popupEditSignal.Tag = (1);
			int focusedRowHandle = this.viewSignals.FocusedRowHandle;
			if (focusedRowHandle >= 0 && focusedRowHandle < this.viewSignals.RowCount)
			{
				int dataSourceRowIndex = this.viewSignals.GetDataSourceRowIndex(focusedRowHandle);
				EventSignalConfig.TrendSignal trendSignal = this.m_prevPropVals[0].TrendSignals[dataSourceRowIndex];
				this.m_signalTree.SelectedSignalId = (trendSignal.SignalId);
				this.viewSignals.ActiveEditor.Text = (this.m_hdReader.GetDisplayName(trendSignal.SignalId, HdSignalNamePermissions.Name, HdSignalNamePermissions.Name, true));
			}
			else
			{
				this.m_signalTree.SelectedSignalId = "";
			}
			this.popupEditSignal.Tag = (null);
		}

		/// <summary>
		/// Disposes the PopupContainerControl built in the constructor, which holds the signal tree
		/// control.
		/// </summary>
		private void popupEditSignal_Disposed(object sender, EventArgs e)
		{
			RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit = sender as RepositoryItemPopupContainerEdit;
			if (repositoryItemPopupContainerEdit != null && repositoryItemPopupContainerEdit.PopupControl != null)
			{
				repositoryItemPopupContainerEdit.PopupControl.Dispose();
			}
		}

		/// <summary>
		/// Selects the double-clicked signal in the popup tree.
		/// </summary>
		private void signalTree_DoubleClick(string signalId)
		{
			this.m_signalTree.SelectedSignalId = (signalId);
		}

		/// <summary>
		/// Shows the signal column as a display name from the HD reader instead of the raw signal
		/// id. The row index is checked against the selected event's list.
		/// </summary>
		private void viewSignals_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
		{
			if (e.Column == this.colSignal)
			{
				int listSourceRowIndex = e.ListSourceRowIndex;
				List<EventSignalConfig.TrendSignal> trendSignals = this.m_prevPropVals[0].TrendSignals;
				if (trendSignals != null && listSourceRowIndex >= 0 && listSourceRowIndex < trendSignals.Count)
				{
					EventSignalConfig.TrendSignal trendSignal = trendSignals[listSourceRowIndex];
					e.DisplayText = (this.m_hdReader.GetDisplayName(trendSignal.SignalId, HdSignalNamePermissions.Name, HdSignalNamePermissions.Name, true));
				}
			}
		}

		/// <summary>
		/// Axis group rows (level 1) get a 20-pixel button at their right edge, using image 0 while
		/// the pointer is over it and image 1 otherwise. It is centred vertically: a 24-pixel row
		/// and a 16-pixel image give an offset of 4.
		/// </summary>
		private void viewSignals_CustomDrawGroupRow(object sender, RowObjectCustomDrawEventArgs e)
		{
			e.DefaultDraw();
			if (this.viewSignals.GetRowLevel(e.RowHandle) == 1)
			{
				Point point = this.gridSignals.PointToClient(Cursor.Position);
				Rectangle rectangle = new Rectangle
				{
					X = (e.Bounds.Right - 20),
					Y = (e.Bounds.Top + (e.Bounds.Height - this.signalsImages.ImageSize.Height) / 2),
					Width = (20),
					Height = (this.signalsImages.ImageSize.Height)
				};
				e.Graphics.DrawImageUnscaled(this.signalsImages.Images[rectangle.Contains(point) ? 0 : 1], rectangle);
			}
			e.Handled = (true);
		}

		/// <summary>
		/// Repaints an axis row as it loses focus, so its button image is redrawn.
		/// </summary>
		private void viewSignals_BeforeLeaveRow(object sender, RowAllowEventArgs e)
		{
			if (this.viewSignals.GetRowLevel(e.RowHandle) == 1)
			{
				this.viewSignals.InvalidateRow(e.RowHandle);
			}
		}

		/// <summary>
		/// Repaints all rows so no button stays drawn as hovered after the pointer leaves.
		/// </summary>
		private void viewSignals_MouseLeave(object sender, EventArgs e)
		{
			this.viewSignals.Invalidate();
		}

		/// <summary>
		/// Repaints the axis row under the pointer, so its button follows the hover state.
		/// </summary>
		private void viewSignals_MouseMove(object sender, MouseEventArgs e)
		{
			GridHitInfo gridHitInfo = this.viewSignals.CalcHitInfo(this.gridSignals.PointToClient(Control.MousePosition));
			if (this.viewSignals.GetRowLevel(gridHitInfo.RowHandle) == 1)
			{
				this.viewSignals.InvalidateRow(gridHitInfo.RowHandle);
			}
		}

		/// <summary>
		/// A click on an axis row's button opens the axis dialog. The dialog is loaded from the
		/// first signal under the focused row. On OK, the new settings are stored in every signal
		/// of that graph and axis, so they share one axis configuration.
		/// </summary>
		private void viewSignals_Click(object sender, EventArgs e)
		{
			Point point = this.gridSignals.PointToClient(Control.MousePosition);
			GridHitInfo gridHitInfo = this.viewSignals.CalcHitInfo(point);
			if (this.viewSignals.GetRowLevel(gridHitInfo.RowHandle) == 1)
			{
				// The same rectangle as in viewSignals_CustomDrawGroupRow, so the clickable area
				// matches the drawn button.
				Rectangle bounds = gridHitInfo.RowInfo.Bounds;
				Rectangle rectangle = new Rectangle
				{
					X = (bounds.Right - 20),
					Y = (bounds.Top + (bounds.Height - this.signalsImages.ImageSize.Height) / 2),
					Width = (20),
					Height = (this.signalsImages.ImageSize.Height)
				};
				if (rectangle.Contains(point))
				{
					int baseRowHandle = GetBaseRowHandle(this.viewSignals);
					int dataSourceRowIndex = this.viewSignals.GetDataSourceRowIndex(baseRowHandle);
					List<EventSignalConfig.TrendSignal> trendSignals = this.m_prevPropVals[0].TrendSignals;
					EventSignalConfig.TrendSignal trendSignal = trendSignals[dataSourceRowIndex];
					using (FormAxisY formAxisY = new FormAxisY())
					{
						AxisY yAxis = AxisY.LoadFromString(trendSignal.YAxisConfig);
						formAxisY.SetConfig(yAxis);
						if (formAxisY.ShowDialog(this) == DialogResult.OK)
						{
							yAxis = formAxisY.GetConfig();
							trendSignals.FindAll((EventSignalConfig.TrendSignal ts) => ts.GraphIndex == trendSignal.GraphIndex && ts.YAxisIndex == trendSignal.YAxisIndex).ForEach(delegate (EventSignalConfig.TrendSignal ts)
							{
								ts.YAxisConfig = yAxis.SaveToString();
							});
						}
						// Repaints the row once the dialog closes, whatever its result.
						this.viewSignals.InvalidateRow(gridHitInfo.RowHandle);
					}
				}
			}
		}

		/// <summary>
		/// Disposes the components container and then the base control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout and attaches the event handlers. The trend view is grouped by
		/// GraphIndex and then YAxisIndex, which gives the row levels 0, 1 and 2 used by the
		/// remove, draw and click handlers. Both time spinners range from 1 to 1000000.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ibaia));
			SerializableAppearanceObject serializableAppearanceObject = new SerializableAppearanceObject();
			SerializableAppearanceObject serializableAppearanceObject2 = new SerializableAppearanceObject();
			this.splitter = new SplitContainer();
			this.gbEvents = new GroupBox();
			this.btnImport = new Button();
			this.btnExport = new Button();
			this.btnAddEvent = new Button();
			this.btnDown = new Button();
			this.btnUp = new Button();
			this.btnAddGroup = new Button();
			this.tree = new TreeControl();
			this.btnCopy = new Button();
			this.btnRemove = new Button();
			this.btnWizard = new Button();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.pageConfig = new System.Windows.Forms.TabPage();
			this.tablePanel = new TableLayoutPanel();
			this.panel2 = new Panel();
			this.hNumeric = new GroupBoxLine();
			this.gridFloat = new GridControl();
			this.viewFloat = new GridView();
			this.colFloatName = new GridColumn();
			this.buttonEditFloat = new RepositoryItemButtonEdit();
			this.colFloatChannel = new GridColumn();
			this.colFloatFormat = new GridColumn();
			this.pnlBtnFloat = new Panel();
			this.btnRemoveFieldFloat = new Button();
			this.btnAddFieldFloat = new Button();
			this.panel1 = new Panel();
			this.hTextfields = new GroupBoxLine();
			this.gridText = new GridControl();
			this.viewText = new GridView();
			this.colTextName = new GridColumn();
			this.buttonEditText = new RepositoryItemButtonEdit();
			this.colTextChannel = new GridColumn();
			this.pnlBtnText = new Panel();
			this.btnRemoveFieldText = new Button();
			this.btnAddFieldText = new Button();
			this.hFormatting = new GroupBoxLine();
			this.tbMsgFormat = new RichTextBox();
			this.hProperties = new GroupBoxLine();
			this.cbPriority = new ComboBox();
			this.lblName = new Label();
			this.tbComment1 = new TextBox();
			this.tbName = new TextBox();
			this.tbComment2 = new TextBox();
			this.lblPriority = new Label();
			this.lblComment1 = new Label();
			this.lblComment2 = new Label();
			this.hTrigger = new GroupBoxLine();
			this.ctrlTrigger = new TriggeringControl();
			this.pageView = new System.Windows.Forms.TabPage();
			this.hTrend = new GroupBoxLine();
			this.btnSignalsAdd = new DropDownButton();
			this.btnSignalsRemove = new Button();
			this.udPostTime = new NumericUpDown();
			this.udPreTime = new NumericUpDown();
			this.cbSignals = new CheckBox();
			this.cbTimeSpan = new CheckBox();
			this.comboPreTime = new ComboBox();
			this.gridSignals = new GridControl();
			this.viewSignals = new GridView();
			this.colSignal = new GridColumn();
			this.popupEditSignal = new RepositoryItemPopupContainerEdit();
			this.colSignalGraph = new GridColumn();
			this.colSignalAxis = new GridColumn();
			this.label8 = new Label();
			this.label9 = new Label();
			this.comboPostTime = new ComboBox();
			this.hStyle = new GroupBoxLine();
			this.cbStyle = new CheckBox();
			this.cbItalic = new CheckBox();
			this.cbBold = new CheckBox();
			this.btnColorFore = new ButtonColorEdit();
			this.label2 = new Label();
			this.label10 = new Label();
			this.btnColorBack = new ButtonColorEdit();
			this.tipRecord = new System.Windows.Forms.ToolTip();
			this.signalsImages = new ImageList();
			this.pnlConnErr = new Panel();
			this.btnConnErr = new Button();
			((ISupportInitialize)this.splitter).BeginInit();
			this.splitter.Panel1.SuspendLayout();
			this.splitter.Panel2.SuspendLayout();
			this.splitter.SuspendLayout();
			this.gbEvents.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.pageConfig.SuspendLayout();
			this.tablePanel.SuspendLayout();
			this.panel2.SuspendLayout();
			this.hNumeric.SuspendLayout();
			((ISupportInitialize)this.gridFloat).BeginInit();
			((ISupportInitialize)this.viewFloat).BeginInit();
			((ISupportInitialize)this.buttonEditFloat).BeginInit();
			this.pnlBtnFloat.SuspendLayout();
			this.panel1.SuspendLayout();
			this.hTextfields.SuspendLayout();
			((ISupportInitialize)this.gridText).BeginInit();
			((ISupportInitialize)this.viewText).BeginInit();
			((ISupportInitialize)this.buttonEditText).BeginInit();
			this.pnlBtnText.SuspendLayout();
			this.hFormatting.SuspendLayout();
			this.hProperties.SuspendLayout();
			this.hTrigger.SuspendLayout();
			this.pageView.SuspendLayout();
			this.hTrend.SuspendLayout();
			((ISupportInitialize)this.udPostTime).BeginInit();
			((ISupportInitialize)this.udPreTime).BeginInit();
			((ISupportInitialize)this.gridSignals).BeginInit();
			((ISupportInitialize)this.viewSignals).BeginInit();
			((ISupportInitialize)this.popupEditSignal).BeginInit();
			this.hStyle.SuspendLayout();
			this.pnlConnErr.SuspendLayout();
			this.SuspendLayout();
			resources.ApplyResources(this.splitter, "splitter");
			this.splitter.Name = "splitter";
			this.splitter.Panel1.Controls.Add(this.gbEvents);
			resources.ApplyResources(this.splitter.Panel1, "splitter.Panel1");
			this.splitter.Panel2.Controls.Add(this.tabControl);
			resources.ApplyResources(this.splitter.Panel2, "splitter.Panel2");
			this.gbEvents.Controls.Add(this.btnImport);
			this.gbEvents.Controls.Add(this.btnExport);
			this.gbEvents.Controls.Add(this.btnAddEvent);
			this.gbEvents.Controls.Add(this.btnDown);
			this.gbEvents.Controls.Add(this.btnUp);
			this.gbEvents.Controls.Add(this.btnAddGroup);
			this.gbEvents.Controls.Add(this.tree);
			this.gbEvents.Controls.Add(this.btnCopy);
			this.gbEvents.Controls.Add(this.btnRemove);
			this.gbEvents.Controls.Add(this.btnWizard);
			resources.ApplyResources(this.gbEvents, "gbEvents");
			this.gbEvents.Name = "gbEvents";
			this.gbEvents.TabStop = false;
			resources.ApplyResources(this.btnImport, "btnImport");
			this.btnImport.Name = "btnImport";
			this.tipRecord.SetToolTip(this.btnImport, resources.GetString("btnImport.ToolTip"));
			this.btnImport.UseVisualStyleBackColor = true;
			this.btnImport.Click += new EventHandler(this.btnImport_Click);
			resources.ApplyResources(this.btnExport, "btnExport");
			this.btnExport.Name = "btnExport";
			this.tipRecord.SetToolTip(this.btnExport, resources.GetString("btnExport.ToolTip"));
			this.btnExport.UseVisualStyleBackColor = true;
			this.btnExport.Click += new EventHandler(this.btnExport_Click);
			resources.ApplyResources(this.btnAddEvent, "btnAddEvent");
			this.btnAddEvent.Name = "btnAddEvent";
			this.tipRecord.SetToolTip(this.btnAddEvent, resources.GetString("btnAddEvent.ToolTip"));
			this.btnAddEvent.UseVisualStyleBackColor = true;
			this.btnAddEvent.Click += new EventHandler(this.btnAddEvent_Click);
			resources.ApplyResources(this.btnDown, "btnDown");
			this.btnDown.Name = "btnDown";
			this.btnDown.UseVisualStyleBackColor = true;
			this.btnDown.Click += new EventHandler(this.btnMove_Click);
			resources.ApplyResources(this.btnUp, "btnUp");
			this.btnUp.Name = "btnUp";
			this.btnUp.UseVisualStyleBackColor = true;
			this.btnUp.Click += new EventHandler(this.btnMove_Click);
			resources.ApplyResources(this.btnAddGroup, "btnAddGroup");
			this.btnAddGroup.Name = "btnAddGroup";
			this.tipRecord.SetToolTip(this.btnAddGroup, resources.GetString("btnAddGroup.ToolTip"));
			this.btnAddGroup.UseVisualStyleBackColor = true;
			this.btnAddGroup.Click += new EventHandler(this.btnAddGroup_Click);
			this.tree.AllowDrop = true;
			resources.ApplyResources(this.tree, "tree");
			this.tree.AutoEdit = false;
			this.tree.DoubleClickExpand = ClickExpandAction.None;
			this.tree.FocusNode = null;
			this.tree.GroupAutoEdit = true;
			this.tree.HideLineNodes = null;
			this.tree.HotBackColor = Color.Empty;
			this.tree.HotForeColor = Color.Empty;
			this.tree.HotTrack = false;
			this.tree.Infotips = false;
			this.tree.Name = "tree";
			this.tree.SelectedNode = null;
			this.tree.SelectedNoFocusBackColor = SystemColors.Highlight;
			this.tree.SelectOnGotFocus = true;
			this.tree.SelectSameLevel = true;
			this.tree.Tooltips = false;
			this.tree.NodeDrag += new StartDragEventHandler(this.tree_NodeDrag);
			this.tree.BeforeLabelEdit += new TreeLabelEditEventHandler(this.tree_BeforeLabelEdit);
			this.tree.AfterLabelEdit += new TreeLabelEditEventHandler(this.tree_AfterLabelEdit);
			this.tree.AfterSelectionChanged += new EventHandler(this.tree_AfterSelectionChanged);
			this.tree.DragDrop += new DragEventHandler(this.tree_DragDrop);
			this.tree.DragOver += new DragEventHandler(this.tree_DragOver);
			this.tree.MouseClick += new MouseEventHandler(this.tree_MouseClick);
			resources.ApplyResources(this.btnCopy, "btnCopy");
			this.btnCopy.Name = "btnCopy";
			this.tipRecord.SetToolTip(this.btnCopy, resources.GetString("btnCopy.ToolTip"));
			this.btnCopy.UseVisualStyleBackColor = true;
			this.btnCopy.Click += new EventHandler(this.btnCopy_Click);
			resources.ApplyResources(this.btnRemove, "btnRemove");
			this.btnRemove.Name = "btnRemove";
			this.tipRecord.SetToolTip(this.btnRemove, resources.GetString("btnRemove.ToolTip"));
			this.btnRemove.UseVisualStyleBackColor = true;
			this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
			resources.ApplyResources(this.btnWizard, "btnWizard");
			this.btnWizard.Name = "btnWizard";
			this.tipRecord.SetToolTip(this.btnWizard, resources.GetString("btnWizard.ToolTip"));
			this.btnWizard.UseVisualStyleBackColor = true;
			this.btnWizard.Click += new EventHandler(this.btnWizard_Click);
			this.tabControl.Controls.Add(this.pageConfig);
			this.tabControl.Controls.Add(this.pageView);
			resources.ApplyResources(this.tabControl, "tabControl");
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.pageConfig.Controls.Add(this.tablePanel);
			this.pageConfig.Controls.Add(this.hFormatting);
			this.pageConfig.Controls.Add(this.hProperties);
			this.pageConfig.Controls.Add(this.hTrigger);
			resources.ApplyResources(this.pageConfig, "pageConfig");
			this.pageConfig.Name = "pageConfig";
			this.pageConfig.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.tablePanel, "tablePanel");
			this.tablePanel.Controls.Add(this.panel2, 0, 0);
			this.tablePanel.Controls.Add(this.panel1, 0, 1);
			this.tablePanel.Name = "tablePanel";
			this.panel2.Controls.Add(this.hNumeric);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			this.hNumeric.Controls.Add(this.gridFloat);
			this.hNumeric.Controls.Add(this.pnlBtnFloat);
			resources.ApplyResources(this.hNumeric, "hNumeric");
			this.hNumeric.LineColor = Color.FromArgb(208, 208, 191);
			this.hNumeric.LineWidth = 1f;
			this.hNumeric.Name = "hNumeric";
			this.hNumeric.TabStop = false;
			this.hNumeric.TextColor = Color.FromArgb(0, 70, 213);
			resources.ApplyResources(this.gridFloat, "gridFloat");
			this.gridFloat.MainView = this.viewFloat;
			this.gridFloat.Name = "gridFloat";
			this.gridFloat.RepositoryItems.AddRange(new RepositoryItem[]
			{
				this.buttonEditFloat
			});
			this.gridFloat.ViewCollection.AddRange(new BaseView[]
			{
				this.viewFloat
			});
			this.viewFloat.Columns.AddRange(new GridColumn[]
			{
				this.colFloatName,
				this.colFloatChannel,
				this.colFloatFormat
			});
			this.viewFloat.GridControl = this.gridFloat;
			this.viewFloat.Name = "viewFloat";
			this.viewFloat.OptionsBehavior.AutoPopulateColumns = false;
			this.viewFloat.OptionsCustomization.AllowColumnMoving = false;
			this.viewFloat.OptionsCustomization.AllowFilter = false;
			this.viewFloat.OptionsCustomization.AllowGroup = false;
			this.viewFloat.OptionsCustomization.AllowSort = false;
			this.viewFloat.OptionsDetail.AllowZoomDetail = false;
			this.viewFloat.OptionsDetail.EnableMasterViewMode = false;
			this.viewFloat.OptionsDetail.ShowDetailTabs = false;
			this.viewFloat.OptionsDetail.SmartDetailExpand = false;
			this.viewFloat.OptionsFilter.AllowColumnMRUFilterList = false;
			this.viewFloat.OptionsFilter.AllowFilterEditor = false;
			this.viewFloat.OptionsFilter.AllowMRUFilterList = false;
			this.viewFloat.OptionsHint.ShowCellHints = false;
			this.viewFloat.OptionsHint.ShowColumnHeaderHints = false;
			this.viewFloat.OptionsMenu.EnableColumnMenu = false;
			this.viewFloat.OptionsMenu.EnableFooterMenu = false;
			this.viewFloat.OptionsMenu.EnableGroupPanelMenu = false;
			this.viewFloat.OptionsNavigation.AutoFocusNewRow = true;
			this.viewFloat.OptionsSelection.EnableAppearanceFocusedRow = false;
			this.viewFloat.OptionsSelection.EnableAppearanceHideSelection = false;
			this.viewFloat.OptionsSelection.UseIndicatorForSelection = false;
			this.viewFloat.OptionsView.ShowGroupPanel = false;
			this.viewFloat.OptionsView.ShowIndicator = false;
			this.viewFloat.OptionsView.ShowPreviewRowLines = DefaultBoolean.False;
			this.viewFloat.ShownEditor += new EventHandler(this.view_ShownEditor);
			this.viewFloat.CellValueChanged += new CellValueChangedEventHandler(this.view_CellValueChanged);
			this.viewFloat.CellValueChanging += new CellValueChangedEventHandler(this.view_CellValueChanging);
			this.viewFloat.LostFocus += new EventHandler(this.grid_ClearFocusedColumn);
			this.viewFloat.GotFocus += new EventHandler(this.grid_GotFocus);
			resources.ApplyResources(this.colFloatName, "colFloatName");
			this.colFloatName.ColumnEdit = this.buttonEditFloat;
			this.colFloatName.FieldName = "Name";
			this.colFloatName.Name = "colFloatName";
			this.colFloatName.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
			resources.ApplyResources(this.buttonEditFloat, "buttonEditFloat");
			this.buttonEditFloat.Buttons.AddRange(new EditorButton[]
			{
				new EditorButton((ButtonPredefines)resources.GetObject("buttonEditFloat.Buttons"), resources.GetString("buttonEditFloat.Buttons1"), (int)resources.GetObject("buttonEditFloat.Buttons2"), (bool)resources.GetObject("buttonEditFloat.Buttons3"), (bool)resources.GetObject("buttonEditFloat.Buttons4"), (bool)resources.GetObject("buttonEditFloat.Buttons5"), (ImageLocation)resources.GetObject("buttonEditFloat.Buttons6"), (Image)resources.GetObject("buttonEditFloat.Buttons7"), new KeyShortcut(Keys.None), serializableAppearanceObject, resources.GetString("buttonEditFloat.Buttons8"), resources.GetObject("buttonEditFloat.Buttons9"), (SuperToolTip)resources.GetObject("buttonEditFloat.Buttons10"), (bool)resources.GetObject("buttonEditFloat.Buttons11"))
			});
			this.buttonEditFloat.Name = "buttonEditFloat";
			this.buttonEditFloat.ButtonPressed += new ButtonPressedEventHandler(this.buttonEditFloat_ButtonPressed);
			resources.ApplyResources(this.colFloatChannel, "colFloatChannel");
			this.colFloatChannel.FieldName = "Channel";
			this.colFloatChannel.Name = "colFloatChannel";
			resources.ApplyResources(this.colFloatFormat, "colFloatFormat");
			this.colFloatFormat.FieldName = "Format";
			this.colFloatFormat.Name = "colFloatFormat";
			this.pnlBtnFloat.Controls.Add(this.btnRemoveFieldFloat);
			this.pnlBtnFloat.Controls.Add(this.btnAddFieldFloat);
			resources.ApplyResources(this.pnlBtnFloat, "panel3");
			this.pnlBtnFloat.Name = "panel3";
			resources.ApplyResources(this.btnRemoveFieldFloat, "btnRemoveFieldFloat");
			this.btnRemoveFieldFloat.Name = "btnRemoveFieldFloat";
			this.tipRecord.SetToolTip(this.btnRemoveFieldFloat, resources.GetString("btnRemoveFieldFloat.ToolTip"));
			this.btnRemoveFieldFloat.UseVisualStyleBackColor = true;
			this.btnRemoveFieldFloat.Click += new EventHandler(this.btnRemoveField_Click);
			resources.ApplyResources(this.btnAddFieldFloat, "btnAddFieldFloat");
			this.btnAddFieldFloat.Name = "btnAddFieldFloat";
			this.tipRecord.SetToolTip(this.btnAddFieldFloat, resources.GetString("btnAddFieldFloat.ToolTip"));
			this.btnAddFieldFloat.UseVisualStyleBackColor = true;
			this.btnAddFieldFloat.Click += new EventHandler(this.btnAddField_Click);
			this.panel1.Controls.Add(this.hTextfields);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			this.hTextfields.Controls.Add(this.gridText);
			this.hTextfields.Controls.Add(this.pnlBtnText);
			resources.ApplyResources(this.hTextfields, "hTextfields");
			this.hTextfields.LineColor = Color.FromArgb(208, 208, 191);
			this.hTextfields.LineWidth = 1f;
			this.hTextfields.Name = "hTextfields";
			this.hTextfields.TabStop = false;
			this.hTextfields.TextColor = Color.FromArgb(0, 70, 213);
			resources.ApplyResources(this.gridText, "gridText");
			this.gridText.MainView = this.viewText;
			this.gridText.Name = "gridText";
			this.gridText.RepositoryItems.AddRange(new RepositoryItem[]
			{
				this.buttonEditText
			});
			this.gridText.ViewCollection.AddRange(new BaseView[]
			{
				this.viewText
			});
			this.viewText.Columns.AddRange(new GridColumn[]
			{
				this.colTextName,
				this.colTextChannel
			});
			this.viewText.GridControl = this.gridText;
			this.viewText.Name = "viewText";
			this.viewText.OptionsBehavior.AutoPopulateColumns = false;
			this.viewText.OptionsCustomization.AllowColumnMoving = false;
			this.viewText.OptionsCustomization.AllowFilter = false;
			this.viewText.OptionsCustomization.AllowGroup = false;
			this.viewText.OptionsCustomization.AllowSort = false;
			this.viewText.OptionsDetail.AllowZoomDetail = false;
			this.viewText.OptionsDetail.EnableMasterViewMode = false;
			this.viewText.OptionsDetail.ShowDetailTabs = false;
			this.viewText.OptionsDetail.SmartDetailExpand = false;
			this.viewText.OptionsFilter.AllowColumnMRUFilterList = false;
			this.viewText.OptionsFilter.AllowFilterEditor = false;
			this.viewText.OptionsFilter.AllowMRUFilterList = false;
			this.viewText.OptionsHint.ShowCellHints = false;
			this.viewText.OptionsHint.ShowColumnHeaderHints = false;
			this.viewText.OptionsMenu.EnableColumnMenu = false;
			this.viewText.OptionsMenu.EnableFooterMenu = false;
			this.viewText.OptionsMenu.EnableGroupPanelMenu = false;
			this.viewText.OptionsNavigation.AutoFocusNewRow = true;
			this.viewText.OptionsSelection.EnableAppearanceFocusedRow = false;
			this.viewText.OptionsSelection.EnableAppearanceHideSelection = false;
			this.viewText.OptionsSelection.UseIndicatorForSelection = false;
			this.viewText.OptionsView.ShowGroupPanel = false;
			this.viewText.OptionsView.ShowIndicator = false;
			this.viewText.ShownEditor += new EventHandler(this.view_ShownEditor);
			this.viewText.CellValueChanged += new CellValueChangedEventHandler(this.view_CellValueChanged);
			this.viewText.CellValueChanging += new CellValueChangedEventHandler(this.view_CellValueChanging);
			this.viewText.GotFocus += new EventHandler(this.grid_GotFocus);
			resources.ApplyResources(this.colTextName, "colTextName");
			this.colTextName.ColumnEdit = this.buttonEditText;
			this.colTextName.FieldName = "Name";
			this.colTextName.Name = "colTextName";
			this.colTextName.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
			resources.ApplyResources(this.buttonEditText, "buttonEditText");
			this.buttonEditText.Buttons.AddRange(new EditorButton[]
			{
				new EditorButton((ButtonPredefines)resources.GetObject("buttonEditText.Buttons"), resources.GetString("buttonEditText.Buttons1"), (int)resources.GetObject("buttonEditText.Buttons2"), (bool)resources.GetObject("buttonEditText.Buttons3"), (bool)resources.GetObject("buttonEditText.Buttons4"), (bool)resources.GetObject("buttonEditText.Buttons5"), (ImageLocation)resources.GetObject("buttonEditText.Buttons6"), (Image)resources.GetObject("buttonEditText.Buttons7"), new KeyShortcut(Keys.None), serializableAppearanceObject2, resources.GetString("buttonEditText.Buttons8"), resources.GetObject("buttonEditText.Buttons9"), (SuperToolTip)resources.GetObject("buttonEditText.Buttons10"), (bool)resources.GetObject("buttonEditText.Buttons11"))
			});
			this.buttonEditText.Name = "buttonEditText";
			this.buttonEditText.ButtonPressed += new ButtonPressedEventHandler(this.buttonEditText_ButtonPressed);
			resources.ApplyResources(this.colTextChannel, "colTextChannel");
			this.colTextChannel.FieldName = "TextChannel";
			this.colTextChannel.Name = "colTextChannel";
			this.pnlBtnText.Controls.Add(this.btnRemoveFieldText);
			this.pnlBtnText.Controls.Add(this.btnAddFieldText);
			resources.ApplyResources(this.pnlBtnText, "panel4");
			this.pnlBtnText.Name = "panel4";
			resources.ApplyResources(this.btnRemoveFieldText, "btnRemoveFieldText");
			this.btnRemoveFieldText.Name = "btnRemoveFieldText";
			this.tipRecord.SetToolTip(this.btnRemoveFieldText, resources.GetString("btnRemoveFieldText.ToolTip"));
			this.btnRemoveFieldText.UseVisualStyleBackColor = true;
			this.btnRemoveFieldText.Click += new EventHandler(this.btnRemoveField_Click);
			resources.ApplyResources(this.btnAddFieldText, "btnAddFieldText");
			this.btnAddFieldText.Name = "btnAddFieldText";
			this.tipRecord.SetToolTip(this.btnAddFieldText, resources.GetString("btnAddFieldText.ToolTip"));
			this.btnAddFieldText.UseVisualStyleBackColor = true;
			this.btnAddFieldText.Click += new EventHandler(this.btnAddField_Click);
			this.hFormatting.Controls.Add(this.tbMsgFormat);
			resources.ApplyResources(this.hFormatting, "hFormatting");
			this.hFormatting.LineColor = Color.FromArgb(208, 208, 191);
			this.hFormatting.LineWidth = 1f;
			this.hFormatting.Name = "hFormatting";
			this.hFormatting.TabStop = false;
			this.hFormatting.TextColor = Color.FromArgb(0, 70, 213);
			resources.ApplyResources(this.tbMsgFormat, "tbMsgFormat");
			this.tbMsgFormat.DetectUrls = false;
			this.tbMsgFormat.HideSelection = false;
			this.tbMsgFormat.Name = "tbMsgFormat";
			this.tbMsgFormat.SelectionChanged += new EventHandler(this.tbMsgFormat_SelectionChanged);
			this.tbMsgFormat.TextChanged += new EventHandler(this.control_ValueChanged);
			this.tbMsgFormat.Enter += new EventHandler(this.tbMsgFormat_Enter);
			this.tbMsgFormat.Leave += new EventHandler(this.tbMsgFormat_Leave);
			this.hProperties.Controls.Add(this.cbPriority);
			this.hProperties.Controls.Add(this.lblName);
			this.hProperties.Controls.Add(this.tbComment1);
			this.hProperties.Controls.Add(this.tbName);
			this.hProperties.Controls.Add(this.tbComment2);
			this.hProperties.Controls.Add(this.lblPriority);
			this.hProperties.Controls.Add(this.lblComment1);
			this.hProperties.Controls.Add(this.lblComment2);
			resources.ApplyResources(this.hProperties, "hProperties");
			this.hProperties.LineColor = Color.FromArgb(208, 208, 191);
			this.hProperties.LineWidth = 1f;
			this.hProperties.Name = "hProperties";
			this.hProperties.TabStop = false;
			this.hProperties.TextColor = Color.FromArgb(0, 70, 213);
			resources.ApplyResources(this.cbPriority, "cbPriority");
			this.cbPriority.FormattingEnabled = true;
			this.cbPriority.Name = "cbPriority";
			this.cbPriority.DropDown += new EventHandler(this.cbPriority_DropDown);
			this.cbPriority.TextChanged += new EventHandler(this.control_ValueChanged);
			resources.ApplyResources(this.lblName, "lblName");
			this.lblName.Name = "lblName";
			resources.ApplyResources(this.tbComment1, "tbComment1");
			this.tbComment1.Name = "tbComment1";
			this.tbComment1.TextChanged += new EventHandler(this.control_ValueChanged);
			resources.ApplyResources(this.tbName, "tbName");
			this.tbName.Name = "tbName";
			this.tbName.TextChanged += new EventHandler(this.control_ValueChanged);
			resources.ApplyResources(this.tbComment2, "tbComment2");
			this.tbComment2.Name = "tbComment2";
			this.tbComment2.TextChanged += new EventHandler(this.control_ValueChanged);
			resources.ApplyResources(this.lblPriority, "lblPriority");
			this.lblPriority.Name = "lblPriority";
			resources.ApplyResources(this.lblComment1, "lblComment1");
			this.lblComment1.Name = "lblComment1";
			resources.ApplyResources(this.lblComment2, "lblComment2");
			this.lblComment2.Name = "lblComment2";
			this.hTrigger.Controls.Add(this.ctrlTrigger);
			resources.ApplyResources(this.hTrigger, "hTrigger");
			this.hTrigger.LineColor = Color.FromArgb(208, 208, 191);
			this.hTrigger.LineWidth = 1f;
			this.hTrigger.Name = "hTrigger";
			this.hTrigger.TabStop = false;
			this.hTrigger.TextColor = Color.FromArgb(0, 70, 213);
			this.ctrlTrigger.AllowDrop = true;
			this.ctrlTrigger.DeadTime = 1000;
			resources.ApplyResources(this.ctrlTrigger, "ctrlTrigger");
			this.ctrlTrigger.Level = 0f;
			this.ctrlTrigger.Name = "ctrlTrigger";
			this.ctrlTrigger.Signal = (SignalId)resources.GetObject("ctrlTrigger.Signal");
			this.ctrlTrigger.Slope = EventSignalConfig.TriggerSlope.RisingFalling;
			this.ctrlTrigger.PropertyChanged += new PropertyChangedEventHandler(this.ctrlTrigger_PropertyChanged);
			this.pageView.Controls.Add(this.hTrend);
			this.pageView.Controls.Add(this.hStyle);
			resources.ApplyResources(this.pageView, "pageView");
			this.pageView.Name = "pageView";
			this.pageView.UseVisualStyleBackColor = true;
			this.hTrend.Controls.Add(this.btnSignalsAdd);
			this.hTrend.Controls.Add(this.btnSignalsRemove);
			this.hTrend.Controls.Add(this.udPostTime);
			this.hTrend.Controls.Add(this.udPreTime);
			this.hTrend.Controls.Add(this.cbSignals);
			this.hTrend.Controls.Add(this.cbTimeSpan);
			this.hTrend.Controls.Add(this.comboPreTime);
			this.hTrend.Controls.Add(this.gridSignals);
			this.hTrend.Controls.Add(this.label8);
			this.hTrend.Controls.Add(this.label9);
			this.hTrend.Controls.Add(this.comboPostTime);
			resources.ApplyResources(this.hTrend, "hTrend");
			this.hTrend.LineColor = Color.FromArgb(208, 208, 191);
			this.hTrend.LineWidth = 1f;
			this.hTrend.Name = "hTrend";
			this.hTrend.TabStop = false;
			this.hTrend.TextColor = Color.FromArgb(0, 70, 213);
			resources.ApplyResources(this.btnSignalsAdd, "btnSignalsAdd");
			this.btnSignalsAdd.Image = Resources.ibaat;
			this.btnSignalsAdd.Name = "btnSignalsAdd";
			this.btnSignalsAdd.Click += new EventHandler(this.btnSignalsAdd_Click);
			resources.ApplyResources(this.btnSignalsRemove, "btnSignalsRemove");
			this.btnSignalsRemove.Name = "btnSignalsRemove";
			this.tipRecord.SetToolTip(this.btnSignalsRemove, resources.GetString("btnSignalsRemove.ToolTip"));
			this.btnSignalsRemove.UseVisualStyleBackColor = true;
			this.btnSignalsRemove.Click += new EventHandler(this.btnSignalsRemove_Click);
			resources.ApplyResources(this.udPostTime, "udPostTime");
			this.udPostTime.Maximum = new decimal(new int[]
			{
				1000000,
				0,
				0,
				0
			});
			this.udPostTime.Minimum = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.udPostTime.Name = "udPostTime";
			this.udPostTime.Value = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.udPostTime.ValueChanged += new EventHandler(this.control_ValueChanged);
			resources.ApplyResources(this.udPreTime, "udPreTime");
			this.udPreTime.Maximum = new decimal(new int[]
			{
				1000000,
				0,
				0,
				0
			});
			this.udPreTime.Minimum = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.udPreTime.Name = "udPreTime";
			this.udPreTime.Value = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.udPreTime.ValueChanged += new EventHandler(this.control_ValueChanged);
			resources.ApplyResources(this.cbSignals, "cbSignals");
			this.cbSignals.Name = "cbSignals";
			this.cbSignals.UseVisualStyleBackColor = true;
			this.cbSignals.CheckedChanged += new EventHandler(this.control_ValueChanged);
			resources.ApplyResources(this.cbTimeSpan, "cbTimeSpan");
			this.cbTimeSpan.Name = "cbTimeSpan";
			this.cbTimeSpan.UseVisualStyleBackColor = true;
			this.cbTimeSpan.CheckedChanged += new EventHandler(this.control_ValueChanged);
			this.comboPreTime.DropDownStyle = ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboPreTime, "comboPreTime");
			this.comboPreTime.FormattingEnabled = true;
			this.comboPreTime.Items.AddRange(new object[]
			{
				resources.GetString("comboPreTime.Items"),
				resources.GetString("comboPreTime.Items1"),
				resources.GetString("comboPreTime.Items2")
			});
			this.comboPreTime.Name = "comboPreTime";
			this.comboPreTime.SelectedIndexChanged += new EventHandler(this.control_ValueChanged);
			resources.ApplyResources(this.gridSignals, "gridSignals");
			this.gridSignals.MainView = this.viewSignals;
			this.gridSignals.Name = "gridSignals";
			this.gridSignals.RepositoryItems.AddRange(new RepositoryItem[]
			{
				this.popupEditSignal
			});
			this.gridSignals.ViewCollection.AddRange(new BaseView[]
			{
				this.viewSignals
			});
			this.gridSignals.EnabledChanged += new EventHandler(this.gridSignals_EnabledChanged);
			this.viewSignals.Appearance.FocusedCell.BackColor = (Color)resources.GetObject("viewSignals.Appearance.FocusedCell.BackColor");
			this.viewSignals.Appearance.FocusedCell.ForeColor = (Color)resources.GetObject("viewSignals.Appearance.FocusedCell.ForeColor");
			this.viewSignals.Appearance.FocusedCell.Options.UseBackColor = true;
			this.viewSignals.Appearance.FocusedCell.Options.UseForeColor = true;
			this.viewSignals.Appearance.FocusedRow.BackColor = (Color)resources.GetObject("viewSignals.Appearance.FocusedRow.BackColor");
			this.viewSignals.Appearance.FocusedRow.ForeColor = (Color)resources.GetObject("viewSignals.Appearance.FocusedRow.ForeColor");
			this.viewSignals.Appearance.FocusedRow.Options.UseBackColor = true;
			this.viewSignals.Appearance.FocusedRow.Options.UseForeColor = true;
			this.viewSignals.Columns.AddRange(new GridColumn[]
			{
				this.colSignal,
				this.colSignalGraph,
				this.colSignalAxis
			});
			this.viewSignals.GridControl = this.gridSignals;
			this.viewSignals.GroupCount = 2;
			this.viewSignals.Name = "viewSignals";
			this.viewSignals.OptionsBehavior.AutoExpandAllGroups = true;
			this.viewSignals.OptionsCustomization.AllowFilter = false;
			this.viewSignals.OptionsCustomization.AllowGroup = false;
			this.viewSignals.OptionsCustomization.AllowSort = false;
			this.viewSignals.OptionsFilter.AllowColumnMRUFilterList = false;
			this.viewSignals.OptionsFilter.AllowFilterEditor = false;
			this.viewSignals.OptionsFilter.AllowMRUFilterList = false;
			this.viewSignals.OptionsHint.ShowCellHints = false;
			this.viewSignals.OptionsMenu.EnableColumnMenu = false;
			this.viewSignals.OptionsMenu.EnableFooterMenu = false;
			this.viewSignals.OptionsMenu.EnableGroupPanelMenu = false;
			this.viewSignals.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.viewSignals.OptionsSelection.EnableAppearanceHideSelection = false;
			this.viewSignals.OptionsSelection.ShowCheckBoxSelectorInGroupRow = DefaultBoolean.False;
			this.viewSignals.OptionsSelection.UseIndicatorForSelection = false;
			this.viewSignals.OptionsView.ShowColumnHeaders = false;
			this.viewSignals.OptionsView.ShowGroupExpandCollapseButtons = false;
			this.viewSignals.OptionsView.ShowGroupPanel = false;
			this.viewSignals.OptionsView.ShowIndicator = false;
			this.viewSignals.SortInfo.AddRange(new GridColumnSortInfo[]
			{
				new GridColumnSortInfo(this.colSignalGraph, ColumnSortOrder.Ascending),
				new GridColumnSortInfo(this.colSignalAxis, ColumnSortOrder.Ascending)
			});
			this.viewSignals.CustomDrawGroupRow += new RowObjectCustomDrawEventHandler(this.viewSignals_CustomDrawGroupRow);
			this.viewSignals.BeforeLeaveRow += new RowAllowEventHandler(this.viewSignals_BeforeLeaveRow);
			this.viewSignals.CustomColumnDisplayText += new CustomColumnDisplayTextEventHandler(this.viewSignals_CustomColumnDisplayText);
			this.viewSignals.MouseMove += new MouseEventHandler(this.viewSignals_MouseMove);
			this.viewSignals.MouseLeave += new EventHandler(this.viewSignals_MouseLeave);
			this.viewSignals.Click += new EventHandler(this.viewSignals_Click);
			resources.ApplyResources(this.colSignal, "colSignal");
			this.colSignal.ColumnEdit = this.popupEditSignal;
			this.colSignal.Name = "colSignal";
			resources.ApplyResources(this.popupEditSignal, "popupEditSignal");
			this.popupEditSignal.Buttons.AddRange(new EditorButton[]
			{
				new EditorButton((ButtonPredefines)resources.GetObject("popupEditSignal.Buttons"))
			});
			this.popupEditSignal.Name = "popupEditSignal";
			this.popupEditSignal.ShowPopupCloseButton = false;
			resources.ApplyResources(this.colSignalGraph, "colSignalGraph");
			this.colSignalGraph.FieldName = "GraphIndex";
			this.colSignalGraph.Name = "colSignalGraph";
			resources.ApplyResources(this.colSignalAxis, "colSignalAxis");
			this.colSignalAxis.FieldName = "YAxisIndex";
			this.colSignalAxis.Name = "colSignalAxis";
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			this.comboPostTime.DropDownStyle = ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboPostTime, "comboPostTime");
			this.comboPostTime.FormattingEnabled = true;
			this.comboPostTime.Items.AddRange(new object[]
			{
				resources.GetString("comboPostTime.Items"),
				resources.GetString("comboPostTime.Items1"),
				resources.GetString("comboPostTime.Items2")
			});
			this.comboPostTime.Name = "comboPostTime";
			this.comboPostTime.SelectedIndexChanged += new EventHandler(this.control_ValueChanged);
			this.hStyle.Controls.Add(this.cbStyle);
			this.hStyle.Controls.Add(this.cbItalic);
			this.hStyle.Controls.Add(this.cbBold);
			this.hStyle.Controls.Add(this.btnColorFore);
			this.hStyle.Controls.Add(this.label2);
			this.hStyle.Controls.Add(this.label10);
			this.hStyle.Controls.Add(this.btnColorBack);
			resources.ApplyResources(this.hStyle, "hStyle");
			this.hStyle.LineColor = Color.FromArgb(208, 208, 191);
			this.hStyle.LineWidth = 1f;
			this.hStyle.Name = "hStyle";
			this.hStyle.TabStop = false;
			this.hStyle.TextColor = Color.FromArgb(0, 70, 213);
			resources.ApplyResources(this.cbStyle, "cbStyle");
			this.cbStyle.Name = "cbStyle";
			this.cbStyle.UseVisualStyleBackColor = true;
			this.cbStyle.CheckedChanged += new EventHandler(this.control_ValueChanged);
			resources.ApplyResources(this.cbItalic, "cbItalic");
			this.cbItalic.Name = "cbItalic";
			this.cbItalic.UseVisualStyleBackColor = true;
			this.cbItalic.CheckedChanged += new EventHandler(this.control_ValueChanged);
			resources.ApplyResources(this.cbBold, "cbBold");
			this.cbBold.Name = "cbBold";
			this.cbBold.UseVisualStyleBackColor = true;
			this.cbBold.CheckedChanged += new EventHandler(this.control_ValueChanged);
			this.btnColorFore.AllowTransparant = false;
			resources.ApplyResources(this.btnColorFore, "btnColorFore");
			this.btnColorFore.Name = "btnColorFore";
			this.btnColorFore.SelectedColor = Color.FromArgb(255, 255, 255);
			this.btnColorFore.UseVisualStyleBackColor = true;
			this.btnColorFore.ColorChanged += new EventHandler(this.control_ValueChanged);
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			this.btnColorBack.AllowTransparant = false;
			resources.ApplyResources(this.btnColorBack, "btnColorBack");
			this.btnColorBack.Name = "btnColorBack";
			this.btnColorBack.SelectedColor = Color.FromArgb(255, 255, 255);
			this.btnColorBack.UseVisualStyleBackColor = true;
			this.btnColorBack.ColorChanged += new EventHandler(this.control_ValueChanged);
			this.signalsImages.ImageStream = (ImageListStreamer)resources.GetObject("signalsImages.ImageStream");
			this.signalsImages.TransparentColor = Color.Transparent;
			this.signalsImages.Images.SetKeyName(0, "img_more_green.png");
			this.signalsImages.Images.SetKeyName(1, "img_more_gray.png");
			this.pnlConnErr.Controls.Add(this.btnConnErr);
			resources.ApplyResources(this.pnlConnErr, "pnlConnErr");
			this.pnlConnErr.Name = "pnlConnErr";
			resources.ApplyResources(this.btnConnErr, "btnConnErr");
			this.btnConnErr.FlatAppearance.BorderSize = 0;
			this.btnConnErr.Image = Resources.ibaab;
			this.btnConnErr.Name = "btnConnErr";
			this.btnConnErr.UseVisualStyleBackColor = true;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.splitter);
			this.Controls.Add(this.pnlConnErr);
			this.Name = "HDEventsLegacyCtrl";
			this.splitter.Panel1.ResumeLayout(false);
			this.splitter.Panel2.ResumeLayout(false);
			((ISupportInitialize)this.splitter).EndInit();
			this.splitter.ResumeLayout(false);
			this.gbEvents.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.pageConfig.ResumeLayout(false);
			this.tablePanel.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.hNumeric.ResumeLayout(false);
			((ISupportInitialize)this.gridFloat).EndInit();
			((ISupportInitialize)this.viewFloat).EndInit();
			((ISupportInitialize)this.buttonEditFloat).EndInit();
			this.pnlBtnFloat.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.hTextfields.ResumeLayout(false);
			((ISupportInitialize)this.gridText).EndInit();
			((ISupportInitialize)this.viewText).EndInit();
			((ISupportInitialize)this.buttonEditText).EndInit();
			this.pnlBtnText.ResumeLayout(false);
			this.hFormatting.ResumeLayout(false);
			this.hProperties.ResumeLayout(false);
			this.hProperties.PerformLayout();
			this.hTrigger.ResumeLayout(false);
			this.pageView.ResumeLayout(false);
			this.hTrend.ResumeLayout(false);
			this.hTrend.PerformLayout();
			((ISupportInitialize)this.udPostTime).EndInit();
			((ISupportInitialize)this.udPreTime).EndInit();
			((ISupportInitialize)this.gridSignals).EndInit();
			((ISupportInitialize)this.viewSignals).EndInit();
			((ISupportInitialize)this.popupEditSignal).EndInit();
			this.hStyle.ResumeLayout(false);
			this.hStyle.PerformLayout();
			this.pnlConnErr.ResumeLayout(false);
			this.pnlConnErr.PerformLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The Win32 WM_SETREDRAW message: a wParam of 0 stops painting and 1 resumes it.
		/// </summary>
		private const uint WM_SETREDRAW = 11U;

		/// <summary>
		/// Bold font used to mark recognised placeholders in the format text.
		/// </summary>
		private Font m_boldFont;

		/// <summary>
		/// Time of the last selection change. tree_MouseClick waits 300 ms after it before starting
		/// a rename.
		/// </summary>
		private DateTime m_keepTime;

		/// <summary>
		/// True while the editors are filled programmatically. The change handlers then return
		/// without writing into any config.
		/// </summary>
		private bool m_clearList;

		private IHdReader m_hdReader;

		/// <summary>
		/// HD signal tree shown in the trend signal popup.
		/// </summary>
		private IHdSignalTree m_signalTree;

		/// <summary>
		/// True when SetAuthorized received a non-empty token. Editing is then disabled.
		/// </summary>
		private bool m_unAuthorized;

		private IONameParserWithSlicePrefix m_ioNameParser;

		private ChannelTree m_signalTreeFloat;

		private RepositoryItemChannelTreeEdit m_repCtrlSignals;

		private ChannelTree m_signalTreeText;

		private RepositoryItemChannelTreeEdit m_repCtrlSignalsText;

		private CommentPatternPresenter m_commentPatterns;

		/// <summary>
		/// Level being edited. Its Locked flag disables editing, and GetConfiguration writes into
		/// its EventConfig.
		/// </summary>
		private HDEventArchiverLevelConfiguration m_activeLevel;

		private CIoConfig m_ioConfig;

		/// <summary>
		/// Signal list last loaded into the tree. SetConfiguration compares it by reference to
		/// decide whether to rebuild.
		/// </summary>
		private List<EventSignalConfig> m_config;

		/// <summary>
		/// Configs of the currently selected events. The editors write straight into these objects,
		/// and the count decides which editors apply.
		/// </summary>
		private List<EventSignalConfig> m_prevPropVals;

		/// <summary>
		/// Set while selection changes are made programmatically, so tree_AfterSelectionChanged
		/// returns at once.
		/// </summary>
		private bool m_ignoreSelection;

		/// <summary>
		/// Label before the current rename, put back if the new label is empty.
		/// </summary>
		private string m_oldLabel;

		/// <summary>
		/// Set during programmatic changes to the format text, so tbMsgFormat_SelectionChanged does
		/// not move the grid focus.
		/// </summary>
		private bool m_ignoreCommentChanged;

		/// <summary>
		/// Grid row wrapper around an EventSignalField. It writes through to the field, remembers
		/// the previous name for placeholder renames, and converts text channel ids to and from the
		/// "{t:...}" form.
		/// </summary>
		private class EventSignalFieldViewModel
		{
			private EventSignalField field;

			/// <summary>
			/// Name before the last Name assignment. It starts as the field's name.
			/// </summary>
			private string oldName;

			public EventSignalFieldViewModel(EventSignalField field)
			{
				this.field = field;
				this.oldName = field.Name;
			}

			public EventSignalField Field
			{
				get
				{
					return this.field;
				}
			}

			public string Name
			{
				get
				{
					return this.field.Name;
				}
				set
				{
					// Records the current name first. For example, setting "B" on "A" leaves
					// OldName "A".
					this.oldName = this.field.Name;
					this.field.Name = value;
				}
			}

			public string OldName
			{
				get
				{
					return this.oldName;
				}
			}

			public string Channel
			{
				get
				{
					return this.field.Channel;
				}
				set
				{
					this.field.Channel = value;
				}
			}

			public EventFloatFormat Format
			{
				get
				{
					return this.field.Format;
				}
				set
				{
					this.field.Format = value;
				}
			}

			public string TextChannel
			{
				get
				{
					// Always wraps the stored channel: "abc" gives "{t:abc}", and an empty channel
					// gives "{t:}".
					return "{t:" + this.field.Channel + "}";
				}
				set
				{
					// Null or empty clears the channel. "{t:abc}" stores "abc", and any other
					// value is stored as it is.
					if (string.IsNullOrEmpty(value))
					{
						this.field.Channel = "";
						return;
					}
					if (value.StartsWith("{t:"))
					{
						this.field.Channel = value.Substring(3, value.Length - 4);
						return;
					}
					this.field.Channel = value;
				}
			}
		}
	}
}
