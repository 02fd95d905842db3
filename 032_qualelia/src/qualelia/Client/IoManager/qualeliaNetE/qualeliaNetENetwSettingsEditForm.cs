/*
 * A dialog for a device's network name, IP address, subnet, gateway and DHCP flag. SetData must
 * run before the dialog is shown. It builds the working DeviceInfo, fills the controls and decides
 * from the owner stamp whether the settings may be edited. OnOK checks the host name, writes the
 * controls back into DeviceInfo and closes with OK when editing was allowed, or with Ignore when
 * it was not. Afterwards the caller reads DeviceInfo and Locked.
 */
using System;
using System.Windows.Forms;

using qualelia.IoConfiguration;
using qualelia.Client;

namespace qualelia.Client.IoManager.qualeliaNetE
{
    public class qualeliaNetENetwSettingsEditForm : Form
    {
        private qualeliaLAND_DeviceInfo m_deviceInfo;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public qualeliaNetENetwSettingsEditForm()
        {
            InitializeComponent();
        }

        public qualeliaLAND_DeviceInfo DeviceInfo
        {
            get { return m_deviceInfo; }
        }

        public bool Locked
        {
            get { return m_ckLocked.Checked; }
        }

        public void SetData(qualeliaLAND_DeviceInfo info, qualeliaNetE_OwnerStamp owner)
        {
            // Works on a new instance built from info. OnOK writes into this instance, never into
            // info itself.
            m_deviceInfo = new qualeliaLAND_DeviceInfo(info);
            m_tbOwner.Text = (owner != null ? owner.DisplayName : null) ?? "";
            m_ckLocked.Checked = owner != null ? owner.Locked : false;
            // Editing is allowed only when an owner stamp exists and the device is either unlocked
            // or already owned by the match. Examples: a null owner disables editing, locked with
            // Match true enables it, and locked with Match false disables it.
            m_pnlSettings.Enabled = owner != null && (!owner.Locked || owner.Match);
            // The Locked checkbox can be changed only when the settings themselves are editable.
            m_ckLocked.Enabled = m_pnlSettings.Enabled;
            m_tbNetName.Text = m_deviceInfo.NetName;
            m_iacIPAddress.IPAddress = m_deviceInfo.IpAddress;
            m_iacSubnet.IPAddress = m_deviceInfo.Subnet;
            m_iacGateway.IPAddress = m_deviceInfo.Gateway;
            // When UseDHCP is true, this raises CheckedChanged and OnDHCPChanged disables the
            // address fields. When it is false, the fields keep their current enabled state.
            m_ckDHCP.Checked = m_deviceInfo.UseDHCP;
        }

        /// <summary>
        /// DHCP only disables the three address fields. OnOK still saves whatever values they hold.
        /// </summary>
        private void OnDHCPChanged(object sender, EventArgs e)
        {
            bool dhcp = m_ckDHCP.Checked;
            m_iacIPAddress.Enabled = !dhcp;
            m_iacSubnet.Enabled = !dhcp;
            m_iacGateway.Enabled = !dhcp;
        }

        private void OnOK(object sender, EventArgs e)
        {
            // An invalid host name shows an error and returns without setting DialogResult. The OK
            // button has no DialogResult of its own, so the dialog stays open.
            if (!qualelia.Utility.Network.IsValidHostname(m_tbNetName.Text))
            {
                MessageBox.Show(this, string.Format(IOManagerResources.qualeliaNetE_InvalidHostName, m_tbNetName.Text), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            m_deviceInfo.NetName = m_tbNetName.Text;
            m_deviceInfo.IpAddress = m_iacIPAddress.IPAddress;
            m_deviceInfo.Subnet = m_iacSubnet.IPAddress;
            m_deviceInfo.Gateway = m_iacGateway.IPAddress;
            m_deviceInfo.UseDHCP = m_ckDHCP.Checked;
            // The returned result is Ignore when editing was not allowed, even though the fields
            // were already written into DeviceInfo.
            DialogResult = m_pnlSettings.Enabled ? DialogResult.OK : DialogResult.Ignore;
        }

        private void OnCancel(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(qualeliaNetENetwSettingsEditForm));
            this.m_btOK = new System.Windows.Forms.Button();
            this.m_btCancel = new System.Windows.Forms.Button();
            this.m_iacIPAddress = new qualelia.View.Utility.IPAddressControl();
            this.m_iacSubnet = new qualelia.View.Utility.IPAddressControl();
            this.m_iacGateway = new qualelia.View.Utility.IPAddressControl();
            this.m_label1 = new System.Windows.Forms.Label();
            this.m_label2 = new System.Windows.Forms.Label();
            this.m_label3 = new System.Windows.Forms.Label();
            this.m_label4 = new System.Windows.Forms.Label();
            this.m_tbNetName = new System.Windows.Forms.TextBox();
            this.m_ckDHCP = new System.Windows.Forms.CheckBox();
            this.m_tbOwner = new System.Windows.Forms.TextBox();
            this.m_label5 = new System.Windows.Forms.Label();
            this.m_pnlSettings = new System.Windows.Forms.Panel();
            this.m_ckLocked = new System.Windows.Forms.CheckBox();
            this.m_pnlSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_btOK
            // 
            resources.ApplyResources(this.m_btOK, "btOK");
            this.m_btOK.Name = "btOK";
            this.m_btOK.UseVisualStyleBackColor = true;
            this.m_btOK.Click += new System.EventHandler(this.OnOK);
            // 
            // m_btCancel
            // 
            resources.ApplyResources(this.m_btCancel, "btCancel");
            this.m_btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btCancel.Name = "btCancel";
            this.m_btCancel.UseVisualStyleBackColor = true;
            this.m_btCancel.Click += new System.EventHandler(this.OnCancel);
            // 
            // m_iacIPAddress
            // 
            this.m_iacIPAddress.AllowInternalTab = false;
            this.m_iacIPAddress.AutoHeight = true;
            this.m_iacIPAddress.BackColor = System.Drawing.SystemColors.Window;
            this.m_iacIPAddress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_iacIPAddress.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.m_iacIPAddress.IPAddress = ((System.Net.IPAddress)(resources.GetObject("iacIPAddress.IPAddress")));
            resources.ApplyResources(this.m_iacIPAddress, "iacIPAddress");
            this.m_iacIPAddress.Name = "iacIPAddress";
            this.m_iacIPAddress.ReadOnly = false;
            // 
            // m_iacSubnet
            // 
            this.m_iacSubnet.AllowInternalTab = false;
            this.m_iacSubnet.AutoHeight = true;
            this.m_iacSubnet.BackColor = System.Drawing.SystemColors.Window;
            this.m_iacSubnet.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_iacSubnet.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.m_iacSubnet.IPAddress = ((System.Net.IPAddress)(resources.GetObject("iacSubnet.IPAddress")));
            resources.ApplyResources(this.m_iacSubnet, "iacSubnet");
            this.m_iacSubnet.Name = "iacSubnet";
            this.m_iacSubnet.ReadOnly = false;
            // 
            // m_iacGateway
            // 
            this.m_iacGateway.AllowInternalTab = false;
            this.m_iacGateway.AutoHeight = true;
            this.m_iacGateway.BackColor = System.Drawing.SystemColors.Window;
            this.m_iacGateway.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_iacGateway.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.m_iacGateway.IPAddress = ((System.Net.IPAddress)(resources.GetObject("iacGateway.IPAddress")));
            resources.ApplyResources(this.m_iacGateway, "iacGateway");
            this.m_iacGateway.Name = "iacGateway";
            this.m_iacGateway.ReadOnly = false;
            // 
            // m_label1
            // 
            resources.ApplyResources(this.m_label1, "label1");
            this.m_label1.Name = "label1";
            // 
            // m_label2
            // 
            resources.ApplyResources(this.m_label2, "label2");
            this.m_label2.Name = "label2";
            // 
            // m_label3
            // 
            resources.ApplyResources(this.m_label3, "label3");
            this.m_label3.Name = "label3";
            // 
            // m_label4
            // 
            resources.ApplyResources(this.m_label4, "label4");
            this.m_label4.Name = "label4";
            // 
            // m_tbNetName
            // 
            resources.ApplyResources(this.m_tbNetName, "tbNetName");
            this.m_tbNetName.Name = "tbNetName";
            // 
            // m_ckDHCP
            // 
            resources.ApplyResources(this.m_ckDHCP, "ckDHCP");
            this.m_ckDHCP.Name = "ckDHCP";
            this.m_ckDHCP.UseVisualStyleBackColor = true;
            this.m_ckDHCP.CheckedChanged += new System.EventHandler(this.OnDHCPChanged);
            // 
            // m_tbOwner
            // 
            resources.ApplyResources(this.m_tbOwner, "tbOwner");
            this.m_tbOwner.Name = "tbOwner";
            this.m_tbOwner.ReadOnly = true;
            // 
            // m_label5
            // 
            resources.ApplyResources(this.m_label5, "label5");
            this.m_label5.Name = "label5";
            // 
            // m_pnlSettings
            // 
            resources.ApplyResources(this.m_pnlSettings, "pnlSettings");
            this.m_pnlSettings.Controls.Add(this.m_tbNetName);
            this.m_pnlSettings.Controls.Add(this.m_iacIPAddress);
            this.m_pnlSettings.Controls.Add(this.m_iacSubnet);
            this.m_pnlSettings.Controls.Add(this.m_iacGateway);
            this.m_pnlSettings.Controls.Add(this.m_ckDHCP);
            this.m_pnlSettings.Controls.Add(this.m_label1);
            this.m_pnlSettings.Controls.Add(this.m_label2);
            this.m_pnlSettings.Controls.Add(this.m_label4);
            this.m_pnlSettings.Controls.Add(this.m_label3);
            this.m_pnlSettings.Name = "pnlSettings";
            // 
            // m_ckLocked
            // 
            resources.ApplyResources(this.m_ckLocked, "ckLocked");
            this.m_ckLocked.Name = "ckLocked";
            this.m_ckLocked.UseVisualStyleBackColor = true;
            // 
            // qualeliaNetENetwSettingsEditForm
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.m_btOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btCancel;
            this.Controls.Add(this.m_ckLocked);
            this.Controls.Add(this.m_pnlSettings);
            this.Controls.Add(this.m_label5);
            this.Controls.Add(this.m_tbOwner);
            this.Controls.Add(this.m_btCancel);
            this.Controls.Add(this.m_btOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "qualeliaNetENetwSettingsEditForm";
            this.ShowInTaskbar = false;
            this.m_pnlSettings.ResumeLayout(false);
            this.m_pnlSettings.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button m_btOK;
        private System.Windows.Forms.Button m_btCancel;
        private qualelia.View.Utility.IPAddressControl m_iacIPAddress;
        private qualelia.View.Utility.IPAddressControl m_iacSubnet;
        private qualelia.View.Utility.IPAddressControl m_iacGateway;
        private System.Windows.Forms.Label m_label1;
        private System.Windows.Forms.Label m_label2;
        private System.Windows.Forms.Label m_label3;
        private System.Windows.Forms.Label m_label4;
        private System.Windows.Forms.TextBox m_tbNetName;
        private System.Windows.Forms.CheckBox m_ckDHCP;
        private System.Windows.Forms.TextBox m_tbOwner;
        private System.Windows.Forms.Label m_label5;
        private System.Windows.Forms.Panel m_pnlSettings;
        private System.Windows.Forms.CheckBox m_ckLocked;
    }
}
