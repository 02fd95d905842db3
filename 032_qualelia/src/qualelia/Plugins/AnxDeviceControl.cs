/*
 * Adds three links to a device property page: one writes the device's stored configuration, one
 * writes a configuration with no block connections, and one passes the device's iocb value to
 * iomvd.ioma.ioma. The write link first runs CheckEnabled, which may close a symbol module browser
 * and then validates the device, showing the collected messages on failure. The disable link skips
 * that check. Both writes go through PerformWrite, which sends the configuration and a
 * message-collecting form to the diagnose provider and reports the outcome in a dialog or message
 * box.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Plugins
{
	/// <summary>
	/// Summary description for AnxDeviceControl.
	/// </summary>
	class AnxDeviceControl : iomjl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Holds the three links; InitializeComponent adds it to iomcw and brings it to the front
		/// of that container's children.
		/// </summary>
		private iomw addPanel;
		private System.Windows.Forms.LinkLabel linkLoadAdb;
		private System.Windows.Forms.LinkLabel linkDisable;
		private System.Windows.Forms.LinkLabel linkWrite;

		public AnxDeviceControl() : base()
		{
			InitializeComponent();
            this.linkWrite.Text = global::iomf.ioma("DPMSWriteConfig");
            // The link area is set after the looked-up text is assigned, so the whole new string
            // is clickable.
            this.linkWrite.LinkArea = new System.Windows.Forms.LinkArea(0, this.linkWrite.Text.Length);

            this.iomdd.iomc = false;
            this.iomde.iomc = false;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnxDeviceControl));
            this.addPanel = new iomw();
            this.linkDisable = new System.Windows.Forms.LinkLabel();
            this.linkLoadAdb = new System.Windows.Forms.LinkLabel();
            this.linkWrite = new System.Windows.Forms.LinkLabel();
            this.iomcv.SuspendLayout();
            this.iomcw.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iomcy)).BeginInit();
            this.iomdb.SuspendLayout();
            this.iomdc.SuspendLayout();
            this.addPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // iomcv
            // 
            this.iomcv.Controls.SetChildIndex(this.iomcw, 0);
            // 
            // iomcw
            // 
            this.iomcw.Controls.Add(this.addPanel);
            this.iomcw.Controls.SetChildIndex(this.iomcx, 0);
            this.iomcw.Controls.SetChildIndex(this.iomcy, 0);
            this.iomcw.Controls.SetChildIndex(this.addPanel, 0);
            // 
            // propGrid
            // 
            resources.ApplyResources(this.iomcx, "propGrid");
            // 
            // addPanel
            // 
            resources.ApplyResources(this.addPanel, "addPanel");
            this.addPanel.ioma = System.Drawing.SystemColors.ControlDark;
            this.addPanel.Controls.Add(this.linkDisable);
            this.addPanel.Controls.Add(this.linkLoadAdb);
            this.addPanel.Controls.Add(this.linkWrite);
            this.addPanel.Name = "addPanel";
            // 
            // linkDisable
            // 
            resources.ApplyResources(this.linkDisable, "linkDisable");
            this.linkDisable.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.linkDisable.LinkColor = System.Drawing.Color.Blue;
            this.linkDisable.Name = "linkDisable";
            this.linkDisable.TabStop = true;
            this.linkDisable.UseCompatibleTextRendering = true;
            this.linkDisable.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkDisable_LinkClicked);
            // 
            // linkLoadAdb
            // 
            resources.ApplyResources(this.linkLoadAdb, "linkLoadAdb");
            this.linkLoadAdb.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.linkLoadAdb.LinkColor = System.Drawing.Color.Blue;
            this.linkLoadAdb.Name = "linkLoadAdb";
            this.linkLoadAdb.TabStop = true;
            this.linkLoadAdb.UseCompatibleTextRendering = true;
            this.linkLoadAdb.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLoadAdb_LinkClicked);
            // 
            // linkWrite
            // 
            resources.ApplyResources(this.linkWrite, "linkWrite");
            this.linkWrite.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.linkWrite.LinkColor = System.Drawing.Color.Blue;
            this.linkWrite.Name = "linkWrite";
            this.linkWrite.TabStop = true;
            this.linkWrite.UseCompatibleTextRendering = true;
            this.linkWrite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkWrite_LinkClicked);
            // 
            // AnxDeviceControl
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "AnxDeviceControl";
            this.iomcv.ResumeLayout(false);
            this.iomcw.ResumeLayout(false);
            this.iomcw.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iomcy)).EndInit();
            this.iomdb.ResumeLayout(false);
            this.iomdc.ResumeLayout(false);
            this.addPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Compared with each module's iojn in CheckEnabled, after casting to ModuleType.
        /// </summary>
        const int ANX_SYMBOL_MODULE = 107;

        /// <summary>
        /// Returns whether device validation passes. Before validating, it handles the first
        /// enabled module whose iojn matches ANX_SYMBOL_MODULE: if iomvd.ioma.iomv(false) returns
        /// true and the main form's iomt holds a PcLinkSymbolModuleControl, that control's browser
        /// is closed. Every branch then leaves the loop, so at most one module is handled and
        /// validation runs whatever the outcome.
        /// </summary>
        bool CheckEnabled()
        {
            iocoi device = (iocoi)this.iomcz;
            foreach (iocalv module in device.iodr)
            {
                if (module.Enabled && module.iojn == (qualelia.IoConfiguration.ModuleType)ANX_SYMBOL_MODULE)
                {
                    if (!iomvd.ioma.iomv(false))
                        break;
                    else
                    {
                        qualelia.Client.IoManager.PcLinkSymbolModuleControl symbolCtrl = iomjp.ape.iomt["PcLinkSymbolModuleControl"] as qualelia.Client.IoManager.PcLinkSymbolModuleControl;
                        if (symbolCtrl == null)
                            break;
                        else
                            symbolCtrl.CloseBrowser();
                    }
                    break;
                }
            }
            using (qualelia.Client.IoManager.SimpleValidationForm cb = new qualelia.Client.IoManager.SimpleValidationForm(global::iomf.ioma("AnxValidation"), global::iomf.dyf("anx.ico")))
            {

                // ioccc fills the validation form. iomag and iomai run whether it passed or not,
                // and the form is shown only on failure, modal to the main form.
                bool ok = device.ioccc(cb, false);

                this.iomag();
                this.iomai();
                if (!ok)
                    cb.ShowDialog(iomjp.ape);

                return ok;
            }
        }

        private void linkWrite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // iomay runs before the check, so it takes effect even when the write is abandoned.
            this.iomay();
            if (!CheckEnabled())
                return;

            iocoi device = (iocoi)this.iomcz;
            PerformWrite(device.iocgp);
        }

        private void linkDisable_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            iocoi device = (iocoi)this.iomcz;

            // Builds a configuration from the device's IP address and its iocoj.ioca value, with
            // an empty block connection array. It is written without the CheckEnabled validation
            // that the write link performs.
            qualelia.IoConfiguration.CAnxConfig anxConfig = new qualelia.IoConfiguration.CAnxConfig(
                device.IpAddress, iocoj.ioca(device.IpAddress), 1, new qualelia.IoConfiguration.CAnxBlockConnection[0]);
            PerformWrite(anxConfig);
        }

        /// <summary>
        /// Writes a through the provider returned by iomjp.ape.iomhb(true); if that is not an
        /// IDiagnoseProvider3, the method returns without any message. The options list holds the
        /// configuration first and the validation form second.
        /// </summary>
        void PerformWrite(qualelia.IoConfiguration.CAnxConfig a)
        {
            try
            {
                qualelia.IDiagnoseProvider3 provider = iomjp.ape.iomhb(true) as qualelia.IDiagnoseProvider3;
                if (provider == null)
                    return;

                using (new qualelia.Utility.WaitCursor())
                {
                    using (qualelia.Client.IoManager.SimpleValidationForm z = new qualelia.Client.IoManager.SimpleValidationForm(global::iomf.ioma("AnxValidation"), global::iomf.dyf("anx.ico")))
                    {
                        ArrayList options = new ArrayList();
                        options.Add(a);
                        options.Add(z);
                        bool doCommandOk = provider.DoCommand(qualelia.DiagCommandType.WriteAnxConfig, options);
                        // Both the command result and the collected message type must be ok;
                        // otherwise the collected messages are shown and the success box is
                        // skipped.
                        // ok: no message was reported (the form's result is the worst type reported, 0 without one).
                        if (!doCommandOk || z.ResultType != qualelia.qualeliaMessageType.Debug)
                        {
                            z.ShowDialog(iomjp.ape);
                            return;
                        }
                    }
                }
                // Reached only on success and after the using blocks end, so the wait cursor is
                // gone and the form is disposed before the box appears.
                MessageBox.Show(global::iomf.ioma("DPMSWriteOk"));
            }
            catch (Exception ex)
            {
                // Any exception from the provider lookup or the command is shown as an error box
                // captioned with the main form's text.
                MessageBox.Show(this, ex.Message, iomjp.ape.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
        }

        private void linkLoadAdb_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            iomvd.ioma.ioma(((iocoi)this.iomcz).iocb);
        }
    }
}
