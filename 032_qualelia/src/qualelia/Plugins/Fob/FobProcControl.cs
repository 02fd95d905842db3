/*
 * Shows static identity and hardware data of one FOB module, plus a live life counter.
 * SetModuleItem reads memory once, directly through the given provider, and fills the boxes with
 * the microcontroller data, memory size, interrupt settings (link 0 only), six type/version
 * strings and a version text. UpdateInfo only appends one two-byte read request and records its
 * index, and OnHandleInfo later picks out that result to show the counter. SetModuleItem must run
 * first, because both UpdateInfo and the reset button take the link number from the item it
 * stores.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using qualelia;
using qualelia.Utility;
using qualelia.Data;
using qualelia.Driver;
using qualelia.Plugins;
using qualelia.Processing;

namespace qualelia.Plugins.Fob
{
	public class FobProcControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TextBox tbVerInfo;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.TextBox tbFWver;
		private System.Windows.Forms.TextBox tbFWDes;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.TextBox tbQualeliaVer;
		private System.Windows.Forms.TextBox tbQualeliaDes;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.TextBox tbHWver;
		private System.Windows.Forms.TextBox tbHWdes;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.TextBox tbIntPci;
		private System.Windows.Forms.TextBox tbIntExt;
		private System.Windows.Forms.TextBox tbIntMaster;
		private System.Windows.Forms.Label lblIntControl;
		private System.Windows.Forms.Button btReset;
		private System.Windows.Forms.TextBox tbAddress;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.TextBox tbMicroId;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.TextBox tbMicro;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.TextBox tbLife;
		private System.Windows.Forms.Label label14;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Index in the shared request list where this control's single request lands; UpdateInfo
		/// sets it.
		/// </summary>
		int m_nr;

		ModuleCtrlItem m_moduleItem;

		public FobProcControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FobProcControl));
            this.tbVerInfo = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.tbFWver = new System.Windows.Forms.TextBox();
            this.tbFWDes = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.tbQualeliaVer = new System.Windows.Forms.TextBox();
            this.tbQualeliaDes = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.tbHWver = new System.Windows.Forms.TextBox();
            this.tbHWdes = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.tbIntPci = new System.Windows.Forms.TextBox();
            this.tbIntExt = new System.Windows.Forms.TextBox();
            this.tbIntMaster = new System.Windows.Forms.TextBox();
            this.lblIntControl = new System.Windows.Forms.Label();
            this.btReset = new System.Windows.Forms.Button();
            this.tbAddress = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.tbMicroId = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.tbMicro = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.tbLife = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // tbVerInfo
            // 
            resources.ApplyResources(this.tbVerInfo, "tbVerInfo");
            this.tbVerInfo.Name = "tbVerInfo";
            this.tbVerInfo.ReadOnly = true;
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // tbFWver
            // 
            resources.ApplyResources(this.tbFWver, "tbFWver");
            this.tbFWver.Name = "tbFWver";
            this.tbFWver.ReadOnly = true;
            // 
            // tbFWDes
            // 
            resources.ApplyResources(this.tbFWDes, "tbFWDes");
            this.tbFWDes.Name = "tbFWDes";
            this.tbFWDes.ReadOnly = true;
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // tbQualeliaVer
            // 
            resources.ApplyResources(this.tbQualeliaVer, "tbQualeliaVer");
            this.tbQualeliaVer.Name = "tbQualeliaVer";
            this.tbQualeliaVer.ReadOnly = true;
            // 
            // tbQualeliaDes
            // 
            resources.ApplyResources(this.tbQualeliaDes, "tbQualeliaDes");
            this.tbQualeliaDes.Name = "tbQualeliaDes";
            this.tbQualeliaDes.ReadOnly = true;
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // tbHWver
            // 
            resources.ApplyResources(this.tbHWver, "tbHWver");
            this.tbHWver.Name = "tbHWver";
            this.tbHWver.ReadOnly = true;
            // 
            // tbHWdes
            // 
            resources.ApplyResources(this.tbHWdes, "tbHWdes");
            this.tbHWdes.Name = "tbHWdes";
            this.tbHWdes.ReadOnly = true;
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // tbIntPci
            // 
            resources.ApplyResources(this.tbIntPci, "tbIntPci");
            this.tbIntPci.Name = "tbIntPci";
            this.tbIntPci.ReadOnly = true;
            // 
            // tbIntExt
            // 
            resources.ApplyResources(this.tbIntExt, "tbIntExt");
            this.tbIntExt.Name = "tbIntExt";
            this.tbIntExt.ReadOnly = true;
            // 
            // tbIntMaster
            // 
            resources.ApplyResources(this.tbIntMaster, "tbIntMaster");
            this.tbIntMaster.Name = "tbIntMaster";
            this.tbIntMaster.ReadOnly = true;
            // 
            // lblIntControl
            // 
            resources.ApplyResources(this.lblIntControl, "lblIntControl");
            this.lblIntControl.Name = "lblIntControl";
            // 
            // btReset
            // 
            resources.ApplyResources(this.btReset, "btReset");
            this.btReset.Name = "btReset";
            this.btReset.Click += new System.EventHandler(this.btReset_Click);
            // 
            // tbAddress
            // 
            resources.ApplyResources(this.tbAddress, "tbAddress");
            this.tbAddress.Name = "tbAddress";
            this.tbAddress.ReadOnly = true;
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // tbMicroId
            // 
            resources.ApplyResources(this.tbMicroId, "tbMicroId");
            this.tbMicroId.Name = "tbMicroId";
            this.tbMicroId.ReadOnly = true;
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // tbMicro
            // 
            resources.ApplyResources(this.tbMicro, "tbMicro");
            this.tbMicro.Name = "tbMicro";
            this.tbMicro.ReadOnly = true;
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // tbLife
            // 
            resources.ApplyResources(this.tbLife, "tbLife");
            this.tbLife.Name = "tbLife";
            this.tbLife.ReadOnly = true;
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // FobProcControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbFWDes);
            this.Controls.Add(this.label21);
            this.Controls.Add(this.tbQualeliaVer);
            this.Controls.Add(this.tbQualeliaDes);
            this.Controls.Add(this.tbMicroId);
            this.Controls.Add(this.label20);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.btReset);
            this.Controls.Add(this.tbHWver);
            this.Controls.Add(this.tbMicro);
            this.Controls.Add(this.tbAddress);
            this.Controls.Add(this.tbHWdes);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.tbIntPci);
            this.Controls.Add(this.tbLife);
            this.Controls.Add(this.tbIntExt);
            this.Controls.Add(this.tbVerInfo);
            this.Controls.Add(this.tbIntMaster);
            this.Controls.Add(this.label22);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.tbFWver);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.lblIntControl);
            this.Name = "FobProcControl";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		public void SetModuleItem(ModuleCtrlItem sel, IDiagnoseProvider idp)
		{
			m_moduleItem = sel;
			int id = (int)((FobDialogHelpers.MCI_fobm)sel).LinkNr;
			// The item is stored before this check, so UpdateInfo and the reset button still have
			// a link number when there is no provider; only the display boxes stay empty.
			if (idp == null)
			{
				return;
			}
			// get Hardware from microdiag
			byte[] buffer = idp.ReadMemory(id, 150, 10);
			// A null first read ends the method and leaves every box untouched.
			if (buffer == null)
				return;
			
			// Bytes 0-1 are a signed value multiplied by ten, so 25 shows "250". Bytes 2-9 are the
			// ID text.
			tbMicro.Text = (BitConverter.ToInt16(buffer,0)*10).ToString();
			tbMicroId.Text = TextHelper.AsciiBytesToString(buffer,2,8);
			// get memory size
			buffer = idp.ReadMemory(id, 192, 4);
			int memSize = BitConverter.ToInt32(buffer, 0);
			// Integer division by 1024 puts the size in tbAddress: 65536 bytes shows "64 KB" and
			// 1500 shows "1 KB".
			tbAddress.Text = String.Format("{0} KB", memSize/1024);
		
			// get interruptcontrol
			if (((FobDialogHelpers.MCI_fobm)sel).LinkNr==0)
			{
				buffer = idp.ReadMemory(id, 224, 1);
				// Bit 0 chooses Master or Slave. Bit 1 is shown only for a master, as external or
				// internal, and bit 2 is shown as enable or disable.
				tbIntMaster.Text = ((buffer[0] & 1) != 0) ? "Master" : "Slave";
				tbIntMaster.Visible = true;
				if ((buffer[0] & 1) != 0)
				{
                    tbIntExt.Text = ResourceStrings.Get(((buffer[0] & 2) != 0) ? "StrIntExternal" : "StrIntInternal");
					tbIntExt.Visible = true;
				}
				else tbIntExt.Visible = false;
				tbIntPci.Text = ResourceStrings.Get(((buffer[0] & 4) != 0) ? "StrIntEnable" : "StrIntDisable");
				tbIntPci.Visible = true;
				lblIntControl.Visible = true;
			}
			else
			{
				// Links other than 0 hide the whole interrupt group, including its label.
				tbIntMaster.Visible = false;
				tbIntExt.Visible = false;
				tbIntPci.Visible = false;
				lblIntControl.Visible = false;
			}
			// get type
			buffer = idp.ReadMemory(id, 64, 48);
			// The 48 bytes hold three 16-byte pairs, each a 12-byte description followed by a
			// 4-byte version: hardware, qualelia and firmware in turn.
			tbHWdes.Text = TextHelper.AsciiBytesToString(buffer, 0, 12);
			tbHWver.Text = TextHelper.AsciiBytesToString(buffer, 12, 4);
			tbQualeliaDes.Text = TextHelper.AsciiBytesToString(buffer, 16, 12);
			tbQualeliaVer.Text = TextHelper.AsciiBytesToString(buffer, 28, 4);
			tbFWDes.Text = TextHelper.AsciiBytesToString(buffer, 32, 12);
			tbFWver.Text = TextHelper.AsciiBytesToString(buffer, 44, 4);

			// get API version
			buffer = idp.ReadMemory(id, 256, 256);
			// The whole 256-byte block is converted as one string.
			tbVerInfo.Text = TextHelper.AsciiBytesToString(buffer);
		}

		public void UpdateInfo(ArrayList diagRequests)
		{
			// Taken before the Add, so it equals the index of the new request.
			m_nr = diagRequests.Count;
			int id = (int)((FobDialogHelpers.MCI_fobm)m_moduleItem).LinkNr;
            qualelia.DiagnoseRequest request = new qualelia.DiagnoseRequest();
            request.RequestType = DiagnoseRequestType.ReadMemory;

			request.Id = id;
			request.Offset = 0x80;
			request.Size = 2;
			diagRequests.Add(request);
		}

		public void OnHandleInfo(object[] result)
		{
			// Returns when the answer at m_nr has not arrived.
			if (result.Length < m_nr+1)
				return;

			// life counter
			byte[] diag = result[m_nr] as byte[];
			if (diag != null)
			{
				// Shows bytes 0-1 of the two-byte read as an unsigned value.
				tbLife.Update(BitConverter.ToUInt16(diag, 0));
			}
		}

		private void btReset_Click(object sender, System.EventArgs e)
		{
			// Resets through the shared processor options, using the link number of the stored
			// item.
			FobProcessorOptions.Instance.ResetPF(
				(int)((FobDialogHelpers.MCI_fobm)m_moduleItem).LinkNr);
		}
	}
}
