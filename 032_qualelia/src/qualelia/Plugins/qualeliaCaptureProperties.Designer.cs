using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using qualelia.Utility;
using System.ComponentModel;

namespace qualelia.Plugins
{
	partial class qualeliaCaptureProperties
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.GroupBox gbConn;
		private System.Windows.Forms.GroupBox gbFiles;
		private System.Windows.Forms.GroupBox gbOptions;
		private System.Windows.Forms.NumericUpDown spPortNr;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbAddress;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.DataGridView serversGrid;
		private System.Windows.Forms.Button btConnect;
		private qualeliaCaptureServerSearchButton btSearch;
		private System.Windows.Forms.TextBox tbPassDummy;
		private System.Windows.Forms.TextBox tbUser;
		private System.Windows.Forms.TextBox tbDir;
		private System.Windows.Forms.Label lbPathInfo;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label lbPathInfo2;
		private System.Windows.Forms.Button btTestPath;
		private System.Windows.Forms.NumericUpDown spQuota;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.RadioButton rbGdi;
		private System.Windows.Forms.RadioButton rbDirectX;
		private System.Windows.Forms.RadioButton rbDriver;
		private System.Windows.Forms.ToolTip frameRateToolTip;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Button btSelectRegion;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.NumericUpDown spFps;
		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(qualeliaCaptureProperties));
			this.gbConn = new System.Windows.Forms.GroupBox();
			this.btSearch = new global::qualelia.Plugins.qualeliaCaptureServerSearchButton();
			this.serversGrid = new System.Windows.Forms.DataGridView();
			this.colDisplayName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colComputer = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colIp = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colPortNr = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.btConnect = new System.Windows.Forms.Button();
			this.spPortNr = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.tbAddress = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.gbFiles = new System.Windows.Forms.GroupBox();
			this.label15 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.spFileTime = new System.Windows.Forms.NumericUpDown();
			this.lbPathInfo2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.lbPathInfo = new System.Windows.Forms.Label();
			this.btTestPath = new System.Windows.Forms.Button();
			this.spQuota = new System.Windows.Forms.NumericUpDown();
			this.tbPassDummy = new System.Windows.Forms.TextBox();
			this.tbUser = new System.Windows.Forms.TextBox();
			this.tbDir = new System.Windows.Forms.TextBox();
			this.gbOptions = new System.Windows.Forms.GroupBox();
			this.label14 = new System.Windows.Forms.Label();
			this.spMonIndex = new System.Windows.Forms.NumericUpDown();
			this.panel1 = new System.Windows.Forms.Panel();
			this.rbScreen = new System.Windows.Forms.RadioButton();
			this.rbRegion = new System.Windows.Forms.RadioButton();
			this.tbRegion = new System.Windows.Forms.TextBox();
			this.btSelectRegion = new System.Windows.Forms.Button();
			this.spFps = new System.Windows.Forms.NumericUpDown();
			this.label13 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.rbGdi = new System.Windows.Forms.RadioButton();
			this.rbDirectX = new System.Windows.Forms.RadioButton();
			this.rbDriver = new System.Windows.Forms.RadioButton();
			this.frameRateToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.gbConn.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.serversGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spPortNr)).BeginInit();
			this.gbFiles.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spFileTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spQuota)).BeginInit();
			this.gbOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spMonIndex)).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spFps)).BeginInit();
			this.SuspendLayout();
			// 
			// gbConn
			// 
			resources.ApplyResources(this.gbConn, "gbConn");
			this.gbConn.Controls.Add(this.btSearch);
			this.gbConn.Controls.Add(this.serversGrid);
			this.gbConn.Controls.Add(this.btConnect);
			this.gbConn.Controls.Add(this.spPortNr);
			this.gbConn.Controls.Add(this.label2);
			this.gbConn.Controls.Add(this.tbAddress);
			this.gbConn.Controls.Add(this.label1);
			this.gbConn.Name = "gbConn";
			this.gbConn.TabStop = false;
			// 
			// btSearch
			// 
			resources.ApplyResources(this.btSearch, "btSearch");
			this.btSearch.Name = "btSearch";
			this.btSearch.SearchFinished += new System.EventHandler(this.OnSearch);
			// 
			// serversGrid
			// 
			this.serversGrid.AllowUserToAddRows = false;
			this.serversGrid.AllowUserToDeleteRows = false;
			this.serversGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.serversGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.serversGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colDisplayName,
            this.colComputer,
            this.colIp,
            this.colPortNr,
            this.colVersion});
			resources.ApplyResources(this.serversGrid, "serversGrid");
			this.serversGrid.Name = "serversGrid";
			this.serversGrid.ReadOnly = true;
			this.serversGrid.RowHeadersVisible = false;
			this.serversGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.serversGrid.SelectionChanged += new System.EventHandler(this.serversGrid_SelectionChanged);
			this.serversGrid.DoubleClick += new System.EventHandler(this.serversGrid_DoubleClick);
			// 
			// colDisplayName
			// 
			this.colDisplayName.FillWeight = 25F;
			resources.ApplyResources(this.colDisplayName, "colDisplayName");
			this.colDisplayName.Name = "colDisplayName";
			this.colDisplayName.ReadOnly = true;
			// 
			// colComputer
			// 
			this.colComputer.FillWeight = 20F;
			resources.ApplyResources(this.colComputer, "colComputer");
			this.colComputer.Name = "colComputer";
			this.colComputer.ReadOnly = true;
			// 
			// colIp
			// 
			this.colIp.FillWeight = 20F;
			resources.ApplyResources(this.colIp, "colIp");
			this.colIp.Name = "colIp";
			this.colIp.ReadOnly = true;
			// 
			// colPortNr
			// 
			this.colPortNr.FillWeight = 15F;
			resources.ApplyResources(this.colPortNr, "colPortNr");
			this.colPortNr.Name = "colPortNr";
			this.colPortNr.ReadOnly = true;
			// 
			// colVersion
			// 
			this.colVersion.FillWeight = 20F;
			resources.ApplyResources(this.colVersion, "colVersion");
			this.colVersion.Name = "colVersion";
			this.colVersion.ReadOnly = true;
			// 
			// btConnect
			// 
			resources.ApplyResources(this.btConnect, "btConnect");
			this.btConnect.Name = "btConnect";
			this.btConnect.UseVisualStyleBackColor = true;
			this.btConnect.Click += new System.EventHandler(this.btConnect_Click);
			// 
			// spPortNr
			// 
			resources.ApplyResources(this.spPortNr, "spPortNr");
			this.spPortNr.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.spPortNr.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.spPortNr.Name = "spPortNr";
			this.spPortNr.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// tbAddress
			// 
			resources.ApplyResources(this.tbAddress, "tbAddress");
			this.tbAddress.Name = "tbAddress";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// gbFiles
			// 
			resources.ApplyResources(this.gbFiles, "gbFiles");
			this.gbFiles.Controls.Add(this.label15);
			this.gbFiles.Controls.Add(this.label16);
			this.gbFiles.Controls.Add(this.spFileTime);
			this.gbFiles.Controls.Add(this.lbPathInfo2);
			this.gbFiles.Controls.Add(this.label3);
			this.gbFiles.Controls.Add(this.label7);
			this.gbFiles.Controls.Add(this.label6);
			this.gbFiles.Controls.Add(this.label5);
			this.gbFiles.Controls.Add(this.label4);
			this.gbFiles.Controls.Add(this.lbPathInfo);
			this.gbFiles.Controls.Add(this.btTestPath);
			this.gbFiles.Controls.Add(this.spQuota);
			this.gbFiles.Controls.Add(this.tbPassDummy);
			this.gbFiles.Controls.Add(this.tbUser);
			this.gbFiles.Controls.Add(this.tbDir);
			this.gbFiles.Name = "gbFiles";
			this.gbFiles.TabStop = false;
			// 
			// label15
			// 
			resources.ApplyResources(this.label15, "label15");
			this.label15.Name = "label15";
			// 
			// label16
			// 
			resources.ApplyResources(this.label16, "label16");
			this.label16.Name = "label16";
			// 
			// spFileTime
			// 
			resources.ApplyResources(this.spFileTime, "spFileTime");
			this.spFileTime.Maximum = new decimal(new int[] {
            120,
            0,
            0,
            0});
			this.spFileTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.spFileTime.Name = "spFileTime";
			this.spFileTime.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			// 
			// lbPathInfo2
			// 
			resources.ApplyResources(this.lbPathInfo2, "lbPathInfo2");
			this.lbPathInfo2.ForeColor = System.Drawing.Color.Red;
			this.lbPathInfo2.Name = "lbPathInfo2";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// lbPathInfo
			// 
			resources.ApplyResources(this.lbPathInfo, "lbPathInfo");
			this.lbPathInfo.ForeColor = System.Drawing.Color.Red;
			this.lbPathInfo.Name = "lbPathInfo";
			// 
			// btTestPath
			// 
			resources.ApplyResources(this.btTestPath, "btTestPath");
			this.btTestPath.Name = "btTestPath";
			this.btTestPath.UseVisualStyleBackColor = true;
			this.btTestPath.Click += new System.EventHandler(this.btTestPath_Click);
			// 
			// spQuota
			// 
			this.spQuota.DecimalPlaces = 1;
			resources.ApplyResources(this.spQuota, "spQuota");
			this.spQuota.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.spQuota.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			this.spQuota.Name = "spQuota";
			this.spQuota.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// tbPassDummy
			// 
			resources.ApplyResources(this.tbPassDummy, "tbPassDummy");
			this.tbPassDummy.Name = "tbPassDummy";
			this.tbPassDummy.UseSystemPasswordChar = true;
			// 
			// tbUser
			// 
			resources.ApplyResources(this.tbUser, "tbUser");
			this.tbUser.Name = "tbUser";
			// 
			// tbDir
			// 
			resources.ApplyResources(this.tbDir, "tbDir");
			this.tbDir.Name = "tbDir";
			// 
			// gbOptions
			// 
			resources.ApplyResources(this.gbOptions, "gbOptions");
			this.gbOptions.Controls.Add(this.label14);
			this.gbOptions.Controls.Add(this.spMonIndex);
			this.gbOptions.Controls.Add(this.panel1);
			this.gbOptions.Controls.Add(this.btSelectRegion);
			this.gbOptions.Controls.Add(this.spFps);
			this.gbOptions.Controls.Add(this.label13);
			this.gbOptions.Controls.Add(this.label12);
			this.gbOptions.Controls.Add(this.label11);
			this.gbOptions.Controls.Add(this.label10);
			this.gbOptions.Controls.Add(this.label9);
			this.gbOptions.Controls.Add(this.label8);
			this.gbOptions.Controls.Add(this.rbGdi);
			this.gbOptions.Controls.Add(this.rbDirectX);
			this.gbOptions.Controls.Add(this.rbDriver);
			this.gbOptions.Name = "gbOptions";
			this.gbOptions.TabStop = false;
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			// 
			// spMonIndex
			// 
			resources.ApplyResources(this.spMonIndex, "spMonIndex");
			this.spMonIndex.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
			this.spMonIndex.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.spMonIndex.Name = "spMonIndex";
			this.spMonIndex.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.rbScreen);
			this.panel1.Controls.Add(this.rbRegion);
			this.panel1.Controls.Add(this.tbRegion);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// rbScreen
			// 
			resources.ApplyResources(this.rbScreen, "rbScreen");
			this.rbScreen.Name = "rbScreen";
			this.rbScreen.TabStop = true;
			this.rbScreen.UseVisualStyleBackColor = true;
			// 
			// rbRegion
			// 
			resources.ApplyResources(this.rbRegion, "rbRegion");
			this.rbRegion.Name = "rbRegion";
			this.rbRegion.TabStop = true;
			this.rbRegion.UseVisualStyleBackColor = true;
			// 
			// tbRegion
			// 
			resources.ApplyResources(this.tbRegion, "tbRegion");
			this.tbRegion.Name = "tbRegion";
			// 
			// btSelectRegion
			// 
			resources.ApplyResources(this.btSelectRegion, "btSelectRegion");
			this.btSelectRegion.Name = "btSelectRegion";
			this.btSelectRegion.UseVisualStyleBackColor = true;
			this.btSelectRegion.Click += new System.EventHandler(this.btSelectRegion_Click);
			// 
			// spFps
			// 
			resources.ApplyResources(this.spFps, "spFps");
			this.spFps.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.spFps.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.spFps.Name = "spFps";
			this.spFps.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.ForeColor = System.Drawing.Color.Blue;
			this.label11.Name = "label11";
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.ForeColor = System.Drawing.Color.Blue;
			this.label10.Name = "label10";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.ForeColor = System.Drawing.Color.Blue;
			this.label9.Name = "label9";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// rbGdi
			// 
			resources.ApplyResources(this.rbGdi, "rbGdi");
			this.rbGdi.Name = "rbGdi";
			this.rbGdi.TabStop = true;
			this.rbGdi.UseVisualStyleBackColor = true;
			// 
			// rbDirectX
			// 
			resources.ApplyResources(this.rbDirectX, "rbDirectX");
			this.rbDirectX.Name = "rbDirectX";
			this.rbDirectX.TabStop = true;
			this.rbDirectX.UseVisualStyleBackColor = true;
			// 
			// rbDriver
			// 
			resources.ApplyResources(this.rbDriver, "rbDriver");
			this.rbDriver.Name = "rbDriver";
			this.rbDriver.TabStop = true;
			this.rbDriver.UseVisualStyleBackColor = true;
			this.rbDriver.CheckedChanged += new System.EventHandler(this.rbDriver_CheckedChanged);
			// 
			// qualeliaCaptureProperties
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbOptions);
			this.Controls.Add(this.gbFiles);
			this.Controls.Add(this.gbConn);
			this.Name = "qualeliaCaptureProperties";
			this.gbConn.ResumeLayout(false);
			this.gbConn.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.serversGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spPortNr)).EndInit();
			this.gbFiles.ResumeLayout(false);
			this.gbFiles.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spFileTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spQuota)).EndInit();
			this.gbOptions.ResumeLayout(false);
			this.gbOptions.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spMonIndex)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spFps)).EndInit();
			this.ResumeLayout(false);

        }
        private System.Windows.Forms.DataGridViewTextBoxColumn colDisplayName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colComputer;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIp;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPortNr;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVersion;
        private System.Windows.Forms.Label label14;
        private NumericUpDown spMonIndex;
        private Panel panel1;
        private RadioButton rbScreen;
        private RadioButton rbRegion;
        private TextBox tbRegion;
        private Label label15;
        private Label label16;
        private NumericUpDown spFileTime;
        #endregion
    }
}
