/*
 * Shows live link diagnostics for one FOB module. SetModuleItem appends five requests to a shared
 * request list: three memory reads, a gain/filter query and a link-diagnostics query. It also
 * remembers where those requests start, and UpdateInfo later reads the matching results from that
 * start index to refresh the read-only boxes and the gain grid. Only status byte 0xFF lets the
 * type and firmware text through, and the type text then decides whether the gain grid is shown.
 * The reset button sends a counter reset for the link number of the item stored by SetModuleItem.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using qualelia;
using qualelia.Utility;
using qualelia.Data;
using qualelia.Driver;
using qualelia.Plugins;
using qualelia.Processing;

namespace qualelia.Plugins.Fob
{
	using IModuleControl = iomiz; // the FOB module page's link panel (SetModuleItem, UpdateInfo), not the settings page iomid
	public partial class FobMLinkInfoControl : System.Windows.Forms.UserControl, IModuleControl
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox tbFWTime;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox tbFWDate;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox tbFW;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox tbTimebase;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox tbAddress;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox tbErrorCounter;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox tbTelCounter;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbCommStatus;
		private System.Windows.Forms.TextBox tbType;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.DataGridView gfGrid;
		private DataGridViewTextBoxColumn colGain;
		private DataGridViewTextBoxColumn colFilter;
		private GroupBox groupBox2;
		private Button btReset;
		private TextBox tbTelAvMin;
		private Label label21;
		private TextBox tbTelAvMax;
		private Label label22;
		private Label label23;
		private TextBox tbTelAvAct;
		private Label label24;
		private TextBox tbLinkBuf;
		private Label label25;
		private TextBox tbEmptyLinkBuf;
		private Label lbEmptyLinkBuf;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Set to the list length before this control adds anything, so result[m_nr] through
		/// result[m_nr+4] are exactly this control's five answers.
		/// </summary>
		int m_nr; // nr of diags derived from the base class

		/// <summary>
		/// Kept so the reset button can reach the link number after SetModuleItem has run.
		/// </summary>
		ModuleCtrlItem m_moduleItem;

		public FobMLinkInfoControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // Eight rows are fixed here, and UpdateGain fills as many rows as the grid has, so
            // each gain array must hold at least eight values.
            gfGrid.RowCount = 8;
			// Starts with the grid hidden until a result shows a type beginning with "PDP".
			UpdateGain(null, false);
            gfGrid.ClearSelection();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FobMLinkInfoControl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.gfGrid = new System.Windows.Forms.DataGridView();
            this.colGain = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFilter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tbFWTime = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbFWDate = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbFW = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbTimebase = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbAddress = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbErrorCounter = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbTelCounter = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbCommStatus = new System.Windows.Forms.TextBox();
            this.tbType = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btReset = new System.Windows.Forms.Button();
            this.tbTelAvMin = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.tbTelAvMax = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.tbTelAvAct = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.tbLinkBuf = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.tbEmptyLinkBuf = new System.Windows.Forms.TextBox();
            this.lbEmptyLinkBuf = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gfGrid)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.gfGrid);
            this.groupBox1.Controls.Add(this.tbFWTime);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.tbFWDate);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.tbFW);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.tbTimebase);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.tbAddress);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.tbErrorCounter);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.tbTelCounter);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.tbCommStatus);
            this.groupBox1.Controls.Add(this.tbType);
            this.groupBox1.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // gfGrid
            // 
            this.gfGrid.AllowUserToAddRows = false;
            this.gfGrid.AllowUserToDeleteRows = false;
            this.gfGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gfGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colGain,
            this.colFilter});
            resources.ApplyResources(this.gfGrid, "gfGrid");
            this.gfGrid.MultiSelect = false;
            this.gfGrid.Name = "gfGrid";
            this.gfGrid.ReadOnly = true;
            this.gfGrid.RowHeadersVisible = false;
            this.gfGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // colGain
            // 
            this.colGain.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colGain.DefaultCellStyle = dataGridViewCellStyle3;
            this.colGain.FillWeight = 50F;
            resources.ApplyResources(this.colGain, "colGain");
            this.colGain.Name = "colGain";
            this.colGain.ReadOnly = true;
            // 
            // colFilter
            // 
            this.colFilter.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colFilter.DefaultCellStyle = dataGridViewCellStyle4;
            this.colFilter.FillWeight = 50F;
            resources.ApplyResources(this.colFilter, "colFilter");
            this.colFilter.Name = "colFilter";
            this.colFilter.ReadOnly = true;
            // 
            // tbFWTime
            // 
            resources.ApplyResources(this.tbFWTime, "tbFWTime");
            this.tbFWTime.Name = "tbFWTime";
            this.tbFWTime.ReadOnly = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // tbFWDate
            // 
            resources.ApplyResources(this.tbFWDate, "tbFWDate");
            this.tbFWDate.Name = "tbFWDate";
            this.tbFWDate.ReadOnly = true;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // tbFW
            // 
            resources.ApplyResources(this.tbFW, "tbFW");
            this.tbFW.Name = "tbFW";
            this.tbFW.ReadOnly = true;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tbTimebase
            // 
            resources.ApplyResources(this.tbTimebase, "tbTimebase");
            this.tbTimebase.Name = "tbTimebase";
            this.tbTimebase.ReadOnly = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbAddress
            // 
            resources.ApplyResources(this.tbAddress, "tbAddress");
            this.tbAddress.Name = "tbAddress";
            this.tbAddress.ReadOnly = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tbErrorCounter
            // 
            resources.ApplyResources(this.tbErrorCounter, "tbErrorCounter");
            this.tbErrorCounter.Name = "tbErrorCounter";
            this.tbErrorCounter.ReadOnly = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tbTelCounter
            // 
            resources.ApplyResources(this.tbTelCounter, "tbTelCounter");
            this.tbTelCounter.Name = "tbTelCounter";
            this.tbTelCounter.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbCommStatus
            // 
            this.tbCommStatus.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.tbCommStatus, "tbCommStatus");
            this.tbCommStatus.Name = "tbCommStatus";
            this.tbCommStatus.ReadOnly = true;
            // 
            // tbType
            // 
            resources.ApplyResources(this.tbType, "tbType");
            this.tbType.Name = "tbType";
            this.tbType.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btReset);
            this.groupBox2.Controls.Add(this.tbTelAvMin);
            this.groupBox2.Controls.Add(this.label21);
            this.groupBox2.Controls.Add(this.tbTelAvMax);
            this.groupBox2.Controls.Add(this.label22);
            this.groupBox2.Controls.Add(this.label23);
            this.groupBox2.Controls.Add(this.tbTelAvAct);
            this.groupBox2.Controls.Add(this.label24);
            this.groupBox2.Controls.Add(this.tbLinkBuf);
            this.groupBox2.Controls.Add(this.label25);
            this.groupBox2.Controls.Add(this.tbEmptyLinkBuf);
            this.groupBox2.Controls.Add(this.lbEmptyLinkBuf);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // btReset
            // 
            resources.ApplyResources(this.btReset, "btReset");
            this.btReset.Name = "btReset";
            this.btReset.Click += new System.EventHandler(this.btReset_Click);
            // 
            // tbTelAvMin
            // 
            resources.ApplyResources(this.tbTelAvMin, "tbTelAvMin");
            this.tbTelAvMin.Name = "tbTelAvMin";
            this.tbTelAvMin.ReadOnly = true;
            // 
            // label21
            // 
            this.label21.FlatStyle = System.Windows.Forms.FlatStyle.System;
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
            this.label22.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // label23
            // 
            this.label23.FlatStyle = System.Windows.Forms.FlatStyle.System;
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
            // tbLinkBuf
            // 
            this.tbLinkBuf.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.tbLinkBuf, "tbLinkBuf");
            this.tbLinkBuf.Name = "tbLinkBuf";
            this.tbLinkBuf.ReadOnly = true;
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // tbEmptyLinkBuf
            // 
            resources.ApplyResources(this.tbEmptyLinkBuf, "tbEmptyLinkBuf");
            this.tbEmptyLinkBuf.Name = "tbEmptyLinkBuf";
            this.tbEmptyLinkBuf.ReadOnly = true;
            // 
            // lbEmptyLinkBuf
            // 
            resources.ApplyResources(this.lbEmptyLinkBuf, "lbEmptyLinkBuf");
            this.lbEmptyLinkBuf.Name = "lbEmptyLinkBuf";
            // 
            // FobMLinkInfoControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "FobMLinkInfoControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gfGrid)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion

		#region IModuleControl overrides

		// called when control shows for the first time with a certain CardItem
		// fill adding the diagnoserequests
		public virtual void SetModuleItem(ModuleCtrlItem sel, ArrayList diagRequests)
		{
			m_moduleItem = sel;
			// Must be taken before any Add below, because UpdateInfo uses it as the base index.
			m_nr = diagRequests.Count;

			int id = (int)((FobDialogHelpers.MCI_fobm)sel).LinkNr;

			// get link status
            qualelia.DiagnoseRequest diag = new qualelia.DiagnoseRequest();
            // The order of the five Adds fixes the result offsets used in UpdateInfo: status at
            // +0, counters at +1, identity at +2, gain/filter at +3 and link diagnostics at +4.
            // Reordering or inserting a request here shifts all of them.
            diag.RequestType = DiagnoseRequestType.ReadMemory;
			diag.Id = id;
			diag.Offset = 0x1800; 
			diag.Size = 12;
			diagRequests.Add(diag);
			// get telegram and error counters
			diag = new qualelia.DiagnoseRequest();
            diag.RequestType = DiagnoseRequestType.ReadMemory;
			diag.Id = id;
			diag.Offset = 0x1830; 
			diag.Size = 10;
			diagRequests.Add(diag);
			// get type and firmware name, date and time
			diag = new qualelia.DiagnoseRequest();
            diag.RequestType = DiagnoseRequestType.ReadMemory;
			diag.Id = id;
			diag.Offset = 0x18D9; 
			diag.Size = 30;
			diagRequests.Add(diag);

			// get gain and filter
            diag = new qualelia.DiagnoseRequest();
            diag.RequestType = DiagnoseRequestType.FobMGainFilter;
			diag.Id = id;
			diagRequests.Add(diag);
			// get link diagnostics
            diag = new qualelia.DiagnoseRequest();
            diag.RequestType = DiagnoseRequestType.FobMLinkDiag;
			diag.Id = id;
			diagRequests.Add(diag);
		}

		// called at an interval specified by the manager with a diagresult containing data requested above
		public virtual void UpdateInfo(object[] result)
		{                                        
            // Returns without touching any control unless all five answers are present.
            if (result.Length < m_nr+5)
                return;

			bool canUpdate = false;
			// we are talking with Link, check status to mark deprecated data
			byte[] stat = result[m_nr] as byte[];
			if (stat != null)
			{
				// Status byte 4 equal to 0xFF is the only value counted as working communication.
				// It gates the identity texts below and turns the status box green; any other
				// value turns it red.
				canUpdate = (stat[4] == 0xFF);
                string anno;
                // Codes other than the three known ones show the generic error text with the byte
                // in hex, so 0x1A is shown with "(1A)" appended.
                if (stat[4] == 0xFF)
                    anno = ResourceStrings.Get("CommOK");
                else if (stat[4] == 0xF2)
                    anno = ResourceStrings.Get("LinkBroken");
                else if (stat[4] == 0xF3)
                    anno = ResourceStrings.Get("IncorrectAddress");
                else anno = ResourceStrings.Get("error")
					+ " (" + stat[4].ToString("X2") + ")";

				tbCommStatus.Update(anno);
				tbCommStatus.UpdateBackColor(canUpdate?Color.LimeGreen:Color.Red);
				// Little-endian two-byte fields at offsets 8 and 10 of the 12-byte status block.
				tbAddress.Update(BitConverter.ToUInt16(stat, 8));
				// Integer math truncates: a raw value of 30 gives 30*50 = 1500, and 1500/1000 = 1,
				// shown as "1 µs".
				tbTimebase.Update(((BitConverter.ToUInt16(stat, 10) * 50)/1000).ToString() + " µs");
			}

			stat = result[m_nr+1] as byte[];
			if (stat != null)
			{
				// Telegram count comes from bytes 0-1 and error count from bytes 8-9 of the
				// 10-byte counter block.
				tbTelCounter.Update(BitConverter.ToUInt16(stat, 0));
				tbErrorCounter.Update(BitConverter.ToUInt16(stat, 8));

			}

			stat = result[m_nr+2] as byte[];
			if (stat != null)
			{
				// When the status is bad, the identity block is replaced by "?" even if its bytes
				// arrived.
				if (canUpdate == false)
				{
					tbType.Update("?");
					tbFW.Update("?");
					tbFWDate.Update("?");
					tbFWTime.Update("?");
				}
				else
				{
                    // Bytes 0-2 and 3-4 are joined by a space, so "ABC" and "12" give "ABC 12".
                    tbType.Update(
                        String.Format("{0} {1}",
                        System.Text.Encoding.ASCII.GetString(stat, 0, 3),
                        System.Text.Encoding.ASCII.GetString(stat, 3, 2)));
                    // Bytes 5-16 form the firmware name, with surrounding blanks trimmed.
                    tbFW.Update(
                        System.Text.Encoding.ASCII.GetString(stat, 5, 12).Trim());
                    // Subtracting '0' turns each ASCII digit byte into its number, so bytes '0'
                    // and '7' print as "07". Bytes 17-22 give three two-digit groups separated by
                    // slashes.
                    tbFWDate.Update(
                        String.Format("{0}{1}/{2}{3}/{4}{5}",
                        stat[17] - '0', stat[18] - '0',
                        stat[19] - '0', stat[20] - '0',
                        stat[21] - '0', stat[22] - '0'));
                    // Bytes 23-26 give two two-digit groups joined by a colon, decoded the same
                    // way as the date.
                    tbFWTime.Update(
                        String.Format("{0}{1}:{2}{3}",
                        stat[23] - '0', stat[24] - '0',
                        stat[25] - '0', stat[26] - '0'));
				}
			}

			// Relies on tbType having just been set above, so a "?" type, or one not starting with
			// "PDP", hides the grid.
			UpdateGain(result[m_nr+3] as float[][], tbType.Text.StartsWith("PDP"));

			FobMLinkDiag diag = result[m_nr + 4] as FobMLinkDiag;
			// When no link diagnostics object arrived, all five boxes show "?" instead of keeping
			// older values.
			if (diag != null)
			{
				tbTelAvAct.Update(diag.valuesProcessedFromLink0);
				tbTelAvMin.Update(diag.valuesProcessedFromLink1);
				tbTelAvMax.Update(diag.valuesProcessedFromLink2);
				tbLinkBuf.Update(diag.valuesInLinkBuffer);
				tbEmptyLinkBuf.Update(diag.counterZeroNoDataInLinkBuffer);
			}
			else
			{
				// update error
				tbTelAvAct.Update("?");
				tbTelAvMin.Update("?");
				tbTelAvMax.Update("?");
                tbLinkBuf.Update("?");
                tbEmptyLinkBuf.Update("?");
			}
		}
		/// <summary>
		/// When UpdateGrid is false, the grid is only hidden and its cells are left as they were.
		/// When true, the grid is shown with "?" in every cell if gain is null; otherwise row i
		/// gets gain[0][i] in dB and gain[1][i] in Hz.
		/// </summary>
		private void UpdateGain(float[][] gain, bool UpdateGrid)
		{
			if (UpdateGrid == false)
			{
                gfGrid.Visible = false;
			}
			else
			{
				// update errors
				if (gain == null)
				{
                    for (int i = 0; i < gfGrid.Rows.Count; i++)
					{
						gfGrid.Rows[i].Cells[0].Value = "?";
						gfGrid.Rows[i].Cells[1].Value = "?";
					}
				}
				else
				{
                    for (int i = 0; i < gfGrid.Rows.Count; i++)
					{
                        gfGrid.Rows[i].Cells[0].Value = gain[0][i].ToString() + " dB";
                        gfGrid.Rows[i].Cells[1].Value = gain[1][i].ToString() + " Hz";
					}
				}
				gfGrid.Visible = true;
			}
		}
		#endregion
		private void btReset_Click(object sender, System.EventArgs e)
		{
			// The provider is fetched on each click, and one that does not implement
			// IDiagnoseProvider2 makes the click do nothing.
			IDiagnoseProvider2 idp = FobProcessorOptions.Instance.GetDiagnoseProvider(false) as IDiagnoseProvider2;
			if (idp == null)
                return;
			// Any exception from the command is caught and dropped, so a failed reset leaves the
			// panel as it was.
			try
			{
                idp.DoCommand(DiagCommandType.ResetFobMLinkCounters, (int)((FobDialogHelpers.MCI_fobm)m_moduleItem).LinkNr);
			}
			catch (Exception)
			{
			}
		}
	}
}
