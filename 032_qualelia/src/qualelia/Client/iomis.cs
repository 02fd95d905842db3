/*
 * A user control that shows PCI details, a live hex view of board memory and decoded status and
 * diagnostic fields for one interface. iomax stores the interface info and shows its bus and slot.
 * ionl then asks the diagnose provider for PCI info, reads the visible memory window, and
 * registers two cyclic requests (passing 250). Results come back through iomac, which accepts only
 * the id of the last registered set and feeds the hex view and ioma. Scrolling or resizing the hex
 * view re-registers the requests for the new window, and edits made in the hex view are written
 * back through WriteMemory.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Data;
using qualelia.Data.DGM200P;
using qualelia.Utility;
using qualelia.Driver;
using qualelia.Utility.Controls;

namespace qualelia.Client
{
    public class iomis : System.Windows.Forms.UserControl, iomid, iomih
	{
		private System.Windows.Forms.GroupBox gbPci;
		private System.Windows.Forms.TextBox tbMemLength;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox tbMemAddr;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox tbBusNr;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbSlotNr;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private HexViewer hexView;
		private iocrr interfaceInfo;
		private System.Windows.Forms.GroupBox gbDiag;
		private System.Windows.Forms.Panel pnlHex;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.GroupBox gbStatusControl;
		private System.Windows.Forms.Label lbMod0;
		private System.Windows.Forms.Label lbLFI;
		private System.Windows.Forms.Label LbFEF;
		private System.Windows.Forms.Label lbSlave;
		private System.Windows.Forms.Label lbNoRclk;
		private System.Windows.Forms.Label lbEnTR;
		private System.Windows.Forms.Label lbEnDGM;
		private System.Windows.Forms.Label lbInitLWL;
		private System.Windows.Forms.Label lbLos;
		private System.Windows.Forms.Label lbTxFault;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.TextBox tbUsCounter;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.TextBox tbPortname;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.TextBox tbPortnumber;
		private System.Windows.Forms.TextBox tbMaxMessageLen;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.TextBox tbUcLoad;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.TextBox tbSoftwareVersion;
		private System.Windows.Forms.Label label31;
		private System.Windows.Forms.TextBox tbHardwareVersion;
		/// <summary>
		/// Id of the registered request set, or -1 when none is active; iomac drops any results
		/// whose id differs.
		/// </summary>
		private int requestId = -1;
		/// <summary>
		/// Starts as 1024 zeroed bytes so the hex view has something to show before the first read.
		/// </summary>
		private byte[] memory = new byte[1024];
		/// <summary>
		/// Starts as a single null element, so OnHexViewChanged does not re-register anything until
		/// ionl has built the real pair.
		/// </summary>
		private DiagnoseRequest[] requests = new DiagnoseRequest[1];
		private System.Windows.Forms.TextBox tbIrqMask;
		private System.Windows.Forms.Label label100;

        public iomis()
        {

			//
			// Required for Windows.Forms Class Composition Designer support
			//
			this.InitializeComponent();
			// Must follow InitializeComponent, because the hex view is added to pnlHex, which is
			// created there.
			this.CreateHexView();

		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomis));
            this.gbPci = new System.Windows.Forms.GroupBox();
            this.tbMemLength = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbMemAddr = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbBusNr = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbSlotNr = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.gbDiag = new System.Windows.Forms.GroupBox();
            this.tbUsCounter = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.tbPortname = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.tbPortnumber = new System.Windows.Forms.TextBox();
            this.tbMaxMessageLen = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.tbUcLoad = new System.Windows.Forms.TextBox();
            this.label29 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.tbSoftwareVersion = new System.Windows.Forms.TextBox();
            this.label31 = new System.Windows.Forms.Label();
            this.tbHardwareVersion = new System.Windows.Forms.TextBox();
            this.tbIrqMask = new System.Windows.Forms.TextBox();
            this.label100 = new System.Windows.Forms.Label();
            this.gbStatusControl = new System.Windows.Forms.GroupBox();
            this.lbEnTR = new System.Windows.Forms.Label();
            this.lbEnDGM = new System.Windows.Forms.Label();
            this.lbInitLWL = new System.Windows.Forms.Label();
            this.lbLos = new System.Windows.Forms.Label();
            this.lbTxFault = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.lbMod0 = new System.Windows.Forms.Label();
            this.lbLFI = new System.Windows.Forms.Label();
            this.LbFEF = new System.Windows.Forms.Label();
            this.lbSlave = new System.Windows.Forms.Label();
            this.lbNoRclk = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.pnlHex = new System.Windows.Forms.Panel();
            this.gbPci.SuspendLayout();
            this.gbDiag.SuspendLayout();
            this.gbStatusControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbPci
            // 
            this.gbPci.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.gbPci.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.gbPci, "gbPci");
            this.gbPci.Controls.Add(this.tbMemLength);
            this.gbPci.Controls.Add(this.label7);
            this.gbPci.Controls.Add(this.tbMemAddr);
            this.gbPci.Controls.Add(this.label6);
            this.gbPci.Controls.Add(this.tbBusNr);
            this.gbPci.Controls.Add(this.label3);
            this.gbPci.Controls.Add(this.tbSlotNr);
            this.gbPci.Controls.Add(this.label2);
            this.gbPci.Name = "gbPci";
            this.gbPci.TabStop = false;
            // 
            // tbMemLength
            // 
            this.tbMemLength.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.tbMemLength.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbMemLength, "tbMemLength");
            this.tbMemLength.Name = "tbMemLength";
            this.tbMemLength.ReadOnly = true;
            // 
            // label7
            // 
            this.label7.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.label7.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tbMemAddr
            // 
            this.tbMemAddr.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.tbMemAddr.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbMemAddr, "tbMemAddr");
            this.tbMemAddr.Name = "tbMemAddr";
            this.tbMemAddr.ReadOnly = true;
            // 
            // label6
            // 
            this.label6.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.label6.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbBusNr
            // 
            this.tbBusNr.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.tbBusNr.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbBusNr, "tbBusNr");
            this.tbBusNr.Name = "tbBusNr";
            this.tbBusNr.ReadOnly = true;
            // 
            // label3
            // 
            this.label3.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.label3.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbSlotNr
            // 
            this.tbSlotNr.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.tbSlotNr.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbSlotNr, "tbSlotNr");
            this.tbSlotNr.Name = "tbSlotNr";
            this.tbSlotNr.ReadOnly = true;
            // 
            // label2
            // 
            this.label2.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.label2.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // gbDiag
            // 
            this.gbDiag.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.gbDiag.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.gbDiag, "gbDiag");
            this.gbDiag.Controls.Add(this.tbUsCounter);
            this.gbDiag.Controls.Add(this.label25);
            this.gbDiag.Controls.Add(this.tbPortname);
            this.gbDiag.Controls.Add(this.label26);
            this.gbDiag.Controls.Add(this.label27);
            this.gbDiag.Controls.Add(this.tbPortnumber);
            this.gbDiag.Controls.Add(this.tbMaxMessageLen);
            this.gbDiag.Controls.Add(this.label28);
            this.gbDiag.Controls.Add(this.tbUcLoad);
            this.gbDiag.Controls.Add(this.label29);
            this.gbDiag.Controls.Add(this.label30);
            this.gbDiag.Controls.Add(this.tbSoftwareVersion);
            this.gbDiag.Controls.Add(this.label31);
            this.gbDiag.Controls.Add(this.tbHardwareVersion);
            this.gbDiag.Controls.Add(this.tbIrqMask);
            this.gbDiag.Controls.Add(this.label100);
            this.gbDiag.Name = "gbDiag";
            this.gbDiag.TabStop = false;
            // 
            // tbUsCounter
            // 
            this.tbUsCounter.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.tbUsCounter.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbUsCounter, "tbUsCounter");
            this.tbUsCounter.Name = "tbUsCounter";
            this.tbUsCounter.ReadOnly = true;
            // 
            // label25
            // 
            this.label25.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.label25.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // tbPortname
            // 
            this.tbPortname.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.tbPortname.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbPortname, "tbPortname");
            this.tbPortname.Name = "tbPortname";
            this.tbPortname.ReadOnly = true;
            // 
            // label26
            // 
            this.label26.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.label26.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            // 
            // label27
            // 
            this.label27.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.label27.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            // 
            // tbPortnumber
            // 
            this.tbPortnumber.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.tbPortnumber.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbPortnumber, "tbPortnumber");
            this.tbPortnumber.Name = "tbPortnumber";
            this.tbPortnumber.ReadOnly = true;
            // 
            // tbMaxMessageLen
            // 
            this.tbMaxMessageLen.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.tbMaxMessageLen.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbMaxMessageLen, "tbMaxMessageLen");
            this.tbMaxMessageLen.Name = "tbMaxMessageLen";
            this.tbMaxMessageLen.ReadOnly = true;
            // 
            // label28
            // 
            this.label28.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.label28.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            // 
            // tbUcLoad
            // 
            this.tbUcLoad.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.tbUcLoad.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbUcLoad, "tbUcLoad");
            this.tbUcLoad.Name = "tbUcLoad";
            this.tbUcLoad.ReadOnly = true;
            // 
            // label29
            // 
            this.label29.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.label29.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            // 
            // label30
            // 
            this.label30.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.label30.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            // 
            // tbSoftwareVersion
            // 
            this.tbSoftwareVersion.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.tbSoftwareVersion.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbSoftwareVersion, "tbSoftwareVersion");
            this.tbSoftwareVersion.Name = "tbSoftwareVersion";
            this.tbSoftwareVersion.ReadOnly = true;
            // 
            // label31
            // 
            this.label31.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.label31.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            // 
            // tbHardwareVersion
            // 
            this.tbHardwareVersion.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.tbHardwareVersion.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbHardwareVersion, "tbHardwareVersion");
            this.tbHardwareVersion.Name = "tbHardwareVersion";
            this.tbHardwareVersion.ReadOnly = true;
            // 
            // tbIrqMask
            // 
            this.tbIrqMask.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.tbIrqMask.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.tbIrqMask, "tbIrqMask");
            this.tbIrqMask.Name = "tbIrqMask";
            this.tbIrqMask.ReadOnly = true;
            // 
            // label100
            // 
            this.label100.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.label100.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label100, "label100");
            this.label100.Name = "label100";
            // 
            // gbStatusControl
            // 
            this.gbStatusControl.Controls.Add(this.lbEnTR);
            this.gbStatusControl.Controls.Add(this.lbEnDGM);
            this.gbStatusControl.Controls.Add(this.lbInitLWL);
            this.gbStatusControl.Controls.Add(this.lbLos);
            this.gbStatusControl.Controls.Add(this.lbTxFault);
            this.gbStatusControl.Controls.Add(this.label20);
            this.gbStatusControl.Controls.Add(this.label21);
            this.gbStatusControl.Controls.Add(this.label22);
            this.gbStatusControl.Controls.Add(this.label23);
            this.gbStatusControl.Controls.Add(this.label24);
            this.gbStatusControl.Controls.Add(this.lbMod0);
            this.gbStatusControl.Controls.Add(this.lbLFI);
            this.gbStatusControl.Controls.Add(this.LbFEF);
            this.gbStatusControl.Controls.Add(this.lbSlave);
            this.gbStatusControl.Controls.Add(this.lbNoRclk);
            this.gbStatusControl.Controls.Add(this.label9);
            this.gbStatusControl.Controls.Add(this.label5);
            this.gbStatusControl.Controls.Add(this.label4);
            this.gbStatusControl.Controls.Add(this.label1);
            this.gbStatusControl.Controls.Add(this.label8);
            resources.ApplyResources(this.gbStatusControl, "gbStatusControl");
            this.gbStatusControl.Name = "gbStatusControl";
            this.gbStatusControl.TabStop = false;
            // 
            // lbEnTR
            // 
            this.lbEnTR.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lbEnTR, "lbEnTR");
            this.lbEnTR.Name = "lbEnTR";
            // 
            // lbEnDGM
            // 
            this.lbEnDGM.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lbEnDGM, "lbEnDGM");
            this.lbEnDGM.Name = "lbEnDGM";
            // 
            // lbInitLWL
            // 
            this.lbInitLWL.BackColor = System.Drawing.SystemColors.Control;
            this.lbInitLWL.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lbInitLWL, "lbInitLWL");
            this.lbInitLWL.Name = "lbInitLWL";
            // 
            // lbLos
            // 
            this.lbLos.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lbLos, "lbLos");
            this.lbLos.Name = "lbLos";
            // 
            // lbTxFault
            // 
            this.lbTxFault.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lbTxFault, "lbTxFault");
            this.lbTxFault.Name = "lbTxFault";
            // 
            // label20
            // 
            this.label20.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.label20.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // label21
            // 
            this.label21.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.label21.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // label22
            // 
            this.label22.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.label22.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // label23
            // 
            this.label23.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.label23.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // label24
            // 
            this.label24.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.label24.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // lbMod0
            // 
            this.lbMod0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lbMod0, "lbMod0");
            this.lbMod0.Name = "lbMod0";
            // 
            // lbLFI
            // 
            this.lbLFI.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lbLFI, "lbLFI");
            this.lbLFI.Name = "lbLFI";
            // 
            // LbFEF
            // 
            this.LbFEF.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.LbFEF, "LbFEF");
            this.LbFEF.Name = "LbFEF";
            // 
            // lbSlave
            // 
            this.lbSlave.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lbSlave, "lbSlave");
            this.lbSlave.Name = "lbSlave";
            // 
            // lbNoRclk
            // 
            this.lbNoRclk.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lbNoRclk, "lbNoRclk");
            this.lbNoRclk.Name = "lbNoRclk";
            // 
            // label9
            // 
            this.label9.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.label9.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label5
            // 
            this.label5.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.label5.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            this.label4.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.label4.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.label1.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label8
            // 
            this.label8.AccessibleDescription = global::qualelia.Client.IOManagerResources.iombbs;
            this.label8.AccessibleName = global::qualelia.Client.IOManagerResources.iombbs;
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // pnlHex
            // 
            resources.ApplyResources(this.pnlHex, "pnlHex");
            this.pnlHex.Name = "pnlHex";
            // 
            // DGM200PInterfaceControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbPci);
            this.Controls.Add(this.pnlHex);
            this.Controls.Add(this.gbDiag);
            this.Controls.Add(this.gbStatusControl);
            this.Name = "DGM200PInterfaceControl";
            this.gbPci.ResumeLayout(false);
            this.gbPci.PerformLayout();
            this.gbDiag.ResumeLayout(false);
            this.gbDiag.PerformLayout();
            this.gbStatusControl.ResumeLayout(false);
            this.gbStatusControl.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion
		public void iomay()
		{
			this.hexView.iomac();
		}

		public void iomax(object data, object owner)
		{
			iocrr info = data as iocrr;
			// Passing the same info object again returns early and leaves the fields unchanged.
			if (info == this.interfaceInfo)
			{
				return;
			}
			this.interfaceInfo = info;
			this.tbBusNr.Text = this.interfaceInfo.BusNr.ToString();
			this.tbSlotNr.Text = this.interfaceInfo.ioee.ToString();
		}

		public void ionl(IDiagnoseProvider iap)
		{
			try
			{
				// Every provider call uses this id, read through an iocarg cast of the stored
				// info; if iomax has not run yet, the cast throws into the catch below.
				int num = (int)((iocarg)this.interfaceInfo).iocb;
				// When iap is not an IDiagnoseProvider3, pciInfo is null and the next line throws
				// into the empty catch, so no memory is read and no requests are set.
				PciInfo pciInfo = (iap as IDiagnoseProvider3) != null ? ((IDiagnoseProvider3)iap).DoCommandEx(DiagCommandType.GetPciInfo, num) as PciInfo : null;
				this.tbBusNr.Text = pciInfo.BusNr.ToString();
				this.tbSlotNr.Text = pciInfo.SlotNr.ToString();
				// X8 pads the value to eight hex digits, e.g. 4096 becomes "0x00001000".
				this.tbMemAddr.Text = "0x" + pciInfo.Mem_Address.ToString("X8");
				this.tbMemLength.Text = "0x" + pciInfo.Mem_Length.ToString("X8");
				this.memory = iap.ReadMemory(num, this.hexView.FirstVisibleAddress, this.hexView.VisibleByteCount);
				if (this.memory != null)
				{
					this.hexView.SetData(this.memory, this.hexView.FirstVisibleAddress, this.interfaceInfo.ioca);
				}
				else
				{
					// A null read leaves the view showing 1024 zeroed bytes.
					this.hexView.SetData(new byte[1024]);
				}
				// The order matters: iomac reads the raw-memory result from index 0 and the
				// diagnostic block from index 1.
				this.requests = new DiagnoseRequest[2];
				this.requests[0] = new DiagnoseRequest();
				this.requests[0].RequestType = DiagnoseRequestType.RawAbsMemory;
				this.requests[0].Id = num;
				this.requests[0].Offset = this.hexView.FirstVisibleAddress;
				this.requests[0].Size = this.hexView.VisibleByteCount;
				this.requests[1] = new DiagnoseRequest();
				this.requests[1].RequestType = DiagnoseRequestType.Dgm200PDiag;
				this.requests[1].Id = num;
				this.requests[1].Offset = 0;
				// The returned id is kept so that iomac can recognise results that belong to this
				// request set.
				this.requestId = iap.SetRequests(this.requests, 250);
			}
			catch (Exception)
			{
			}
		}

		public void iomac(string name, int id, object[] results)
		{
			if (id != this.requestId || results == null)
			{
				return;
			}
			// results[0] is the raw memory for the visible window, as set up by request 0.
			if (results.Length >= 1 && results[0] != null)
			{
				byte[] array = results[0] as byte[];
				if (array != null)
				{
					this.hexView.UpdateData(array, 0, array.Length, 0);
				}
			}
			if (results.Length >= 2)
			{
				// The as-cast yields null for any other type, and ioma then does nothing.
				this.ioma(results[1] as global::qualelia.Driver.DiagDgm200P);
			}
		}

		public void ioma(global::qualelia.Driver.DiagDgm200P diag)
		{
			if (diag != null)
			{
				// Each call tests one StatusControl bit by index (2, 3 and 8 to 15) and colours
				// the label with one of the two colours. lbLFI and lbMod0 list gray first, the
				// reverse of the others, so they light up on the opposite bit state.
				TBHelper.Update(this.lbNoRclk, diag.StatusControl, 2, Color.Red, Color.Gray);
				TBHelper.Update(this.lbSlave, diag.StatusControl, 3, Color.Lime, Color.Gray);
				TBHelper.Update(this.LbFEF, diag.StatusControl, 8, Color.Lime, Color.Gray);
				TBHelper.Update(this.lbLFI, diag.StatusControl, 9, Color.Gray, Color.Red);
				TBHelper.Update(this.lbMod0, diag.StatusControl, 10, Color.Gray, Color.Lime);
				TBHelper.Update(this.lbTxFault, diag.StatusControl, 11, Color.Red, Color.Gray);
				TBHelper.Update(this.lbLos, diag.StatusControl, 12, Color.Red, Color.Gray);
				TBHelper.Update(this.lbInitLWL, diag.StatusControl, 13, Color.Lime, Color.Gray);
				TBHelper.Update(this.lbEnDGM, diag.StatusControl, 14, Color.Lime, Color.Gray);
				TBHelper.Update(this.lbEnTR, diag.StatusControl, 15, Color.Lime, Color.Gray);
				TBHelper.Update(this.tbUsCounter, diag.UsCounter);
				TBHelper.UpdateHex(this.tbIrqMask, (int)diag.IntReq_IntMask, 8);
				// Splits PortNumber into four characters, most significant byte first, e.g.
				// 0x41424344 gives "ABCD".
				char[] value = new char[]
				{
					(char)(diag.PortNumber >> 24 & 255u),
					(char)(diag.PortNumber >> 16 & 255u),
					(char)(diag.PortNumber >> 8 & 255u),
					(char)(diag.PortNumber & 255u)
				};
				TBHelper.Update(this.tbPortname, new string(value));
				TBHelper.Update(this.tbPortnumber, diag.PortNumber);
				TBHelper.Update(this.tbMaxMessageLen, diag.MaxMessageLength);
				TBHelper.Update(this.tbUcLoad, diag.UcLoad);
				TBHelper.Update(this.tbSoftwareVersion, this.BytesToString(diag.SoftwareVersion));
				// Byte 1 is shown in hex without padding and byte 0 as two hex digits, e.g. {0x05,
				// 0x02} gives "2.05".
				string text = string.Format("{0:X}.{1:X2}", diag.HardwareVersion[1], diag.HardwareVersion[0]);
				TBHelper.Update(this.tbHardwareVersion, text);
			}
		}

		/// <summary>
		/// Pins the array and builds a string from all of its bytes as signed chars; an empty array
		/// throws at &amp;bytes[0].
		/// </summary>
		private unsafe string BytesToString(byte[] bytes)
		{
			string result;
			fixed (byte* ptr = &bytes[0])
			{
				result = new string((sbyte*)ptr, 0, bytes.Length);
			}
			return result;
		}

		private void CreateHexView()
		{
			this.hexView = new HexViewer();
			this.hexView.Dock = DockStyle.Fill;
			this.hexView.SetData(this.memory);
			// Both scrolling and resizing change the visible window, so both events lead to the
			// same re-registration.
			this.hexView.ViewChanged += new EventHandler(this.OnHexViewChanged);
			this.hexView.WriteData += new iomae(this.OnHexViewWrite);
			this.hexView.Resize += new EventHandler(this.OnHexViewChanged);
			this.pnlHex.Controls.Add(this.hexView);
		}
		private void OnHexViewChanged(object sender, EventArgs e)
		{
			if (this.requests == null || this.requests.Length == 0)
			{
				return;
			}
			// The provider is fetched afresh here rather than reusing the one passed to ionl.
			IDiagnoseProvider iDiagnoseProvider = iomjp.ape.iomhb(false);
			if (iDiagnoseProvider != null && this.requests != null && this.requests[0] != null)
			{
				// The id is reset before ClearRequests, so any result still in flight is ignored
				// by iomac.
				this.requestId = -1;
				iDiagnoseProvider.ClearRequests();
				int num = (int)((iocarg)this.interfaceInfo).iocb;
				// Reads the new window at once so the view updates without waiting for the next
				// cyclic result.
				this.memory = iDiagnoseProvider.ReadMemory(num, this.hexView.FirstVisibleAddress, this.hexView.VisibleByteCount);
				if (this.memory != null)
				{
					this.hexView.ReplaceData(this.memory, 0, this.memory.Length, 0, this.hexView.FirstVisibleAddress);
				}
				// Only the memory request follows the window; the diagnostic request stays as ionl
				// built it.
				this.requests[0].Offset = this.hexView.FirstVisibleAddress;
				this.requests[0].Size = this.hexView.VisibleByteCount;
				this.requestId = iDiagnoseProvider.SetRequests(this.requests, 250);
			}
		}
		private void OnHexViewWrite(int offset, byte[] data)
		{
			IDiagnoseProvider iDiagnoseProvider = iomjp.ape.iomhb(false);
			// Null or empty writes are ignored; the offset from the hex viewer is passed on
			// unchanged.
			if (iDiagnoseProvider != null && data != null && data.Length != 0)
			{
				int num = (int)((iocarg)this.interfaceInfo).iocb;
				iDiagnoseProvider.WriteMemory(num, offset, data);
			}
		}
	}
}
