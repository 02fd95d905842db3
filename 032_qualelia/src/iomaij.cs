/*
 * Displays and edits one I/O interface object, showing a configuration tab with a live picture of
 * the board's LEDs, a diagnostics tab (or, for DAQ-type interfaces, a DAQ tab), and a hex memory
 * viewer. iomax loads the object, chooses the board image, the LED layout and the tabs, then
 * starts the repaint timer, and iomay writes edited values back and stops the timer. ionl takes a
 * diagnose provider, fills the PCI and firmware fields, starts a DAQ status read on a pool thread
 * for DAQ interfaces, and registers polling requests through SetupDiagnoseRequests. The provider
 * hands results to iomac, which ignores any request id other than cqm and decodes the bytes into
 * the LED, segment and colour fields. The paint handler draws those fields over the board image,
 * and the hex view reads and writes memory through the same provider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.View.Utility;
using qualelia.Driver;
using cytaRio.Shared.Gui.Controls;
using qualelia;
using cytaRio.Shared.Gui.Controls.Tree;
using Keys = System.Windows.Forms.Keys;
using qualelia.Logging;

public partial class iomaij : UserControl, iomid, iomih, iomii
{
    /// <summary>
    /// Named values for the numeric interface kinds that iomax reads from iocm and that drive every
    /// layout and decoding branch below.
    /// </summary>
    private const iocwp FobDInterface = (iocwp)0;
    private const iocwp FobDPciExpress = (iocwp)1;
    private const iocwp FobExpressCard34 = (iocwp)3;
    private const iocwp DaqSInterface = (iocwp)4;
    private const iocwp FobUsbInterface = (iocwp)5;
    private const iocwp DaqInterface = (iocwp)6;

    /// <summary>
    /// Command ids passed to DoCommand and DoCommandEx; each call site expects the result type it
    /// casts to, such as PciInfo, CFobDBoardDiag, a string array or CDAQStatus.
    /// </summary>
    private const qualelia.DiagCommandType CmdDiagnose = (qualelia.DiagCommandType)5;
    private const qualelia.DiagCommandType CmdFirmwareInfo = (qualelia.DiagCommandType)61;
    private const qualelia.DiagCommandType CmdMemoryTest = (qualelia.DiagCommandType)73;
    private const qualelia.DiagCommandType CmdSetDaqSettings = (qualelia.DiagCommandType)116;
    private const qualelia.DiagCommandType CmdGetDaqStatus = (qualelia.DiagCommandType)117;
    private const qualelia.DiagCommandType CmdDaqReset = (qualelia.DiagCommandType)118;
    private const qualelia.DiagCommandType CmdPciInfo = (qualelia.DiagCommandType)165;

    /// <summary>
    /// Request kinds placed in DiagnoseRequest objects: register reads for FOB boards, memory reads
    /// for DAQ interfaces and the hex view, and the board diagnose request sent with CmdDiagnose.
    /// </summary>
    private const qualelia.DiagnoseRequestType RequestRegister = (qualelia.DiagnoseRequestType)0;
    private const qualelia.DiagnoseRequestType RequestMemory = (qualelia.DiagnoseRequestType)1;
    private const qualelia.DiagnoseRequestType RequestBoardDiag = (qualelia.DiagnoseRequestType)56;

    private const qualelia.DAQSResetMode DaqReboot = (qualelia.DAQSResetMode)1;

    /// <summary>
    /// Module types searched for in iomax to find the DAQ module, and the multi-station mode in
    /// which a changed setting must pass the iocdk check or is reverted.
    /// </summary>
    private const qualelia.IoConfiguration.ModuleType DaqSModuleType = (qualelia.IoConfiguration.ModuleType)274;
    private const qualelia.IoConfiguration.ModuleType DaqModuleType = (qualelia.IoConfiguration.ModuleType)301;
    private const qualelia.IoConfiguration.MultiStationMode RestrictedMultiStation = (qualelia.IoConfiguration.MultiStationMode)2;
    private const qualelia.IoConfiguration.PcInterfaceType FobDPcInterface = (qualelia.IoConfiguration.PcInterfaceType)41;
    private const cytaRio.Shared.Gui.Controls.Tree.SignalTreeFilter LedSignalFilter = (cytaRio.Shared.Gui.Controls.Tree.SignalTreeFilter)2;

    /// <summary>
    /// Flag values of the settings type; btSetIP starts at SettingsNone and ORs in the other two,
    /// so one command can carry network settings, the remote desktop setting, both, or neither.
    /// </summary>
    private const CDAQNetworkSettings.SettingsType SettingsNone = (CDAQNetworkSettings.SettingsType)0;
    private const CDAQNetworkSettings.SettingsType SettingsNetwork = (CDAQNetworkSettings.SettingsType)1;
    private const CDAQNetworkSettings.SettingsType SettingsRemoteDesktop = (CDAQNetworkSettings.SettingsType)2;

    /// <summary>
    /// Mode used by cbIntMode_SelectedIndexChanged when the combo box has no selected item or its
    /// text matches none of the loaded mode names.
    /// </summary>
    private const iocaha DefaultInterruptMode = (iocaha)3;

    /// <summary>
    /// Horizontal pixel positions at the top edge of the board picture where ioou draws the two
    /// status icons when iomak or iomal is set.
    /// </summary>
    private const int OutIconX = 121;
    private const int MirrorIconX = 218;

    /// <summary>
    /// The interface object now shown; iomax replaces it, and almost every handler casts it to
    /// iocarg or iocarl to read or change its properties.
    /// </summary>
    protected iocwr cqj;
    /// <summary>
    /// Localized interrupt mode names; entry i stands for the mode value i + 1, and every method
    /// that maps between combo box text and mode relies on that offset.
    /// </summary>
    private string[] interruptModes;
    private iocwp interfaceKind;
    /// <summary>
    /// The polling request set last handed to the provider; element 0 also supplies the id and
    /// window used for hex view reads and writes.
    /// </summary>
    protected qualelia.DiagnoseRequest[] cqn;
    /// <summary>
    /// Image lists built in the constructor: cqo holds 13x13 rotary switch frames, cqp 4x4 LED dots
    /// and cqq 16x16 LED legend icons.
    /// </summary>
    protected ImageList cqo;
    protected ImageList cqp;
    protected ImageList cqq;
    private CIoConfig ioConfig;
    private iocaoz daqsModule;
    private Font labelFont;
    /// <summary>
    /// Rotary switch position decoded from the high nibble of a status byte, so it stays within 0
    /// to 15 and can index both switch text tables; any nonzero value locks the network settings.
    /// </summary>
    private byte rotarySwitch;
    private DaqsState daqsState;
    /// <summary>
    /// Set while a DAQ status read or a settings write is running; UpdateDaqsNetworkControls
    /// disables all network controls while it is true.
    /// </summary>
    private bool daqsBusy;
    protected ImageList iomw;
    protected ImageList iomx;
    protected Image iomy;
    /// <summary>
    /// LED state per row and per link or LED, reshaped by iomax (three rows of four for DAQ, four
    /// rows of iocd entries otherwise) and filled by iomac; a zero entry draws the off frame.
    /// </summary>
    protected byte[][] iomae;
    /// <summary>
    /// Seven-segment mask: bits 0 to 6 come from the first status byte and bit 7 from another
    /// status byte; ioou draws one segment frame per set bit.
    /// </summary>
    protected byte iomaf;
    protected byte iomag;
    /// <summary>
    /// Red, green and blue of the board's RGB LED, each built from a nibble so the value lies
    /// between 15 and 255.
    /// </summary>
    protected int iomah;
    protected int iomai;
    protected int iomaj;
    /// <summary>
    /// Icon flags decoded from the second status register; iomac clears both on every call before
    /// deciding whether to set them again.
    /// </summary>
    protected bool iomak;
    protected bool iomal;
    protected Image iomam;
    protected Image ioman;
    private global::HexViewer hexView;
    /// <summary>
    /// Id of the request set the provider is polling; -1 means none, and iomac drops results whose
    /// id differs, so replies for an older set never reach the display.
    /// </summary>
    protected int cqm = -1;
    private global::dorraDor.SignalTreeComboBox[] pda1LedSelectors = new global::dorraDor.SignalTreeComboBox[3];
    private global::dorraDor.SignalTreeComboBox[] pda2LedSelectors = new global::dorraDor.SignalTreeComboBox[3];
    /// <summary>
    /// Vertical pixel positions of the link columns on the board image; ioot replaces it per board,
    /// and ioou draws no more links than it has entries.
    /// </summary>
    protected int[] iomz = new int[] { 62, 102, 143, 183 };
    /// <summary>
    /// Horizontal pixel positions of the LED rows, one per row of iomae; ioot resets it to four
    /// rows for FOB-D boards and one row for USB.
    /// </summary>
    protected int[] iomaa = new int[] { 1, 12, 23 };
    /// <summary>
    /// Position of the seven-segment display; ioot sets both to -1 for boards without one, and ioou
    /// skips the display whenever cqx is negative.
    /// </summary>
    protected int iomab = 30;
    protected int cqx = 12;
    /// <summary>
    /// Top-left corner of the RGB LED overlay; ioou fills a 10x10 square one pixel inside it before
    /// drawing the LED frame image over it.
    /// </summary>
    protected Point iomad = new Point(402, 5);
    /// <summary>
    /// Receives the most recent memory read; its initial 1024 zero bytes seed the hex view created
    /// in CreateHexView.
    /// </summary>
    private byte[] memBuffer = new byte[1024];
    /// <summary>
    /// Per memory region, the first visible address and the cursor offset saved by
    /// SaveHexViewPosition so that returning to a region restores the view; both have one slot per
    /// entry of memRegionNames.
    /// </summary>
    private int[] regionOffsets = new int[11];
    private int[] regionCursors = new int[11];
    /// <summary>
    /// Default region names; for DAQ interfaces iomax replaces the combo box text of entry 0, and
    /// SetMemRegionCount uses generic "n:" labels beyond this table.
    /// </summary>
    private string[] memRegionNames = new string[] { " 0: PLX chip registers", " 1: FPGA registers", " 2: Card memory", " 3: Link 0 DMA RX memory", " 4: Link 0 DMA TX memory", " 5: Link 1 DMA RX memory", " 6: Link 1 DMA TX memory", " 7: Link 2 DMA RX memory", " 8: Link 2 DMA TX memory", " 9: Link 3 DMA RX memory", "10: Link 3 DMA TX memory" };

    public iomaij()
    {
        // Designer setup must run first because every statement below uses controls created there.
        InitializeComponent();
        interfaceKind = FobDInterface;
        labelFont = new Font("Calibri", 6f, FontStyle.Bold);
        string modes = global::iomf.ioma("InterruptModes");
        // The resource string holds all mode names separated by backslashes; the order of the
        // pieces defines the mode values, so item i maps to mode i + 1.
        interruptModes = modes.Split(new char[] { '\\' });
        iombp.Items.AddRange(interruptModes);
        // InitializeComponent normally creates components; the guard makes sure the image lists
        // below get a container, which Dispose releases.
        if (components == null)
        {
            components = new System.ComponentModel.Container();
        }
        Image segmentStrip = global::iomf.dye("7segment_Y.png");
        iomw = new ImageList(components);
        iomw.ColorDepth = ColorDepth.Depth24Bit;
        iomw.TransparentColor = Color.Magenta;
        // Frames are 14x17 pixels; ioou draws frame 8 as the blank digit and frames 0 to 7 as the
        // single segments.
        iomw.ImageSize = new Size(14, 17);
        iomw.Images.AddStrip(segmentStrip);
        Image ledStrip = global::iomf.dye("smallleds.bmp");
        iomx = new ImageList(components);
        iomx.ColorDepth = ColorDepth.Depth8Bit;
        iomx.ImageSize = new Size(8, 8);
        iomx.Images.AddStrip(ledStrip);
        Image daqsSmallStrip = global::iomf.dye("DAQS_4x4.png");
        cqp = new ImageList(components);
        cqp.ColorDepth = ColorDepth.Depth32Bit;
        cqp.ImageSize = new Size(4, 4);
        cqp.Images.AddStrip(daqsSmallStrip);
        Image daqsSwitchStrip = global::iomf.dye("DAQS_13x13.png");
        cqo = new ImageList(components);
        cqo.ColorDepth = ColorDepth.Depth32Bit;
        cqo.ImageSize = new Size(13, 13);
        cqo.Images.AddStrip(daqsSwitchStrip);
        // Appends three rotated copies of the first four switch frames (90, 180 and 270 degrees),
        // so the list ends with frames 4 to 15 and the 16 switch positions can each select their
        // own frame.
        for (int i = 0; i < 4; i++)
        {
            Image rotated = cqo.Images[i];
            rotated.RotateFlip(RotateFlipType.Rotate90FlipNone);
            cqo.Images.Add(rotated);
        }
        for (int i = 0; i < 4; i++)
        {
            Image rotated = cqo.Images[i];
            rotated.RotateFlip(RotateFlipType.Rotate180FlipNone);
            cqo.Images.Add(rotated);
        }
        for (int i = 0; i < 4; i++)
        {
            Image rotated = cqo.Images[i];
            rotated.RotateFlip(RotateFlipType.Rotate270FlipNone);
            cqo.Images.Add(rotated);
        }
        Image daqsLedStrip = global::iomf.dye("DAQS_16x16.png");
        cqq = new ImageList(components);
        cqq.ColorDepth = ColorDepth.Depth32Bit;
        cqq.ImageSize = new Size(16, 16);
        cqq.Images.AddStrip(daqsLedStrip);
        // The legend pictures for both LED groups share the first three 16x16 icons, so both
        // groups look the same.
        pbPDA1Green.Image = cqq.Images[0];
        pbPDA1Orange.Image = cqq.Images[1];
        pbPDA1Red.Image = cqq.Images[2];
        pbPDA2Green.Image = cqq.Images[0];
        pbPDA2Orange.Image = cqq.Images[1];
        pbPDA2Red.Image = cqq.Images[2];
        TabControlStyle.Style(tabControl1);
        tabControl1.SelectedTab = tabConfig;
        tabControl1.ImageList = SignalTreeImageList.List;
        tabConfig.ImageIndex = 13;
        tabDiag.ImageIndex = 57;
        tabDAQS.ImageIndex = 57;
        tabHex.ImageIndex = 56;
        // The DAQ tab is hidden until iomax sees a DAQ-type interface; iomax then swaps it with
        // the diagnostics tab at index 1.
        if (tabControl1.TabPages.Contains(tabDAQS))
        {
            tabControl1.TabPages.Remove(tabDAQS);
        }
        iomy = global::iomf.dye("rgbled.png");
        iomam = global::iomf.dye("FOB_OUT.png");
        ioman = global::iomf.dye("FOB_MIRROR.png");
        // The double-click toggle on the board picture is only attached when the process was
        // started with the /production argument, compared without regard to case.
        foreach (string arg in Environment.GetCommandLineArgs())
        {
            if (arg.ToLower() == "/production")
            {
                iomaw.DoubleClick += new EventHandler(boardPicture_DoubleClick);
                break;
            }
        }
        // Fills the region combo with all eleven names; iomax later trims it to the regions the
        // loaded interface reports.
        SetMemRegionCount(11);
        cbMemRegion.SelectedIndex = 1;
        cbRDPSetting.Items.Add(global::iomf.ioma("RDPDisabled"));
        cbRDPSetting.Items.Add(global::iomf.ioma("RDPAllowAll"));
        cbRDPSetting.Items.Add(global::iomf.ioma("RDPAllowSecure"));
        // Assigning through the property, not the field, runs the setter, which resets the
        // no-service panel and enables both control panels.
        DaqsStatus = DaqsState.None;
        // Replaces the six placeholder combo boxes with signal tree selectors; the arrays keep
        // green, orange and red in that order for each group.
        CreateLedSelectors();
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // The hex view exists only after OnLoad; it is sized to fill the tab below the region
        // combo and centred horizontally.
        CreateHexView();
        hexView.Height = ((Control)tabHex).ClientSize.Height - cbMemRegion.Bottom - 6;
        hexView.Location = new Point(((Control)tabHex).Width / 2 - hexView.Width / 2, cbMemRegion.Bottom + 5);
    }

    /// <summary>
    /// Writes edits back into cqj: LED signal choices for DAQ interfaces, the watchdog flag for
    /// others. It then saves the hex position, closes any pending write form and stops repainting.
    /// </summary>
    public void iomay()
    {
        SaveHexViewPosition();
        // Index i of each selector array is written to index i of ioce or iocf, the same pairing
        // iomax used when loading them.
        if (interfaceKind == DaqSInterface || interfaceKind == DaqInterface)
        {
            for (int i = 0; i < pda1LedSelectors.Length; i++)
            {
                cqj.ioco.ioce[i] = pda1LedSelectors[i].Value;
            }
            for (int i = 0; i < pda2LedSelectors.Length; i++)
            {
                cqj.ioco.iocf[i] = pda2LedSelectors[i].Value;
            }
        }
        else
        {
            cqj.iocl = ckWatchdog.Checked;
        }
        hexView.CloseWriteForm();
        timer.Enabled = false;
    }

    /// <summary>
    /// Loads a new interface into the control. When the selection is an iocarg it wins over data.
    /// Calling again with the same object only refreshes the settings and restarts the timer, so
    /// the LED arrays, region list and board image are kept.
    /// </summary>
    public void iomax(object data, object selection)
    {
        if (selection is iocarg)
        {
            data = selection;
        }
        iocwr newInterface = data as iocwr;
        // Compared before cqj is overwritten; a true value later skips the costly layout rebuild.
        bool sameInterface = (object)newInterface == (object)cqj;
        cqj = newInterface;
        interfaceKind = cqj.iocm;
        if (interfaceKind == DaqSInterface || interfaceKind == DaqInterface)
        {
            // The LED selectors browse signals through a fresh configuration object; daqsModule
            // stays null when no link carries a DAQ module, and btDAQSWriteFW_Click then does
            // nothing.
            ioConfig = iomjp.ape.ioma.CreateConfiguration();
            daqsModule = null;
            bool found = false;
            // Scans iwu links whose iock flag is set and whose slot list exists, stopping at the
            // first slot whose module type is either DAQ type; the found flag breaks both loops.
            foreach (iocarf module in ((iocarg)cqj).iocc)
            {
                iocwu link = module as iocwu;
                if (link != null)
                {
                    if (link.iock && ((iocarf)link).iocac != null)
                    {
                        foreach (iocals slot in ((iocarf)link).iocac)
                        {
                            if (slot.iocd == DaqSModuleType || slot.iocd == DaqModuleType)
                            {
                                daqsModule = slot.ioca as iocaoz;
                                found = true;
                                break;
                            }
                        }
                    }
                    if (found)
                    {
                        break;
                    }
                }
            }
            // Selectors get the configuration before their values so that the stored signal
            // references can be resolved against it.
            for (int i = 0; i < pda1LedSelectors.Length; i++)
            {
                pda1LedSelectors[i].Config = ioConfig;
                pda1LedSelectors[i].Value = cqj.ioco.ioce[i];
            }
            for (int i = 0; i < pda2LedSelectors.Length; i++)
            {
                pda2LedSelectors[i].Config = ioConfig;
                pda2LedSelectors[i].Value = cqj.ioco.iocf[i];
            }
            // DAQ interfaces show the DAQ tab at index 1 in place of the diagnostics tab; the else
            // branch below restores the opposite arrangement.
            if (tabControl1.TabPages.Contains(tabDiag))
            {
                tabControl1.TabPages.Remove(tabDiag);
            }
            if (!tabControl1.TabPages.Contains(tabDAQS))
            {
                tabControl1.TabPages.Insert(1, tabDAQS);
            }
            // Only the DaqInterface kind has two network connectors, so it shows the second
            // settings panel and tags both label sets with their connector names.
            if (interfaceKind == DaqInterface)
            {
                pnlDaqsEth2Settings.Visible = true;
                lbDaqsEth1IP.Text = string.Concat(global::iomf.ioma("IpAddress"), " (X21):");
                lbDaqsEth1Subnet.Text = string.Concat(global::iomf.ioma("SubnetMask"), " (X21):");
                ckDaqsEth1DHCP.Text = string.Concat(global::iomf.ioma("UseDhcp"), " (X21)");
                lbDaqsEth2IP.Text = string.Concat(global::iomf.ioma("IpAddress"), " (X22):");
                lbDaqsEth2Subnet.Text = string.Concat(global::iomf.ioma("SubnetMask"), " (X22):");
                ckDaqsEth2DHCP.Text = string.Concat(global::iomf.ioma("UseDhcp"), " (X22)");
            }
            else
            {
                pnlDaqsEth2Settings.Visible = false;
                lbDaqsEth1IP.Text = string.Concat(global::iomf.ioma("IpAddress"), ":");
                lbDaqsEth1Subnet.Text = string.Concat(global::iomf.ioma("SubnetMask"), ":");
                ckDaqsEth1DHCP.Text = global::iomf.ioma("UseDhcp");
            }
            // Region 0 is named differently for DAQ interfaces; the else branch restores the
            // default name, so switching between kinds keeps the label right.
            if (cbMemRegion.Items.Count > 0)
            {
                cbMemRegion.Items[0] = " 0: Backplane registers";
            }
            ckWatchdog.Visible = false;
        }
        else
        {
            daqsModule = null;
            if (tabControl1.TabPages.Contains(tabDAQS))
            {
                tabControl1.TabPages.Remove(tabDAQS);
            }
            if (!tabControl1.TabPages.Contains(tabDiag))
            {
                tabControl1.TabPages.Insert(1, tabDiag);
            }
            if (cbMemRegion.Items.Count > 0)
            {
                cbMemRegion.Items[0] = memRegionNames[0];
            }
            ckWatchdog.Visible = true;
            ckWatchdog.Checked = cqj.iocl;
        }
        // The PCI group is hidden for USB interfaces, and the board picture is then placed under
        // the settings group instead.
        bool showPci = !(interfaceKind == FobUsbInterface);
        gbPci.Visible = showPci;
        egm();
        // The stored mode is 1-based while the names are 0-based and clamped: mode 3 selects name
        // index 2, and mode 0 or a mode past the table selects the nearest end.
        int modeIndex = Math.Max(0, Math.Min(interruptModes.Length - 1, (int)((iocarl)cqj).ioif - 1));
        iombp.SelectedItem = interruptModes[modeIndex];
        ckInuse.Checked = ((iocarg)cqj).iogu;
        // Same object: only the timer is restarted, which iomay stopped.
        if (sameInterface)
        {
            timer.Enabled = true;
            return;
        }
        // Finds the highest region with a nonzero size; sizes {4096, 256, 0, 0} give lastRegion 1
        // and two regions in the combo, and all zero sizes give an empty combo.
        int lastRegion = cqj.ioch.Length - 1;
        for (; lastRegion >= 0; lastRegion--)
        {
            if (cqj.ioch[lastRegion] != 0)
            {
                break;
            }
        }
        SetMemRegionCount(lastRegion + 1);
        // ioot also sets the LED layout arrays used by ioou, so it must run before the first
        // paint.
        Image boardImage = ioot();
        iomaw.Image = boardImage;
        GroupBox above = showPci ? gbPci : gbItfSettings;
        // Centres the picture in the space under the group above it, with at least 2 pixels of
        // margin when the tab is too small.
        iomaw.Top = above.Bottom + Math.Max(2, (((Control)tabConfig).Height - above.Bottom - iomaw.Height) / 2);
        iomaw.Left = Math.Max(2, (((Control)tabConfig).Width - iomaw.Width) / 2);
        // DAQ boards have three rows of four LEDs; other boards have four rows with one entry per
        // link, iocd wide, matching the loops in iomac and ioou.
        if (interfaceKind == DaqSInterface || interfaceKind == DaqInterface)
        {
            iomae = new byte[3][];
            iomae[0] = new byte[4];
            iomae[1] = new byte[4];
            iomae[2] = new byte[4];
        }
        else
        {
            iomae = new byte[4][];
            iomae[0] = new byte[((iocarg)cqj).iocd];
            iomae[1] = new byte[((iocarg)cqj).iocd];
            iomae[2] = new byte[((iocarg)cqj).iocd];
            iomae[3] = new byte[((iocarg)cqj).iocd];
        }
        // Clears the segment mask and colour left over from the previous interface so the first
        // paint shows an unlit board.
        iomaf = 0;
        iomag = 0;
        iomah = 0;
        iomai = 0;
        iomaj = 0;
        tbBusNr.Text = ((iocarl)cqj).BusNr.ToString();
        tbSlotNr.Text = ((iocarl)cqj).ioee.ToString();
        // Bridge info appears only for extended diagnostics without the iocf flag; temperature
        // depends only on iocn.
        bool extended = HasExtendedDiagnostics();
        lbBridgeInfo.Visible = extended && !cqj.iocf;
        tbBridgeInfo.Visible = extended && !cqj.iocf;
        lbTemp.Visible = cqj.iocn;
        tbTemp.Visible = cqj.iocn;
        // The memory test is offered for FOB-D PCI and PCI Express boards without the iocf flag,
        // and always for USB.
        btDoMemTest.Visible = (interfaceKind == FobDInterface || interfaceKind == FobDPciExpress) && !cqj.iocf || interfaceKind == FobUsbInterface;
        // Interfaces with iohr set offer three interrupt modes, others two; the list is rebuilt
        // only when the count differs.
        int modeCount = ((iocarl)cqj).iohr ? 3 : 2;
        if (iombp.Items.Count != modeCount)
        {
            // The handler is detached while the list is refilled, so Clear and the new selection
            // cannot write a mode back into cqj.
            iombp.SelectedIndexChanged -= new EventHandler(cbIntMode_SelectedIndexChanged);
            iombp.Items.Clear();
            for (int i = 0; i < modeCount; i++)
            {
                iombp.Items.Add(interruptModes[i]);
            }
            iombp.SelectedItem = interruptModes[modeIndex];
            iombp.SelectedIndexChanged += new EventHandler(cbIntMode_SelectedIndexChanged);
        }
        // The first tick comes after 50 ms; timer_Tick then slows the interval to 200 ms.
        timer.Interval = 50;
        timer.Enabled = true;
    }

    /// <summary>
    /// True when the interface name contains "Dexp" or iocn is set; with no interface it is false.
    /// </summary>
    private bool HasExtendedDiagnostics()
    {
        return cqj != null && (((iocarg)cqj).ioccz.Contains("Dexp") || cqj.iocn);
    }

    /// <summary>
    /// Passes each module of type iocxh on the current interface to iomjp.ape.iomhd, one call per
    /// matching module in list order.
    /// </summary>
    protected void egm()
    {
        for (int i = 0; i < ((iocarg)cqj).iocc.Count; i++)
        {
            iocxh module = ((iocarg)cqj).iocc[i] as iocxh;
            if (module != null)
            {
                iomjp.ape.iomhd(module);
            }
        }
    }

    /// <summary>
    /// Maps the selected name back to a mode (index + 1) and stores it. A change is first applied
    /// through ioci(false), and in restricted multi-station mode it is undone when iocdk rejects
    /// the configuration.
    /// </summary>
    private void cbIntMode_SelectedIndexChanged(object sender, EventArgs e)
    {
        iocaha newMode = DefaultInterruptMode;
        if (iombp.SelectedItem != null)
        {
            for (int i = 0; i < interruptModes.Length; i++)
            {
                if ((string)iombp.SelectedItem == interruptModes[i])
                {
                    newMode = (iocaha)(i + 1);
                    break;
                }
            }
        }
        iocaha oldMode = ((iocarl)cqj).ioif;
        // Nothing happens when the mode is unchanged; this also ends the second call fired by the
        // combo update at the bottom.
        if (((iocarl)cqj).ioif != newMode)
        {
            ((iocarl)cqj).ioif = newMode;
            ((iocarg)cqj).ioca.ioci(false);
            // Checks that the mode still holds after ioci before testing the multi-station rule;
            // on rejection the old mode is stored and ioci runs again.
            if (((iocarl)cqj).ioif == newMode && ((iocarg)cqj).ioca.iocbe.ioca == RestrictedMultiStation && !((iocarg)cqj).ioca.iocdk((iocame)iomjp.ape))
            {
                ((iocarl)cqj).ioif = oldMode;
                ((iocarg)cqj).ioca.ioci(false);
            }
            // Shows the mode that actually stuck, which after a revert is the old one.
            int modeIndex = Math.Max(0, Math.Min(interruptModes.Length - 1, (int)((iocarl)cqj).ioif - 1));
            iombp.SelectedItem = interruptModes[modeIndex];
        }
    }

    /// <summary>
    /// Enables or disables every numbered module on the interface to match the In-use box, then
    /// applies the configuration; in restricted multi-station mode a rejected change is undone
    /// module by module.
    /// </summary>
    private void ckInuse_CheckedChanged(object sender, EventArgs e)
    {
        if (((iocarg)cqj).iogu != ckInuse.Checked)
        {
            ((iocarg)cqj).iogu = ckInuse.Checked;
            List<iocalv> changed = new List<iocalv>();
            // Pass 0 walks the iocc module list and pass 1 the ioce list, so both lists are
            // toggled.
            for (int pass = 0; pass < 2; pass++)
            {
                foreach (iocarf module in pass == 0 ? ((iocarg)cqj).iocc : ((iocarg)cqj).ioce)
                {
                    foreach (iocals slot in module.iocac)
                    {
                        // Only modules with nonzero iojn whose state differs are changed and
                        // recorded, so a revert touches exactly these modules.
                        if (slot.ioca.iojn != 0 && slot.ioca.Enabled != ((iocarg)cqj).iogu)
                        {
                            changed.Add(slot.ioca);
                            slot.ioca.Enabled = ((iocarg)cqj).iogu;
                        }
                    }
                }
            }
            ((iocarg)cqj).ioca.ioci(true);
            // Reverting sets ckInuse again, which fires this handler once more, but iogu then
            // already equals the box, so the nested call does nothing.
            if (((iocarg)cqj).ioca.iocbe.ioca == RestrictedMultiStation && !((iocarg)cqj).ioca.iocdk((iocame)iomjp.ape))
            {
                ((iocarg)cqj).iogu = !ckInuse.Checked;
                ckInuse.Checked = ((iocarg)cqj).iogu;
                foreach (iocalv module in changed)
                {
                    module.Enabled = ((iocarg)cqj).iogu;
                }
                ((iocarg)cqj).ioca.ioci(true);
            }
            int modeIndex = Math.Max(0, Math.Min(interruptModes.Length - 1, (int)((iocarl)cqj).ioif - 1));
            iombp.SelectedItem = interruptModes[modeIndex];
            // Tells iomjp.ape about the changed interface once, after any revert.
            iomjp.ape.iomcj(cqj, false);
        }
    }

    /// <summary>
    /// Fills the PCI, board and firmware fields from the provider, starts a background DAQ status
    /// read for DAQ interfaces, and registers polling requests. Any exception along the way is only
    /// logged, and the steps after it are skipped.
    /// </summary>
    public void ionl(IDiagnoseProvider provider)
    {
        try
        {
            // The physical id of the interface is the key for every command below.
            int physId = (int)((iocarg)cqj).iocb;
            // If the provider does not implement IDiagnoseProvider3, pci is null and the next line
            // throws into the catch block.
            PciInfo pci = (provider as IDiagnoseProvider3)?.DoCommandEx(CmdPciInfo, physId) as PciInfo;
            tbBusNr.Text = pci.BusNr.ToString();
            tbSlotNr.Text = pci.SlotNr.ToString();
            tbVendor.Text = pci.VendorName;
            tbIOAddr.Text = "0x" + pci.IO_Address.ToString("X8");
            tbIOLength.Text = "0x" + pci.IO_Length.ToString("X8");
            tbMemAddr.Text = "0x" + pci.Mem_Address.ToString("X8");
            tbMemLength.Text = "0x" + pci.Mem_Length.ToString("X8");
            tbDevId.Text = "0x" + pci.DeviceId.ToString("X4");
            tbVendor.Text = pci.VendorName;
            // Requests the board diagnose record; a null result makes ShowBoardDiag show question
            // marks.
            DiagnoseRequest request = new DiagnoseRequest();
            request.RequestType = RequestBoardDiag;
            request.Id = physId;
            CFobDBoardDiag boardDiag = ((IDiagnoseProvider3)provider).DoCommandEx(CmdDiagnose, request) as CFobDBoardDiag;
            ShowBoardDiag(boardDiag);
            // The firmware reply needs at least five strings: user info with an optional second
            // line, golden info with an optional second line, and board info.
            string[] firmwareInfo = ((IDiagnoseProvider3)provider).DoCommandEx(CmdFirmwareInfo, physId) as string[];
            if (firmwareInfo != null && firmwareInfo.Length >= 5)
            {
                tbUserInfo.Text = firmwareInfo[0];
                if (!string.IsNullOrEmpty(firmwareInfo[1]))
                {
                    tbUserInfo.Text = tbUserInfo.Text + "\r\n" + firmwareInfo[1];
                }
                tbGoldenInfo.Text = firmwareInfo[2];
                if (!string.IsNullOrEmpty(firmwareInfo[3]))
                {
                    tbGoldenInfo.Text = tbGoldenInfo.Text + "\r\n" + firmwareInfo[3];
                }
                // A hardware key error turns the board info box red and scrollable; otherwise the
                // normal colours and no scrollbars are restored, because the same box is reused
                // across interfaces.
                if (boardDiag != null && boardDiag.HwKeyError)
                {
                    tbBoardInfo.Text = "Hardware error! Contact qualelia support.\r\n" + firmwareInfo[4];
                    tbBoardInfo.ScrollBars = ScrollBars.Vertical;
                    tbBoardInfo.ForeColor = Color.White;
                    tbBoardInfo.BackColor = Color.Red;
                }
                else
                {
                    tbBoardInfo.Text = firmwareInfo[4];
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
            // The status read may block, so it runs on a pool thread; ReadDaqsStatus marshals its
            // UI updates back through Invoke.
            if (interfaceKind == DaqSInterface || interfaceKind == DaqInterface)
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(ReadDaqsStatus), provider);
            }
            SetupDiagnoseRequests(provider);
        }
        catch (Exception ex)
        {
            qualelia.Logging.qualeliaLogger.DebugFormat("Error in ConfigureDiagnoseProvider: {0}", ex.ToString());
        }
    }

    /// <summary>
    /// Setting the state updates the DAQ panels. Checks run in order, so NoService wins over
    /// FpgaError, which wins over NetworkLocked: NoService and FpgaError disable both panels, and
    /// NetworkLocked only shows a warning.
    /// </summary>
    private DaqsState DaqsStatus
    {
        get
        {
            return daqsState;
        }
        set
        {
            daqsState = value;
            if (daqsState == DaqsState.None)
            {
                pnlDAQSNoService.Visible = false;
                pnlDAQSControls1.Enabled = true;
                pnlDAQSControls2.Enabled = true;
                lbDAQSError.Text = "";
                return;
            }
            if ((daqsState & DaqsState.NoService) == DaqsState.NoService)
            {
                pnlDAQSNoService.Visible = true;
                pnlDAQSControls1.Enabled = false;
                pnlDAQSControls2.Enabled = false;
                lbDAQSError.Text = global::iomf.ioma("DAQSNoServiceFound");
                return;
            }
            if ((daqsState & DaqsState.FpgaError) == DaqsState.FpgaError)
            {
                pnlDAQSNoService.Visible = true;
                pnlDAQSControls1.Enabled = false;
                pnlDAQSControls2.Enabled = false;
                lbDAQSError.Text = global::iomf.ioma("DAQSFPGAError");
                return;
            }
            // Network lock alone keeps the controls enabled; UpdateDaqsNetworkControls disables
            // the IP fields separately.
            if ((daqsState & DaqsState.NetworkLocked) == DaqsState.NetworkLocked)
            {
                pnlDAQSNoService.Visible = true;
                pnlDAQSControls1.Enabled = true;
                pnlDAQSControls2.Enabled = true;
                lbDAQSError.Text = global::iomf.ioma("DAQSNetwSettingsDisabledWarning");
            }
        }
    }

    /// <summary>
    /// Each placeholder combo box is replaced in place by a selector using the LED signal filter;
    /// the shared arguments make all six behave the same.
    /// </summary>
    private void CreateLedSelectors()
    {
        pda1LedSelectors[0] = global::dorraDor.SignalTreeComboBox.Replace(cbPDA1DummyGreen, LedSignalFilter, true, (string)null, 53);
        pda1LedSelectors[1] = global::dorraDor.SignalTreeComboBox.Replace(cbPDA1DummyOrange, LedSignalFilter, true, (string)null, 53);
        pda1LedSelectors[2] = global::dorraDor.SignalTreeComboBox.Replace(cbPDA1DummyRed, LedSignalFilter, true, (string)null, 53);
        pda2LedSelectors[0] = global::dorraDor.SignalTreeComboBox.Replace(cbPDA2DummyGreen, LedSignalFilter, true, (string)null, 53);
        pda2LedSelectors[1] = global::dorraDor.SignalTreeComboBox.Replace(cbPDA2DummyOrange, LedSignalFilter, true, (string)null, 53);
        pda2LedSelectors[2] = global::dorraDor.SignalTreeComboBox.Replace(cbPDA2DummyRed, LedSignalFilter, true, (string)null, 53);
    }

    /// <summary>
    /// Runs on a pool thread: marks the controls busy, reads the status, shows it, then re-enables
    /// the controls.
    /// </summary>
    private void ReadDaqsStatus(object state)
    {
        daqsBusy = true;
        UpdateDaqsNetworkControls();
        CDAQStatus status = null;
        try
        {
            // Any failure leaves status null, which ShowDaqsStatus turns into the NoService state
            // with "??" version fields.
            status = ((IDiagnoseProvider3)state).DoCommandEx(CmdGetDaqStatus, null) as CDAQStatus;
        }
        catch (Exception)
        {
        }
        ShowDaqsStatus(status);
        daqsBusy = false;
        UpdateDaqsNetworkControls();
    }

    /// <summary>
    /// Shows a DAQ status reply on the UI thread, updating the NoService and FpgaError bits and the
    /// network fields; a null status clears every network field.
    /// </summary>
    private void ShowDaqsStatus(CDAQStatus status)
    {
        if (InvokeRequired)
        {
            Invoke(new Action<CDAQStatus>(ShowDaqsStatus), new object[] { status });
            return;
        }
        // With a null status the network part is also null, so the code falls through to clearing
        // the network fields.
        CDAQNetworkSettings network = status != null ? status.Network : null;
        if (status != null)
        {
            DaqsStatus &= ~DaqsState.NoService;
            tbDAQSFWVersion.Text = status.FwVersion;
            tbDAQSBoardVersion.Text = status.HwVersion;
            if (status.FPGASignatureError)
            {
                DaqsStatus |= DaqsState.FpgaError;
            }
            else
            {
                DaqsStatus &= ~DaqsState.FpgaError;
            }
        }
        else
        {
            DaqsStatus |= DaqsState.NoService;
            tbDAQSFWVersion.Text = "??";
            tbDAQSBoardVersion.Text = "??";
        }
        if (network != null)
        {
            // DaqInterface maps the first row of fields to connector X21 and the second to X22.
            if (interfaceKind == DaqInterface)
            {
                tbDaqsEth1IP.IPAddress = network.IPAddress_X21;
                tbDaqsEth1Subnet.IPAddress = network.SubnetMask_X21;
                ckDaqsEth1DHCP.Checked = network.DHCP_X21;
                tbDaqsEth2IP.IPAddress = network.IPAddress_X22;
                tbDaqsEth2Subnet.IPAddress = network.SubnetMask_X22;
                ckDaqsEth2DHCP.Checked = network.DHCP_X22;
            }
            else if (interfaceKind == DaqSInterface)
            {
                // DaqSInterface shows its single connector, X22, in the first row and puts
                // placeholder values in the hidden second row.
                tbDaqsEth1IP.IPAddress = network.IPAddress_X22;
                tbDaqsEth1Subnet.IPAddress = network.SubnetMask_X22;
                ckDaqsEth1DHCP.Checked = network.DHCP_X22;
                tbDaqsEth2IP.IPAddress = IPAddress.Any;
                tbDaqsEth2Subnet.IPAddress = IPAddress.Any;
                ckDaqsEth2DHCP.Checked = false;
            }
            // The remote desktop enum value is used directly as the combo index, matching the
            // three items added in the constructor.
            cbRDPSetting.SelectedIndex = (int)network.RemoteDesktop;
            return;
        }
        // No network data: fields are emptied and the remote desktop combo loses its selection, so
        // btSetIP_Click will not send that setting.
        tbDaqsEth1IP.IPAddress = null;
        tbDaqsEth1Subnet.IPAddress = null;
        ckDaqsEth1DHCP.Checked = false;
        tbDaqsEth2IP.IPAddress = null;
        tbDaqsEth2Subnet.IPAddress = null;
        ckDaqsEth2DHCP.Checked = false;
        cbRDPSetting.SelectedItem = null;
    }

    /// <summary>
    /// Sets or clears NetworkLocked from the rotary switch and enables the network controls
    /// accordingly; it marshals to the UI thread because ReadDaqsStatus calls it from a pool
    /// thread.
    /// </summary>
    private void UpdateDaqsNetworkControls()
    {
        if (InvokeRequired)
        {
            Invoke(new Action(UpdateDaqsNetworkControls));
            return;
        }
        if (rotarySwitch != 0)
        {
            DaqsStatus |= DaqsState.NetworkLocked;
        }
        else
        {
            DaqsStatus &= ~DaqsState.NetworkLocked;
        }
        // While busy, every network control and the apply button are disabled regardless of the
        // switch.
        if (daqsBusy)
        {
            btSetIP.Enabled = false;
            ((Control)tbDaqsEth1IP).Enabled = false;
            ((Control)tbDaqsEth1Subnet).Enabled = false;
            ckDaqsEth1DHCP.Enabled = false;
            ((Control)tbDaqsEth2IP).Enabled = false;
            ((Control)tbDaqsEth2Subnet).Enabled = false;
            ckDaqsEth2DHCP.Enabled = false;
            cbRDPSetting.Enabled = false;
            return;
        }
        cbRDPSetting.Enabled = true;
        btSetIP.Enabled = true;
        // With the switch at 0, calling the DHCP handlers directly re-enables each IP and subnet
        // field unless DHCP is checked for it.
        if (rotarySwitch == 0)
        {
            ckDaqsEth1DHCP_CheckedChanged(this, EventArgs.Empty);
            ckDaqsEth1DHCP.Enabled = true;
            ckDaqsEth2DHCP_CheckedChanged(this, EventArgs.Empty);
            ckDaqsEth2DHCP.Enabled = true;
            return;
        }
        ((Control)tbDaqsEth1IP).Enabled = false;
        ((Control)tbDaqsEth1Subnet).Enabled = false;
        ckDaqsEth1DHCP.Enabled = false;
        ((Control)tbDaqsEth2IP).Enabled = false;
        ((Control)tbDaqsEth2Subnet).Enabled = false;
        ckDaqsEth2DHCP.Enabled = false;
    }

    /// <summary>
    /// Address fields are editable only while DHCP is off for their connector.
    /// </summary>
    private void ckDaqsEth1DHCP_CheckedChanged(object sender, EventArgs e)
    {
        bool dhcp = ckDaqsEth1DHCP.Checked;
        ((Control)tbDaqsEth1IP).Enabled = !dhcp;
        ((Control)tbDaqsEth1Subnet).Enabled = !dhcp;
    }

    private void ckDaqsEth2DHCP_CheckedChanged(object sender, EventArgs e)
    {
        bool dhcp = ckDaqsEth2DHCP.Checked;
        ((Control)tbDaqsEth2IP).Enabled = !dhcp;
        ((Control)tbDaqsEth2Subnet).Enabled = !dhcp;
    }

    /// <summary>
    /// Does nothing when iomax found no DAQ module; otherwise it hands the module to iomhr and
    /// calls eaj.
    /// </summary>
    private void btDAQSWriteFW_Click(object sender, EventArgs e)
    {
        if (daqsModule == null)
        {
            return;
        }
        iomhr writer = new iomhr(daqsModule);
        writer.eaj();
    }

    /// <summary>
    /// Asks for confirmation and sends the reboot command. An exception counts as failure, and the
    /// result is shown in a message box.
    /// </summary>
    private void btDAQSReboot_Click(object sender, EventArgs e)
    {
        string deviceName = interfaceKind == DaqSInterface ? "qualeliaDAQ-S" : "qualeliaDAQ";
        if (MessageBox.Show(this, global::iomf.ioma("DAQS_RebootText", deviceName), global::iomf.ioma("DAQS_RebootCaption"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
        {
            return;
        }
        // With no provider supporting IDiagnoseProvider3 the click ends silently.
        IDiagnoseProvider3 provider = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
        if (provider == null)
        {
            return;
        }
        bool success = false;
        using (new qualelia.Utility.WaitCursor())
        {
            try
            {
                success = ((IDiagnoseProvider2)provider).DoCommand(CmdDaqReset, DaqReboot);
            }
            catch (Exception)
            {
            }
            if (success)
            {
                MessageBox.Show(global::iomf.ioma("DAQS_RebootSuccess", deviceName), global::iomf.ioma("DAQS_RebootCaption"));
                return;
            }
            MessageBox.Show(global::iomf.ioma("DAQS_RebootFailed", deviceName), global::iomf.ioma("DAQS_RebootCaption"));
        }
    }

    /// <summary>
    /// Builds a settings object from the controls and sends it in one command. Network fields are
    /// included only when the rotary switch is 0, and remote desktop only when an item is selected.
    /// Controls stay disabled until the reply has been shown.
    /// </summary>
    private void btSetIP_Click(object sender, EventArgs e)
    {
        IDiagnoseProvider3 provider = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
        if (provider == null)
        {
            return;
        }
        string deviceName = interfaceKind == DaqSInterface ? "qualeliaDAQ-S" : "qualeliaDAQ";
        bool success = false;
        using (new qualelia.Utility.WaitCursor())
        {
            // This runs on the UI thread, so the busy flag mainly keeps the controls disabled
            // during the message boxes below.
            daqsBusy = true;
            UpdateDaqsNetworkControls();
            CDAQNetworkSettings settings = new CDAQNetworkSettings();
            // Starts with no flags, so a locked switch with no remote desktop selection sends a
            // command that sets nothing.
            settings.Type = SettingsNone;
            if (rotarySwitch == 0)
            {
                if (interfaceKind == DaqInterface)
                {
                    settings.DHCP_X21 = ckDaqsEth1DHCP.Checked;
                    settings.IPAddress_X21 = tbDaqsEth1IP.IPAddress;
                    settings.SubnetMask_X21 = tbDaqsEth1Subnet.IPAddress;
                    settings.DHCP_X22 = ckDaqsEth2DHCP.Checked;
                    settings.IPAddress_X22 = tbDaqsEth2IP.IPAddress;
                    settings.SubnetMask_X22 = tbDaqsEth2Subnet.IPAddress;
                }
                else if (interfaceKind == DaqSInterface)
                {
                    settings.DHCP_X22 = ckDaqsEth1DHCP.Checked;
                    settings.IPAddress_X22 = tbDaqsEth1IP.IPAddress;
                    settings.SubnetMask_X22 = tbDaqsEth1Subnet.IPAddress;
                }
                settings.Type |= SettingsNetwork;
                // Defaults to true, so the address change warning is also shown when the current
                // status cannot be read or comes back null.
                bool changed = true;
                try
                {
                    CDAQStatus current = provider.DoCommandEx(CmdGetDaqStatus, null) as CDAQStatus;
                    if (current != null)
                    {
                        // Compares the X22 settings for both kinds and adds X21 only for
                        // DaqInterface, whose first row holds X21.
                        changed = settings.DHCP_X22 != current.Network.DHCP_X22 || !settings.IPAddress_X22.Equals(current.Network.IPAddress_X22) || !settings.SubnetMask_X22.Equals(current.Network.SubnetMask_X22);
                        if (interfaceKind == DaqInterface)
                        {
                            changed |= settings.DHCP_X21 != current.Network.DHCP_X21 || !settings.IPAddress_X21.Equals(current.Network.IPAddress_X21) || !settings.SubnetMask_X21.Equals(current.Network.SubnetMask_X21);
                        }
                    }
                }
                catch (Exception)
                {
                }
                if (changed)
                {
                    MessageBox.Show(global::iomf.ioma("DAQS_IPChangeWarning", deviceName), global::iomf.ioma("warning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            if (cbRDPSetting.SelectedIndex >= 0)
            {
                settings.RemoteDesktop = (CDAQNetworkSettings.RDPSetting)cbRDPSetting.SelectedIndex;
                settings.Type |= SettingsRemoteDesktop;
            }
            try
            {
                // The reply is cast straight to bool; a null or other result throws and leaves
                // success false.
                success = (bool)provider.DoCommandEx(CmdSetDaqSettings, settings);
            }
            catch (Exception)
            {
            }
            if (success)
            {
                MessageBox.Show(global::iomf.ioma("DAQS_ApplySettings_Success", deviceName), global::iomf.ioma("DAQS_ApplySettings_Caption", deviceName));
            }
            else
            {
                MessageBox.Show(global::iomf.ioma("DAQS_ApplySettings_Failed", deviceName), global::iomf.ioma("DAQS_ApplySettings_Caption", deviceName));
            }
            // Reached after both message boxes, so the controls unlock only once the user has read
            // the result.
            daqsBusy = false;
            UpdateDaqsNetworkControls();
        }
    }

    /// <summary>
    /// Draws the DAQ-S LEDs: row r, LED i sits at DaqsLedX[r][i], DaqsLedY[r] and uses the cqp
    /// frame stored in iomae.
    /// </summary>
    private void DrawDaqsLeds(Graphics g)
    {
        for (int row = 0; row < 3; row++)
        {
            for (int led = 0; led < 4; led++)
            {
                cqp.Draw(g, DaqsLedX[row][led], DaqsLedY[row], iomae[row][led]);
            }
        }
        // The switch frame index is the position itself, and the hex digit is drawn at the text
        // position for that frame.
        cqo.Draw(g, 58, 149, rotarySwitch);
        g.DrawString(rotarySwitch.ToString("X1"), labelFont, SystemBrushes.ControlText, DaqsSwitchTextPos[rotarySwitch]);
    }

    /// <summary>
    /// Draws the DAQ LEDs with one shared x table for all rows, then the rotary switch.
    /// </summary>
    private void DrawDaqLeds(Graphics g)
    {
        for (int row = 0; row < 3; row++)
        {
            for (int led = 0; led < 4; led++)
            {
                cqp.Draw(g, DaqLedX[led], DaqLedY[row], iomae[row][led]);
            }
        }
        // This switch is drawn with a half-turn offset: position 3 uses frame (3 + 8) % 16 = 11,
        // and position 12 wraps to frame 4.
        cqo.Draw(g, 118, 186, (rotarySwitch + 8) % 16);
        g.DrawString(rotarySwitch.ToString("X1"), labelFont, SystemBrushes.ControlText, DaqSwitchTextPos[rotarySwitch]);
    }

    /// <summary>
    /// Chooses the polling set for the visible tab: a memory window for the hex tab, otherwise the
    /// status registers for the interface kind. It shows one result at once and registers the set,
    /// storing the new id in cqm.
    /// </summary>
    private void SetupDiagnoseRequests(IDiagnoseProvider provider)
    {
        PhysId physId = ((iocarg)cqj).iocb;
        // The region combo index is placed in the Position part of the physical id, so the same
        // interface addresses different memory regions.
        physId.Position = cbMemRegion.SelectedIndex;
        int id = (int)physId;
        // Hex tab: reads one page at the saved offset, restores the cursor, and polls only the
        // visible window.
        if (tabHex.Selected)
        {
            // Clamps the saved offset so a full page fits in the region: size 4096, page 1024 and
            // saved 3500 give 3072; a region smaller than a page gives 0.
            int offset = Math.Max(0, Math.Min(physId.Position < regionOffsets.Length ? regionOffsets[physId.Position] : 0, cqj.ioch[physId.Position] - hexView.PageByteCount));
            memBuffer = provider.ReadMemory(id, offset, hexView.PageByteCount);
            if (memBuffer != null)
            {
                hexView.SetData(memBuffer, offset, cqj.ioch[physId.Position]);
            }
            else
            {
                // A failed read shows 1024 zero bytes instead of the previous region's data.
                hexView.SetData(new byte[1024]);
            }
            // Restores the cursor saved for this region, or 0 when the position lies beyond the
            // saved slots.
            hexView.CursorOffset = physId.Position < regionCursors.Length ? regionCursors[physId.Position] : 0;
            cqn = new DiagnoseRequest[1];
            cqn[0] = new DiagnoseRequest();
            cqn[0].RequestType = RequestMemory;
            cqn[0].Id = id;
            cqn[0].Offset = hexView.FirstVisibleAddress;
            cqn[0].Size = hexView.VisibleByteCount;
            cqm = provider.SetRequests(cqn, 250);
            return;
        }
        // DAQ status is read from region 0: 8 bytes starting at offset 8, of which iomac uses
        // bytes 2, 4, 5 and 6.
        if (interfaceKind == DaqSInterface || interfaceKind == DaqInterface)
        {
            physId.Position = 0;
            id = (int)physId;
            cqn = new DiagnoseRequest[] { new DiagnoseRequest() { RequestType = RequestMemory, Id = id, Offset = 8, Size = 8 } };
        }
        else if (interfaceKind == FobUsbInterface)
        {
            // USB reads one 4-byte register; iomac uses only bytes 0 and 1.
            cqn = new DiagnoseRequest[] { new DiagnoseRequest() { RequestType = RequestRegister, Id = id, Offset = 44, Size = 4 } };
        }
        else if (cqj.iocn)
        {
            // Boards with iocn read a second register whose bytes iomac decodes as temperature, so
            // the icon flags are cleared here.
            iomak = false;
            iomal = false;
            cqn = new DiagnoseRequest[] { new DiagnoseRequest() { RequestType = RequestRegister, Id = id, Offset = 36, Size = 12 }, new DiagnoseRequest() { RequestType = RequestRegister, Id = id, Offset = 60, Size = 4 } };
        }
        else
        {
            // Other FOB-D boards read 12 status bytes and a second 4-byte register whose byte 3
            // iomac decodes into the two icon flags.
            cqn = new DiagnoseRequest[] { new DiagnoseRequest() { RequestType = RequestRegister, Id = id, Offset = 36, Size = 12 }, new DiagnoseRequest() { RequestType = RequestRegister, Id = id, Offset = 131140, Size = 4 } };
        }
        // Runs the first request once and feeds it to iomac with the current id, so the picture is
        // up to date before the first polled result arrives.
        object result = ((IDiagnoseProvider3)provider).DoCommandEx(CmdDiagnose, cqn[0]);
        iomac("", cqm, new object[] { result });
        cqm = provider.SetRequests(cqn, 250);
    }

    /// <summary>
    /// Rebuilds the polling set for the current tab; a missing provider or any exception leaves the
    /// previous set in place.
    /// </summary>
    private void RefreshDiagnose()
    {
        IDiagnoseProvider provider = iomjp.ape.iomhb(false);
        if (provider != null)
        {
            try
            {
                SetupDiagnoseRequests(provider);
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Receives polled results and decodes the first byte array according to the tab and interface
    /// kind; a second array, if present, supplies temperature or icon flags for FOB-D boards.
    /// </summary>
    public void iomac(string name, int requestId, object[] results)
    {
        // The flags are cleared before any check, so a stale, empty or short reply also hides both
        // icons until the next valid second register.
        iomak = false;
        iomal = false;
        // Results from a request set that has since been replaced are ignored.
        if (requestId != cqm)
        {
            return;
        }
        if (results == null || results.Length == 0)
        {
            return;
        }
        byte[] data = results[0] as byte[];
        if (data == null)
        {
            return;
        }
        // With the hex tab open the bytes only refresh the hex view starting at its first visible
        // byte.
        if (tabHex.Selected)
        {
            hexView.UpdateData(data, 0, data.Length, 0);
            return;
        }
        if (interfaceKind == DaqSInterface || interfaceKind == DaqInterface)
        {
            byte oldSwitch = rotarySwitch;
            // The switch is the high nibble of byte 2: 0x5A gives 5. Controls are updated only
            // when the value changes.
            rotarySwitch = (byte)(data[2] >> 4 & 15);
            if (rotarySwitch != oldSwitch)
            {
                UpdateDaqsNetworkControls();
            }
            // Each byte packs four 2-bit LED states, lowest bits first: 0x1B gives LED 0 to 3 the
            // values 3, 2, 1, 0.
            for (int led = 0; led < 4; led++)
            {
                iomae[0][led] = (byte)(data[4] >> 2 * led & 3);
            }
            for (int led = 0; led < 4; led++)
            {
                iomae[1][led] = (byte)(data[5] >> 2 * led & 3);
            }
            // Row 2 takes four single bits of byte 6 (2, 0, 1, 3 in that order) and turns each set
            // bit into its own frame index 1, 3, 4 or 2.
            iomae[2][0] = (byte)((data[6] >> 2 & 1) == 1 ? 1 : 0);
            iomae[2][1] = (byte)((data[6] & 1) == 1 ? 3 : 0);
            iomae[2][2] = (byte)((data[6] >> 1 & 1) == 1 ? 4 : 0);
            iomae[2][3] = (byte)((data[6] >> 3 & 1) == 1 ? 2 : 0);
            return;
        }
        if (interfaceKind == FobUsbInterface)
        {
            // Each of the four USB LEDs takes one bit from bytes 0 and 1 and turns it into a frame
            // index.
            iomae[0][0] = (byte)((data[0] & 1) == 1 ? 2 : 0);
            iomae[1][0] = (byte)((data[0] >> 4 & 1) == 1 ? 4 : 0);
            iomae[2][0] = (byte)((data[1] & 1) == 1 ? 3 : 0);
            iomae[3][0] = (byte)((data[1] >> 4 & 1) == 1 ? 1 : 0);
            return;
        }
        // Segments 0 to 6 come from byte 0 and segment 7 from bit 7 of byte 11: byte 0 = 0x86 and
        // byte 11 = 0x80 give 0x86.
        iomaf = (byte)(data[0] & 127);
        if ((data[11] & 128) != 0)
        {
            iomaf |= 128;
        }
        // Bytes 8 and 9 each hold two 4-bit link masks; the int variables of the low nibbles still
        // carry the high bits, but masking with 1 << link for links 0 to 3 reads only the low
        // nibble.
        int lowStatus8 = data[8];
        int highStatus8 = data[8] >> 4;
        int lowStatus9 = data[9];
        int highStatus9 = data[9] >> 4;
        // Stores the masked bit itself, not 0 or 1: link 2 set gives 4, which ioou only tests for
        // being nonzero.
        for (int link = 0; link < ((iocarg)cqj).iocd; link++)
        {
            int bit = 1 << link;
            iomae[0][link] = (byte)(highStatus9 & bit);
            iomae[1][link] = (byte)(lowStatus9 & bit);
            iomae[2][link] = (byte)(lowStatus8 & bit);
            iomae[3][link] = (byte)(highStatus8 & bit);
        }
        // Each colour is a nibble times 16 plus 15: byte 10 = 0xA3 gives red 63 and green 175,
        // byte 11 = 0x8F gives blue 255.
        iomah = ((data[10] & 15) << 4) + 15;
        iomai = (data[10] & 240) + 15;
        iomaj = ((data[11] & 15) << 4) + 15;
        // A reply with a single array leaves temperature and icon flags untouched, apart from the
        // clearing at the top.
        if (results.Length < 2)
        {
            return;
        }
        data = results[1] as byte[];
        if (data == null)
        {
            return;
        }
        if (cqj.iocn)
        {
            // Byte 2 >> 3 counts half degrees and the low nibble of byte 3 counts 16 degrees: 0x50
            // and 0x02 give 5.0 + 32 = 37.0 °C.
            float temperature = (data[2] >> 3) * 0.5f + (data[3] & 15) * 16;
            qualelia.Utility.TBHelper.Update(tbTemp, temperature.ToString("f1") + " °C");
            return;
        }
        // Bit 7 of byte 3 shows the out icon except on the two board ids named here; bit 6 shows
        // the mirror icon.
        iomak = (data[3] & 128) != 0 && cqj.iocj != "0xF0B1" && cqj.iocj != "0xF0B2";
        iomal = (data[3] & 64) != 0;
    }

    /// <summary>
    /// Shows board and FPGA versions and the clock, with question marks when no record was
    /// received; a golden FPGA image turns the version field red.
    /// </summary>
    private void ShowBoardDiag(CFobDBoardDiag diag)
    {
        if (diag == null)
        {
            qualelia.Utility.TBHelper.Update(tbBoardVer, "?");
            qualelia.Utility.TBHelper.Update(tbFpgaVer, "?");
            qualelia.Utility.TBHelper.UpdateBackColor(tbFpgaVer, SystemColors.Control);
            qualelia.Utility.TBHelper.Update(tbMasterClk, "?");
            return;
        }
        qualelia.Utility.TBHelper.Update(tbBoardVer, diag.BoardVersion);
        qualelia.Utility.TBHelper.Update(tbFpgaVer, diag.FPGAVersion);
        qualelia.Utility.TBHelper.UpdateBackColor(tbFpgaVer, diag.IsGold ? Color.Red : SystemColors.Control);
        // The clock value is divided by ten before display, and the same text goes to the DAQ tab.
        qualelia.Utility.TBHelper.Update(tbMasterClk, (diag.BoardClk / 10).ToString() + " μs");
        qualelia.Utility.TBHelper.Update(tbDAQSBoardClock, (diag.BoardClk / 10).ToString() + " μs");
        if (diag.BridgeInfo != null)
        {
            qualelia.Utility.TBHelper.Update(tbBridgeInfo, diag.BridgeInfo);
        }
    }

    /// <summary>
    /// The polling set depends on whether the hex tab is selected, so every tab change rebuilds it.
    /// </summary>
    private void tabControl1_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
    {
        if (cqj != null)
        {
            RefreshDiagnose();
        }
    }

    /// <summary>
    /// Only repaints the picture; the data comes asynchronously through iomac. The interval goes up
    /// to 200 ms after the quicker first tick.
    /// </summary>
    private void timer_Tick(object sender, EventArgs e)
    {
        timer.Interval = 200;
        iomaw.Invalidate();
    }

    /// <summary>
    /// Chooses the board image from the device id and interface kind and sets the layout arrays
    /// ioou uses. Later checks override earlier ones: a DAQ kind always gets its own image whatever
    /// the id.
    /// </summary>
    protected virtual Image ioot()
    {
        // Defaults for FOB-D boards: a seven-segment display at (12, 30) and four LED rows.
        iomab = 30;
        cqx = 12;
        iomaa = new int[] { 1, 9, 25, 17 };
        string imageName;
        switch (cqj.iocj)
        {
            case "0xF0B2":
                imageName = "FOBD-2io.png";
                iomz = new int[] { 63, 144 };
                break;
            case "0xF0B1":
                imageName = "FOBD-io.png";
                iomz = new int[] { 63 };
                break;
            case "0xF1B2":
                imageName = "FOBD-2i.png";
                iomz = new int[] { 63, 144 };
                break;
            case "0xFEC1":
                // The same id has two images; the ExpressCard 34 kind uses a narrower layout, and
                // neither has a seven-segment display.
                if (cqj.iocm == FobExpressCard34)
                {
                    imageName = "FOB-io-ExpressCard_34.png";
                    iomz = new int[] { 54 };
                    iomab = -1;
                    cqx = -1;
                    break;
                }
                imageName = "FOB-io-ExpressCard.png";
                iomz = new int[] { 14 };
                iomab = -1;
                cqx = -1;
                break;
            default:
                imageName = "FOBD-4i.png";
                iomz = new int[] { 63, 103, 144, 184 };
                break;
        }
        // DAQ kinds keep the FOB layout arrays from the switch above but never use them, since
        // their own draw methods and tables take over.
        if (interfaceKind == DaqSInterface)
        {
            imageName = "DAQ-S.png";
            iomab = -1;
            cqx = -1;
        }
        else if (interfaceKind == DaqInterface)
        {
            imageName = "DAQ.png";
            iomab = -1;
            cqx = -1;
        }
        else if (interfaceKind == FobUsbInterface)
        {
            imageName = "FOB-USB.png";
            iomz = new int[] { 17, 25, 33, 41 };
            iomaa = new int[] { 71 };
            iomab = -1;
            cqx = -1;
        }
        // For PCI Express the card image is copied and a connector overlay is drawn onto it at
        // (66, 231).
        if (interfaceKind == FobDPciExpress)
        {
            Bitmap overlay = global::iomf.dye("PciExpress.png");
            Bitmap board = new Bitmap(global::iomf.dye(imageName));
            using (Graphics g = Graphics.FromImage(board))
            {
                g.DrawImage(overlay, new Rectangle(66, 231, overlay.Width, overlay.Height), new Rectangle(0, 0, overlay.Width, overlay.Height), GraphicsUnit.Pixel);
            }
            // The overlay's bottom-right pixel sets the colour made transparent across the
            // combined board image.
            board.MakeTransparent(overlay.GetPixel(overlay.Width - 1, overlay.Height - 1));
            return board;
        }
        return global::iomf.dye(imageName);
    }

    /// <summary>
    /// Each DAQ and USB kind has its own draw method; every other kind uses the overridable ioou.
    /// </summary>
    private void boardPicture_Paint(object sender, PaintEventArgs e)
    {
        if (interfaceKind == DaqSInterface)
        {
            DrawDaqsLeds(e.Graphics);
            return;
        }
        if (interfaceKind == DaqInterface)
        {
            DrawDaqLeds(e.Graphics);
            return;
        }
        if (interfaceKind == FobUsbInterface)
        {
            DrawUsbLeds(e.Graphics);
            return;
        }
        ioou(e.Graphics);
    }

    /// <summary>
    /// The single USB column is drawn at x = iomaa[0]; LED n uses y = iomz[n] and its state from
    /// row n, entry 0, of iomae.
    /// </summary>
    private void DrawUsbLeds(Graphics g)
    {
        for (int led = 0; led < 4; led++)
        {
            cqp.Draw(g, iomaa[0], iomz[led], iomae[led][0]);
        }
    }

    /// <summary>
    /// Draws FOB-D state: the seven-segment display, one LED per row and link, the RGB LED, and the
    /// two icons.
    /// </summary>
    protected virtual void ioou(Graphics g)
    {
        if (cqx >= 0)
        {
            // The blank digit is drawn first, then one frame for each set bit of iomaf: mask 0x05
            // adds frames 0 and 2.
            iomw.Draw(g, cqx, iomab, 8);
            byte mask = 1;
            int segment = 0;
            while (segment < 8)
            {
                if ((iomaf & mask) != 0)
                {
                    iomw.Draw(g, cqx, iomab, segment);
                }
                segment++;
                mask <<= 1;
            }
        }
        // Links beyond the positions in iomz are skipped, so a board image with fewer columns than
        // iocd links shows only the first ones.
        for (int link = 0; link < ((iocarg)cqj).iocd; link++)
        {
            if (link >= iomz.Length)
            {
                break;
            }
            for (int row = 0; row < iomaa.Length; row++)
            {
                iomx.Draw(g, iomaa[row], iomz[link], iomae[row][link] != 0 ? row + 1 : 0);
            }
        }
        // The colour from iomac, passed through iomaik.iomb with factor 1.15, fills the square
        // under the LED frame image.
        using (SolidBrush brush = new SolidBrush(iomaik.iomb(Color.FromArgb(iomah, iomai, iomaj), 1.15)))
        {
            g.FillRectangle(brush, iomad.X + 1, iomad.Y + 1, 10, 10);
            g.DrawImageUnscaled(iomy, iomad);
        }
        if (iomak)
        {
            g.DrawImageUnscaled(iomam, OutIconX, 0);
        }
        if (iomal)
        {
            g.DrawImageUnscaled(ioman, MirrorIconX, 0);
        }
    }

    /// <summary>
    /// Production-only toggle: reads 4 bytes at offset 44 from region position 1, sets byte 3 to 0
    /// if bit 6 was set and to 255 otherwise, and writes the block to this interface or, with Shift
    /// held, to every FOB-D interface.
    /// </summary>
    private void boardPicture_DoubleClick(object sender, EventArgs e)
    {
        bool allInterfaces = (Control.ModifierKeys & Keys.Shift) != 0;
        IDiagnoseProvider provider = iomjp.ape.iomhb(false);
        if (provider == null)
        {
            return;
        }
        try
        {
            PhysId physId = ((iocarg)cqj).iocb;
            physId.Position = 1;
            // A null read stops the toggle before anything is written.
            byte[] register = provider.ReadMemory((int)physId, 44, 4);
            if (register == null)
            {
                return;
            }
            if ((register[3] & 64) != 0)
            {
                register[3] = 0;
            }
            else
            {
                register[3] = 255;
            }
            // Walks all interfaces of the owning configuration, writing only to those whose
            // interface type equals the FOB-D PC interface constant.
            foreach (iocarg other in ((iocarg)cqj).ioca.iocd)
            {
                physId = other.iocb;
                if (physId.InterfaceType == FobDPcInterface)
                {
                    // Without Shift only the interface currently shown is written; the position is
                    // set to 1 again because physId is reloaded for each interface.
                    if (allInterfaces || (object)other == (object)cqj)
                    {
                        physId.Position = 1;
                        provider.WriteMemory((int)physId, 44, register);
                    }
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Repeats the centring from iomax so the board picture stays centred when the control is
    /// resized.
    /// </summary>
    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        if (!IsDisposed && iomaw != null)
        {
            GroupBox above = gbPci.Visible ? gbPci : gbItfSettings;
            iomaw.Top = above.Bottom + Math.Max(2, (((Control)tabConfig).Height - above.Bottom - iomaw.Height) / 2);
            iomaw.Left = Math.Max(2, (((Control)tabConfig).Width - iomaw.Width) / 2);
        }
    }

    /// <summary>
    /// Creates the hex viewer seeded with the zeroed buffer and routes its scroll and write events
    /// to the provider.
    /// </summary>
    private void CreateHexView()
    {
        hexView = new global::HexViewer();
        hexView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
        hexView.SetData(memBuffer);
        hexView.ViewChanged += new EventHandler(hexView_ViewChanged);
        hexView.WriteData += new global::iomae(hexView_WriteData);
        ((Control)tabHex).Controls.Add(hexView);
    }

    /// <summary>
    /// On a scroll or resize in the hex tab, stops polling, reads the new window at once, and
    /// re-registers the request for that window.
    /// </summary>
    private void hexView_ViewChanged(object sender, EventArgs e)
    {
        if (!tabHex.Selected)
        {
            return;
        }
        IDiagnoseProvider provider = iomjp.ape.iomhb(false);
        if (provider != null && cqn != null && cqn[0] != null)
        {
            // Setting cqm to -1 first makes iomac drop any reply still arriving for the old
            // window.
            cqm = -1;
            provider.ClearRequests();
            int id = cqn[0].Id;
            memBuffer = provider.ReadMemory(id, hexView.FirstVisibleAddress, hexView.VisibleByteCount);
            if (memBuffer != null)
            {
                hexView.ReplaceData(memBuffer, 0, memBuffer.Length, 0, hexView.FirstVisibleAddress);
            }
            cqn[0].Offset = hexView.FirstVisibleAddress;
            cqn[0].Size = hexView.VisibleByteCount;
            cqm = provider.SetRequests(cqn, 250);
        }
    }

    /// <summary>
    /// Writes edited bytes through the id of the current memory request; an empty or null array is
    /// not sent.
    /// </summary>
    private void hexView_WriteData(int offset, byte[] data)
    {
        IDiagnoseProvider provider = iomjp.ape.iomhb(false);
        if (provider != null && data != null && data.Length != 0)
        {
            int id = cqn[0].Id;
            provider.WriteMemory(id, offset, data);
        }
    }

    /// <summary>
    /// Saves the first visible address and cursor for the region encoded in the active request, but
    /// only while the hex tab is selected and a request exists.
    /// </summary>
    private void SaveHexViewPosition()
    {
        if (tabHex.Selected && cqn != null && cqn.Length != 0)
        {
            PhysId physId = new PhysId((uint)cqn[0].Id);
            if (physId.Position >= 0 && physId.Position < regionOffsets.Length)
            {
                regionOffsets[physId.Position] = hexView.FirstVisibleAddress;
                regionCursors[physId.Position] = hexView.CursorOffset;
            }
        }
    }

    /// <summary>
    /// Switching region saves the old region's position before SetupDiagnoseRequests rebuilds the
    /// request for the new index.
    /// </summary>
    private void cbMemRegion_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (hexView == null || cqj == null || !tabHex.Selected || cbMemRegion.SelectedIndex < 0)
        {
            return;
        }
        SaveHexViewPosition();
        IDiagnoseProvider provider = iomjp.ape.iomhb(false);
        if (provider != null)
        {
            provider.ClearRequests();
            SetupDiagnoseRequests(provider);
        }
    }

    /// <summary>
    /// Resizes the region combo to count entries. Shrinking moves the selection to the last kept
    /// entry first, and growing selects entry 0 when nothing was selected.
    /// </summary>
    private void SetMemRegionCount(int count)
    {
        if (cbMemRegion.Items.Count > count)
        {
            // With count 0 this sets the selection to -1, leaving the combo empty with nothing
            // selected.
            if (cbMemRegion.SelectedIndex >= count)
            {
                cbMemRegion.SelectedIndex = count - 1;
            }
            while (cbMemRegion.Items.Count > count)
            {
                cbMemRegion.Items.RemoveAt(cbMemRegion.Items.Count - 1);
            }
            return;
        }
        if (cbMemRegion.Items.Count < count)
        {
            for (int i = cbMemRegion.Items.Count; i < count; i++)
            {
                if (i < memRegionNames.Length)
                {
                    cbMemRegion.Items.Add(memRegionNames[i]);
                }
                else
                {
                    // Regions past the named table get a plain number label such as "11:".
                    cbMemRegion.Items.Add(i.ToString() + ":");
                }
            }
            if (cbMemRegion.SelectedIndex < 0)
            {
                cbMemRegion.SelectedIndex = 0;
            }
        }
    }

    /// <summary>
    /// Asks iomjp.ape to reload the FPGA for this interface's id, then refreshes every field
    /// through ionl.
    /// </summary>
    private void btReloadFpga_Click(object sender, EventArgs e)
    {
        iomjp.ape.iomhc((int)((iocarg)cqj).iocb);
        ionl(iomjp.ape.iomhb(false));
    }

    /// <summary>
    /// Gathers the vendor id, device id and FPGA type and opens the firmware dialog, then refreshes
    /// the fields once it closes.
    /// </summary>
    private void btWriteFW_Click(object sender, EventArgs e)
    {
        CFobDBoardDiag boardDiag = null;
        IDiagnoseProvider3 provider = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
        string vendorId, deviceId, fpgaType;
        if (provider != null)
        {
            DiagnoseRequest request = new DiagnoseRequest();
            request.RequestType = RequestBoardDiag;
            request.Id = (int)((iocarg)cqj).iocb;
            boardDiag = provider.DoCommandEx(CmdDiagnose, request) as CFobDBoardDiag;
        }
        // USB boards use fixed vendor and device id strings; other boards use another vendor id
        // and their own device id.
        if (cqj.iocm == FobUsbInterface)
        {
            vendorId = "0x1999";
            deviceId = "0xF0B1";
        }
        else
        {
            vendorId = "0x167F";
            deviceId = cqj.iocj;
        }
        // Without a board diagnose record the FPGA type is passed as "0".
        fpgaType = boardDiag != null ? boardDiag.FPGAType.ToString() : "0";
        qualelia.Client.FirmwareForm dialog = new qualelia.Client.FirmwareForm((iocarl)cqj, vendorId, deviceId, fpgaType);
        dialog.ShowDialog(this);
        dialog.Dispose();
        // Called even when provider is null; ionl then fails inside its try block and only logs
        // the error.
        ionl(provider);
    }

    /// <summary>
    /// Holding Shift while clicking asks for the test across all links.
    /// </summary>
    private void btDoMemTest_Click(object sender, EventArgs e)
    {
        RunMemoryTest(((iocarg)cqj).iocb, (Control.ModifierKeys & Keys.Shift) == Keys.Shift, btDoMemTest.Text);
    }

    /// <summary>
    /// Runs the memory test command and shows an empty reply as success and any other text as the
    /// error message.
    /// </summary>
    internal static void RunMemoryTest(PhysId physId, bool allLinks, string caption)
    {
        IDiagnoseProvider3 provider = iomjp.ape.iomhb(true) as IDiagnoseProvider3;
        if (provider == null)
        {
            return;
        }
        using (new qualelia.Utility.WaitCursor())
        {
            if (allLinks)
            {
                // Position 1 selects the all-links test; otherwise the Position already in physId
                // is kept.
                physId.Position = 1;
            }
            string error = provider.DoCommandEx(CmdMemoryTest, (int)physId) as string;
            if (string.IsNullOrEmpty(error))
            {
                // The success text follows the final Position, so an id that already had Position
                // 1 reports the all-links text even without Shift.
                MessageBox.Show(global::iomf.ioma(physId.Position == 1 ? "FOBDMemTestAllOK" : "FOBDMemTestOK"), caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            MessageBox.Show(error, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
    }

    /// <summary>
    /// Flipping the box fires ckInuse_CheckedChanged, which applies the change to the modules just
    /// like a user click.
    /// </summary>
    public void iombb()
    {
        ckInuse.Checked = !ckInuse.Checked;
    }

    // Gen.Code Begin PreComponentsGenerated
    #region Windows Forms Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        components = new global::System.ComponentModel.Container();
        global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(@iomaij));
        iomaw = new global::System.Windows.Forms.PictureBox();
        gbPci = new global::System.Windows.Forms.GroupBox();
        tbDevId = new global::System.Windows.Forms.TextBox();
        label9 = new global::System.Windows.Forms.Label();
        tbMemLength = new global::System.Windows.Forms.TextBox();
        label7 = new global::System.Windows.Forms.Label();
        tbIOLength = new global::System.Windows.Forms.TextBox();
        label8 = new global::System.Windows.Forms.Label();
        tbMemAddr = new global::System.Windows.Forms.TextBox();
        label6 = new global::System.Windows.Forms.Label();
        tbIOAddr = new global::System.Windows.Forms.TextBox();
        label5 = new global::System.Windows.Forms.Label();
        tbVendor = new global::System.Windows.Forms.TextBox();
        label4 = new global::System.Windows.Forms.Label();
        tbBusNr = new global::System.Windows.Forms.TextBox();
        label3 = new global::System.Windows.Forms.Label();
        tbSlotNr = new global::System.Windows.Forms.TextBox();
        label2 = new global::System.Windows.Forms.Label();
        gbItfSettings = new global::System.Windows.Forms.GroupBox();
        ckWatchdog = new global::System.Windows.Forms.CheckBox();
        iombp = new global::System.Windows.Forms.ComboBox();
        label1 = new global::System.Windows.Forms.Label();
        ckInuse = new global::System.Windows.Forms.CheckBox();
        timer = new global::System.Windows.Forms.Timer(components);
        tabControl1 = new global::Crownwood.DotNetMagic.Controls.TabControl();
        tabConfig = new global::Crownwood.DotNetMagic.Controls.TabPage();
        tabDiag = new global::Crownwood.DotNetMagic.Controls.TabPage();
        groupBox4 = new global::System.Windows.Forms.GroupBox();
        tbTemp = new global::System.Windows.Forms.TextBox();
        lbTemp = new global::System.Windows.Forms.Label();
        tbBridgeInfo = new global::System.Windows.Forms.TextBox();
        lbBridgeInfo = new global::System.Windows.Forms.Label();
        tbBoardInfo = new global::System.Windows.Forms.TextBox();
        tbBoardVer = new global::System.Windows.Forms.TextBox();
        label11 = new global::System.Windows.Forms.Label();
        tbMasterClk = new global::System.Windows.Forms.TextBox();
        label15 = new global::System.Windows.Forms.Label();
        label17 = new global::System.Windows.Forms.Label();
        groupBox2 = new global::System.Windows.Forms.GroupBox();
        btWriteFW = new global::System.Windows.Forms.Button();
        tbGoldenInfo = new global::System.Windows.Forms.TextBox();
        label14 = new global::System.Windows.Forms.Label();
        tbUserInfo = new global::System.Windows.Forms.TextBox();
        label13 = new global::System.Windows.Forms.Label();
        btReloadFpga = new global::System.Windows.Forms.Button();
        tbFpgaVer = new global::System.Windows.Forms.TextBox();
        label10 = new global::System.Windows.Forms.Label();
        tabDAQS = new global::Crownwood.DotNetMagic.Controls.TabPage();
        pnlDAQSNoService = new global::System.Windows.Forms.Panel();
        lbDAQSError = new global::System.Windows.Forms.Label();
        pnlDAQSControls2 = new global::System.Windows.Forms.TableLayoutPanel();
        gbPDA2LED = new global::System.Windows.Forms.GroupBox();
        pbPDA2Red = new global::System.Windows.Forms.PictureBox();
        pbPDA2Orange = new global::System.Windows.Forms.PictureBox();
        pbPDA2Green = new global::System.Windows.Forms.PictureBox();
        cbPDA2DummyGreen = new global::System.Windows.Forms.ComboBox();
        cbPDA2DummyOrange = new global::System.Windows.Forms.ComboBox();
        cbPDA2DummyRed = new global::System.Windows.Forms.ComboBox();
        gbPDA1LED = new global::System.Windows.Forms.GroupBox();
        pbPDA1Red = new global::System.Windows.Forms.PictureBox();
        pbPDA1Orange = new global::System.Windows.Forms.PictureBox();
        pbPDA1Green = new global::System.Windows.Forms.PictureBox();
        cbPDA1DummyGreen = new global::System.Windows.Forms.ComboBox();
        cbPDA1DummyRed = new global::System.Windows.Forms.ComboBox();
        cbPDA1DummyOrange = new global::System.Windows.Forms.ComboBox();
        pnlDAQSControls1 = new global::System.Windows.Forms.Panel();
        gbDAQSHardware = new global::System.Windows.Forms.GroupBox();
        tbDAQSBoardVersion = new global::System.Windows.Forms.TextBox();
        label16 = new global::System.Windows.Forms.Label();
        tbDAQSBoardClock = new global::System.Windows.Forms.TextBox();
        label18 = new global::System.Windows.Forms.Label();
        btDAQSWriteFW = new global::System.Windows.Forms.Button();
        label12 = new global::System.Windows.Forms.Label();
        btDAQSReboot = new global::System.Windows.Forms.Button();
        tbDAQSFWVersion = new global::System.Windows.Forms.TextBox();
        gbDAQSIPSettings = new global::System.Windows.Forms.GroupBox();
        pnlDaqsEth2Settings = new global::System.Windows.Forms.Panel();
        lbDaqsEth2IP = new global::System.Windows.Forms.Label();
        tbDaqsEth2Subnet = new global::qualelia.View.Utility.IPAddressControl();
        lbDaqsEth2Subnet = new global::System.Windows.Forms.Label();
        tbDaqsEth2IP = new global::qualelia.View.Utility.IPAddressControl();
        ckDaqsEth2DHCP = new global::System.Windows.Forms.CheckBox();
        label21 = new global::System.Windows.Forms.Label();
        cbRDPSetting = new global::System.Windows.Forms.ComboBox();
        tbDaqsEth1Subnet = new global::qualelia.View.Utility.IPAddressControl();
        tbDaqsEth1IP = new global::qualelia.View.Utility.IPAddressControl();
        ckDaqsEth1DHCP = new global::System.Windows.Forms.CheckBox();
        btSetIP = new global::System.Windows.Forms.Button();
        lbDaqsEth1Subnet = new global::System.Windows.Forms.Label();
        lbDaqsEth1IP = new global::System.Windows.Forms.Label();
        tabHex = new global::Crownwood.DotNetMagic.Controls.TabPage();
        cbMemRegion = new global::System.Windows.Forms.ComboBox();
        btDoMemTest = new global::System.Windows.Forms.Button();
        lbMemRegion = new global::System.Windows.Forms.Label();
        ((global::System.ComponentModel.ISupportInitialize)(iomaw)).BeginInit();
        gbPci.SuspendLayout();
        gbItfSettings.SuspendLayout();
        tabControl1.SuspendLayout();
        ((global::System.Windows.Forms.Control)tabConfig).SuspendLayout();
        ((global::System.Windows.Forms.Control)tabDiag).SuspendLayout();
        groupBox4.SuspendLayout();
        groupBox2.SuspendLayout();
        ((global::System.Windows.Forms.Control)tabDAQS).SuspendLayout();
        pnlDAQSNoService.SuspendLayout();
        pnlDAQSControls2.SuspendLayout();
        gbPDA2LED.SuspendLayout();
        ((global::System.ComponentModel.ISupportInitialize)(pbPDA2Red)).BeginInit();
        ((global::System.ComponentModel.ISupportInitialize)(pbPDA2Orange)).BeginInit();
        ((global::System.ComponentModel.ISupportInitialize)(pbPDA2Green)).BeginInit();
        gbPDA1LED.SuspendLayout();
        ((global::System.ComponentModel.ISupportInitialize)(pbPDA1Red)).BeginInit();
        ((global::System.ComponentModel.ISupportInitialize)(pbPDA1Orange)).BeginInit();
        ((global::System.ComponentModel.ISupportInitialize)(pbPDA1Green)).BeginInit();
        pnlDAQSControls1.SuspendLayout();
        gbDAQSHardware.SuspendLayout();
        gbDAQSIPSettings.SuspendLayout();
        pnlDaqsEth2Settings.SuspendLayout();
        ((global::System.Windows.Forms.Control)tabHex).SuspendLayout();
        SuspendLayout();
        // 
        // boardPicture
        // 
        resources.ApplyResources(iomaw, "boardPicture");
        iomaw.Name = "boardPicture";
        iomaw.TabStop = false;
        iomaw.Paint += new global::System.Windows.Forms.PaintEventHandler(boardPicture_Paint);
        // 
        // gbPci
        // 
        gbPci.Controls.Add(tbDevId);
        gbPci.Controls.Add(label9);
        gbPci.Controls.Add(tbMemLength);
        gbPci.Controls.Add(label7);
        gbPci.Controls.Add(tbIOLength);
        gbPci.Controls.Add(label8);
        gbPci.Controls.Add(tbMemAddr);
        gbPci.Controls.Add(label6);
        gbPci.Controls.Add(tbIOAddr);
        gbPci.Controls.Add(label5);
        gbPci.Controls.Add(tbVendor);
        gbPci.Controls.Add(label4);
        gbPci.Controls.Add(tbBusNr);
        gbPci.Controls.Add(label3);
        gbPci.Controls.Add(tbSlotNr);
        gbPci.Controls.Add(label2);
        resources.ApplyResources(gbPci, "gbPci");
        gbPci.Name = "gbPci";
        gbPci.TabStop = false;
        // 
        // tbDevId
        // 
        resources.ApplyResources(tbDevId, "tbDevId");
        tbDevId.Name = "tbDevId";
        tbDevId.ReadOnly = true;
        // 
        // label9
        // 
        resources.ApplyResources(label9, "label9");
        label9.Name = "label9";
        // 
        // tbMemLength
        // 
        resources.ApplyResources(tbMemLength, "tbMemLength");
        tbMemLength.Name = "tbMemLength";
        tbMemLength.ReadOnly = true;
        // 
        // label7
        // 
        resources.ApplyResources(label7, "label7");
        label7.Name = "label7";
        // 
        // tbIOLength
        // 
        resources.ApplyResources(tbIOLength, "tbIOLength");
        tbIOLength.Name = "tbIOLength";
        tbIOLength.ReadOnly = true;
        // 
        // label8
        // 
        resources.ApplyResources(label8, "label8");
        label8.Name = "label8";
        // 
        // tbMemAddr
        // 
        resources.ApplyResources(tbMemAddr, "tbMemAddr");
        tbMemAddr.Name = "tbMemAddr";
        tbMemAddr.ReadOnly = true;
        // 
        // label6
        // 
        resources.ApplyResources(label6, "label6");
        label6.Name = "label6";
        // 
        // tbIOAddr
        // 
        resources.ApplyResources(tbIOAddr, "tbIOAddr");
        tbIOAddr.Name = "tbIOAddr";
        tbIOAddr.ReadOnly = true;
        // 
        // label5
        // 
        resources.ApplyResources(label5, "label5");
        label5.Name = "label5";
        // 
        // tbVendor
        // 
        resources.ApplyResources(tbVendor, "tbVendor");
        tbVendor.Name = "tbVendor";
        tbVendor.ReadOnly = true;
        // 
        // label4
        // 
        resources.ApplyResources(label4, "label4");
        label4.Name = "label4";
        // 
        // tbBusNr
        // 
        resources.ApplyResources(tbBusNr, "tbBusNr");
        tbBusNr.Name = "tbBusNr";
        tbBusNr.ReadOnly = true;
        // 
        // label3
        // 
        resources.ApplyResources(label3, "label3");
        label3.Name = "label3";
        // 
        // tbSlotNr
        // 
        resources.ApplyResources(tbSlotNr, "tbSlotNr");
        tbSlotNr.Name = "tbSlotNr";
        tbSlotNr.ReadOnly = true;
        // 
        // label2
        // 
        resources.ApplyResources(label2, "label2");
        label2.Name = "label2";
        // 
        // gbItfSettings
        // 
        gbItfSettings.Controls.Add(ckWatchdog);
        gbItfSettings.Controls.Add(iombp);
        gbItfSettings.Controls.Add(label1);
        gbItfSettings.Controls.Add(ckInuse);
        resources.ApplyResources(gbItfSettings, "gbItfSettings");
        gbItfSettings.Name = "gbItfSettings";
        gbItfSettings.TabStop = false;
        // 
        // ckWatchdog
        // 
        resources.ApplyResources(ckWatchdog, "ckWatchdog");
        ckWatchdog.Name = "ckWatchdog";
        ckWatchdog.UseVisualStyleBackColor = true;
        // 
        // cbIntMode
        // 
        iombp.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
        resources.ApplyResources(iombp, "cbIntMode");
        iombp.Name = "cbIntMode";
        iombp.SelectedIndexChanged += new global::System.EventHandler(cbIntMode_SelectedIndexChanged);
        // 
        // label1
        // 
        resources.ApplyResources(label1, "label1");
        label1.Name = "label1";
        // 
        // ckInuse
        // 
        resources.ApplyResources(ckInuse, "ckInuse");
        ckInuse.Name = "ckInuse";
        ckInuse.CheckedChanged += new global::System.EventHandler(ckInuse_CheckedChanged);
        // 
        // timer
        // 
        timer.Interval = 50;
        timer.Tick += new global::System.EventHandler(timer_Tick);
        // 
        // tabControl1
        // 
        resources.ApplyResources(tabControl1, "tabControl1");
        tabControl1.MediaPlayerDockSides = false;
        ((global::System.Windows.Forms.Control)tabControl1).Name = "tabControl1";
        tabControl1.OfficeDockSides = false;
        tabControl1.PositionTop = true;
        tabControl1.SelectedIndex = 2;
        tabControl1.ShowDropSelect = false;
        tabControl1.TabPages.AddRange(new global::Crownwood.DotNetMagic.Controls.TabPage[] { tabConfig, tabDiag, tabDAQS, tabHex });
        tabControl1.TextTips = true;
        tabControl1.SelectionChanged += new global::Crownwood.DotNetMagic.Controls.SelectTabHandler(tabControl1_SelectionChanged);
        // 
        // tabConfig
        // 
        ((global::System.Windows.Forms.Control)tabConfig).Controls.Add(gbItfSettings);
        ((global::System.Windows.Forms.Control)tabConfig).Controls.Add(iomaw);
        ((global::System.Windows.Forms.Control)tabConfig).Controls.Add(gbPci);
        tabConfig.InactiveBackColor = global::System.Drawing.Color.Empty;
        tabConfig.InactiveTextBackColor = global::System.Drawing.Color.Empty;
        tabConfig.InactiveTextColor = global::System.Drawing.Color.Empty;
        resources.ApplyResources(tabConfig, "tabConfig");
        ((global::System.Windows.Forms.Control)tabConfig).Name = "tabConfig";
        tabConfig.SelectBackColor = global::System.Drawing.Color.Empty;
        tabConfig.Selected = false;
        tabConfig.SelectTextBackColor = global::System.Drawing.Color.Empty;
        tabConfig.SelectTextColor = global::System.Drawing.Color.Empty;
        // 
        // tabDiag
        // 
        ((global::System.Windows.Forms.Control)tabDiag).Controls.Add(groupBox4);
        ((global::System.Windows.Forms.Control)tabDiag).Controls.Add(groupBox2);
        tabDiag.InactiveBackColor = global::System.Drawing.Color.Empty;
        tabDiag.InactiveTextBackColor = global::System.Drawing.Color.Empty;
        tabDiag.InactiveTextColor = global::System.Drawing.Color.Empty;
        resources.ApplyResources(tabDiag, "tabDiag");
        ((global::System.Windows.Forms.Control)tabDiag).Name = "tabDiag";
        tabDiag.SelectBackColor = global::System.Drawing.Color.Empty;
        tabDiag.Selected = false;
        tabDiag.SelectTextBackColor = global::System.Drawing.Color.Empty;
        tabDiag.SelectTextColor = global::System.Drawing.Color.Empty;
        // 
        // groupBox4
        // 
        groupBox4.Controls.Add(tbTemp);
        groupBox4.Controls.Add(lbTemp);
        groupBox4.Controls.Add(tbBridgeInfo);
        groupBox4.Controls.Add(lbBridgeInfo);
        groupBox4.Controls.Add(tbBoardInfo);
        groupBox4.Controls.Add(tbBoardVer);
        groupBox4.Controls.Add(label11);
        groupBox4.Controls.Add(tbMasterClk);
        groupBox4.Controls.Add(label15);
        groupBox4.Controls.Add(label17);
        resources.ApplyResources(groupBox4, "groupBox4");
        groupBox4.Name = "groupBox4";
        groupBox4.TabStop = false;
        // 
        // tbTemp
        // 
        resources.ApplyResources(tbTemp, "tbTemp");
        tbTemp.Name = "tbTemp";
        tbTemp.ReadOnly = true;
        // 
        // lbTemp
        // 
        resources.ApplyResources(lbTemp, "lbTemp");
        lbTemp.Name = "lbTemp";
        // 
        // tbBridgeInfo
        // 
        tbBridgeInfo.AcceptsReturn = true;
        resources.ApplyResources(tbBridgeInfo, "tbBridgeInfo");
        tbBridgeInfo.Name = "tbBridgeInfo";
        tbBridgeInfo.ReadOnly = true;
        // 
        // lbBridgeInfo
        // 
        resources.ApplyResources(lbBridgeInfo, "lbBridgeInfo");
        lbBridgeInfo.Name = "lbBridgeInfo";
        // 
        // tbBoardInfo
        // 
        tbBoardInfo.AcceptsReturn = true;
        resources.ApplyResources(tbBoardInfo, "tbBoardInfo");
        tbBoardInfo.Name = "tbBoardInfo";
        tbBoardInfo.ReadOnly = true;
        // 
        // tbBoardVer
        // 
        resources.ApplyResources(tbBoardVer, "tbBoardVer");
        tbBoardVer.Name = "tbBoardVer";
        tbBoardVer.ReadOnly = true;
        // 
        // label11
        // 
        resources.ApplyResources(label11, "label11");
        label11.Name = "label11";
        // 
        // tbMasterClk
        // 
        resources.ApplyResources(tbMasterClk, "tbMasterClk");
        tbMasterClk.Name = "tbMasterClk";
        tbMasterClk.ReadOnly = true;
        // 
        // label15
        // 
        resources.ApplyResources(label15, "label15");
        label15.Name = "label15";
        // 
        // label17
        // 
        resources.ApplyResources(label17, "label17");
        label17.Name = "label17";
        // 
        // groupBox2
        // 
        groupBox2.Controls.Add(btWriteFW);
        groupBox2.Controls.Add(tbGoldenInfo);
        groupBox2.Controls.Add(label14);
        groupBox2.Controls.Add(tbUserInfo);
        groupBox2.Controls.Add(label13);
        groupBox2.Controls.Add(btReloadFpga);
        groupBox2.Controls.Add(tbFpgaVer);
        groupBox2.Controls.Add(label10);
        resources.ApplyResources(groupBox2, "groupBox2");
        groupBox2.Name = "groupBox2";
        groupBox2.TabStop = false;
        // 
        // btWriteFW
        // 
        resources.ApplyResources(btWriteFW, "btWriteFW");
        btWriteFW.Name = "btWriteFW";
        btWriteFW.UseVisualStyleBackColor = true;
        btWriteFW.Click += new global::System.EventHandler(btWriteFW_Click);
        // 
        // tbGoldenInfo
        // 
        tbGoldenInfo.AcceptsReturn = true;
        resources.ApplyResources(tbGoldenInfo, "tbGoldenInfo");
        tbGoldenInfo.Name = "tbGoldenInfo";
        tbGoldenInfo.ReadOnly = true;
        // 
        // label14
        // 
        resources.ApplyResources(label14, "label14");
        label14.Name = "label14";
        // 
        // tbUserInfo
        // 
        tbUserInfo.AcceptsReturn = true;
        resources.ApplyResources(tbUserInfo, "tbUserInfo");
        tbUserInfo.Name = "tbUserInfo";
        tbUserInfo.ReadOnly = true;
        // 
        // label13
        // 
        resources.ApplyResources(label13, "label13");
        label13.Name = "label13";
        // 
        // btReloadFpga
        // 
        resources.ApplyResources(btReloadFpga, "btReloadFpga");
        btReloadFpga.Name = "btReloadFpga";
        btReloadFpga.UseVisualStyleBackColor = true;
        btReloadFpga.Click += new global::System.EventHandler(btReloadFpga_Click);
        // 
        // tbFpgaVer
        // 
        resources.ApplyResources(tbFpgaVer, "tbFpgaVer");
        tbFpgaVer.Name = "tbFpgaVer";
        tbFpgaVer.ReadOnly = true;
        // 
        // label10
        // 
        resources.ApplyResources(label10, "label10");
        label10.Name = "label10";
        // 
        // tabDAQS
        // 
        ((global::System.Windows.Forms.Control)tabDAQS).Controls.Add(pnlDAQSNoService);
        ((global::System.Windows.Forms.Control)tabDAQS).Controls.Add(pnlDAQSControls2);
        ((global::System.Windows.Forms.Control)tabDAQS).Controls.Add(pnlDAQSControls1);
        tabDAQS.InactiveBackColor = global::System.Drawing.Color.Empty;
        tabDAQS.InactiveTextBackColor = global::System.Drawing.Color.Empty;
        tabDAQS.InactiveTextColor = global::System.Drawing.Color.Empty;
        resources.ApplyResources(tabDAQS, "tabDAQS");
        ((global::System.Windows.Forms.Control)tabDAQS).Name = "tabDAQS";
        tabDAQS.SelectBackColor = global::System.Drawing.Color.Empty;
        tabDAQS.SelectTextBackColor = global::System.Drawing.Color.Empty;
        tabDAQS.SelectTextColor = global::System.Drawing.Color.Empty;
        // 
        // pnlDAQSNoService
        // 
        pnlDAQSNoService.Controls.Add(lbDAQSError);
        resources.ApplyResources(pnlDAQSNoService, "pnlDAQSNoService");
        pnlDAQSNoService.Name = "pnlDAQSNoService";
        // 
        // lbDAQSError
        // 
        resources.ApplyResources(lbDAQSError, "lbDAQSError");
        lbDAQSError.ForeColor = global::System.Drawing.Color.Red;
        lbDAQSError.Name = "lbDAQSError";
        // 
        // pnlDAQSControls2
        // 
        resources.ApplyResources(pnlDAQSControls2, "pnlDAQSControls2");
        pnlDAQSControls2.Controls.Add(gbPDA2LED, 1, 0);
        pnlDAQSControls2.Controls.Add(gbPDA1LED, 0, 0);
        pnlDAQSControls2.Name = "pnlDAQSControls2";
        // 
        // gbPDA2LED
        // 
        gbPDA2LED.Controls.Add(pbPDA2Red);
        gbPDA2LED.Controls.Add(pbPDA2Orange);
        gbPDA2LED.Controls.Add(pbPDA2Green);
        gbPDA2LED.Controls.Add(cbPDA2DummyGreen);
        gbPDA2LED.Controls.Add(cbPDA2DummyOrange);
        gbPDA2LED.Controls.Add(cbPDA2DummyRed);
        resources.ApplyResources(gbPDA2LED, "gbPDA2LED");
        gbPDA2LED.Name = "gbPDA2LED";
        gbPDA2LED.TabStop = false;
        // 
        // pbPDA2Red
        // 
        resources.ApplyResources(pbPDA2Red, "pbPDA2Red");
        pbPDA2Red.Name = "pbPDA2Red";
        pbPDA2Red.TabStop = false;
        // 
        // pbPDA2Orange
        // 
        resources.ApplyResources(pbPDA2Orange, "pbPDA2Orange");
        pbPDA2Orange.Name = "pbPDA2Orange";
        pbPDA2Orange.TabStop = false;
        // 
        // pbPDA2Green
        // 
        resources.ApplyResources(pbPDA2Green, "pbPDA2Green");
        pbPDA2Green.Name = "pbPDA2Green";
        pbPDA2Green.TabStop = false;
        // 
        // cbPDA2DummyGreen
        // 
        cbPDA2DummyGreen.FormattingEnabled = true;
        resources.ApplyResources(cbPDA2DummyGreen, "cbPDA2DummyGreen");
        cbPDA2DummyGreen.Name = "cbPDA2DummyGreen";
        // 
        // cbPDA2DummyOrange
        // 
        cbPDA2DummyOrange.FormattingEnabled = true;
        resources.ApplyResources(cbPDA2DummyOrange, "cbPDA2DummyOrange");
        cbPDA2DummyOrange.Name = "cbPDA2DummyOrange";
        // 
        // cbPDA2DummyRed
        // 
        cbPDA2DummyRed.FormattingEnabled = true;
        resources.ApplyResources(cbPDA2DummyRed, "cbPDA2DummyRed");
        cbPDA2DummyRed.Name = "cbPDA2DummyRed";
        // 
        // gbPDA1LED
        // 
        gbPDA1LED.Controls.Add(pbPDA1Red);
        gbPDA1LED.Controls.Add(pbPDA1Orange);
        gbPDA1LED.Controls.Add(pbPDA1Green);
        gbPDA1LED.Controls.Add(cbPDA1DummyGreen);
        gbPDA1LED.Controls.Add(cbPDA1DummyRed);
        gbPDA1LED.Controls.Add(cbPDA1DummyOrange);
        resources.ApplyResources(gbPDA1LED, "gbPDA1LED");
        gbPDA1LED.Name = "gbPDA1LED";
        gbPDA1LED.TabStop = false;
        // 
        // pbPDA1Red
        // 
        resources.ApplyResources(pbPDA1Red, "pbPDA1Red");
        pbPDA1Red.Name = "pbPDA1Red";
        pbPDA1Red.TabStop = false;
        // 
        // pbPDA1Orange
        // 
        resources.ApplyResources(pbPDA1Orange, "pbPDA1Orange");
        pbPDA1Orange.Name = "pbPDA1Orange";
        pbPDA1Orange.TabStop = false;
        // 
        // pbPDA1Green
        // 
        resources.ApplyResources(pbPDA1Green, "pbPDA1Green");
        pbPDA1Green.Name = "pbPDA1Green";
        pbPDA1Green.TabStop = false;
        // 
        // cbPDA1DummyGreen
        // 
        cbPDA1DummyGreen.FormattingEnabled = true;
        resources.ApplyResources(cbPDA1DummyGreen, "cbPDA1DummyGreen");
        cbPDA1DummyGreen.Name = "cbPDA1DummyGreen";
        // 
        // cbPDA1DummyRed
        // 
        cbPDA1DummyRed.FormattingEnabled = true;
        resources.ApplyResources(cbPDA1DummyRed, "cbPDA1DummyRed");
        cbPDA1DummyRed.Name = "cbPDA1DummyRed";
        // 
        // cbPDA1DummyOrange
        // 
        cbPDA1DummyOrange.FormattingEnabled = true;
        resources.ApplyResources(cbPDA1DummyOrange, "cbPDA1DummyOrange");
        cbPDA1DummyOrange.Name = "cbPDA1DummyOrange";
        // 
        // pnlDAQSControls1
        // 
        pnlDAQSControls1.Controls.Add(gbDAQSHardware);
        pnlDAQSControls1.Controls.Add(gbDAQSIPSettings);
        resources.ApplyResources(pnlDAQSControls1, "pnlDAQSControls1");
        pnlDAQSControls1.Name = "pnlDAQSControls1";
        // 
        // gbDAQSHardware
        // 
        resources.ApplyResources(gbDAQSHardware, "gbDAQSHardware");
        gbDAQSHardware.Controls.Add(tbDAQSBoardVersion);
        gbDAQSHardware.Controls.Add(label16);
        gbDAQSHardware.Controls.Add(tbDAQSBoardClock);
        gbDAQSHardware.Controls.Add(label18);
        gbDAQSHardware.Controls.Add(btDAQSWriteFW);
        gbDAQSHardware.Controls.Add(label12);
        gbDAQSHardware.Controls.Add(btDAQSReboot);
        gbDAQSHardware.Controls.Add(tbDAQSFWVersion);
        gbDAQSHardware.Name = "gbDAQSHardware";
        gbDAQSHardware.TabStop = false;
        // 
        // tbDAQSBoardVersion
        // 
        resources.ApplyResources(tbDAQSBoardVersion, "tbDAQSBoardVersion");
        tbDAQSBoardVersion.Name = "tbDAQSBoardVersion";
        tbDAQSBoardVersion.ReadOnly = true;
        // 
        // label16
        // 
        resources.ApplyResources(label16, "label16");
        label16.Name = "label16";
        // 
        // tbDAQSBoardClock
        // 
        resources.ApplyResources(tbDAQSBoardClock, "tbDAQSBoardClock");
        tbDAQSBoardClock.Name = "tbDAQSBoardClock";
        tbDAQSBoardClock.ReadOnly = true;
        // 
        // label18
        // 
        resources.ApplyResources(label18, "label18");
        label18.Name = "label18";
        // 
        // btDAQSWriteFW
        // 
        resources.ApplyResources(btDAQSWriteFW, "btDAQSWriteFW");
        btDAQSWriteFW.Name = "btDAQSWriteFW";
        btDAQSWriteFW.UseVisualStyleBackColor = true;
        btDAQSWriteFW.Click += new global::System.EventHandler(btDAQSWriteFW_Click);
        // 
        // label12
        // 
        resources.ApplyResources(label12, "label12");
        label12.Name = "label12";
        // 
        // btDAQSReboot
        // 
        resources.ApplyResources(btDAQSReboot, "btDAQSReboot");
        btDAQSReboot.Name = "btDAQSReboot";
        btDAQSReboot.UseVisualStyleBackColor = true;
        btDAQSReboot.Click += new global::System.EventHandler(btDAQSReboot_Click);
        // 
        // tbDAQSFWVersion
        // 
        resources.ApplyResources(tbDAQSFWVersion, "tbDAQSFWVersion");
        tbDAQSFWVersion.Name = "tbDAQSFWVersion";
        tbDAQSFWVersion.ReadOnly = true;
        // 
        // gbDAQSIPSettings
        // 
        resources.ApplyResources(gbDAQSIPSettings, "gbDAQSIPSettings");
        gbDAQSIPSettings.Controls.Add(pnlDaqsEth2Settings);
        gbDAQSIPSettings.Controls.Add(label21);
        gbDAQSIPSettings.Controls.Add(cbRDPSetting);
        gbDAQSIPSettings.Controls.Add(tbDaqsEth1Subnet);
        gbDAQSIPSettings.Controls.Add(tbDaqsEth1IP);
        gbDAQSIPSettings.Controls.Add(ckDaqsEth1DHCP);
        gbDAQSIPSettings.Controls.Add(btSetIP);
        gbDAQSIPSettings.Controls.Add(lbDaqsEth1Subnet);
        gbDAQSIPSettings.Controls.Add(lbDaqsEth1IP);
        gbDAQSIPSettings.Name = "gbDAQSIPSettings";
        gbDAQSIPSettings.TabStop = false;
        // 
        // pnlDaqsEth2Settings
        // 
        pnlDaqsEth2Settings.Controls.Add(lbDaqsEth2IP);
        pnlDaqsEth2Settings.Controls.Add(tbDaqsEth2Subnet);
        pnlDaqsEth2Settings.Controls.Add(lbDaqsEth2Subnet);
        pnlDaqsEth2Settings.Controls.Add(tbDaqsEth2IP);
        pnlDaqsEth2Settings.Controls.Add(ckDaqsEth2DHCP);
        resources.ApplyResources(pnlDaqsEth2Settings, "pnlDaqsEth2Settings");
        pnlDaqsEth2Settings.Name = "pnlDaqsEth2Settings";
        // 
        // lbDaqsEth2IP
        // 
        resources.ApplyResources(lbDaqsEth2IP, "lbDaqsEth2IP");
        lbDaqsEth2IP.Name = "lbDaqsEth2IP";
        // 
        // tbDaqsEth2Subnet
        // 
        tbDaqsEth2Subnet.AllowInternalTab = false;
        tbDaqsEth2Subnet.AutoHeight = true;
        ((global::System.Windows.Forms.Control)tbDaqsEth2Subnet).BackColor = global::System.Drawing.SystemColors.Window;
        tbDaqsEth2Subnet.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
        ((global::System.Windows.Forms.Control)tbDaqsEth2Subnet).Cursor = global::System.Windows.Forms.Cursors.IBeam;
        tbDaqsEth2Subnet.IPAddress = (global::System.Net.IPAddress)resources.GetObject("tbDaqsEth2Subnet.IPAddress");
        resources.ApplyResources(tbDaqsEth2Subnet, "tbDaqsEth2Subnet");
        ((global::System.Windows.Forms.Control)tbDaqsEth2Subnet).Name = "tbDaqsEth2Subnet";
        tbDaqsEth2Subnet.ReadOnly = false;
        // 
        // lbDaqsEth2Subnet
        // 
        resources.ApplyResources(lbDaqsEth2Subnet, "lbDaqsEth2Subnet");
        lbDaqsEth2Subnet.Name = "lbDaqsEth2Subnet";
        // 
        // tbDaqsEth2IP
        // 
        tbDaqsEth2IP.AllowInternalTab = false;
        tbDaqsEth2IP.AutoHeight = true;
        ((global::System.Windows.Forms.Control)tbDaqsEth2IP).BackColor = global::System.Drawing.SystemColors.Window;
        tbDaqsEth2IP.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
        ((global::System.Windows.Forms.Control)tbDaqsEth2IP).Cursor = global::System.Windows.Forms.Cursors.IBeam;
        tbDaqsEth2IP.IPAddress = (global::System.Net.IPAddress)resources.GetObject("tbDaqsEth2IP.IPAddress");
        resources.ApplyResources(tbDaqsEth2IP, "tbDaqsEth2IP");
        ((global::System.Windows.Forms.Control)tbDaqsEth2IP).Name = "tbDaqsEth2IP";
        tbDaqsEth2IP.ReadOnly = false;
        // 
        // ckDaqsEth2DHCP
        // 
        resources.ApplyResources(ckDaqsEth2DHCP, "ckDaqsEth2DHCP");
        ckDaqsEth2DHCP.Name = "ckDaqsEth2DHCP";
        ckDaqsEth2DHCP.UseVisualStyleBackColor = true;
        ckDaqsEth2DHCP.CheckedChanged += new global::System.EventHandler(ckDaqsEth2DHCP_CheckedChanged);
        // 
        // label21
        // 
        resources.ApplyResources(label21, "label21");
        label21.Name = "label21";
        // 
        // cbRDPSetting
        // 
        cbRDPSetting.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
        cbRDPSetting.FormattingEnabled = true;
        resources.ApplyResources(cbRDPSetting, "cbRDPSetting");
        cbRDPSetting.Name = "cbRDPSetting";
        // 
        // tbDaqsEth1Subnet
        // 
        tbDaqsEth1Subnet.AllowInternalTab = false;
        tbDaqsEth1Subnet.AutoHeight = true;
        ((global::System.Windows.Forms.Control)tbDaqsEth1Subnet).BackColor = global::System.Drawing.SystemColors.Window;
        tbDaqsEth1Subnet.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
        ((global::System.Windows.Forms.Control)tbDaqsEth1Subnet).Cursor = global::System.Windows.Forms.Cursors.IBeam;
        tbDaqsEth1Subnet.IPAddress = (global::System.Net.IPAddress)resources.GetObject("tbDaqsEth1Subnet.IPAddress");
        resources.ApplyResources(tbDaqsEth1Subnet, "tbDaqsEth1Subnet");
        ((global::System.Windows.Forms.Control)tbDaqsEth1Subnet).Name = "tbDaqsEth1Subnet";
        tbDaqsEth1Subnet.ReadOnly = false;
        // 
        // tbDaqsEth1IP
        // 
        tbDaqsEth1IP.AllowInternalTab = false;
        tbDaqsEth1IP.AutoHeight = true;
        ((global::System.Windows.Forms.Control)tbDaqsEth1IP).BackColor = global::System.Drawing.SystemColors.Window;
        tbDaqsEth1IP.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
        ((global::System.Windows.Forms.Control)tbDaqsEth1IP).Cursor = global::System.Windows.Forms.Cursors.IBeam;
        tbDaqsEth1IP.IPAddress = (global::System.Net.IPAddress)resources.GetObject("tbDaqsEth1IP.IPAddress");
        resources.ApplyResources(tbDaqsEth1IP, "tbDaqsEth1IP");
        ((global::System.Windows.Forms.Control)tbDaqsEth1IP).Name = "tbDaqsEth1IP";
        tbDaqsEth1IP.ReadOnly = false;
        // 
        // ckDaqsEth1DHCP
        // 
        resources.ApplyResources(ckDaqsEth1DHCP, "ckDaqsEth1DHCP");
        ckDaqsEth1DHCP.Name = "ckDaqsEth1DHCP";
        ckDaqsEth1DHCP.UseVisualStyleBackColor = true;
        ckDaqsEth1DHCP.CheckedChanged += new global::System.EventHandler(ckDaqsEth1DHCP_CheckedChanged);
        // 
        // btSetIP
        // 
        resources.ApplyResources(btSetIP, "btSetIP");
        btSetIP.Name = "btSetIP";
        btSetIP.UseVisualStyleBackColor = true;
        btSetIP.Click += new global::System.EventHandler(btSetIP_Click);
        // 
        // lbDaqsEth1Subnet
        // 
        resources.ApplyResources(lbDaqsEth1Subnet, "lbDaqsEth1Subnet");
        lbDaqsEth1Subnet.Name = "lbDaqsEth1Subnet";
        // 
        // lbDaqsEth1IP
        // 
        resources.ApplyResources(lbDaqsEth1IP, "lbDaqsEth1IP");
        lbDaqsEth1IP.Name = "lbDaqsEth1IP";
        // 
        // tabHex
        // 
        ((global::System.Windows.Forms.Control)tabHex).Controls.Add(cbMemRegion);
        ((global::System.Windows.Forms.Control)tabHex).Controls.Add(btDoMemTest);
        ((global::System.Windows.Forms.Control)tabHex).Controls.Add(lbMemRegion);
        tabHex.InactiveBackColor = global::System.Drawing.Color.Empty;
        tabHex.InactiveTextBackColor = global::System.Drawing.Color.Empty;
        tabHex.InactiveTextColor = global::System.Drawing.Color.Empty;
        resources.ApplyResources(tabHex, "tabHex");
        ((global::System.Windows.Forms.Control)tabHex).Name = "tabHex";
        tabHex.SelectBackColor = global::System.Drawing.Color.Empty;
        tabHex.Selected = false;
        tabHex.SelectTextBackColor = global::System.Drawing.Color.Empty;
        tabHex.SelectTextColor = global::System.Drawing.Color.Empty;
        // 
        // cbMemRegion
        // 
        cbMemRegion.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
        cbMemRegion.FormattingEnabled = true;
        resources.ApplyResources(cbMemRegion, "cbMemRegion");
        cbMemRegion.Name = "cbMemRegion";
        cbMemRegion.SelectedIndexChanged += new global::System.EventHandler(cbMemRegion_SelectedIndexChanged);
        // 
        // btDoMemTest
        // 
        resources.ApplyResources(btDoMemTest, "btDoMemTest");
        btDoMemTest.Name = "btDoMemTest";
        btDoMemTest.UseVisualStyleBackColor = true;
        btDoMemTest.Click += new global::System.EventHandler(btDoMemTest_Click);
        // 
        // lbMemRegion
        // 
        resources.ApplyResources(lbMemRegion, "lbMemRegion");
        lbMemRegion.Name = "lbMemRegion";
        // 
        // FobDInterfaceControl
        // 
        AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
        resources.ApplyResources(this, "$this");
        Controls.Add(tabControl1);
        Name = "FobDInterfaceControl";
        ((global::System.ComponentModel.ISupportInitialize)(iomaw)).EndInit();
        gbPci.ResumeLayout(false);
        gbPci.PerformLayout();
        gbItfSettings.ResumeLayout(false);
        gbItfSettings.PerformLayout();
        tabControl1.ResumeLayout(false);
        ((global::System.Windows.Forms.Control)tabConfig).ResumeLayout(false);
        ((global::System.Windows.Forms.Control)tabConfig).PerformLayout();
        ((global::System.Windows.Forms.Control)tabDiag).ResumeLayout(false);
        groupBox4.ResumeLayout(false);
        groupBox4.PerformLayout();
        groupBox2.ResumeLayout(false);
        groupBox2.PerformLayout();
        ((global::System.Windows.Forms.Control)tabDAQS).ResumeLayout(false);
        pnlDAQSNoService.ResumeLayout(false);
        pnlDAQSNoService.PerformLayout();
        pnlDAQSControls2.ResumeLayout(false);
        gbPDA2LED.ResumeLayout(false);
        ((global::System.ComponentModel.ISupportInitialize)(pbPDA2Red)).EndInit();
        ((global::System.ComponentModel.ISupportInitialize)(pbPDA2Orange)).EndInit();
        ((global::System.ComponentModel.ISupportInitialize)(pbPDA2Green)).EndInit();
        gbPDA1LED.ResumeLayout(false);
        ((global::System.ComponentModel.ISupportInitialize)(pbPDA1Red)).EndInit();
        ((global::System.ComponentModel.ISupportInitialize)(pbPDA1Orange)).EndInit();
        ((global::System.ComponentModel.ISupportInitialize)(pbPDA1Green)).EndInit();
        pnlDAQSControls1.ResumeLayout(false);
        gbDAQSHardware.ResumeLayout(false);
        gbDAQSHardware.PerformLayout();
        gbDAQSIPSettings.ResumeLayout(false);
        gbDAQSIPSettings.PerformLayout();
        pnlDaqsEth2Settings.ResumeLayout(false);
        pnlDaqsEth2Settings.PerformLayout();
        ((global::System.Windows.Forms.Control)tabHex).ResumeLayout(false);
        ((global::System.Windows.Forms.Control)tabHex).PerformLayout();
        ResumeLayout(false);
    }

    // Gen.Code End PreComponentsGenerated

    #endregion
    // Gen.Code Begin AfterComponentsGenerated
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // labelFont is created in the constructor outside the components container, so it is
        // disposed here separately.
        if (disposing)
        {
            if (labelFont != null)
                labelFont.Dispose();
            if (components != null)
                components.Dispose();
        }
        base.Dispose(disposing);
    }
    // Gen.Code End AfterComponentsGenerated

    private static readonly int[][] DaqsLedX = new int[][] { new int[] { 47, 55, 63, 71 }, new int[] { 109, 117, 125, 133 }, new int[] { 109, 117, 125, 133 } };
    /// <summary>
    /// With DaqsLedX above, gives the DAQ-S LED positions: DaqsLedX[row][led] for x and
    /// DaqsLedY[row] for y; rows 1 and 2 share x positions.
    /// </summary>
    private static readonly int[] DaqsLedY = new int[] { 185, 152, 18 };
    /// <summary>
    /// One text position per switch frame, 16 in all to cover every 4-bit switch value, tracing the
    /// dial so the hex digit follows the rotated pointer.
    /// </summary>
    private static readonly PointF[] DaqsSwitchTextPos = new PointF[] { new PointF(61f, 160f), new PointF(58f, 159f), new PointF(54f, 157f), new PointF(52f, 152f), new PointF(51f, 150f), new PointF(52f, 148f), new PointF(54f, 143f), new PointF(58f, 141f), new PointF(61f, 140f), new PointF(65f, 141f), new PointF(69f, 143f), new PointF(71f, 148f), new PointF(71f, 150f), new PointF(71f, 153f), new PointF(69f, 157f), new PointF(64f, 160f) };
    /// <summary>
    /// DAQ LED positions: all three rows share the x table, and DaqLedY gives each row's y.
    /// </summary>
    private static readonly int[] DaqLedX = new int[] { 111, 119, 127, 135 };
    private static readonly int[] DaqLedY = new int[] { 163, 217, 20 };
    /// <summary>
    /// Text positions for the DAQ switch, indexed by the switch value, not the offset frame index
    /// used by DrawDaqLeds.
    /// </summary>
    private static readonly PointF[] DaqSwitchTextPos = new PointF[] { new PointF(121f, 177f), new PointF(125f, 178f), new PointF(129f, 180f), new PointF(131f, 185f), new PointF(131f, 187f), new PointF(131f, 190f), new PointF(129f, 194f), new PointF(124f, 197f), new PointF(121f, 197f), new PointF(118f, 196f), new PointF(114f, 194f), new PointF(112f, 189f), new PointF(111f, 187f), new PointF(112f, 183f), new PointF(114f, 180f), new PointF(118f, 178f) };

    /// <summary>
    /// Bit flags combined with |= and &amp;= ~ in ShowDaqsStatus and UpdateDaqsNetworkControls; the
    /// DaqsStatus setter chooses what to show by the highest-priority set bit.
    /// </summary>
    [Flags]
    private enum DaqsState : int
    {
        None = 0,
        NoService = 1,
        FpgaError = 2,
        NetworkLocked = 4,
    }
}
