/*
 * A modal status dialog that polls a request-info provider once a second, shows each CPU's status
 * and signal errors in a tree, and finally reports a continue mode (Wait, Disable or Abort) to a
 * forwarder chosen by interface type. The constructor stores its inputs and loads the images,
 * OnLoad does the first refresh and starts the timer, and each tick either rearms the timer or
 * finishes. Finish and ioma set the shared closed flag before setting DialogResult, and OnClosing
 * cancels every close attempt until that flag is set.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;

using qualelia;
using qualelia.Logging;


class iomvx :System.Windows.Forms.Form
{
  private qualelia.IHPCiRequestInfoProvider infoProvider;
	private int countdown;

	private System.Windows.Forms.Panel pnlTimer;
	private System.Windows.Forms.Button btDisable;
  private System.Windows.Forms.Button btAbort;
  private System.Windows.Forms.Timer timer1;
  private System.Windows.Forms.ImageList imageList1;
  Countdown ticker;
  private Crownwood.DotNetMagic.Controls.TreeControl tree;
	private System.ComponentModel.IContainer components;

	private string abortText;
	private string disableText;
	private bool   closePending;
	private qualelia.ContinueModeEnum pendingMode;

  private iomdf forwarder; //forwarding interface
  private bool closed;

  private qualelia.IoConfiguration.PcInterfaceType sourceType;

  public iomvx(qualelia.IHPCiRequestInfoProvider lorderel, iomdf d, qualelia.IoConfiguration.PcInterfaceType source)
  {
    //
    // Required for Windows Form Designer support
    //
    this.InitializeComponent();
    this.forwarder = d;
    this.infoProvider = lorderel;
    // Int32.MaxValue marks the countdown as not yet set; the first UpdateInfo call replaces it
    // with the provider's timeout, or with 10 when the info is null.
    this.countdown = Int32.MaxValue;
    // The original button caption is saved before UpdateInfo rewrites btAbort.Text, so the
    // remaining seconds are added to the base text each time instead of piling up.
    this.abortText = btAbort.Text+"  ";
    this.disableText = btDisable.Text+" ";
    this.closePending = false;
    this.sourceType = source;
    this.closed = false;
    this.pendingMode = qualelia.ContinueModeEnum.Wait;

    //create the ticker panel
    ticker = new Countdown();
    pnlTimer.Controls.Add(ticker);
    //create the status image list
    System.Drawing.Bitmap images = iomf.dye("smileys.bmp");
    // The bitmap strip is split into images by the list's image size; UpdateTree uses indices 0 to
    // 5 from it.
    imageList1.Images.AddStrip(images);

    // Any other source type, such as cytaRio, keeps the icon and title from the resources.
    switch(source)
    {
      case IoConfiguration.PcInterfaceType.XPActAcquisition:
        this.Icon = iomf.dyf("X-Pact.ico");
        this.Text = this.Text.Replace("HPCi" , "X-Pact");
        break;
      case IoConfiguration.PcInterfaceType.MMC:
        this.Icon = iomf.dyf("mmc.ico");
        this.Text = this.Text.Replace("HPCi" , "MMC");
        break;
    }
	}

	// Clean up any resources being used.
	protected override void Dispose(bool disposing)
	{
		if(disposing)
		{
			if(components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	// Required method for Designer support - do not modify
	//the contents of this method with the code editor.
  private void InitializeComponent()
  {
    this.components = new System.ComponentModel.Container();
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomvx));
    this.pnlTimer = new System.Windows.Forms.Panel();
    this.btDisable = new System.Windows.Forms.Button();
    this.btAbort = new System.Windows.Forms.Button();
    this.imageList1 = new System.Windows.Forms.ImageList(this.components);
    this.timer1 = new System.Windows.Forms.Timer(this.components);
    this.tree = new Crownwood.DotNetMagic.Controls.TreeControl();
    this.SuspendLayout();
    // 
    // pnlTimer
    // 
    resources.ApplyResources(this.pnlTimer, "pnlTimer");
    this.pnlTimer.Name = "pnlTimer";
    // 
    // btDisable
    // 
    resources.ApplyResources(this.btDisable, "btDisable");
    this.btDisable.Name = "btDisable";
    this.btDisable.Click += new System.EventHandler(this.OnDisableClick);
    // 
    // btAbort
    // 
    resources.ApplyResources(this.btAbort, "btAbort");
    this.btAbort.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    this.btAbort.Name = "btAbort";
    this.btAbort.Click += new System.EventHandler(this.OnAbortClick);
    // 
    // imageList1
    // 
    this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
    resources.ApplyResources(this.imageList1, "imageList1");
    this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
    // 
    // timer1
    // 
    this.timer1.Interval = 1000;
    this.timer1.Tick += new System.EventHandler(this.OnTimerTick);
    // 
    // tree
    // 
    resources.ApplyResources(this.tree, "tree");
    this.tree.FocusNode = null;
    this.tree.HotBackColor = System.Drawing.Color.Empty;
    this.tree.HotForeColor = System.Drawing.Color.Empty;
    this.tree.ImageList = this.imageList1;
    this.tree.LabelEdit = false;
    this.tree.Name = "tree";
    this.tree.SelectedNode = null;
    this.tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Control;
    this.tree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.AnyNode;
    // 
    // HPCiValidationForm
    // 
    resources.ApplyResources(this, "$this");
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.Controls.Add(this.tree);
    this.Controls.Add(this.btDisable);
    this.Controls.Add(this.btAbort);
    this.Controls.Add(this.pnlTimer);
    this.MaximizeBox = false;
    this.MinimizeBox = false;
    this.Name = "HPCiValidationForm";
    this.ShowInTaskbar = false;
    this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
    this.ResumeLayout(false);
  }

  protected override void OnLoad(System.EventArgs e)
  {
    base.OnLoad (e); //without base.OnLoad(e) the dialog shows an empty tree even if data are correct
    UpdateInfo();
    ticker.ioma = countdown;

    //start timer
    timer1.Enabled = true;	
  }

  private CHPCiRequestInfo UpdateInfo()
  {
    CHPCiRequestInfo lorderel = infoProvider.GetInfo();

    // The sentinel check makes the timeout load only once. Later calls only refresh the tree and
    // the caption.
    if (countdown == Int32.MaxValue)
    {
      //first time
      countdown = (lorderel != null) ? lorderel.HPCiTimeout : 10;
    }

    if (lorderel != null)
    {
      UpdateTree(lorderel);
      // For example, with 7 seconds remaining the caption reads as the saved text, then " (7)".
      btAbort.Text = string.Format("{0} ({1})", this.abortText, lorderel.SecondsRemaining);
    }

    return lorderel;
  }

  /// <summary>
  /// Tree nodes are reused by index, and a property is written only when its value differs. Surplus
  /// nodes are removed from the end so that the indices still to be visited stay valid.
  /// </summary>
  private void UpdateTree(CHPCiRequestInfo lorderel)
  {
    for(int i = 0; i < lorderel.CpuInfos.Length; i++)
    {
      CHPCiCPURequestInfo srcCpu = lorderel.CpuInfos[i];
      string cpuStatus = srcCpu.FullName + " : ";
      int imgIndex = 0;
      switch ( srcCpu.RequestStatus)
      {
        case HPCiRequestStatusEnum.Unknown:		cpuStatus += iomf.ioma("HPCiStatus0"); imgIndex = 1; break;
        case HPCiRequestStatusEnum.Ok:			cpuStatus += iomf.ioma("HPCiStatus1"); imgIndex = 0; break;
        case HPCiRequestStatusEnum.Initializing:	cpuStatus += iomf.ioma("HPCiStatus2"); imgIndex = 2; break;
        case HPCiRequestStatusEnum.Waiting:		cpuStatus += iomf.ioma("HPCiStatus3"); imgIndex = 2; break;
        case HPCiRequestStatusEnum.ShuttingDown:	cpuStatus += iomf.ioma("HPCiStatus4"); imgIndex = 3; break;
        case HPCiRequestStatusEnum.WaitingForFinish:cpuStatus += iomf.ioma("HPCiStatus5"); imgIndex = 4; break;
        case HPCiRequestStatusEnum.Error:	
          // An Error status shows the CPU's own GlobalError text when it is non-empty, otherwise
          // the generic resource text.
          cpuStatus += (srcCpu.GlobalError.Length>0 ? srcCpu.GlobalError : iomf.ioma("HPCiStatus6")); imgIndex = 5; break;
        case HPCiRequestStatusEnum.GlobalError:		cpuStatus += iomf.ioma("HPCiStatus7"); imgIndex = 5; break;
        // An unlisted status leaves only the name and separator, with image 0.
        default: break;
      }
		
      ///////////////////////
      // generate the nodes
      Node cpuNode;
      if(i < tree.Nodes.Count)
      {
        cpuNode = tree.Nodes[i];
        if(cpuNode.Text != cpuStatus)
          cpuNode.Text = cpuStatus;
        if(cpuNode.ImageIndex != imgIndex)
          cpuNode.ImageIndex = imgIndex;
      }
      else
      {
        cpuNode = new Node(cpuStatus, imgIndex);
        tree.Nodes.Add(cpuNode);
      }

      if (srcCpu.SignalErrors != null  &&  srcCpu.SignalErrors.Length>0)
      {
        for(int j=0; j < srcCpu.SignalErrors.Length; j++)
        {
          if( j < cpuNode.Nodes.Count)
          {
            if(cpuNode.Nodes[j].Text != srcCpu.SignalErrors[j])
              cpuNode.Nodes[j].Text = srcCpu.SignalErrors[j];
          }
          else
          {
            Node err = new Node(srcCpu.SignalErrors[j], 0);
            cpuNode.Nodes.Add(err);
            // The CPU node is expanded whenever a new error child appears, so new errors are
            // visible.
            cpuNode.Expand();
          }
        }
        // Leftover children from an earlier, longer error list are trimmed from the end.
        for (int j = cpuNode.Nodes.Count-1; j >= srcCpu.SignalErrors.Length; j--)
        {
          cpuNode.Nodes.RemoveAt(j);  
        }
      }
      else
      { 
        cpuNode.Nodes.Clear();  
      }
    }
    //remove nodes
    for (int i = tree.Nodes.Count-1; i >= lorderel.CpuInfos.Length; i--)
    {
      tree.Nodes.RemoveAt(i);
    }
  }

  private void OnTimerTick(object sender, System.EventArgs e)
  {
    //bugfix lorderel2-706 Device not closed after fixing error with Error dialog open
    timer1.Enabled = false;
    // After Finish or ioma, a tick that is already queued does nothing and leaves the timer
    // stopped.
    if (closed)
      return;

    try
    {
      // This is the tick after all CPUs turned OK: it closes with the stored Wait mode.
      if (closePending)
      {
        Finish(pendingMode);
        return;
      }

      CHPCiRequestInfo lorderel = UpdateInfo();

      // A null info also skips the countdown logic and closes with Wait.
      if (lorderel == null) //an error occurred --> abort
      {
        qualeliaLogger.Log(Level.Exception, "HPCi info was null --> closing info dialog");
        Finish(qualelia.ContinueModeEnum.Wait);
        return;
      }

      // Timeout takes precedence over the countdown. All OK gives Wait, otherwise AutoDisable
      // gives Disable, otherwise the result is Abort.
      if (lorderel.SecondsRemaining <= 0)
      {
        //bugfix lorderel3-1215 Wrong dialog in Analyzer client when waiting for HPCi device
        if (lorderel.AllOk)
          Finish(qualelia.ContinueModeEnum.Wait);
        else if (lorderel.AutoDisable)
          Finish(qualelia.ContinueModeEnum.Disable);
        else
          Finish(qualelia.ContinueModeEnum.Abort);
        return;
      }

      // With a timeout of 10, the ticks count 9, 8, … 0. The tick that reaches 0 shows the Disable
      // button, and from -1 on the else branch keeps it visible.
      if (countdown >= 0)
      {
        countdown--;
   
        if (lorderel.AllOk)
        {
          // Int32.MinValue keeps later ticks off the counting branch. The next tick closes through
          // closePending after the longer 2000 ms interval, and both buttons are disabled
          // meanwhile.
          countdown = Int32.MinValue;
          closePending = true;
          pendingMode = qualelia.ContinueModeEnum.Wait;
          timer1.Interval = 2000;
          btDisable.Enabled = false;
          btAbort.Enabled = false;
        }
        else if (countdown <= 0 || lorderel.GlobalError)
        {   
          btDisable.Visible = true;
        }
      }
      else
      {
        btDisable.Visible = true;
        if (lorderel.AllOk)
        {
          countdown = Int32.MinValue;
          closePending = true;
          pendingMode = qualelia.ContinueModeEnum.Wait;
          timer1.Interval = 2000;
          btDisable.Enabled = false;
          btAbort.Enabled = false;
        }
      }

      ticker.ioma = countdown;
      // The timer is rearmed only on this non-finishing path. A finish or an exception leaves it
      // off.
      timer1.Enabled = true;
    }
    catch (Exception ex)
    {
      qualeliaLogger.DebugFormat("Error in HPCi info dialog : {0}", ex.Message);
      // Any failure while refreshing ends the dialog as an abort.
      OnAbortClick(this, EventArgs.Empty);
    }
  }

  private void Finish(qualelia.ContinueModeEnum mode)
  {
    // closed is set first so that the close triggered by DialogResult passes OnClosing.
    closed = true;
    timer1.Enabled = false;
    switch(sourceType)
    {
      case IoConfiguration.PcInterfaceType.cytaRio: forwarder.HPCiFormClosed(mode, infoProvider); break;
      case IoConfiguration.PcInterfaceType.XPActAcquisition: forwarder.XPAdvFormClosed(mode, infoProvider); break;
      case IoConfiguration.PcInterfaceType.MMC: forwarder.MmcFormClosed(mode, infoProvider); break;
    }
    this.DialogResult = DialogResult.OK;
  }

	private void OnDisableClick(object sender, System.EventArgs e)
	{
    Finish(qualelia.ContinueModeEnum.Disable);
	}

	private void OnAbortClick(object sender, System.EventArgs e)
	{
    //abort
    Finish(qualelia.ContinueModeEnum.Abort);
	}

  /// <summary>
  /// This works like Finish with Abort, but it passes null instead of the provider and ignores s.
  /// </summary>
  public void ioma(string s)
  {
    closed = true;
    timer1.Enabled = false;
    switch(sourceType)
    {
      case IoConfiguration.PcInterfaceType.cytaRio: forwarder.HPCiFormClosed(ContinueModeEnum.Abort , null); break;
      case IoConfiguration.PcInterfaceType.XPActAcquisition: forwarder.XPAdvFormClosed(ContinueModeEnum.Abort , null); break;
      case IoConfiguration.PcInterfaceType.MMC: forwarder.MmcFormClosed(ContinueModeEnum.Abort, null); break;
    }
    this.DialogResult = DialogResult.OK;
  }

  protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
  {
    // Any close request made before Finish or ioma is cancelled, so the dialog cannot close
    // without reporting a mode to the forwarder.
    e.Cancel = !this.closed;
    base.OnClosing(e);
  }
}
