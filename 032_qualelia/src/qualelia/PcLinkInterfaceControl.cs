/*
 * Provides a three-tab diagnostic and settings panel for a PcLink interface card: a configuration
 * tab with counters and a per-drop overview, a drop tab with 64 register words and an active flag,
 * and a hex memory tab. ReadParms must run first, because it supplies m_ioconfig, whose card id
 * every memory request and write uses. IOInterfaceInitialize then does one direct read and
 * registers periodic read requests with the diagnose provider. Each reply reaches IODataReceived
 * and is decoded according to the selected tab. Tab changes, drop selection and hex-window moves
 * rebuild the requests through GetDiagnoseRequests and replace h_asynch_handle, so replies tagged
 * with an older handle are ignored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia
{
  public partial class PcLinkInterfaceControl : UserControl, IIOControl, IDiagnoseControl, IInUseControl
  {
    public PcLinkInterfaceControl()
    {
      InitializeComponent();

      cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl1); tabControl1.SelectedIndex = 0;
      tabControl1.ImageList = qualelia.IoConfiguration.SignalTreeImageList.List;
      tabConf.ImageIndex = 57;
      tabDrops.ImageIndex = 85;
      tabHex.ImageIndex = 56;

      {{ // overview panel
        // The overview icon size is scaled by the ratio of the actual auto-scale dimensions to
        // 6x13 and rounded up; for example, 7x15 gives ceil(24*7/6)=28 by
        // ceil(24*15/13)=ceil(27.7)=28.
        int w = 24, h = 24; // standard size for zoomfactor 96
        SizeF auto = new SizeF(6, 13); // standard autoscale
        if(AutoScaleDimensions != auto)
        {
          w = (int)Math.Ceiling(w * (AutoScaleDimensions.Width / auto.Width));
          h = (int)Math.Ceiling(h * (AutoScaleDimensions.Height / auto.Height));
        }
        dropOverview = new StatusOverview(w, h, 0);
        dropOverview.Dock = DockStyle.Fill;
        gbDropStatus.Controls.Add(dropOverview);
        dropOverview.ItemDoubleClick += new StatusOverviewItemHandler(dropOverview_ItemDoubleClick);
      }}

      h_buffer_length = 16 * 1024;
      h_dump = new HexDumpControl();
      // Caps the hex view so it fits inside the hex tab with 20 pixels to spare.
      h_dump.Height = Math.Min(h_dump.Height, tabHex.Height - 20);
      h_dump.Location = new Point(95, 10);
      h_dump.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
      // Starts the view on the initial 16 KB zero buffer until the first read replaces it.
      h_dump.SetBuffer(h_buffer);
      h_dump.TargetChanged += new EventHandler(h_dump_TargetChanged);
      // Byte edits made in the hex view are written straight back to card memory by h_send_data.
      h_dump.Changed += new HexDumpChangedHandler(h_send_data);
      tabHex.Controls.Add(h_dump);

      {
        tabControl1.PageGotFocus += new EventHandler(tabControl1_PageGotFocus);
      }

      // Index i in this array displays h_diag_words[i], so UpdateTextBoxes needs exactly this
      // order and at least 64 boxes; it is built before rbDecimal is set below because that setter
      // can fire rbDecimal_CheckedChanged, which uses the array.
      textBoxes = new TextBox[]{
        tbReg0,tbReg1,tbReg2,tbReg3,tbReg4,tbReg5,tbReg6,tbReg7,tbReg8,tbReg9,
        tbReg10,tbReg11,tbReg12,tbReg13,tbReg14,tbReg15,tbReg16,tbReg17,tbReg18,tbReg19,
        tbReg20,tbReg21,tbReg22,tbReg23,tbReg24,tbReg25,tbReg26,tbReg27,tbReg28,tbReg29,tbReg30,tbReg31,
        tbReg32,tbReg33,tbReg34,tbReg35,tbReg36,tbReg37,tbReg38,tbReg39,tbReg40,tbReg41,tbReg42,tbReg43,tbReg44,tbReg45,tbReg46,tbReg47,
        tbReg48,tbReg49,tbReg50,tbReg51,tbReg52,tbReg53,tbReg54,tbReg55,tbReg56,tbReg57,tbReg58,tbReg59,tbReg60,tbReg61,tbReg62,tbReg63,
      };

      // Restores the decimal-or-binary choice, defaulting to decimal.
      rbDecimal.Checked = Utility.Profiler.ReadProfileBool("IOManager", "PcLinkDecimal", true);

      {
        // Drop number and depth can only be edited while active mode is selected.
        spDropNr.DataBindings.Add("Enabled", rbActive, "Checked");
        spDropDepth.DataBindings.Add("Enabled", rbActive, "Checked");
      }
    }

    protected override void Dispose(bool disposing)
    {
      if(disposing && (components != null))
        components.Dispose();

      base.Dispose(disposing);
    }

    /// <summary>
    /// Size passed to SetBytes when the hex view is filled from a read.
    /// </summary>
    protected int h_buffer_length;
    /// <summary>
    /// Handle of the request set currently registered with the provider; -1 means none, and
    /// IODataReceived drops replies whose handle differs.
    /// </summary>
    protected int h_asynch_handle = -1;
    protected byte[] h_buffer = new byte[16 * 1024];
    /// <summary>
    /// The 64 register words of the selected drop, filled from a 128-byte read.
    /// </summary>
    protected short[] h_diag_words = new short[64];
    /// <summary>
    /// The current request set; its order defines the order of the data array delivered to
    /// IODataReceived.
    /// </summary>
    protected DiagnoseRequest[] h_dr = new DiagnoseRequest[0];
    protected TextBox[] textBoxes;
    protected bool p_in_tabchanged;

    private IoPcLinkManager m_ioconfig;
    private HexDumpControl h_dump;
    private StatusOverview dropOverview;

    #region IOManagerInterface

    /// <summary>
    /// Order matters here: the link state and firmware list are read first, then the first 60
    /// diagnostic bytes and the hex window are read directly, and only then the periodic requests
    /// for the current tab are registered. Any exception ends the sequence silently, leaving
    /// earlier parts of the GUI updated and the previous handle in place.
    /// </summary>
    public virtual void IOInterfaceInitialize(IDiagnoseProvider provider)
    {
      try
      {
        int offset = (int)m_ioconfig.CardId;
        SetReadMode(provider as IDiagnoseProvider3);

        byte[] diag = provider.ReadMemory(offset, 0, 60);
        UpdateManagerGUI(diag);

        // When the read returns null, the null result is handed to SetBuffer instead of being
        // copied.
        h_buffer = provider.ReadMemory(offset, h_dump.Address, h_dump.Length);
        if (h_buffer != null)
          h_dump.SetBytes(h_buffer, h_dump.Address, h_buffer_length);
        else
          h_dump.SetBuffer(h_buffer);

        h_dr = GetDiagnoseRequests(provider);
        h_asynch_handle = provider.SetRequests(h_dr, 250);
      }
      catch (Exception) {}
    }

    /// <summary>
    /// Builds the read requests for the selected tab. Configuration reads 60 bytes from offset 0,
    /// which covers the counters at 28..39 and the drop masks at 8..15. The drop tab reads 64 words
    /// (128 bytes) at drop*128; for example, drop 3 reads from offset 384. It adds a second 8-byte
    /// read at offset 8 for the 64-bit drop mask. The hex tab mirrors the view's address and
    /// length. With no matching tab an empty array is returned rather than null.
    /// </summary>
    protected virtual DiagnoseRequest[] GetDiagnoseRequests(IDiagnoseProvider provider)
    {
      int offset = (int)m_ioconfig.CardId;

      DiagnoseRequest[] dr = null;
      Crownwood.DotNetMagic.Controls.TabPage selected = tabControl1.SelectedTab;

      if(selected == tabConf)
      {
        dr = new DiagnoseRequest[1];
        dr[0] = new DiagnoseRequest();
        dr[0].RequestType = DiagnoseRequestType.ReadMemory;
        dr[0].Id = offset;
        dr[0].Offset = 0;
        dr[0].Size = 60;
      }
      else if(selected == tabDrops)
      {
        dr = new DiagnoseRequest[2];
        int drop = Convert.ToInt32(spSelectedDrop.Value);
        dr[0] = new DiagnoseRequest();
        dr[0].RequestType = DiagnoseRequestType.ReadMemory;
        dr[0].Id = offset;
        dr[0].Offset = drop * 64 * 2;
        dr[0].Size = 128;

        dr[1] = new DiagnoseRequest();
        dr[1].RequestType = DiagnoseRequestType.ReadMemory;
        dr[1].Id = offset;
        dr[1].Offset = 8;
        dr[1].Size = 8;
      }
      else if(selected == tabHex)
      {
        dr = new DiagnoseRequest[1];
        dr[0] = new DiagnoseRequest();
        dr[0].RequestType = DiagnoseRequestType.ReadMemory;
        dr[0].Id = offset;
        dr[0].Offset = h_dump.Address;
        dr[0].Size = h_dump.Length;
      }

      if(dr == null)
        dr = new DiagnoseRequest[0];

      return dr;
    }

    public virtual void IODataReceived(string resource, int asynch_handle, object[] data)
    {
      // Replies for a request set that has since been replaced are ignored.
      if(asynch_handle != h_asynch_handle)
        return;
      if(data == null)
        return;

      Crownwood.DotNetMagic.Controls.TabPage selected = tabControl1.SelectedTab;
      if(selected == tabConf)
      {
        UpdateManagerGUI(data.Length > 0 ? (data[0] as byte[]) : null);
      }
      else if(selected == tabDrops)
      {
        // data[0] is the 128-byte register block; a missing block resets all words to zero, and
        // BlockCopy keeps the card's byte order, so bytes 0 and 1 form word 0.
        byte[] diag = data[0] as byte[];
        if(diag == null)
          h_diag_words = new short[64];
        else
          Buffer.BlockCopy(diag, 0, h_diag_words, 0, 2 * 64);
        UpdateTextBoxes();
        // data[1] is the 8-byte drop mask from the second request.
        UpdateDropStatus(data[1] as byte[]);
      }
      else if(selected == tabHex)
      {
        byte[] h = data[0] as byte[];
        // Bytes are only appended while the hex tab is actually shown.
        if(h != null && tabHex.Visible)
          h_dump.AddBytes(h, 0, h.Length, 0);
      }
    }

    /// <summary>
    /// Decodes the 60-byte configuration block. Six 16-bit counters sit at byte offsets 28, 30, 32,
    /// 34, 36 and 38. Two 32-bit masks at 8 and 12 flag the drops; a null block shows "?"
    /// everywhere and marks every drop unknown.
    /// </summary>
    protected void UpdateManagerGUI(byte[] diag)
    {
      if(diag == null)
      {
        Utility.TBHelper.Update(tbMsgRecv, "?");
        Utility.TBHelper.Update(tbRecvTimeout, "?");
        Utility.TBHelper.Update(tbCRC, "?");
        Utility.TBHelper.Update(tbOverrun, "?");
        Utility.TBHelper.Update(tbAbort, "?");
        Utility.TBHelper.Update(tbMsgTrans, "?");

        UpdateExpectedRecv(0, 0);

        return;
      }
      Utility.TBHelper.Update(tbMsgRecv, BitConverter.ToUInt16(diag, 28));
      Utility.TBHelper.Update(tbRecvTimeout, BitConverter.ToUInt16(diag, 30));
      Utility.TBHelper.Update(tbCRC, BitConverter.ToUInt16(diag, 32));
      Utility.TBHelper.Update(tbOverrun, BitConverter.ToUInt16(diag, 34));
      Utility.TBHelper.Update(tbAbort, BitConverter.ToUInt16(diag, 36));
      Utility.TBHelper.Update(tbMsgTrans, BitConverter.ToUInt16(diag, 38));

      UpdateExpectedRecv(BitConverter.ToInt32(diag, 8), BitConverter.ToInt32(diag, 12));
    }

    /// <summary>
    /// Maps mask bits to overview items 0..55. Items below 32 test v0 bit i, and the rest test v1
    /// bit i-32; for example, item 40 tests v1 bit 8. A set bit shows ONLINE and a clear bit
    /// UKNOWN. Items from 56 up are hidden.
    /// </summary>
    protected void UpdateExpectedRecv(int v0, int v1)
    {
      for(int i = 0; i < dropOverview.Items.Length; i++)
      {
        if(i < 56)
        {
          dropOverview.Items[i].Text = i.ToString();
          bool s = (i < 32) ? (v0 & (1 << i)) != 0 : (v1 & (1 << (i - 32))) != 0;
          dropOverview.Items[i].State = s ? StatusOverview.E_STATE.ONLINE : StatusOverview.E_STATE.UKNOWN;
          dropOverview.Items[i].Visible = true;
        }
        else
        {
          dropOverview.Items[i].Visible = false;
        }
      }
    }

    protected void SetReadMode(IDiagnoseProvider3 dp)
    {
      // Stays null when the provider lacks IDiagnoseProvider3, which leads to the "?" branch
      // below.
      Driver.CPcLinkState cs = null;
      if(dp != null)
      {
        DiagnoseRequest dr = new DiagnoseRequest();
        dr.Id = m_ioconfig.CardId.InterfaceNr;
        dr.RequestType = DiagnoseRequestType.PcLinkState;

        cs = dp.DoCommandEx(DiagCommandType.DoDiagnoseRequest, dr) as Driver.CPcLinkState;
      }

      // The firmware list is cleared first, so it stays empty whenever no link state is available.
      cbFW.Items.Clear();
      if(cs != null)
      {
        Utility.TBHelper.UpdateHex(tbCardId, (int)cs.CardId, 4);
        Utility.TBHelper.Update(tbFW, cs.Firmware);
        Utility.TBHelper.UpdateBackColor(tbFW, cs.IsLoaded ? Color.LimeGreen : Color.Red);
        // A drop depth of zero or less is shown as passive mode; otherwise the mode reads like
        // "<drop label> 5 <depth label> 2", using the label texts.
        if(cs.DropDepth <= 0)
          Utility.TBHelper.Update(tbMode, rbPassive.Text);
        else
          Utility.TBHelper.Update(tbMode, string.Format("{0} {1} {2} {3}", lbDropNr.Text, cs.DropNr, lbDropDepth.Text, cs.DropDepth));

        cbFW.Items.AddRange(cs.AvailableFirmware);
      }
      else
      {
        Utility.TBHelper.Update(tbCardId, "?");
        Utility.TBHelper.Update(tbFW, "?");
        Utility.TBHelper.UpdateBackColor(tbFW, Color.Red);
        Utility.TBHelper.Update(tbMode, "?");
      }
    }

    protected void UpdateTextBoxes()
    {
      if(rbDecimal.Checked)
        for(int i = 0; i < h_diag_words.Length; i++)
          Utility.TBHelper.Update(textBoxes[i], h_diag_words[i]);
      else
        for(int i = 0; i < h_diag_words.Length; i++)
          Utility.TBHelper.UpdateBinary(textBoxes[i], h_diag_words[i]);
    }

    /// <summary>
    /// Tests the bit for the selected drop in the 8-byte mask: byte drop/8, bit drop%8. Drop 13
    /// tests byte 1 against 0x20. Because the spinner runs 1..55, the byte index stays within 0..6.
    /// </summary>
    protected void UpdateDropStatus(byte[] diag)
    {
      if(diag == null)
      {
        tbDropActive.State = StatusTextBox.E_STATE.UKNOWN;
        tbDropActive.Text = "?";
      }
      else
      {
        int bit = Convert.ToInt32(spSelectedDrop.Value);
        if((diag[bit / 8] & (1 << (bit % 8))) != 0)
        {
          tbDropActive.State = StatusTextBox.E_STATE.ONLINE;
          tbDropActive.Text = Txt.S("Active");
        }
        else
        {
          tbDropActive.State = StatusTextBox.E_STATE.KO;
          tbDropActive.Text = Txt.S("Inactive");
        }
      }
    }

    /// <summary>
    /// Leaving the hex tab deactivates the hex view's target. If either page is null, no new
    /// requests are registered; otherwise the requests are rebuilt for the newly shown tab.
    /// </summary>
    protected void tabControl1_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
    {
      if(p_in_tabchanged)
        return;

      if(newPage != tabHex && h_dump != null)
        h_dump.DeactivateTarget();
      if(oldPage == null || newPage == null)
        return;
      UpdateIOBox();
    }

    /// <summary>
    /// Passive mode is stored as drop number and depth 0; active mode takes both spinner values.
    /// </summary>
    public virtual void WriteParms()
    {
      m_ioconfig.InUse = ckInUse.Checked;
      m_ioconfig.CardFirmware = cbFW.Text;
      if(rbPassive.Checked)
      {
        m_ioconfig.DropNr = 0;
        m_ioconfig.DropDepth = 0;
      }
      else
      {
        m_ioconfig.DropNr = Convert.ToInt32(spDropNr.Value);
        m_ioconfig.DropDepth = Convert.ToInt32(spDropDepth.Value);
      }
    }

    /// <summary>
    /// Card values outside the spinner range are clamped to 1..55 before display, so a stored
    /// DropNr of 0 shows as 1 and 70 shows as 55; ReadParms must run before any method that uses
    /// m_ioconfig.
    /// </summary>
    public virtual void ReadParms(object _ioc, object _p)
    {
      m_ioconfig = _ioc as IoPcLinkManager;
      ckInUse.Checked = m_ioconfig.InUse;
      rbPassive.Checked = !m_ioconfig.IsActive;
      rbActive.Checked = m_ioconfig.IsActive;
      spDropNr.Value = Math.Min(spDropNr.Maximum, Math.Max(spDropNr.Minimum, m_ioconfig.DropNr));
      spDropDepth.Value = Math.Min(spDropDepth.Maximum, Math.Max(spDropDepth.Minimum, m_ioconfig.DropDepth));
      cbFW.Text = m_ioconfig.CardFirmware;
    }

    private void tabControl1_PageGotFocus(object sender, EventArgs e)
    {
      if(tabHex.Selected && h_dump != null)
        h_dump.Focus();
    }

    /// <summary>
    /// When the hex view moves, the handle is set to -1 first and pending requests are cleared, so
    /// no old reply lands in the new window. The new window is then read at once. The first request
    /// is re-aimed at the view's address and length and registered again; the card id comes from
    /// that existing request.
    /// </summary>
    private void h_dump_TargetChanged(object sender, EventArgs e)
    {
      if(tabHex != tabControl1.SelectedTab)
        return;
      IDiagnoseProvider b = Config.Instance.GetDiagProvider(false);
      if(b != null && h_dr != null && h_dr[0] != null)
      {
        h_asynch_handle = -1;
        b.ClearRequests();
        h_buffer = b.ReadMemory(h_dr[0].Id, h_dump.Address, h_dump.Length);
        if(h_buffer != null)
          h_dump.AddBytes(h_buffer, 0, h_buffer.Length, 0, h_dump.Address);
        h_dr[0].Offset = h_dump.Address;
        h_dr[0].Size = h_dump.Length;
        h_asynch_handle = b.SetRequests(h_dr, 250);
      }
    }

    private void h_send_data(int address, byte[] data)
    {
      IDiagnoseProvider b = Config.Instance.GetDiagProvider(false);
      if(b != null && data != null && data.Length > 0)
      {
        int id = (int)m_ioconfig.CardId;
        b.WriteMemory(id, address, data);
      }
    }

    /// <summary>
    /// WriteParms runs first so the firmware load uses the current on-screen firmware, drop number
    /// and depth. A non-empty returned string is shown as the result message; a null or empty
    /// result is reported as an error. Either way, and also after an exception, SetReadMode
    /// re-reads the link state afterwards.
    /// </summary>
    private void btLoadFW_Click(object sender, EventArgs e)
    {
      IDiagnoseProvider3 provider = Config.Instance.GetDiagProvider(true) as IDiagnoseProvider3;
      if(provider == null)
        return;

      // let's try...
      try
      {
        string errmsg = null;
        using(new qualelia.Utility.WaitCursor())
        {
          WriteParms();
          Driver.CPcLinkFWArgs args = new Driver.CPcLinkFWArgs(m_ioconfig.CardId.InterfaceNr, m_ioconfig.CardFirmware,
            m_ioconfig.DropNr, m_ioconfig.DropDepth);

          errmsg = provider.DoCommandEx(DiagCommandType.LoadPcLinkFirmware, args) as string;
        }

        if(errmsg != null && errmsg.Length > 0)
          MessageBox.Show(Config.Instance, errmsg, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
        else
          MessageBox.Show(Config.Instance, "Unknown error loading Pc Link firmware", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      catch(Exception ex)
      {
        MessageBox.Show(Config.Instance, ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      SetReadMode(provider);
    }

    private void btReset_Click(object sender, EventArgs e)
    {
      IDiagnoseProvider b = Config.Instance.GetDiagProvider(false);
      if(b != null)
      {
        // Writes 12 zero bytes at offset 28, which clears exactly the six 16-bit counters at
        // 28..39 that UpdateManagerGUI displays.
        int id = (int)m_ioconfig.CardId;
        byte[] buf = new byte[12];
        b.WriteMemory(id, 28, buf);
      }
    }

    private void spSelectedDrop_ValueChanged(object sender, EventArgs e)
    {
      // A new drop changes the register offset, so requests are rebuilt, but only while the drop
      // tab is shown.
      if(tabDrops.Selected)
        UpdateIOBox();
    }

    /// <summary>
    /// Replaces h_dr and the active handle for the current tab; exceptions are ignored and leave
    /// the previous handle active.
    /// </summary>
    private void UpdateIOBox()
    {
      IDiagnoseProvider b = Config.Instance.GetDiagProvider(false);
      if(b != null)
      {
        try
        {
          h_dr = GetDiagnoseRequests(b);
          h_asynch_handle = b.SetRequests(h_dr, 250);
        }
        catch(Exception){}
      }
    }

    private void dropOverview_ItemDoubleClick(StatusOverview sender, StatusOverview.Item item)
    {
      try
      {
        // The item text is the drop index that UpdateExpectedRecv writes. Item 0 is excluded.
        // Setting the spinner and switching tabs triggers the ValueChanged and SelectionChanged
        // handlers, which re-register the requests. A text that does not parse is swallowed by the
        // catch.
        int i = int.Parse(item.Text);
        if(i > 0) // !'passive'
        {
          spSelectedDrop.Value = i;
          tabControl1.SelectedTab = tabDrops;
        }
      }
      catch(Exception){}
    }

    /// <summary>
    /// Fires for both checking and unchecking, so the boxes are redrawn and the choice is saved on
    /// every switch between decimal and binary.
    /// </summary>
    private void rbDecimal_CheckedChanged(object sender, EventArgs e)
    {
      UpdateTextBoxes();
      Utility.Profiler.WriteProfileBool("IOManager", "PcLinkDecimal", rbDecimal.Checked);
    }

    private void btIdentify_Click(object sender, EventArgs e)
    {
      IDiagnoseProvider2 provider = Config.Instance.GetDiagProvider(true) as IDiagnoseProvider2;
      if(provider == null)
        return;

      // let's try...
      try
      {
        // The message box is shown before the identify command, and the command only runs after it
        // is dismissed.
        MessageBox.Show(Config.Instance, Txt.S("PcLinkIdentify"), "PcLink", MessageBoxButtons.OK, MessageBoxIcon.Information);
        using(new qualelia.Utility.WaitCursor())
        {
          provider.DoCommand(DiagCommandType.IdentifyBoard, (int)m_ioconfig.CardId);
        }
      }
      catch(Exception ex)
      {
        MessageBox.Show(Config.Instance, ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private void btLoadAddr_Click(object sender, EventArgs e)
    {
      // Opens the help keyword built from the interface number; for example, interface 2 gives
      // "pclink2".
      Help.Instance.LaunchKeyword("pclink" + m_ioconfig.CardId.InterfaceNr.ToString());
    }

    #endregion

    /// <summary>
    /// Changes only the checkbox; the card setting follows when WriteParms runs.
    /// </summary>
    public void ToggleInUse()
    {
      ckInUse.Checked = !ckInUse.Checked;
    }

    #region Component Designer generated code

    /// <summary>
    /// Pages are added in the order configuration, drops, hex; SelectedIndex 0 in the constructor
    /// selects the configuration tab.
    /// </summary>
    private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
    private Crownwood.DotNetMagic.Controls.TabPage tabConf;
    private Crownwood.DotNetMagic.Controls.TabPage tabDrops;
    private Crownwood.DotNetMagic.Controls.TabPage tabHex;
    private System.Windows.Forms.GroupBox gbDropStatus;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.CheckBox ckInUse;
    private System.Windows.Forms.RadioButton rbPassive;
    private System.Windows.Forms.RadioButton rbActive;
    private System.Windows.Forms.RadioButton rbBinary;
    private System.Windows.Forms.RadioButton rbDecimal;
    private System.Windows.Forms.ComboBox cbFW;
    private System.Windows.Forms.Button btLoadFW;
    private System.Windows.Forms.Button btReset;
    private System.Windows.Forms.Button btIdentify;
    private System.Windows.Forms.Button btLoadAddr;
    private System.Windows.Forms.NumericUpDown spDropNr;
    private System.Windows.Forms.NumericUpDown spDropDepth;
    private System.Windows.Forms.NumericUpDown spSelectedDrop;
    private System.Windows.Forms.TextBox tbMode;
    private System.Windows.Forms.TextBox tbCardId;
    private System.Windows.Forms.TextBox tbFW;
    private System.Windows.Forms.TextBox tbOverrun;
    private System.Windows.Forms.TextBox tbAbort;
    private System.Windows.Forms.TextBox tbMsgRecv;
    private System.Windows.Forms.TextBox tbRecvTimeout;
    private System.Windows.Forms.TextBox tbCRC;
    private System.Windows.Forms.TextBox tbMsgTrans;
    private StatusTextBox tbDropActive;
    private System.Windows.Forms.Label lbDropDepth;
    private System.Windows.Forms.Label lbDropNr;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.Label label13;
    private System.Windows.Forms.Label label14;
    private System.Windows.Forms.Label label15;
    private System.Windows.Forms.Label label16;
    private System.Windows.Forms.Label label17;
    private System.Windows.Forms.Label label18;
    private System.Windows.Forms.Label label19;
    private System.Windows.Forms.Label label20;
    private System.Windows.Forms.Label label21;
    private System.Windows.Forms.Label label22;
    private System.Windows.Forms.Label label23;
    private System.Windows.Forms.Label label24;
    private System.Windows.Forms.Label label25;
    private System.Windows.Forms.Label label26;
    private System.Windows.Forms.Label label27;
    private System.Windows.Forms.Label label28;
    private System.Windows.Forms.Label label29;
    private System.Windows.Forms.Label label30;
    private System.Windows.Forms.Label label31;
    private System.Windows.Forms.Label label32;
    private System.Windows.Forms.Label label33;
    private System.Windows.Forms.Label label34;
    private System.Windows.Forms.Label label35;
    private System.Windows.Forms.Label label36;
    private System.Windows.Forms.Label label37;
    private System.Windows.Forms.Label label38;
    private System.Windows.Forms.Label label39;
    private System.Windows.Forms.Label label40;
    private System.Windows.Forms.Label label41;
    private System.Windows.Forms.Label label42;
    private System.Windows.Forms.Label label43;
    private System.Windows.Forms.Label label44;
    private System.Windows.Forms.Label label45;
    private System.Windows.Forms.Label label46;
    private System.Windows.Forms.Label label47;
    private System.Windows.Forms.Label label48;
    private System.Windows.Forms.Label label49;
    private System.Windows.Forms.Label label50;
    private System.Windows.Forms.Label label51;
    private System.Windows.Forms.Label label52;
    private System.Windows.Forms.Label label53;
    private System.Windows.Forms.Label label54;
    private System.Windows.Forms.Label label55;
    private System.Windows.Forms.Label label56;
    private System.Windows.Forms.Label label57;
    private System.Windows.Forms.Label label58;
    private System.Windows.Forms.Label label59;
    private System.Windows.Forms.Label label60;
    private System.Windows.Forms.Label label61;
    private System.Windows.Forms.Label label62;
    private System.Windows.Forms.Label label63;
    private System.Windows.Forms.Label label64;
    private System.Windows.Forms.Label label65;
    private System.Windows.Forms.Label label66;
    private System.Windows.Forms.Label label67;
    private System.Windows.Forms.Label label68;
    private System.Windows.Forms.Label label69;
    private System.Windows.Forms.Label label70;
    private System.Windows.Forms.Label label71;
    private System.Windows.Forms.Label label72;
    private System.Windows.Forms.Label label73;
    private System.Windows.Forms.Label label74;
    private System.Windows.Forms.Label label75;
    private System.Windows.Forms.TextBox tbReg0;
    private System.Windows.Forms.TextBox tbReg1;
    private System.Windows.Forms.TextBox tbReg2;
    private System.Windows.Forms.TextBox tbReg3;
    private System.Windows.Forms.TextBox tbReg4;
    private System.Windows.Forms.TextBox tbReg5;
    private System.Windows.Forms.TextBox tbReg6;
    private System.Windows.Forms.TextBox tbReg7;
    private System.Windows.Forms.TextBox tbReg8;
    private System.Windows.Forms.TextBox tbReg9;
    private System.Windows.Forms.TextBox tbReg10;
    private System.Windows.Forms.TextBox tbReg11;
    private System.Windows.Forms.TextBox tbReg12;
    private System.Windows.Forms.TextBox tbReg13;
    private System.Windows.Forms.TextBox tbReg14;
    private System.Windows.Forms.TextBox tbReg15;
    private System.Windows.Forms.TextBox tbReg16;
    private System.Windows.Forms.TextBox tbReg17;
    private System.Windows.Forms.TextBox tbReg18;
    private System.Windows.Forms.TextBox tbReg19;
    private System.Windows.Forms.TextBox tbReg20;
    private System.Windows.Forms.TextBox tbReg21;
    private System.Windows.Forms.TextBox tbReg22;
    private System.Windows.Forms.TextBox tbReg23;
    private System.Windows.Forms.TextBox tbReg24;
    private System.Windows.Forms.TextBox tbReg25;
    private System.Windows.Forms.TextBox tbReg26;
    private System.Windows.Forms.TextBox tbReg27;
    private System.Windows.Forms.TextBox tbReg28;
    private System.Windows.Forms.TextBox tbReg29;
    private System.Windows.Forms.TextBox tbReg30;
    private System.Windows.Forms.TextBox tbReg31;
    private System.Windows.Forms.TextBox tbReg32;
    private System.Windows.Forms.TextBox tbReg33;
    private System.Windows.Forms.TextBox tbReg34;
    private System.Windows.Forms.TextBox tbReg35;
    private System.Windows.Forms.TextBox tbReg36;
    private System.Windows.Forms.TextBox tbReg37;
    private System.Windows.Forms.TextBox tbReg38;
    private System.Windows.Forms.TextBox tbReg39;
    private System.Windows.Forms.TextBox tbReg40;
    private System.Windows.Forms.TextBox tbReg41;
    private System.Windows.Forms.TextBox tbReg42;
    private System.Windows.Forms.TextBox tbReg43;
    private System.Windows.Forms.TextBox tbReg44;
    private System.Windows.Forms.TextBox tbReg45;
    private System.Windows.Forms.TextBox tbReg46;
    private System.Windows.Forms.TextBox tbReg47;
    private System.Windows.Forms.TextBox tbReg48;
    private System.Windows.Forms.TextBox tbReg49;
    private System.Windows.Forms.TextBox tbReg50;
    private System.Windows.Forms.TextBox tbReg51;
    private System.Windows.Forms.TextBox tbReg52;
    private System.Windows.Forms.TextBox tbReg53;
    private System.Windows.Forms.TextBox tbReg54;
    private System.Windows.Forms.TextBox tbReg55;
    private System.Windows.Forms.TextBox tbReg56;
    private System.Windows.Forms.TextBox tbReg57;
    private System.Windows.Forms.TextBox tbReg58;
    private System.Windows.Forms.TextBox tbReg59;
    private System.Windows.Forms.TextBox tbReg60;
    private System.Windows.Forms.TextBox tbReg61;
    private System.Windows.Forms.TextBox tbReg62;
    private System.Windows.Forms.TextBox tbReg63;
    /// <summary>
    /// Stays null unless components are added to it; Dispose checks for null before disposing it.
    /// </summary>
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// Builds the layout and attaches the click, selection-change, value-change and checked-change
    /// handlers. The drop spinners are limited to 1..55, which matches the 56 overview bits and the
    /// 8-byte mask. Decimal display starts checked until the constructor restores the saved choice.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PcLinkInterfaceControl));
      this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
      this.tabConf = new Crownwood.DotNetMagic.Controls.TabPage();
      this.gbDropStatus = new System.Windows.Forms.GroupBox();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.spDropDepth = new System.Windows.Forms.NumericUpDown();
      this.spDropNr = new System.Windows.Forms.NumericUpDown();
      this.btLoadAddr = new System.Windows.Forms.Button();
      this.btIdentify = new System.Windows.Forms.Button();
      this.cbFW = new System.Windows.Forms.ComboBox();
      this.label8 = new System.Windows.Forms.Label();
      this.tbMode = new System.Windows.Forms.TextBox();
      this.label9 = new System.Windows.Forms.Label();
      this.btLoadFW = new System.Windows.Forms.Button();
      this.tbCardId = new System.Windows.Forms.TextBox();
      this.label7 = new System.Windows.Forms.Label();
      this.tbFW = new System.Windows.Forms.TextBox();
      this.label6 = new System.Windows.Forms.Label();
      this.lbDropDepth = new System.Windows.Forms.Label();
      this.lbDropNr = new System.Windows.Forms.Label();
      this.rbActive = new System.Windows.Forms.RadioButton();
      this.rbPassive = new System.Windows.Forms.RadioButton();
      this.ckInUse = new System.Windows.Forms.CheckBox();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.tbMsgTrans = new System.Windows.Forms.TextBox();
      this.label4 = new System.Windows.Forms.Label();
      this.btReset = new System.Windows.Forms.Button();
      this.tbOverrun = new System.Windows.Forms.TextBox();
      this.tbAbort = new System.Windows.Forms.TextBox();
      this.label11 = new System.Windows.Forms.Label();
      this.label10 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.tbMsgRecv = new System.Windows.Forms.TextBox();
      this.tbRecvTimeout = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.tbCRC = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.tabDrops = new Crownwood.DotNetMagic.Controls.TabPage();
      this.spSelectedDrop = new System.Windows.Forms.NumericUpDown();
      this.label60 = new System.Windows.Forms.Label();
      this.label61 = new System.Windows.Forms.Label();
      this.label62 = new System.Windows.Forms.Label();
      this.label63 = new System.Windows.Forms.Label();
      this.label64 = new System.Windows.Forms.Label();
      this.label65 = new System.Windows.Forms.Label();
      this.label66 = new System.Windows.Forms.Label();
      this.label67 = new System.Windows.Forms.Label();
      this.label68 = new System.Windows.Forms.Label();
      this.label69 = new System.Windows.Forms.Label();
      this.label70 = new System.Windows.Forms.Label();
      this.label71 = new System.Windows.Forms.Label();
      this.label72 = new System.Windows.Forms.Label();
      this.label73 = new System.Windows.Forms.Label();
      this.label74 = new System.Windows.Forms.Label();
      this.label75 = new System.Windows.Forms.Label();
      this.label44 = new System.Windows.Forms.Label();
      this.label45 = new System.Windows.Forms.Label();
      this.label46 = new System.Windows.Forms.Label();
      this.label47 = new System.Windows.Forms.Label();
      this.label48 = new System.Windows.Forms.Label();
      this.label49 = new System.Windows.Forms.Label();
      this.label50 = new System.Windows.Forms.Label();
      this.label51 = new System.Windows.Forms.Label();
      this.label52 = new System.Windows.Forms.Label();
      this.label53 = new System.Windows.Forms.Label();
      this.label54 = new System.Windows.Forms.Label();
      this.label55 = new System.Windows.Forms.Label();
      this.label56 = new System.Windows.Forms.Label();
      this.label57 = new System.Windows.Forms.Label();
      this.label58 = new System.Windows.Forms.Label();
      this.label59 = new System.Windows.Forms.Label();
      this.label28 = new System.Windows.Forms.Label();
      this.label29 = new System.Windows.Forms.Label();
      this.label30 = new System.Windows.Forms.Label();
      this.label31 = new System.Windows.Forms.Label();
      this.label32 = new System.Windows.Forms.Label();
      this.label33 = new System.Windows.Forms.Label();
      this.label34 = new System.Windows.Forms.Label();
      this.label35 = new System.Windows.Forms.Label();
      this.label36 = new System.Windows.Forms.Label();
      this.label37 = new System.Windows.Forms.Label();
      this.label38 = new System.Windows.Forms.Label();
      this.label39 = new System.Windows.Forms.Label();
      this.label40 = new System.Windows.Forms.Label();
      this.label41 = new System.Windows.Forms.Label();
      this.label42 = new System.Windows.Forms.Label();
      this.label43 = new System.Windows.Forms.Label();
      this.label26 = new System.Windows.Forms.Label();
      this.label27 = new System.Windows.Forms.Label();
      this.label19 = new System.Windows.Forms.Label();
      this.label20 = new System.Windows.Forms.Label();
      this.label21 = new System.Windows.Forms.Label();
      this.label22 = new System.Windows.Forms.Label();
      this.label23 = new System.Windows.Forms.Label();
      this.label24 = new System.Windows.Forms.Label();
      this.label25 = new System.Windows.Forms.Label();
      this.label18 = new System.Windows.Forms.Label();
      this.label17 = new System.Windows.Forms.Label();
      this.label16 = new System.Windows.Forms.Label();
      this.label15 = new System.Windows.Forms.Label();
      this.label14 = new System.Windows.Forms.Label();
      this.label13 = new System.Windows.Forms.Label();
      this.label12 = new System.Windows.Forms.Label();
      this.rbBinary = new System.Windows.Forms.RadioButton();
      this.rbDecimal = new System.Windows.Forms.RadioButton();
      this.tbReg63 = new System.Windows.Forms.TextBox();
      this.tbReg62 = new System.Windows.Forms.TextBox();
      this.tbReg61 = new System.Windows.Forms.TextBox();
      this.tbReg60 = new System.Windows.Forms.TextBox();
      this.tbReg59 = new System.Windows.Forms.TextBox();
      this.tbReg58 = new System.Windows.Forms.TextBox();
      this.tbReg57 = new System.Windows.Forms.TextBox();
      this.tbReg56 = new System.Windows.Forms.TextBox();
      this.tbReg55 = new System.Windows.Forms.TextBox();
      this.tbReg54 = new System.Windows.Forms.TextBox();
      this.tbReg53 = new System.Windows.Forms.TextBox();
      this.tbReg52 = new System.Windows.Forms.TextBox();
      this.tbReg51 = new System.Windows.Forms.TextBox();
      this.tbReg50 = new System.Windows.Forms.TextBox();
      this.tbReg49 = new System.Windows.Forms.TextBox();
      this.tbReg48 = new System.Windows.Forms.TextBox();
      this.tbReg47 = new System.Windows.Forms.TextBox();
      this.tbReg46 = new System.Windows.Forms.TextBox();
      this.tbReg45 = new System.Windows.Forms.TextBox();
      this.tbReg44 = new System.Windows.Forms.TextBox();
      this.tbReg43 = new System.Windows.Forms.TextBox();
      this.tbReg42 = new System.Windows.Forms.TextBox();
      this.tbReg41 = new System.Windows.Forms.TextBox();
      this.tbReg40 = new System.Windows.Forms.TextBox();
      this.tbReg39 = new System.Windows.Forms.TextBox();
      this.tbReg38 = new System.Windows.Forms.TextBox();
      this.tbReg37 = new System.Windows.Forms.TextBox();
      this.tbReg36 = new System.Windows.Forms.TextBox();
      this.tbReg35 = new System.Windows.Forms.TextBox();
      this.tbReg34 = new System.Windows.Forms.TextBox();
      this.tbReg33 = new System.Windows.Forms.TextBox();
      this.tbReg32 = new System.Windows.Forms.TextBox();
      this.tbReg31 = new System.Windows.Forms.TextBox();
      this.tbReg30 = new System.Windows.Forms.TextBox();
      this.tbReg29 = new System.Windows.Forms.TextBox();
      this.tbReg28 = new System.Windows.Forms.TextBox();
      this.tbReg27 = new System.Windows.Forms.TextBox();
      this.tbReg26 = new System.Windows.Forms.TextBox();
      this.tbReg25 = new System.Windows.Forms.TextBox();
      this.tbReg24 = new System.Windows.Forms.TextBox();
      this.tbReg23 = new System.Windows.Forms.TextBox();
      this.tbReg22 = new System.Windows.Forms.TextBox();
      this.tbReg21 = new System.Windows.Forms.TextBox();
      this.tbReg20 = new System.Windows.Forms.TextBox();
      this.tbReg19 = new System.Windows.Forms.TextBox();
      this.tbReg18 = new System.Windows.Forms.TextBox();
      this.tbReg17 = new System.Windows.Forms.TextBox();
      this.tbReg16 = new System.Windows.Forms.TextBox();
      this.tbReg15 = new System.Windows.Forms.TextBox();
      this.tbReg14 = new System.Windows.Forms.TextBox();
      this.tbReg13 = new System.Windows.Forms.TextBox();
      this.tbReg12 = new System.Windows.Forms.TextBox();
      this.tbReg11 = new System.Windows.Forms.TextBox();
      this.tbReg10 = new System.Windows.Forms.TextBox();
      this.tbReg9 = new System.Windows.Forms.TextBox();
      this.tbReg8 = new System.Windows.Forms.TextBox();
      this.tbReg7 = new System.Windows.Forms.TextBox();
      this.tbReg6 = new System.Windows.Forms.TextBox();
      this.tbReg5 = new System.Windows.Forms.TextBox();
      this.tbReg4 = new System.Windows.Forms.TextBox();
      this.tbReg3 = new System.Windows.Forms.TextBox();
      this.tbReg2 = new System.Windows.Forms.TextBox();
      this.tbReg1 = new System.Windows.Forms.TextBox();
      this.tbReg0 = new System.Windows.Forms.TextBox();
      this.tbDropActive = new StatusTextBox();
      this.label5 = new System.Windows.Forms.Label();
      this.tabHex = new Crownwood.DotNetMagic.Controls.TabPage();
      this.tabControl1.SuspendLayout();
      this.tabConf.SuspendLayout();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.spDropDepth)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.spDropNr)).BeginInit();
      this.groupBox2.SuspendLayout();
      this.tabDrops.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.spSelectedDrop)).BeginInit();
      this.SuspendLayout();
      //
      // tabControl1
      //
      this.tabControl1.BoldSelectedPage = true;
      resources.ApplyResources(this.tabControl1, "tabControl1");
      this.tabControl1.MediaPlayerDockSides = false;
      this.tabControl1.Name = "tabControl1";
      this.tabControl1.OfficeDockSides = false;
      this.tabControl1.PositionTop = true;
      this.tabControl1.SelectedIndex = 0;
      this.tabControl1.ShowDropSelect = false;
      this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Plain;
      this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
        this.tabConf,
        this.tabDrops,
        this.tabHex});
      this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
      this.tabControl1.TextTips = true;
      this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl1_SelectionChanged);
      this.tabControl1.PageGotFocus += new System.EventHandler(this.tabControl1_PageGotFocus);
      //
      // tabConf
      //
      this.tabConf.Controls.Add(this.gbDropStatus);
      this.tabConf.Controls.Add(this.groupBox1);
      this.tabConf.Controls.Add(this.groupBox2);
      this.tabConf.InactiveBackColor = System.Drawing.Color.Empty;
      this.tabConf.InactiveTextBackColor = System.Drawing.Color.Empty;
      this.tabConf.InactiveTextColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.tabConf, "tabConf");
      this.tabConf.Name = "tabConf";
      this.tabConf.SelectBackColor = System.Drawing.Color.Empty;
      this.tabConf.SelectTextBackColor = System.Drawing.Color.Empty;
      this.tabConf.SelectTextColor = System.Drawing.Color.Empty;
      //
      // gbDropStatus
      //
      resources.ApplyResources(this.gbDropStatus, "gbDropStatus");
      this.gbDropStatus.Name = "gbDropStatus";
      this.gbDropStatus.TabStop = false;
      //
      // groupBox1
      //
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Controls.Add(this.spDropDepth);
      this.groupBox1.Controls.Add(this.spDropNr);
      this.groupBox1.Controls.Add(this.btLoadAddr);
      this.groupBox1.Controls.Add(this.btIdentify);
      this.groupBox1.Controls.Add(this.cbFW);
      this.groupBox1.Controls.Add(this.label8);
      this.groupBox1.Controls.Add(this.tbMode);
      this.groupBox1.Controls.Add(this.label9);
      this.groupBox1.Controls.Add(this.btLoadFW);
      this.groupBox1.Controls.Add(this.tbCardId);
      this.groupBox1.Controls.Add(this.label7);
      this.groupBox1.Controls.Add(this.tbFW);
      this.groupBox1.Controls.Add(this.label6);
      this.groupBox1.Controls.Add(this.lbDropDepth);
      this.groupBox1.Controls.Add(this.lbDropNr);
      this.groupBox1.Controls.Add(this.rbActive);
      this.groupBox1.Controls.Add(this.rbPassive);
      this.groupBox1.Controls.Add(this.ckInUse);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      //
      // spDropDepth
      //
      resources.ApplyResources(this.spDropDepth, "spDropDepth");
      this.spDropDepth.Maximum = new decimal(new int[] { 55, 0, 0, 0 });
      this.spDropDepth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
      this.spDropDepth.Name = "spDropDepth";
      this.spDropDepth.Value = new decimal(new int[] { 1, 0, 0, 0 });
      //
      // spDropNr
      //
      resources.ApplyResources(this.spDropNr, "spDropNr");
      this.spDropNr.Maximum = new decimal(new int[] { 55, 0, 0, 0 });
      this.spDropNr.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
      this.spDropNr.Name = "spDropNr";
      this.spDropNr.Value = new decimal(new int[] { 1, 0, 0, 0 });
      //
      // btLoadAddr
      //
      resources.ApplyResources(this.btLoadAddr, "btLoadAddr");
      this.btLoadAddr.Name = "btLoadAddr";
      this.btLoadAddr.Click += new System.EventHandler(this.btLoadAddr_Click);
      //
      // btIdentify
      //
      resources.ApplyResources(this.btIdentify, "btIdentify");
      this.btIdentify.Name = "btIdentify";
      this.btIdentify.Click += new System.EventHandler(this.btIdentify_Click);
      //
      // cbFW
      //
      resources.ApplyResources(this.cbFW, "cbFW");
      this.cbFW.Name = "cbFW";
      //
      // label8
      //
      resources.ApplyResources(this.label8, "label8");
      this.label8.Name = "label8";
      //
      // tbMode
      //
      resources.ApplyResources(this.tbMode, "tbMode");
      this.tbMode.Name = "tbMode";
      this.tbMode.ReadOnly = true;
      //
      // label9
      //
      resources.ApplyResources(this.label9, "label9");
      this.label9.Name = "label9";
      //
      // btLoadFW
      //
      resources.ApplyResources(this.btLoadFW, "btLoadFW");
      this.btLoadFW.Name = "btLoadFW";
      this.btLoadFW.Click += new System.EventHandler(this.btLoadFW_Click);
      //
      // tbCardId
      //
      resources.ApplyResources(this.tbCardId, "tbCardId");
      this.tbCardId.Name = "tbCardId";
      this.tbCardId.ReadOnly = true;
      //
      // label7
      //
      resources.ApplyResources(this.label7, "label7");
      this.label7.Name = "label7";
      //
      // tbFW
      //
      this.tbFW.BackColor = System.Drawing.Color.Red;
      resources.ApplyResources(this.tbFW, "tbFW");
      this.tbFW.Name = "tbFW";
      this.tbFW.ReadOnly = true;
      //
      // label6
      //
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      //
      // lbDropDepth
      //
      resources.ApplyResources(this.lbDropDepth, "lbDropDepth");
      this.lbDropDepth.Name = "lbDropDepth";
      //
      // lbDropNr
      //
      resources.ApplyResources(this.lbDropNr, "lbDropNr");
      this.lbDropNr.Name = "lbDropNr";
      //
      // rbActive
      //
      resources.ApplyResources(this.rbActive, "rbActive");
      this.rbActive.Name = "rbActive";
      //
      // rbPassive
      //
      resources.ApplyResources(this.rbPassive, "rbPassive");
      this.rbPassive.Name = "rbPassive";
      //
      // ckInUse
      //
      resources.ApplyResources(this.ckInUse, "ckInUse");
      this.ckInUse.Name = "ckInUse";
      //
      // groupBox2
      //
      resources.ApplyResources(this.groupBox2, "groupBox2");
      this.groupBox2.Controls.Add(this.tbMsgTrans);
      this.groupBox2.Controls.Add(this.label4);
      this.groupBox2.Controls.Add(this.btReset);
      this.groupBox2.Controls.Add(this.tbOverrun);
      this.groupBox2.Controls.Add(this.tbAbort);
      this.groupBox2.Controls.Add(this.label11);
      this.groupBox2.Controls.Add(this.label10);
      this.groupBox2.Controls.Add(this.label2);
      this.groupBox2.Controls.Add(this.tbMsgRecv);
      this.groupBox2.Controls.Add(this.tbRecvTimeout);
      this.groupBox2.Controls.Add(this.label3);
      this.groupBox2.Controls.Add(this.tbCRC);
      this.groupBox2.Controls.Add(this.label1);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.TabStop = false;
      //
      // tbMsgTrans
      //
      resources.ApplyResources(this.tbMsgTrans, "tbMsgTrans");
      this.tbMsgTrans.Name = "tbMsgTrans";
      this.tbMsgTrans.ReadOnly = true;
      //
      // label4
      //
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      //
      // btReset
      //
      resources.ApplyResources(this.btReset, "btReset");
      this.btReset.Name = "btReset";
      this.btReset.Click += new System.EventHandler(this.btReset_Click);
      //
      // tbOverrun
      //
      resources.ApplyResources(this.tbOverrun, "tbOverrun");
      this.tbOverrun.Name = "tbOverrun";
      this.tbOverrun.ReadOnly = true;
      //
      // tbAbort
      //
      resources.ApplyResources(this.tbAbort, "tbAbort");
      this.tbAbort.Name = "tbAbort";
      this.tbAbort.ReadOnly = true;
      //
      // label11
      //
      resources.ApplyResources(this.label11, "label11");
      this.label11.Name = "label11";
      //
      // label10
      //
      resources.ApplyResources(this.label10, "label10");
      this.label10.Name = "label10";
      //
      // label2
      //
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      //
      // tbMsgRecv
      //
      resources.ApplyResources(this.tbMsgRecv, "tbMsgRecv");
      this.tbMsgRecv.Name = "tbMsgRecv";
      this.tbMsgRecv.ReadOnly = true;
      //
      // tbRecvTimeout
      //
      resources.ApplyResources(this.tbRecvTimeout, "tbRecvTimeout");
      this.tbRecvTimeout.Name = "tbRecvTimeout";
      this.tbRecvTimeout.ReadOnly = true;
      //
      // label3
      //
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      //
      // tbCRC
      //
      resources.ApplyResources(this.tbCRC, "tbCRC");
      this.tbCRC.Name = "tbCRC";
      this.tbCRC.ReadOnly = true;
      //
      // label1
      //
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      //
      // tabDrops
      //
      this.tabDrops.Controls.Add(this.spSelectedDrop);
      this.tabDrops.Controls.Add(this.label60);
      this.tabDrops.Controls.Add(this.label61);
      this.tabDrops.Controls.Add(this.label62);
      this.tabDrops.Controls.Add(this.label63);
      this.tabDrops.Controls.Add(this.label64);
      this.tabDrops.Controls.Add(this.label65);
      this.tabDrops.Controls.Add(this.label66);
      this.tabDrops.Controls.Add(this.label67);
      this.tabDrops.Controls.Add(this.label68);
      this.tabDrops.Controls.Add(this.label69);
      this.tabDrops.Controls.Add(this.label70);
      this.tabDrops.Controls.Add(this.label71);
      this.tabDrops.Controls.Add(this.label72);
      this.tabDrops.Controls.Add(this.label73);
      this.tabDrops.Controls.Add(this.label74);
      this.tabDrops.Controls.Add(this.label75);
      this.tabDrops.Controls.Add(this.label44);
      this.tabDrops.Controls.Add(this.label45);
      this.tabDrops.Controls.Add(this.label46);
      this.tabDrops.Controls.Add(this.label47);
      this.tabDrops.Controls.Add(this.label48);
      this.tabDrops.Controls.Add(this.label49);
      this.tabDrops.Controls.Add(this.label50);
      this.tabDrops.Controls.Add(this.label51);
      this.tabDrops.Controls.Add(this.label52);
      this.tabDrops.Controls.Add(this.label53);
      this.tabDrops.Controls.Add(this.label54);
      this.tabDrops.Controls.Add(this.label55);
      this.tabDrops.Controls.Add(this.label56);
      this.tabDrops.Controls.Add(this.label57);
      this.tabDrops.Controls.Add(this.label58);
      this.tabDrops.Controls.Add(this.label59);
      this.tabDrops.Controls.Add(this.label28);
      this.tabDrops.Controls.Add(this.label29);
      this.tabDrops.Controls.Add(this.label30);
      this.tabDrops.Controls.Add(this.label31);
      this.tabDrops.Controls.Add(this.label32);
      this.tabDrops.Controls.Add(this.label33);
      this.tabDrops.Controls.Add(this.label34);
      this.tabDrops.Controls.Add(this.label35);
      this.tabDrops.Controls.Add(this.label36);
      this.tabDrops.Controls.Add(this.label37);
      this.tabDrops.Controls.Add(this.label38);
      this.tabDrops.Controls.Add(this.label39);
      this.tabDrops.Controls.Add(this.label40);
      this.tabDrops.Controls.Add(this.label41);
      this.tabDrops.Controls.Add(this.label42);
      this.tabDrops.Controls.Add(this.label43);
      this.tabDrops.Controls.Add(this.label26);
      this.tabDrops.Controls.Add(this.label27);
      this.tabDrops.Controls.Add(this.label19);
      this.tabDrops.Controls.Add(this.label20);
      this.tabDrops.Controls.Add(this.label21);
      this.tabDrops.Controls.Add(this.label22);
      this.tabDrops.Controls.Add(this.label23);
      this.tabDrops.Controls.Add(this.label24);
      this.tabDrops.Controls.Add(this.label25);
      this.tabDrops.Controls.Add(this.label18);
      this.tabDrops.Controls.Add(this.label17);
      this.tabDrops.Controls.Add(this.label16);
      this.tabDrops.Controls.Add(this.label15);
      this.tabDrops.Controls.Add(this.label14);
      this.tabDrops.Controls.Add(this.label13);
      this.tabDrops.Controls.Add(this.label12);
      this.tabDrops.Controls.Add(this.rbBinary);
      this.tabDrops.Controls.Add(this.rbDecimal);
      this.tabDrops.Controls.Add(this.tbReg63);
      this.tabDrops.Controls.Add(this.tbReg62);
      this.tabDrops.Controls.Add(this.tbReg61);
      this.tabDrops.Controls.Add(this.tbReg60);
      this.tabDrops.Controls.Add(this.tbReg59);
      this.tabDrops.Controls.Add(this.tbReg58);
      this.tabDrops.Controls.Add(this.tbReg57);
      this.tabDrops.Controls.Add(this.tbReg56);
      this.tabDrops.Controls.Add(this.tbReg55);
      this.tabDrops.Controls.Add(this.tbReg54);
      this.tabDrops.Controls.Add(this.tbReg53);
      this.tabDrops.Controls.Add(this.tbReg52);
      this.tabDrops.Controls.Add(this.tbReg51);
      this.tabDrops.Controls.Add(this.tbReg50);
      this.tabDrops.Controls.Add(this.tbReg49);
      this.tabDrops.Controls.Add(this.tbReg48);
      this.tabDrops.Controls.Add(this.tbReg47);
      this.tabDrops.Controls.Add(this.tbReg46);
      this.tabDrops.Controls.Add(this.tbReg45);
      this.tabDrops.Controls.Add(this.tbReg44);
      this.tabDrops.Controls.Add(this.tbReg43);
      this.tabDrops.Controls.Add(this.tbReg42);
      this.tabDrops.Controls.Add(this.tbReg41);
      this.tabDrops.Controls.Add(this.tbReg40);
      this.tabDrops.Controls.Add(this.tbReg39);
      this.tabDrops.Controls.Add(this.tbReg38);
      this.tabDrops.Controls.Add(this.tbReg37);
      this.tabDrops.Controls.Add(this.tbReg36);
      this.tabDrops.Controls.Add(this.tbReg35);
      this.tabDrops.Controls.Add(this.tbReg34);
      this.tabDrops.Controls.Add(this.tbReg33);
      this.tabDrops.Controls.Add(this.tbReg32);
      this.tabDrops.Controls.Add(this.tbReg31);
      this.tabDrops.Controls.Add(this.tbReg30);
      this.tabDrops.Controls.Add(this.tbReg29);
      this.tabDrops.Controls.Add(this.tbReg28);
      this.tabDrops.Controls.Add(this.tbReg27);
      this.tabDrops.Controls.Add(this.tbReg26);
      this.tabDrops.Controls.Add(this.tbReg25);
      this.tabDrops.Controls.Add(this.tbReg24);
      this.tabDrops.Controls.Add(this.tbReg23);
      this.tabDrops.Controls.Add(this.tbReg22);
      this.tabDrops.Controls.Add(this.tbReg21);
      this.tabDrops.Controls.Add(this.tbReg20);
      this.tabDrops.Controls.Add(this.tbReg19);
      this.tabDrops.Controls.Add(this.tbReg18);
      this.tabDrops.Controls.Add(this.tbReg17);
      this.tabDrops.Controls.Add(this.tbReg16);
      this.tabDrops.Controls.Add(this.tbReg15);
      this.tabDrops.Controls.Add(this.tbReg14);
      this.tabDrops.Controls.Add(this.tbReg13);
      this.tabDrops.Controls.Add(this.tbReg12);
      this.tabDrops.Controls.Add(this.tbReg11);
      this.tabDrops.Controls.Add(this.tbReg10);
      this.tabDrops.Controls.Add(this.tbReg9);
      this.tabDrops.Controls.Add(this.tbReg8);
      this.tabDrops.Controls.Add(this.tbReg7);
      this.tabDrops.Controls.Add(this.tbReg6);
      this.tabDrops.Controls.Add(this.tbReg5);
      this.tabDrops.Controls.Add(this.tbReg4);
      this.tabDrops.Controls.Add(this.tbReg3);
      this.tabDrops.Controls.Add(this.tbReg2);
      this.tabDrops.Controls.Add(this.tbReg1);
      this.tabDrops.Controls.Add(this.tbReg0);
      this.tabDrops.Controls.Add(this.tbDropActive);
      this.tabDrops.Controls.Add(this.label5);
      this.tabDrops.InactiveBackColor = System.Drawing.Color.Empty;
      this.tabDrops.InactiveTextBackColor = System.Drawing.Color.Empty;
      this.tabDrops.InactiveTextColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.tabDrops, "tabDrops");
      this.tabDrops.Name = "tabDrops";
      this.tabDrops.SelectBackColor = System.Drawing.Color.Empty;
      this.tabDrops.Selected = false;
      this.tabDrops.SelectTextBackColor = System.Drawing.Color.Empty;
      this.tabDrops.SelectTextColor = System.Drawing.Color.Empty;
      //
      // spSelectedDrop
      //
      resources.ApplyResources(this.spSelectedDrop, "spSelectedDrop");
      this.spSelectedDrop.Maximum = new decimal(new int[] { 55, 0, 0, 0 });
      this.spSelectedDrop.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
      this.spSelectedDrop.Name = "spSelectedDrop";
      this.spSelectedDrop.Value = new decimal(new int[] { 1, 0, 0, 0 });
      this.spSelectedDrop.ValueChanged += new System.EventHandler(this.spSelectedDrop_ValueChanged);
      //
      // label60 .. label75
      //
      resources.ApplyResources(this.label60, "label60");
      this.label60.Name = "label60";
      resources.ApplyResources(this.label61, "label61");
      this.label61.Name = "label61";
      resources.ApplyResources(this.label62, "label62");
      this.label62.Name = "label62";
      resources.ApplyResources(this.label63, "label63");
      this.label63.Name = "label63";
      resources.ApplyResources(this.label64, "label64");
      this.label64.Name = "label64";
      resources.ApplyResources(this.label65, "label65");
      this.label65.Name = "label65";
      resources.ApplyResources(this.label66, "label66");
      this.label66.Name = "label66";
      resources.ApplyResources(this.label67, "label67");
      this.label67.Name = "label67";
      resources.ApplyResources(this.label68, "label68");
      this.label68.Name = "label68";
      resources.ApplyResources(this.label69, "label69");
      this.label69.Name = "label69";
      resources.ApplyResources(this.label70, "label70");
      this.label70.Name = "label70";
      resources.ApplyResources(this.label71, "label71");
      this.label71.Name = "label71";
      resources.ApplyResources(this.label72, "label72");
      this.label72.Name = "label72";
      resources.ApplyResources(this.label73, "label73");
      this.label73.Name = "label73";
      resources.ApplyResources(this.label74, "label74");
      this.label74.Name = "label74";
      resources.ApplyResources(this.label75, "label75");
      this.label75.Name = "label75";
      //
      // label44 .. label59
      //
      resources.ApplyResources(this.label44, "label44");
      this.label44.Name = "label44";
      resources.ApplyResources(this.label45, "label45");
      this.label45.Name = "label45";
      resources.ApplyResources(this.label46, "label46");
      this.label46.Name = "label46";
      resources.ApplyResources(this.label47, "label47");
      this.label47.Name = "label47";
      resources.ApplyResources(this.label48, "label48");
      this.label48.Name = "label48";
      resources.ApplyResources(this.label49, "label49");
      this.label49.Name = "label49";
      resources.ApplyResources(this.label50, "label50");
      this.label50.Name = "label50";
      resources.ApplyResources(this.label51, "label51");
      this.label51.Name = "label51";
      resources.ApplyResources(this.label52, "label52");
      this.label52.Name = "label52";
      resources.ApplyResources(this.label53, "label53");
      this.label53.Name = "label53";
      resources.ApplyResources(this.label54, "label54");
      this.label54.Name = "label54";
      resources.ApplyResources(this.label55, "label55");
      this.label55.Name = "label55";
      resources.ApplyResources(this.label56, "label56");
      this.label56.Name = "label56";
      resources.ApplyResources(this.label57, "label57");
      this.label57.Name = "label57";
      resources.ApplyResources(this.label58, "label58");
      this.label58.Name = "label58";
      resources.ApplyResources(this.label59, "label59");
      this.label59.Name = "label59";
      //
      // label28 .. label43
      //
      resources.ApplyResources(this.label28, "label28");
      this.label28.Name = "label28";
      resources.ApplyResources(this.label29, "label29");
      this.label29.Name = "label29";
      resources.ApplyResources(this.label30, "label30");
      this.label30.Name = "label30";
      resources.ApplyResources(this.label31, "label31");
      this.label31.Name = "label31";
      resources.ApplyResources(this.label32, "label32");
      this.label32.Name = "label32";
      resources.ApplyResources(this.label33, "label33");
      this.label33.Name = "label33";
      resources.ApplyResources(this.label34, "label34");
      this.label34.Name = "label34";
      resources.ApplyResources(this.label35, "label35");
      this.label35.Name = "label35";
      resources.ApplyResources(this.label36, "label36");
      this.label36.Name = "label36";
      resources.ApplyResources(this.label37, "label37");
      this.label37.Name = "label37";
      resources.ApplyResources(this.label38, "label38");
      this.label38.Name = "label38";
      resources.ApplyResources(this.label39, "label39");
      this.label39.Name = "label39";
      resources.ApplyResources(this.label40, "label40");
      this.label40.Name = "label40";
      resources.ApplyResources(this.label41, "label41");
      this.label41.Name = "label41";
      resources.ApplyResources(this.label42, "label42");
      this.label42.Name = "label42";
      resources.ApplyResources(this.label43, "label43");
      this.label43.Name = "label43";
      //
      // label26, label27
      //
      resources.ApplyResources(this.label26, "label26");
      this.label26.Name = "label26";
      resources.ApplyResources(this.label27, "label27");
      this.label27.Name = "label27";
      //
      // label19 .. label25
      //
      resources.ApplyResources(this.label19, "label19");
      this.label19.Name = "label19";
      resources.ApplyResources(this.label20, "label20");
      this.label20.Name = "label20";
      resources.ApplyResources(this.label21, "label21");
      this.label21.Name = "label21";
      resources.ApplyResources(this.label22, "label22");
      this.label22.Name = "label22";
      resources.ApplyResources(this.label23, "label23");
      this.label23.Name = "label23";
      resources.ApplyResources(this.label24, "label24");
      this.label24.Name = "label24";
      resources.ApplyResources(this.label25, "label25");
      this.label25.Name = "label25";
      //
      // label18 .. label12
      //
      resources.ApplyResources(this.label18, "label18");
      this.label18.Name = "label18";
      resources.ApplyResources(this.label17, "label17");
      this.label17.Name = "label17";
      resources.ApplyResources(this.label16, "label16");
      this.label16.Name = "label16";
      resources.ApplyResources(this.label15, "label15");
      this.label15.Name = "label15";
      resources.ApplyResources(this.label14, "label14");
      this.label14.Name = "label14";
      resources.ApplyResources(this.label13, "label13");
      this.label13.Name = "label13";
      resources.ApplyResources(this.label12, "label12");
      this.label12.Name = "label12";
      //
      // rbBinary
      //
      resources.ApplyResources(this.rbBinary, "rbBinary");
      this.rbBinary.Name = "rbBinary";
      //
      // rbDecimal
      //
      resources.ApplyResources(this.rbDecimal, "rbDecimal");
      this.rbDecimal.Checked = true;
      this.rbDecimal.Name = "rbDecimal";
      this.rbDecimal.TabStop = true;
      this.rbDecimal.CheckedChanged += new System.EventHandler(this.rbDecimal_CheckedChanged);
      //
      // tbReg63 .. tbReg48
      //
      resources.ApplyResources(this.tbReg63, "tbReg63");
      this.tbReg63.Name = "tbReg63";
      this.tbReg63.ReadOnly = true;
      resources.ApplyResources(this.tbReg62, "tbReg62");
      this.tbReg62.Name = "tbReg62";
      this.tbReg62.ReadOnly = true;
      resources.ApplyResources(this.tbReg61, "tbReg61");
      this.tbReg61.Name = "tbReg61";
      this.tbReg61.ReadOnly = true;
      resources.ApplyResources(this.tbReg60, "tbReg60");
      this.tbReg60.Name = "tbReg60";
      this.tbReg60.ReadOnly = true;
      resources.ApplyResources(this.tbReg59, "tbReg59");
      this.tbReg59.Name = "tbReg59";
      this.tbReg59.ReadOnly = true;
      resources.ApplyResources(this.tbReg58, "tbReg58");
      this.tbReg58.Name = "tbReg58";
      this.tbReg58.ReadOnly = true;
      resources.ApplyResources(this.tbReg57, "tbReg57");
      this.tbReg57.Name = "tbReg57";
      this.tbReg57.ReadOnly = true;
      resources.ApplyResources(this.tbReg56, "tbReg56");
      this.tbReg56.Name = "tbReg56";
      this.tbReg56.ReadOnly = true;
      resources.ApplyResources(this.tbReg55, "tbReg55");
      this.tbReg55.Name = "tbReg55";
      this.tbReg55.ReadOnly = true;
      resources.ApplyResources(this.tbReg54, "tbReg54");
      this.tbReg54.Name = "tbReg54";
      this.tbReg54.ReadOnly = true;
      resources.ApplyResources(this.tbReg53, "tbReg53");
      this.tbReg53.Name = "tbReg53";
      this.tbReg53.ReadOnly = true;
      resources.ApplyResources(this.tbReg52, "tbReg52");
      this.tbReg52.Name = "tbReg52";
      this.tbReg52.ReadOnly = true;
      resources.ApplyResources(this.tbReg51, "tbReg51");
      this.tbReg51.Name = "tbReg51";
      this.tbReg51.ReadOnly = true;
      resources.ApplyResources(this.tbReg50, "tbReg50");
      this.tbReg50.Name = "tbReg50";
      this.tbReg50.ReadOnly = true;
      resources.ApplyResources(this.tbReg49, "tbReg49");
      this.tbReg49.Name = "tbReg49";
      this.tbReg49.ReadOnly = true;
      resources.ApplyResources(this.tbReg48, "tbReg48");
      this.tbReg48.Name = "tbReg48";
      this.tbReg48.ReadOnly = true;
      //
      // tbReg47 .. tbReg32
      //
      resources.ApplyResources(this.tbReg47, "tbReg47");
      this.tbReg47.Name = "tbReg47";
      this.tbReg47.ReadOnly = true;
      resources.ApplyResources(this.tbReg46, "tbReg46");
      this.tbReg46.Name = "tbReg46";
      this.tbReg46.ReadOnly = true;
      resources.ApplyResources(this.tbReg45, "tbReg45");
      this.tbReg45.Name = "tbReg45";
      this.tbReg45.ReadOnly = true;
      resources.ApplyResources(this.tbReg44, "tbReg44");
      this.tbReg44.Name = "tbReg44";
      this.tbReg44.ReadOnly = true;
      resources.ApplyResources(this.tbReg43, "tbReg43");
      this.tbReg43.Name = "tbReg43";
      this.tbReg43.ReadOnly = true;
      resources.ApplyResources(this.tbReg42, "tbReg42");
      this.tbReg42.Name = "tbReg42";
      this.tbReg42.ReadOnly = true;
      resources.ApplyResources(this.tbReg41, "tbReg41");
      this.tbReg41.Name = "tbReg41";
      this.tbReg41.ReadOnly = true;
      resources.ApplyResources(this.tbReg40, "tbReg40");
      this.tbReg40.Name = "tbReg40";
      this.tbReg40.ReadOnly = true;
      resources.ApplyResources(this.tbReg39, "tbReg39");
      this.tbReg39.Name = "tbReg39";
      this.tbReg39.ReadOnly = true;
      resources.ApplyResources(this.tbReg38, "tbReg38");
      this.tbReg38.Name = "tbReg38";
      this.tbReg38.ReadOnly = true;
      resources.ApplyResources(this.tbReg37, "tbReg37");
      this.tbReg37.Name = "tbReg37";
      this.tbReg37.ReadOnly = true;
      resources.ApplyResources(this.tbReg36, "tbReg36");
      this.tbReg36.Name = "tbReg36";
      this.tbReg36.ReadOnly = true;
      resources.ApplyResources(this.tbReg35, "tbReg35");
      this.tbReg35.Name = "tbReg35";
      this.tbReg35.ReadOnly = true;
      resources.ApplyResources(this.tbReg34, "tbReg34");
      this.tbReg34.Name = "tbReg34";
      this.tbReg34.ReadOnly = true;
      resources.ApplyResources(this.tbReg33, "tbReg33");
      this.tbReg33.Name = "tbReg33";
      this.tbReg33.ReadOnly = true;
      resources.ApplyResources(this.tbReg32, "tbReg32");
      this.tbReg32.Name = "tbReg32";
      this.tbReg32.ReadOnly = true;
      //
      // tbReg31 .. tbReg16
      //
      resources.ApplyResources(this.tbReg31, "tbReg31");
      this.tbReg31.Name = "tbReg31";
      this.tbReg31.ReadOnly = true;
      resources.ApplyResources(this.tbReg30, "tbReg30");
      this.tbReg30.Name = "tbReg30";
      this.tbReg30.ReadOnly = true;
      resources.ApplyResources(this.tbReg29, "tbReg29");
      this.tbReg29.Name = "tbReg29";
      this.tbReg29.ReadOnly = true;
      resources.ApplyResources(this.tbReg28, "tbReg28");
      this.tbReg28.Name = "tbReg28";
      this.tbReg28.ReadOnly = true;
      resources.ApplyResources(this.tbReg27, "tbReg27");
      this.tbReg27.Name = "tbReg27";
      this.tbReg27.ReadOnly = true;
      resources.ApplyResources(this.tbReg26, "tbReg26");
      this.tbReg26.Name = "tbReg26";
      this.tbReg26.ReadOnly = true;
      resources.ApplyResources(this.tbReg25, "tbReg25");
      this.tbReg25.Name = "tbReg25";
      this.tbReg25.ReadOnly = true;
      resources.ApplyResources(this.tbReg24, "tbReg24");
      this.tbReg24.Name = "tbReg24";
      this.tbReg24.ReadOnly = true;
      resources.ApplyResources(this.tbReg23, "tbReg23");
      this.tbReg23.Name = "tbReg23";
      this.tbReg23.ReadOnly = true;
      resources.ApplyResources(this.tbReg22, "tbReg22");
      this.tbReg22.Name = "tbReg22";
      this.tbReg22.ReadOnly = true;
      resources.ApplyResources(this.tbReg21, "tbReg21");
      this.tbReg21.Name = "tbReg21";
      this.tbReg21.ReadOnly = true;
      resources.ApplyResources(this.tbReg20, "tbReg20");
      this.tbReg20.Name = "tbReg20";
      this.tbReg20.ReadOnly = true;
      resources.ApplyResources(this.tbReg19, "tbReg19");
      this.tbReg19.Name = "tbReg19";
      this.tbReg19.ReadOnly = true;
      resources.ApplyResources(this.tbReg18, "tbReg18");
      this.tbReg18.Name = "tbReg18";
      this.tbReg18.ReadOnly = true;
      resources.ApplyResources(this.tbReg17, "tbReg17");
      this.tbReg17.Name = "tbReg17";
      this.tbReg17.ReadOnly = true;
      resources.ApplyResources(this.tbReg16, "tbReg16");
      this.tbReg16.Name = "tbReg16";
      this.tbReg16.ReadOnly = true;
      //
      // tbReg15 .. tbReg0
      //
      resources.ApplyResources(this.tbReg15, "tbReg15");
      this.tbReg15.Name = "tbReg15";
      this.tbReg15.ReadOnly = true;
      resources.ApplyResources(this.tbReg14, "tbReg14");
      this.tbReg14.Name = "tbReg14";
      this.tbReg14.ReadOnly = true;
      resources.ApplyResources(this.tbReg13, "tbReg13");
      this.tbReg13.Name = "tbReg13";
      this.tbReg13.ReadOnly = true;
      resources.ApplyResources(this.tbReg12, "tbReg12");
      this.tbReg12.Name = "tbReg12";
      this.tbReg12.ReadOnly = true;
      resources.ApplyResources(this.tbReg11, "tbReg11");
      this.tbReg11.Name = "tbReg11";
      this.tbReg11.ReadOnly = true;
      resources.ApplyResources(this.tbReg10, "tbReg10");
      this.tbReg10.Name = "tbReg10";
      this.tbReg10.ReadOnly = true;
      resources.ApplyResources(this.tbReg9, "tbReg9");
      this.tbReg9.Name = "tbReg9";
      this.tbReg9.ReadOnly = true;
      resources.ApplyResources(this.tbReg8, "tbReg8");
      this.tbReg8.Name = "tbReg8";
      this.tbReg8.ReadOnly = true;
      resources.ApplyResources(this.tbReg7, "tbReg7");
      this.tbReg7.Name = "tbReg7";
      this.tbReg7.ReadOnly = true;
      resources.ApplyResources(this.tbReg6, "tbReg6");
      this.tbReg6.Name = "tbReg6";
      this.tbReg6.ReadOnly = true;
      resources.ApplyResources(this.tbReg5, "tbReg5");
      this.tbReg5.Name = "tbReg5";
      this.tbReg5.ReadOnly = true;
      resources.ApplyResources(this.tbReg4, "tbReg4");
      this.tbReg4.Name = "tbReg4";
      this.tbReg4.ReadOnly = true;
      resources.ApplyResources(this.tbReg3, "tbReg3");
      this.tbReg3.Name = "tbReg3";
      this.tbReg3.ReadOnly = true;
      resources.ApplyResources(this.tbReg2, "tbReg2");
      this.tbReg2.Name = "tbReg2";
      this.tbReg2.ReadOnly = true;
      resources.ApplyResources(this.tbReg1, "tbReg1");
      this.tbReg1.Name = "tbReg1";
      this.tbReg1.ReadOnly = true;
      resources.ApplyResources(this.tbReg0, "tbReg0");
      this.tbReg0.Name = "tbReg0";
      this.tbReg0.ReadOnly = true;
      //
      // tbDropActive
      //
      resources.ApplyResources(this.tbDropActive, "tbDropActive");
      this.tbDropActive.BackColor = System.Drawing.Color.Red;
      this.tbDropActive.UnknownColor = System.Drawing.SystemColors.Control;
      this.tbDropActive.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.tbDropActive.KoColor = System.Drawing.Color.Red;
      this.tbDropActive.Name = "tbDropActive";
      this.tbDropActive.OnlineColor = System.Drawing.Color.LimeGreen;
      this.tbDropActive.ReadOnly = true;
      this.tbDropActive.State = StatusTextBox.E_STATE.UKNOWN;
      //
      // label5
      //
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      //
      // tabHex
      //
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
      // PcLinkInterfaceControl
      //
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tabControl1);
      this.Name = "PcLinkInterfaceControl";
      this.tabControl1.ResumeLayout(false);
      this.tabConf.ResumeLayout(false);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.spDropDepth)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.spDropNr)).EndInit();
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.tabDrops.ResumeLayout(false);
      this.tabDrops.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.spSelectedDrop)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
