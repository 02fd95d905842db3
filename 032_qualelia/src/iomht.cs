/*
 * Module control that adds a panel with an "Update signals" link. The link is enabled only while
 * iomcz is not read-only, and this is re-evaluated in ionk. Clicking the link sends a
 * Configuration request to the IP of the module's ioed, loads the XML reply into the module
 * through ioca, refreshes with iomr and reports success. An empty reply ends silently. Errors are
 * logged with the module name and shown.
 */
using System;
using System.Windows.Forms;

using qualelia;
using qualelia.Client;
using qualelia.Utility;
using qualelia.IoConfiguration;

internal class iomht : iomjl {
	private iomw addPanel;

	private LinkLabel linkUpdateSignals;

	private System.ComponentModel.IContainer components = null;

	public iomht() {
		InitializeComponent();
		linkUpdateSignals.Text = iomf.ioma("UpdateSignals");
		// The designer sets a LinkArea of (0, 30). It is reset to the full length of the localized
		// text so the whole label is clickable.
		linkUpdateSignals.LinkArea = new LinkArea(0, linkUpdateSignals.Text.Length);
	}

	protected override void Dispose(bool disposing) {
		if (disposing && components != null) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent() {
		this.components = new System.ComponentModel.Container();
		this.addPanel = new iomw();
		this.linkUpdateSignals = new System.Windows.Forms.LinkLabel();
		this.iomcv.SuspendLayout();
		this.iomcw.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.iomcy)).BeginInit();
		this.iomdb.SuspendLayout();
		this.iomdc.SuspendLayout();
		this.addPanel.SuspendLayout();
		this.SuspendLayout();
		// 
		// tabControl1
		// 
		this.iomcv.Controls.SetChildIndex(this.iomcw, 0);
		// 
		// modTab
		// 
		this.iomcw.Controls.Add(this.addPanel);
		this.iomcw.Controls.SetChildIndex(this.addPanel, 0);
		this.iomcw.Controls.SetChildIndex(this.iomcx, 0);
		this.iomcw.Controls.SetChildIndex(this.iomcy, 0);
		// 
		// propGrid
		// 
		this.iomcx.Size = new System.Drawing.Size(338, 461);
		// 
		// addPanel
		// 
		this.addPanel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.addPanel.ioma = System.Drawing.SystemColors.ControlDark;
		this.addPanel.Controls.Add(this.linkUpdateSignals);
		this.addPanel.Location = new System.Drawing.Point(16, 472);
		this.addPanel.Name = "addPanel";
		this.addPanel.Size = new System.Drawing.Size(338, 32);
		this.addPanel.TabIndex = 6;
		// 
		// linkUpdateSignals
		// 
		this.linkUpdateSignals.AutoSize = true;
		this.linkUpdateSignals.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		this.linkUpdateSignals.LinkArea = new System.Windows.Forms.LinkArea(0, 30);
		this.linkUpdateSignals.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
		this.linkUpdateSignals.Location = new System.Drawing.Point(3, 8);
		this.linkUpdateSignals.Name = "linkUpdateSignals";
		this.linkUpdateSignals.Size = new System.Drawing.Size(79, 17);
		this.linkUpdateSignals.TabIndex = 1;
		this.linkUpdateSignals.TabStop = true;
		this.linkUpdateSignals.Text = "Update signals";
		this.linkUpdateSignals.UseCompatibleTextRendering = true;
		this.linkUpdateSignals.Click += new System.EventHandler(this.linkUpdateSignals_Click);
		// 
		// PaduSitSoftModuleControl
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.Name = "PaduSitSoftModuleControl";
		this.iomcv.ResumeLayout(false);
		this.iomcw.ResumeLayout(false);
		this.iomcw.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.iomcy)).EndInit();
		this.iomdb.ResumeLayout(false);
		this.iomdc.ResumeLayout(false);
		this.addPanel.ResumeLayout(false);
		this.addPanel.PerformLayout();
		this.ResumeLayout(false);
	}

	protected override void ionk() {
		base.ionk();
		linkUpdateSignals.Enabled = !iomcz.IsReadOnly;
	}

	public override void ionl(IDiagnoseProvider diagnose) {
	}

	private void linkUpdateSignals_Click(object sender, EventArgs e) {
		IDiagnoseProvider3 diagnose = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
		if (diagnose == null) {
			return;
		}
		using (new WaitCursor()) {
			try {
				// If iomcz is not an iocaqv, this cast throws InvalidCastException, which the
				// catch below logs and shows.
				iocaqv sft = (iocaqv)iomcz;
                SendXmlFileArgs args = new SendXmlFileArgs(sft.ioed.IpAddress, 62201, "<?xml version=\"1.0\" encoding=\"utf-8\" ?><Configuration />", TimeSpan.FromSeconds(10), false);
                string text = diagnose.DoCommandEx(DiagCommandType.SendXmlFile, args) as string;
				if (string.IsNullOrEmpty(text)) {
					return;
				}
				System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
				xmlDocument.LoadXml(text);
				sft.ioca(xmlDocument);
				iomr();
				MessageBox.Show(iomf.ioma("UpdateSignalsOk"));
			} catch (Exception ex) {
				qualelia.Logging.qualeliaLogger.DebugFormat("Error updating signals for module {0}: {1}", iomcz.Name, ex.ToString());
				MessageBox.Show((IWin32Window)this, ex.Message, iomjp.ape.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
	}
}
