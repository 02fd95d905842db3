/*
 * A tab that shows a tree of the configured I/O signals with analog/digital counts, plus
 * acquisition status, driver status and interrupt statistics. When the server is connected,
 * AddDiagnoseProvider subscribes to server events and registers an interrupt-statistics diagnose
 * request. The DiagnoseInfo callback (SaveDiag) stores only the newest reply under m_locker. A 200
 * ms UI timer picks that reply up and renders it through StatsReceived. GrayOutDiagFields stops
 * polling and shows "?" with red status labels. RemoveDiagnoseProvider detaches the handlers and
 * deletes the provider, and must be paired with AddDiagnoseProvider so handlers are not attached
 * twice.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Threading;
using DevExpress.XtraEditors;
using qualelia.Utility;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Processing;
using qualelia.Driver;
using cytaRio.Shared.Gui.Forms;
using cytaRio.Shared.Gui.Controls.Tree;

namespace qualelia
{
	public partial class IoManagerTab : UserControl, ITabInterface
	{
		private Label lblSignals;
		private System.Windows.Forms.Timer statsTimer;
		private Panel pnlTree;
		private System.ComponentModel.IContainer components;
		private GroupBox groupAcquisition;
		private Label tbAcqCpu;
		private Label tbTimerRes;
		private Label tbTimerCorr;
		private Label tbTimerCounter;
		private Label tbNonQualeliaInt;
		private Label tbQualeliaInt;
		private TextBox tbDriverError;
		private Label label16;
		private Label label8;
		private GroupBox groupBox1;
		private Label tbIntAct;
		private Label tbIntMin;
		private Label tbIntMax;
		private Label label11;
		private Label label10;
		private Label label9;
		private PictureBox picInt;
		private Label label7;
		private ProgressBarControl pbIntBufFill;
		private Label label6;
		private Label label5;
		private Label label4;
		private Label label3;
		private Label label2;
		private Label lblDriverStatus;
		private Label label1;
		private Label lblAcqStatus;
		private GroupBox groupBox2;
		private Label tbIntCycleMax;
		private Label tbIntCycleMin;
		private Label tbIntCycleAct;
		private Label label12;
		private Label label13;
		private Label label14;
		private PictureBox picCycle;
		private CSignalTreeEx m_signalTree;

		public IoManagerTab()
		{
			InitializeComponent();

			// set pictures
			picInt.Image = (System.Drawing.Image)Localization.GetImage("interrupttime.bmp");
			// InitializeComponent must run first, because it creates picInt, picCycle and pnlTree.
			picCycle.Image = (System.Drawing.Image)Localization.GetImage("interruptgap.bmp");

			// setup tree
			m_signalTree = new CSignalTreeEx();
			m_signalTree.CheckBoxes = false;
			// The tree is read-only (no checkboxes) and lists libraries, modules, inputs, outputs,
			// analog and digital signals.
			m_signalTree.Filter = SignalTreeFilter.Libraries | SignalTreeFilter.Modules | SignalTreeFilter.Inputs | SignalTreeFilter.Outputs | SignalTreeFilter.Analog | SignalTreeFilter.Digital;
			m_signalTree.Dock = DockStyle.Fill;
			pnlTree.Controls.Add(m_signalTree);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) 
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IoManagerTab));
			this.lblSignals = new Label();
			this.statsTimer = new System.Windows.Forms.Timer(this.components);
			this.pnlTree = new Panel();
			this.groupAcquisition = new System.Windows.Forms.GroupBox();
			this.tbAcqCpu = new System.Windows.Forms.Label();
			this.tbTimerRes = new System.Windows.Forms.Label();
			this.tbTimerCorr = new System.Windows.Forms.Label();
			this.tbTimerCounter = new System.Windows.Forms.Label();
			this.tbNonQualeliaInt = new System.Windows.Forms.Label();
			this.tbQualeliaInt = new System.Windows.Forms.Label();
			this.tbDriverError = new System.Windows.Forms.TextBox();
			this.label16 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.tbIntAct = new System.Windows.Forms.Label();
			this.tbIntMin = new System.Windows.Forms.Label();
			this.tbIntMax = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.picInt = new System.Windows.Forms.PictureBox();
			this.label7 = new System.Windows.Forms.Label();
			this.pbIntBufFill = new DevExpress.XtraEditors.ProgressBarControl();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.lblDriverStatus = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.lblAcqStatus = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.tbIntCycleMax = new System.Windows.Forms.Label();
			this.tbIntCycleMin = new System.Windows.Forms.Label();
			this.tbIntCycleAct = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.picCycle = new System.Windows.Forms.PictureBox();
			this.groupAcquisition.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picInt)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbIntBufFill.Properties)).BeginInit();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picCycle)).BeginInit();
			this.SuspendLayout();
			// 
			// lblSignals
			// 
			resources.ApplyResources(this.lblSignals, "lblSignals");
			this.lblSignals.Name = "lblSignals";
			// 
			// statsTimer
			// 
			this.statsTimer.Interval = 200;
			this.statsTimer.Tick += new System.EventHandler(this.statsTimer_Tick);
			// 
			// pnlTree
			// 
			resources.ApplyResources(this.pnlTree, "pnlTree");
			this.pnlTree.BorderStyle = BorderStyle.FixedSingle;
			this.pnlTree.Name = "pnlTree";
			// 
			// groupAcquisition
			// 
			resources.ApplyResources(this.groupAcquisition, "groupAcquisition");
			this.groupAcquisition.Controls.Add(this.tbAcqCpu);
			this.groupAcquisition.Controls.Add(this.tbTimerRes);
			this.groupAcquisition.Controls.Add(this.tbTimerCorr);
			this.groupAcquisition.Controls.Add(this.tbTimerCounter);
			this.groupAcquisition.Controls.Add(this.tbNonQualeliaInt);
			this.groupAcquisition.Controls.Add(this.tbQualeliaInt);
			this.groupAcquisition.Controls.Add(this.tbDriverError);
			this.groupAcquisition.Controls.Add(this.label16);
			this.groupAcquisition.Controls.Add(this.label8);
			this.groupAcquisition.Controls.Add(this.groupBox1);
			this.groupAcquisition.Controls.Add(this.label7);
			this.groupAcquisition.Controls.Add(this.pbIntBufFill);
			this.groupAcquisition.Controls.Add(this.label6);
			this.groupAcquisition.Controls.Add(this.label5);
			this.groupAcquisition.Controls.Add(this.label4);
			this.groupAcquisition.Controls.Add(this.label3);
			this.groupAcquisition.Controls.Add(this.label2);
			this.groupAcquisition.Controls.Add(this.lblDriverStatus);
			this.groupAcquisition.Controls.Add(this.label1);
			this.groupAcquisition.Controls.Add(this.lblAcqStatus);
			this.groupAcquisition.Controls.Add(this.groupBox2);
			this.groupAcquisition.Name = "groupAcquisition";
			this.groupAcquisition.TabStop = false;
			// 
			// tbAcqCpu
			// 
			this.tbAcqCpu.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(this.tbAcqCpu, "tbAcqCpu");
			this.tbAcqCpu.Name = "tbAcqCpu";
			// 
			// tbTimerRes
			// 
			this.tbTimerRes.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(this.tbTimerRes, "tbTimerRes");
			this.tbTimerRes.Name = "tbTimerRes";
			// 
			// tbTimerCorr
			// 
			this.tbTimerCorr.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(this.tbTimerCorr, "tbTimerCorr");
			this.tbTimerCorr.Name = "tbTimerCorr";
			// 
			// tbTimerCounter
			// 
			this.tbTimerCounter.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(this.tbTimerCounter, "tbTimerCounter");
			this.tbTimerCounter.Name = "tbTimerCounter";
			// 
			// tbNonQualeliaInt
			// 
			this.tbNonQualeliaInt.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(this.tbNonQualeliaInt, "tbNonQualeliaInt");
			this.tbNonQualeliaInt.Name = "tbNonQualeliaInt";
			// 
			// tbQualeliaInt
			// 
			this.tbQualeliaInt.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(this.tbQualeliaInt, "tbQualeliaInt");
			this.tbQualeliaInt.Name = "tbQualeliaInt";
			// 
			// tbDriverError
			// 
			this.tbDriverError.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(this.tbDriverError, "tbDriverError");
			this.tbDriverError.Name = "tbDriverError";
			this.tbDriverError.ReadOnly = true;
			// 
			// label16
			// 
			resources.ApplyResources(this.label16, "label16");
			this.label16.Name = "label16";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.tbIntAct);
			this.groupBox1.Controls.Add(this.tbIntMin);
			this.groupBox1.Controls.Add(this.tbIntMax);
			this.groupBox1.Controls.Add(this.label11);
			this.groupBox1.Controls.Add(this.label10);
			this.groupBox1.Controls.Add(this.label9);
			this.groupBox1.Controls.Add(this.picInt);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// tbIntAct
			// 
			this.tbIntAct.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(this.tbIntAct, "tbIntAct");
			this.tbIntAct.Name = "tbIntAct";
			// 
			// tbIntMin
			// 
			this.tbIntMin.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(this.tbIntMin, "tbIntMin");
			this.tbIntMin.Name = "tbIntMin";
			// 
			// tbIntMax
			// 
			this.tbIntMax.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(this.tbIntMax, "tbIntMax");
			this.tbIntMax.Name = "tbIntMax";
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
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// picInt
			// 
			resources.ApplyResources(this.picInt, "picInt");
			this.picInt.Name = "picInt";
			this.picInt.TabStop = false;
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// pbIntBufFill
			// 
			resources.ApplyResources(this.pbIntBufFill, "pbIntBufFill");
			this.pbIntBufFill.Name = "pbIntBufFill";
			this.pbIntBufFill.Properties.EndColor = System.Drawing.Color.Red;
			this.pbIntBufFill.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
			this.pbIntBufFill.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
			this.pbIntBufFill.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Broken;
			this.pbIntBufFill.Properties.ShowTitle = true;
			this.pbIntBufFill.Properties.StartColor = System.Drawing.Color.LimeGreen;
			this.pbIntBufFill.Properties.Step = 1;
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
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// lblDriverStatus
			// 
			this.lblDriverStatus.BackColor = System.Drawing.Color.LimeGreen;
			this.lblDriverStatus.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(this.lblDriverStatus, "lblDriverStatus");
			this.lblDriverStatus.Name = "lblDriverStatus";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// lblAcqStatus
			// 
			this.lblAcqStatus.BackColor = System.Drawing.Color.LimeGreen;
			this.lblAcqStatus.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(this.lblAcqStatus, "lblAcqStatus");
			this.lblAcqStatus.Name = "lblAcqStatus";
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.tbIntCycleMax);
			this.groupBox2.Controls.Add(this.tbIntCycleMin);
			this.groupBox2.Controls.Add(this.tbIntCycleAct);
			this.groupBox2.Controls.Add(this.label12);
			this.groupBox2.Controls.Add(this.label13);
			this.groupBox2.Controls.Add(this.label14);
			this.groupBox2.Controls.Add(this.picCycle);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// tbIntCycleMax
			// 
			this.tbIntCycleMax.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(this.tbIntCycleMax, "tbIntCycleMax");
			this.tbIntCycleMax.Name = "tbIntCycleMax";
			// 
			// tbIntCycleMin
			// 
			this.tbIntCycleMin.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(this.tbIntCycleMin, "tbIntCycleMin");
			this.tbIntCycleMin.Name = "tbIntCycleMin";
			// 
			// tbIntCycleAct
			// 
			this.tbIntCycleAct.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(this.tbIntCycleAct, "tbIntCycleAct");
			this.tbIntCycleAct.Name = "tbIntCycleAct";
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			// 
			// picCycle
			// 
			resources.ApplyResources(this.picCycle, "picCycle");
			this.picCycle.Name = "picCycle";
			this.picCycle.TabStop = false;
			// 
			// IoManagerTab
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupAcquisition);
			this.Controls.Add(this.pnlTree);
			this.Controls.Add(this.lblSignals);
			this.Name = "IoManagerTab";
			this.groupAcquisition.ResumeLayout(false);
			this.groupAcquisition.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picInt)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbIntBufFill.Properties)).EndInit();
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picCycle)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Actualize

		public void ActualizeStartStop()
		{
			// Polling and event handling only start here when connected; otherwise the fields show
			// placeholders.
			if (Program.Server.Connected)
			{
				AddDiagnoseProvider();
			}
			else
			{
				GrayOutDiagFields();
			}
		}

		public void ActualizeVisibility()
		{
			// Any change of visibility tears the diagnose provider down; only ActualizeStartStop
			// sets it up again.
			RemoveDiagnoseProvider();
		}

		public void Show(bool showTab)
		{
			if (showTab)
			{
				ActualizeSignalTree();
				// Showing the tab does not start polling; it only refreshes the tree and resets
				// the fields to "?".
				GrayOutDiagFields();
			}
		}

		public void Close(bool closeTab)
		{
			if (closeTab)
			{
				RemoveDiagnoseProvider();
			}
		}

		void EventHandlerIoConfigLoaded(string hostName, string serverName)
		{
			ActualizeLastStatus();
		}

		void EventHandlerGracefulShutdown(string hostName, string serverName)
		{
			ActualizeLastStatus();
			// Passing null makes StatsReceived blank every statistic to "?".
			StatsReceived(null);
		}

		void EventHandlerIoConfigChanged(string hostName, string serverName, CIoConfig config)
		{
			ActualizeSignalTree();
		}

		void ActualizeSignalTree()
		{
			if (m_signalTree == null)
				return;

			CIoConfig config = Program.Server.Connection.IoConfiguration;

			m_signalTree.Config = config;
			if (config != null)
			{
				int analog = 0;
				int digital = 0;
				// For example, modules with 4 analog/8 digital and 2 analog/0 digital signals
				// produce "6A + 8D".
				for (int j = 0; j < config.Modules.Length; j++)
				{
					analog += config.Modules[j].Analog.Length;
					digital += config.Modules[j].Digital.Length;
				}
				lblSignals.Text = string.Format("{0}A + {1}D", analog, digital);
			}
			else
			{
				lblSignals.Text = "?A + ?D";
			}
		}

		private void RemoveDiagnoseProvider()
		{
			// The timer stops first, so no tick renders data after the provider is deleted.
			statsTimer.Enabled = false;

			ServerConnection cs = Program.Server;
			cs.SignalEvent -= EventHandlerIoConfigLoaded;
			cs.CloseEvent -= EventHandlerGracefulShutdown;
			cs.IoConfigChanged -= EventHandlerIoConfigChanged;
			cs.DiagnoseInfo -= SaveDiag;
			cs.Connection.DeleteDiagnoseProvider();
		}

		void AddDiagnoseProvider()
		{
			ServerConnection cs = Program.Server;
			cs.SignalEvent += EventHandlerIoConfigLoaded;
			cs.CloseEvent += EventHandlerGracefulShutdown;
			cs.IoConfigChanged += EventHandlerIoConfigChanged;
			cs.DiagnoseInfo += SaveDiag;

			ActualizeSignalTree();
			ActualizeLastStatus();

			try
			{
				IDiagnoseProvider ds = cs.Connection.CreateDiagnoseProvider();
				if (ds != null)	// clear old requests from the list
				{
					// Clearing first keeps earlier requests from accumulating on a reused
					// provider.
					ds.ClearRequests();
					// add new requests
					DiagnoseRequest[] dr = new DiagnoseRequest[] 
						{ new DiagnoseRequest() };
					dr[0].RequestType = DiagnoseRequestType.InterruptStatistics; 
					// The returned id is kept so statsTimer_Tick ignores replies belonging to
					// other requests.
					m_requestID = ds.SetRequests(dr, 200);
				}
			}
			catch (Exception e)
			{
				// Even when setup fails, the message is shown and the timer is still enabled
				// below.
				MessageBox.Show(e.Message);
			}

			statsTimer.Enabled = true;
		}

		void GrayOutDiagFields()
		{
			statsTimer.Enabled = false;

			ActualizeSignalTree();
			lblAcqStatus.Text = "?";
			lblAcqStatus.BackColor = System.Drawing.Color.Red;
			lblDriverStatus.Text = "?";
			lblDriverStatus.BackColor = System.Drawing.Color.Red;
			tbDriverError.Text = "";
			tbDriverError.Visible = false;
			StatsReceived(null);
		}

		private void ActualizeLastStatus()
		{
			if (Program.Server.Connected)
			{
				lblAcqStatus.Text = Localization.GetString("strRunning");
				lblAcqStatus.BackColor = System.Drawing.Color.LimeGreen;
			}
			else
			{
				lblAcqStatus.Text = Localization.GetString("strStopped");
				lblAcqStatus.BackColor = System.Drawing.Color.Red;
			}

			// driver
			try
			{
				IDiagnoseProvider diag = Program.Server.Connection.CreateDiagnoseProvider();
				if (diag != null)
				{
					String driverError = diag.GetLastDriverError();
					// A null error counts as "not loaded" with an unknown reason; only an empty
					// string means the driver loaded.
					if (driverError == null || driverError !=  string.Empty)
					{
						lblDriverStatus.Text = Localization.GetString("strNotLoaded");
						lblDriverStatus.BackColor = System.Drawing.Color.Red;
						tbDriverError.Text = driverError == null ?
							Localization.GetString("strUnknown") : driverError;
						tbDriverError.Visible = true;
					}
					else
					{
						lblDriverStatus.Text = Localization.GetString("strLoaded");
						lblDriverStatus.BackColor = System.Drawing.Color.LimeGreen;
						tbDriverError.Text = string.Empty;
						tbDriverError.Visible = false;
					}
				}
				else
				{
					// Without a provider the driver state is unknown.
					lblDriverStatus.Text = "?";
					lblDriverStatus.BackColor = System.Drawing.Color.Red;
					tbDriverError.Text = string.Empty;
					tbDriverError.Visible = false;
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
			}
		}

		private void StatsReceived(DiagInterruptInfo interruptData)
		{
			// A null argument and a null Info are treated alike.
			InterruptInfo stats = interruptData == null ? null : interruptData.Info;

			if (stats == null)	// no stats: set a "?"
			{
				UpdateTB(tbQualeliaInt, "?");
				UpdateTB(tbNonQualeliaInt, "?");

				// interrupt times
				UpdateTB(tbIntAct, "?");
				UpdateTB(tbIntMax, "?");
				UpdateTB(tbIntMin, "?");

				// interrupt gaps
				UpdateTB(tbIntCycleAct, "?");
				UpdateTB(tbIntCycleMax, "?");
				UpdateTB(tbIntCycleMin, "?");

				// timer
				UpdateTB(tbTimerCorr, "?");
				UpdateTB(tbTimerCounter, "?");
				UpdateTB(tbTimerRes, "?");

				// acquisition cpu
				UpdateTB(tbAcqCpu, "?");

				pbIntBufFill.Position = 0;
				return;
			}

			// With stats present but the server not running, only counters and timer resolution
			// are shown; timing values stay "?".
			if (!Program.Server.IsRunning())
			{
				UpdateTB(tbQualeliaInt, stats.PCIQualeliaInterruptCount.ToString());
				UpdateTB(tbNonQualeliaInt, stats.PCINonQualeliaInterruptCount.ToString());

				// interrupt times
				UpdateTB(tbIntAct, "?");
				UpdateTB(tbIntMax, "?");
				UpdateTB(tbIntMin, "?");

				// interrupt gaps
				UpdateTB(tbIntCycleAct, "?");
				UpdateTB(tbIntCycleMin, "?");
				UpdateTB(tbIntCycleMax, "?");

				// timer
				UpdateTB(tbTimerCorr, "?");
				UpdateTB(tbTimerCounter, stats.AcqTimerCount.ToString());
				// The resolution is divided by 10 before display.
				UpdateTB(tbTimerRes, (stats.AcqTimerSystemTimerResolution / 10).ToString());

				// acquisition cpu
				UpdateTB(tbAcqCpu, "?");

				pbIntBufFill.Position = 0;
				return;
			}

			UpdateTB(tbQualeliaInt, stats.PCIQualeliaInterruptCount.ToString());
			UpdateTB(tbNonQualeliaInt, stats.PCINonQualeliaInterruptCount.ToString());

			// interrupt times
			double actIntTime = (stats.InterruptTimes[0] / Convert.ToDouble(stats.TicksPerSecond)) * 1e6;
			double minIntTime = (stats.InterruptTimes[1] / Convert.ToDouble(stats.TicksPerSecond)) * 1e6;
			double maxIntTime = (stats.InterruptTimes[2] / Convert.ToDouble(stats.TicksPerSecond)) * 1e6;
			UpdateTB(tbIntAct, actIntTime.ToString("f3"));
			UpdateTB(tbIntMax, maxIntTime.ToString("f3"));
			UpdateTB(tbIntMin, minIntTime.ToString("f3"));

			// interrupt gaps
			double actIntCycleTime = (stats.InterruptGapTimes[0] / Convert.ToDouble(stats.TicksPerSecond)) * 1e6;
			double minIntCycleTime = (stats.InterruptGapTimes[1] / Convert.ToDouble(stats.TicksPerSecond)) * 1e6;
			double maxIntCycleTime = (stats.InterruptGapTimes[2] / Convert.ToDouble(stats.TicksPerSecond)) * 1e6;
			UpdateTB(tbIntCycleAct, actIntCycleTime.ToString("f3"));
			UpdateTB(tbIntCycleMax, maxIntCycleTime.ToString("f3"));
			UpdateTB(tbIntCycleMin, minIntCycleTime.ToString("f3"));

			// timer				
			TBHelper.Update(tbTimerRes, (stats.AcqTimerSystemTimerResolution / 10).ToString());
			// The correction value is shown only when the timer in use is the QPC type.
			if (stats.AcqTimerInUse == (uint)HighPrecisionTimer.TimerType.QPC)
			{
				UpdateTB(tbTimerCorr, stats.AcqTimerCorr.ToString());
			}
			else
			{
				UpdateTB(tbTimerCorr, "?");
			}
			UpdateTB(tbTimerCounter, stats.AcqTimerCount.ToString());

			// acquisition cpu
			UpdateTB(tbAcqCpu, interruptData.AcqThreadLoad.ToString() + "%");

			// buffer watermark
			float fill = ((float)stats.BlocksInInterruptBuffer * 100) / (float)stats.NBlocks;
			pbIntBufFill.Position = (int)fill;
		}

		private void UpdateTB(Label tb, string val)
		{
			// Assigning only on change avoids setting Text on every 200 ms tick when nothing
			// differs.
			if (tb.Text != val)
				tb.Text = val;
		}

		#endregion

		#region Variables

		private int m_requestID;

		private string m_str;
		private int m_id;
		private object[] m_obj;
		private bool m_newItem;
		/// <summary>
		/// m_locker guards m_str, m_id, m_obj and m_newItem, which SaveDiag writes and
		/// statsTimer_Tick reads.
		/// </summary>
		private object m_locker = new object();

		#endregion

		#region Events

		/// <summary>
		/// Each call overwrites any reply not yet consumed, so only the latest one is ever
		/// rendered.
		/// </summary>
		private void SaveDiag(string stats, int id, object[] objs)
		{
			lock (m_locker)
			{
				m_str = stats;
				m_id = id;
				m_obj = objs;
				m_newItem = true;
			}
		}

		private void statsTimer_Tick(object sender, EventArgs e)
		{
			// The timer is disabled while handling, so a slow render cannot overlap with the next
			// tick.
			statsTimer.Enabled = false;

			if (m_newItem)
			{
				string statsString;
				int id;
				object[] objArray;
				lock (m_locker)
				{
					// The values are copied under the lock, so rendering works on one consistent
					// reply while SaveDiag may write a newer one.
					statsString = m_str;
					id = m_id;
					objArray = m_obj;
					m_newItem = false;
				}

				// A payload that is not a DiagInterruptInfo becomes null through the as-cast and
				// is shown as "?".
				if (m_requestID == id && objArray.Length == 1)
					StatsReceived(objArray[0] as DiagInterruptInfo);
			}

			// Once the tab is hidden, polling stops until AddDiagnoseProvider enables the timer
			// again.
			statsTimer.Enabled = Visible;
		}
		#endregion
	}
}
