/*
 * Implements a settings-and-diagnostics panel for one PCI board object. It has a configuration tab
 * for interrupt mode, an in-use switch, read-only PCI data and an animated board picture, and a
 * diagnostics tab with a firmware grid. iomax must run first: it stores the board, syncs the
 * controls, and on a board change picks the picture and sizes ledStates. ionl then reads the PCI
 * and firmware data, registers periodic diagnose requests and starts the timer. iomac decodes the
 * replies into segmentChar, segmentFlags and ledStates, each timer tick paints them over the
 * picture, and iomay stops the painting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using cytaRio.Shared.Gui.Controls;
using qualelia;
using qualelia.Driver;
using qualelia.IoConfiguration;
using qualelia.Client;

public class iomiy : UserControl, iomih, iomid, iomii {
	private Label label1;
	protected ComboBox cbIntMode;
	private System.ComponentModel.IContainer components;
	private CheckBox ckInuse;
	private GroupBox groupBox1;
	private Label label2;
	private TextBox tbSlotNr;
	private TextBox tbBusNr;
	private Label label3;
	private TextBox tbVendor;
	private Label label4;
	private TextBox tbIOLength;
	private Label label5;
	private TextBox tbIOAddr;
	private Label label6;
	private TextBox tbMemLength;
	private Label label7;
	private TextBox tbMemAddr;
	private Label label8;
	private TextBox tbDevId;
	private Label label9;
	private GroupBox gbPci;
	protected PictureBox boardPicture;
	private Timer boardTimer;
	private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
	private Crownwood.DotNetMagic.Controls.TabPage tabConfig;
	private Crownwood.DotNetMagic.Controls.TabPage tabDiag;
	protected iocarl board;
	private GroupBox groupBox2;
	private Button btWriteFW;
	private DataGridView fwGrid;
	private DataGridViewTextBoxColumn colCpu;
	private DataGridViewTextBoxColumn colBootstrap;
	private DataGridViewTextBoxColumn colFirmware;
	private DataGridViewTextBoxColumn colType;
	protected string[] interruptModeNames;
	protected iocaha[] interruptModes;
	protected bool[][] ledStates;
	protected byte segmentChar;
	protected byte segmentFlags;
	protected ImageList segmentImages;
	protected ImageList ledImages;
	/// <summary>
	/// Stays -1 until ionl registers requests; iomac drops any reply whose id differs.
	/// </summary>
	protected int requestId = -1;
	/// <summary>
	/// Pixel offsets of LED rows (one per iocd entry) and columns (one per ledStates row) inside
	/// the board picture; GetBoardImage replaces them for each board variant.
	/// </summary>
	protected int[] ledRows = new int[] { 62, 102, 143, 183 };
	protected int[] ledColumns = new int[] { 1, 12, 23 };
	protected int segmentTop = 30;
	protected int segmentLeft = 12;
	
	/// <summary>
	/// Set by UpdateFirmwareInfo to the Target of the last valid firmware entry, and handed to
	/// FirmwareForm.
	/// </summary>
	protected string firmwareTarget = "";
	public iomiy() {
		this.InitializeComponent();
		this.InitInterruptModes();
		// Cuts the bitmap into 14x17 frames; DrawBoardState uses indexes 0-9 for digits, 10-19 for
		// the flagged digits, 20 and 21 for the special cases.
		Image image2 = iomf.dye("7segment.bmp");
		this.segmentImages = new ImageList();
		this.segmentImages.ColorDepth = ColorDepth.Depth8Bit;
		this.segmentImages.ImageSize = new Size(14, 17);
		this.segmentImages.Images.AddStrip(image2);
		Image image3 = iomf.dye("leds.bmp");
		this.ledImages = new ImageList();
		this.ledImages.ColorDepth = ColorDepth.Depth8Bit;
		this.ledImages.ImageSize = new Size(10, 10);
		this.ledImages.Images.AddStrip(image3);
		TabControlStyle.Style(this.tabControl1);
		this.tabControl1.SelectedTab = this.tabConfig;
		this.tabControl1.ImageList = SignalTreeImageList.List;
		this.tabConfig.ImageIndex = 13;
		this.tabDiag.ImageIndex = 57;
	}
	protected override void Dispose(bool disposing) {
		if(disposing && components != null) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}
	private void InitializeComponent() {
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomiy));
		DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
		DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
		this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
		this.tabConfig = new Crownwood.DotNetMagic.Controls.TabPage();
		this.boardPicture = new PictureBox();
		this.gbPci = new GroupBox();
		this.tbDevId = new TextBox();
		this.label9 = new Label();
		this.tbMemLength = new TextBox();
		this.label7 = new Label();
		this.tbIOLength = new TextBox();
		this.label8 = new Label();
		this.tbMemAddr = new TextBox();
		this.label6 = new Label();
		this.tbIOAddr = new TextBox();
		this.label5 = new Label();
		this.tbVendor = new TextBox();
		this.label4 = new Label();
		this.tbBusNr = new TextBox();
		this.label3 = new Label();
		this.tbSlotNr = new TextBox();
		this.label2 = new Label();
		this.groupBox1 = new GroupBox();
		this.cbIntMode = new ComboBox();
		this.label1 = new Label();
		this.ckInuse = new CheckBox();
		this.tabDiag = new Crownwood.DotNetMagic.Controls.TabPage();
		this.groupBox2 = new GroupBox();
		this.fwGrid = new DataGridView();
		this.colCpu = new DataGridViewTextBoxColumn();
		this.colBootstrap = new DataGridViewTextBoxColumn();
		this.colFirmware = new DataGridViewTextBoxColumn();
		this.colType = new DataGridViewTextBoxColumn();
		this.btWriteFW = new Button();
		this.boardTimer = new Timer(this.components);
		this.tabControl1.SuspendLayout();
		this.tabConfig.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)this.boardPicture).BeginInit();
		this.gbPci.SuspendLayout();
		this.groupBox1.SuspendLayout();
		this.tabDiag.SuspendLayout();
		this.groupBox2.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)this.fwGrid).BeginInit();
		this.SuspendLayout();
		resources.ApplyResources(this.tabControl1, "tabControl1");
		this.tabControl1.MediaPlayerDockSides = false;
		this.tabControl1.Name = "tabControl1";
		this.tabControl1.OfficeDockSides = false;
		this.tabControl1.PositionTop = true;
		this.tabControl1.SelectedIndex = 0;
		this.tabControl1.ShowDropSelect = false;
		this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
        this.tabConfig,
        this.tabDiag});
		this.tabControl1.TextTips = true;
		this.tabConfig.Controls.Add(this.boardPicture);
		this.tabConfig.Controls.Add(this.gbPci);
		this.tabConfig.Controls.Add(this.groupBox1);
		this.tabConfig.InactiveBackColor = Color.Empty;
		this.tabConfig.InactiveTextBackColor = Color.Empty;
		this.tabConfig.InactiveTextColor = Color.Empty;
		resources.ApplyResources(this.tabConfig, "tabConfig");
		this.tabConfig.Name = "tabConfig";
		this.tabConfig.SelectBackColor = Color.Empty;
		this.tabConfig.SelectTextBackColor = Color.Empty;
		this.tabConfig.SelectTextColor = Color.Empty;
		this.tabConfig.ToolTip = IOManagerResources.iomkg;
		resources.ApplyResources(this.boardPicture, "boardPicture");
		this.boardPicture.Name = "boardPicture";
		this.boardPicture.TabStop = false;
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
		resources.ApplyResources(this.tbDevId, "tbDevId");
		this.tbDevId.Name = "tbDevId";
		this.tbDevId.ReadOnly = true;
		resources.ApplyResources(this.label9, "label9");
		this.label9.Name = "label9";
		resources.ApplyResources(this.tbMemLength, "tbMemLength");
		this.tbMemLength.Name = "tbMemLength";
		this.tbMemLength.ReadOnly = true;
		resources.ApplyResources(this.label7, "label7");
		this.label7.Name = "label7";
		resources.ApplyResources(this.tbIOLength, "tbIOLength");
		this.tbIOLength.Name = "tbIOLength";
		this.tbIOLength.ReadOnly = true;
		resources.ApplyResources(this.label8, "label8");
		this.label8.Name = "label8";
		resources.ApplyResources(this.tbMemAddr, "tbMemAddr");
		this.tbMemAddr.Name = "tbMemAddr";
		this.tbMemAddr.ReadOnly = true;
		resources.ApplyResources(this.label6, "label6");
		this.label6.Name = "label6";
		resources.ApplyResources(this.tbIOAddr, "tbIOAddr");
		this.tbIOAddr.Name = "tbIOAddr";
		this.tbIOAddr.ReadOnly = true;
		resources.ApplyResources(this.label5, "label5");
		this.label5.Name = "label5";
		resources.ApplyResources(this.tbVendor, "tbVendor");
		this.tbVendor.Name = "tbVendor";
		this.tbVendor.ReadOnly = true;
		resources.ApplyResources(this.label4, "label4");
		this.label4.Name = "label4";
		resources.ApplyResources(this.tbBusNr, "tbBusNr");
		this.tbBusNr.Name = "tbBusNr";
		this.tbBusNr.ReadOnly = true;
		resources.ApplyResources(this.label3, "label3");
		this.label3.Name = "label3";
		resources.ApplyResources(this.tbSlotNr, "tbSlotNr");
		this.tbSlotNr.Name = "tbSlotNr";
		this.tbSlotNr.ReadOnly = true;
		resources.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		this.groupBox1.Controls.Add(this.cbIntMode);
		this.groupBox1.Controls.Add(this.label1);
		this.groupBox1.Controls.Add(this.ckInuse);
		resources.ApplyResources(this.groupBox1, "groupBox1");
		this.groupBox1.Name = "groupBox1";
		this.groupBox1.TabStop = false;
		this.cbIntMode.DropDownStyle = ComboBoxStyle.DropDownList;
		resources.ApplyResources(this.cbIntMode, "cbIntMode");
		this.cbIntMode.Name = "cbIntMode";
		this.cbIntMode.SelectedIndexChanged += new EventHandler(this.cbIntMode_SelectedIndexChanged);
		resources.ApplyResources(this.label1, "label1");
		this.label1.Name = "label1";
		resources.ApplyResources(this.ckInuse, "ckInuse");
		this.ckInuse.Name = "ckInuse";
		this.ckInuse.CheckedChanged += new EventHandler(this.ckInuse_CheckedChanged);
		this.tabDiag.Controls.Add(this.groupBox2);
		this.tabDiag.InactiveBackColor = Color.Empty;
		this.tabDiag.InactiveTextBackColor = Color.Empty;
		this.tabDiag.InactiveTextColor = Color.Empty;
		resources.ApplyResources(this.tabDiag, "tabDiag");
		this.tabDiag.Name = "tabDiag";
		this.tabDiag.SelectBackColor = Color.Empty;
		this.tabDiag.Selected = false;
		this.tabDiag.SelectTextBackColor = Color.Empty;
		this.tabDiag.SelectTextColor = Color.Empty;
		this.tabDiag.ToolTip = IOManagerResources.iomkg;
		resources.ApplyResources(this.groupBox2, "groupBox2");
		this.groupBox2.Controls.Add(this.fwGrid);
		this.groupBox2.Controls.Add(this.btWriteFW);
		this.groupBox2.Name = "groupBox2";
		this.groupBox2.TabStop = false;
		this.fwGrid.AllowUserToAddRows = false;
		this.fwGrid.AllowUserToDeleteRows = false;
		resources.ApplyResources(this.fwGrid, "fwGrid");
		this.fwGrid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
		this.fwGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
		this.fwGrid.Columns.AddRange(new DataGridViewColumn[] {
        this.colCpu,
        this.colBootstrap,
        this.colFirmware,
        this.colType});
		dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
		dataGridViewCellStyle1.BackColor = SystemColors.Window;
		dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F);
		dataGridViewCellStyle1.ForeColor = SystemColors.ControlText;
		dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
		dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
		dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
		this.fwGrid.DefaultCellStyle = dataGridViewCellStyle1;
		this.fwGrid.MultiSelect = false;
		this.fwGrid.Name = "fwGrid";
		this.fwGrid.ReadOnly = true;
		this.fwGrid.RowHeadersVisible = false;
		this.fwGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
		this.colCpu.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
		this.colCpu.DataPropertyName = "CPU";
		resources.ApplyResources(this.colCpu, "colCpu");
		this.colCpu.Name = "colCpu";
		this.colCpu.ReadOnly = true;
		this.colBootstrap.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
		this.colBootstrap.DataPropertyName = "Bootstrap";
		resources.ApplyResources(this.colBootstrap, "colBootstrap");
		this.colBootstrap.Name = "colBootstrap";
		this.colBootstrap.ReadOnly = true;
		this.colFirmware.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
		this.colFirmware.DataPropertyName = "Firmware";
		resources.ApplyResources(this.colFirmware, "colFirmware");
		this.colFirmware.Name = "colFirmware";
		this.colFirmware.ReadOnly = true;
		this.colType.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
		this.colType.DataPropertyName = "Comment";
		dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
		this.colType.DefaultCellStyle = dataGridViewCellStyle2;
		resources.ApplyResources(this.colType, "colType");
		this.colType.Name = "colType";
		this.colType.ReadOnly = true;
		resources.ApplyResources(this.btWriteFW, "btWriteFW");
		this.btWriteFW.Name = "btWriteFW";
		this.btWriteFW.UseVisualStyleBackColor = true;
		this.btWriteFW.Click += new EventHandler(this.btWriteFW_Click);
		this.boardTimer.Interval = 50;
		this.boardTimer.Tick += new EventHandler(this.boardTimer_Tick);
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = AutoScaleMode.Font;
		this.Controls.Add(this.tabControl1);
		this.Name = "FobFInterfaceControl";
		this.tabControl1.ResumeLayout(false);
		this.tabConfig.ResumeLayout(false);
		this.tabConfig.PerformLayout();
		((System.ComponentModel.ISupportInitialize)this.boardPicture).EndInit();
		this.gbPci.ResumeLayout(false);
		this.gbPci.PerformLayout();
		this.groupBox1.ResumeLayout(false);
		this.groupBox1.PerformLayout();
		this.tabDiag.ResumeLayout(false);
		this.groupBox2.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)this.fwGrid).EndInit();
		this.ResumeLayout(false);
	}
	/// <summary>
	/// The names come from one backslash-separated string and pair with interruptModes by position,
	/// so the string is expected to hold three names in this order.
	/// </summary>
	protected virtual void InitInterruptModes() {
		string modes = iomf.ioma("InterruptModes");
		this.interruptModeNames = modes.Split('\\');
		interruptModes = new iocaha[] { iocaha.ioem, iocaha.ioen, iocaha.ioep };
		cbIntMode.Items.AddRange(this.interruptModeNames);
	}
	/// <summary>
	/// Matches the selected name back to a mode, falling back to ioep. Re-selecting the board's
	/// mode afterwards fires this handler again, but the mode then equals ioif, so it stops.
	/// </summary>
	private void cbIntMode_SelectedIndexChanged(object sender, EventArgs e) {
		iocaha mode = iocaha.ioep;
		if(cbIntMode.SelectedItem != null) {
			for(int i = 0; i < this.interruptModeNames.Length; i++) {
				if((string)cbIntMode.SelectedItem == interruptModeNames[i]) {
					mode = interruptModes[i];
					break;
				}
			}
		}
		if(this.board.ioif != mode) {
			this.board.ioif = mode;
			this.board.ioca.ioci(false);
			for(int i = 0; i < interruptModes.Length; i++) {
				if(this.interruptModes[i] == this.board.ioif) {
					cbIntMode.SelectedItem = interruptModeNames[i];
					break;
				}
			}
		}
	}
	/// <summary>
	/// Pushes the new in-use state to every signal of both module lists (iocc on the first pass,
	/// ioce on the second), skipping signals whose iojn is iocagi.ioca.
	/// </summary>
	private void ckInuse_CheckedChanged(object sender, EventArgs e) {
		if(this.board.iogu != ckInuse.Checked) {
			this.board.iogu = ckInuse.Checked;
			for(int i = 0; i < 2; i++) {
				foreach(iocarf module in(i == 0 ? this.board.iocc : this.board.ioce)) {
					foreach(iocals signal in module.iocac) {
						if(signal.ioca.iojn != iocagi.ioca) {
							if(signal.ioca.Enabled != this.board.iogu) {
								signal.ioca.Enabled = this.board.iogu;
							}
						}
					}
				}
			}
			this.board.ioca.ioci(true);
			// Uses (int)ioif - 1 clamped to the name list; with three names, a value of 0 gives
			// index 0 and 5 gives index 2.
			int index = Math.Max(0, Math.Min(this.interruptModeNames.Length - 1, (int)this.board.ioif - 1));
			cbIntMode.SelectedItem = this.interruptModeNames[index];
			iomjp.ape.iomcj(this.board, false);
		}
	}
	public void ionl(IDiagnoseProvider provider) {
		try {
			// Any exception here, including a null info when the provider lacks
			// IDiagnoseProvider3, lands in the catch. The timer then stays off and fields already
			// written keep their new text.
			PciInfo info = provider as IDiagnoseProvider3 == null ? null : ((IDiagnoseProvider3)provider).DoCommandEx((DiagCommandType)165, (int)this.board.iocb) as PciInfo;
			this.tbBusNr.Text = info.BusNr.ToString();
			this.tbSlotNr.Text = info.SlotNr.ToString();
			this.tbVendor.Text = info.VendorName;
			// X8 pads to eight hex digits, so 0xE000 shows as "0x0000E000".
			this.tbIOAddr.Text = "0x" + info.IO_Address.ToString("X8");
			this.tbIOLength.Text = "0x" + info.IO_Length.ToString("X8");
			this.tbMemAddr.Text = "0x" + info.Mem_Address.ToString("X8");
			this.tbMemLength.Text = "0x" + info.Mem_Length.ToString("X8");
			this.tbDevId.Text = "0x" + info.DeviceId.ToString("X4");
			this.UpdateFirmwareInfo(provider as IDiagnoseProvider3);
			DiagnoseRequest[] requests = this.CreateDiagnoseRequests();
			// The returned id is kept so iomac accepts only replies to this request set.
			this.requestId = provider.SetRequests(requests, 250);
			this.boardTimer.Enabled = true;
		} catch(Exception) {
			this.boardTimer.Enabled = false;
		}
	}
	/// <summary>
	/// Builds one request per iocd entry, each reading 3 bytes at offset 0xE2. The bytes are the
	/// segment character, the segment flags and the LED bits that iomac decodes.
	/// </summary>
	protected virtual DiagnoseRequest[] CreateDiagnoseRequests() {
		DiagnoseRequest[] requests = new DiagnoseRequest[this.board.iocd];
		for(int i = 0; i < requests.Length; i++) {
			requests[i] = new DiagnoseRequest();
			requests[i].RequestType = DiagnoseRequestType.ReadModuleData;
			requests[i].Id = (int)iocbbk.ioca(this.board.iocb, iocahb.ioca, i);
			requests[i].Offset = 0xE2;
			requests[i].Size = 3;
		}
		return requests;
	}
	/// <summary>
	/// Only the first reply sets the segment character and flags. Every reply contributes LED bits
	/// for its own column index, guarded by the ledStates length. Bits 0x80, 0x40, 0x20 and 0x10 of
	/// byte 2 go to rows 0 to 3, so 0xA0 lights rows 0 and 2. A non-byte first reply shows the 0x2D
	/// dash.
	/// </summary>
	public virtual void iomac(string name, int id, object[] returns) {
		if(id != this.requestId) {
			return;
		}
		if(returns.Length != 0) {
			byte[] buffer = returns[0] as byte[];
			if(buffer != null) {
				this.segmentChar = buffer[0];
				this.segmentFlags = buffer[1];
				this.ledStates[0][0] = (buffer[2] & 0x80) != 0;
				this.ledStates[1][0] = (buffer[2] & 0x40) != 0;
				this.ledStates[2][0] = (buffer[2] & 0x20) != 0;
				this.ledStates[3][0] = (buffer[2] & 0x10) != 0;
			} else {
				this.segmentChar = 0x2D;
				this.segmentFlags = 0x00;
			}
		}
		for(int i = 1; i < returns.Length; i++) {
			byte[] value = returns[i] as byte[];
			if(value != null && i < this.ledStates[0].Length) {
				this.ledStates[0][i] = (value[2] & 0x80) != 0;
				this.ledStates[1][i] = (value[2] & 0x40) != 0;
				this.ledStates[2][i] = (value[2] & 0x20) != 0;
				this.ledStates[3][i] = (value[2] & 0x10) != 0;
			}
		}
	}
	public virtual void iomay() {
		this.boardTimer.Enabled = false;
	}
	/// <summary>
	/// A newSelection of type iocarg overrides conf. When the board is unchanged the picture and
	/// LED arrays are kept, so the running animation keeps its state.
	/// </summary>
	public virtual void iomax(object conf, object newSelection) {
		if(newSelection is iocarg) {
			conf = newSelection;
		}
		iocarl newBoard = conf as iocarl;
		bool flag = newBoard == this.board;
		this.board = newBoard;
		this.RefreshModules();
		for(int i = 0; i < this.interruptModes.Length; i++) {
			if(interruptModes[i] == board.ioif) {
				cbIntMode.SelectedItem = interruptModeNames[i];
				break;
			}
		}
		ckInuse.Checked = this.board.iogu;
		if(flag) {
			return;
		}
		Image image = this.GetBoardImage();
		this.boardPicture.Image = image;
		// Centres the picture below the PCI box with at least 2 px gap. For example, Height 400,
		// gbPci.Bottom 150 and picture height 200 give (400-150-200)/2 = 25, so Top is 175.
		this.boardPicture.Top = this.gbPci.Bottom + Math.Max(2, (this.Height - this.gbPci.Bottom - this.boardPicture.Height) / 2);
		this.boardPicture.Left = Math.Max(2, (this.Width - this.boardPicture.Width) / 2);
		this.ledStates = new bool[4][];
		this.ledStates[0] = new bool[this.board.iocd];
		this.ledStates[1] = new bool[this.board.iocd];
		this.ledStates[2] = new bool[this.board.iocd];
		this.ledStates[3] = new bool[this.board.iocd];
		this.tbBusNr.Text = this.board.BusNr.ToString();
		this.tbSlotNr.Text = this.board.ioee.ToString();
		// Resets to the fast first tick that boardTimer_Tick later slows down.
		this.boardTimer.Interval = 50;
	}
	protected void RefreshModules() {
		for(int i = 0; i < this.board.iocc.Count; i++) {
			if(this.board.iocc[i] is iocxh) {
				iomjp.ape.iomhd((iocxh)this.board.iocc[i]);
			}
		}
	}
	
	/// <summary>
	/// Boards that are not iocxe get the default picture and keep the current layout. Otherwise the
	/// variant picks the picture, LED offsets and LED sprite size. With two entries only two rows
	/// remain, matching the two LED rows drawn.
	/// </summary>
	protected virtual Image GetBoardImage() {
		iocxe fobBoard = this.board as iocxe;
		if(fobBoard == null) {
			return iomf.iomb("FOBF-PCI.png");
		}
		this.segmentTop = 30; this.segmentLeft = 12;
		string imageName;
		if(fobBoard.ioca) {
			this.ledRows = new int[] { 63, 103, 144, 184 };
			this.ledColumns = new int[] { 1, 9, 25, 17 };
			if(this.board.iocd > 2) {
				imageName = "FOBFast-PCI.png";
			} else if(this.board.iocd == 2) {
				if(this.board.ioce.Count > 0) {
					imageName = "FOBFast-PCI_2io.png";
				} else {
					imageName = "FOBFast-PCI_2i.png";
				}
				this.ledRows = new int[] { 63, 144 };
			} else {
				imageName = "FOBFast-PCI_H.png";
			}
			Image image3 = iomf.dye("smallleds.bmp");
			this.ledImages = new ImageList();
			this.ledImages.ColorDepth = ColorDepth.Depth8Bit;
			this.ledImages.ImageSize = new System.Drawing.Size(8, 8);
			this.ledImages.Images.AddStrip(image3);
		} else {
			this.ledRows = new int[] { 62, 102, 143, 183 };
			this.ledColumns = new int[] { 1, 12, 23 };
			if(this.board.iocd > 1) {
				imageName = "FOBF-PCI.png";
			} else {
				imageName = "FOBF-PCI_H.png";
			}
			Image image3 = iomf.dye("leds.bmp");
			this.ledImages = new ImageList();
			this.ledImages.ColorDepth = ColorDepth.Depth8Bit;
			this.ledImages.ImageSize = new System.Drawing.Size(10, 10);
			this.ledImages.Images.AddStrip(image3);
		}
		return iomf.iomb(imageName);
	}
	protected void DrawBoard() {
		using(Graphics graphics = this.boardPicture.CreateGraphics()) {
			this.DrawBoardState(graphics);
		}
	}
	/// <summary>
	/// A dash maps to 21 and the digits '0'-'9' to 0-9; flag bits 3 add 10 only when LED [0][0] is
	/// on, and flag bit 1 alone always adds 10. Any other character, or flag 0x80 while LED [0][0]
	/// is off, gives the blank frame 20. For example, '7' (0x37) with flags 0x01 draws frame 17.
	/// </summary>
	protected virtual void DrawBoardState(Graphics graphics) {
		int imageIndex;
		if(this.segmentChar == 0x2D) {
			imageIndex = 21;
		} else {
			imageIndex = this.segmentChar - 0x30;
			if(imageIndex < 0 || imageIndex > 9) {
				imageIndex = 20;
			} else if((this.segmentFlags & 3) == 3) {
				if(this.ledStates[0][0]) imageIndex += 10;
			} else if((this.segmentFlags & 3) == 1) {
				imageIndex += 10;
			}
			if((this.segmentFlags & 0x80) != 0 && !this.ledStates[0][0]) {
				imageIndex = 20;
			}
		}
		this.segmentImages.Draw(graphics, this.segmentLeft, this.segmentTop, imageIndex);
		for(int i = 0; i < this.board.iocd; i++) {
			for(int led = 0; led < this.ledColumns.Length; led++) {
				// An LED that is on uses sprite led+1, so each column keeps its own colour, and an
				// LED that is off uses sprite 0.
				this.ledImages.Draw(graphics, this.ledColumns[led], this.ledRows[i], this.ledStates[led][i] ? (led + 1) : 0);
			}
		}
	}
	protected override void OnResize(EventArgs e) {
		base.OnResize(e);
		if(!this.IsDisposed && this.boardPicture != null) {
			this.boardPicture.Top = this.gbPci.Bottom + Math.Max(2, (this.Height - this.gbPci.Bottom - this.boardPicture.Height) / 2);
			this.boardPicture.Left = Math.Max(2, (this.Width - this.boardPicture.Width) / 2);
		}
	}
	/// <summary>
	/// The first tick comes after 50 ms, then every 200 ms until iomax resets it.
	/// </summary>
	protected void boardTimer_Tick(object sender, EventArgs e) {
		this.boardTimer.Interval = 200;
		this.DrawBoard();
	}
	/// <summary>
	/// Null items are skipped. Because AutoGenerateColumns is off, columns bind by
	/// DataPropertyName, and the type column shows Comment.
	/// </summary>
	protected void UpdateFirmwareInfo(IDiagnoseProvider3 provider) {
		if(provider == null) return;
		List<CPrmFWInfo> info = provider.DoCommandEx((DiagCommandType)71, (int)this.board.iocb) as List<CPrmFWInfo>;
		if(info == null) {
			this.fwGrid.DataSource = null;
		} else {
			var lst = new List<FirmwareInfoViewModel>(info.Count);
			foreach(var item in info) {
				if(item != null) {
					if(item.Valid) {
						this.firmwareTarget = item.Target;
					}
					lst.Add(new FirmwareInfoViewModel(item));
				}
			}
			this.fwGrid.AutoGenerateColumns = false;
			this.fwGrid.DataSource = lst;
		}
	}
	/// <summary>
	/// After the modal flash dialog closes, the firmware grid is reread from the provider returned
	/// by iomjp.ape.iomhb(false).
	/// </summary>
	private void btWriteFW_Click(object sender, EventArgs e) {
		FirmwareForm flash = new FirmwareForm(this.board, this.firmwareTarget);
		flash.ShowDialog(this);
		flash.Dispose();
		IDiagnoseProvider3 provider = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
		this.UpdateFirmwareInfo(provider);
	}
	public void iombb() {
		// Flipping Checked raises ckInuse_CheckedChanged, which applies the change to the board.
		this.ckInuse.Checked = !this.ckInuse.Checked;
	}
	#region viewmodel for firmware used in grid
	/// <summary>
	/// Adapts CPrmFWInfo for grid binding, returning empty strings for a null entry. Comment joins
	/// Type and LoadInfo with CRLF, which the wrapping cell style shows on two lines.
	/// </summary>
	private class FirmwareInfoViewModel {
		private CPrmFWInfo info;
		public FirmwareInfoViewModel(CPrmFWInfo info) {
			this.info = info;
		}
		public string CPU { get => this.info == null ? "" : this.info.CpuNr.ToString(); }
		public string Bootstrap { get => this.info == null ? "" : this.info.Bootstrap; }
		public string Firmware { get => this.info == null ? "" : this.info.Firmware; }
		public string Type { get => this.info == null ? "" : this.info.Type; }
		public string Comment { get => this.info == null ? "" : this.info.Type + "\r\n" + this.info.LoadInfo; }
		public bool Valid { get => this.info == null ? false : this.info.Valid; }
	}
	#endregion
}
