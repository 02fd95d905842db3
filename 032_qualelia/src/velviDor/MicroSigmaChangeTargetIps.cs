/*
 * Shows a fixed dialog for editing target IP addresses, netmasks, the configuration port and the
 * Ethernet adapter. The constructor that takes an iocdl fills the text boxes from its fields, and
 * the read-only properties hand the edited text back to the caller after the dialog closes. On OK,
 * a fresh iocdl is built from the X1/F1 addresses, netmasks and adapter, and its ioca method is
 * given the local IP list to find MatchingLocalIp. The dialog closes with OK only when a match is
 * found or the user accepts going on without one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace velviDor
{
	public class MicroSigmaChangeTargetIps : Form
	{
		public MicroSigmaChangeTargetIps()
		{
			InitializeComponent();
		}

		readonly List<string> m_localIps;


		public MicroSigmaChangeTargetIps(iocdl settings, List<string> localIps)
			: this()
		{
			m_localIps = localIps;

			// Runs before any field is read, so the text boxes show the values as they stand after
			// this call.
			settings.ioca();

			this.tbIpX1.Text = settings.iocu;
			this.tbNetmaskX1.Text = settings.iocv;
			this.tbIpF1.Text = settings.iocw;
			this.tbNetmaskF1.Text = settings.iocx;

			this.tbMicroSigmaIp.Text = settings.iocy;
			this.tbConfigPort.Text = settings.iocz.ToString();

			// Only the exact string fm1-mac4 selects the first entry; any other value, null
			// included, selects the second, and EthernetAdapter maps the index back the same way.
			cbEthernetAdapter.SelectedIndex = settings.ioct == @"fm1-mac4" ? 0 : 1;
		}

		public string IpX1
		{
			get
			{
				return this.tbIpX1.Text;
			}
		}

		public string NetmaskX1
		{
			get
			{
				return this.tbNetmaskX1.Text;
			}
		}

		public string IpF1
		{
			get
			{
				return this.tbIpF1.Text;
			}
		}

		public string NetmaskF1
		{
			get
			{
				return this.tbNetmaskF1.Text;
			}
		}


		public string MicroSigmaIp
		{
			get
			{
				return this.tbMicroSigmaIp.Text;
			}
		}


		/// <summary>
		/// Returns -1 when the text is not a whole number, for example an empty box, so callers
		/// must check for it.
		/// </summary>
		public int ConfigPort 
		{
			get
			{
				int result;
				if(!int.TryParse(this.tbConfigPort.Text, out result))
					result = -1;
				return result;
			}
		}

		public string EthernetAdapter 
		{
			get
			{
				return cbEthernetAdapter.SelectedIndex == 0 ? @"fm1-mac4" : @"fm1-mac9";
			}
		}

		public string MicroSigmaAddress
		{
			// Reads the same text box as MicroSigmaIp.
			get { return this.tbMicroSigmaIp.Text; }
		}

		string m_matchingLocalIp;

		public string MatchingLocalIp
		{
			get
			{
				return m_matchingLocalIp;
			}
			private set
			{
				m_matchingLocalIp = value;
			}
		}


		string m_secondLocalIp;

		public string SecondLocalIp
		{
			get
			{
				return m_secondLocalIp;
			}
			private set
			{
				m_secondLocalIp = value;
			}
		}

		void btOK_Click(object sender, EventArgs e)
		{
			// Only the X1/F1 fields and the adapter are set here; the port and MicroSigma IP are
			// read by the caller through the properties.
			iocdl settings = new iocdl();


			settings.iocu = IpX1;
			settings.iocv = NetmaskX1;
			settings.iocw = IpF1;
			settings.iocx = NetmaskF1;
	
			settings.ioct = EthernetAdapter;


			// A null or empty result means no local IP matched and leads to the warning below.
			MatchingLocalIp = settings.ioca(m_localIps);


			if (String.IsNullOrEmpty(MatchingLocalIp))
			{
				if(MessageBox.Show(@"No matching local IP found. Continue with setting anyway?", @"No matching IP", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
				{
					// None keeps the form open so the user can correct the values.
					DialogResult = DialogResult.None;
					return;
				}
			}

			DialogResult = DialogResult.OK;
		}

		void btCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MicroSigmaChangeTargetIps));
			this.btCancel = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.tbNetmaskF1 = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.tbIpF1 = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.tbNetmaskX1 = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.cbEthernetAdapter = new System.Windows.Forms.ComboBox();
			this.label9 = new System.Windows.Forms.Label();
			this.tbConfigPort = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.tbIpX1 = new System.Windows.Forms.TextBox();
			this.lbIP = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.tbMicroSigmaIp = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// btCancel
			// 
			resources.ApplyResources(this.btCancel, "btCancel");
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Name = "btCancel";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// btOK
			// 
			resources.ApplyResources(this.btOK, "btOK");
			this.btOK.Name = "btOK";
			this.btOK.UseVisualStyleBackColor = true;
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.tbNetmaskF1);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.tbIpF1);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.tbNetmaskX1);
			this.groupBox1.Controls.Add(this.label10);
			this.groupBox1.Controls.Add(this.cbEthernetAdapter);
			this.groupBox1.Controls.Add(this.label9);
			this.groupBox1.Controls.Add(this.tbConfigPort);
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Controls.Add(this.tbIpX1);
			this.groupBox1.Controls.Add(this.lbIP);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// tbNetmaskF1
			// 
			resources.ApplyResources(this.tbNetmaskF1, "tbNetmaskF1");
			this.tbNetmaskF1.Name = "tbNetmaskF1";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// tbIpF1
			// 
			resources.ApplyResources(this.tbIpF1, "tbIpF1");
			this.tbIpF1.Name = "tbIpF1";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// tbNetmaskX1
			// 
			resources.ApplyResources(this.tbNetmaskX1, "tbNetmaskX1");
			this.tbNetmaskX1.Name = "tbNetmaskX1";
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// cbEthernetAdapter
			// 
			this.cbEthernetAdapter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbEthernetAdapter.FormattingEnabled = true;
			resources.ApplyResources(this.cbEthernetAdapter, "cbEthernetAdapter");
			this.cbEthernetAdapter.Items.AddRange(new object[] {
				resources.GetString("cbEthernetAdapter.Items"),
				resources.GetString("cbEthernetAdapter.Items1")});
			this.cbEthernetAdapter.Name = "cbEthernetAdapter";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// tbConfigPort
			// 
			resources.ApplyResources(this.tbConfigPort, "tbConfigPort");
			this.tbConfigPort.Name = "tbConfigPort";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// tbIpX1
			// 
			resources.ApplyResources(this.tbIpX1, "tbIpX1");
			this.tbIpX1.Name = "tbIpX1";
			// 
			// lbIP
			// 
			resources.ApplyResources(this.lbIP, "lbIP");
			this.lbIP.Name = "lbIP";
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.tbMicroSigmaIp);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// tbMicroSigmaIp
			// 
			resources.ApplyResources(this.tbMicroSigmaIp, "tbMicroSigmaIp");
			this.tbMicroSigmaIp.Name = "tbMicroSigmaIp";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// MicroSigmaChangeTargetIps
			// 
			this.AcceptButton = this.btOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MicroSigmaChangeTargetIps";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
		}

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox cbEthernetAdapter;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox tbConfigPort;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox tbIpX1;
		private System.Windows.Forms.Label lbIP;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox tbMicroSigmaIp;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbNetmaskF1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox tbIpF1;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox tbNetmaskX1;
		private System.Windows.Forms.Label label10;
	}
}
