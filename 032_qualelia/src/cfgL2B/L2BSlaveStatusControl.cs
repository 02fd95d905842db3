/*
 * Shows a slave's status word, status parameters and control data in read-only text boxes, with a
 * coloured status box that turns Error, Informational or Ok. Update is the single entry point: it
 * picks the status text and state from the control table word and the parameter byte, shows the
 * status word as hex, and then passes the raw data on to UpdateInfo. The data is treated as the
 * slave's own only when it is present and the table word's low nibble is not 2. The constructor
 * calls Update with no data, so a new control starts in the error state with "??" shown.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace cfgL2B
{
	using qualelia.Utility;

	public partial class L2BSlaveStatusControl : System.Windows.Forms.UserControl
	{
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
		private System.Windows.Forms.Label label23;
		private StatusTextBox tbSlaveInfo;
		private System.Windows.Forms.TextBox tbSlaveNr;
		private System.Windows.Forms.TextBox tbMasterNr;
		private System.Windows.Forms.TextBox tbSlaveMode;
		private System.Windows.Forms.TextBox tbCmdEx;
		private System.Windows.Forms.TextBox tbSlaveStep;
		private System.Windows.Forms.TextBox tbBaudrate;
		private System.Windows.Forms.TextBox tbChanStatus;
		private System.Windows.Forms.TextBox tbComCounter;
		private System.Windows.Forms.TextBox tbMsgCounter;
		private System.Windows.Forms.TextBox tbInfoOut;
		private System.Windows.Forms.TextBox tbInfoIn;
		private System.Windows.Forms.TextBox tbID;
		private System.Windows.Forms.TextBox tbChanMask;
		private System.Windows.Forms.TextBox tbInputL;
		private System.Windows.Forms.TextBox tbOutputL;
		private System.Windows.Forms.TextBox tbParL;
		private System.Windows.Forms.TextBox tbConfigL;
		private System.Windows.Forms.TextBox tbS7Mode;
		private System.Windows.Forms.TextBox tbRespTime;
		private System.Windows.Forms.TextBox tbRefresh;
		private System.Windows.Forms.TextBox tbS7CommErr;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox tbColl;
		private System.Windows.Forms.Label label24;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Sixteen entries, so any index from 0 to 15 maps to a string; indices 10 to 15 all give
		/// "??".
		/// </summary>
		private string[] strComDataRates = { "12.0M", "6.0M", "3.0M", "1.5M", "500k", 
											  "187.5k", "93.75k", "45.45k", "19.2k", "9.6k", 
											  "??", "??", "??", "??", "??", "??" };

		public L2BSlaveStatusControl()
		{
			InitializeComponent();
			// Called with null data, so the control opens showing the error text, the Error state
			// and "??" until real data arrives.
			Update( null, 0, 0, 0 );
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(L2BSlaveStatusControl));
            label1 = new System.Windows.Forms.Label();
            tbSlaveInfo = new StatusTextBox();
            tbSlaveNr = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            tbMasterNr = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            tbSlaveMode = new System.Windows.Forms.TextBox();
            label4 = new System.Windows.Forms.Label();
            tbCmdEx = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            tbSlaveStep = new System.Windows.Forms.TextBox();
            label6 = new System.Windows.Forms.Label();
            tbBaudrate = new System.Windows.Forms.TextBox();
            label7 = new System.Windows.Forms.Label();
            tbChanStatus = new System.Windows.Forms.TextBox();
            label8 = new System.Windows.Forms.Label();
            tbComCounter = new System.Windows.Forms.TextBox();
            label9 = new System.Windows.Forms.Label();
            tbMsgCounter = new System.Windows.Forms.TextBox();
            label10 = new System.Windows.Forms.Label();
            tbInfoOut = new System.Windows.Forms.TextBox();
            label11 = new System.Windows.Forms.Label();
            tbInfoIn = new System.Windows.Forms.TextBox();
            label12 = new System.Windows.Forms.Label();
            tbID = new System.Windows.Forms.TextBox();
            label13 = new System.Windows.Forms.Label();
            tbChanMask = new System.Windows.Forms.TextBox();
            label14 = new System.Windows.Forms.Label();
            tbInputL = new System.Windows.Forms.TextBox();
            label15 = new System.Windows.Forms.Label();
            tbOutputL = new System.Windows.Forms.TextBox();
            label16 = new System.Windows.Forms.Label();
            tbParL = new System.Windows.Forms.TextBox();
            label17 = new System.Windows.Forms.Label();
            tbConfigL = new System.Windows.Forms.TextBox();
            label18 = new System.Windows.Forms.Label();
            tbS7Mode = new System.Windows.Forms.TextBox();
            label19 = new System.Windows.Forms.Label();
            tbRespTime = new System.Windows.Forms.TextBox();
            label20 = new System.Windows.Forms.Label();
            tbRefresh = new System.Windows.Forms.TextBox();
            label21 = new System.Windows.Forms.Label();
            tbS7CommErr = new System.Windows.Forms.TextBox();
            label23 = new System.Windows.Forms.Label();
            tbColl = new System.Windows.Forms.TextBox();
            label24 = new System.Windows.Forms.Label();
            groupBox1 = new System.Windows.Forms.GroupBox();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // tbSlaveInfo
            // 
            tbSlaveInfo.BackColor = System.Drawing.Color.LimeGreen;
            tbSlaveInfo.BackColorDisabled = System.Drawing.SystemColors.Control;
            tbSlaveInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            tbSlaveInfo.ErrBackColor = System.Drawing.Color.Red;
            resources.ApplyResources(tbSlaveInfo, "tbSlaveInfo");
            tbSlaveInfo.Name = "tbSlaveInfo";
            tbSlaveInfo.OkBackColor = System.Drawing.Color.LimeGreen;
            tbSlaveInfo.ReadOnly = true;
            tbSlaveInfo.StatusState = StatusTextBox.State.Ok;
            // 
            // tbSlaveNr
            // 
            resources.ApplyResources(tbSlaveNr, "tbSlaveNr");
            tbSlaveNr.Name = "tbSlaveNr";
            tbSlaveNr.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // tbMasterNr
            // 
            resources.ApplyResources(tbMasterNr, "tbMasterNr");
            tbMasterNr.Name = "tbMasterNr";
            tbMasterNr.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // tbSlaveMode
            // 
            resources.ApplyResources(tbSlaveMode, "tbSlaveMode");
            tbSlaveMode.Name = "tbSlaveMode";
            tbSlaveMode.ReadOnly = true;
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // tbCmdEx
            // 
            resources.ApplyResources(tbCmdEx, "tbCmdEx");
            tbCmdEx.Name = "tbCmdEx";
            tbCmdEx.ReadOnly = true;
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // tbSlaveStep
            // 
            resources.ApplyResources(tbSlaveStep, "tbSlaveStep");
            tbSlaveStep.Name = "tbSlaveStep";
            tbSlaveStep.ReadOnly = true;
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // tbBaudrate
            // 
            resources.ApplyResources(tbBaudrate, "tbBaudrate");
            tbBaudrate.Name = "tbBaudrate";
            tbBaudrate.ReadOnly = true;
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            // 
            // tbChanStatus
            // 
            resources.ApplyResources(tbChanStatus, "tbChanStatus");
            tbChanStatus.Name = "tbChanStatus";
            tbChanStatus.ReadOnly = true;
            // 
            // label8
            // 
            resources.ApplyResources(label8, "label8");
            label8.Name = "label8";
            // 
            // tbComCounter
            // 
            resources.ApplyResources(tbComCounter, "tbComCounter");
            tbComCounter.Name = "tbComCounter";
            tbComCounter.ReadOnly = true;
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.Name = "label9";
            // 
            // tbMsgCounter
            // 
            resources.ApplyResources(tbMsgCounter, "tbMsgCounter");
            tbMsgCounter.Name = "tbMsgCounter";
            tbMsgCounter.ReadOnly = true;
            // 
            // label10
            // 
            resources.ApplyResources(label10, "label10");
            label10.Name = "label10";
            // 
            // tbInfoOut
            // 
            resources.ApplyResources(tbInfoOut, "tbInfoOut");
            tbInfoOut.Name = "tbInfoOut";
            tbInfoOut.ReadOnly = true;
            // 
            // label11
            // 
            resources.ApplyResources(label11, "label11");
            label11.Name = "label11";
            // 
            // tbInfoIn
            // 
            resources.ApplyResources(tbInfoIn, "tbInfoIn");
            tbInfoIn.Name = "tbInfoIn";
            tbInfoIn.ReadOnly = true;
            // 
            // label12
            // 
            resources.ApplyResources(label12, "label12");
            label12.Name = "label12";
            // 
            // tbID
            // 
            resources.ApplyResources(tbID, "tbID");
            tbID.Name = "tbID";
            tbID.ReadOnly = true;
            // 
            // label13
            // 
            resources.ApplyResources(label13, "label13");
            label13.Name = "label13";
            // 
            // tbChanMask
            // 
            resources.ApplyResources(tbChanMask, "tbChanMask");
            tbChanMask.Name = "tbChanMask";
            tbChanMask.ReadOnly = true;
            // 
            // label14
            // 
            resources.ApplyResources(label14, "label14");
            label14.Name = "label14";
            // 
            // tbInputL
            // 
            resources.ApplyResources(tbInputL, "tbInputL");
            tbInputL.Name = "tbInputL";
            tbInputL.ReadOnly = true;
            // 
            // label15
            // 
            resources.ApplyResources(label15, "label15");
            label15.Name = "label15";
            // 
            // tbOutputL
            // 
            resources.ApplyResources(tbOutputL, "tbOutputL");
            tbOutputL.Name = "tbOutputL";
            tbOutputL.ReadOnly = true;
            // 
            // label16
            // 
            resources.ApplyResources(label16, "label16");
            label16.Name = "label16";
            // 
            // tbParL
            // 
            resources.ApplyResources(tbParL, "tbParL");
            tbParL.Name = "tbParL";
            tbParL.ReadOnly = true;
            // 
            // label17
            // 
            resources.ApplyResources(label17, "label17");
            label17.Name = "label17";
            // 
            // tbConfigL
            // 
            resources.ApplyResources(tbConfigL, "tbConfigL");
            tbConfigL.Name = "tbConfigL";
            tbConfigL.ReadOnly = true;
            // 
            // label18
            // 
            resources.ApplyResources(label18, "label18");
            label18.Name = "label18";
            // 
            // tbS7Mode
            // 
            resources.ApplyResources(tbS7Mode, "tbS7Mode");
            tbS7Mode.Name = "tbS7Mode";
            tbS7Mode.ReadOnly = true;
            // 
            // label19
            // 
            resources.ApplyResources(label19, "label19");
            label19.Name = "label19";
            // 
            // tbRespTime
            // 
            resources.ApplyResources(tbRespTime, "tbRespTime");
            tbRespTime.Name = "tbRespTime";
            tbRespTime.ReadOnly = true;
            // 
            // label20
            // 
            resources.ApplyResources(label20, "label20");
            label20.Name = "label20";
            // 
            // tbRefresh
            // 
            resources.ApplyResources(tbRefresh, "tbRefresh");
            tbRefresh.Name = "tbRefresh";
            tbRefresh.ReadOnly = true;
            // 
            // label21
            // 
            resources.ApplyResources(label21, "label21");
            label21.Name = "label21";
            // 
            // tbS7CommErr
            // 
            resources.ApplyResources(tbS7CommErr, "tbS7CommErr");
            tbS7CommErr.Name = "tbS7CommErr";
            tbS7CommErr.ReadOnly = true;
            // 
            // label23
            // 
            resources.ApplyResources(label23, "label23");
            label23.Name = "label23";
            // 
            // tbColl
            // 
            resources.ApplyResources(tbColl, "tbColl");
            tbColl.Name = "tbColl";
            tbColl.ReadOnly = true;
            // 
            // label24
            // 
            resources.ApplyResources(label24, "label24");
            label24.Name = "label24";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(tbS7Mode);
            groupBox1.Controls.Add(tbColl);
            groupBox1.Controls.Add(label19);
            groupBox1.Controls.Add(label24);
            groupBox1.Controls.Add(tbRefresh);
            groupBox1.Controls.Add(tbS7CommErr);
            groupBox1.Controls.Add(label21);
            groupBox1.Controls.Add(label23);
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // L2BSlaveStatusControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(groupBox1);
            Controls.Add(tbRespTime);
            Controls.Add(label20);
            Controls.Add(tbConfigL);
            Controls.Add(label18);
            Controls.Add(tbParL);
            Controls.Add(label17);
            Controls.Add(tbOutputL);
            Controls.Add(label16);
            Controls.Add(tbInputL);
            Controls.Add(label15);
            Controls.Add(tbChanMask);
            Controls.Add(label14);
            Controls.Add(tbID);
            Controls.Add(label13);
            Controls.Add(tbInfoIn);
            Controls.Add(label12);
            Controls.Add(tbInfoOut);
            Controls.Add(label11);
            Controls.Add(tbMsgCounter);
            Controls.Add(label10);
            Controls.Add(tbComCounter);
            Controls.Add(label9);
            Controls.Add(tbChanStatus);
            Controls.Add(label8);
            Controls.Add(tbBaudrate);
            Controls.Add(label7);
            Controls.Add(tbSlaveStep);
            Controls.Add(label6);
            Controls.Add(tbCmdEx);
            Controls.Add(label5);
            Controls.Add(tbSlaveMode);
            Controls.Add(label4);
            Controls.Add(tbMasterNr);
            Controls.Add(label3);
            Controls.Add(tbSlaveNr);
            Controls.Add(label2);
            Controls.Add(tbSlaveInfo);
            Controls.Add(label1);
            Name = "L2BSlaveStatusControl";
            Enter += new EventHandler(L2BSlaveStatusControl_Enter);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
		#endregion

		/// <summary>
		/// Pack=1 places the fields back to back with no padding, 36 bytes in total, so the struct
		/// lines up byte for byte with a raw status block of that size.
		/// </summary>
		[ StructLayout(LayoutKind.Sequential, Pack=1) ]
		internal struct SStatusInfo 
		{
             public byte byMasterNr;
             public byte bySlaveNr;
             public byte bySlaveMode;
             public byte byCmdEx;
             public byte bySlaveStep;
             public byte byComDataRate;
             public ushort wComCounter;
             public ushort wMsgCounter;
             public ushort wInfoCounterIn;
             public ushort wInfoCounterOut;
             public ushort wResponseTimeMax;
             public byte byNrOfVarIn;
             public byte byNrOfVarOut;
             public byte byNrOfProcDataIn;
             public byte byNrOfProcDataOut;
             public byte byNrOfProcParX;
             public byte byChanStatus;
             public byte byModuleID;
             public byte byS7Slave;
             public ushort wS7RefreshTime;
             public ushort wS7CommErr;
             public byte byCollisions;
             public byte bytStat0;
		     public byte bytStat1;
			 public byte bytStat2;
			 public byte bytStat3;
			 public byte bytStat4;
			 public byte bytStat5;
			 public byte bytStat6;
		};

		/// <summary>
		/// controlTable carries two tests: its high byte decides error versus valid, and its low
		/// nibble decides whether the data is the slave's own.
		/// </summary>
		public void Update( byte[] controlData, ushort controlTable, ushort controlStatus, byte ControlParams )
		{
            // For example, controlTable 0xF012 has low nibble 2, so bOwnInfo is false even though
            // data is present; 0xF011 gives true.
            var bOwnInfo = (controlData != null) && ((controlTable & 0xf) != 2);
			if ( controlData != null )
			{
				// A high byte of 0xEF or less counts as an error, so 0xEF05 shows the error text
				// and 0xF001 goes on to the status checks.
				if ((controlTable & 0xff00) <= 0xef00 )
				{

					TBHelper.Update(tbSlaveInfo , L2BResources.GetString("StrError"));
					tbSlaveInfo.StatusState = StatusTextBox.State.Error;
				}
				else
				{
					// Inactive data still gets its colour from ControlParams below, so an inactive
					// slave can show Error, Informational or Ok.
					if ( bOwnInfo)
						TBHelper.Update( tbSlaveInfo, L2BStatus.GetText((uint)ControlParams));
					else
						TBHelper.Update( tbSlaveInfo, L2BResources.GetString("StrInactive"));
					// The state follows ControlParams: a value IsOk rejects gives Error, an
					// accepted 0x80 gives Informational, and any other accepted value gives Ok.
					if (!L2BStatus.IsOk((uint)ControlParams))
					{
						tbSlaveInfo.StatusState = StatusTextBox.State.Error;
					}
					else
					{
						if (ControlParams == 0x80)
							tbSlaveInfo.StatusState = StatusTextBox.State.Informational;
						else
							tbSlaveInfo.StatusState = StatusTextBox.State.Ok;
					}
				}
				// The status word is shown in hex only when data exists; without data the box
				// shows "??" instead.
				TBHelper.UpdateHex(tbCmdEx,(int)controlStatus,4);
			}
			else
			{
				TBHelper.Update( tbSlaveInfo, L2BResources.GetString("StrError"));
				tbSlaveInfo.StatusState = StatusTextBox.State.Error;
				TBHelper.Update(tbCmdEx,"??");
			}

			// Runs in both branches; with null data bOwnInfo is false, so UpdateInfo receives null
			// together with false.
			UpdateInfo(controlData, bOwnInfo);
		}

		private void L2BSlaveStatusControl_Enter(object sender, System.EventArgs e)
		{
			label1.Focus();
		}

	}
}
