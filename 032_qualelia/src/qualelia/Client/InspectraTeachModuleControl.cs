/*
 * Sets up a property-grid panel for master fan profiles, built on QuantisLogControl. Its layout
 * matches the cycle teach control, with a reference-spectra link in the base panel iomiy. The
 * band-settings, calculations and iouc links each call ioma with a different iomaqh selector. iouj
 * uses the one-argument ioma. Every handler reads the profile's ioca. Edits that affect signal
 * layout rerun iofp and iome. A FilledEnveloping change re-expands the grid. The reference-spectra
 * link loads spectrum envelopes before opening the settings dialog.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using cytaRio.Shared.Inspectra;
using cytaRio.Shared.Preprocessing;
using qualeliaShared.Inspectra;

namespace qualelia.Client
{
	internal class InspectraTeachModuleControl : QuantisLogControl
	{
		private BandSettingsPanel calculationsSettingsPanel;
		protected LinkLabel editCalculationsLabel;

		private BandSettingsPanel bandSettingsPanel;
		protected LinkLabel configureBandSettingsLabel;
		private LinkLabel editReferenceSpectraLabel;

		public InspectraTeachModuleControl()
		{
			this.InitializeComponent();
			// The link area is rebuilt after the resource text is assigned, so the full resource
			// string is clickable.
			editReferenceSpectraLabel.Text = IOManagerResources.iomhj;
			editReferenceSpectraLabel.LinkArea = new LinkArea(0, editReferenceSpectraLabel.Text.Length);
		}

		private void InitializeComponent()
		{
			bandSettingsPanel = new BandSettingsPanel();
			configureBandSettingsLabel = new System.Windows.Forms.LinkLabel();
			calculationsSettingsPanel = new BandSettingsPanel();
			editCalculationsLabel = new System.Windows.Forms.LinkLabel();
			editReferenceSpectraLabel = new System.Windows.Forms.LinkLabel();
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
			this.iomiy.Controls.Add(editReferenceSpectraLabel);
			this.iomiy.Location = new System.Drawing.Point(16, 448);
			this.iomiy.Size = new System.Drawing.Size(338, 60);
			this.iomiy.Controls.SetChildIndex(this.iomja, 0);
			this.iomiy.Controls.SetChildIndex(this.iomiz, 0);
			this.iomiy.Controls.SetChildIndex(editReferenceSpectraLabel, 0);
			// 
			// settingsSplitter
			// 
			this.iomja.TabIndex = 2;
			// 
			// tabControl1
			// 
			this.iomcv.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            });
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
			editReferenceSpectraLabel.AutoSize = true;
			editReferenceSpectraLabel.Location = new System.Drawing.Point(5, 23);
			editReferenceSpectraLabel.Name = "linkLabel1";
			editReferenceSpectraLabel.Size = new System.Drawing.Size(104, 13);
			editReferenceSpectraLabel.TabIndex = 1;
			editReferenceSpectraLabel.TabStop = true;
			editReferenceSpectraLabel.Text = "Edit reference spectra";
			editReferenceSpectraLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnEditReferenceSpectraClicked);
			// 
			// InspectraTeachModuleControl
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.BackColor = System.Drawing.SystemColors.Control;
			
			this.Name = "InspectraTeachModuleControl";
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
		private string GetBandName(List<CInspectraBand> bands, int number)
		{
			CInspectraBand band = FindBand(bands, number);
			if (band == null)
			{
				return string.Empty;
			}
			return band.BandName;
		}

		private cytaRio.Shared.Inspectra.CInspectraBand FindBand(List<cytaRio.Shared.Inspectra.CInspectraBand> bands, int number)
		{
			foreach (cytaRio.Shared.Inspectra.CInspectraBand band in bands)
			{
				if (band.Number == number)
				{
					return band;
				}
			}
			return null;
		}
		private string GetMarkerName(List<cytaRio.Shared.Inspectra.CInspectraMarker> markers, int number)
		{
			cytaRio.Shared.Inspectra.CInspectraMarker marker = FindMarker(markers, number);
			if (marker == null)
			{
				return string.Empty;
			}
			return marker.MarkerName;
		}

		private cytaRio.Shared.Inspectra.CInspectraMarker FindMarker(List<cytaRio.Shared.Inspectra.CInspectraMarker> markers, int number)
		{
			foreach (cytaRio.Shared.Inspectra.CInspectraMarker marker in markers)
			{
				if (marker.MarkerNumber == number)
				{
					return marker;
				}
			}
			return null;
		}
		private cytaRio.Shared.Inspectra.EventResult FindEventResult(List<cytaRio.Shared.Inspectra.EventResult> results, int number)
		{
			foreach (cytaRio.Shared.Inspectra.EventResult result in results)
			{
				if (result.EventNumber == number)
				{
					return result;
				}
			}
			return null;
		}

		protected override void ioue()
		{
			base.ioue();
		}

		protected override void iouh()
		{
			base.iouh();
		}

		protected override void ioui()
		{
			base.ioui();
		}

		protected override void iouc(object sender, LinkLabelLinkClickedEventArgs e)
		{
			base.iouc(sender, e);
			Inspectra.InspectraMasterFanProfile profile = this.iomcz as Inspectra.InspectraMasterFanProfile;
			// Uses the iome selector, where the fan diagnosis and licensed controls use iomd.
			base.ioma(iomaqh.iome, profile.ioca);
		}

		protected override void iouj(object sender, LinkLabelLinkClickedEventArgs e)
		{
			base.iouj(sender, e);
			Inspectra.InspectraMasterFanProfile profile = this.iomcz as Inspectra.InspectraMasterFanProfile;

			// Calls the single-argument ioma overload, with no iomaqh selector.
			this.ioma(profile.ioca);
		}

		protected override void ioug()
		{
			base.ioug();
			// ioco() decides whether the calculations panel is visible: non-null shows it and null
			// hides it.
			if (((this.iomcz as Inspectra.InspectraMasterFanProfile).ioco()) != null)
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
			Inspectra.InspectraMasterFanProfile profile = this.iomcx.SelectedObject as Inspectra.InspectraMasterFanProfile;
			string propertyName = e.ChangedItem.PropertyDescriptor.Name;
			// SpeedSignal is added here to the two names the cycle control reacts to. Each of
			// these reruns iofp, then iome, but only when the grid holds a master fan profile.
			if (propertyName == "SpeedSignal" || propertyName == "NrBandsForSignals" || propertyName == "SignalSorting")
			{
				if (profile != null)
				{
					((Inspectra.CInspectraBase)profile).iofp();
					this.iome();
				}
			}
			else if (propertyName == "FilledEnveloping")
			{
				if (profile != null)
				{
					// The grid is refreshed and fully expanded only when the new preprocessing
					// type is not None. Switching back to None leaves the grid as it is.
					if (profile.FilledEnveloping.ioch != SpecificPreprocessType.None)
					{
						this.iomcx.Refresh();
						this.iomcx.ExpandAllGridItems();
					}
				}
			}
				
		}

		private void OnConfigureBandSettingsClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Inspectra.InspectraMasterFanProfile profile = this.iomcz as Inspectra.InspectraMasterFanProfile;
			// Uses the ioma selector for band settings; the calculations link below uses iomc.
			base.ioma(iomaqh.ioma, profile.ioca);
		}

		private void OnEditCalculationsClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Inspectra.InspectraMasterFanProfile profile = this.iomcz as Inspectra.InspectraMasterFanProfile;
			base.ioma(iomaqh.iomc, profile.ioca);
		}

		protected override void ioud(object sender, InspectraProfileBase oldProfile, InspectraProfileBase newProfile, int index)
		{
			base.ioud(sender, oldProfile, newProfile, index);
		}

		private void OnEditReferenceSpectraClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Same flow as the cycle control, but the envelopes come from the Spectrum source. A
			// null result shows the resource message box.
			FormManageReferenceCurves manageForm = new FormManageReferenceCurves(EnvelopeSource.Spectrum);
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
	}
}
