/*
 * Hosts an interface view with a configuration tab holding an In use check box and a memory tab
 * that shows region contents in a HexViewer. iomax picks the interface and trims the region list
 * to the sizes in its iocb array. ConfigureDiagnoseProvider reads the first page directly and then
 * registers one cyclic memory-read request, whose results reach iomac only while their id matches
 * activeRequestId. Scrolling and switching region re-register the request, and each region's first
 * address and cursor are saved so the region reopens where it was left.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class iomaqw : UserControl, iomid, iomih, iomii
{
  /// <summary>
  /// Holds the id returned by the last SetRequests call; -1 means no results are accepted.
  /// </summary>
  protected int activeRequestId = -1;
  private const int MemoryRegionCount = 3;
  private HexViewer hexView;
  private IContainer components;
  private ComboBox cbMemRegion;
  private Label lbMemRegion;
  private Crownwood.DotNetMagic.Controls.TabPage tabHex;
  private CheckBox ckInUse;
  private Crownwood.DotNetMagic.Controls.TabPage tabConfig;
  private Crownwood.DotNetMagic.Controls.TabControl mainTab;
  private Timer quickDiagnoseTimer;
  protected iocib currentInterface;
  protected iocia interfaceMode;
  private byte[] memoryBuffer = new byte[1024];
  /// <summary>
  /// Store the first visible address and cursor offset for each region, indexed by PhysId.Position.
  /// SetRegionCount only ever grows them.
  /// </summary>
  private int[] regionOffsets = new int[MemoryRegionCount];
  private int[] regionCursors = new int[MemoryRegionCount];
  private string[] regionNames = new string[]
  {
    " 0: FPGA registers",
    " 1: Link 0 DMA RX memory",
    " 2: Link 0 DMA TX memory"
  };
  /// <summary>
  /// Holds one memory-read request whose Id encodes the interface and region; writes and position
  /// saving reuse this Id.
  /// </summary>
  protected qualelia.DiagnoseRequest[] diagnoseRequests;

  public iomaqw()
  {
    this.InitializeComponent();
    if (this.components == null)
      this.components = (IContainer) new Container();
    this.interfaceMode = iocia.ioma;
    cytaRio.Shared.Gui.Controls.TabControlStyle.Style(this.mainTab);
    this.mainTab.SelectedTab = this.tabConfig;
    this.mainTab.ImageList = qualelia.IoConfiguration.SignalTreeImageList.List;
    this.tabConfig.ImageIndex = 13;
    this.tabHex.ImageIndex = 56;
    // Fills the combo box before selecting index 0; the selection handler returns early here
    // because hexView is not created yet.
    this.SetRegionCount(3);
    this.cbMemRegion.SelectedIndex = 0;
  }

  protected override void OnLoad(EventArgs e)
  {
    base.OnLoad(e);
    this.CreateHexView();
    // The viewer is built at load time, sized to fill the tab below the region combo box and
    // centred horizontally.
    this.hexView.Height = ((Control) this.tabHex).ClientSize.Height - this.cbMemRegion.Bottom - 6;
    this.hexView.Location = new System.Drawing.Point(((Control) this.tabHex).Width / 2 - this.hexView.Width / 2, this.cbMemRegion.Bottom + 5);
  }

  public void iomay()
  {
    this.SaveRegionPosition();
    this.hexView.CloseWriteForm();
    this.quickDiagnoseTimer.Enabled = false;
  }

  public void iomax(object item, object owner)
  {
    // When the owner is an iocarg, the owner is used instead of the item, and the code expects the
    // chosen object to be an iocarg.
    if (owner is iocarg)
      item = owner;
    iocib iocib = item as iocib;
    bool flag = (object) iocib == (object) this.currentInterface;
    this.currentInterface = iocib;
    this.ckInUse.Checked = ((iocarg) this.currentInterface).iogu;
    // Reselecting the same interface keeps the region list and saved positions and only restarts
    // the timer.
    if (flag)
    {
      this.quickDiagnoseTimer.Enabled = true;
      return;
    }
    // Trailing zero sizes are dropped from the region count: an iocb of {256, 4096, 0} leaves two
    // regions, and all zeros leave none.
    int lastRegion = this.currentInterface.iocb.Length - 1;
    while (lastRegion >= 0 && this.currentInterface.iocb[lastRegion] == 0)
      --lastRegion;
    this.SetRegionCount(lastRegion + 1);
    this.quickDiagnoseTimer.Interval = 50;
    this.quickDiagnoseTimer.Enabled = true;
  }

  public void ionl(qualelia.IDiagnoseProvider provider)
  {
    try
    {
      this.ConfigureDiagnoseProvider(provider);
    }
    catch (Exception ex)
    {
      qualelia.Logging.qualeliaLogger.DebugFormat("Error in ConfigureDiagnoseProvider: {0}", (object) ex.ToString());
    }
  }

  private void ConfigureDiagnoseProvider(qualelia.IDiagnoseProvider provider)
  {
    // The cast selects iocarg's PhysId iocb, not the region size array reached through iocib.
    // Setting Position to the selected region makes its int form the request id.
    qualelia.IoConfiguration.PhysId physId1 = ((iocarg) this.currentInterface).iocb;
    physId1.Position = this.cbMemRegion.SelectedIndex;
    int id = (int) physId1;
    if (!this.tabHex.Selected)
      return;
    // Clamps the saved start so a full page fits in the region. With size 4096, a 256-byte page
    // and a saved 4000, it reads from 3840; a region smaller than a page starts at 0.
    int num1 = Math.Max(0, Math.Min(this.regionOffsets[physId1.Position], this.currentInterface.iocb[physId1.Position] - this.hexView.PageByteCount));
    this.memoryBuffer = provider.ReadMemory(id, num1, this.hexView.PageByteCount);
    if (this.memoryBuffer != null)
      this.hexView.SetData(this.memoryBuffer, num1, this.currentInterface.iocb[physId1.Position]);
    else
      this.hexView.SetData(new byte[1024]);
    this.hexView.CursorOffset = this.regionCursors[physId1.Position];
    this.diagnoseRequests = new qualelia.DiagnoseRequest[1];
    this.diagnoseRequests[0] = new qualelia.DiagnoseRequest();
    this.diagnoseRequests[0].RequestType = qualelia.DiagnoseRequestType.MemoryReadRequest;
    this.diagnoseRequests[0].Id = id;
    this.diagnoseRequests[0].Offset = this.hexView.FirstVisibleAddress;
    this.diagnoseRequests[0].Size = this.hexView.VisibleByteCount;
    // The stored id lets iomac drop results from requests that were set before this one.
    this.activeRequestId = provider.SetRequests(this.diagnoseRequests, 250);
  }

  private void UpdateDiagnoseRequests()
  {
    qualelia.IDiagnoseProvider provider = iomjp.ape.iomhb(false);
    if (provider == null)
      return;
    try
    {
      this.ConfigureDiagnoseProvider(provider);
    }
    catch (Exception)
    {
    }
  }

  public void iomac(string source, int requestId, object[] results)
  {
    // Only the first result is used, and it must be a byte array; results for an older request are
    // ignored.
    if (requestId != this.activeRequestId || results == null || results.Length == 0)
      return;
    byte[] data = results[0] as byte[];
    if (data == null)
      return;
    if (this.tabHex.Selected)
      this.hexView.UpdateData(data, 0, data.Length, 0);
  }

  public void iombb()
  {
    this.ckInUse.Checked = !this.ckInUse.Checked;
  }

  private void CreateHexView()
  {
    this.hexView = new HexViewer();
    this.hexView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
    this.hexView.SetData(this.memoryBuffer);
    this.hexView.ViewChanged += new EventHandler(this.HexView_ViewChanged);
    this.hexView.WriteData += new iomae(this.HexView_WriteMemory);
    this.tabHex.Controls.Add((Control) this.hexView);
  }

  private void HexView_ViewChanged(object sender, EventArgs e)
  {
    if (!this.tabHex.Selected)
      return;
    qualelia.IDiagnoseProvider provider = iomjp.ape.iomhb(false);
    if (provider == null || this.diagnoseRequests == null || this.diagnoseRequests[0] == null)
      return;
    // Clearing the id first drops any result for the old window that arrives before the new
    // request is set. The new window is read once directly so the view fills without waiting.
    this.activeRequestId = -1;
    provider.ClearRequests();
    int id = this.diagnoseRequests[0].Id;
    this.memoryBuffer = provider.ReadMemory(id, this.hexView.FirstVisibleAddress, this.hexView.VisibleByteCount);
    if (this.memoryBuffer != null)
      this.hexView.ReplaceData(this.memoryBuffer, 0, this.memoryBuffer.Length, 0, this.hexView.FirstVisibleAddress);
    this.diagnoseRequests[0].Offset = this.hexView.FirstVisibleAddress;
    this.diagnoseRequests[0].Size = this.hexView.VisibleByteCount;
    this.activeRequestId = provider.SetRequests(this.diagnoseRequests, 250);
  }

  private void HexView_WriteMemory(int offset, byte[] data)
  {
    qualelia.IDiagnoseProvider provider = iomjp.ape.iomhb(false);
    if (provider == null || data == null || data.Length == 0)
      return;
    int id = this.diagnoseRequests[0].Id;
    provider.WriteMemory(id, offset, data);
  }

  private void SaveRegionPosition()
  {
    if (!this.tabHex.Selected || this.diagnoseRequests == null || this.diagnoseRequests.Length == 0)
      return;
    // The region is recovered from the request Id, and the bounds check keeps the index inside the
    // saved arrays.
    qualelia.IoConfiguration.PhysId physId = new qualelia.IoConfiguration.PhysId((uint) this.diagnoseRequests[0].Id);
    if (physId.Position < 0 || physId.Position >= this.regionOffsets.Length)
      return;
    this.regionOffsets[physId.Position] = this.hexView.FirstVisibleAddress;
    this.regionCursors[physId.Position] = this.hexView.CursorOffset;
  }

  private void cbMemRegion_SelectedIndexChanged(object sender, EventArgs e)
  {
    if (this.hexView == null || (object) this.currentInterface == null || !this.tabHex.Selected)
      return;
    // Saving must come before ConfigureDiagnoseProvider, because the request still names the
    // previous region until it is rebuilt.
    this.SaveRegionPosition();
    qualelia.IDiagnoseProvider provider = iomjp.ape.iomhb(false);
    if (provider == null)
      return;
    provider.ClearRequests();
    this.ConfigureDiagnoseProvider(provider);
  }

  private void SetRegionCount(int count)
  {
    // The position arrays only grow, so positions of regions hidden by a smaller count are kept
    // for later.
    if (this.regionOffsets.Length < count)
    {
      Array.Resize(ref this.regionOffsets, count);
      Array.Resize(ref this.regionCursors, count);
    }
    if (this.cbMemRegion.Items.Count > count)
    {
      // Moves the selection to the last kept item before removing items; with count 0 this sets -1
      // and clears the selection.
      if (this.cbMemRegion.SelectedIndex >= count)
        this.cbMemRegion.SelectedIndex = count - 1;
      while (this.cbMemRegion.Items.Count > count)
        this.cbMemRegion.Items.RemoveAt(this.cbMemRegion.Items.Count - 1);
    }
    else
    {
      if (this.cbMemRegion.Items.Count >= count)
        return;
      // For count 5, items 0 to 2 use regionNames and items 3 and 4 read "3:" and "4:".
      for (int index = this.cbMemRegion.Items.Count; index < count; ++index)
      {
        if (index < this.regionNames.Length)
          this.cbMemRegion.Items.Add((object) this.regionNames[index]);
        else
          this.cbMemRegion.Items.Add((object) (index.ToString() + ":"));
      }
      if (this.cbMemRegion.SelectedIndex >= 0)
        return;
      this.cbMemRegion.SelectedIndex = 0;
    }
  }

  private void mainTab_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl tabControl, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
  {
    if ((object) this.currentInterface == null)
      return;
    // Any tab switch runs the configuration again, but it reads and registers only when the memory
    // tab is the selected one.
    this.UpdateDiagnoseRequests();
  }

  private void ckInUse_CheckedChanged(object sender, EventArgs e)
  {
    // The equality check stops the handler when iomax sets the box from the model value.
    if (((iocarg) this.currentInterface).iogu == this.ckInUse.Checked)
      return;
    ((iocarg) this.currentInterface).iogu = this.ckInUse.Checked;
    // Pass 0 walks iocc and pass 1 walks ioce. Every signal whose ioca has a nonzero iojn gets
    // Enabled set to the new In use state before iomcj is called with the interface.
    for (int index = 0; index < 2; ++index)
    {
      foreach (iocarf iocarf in index == 0 ? ((iocarg) this.currentInterface).iocc : ((iocarg) this.currentInterface).ioce)
      {
        foreach (iocals iocals in iocarf.iocac)
        {
          if (iocals.ioca.iojn != 0 && iocals.ioca.Enabled != ((iocarg) this.currentInterface).iogu)
            iocals.ioca.Enabled = ((iocarg) this.currentInterface).iogu;
        }
      }
    }
    iomjp.ape.iomcj(this.currentInterface, false);
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && this.components != null)
      this.components.Dispose();
    base.Dispose(disposing);
  }

  private void InitializeComponent()
  {
    this.components = (IContainer) new Container();
    this.cbMemRegion = new ComboBox();
    this.lbMemRegion = new Label();
    this.tabHex = new Crownwood.DotNetMagic.Controls.TabPage();
    this.ckInUse = new CheckBox();
    this.tabConfig = new Crownwood.DotNetMagic.Controls.TabPage();
    this.mainTab = new Crownwood.DotNetMagic.Controls.TabControl();
    this.quickDiagnoseTimer = new Timer(this.components);
    this.tabHex.SuspendLayout();
    this.tabConfig.SuspendLayout();
    this.mainTab.SuspendLayout();
    this.SuspendLayout();
    this.cbMemRegion.DropDownStyle = ComboBoxStyle.DropDownList;
    this.cbMemRegion.FormattingEnabled = true;
    this.cbMemRegion.Location = new System.Drawing.Point(99, 11);
    this.cbMemRegion.Name = "cbMemRegion";
    this.cbMemRegion.Size = new System.Drawing.Size(162, 21);
    this.cbMemRegion.TabIndex = 24;
    this.cbMemRegion.SelectedIndexChanged += new EventHandler(this.cbMemRegion_SelectedIndexChanged);
    this.lbMemRegion.AutoSize = true;
    this.lbMemRegion.ImeMode = ImeMode.NoControl;
    this.lbMemRegion.Location = new System.Drawing.Point(3, 14);
    this.lbMemRegion.Name = "lbMemRegion";
    this.lbMemRegion.Size = new System.Drawing.Size(79, 13);
    this.lbMemRegion.TabIndex = 21;
    this.lbMemRegion.Text = "Memory region:";
    this.lbMemRegion.TextAlign = ContentAlignment.MiddleLeft;
    this.tabHex.Controls.Add((Control) this.cbMemRegion);
    this.tabHex.Controls.Add((Control) this.lbMemRegion);
    this.tabHex.InactiveBackColor = System.Drawing.Color.Empty;
    this.tabHex.InactiveTextBackColor = System.Drawing.Color.Empty;
    this.tabHex.InactiveTextColor = System.Drawing.Color.Empty;
    this.tabHex.Location = new System.Drawing.Point(1, 24);
    this.tabHex.Name = "tabHex";
    this.tabHex.SelectBackColor = System.Drawing.Color.Empty;
    this.tabHex.SelectTextBackColor = System.Drawing.Color.Empty;
    this.tabHex.SelectTextColor = System.Drawing.Color.Empty;
    this.tabHex.Size = new System.Drawing.Size(704, 515);
    this.tabHex.TabIndex = 5;
    this.tabHex.Title = "Memory view";
    this.tabHex.ToolTip = "Page";
    this.ckInUse.AutoSize = true;
    this.ckInUse.ImeMode = ImeMode.NoControl;
    this.ckInUse.Location = new System.Drawing.Point(6, 8);
    this.ckInUse.Name = "ckInUse";
    this.ckInUse.Size = new System.Drawing.Size(55, 17);
    this.ckInUse.TabIndex = 1;
    this.ckInUse.Text = "In use";
    this.ckInUse.CheckedChanged += new EventHandler(this.ckInUse_CheckedChanged);
    this.tabConfig.Controls.Add((Control) this.ckInUse);
    this.tabConfig.InactiveBackColor = System.Drawing.Color.Empty;
    this.tabConfig.InactiveTextBackColor = System.Drawing.Color.Empty;
    this.tabConfig.InactiveTextColor = System.Drawing.Color.Empty;
    this.tabConfig.Location = new System.Drawing.Point(1, 24);
    this.tabConfig.Name = "tabConfig";
    this.tabConfig.SelectBackColor = System.Drawing.Color.Empty;
    this.tabConfig.SelectTextBackColor = System.Drawing.Color.Empty;
    this.tabConfig.SelectTextColor = System.Drawing.Color.Empty;
    this.tabConfig.Size = new System.Drawing.Size(704, 515);
    this.tabConfig.TabIndex = 4;
    this.tabConfig.Title = "Configuration";
    this.tabConfig.ToolTip = "Page";
    this.mainTab.Dock = DockStyle.Fill;
    this.mainTab.Location = new System.Drawing.Point(0, 0);
    this.mainTab.MediaPlayerDockSides = false;
    this.mainTab.Name = "mainTab";
    this.mainTab.OfficeDockSides = false;
    this.mainTab.PositionTop = true;
    this.mainTab.SelectedIndex = 1;
    this.mainTab.ShowDropSelect = false;
    this.mainTab.Size = new System.Drawing.Size(706, 540);
    this.mainTab.TabIndex = 1;
    this.mainTab.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[2]
    {
      this.tabConfig,
      this.tabHex
    });
    this.mainTab.TextTips = true;
    this.mainTab.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.mainTab_SelectionChanged);
    this.quickDiagnoseTimer.Interval = 50;
    this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
    this.AutoScaleMode = AutoScaleMode.Font;
    this.Controls.Add((Control) this.mainTab);
    this.Name = "QualeliaNEInterfaceControl";
    this.Size = new System.Drawing.Size(706, 540);
    this.tabHex.ResumeLayout(false);
    this.tabHex.PerformLayout();
    this.tabConfig.ResumeLayout(false);
    this.tabConfig.PerformLayout();
    this.mainTab.ResumeLayout(false);
    this.ResumeLayout(false);
  }
}
