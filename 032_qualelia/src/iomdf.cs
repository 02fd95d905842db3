/*
 * A modal dialog that runs either an IO configuration upload or a validation on a background
 * worker and shows the server's progress messages as a tree. The server call gets this form as its
 * callback: Report queues message batches from the worker side and marshals ProcessMessages onto
 * the UI thread, which files each message by its level and subtree id. When the worker finishes,
 * worker_Completed records the result, enables OK and starts the two-second auto-close timer if
 * every message was a success. Callers must set ioConfig and mode before ShowDialog, because
 * OnLoad starts the worker with that mode. The same callback interfaces open the bus-specific
 * confirmation dialogs on the UI thread and pass the user's choice back to their providers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Server.Archiver;

public class iomdf : qualelia.Client.IoManager.SDCpuEditorBase, IValidateCallback, IProfibusValidateCallback, IHPCiValidateCallback, ISDCValidateCallback, IProfinetValidateCallback, IXPAdvValidateCallback, IMmcValidateCallback, IHDConflictCallback, IQualeliaNetEConflictCallback
{
	private IContainer components;

	protected Button btOK;

	protected qualelia.Controls.AsyncWorker worker;

	/// <summary>
	/// Filled by Report on the calling thread and drained by ProcessMessages on the UI thread, so
	/// it has to be a concurrent queue.
	/// </summary>
	protected ConcurrentQueue<ValidationMessage> messageQueue;

	/// <summary>
	/// Maps a subtree id to the node collection its messages go into. Id 0 is the tree's root
	/// collection; further ids are registered by ProcessMessages the first time they appear.
	/// </summary>
	protected Dictionary<int, NodeCollection> subTrees;

	protected IPdaServerManager serverManager;

	protected IAcqIoConfig ioConfig;

	protected TreeControl tree;

	protected System.Windows.Forms.Timer closeTimer;

	/// <summary>
	/// Set from the worker result; SetNewIoConfiguration and ValidateIoConfiguration return it
	/// after the dialog closes.
	/// </summary>
	protected bool succeeded;

	/// <summary>
	/// Cleared by Report as soon as any message is not a SUCCESS. It is never set again, so one
	/// warning blocks the auto-close for the rest of the dialog's life.
	/// </summary>
	protected bool allMessagesSuccessful;

	protected CompressedXml compressedXml;

	protected const int ModeSetConfiguration = 0;

	protected const int ModeValidate = 1;

	protected int mode;

	protected int timeout;

	/// <summary>
	/// Lets ResolveQualeliaNetEConflict handle only one conflict request at a time.
	/// </summary>
	protected object conflictLock;

	public static string MessageCaption;

	private iomvx hpciForm;

	private qualelia.Client.IoManager.SDCpuDiagForm sdcForm;

	private iomvc profinetForm;

	private iomvx xpactForm;

	private iomvx mmcForm;

	public iomdf(IPdaServerManager manager)
	{
		allMessagesSuccessful = true;
		timeout = 10;
		InitializeComponent();
		serverManager = manager;
		messageQueue = new ConcurrentQueue<ValidationMessage>();
		subTrees = new Dictionary<int, NodeCollection>();
		subTrees.Add(0, tree.Nodes);
		succeeded = false;
		worker = new qualelia.Controls.AsyncWorker();
		worker.DoWork += this.worker_DoWork;
		worker.RunWorkerCompleted += this.worker_Completed;
		Icon = global::iomf.dyf("pda.ico");
		tree.ImageList = SignalTreeImageList.List;
		// OK stays disabled while the worker runs, and CommonValidator_Closing uses that to refuse
		// closing the window.
		btOK.Enabled = false;
		conflictLock = new object();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (components != null)
			{
				components.Dispose();
			}
			ioConfig = null;
			serverManager = null;
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		components = new Container();
		ComponentResourceManager resources = new ComponentResourceManager(typeof(iomdf));
		btOK = new Button();
		tree = new TreeControl();
		closeTimer = new System.Windows.Forms.Timer(components);
		SuspendLayout();
		resources.ApplyResources(btOK, "btOK");
		btOK.DialogResult = DialogResult.Cancel;
		btOK.Name = "btOK";
		btOK.Click += new EventHandler(btOK_Click);
		resources.ApplyResources(tree, "tree");
		tree.AutoEdit = false;
		tree.FocusNode = null;
		tree.HotBackColor = Color.Empty;
		tree.HotForeColor = Color.Empty;
		tree.LabelEdit = false;
		tree.Name = "tree";
		tree.SelectedNode = null;
		tree.SelectedNoFocusBackColor = SystemColors.Control;
		tree.SelectMode = SelectMode.Single;
		closeTimer.Interval = 2000;
		closeTimer.Tick += new EventHandler(closeTimer_Tick);
		AcceptButton = btOK;
		resources.ApplyResources(this, "$this");
		AutoScaleMode = AutoScaleMode.Font;
		CancelButton = btOK;
		Controls.Add(tree);
		Controls.Add(btOK);
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "CommonValidator";
		ShowInTaskbar = false;
		SizeGripStyle = SizeGripStyle.Hide;
		Closing += new CancelEventHandler(CommonValidator_Closing);
		ResumeLayout(false);
	}

	protected override void OnLoad(EventArgs e)
	{
		// started from the message loop: Mono calls OnLoad while it makes the window, before InvokeRequired knows the
		// window's thread, and an answer come meanwhile was handled on the worker's thread, where closeTimer never ticks
		BeginInvoke((MethodInvoker)(() => worker.RunWorkerAsync(this.mode)));
		base.OnLoad(e);
	}

	protected void btOK_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.OK;
	}

	/// <summary>
	/// Fires once, two seconds after a fully successful run, and closes the dialog with OK.
	/// </summary>
	protected void closeTimer_Tick(object sender, EventArgs e)
	{
		closeTimer.Enabled = false;
		btOK_Click(sender, e);
	}

	/// <summary>
	/// Empties the queue into the tree. It tracks a current subtree, the last node written and that
	/// node's absolute depth, and places each message relative to that node. For example, if the
	/// last node is at depth 2, a level-1 message climbs one parent and is added beside the depth-1
	/// node, while a level-3 message goes under the last child of the last node. A message with
	/// overwrite set replaces the text and icon of the last node instead of adding one.
	/// </summary>
	protected void ProcessMessages()
	{
		bool wasEmpty = tree.Nodes.Count == 0;
		Node node = null;
		NodeCollection nodeCollection = null;
		int level = 0;
		int currentSubTreeId = -1;
		messageQueue.TryDequeue(out ValidationMessage message);
		while (message != null)
		{
			bool newSubTree = false;
			// When the subtree id changes, the insertion point is set to the deepest last node of
			// that subtree. An unknown id uses its parent subtree, and the id is registered after
			// its first node is added.
			if (message.subTreeId != currentSubTreeId)
			{
				nodeCollection = GetSubTree(message.subTreeId);
				if (nodeCollection == null)
				{
					nodeCollection = GetSubTree(message.parentSubTreeId);
					currentSubTreeId = message.parentSubTreeId;
					newSubTree = true;
				}
				else
				{
					currentSubTreeId = message.subTreeId;
				}
				node = GetDeepestLastNode(nodeCollection);
				level = GetLevel(node);
			}
			if (message.overwrite && node != null)
			{
				node.Text = message.message;
				node.ImageIndex = message.imageIndex;
			}
			else
			{
				// A multi-line message becomes one sibling node per line. A message with no text
				// still becomes one empty node.
				string[] lines = message.message.Split(new string[1] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
				if (lines.Length == 0)
				{
					lines = new string[1] { "" };
				}
				Node[] newNodes = new Node[lines.Length];
				for (int i = 0; i < lines.Length; i++)
				{
					newNodes[i] = new Node(lines[i], message.imageIndex);
				}
				if (message.level == level)
				{
					if (node == null || level == 0)
					{
						nodeCollection.AddRange(newNodes);
					}
					else
					{
						node.Parent.Nodes.AddRange(newNodes);
					}
				}
				else if (message.level < level)
				{
					if (message.level == 0)
					{
						// Level 0 always goes to the tree root, even while a nested subtree is
						// current.
						tree.Nodes.AddRange(newNodes);
					}
					else
					{
						while (level > message.level)
						{
							node = node.Parent;
							level--;
						}
						node.Parent.Nodes.AddRange(newNodes);
					}
				}
				else
				{
					while (level < message.level - 1 && node != null)
					{
						node = node.Nodes.GetLastNode();
						level++;
					}
					if (node == null)
					{
						nodeCollection.AddRange(newNodes);
					}
					else
					{
						node.Nodes.AddRange(newNodes);
					}
				}
				// The last new node becomes the insertion point for the next message.
				node = newNodes[newNodes.Length - 1];
				level = message.level;
				if (newSubTree)
				{
					// The new subtree's messages are placed under the first node written for it. A
					// second use of the same unknown id before it is registered would make Add
					// throw on the duplicate key.
					subTrees.Add(message.subTreeId, node.Nodes);
					nodeCollection = node.Nodes;
					currentSubTreeId = message.subTreeId;
				}
			}
			messageQueue.TryDequeue(out message);
		}
		tree.ExpandAll();
		if (tree.Nodes.Count > 0)
		{
			Node lastNode = GetLastDescendant(tree.Nodes[tree.Nodes.Count - 1]);
			if (lastNode != null)
			{
				tree.EnsureDisplayed(lastNode);
			}
		}
		// Forces a synchronous repaint for the first batch and after completion; other batches
		// repaint normally.
		if (wasEmpty || btOK.Enabled)
		{
			tree.Invalidate();
			tree.Update();
		}
	}

	/// <summary>
	/// Follows the last child at each level until it reaches a leaf, giving the bottom-most visible
	/// row.
	/// </summary>
	private Node GetLastDescendant(Node parent)
	{
		if (parent.Nodes.Count > 0)
		{
			return GetLastDescendant(parent.Nodes[parent.Nodes.Count - 1]);
		}
		return parent;
	}

	protected NodeCollection GetSubTree(int subTreeId)
	{
		if (subTrees.TryGetValue(subTreeId, out NodeCollection value))
		{
			return value;
		}
		return null;
	}

	protected Node GetDeepestLastNode(NodeCollection nodes)
	{
		Node node = nodes.GetLastNode();
		while (node != null && node.Nodes.Count > 0)
		{
			node = node.Nodes.GetLastNode();
		}
		return node;
	}

	/// <summary>
	/// Counts parents up to the root, so depth is absolute in the whole tree and not relative to a
	/// subtree; null counts as 0.
	/// </summary>
	protected int GetLevel(Node node)
	{
		if (node == null)
		{
			return 0;
		}
		int level = 0;
		while (node.Parent != null)
		{
			node = node.Parent;
			level++;
		}
		return level;
	}

	/// <summary>
	/// Called with message batches while the server call runs. Each batch is queued and a
	/// ProcessMessages pass is posted to the UI thread. Any exception, for example from
	/// BeginInvoke, is only logged, and the batch stays queued for a later pass.
	/// </summary>
	public void Report(ValidationMessage[] messages)
	{
		try
		{
			for (int i = 0; i < messages.Length; i++)
			{
				if (messages[i].type != qualeliaMessageType.SUCCESS)
				{
					allMessagesSuccessful = false;
				}
				messageQueue.Enqueue(messages[i]);
			}
			BeginInvoke((MethodInvoker)this.ProcessMessages);
		}
		catch (Exception ex)
		{
			qualeliaLogger.DebugFormat("Error when reporting message: {0}", ex);
		}
	}

	/// <summary>
	/// Runs off the UI thread with the mode passed from OnLoad. If the IO manager supports
	/// compressed XML, the config is converted to a CompressedXml and sent by ref. The returned XML
	/// is then turned back into ioConfig and kept for CompressedConfiguration. Otherwise ioConfig
	/// itself is passed by ref.
	/// </summary>
	protected virtual void worker_DoWork(object sender, qualelia.Controls.WorkerDoWorkEventArgs e)
	{
		switch ((int)e.Argument)
		{
		case ModeSetConfiguration:
		{
			Stopwatch stopwatch = new Stopwatch();
			stopwatch.Start();
			IIoManager ioManager = serverManager.GetIoManager();
			if (!(ioManager is IIoManagerCompressedXml compressedManager))
			{
				e.Result = ioManager.SetNewIOConfiguration(ref ioConfig, this);
			}
			else
			{
				CompressedXml xml = ((iocagx)ioConfig).ioccc();
				e.Result = compressedManager.SetNewIOConfigurationCompressed(ref xml, this);
				ioConfig = iocagx.ioccd(xml);
				compressedXml = xml;
			}
			stopwatch.Stop();
			break;
		}
		case ModeValidate:
		{
			IIoManager ioManager = serverManager.GetIoManager();
			if (!(ioManager is IIoManagerCompressedXml compressedManager))
			{
				e.Result = ioManager.ValidateIOConfiguration(ref ioConfig, true, this);
				break;
			}
			CompressedXml xml = ((iocagx)ioConfig).ioccc();
			e.Result = compressedManager.ValidateIOConfigurationCompressed(ref xml, true, this);
			ioConfig = iocagx.ioccd(xml);
			compressedXml = xml;
			break;
		}
		}
	}

	protected void worker_Completed(object sender, qualelia.Controls.WorkerCompletedEventArgs e)
	{
		// Only a boolean true result with no error counts as success.
		succeeded = e.Result is bool && (bool)e.Result;
		if (e.Error != null)
		{
			succeeded = false;
			// The error text is added to the tree like any server message.
			messageQueue.Enqueue(new ValidationMessage(0, qualeliaMessageType.ERROR, e.Error.Message, 52));
			// For a stop-prevention error, the queued messages are shown first, then the user is
			// asked to overrule it (No is the default). Yes force-deactivates through the diagnose
			// provider, if it supports IDiagnoseProvider2, and reruns the worker in the same mode.
			// It returns early, so OK stays disabled until the rerun completes.
			if (e.Error is StopPreventionException)
			{
				ProcessMessages();
				tree.Invalidate();
				tree.Update();
				string text = e.Error.Message + "\r\n\r\n" + GetOverruleStopPreventionText();
				if (MessageBox.Show(this, text, MessageCaption ?? Text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					if (serverManager.GetIoManager()?.CreateDiagnoseProvider() is IDiagnoseProvider2 diagnoseProvider)
					{
						diagnoseProvider.DoCommand(DiagCommandType.ForceDeactivate, null);
					}
					serverManager.GetIoManager()?.DeleteDiagnoseProvider();
					worker.RunWorkerAsync(mode);
					return;
				}
			}
		}
		btOK.Enabled = true;
		ProcessMessages();
		if (allMessagesSuccessful && succeeded)
		{
			tree.Invalidate();
			tree.Update();
			closeTimer.Enabled = true;
		}
	}

	protected virtual string GetOverruleStopPreventionText()
	{
		return global::iomf.ioma("OverruleStopPrevention");
	}

	public int Timeout
	{
		get
		{
			return timeout;
		}
		set
		{
			timeout = value;
		}
	}

	/// <summary>
	/// Blocks in ShowDialog until the dialog closes, then hands back the config the worker may have
	/// replaced.
	/// </summary>
	public bool SetNewIoConfiguration(ref IAcqIoConfig config)
	{
		ioConfig = config;
		mode = ModeSetConfiguration;
		Text = global::iomf.ioma("SetNewIOConfig");
		ShowDialog();
		config = ioConfig;
		return succeeded;
	}

	public bool ValidateIoConfiguration(ref IAcqIoConfig config)
	{
		ioConfig = config;
		mode = ModeValidate;
		Text = global::iomf.ioma("ValidateIOConfig");
		ShowDialog();
		config = ioConfig;
		return succeeded;
	}

	public CompressedXml CompressedConfiguration => compressedXml;

	/// <summary>
	/// Blocks closing by the window's close box or Escape while the worker is still running.
	/// </summary>
	protected void CommonValidator_Closing(object sender, CancelEventArgs e)
	{
		e.Cancel = !btOK.Enabled;
	}

	/// <summary>
	/// Uses a synchronous Invoke because the caller needs the ContinueMode chosen in the dialog.
	/// </summary>
	public ContinueModeEnum ShowProfibusValidateDialog(IProfibusInfoProvider provider)
	{
		return (ContinueModeEnum)Invoke(new ProfibusDialogHandler(this.ShowProfibusDialog), provider);
	}

	private ContinueModeEnum ShowProfibusDialog(IProfibusInfoProvider provider)
	{
		iomdg dialog = new iomdg(provider);
		dialog.ShowDialog(this);
		return dialog.ContinueMode;
	}

	/// <summary>
	/// Posts itself to the UI thread and returns at once. Any HPCi form still open is closed before
	/// the new one is shown modally.
	/// </summary>
	public void ShowHPCiValidateDialog(IHPCiRequestInfoProvider provider)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new HPCiDialogHandler(ShowHPCiValidateDialog), provider);
			return;
		}
		hpciForm?.Close();
		hpciForm = new iomvx(provider, this, PcInterfaceType.iPbS7HpXProv);
		hpciForm.ShowDialog(this);
	}

	/// <summary>
	/// Waits on the UI thread and forwards the message to the open HPCi form, if there is one.
	/// </summary>
	public void FatalErrorOccured(string message)
	{
		if (InvokeRequired)
		{
			Invoke(new ErrorHandler(FatalErrorOccured), message);
		}
		else
		{
			hpciForm?.ioma(message);
		}
	}

	/// <summary>
	/// Passes the user's choice to the provider. A provider exception is logged and swallowed so
	/// the form reference is still cleared.
	/// </summary>
	public void HPCiFormClosed(ContinueModeEnum continueMode, IHPCiRequestInfoProvider provider)
	{
		try
		{
			if (provider != null)
			{
				provider.Close(continueMode);
			}
		}
		catch (Exception ex)
		{
			qualeliaLogger.DebugFormat("Exception when closing HPCi validation form: {0}", ex);
		}
		hpciForm = null;
	}

	public void ShowSDCValidateDialog(bool value, ISDCRequestInfoProvider provider)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new SDCDialogHandler(this.ShowSDCDialog), value, provider);
			return;
		}
		ShowSDCDialog(value, provider);
	}

	private void ShowSDCDialog(bool value, ISDCRequestInfoProvider provider)
	{
		sdcForm?.Close();
		sdcForm = new qualelia.Client.IoManager.SDCpuDiagForm(value, provider, this);
		sdcForm.ShowDialog(this);
	}

	public void FatalSDCErrorOccured(string message)
	{
		if (InvokeRequired)
		{
			Invoke(new SDCErrorHandler(this.ShowSDCFatalError), message);
		}
		else
		{
			ShowSDCFatalError(message);
		}
	}

	private void ShowSDCFatalError(string message)
	{
		sdcForm?.CurrentlyBusy(message);
	}

	/// <summary>
	/// The base class's confirmation path ends the SDC request in the same way as closing its form.
	/// </summary>
	public override void Okay(ContinueModeEnum continueMode, ISDCRequestInfoProvider provider)
	{
		SDCFormClosed(continueMode, provider);
	}

	public void SDCFormClosed(ContinueModeEnum continueMode, ISDCRequestInfoProvider provider)
	{
		try
		{
			if (provider != null)
			{
				provider.Close(continueMode);
			}
		}
		catch (Exception ex)
		{
			qualeliaLogger.DebugFormat("Exception when closing SDC validation form: {0}", ex);
		}
		sdcForm = null;
	}

	/// <summary>
	/// Like the HPCi case, the call is posted and returns, and any previous Profinet form is closed
	/// first.
	/// </summary>
	public void ShowProfinetValidateDialog(IProfinetInfoProvider provider)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new ProfinetDialogHandler(ShowProfinetValidateDialog), provider);
			return;
		}
		profinetForm?.Close();
		profinetForm = new iomvc(provider, this);
		profinetForm.ShowDialog(this);
	}

	public void ProfinetFormClosed(ContinueModeEnum continueMode, IProfinetInfoProvider provider)
	{
		try
		{
			if (provider != null)
			{
				provider.Close(continueMode);
			}
		}
		catch (Exception ex)
		{
			qualeliaLogger.DebugFormat("Exception when closing Profinet validation form: {0}", ex);
		}
		profinetForm = null;
	}

	/// <summary>
	/// Uses the HPCi form type in X-Pact mode, with its own field so it doesn't clash with an open
	/// HPCi form.
	/// </summary>
	public void ShowXPAdvValidateDialog(IHPCiRequestInfoProvider provider)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new HPCiDialogHandler(ShowXPAdvValidateDialog), provider);
			return;
		}
		xpactForm?.Close();
		xpactForm = new iomvx(provider, this, PcInterfaceType.XPact);
		xpactForm.ShowDialog(this);
	}

	public void XPAdvFatalErrorOccured(string message)
	{
		if (InvokeRequired)
		{
			Invoke(new ErrorHandler(XPAdvFatalErrorOccured), message);
		}
		else
		{
			xpactForm?.ioma(message);
		}
	}

	public void XPAdvFormClosed(ContinueModeEnum continueMode, IHPCiRequestInfoProvider provider)
	{
		try
		{
			if (provider != null)
			{
				provider.Close(continueMode);
			}
		}
		catch (Exception ex)
		{
			qualeliaLogger.DebugFormat("Exception when closing X-Pact request validation form: {0}", ex);
		}
		xpactForm = null;
	}

	/// <summary>
	/// Same pattern with the MMC interface type and its own form field.
	/// </summary>
	public void ShowMmcValidateDialog(IHPCiRequestInfoProvider provider)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new HPCiDialogHandler(ShowMmcValidateDialog), provider);
			return;
		}
		mmcForm?.Close();
		mmcForm = new iomvx(provider, this, PcInterfaceType.MMC);
		mmcForm.ShowDialog(this);
	}

	public void MmcFatalErrorOccured(string message)
	{
		if (InvokeRequired)
		{
			Invoke(new ErrorHandler(MmcFatalErrorOccured), message);
		}
		else
		{
			mmcForm?.ioma(message);
		}
	}

	public void MmcFormClosed(ContinueModeEnum continueMode, IHPCiRequestInfoProvider provider)
	{
		try
		{
			if (provider != null)
			{
				provider.Close(continueMode);
			}
		}
		catch (Exception ex)
		{
			qualeliaLogger.DebugFormat("Exception when closing MMC validation form: {0}", ex);
		}
		mmcForm = null;
	}

	public event EventHandler<HDConflictEventArgs> HDConflictRequest;

	/// <summary>
	/// Handlers fill ConflictList on the event args. With no subscriber the result is null.
	/// </summary>
	public object ResolveHDConflicts(object conflicts, int count)
	{
		if (this.HDConflictRequest != null)
		{
			HDConflictEventArgs hDConflictEventArgs = new HDConflictEventArgs(conflicts, count);
			this.HDConflictRequest(this, hDConflictEventArgs);
			return hDConflictEventArgs.ConflictList;
		}
		return null;
	}

	public QualeliaNetEConflictResult ResolveQualeliaNetEConflict(int id, QualeliaNetEConflictType conflictType, params object[] args)
	{
		lock (conflictLock)
		{
			return View.jallaNex.qualeliaNetEConflictHandler.HandleConflict(this, id, conflictType, args);
		}
	}

	public QualeliaNetEConflictResult[] ResolveAllQualeliaNetEConflicts(int id, QualeliaNetEConflictType[] conflictTypes, params object[][] args)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// These delegates carry the callbacks to the UI thread through Invoke and BeginInvoke.
	/// </summary>
	internal delegate ContinueModeEnum ProfibusDialogHandler(IProfibusInfoProvider provider);

	internal delegate void HPCiDialogHandler(IHPCiRequestInfoProvider provider);

	internal delegate void ErrorHandler(string message);

	internal delegate void SDCDialogHandler(bool value, ISDCRequestInfoProvider provider);

	internal delegate void SDCErrorHandler(string message);

	internal delegate void ProfinetDialogHandler(IProfinetInfoProvider provider);
}
