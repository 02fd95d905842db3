using qualelia.Controls;
using qualelia.Utility;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Controls
{
    partial class FobSTeInterfaceControl
    {
        //FobSTeInterfaceControl overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //NOTE: The following procedure is required by the Windows Form Designer
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FobSTeInterfaceControl));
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
			this.ckWatchdog = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cbIntMode = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.ckInuse = new System.Windows.Forms.CheckBox();
			this.refreshTimer = new System.Windows.Forms.Timer(this.components);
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
			this.btDoMemTest = new System.Windows.Forms.Button();
			this.lbMemRegion = new System.Windows.Forms.Label();
			this.cbMemRegion = new System.Windows.Forms.ComboBox();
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
			this.boardPicture.Paint += new System.Windows.Forms.PaintEventHandler(this.onPictureBoardPaint);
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
			// ckWatchdog
			// 
			resources.ApplyResources(this.ckWatchdog, "ckWatchdog");
			this.ckWatchdog.Name = "ckWatchdog";
			this.ckWatchdog.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.ckWatchdog);
			this.groupBox1.Controls.Add(this.cbIntMode);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.ckInuse);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// cbIntMode
			// 
			this.cbIntMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbIntMode, "cbIntMode");
			this.cbIntMode.Name = "cbIntMode";
			this.cbIntMode.SelectedIndexChanged += new System.EventHandler(this.onIntMode);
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
			this.ckInuse.CheckedChanged += new System.EventHandler(this.onInUse);
			// 
			// refreshTimer
			// 
			this.refreshTimer.Interval = 50;
			this.refreshTimer.Tick += new System.EventHandler(this.onTimer);
			// 
			// tabControl1
			// 
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.MediaPlayerDockSides = false;
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.OfficeDockSides = false;
			this.tabControl1.PositionTop = true;
			this.tabControl1.SelectedIndex = 2;
			this.tabControl1.ShowDropSelect = false;
			this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabConfig,
            this.tabDiag,
            this.tabHex});
			this.tabControl1.TextTips = true;
			this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.onSelectionChanged);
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
			this.tabConfig.Selected = false;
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
			this.tabHex.Controls.Add(this.btDoMemTest);
			this.tabHex.Controls.Add(this.lbMemRegion);
			this.tabHex.InactiveBackColor = System.Drawing.Color.Empty;
			this.tabHex.InactiveTextBackColor = System.Drawing.Color.Empty;
			this.tabHex.InactiveTextColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.tabHex, "tabHex");
			this.tabHex.Name = "tabHex";
			this.tabHex.SelectBackColor = System.Drawing.Color.Empty;
			this.tabHex.SelectTextBackColor = System.Drawing.Color.Empty;
			this.tabHex.SelectTextColor = System.Drawing.Color.Empty;
			// 
			// btDoMemTest
			// 
			resources.ApplyResources(this.btDoMemTest, "btDoMemTest");
			this.btDoMemTest.Name = "btDoMemTest";
			this.btDoMemTest.UseVisualStyleBackColor = true;
			this.btDoMemTest.Click += new System.EventHandler(this.btDoMemTest_Click);
			// 
			// lbMemRegion
			// 
			resources.ApplyResources(this.lbMemRegion, "lbMemRegion");
			this.lbMemRegion.Name = "lbMemRegion";
			// 
			// cbMemRegion
			// 
			this.cbMemRegion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbMemRegion.FormattingEnabled = true;
			resources.ApplyResources(this.cbMemRegion, "cbMemRegion");
			this.cbMemRegion.Name = "cbMemRegion";
			this.cbMemRegion.SelectedIndexChanged += new System.EventHandler(this.OnHexRequest);
			// 
			// FobSTeInterfaceControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControl1);
			this.Name = "FobSTeInterfaceControl";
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
	}
}
