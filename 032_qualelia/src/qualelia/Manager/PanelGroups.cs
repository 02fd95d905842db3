/*
 * Edits one signal group in a panel: the user can rename the group, mark it as a vector and
 * reverse its order of sources, next to a signal tree of analog and discrete signals. SetObject
 * loads a MainNodeGroupsAdd into the controls, and ApplyChangesToObject writes the name and vector
 * flag back to it. The m_insideSettingValues flag stops the control events from writing back while
 * SetObject is filling in values. Most changes are passed on to TreeHandler.Instance, which
 * refreshes the main tree or selects a node. The splitter position is stored as a percentage
 * through Profiler, so it carries over when the panel is detached and attached again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using qualelia.ib50;
using qualelia.Plugins;

using qualelia.Utility;
using qualelia.Logging;
using cytaRio.Shared.Gui.Controls.Tree;
using Interop.C21RTP;
using qualelia.Controls;
using qualeliaShared;


namespace qualelia.Manager
{
	/// <summary>
	/// Summary description for PanelGroups.
	/// </summary>
	public class PanelGroups : System.Windows.Forms.UserControl, IContentProvider
	{
		private cytaRio.Shared.Gui.Controls.Tree.CSignalTreeEx signalTree;
		private System.Windows.Forms.Panel panel2;
		private HeaderStrip headerStrip;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.CheckBox ckVector;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbGroupName;
		private System.Windows.Forms.Button btSwapOrder;
		private System.Windows.Forms.Label generatedLabel;
		private System.Windows.Forms.LinkLabel generatedByLinkedLabel;
		private System.Windows.Forms.SplitContainer splitContainer;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		//our config with whom we work

		private IoConfiguration.CIoConfig m_config;

		/// <summary>
		/// The group now shown; it stays null until SetObject is given a MainNodeGroupsAdd, and the
		/// handlers return early while it is null.
		/// </summary>
		private MainNodeGroupsAdd m_group;

		/// <summary>
		/// True while values are being set from code. tbGroupName.TextChanged and
		/// ckVector.CheckedChanged both lead to OnNameChangeEvent, which would otherwise write back
		/// and call SetObject again.
		/// </summary>
		private bool m_insideSettingValues;

		public PanelGroups()
		{
			InitializeComponent();
			m_config = null;
			signalTree.AllowDrop = true;
			//list analog and digital signals
			signalTree.AllowedMode = SignalTreeMode.ANALOG | SignalTreeMode.DISCRETE;
			signalTree.Filter = SignalTreeFilter.Type | SignalTreeFilter.Connected | SignalTreeFilter.Analog | SignalTreeFilter.Array;
			signalTree.MultiSelect = true;
			signalTree.AllowInvalids = false;
			signalTree.Tree.DoubleClick += new EventHandler(OnDoubleClickSignal);
			// Puts the tree 4 pixels below label1 and leaves a margin of label1.Left on each side.
			// For example, with Left 8, Bottom 20 and a 300x400 panel, the bounds come out as (8,
			// 24, 284, 372).
			signalTree.SetBounds(label1.Left, label1.Bottom + 4, splitContainer.Panel1.Width - label1.Left * 2, splitContainer.Panel1.Height - label1.Bottom - 8);
			signalTree.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
		    generatedByLinkedLabel.Text = "";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PanelGroups));
			this.panel2 = new System.Windows.Forms.Panel();
			this.headerStrip = new qualelia.Controls.HeaderStrip();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panel1 = new System.Windows.Forms.Panel();
			this.generatedByLinkedLabel = new System.Windows.Forms.LinkLabel();
			this.generatedLabel = new System.Windows.Forms.Label();
			this.btSwapOrder = new System.Windows.Forms.Button();
			this.nameLabel = new System.Windows.Forms.Label();
			this.tbGroupName = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.ckVector = new System.Windows.Forms.CheckBox();
			this.signalTree = new cytaRio.Shared.Gui.Controls.Tree.CSignalTreeEx();
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.panel2.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.RoyalBlue;
			this.panel2.Controls.Add(this.headerStrip);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// headerStrip
			// 
			this.headerStrip.Border3DStyle = System.Windows.Forms.Border3DStyle.Adjust;
			resources.ApplyResources(this.headerStrip, "lblHeader");
			this.headerStrip.ForeColor = System.Drawing.Color.White;
			this.headerStrip.HotTrackingColor = System.Drawing.Color.RoyalBlue;
			this.headerStrip.PressedForeColor = System.Drawing.Color.LightCyan;
			this.headerStrip.ExtraTextInfo = HeaderExtraTextDisplayInfo.None;
			this.headerStrip.Name = "lblHeader";
			this.headerStrip.NormalText = "";
			// 
			// splitter1
			// 
			resources.ApplyResources(this.splitter1, "splitter1");
			this.splitter1.Name = "splitter1";
			this.splitter1.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.splitContainer);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// generatedByLinkedLabel
			// 
			resources.ApplyResources(this.generatedByLinkedLabel, "generatedByLinkedLabel");
			this.generatedByLinkedLabel.Name = "generatedByLinkedLabel";
			this.generatedByLinkedLabel.TabStop = true;
			this.generatedByLinkedLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkClicked);
			// 
			// generatedLabel
			// 
			resources.ApplyResources(this.generatedLabel, "generatedLabel");
			this.generatedLabel.Name = "generatedLabel";
			// 
			// btSwapOrder
			// 
			resources.ApplyResources(this.btSwapOrder, "btSwapOrder");
			this.btSwapOrder.Name = "btSwapOrder";
			this.btSwapOrder.UseVisualStyleBackColor = true;
			this.btSwapOrder.Click += new System.EventHandler(this.OnSwapClick);
			// 
			// nameLabel
			// 
			resources.ApplyResources(this.nameLabel, "nameLabel");
			this.nameLabel.Name = "nameLabel";
			// 
			// tbGroupName
			// 
			resources.ApplyResources(this.tbGroupName, "tbGroupName");
			this.tbGroupName.Name = "tbGroupName";
			this.tbGroupName.TextChanged += new System.EventHandler(this.OnNameChangeEvent);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// ckVector
			// 
			resources.ApplyResources(this.ckVector, "ckVector");
			this.ckVector.Name = "ckVector";
			this.ckVector.UseVisualStyleBackColor = true;
			this.ckVector.CheckedChanged += new System.EventHandler(this.OnNameChangeEvent);
			// 
			// signalTree
			// 
			this.signalTree.AllowInvalids = false;
			resources.ApplyResources(this.signalTree, "signalTree");
			this.signalTree.BlockedModuleNr = -1;
			this.signalTree.BlockedModuleType = -1;
			this.signalTree.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.signalTree.EmptyNodeImageIndex = 23;
			this.signalTree.EmptyNodeText = "No server connected";
			this.signalTree.ExpandVectors = false;
			this.signalTree.Name = "signalTree";
			this.signalTree.ShowComment2 = true;
			// 
			// splitContainer
			// 
			resources.ApplyResources(this.splitContainer, "splitContainer");
			this.splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.label1);
			this.splitContainer.Panel1.Controls.Add(this.signalTree);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.tbGroupName);
			this.splitContainer.Panel2.Controls.Add(this.generatedByLinkedLabel);
			this.splitContainer.Panel2.Controls.Add(this.ckVector);
			this.splitContainer.Panel2.Controls.Add(this.generatedLabel);
			this.splitContainer.Panel2.Controls.Add(this.nameLabel);
			this.splitContainer.Panel2.Controls.Add(this.btSwapOrder);
			// 
			// PanelGroups
			// 
			this.AllowDrop = true;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panel2);
			this.Name = "PanelGroups";
			this.panel2.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel1.PerformLayout();
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
			this.splitContainer.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		//provide the configuration
		public IoConfiguration.CIoConfig Config
		{
			get { return m_config; }
			set 
			{ 
				m_config = value;
				// The tree is given the same configuration, so the signals it lists match the
				// panel's config.
				signalTree.Config = m_config;
			}
		}

		//IContentProvider

		public string HeaderText
		{
			get { return headerStrip.Text; }
			set { headerStrip.Text = value; }
		}

		public string SubHeaderText
		{
			get { return headerStrip.NormalText; }
			set { headerStrip.NormalText = value; }
		}


		//called when the textboxes etc. have changed
		public void ApplyChangesToObject()
		{
			if (m_group == null)
				return;

			//update our group config
			m_group.DisplayName = tbGroupName.Text;
			m_group.Vector = ckVector.Checked;
		}


		//an object is specified to set in our user interface
		public void SetObject(object obj, object selectionEvent)
		{
			// Any other kind of object leaves m_group null, and the later handlers then do
			// nothing.
			m_group = obj as MainNodeGroupsAdd;

			if (m_group == null)
				return;

			m_insideSettingValues = true;

			HeaderText = m_group.DisplayName;
			tbGroupName.Text = m_group.DisplayName;

			// The link label's height depends on how many source lines it holds. The controls
			// below it are moved by the change in height: going from 13 to 39 moves ckVector and
			// btSwapOrder down by 26.
			int save = generatedByLinkedLabel.Height;
			SetGeneratedByLabels(m_group);
			int diff = generatedByLinkedLabel.Height - save;
			if (diff != 0)
			{
				ckVector.Top += diff;
				btSwapOrder.Top += diff;
			}

			// A group with no convertible signal can't be a vector, so the flag is cleared on the
			// group itself as well as on the checkbox.
			if (!m_group.ContainsConvertableSignal())
			{
				ckVector.Checked = false;
				ckVector.Enabled = false;
				m_group.Vector = false;
			}
			else
			{
				ckVector.Checked = m_group.Vector;
				ckVector.Enabled = true;
			}

			// The read-only check runs after the vector check and overrides it by disabling all
			// three controls. The else branch leaves ckVector as the vector check set it.
			if (TreeHandler.Instance.IsSignalGroupReadOnly(m_group))
			{
				tbGroupName.Enabled = false;
				ckVector.Enabled = false;
				btSwapOrder.Enabled = false;
			}
			else
			{
				tbGroupName.Enabled = true;
				btSwapOrder.Enabled = true;
			}

			m_insideSettingValues = false;
		}

		public void Renew(MainNodeGroupsAdd group)
		{
			ApplyChangesToObject(group, false);
		}

		/// <summary>
		/// For the group already shown, this only refreshes which controls are enabled, and it
		/// reloads only when forceReconfig is set. For any other group, the current edits are
		/// written to the old group first and then the given group is loaded.
		/// </summary>
		public void ApplyChangesToObject(MainNodeGroupsAdd group, bool forceReconfig)
		{
			if (group == m_group)
			{
				if (!m_group.ContainsConvertableSignal())
				{
					ckVector.Checked = false;
					ckVector.Enabled = false;
					m_group.Vector = false;
				}
				else
				{
					ckVector.Enabled = true;
				}

				if (TreeHandler.Instance.IsSignalGroupReadOnly(m_group))
				{
					tbGroupName.Enabled = false;
					ckVector.Enabled = false;
					btSwapOrder.Enabled = false;
				}
				else
				{
					tbGroupName.Enabled = true;
					btSwapOrder.Enabled = true;
				}

				if (!forceReconfig)
					return;
			}

			ApplyChangesToObject();
			SetObject(group, null);
		}

		//fill in the label that lists the sources of the group
		private void SetGeneratedByLabels(MainNodeGroupsAdd group)
		{
			generatedByLinkedLabel.Links.Clear();
			StringBuilder sb = new StringBuilder();
			int start = 0;

			foreach (SignalGroupExpression item in group.SortedSignalGroupExpressions)
			{
				LinkLabel.Link link = new LinkLabel.Link();

				string text = String.Empty;
				object data = item.Expression;

				// A null expression still adds an empty link and a blank line. That keeps the
				// offsets in step, and OnLinkClicked ignores the link because its Tag is null.
				if (data == null)
				{
					text = String.Empty;
				}
				else if (data is IExpressionTemplate)
				{
					text = (data as IExpressionTemplate).LinkToString;
				}
				else if (data is MainNodeAnalysis)
				{
					MainNodeAnalysis mna = data as MainNodeAnalysis;
					text = mna.Name + " (" + mna.ModuleNr.ToString() + ")";
				}
				else if (data is IPdaServer)
				{
					text = (data as IPdaServer).Name;
				}

				link.LinkData = text;
				link.Tag = data;
				link.Start = start;
				link.Length = text.Length;
				// AppendLine adds Environment.NewLine, which is two characters on Windows, so the
				// next link starts past this text and its line break. For sources "A" and "BC",
				// the links are (0,1) and (3,2).
				start += (2 + text.Length);

				sb.AppendLine(text);
				generatedByLinkedLabel.Links.Add(link);
			}

			generatedByLinkedLabel.Text = sb.ToString();
		}

		//changes in header text box
		private void OnNameChangeEvent(object sender, System.EventArgs e)
		{
			// This skips writes that SetObject makes, and also the Text assignment just below it.
			if (m_insideSettingValues)
				return;

            //remove escape characters
            if (tbGroupName.Text.Contains(@"\"))
            {
                // Backslashes are taken out of the name. The flag stops the reassignment from
                // running this handler again, and the caret is moved to the end so typing can go
                // on.
                m_insideSettingValues = true;
                tbGroupName.Text = tbGroupName.Text.Replace(@"\", "");
                tbGroupName.SelectionStart = tbGroupName.Text.Length;
                m_insideSettingValues = false;
            }

		    ApplyChangesToObject();
			// The group is loaded again so the header shows the new name, and then the main tree
			// is refreshed.
			SetObject(m_group, null);
			TreeHandler.Instance.RefreshTree(false);
		}

		private void OnSwapClick(object sender, System.EventArgs e)
		{
			//swap order of list
			if (m_group == null)
				return;
			// Calls Reverse on the group's expression list. The name and flag are then written
			// back and the tree is refreshed with true.
			m_group.SignalGroupExpressions.Reverse();
			ApplyChangesToObject();
			TreeHandler.Instance.RefreshTree(true);
		}

		private void OnDoubleClickSignal(object sender, EventArgs e)
		{
			IoConfiguration.CSignal[] signals = signalTree.GetSelectedSignals();

			// A double-click with nothing selected is ignored.
			if (signals.Length == 0)
				return;

			TreeHandler.Instance.OnSignalDoubleClicked(signals);
		}

		private void OnLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;
			// Only left clicks on links that have an object behind them do anything.
			if (e.Link.Tag == null)
				return;
			TreeHandler.Instance.OnRequestChange(TreeHandler.ChangeRequest.SelectionChanged, true, true, false);
			MainNodeAnalysis mna = e.Link.Tag as MainNodeAnalysis;
			if (mna != null)
			{
				// Analysis sources are reached through their first link, and one with no links
				// selects nothing. Any other source object is selected directly.
				if (mna.Links.Length > 0)
					TreeHandler.Instance.OnTreeSelect(mna.Links[0]);
			}
			else
				TreeHandler.Instance.OnTreeSelect(e.Link.Tag);
		}

		//restore size if things are redrawn
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			// Skipped when the height is zero, to avoid dividing by zero.
			if (splitContainer.Height == 0)
				return;
			// For example, a distance of 150 out of a height of 400 is 37.5 percent. When the
			// panel is attached, the saved percentage is read back (the current one is the
			// default) and applied again: 37.5 percent of 600 gives 225. When the panel is
			// detached, the current percentage is saved.
			double save = 100.0d * splitContainer.SplitterDistance / splitContainer.Height;
			if (this.Parent != null)
			{
				save = Profiler.ReadProfileDouble("GroupPanel", "SplitterRelativeDistance", save);
				splitContainer.SplitterDistance = (int)Math.Round(save * splitContainer.Height / 100.0);
			}
			else
				Profiler.WriteProfileDouble("GroupPanel", "SplitterRelativeDistance", save);
		}
	}

}
