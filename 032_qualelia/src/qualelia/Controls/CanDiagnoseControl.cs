/*
 * Shows the CAN last-error status of a device and, for each of two buses, a grid of COB labels
 * built from the raw reply of a diagnose request. SetBrowser records the sorted COB numbers that
 * the unit's input and output variables use on each bus. UpdateControlStatus colours the status
 * box from the first reply byte and calls UpdateCobLabels. UpdateCobLabels walks 2048 fixed-size
 * entries per bus and lists every COB that is either in use or carries the error flag. The
 * constructor calls SetBrowser before UpdateControlStatus so that the per-bus lists exist before
 * the first label update.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

using qualelia.Utility;

namespace qualelia.Controls
{
	public class CanDiagnoseControl : UserControl
	{
		/// <summary>
		/// Eight-byte entry laid over the reply buffer: a 4-byte timestamp, a flags byte whose bit
		/// 0x80 marks the COB as part of the last error, and 3 reserved bytes; its size sets the
		/// entry stride of 8 bytes.
		/// </summary>
		private unsafe struct CobData
		{
		    public uint Timestamp;
		    public byte Flags;
		    public fixed byte Reserved[3];
		}

		private Container components;
		private GroupBox[] m_gbGroupBoxes;
		
		private Label m_labelStatus;
		private TextBox m_statusTB;
		
		private GroupBox groupBoxCobs1;
		private GroupBox groupBoxCobs0;
		
		private TableLayoutPanel tableLayoutPanel1;
		
		private CobControl[] m_cobControls;
		/// <summary>
		/// Entries 0 and 1 hold the COB numbers for bus 0 and bus 1, each kept in ascending order
		/// with no duplicates.
		/// </summary>
		private List<int>[] m_selectedCobs;
		
		private byte[] m_lastError;
		
		public CanDiagnoseControl()
		{
			InitializeComponent();
			
			int cobCellWidth = 48;
			int cobCellHeight = 24;
			
			// 48 by 24 is the cell size at scale dimensions of 6 by 13; other dimensions scale it
			// and round up, so 7 by 15 gives 56 by 28.
			SizeF factor = new SizeF(6,13f);
			if (AutoScaleDimensions != factor)
			{
			    cobCellWidth = (int)Math.Ceiling(cobCellWidth * ((float)AutoScaleDimensions.Width / factor.Width));
			    cobCellHeight = (int)Math.Ceiling(cobCellHeight * ((float)AutoScaleDimensions.Height / factor.Height));
			}
			
            m_gbGroupBoxes = new GroupBox[] { groupBoxCobs0, groupBoxCobs1 };
            m_cobControls = new CobControl[m_gbGroupBoxes.Length];
            
			for (int i = 0; i < m_cobControls.Length; i++)
			{
			    // Control i shows bus i, so groupBoxCobs0 holds bus 0.
			    m_cobControls[i] = new CobControl(cobCellWidth, cobCellHeight, 0);
			    m_cobControls[i].Dock = DockStyle.Fill;
			    m_gbGroupBoxes[i].Controls.Add(m_cobControls[i]);
			}
			
			
			SetBrowser(null);
			UpdateControlStatus(false, null);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Component Designer generated code

		
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CanDiagnoseControl));
			this.m_labelStatus = new System.Windows.Forms.Label();
			this.m_statusTB = new System.Windows.Forms.TextBox();
			this.groupBoxCobs1 = new System.Windows.Forms.GroupBox();
			this.groupBoxCobs0 = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_labelStatus
			// 
			resources.ApplyResources(this.m_labelStatus, "label1");
			this.m_labelStatus.Name = "label1";
			// 
			// m_statusTB
			// 
			resources.ApplyResources(this.m_statusTB, "tbStatus");
			this.m_statusTB.Name = "tbStatus";
			this.m_statusTB.ReadOnly = true;
			// 
			// groupBoxCobs1
			// 
			resources.ApplyResources(this.groupBoxCobs1, "gbCobs1");
			this.groupBoxCobs1.Name = "gbCobs1";
			this.groupBoxCobs1.TabStop = false;
			
			// 
			// groupBoxCobs0
			// 
			resources.ApplyResources(this.groupBoxCobs0, "gbCobs0");
			this.groupBoxCobs0.Name = "gbCobs0";
			this.groupBoxCobs0.TabStop = false;
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.groupBoxCobs0, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.groupBoxCobs1, 0, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// CanDiagnoseControl
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.m_statusTB);
			this.Controls.Add(this.m_labelStatus);
			this.Name = "CanDiagnoseControl";
			this.tableLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}		
		
		#endregion

public void SetBrowser(IOCanDeviceUnit browser)
        {
            // Both lists start empty, so a null browser clears the selection on both buses.
            List<int>[] cobs = new List<int>[2];
            for (int i = 0; i < cobs.Length; i++)
            {
                cobs[i] = new List<int>();
            }
            
            if (browser != null)
            {
                foreach (IOCanVariable canVar in browser.Links[0].CanVariables)
                {
                    // Each variable must be an input whose BusNr is 0 or 1; any other bus number
                    // would index past the array.
                    IOCanVariableInput canVarIn = (IOCanVariableInput)canVar;
                    List<int> cobsOfBus = cobs[canVarIn.BusNr];
                    int newCobId = canVarIn.CobNr;
                    int newPos = cobsOfBus.BinarySearch(newCobId);
                    // When the value is missing, BinarySearch returns the complement of the
                    // insertion point: inserting 5 into [3, 9] yields -2, and ~(-2) = 1 gives [3,
                    // 5, 9].
                    if (newPos < 0)    // not found
                        cobsOfBus.Insert(~newPos, newCobId);
                }

                foreach (IOCanVariable canVar in browser.Links[0].CanOutputVariables)
                {
                    IOCanVariableOutput canVarOut = (IOCanVariableOutput)canVar;
                    List<int> cobsOfBus = cobs[canVarOut.BusNr];
                    int newCobId = canVarOut.CobNr;
                    int newPos = cobsOfBus.BinarySearch(newCobId);
                    if (newPos < 0)    // not found
                        cobsOfBus.Insert(~newPos, newCobId);
                }
            }
            m_selectedCobs = cobs;
        }
        
        public unsafe void UpdateControlStatus(bool refreshStatus, byte[] lastError)
		{
            m_lastError = lastError;
            // Without fresh data the labels are rebuilt from a zero-filled buffer, so only the
            // selected COBs appear and none of them is flagged.
            if (refreshStatus && lastError != null)
                UpdateCobLabels(lastError);
            else
                UpdateCobLabels(null);

			byte errorcode = lastError == null ? (byte)0 : lastError[0];
			if (refreshStatus)
			{
				// Codes 17 and 25 show as OK in green; any other code, including 0 from a missing
				// buffer, shows as an error in red.
				if (errorcode == 17  || errorcode == 25)
				{
					TBHelper.UpdateBackColor( m_statusTB, Color.Lime);
				   TBHelper.Update(m_statusTB, Localizer.GetString("CanOk", errorcode));
				}
				else
				{
					TBHelper.UpdateBackColor( m_statusTB, Color.Red);
				   TBHelper.Update(m_statusTB, Localizer.GetString("CanError", errorcode));
				}
				
			}
			else
			{
				// When the status is not refreshed, the box turns grey with the not-connected
				// text.
				TBHelper.UpdateBackColor(m_statusTB, Color.DarkGray);
				TBHelper.Update(m_statusTB, Localizer.GetString("NotConnected"));
			}
		}
		
		unsafe void UpdateCobLabels(byte[] returnedData)
		{
			// Reply layout: 8 header bytes, then for each bus 432 bytes followed by 2048 entries
			// of 8 bytes, for 33640 bytes in total; bus 0 entries start at offset 440 and bus 1
			// entries at offset 17256.
			const int replySize = 8 + 2 * (432 + 2048 * 8);
			if (returnedData == null || returnedData.Length < replySize)
                returnedData = new byte[replySize];
		    
			// Pinning stops the buffer from moving while raw pointers into it are in use.
			fixed (byte* pReturnedData = &returnedData[0])
			{
			    for (int controlIndex = 0; controlIndex < 2; controlIndex++)
			    {
			        CobControl cobControl = m_cobControls[controlIndex];
                    List<int> cobsOfBus = m_selectedCobs[controlIndex];
                    CobData* pRPDO = (CobData*)(controlIndex == 0 ? pReturnedData + 8 + 432 : pReturnedData + 8 + 432 + 2048 * 8 + 432);
                     
                    int cobControlIndex = 0;
                    int cobsIndex = -1;
                    int cobId = -1;
                    for (int cobRPDOindex = 0; cobRPDOindex < 2048; cobRPDOindex++)
                    {
                        // Labels fill in ascending COB order; once every label is used, the
                        // remaining entries are dropped.
                        if (cobControlIndex >= cobControl.m_labels.Length)     // all cob label controls set -> nothing to do anymore
                            break;

                        CobControl.Label singleLabel = cobControl.m_labels[cobControlIndex];
                        bool lastErrorIncluded = (pRPDO->Flags & 128) != 0;
                        bool isSelected = false;
                        // Merge step: moves through the sorted list until cobId is at least the
                        // current entry index; 2048 marks an exhausted list because no index
                        // reaches it.
                        while (cobId < cobRPDOindex) 
                        {
                            cobsIndex++;
                            if (cobsIndex >= cobsOfBus.Count)
                            {
                                cobId = 2048;
                                break;
                            }       
                            cobId = cobsOfBus[cobsIndex];
                        }
                        isSelected = cobRPDOindex == cobId;
                        
                        // Example: with selected [0x5, 0x10] and entry 7 flagged, the labels read
                        // 0x5 (state 0), 0x7 (state 2) and 0x10 (state 0); a COB that is both
                        // flagged and selected gets state 2 and is highlighted.
                        if (lastErrorIncluded || isSelected)
                        {
                            singleLabel.Text = "0x" + cobRPDOindex.ToString("X");
                            singleLabel.State =  lastErrorIncluded ? 2 : 0;
                            singleLabel.Highlighted = lastErrorIncluded && isSelected;
                            singleLabel.InUse = true;
                        
                            cobControlIndex++;
                        }
                        pRPDO++;
                    }

                    // Any labels left over are hidden.
                    for (;cobControlIndex < cobControl.m_labels.Length; cobControlIndex++)
                        cobControl.m_labels[cobControlIndex].InUse = false;
			    }
			}

		}

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
        }
	}
}
