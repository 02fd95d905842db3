/*
 * Hosts a centered iomvo rack view and fills it with HPCi slot information for a unit name. Data
 * comes either directly, when ioma gets a unit and a diagnose provider, or in a batch. In the
 * batch path, iopy appends this control's request to a shared list and iopz later reads the result
 * at that same index, so iopy must run first.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Client.IoManager;
using qualelia.Utility;

namespace qualelia.HD.PlugIn
{
	public class iomvm : System.Windows.Forms.UserControl, iomvr
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private iomvo rackView;
		private int resultIndex;
		private string unitName = "";

		public iomvm()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Add any constructor code after InitializeComponent call
			//
			rackView = new iomvo();
			rackView.Location = new Point(this.Width/2-rackView.Width/2, this.Height/2-rackView.Height/2);
			Controls.Add(rackView);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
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
			// 
			// HPCiControllerControl
			// 
			this.Name = "HPCiControllerControl";
			this.Size = new System.Drawing.Size(544, 515);
		}
		#endregion

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			// OnResize can fire from InitializeComponent, when Size is set, before rackView has
			// been created.
			if (rackView != null)
			{
				rackView.Location = new Point(this.Width/2-rackView.Width/2, this.Height/2-rackView.Height/2);
			}
		}

		public void ioma(string unit, qualelia.IDiagnoseProvider provider)
		{
			if (unit == unitName)
			{
				return;
			}
			
			unitName = unit;
			// A provider that is not IDiagnoseProvider3, or a result of another type, yields null,
			// which the rack view shows as 21 free slots.
			qualelia.CHPCiSlotInfo[] chpciInfo = ((provider as qualelia.IDiagnoseProvider3)?.DoCommandEx(qualelia.DiagCommandType.GetHPCiInfo, ecc()) as qualelia.CHPCiSlotInfo[]);
			ioma(chpciInfo);
		}

		protected void ioma(qualelia.CHPCiSlotInfo[] slots)
		{
			rackView.ioma(slots);
		}

		protected qualelia.DiagnoseRequest ecc()
		{
			qualelia.DiagnoseRequest request = new qualelia.DiagnoseRequest();
			request.RequestType = qualelia.DiagnoseRequestType.HPCiInfo;
			request.Id = 0;
			// The first four characters go into Id and the next four into Offset, one per byte
			// with the low byte first: "AB" gives Id 0x41 | 0x42<<8 = 0x4241. Characters past the
			// eighth are dropped.
			for (int i = 0; i < unitName.Length && i < 4; i++)
			{
				request.Id |= unitName[i] << (i*8);
			}
			request.Offset = 0;
			for (int i = 4; i < unitName.Length && i < 8; i++)
			{
				request.Offset |= unitName[i] << ((i-4)*8);
			}

			return request;
		}

		public void iopy(ArrayList requests)
		{
			resultIndex = requests.Count;
			requests.Add(ecc());
		}

		public void iopz(object[] results)
		{
			if (resultIndex < results.Length)
			{
				ioma(results[resultIndex] as qualelia.CHPCiSlotInfo[]);
			}
		}
	}
}
