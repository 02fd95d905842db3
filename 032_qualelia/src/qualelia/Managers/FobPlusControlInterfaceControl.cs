/*
 * Shows one board module's settings, its diagnostics and its raw memory on three tabs. LoadManager
 * binds a CModuleFobPlusControl and starts the repaint timer. The configuration widgets write
 * straight back to that module and mark both the driver and the product configuration form as
 * modified. All diagnostic reads go through the form's diagnose provider: ReadLedStatus registers
 * a repeating request, and DiagReceived accepts only replies whose operation id equals _defaultRx.
 * Those replies become either hex editor bytes or LED and digit state, which the timer-driven
 * repaint draws over the board picture. The hex tab keeps a scroll and cursor position for each
 * region, saved before the region or tab changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Common;
using System.Windows.Forms;
using qualelia;
using qualelia.Driver;
using qualelia.IoConfiguration;
using System.Drawing;

namespace qualelia.Managers
{
  /// <summary>
  /// Summary description for FobPlusControlInterfaceControl.
  /// </summary>
  public partial class FobPlusControlInterfaceControl : UserControl, IProvideInterfaceManager, IActivateManager, IDiagnoseReceiver
  {
    /// <summary>
    /// The module on display. It is null until LoadManager runs, and most handlers dereference it
    /// without a check.
    /// </summary>
    protected CModuleFobPlusControl _module;
    /// <summary>
    /// Operation id returned by the last SetRequests call. DiagReceived drops any reply carrying
    /// another id, and the offset handler sets it to -1 while it re-registers, so late replies for
    /// an old window are ignored.
    /// </summary>
    protected int _defaultRx = -1;
    // Managers/FCODIS_PAC/FPGA/InterruptModes
    private string[] m_strInterruptModes;
    /// <summary>
    /// Holds a single request. Its Id is reused by the hex editor handlers and by SaveScrollValues
    /// to know which region is being shown.
    /// </summary>
    protected DiagnoseRequest[] _diagnoseRequests;
    protected ImageList _smallleds;
    protected ImageList _ledBits;
    protected Image _rgbled;

    /// <summary>
    /// Indexed as [LED kind][chain position], filled by DiagReceived: 0 from the high nibble of
    /// state[9], 1 from state[9], 2 from state[8], 3 from the high nibble of state[8].
    /// </summary>
    protected bool[][] _ledValues;
    /// <summary>
    /// Bits 0 to 6 come from state[0] and bit 7 from the top bit of state[11]. PaintStates draws
    /// one strip frame for each set bit.
    /// </summary>
    protected byte _digitValue;
    protected byte _colorValue;

    /// <summary>
    /// Pixel positions on the board picture. _inputBits gives the Y row for each chain position and
    /// _outputBits the X column for each LED kind. Only as many chain positions as _inputBits has
    /// entries are drawn, here one.
    /// </summary>
    protected int[] _inputBits = { 63 };
    protected int[] _outputBits = { 1, 9, 25, 17 };
    /// <summary>
    /// Top-left of the seven-segment digit. A negative _digitLeft skips drawing the digit.
    /// </summary>
    protected int _digitLeft = 12;
    protected int _digitTop = 30;

    private HexEditor m_hexEditor;
    /// <summary>
    /// Buffer handed to the hex editor. Every ReadMemory result replaces it, and that result may be
    /// null.
    /// </summary>
    private byte[] _chipRegs = new byte[1024];
    /// <summary>
    /// Saved hex editor offset and cursor for each region, indexed by PhysId.Position. Regions at
    /// position 3 or above are neither saved nor restored.
    /// </summary>
    private int[] _scrollChip = new int[3];
    private int[] _cursorChip = new int[3];
    /// <summary>
    /// Labels for the first three memory regions. AddRegionTabPage names any further region by its
    /// index only.
    /// </summary>
    private string[] _pcie3x16tab = {
      "0: PLX chip registers",
      "1: FPGA registers",
      "2: DMA RX memory",
    };

    public FobPlusControlInterfaceControl()
    {
      InitializeComponent();

      // The resource text is split at backslashes and only the first and third parts are kept, so
      // the text needs at least three parts. Combo index 0 then stands for PCIE and index 1 for
      // the other interface, as cbIntMode_SelectedIndexChanged expects.
      string sIntModes = LocalResources.GetText("InterruptModes");
      m_strInterruptModes = sIntModes.Split('\\');
      m_strInterruptModes = new string[2]{m_strInterruptModes[0],m_strInterruptModes[2]};

      this.cbIntMode.Items.AddRange(m_strInterruptModes);

      // The digit strip is cut into 14x17 frames with magenta as the transparent colour.
      // PaintStates draws frame 8 first, then one of frames 0 to 7 for each set bit.
      Image ledDigits = LocalResources.GetImage("7segment_Y.png");

      _smallleds = new ImageList();
      _smallleds.ColorDepth = ColorDepth.Depth24Bit;
      _smallleds.TransparentColor = Color.Magenta;
      _smallleds.ImageSize = new Size(14, 17);
      _smallleds.Images.AddStrip(ledDigits);

      Image smallleds = LocalResources.GetImage("smallleds.bmp");

      // The LED strip is cut into 8x8 frames. Frame 0 is drawn for an LED that is off, and frame
      // m+1 for LED kind m when it is on.
      _ledBits = new ImageList();
      //8x8
      _ledBits.ColorDepth = ColorDepth.Depth8Bit;
      _ledBits.ImageSize = new Size(8, 8);
      _ledBits.Images.AddStrip(smallleds);

      cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl1);

      tabControl1.SelectedTab = tabConfig;
      tabControl1.ImageList = SignalTreeImageList.List;
      tabConfig.ImageIndex = 13;
      tabDiag.ImageIndex = 57;
      tabHex.ImageIndex = 56;

      _rgbled = LocalResources.GetImage("rgbled.png");

      // only for production testing
      foreach (string arg in Environment.GetCommandLineArgs())
      {
        if (arg.ToLower() == "/production")
        {
          boardPicture.DoubleClick += new EventHandler(tabDiag_DoubleClick);
          break;
        }
      }
      // Starts with three regions and the second one selected. LoadManager later trims or extends
      // the list to the module's region count.
      this.AddRegionTabPage(3);
      this.cbMemRegion.SelectedIndex = 1;
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // The hex editor is built here rather than in the constructor. It is placed just below the
      // region combo, centred horizontally, and given the tab's remaining height.
      InitHexEditor();

      m_hexEditor.Height = tabHex.ClientSize.Height - this.cbMemRegion.Bottom - 6;
      m_hexEditor.Location = new Point(this.tabHex.Width / 2 - this.m_hexEditor.Width / 2, this.cbMemRegion.Bottom + 5);

    }

    private void InitHexEditor()
    {
      m_hexEditor = new HexEditor();
      m_hexEditor.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
      m_hexEditor.setBinaryFile(_chipRegs);
      m_hexEditor.OnOffsetChanged += new EventHandler(m_hexEditor_OffsetChanged);
      m_hexEditor.ValueChanged += new HexValueChangedHandler(m_hexEditor_ValueChanged);
      tabHex.Controls.Add(m_hexEditor);
    }

    /// <summary>
    /// Saves the hex position if that tab is open and stops repainting. The provider's registered
    /// requests are left running.
    /// </summary>
    public void CloseManager()
    {
      if (tabHex.Selected)
      {
        SaveScrollValues();
      }
      this.m_hexEditor.InvalidateForm();
      this.timer.Enabled = false;
    }

    public void LoadManager(object target, object driverList)
    {
      // When the driver list is itself a CFobPlusSet it replaces the target. The following `as`
      // cast then decides whether a module is bound.
      if (driverList is CFobPlusSet)
        target = driverList; // first call may be a CFobPlusSet driverList

      CModuleFobPlusControl mod = target as CModuleFobPlusControl;
      // Reloading the same module only restarts the timer. The LED arrays, region list and picture
      // keep their current state.
      bool bSameModule = (mod == _module);
      _module = mod;
      this.cbIntMode.SelectedItem = m_strInterruptModes[(_module.m_propInterface == InterfaceType.PCIE ? 0 : 1)];
      this.ckInuse.Checked = _module.m_bInUse;

      // The simulation box is shown when the module is already simulated or when Shift is held
      // during the load.
      this.ckSimulation.Visible = _module.m_bSimulation || ((Control.ModifierKeys & Keys.Shift) == Keys.Shift);
      this.ckSimulation.Checked = _module.m_bSimulation;
      if (bSameModule)
      {
        this.timer.Enabled = true;
        return;
      }
      // determine number of memory regions in use
      int nOut = _module.m_memSizes.Length-1;
      for (; nOut >= 0; nOut--)
      {
        if (_module.m_memSizes[nOut] != 0)
          break;
      }
      this.AddRegionTabPage(nOut+1);
      Image img = GetBoardImage();
      boardPicture.Image = img;  // to cause repaint of rest
      // Centres the picture in the space below the PCI group box, keeping a margin of at least 2
      // pixels. OnResize repeats this calculation.
      boardPicture.Top = gbPci.Bottom + Math.Max(2, (tabConfig.Height - gbPci.Bottom - boardPicture.Height) / 2);
      boardPicture.Left = Math.Max(2, (tabConfig.Width - boardPicture.Width) / 2);

      // One flag per chained module for each of the four LED kinds. DiagReceived indexes these up
      // to m_cModulesInChain, so they must be sized before any reply arrives.
      this._ledValues = new bool[4][];
      _ledValues[0] = new bool[_module.m_cModulesInChain];
      _ledValues[1] = new bool[_module.m_cModulesInChain];
      _ledValues[2] = new bool[_module.m_cModulesInChain];
      _ledValues[3] = new bool[_module.m_cModulesInChain];
      _digitValue = 0;
      _colorValue = 0;
      this.tbBusNr.Text = _module.BusNr.ToString();
      this.tbSlotNr.Text = _module.SlotNr.ToString();
      // The first tick comes after 50 ms, and timer_Tick then slows the timer to 200 ms.
      this.timer.Interval = 50;
      this.timer.Enabled = true;
    }

    private void cbIntMode_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Index 0 maps to PCIE and any other index to FMC. Only a real change writes the module and
      // marks it modified.
      InterfaceType it = (cbIntMode.SelectedIndex == 0 ? InterfaceType.PCIE : InterfaceType.FMC);
      if (_module.m_propInterface != it)
      {
        _module.m_propInterface = it;
        _module.Driver.SetModified(true);
        ProductConfigurationForm.form.FormModified(_module, false);
        // The selection is then set again from the enum's numeric value minus one, clamped to the
        // list. With two items, a value of 1 or less picks item 0 and 2 or more picks item 1.
        int k = Math.Max(0, Math.Min(m_strInterruptModes.Length - 1, (int)_module.m_propInterface - 1));
        cbIntMode.SelectedItem = m_strInterruptModes[k];
      }
    }

    private void ckInuse_CheckedChanged(object sender, EventArgs e)
    {
      if (_module.m_bInUse != ckInuse.Checked)
      {
        // Enables or disables every bit in all input and output groups to match the in-use state.
        // Bits whose DataType is 0 are skipped, and bits already in that state are not touched.
        _module.m_bInUse = ckInuse.Checked;
        CEnumeratorBits[] bits;
        for (int i = 0; i < 2; ++i)
        {
          bits = (i == 0 ? _module.m_inputBits : _module.m_outputBits);
          foreach (var group in bits)
          {
            foreach (var bit in group.m_bits)
            {
              if ((int)bit.m_bit.DataType != 0 && bit.m_bit.Enabled != _module.m_bInUse)
              {
                bit.m_bit.Enabled = _module.m_bInUse;
              }
            }
          }
        }
        _module.Driver.SetModified(true);

        int k = Math.Max(0, Math.Min(m_strInterruptModes.Length - 1, (int)_module.m_propInterface - 1));
        cbIntMode.SelectedItem = m_strInterruptModes[k];

        ProductConfigurationForm.form.FormModified(_module, false);
      }
    }

    private void ckSimulation_CheckedChanged(object sender, EventArgs e)
    {
      // Simulation affects only bit group 0, and inversely: a simulated module has those bits
      // disabled. Unlike the other handlers, this one does not call Driver.SetModified.
      _module.m_bSimulation = ckSimulation.Checked;
      foreach (var bit in _module.GetBitGroup(0).m_bits)
      {
        if (bit.m_bit.Enabled == _module.m_bSimulation)
        {
          bit.m_bit.Enabled = !_module.m_bSimulation;
        }
      }
      ProductConfigurationForm.form.FormModified(_module, false);
    }

    public void ReadDiagnosticData(IDiagnoseProvider diagProvider)
    {
      // Runs three provider commands in order (PCI info, board diagnostics, flash info) and then
      // starts status polling. Any exception stops the remaining steps and is only logged, so
      // fields from a previous read may stay on screen.
      try
      {
        // The module's physical id, cast to int, addresses the board in every provider command
        // below.
        int physIO = (int)_module.m_physIO;
        PciInfo pci = (diagProvider as IDiagnoseProvider3)?.DoCommandEx(DiagCommandType.GetPciInfo, physIO) as PciInfo;

        tbBusNr.Text = pci.BusNr.ToString();
        tbSlotNr.Text = pci.SlotNr.ToString();
        tbVendor.Text = pci.VendorName;
        tbIOAddr.Text = "0x" + pci.IO_Address.ToString("X8");
        tbIOLength.Text = "0x" + pci.IO_Length.ToString("X8");
        tbMemAddr.Text = "0x" + pci.Mem_Address.ToString("X8");
        tbMemLength.Text = "0x" + pci.Mem_Length.ToString("X8");
        tbDevId.Text = "0x" + pci.DeviceId.ToString("X4");
        tbVendor.Text = pci.VendorName;
        DiagnoseRequest dr = new DiagnoseRequest();
        dr.RequestType = DiagnoseRequestType.FobPlusControlBoardDiag;
        dr.Id = physIO;

        CFobPlusControlBoardDiag brdDiag = (diagProvider as IDiagnoseProvider3).DoCommandEx(DiagCommandType.DoDiagnoseRequest, dr) as CFobPlusControlBoardDiag;
        ConfigureDiagnosticData(brdDiag);

        //Diagnose data for CFobPlusControl board
        string[] userinfos = (diagProvider as IDiagnoseProvider3).DoCommandEx(DiagCommandType.FobDReadFlashInfo, physIO) as string[];
        // Flash info needs at least five strings. Items 0 and 1 are the user image lines, 2 and 3
        // the golden image lines, and 4 the board text; each second line is appended only when it
        // is non-empty. A missing or shorter array clears all three boxes.
        if ((userinfos != null) && (userinfos.Length >= 5))
        {
          tbUserInfo.Text = userinfos[0];
          if (!string.IsNullOrEmpty(userinfos[1]))
          {
            tbUserInfo.Text += "\r\n" + userinfos[1];
          }
          tbGoldenInfo.Text = userinfos[2];
          if (!string.IsNullOrEmpty(userinfos[3]))
          {
            tbGoldenInfo.Text += "\r\n" + userinfos[3];
          }
          if (brdDiag != null && brdDiag.HwKeyError)
          {
            tbBoardInfo.Text = "Hardware error! Contact Contoso support.\r\n" + userinfos[4];
            tbBoardInfo.ScrollBars = ScrollBars.Vertical;
            tbBoardInfo.ForeColor = Color.White;
            tbBoardInfo.BackColor = Color.Red;
          }
          else
          {
            // Colours are reset explicitly because the same box may still be red from an earlier
            // read.
            tbBoardInfo.Text = userinfos[4];
            tbBoardInfo.ScrollBars = ScrollBars.None;
            tbBoardInfo.ForeColor = SystemColors.ControlText;
            tbBoardInfo.BackColor = SystemColors.Control;
          }
        }
        else
        {
          tbUserInfo.Text = "";
          tbGoldenInfo.Text = "";
          tbBoardInfo.Text = "";
        }

        //Read led status
        ReadLedStatus(diagProvider);
      }
      catch (Exception e)
      {
        qualelia.Logging.qualeliaLogger.DebugFormat("Error in ConfigureDiagnoseProvider: {0}", e.ToString());
      }
    }

    private void ReadLedStatus(IDiagnoseProvider provider)
    {
      // The region index from the combo goes into Position, so the same physical id addresses a
      // chosen memory region. Both branches register their request with the argument 250.
      PhysId pid = _module.m_physIO;
      pid.Position = cbMemRegion.SelectedIndex;
      int physIO = (int)pid;
      if (tabHex.Selected)
      {
        if (pid.Position < _scrollChip.Length)
        {
          // Clamps the start so a full page fits inside the region. Example: saved offset 1000,
          // region size 1024, page size 256 gives start 768. A region smaller than one page starts
          // at 0.
          int start = Math.Max(0, Math.Min(_scrollChip[pid.Position], _module.m_memSizes[pid.Position] - m_hexEditor.PageSize));
          _chipRegs = provider.ReadMemory(physIO, start, m_hexEditor.PageSize);
          if (_chipRegs != null)
          {
            m_hexEditor.UpdateEditorData(_chipRegs, start, _module.m_memSizes[pid.Position]);
          }
          else
          {
            m_hexEditor.setBinaryFile(_chipRegs);
          }
          // Restores the cursor saved for this region by SaveScrollValues.
          m_hexEditor.m_nStrEdit = _cursorChip[pid.Position];
        }
        _diagnoseRequests = new DiagnoseRequest[1];
        _diagnoseRequests[0] = new DiagnoseRequest();
        _diagnoseRequests[0].RequestType = DiagnoseRequestType.Memory;
        _diagnoseRequests[0].Id = physIO;
        // Offset and size are read from the editor after the update, so the repeating request
        // follows the window just loaded.
        _diagnoseRequests[0].Offset = m_hexEditor.m_nOffset;
        _diagnoseRequests[0].Size = m_hexEditor.DISPLAY_CHARS;
        _defaultRx = provider.SetRequests(_diagnoseRequests, 250);
      }
      else
      {
        // DEMAND_STATUS = 0x24 get states of rx and tx
        _diagnoseRequests = new DiagnoseRequest[1];
        _diagnoseRequests[0] = new DiagnoseRequest();
        _diagnoseRequests[0].RequestType = DiagnoseRequestType.Read;
        _diagnoseRequests[0].Id = physIO;
        _diagnoseRequests[0].Offset = 0x24;
        _diagnoseRequests[0].Size = 12;
        // This direct read fills the LEDs without waiting for the first polled reply. Passing the
        // current _defaultRx guarantees that DiagReceived accepts it.
        object res100 = (provider as IDiagnoseProvider3).DoCommandEx(DiagCommandType.DoDiagnoseRequest, _diagnoseRequests[0]);
        DiagReceived("", _defaultRx, new object[]{res100});
        _defaultRx = provider.SetRequests(_diagnoseRequests, 250);
      }
    }

    /// <summary>
    /// Does nothing when no provider is available, and swallows any exception from the read.
    /// </summary>
    private void ReadLedStatus()
    {
      IDiagnoseProvider provider = ProductConfigurationForm.form.GetDiagnoseProvider(false);
      if (provider != null)
      {
        try
        {
          ReadLedStatus(provider);
        }
        catch (Exception) { }
      }
    }

    public void DiagReceived(string name, int operId, object[] arg)
    {
      if (operId != _defaultRx)
        return;

      if (arg == null || arg.Length == 0)
        return;
      // On the hex tab every accepted reply is appended to the editor as raw bytes. The LED state
      // is left untouched there.
      if (tabHex.Selected)
      {
        byte[] block = arg[0] as byte[];       // hexedit
        if (block != null)
        {
          m_hexEditor.AppendData(block, 0, block.Length, 0);
        }
        return;
      }
      byte[] state = arg[0] as byte[];     // ledStatus
      if (state == null)
        return;
      // Example: state[0] = 0x3F and state[11] = 0x80 give _digitValue = 0xBF.
      _digitValue = (byte)(state[0] & 0x7f);
      if ((state[11] & 0x80) != 0)
        _digitValue |= 0x80;
      // Each LED takes bit c of its byte for chain position c. Example with two modules and
      // state[9] = 0x21: lrx has bit 0 set, so [1][0] is true and [1][1] false; ltx = 0x2, so
      // [0][0] is false and [0][1] true.
      int irx = state[8];
      int itx = (state[8] >> 4);
      int lrx = state[9];
      int ltx = (state[9] >> 4);

      for (int c = 0; c < _module.m_cModulesInChain; ++c)
      {
        int bit = 1 << c;
        _ledValues[0][c] = (ltx & bit) != 0;
        _ledValues[1][c] = (lrx & bit) != 0;
        _ledValues[2][c] = (irx & bit) != 0;
        _ledValues[3][c] = (itx & bit) != 0;
      }
    }

    private void ConfigureDiagnosticData(CFobPlusControlBoardDiag brdDiag)
    {
      // With no board diagnostics, the version and clock fields show "?". tbBridgeInfo is written
      // only when BridgeInfo is non-null, so otherwise it keeps its previous text.
      if (brdDiag == null)
      {
        qualelia.Utility.TBHelper.Update(tbBoardVer, "?");
        qualelia.Utility.TBHelper.Update(this.tbFpgaVer, "?");
        qualelia.Utility.TBHelper.UpdateBackColor(this.tbFpgaVer, SystemColors.Control);
        qualelia.Utility.TBHelper.Update(this.tbMasterClk, "?");
        return;
      }
      qualelia.Utility.TBHelper.Update(tbBoardVer, brdDiag.BoardVersion);
      qualelia.Utility.TBHelper.Update(this.tbFpgaVer, brdDiag.FPGAVersion);
      // A golden image marks the FPGA version box red.
      qualelia.Utility.TBHelper.UpdateBackColor(this.tbFpgaVer, brdDiag.IsGold ? Color.Red : SystemColors.Control);
      qualelia.Utility.TBHelper.Update(this.tbMasterClk, (brdDiag.BoardClk / 10).ToString() + " μs");
      if (brdDiag.BridgeInfo != null)
      {
        qualelia.Utility.TBHelper.Update(this.tbBridgeInfo, brdDiag.BridgeInfo);
      }
    }

    private void tabControl1_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage newPage, Crownwood.DotNetMagic.Controls.TabPage oldPage)
    {
      // On entering the hex tab, the editor's current offset and cursor are recorded under the
      // region of the request still active. ReadLedStatus then re-registers the request that fits
      // the new tab.
      if (newPage == tabHex)
      {
        SaveScrollValues();
      }
      if (_module != null)
      {
        this.ReadLedStatus();
      }
    }

    private void AddRegionTabPage(int compar)
    {
      // Trims or extends the combo to exactly compar entries. Example: three items, compar 2 and
      // item 2 selected give selection 1, and item 2 is removed. Growing from an unselected list
      // selects item 0.
      if (this.cbMemRegion.Items.Count > compar)
      {
        if (this.cbMemRegion.SelectedIndex >= compar)
        {
          this.cbMemRegion.SelectedIndex = compar - 1;
        }
        while (this.cbMemRegion.Items.Count > compar)
        {
          this.cbMemRegion.Items.RemoveAt(this.cbMemRegion.Items.Count - 1);
        }
      }
      else if (this.cbMemRegion.Items.Count < compar)
      {
        for (int ii = this.cbMemRegion.Items.Count; ii < compar; ii++)
        {
          if (ii < this._pcie3x16tab.Length)
          {
            this.cbMemRegion.Items.Add(this._pcie3x16tab[ii]);
          }
          else
          {
            this.cbMemRegion.Items.Add(ii.ToString() + ":");
          }
        }
        if (this.cbMemRegion.SelectedIndex < 0)
        {
          this.cbMemRegion.SelectedIndex = 0;
        }
      }
    }

    private void btReloadFpga_Click(object sender, EventArgs e)
    {
      // Reloads the FPGA and then refreshes every diagnostic field.
      ProductConfigurationForm.form.LoadFpga((int)_module.m_physIO);
      ReadDiagnosticData(ProductConfigurationForm.form.GetDiagnoseProvider(false));
    }

    private void btWriteFW_Click(object sender, EventArgs e)
    {
      // The board revision comes from the FPGA type reported by the board. It is "0" when there is
      // no provider or no diagnostic result.
      CFobPlusControlBoardDiag diag = null;

      IDiagnoseProvider3 provider = ProductConfigurationForm.form.GetDiagnoseProvider(false) as IDiagnoseProvider3;
      if (provider != null)
      {
        DiagnoseRequest dr = new DiagnoseRequest();
        dr.RequestType = DiagnoseRequestType.FobPlusControlBoardDiag;
        dr.Id = (int)_module.m_physIO;

        diag = provider.DoCommandEx(DiagCommandType.DoDiagnoseRequest, dr) as CFobPlusControlBoardDiag;
      }
      string boardRev = (diag != null ? diag.FPGAType.ToString() : "0");
      FlashForm form = new FlashForm(_module, "0x167F", "0xF6BE", boardRev);

      // The dialog is modal. The diagnostics are re-read after it closes so the version fields
      // reflect the new flash.
      form.ShowDialog(this);
      form.Dispose();
      ReadDiagnosticData(provider);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    public void InvertCheckBoxActive()
    {
      // Setting Checked raises ckInuse_CheckedChanged, which applies the change to the module.
      ckInuse.Checked = !ckInuse.Checked;
    }

    #region Timer
    private void timer_Tick(object sender, EventArgs e)
    {
      // Repaints only. LED state arrives separately through DiagReceived.
      this.timer.Interval = 200;
      this.InvalidateBoard();
    }
    #endregion //Timer

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);
      // boardPicture is null until InitializeComponent has run, and resizing can also occur while
      // the control is being disposed.
      if (this.IsDisposed)
        return;
      if (boardPicture != null)
      {
        boardPicture.Top = gbPci.Bottom + Math.Max(2, (tabConfig.Height - gbPci.Bottom - boardPicture.Height) / 2);
        boardPicture.Left = Math.Max(2, (tabConfig.Width - boardPicture.Width) / 2);
      }
    }

    private void m_hexEditor_OffsetChanged(object sender, EventArgs e)
    {
      // Scrolling off the hex tab is ignored. On the hex tab, the editor needs a request from
      // ReadLedStatus to know which region it is showing.
      if (this.tabHex.Selected == false)
      {
        return;
      }
      IDiagnoseProvider provider = ProductConfigurationForm.form.GetDiagnoseProvider(false);
      if (provider != null && this._diagnoseRequests != null && this._diagnoseRequests[0] != null)
      {
        // Clears _defaultRx before dropping the old request, so a reply still in flight for the
        // old offset is rejected. The new window is then read directly and the request
        // re-registered at the new offset.
        _defaultRx = -1;
        provider.ClearRequests();

        int physIO = _diagnoseRequests[0].Id;
        this._chipRegs = provider.ReadMemory(physIO, this.m_hexEditor.m_nOffset, this.m_hexEditor.DISPLAY_CHARS);
        if (this._chipRegs != null)
        {
          m_hexEditor.UpdateEditorRange(this._chipRegs, 0, this._chipRegs.Length, 0, this.m_hexEditor.m_nOffset);
        }
        _diagnoseRequests[0].Offset = this.m_hexEditor.m_nOffset;
        _diagnoseRequests[0].Size = this.m_hexEditor.DISPLAY_CHARS;
        _defaultRx = provider.SetRequests(_diagnoseRequests, 250);
      }
    }

    private void m_hexEditor_ValueChanged(int addr, byte[] b)
    {
      IDiagnoseProvider provider = ProductConfigurationForm.form.GetDiagnoseProvider(false);
      if ((provider != null) && (b != null) && (b.Length != 0))
      {
        // Writes the edited bytes at the editor address into the region of the current request.
        int physIO = _diagnoseRequests[0].Id;
        provider.WriteMemory(physIO, addr, b);
      }
    }

    private void cbMemRegion_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Reacts only once the editor exists, a module is bound and the hex tab is open.
      if (this.m_hexEditor == null || _module == null || tabHex.Selected == false)
        return;
      // Saving comes first because the active request still carries the old region. Then the old
      // request is cleared and the new region is read.
      SaveScrollValues();
      IDiagnoseProvider provider = ProductConfigurationForm.form.GetDiagnoseProvider(false);
      if (provider != null)
      {
        provider.ClearRequests();
        ReadLedStatus(provider);
      }
    }

    private void SaveScrollValues()
    {
      // The region is taken from the active request's id rather than the combo, so the saved
      // position belongs to the region actually displayed.
      if (m_hexEditor != null && this._diagnoseRequests != null && this._diagnoseRequests.Length > 0)
      {
        PhysId pid = new PhysId((uint)_diagnoseRequests[0].Id);
        if (pid.Position < _scrollChip.Length)
        {
          _scrollChip[pid.Position] = this.m_hexEditor.m_nOffset;
          _cursorChip[pid.Position] = this.m_hexEditor.m_nStrEdit;
        }
      }
    }

    #region partial
    /// <summary>
    /// Virtual so that a derived control can show another board image. The protected position
    /// fields let it move the digit and LEDs to match.
    /// </summary>
    protected virtual Image GetBoardImage()
    {
      return LocalResources.GetImage("FOBTDCe.png");
    }

    protected void InvalidateBoard()
    {
      boardPicture.Invalidate();
    }
    #endregion //partial
    #region PaintStates
    private void boardPicture_Paint(object sender, PaintEventArgs e)
    {
      PaintStates(e.Graphics);
    }

    protected virtual void PaintStates(Graphics g)
    {
      // Example: _digitValue = 0x05 draws frame 8, then frames 0 and 2.
      if (_digitLeft >= 0)
      {
        _smallleds.Draw(g, _digitLeft, _digitTop, 8);

        byte flag = 1;
        for (int i = 0; i < 8; i++)
        {
          if ((_digitValue & flag) != 0)
            _smallleds.Draw(g, _digitLeft, _digitTop, i);
          flag <<= 1;
        }
      }
      // For chain position 0 this draws four LEDs at row 63, in columns 1, 9, 25 and 17 for kinds
      // 0 to 3.
      for (int n = 0; n < _module.m_cModulesInChain; n++)
      {
        if (n >= _inputBits.Length)
          break;
        for (int m = 0; m < _outputBits.Length; m++)
        {
          _ledBits.Draw(g, _outputBits[m], _inputBits[n], _ledValues[m][n] ? m + 1 : 0);
        }
      }
    }
    #endregion //Paint

    private void tabDiag_DoubleClick(object sender, EventArgs e)
    {
      // Holding Shift applies the same bytes to every module of the driver with the same interface
      // type. Otherwise only this module is written.
      bool shift = (Control.ModifierKeys & Keys.Shift) != Keys.None;
      IDiagnoseProvider provider = ProductConfigurationForm.form.GetDiagnoseProvider(false);
      if (provider == null)
        return;

      try
      {
        // Reads four bytes at offset 0x2c of region 1. Byte 3 becomes 0 if bit 6 was set and 255
        // otherwise, and the block is written back unchanged apart from that byte.
        PhysId pid = _module.m_physIO;
        pid.Position = 1; // device pos

        byte[] cmd = provider.ReadMemory((int)pid, 0x2c, 4);
        if (cmd == null)
          return;
        if ((cmd[3] & (64)) != 0)
          cmd[3] = 0;
        else
          cmd[3] = 255;

        foreach (CFobPlusSet m in _module.Driver.Modules)
        {
          pid = m.m_physIO;
          if (pid.InterfaceType == _module.m_physIO.InterfaceType)
          {
            if (shift || m == _module)
            {
              pid.Position = 1;
              provider.WriteMemory((int)pid, 0x2c, cmd);
            }
          }
        }
      }
      catch (Exception) { }
    }

    #region Component Designer generated code
    /// <summary>
    /// Positions, sizes and texts come from the resource file through ApplyResources. This method
    /// also wires every event handler the class relies on: the picture's Paint event, both
    /// checkboxes, both combos, the timer, tab selection and both buttons.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FobPlusControlInterfaceControl));
      this.boardPicture = new System.Windows.Forms.PictureBox();
      this.gbPci = new System.Windows.Forms.GroupBox();
      this.tbDevId = new System.Windows.Forms.TextBox();
      this.label9 = new System.Windows.Forms.Label();
      this.tbMemLength = new System.Windows.Forms.TextBox();
      this.label7 = new System.Windows.Forms.Label();
      this.tbIOLength = new System.Windows.Forms.TextBox();
      this.label8 = new System.Windows.Forms.Label();
      this.tbMemAddr = new System.Windows.Forms.TextBox();
      this.label6 = new System.Windows.Forms.Label();
      this.tbIOAddr = new System.Windows.Forms.TextBox();
      this.label5 = new System.Windows.Forms.Label();
      this.tbVendor = new System.Windows.Forms.TextBox();
      this.label4 = new System.Windows.Forms.Label();
      this.tbBusNr = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.tbSlotNr = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.ckSimulation = new System.Windows.Forms.CheckBox();
      this.cbIntMode = new System.Windows.Forms.ComboBox();
      this.label1 = new System.Windows.Forms.Label();
      this.ckInuse = new System.Windows.Forms.CheckBox();
      this.timer = new System.Windows.Forms.Timer(this.components);
      this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
      this.tabConfig = new Crownwood.DotNetMagic.Controls.TabPage();
      this.tabDiag = new Crownwood.DotNetMagic.Controls.TabPage();
      this.groupBox4 = new System.Windows.Forms.GroupBox();
      this.tbBridgeInfo = new System.Windows.Forms.TextBox();
      this.lbBridgeInfo = new System.Windows.Forms.Label();
      this.tbBoardInfo = new System.Windows.Forms.TextBox();
      this.tbBoardVer = new System.Windows.Forms.TextBox();
      this.label11 = new System.Windows.Forms.Label();
      this.tbMasterClk = new System.Windows.Forms.TextBox();
      this.label15 = new System.Windows.Forms.Label();
      this.label17 = new System.Windows.Forms.Label();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.btWriteFW = new System.Windows.Forms.Button();
      this.tbGoldenInfo = new System.Windows.Forms.TextBox();
      this.label14 = new System.Windows.Forms.Label();
      this.tbUserInfo = new System.Windows.Forms.TextBox();
      this.label13 = new System.Windows.Forms.Label();
      this.btReloadFpga = new System.Windows.Forms.Button();
      this.tbFpgaVer = new System.Windows.Forms.TextBox();
      this.label10 = new System.Windows.Forms.Label();
      this.tabHex = new Crownwood.DotNetMagic.Controls.TabPage();
      this.cbMemRegion = new System.Windows.Forms.ComboBox();
      this.lbMemRegion = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.boardPicture)).BeginInit();
      this.gbPci.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.tabControl1.SuspendLayout();
      this.tabConfig.SuspendLayout();
      this.tabDiag.SuspendLayout();
      this.groupBox4.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.tabHex.SuspendLayout();
      this.SuspendLayout();
      //
      // boardPicture
      //
      resources.ApplyResources(this.boardPicture, "boardPicture");
      this.boardPicture.Name = "boardPicture";
      this.boardPicture.TabStop = false;
      this.boardPicture.Paint += new System.Windows.Forms.PaintEventHandler(this.boardPicture_Paint);
      //
      // gbPci
      //
      this.gbPci.Controls.Add(this.tbDevId);
      this.gbPci.Controls.Add(this.label9);
      this.gbPci.Controls.Add(this.tbMemLength);
      this.gbPci.Controls.Add(this.label7);
      this.gbPci.Controls.Add(this.tbIOLength);
      this.gbPci.Controls.Add(this.label8);
      this.gbPci.Controls.Add(this.tbMemAddr);
      this.gbPci.Controls.Add(this.label6);
      this.gbPci.Controls.Add(this.tbIOAddr);
      this.gbPci.Controls.Add(this.label5);
      this.gbPci.Controls.Add(this.tbVendor);
      this.gbPci.Controls.Add(this.label4);
      this.gbPci.Controls.Add(this.tbBusNr);
      this.gbPci.Controls.Add(this.label3);
      this.gbPci.Controls.Add(this.tbSlotNr);
      this.gbPci.Controls.Add(this.label2);
      resources.ApplyResources(this.gbPci, "gbPci");
      this.gbPci.Name = "gbPci";
      this.gbPci.TabStop = false;
      //
      // tbDevId
      //
      resources.ApplyResources(this.tbDevId, "tbDevId");
      this.tbDevId.Name = "tbDevId";
      this.tbDevId.ReadOnly = true;
      //
      // label9
      //
      resources.ApplyResources(this.label9, "label9");
      this.label9.Name = "label9";
      //
      // tbMemLength
      //
      resources.ApplyResources(this.tbMemLength, "tbMemLength");
      this.tbMemLength.Name = "tbMemLength";
      this.tbMemLength.ReadOnly = true;
      //
      // label7
      //
      resources.ApplyResources(this.label7, "label7");
      this.label7.Name = "label7";
      //
      // tbIOLength
      //
      resources.ApplyResources(this.tbIOLength, "tbIOLength");
      this.tbIOLength.Name = "tbIOLength";
      this.tbIOLength.ReadOnly = true;
      //
      // label8
      //
      resources.ApplyResources(this.label8, "label8");
      this.label8.Name = "label8";
      //
      // tbMemAddr
      //
      resources.ApplyResources(this.tbMemAddr, "tbMemAddr");
      this.tbMemAddr.Name = "tbMemAddr";
      this.tbMemAddr.ReadOnly = true;
      //
      // label6
      //
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      //
      // tbIOAddr
      //
      resources.ApplyResources(this.tbIOAddr, "tbIOAddr");
      this.tbIOAddr.Name = "tbIOAddr";
      this.tbIOAddr.ReadOnly = true;
      //
      // label5
      //
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      //
      // tbVendor
      //
      resources.ApplyResources(this.tbVendor, "tbVendor");
      this.tbVendor.Name = "tbVendor";
      this.tbVendor.ReadOnly = true;
      //
      // label4
      //
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      //
      // tbBusNr
      //
      resources.ApplyResources(this.tbBusNr, "tbBusNr");
      this.tbBusNr.Name = "tbBusNr";
      this.tbBusNr.ReadOnly = true;
      //
      // label3
      //
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      //
      // tbSlotNr
      //
      resources.ApplyResources(this.tbSlotNr, "tbSlotNr");
      this.tbSlotNr.Name = "tbSlotNr";
      this.tbSlotNr.ReadOnly = true;
      //
      // label2
      //
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      //
      // groupBox1
      //
      this.groupBox1.Controls.Add(this.ckSimulation);
      this.groupBox1.Controls.Add(this.cbIntMode);
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Controls.Add(this.ckInuse);
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      //
      // ckSimulation
      //
      resources.ApplyResources(this.ckSimulation, "ckSimulation");
      this.ckSimulation.Name = "ckSimulation";
      this.ckSimulation.UseVisualStyleBackColor = true;
      this.ckSimulation.CheckedChanged += new System.EventHandler(this.ckSimulation_CheckedChanged);
      //
      // cbIntMode
      //
      this.cbIntMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      resources.ApplyResources(this.cbIntMode, "cbIntMode");
      this.cbIntMode.Name = "cbIntMode";
      this.cbIntMode.SelectedIndexChanged += new System.EventHandler(this.cbIntMode_SelectedIndexChanged);
      //
      // label1
      //
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      //
      // ckInuse
      //
      resources.ApplyResources(this.ckInuse, "ckInuse");
      this.ckInuse.Name = "ckInuse";
      this.ckInuse.CheckedChanged += new System.EventHandler(this.ckInuse_CheckedChanged);
      //
      // timer
      //
      this.timer.Interval = 50;
      this.timer.Tick += new System.EventHandler(this.timer_Tick);
      //
      // tabControl1
      //
      resources.ApplyResources(this.tabControl1, "tabControl1");
      this.tabControl1.MediaPlayerDockSides = false;
      this.tabControl1.Name = "tabControl1";
      this.tabControl1.OfficeDockSides = false;
      this.tabControl1.PositionTop = true;
      this.tabControl1.SelectedIndex = 0;
      this.tabControl1.ShowDropSelect = false;
      this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
        this.tabConfig,
        this.tabDiag,
        this.tabHex});
      this.tabControl1.TextTips = true;
      this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl1_SelectionChanged);
      //
      // tabConfig
      //
      this.tabConfig.Controls.Add(this.groupBox1);
      this.tabConfig.Controls.Add(this.boardPicture);
      this.tabConfig.Controls.Add(this.gbPci);
      this.tabConfig.InactiveBackColor = System.Drawing.Color.Empty;
      this.tabConfig.InactiveTextBackColor = System.Drawing.Color.Empty;
      this.tabConfig.InactiveTextColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.tabConfig, "tabConfig");
      this.tabConfig.Name = "tabConfig";
      this.tabConfig.SelectBackColor = System.Drawing.Color.Empty;
      this.tabConfig.SelectTextBackColor = System.Drawing.Color.Empty;
      this.tabConfig.SelectTextColor = System.Drawing.Color.Empty;
      //
      // tabDiag
      //
      this.tabDiag.Controls.Add(this.groupBox4);
      this.tabDiag.Controls.Add(this.groupBox2);
      this.tabDiag.InactiveBackColor = System.Drawing.Color.Empty;
      this.tabDiag.InactiveTextBackColor = System.Drawing.Color.Empty;
      this.tabDiag.InactiveTextColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.tabDiag, "tabDiag");
      this.tabDiag.Name = "tabDiag";
      this.tabDiag.SelectBackColor = System.Drawing.Color.Empty;
      this.tabDiag.Selected = false;
      this.tabDiag.SelectTextBackColor = System.Drawing.Color.Empty;
      this.tabDiag.SelectTextColor = System.Drawing.Color.Empty;
      //
      // groupBox4
      //
      this.groupBox4.Controls.Add(this.tbBridgeInfo);
      this.groupBox4.Controls.Add(this.lbBridgeInfo);
      this.groupBox4.Controls.Add(this.tbBoardInfo);
      this.groupBox4.Controls.Add(this.tbBoardVer);
      this.groupBox4.Controls.Add(this.label11);
      this.groupBox4.Controls.Add(this.tbMasterClk);
      this.groupBox4.Controls.Add(this.label15);
      this.groupBox4.Controls.Add(this.label17);
      resources.ApplyResources(this.groupBox4, "groupBox4");
      this.groupBox4.Name = "groupBox4";
      this.groupBox4.TabStop = false;
      //
      // tbBridgeInfo
      //
      this.tbBridgeInfo.AcceptsReturn = true;
      resources.ApplyResources(this.tbBridgeInfo, "tbBridgeInfo");
      this.tbBridgeInfo.Name = "tbBridgeInfo";
      this.tbBridgeInfo.ReadOnly = true;
      //
      // lbBridgeInfo
      //
      resources.ApplyResources(this.lbBridgeInfo, "lbBridgeInfo");
      this.lbBridgeInfo.Name = "lbBridgeInfo";
      //
      // tbBoardInfo
      //
      this.tbBoardInfo.AcceptsReturn = true;
      resources.ApplyResources(this.tbBoardInfo, "tbBoardInfo");
      this.tbBoardInfo.Name = "tbBoardInfo";
      this.tbBoardInfo.ReadOnly = true;
      //
      // tbBoardVer
      //
      resources.ApplyResources(this.tbBoardVer, "tbBoardVer");
      this.tbBoardVer.Name = "tbBoardVer";
      this.tbBoardVer.ReadOnly = true;
      //
      // label11
      //
      resources.ApplyResources(this.label11, "label11");
      this.label11.Name = "label11";
      //
      // tbMasterClk
      //
      resources.ApplyResources(this.tbMasterClk, "tbMasterClk");
      this.tbMasterClk.Name = "tbMasterClk";
      this.tbMasterClk.ReadOnly = true;
      //
      // label15
      //
      resources.ApplyResources(this.label15, "label15");
      this.label15.Name = "label15";
      //
      // label17
      //
      resources.ApplyResources(this.label17, "label17");
      this.label17.Name = "label17";
      //
      // groupBox2
      //
      this.groupBox2.Controls.Add(this.btWriteFW);
      this.groupBox2.Controls.Add(this.tbGoldenInfo);
      this.groupBox2.Controls.Add(this.label14);
      this.groupBox2.Controls.Add(this.tbUserInfo);
      this.groupBox2.Controls.Add(this.label13);
      this.groupBox2.Controls.Add(this.btReloadFpga);
      this.groupBox2.Controls.Add(this.tbFpgaVer);
      this.groupBox2.Controls.Add(this.label10);
      resources.ApplyResources(this.groupBox2, "groupBox2");
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.TabStop = false;
      //
      // btWriteFW
      //
      resources.ApplyResources(this.btWriteFW, "btWriteFW");
      this.btWriteFW.Name = "btWriteFW";
      this.btWriteFW.UseVisualStyleBackColor = true;
      this.btWriteFW.Click += new System.EventHandler(this.btWriteFW_Click);
      //
      // tbGoldenInfo
      //
      this.tbGoldenInfo.AcceptsReturn = true;
      resources.ApplyResources(this.tbGoldenInfo, "tbGoldenInfo");
      this.tbGoldenInfo.Name = "tbGoldenInfo";
      this.tbGoldenInfo.ReadOnly = true;
      //
      // label14
      //
      resources.ApplyResources(this.label14, "label14");
      this.label14.Name = "label14";
      //
      // tbUserInfo
      //
      this.tbUserInfo.AcceptsReturn = true;
      resources.ApplyResources(this.tbUserInfo, "tbUserInfo");
      this.tbUserInfo.Name = "tbUserInfo";
      this.tbUserInfo.ReadOnly = true;
      //
      // label13
      //
      resources.ApplyResources(this.label13, "label13");
      this.label13.Name = "label13";
      //
      // btReloadFpga
      //
      resources.ApplyResources(this.btReloadFpga, "btReloadFpga");
      this.btReloadFpga.Name = "btReloadFpga";
      this.btReloadFpga.UseVisualStyleBackColor = true;
      this.btReloadFpga.Click += new System.EventHandler(this.btReloadFpga_Click);
      //
      // tbFpgaVer
      //
      resources.ApplyResources(this.tbFpgaVer, "tbFpgaVer");
      this.tbFpgaVer.Name = "tbFpgaVer";
      this.tbFpgaVer.ReadOnly = true;
      //
      // label10
      //
      resources.ApplyResources(this.label10, "label10");
      this.label10.Name = "label10";
      //
      // tabHex
      //
      this.tabHex.Controls.Add(this.cbMemRegion);
      this.tabHex.Controls.Add(this.lbMemRegion);
      this.tabHex.InactiveBackColor = System.Drawing.Color.Empty;
      this.tabHex.InactiveTextBackColor = System.Drawing.Color.Empty;
      this.tabHex.InactiveTextColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.tabHex, "tabHex");
      this.tabHex.Name = "tabHex";
      this.tabHex.SelectBackColor = System.Drawing.Color.Empty;
      this.tabHex.Selected = false;
      this.tabHex.SelectTextBackColor = System.Drawing.Color.Empty;
      this.tabHex.SelectTextColor = System.Drawing.Color.Empty;
      //
      // cbMemRegion
      //
      this.cbMemRegion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbMemRegion.FormattingEnabled = true;
      resources.ApplyResources(this.cbMemRegion, "cbMemRegion");
      this.cbMemRegion.Name = "cbMemRegion";
      this.cbMemRegion.SelectedIndexChanged += new System.EventHandler(this.cbMemRegion_SelectedIndexChanged);
      //
      // lbMemRegion
      //
      resources.ApplyResources(this.lbMemRegion, "lbMemRegion");
      this.lbMemRegion.Name = "lbMemRegion";
      //
      // FobPlusControlInterfaceControl
      //
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tabControl1);
      this.Name = "FobPlusControlInterfaceControl";
      ((System.ComponentModel.ISupportInitialize)(this.boardPicture)).EndInit();
      this.gbPci.ResumeLayout(false);
      this.gbPci.PerformLayout();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.tabControl1.ResumeLayout(false);
      this.tabConfig.ResumeLayout(false);
      this.tabConfig.PerformLayout();
      this.tabDiag.ResumeLayout(false);
      this.groupBox4.ResumeLayout(false);
      this.groupBox4.PerformLayout();
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.tabHex.ResumeLayout(false);
      this.tabHex.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion

    /// <summary>
    /// Owns the timer and is disposed in Dispose.
    /// </summary>
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Protected so that derived controls overriding PaintStates or GetBoardImage can reach the
    /// picture.
    /// </summary>
    protected System.Windows.Forms.PictureBox boardPicture;
    private System.Windows.Forms.GroupBox gbPci;
    private System.Windows.Forms.TextBox tbDevId;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.TextBox tbMemLength;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.TextBox tbIOLength;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.TextBox tbMemAddr;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.TextBox tbIOAddr;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.TextBox tbVendor;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox tbBusNr;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox tbSlotNr;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.GroupBox groupBox1;
    protected System.Windows.Forms.ComboBox cbIntMode;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.CheckBox ckInuse;
    private System.Windows.Forms.Timer timer;
    private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
    private Crownwood.DotNetMagic.Controls.TabPage tabConfig;
    private Crownwood.DotNetMagic.Controls.TabPage tabHex;
    private System.Windows.Forms.Label lbMemRegion;
    private Crownwood.DotNetMagic.Controls.TabPage tabDiag;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.TextBox tbBoardVer;
    private System.Windows.Forms.Label label17;
    private System.Windows.Forms.Button btReloadFpga;
    private System.Windows.Forms.TextBox tbFpgaVer;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.TextBox tbMasterClk;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.TextBox tbUserInfo;
    private System.Windows.Forms.Label label13;
    private System.Windows.Forms.TextBox tbGoldenInfo;
    private System.Windows.Forms.Label label14;
    private System.Windows.Forms.GroupBox groupBox4;
    private System.Windows.Forms.TextBox tbBoardInfo;
    private System.Windows.Forms.Label label15;
    private System.Windows.Forms.Button btWriteFW;
    private System.Windows.Forms.CheckBox ckSimulation;
    private System.Windows.Forms.TextBox tbBridgeInfo;
    private System.Windows.Forms.Label lbBridgeInfo;
    private System.Windows.Forms.ComboBox cbMemRegion;
  }
}
