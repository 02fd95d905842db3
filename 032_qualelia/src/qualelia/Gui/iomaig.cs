/*
 * Shows the ADC range, device ID and telegram format of an iocwu module. iotd appends two
 * four-byte direct reads to a shared request list and records where they start. iote later reads
 * the results at those same positions, so iotd must run for a cycle before iote can show anything.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using qualelia.Utility;

namespace qualelia.Gui
{
	/// <summary>
	/// Diagnostic information panel for FOB-D3 Mbit modules.
	/// </summary>
	public class iomaig : UserControl, iomail
	{
		/// <summary>
		/// Position in the shared request list of this panel's first request; iote adds 0 and 1 to
		/// it to find its two results.
		/// </summary>
		private int firstRequestIndex;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox tbAdcRange;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox tbDeviceID;
		private System.Windows.Forms.Label lbDeviceId;
		private System.Windows.Forms.TextBox tbTelFormat;
		private System.Windows.Forms.Label lbTelFormat;

		public iomaig()
		{
			InitializeComponent();
			Dock = DockStyle.Fill;
		}

		#region iomail Members

		/// <summary>
		/// Write-only; hides or shows the device ID and telegram format rows together and leaves
		/// the ADC range row as it is.
		/// </summary>
		public bool ioma
		{ set {
			  lbDeviceId.Visible = value;
			  tbDeviceID.Visible = value;
			  lbTelFormat.Visible = value;
			  tbTelFormat.Visible = value;
		  } }

		public void iotd(iocwt item, List<DiagnoseRequest> requests)
		{
			iocwu module = item as iocwu;
			if (module == null)
				return;
			// Taken before adding, so it equals the index the first request will get.
			firstRequestIndex = requests.Count;
			DiagnoseRequest request = new DiagnoseRequest();
			request.Id = (int)module.ioca;
			request.RequestType = DiagnoseRequestType.Direct;
			// Each link has a 0x8000 window above 0x20000; for LinkNr 1 this gives 0x20000 +
			// 0x8000 + 8 = 0x28008.
			request.Offset = 0x20000 + module.ioca.LinkNr*0x8000 + 8;//input offsets
			request.Size = 4;
			requests.Add(request);

			request = new DiagnoseRequest();
			request.Id = (int)module.ioca;
			request.RequestType = DiagnoseRequestType.Direct;
			// Same window, 0x4060 into it; for LinkNr 1 this gives 0x28000 + 0x4020 + 64 =
			// 0x2C060.
			request.Offset = 0x20000 + module.ioca.LinkNr*0x8000 + 0x4020 + 64;//input offsets
			request.Size = 4;
			requests.Add(request);
		}

		public void iote(bool connected, object[] results)
		{
			// Missing results, or fewer than this panel's two slots, mean nothing can be decoded,
			// so every box shows a question mark.
			if (results == null || results.Length < firstRequestIndex + 2)
			{
				TBHelper.Update(tbAdcRange, "?");
				TBHelper.Update(tbDeviceID, "?");
				TBHelper.Update(tbTelFormat, "?");
				return;
			}

			byte[] data;
			data = results[firstRequestIndex] as byte[];
			// The ADC range is byte 3 of the first read and is shown even when not connected; a
			// result that is not a byte array leaves the box unchanged.
			if (data != null)
				TBHelper.Update(tbAdcRange, data[3]);
			data = results[firstRequestIndex + 1] as byte[];
			if (connected && data != null)
			{
				TBHelper.Update(tbDeviceID, iocwu.iocp(data[1]));
				// Bit 0x08 selects a real format and bit 0x02 then picks the S5 variant: 0x0A
				// gives S5 real, 0x08 gives real, and 0x02 alone gives integer.
				if ((data[2] & 0x08) != 0)
				{
					if ((data[2] & 0x0002) != 0)
						TBHelper.Update(tbTelFormat, "S5 real");
					else
						TBHelper.Update(tbTelFormat, "real");
				}
				else
					TBHelper.Update(tbTelFormat, "integer");
			}
			else
			{
				TBHelper.Update(tbDeviceID, "?");
				TBHelper.Update(tbTelFormat, "?");
			}
		}

		#endregion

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomaig));
			this.tbAdcRange = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.tbDeviceID = new System.Windows.Forms.TextBox();
			this.lbDeviceId = new System.Windows.Forms.Label();
			this.tbTelFormat = new System.Windows.Forms.TextBox();
			this.lbTelFormat = new System.Windows.Forms.Label();
			this.SuspendLayout();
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
			// tbDeviceID
			// 
			resources.ApplyResources(this.tbDeviceID, "tbDeviceID");
			this.tbDeviceID.Name = "tbDeviceID";
			this.tbDeviceID.ReadOnly = true;
			// 
			// lbDeviceId
			// 
			resources.ApplyResources(this.lbDeviceId, "lbDeviceId");
			this.lbDeviceId.Name = "lbDeviceId";
			// 
			// tbTelFormat
			// 
			resources.ApplyResources(this.tbTelFormat, "tbTelFormat");
			this.tbTelFormat.Name = "tbTelFormat";
			this.tbTelFormat.ReadOnly = true;
			// 
			// lbTelFormat
			// 
			resources.ApplyResources(this.lbTelFormat, "lbTelFormat");
			this.lbTelFormat.Name = "lbTelFormat";
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tbTelFormat);
			this.Controls.Add(this.lbTelFormat);
			this.Controls.Add(this.tbDeviceID);
			this.Controls.Add(this.lbDeviceId);
			this.Controls.Add(this.tbAdcRange);
			this.Controls.Add(this.label5);
			this.Name = "FobD3MbitInfo";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
