/*
 * Shows which owner currently holds a device and whether that owner holds a lock on it. SetDevice
 * stores the device name and queries the diagnose server at once, and the Refresh button repeats
 * the same query. A failed query shows the error message, or "?", on the control background with
 * no tooltip. A successful one shows the owner's name, adding a locked suffix when the device is
 * locked, and colours the box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using qualelia;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.Client;

namespace qualelia.Client.IoManager.qualeliaNetE
{
    public class qualeliaNetEOwnerDiagControl : UserControl
    {
        private string m_device;

        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public qualeliaNetEOwnerDiagControl()
        {
            InitializeComponent();
        }

        public void SetDevice(string device)
        {
            m_device = device;
            RefreshOwner();
        }

        private void RefreshOwner()
        {
            qualeliaNetE_OwnerStamp owner = null;
            // If the provider is not an IDiagnoseProvider3, owner stays null and the box shows
            // "?".
            IDiagnoseProvider3 diag = IoManPropPaneHelpers.Instance.GetConfigurationAndDiagnostic(false) as IDiagnoseProvider3;
            if (diag != null)
            {
                using (new WaitCursor())
                {
                    owner = diag.DoCommandEx(DiagCommandType.DCT_IBANETE_GET_OWNER, m_device) as qualeliaNetE_OwnerStamp;
                }
            }

            // Any non-null ErrorMsg counts as a failure, even when an owner stamp was returned.
            if (owner == null || owner.ErrorMsg != null)
            {
                m_tbOwner.Text = (owner != null ? owner.ErrorMsg : null) ?? "?";
                m_tbOwner.BackColor = SystemColors.Control;
                m_toolTip.SetToolTip(m_tbOwner, null);
                return;
            }

            m_tbOwner.Text = owner.Locked ? owner.DisplayName + " (" + IOManagerResources.qualeliaNetE_Locked + ")" : owner.DisplayName;
            // Match is checked first, so a locked device whose owner matches still shows
            // LimeGreen. Red means locked without a match, and orange means unlocked without a
            // match.
            m_tbOwner.BackColor = owner.Match ? Color.LimeGreen : owner.Locked ? Color.Red : Color.Orange;
            m_toolTip.SetToolTip(m_tbOwner, IOManagerResources.qualeliaNetE_OwnerToolTip);
        }

        private void OnRefreshClick(object sender, EventArgs e)
        {
            RefreshOwner();
        }

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(qualeliaNetEOwnerDiagControl));
            this.m_gbOwner = new System.Windows.Forms.GroupBox();
            this.m_btRefresh = new System.Windows.Forms.Button();
            this.m_tbOwner = new System.Windows.Forms.TextBox();
            this.m_label = new System.Windows.Forms.Label();
            this.m_toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_gbOwner.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_gbOwner
            // 
            this.m_gbOwner.Controls.Add(this.m_btRefresh);
            this.m_gbOwner.Controls.Add(this.m_tbOwner);
            this.m_gbOwner.Controls.Add(this.m_label);
            resources.ApplyResources(this.m_gbOwner, "gbOwner");
            this.m_gbOwner.Name = "gbOwner";
            this.m_gbOwner.TabStop = false;
            // 
            // m_btRefresh
            // 
            resources.ApplyResources(this.m_btRefresh, "btRefresh");
            this.m_btRefresh.Name = "btRefresh";
            this.m_btRefresh.UseVisualStyleBackColor = true;
            this.m_btRefresh.Click += new System.EventHandler(this.OnRefreshClick);
            // 
            // m_tbOwner
            // 
            resources.ApplyResources(this.m_tbOwner, "tbOwner");
            this.m_tbOwner.Name = "tbOwner";
            this.m_tbOwner.ReadOnly = true;
            // 
            // m_label
            // 
            resources.ApplyResources(this.m_label, "label1");
            this.m_label.Name = "label1";
            // 
            // m_toolTip
            // 
            this.m_toolTip.AutoPopDelay = 30000;
            this.m_toolTip.InitialDelay = 500;
            this.m_toolTip.ReshowDelay = 100;
            // 
            // qualeliaNetEOwnerDiagControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_gbOwner);
            this.Name = "qualeliaNetEOwnerDiagControl";
            this.m_gbOwner.ResumeLayout(false);
            this.m_gbOwner.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox m_gbOwner;
        private System.Windows.Forms.Button m_btRefresh;
        private System.Windows.Forms.TextBox m_tbOwner;
        private System.Windows.Forms.Label m_label;
        private System.Windows.Forms.ToolTip m_toolTip;
    }
}
