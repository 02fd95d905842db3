/*
 * Shows the ADC range, device address, device identity and firmware date of an iocwu module, plus
 * a gain and filter table for one model. iotd appends four requests to a shared list and notes
 * where they start: a direct read, two indirect reads and a device diagnosis. iote reads the
 * results at the same positions, so it relies on iotd having run for that cycle. UpdateFilterGrid
 * is the only code that fills or hides the table.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;

using qualelia.Utility;

namespace qualelia.Gui
{
	/// <summary>
	/// Diagnostic information panel for FOB-D5 Mbit modules.
	/// </summary>
	public class iomaih : UserControl, iomail
	{
		/// <summary>
		/// Position in the shared request list of this panel's first request; iote reads results at
		/// offsets 0 to 3 from it.
		/// </summary>
		private int firstRequestIndex;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox tbDeviceId;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbDeviceAddress;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbAdcRange;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox tbFWDate;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.DataGridView gfGrid;
		private System.Windows.Forms.DataGridViewTextBoxColumn colGain;
		private System.Windows.Forms.DataGridViewTextBoxColumn colFilter;

		public iomaih()
		{
			InitializeComponent();
			Dock = DockStyle.Fill;

			// The grid has a fixed eight rows, and UpdateFilterGrid fills every row, so each
			// filter array must hold at least eight values. The call hides the grid until a model
			// with filters is seen.
			gfGrid.RowCount = 8;
			UpdateFilterGrid(null, false);
			gfGrid.ClearSelection();
		}

		#region iomail Members

		public void iotd(iocwt item, List<DiagnoseRequest> requests)
		{
			iocwu module = item as iocwu;
			if (module == null)
				return;
			firstRequestIndex = requests.Count;
			int id = (int)module.ioca;
			
			DiagnoseRequest request = new DiagnoseRequest();
			request.Id = id;
			request.RequestType = DiagnoseRequestType.Direct;
			request.Offset = 0x20000 + module.ioca.LinkNr * 0x8000 + 8;//input offsets
			request.Size = 4;
			requests.Add(request);
			
			request = new DiagnoseRequest();
			request.Id = id;
			// These 16 bytes from offset 0 hold the address at byte 2 and the model and version
			// text at 0x0B to 0x0F, which iote decodes.
			request.RequestType = DiagnoseRequestType.Indirect;
			request.Offset = 0;
			request.Size = 16; 
			requests.Add(request);

			//filter settings
			request = new DiagnoseRequest();
			// No offset or size is set for this request type; iote expects its result as a
			// float[][] of gains and frequencies.
			request.RequestType = DiagnoseRequestType.XCTDevDiag;
			request.Id = id;
			requests.Add(request);
			
			request = new DiagnoseRequest();
			request.Id = id;
			request.RequestType = DiagnoseRequestType.Indirect;
			// These 32 bytes from offset 96 hold the firmware date digits at bytes 0x0A to 0x0F.
			request.Offset = 96;
			request.Size = 32; 
			requests.Add(request);
		}

		public void iote(bool connected, object[] results)
		{
			// All four slots must be present; otherwise every field shows a question mark and the
			// grid is hidden.
			if (results == null || results.Length < firstRequestIndex + 4)
			{
				TBHelper.Update(tbAdcRange, "?");
				TBHelper.Update(tbDeviceAddress, "?");
				TBHelper.Update(tbDeviceId, "?");
				TBHelper.Update(tbFWDate, "?");
				UpdateFilterGrid(null, false);
				return;
			}

			byte[] data;
			if ((data = results[firstRequestIndex] as byte[]) != null)
				TBHelper.Update(tbAdcRange, data[3]);
			// Without a connection only the ADC range is refreshed; the other fields fall back to
			// question marks and the grid is hidden.
			if (connected)
			{
				data = results[firstRequestIndex + 1] as byte[];
				bool showFilters = false;
				if (data != null)
				{
					TBHelper.Update(tbDeviceAddress, data[2]);

					// Three ASCII characters at 0x0B name the model and two at 0x0E give the
					// version; known model codes map to display names, and others are shown as
					// read.
					string model = Encoding.ASCII.GetString(data, 0x0B, 3);
					string version = Encoding.ASCII.GetString(data, 0x0e, 2);

					if (model == "PDM")
						TBHelper.Update(tbDeviceId, "Padu8-M " + version);
					else if (model == "PDP")
					{
						TBHelper.Update(tbDeviceId, "Padu-ICP " + version);
						// Only this model shows the filter grid; for every other model the filter
						// result is ignored and the grid stays hidden.
						showFilters = true;
					}
					else if (model == "P16")
						TBHelper.Update(tbDeviceId, "Padu16-M " + version);
					else
						TBHelper.Update(tbDeviceId, model + " " + version);
				}

				UpdateFilterGrid(results[firstRequestIndex + 2] as float[][], showFilters);

				// Subtracting 48 turns each ASCII digit into its value ('7', code 55, gives 7);
				// the six digits are shown in pairs separated by slashes.
				if ((data = results[firstRequestIndex + 3] as byte[]) != null)
					TBHelper.Update(tbFWDate, string.Format("{0}{1}/{2}{3}/{4}{5}", data[0x0a] - 48, data[0x0b] - 48,  
					    data[0x0c] - 48, data[0x0d] - 48, data[0x0e] - 48, data[0x0f] - 48)); 
			}
			else
			{
				TBHelper.Update(tbDeviceAddress, "?");
				TBHelper.Update(tbDeviceId, "?");
				TBHelper.Update(tbFWDate, "?");
				UpdateFilterGrid(null, false);
			}
		}
		#endregion

		/// <summary>
		/// Hides the grid when show is false. Otherwise it fills each row from filters[0] as gains
		/// in dB and filters[1] as frequencies in Hz, or with question marks when filters is null,
		/// and then makes the grid visible.
		/// </summary>
		private void UpdateFilterGrid(float[][] filters, bool show)
		{
			if(!show)
			{
				gfGrid.Visible = false;
			}
			else
			{
				if(filters == null)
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
						gfGrid.Rows[i].Cells[0].Value = filters[0][i].ToString() + " dB";
						gfGrid.Rows[i].Cells[1].Value = filters[1][i].ToString() + " Hz";
					}
				}
				gfGrid.Visible = true;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomaih));
			System.Windows.Forms.DataGridViewCellStyle gainCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle filterCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			this.tbDeviceId = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tbDeviceAddress = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbAdcRange = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.tbFWDate = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.gfGrid = new System.Windows.Forms.DataGridView();
			this.colGain = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colFilter = new System.Windows.Forms.DataGridViewTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.gfGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// tbDeviceId
			// 
			resources.ApplyResources(this.tbDeviceId, "tbDeviceId");
			this.tbDeviceId.Name = "tbDeviceId";
			this.tbDeviceId.ReadOnly = true;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// tbDeviceAddress
			// 
			resources.ApplyResources(this.tbDeviceAddress, "tbDeviceAddress");
			this.tbDeviceAddress.Name = "tbDeviceAddress";
			this.tbDeviceAddress.ReadOnly = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// tbAdcRange
			// 
			resources.ApplyResources(this.tbAdcRange, "tbAdcRange");
			this.tbAdcRange.Name = "tbAdcRange";
			this.tbAdcRange.ReadOnly = true;
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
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
			this.gfGrid.RowTemplate.Height = 20;
			this.gfGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			// 
			// colGain
			// 
			this.colGain.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			gainCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.colGain.DefaultCellStyle = gainCellStyle;
			this.colGain.FillWeight = 50F;
			resources.ApplyResources(this.colGain, "colGain");
			this.colGain.Name = "colGain";
			this.colGain.ReadOnly = true;
			// 
			// colFilter
			// 
			this.colFilter.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			filterCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.colFilter.DefaultCellStyle = filterCellStyle;
			this.colFilter.FillWeight = 50F;
			resources.ApplyResources(this.colFilter, "colFilter");
			this.colFilter.Name = "colFilter";
			this.colFilter.ReadOnly = true;
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gfGrid);
			this.Controls.Add(this.tbFWDate);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.tbDeviceId);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.tbDeviceAddress);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.tbAdcRange);
			this.Controls.Add(this.label5);
			this.Name = "FobD5MbitInfo";
			((System.ComponentModel.ISupportInitialize)(this.gfGrid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
