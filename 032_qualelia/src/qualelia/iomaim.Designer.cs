using qualelia.View.Utility;

namespace qualelia
{
	partial class iomaim
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}

			if ( disposing )
			{
				iomjp.iomi( linkInfoDefault, true );
				linkInfoDefault = null;

				iomjp.iomi( linkInfo3Mbit, true );
				linkInfo3Mbit = null;
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomaim));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.iomp = new Crownwood.DotNetMagic.Controls.TabControl();
            this.iomq = new Crownwood.DotNetMagic.Controls.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tbTelTime = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbRateDet = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.tbCommStatus = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbRateSel = new System.Windows.Forms.TextBox();
            this.tbTelCounter = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbErrorCounter = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.pnlLinkInfo = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label19 = new System.Windows.Forms.Label();
            this.tbDmaBufElSize = new System.Windows.Forms.TextBox();
            this.tbDmaBufSize = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.btReset = new System.Windows.Forms.Button();
            this.tbImageSize = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tbMsgMin = new System.Windows.Forms.TextBox();
            this.tbMsgMax = new System.Windows.Forms.TextBox();
            this.tbMsgAct = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbDroppedImages = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tbImageSampleRate = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbCopied = new System.Windows.Forms.TextBox();
            this.lbDelLinkBuf = new System.Windows.Forms.Label();
            this.tbTelAvMin = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.tbTelAvMax = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.tbTelAvAct = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.tbDmaBuf = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.tbEmptyDmaBuf = new System.Windows.Forms.TextBox();
            this.lbEmptyLinkBuf = new System.Windows.Forms.Label();
            this.iombh = new Crownwood.DotNetMagic.Controls.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.grid = new System.Windows.Forms.DataGridView();
            this.colDeviceId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label18 = new System.Windows.Forms.Label();
            this.spSimTimebase = new qualelia.View.Utility.ImmediateNumericUpDown();
            this.label17 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.tbSimBW = new System.Windows.Forms.TextBox();
            this.btUpdateSimParams = new System.Windows.Forms.Button();
            this.gbFlexMirror = new System.Windows.Forms.GroupBox();
            this.ckAllowStartWithoutMaster = new System.Windows.Forms.CheckBox();
            this.cbMirrorMode = new TooltipComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.ckReserveBW = new System.Windows.Forms.CheckBox();
            this.spReserveBW = new qualelia.View.Utility.ImmediateNumericUpDown();
            this.label15 = new System.Windows.Forms.Label();
            this.iomt = new Crownwood.DotNetMagic.Controls.TabPage();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlImgGenPart1 = new System.Windows.Forms.Panel();
            this.pnlImgGenPart2 = new System.Windows.Forms.Panel();
            this.pnlImgGenPart3 = new System.Windows.Forms.Panel();
            this.iomp.SuspendLayout();
            this.iomq.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.iombh.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spSimTimebase)).BeginInit();
            this.gbFlexMirror.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spReserveBW)).BeginInit();
            this.pnlImgGenPart1.SuspendLayout();
            this.pnlImgGenPart2.SuspendLayout();
            this.pnlImgGenPart3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.iomp.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
            resources.ApplyResources(this.iomp, "tabControl1");
            this.iomp.MediaPlayerDockSides = false;
            this.iomp.Name = "tabControl1";
            this.iomp.OfficeDockSides = false;
            this.iomp.SelectedIndex = 0;
            this.iomp.ShowArrows = false;
            this.iomp.ShowClose = false;
            this.iomp.ShowDropSelect = false;
            this.iomp.Style = Crownwood.DotNetMagic.Common.VisualStyle.Office2003;
            this.iomp.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.iomq,
            this.iombh,
            this.iomt});
            this.iomp.TextInactiveColor = System.Drawing.SystemColors.ControlText;
            this.iomp.TextTips = true;
            this.iomp.PageGotFocus += new System.EventHandler(this.OnPageGotFocus);
            // 
            // tabInfo
            // 
            this.iomq.Controls.Add(this.groupBox2);
            this.iomq.Controls.Add(this.groupBox1);
            this.iomq.InactiveBackColor = System.Drawing.Color.Empty;
            this.iomq.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.iomq.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.iomq, "tabInfo");
            this.iomq.Name = "tabInfo";
            this.iomq.SelectBackColor = System.Drawing.Color.Empty;
            this.iomq.SelectTextBackColor = System.Drawing.Color.Empty;
            this.iomq.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.tbTelTime);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.tbRateDet);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.tbCommStatus);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.tbRateSel);
            this.groupBox2.Controls.Add(this.tbTelCounter);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.tbErrorCounter);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.pnlLinkInfo);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // tbTelTime
            // 
            resources.ApplyResources(this.tbTelTime, "tbTelTime");
            this.tbTelTime.Name = "tbTelTime";
            this.tbTelTime.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbRateDet
            // 
            resources.ApplyResources(this.tbRateDet, "tbRateDet");
            this.tbRateDet.Name = "tbRateDet";
            this.tbRateDet.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbCommStatus
            // 
            this.tbCommStatus.BackColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.tbCommStatus, "tbCommStatus");
            this.tbCommStatus.Name = "tbCommStatus";
            this.tbCommStatus.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbRateSel
            // 
            resources.ApplyResources(this.tbRateSel, "tbRateSel");
            this.tbRateSel.Name = "tbRateSel";
            this.tbRateSel.ReadOnly = true;
            // 
            // tbTelCounter
            // 
            resources.ApplyResources(this.tbTelCounter, "tbTelCounter");
            this.tbTelCounter.Name = "tbTelCounter";
            this.tbTelCounter.ReadOnly = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tbErrorCounter
            // 
            resources.ApplyResources(this.tbErrorCounter, "tbErrorCounter");
            this.tbErrorCounter.Name = "tbErrorCounter";
            this.tbErrorCounter.ReadOnly = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // pnlLinkInfo
            // 
            resources.ApplyResources(this.pnlLinkInfo, "pnlLinkInfo");
            this.pnlLinkInfo.Name = "pnlLinkInfo";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.pnlImgGenPart3);
            this.groupBox1.Controls.Add(this.pnlImgGenPart2);
            this.groupBox1.Controls.Add(this.pnlImgGenPart1);
            this.groupBox1.Controls.Add(this.btReset);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // tbDmaBufElSize
            // 
            resources.ApplyResources(this.tbDmaBufElSize, "tbDmaBufElSize");
            this.tbDmaBufElSize.Name = "tbDmaBufElSize";
            this.tbDmaBufElSize.ReadOnly = true;
            // 
            // tbDmaBufSize
            // 
            resources.ApplyResources(this.tbDmaBufSize, "tbDmaBufSize");
            this.tbDmaBufSize.Name = "tbDmaBufSize";
            this.tbDmaBufSize.ReadOnly = true;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // btReset
            // 
            resources.ApplyResources(this.btReset, "btReset");
            this.btReset.Name = "btReset";
            this.btReset.UseVisualStyleBackColor = true;
            this.btReset.Click += new System.EventHandler(this.OnResetClick);
            // 
            // tbImageSize
            // 
            resources.ApplyResources(this.tbImageSize, "tbImageSize");
            this.tbImageSize.Name = "tbImageSize";
            this.tbImageSize.ReadOnly = true;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // tbMsgMin
            // 
            resources.ApplyResources(this.tbMsgMin, "tbMsgMin");
            this.tbMsgMin.Name = "tbMsgMin";
            this.tbMsgMin.ReadOnly = true;
            // 
            // tbMsgMax
            // 
            resources.ApplyResources(this.tbMsgMax, "tbMsgMax");
            this.tbMsgMax.Name = "tbMsgMax";
            this.tbMsgMax.ReadOnly = true;
            // 
            // tbMsgAct
            // 
            resources.ApplyResources(this.tbMsgAct, "tbMsgAct");
            this.tbMsgAct.Name = "tbMsgAct";
            this.tbMsgAct.ReadOnly = true;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // tbDroppedImages
            // 
            resources.ApplyResources(this.tbDroppedImages, "tbDroppedImages");
            this.tbDroppedImages.Name = "tbDroppedImages";
            this.tbDroppedImages.ReadOnly = true;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // tbImageSampleRate
            // 
            resources.ApplyResources(this.tbImageSampleRate, "tbImageSampleRate");
            this.tbImageSampleRate.Name = "tbImageSampleRate";
            this.tbImageSampleRate.ReadOnly = true;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tbCopied
            // 
            this.tbCopied.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.tbCopied, "tbCopied");
            this.tbCopied.Name = "tbCopied";
            this.tbCopied.ReadOnly = true;
            // 
            // lbDelLinkBuf
            // 
            resources.ApplyResources(this.lbDelLinkBuf, "lbDelLinkBuf");
            this.lbDelLinkBuf.Name = "lbDelLinkBuf";
            // 
            // tbTelAvMin
            // 
            resources.ApplyResources(this.tbTelAvMin, "tbTelAvMin");
            this.tbTelAvMin.Name = "tbTelAvMin";
            this.tbTelAvMin.ReadOnly = true;
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // tbTelAvMax
            // 
            resources.ApplyResources(this.tbTelAvMax, "tbTelAvMax");
            this.tbTelAvMax.Name = "tbTelAvMax";
            this.tbTelAvMax.ReadOnly = true;
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // tbTelAvAct
            // 
            resources.ApplyResources(this.tbTelAvAct, "tbTelAvAct");
            this.tbTelAvAct.Name = "tbTelAvAct";
            this.tbTelAvAct.ReadOnly = true;
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // tbDmaBuf
            // 
            this.tbDmaBuf.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.tbDmaBuf, "tbDmaBuf");
            this.tbDmaBuf.Name = "tbDmaBuf";
            this.tbDmaBuf.ReadOnly = true;
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // tbEmptyDmaBuf
            // 
            resources.ApplyResources(this.tbEmptyDmaBuf, "tbEmptyDmaBuf");
            this.tbEmptyDmaBuf.Name = "tbEmptyDmaBuf";
            this.tbEmptyDmaBuf.ReadOnly = true;
            // 
            // lbEmptyLinkBuf
            // 
            resources.ApplyResources(this.lbEmptyLinkBuf, "lbEmptyLinkBuf");
            this.lbEmptyLinkBuf.Name = "lbEmptyLinkBuf";
            // 
            // tabConfig
            // 
            this.iombh.Controls.Add(this.groupBox3);
            this.iombh.Controls.Add(this.gbFlexMirror);
            this.iombh.InactiveBackColor = System.Drawing.Color.Empty;
            this.iombh.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.iombh.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.iombh, "tabConfig");
            this.iombh.Name = "tabConfig";
            this.iombh.SelectBackColor = System.Drawing.Color.Empty;
            this.iombh.Selected = false;
            this.iombh.SelectTextBackColor = System.Drawing.Color.Empty;
            this.iombh.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.grid);
            this.groupBox3.Controls.Add(this.label18);
            this.groupBox3.Controls.Add(this.spSimTimebase);
            this.groupBox3.Controls.Add(this.label17);
            this.groupBox3.Controls.Add(this.label16);
            this.groupBox3.Controls.Add(this.tbSimBW);
            this.groupBox3.Controls.Add(this.btUpdateSimParams);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // grid
            // 
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.grid, "grid");
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colDeviceId,
            this.dataGridViewTextBoxColumn1});
            this.grid.MultiSelect = false;
            this.grid.Name = "grid";
            this.grid.RowHeadersVisible = false;
            this.grid.RowTemplate.Height = 20;
            this.grid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnGridCellValueChanged);
            this.grid.CurrentCellDirtyStateChanged += new System.EventHandler(this.OnGridDirtyStateChanged);
            // 
            // colDeviceId
            // 
            this.colDeviceId.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.colDeviceId, "colDeviceId");
            this.colDeviceId.Name = "colDeviceId";
            this.colDeviceId.ReadOnly = true;
            this.colDeviceId.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewTextBoxColumn1.FillWeight = 50F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // spSimTimebase
            // 
            resources.ApplyResources(this.spSimTimebase, "spSimTimebase");
            this.spSimTimebase.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.spSimTimebase.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spSimTimebase.Name = "spSimTimebase";
            this.spSimTimebase.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.spSimTimebase.ValueChanged += new System.EventHandler(this.OnSimParamChanged);
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // tbSimBW
            // 
            resources.ApplyResources(this.tbSimBW, "tbSimBW");
            this.tbSimBW.Name = "tbSimBW";
            this.tbSimBW.ReadOnly = true;
            // 
            // btUpdateSimParams
            // 
            resources.ApplyResources(this.btUpdateSimParams, "btUpdateSimParams");
            this.btUpdateSimParams.Name = "btUpdateSimParams";
            this.btUpdateSimParams.UseVisualStyleBackColor = true;
            this.btUpdateSimParams.Click += new System.EventHandler(this.OnUpdateSimParams);
            // 
            // gbFlexMirror
            // 
            resources.ApplyResources(this.gbFlexMirror, "gbFlexMirror");
            this.gbFlexMirror.Controls.Add(this.ckAllowStartWithoutMaster);
            this.gbFlexMirror.Controls.Add(this.cbMirrorMode);
            this.gbFlexMirror.Controls.Add(this.label14);
            this.gbFlexMirror.Controls.Add(this.ckReserveBW);
            this.gbFlexMirror.Controls.Add(this.spReserveBW);
            this.gbFlexMirror.Controls.Add(this.label15);
            this.gbFlexMirror.Name = "gbFlexMirror";
            this.gbFlexMirror.TabStop = false;
            // 
            // ckAllowStartWithoutMaster
            // 
            resources.ApplyResources(this.ckAllowStartWithoutMaster, "ckAllowStartWithoutMaster");
            this.ckAllowStartWithoutMaster.Name = "ckAllowStartWithoutMaster";
            this.ckAllowStartWithoutMaster.UseVisualStyleBackColor = true;
            // 
            // cbMirrorMode
            // 
            this.cbMirrorMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMirrorMode.FormattingEnabled = true;
            this.cbMirrorMode.Items.AddRange(new object[] {
            resources.GetString("cbMirrorMode.Items"),
            resources.GetString("cbMirrorMode.Items1"),
            resources.GetString("cbMirrorMode.Items2")});
            resources.ApplyResources(this.cbMirrorMode, "cbMirrorMode");
            this.cbMirrorMode.Name = "cbMirrorMode";
            this.cbMirrorMode.ToolTip = null;
            this.cbMirrorMode.SelectedIndexChanged += new System.EventHandler(this.OnMirrorModeChanged);
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            this.toolTip.SetToolTip(this.label14, resources.GetString("label14.ToolTip"));
            // 
            // ckReserveBW
            // 
            resources.ApplyResources(this.ckReserveBW, "ckReserveBW");
            this.ckReserveBW.Name = "ckReserveBW";
            this.ckReserveBW.UseVisualStyleBackColor = true;
            this.ckReserveBW.CheckedChanged += new System.EventHandler(this.OnSimParamChanged);
            // 
            // spReserveBW
            // 
            this.spReserveBW.DecimalPlaces = 1;
            resources.ApplyResources(this.spReserveBW, "spReserveBW");
            this.spReserveBW.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.spReserveBW.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spReserveBW.Name = "spReserveBW";
            this.spReserveBW.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spReserveBW.ValueChanged += new System.EventHandler(this.OnSimParamChanged);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // tabHex
            // 
            this.iomt.InactiveBackColor = System.Drawing.Color.Empty;
            this.iomt.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.iomt.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.iomt, "tabHex");
            this.iomt.Name = "tabHex";
            this.iomt.SelectBackColor = System.Drawing.Color.Empty;
            this.iomt.Selected = false;
            this.iomt.SelectTextBackColor = System.Drawing.Color.Empty;
            this.iomt.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // pnlImgGenPart1
            // 
            this.pnlImgGenPart1.Controls.Add(this.label23);
            this.pnlImgGenPart1.Controls.Add(this.lbEmptyLinkBuf);
            this.pnlImgGenPart1.Controls.Add(this.tbEmptyDmaBuf);
            this.pnlImgGenPart1.Controls.Add(this.label25);
            this.pnlImgGenPart1.Controls.Add(this.tbDmaBuf);
            this.pnlImgGenPart1.Controls.Add(this.label24);
            this.pnlImgGenPart1.Controls.Add(this.tbTelAvAct);
            this.pnlImgGenPart1.Controls.Add(this.label22);
            this.pnlImgGenPart1.Controls.Add(this.tbImageSize);
            this.pnlImgGenPart1.Controls.Add(this.tbTelAvMax);
            this.pnlImgGenPart1.Controls.Add(this.label12);
            this.pnlImgGenPart1.Controls.Add(this.label21);
            this.pnlImgGenPart1.Controls.Add(this.tbMsgMin);
            this.pnlImgGenPart1.Controls.Add(this.tbTelAvMin);
            this.pnlImgGenPart1.Controls.Add(this.tbMsgMax);
            this.pnlImgGenPart1.Controls.Add(this.lbDelLinkBuf);
            this.pnlImgGenPart1.Controls.Add(this.tbMsgAct);
            this.pnlImgGenPart1.Controls.Add(this.tbCopied);
            this.pnlImgGenPart1.Controls.Add(this.label11);
            this.pnlImgGenPart1.Controls.Add(this.label7);
            this.pnlImgGenPart1.Controls.Add(this.tbImageSampleRate);
            resources.ApplyResources(this.pnlImgGenPart1, "pnlImgGenPart1");
            this.pnlImgGenPart1.Name = "pnlImgGenPart1";
            // 
            // pnlImgGenPart2
            // 
            this.pnlImgGenPart2.Controls.Add(this.label10);
            this.pnlImgGenPart2.Controls.Add(this.tbDroppedImages);
            resources.ApplyResources(this.pnlImgGenPart2, "pnlImgGenPart2");
            this.pnlImgGenPart2.Name = "pnlImgGenPart2";
            // 
            // pnlImgGenPart3
            // 
            this.pnlImgGenPart3.Controls.Add(this.label13);
            this.pnlImgGenPart3.Controls.Add(this.tbDmaBufSize);
            this.pnlImgGenPart3.Controls.Add(this.tbDmaBufElSize);
            this.pnlImgGenPart3.Controls.Add(this.label19);
            resources.ApplyResources(this.pnlImgGenPart3, "pnlImgGenPart3");
            this.pnlImgGenPart3.Name = "pnlImgGenPart3";
            // 
            // FobDInterfaceLinkControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.iomp);
            this.Name = "FobDInterfaceLinkControl";
            this.iomp.ResumeLayout(false);
            this.iomq.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.iombh.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spSimTimebase)).EndInit();
            this.gbFlexMirror.ResumeLayout(false);
            this.gbFlexMirror.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spReserveBW)).EndInit();
            this.pnlImgGenPart1.ResumeLayout(false);
            this.pnlImgGenPart1.PerformLayout();
            this.pnlImgGenPart2.ResumeLayout(false);
            this.pnlImgGenPart2.PerformLayout();
            this.pnlImgGenPart3.ResumeLayout(false);
            this.pnlImgGenPart3.PerformLayout();
            this.ResumeLayout(false);
        }
		#endregion

		protected Crownwood.DotNetMagic.Controls.TabControl iomp;
		protected Crownwood.DotNetMagic.Controls.TabPage iomq;
		protected Crownwood.DotNetMagic.Controls.TabPage iomt;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox tbTelCounter;
		private System.Windows.Forms.TextBox tbErrorCounter;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox tbRateSel;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbCommStatus;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbRateDet;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox tbCopied;
		private System.Windows.Forms.Label lbDelLinkBuf;
		private System.Windows.Forms.TextBox tbTelAvMin;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.TextBox tbTelAvMax;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.TextBox tbTelAvAct;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.TextBox tbDmaBuf;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.TextBox tbEmptyDmaBuf;
		private System.Windows.Forms.Label lbEmptyLinkBuf;
		private System.Windows.Forms.TextBox tbTelTime;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbDroppedImages;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox tbImageSampleRate;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox tbMsgMin;
		private System.Windows.Forms.TextBox tbMsgMax;
		private System.Windows.Forms.TextBox tbMsgAct;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox tbImageSize;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Button btReset;
		private System.Windows.Forms.TextBox tbDmaBufSize;
		private System.Windows.Forms.Label label13;
		protected Crownwood.DotNetMagic.Controls.TabPage iombh;
		private System.Windows.Forms.GroupBox gbFlexMirror;
		private System.Windows.Forms.Panel pnlLinkInfo;
        private System.Windows.Forms.CheckBox ckAllowStartWithoutMaster;
        private TooltipComboBox cbMirrorMode;
        private System.Windows.Forms.Label label14;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.CheckBox ckReserveBW;
		private System.Windows.Forms.Button btUpdateSimParams;
		private System.Windows.Forms.Label label18;
        private ImmediateNumericUpDown spSimTimebase;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.TextBox tbSimBW;
		private System.Windows.Forms.DataGridView grid;
		private System.Windows.Forms.DataGridViewTextBoxColumn colDeviceId;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.TextBox tbDmaBufElSize;
		private System.Windows.Forms.Panel pnlImgGenPart3;
		private System.Windows.Forms.Panel pnlImgGenPart2;
		private System.Windows.Forms.Panel pnlImgGenPart1;
        private ImmediateNumericUpDown spReserveBW;
    }
}
