/*
 * Configuration panel for an S7 analyzer connection. iosk loads a module's config into the
 * controls, iosl writes them back, and iosm toggles read-only. The test, scan and address-book
 * buttons each queue a diagnose command on the thread pool and pass a callback built from this
 * control. The provider then calls Report, ObjectFound and Finished on worker threads, and each
 * marshals to the UI thread with Invoke. The flags below are shared between the UI and the
 * workers. A second click on a running button sets abortRequested, and the next Report turns that
 * into an exception on the worker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Utility;
using System.Threading;
using qualelia.Controls;
using qualelia;

internal partial class iomady : UserControl, iomaeh, IQualeliaCallback2
{
  private iomaq textModuleInfo;
  /// <summary>
  /// True while iosk fills the controls, so the connection-mode handler only adjusts layout and
  /// does not push the mode or raise ioma.
  /// </summary>
  private bool updating;
  private bool testRunning;
  private bool abortRequested;
  private bool scanRunning;
  /// <summary>
  /// Last known height of tab2, so tab2_SizeChanged can shift the other panels by the difference.
  /// </summary>
  private int tabHeight;
  private bool loadingAddressbook;
  /// <summary>
  /// Set when the address-book load starts, so the found name goes to the module that was current
  /// then, even if the user has switched modules since.
  /// </summary>
  private string foundAddressbook;
  private iocayn addressbookModule;

  public iomady()
  {
    InitializeComponent();

    Dock = DockStyle.Fill;

    // device id
    txDeviceId = iomadr.Retrofit(cbDummyCpu);

    // tab2's two buttons are used here as the test button (btDescription) and the scan button
    // (btConfig).
    tab2 = new iomaed(true);
    tab2.Anchor = pnlConfig.Anchor;
    tab2.Size = pnlConfig.Size;
    tab2.btDescription.Click += buttonTest_Click;
    tab2.btConfig.Click += buttonScan_Click;
    tab2.ControlChanged += tab2_SizeChanged;
    pnlConfig.Controls.Add(tab2);
    textModuleInfo = new iomaq();
    textModuleInfo.Dock = DockStyle.Fill;
    textModuleInfo.ReadOnly = true;
    textModuleInfo.BackColor = Color.White;
    textModuleInfo.LinkClicked += textModuleInfo_LinkClicked;
    textModuleInfo.ioma(-1, iomf.ioma("ClickToConnectToCPU"));
    textModuleInfo.ioma(5, iomf.ioma("CannotConnectToDevice"));
    pnlStatus.Controls.Add(textModuleInfo);

    // Conneciton
    cbConnType.Items.AddRange(new object[] {
      iomf.ioma("PGConnection"), iomf.ioma("OPConnection"), iomf.ioma("Other")});

    // Connection mode
    cbConnMode.Items.Clear();
    // The item order must match the S7ConnMode values, because SelectedIndex is cast to and from
    // S7ConnMode.
    cbConnMode.Items.AddRange(new object[]{ "TCP/IP", "PC/CP", "TCP/IP S7-1x00"});
    cbConnMode.SelectedIndexChanged += cbConnMode_SelectedIndexChanged;

    // memorize height when one line error string or more
    tabHeight = tab2.Height;
  }

  public void iosk(
    iocayn module,
    int configIndex)
  {
    updating = true;

    txDeviceId.AddressbookName = module.CPUName;

    if (currentModule != module)
      textModuleInfo.Clear();
    currentModule = module;
    currentConfig = currentModule.iogs(configIndex);
    // distinguish direct and via PG
    cbConnMode.SelectedIndex = (int)currentConfig.ConnMode;
    // Only S7Ana modules may change the connection mode.
    cbConnMode.Enabled = ((iocalv)module).iojn == ModuleType.S7Ana;
    txDeviceId.ProjectTypeFilter = currentConfig.ConnMode == S7ConnMode.Universal ?
      S7ProjectType.Universal : S7ProjectType.Automation;
    // connection type (PG/OP)
    cbConnType.SelectedIndex = currentConfig.ConnTyp;
    // timeout
    spTimeout.Value = currentConfig.Timeout/1000;

    tab2.SetValues(currentConfig);

    updating = false;
  }

  public void iosl()
  {
    // Read-only modules are never written back.
    if (((iocalv)currentModule).IsReadOnly)
      return;

    currentConfig.ConnTyp = cbConnType.SelectedIndex;
    currentConfig.Timeout = Convert.ToInt32(spTimeout.Value) * 1000;

    tab2.GetValues(currentConfig);

    // Device Id
    currentModule.CPUName = txDeviceId.AddressbookName;
  }

  public void iosm(bool readOnly)
  {
    txDeviceId.Enabled = !readOnly;
    cbConnMode.Enabled = !readOnly;
    cbConnType.Enabled = !readOnly;
    iomjm.ioma(spTimeout, readOnly, 1);
    tab2.SetReadOnly(readOnly);
    btLoadAdb.Enabled = !readOnly;
  }

  public void iosn(string addressbook)
  {
    txDeviceId.AddressbookName = addressbook;
  }

  public event EventHandler ioma;

  public void Finished()
  {
    if(IsDisposed)
      return;

    if (InvokeRequired)
    {
      Invoke(new MethodInvoker(Finished));
      return;
    }

    scanRunning = false;
    testRunning = false;
    abortRequested = false;
    if (loadingAddressbook)
    {
      loadingAddressbook = false;
      // When an address-book load ends, the found name is applied to the module captured at the
      // start, and to the text box only if that module is still shown.
      iomads.ioma.ionw(true);
      if (!string.IsNullOrEmpty(foundAddressbook))
      {
        addressbookModule.CPUName = foundAddressbook;
        if (addressbookModule == currentModule)
          txDeviceId.AddressbookName = foundAddressbook;
      }
    }
    tab2.btDescription.Enabled = true;
    tab2.btConfig.Enabled = true;
    tab2.btConfig.Text = iomf.ioma("StrScan");
    tab2.btDescription.Text = iomf.ioma("StrTest");
    btLoadAdb.Enabled = true;
    iomjp.ape.Cursor = Cursors.Default;
    textModuleInfo.Cursor = Cursors.Default;
  }

  public void Report(qualeliaMessageType mt, string text, bool append)
  {
    if(IsDisposed)
      return;

    // The check comes before marshalling, so the exception is thrown on the calling worker thread
    // and stops the running command.
    if (abortRequested)
    {
      abortRequested = false;
      throw new Exception("Aborted by user");
    }

    if (InvokeRequired)
    {
      Invoke(new ReportDelegate(Report), new object[] { mt, text, append });
      return;
    }

    textModuleInfo.ioma(mt, text, append);
  }

  public void ObjectFound(string name, object param)
  {
    if(IsDisposed)
      return;

    if (InvokeRequired)
    {
      Invoke(new Action<string, object>(ObjectFound), new object[] {name, param});
      return;
    }

    // The name is only cached here and applied in Finished.
    if (name == "Addressbook")
      // cache found ADB, but do not change it before the analysis is finished
      // possibly the scan will fail
      foundAddressbook = param as string;
  }

  private void buttonTest_Click(object sender, EventArgs e)
  {
    // While a test runs, its button acts as Abort and only sets the flag for Report.
    if (testRunning)
    {
      abortRequested = true;
      return;
    }

    // The current control values are written into the config first, so the worker uses what the
    // user sees.
    iosl();

    qualelia.IDiagnoseProvider provider =
      iomjp.ape.iomhb(true);
    if (provider == null)
      return;

    abortRequested = false;
    testRunning = true;
    // The test button stays enabled as the abort button, while scan and address-book loading are
    // disabled until Finished.
    tab2.btDescription.Enabled = true;
    tab2.btDescription.Text = iomf.ioma("StrAbort");
    tab2.btConfig.Enabled = false;
    btLoadAdb.Enabled = false;

    textModuleInfo.Text = "";
    ThreadPool.QueueUserWorkItem(RunTest, provider);

    iomjp.ape.Cursor = Cursors.WaitCursor;
    textModuleInfo.Cursor = Cursors.WaitCursor;
  }

  private void RunTest(object state)
  {
    var provider = state as qualelia.IDiagnoseProvider3;
    iomaej callback = new iomaej(this);
    try
    {
      var S7Ana = new S7AnaArgs(currentModule.DeviceNr, currentConfig, callback);
      provider.DoCommand(DiagCommandType.S7Test, S7Ana);
    }
    catch(Exception exc)
    {
      // The flag is cleared first so the Report that follows does not throw again, and Finished
      // then resets the buttons and cursors.
      abortRequested = false;
      Report(qualeliaMessageType.Error, exc.Message, false);
      Finished();
    }
  }
  private void buttonScan_Click(object sender, EventArgs e)
  {
    if (scanRunning)
    {
      abortRequested = true;
      return;
    }

    iosl();

    qualelia.IDiagnoseProvider provider =
      iomjp.ape.iomhb(true);
    if (provider == null)
      return;

    abortRequested = false;
    scanRunning = true;
    tab2.btDescription.Enabled = false;
    tab2.btConfig.Text = iomf.ioma("StrAbort");
    btLoadAdb.Enabled = false;

    textModuleInfo.Text = "";
    ThreadPool.QueueUserWorkItem(RunScan, provider);

    iomjp.ape.Cursor = Cursors.WaitCursor;
    textModuleInfo.Cursor = Cursors.WaitCursor;
  }

  private void RunScan(object state)
  {
    var provider = state as qualelia.IDiagnoseProvider3;
    iomaej callback = new iomaej(this);
    try
    {
      S7AnaArgs S7Ana;
      S7Ana = new S7AnaArgs(currentModule.DeviceNr, currentConfig, callback);

      provider.DoCommand(DiagCommandType.S7TestAll, S7Ana);
    }
    catch(Exception exc)
    {
      abortRequested = false;
      Report(qualeliaMessageType.Error, exc.Message, false);
      Finished();
    }
  }

  private void textModuleInfo_LinkClicked(object sender,
    LinkClickedEventArgs e)
  {
    // The link text is split as name#a;b;c: "A#1;2;3" passes "1", "2", "3" to ConnectToShortName
    // and shows "A" in the question.
    string[] S7Connection = e.LinkText.Split('#');
    if (S7Connection.Length < 2)
      return;

    string[] param = S7Connection[1].Split(';');
    if (param.Length < 3)
      return;

    tab2.ConnectToShortName(param[0], param[1], param[2]);
    // A test is offered only when the test button is usable and no test or scan is running.
    if (!tab2.btDescription.Enabled || testRunning || scanRunning)
      return;

    if (MessageBox.Show(iomjp.ape,
      iomf.ioma("StrS7TestConnection", S7Connection[0]), "", MessageBoxButtons.YesNo,
      MessageBoxIcon.Question) == DialogResult.Yes)
      buttonTest_Click(this, EventArgs.Empty);
  }

  protected override void OnLoad(EventArgs e)
  {
    base.OnLoad(e);
    // needs visible panels:
    tab2.InputLeft = cbConnMode.Left - pnlConfig.Left;
  }

  void tab2_SizeChanged(object sender, EventArgs e)
  {
    // For example, if tab2 grows from 100 to 130, the config panel grows by 30 and the CPU and
    // status panels move down 30, and the status panel shrinks by 30 so its bottom stays put.
    int shift = tab2.Height - tabHeight;
    pnlConfig.Height += shift;
    pnlCpu.Top += shift;
    pnlStatus.Top += shift;
    pnlStatus.Height -= shift;
    tabHeight = tab2.Height;
  }

  private void cbConnMode_SelectedIndexChanged(object sender, EventArgs e)
  {
    S7ConnMode mode = (S7ConnMode)cbConnMode.SelectedIndex;
    // In Universal mode the load button is shown and the device id box ends 6 pixels before it;
    // otherwise the box stretches to the button's right edge.
    if (mode == S7ConnMode.Universal)
    {
      btLoadAdb.Visible = true;
      txDeviceId.Width = btLoadAdb.Left - 6 - txDeviceId.Left;
    }
    else
    {
      btLoadAdb.Visible = false;
      txDeviceId.Width = btLoadAdb.Right- txDeviceId.Left;
    }

    if (updating)
      return;
    // Only a real change from the user pushes the mode into tab2, updates the project filter and
    // raises ioma.
    if (tab2.connMode != mode)
    {
      tab2.connMode = mode;
      txDeviceId.ProjectTypeFilter = mode == S7ConnMode.Universal ?
        S7ProjectType.Universal : S7ProjectType.Automation;
      if (ioma != null)
        ioma(this, EventArgs.Empty);
    }
  }

  private void btLoadAdb_Click(object sender, EventArgs e)
  {
    iosl();

    qualelia.IDiagnoseProvider provider =
      iomjp.ape.iomhb(true);
    if (provider == null)
      return;

    // No running flag is set here, so no abort is possible, and all three buttons stay disabled
    // until Finished.
    abortRequested = false;
    tab2.btDescription.Enabled = false;
    tab2.btConfig.Enabled = false;
    btLoadAdb.Enabled = false;

    textModuleInfo.Text = "";
    System.Threading.ThreadPool.QueueUserWorkItem(LoadAddressbook, provider);

    iomjp.ape.Cursor = Cursors.WaitCursor;
    textModuleInfo.Cursor = Cursors.WaitCursor;
  }

  private void LoadAddressbook(object state)
  {
    var provider = state as qualelia.IDiagnoseProvider3;
    iomaej callback = new iomaej(this);
    try
    {
      // read devices and addressbook only

      loadingAddressbook = true;
      foundAddressbook = null;
      addressbookModule = currentModule;
      var S7Ana = new S7AnaArgs(currentModule.DeviceNr, currentConfig, callback);

      provider.DoCommand(DiagCommandType.S7GetAddrBook, S7Ana);
    }
    catch(Exception exc)
    {
      abortRequested = false;
      Report(qualeliaMessageType.Error, exc.Message, false);
      Finished();
    }
  }

  /// <summary>
  /// Delegate Report uses to re-invoke itself on the UI thread.
  /// </summary>
  private delegate void ReportDelegate(qualeliaMessageType mt, string text, bool append);
}
