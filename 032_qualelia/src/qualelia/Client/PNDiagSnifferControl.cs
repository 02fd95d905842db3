/*
 * Shows one sniffer's status in a grid of read-only text boxes. The owner first calls
 * FillDiagnosticsRequests, which appends a single SnifferStatusPN request and records where it
 * went. Later, ProcessDiagnosticsResults reads the answer at that same position. If no
 * CPNSnifferStatus is found there, it blanks every field and resets its colour. Otherwise it
 * formats status, version, decoder load, removal entries, capacity counts and monitor-port state,
 * and passes the per-direction load figures to HandleLoadStat. OnSizeChanged lays the value boxes
 * out as two equal columns that together span the processor-load box's width.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using qualelia.IoConfiguration;
using qualelia.Utility;

namespace qualelia.Client
{
	partial class PNDiagSnifferControl : UserControl, IPNDiagnoseControl
	{
		/// <summary>
		/// Position of this control's request in the shared request list, which
		/// ProcessDiagnosticsResults also uses as the index of its answer in the results array; it
		/// is -1 until FillDiagnosticsRequests runs.
		/// </summary>
		int snifferStatInd = -1;

		/// <summary>
		/// Left (configured) column of the capacity rows. OnSizeChanged pairs it by index with
		/// connectLimitControls, so both arrays must keep the same length and row order.
		/// </summary>
		private System.Windows.Forms.Control[] limitControls;
		private System.Windows.Forms.Control[] connectLimitControls;

		/// <summary>
		/// Seven boxes per traffic direction, in the exact order HandleLoadStat writes them: total,
		/// IRT and RT load, then good, bad, IRT and RT frames. The A and B arrays are paired by
		/// index in OnSizeChanged.
		/// </summary>
		private System.Windows.Forms.TextBox[] dirAControls;
		private System.Windows.Forms.TextBox[] dirBControls;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox textBoxVersion;
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.Label labelLoad;
		private System.Windows.Forms.TextBox textBoxProcLoad;
		private System.Windows.Forms.Label labelRemDev;
		private System.Windows.Forms.TextBox textBoxRemAREntries;
		private System.Windows.Forms.Label labelRemEntries;
		private System.Windows.Forms.TextBox textBoxRemDevEntries;
		private System.Windows.Forms.Label labelRemAr;
		private System.Windows.Forms.TextBox textBoxRemDevTime;
		private System.Windows.Forms.Label labelRemTime;
		private System.Windows.Forms.TextBox textBoxRemARTime;
		private System.Windows.Forms.Label labelStatus;
		private System.Windows.Forms.TextBox textBoxStatus;
		private System.Windows.Forms.Label labelCRs;
		private System.Windows.Forms.TextBox textCRconfigured;
		private System.Windows.Forms.Label lblConfig;
		private System.Windows.Forms.Label labelSubSlots;
		private System.Windows.Forms.TextBox tbSSconfigured;
		private System.Windows.Forms.TextBox textBoxCRMax;
		private System.Windows.Forms.Label lblMax;
		private System.Windows.Forms.TextBox textBoxSSMax;
		private System.Windows.Forms.Label labelPortStatus;
		private System.Windows.Forms.TextBox textBoxMonPortStatus;
		private System.Windows.Forms.Label labelDirA;
		private System.Windows.Forms.Label labelDirB;
		private System.Windows.Forms.TextBox textBoxTotalLoadA;
		private System.Windows.Forms.Label labelTotalLoad;
		private System.Windows.Forms.TextBox textBoxTotalLoadB;
		private System.Windows.Forms.TextBox textBoxIRTLoadA;
		private System.Windows.Forms.Label labelIRTLoad;
		private System.Windows.Forms.TextBox textBoxIRTLoadB;
		private System.Windows.Forms.TextBox textBoxRTLoadA;
		private System.Windows.Forms.Label labelRTLoad;
		private System.Windows.Forms.TextBox textBoxRTLoadB;
		private System.Windows.Forms.TextBox textBoxGoodFramesA;
		private System.Windows.Forms.Label labelGoodFrames;
		private System.Windows.Forms.TextBox textBoxGoodFramesB;
		private System.Windows.Forms.TextBox textBoxBadFramesA;
		private System.Windows.Forms.Label labelBadFrames;
		private System.Windows.Forms.TextBox textBoxBadFramesB;
		private System.Windows.Forms.TextBox textBoxIRTFramesA;
		private System.Windows.Forms.Label labelIRTFrames;
		private System.Windows.Forms.TextBox textBoxIRTFramesB;
		private System.Windows.Forms.TextBox textBoxRTFramesA;
		private System.Windows.Forms.Label labelRTFrames;
		private System.Windows.Forms.TextBox textBoxRTFramesB;
		private System.Windows.Forms.TextBox textBoxControllersMax;
		private System.Windows.Forms.Label labelControllers;
		private System.Windows.Forms.TextBox textBoxControllers;
		private System.Windows.Forms.TextBox textBoxDevicesMax;
		private System.Windows.Forms.Label labelDevices;
		private System.Windows.Forms.TextBox textBoxDevices;
		private System.Windows.Forms.Label labelDetectedDevices;
		private System.Windows.Forms.TextBox textBoxDetectedDevices;

		public PNDiagSnifferControl()
		{
			InitializeComponent();

			// These arrays refer to controls that InitializeComponent creates, so they can only be
			// built after it. OnSizeChanged may run before this point, which is why it checks
			// limitControls for null.
			limitControls = new Control[] {this.textBoxControllers, this.textBoxDevices, this.tbSSconfigured, this.textCRconfigured, this.lblConfig};
			connectLimitControls = new Control[] {this.textBoxControllersMax, this.textBoxDevicesMax, this.textBoxSSMax, this.textBoxCRMax, this.lblMax };
			dirAControls = new TextBox[] {this.textBoxTotalLoadA, this.textBoxIRTLoadA, this.textBoxRTLoadA, this.textBoxGoodFramesA, this.textBoxBadFramesA, this.textBoxIRTFramesA, this.textBoxRTFramesA};
			dirBControls = new TextBox[] {this.textBoxTotalLoadB, this.textBoxIRTLoadB, this.textBoxRTLoadB, this.textBoxGoodFramesB, this.textBoxBadFramesB, this.textBoxIRTFramesB, this.textBoxRTFramesB};
		}

		public void FillDiagnosticsRequests(List<qualelia.DiagnoseRequest> toBeSent, int slotAddress)
		{
			// Count is read before Add, so it is the index of the new request; with three requests
			// already queued, snifferStatInd becomes 3. A later call overwrites the stored index.
			snifferStatInd = toBeSent.Count;
			DiagnoseRequest req = new DiagnoseRequest(DiagnoseRequestType.SnifferStatusPN, slotAddress, 0, 0);
			toBeSent.Add(req);
		}

		public void ProcessDiagnosticsResults(object[] diagnoseResults)
		{
			qualelia.IoConfiguration.CPNSnifferStatus stat = null;
			// A null or too-short results array, or an element of another type, leaves stat null
			// and takes the blanking path below.
			if (diagnoseResults != null && diagnoseResults.Length > snifferStatInd)
			{
				stat = diagnoseResults[snifferStatInd] as qualelia.IoConfiguration.CPNSnifferStatus;
			}

			if (stat == null)
			{
				// Every field is emptied and every coloured box is reset to SystemColors.Control,
				// so no red or yellow from an earlier result stays on screen.
				TBHelper.Update(textBoxStatus, "");
				TBHelper.UpdateBackColor(textBoxStatus, SystemColors.Control);

				TBHelper.Update(textBoxVersion, "");
				TBHelper.Update(textBoxProcLoad, "");
				TBHelper.UpdateBackColor(textBoxProcLoad, SystemColors.Control);
				TBHelper.Update(textBoxRemAREntries, "");
				TBHelper.Update(textBoxRemARTime, "");
				TBHelper.UpdateBackColor(textBoxRemARTime, SystemColors.Control);
				TBHelper.Update(textBoxRemDevEntries, "");
				TBHelper.Update(textBoxRemDevTime, "");
				TBHelper.UpdateBackColor(textBoxRemDevTime, SystemColors.Control);

				TBHelper.Update(textBoxDetectedDevices, "");
				TBHelper.Update(textBoxControllers, "");
				TBHelper.Update(textBoxControllersMax, "");
				TBHelper.Update(textBoxDevices, "");
				TBHelper.Update(textBoxDevicesMax, "");
				TBHelper.Update(textBoxSSMax, "");
				TBHelper.Update(tbSSconfigured, "");
				TBHelper.Update(textBoxCRMax, "");
				TBHelper.Update(textCRconfigured, "");
				TBHelper.Update(textBoxMonPortStatus, "");
				TBHelper.UpdateBackColor(textBoxMonPortStatus, SystemColors.Control);
				this.HandleLoadStat(this.dirAControls, null);
				this.HandleLoadStat(this.dirBControls, null);

				return;
			}

			// Status 0 is red, 1 is yellow, and 2 to 4 are lime. Any other value shows the
			// unknown-status text with the raw number inserted, in red.
			switch(stat.Status)
			{
				case 0:	
					TBHelper.Update(textBoxStatus, qualelia.Client.IOManagerResources.SnifferStatus0);
					TBHelper.UpdateBackColor(textBoxStatus, Color.Red);
					break;
				case 1:	
					TBHelper.Update(textBoxStatus, qualelia.Client.IOManagerResources.SnifferStatus1);
					TBHelper.UpdateBackColor(textBoxStatus, Color.Yellow);
					break;
				case 2:
					TBHelper.Update(textBoxStatus, qualelia.Client.IOManagerResources.SnifferStatus2);
					TBHelper.UpdateBackColor(textBoxStatus, Color.Lime);
					break;
				case 3:
					TBHelper.Update(textBoxStatus, qualelia.Client.IOManagerResources.SnifferStatus3);
					TBHelper.UpdateBackColor(textBoxStatus, Color.Lime);
					break;
				case 4:
					TBHelper.Update(textBoxStatus, qualelia.Client.IOManagerResources.SnifferStatus4);
					TBHelper.UpdateBackColor(textBoxStatus, Color.Lime);
					break;
				default:
					TBHelper.Update(textBoxStatus, string.Format(qualelia.Client.IOManagerResources.SnifferStatusUnknown, stat.Status));
					TBHelper.UpdateBackColor(textBoxStatus, Color.Red);
					break;
			}

			// The bits above the low byte hold a decimal number split into two, two and three
			// digits. For example, 102003 gives "v01.02.003". A non-zero low byte adds an RC
			// suffix, so (102003 << 8) | 5 gives "v01.02.003-RC005".
			uint version = stat.SnifferVersion >> 8;
			string strver = string.Format("v{0:d2}.{1:d2}.{2:d3}", version / 100000, (version % 100000) / 1000, version % 1000);
			if ((stat.SnifferVersion & 0xff) != 0)
				strver = string.Format("{0}-RC{1:d3}", strver, stat.SnifferVersion & 0xff);

			TBHelper.Update(textBoxVersion, strver);
			// Both loads are in tenths of a percent; 953 shows as "95.3%". The box turns red from
			// 950 and yellow from 900.
			TBHelper.Update(textBoxProcLoad, string.Format("{0}% ({1}%)", stat.DecoderLoad/10.0, stat.DecoderLoadCnt/10.0));
			TBHelper.UpdateBackColor(textBoxProcLoad, ( stat.DecoderLoad >= 950 ? Color.Red : stat.DecoderLoad >= 900 ? Color.Yellow : SystemColors.Control));

			TBHelper.Update(textBoxRemDevEntries, stat.RemDevCount);
			// Flag values 1 and 2 take precedence over the timestamp. Only when neither is set is
			// the time checked: a negative value is shown as invalid, and any other value is read
			// as DateTime ticks in local time.
			if (stat.RemDevFlags == 1)
			{
				TBHelper.Update(textBoxRemDevTime, qualelia.Client.IOManagerResources.RemovedFlag1);
				TBHelper.UpdateBackColor(textBoxRemDevTime, Color.Red);
			}
			else if (stat.RemDevFlags == 2)
			{
				TBHelper.Update(textBoxRemDevTime, qualelia.Client.IOManagerResources.RemovedFlag2);
				TBHelper.UpdateBackColor(textBoxRemDevTime, Color.Red);
			}
			else if (stat.RemDevTime < 0 )
			{
				TBHelper.Update(textBoxRemDevTime, qualelia.Client.IOManagerResources.RemovedTimeInvalid);
				TBHelper.UpdateBackColor(textBoxRemDevTime, Color.Red);
			}
			else
			{
				DateTime time = new DateTime(stat.RemDevTime, DateTimeKind.Local);
				TBHelper.Update(textBoxRemDevTime, time.ToString());
				TBHelper.UpdateBackColor(textBoxRemDevTime, SystemColors.Control);
			}

			TBHelper.Update(textBoxRemAREntries, stat.RemArCount);
			// Same precedence as the removed-device entries above: flags first, then a
			// negative-time check, then ticks as local time.
			if (stat.RemArFlags == 1)
			{
				TBHelper.Update(textBoxRemARTime, qualelia.Client.IOManagerResources.RemovedFlag1);
				TBHelper.UpdateBackColor(textBoxRemARTime, Color.Red);
			}
			else if (stat.RemArFlags == 2)
			{
				TBHelper.Update(textBoxRemARTime, qualelia.Client.IOManagerResources.RemovedFlag2);
				TBHelper.UpdateBackColor(textBoxRemARTime, Color.Red);
			}
			else if (stat.RemArTime < 0)
			{
				TBHelper.Update(textBoxRemARTime, qualelia.Client.IOManagerResources.RemovedTimeInvalid);
				TBHelper.UpdateBackColor(textBoxRemARTime, Color.Red);
			}
			else
			{
				DateTime time = new DateTime(stat.RemArTime, DateTimeKind.Local);
				TBHelper.Update(textBoxRemARTime, time.ToString());
				TBHelper.UpdateBackColor(textBoxRemARTime, SystemColors.Control);
			}
			
			// Only Controllers is tested for null; the else branch reads Devices as well,
			// including the detected count taken from Devices.Used.
			if (stat.Controllers == null)
			{
				TBHelper.Update(textBoxDetectedDevices, "");
				TBHelper.Update(textBoxControllers, "");
				TBHelper.Update(textBoxControllersMax, "");
				TBHelper.Update(textBoxDevices, "");
				TBHelper.Update(textBoxDevicesMax, "");
			}
			else
			{
				TBHelper.Update(textBoxDetectedDevices, stat.Devices.Used);

				TBHelper.Update(textBoxControllers, stat.Controllers.Configured);
				TBHelper.Update(textBoxControllersMax, stat.Controllers.Max);
				TBHelper.Update(textBoxDevices, stat.Devices.Configured);
				TBHelper.Update(textBoxDevicesMax, stat.Devices.Max);
			}
			// When the raw count is positive, it is appended in brackets, e.g. Configured 12 with
			// raw 3 gives "12 (+3)"; otherwise only the plain number is shown. The same rule
			// applies to the three lines that follow.
			TBHelper.Update(tbSSconfigured, stat.SubslotsRaw.Configured > 0 ? 
				string.Format("{0} (+{1})", stat.Subslots.Configured, stat.SubslotsRaw.Configured) : stat.Subslots.Configured.ToString());
			TBHelper.Update(textBoxSSMax, stat.SubslotsRaw.Max > 0 ?
				string.Format("{0} (+{1})", stat.Subslots.Max, stat.SubslotsRaw.Max) : stat.Subslots.Max.ToString());
			
			TBHelper.Update(textCRconfigured, stat.CRsRaw.Configured > 0 ? 
				string.Format("{0} (+{1})", stat.CRs.Configured, stat.CRsRaw.Configured) : stat.CRs.Configured.ToString());
			TBHelper.Update(textBoxCRMax, stat.CRsRaw.Max > 0 ?
				string.Format("{0} (+{1})", stat.CRs.Max, stat.CRsRaw.Max) : stat.CRs.Max.ToString());

			// Bits 0 and 1 both set means all ports are OK (lime). Bit 0 alone is partial (red).
			// If bit 0 is clear the ports count as inactive, so 0x2 also shows as inactive.
			if ((stat.MonitorStatus & 0x3) == 0x3)
			{
				TBHelper.Update(textBoxMonPortStatus, qualelia.Client.IOManagerResources.MonitorPortsOk);
				TBHelper.UpdateBackColor(textBoxMonPortStatus, Color.Lime);
			}
			else if ( (stat.MonitorStatus & 0x1) == 0x1)
			{
				TBHelper.Update(textBoxMonPortStatus, qualelia.Client.IOManagerResources.MonitorPortPartial);
				TBHelper.UpdateBackColor(textBoxMonPortStatus, Color.Red);
			}
			else
			{
				TBHelper.Update(textBoxMonPortStatus, qualelia.Client.IOManagerResources.MonitorPortInactive);
				TBHelper.UpdateBackColor(textBoxMonPortStatus, SystemColors.Control);
			}

			// A and B go to their own columns; a null statistics object for one direction blanks
			// only that column.
			this.HandleLoadStat(this.dirAControls, stat.LoadA);
			this.HandleLoadStat(this.dirBControls, stat.LoadB);
		}

		/// <summary>
		/// With a null stat every box in the array is cleared. Otherwise the boxes are written by
		/// fixed index 0 to 6, so the array must hold at least seven boxes in the constructor's
		/// order. Load values get a "%" suffix, while frame counts go straight to TBHelper.Update.
		/// </summary>
		private void HandleLoadStat(TextBox[] controls, CPNSnifferLoadStats stat)
		{
			if (stat == null)
			{
				foreach (var textBox in controls)
				{
					TBHelper.Update(textBox, "");
				}
				return;
			}			
			TBHelper.Update(controls[0], stat.TotalLoad.ToString()+"%");
			TBHelper.Update(controls[1], stat.IRTLoad.ToString()+"%");
			TBHelper.Update(controls[2], stat.RTLoad.ToString() + "%");
			TBHelper.Update(controls[3], stat.GoodFrames);
			TBHelper.Update(controls[4], stat.BadFrames);
			TBHelper.Update(controls[5], stat.IRTFrames);
			TBHelper.Update(controls[6], stat.RTFrames);
		}

		/// <summary>
		/// Nothing is read from the configuration; this control keeps no settings of its own.
		/// </summary>
		public void Read(ConfigReader r)
		{
		}

		/// <summary> 
		/// Override of Control
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// column layout
			int width = Math.Max(1, (textBoxProcLoad.Width-6) / 2);
			textBoxRemDevEntries.Width = textBoxRemDevTime.Width = width;
			textBoxRemAREntries.Width = textBoxRemARTime.Width = width;
			textBoxRemAREntries.Left = textBoxRemARTime.Left = textBoxProcLoad.Right - width;
			labelRemAr.Left = textBoxRemAREntries.Left;

			if (this.limitControls == null)
				return;

			// Both arrays are indexed with the same i. Only the right-hand control is moved; the
			// left one keeps its designer position and only gets the new width.
			for (int i = 0; i < this.limitControls.Length; ++i)
			{
				this.limitControls[i].Width = width;
				this.connectLimitControls[i].Width = width;
				this.connectLimitControls[i].Left = this.textBoxProcLoad.Right - width;
			}
			for (int i = 0; i < this.dirAControls.Length; ++i)
			{
				this.dirAControls[i].Width = width;
				this.dirBControls[i].Width = width;
				this.dirBControls[i].Left = this.textBoxProcLoad.Right - width;
			}

			// The direction-B heading follows its column's new left edge.
			labelDirB.Left = this.dirBControls[0].Left;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are released when disposing is true; the base class handles
			// the rest in both cases.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
			ComponentResourceManager resources = new ComponentResourceManager(typeof(PNDiagSnifferControl));
			this.textBoxVersion = new System.Windows.Forms.TextBox();
			this.labelVersion = new System.Windows.Forms.Label();
			this.labelLoad = new System.Windows.Forms.Label();
			this.textBoxProcLoad = new System.Windows.Forms.TextBox();
			this.labelRemDev = new System.Windows.Forms.Label();
			this.textBoxRemAREntries = new System.Windows.Forms.TextBox();
			this.labelRemEntries = new System.Windows.Forms.Label();
			this.textBoxRemDevEntries = new System.Windows.Forms.TextBox();
			this.labelRemAr = new System.Windows.Forms.Label();
			this.textBoxRemDevTime = new System.Windows.Forms.TextBox();
			this.labelRemTime = new System.Windows.Forms.Label();
			this.textBoxRemARTime = new System.Windows.Forms.TextBox();
			this.labelStatus = new System.Windows.Forms.Label();
			this.textBoxStatus = new System.Windows.Forms.TextBox();
			this.labelCRs = new System.Windows.Forms.Label();
			this.textCRconfigured = new System.Windows.Forms.TextBox();
			this.lblConfig = new System.Windows.Forms.Label();
			this.labelSubSlots = new System.Windows.Forms.Label();
			this.tbSSconfigured = new System.Windows.Forms.TextBox();
			this.textBoxCRMax = new System.Windows.Forms.TextBox();
			this.lblMax = new System.Windows.Forms.Label();
			this.textBoxSSMax = new System.Windows.Forms.TextBox();
			this.labelPortStatus = new System.Windows.Forms.Label();
			this.textBoxMonPortStatus = new System.Windows.Forms.TextBox();
			this.labelDirA = new System.Windows.Forms.Label();
			this.labelDirB = new System.Windows.Forms.Label();
			this.textBoxTotalLoadA = new System.Windows.Forms.TextBox();
			this.labelTotalLoad = new System.Windows.Forms.Label();
			this.textBoxTotalLoadB = new System.Windows.Forms.TextBox();
			this.textBoxIRTLoadA = new System.Windows.Forms.TextBox();
			this.labelIRTLoad = new System.Windows.Forms.Label();
			this.textBoxIRTLoadB = new System.Windows.Forms.TextBox();
			this.textBoxRTLoadA = new System.Windows.Forms.TextBox();
			this.labelRTLoad = new System.Windows.Forms.Label();
			this.textBoxRTLoadB = new System.Windows.Forms.TextBox();
			this.textBoxGoodFramesA = new System.Windows.Forms.TextBox();
			this.labelGoodFrames = new System.Windows.Forms.Label();
			this.textBoxGoodFramesB = new System.Windows.Forms.TextBox();
			this.textBoxBadFramesA = new System.Windows.Forms.TextBox();
			this.labelBadFrames = new System.Windows.Forms.Label();
			this.textBoxBadFramesB = new System.Windows.Forms.TextBox();
			this.textBoxIRTFramesA = new System.Windows.Forms.TextBox();
			this.labelIRTFrames = new System.Windows.Forms.Label();
			this.textBoxIRTFramesB = new System.Windows.Forms.TextBox();
			this.textBoxRTFramesA = new System.Windows.Forms.TextBox();
			this.labelRTFrames = new System.Windows.Forms.Label();
			this.textBoxRTFramesB = new System.Windows.Forms.TextBox();
			this.textBoxControllersMax = new System.Windows.Forms.TextBox();
			this.labelControllers = new System.Windows.Forms.Label();
			this.textBoxControllers = new System.Windows.Forms.TextBox();
			this.textBoxDevicesMax = new System.Windows.Forms.TextBox();
			this.labelDevices = new System.Windows.Forms.Label();
			this.textBoxDevices = new System.Windows.Forms.TextBox();
			this.labelDetectedDevices = new System.Windows.Forms.Label();
			this.textBoxDetectedDevices = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// tbVer
			// 
			resources.ApplyResources(this.textBoxVersion, "tbVer");
			this.textBoxVersion.Name = "tbVer";
			this.textBoxVersion.ReadOnly = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.labelVersion, "label1");
			this.labelVersion.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.labelLoad, "label2");
			this.labelLoad.Name = "label2";
			// 
			// tbProcLoad
			// 
			resources.ApplyResources(this.textBoxProcLoad, "tbProcLoad");
			this.textBoxProcLoad.Name = "tbProcLoad";
			this.textBoxProcLoad.ReadOnly = true;
			// 
			// label3
			// 
			resources.ApplyResources(this.labelRemDev, "label3");
			this.labelRemDev.Name = "label3";
			// 
			// tbRemAREntries
			// 
			resources.ApplyResources(this.textBoxRemAREntries, "tbRemAREntries");
			this.textBoxRemAREntries.Name = "tbRemAREntries";
			this.textBoxRemAREntries.ReadOnly = true;
			// 
			// label4
			// 
			resources.ApplyResources(this.labelRemEntries, "label4");
			this.labelRemEntries.Name = "label4";
			// 
			// tbRemDevEntries
			// 
			resources.ApplyResources(this.textBoxRemDevEntries, "tbRemDevEntries");
			this.textBoxRemDevEntries.Name = "tbRemDevEntries";
			this.textBoxRemDevEntries.ReadOnly = true;
			// 
			// lbRemAr
			// 
			resources.ApplyResources(this.labelRemAr, "lbRemAr");
			this.labelRemAr.Name = "lbRemAr";
			// 
			// tbRemDevTime
			// 
			resources.ApplyResources(this.textBoxRemDevTime, "tbRemDevTime");
			this.textBoxRemDevTime.Name = "tbRemDevTime";
			this.textBoxRemDevTime.ReadOnly = true;
			// 
			// label7
			// 
			resources.ApplyResources(this.labelRemTime, "label7");
			this.labelRemTime.Name = "label7";
			// 
			// tbRemARTime
			// 
			resources.ApplyResources(this.textBoxRemARTime, "tbRemARTime");
			this.textBoxRemARTime.Name = "tbRemARTime";
			this.textBoxRemARTime.ReadOnly = true;
			// 
			// label5
			// 
			resources.ApplyResources(this.labelStatus, "label5");
			this.labelStatus.Name = "label5";
			// 
			// tbStatus
			// 
			resources.ApplyResources(this.textBoxStatus, "tbStatus");
			this.textBoxStatus.Name = "tbStatus";
			this.textBoxStatus.ReadOnly = true;
			// 
			// label6
			// 
			resources.ApplyResources(this.labelCRs, "label6");
			this.labelCRs.Name = "label6";
			// 
			// tbCRConf
			// 
			resources.ApplyResources(this.textCRconfigured, "tbCRConf");
			this.textCRconfigured.Name = "tbCRConf";
			this.textCRconfigured.ReadOnly = true;
			// 
			// lbConf
			// 
			resources.ApplyResources(this.lblConfig, "lbConf");
			this.lblConfig.Name = "lbConf";
			// 
			// label9
			// 
			resources.ApplyResources(this.labelSubSlots, "label9");
			this.labelSubSlots.Name = "label9";
			// 
			// tbSubSlotsConf
			// 
			resources.ApplyResources(this.tbSSconfigured, "tbSubSlotsConf");
			this.tbSSconfigured.Name = "tbSubSlotsConf";
			this.tbSSconfigured.ReadOnly = true;
			// 
			// tbCRMax
			// 
			resources.ApplyResources(this.textBoxCRMax, "tbCRMax");
			this.textBoxCRMax.Name = "tbCRMax";
			this.textBoxCRMax.ReadOnly = true;
			// 
			// lbMax
			// 
			resources.ApplyResources(this.lblMax, "lbMax");
			this.lblMax.Name = "lbMax";
			// 
			// tbSubSlotsMax
			// 
			resources.ApplyResources(this.textBoxSSMax, "tbSubSlotsMax");
			this.textBoxSSMax.Name = "tbSubSlotsMax";
			this.textBoxSSMax.ReadOnly = true;
			// 
			// label8
			// 
			resources.ApplyResources(this.labelPortStatus, "label8");
			this.labelPortStatus.Name = "label8";
			// 
			// tbMonPortStatus
			// 
			resources.ApplyResources(this.textBoxMonPortStatus, "tbMonPortStatus");
			this.textBoxMonPortStatus.Name = "tbMonPortStatus";
			this.textBoxMonPortStatus.ReadOnly = true;
			// 
			// lbDirA
			// 
			resources.ApplyResources(this.labelDirA, "lbDirA");
			this.labelDirA.Name = "lbDirA";
			// 
			// lbDirB
			// 
			resources.ApplyResources(this.labelDirB, "lbDirB");
			this.labelDirB.Name = "lbDirB";
			// 
			// tbTotalLoadA
			// 
			resources.ApplyResources(this.textBoxTotalLoadA, "tbTotalLoadA");
			this.textBoxTotalLoadA.Name = "tbTotalLoadA";
			this.textBoxTotalLoadA.ReadOnly = true;
			// 
			// label10
			// 
			resources.ApplyResources(this.labelTotalLoad, "label10");
			this.labelTotalLoad.Name = "label10";
			// 
			// tbTotalLoadB
			// 
			resources.ApplyResources(this.textBoxTotalLoadB, "tbTotalLoadB");
			this.textBoxTotalLoadB.Name = "tbTotalLoadB";
			this.textBoxTotalLoadB.ReadOnly = true;
			// 
			// tbIRTLoadA
			// 
			resources.ApplyResources(this.textBoxIRTLoadA, "tbIRTLoadA");
			this.textBoxIRTLoadA.Name = "tbIRTLoadA";
			this.textBoxIRTLoadA.ReadOnly = true;
			// 
			// label11
			// 
			resources.ApplyResources(this.labelIRTLoad, "label11");
			this.labelIRTLoad.Name = "label11";
			// 
			// tbIRTLoadB
			// 
			resources.ApplyResources(this.textBoxIRTLoadB, "tbIRTLoadB");
			this.textBoxIRTLoadB.Name = "tbIRTLoadB";
			this.textBoxIRTLoadB.ReadOnly = true;
			// 
			// tbRTLoadA
			// 
			resources.ApplyResources(this.textBoxRTLoadA, "tbRTLoadA");
			this.textBoxRTLoadA.Name = "tbRTLoadA";
			this.textBoxRTLoadA.ReadOnly = true;
			// 
			// label12
			// 
			resources.ApplyResources(this.labelRTLoad, "label12");
			this.labelRTLoad.Name = "label12";
			// 
			// tbRTLoadB
			// 
			resources.ApplyResources(this.textBoxRTLoadB, "tbRTLoadB");
			this.textBoxRTLoadB.Name = "tbRTLoadB";
			this.textBoxRTLoadB.ReadOnly = true;
			// 
			// tbGoodFramesA
			// 
			resources.ApplyResources(this.textBoxGoodFramesA, "tbGoodFramesA");
			this.textBoxGoodFramesA.Name = "tbGoodFramesA";
			this.textBoxGoodFramesA.ReadOnly = true;
			// 
			// label13
			// 
			resources.ApplyResources(this.labelGoodFrames, "label13");
			this.labelGoodFrames.Name = "label13";
			// 
			// tbGoodFramesB
			// 
			resources.ApplyResources(this.textBoxGoodFramesB, "tbGoodFramesB");
			this.textBoxGoodFramesB.Name = "tbGoodFramesB";
			this.textBoxGoodFramesB.ReadOnly = true;
			// 
			// tbBadFramesA
			// 
			resources.ApplyResources(this.textBoxBadFramesA, "tbBadFramesA");
			this.textBoxBadFramesA.Name = "tbBadFramesA";
			this.textBoxBadFramesA.ReadOnly = true;
			// 
			// label14
			// 
			resources.ApplyResources(this.labelBadFrames, "label14");
			this.labelBadFrames.Name = "label14";
			// 
			// tbBadFramesB
			// 
			resources.ApplyResources(this.textBoxBadFramesB, "tbBadFramesB");
			this.textBoxBadFramesB.Name = "tbBadFramesB";
			this.textBoxBadFramesB.ReadOnly = true;
			// 
			// tbIRTFramesA
			// 
			resources.ApplyResources(this.textBoxIRTFramesA, "tbIRTFramesA");
			this.textBoxIRTFramesA.Name = "tbIRTFramesA";
			this.textBoxIRTFramesA.ReadOnly = true;
			// 
			// label15
			// 
			resources.ApplyResources(this.labelIRTFrames, "label15");
			this.labelIRTFrames.Name = "label15";
			// 
			// tbIRTFramesB
			// 
			resources.ApplyResources(this.textBoxIRTFramesB, "tbIRTFramesB");
			this.textBoxIRTFramesB.Name = "tbIRTFramesB";
			this.textBoxIRTFramesB.ReadOnly = true;
			// 
			// tbRTFramesA
			// 
			resources.ApplyResources(this.textBoxRTFramesA, "tbRTFramesA");
			this.textBoxRTFramesA.Name = "tbRTFramesA";
			this.textBoxRTFramesA.ReadOnly = true;
			// 
			// label16
			// 
			resources.ApplyResources(this.labelRTFrames, "label16");
			this.labelRTFrames.Name = "label16";
			// 
			// tbRTFramesB
			// 
			resources.ApplyResources(this.textBoxRTFramesB, "tbRTFramesB");
			this.textBoxRTFramesB.Name = "tbRTFramesB";
			this.textBoxRTFramesB.ReadOnly = true;
			// 
			// tbControllersMax
			// 
			resources.ApplyResources(this.textBoxControllersMax, "tbControllersMax");
			this.textBoxControllersMax.Name = "tbControllersMax";
			this.textBoxControllersMax.ReadOnly = true;
			// 
			// label17
			// 
			resources.ApplyResources(this.labelControllers, "label17");
			this.labelControllers.Name = "label17";
			// 
			// tbControllersConf
			// 
			resources.ApplyResources(this.textBoxControllers, "tbControllersConf");
			this.textBoxControllers.Name = "tbControllersConf";
			this.textBoxControllers.ReadOnly = true;
			// 
			// tbDevicesMax
			// 
			resources.ApplyResources(this.textBoxDevicesMax, "tbDevicesMax");
			this.textBoxDevicesMax.Name = "tbDevicesMax";
			this.textBoxDevicesMax.ReadOnly = true;
			// 
			// label18
			// 
			resources.ApplyResources(this.labelDevices, "label18");
			this.labelDevices.Name = "label18";
			// 
			// tbDevicesConf
			// 
			resources.ApplyResources(this.textBoxDevices, "tbDevicesConf");
			this.textBoxDevices.Name = "tbDevicesConf";
			this.textBoxDevices.ReadOnly = true;
			// 
			// label19
			// 
			resources.ApplyResources(this.labelDetectedDevices, "label19");
			this.labelDetectedDevices.Name = "label19";
			// 
			// tbDetectedDevices
			// 
			resources.ApplyResources(this.textBoxDetectedDevices, "tbDetectedDevices");
			this.textBoxDetectedDevices.Name = "tbDetectedDevices";
			this.textBoxDetectedDevices.ReadOnly = true;
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.labelDetectedDevices);
			this.Controls.Add(this.textBoxDetectedDevices);
			this.Controls.Add(this.textBoxDevicesMax);
			this.Controls.Add(this.labelDevices);
			this.Controls.Add(this.textBoxDevices);
			this.Controls.Add(this.textBoxControllersMax);
			this.Controls.Add(this.labelControllers);
			this.Controls.Add(this.textBoxControllers);
			this.Controls.Add(this.textBoxRTFramesA);
			this.Controls.Add(this.labelRTFrames);
			this.Controls.Add(this.textBoxRTFramesB);
			this.Controls.Add(this.textBoxIRTFramesA);
			this.Controls.Add(this.labelIRTFrames);
			this.Controls.Add(this.textBoxIRTFramesB);
			this.Controls.Add(this.textBoxBadFramesA);
			this.Controls.Add(this.labelBadFrames);
			this.Controls.Add(this.textBoxBadFramesB);
			this.Controls.Add(this.textBoxGoodFramesA);
			this.Controls.Add(this.labelGoodFrames);
			this.Controls.Add(this.textBoxGoodFramesB);
			this.Controls.Add(this.textBoxRTLoadA);
			this.Controls.Add(this.labelRTLoad);
			this.Controls.Add(this.textBoxRTLoadB);
			this.Controls.Add(this.textBoxIRTLoadA);
			this.Controls.Add(this.labelIRTLoad);
			this.Controls.Add(this.textBoxIRTLoadB);
			this.Controls.Add(this.textBoxTotalLoadA);
			this.Controls.Add(this.labelTotalLoad);
			this.Controls.Add(this.textBoxTotalLoadB);
			this.Controls.Add(this.labelDirB);
			this.Controls.Add(this.labelDirA);
			this.Controls.Add(this.labelPortStatus);
			this.Controls.Add(this.textBoxMonPortStatus);
			this.Controls.Add(this.textBoxCRMax);
			this.Controls.Add(this.lblMax);
			this.Controls.Add(this.textBoxSSMax);
			this.Controls.Add(this.labelCRs);
			this.Controls.Add(this.textCRconfigured);
			this.Controls.Add(this.lblConfig);
			this.Controls.Add(this.labelSubSlots);
			this.Controls.Add(this.tbSSconfigured);
			this.Controls.Add(this.labelStatus);
			this.Controls.Add(this.textBoxStatus);
			this.Controls.Add(this.textBoxRemDevTime);
			this.Controls.Add(this.labelRemTime);
			this.Controls.Add(this.textBoxRemARTime);
			this.Controls.Add(this.labelRemAr);
			this.Controls.Add(this.textBoxRemDevEntries);
			this.Controls.Add(this.labelRemEntries);
			this.Controls.Add(this.labelRemDev);
			this.Controls.Add(this.textBoxRemAREntries);
			this.Controls.Add(this.labelLoad);
			this.Controls.Add(this.textBoxProcLoad);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.textBoxVersion);
			this.Name = "PNDiagSnifferControl";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

	}
}
