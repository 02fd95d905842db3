/*
 * Modal dialog that polls a Profinet info provider, mirrors its node tree and a countdown, and
 * ends by passing a continue mode to the iomdf handler. A one-second timer refreshes the info.
 * When all is ok it shows that state for one more 2-second tick and then finishes with Start. When
 * time runs out it finishes with Start or ReplaceConfig, and the buttons finish with ReplaceConfig
 * or StopTotal. Closing is refused until Finish has run.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Common;

public class iomvc : Form
{
	private System.Windows.Forms.Button btAbort;
	private System.Windows.Forms.Timer tim;
	private Crownwood.DotNetMagic.Controls.TreeControl tree;
	private System.Windows.Forms.Button btDisable;
	private System.Windows.Forms.Panel pnlTimer;
	private Countdown countdown;
	private System.ComponentModel.IContainer components;
	private qualelia.IProfinetInfoProvider infoProvider;
	private bool continuePending;
	private qualelia.ContinueModeEnum continueMode;
	private bool finished;
	private iomdf handler;

	public iomvc(qualelia.IProfinetInfoProvider provider, iomdf continueHandler)
	{
		InitializeComponent();
		handler = continueHandler;
		infoProvider = provider;
		continuePending = false;
		finished = false;
		continueMode = qualelia.ContinueModeEnum.Start;
		countdown = new Countdown();
		pnlTimer.Controls.Add(countdown);

		tree.ImageList = iomuk.ioma;

	}
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomvc));
		this.btAbort = new System.Windows.Forms.Button();
		this.tim = new System.Windows.Forms.Timer(this.components);
		this.tree = new Crownwood.DotNetMagic.Controls.TreeControl();
		this.btDisable = new System.Windows.Forms.Button();
		this.pnlTimer = new System.Windows.Forms.Panel();
		this.SuspendLayout();
		// 
		// btAbort
		// 
		resources.ApplyResources(this.btAbort, "btAbort");
		this.btAbort.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.btAbort.Name = "btAbort";
		this.btAbort.Click += new System.EventHandler(this.btFinish_Click);
		// 
		// tim
		// 
		this.tim.Interval = 1000;
		this.tim.Tick += new System.EventHandler(this.tim_Tick);
		// 
		// tree
		// 
		resources.ApplyResources(this.tree, "tree");
		this.tree.FocusNode = null;
		this.tree.HotBackColor = System.Drawing.Color.Empty;
		this.tree.HotForeColor = System.Drawing.Color.Empty;
		this.tree.LabelEdit = false;
		this.tree.Name = "tree";
		this.tree.SelectedNode = null;
		this.tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Control;
		this.tree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.FullRow;
		// 
		// btDisable
		// 
		resources.ApplyResources(this.btDisable, "btDisable");
		this.btDisable.Name = "btDisable";
		this.btDisable.Click += new System.EventHandler(this.btDisable_Click);
		// 
		// pnlTimer
		// 
		resources.ApplyResources(this.pnlTimer, "pnlTimer");
		this.pnlTimer.Name = "pnlTimer";
		// 
		// $this
		// 
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.pnlTimer);
		this.Controls.Add(this.btAbort);
		this.Controls.Add(this.tree);
		this.Controls.Add(this.btDisable);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "ProfinetValidationForm";
		this.ShowInTaskbar = false;
		this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
		this.ResumeLayout(false);

	}

	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);

		UpdateInfo();
		tim.Enabled = true;
	}

	private qualelia.CProfinetInfo UpdateInfo()
	{
		qualelia.CProfinetInfo info = infoProvider.GetInfo();
		if (info == null)
		{
			return info;
		}

		// The countdown gets Int32.MinValue when all is ok, the remaining seconds while some
		// remain, and -1 otherwise.
		if (info.AllOk)
		{
			countdown.ioma = Int32.MinValue;
		}
		else if (info.SecondsRemaining > 0)
		{
			countdown.ioma = info.SecondsRemaining;
		}
		else
		{
			countdown.ioma = -1;
		}

		// update the tree
		UpdateTree(info);

		return info;
	}

	private void UpdateTree(qualelia.CProfinetInfo info)
	{
		UpdateTree(tree.Nodes, info.Nodes);
	}

	/// <summary>
	/// Syncs nodes with items by position: existing nodes are relabelled, missing ones are appended
	/// with their parent expanded, and surplus ones are removed from the end. For example, 3 nodes
	/// and 2 items update the first two and drop the third. Recurses into child lists.
	/// </summary>
	private void UpdateTree(NodeCollection nodes, System.Collections.Generic.List<qualelia.CProfinetInfo.ProfinetNode> items)
	{
		if (items.Count == 0)
		{
			nodes.Clear();
			return;
		}

		for (int i = 0; i < items.Count; i++)
		{
			qualelia.CProfinetInfo.ProfinetNode item = items[i];

			Node node = null;
			if (nodes.Count > i)
			{
				node = nodes[i];
				node.Text = item.Text;
				node.ImageIndex = node.SelectedImageIndex = item.ImageIndex;
			}
			else
			{
				node = new Node(item.Text, item.ImageIndex);
				nodes.Add(node);
				if (nodes.ParentNode != null)
					nodes.ParentNode.Expand();
			}

			UpdateTree(node.Nodes, item.Nodes);
		}

		while (nodes.Count > items.Count)
			nodes.RemoveAt(nodes.Count - 1);
	}

	private void tim_Tick(object sender, EventArgs e)
	{
		// The timer is stopped while a tick runs and restarted only at its end, so a tick that
		// finishes or fails leaves it stopped.
		tim.Enabled = false;
		if (finished)
			return;

		try
		{
			if (continuePending)
			{
				Finish(continueMode);
				return;
			}

			qualelia.CProfinetInfo info = UpdateInfo();

			if (info == null)
			{
				qualelia.Logging.qualeliaLogger.Log(qualelia.Logging.Level.Exception, "Profinet info was null --> closing info dialog");
				Finish(qualelia.ContinueModeEnum.Start);
				return;
			}

			if (info.SecondsRemaining <= 0)
			{
				if (info.AllOk)
				{
					Finish(qualelia.ContinueModeEnum.Start);
				}
				else
				{
					Finish(qualelia.ContinueModeEnum.ReplaceConfig);
				}
				return;
			}

			btDisable.Visible = !info.AllOk;

			// All ok: the next tick, 2 seconds later, finishes with Start, and both buttons stay
			// disabled until then.
			if (info.AllOk)
			{
				continuePending = true;
				continueMode = qualelia.ContinueModeEnum.Start;
				tim.Interval = 2000;
				btDisable.Enabled = false;
				btAbort.Enabled = false;
			}

			tim.Enabled = true;
		}
		catch (Exception ex)
		{
			qualelia.Logging.qualeliaLogger.DebugFormat("Error in Profinet info dialog : {0}", ex.Message);
			// Any error ends the dialog as if aborted, with StopTotal.
			btFinish_Click(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// User pressed the disable button
	/// </summary>
	private void btDisable_Click(object sender, EventArgs e)
	{
		Finish(qualelia.ContinueModeEnum.ReplaceConfig);
	}

	/// <summary>
	/// Abort everything
	/// </summary>
	private void btFinish_Click(object sender, EventArgs e)
	{
		Finish(qualelia.ContinueModeEnum.StopTotal);
	}

	private void Finish(qualelia.ContinueModeEnum mode)
	{
		finished = true;
		tim.Enabled = false;
		handler.ProfinetFormClosed(mode, infoProvider);

		this.DialogResult = DialogResult.OK;
	}

	protected override void OnClosing(CancelEventArgs e)
	{
		// Only Finish sets finished, so every other close attempt is cancelled.
		e.Cancel = !finished;
		base.OnClosing(e);
	}
}
