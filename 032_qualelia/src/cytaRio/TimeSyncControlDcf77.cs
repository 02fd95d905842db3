/*
 * Settings and live status view for two DCF77 time inputs, shown by the time sync page when DCF77
 * is the selected mode. OnSetConfig hands the working configuration to the two signal pickers.
 * OnSetObject copies each input's signal, polarity and time base from the time sync data into the
 * controls, and OnSaveObject writes them back. AddDiagRequests appends one time sync info request
 * and remembers its position; OnReceiveDiagnose picks that reply, keeps it only for DCF77 mode,
 * and OnHandleTsInfo fills or clears the status boxes.
 */
using System;
using qualelia;
using qualelia.Utility;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;
using qualelia.IoConfiguration;
using cytaRio.Gui;
using cytaRio.Shared.Gui.Controls.Tree;

namespace cytaRio
{
	/// <summary>
	/// Summary description for TimeSyncControlDcf77.
	/// </summary>
	internal class TimeSyncControlDcf77 : System.Windows.Forms.UserControl, ITimeSyncControl
	{
        /// <summary>
        /// Signal pickers attached to lbDCF1 and lbDCF2; their Index holds the assigned signal id
        /// or SignalId.Unassigned.
        /// </summary>
        private readonly xcombo_onss DCFselect1;
        private readonly xcombo_onss DCFselect2;

        /// <summary>
        /// Status boxes are grouped by kind: [i] status, [2+i] bit and [4+i] time for input i (0 or
        /// 1). The constructor replaces this array with the designer boxes.
        /// </summary>
        private readonly TextBox[] ts_info_box = new TextBox[6];
        
        /// <summary>
        /// Position of this control's request in the list filled by AddDiagRequests, used to index
        /// the reply array; 0 until a request is added.
        /// </summary>
        private int m_diag_request;

        #region designer stuff
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ComboBox cbTimeMode2;
		private System.Windows.Forms.ComboBox cbTimeMode1;
		
		private System.Windows.Forms.Label label67;
		private System.Windows.Forms.Label label68;
		private System.Windows.Forms.TextBox tbDCF1Status;
		private System.Windows.Forms.Label label31;
		private System.Windows.Forms.Label lbDCF1;
		private System.Windows.Forms.Label label32;
		private System.Windows.Forms.Label label44;
		private System.Windows.Forms.Label lbDCF2;
		private System.Windows.Forms.ComboBox cbDCF2Pol;
		private System.Windows.Forms.Label label43;
		private System.Windows.Forms.Label label33;
		private System.Windows.Forms.ComboBox cbDCF1Pol;
		private System.Windows.Forms.TextBox tbDCF2Status;
		private System.Windows.Forms.Label label34;
		private System.Windows.Forms.TextBox tbDCF1Time;
		private System.Windows.Forms.Label label41;
		private System.Windows.Forms.Label label35;
		private System.Windows.Forms.TextBox tbDCF2Bit;
		private System.Windows.Forms.TextBox tbDCF2Time;
		private System.Windows.Forms.Label label40;
		private System.Windows.Forms.Label label36;
		private System.Windows.Forms.TextBox tbDCF1Bit;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbTimeAdj;
		private System.Windows.Forms.TextBox tbTimeOffset;
        #endregion

        public TimeSyncControlDcf77()
		{
            InitializeComponent();

            DCFselect1 = xcombo_onss.create(lbDCF1, SignalTreeFilter.Inactive, true, Res.Inactive, 52);
            DCFselect2 = xcombo_onss.create(lbDCF2, SignalTreeFilter.Inactive, true, Res.Inactive, 52);

			ts_info_box = new TextBox[6] {tbDCF1Status, tbDCF2Status, tbDCF1Bit, tbDCF2Bit, tbDCF1Time, tbDCF2Time};

			string[] axisControlAreaChoices = {Res.StrActiveLow,
												  Res.StrActiveHigh};
			// Polarity index 0 is active low and 1 is active high, stored directly as
			// DCF77ActiveLvl.
			cbDCF1Pol.Items.AddRange(axisControlAreaChoices);
			cbDCF2Pol.Items.AddRange(axisControlAreaChoices);

			string[] ChoicesTimes = {Res.LocalTime,
										Res.UtcTime, Res.UtcDstTime};
			// Time mode index 0 is local time, 1 is UTC and 2 is UTC with DST. OnSetObject and
			// OnSaveObject map these to DCF77WithTimeBase and DCF77UseSummerTime.
			cbTimeMode1.Items.AddRange(ChoicesTimes);
			cbTimeMode2.Items.AddRange(ChoicesTimes);
			
			Dock = DockStyle.Fill;
		}

        public TimeSyncMode TimeSyncMode
        {
            get { return TimeSyncMode.DCF77; }
        }

        /// <summary>
        /// setup from configuration
        /// </summary>
        /// <param name="config"></param>
		public void OnSetConfig(CIoConfig config)
		{
            DCFselect1.Config = config;
            DCFselect2.Config = config;
		}

		/// <summary>
		/// setup view from config
		/// </summary>
		/// <param name="cfgw"></param>
        public void OnSetObject(iocagx cfgw)
		{
			var cfg = cfgw.Data.TimeSync;

            DCFselect1.Index = cfg.HasDCF77Signal(0) ? cfg.DCF77Signal[0] : SignalId.Unassigned;
            DCFselect2.Index = cfg.HasDCF77Signal(1) ? cfg.DCF77Signal[1] : SignalId.Unassigned;

			// Any nonzero level shows as active high, so a stored 2 is saved back as 1.
			cbDCF1Pol.SelectedIndex = cfg.DCF77ActiveLvl[0] == 0 ? 0 : 1;
            cbDCF2Pol.SelectedIndex = cfg.DCF77ActiveLvl[1] == 0 ? 0 : 1;

			// Without a time base the index is 0 whatever the summer time flag says; with a time
			// base the flag picks 2 or 1.
			if(!cfg.DCF77WithTimeBase[0])
				cbTimeMode1.SelectedIndex = 0;
			else
                cbTimeMode1.SelectedIndex = cfg.DCF77UseSummerTime[0] ? 2 : 1;
			if(!cfg.DCF77WithTimeBase[1])
				cbTimeMode2.SelectedIndex = 0;
			else
				cbTimeMode2.SelectedIndex = cfg.DCF77UseSummerTime[1] ? 2 : 1;
		}

		/// <summary>
		/// get settings and copy to config in memory
		/// </summary>
		/// <param name="cfgw"></param>
        public void OnSaveObject(iocagx cfgw)
		{
            var cfg = cfgw.Data.TimeSync;

            cfg.DCF77Signal[0] = DCFselect1.Index;
            cfg.DCF77Signal[1] = DCFselect2.Index;

            cfg.DCF77ActiveLvl[0] = (ushort)cbDCF1Pol.SelectedIndex;
            cfg.DCF77ActiveLvl[1] = (ushort)cbDCF2Pol.SelectedIndex;
			
			// Choosing local time clears only the time base flag; the stored summer time flag
			// keeps its value.
			if(cbTimeMode1.SelectedIndex == 0)
                cfg.DCF77WithTimeBase[0] = false;
			else
			{
                cfg.DCF77WithTimeBase[0] = true;
                cfg.DCF77UseSummerTime[0] = (cbTimeMode1.SelectedIndex == 2);
			}
			if(cbTimeMode2.SelectedIndex == 0)
                cfg.DCF77WithTimeBase[1] = false;
			else
			{
                cfg.DCF77WithTimeBase[1] = true;
                cfg.DCF77UseSummerTime[1] = (cbTimeMode2.SelectedIndex == 2);
			}
		}

        public void AddDiagRequests(System.Collections.Generic.List<DiagnoseRequest> diag_requests)
        {
            diag_requests.Add(new DiagnoseRequest(DiagnoseRequestType.TimeSyncInfo));

            // Example: if the list already holds two requests, this one lands at position 2.
            m_diag_request = diag_requests.Count - 1;
        }

	    public void OnReceiveDiagnose(object[] diag_values)
        {
            CTimeSyncInfo tsi = null;

            // Bounds are checked before indexing. A reply that is missing, of another type or for
            // another sync mode is treated as no data.
            if (diag_values != null && m_diag_request < diag_values.Length)
            {
                tsi = diag_values[m_diag_request] as CTimeSyncInfo;
                if (tsi != null && tsi.Mode != TimeSyncMode.DCF77)
                {
                    tsi = null;
                }
            }

	        OnHandleTsInfo(tsi);
        }

        /// <summary>
        /// View Timesync status (diagnostics)
        /// </summary>
        /// <param name="tsi"></param>
		private void OnHandleTsInfo( CTimeSyncInfo tsi )
		{
		    // Without DCF77 source diagnostics, all six boxes and the offset and adjustment fields
		    // are blanked.
		    var dcf_info = tsi == null ? null : tsi.SourceDiag as CDCF77SourceDiag;
			if(dcf_info == null)
			{
				// Erase controls
				for (int i = 0; i < 2; i++)
				{
					ts_info_box[i].Update("");
					ts_info_box[2 + i].Update("");
					ts_info_box[4 + i].Update("");
					ts_info_box[4 + i].UpdateBackColor(System.Drawing.SystemColors.Control);
				}
				tbTimeOffset.Update("");
				tbTimeAdj.Update("");
				return;
			}

			for (int i = 0; i < 2; i++)
			{
				// Only the last decimal digit of the status is used, e.g. 14 becomes 4. Above 4
				// the bit and time boxes are blanked. At 4 the time turns lime only for the input
				// last used; below 4 it turns red.
				int st = dcf_info.Status[i]%10;

				ts_info_box[i].Update(status2string(st));

				if(st>4)
				{
					ts_info_box[2+i].Update("");
					ts_info_box[4+i].Update("");
					ts_info_box[4+i].UpdateBackColor(System.Drawing.SystemColors.Control);
				}
				else
				{
					ts_info_box[2+i].Update(String.Format(Res.DCF77BitStatus, dcf_info.DCF77BitNr[i], dcf_info.DCF77BitValue[i]));
					ts_info_box[4+i].Update(dcf_info.DCF77Time[i]);
					if(st == 4)
					{
						if(dcf_info.LastUsedIndex == i)
						{
							ts_info_box[4+i].UpdateBackColor(System.Drawing.Color.Lime);
						}
						else
						{
							ts_info_box[4+i].UpdateBackColor(System.Drawing.SystemColors.Control);
						}
					}
					else
					{
						ts_info_box[4+i].UpdateBackColor(System.Drawing.Color.Red);
					}
				}
			}

			// Offset and adjustment are shown only for an active, valid source, e.g. an offset of
			// 1.23456 shows as 1.235 ms.
			if(tsi.Active && tsi.Valid)
			{
				tbTimeOffset.Update(tsi.OffsetFromSource.ToString("f3") + " ms");
				tbTimeAdj.Update(tsi.SysClockAdjustment.ToString("f0") + " ppm");
			}
			else
			{
				tbTimeOffset.Update("");
				tbTimeAdj.Update("");
			}
		}

        /// <summary>
        /// get status message
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
		private string status2string(int v)
		{
		    // Values below 6 are looked up as resource strings DCFStatus0 to DCFStatus5; larger
		    // ones are shown as digits.
		    return v < 6 ? Res.GetString("DCFStatus" + v) : v.ToString();
		}

        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region designer 
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeSyncControlDcf77));
			this.cbTimeMode2 = new System.Windows.Forms.ComboBox();
			this.cbTimeMode1 = new System.Windows.Forms.ComboBox();
			this.label67 = new System.Windows.Forms.Label();
			this.label68 = new System.Windows.Forms.Label();
			this.tbDCF1Status = new System.Windows.Forms.TextBox();
			this.label31 = new System.Windows.Forms.Label();
			this.lbDCF1 = new System.Windows.Forms.Label();
			this.label32 = new System.Windows.Forms.Label();
			this.label44 = new System.Windows.Forms.Label();
			this.lbDCF2 = new System.Windows.Forms.Label();
			this.cbDCF2Pol = new System.Windows.Forms.ComboBox();
			this.label43 = new System.Windows.Forms.Label();
			this.label33 = new System.Windows.Forms.Label();
			this.cbDCF1Pol = new System.Windows.Forms.ComboBox();
			this.tbDCF2Status = new System.Windows.Forms.TextBox();
			this.label34 = new System.Windows.Forms.Label();
			this.tbDCF1Time = new System.Windows.Forms.TextBox();
			this.label41 = new System.Windows.Forms.Label();
			this.label35 = new System.Windows.Forms.Label();
			this.tbDCF2Bit = new System.Windows.Forms.TextBox();
			this.tbDCF2Time = new System.Windows.Forms.TextBox();
			this.label40 = new System.Windows.Forms.Label();
			this.label36 = new System.Windows.Forms.Label();
			this.tbDCF1Bit = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.tbTimeAdj = new System.Windows.Forms.TextBox();
			this.tbTimeOffset = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// cbTimeMode2
			// 
			resources.ApplyResources(this.cbTimeMode2, "cbTimeMode2");
			this.cbTimeMode2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTimeMode2.FormattingEnabled = true;
			this.cbTimeMode2.Name = "cbTimeMode2";
			// 
			// cbTimeMode1
			// 
			resources.ApplyResources(this.cbTimeMode1, "cbTimeMode1");
			this.cbTimeMode1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTimeMode1.FormattingEnabled = true;
			this.cbTimeMode1.Name = "cbTimeMode1";
			// 
			// label67
			// 
			resources.ApplyResources(this.label67, "label67");
			this.label67.Name = "label67";
			// 
			// label68
			// 
			resources.ApplyResources(this.label68, "label68");
			this.label68.Name = "label68";
			// 
			// tbDCF1Status
			// 
			resources.ApplyResources(this.tbDCF1Status, "tbDCF1Status");
			this.tbDCF1Status.Name = "tbDCF1Status";
			this.tbDCF1Status.ReadOnly = true;
			// 
			// label31
			// 
			resources.ApplyResources(this.label31, "label31");
			this.label31.Name = "label31";
			// 
			// lbDCF1
			// 
			resources.ApplyResources(this.lbDCF1, "lbDCF1");
			this.lbDCF1.Name = "lbDCF1";
			// 
			// label32
			// 
			resources.ApplyResources(this.label32, "label32");
			this.label32.Name = "label32";
			// 
			// label44
			// 
			resources.ApplyResources(this.label44, "label44");
			this.label44.Name = "label44";
			// 
			// lbDCF2
			// 
			resources.ApplyResources(this.lbDCF2, "lbDCF2");
			this.lbDCF2.Name = "lbDCF2";
			// 
			// cbDCF2Pol
			// 
			this.cbDCF2Pol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbDCF2Pol, "cbDCF2Pol");
			this.cbDCF2Pol.Name = "cbDCF2Pol";
			// 
			// label43
			// 
			resources.ApplyResources(this.label43, "label43");
			this.label43.Name = "label43";
			// 
			// label33
			// 
			resources.ApplyResources(this.label33, "label33");
			this.label33.Name = "label33";
			// 
			// cbDCF1Pol
			// 
			this.cbDCF1Pol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbDCF1Pol, "cbDCF1Pol");
			this.cbDCF1Pol.Name = "cbDCF1Pol";
			// 
			// tbDCF2Status
			// 
			resources.ApplyResources(this.tbDCF2Status, "tbDCF2Status");
			this.tbDCF2Status.Name = "tbDCF2Status";
			this.tbDCF2Status.ReadOnly = true;
			// 
			// label34
			// 
			resources.ApplyResources(this.label34, "label34");
			this.label34.Name = "label34";
			// 
			// tbDCF1Time
			// 
			resources.ApplyResources(this.tbDCF1Time, "tbDCF1Time");
			this.tbDCF1Time.Name = "tbDCF1Time";
			this.tbDCF1Time.ReadOnly = true;
			// 
			// label41
			// 
			resources.ApplyResources(this.label41, "label41");
			this.label41.Name = "label41";
			// 
			// label35
			// 
			resources.ApplyResources(this.label35, "label35");
			this.label35.Name = "label35";
			// 
			// tbDCF2Bit
			// 
			resources.ApplyResources(this.tbDCF2Bit, "tbDCF2Bit");
			this.tbDCF2Bit.Name = "tbDCF2Bit";
			this.tbDCF2Bit.ReadOnly = true;
			// 
			// tbDCF2Time
			// 
			resources.ApplyResources(this.tbDCF2Time, "tbDCF2Time");
			this.tbDCF2Time.Name = "tbDCF2Time";
			this.tbDCF2Time.ReadOnly = true;
			// 
			// label40
			// 
			resources.ApplyResources(this.label40, "label40");
			this.label40.Name = "label40";
			// 
			// label36
			// 
			resources.ApplyResources(this.label36, "label36");
			this.label36.Name = "label36";
			// 
			// tbDCF1Bit
			// 
			resources.ApplyResources(this.tbDCF1Bit, "tbDCF1Bit");
			this.tbDCF1Bit.Name = "tbDCF1Bit";
			this.tbDCF1Bit.ReadOnly = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// tbTimeAdj
			// 
			resources.ApplyResources(this.tbTimeAdj, "tbTimeAdj");
			this.tbTimeAdj.Name = "tbTimeAdj";
			this.tbTimeAdj.ReadOnly = true;
			// 
			// tbTimeOffset
			// 
			resources.ApplyResources(this.tbTimeOffset, "tbTimeOffset");
			this.tbTimeOffset.Name = "tbTimeOffset";
			this.tbTimeOffset.ReadOnly = true;
			// 
			// TimeSyncControlDcf77
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.tbTimeAdj);
			this.Controls.Add(this.tbTimeOffset);
			this.Controls.Add(this.cbTimeMode2);
			this.Controls.Add(this.cbTimeMode1);
			this.Controls.Add(this.label31);
			this.Controls.Add(this.label67);
			this.Controls.Add(this.tbDCF1Bit);
			this.Controls.Add(this.label68);
			this.Controls.Add(this.label36);
			this.Controls.Add(this.tbDCF1Status);
			this.Controls.Add(this.label40);
			this.Controls.Add(this.tbDCF2Time);
			this.Controls.Add(this.lbDCF1);
			this.Controls.Add(this.tbDCF2Bit);
			this.Controls.Add(this.label35);
			this.Controls.Add(this.label32);
			this.Controls.Add(this.label41);
			this.Controls.Add(this.label44);
			this.Controls.Add(this.tbDCF1Time);
			this.Controls.Add(this.lbDCF2);
			this.Controls.Add(this.cbDCF2Pol);
			this.Controls.Add(this.label34);
			this.Controls.Add(this.label43);
			this.Controls.Add(this.label33);
			this.Controls.Add(this.tbDCF2Status);
			this.Controls.Add(this.cbDCF1Pol);
			this.Name = "TimeSyncControlDcf77";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion       
    }
}
