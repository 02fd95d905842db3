/*
 * Modal dialog that collects one pasted text. The OK and Cancel buttons close it with DialogResult
 * OK or Cancel, and Enter and Escape trigger them. The caller then reads ConnectionData.
 */
using System.Drawing;
using System.Windows.Forms;
using qualelia.View.Utility;
using System.ComponentModel;
namespace qualelia.Client
{
	public class MindSphereConnectionDataDlg : Form
	{
		public MindSphereConnectionDataDlg()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Returns the raw text box content unchecked; MindSphereLevelCtrl parses it after OK.
		/// </summary>
		public string ConnectionData
		{
			get
			{
				return tbConnectionData.Text;
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
		#region Windows Forms Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MindSphereConnectionDataDlg));
			this.groupBoxLine3 = new qualelia.View.Utility.GroupBoxLine();
			tbConnectionData = new System.Windows.Forms.TextBox();
			this.bnOK = new System.Windows.Forms.Button();
			bnCancel = new System.Windows.Forms.Button();
			this.groupBoxLine3.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxLine3
			// 
			resources.ApplyResources(this.groupBoxLine3, "groupBoxLine3");
			this.groupBoxLine3.Controls.Add(tbConnectionData);
			this.groupBoxLine3.Controls.Add(this.bnOK);
			this.groupBoxLine3.Controls.Add(bnCancel);
			this.groupBoxLine3.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(191)))));
			this.groupBoxLine3.LineWidth = 1F;
			this.groupBoxLine3.Name = "groupBoxLine3";
			this.groupBoxLine3.TabStop = false;
			this.groupBoxLine3.TextColor = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(213)))));
			// 
			// tbConnectionData
			// 
			resources.ApplyResources(tbConnectionData, "tbConnectionData");
			tbConnectionData.Name = "tbConnectionData";
			// 
			// bnOK
			// 
			this.bnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.bnOK, "bnOK");
			this.bnOK.Name = "bnOK";
			this.bnOK.UseVisualStyleBackColor = true;
			// 
			// bnCancel
			// 
			bnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(bnCancel, "bnCancel");
			bnCancel.Name = "bnCancel";
			bnCancel.UseVisualStyleBackColor = true;
			// 
			// MindSphereConnectionDataDlg
			// 
			this.AcceptButton = this.bnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = bnCancel;
			this.Controls.Add(this.groupBoxLine3);
			this.MinimizeBox = false;
			this.Name = "MindSphereConnectionDataDlg";
			this.ShowInTaskbar = false;
			this.groupBoxLine3.ResumeLayout(false);
			this.groupBoxLine3.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		private System.ComponentModel.IContainer components;
		private qualelia.View.Utility.GroupBoxLine groupBoxLine3;
		private System.Windows.Forms.Button bnOK;
		private System.Windows.Forms.Button bnCancel;
		private System.Windows.Forms.TextBox tbConnectionData;
	}
}
