/*
 * A PROFIBUS confirmation dialog that polls its info provider once a second and mirrors the
 * returned node list in a tree. It counts down from the reported timeout and continues by itself
 * two seconds after the provider reports no global error. It shows the Start and Disable buttons
 * once the countdown runs out. It closes only through the ContinueMode setter, so the caller
 * always reads one of Continue, Disable or Abort.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Logging;

public class iomdg : Form
{
	private System.Windows.Forms.Timer timer;

	private PictureBox pictureBox1;

	private ImageList imageList1;

	private TreeView tree;

	private Button btAbort;

	private Button btDisable;

	private Button btStart;

	private Panel pnlTimer;

	private Countdown timerDisplay;

	private System.ComponentModel.IContainer components;

	private IProfibusInfoProvider infoProvider;

	private int secondsLeft;

	private ContinueModeEnum continueMode;

	private string startButtonText;

	private bool autoContinue;

	private bool canClose;

	public iomdg(IProfibusInfoProvider provider)
	{
		InitializeComponent();
		infoProvider = provider;
		// int.MaxValue marks the countdown as not yet started; the first UpdateInfo replaces it.
		secondsLeft = int.MaxValue;
		startButtonText = btStart.Text + "  ";
		autoContinue = false;
		continueMode = ContinueModeEnum.Continue;
		timerDisplay = new Countdown();
		pnlTimer.Controls.Add(timerDisplay);
		System.Drawing.Bitmap image = global::iomf.dye("ProfibusInfo.bmp");
		imageList1.Images.AddStrip(image);
		FormBorderStyle = FormBorderStyle.FixedDialog;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (!tree.IsDisposed)
			{
				tree.ImageList = null;
			}
			if (components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		components = new System.ComponentModel.Container();
		ComponentResourceManager resources = new ComponentResourceManager(typeof(iomdg));
		timer = new System.Windows.Forms.Timer(components);
		pictureBox1 = new PictureBox();
		tree = new TreeView();
		imageList1 = new ImageList(components);
		btAbort = new Button();
		btDisable = new Button();
		btStart = new Button();
		pnlTimer = new Panel();
		((ISupportInitialize)pictureBox1).BeginInit();
		SuspendLayout();
		timer.Interval = 1000;
		timer.Tick += new EventHandler(timer_Tick);
		pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		resources.ApplyResources(pictureBox1, "pictureBox1");
		pictureBox1.Name = "pictureBox1";
		pictureBox1.TabStop = false;
		resources.ApplyResources(tree, "tree");
		tree.ImageList = imageList1;
		tree.ItemHeight = 20;
		tree.Name = "tree";
		imageList1.ColorDepth = ColorDepth.Depth24Bit;
		resources.ApplyResources(imageList1, "imageList1");
		imageList1.TransparentColor = Color.Magenta;
		btAbort.DialogResult = DialogResult.Cancel;
		resources.ApplyResources(btAbort, "btAbort");
		btAbort.Name = "btAbort";
		btAbort.Click += new EventHandler(btAbort_Click);
		resources.ApplyResources(btDisable, "btDisable");
		btDisable.Name = "btDisable";
		btDisable.Click += new EventHandler(btDisable_Click);
		resources.ApplyResources(btStart, "btStart");
		btStart.Name = "btStart";
		btStart.Click += new EventHandler(btStart_Click);
		resources.ApplyResources(pnlTimer, "pnlTimer");
		pnlTimer.Name = "pnlTimer";
		AcceptButton = btStart;
		resources.ApplyResources(this, "$this");
		AutoScaleMode = AutoScaleMode.Font;
		CancelButton = btAbort;
		Controls.Add(pnlTimer);
		Controls.Add(btStart);
		Controls.Add(btDisable);
		Controls.Add(btAbort);
		Controls.Add(tree);
		Controls.Add(pictureBox1);
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "ProfibusInfoForm";
		ShowInTaskbar = false;
		((ISupportInitialize)pictureBox1).EndInit();
		ResumeLayout(false);
	}

	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);
		if (ParentForm != null)
		{
			Icon = ParentForm.Icon;
		}
		try
		{
			UpdateInfo();
		}
		catch (Exception ex)
		{
			qualeliaLogger.DebugFormat("Error in PROFIBUS info dialog : {0}", ex.Message);
			// If the first poll fails, or the provider reports no time left, the dialog continues
			// at once.
			btStart_Click(this, EventArgs.Empty);
			return;
		}
		timerDisplay.ioma = secondsLeft;
		timer.Enabled = true;
	}

	/// <summary>
	/// Setting a mode is the only way to close the dialog. It allows OnClosing, stops polling and
	/// ends ShowDialog with OK.
	/// </summary>
	public ContinueModeEnum ContinueMode
	{
		get
		{
			return continueMode;
		}
		set
		{
			canClose = true;
			continueMode = value;
			timer.Enabled = false;
			DialogResult = DialogResult.OK;
		}
	}

	/// <summary>
	/// Returns true when info is available and has no global error. It throws when the provider
	/// reports no seconds left; callers catch that and continue. Without info, the countdown starts
	/// at 10.
	/// </summary>
	private bool UpdateInfo()
	{
		ProfibusInfo profibusInfo = infoProvider.GetInfo();
		if (secondsLeft == int.MaxValue)
		{
			secondsLeft = ((profibusInfo != null) ? profibusInfo.S7Timeout : 10);
		}
		if (profibusInfo == null)
		{
			return false;
		}
		if (profibusInfo.Mode == 1)
		{
			Text = Text.Replace("qualeliaCOM-L2B", "qualeliaBM-DP");
		}
		else
		{
			Text = Text.Replace("qualeliaBM-DP", "qualeliaCOM-L2B");
		}
		UpdateNodes(tree.Nodes, profibusInfo.Nodes);
		if (profibusInfo.SecondsRemaining <= 0)
		{
			throw new Exception("Timeout");
		}
		btStart.Text = string.Format("{0} ({1})", startButtonText, profibusInfo.SecondsRemaining);
		return !profibusInfo.GlobalError;
	}

	/// <summary>
	/// A change in node count rebuilds the level. Otherwise nodes are matched by position and
	/// updated in place: the text if it differs, else the image. Children are synchronised
	/// recursively.
	/// </summary>
	private void UpdateNodes(System.Windows.Forms.TreeNodeCollection treeNodes, ArrayList profibusNodes)
	{
		if (treeNodes.Count != profibusNodes.Count)
		{
			treeNodes.Clear();
		}
		System.Windows.Forms.TreeNode treeNode = ((treeNodes.Count > 0) ? treeNodes[0] : null);
		foreach (ProfibusNode profibusNode in profibusNodes)
		{
			bool isNew = false;
			if (treeNode == null)
			{
				isNew = true;
				treeNode = new System.Windows.Forms.TreeNode(profibusNode.Text, profibusNode.ImageIndex, profibusNode.ImageIndex);
				treeNodes.Add(treeNode);
			}
			else if (treeNode.Text != profibusNode.Text)
			{
				treeNode.Text = profibusNode.Text;
			}
			else if (treeNode.ImageIndex != profibusNode.ImageIndex)
			{
				treeNode.ImageIndex = profibusNode.ImageIndex;
				treeNode.SelectedImageIndex = profibusNode.ImageIndex;
			}
			UpdateNodes(treeNode.Nodes, profibusNode.Nodes);
			if (isNew && treeNode.Parent != null)
			{
				treeNode.Parent.ExpandAll();
			}
			treeNode = treeNode.NextNode;
		}
	}

	/// <summary>
	/// The timer is stopped during each poll so a slow provider call can't overlap the next tick.
	/// If the timeout is 3, ticks count 2, 1, 0. The buttons appear at 0, and later ticks only
	/// poll. A good answer during the countdown sets autoContinue, and the next tick, two seconds
	/// later, continues. A good answer after the countdown shows only Start.
	/// </summary>
	private void timer_Tick(object sender, EventArgs e)
	{
		timer.Enabled = false;
		try
		{
			if (autoContinue)
			{
				ContinueMode = ContinueModeEnum.Continue;
				return;
			}
			if (secondsLeft >= 0)
			{
				secondsLeft--;
				if (UpdateInfo())
				{
					secondsLeft = int.MinValue;
					autoContinue = true;
					timer.Interval = 2000;
				}
				else if (secondsLeft <= 0)
				{
					btStart.Visible = true;
					btDisable.Visible = true;
				}
			}
			else if (UpdateInfo())
			{
				btStart.Visible = true;
				btDisable.Visible = false;
				secondsLeft = int.MinValue;
			}
			timerDisplay.ioma = secondsLeft;
			timer.Enabled = true;
		}
		catch (Exception ex)
		{
			qualeliaLogger.DebugFormat("Error in PROFIBUS info dialog : {0}", ex.Message);
			btStart_Click(this, EventArgs.Empty);
		}
	}

	private void btStart_Click(object sender, EventArgs e)
	{
		ContinueMode = ContinueModeEnum.Continue;
	}

	private void btDisable_Click(object sender, EventArgs e)
	{
		ContinueMode = ContinueModeEnum.Disable;
	}

	private void btAbort_Click(object sender, EventArgs e)
	{
		ContinueMode = ContinueModeEnum.Abort;
	}

	/// <summary>
	/// Cancels every close that didn't come from the ContinueMode setter, including the window's
	/// close box.
	/// </summary>
	protected override void OnClosing(CancelEventArgs e)
	{
		e.Cancel = !canClose;
		base.OnClosing(e);
	}
}
