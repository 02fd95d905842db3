/*
 * Modal dialog that acts as an IValidationCallback and shows validation messages in a tree.
 * BeginGroup, or BeginSection, moves the insertion point (currentNodes) down into a new group node
 * and EndGroup moves it back up; AddMessage adds nodes under the current group and reveals every
 * group above it. EndGroup removes groups at the closed level that are still hidden. Calls from
 * another thread are marshalled to the UI thread, while the highest message type and the last
 * error text are recorded at once. The prompt and request members ask nothing and return false or
 * default.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
	public partial class SimpleValidationForm : Form, IValidationCallback
	{
		/// <summary>
		/// Collection that new nodes go into; it starts at the tree root.
		/// </summary>
		private NodeCollection currentNodes;
		/// <summary>
		/// Highest message type seen since construction or ResetResult, kept as an int by Math.Max;
		/// ResultType casts it back.
		/// </summary>
		private int maxMessageType;
		private string lastErrorText;
		private bool silent;

		public SimpleValidationForm(string caption, Icon icon)
		{
			InitializeComponent();
			this.Text = caption;
			Icon = icon;
			currentNodes = this.tree.Nodes;
			maxMessageType = 0;
			lastErrorText = null;
			this.silent = false;
			this.tree.ImageList = SignalTreeImageList.List;
		}

		private void btOK_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		public void BeginGroup(bool visible, string text, int imageIndex)
		{
			// Off the UI thread, the call is queued with BeginInvoke and returns at once, so the
			// node appears later, after any calls queued before it.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new MethodInvoker(() => BeginGroup(visible, text, imageIndex)));
				return;
			}

			Node node = new Node(text, imageIndex);
			currentNodes.Add(node);
			currentNodes = node.Nodes;
			// A visible group makes itself and every group above it visible and expanded. A hidden
			// group stays hidden until a message lands in it, and otherwise EndGroup removes it.
			if (visible)
			{
				node.Visible = true;
				// currentNodes now belongs to the new node, so the walk starts at that node and
				// climbs to the root.
				for (Node parent = currentNodes.ParentNode; parent != null; parent = parent.Parent)
				{
					parent.Visible = true;
					parent.Expand();
				}
			}
			else
				node.Visible = false;
		}

		public void EndGroup()
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new MethodInvoker(EndGroup));
				return;
			}

			// Steps back out to the collection that holds the group just closed. The loop below
			// then sweeps that whole level, so hidden sibling groups left from earlier also go.
			if (currentNodes.ParentNode.ParentNodes != null)
				currentNodes = currentNodes.ParentNode.ParentNodes;

			// drop groups that received no messages
			for (int i = currentNodes.Count - 1; i >= 0; i--)
			{
				// Counting down keeps RemoveAt from shifting the indexes that are still to be
				// checked.
				if (!currentNodes[i].Visible)
					currentNodes.RemoveAt(i);
			}
		}

		public void AddMessage(qualeliaMessageType type, string text)
		{
			// Types other than the three listed keep image 55.
			int imageIndex = 55;
			switch (type)
			{
				case qualeliaMessageType.Information:
					imageIndex = 54;
					break;
				case qualeliaMessageType.Warning:
					imageIndex = 53;
					break;
				case qualeliaMessageType.Error:
					imageIndex = 52;
					break;
			}
			AddMessage(type, text, imageIndex, false);
		}

		public void AddMessage(qualeliaMessageType type, string text, int imageIndex)
		{
			AddMessage(type, text, imageIndex, false);
		}

		public void AddMessage(qualeliaMessageType type, string text, int imageIndex, bool replaceLast)
		{
			// The result is updated on the calling thread before any marshalling, so ResultType
			// and LastErrorText are current as soon as this returns, even if the node appears
			// later.
			maxMessageType = Math.Max(maxMessageType, (int)type);
			if (type == qualeliaMessageType.Error)
				lastErrorText = text;

			if (this.InvokeRequired)
			{
				this.BeginInvoke(new MethodInvoker(() => AddMessageNode(text, imageIndex, replaceLast)));
				return;
			}

			AddMessageNode(text, imageIndex, replaceLast);
		}

		private void AddMessageNode(string text, int imageIndex, bool replaceLast)
		{
			// replaceLast overwrites the text and icon of the newest node at the current level;
			// when that level is empty, a new node is added instead.
			if (replaceLast && currentNodes.Count > 0)
			{
				Node last = currentNodes[currentNodes.Count - 1];
				last.Text = text;
				last.SelectedImageIndex = last.ImageIndex = imageIndex;
			}
			else
			{
				Node node = new Node(text, imageIndex);
				currentNodes.Add(node);
			}

			// Revealing the enclosing groups keeps EndGroup from removing them.
			for (Node parent = currentNodes.ParentNode; parent != null; parent = parent.Parent)
			{
				parent.Visible = true;
				parent.Expand();
			}
		}

		public void ReportProgress(string text, int percent)
		{
		}

		public void HideProgress()
		{
		}

		/// <summary>
		/// Opens a visible group and returns this same form, so nested sections write into one
		/// tree; EndGroup closes the group.
		/// </summary>
		public IValidationCallback BeginSection(string text, int imageIndex)
		{
			BeginGroup(true, text, imageIndex);
			return this;
		}

		/// <summary>
		/// Clears only the result, not the tree or the insertion point, so messages from a new run
		/// are added to those already shown.
		/// </summary>
		public void ResetResult()
		{
			maxMessageType = 0;
			lastErrorText = null;
		}

		public qualeliaMessageType ResultType
		{
			get { return (qualeliaMessageType)maxMessageType; }
		}

		public string LastErrorText
		{
			get { return lastErrorText; }
		}

		public bool Silent
		{
			get { return this.silent; }
			set { this.silent = value; }
		}

		public void ShowWarningText(string text)
		{
		}

		public void ShowInfoText(string text)
		{
		}

		public void RequestHpciInfo(IHPCiRequestInfoProvider provider)
		{
		}

		public ContinueModeEnum RequestProfibusInfo(IProfibusInfoProvider provider)
		{
			return default(ContinueModeEnum);
		}

		public void RequestProfinetInfo(IProfinetInfoProvider provider)
		{
		}

		public void RequestSdcInfo(bool force, ISDCRequestInfoProvider provider)
		{
		}

		public void RequestHpciUpdate(IHPCiRequestInfoProvider provider)
		{
		}

		public void ShowHintText(string text)
		{
		}

		public void RequestHpciReset(IHPCiRequestInfoProvider provider)
		{
		}

		public void ShowNoteText(string text)
		{
		}

		public bool ConfirmChange()
		{
			return false;
		}

		public bool ConfirmRemove()
		{
			return false;
		}

		public bool ConfirmReset()
		{
			return false;
		}

		public bool ConfirmOverwrite()
		{
			return false;
		}

		public bool ConfirmRestart()
		{
			return false;
		}

		public bool ConfirmUpdate()
		{
			return false;
		}

		public bool ConfirmContinue()
		{
			return false;
		}

		public object QueryObject(object request, int index)
		{
			return null;
		}

		public bool ConfirmApply()
		{
			return false;
		}

		public QualeliaNetEConflictResult ResolveQualeliaNetEConflict(int index, QualeliaNetEConflictType conflictType, params object[] args)
		{
			return default(QualeliaNetEConflictResult);
		}

		/// <summary>
		/// OK stays disabled until FinishValidation, so the button cannot close the dialog while
		/// results are still coming in.
		/// </summary>
		public void StartValidation()
		{
			this.btOK.Enabled = false;
		}

		public void FinishValidation()
		{
			if (this.InvokeRequired)
			{
				// Invoke waits until the UI thread has run this call, after any BeginInvoke calls
				// queued before it, so the tree is complete when OK is enabled.
				this.Invoke(new MethodInvoker(this.FinishValidation));
				return;
			}

			this.btOK.Enabled = true;
			// close automatically if there were no warnings or errors
			if (maxMessageType < (int)qualeliaMessageType.Warning)
				this.btOK_Click(this.btOK, EventArgs.Empty);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
				this.components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleValidationForm));
			this.tree = new Crownwood.DotNetMagic.Controls.TreeControl();
			this.btOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// tree
			// 
			resources.ApplyResources(this.tree, "tree");
			this.tree.AutoEdit = false;
			this.tree.FocusNode = null;
			this.tree.HotBackColor = System.Drawing.Color.Empty;
			this.tree.HotForeColor = System.Drawing.Color.Empty;
			this.tree.LabelEdit = false;
			this.tree.Name = "tree";
			this.tree.SelectedNode = null;
			this.tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Control;
			this.tree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
			// 
			// btOK
			// 
			resources.ApplyResources(this.btOK, "btOK");
			this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOK.Name = "btOK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// SimpleValidationForm
			// 
			this.AcceptButton = this.btOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tree);
			this.Controls.Add(this.btOK);
			this.Name = "SimpleValidationForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.ResumeLayout(false);
		}

		#endregion

		private System.ComponentModel.IContainer components = null;
		private Crownwood.DotNetMagic.Controls.TreeControl tree;
		private System.Windows.Forms.Button btOK;
	}
}
