/*
 * A WinForms user control that edits an OPC UA client connection configuration: endpoint URI,
 * timeout, security policy, message security and authentication mode. A panel swaps between
 * username/password and certificate sub-panels. ioma(iocalv) loads a config object into the
 * controls and ioma() writes the controls back, and each command button calls ioma() first.
 * Commands go to a diagnose provider through a CommandCallback. It marshals progress reports and
 * dialogs onto the UI thread and calls ioma(DiagCommandType) when done. The abortRequested and
 * createAdbRunning flags are shared between the Create ADB button, the report path and the
 * completion handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Remoting.Lifetime;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Utility;

internal class iomanh : UserControl {
  private iomaq statusText;
  private iocanq config;
  private OpcUaCertificatePanel certificateSettings;
  private iomang userSettings;
  /// <summary>
  /// Set by a second Create ADB click while a run is active. The next progress report turns it into
  /// a UserAbortException on the reporting thread.
  /// </summary>
  private bool abortRequested;
  /// <summary>
  /// True from the Create ADB click until ioma(DiagCommandType) resets it, and decides whether that
  /// button starts a run or requests an abort.
  /// </summary>
  private bool createAdbRunning;
  private IContainer components;
  private Panel pnlStatus;
  private GroupBox groupBox2;
  private Label label3;
  private NumericUpDown numTimeout;
  private Button btCreateAdb;
  private TextBox tbIPAddress;
  private Label label1;
  private Button btTest;
  private Button btDiscover;
  private ComboBox cbSecPolicy;
  private ComboBox cbMsgSecurity;
  private Label label4;
  private Label label2;
  private Label label5;
  private ComboBox cbAuthMode;
  private Panel pnlAuthExtraOptions;

  public iomanh() {
    this.InitializeComponent();
    certificateSettings = new OpcUaCertificatePanel {
      Dock = DockStyle.Fill
    };

    // Both sub-panels are created once and only moved in and out of pnlAuthExtraOptions, so their
    // entered values survive switching modes. At most one is parented at a time, which is why
    // Dispose releases both explicitly.
    userSettings = new iomang {
      Dock = DockStyle.Fill
    };

    // Populate combo-boxes with values
    cbMsgSecurity.Items.Add(OpcUAMsgSecurity.None);
    cbMsgSecurity.Items.Add(OpcUAMsgSecurity.Sign);
    cbMsgSecurity.Items.Add(OpcUAMsgSecurity.SignAndEncrypt);

    // The combo boxes hold boxed enum values, so later SelectedItem assignments and casts work
    // directly on the enum types.
    cbSecPolicy.Items.Add(OpcUASecurityPolicy.Default);
    cbSecPolicy.Items.Add(OpcUASecurityPolicy.Basic256);
    cbSecPolicy.Items.Add(OpcUASecurityPolicy.Basic128);
    cbSecPolicy.Items.Add(OpcUASecurityPolicy.Basic256Sha256);
    cbSecPolicy.Items.Add(OpcUASecurityPolicy.Aes128_Sha256_RsaOaep);
    cbSecPolicy.Items.Add(OpcUASecurityPolicy.Aes256_Sha256_RsaPss);

    cbAuthMode.Items.Add(OpcUAAuthenticationMode.Anonymous);
    cbAuthMode.Items.Add(OpcUAAuthenticationMode.User);
    cbAuthMode.Items.Add(OpcUAAuthenticationMode.Certificate);

    this.Dock = DockStyle.Fill;
    // statusText takes over the designer panel's dock, location and size. pnlStatus serves only as
    // a layout placeholder and is removed and disposed below.
    statusText = new iomaq {
      Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top),
      Dock = this.pnlStatus.Dock,
      ReadOnly = true,
      BackColor = Color.White,
      Location = this.pnlStatus.Location,
      Size = this.pnlStatus.Size
    };
    statusText.LinkClicked += new LinkClickedEventHandler(this.statusText_LinkClicked);
    this.Controls.Remove(this.pnlStatus);
    this.Controls.Add(statusText);
    statusText.BringToFront();
    this.pnlStatus.Dispose();
  }

  public Control PaneControl {
    get {
      return this;
    }
  }

  public void ioma(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int count) {
  }

  public void ioma(object[] args) {
  }

  /// <summary>
  /// A different config object clears the status log, while reloading the same object keeps its
  /// messages. A non-iocanq argument sets config to null and leaves the controls as they were, so a
  /// later ioma() writes nothing.
  /// </summary>
  public void ioma(iocalv data) {
    if(config != data) {
      statusText.Clear();
    }
    config = data as iocanq;
    if(config != null) {
      qualelia.Utility.NumericUpDownHelper.SetIntValue(numTimeout, config.ioca);

      this.tbIPAddress.Text = config.iocb.EndpointURI;

      // Assigning cbAuthMode.SelectedItem raises SelectedIndexChanged when the selection changes,
      // and that handler shows the matching sub-panel.
      this.cbSecPolicy.SelectedItem = config.iocb.SecurityPolicy;
      this.cbMsgSecurity.SelectedItem = config.iocb.SecurityMode;
      this.cbAuthMode.SelectedItem = config.iocc.AuthenticationMode;

      certificateSettings.ioma(config);

      // Credentials are loaded only in User mode, so in other modes userSettings keeps whatever it
      // held before.
      if(config.iocc.AuthenticationMode == OpcUAAuthenticationMode.User) {
        userSettings.ioma = config.iocc.Username;
        userSettings.iomb = config.iocc.Password;
      }
    }
  }

  public void ioma() {
    // Saving is skipped with no config or a read-only one, so the button handlers that call this
    // before a command send the last loaded values unchanged.
    if(config == null || ((iocalv)config).IsReadOnly) {
      return;
    }
    config.ioca = qualelia.Utility.NumericUpDownHelper.GetIntValue(numTimeout);

    config.iocb.EndpointURI = this.tbIPAddress.Text;
    config.iocb(config.iocb.EndpointURI);

    // A missing selection falls back to Default, None and Anonymous in turn, so the casts never
    // see null.
    config.iocb.SecurityPolicy = this.cbSecPolicy.SelectedItem == null ? OpcUASecurityPolicy.Default : (OpcUASecurityPolicy)this.cbSecPolicy.SelectedItem;
    config.iocb.SecurityMode = this.cbMsgSecurity.SelectedItem == null ? OpcUAMsgSecurity.None : (OpcUAMsgSecurity)this.cbMsgSecurity.SelectedItem;

    config.iocc.AuthenticationMode = this.cbAuthMode.SelectedItem == null ? OpcUAAuthenticationMode.Anonymous : (OpcUAAuthenticationMode)this.cbAuthMode.SelectedItem;
    // Username and password are written back only in User mode, and the stored values stay
    // untouched in the other modes.
    if(config.iocc.AuthenticationMode == OpcUAAuthenticationMode.User) {
      config.iocc.Username = userSettings.ioma;
      config.iocc.Password = userSettings.iomb;
    }
  }

  /// <summary>
  /// Read-only also disables all three command buttons, so no command can start from a locked
  /// configuration.
  /// </summary>
  public void ioma(bool readOnly) {
    iomjm.ioma(numTimeout, readOnly, 1);
    this.tbIPAddress.ReadOnly = readOnly;
    this.cbSecPolicy.Enabled = !readOnly;
    this.cbMsgSecurity.Enabled = !readOnly;
    this.cbAuthMode.Enabled = !readOnly;
    userSettings.ioma(readOnly);
    certificateSettings.ioma(readOnly);
    this.btCreateAdb.Enabled = !readOnly;
    this.btDiscover.Enabled = !readOnly;
    this.btTest.Enabled = !readOnly;
  }

  /// <summary>
  /// Runs as the completion step of every command, called by CommandCallback.Finished, possibly off
  /// the UI thread, and re-invokes itself there. It clears both flags, restores the button caption
  /// and cursors, and swallows any exception so Finished always returns normally.
  /// </summary>
  public void ioma(DiagCommandType commandType) {
    try {
      if(this.InvokeRequired) {
        this.Invoke(new Action<DiagCommandType>(this.ioma), commandType);
      } else {
        this.abortRequested = false;
        this.createAdbRunning = false;
        this.btCreateAdb.Text = iomf.ioma("CreateAdb");
        iomjp.ape.Cursor = Cursors.Default;
        statusText.Cursor = Cursors.Default;
        if(commandType == DiagCommandType.CreateAdbForOpcUAServer) {
          iomanq.ioma.iolw(true);
        }
      }
    } catch(Exception) {
    }
  }

  public void ioma(qualeliaMessageType type, string message, bool flag) {
    // The abort check runs before marshaling and on the caller's thread, so the exception unwinds
    // the provider's own reporting code. The flag is cleared first so one click aborts only once.
    if(this.abortRequested) {
      this.abortRequested = false;
      throw new UserAbortException("Aborted by user");
    }
    if(this.InvokeRequired) {
      this.Invoke(new Action<qualeliaMessageType, string, bool>(this.ioma), type, message, flag);
    } else {
      statusText.ioma(type, message, flag);
    }
  }

  public DialogResult ioma(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) {
    if(this.InvokeRequired) {
      // Invoke needs a delegate whose signature returns DialogResult, which is the reason
      // ShowMessageCallback exists.
      return (DialogResult)this.Invoke(new iomanh.ShowMessageCallback(this.ioma), text, caption, buttons, icon);
    } else {
      return MessageBox.Show(this, text, caption, buttons, icon);
    }
  }

  /// <summary>
  /// With no callback given, an own CommandCallback is made and the wait cursor shown. A
  /// caller-supplied callback leaves the cursors alone. Every path ends in callback.Finished,
  /// either here or later from the provider.
  /// </summary>
  public void ioma(DiagCommandType commandType, IQualeliaDialogCallback callback = null) {
    statusText.Clear();
    bool ownCallback = callback == null;
    if(callback == null) {
      callback = new iomanh.CommandCallback(this, commandType);
    }
    IDiagnoseProvider3 provider = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
    if(provider == null) {
      callback.Finished();
    } else {
      if(ownCallback) {
        iomjp.ape.Cursor = Cursors.WaitCursor;
        statusText.Cursor = Cursors.WaitCursor;
      }
      try {
        bool finishNow = false;
        if(commandType == DiagCommandType.TestConnectionToOpcUAServer) {
          COpcUAClientConnectionArgs connArgs = new COpcUAClientConnectionArgs(this.config, callback);
          // DoCommandEx returning false means the provider will not call Finished itself, so it is
          // called below. True leaves completion to the provider. A non-bool result makes the cast
          // throw, and the catch reports the error and finishes.
          finishNow = !(bool)provider.DoCommandEx(commandType, connArgs);
        } else if(commandType == DiagCommandType.CreateAdbForOpcUAServer) {
          //If shift is pressed while clicking on "Create ADB",
          //present a dialog with extra settings.
          if(ModifierKeys == Keys.Shift) {
            // The settings dialog edits config.iocd before the args are built from config. Cancel
            // finishes without running the command.
            using(OpcUaAdbSettingsDialog settingsDialog = new OpcUaAdbSettingsDialog()) {
              settingsDialog.ioma(this.config.iocd);
              if(settingsDialog.ShowDialog(this) == DialogResult.Cancel) {
                callback.Finished();
                return;
              }
            }
          }
          COpcUAClientCreateAdbArgs adbArgs = new COpcUAClientCreateAdbArgs(this.config, callback);
          finishNow = !(bool)provider.DoCommandEx(commandType, adbArgs);
        } else {
          // Any command other than test or create ADB finishes at once without reaching the
          // provider.
          callback.Finished();
          return;
        }
        if(finishNow) {
          callback.Finished();
        }
      } catch(Exception e) {
        callback.Report(qualeliaMessageType.Error, e.Message, false);
        callback.Finished();
      }
    }
  }

  private void btTest_Click(object sender, EventArgs e) {
    // Saving first makes the test use the text currently in the controls.
    this.ioma();
    this.ioma(DiagCommandType.TestConnectionToOpcUAServer, null);
  }

  private void statusText_LinkClicked(object sender, LinkClickedEventArgs e) {
    try {
      // Only the part after the first '#' is started: "Log#C:\x.txt" opens C:\x.txt. Text without
      // '#' does nothing, and any start failure is swallowed.
      string[] parts = e.LinkText.Split(new char[] {'#'});
      if(parts.Length > 1) {
        System.Diagnostics.Process.Start(parts[1]);
      }
    } catch(Exception) {
    }
  }

  private void btCreateAdb_Click(object sender, EventArgs e) {
    // The same button toggles between starting a run and requesting an abort.
    if(this.createAdbRunning) {
      this.abortRequested = true;
    } else {
      this.ioma();
      this.abortRequested = false;
      this.createAdbRunning = true;
      this.btCreateAdb.Text = iomf.ioma("StrAbort");
      this.ioma(DiagCommandType.CreateAdbForOpcUAServer, null);
    }
  }

  private void btDiscover_Click(object sender, EventArgs e) {
    using (jallaNex.OpcUAClientDiscoveryForm addressbook = new jallaNex.OpcUAClientDiscoveryForm())
    {
      // warm start: if URL isn't empty, put it into the text field
      if (!string.IsNullOrEmpty(this.tbIPAddress.Text))
      {
        Uri uri;
        if (Uri.TryCreate(this.tbIPAddress.Text, UriKind.Absolute, out uri))
        {
          addressbook.DiscoveryUrl = uri.Scheme + Uri.SchemeDelimiter + uri.Authority;
        }
      }

      DialogResult dlgRes = addressbook.ShowDialog();
      if (DialogResult.OK == dlgRes)
      {
        // User selected a node to connect to
        COpcUAEndpoint ep = addressbook.SelectedEndpoint;
        if (ep != null)
        {
          this.tbIPAddress.Text = ep.EndpointURI.ToString();

          this.cbSecPolicy.SelectedItem = ep.SecurityPolicy;
          this.cbMsgSecurity.SelectedItem = ep.SecurityMode;

          // Mode 0 marks that nothing has been chosen yet. Anonymous beats User, which beats
          // Certificate. [Certificate, User] ends as User, and [User, Anonymous] stops at
          // Anonymous.
          OpcUAAuthenticationMode mode = 0; 
          foreach (OpcUAAuthenticationMode item in ep.UserTokenTypes)
          {
            if(item == OpcUAAuthenticationMode.Certificate)
            {
              if(mode == 0)
              {
                mode = item;
              }
            }
            else if (item == OpcUAAuthenticationMode.User)
            {
              if (mode == 0 || mode == OpcUAAuthenticationMode.Certificate)
              {
                mode = item;
              }
            }
            else if (item == OpcUAAuthenticationMode.Anonymous)
            {
                mode = item;
                break;
            }
          }

          //make sure not to reset the UserTokenType, in case selection of endpoint is empty
          if (mode != 0)
          {
            this.cbAuthMode.SelectedItem = mode;
          }
                 
        }
      }
    }
  }

  /// <summary>
  /// Controls.Clear only unparents the sub-panel, so the same instances and their entered values
  /// are reused on the next switch.
  /// </summary>
  private void cbAuthMode_SelectedIndexChanged(object sender, EventArgs e)
  {
    if (this.cbAuthMode.SelectedItem == null)
    {
      this.pnlAuthExtraOptions.Visible = false;
    }
    else
    {
      if ((OpcUAAuthenticationMode)this.cbAuthMode.SelectedItem == OpcUAAuthenticationMode.Anonymous)
      {
        //hide auth settings
        this.pnlAuthExtraOptions.Visible = false;
      }
      else if ((OpcUAAuthenticationMode)this.cbAuthMode.SelectedItem == OpcUAAuthenticationMode.User)
      {
        //display auth panel with username & pw
        this.pnlAuthExtraOptions.Controls.Clear();
        this.pnlAuthExtraOptions.Visible = true;
        this.pnlAuthExtraOptions.Controls.Add(userSettings);
      }
      else if ((OpcUAAuthenticationMode)this.cbAuthMode.SelectedItem == OpcUAAuthenticationMode.Certificate)
      {
        //display auth panel certificate
        this.pnlAuthExtraOptions.Controls.Clear();
        this.pnlAuthExtraOptions.Visible = true;
        this.pnlAuthExtraOptions.Controls.Add(certificateSettings);
      }
    }
  }

  /// <summary>
  /// Both sub-panels are disposed here because the one not currently in pnlAuthExtraOptions would
  /// not be reached through the child controls.
  /// </summary>
  protected override void Dispose(bool disposing) {
    if(disposing) {
      if(this.components != null) {
        this.components.Dispose();
      }
      if(userSettings != null) {
        userSettings.Dispose();
        userSettings = null;
      }
      if(certificateSettings != null) {
        certificateSettings.Dispose();
        certificateSettings = null;
      }
    }
    base.Dispose(disposing);
  }

  private void InitializeComponent() {
    ComponentResourceManager resources = new ComponentResourceManager(typeof(iomanh));
    this.pnlStatus = new Panel();
    this.groupBox2 = new GroupBox();
    this.pnlAuthExtraOptions = new Panel();
    this.label5 = new Label();
    this.cbAuthMode = new ComboBox();
    this.cbSecPolicy = new ComboBox();
    this.cbMsgSecurity = new ComboBox();
    this.label4 = new Label();
    this.label2 = new Label();
    this.btDiscover = new Button();
    this.label3 = new Label();
    this.numTimeout = new NumericUpDown();
    this.btCreateAdb = new Button();
    this.tbIPAddress = new TextBox();
    this.label1 = new Label();
    this.btTest = new Button();
    this.groupBox2.SuspendLayout();
    this.numTimeout.BeginInit();
    this.SuspendLayout();
    resources.ApplyResources(this.pnlStatus, "pnlStatus");
    this.pnlStatus.Name = "pnlStatus";
    this.groupBox2.Controls.Add(this.pnlAuthExtraOptions);
    this.groupBox2.Controls.Add(this.label5);
    this.groupBox2.Controls.Add(this.cbAuthMode);
    this.groupBox2.Controls.Add(this.cbSecPolicy);
    this.groupBox2.Controls.Add(this.cbMsgSecurity);
    this.groupBox2.Controls.Add(this.label4);
    this.groupBox2.Controls.Add(this.label2);
    this.groupBox2.Controls.Add(this.btDiscover);
    this.groupBox2.Controls.Add(this.label3);
    this.groupBox2.Controls.Add(this.numTimeout);
    this.groupBox2.Controls.Add(this.btCreateAdb);
    this.groupBox2.Controls.Add(this.tbIPAddress);
    this.groupBox2.Controls.Add(this.label1);
    this.groupBox2.Controls.Add(this.btTest);
    resources.ApplyResources(this.groupBox2, "groupBox2");
    this.groupBox2.Name = "groupBox2";
    this.groupBox2.TabStop = false;
    resources.ApplyResources(this.pnlAuthExtraOptions, "pnlAuthExtraOptions");
    this.pnlAuthExtraOptions.Name = "pnlAuthExtraOptions";
    resources.ApplyResources(this.label5, "label5");
    this.label5.Name = "label5";
    this.cbAuthMode.DropDownStyle = ComboBoxStyle.DropDownList;
    this.cbAuthMode.FormattingEnabled = true;
    resources.ApplyResources(this.cbAuthMode, "cbAuthMode");
    this.cbAuthMode.Name = "cbAuthMode";
    this.cbAuthMode.SelectedIndexChanged += new EventHandler(this.cbAuthMode_SelectedIndexChanged);
    this.cbSecPolicy.DropDownStyle = ComboBoxStyle.DropDownList;
    this.cbSecPolicy.FormattingEnabled = true;
    resources.ApplyResources(this.cbSecPolicy, "cbSecPolicy");
    this.cbSecPolicy.Name = "cbSecPolicy";
    this.cbMsgSecurity.DropDownStyle = ComboBoxStyle.DropDownList;
    this.cbMsgSecurity.FormattingEnabled = true;
    resources.ApplyResources(this.cbMsgSecurity, "cbMsgSecurity");
    this.cbMsgSecurity.Name = "cbMsgSecurity";
    resources.ApplyResources(this.label4, "label4");
    this.label4.Name = "label4";
    resources.ApplyResources(this.label2, "label2");
    this.label2.Name = "label2";
    resources.ApplyResources(this.btDiscover, "btDiscover");
    this.btDiscover.Name = "btDiscover";
    this.btDiscover.UseVisualStyleBackColor = true;
    this.btDiscover.Click += new EventHandler(this.btDiscover_Click);
    resources.ApplyResources(this.label3, "label3");
    this.label3.Name = "label3";
    resources.ApplyResources(this.numTimeout, "numTimeout");
    this.numTimeout.Name = "numTimeout";
    resources.ApplyResources(this.btCreateAdb, "btCreateAdb");
    this.btCreateAdb.Name = "btCreateAdb";
    this.btCreateAdb.UseVisualStyleBackColor = true;
    this.btCreateAdb.Click += new EventHandler(this.btCreateAdb_Click);
    resources.ApplyResources(this.tbIPAddress, "tbIPAddress");
    this.tbIPAddress.Name = "tbIPAddress";
    resources.ApplyResources(this.label1, "label1");
    this.label1.Name = "label1";
    resources.ApplyResources(this.btTest, "btTest");
    this.btTest.Name = "btTest";
    this.btTest.UseVisualStyleBackColor = true;
    this.btTest.Click += new EventHandler(this.btTest_Click);
    resources.ApplyResources(this, "$this");
    this.AutoScaleMode = AutoScaleMode.Font;
    this.Controls.Add(this.pnlStatus);
    this.Controls.Add(this.groupBox2);
    this.Name = "OpcUAClientConnControl";
    this.groupBox2.ResumeLayout(false);
    this.groupBox2.PerformLayout();
    this.numTimeout.EndInit();
    this.ResumeLayout(false);
  }

  /// <summary>
  /// Derives from MarshalByRefObject so the provider can call it by reference, and acts as the
  /// sponsor of its own lease. It subscribes to the connection-lost event when constructed, and
  /// Finished unsubscribes it.
  /// </summary>
  private class CommandCallback : MarshalByRefObject, IQualeliaDialogCallback, IQualeliaCallback, ISponsor {
    private iomanh owner;

    private DiagCommandType commandType;

    public CommandCallback(iomanh control, DiagCommandType command) {
      this.owner = control;
      this.commandType = command;
      iomjp.ape.iomb += new EventHandler(this.OnConnectionLost);
    }

    /// <summary>
    /// The first lease gets 60 seconds, a 10-second renew-on-call and a 60-second sponsorship
    /// timeout, and registers this object as sponsor. Renewal returns 60 seconds each time it is
    /// asked.
    /// </summary>
    public override object InitializeLifetimeService() {
      ILease lease = (ILease)base.InitializeLifetimeService();
      if(lease.CurrentState == LeaseState.Initial) {
        lease.InitialLeaseTime = TimeSpan.FromSeconds(60.0);
        lease.SponsorshipTimeout = TimeSpan.FromSeconds(60.0);
        lease.RenewOnCallTime = TimeSpan.FromSeconds(10.0);
        lease.Register(this);
      }
      return lease;
    }

    public TimeSpan Renewal(ILease lease) {
      return lease.InitialLeaseTime;
    }

    private void OnConnectionLost(object sender, EventArgs e) {
      this.Report(qualeliaMessageType.Error, iomf.ioma("PDAServerConnectionLost"), false);
      this.Finished();
    }

    /// <summary>
    /// Only the first call notifies the owner and clears it. Later calls, such as a lost connection
    /// after completion, skip that step, and Report and ShowDialog then do nothing or return Yes.
    /// </summary>
    public void Finished() {
      if(this.owner != null) {
        this.owner.ioma(this.commandType);
        this.owner = null;
        iomjp.ape.iomb -= new EventHandler(this.OnConnectionLost);
      }
      // Once the lease has left its initial state this returns it without registering again, so
      // the sponsor can be removed.
      ILease lease = this.InitializeLifetimeService() as ILease;
      if(lease != null) {
        lease.Unregister(this);
      }
    }

    public void Report(qualeliaMessageType type, string message, bool flag) {
      if(this.owner != null) {
        this.owner.ioma(type, message, flag);
      }
    }

    public DialogResult ShowDialog(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) {
      if(this.owner != null) {
        return this.owner.ioma(text, caption, buttons, icon);
      }
      return DialogResult.Yes;
    }
  }

  private delegate DialogResult ShowMessageCallback(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);
}
