/*
 * Sets up a property-grid panel for cycle profiles, built on QuantisLogControl.
 * InitializeComponent adds two BandSettingsPanel instances, three link labels and the
 * reference-curves link inside the base panel iomiy, and hides the base splitter iomja. Editing a
 * grid property that affects signal layout reruns iofp on the profile and then calls iome. ioug
 * shows the calculations panel only when the profile's ioca() is non-null. The reference-curves
 * link first loads cycle envelopes and, if there are any, opens a modal settings dialog.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using cytaRio.Shared.Inspectra;
using qualeliaShared;

namespace qualelia.Client
{
	internal class InspectraCycleTeachControl : QuantisLogControl
	{
		private BandSettingsPanel calculationsSettingsPanel;
		protected LinkLabel editCalculationsLabel;

		private BandSettingsPanel bandSettingsPanel;
		protected LinkLabel configureBandSettingsLabel;
		private LinkLabel editReferenceCurvesLabel;

		public InspectraCycleTeachControl()
		{
			this.InitializeComponent();
			// The resource text replaces the designer text, and the link area is then rebuilt from
			// the new length so the whole string stays clickable. This order matters because
			// LinkArea is computed from the current Text.
			editReferenceCurvesLabel.Text = IOManagerResources.iomhi;
			editReferenceCurvesLabel.LinkArea = new LinkArea(0, editReferenceCurvesLabel.Text.Length);
		}

		private void InitializeComponent()
		{
			bandSettingsPanel = new BandSettingsPanel();
			configureBandSettingsLabel = new System.Windows.Forms.LinkLabel();
			calculationsSettingsPanel = new BandSettingsPanel();
			editCalculationsLabel = new System.Windows.Forms.LinkLabel();
			editReferenceCurvesLabel = new System.Windows.Forms.LinkLabel();
			this.iomiy.SuspendLayout();
			this.iomcv.SuspendLayout();
			this.iomcw.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.iomcy)).BeginInit();
			this.iomdb.SuspendLayout();
			this.iomdc.SuspendLayout();
			bandSettingsPanel.SuspendLayout();
			calculationsSettingsPanel.SuspendLayout();
			SuspendLayout();
			// 
			// panelSetting
			// 
			this.iomiy.Controls.Add(editReferenceCurvesLabel);
			this.iomiy.Location = new System.Drawing.Point(16, 448);
			this.iomiy.Size = new System.Drawing.Size(338, 60);
			this.iomiy.Controls.SetChildIndex(this.iomja, 0);
			this.iomiy.Controls.SetChildIndex(this.iomiz, 0);
			this.iomiy.Controls.SetChildIndex(editReferenceCurvesLabel, 0);
			// 
			// settingsSplitter
			// 
			this.iomja.Visible = false;
			// 
			// tabControl1
			// 
			this.iomcv.Controls.SetChildIndex(this.iomcw, 0);
			// 
			// propertyGrid
			// 
			this.iomcx.Size = new System.Drawing.Size(338, 435);
			// 
			// bandSettingsPanel
			// 
			bandSettingsPanel.Anchor = (AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)));
			bandSettingsPanel.ioma = System.Drawing.SystemColors.ControlDark;
			bandSettingsPanel.Controls.Add(configureBandSettingsLabel);
			bandSettingsPanel.Location = new System.Drawing.Point(16, 474);
			bandSettingsPanel.Name = "bandSettingsPanel";
			bandSettingsPanel.Size = new System.Drawing.Size(338, 32);
			bandSettingsPanel.TabIndex = 0;
			// 
			// configureBandSettingsLabel
			// 
			configureBandSettingsLabel.AutoSize = true;
			configureBandSettingsLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			configureBandSettingsLabel.LinkArea = new System.Windows.Forms.LinkArea(0, 50);
			configureBandSettingsLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			configureBandSettingsLabel.Location = new System.Drawing.Point(5, 8);
			configureBandSettingsLabel.Name = "configureBandSettingsLabel";
			configureBandSettingsLabel.Size = new System.Drawing.Size(233, 13);
			configureBandSettingsLabel.TabIndex = 0;
			configureBandSettingsLabel.TabStop = true;
			configureBandSettingsLabel.Text = "Configure the band settings of the current profile";
			configureBandSettingsLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnConfigureBandSettingsClicked);
			// 
			// calculationsSettingsPanel
			// 
			calculationsSettingsPanel.Anchor = (AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)));
			calculationsSettingsPanel.BackColor = System.Drawing.SystemColors.Control;
			calculationsSettingsPanel.ioma = System.Drawing.SystemColors.ControlDark;
			calculationsSettingsPanel.Controls.Add(editCalculationsLabel);
			calculationsSettingsPanel.Location = new System.Drawing.Point(16, 474);
			calculationsSettingsPanel.Name = "configureCalculationsPanel";
			calculationsSettingsPanel.Size = new System.Drawing.Size(338, 32);
			calculationsSettingsPanel.TabIndex = 0;
			// 
			// editCalculationsLabel
			// 
			editCalculationsLabel.AutoSize = true;
			editCalculationsLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			editCalculationsLabel.LinkArea = new System.Windows.Forms.LinkArea(0, 60);
			editCalculationsLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			editCalculationsLabel.Location = new System.Drawing.Point(5, 8);
			editCalculationsLabel.Name = "editCalculationsLabel";
			editCalculationsLabel.Size = new System.Drawing.Size(274, 17);
			editCalculationsLabel.TabIndex = 0;
			editCalculationsLabel.TabStop = true;
			editCalculationsLabel.Text = "Configure the calculation settings of the current profile";
			editCalculationsLabel.UseCompatibleTextRendering = true;
			editCalculationsLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnEditCalculationsClicked);
			// 
			// linkLabel1
			// 
			editReferenceCurvesLabel.AutoSize = true;
			editReferenceCurvesLabel.Location = new System.Drawing.Point(5, 23);
			editReferenceCurvesLabel.Name = "linkLabel1";
			editReferenceCurvesLabel.Size = new System.Drawing.Size(111, 13);
			editReferenceCurvesLabel.TabIndex = 1;
			editReferenceCurvesLabel.TabStop = true;
			editReferenceCurvesLabel.Text = "Edit reference curves";
			editReferenceCurvesLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnEditReferenceCurvesClicked);
			// 
			// InspectraCycleTeachControl
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.BackColor = System.Drawing.SystemColors.Control;
			
			this.Name = "InspectraCycleTeachControl";
			this.iomiy.ResumeLayout(false);
			this.iomiy.PerformLayout();
			this.iomcv.ResumeLayout(false);
			this.iomcw.ResumeLayout(false);
			this.iomcw.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.iomcy)).EndInit();
			this.iomdb.ResumeLayout(false);
			this.iomdc.ResumeLayout(false);
			bandSettingsPanel.ResumeLayout(false);
			bandSettingsPanel.PerformLayout();
			calculationsSettingsPanel.ResumeLayout(false);
			calculationsSettingsPanel.PerformLayout();
			ResumeLayout(false);
		}

		protected override void iouc(object sender, LinkLabelLinkClickedEventArgs e)
		{
			base.iouc(sender, e);
			// iomcz must be an InspectraCycleProfile here; its ioca goes to ioma with the iome
			// selector after the base handling.
			Inspectra.InspectraCycleProfile profile = this.iomcz as Inspectra.InspectraCycleProfile;
			base.ioma(iomaqh.iome, profile.ioca);
		}

		protected override void ioug()
		{
			base.ioug();
			// The cast makes ioca() resolve on InspectraProfileBaseLicensed. A non-null result
			// shows the calculations panel and null hides it.
			if (((Inspectra.InspectraProfileBaseLicensed) (this.iomcz as Inspectra.InspectraCycleProfile)).ioca() != null)
			{
				this.calculationsSettingsPanel.Show();
			}
			else
			{
				this.calculationsSettingsPanel.Hide();
			}
			
		}

		protected override void iomae(object sender, PropertyValueChangedEventArgs e)
		{
			base.iomae(sender, e);
			Inspectra.InspectraCycleProfile profile = this.iomcx.SelectedObject as Inspectra.InspectraCycleProfile;
			string propertyName = e.ChangedItem.PropertyDescriptor.Name;
			// Only these two property names trigger iofp followed by iome. A null profile, meaning
			// the grid shows another type, is skipped.
			if (propertyName == "NrBandsForSignals" || propertyName == "SignalSorting")
			{
				if (profile != null)
				{
					((Inspectra.CInspectraBase)profile).iofp();
					this.iome();
				}
			}
		}

		private void OnConfigureBandSettingsClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
		}

		private void OnEditCalculationsClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
		}

		protected override void ioud(object sender, InspectraProfileBase oldProfile, InspectraProfileBase newProfile, int index)
		{
			base.ioud(sender, oldProfile, newProfile, index);
		}

		private void OnEditReferenceCurvesClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			FormManageReferenceCurves manageForm = new FormManageReferenceCurves(EnvelopeSource.Cycle);
			// A null envelope dictionary shows the resource message box instead of the dialog. The
			// manage form is handed to the dialog, and the using block disposes the dialog once
			// ShowDialog returns.
			Dictionary<int, List<InspectraEnvelopeHolder>> envelopes = manageForm.ioma();
			if (envelopes != null)
			{
				using (FormRefCurveSettings settingsForm = new FormRefCurveSettings(this.iomcz, envelopes, manageForm)
				{
					StartPosition = FormStartPosition.CenterParent
				})
				{
					settingsForm.ShowDialog(this);
				}
			}
			else
			{
				MessageBox.Show(this, IOManagerResources.iomhz, IOManagerResources.iomrw);
			}
		}

		public override void iomax(object sender, object e)
		{
			if (e is Inspectra.InspectraProfileBaseLicensed inspectraProfileBaseLicensed)
			{
				// Records whether Shift is held at call time before the base runs, so the base
				// sees the flag already set.
				inspectraProfileBaseLicensed.iocdh = ModifierKeys.HasFlag(Keys.Shift);
			}
			base.iomax(sender, e);
		}
	}
}
