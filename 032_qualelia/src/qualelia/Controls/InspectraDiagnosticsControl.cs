/*
 * Hosts the tabbed diagnostics view for an edited Inspectra profile and picks one of three layouts
 * each time content is updated: a mismatch label, the plain multi control, or the multi control
 * inside a protection panel. UpdateContent stores the profile and computes status by comparing it
 * with the module's filled spectrum profile. It then lets the multi control refresh its tabs,
 * which read that status back through this control, and finally swaps the children to match. The
 * label and the panel are created lazily and torn down by the Remove helpers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using qualelia;
using qualelia.Utility;
using qualelia.Plugins;
using qualelia.Data;
using qualelia.Processing;
using qualelia.Controls;

using qualelia.IoConfiguration;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using cytaRio.Shared.Gui;
using cytaRio.Shared.Gui.Controls;
using cytaRio.Manager.Inspectra.Algorithms;

namespace qualelia.Controls
{
	internal class InspectraDiagnosticsControl : System.Windows.Forms.Control
	{
		private InspectraDiagnosticsMultiControl multiControl;
      private iomaqj mainForm;
      
      private CProtectedElementsOnlyProtectionManager protectionManager;
      private iomamr protectionPanel;
      private Label mismatchLabel;

      private iomapw status;

		/// <summary>
		/// Profile last passed to UpdateContent; RefreshContent re-applies it, and Reset sets it to
		/// null, which makes the status iomc.
		/// </summary>
		private qualelia.Client.EditedInspectraProfile info;

		public InspectraDiagnosticsControl(iomaqj mainform)
		{
			mainForm = mainform;
			multiControl = new InspectraDiagnosticsMultiControl(this);
			multiControl.Dock = DockStyle.Fill;
			this.Controls.Add(multiControl);
			protectionManager = null;
			protectionPanel = null;
		}

		protected override void Dispose(bool disposing)
		{
         // While multiControl is a direct child, base.Dispose disposes it with the other children;
         // it is disposed here only when it was detached, for example after the mismatch label
         // replaced it.
         if (disposing && !Controls.Contains(multiControl))
         {
            multiControl.Dispose();
            multiControl = null;
         }

			base.Dispose (disposing);
		}

		private void RemoveProtectionPanel()
		{
			if (protectionPanel != null)
			{
				if (Controls.Contains(protectionPanel))
					Controls.Remove(protectionPanel);

				// Clearing the panel's children first detaches multiControl, so disposing the
				// panel leaves it alive.
				protectionPanel.Controls.Clear();
				protectionPanel.Dispose();
				protectionPanel = null;
			}

			if (protectionManager != null)
			{
				protectionManager.ClearProtection();
				protectionManager = null;
			}
		}

      private void RemoveMismatchLabel()
      {
         if (mismatchLabel != null)
         {
            if (Controls.Contains(mismatchLabel))
               Controls.Remove(mismatchLabel);

            mismatchLabel.Dispose();
            mismatchLabel = null;
         }
      }

		public iomapw Status
		{
			get { return status; }
		}

		public qualelia.Client.EditedInspectraProfile Info
		{
			get { return info; }
		}

		public InspectraDiagnosticsMultiControl MultiControl
		{
			get { return multiControl; }
		}

		public iocafq Module
		{
         get { return mainForm.iomt() as iocafq; }
		}

      public void Reset()
      {
         multiControl.ClearRealDiagnostics();
         info = null;
         RefreshContent();
      }

		public void RefreshContent()
		{
			UpdateContent(info);
		}

		/// <summary>
		/// Status must be computed before the multi control updates, because its tab logic reads
		/// Status back and relies on info being non-null whenever the status is not iomc.
		/// </summary>
		public void UpdateContent(qualelia.Client.EditedInspectraProfile info)
		{
			this.info = info;
			UpdateSpectrumStatus();
         multiControl.UpdateInfoTabPages(info);
			UpdateMultiControl();
		}

		private void UpdateSpectrumStatus()
		{
			InspectraSpectrumProfile moduleProfile = Module.FilledProfile.SpectrumProfile;
			if (info == null)
			{
				status = iomapw.iomc;
				return;
			}
			if (info.Profile == null)
			{
				status = iomapw.iomc;
				return;
			}
			if (moduleProfile == null)
			{
				status = iomapw.iomc;
				return;
			}
			if (!moduleProfile.HasEqualCalculationProperties(info.Profile))
			{
				status = iomapw.iomc;
				return;
			}
			if (!moduleProfile.HasEqualBands(info.Profile))
			{
				status = iomapw.iomc;
				return;
			}
			if (!moduleProfile.HasEqualMarkers(info.Profile))
			{
				status = iomapw.iomc;
				return;
			}
			// A session guid makes the profile count as shared: it is accepted only if the
			// module's protection scheme exists and its full id equals that guid.
			if (info.SessionGuid != Guid.Empty)
			{
				CProtectionScheme scheme = Module.iocc.GetProtectionScheme(moduleProfile);
				if (scheme == null || scheme.Identifier.FullId != info.SessionGuid)
				{
					status = iomapw.iomc;
					return;
				}
				status = iomapw.iomb;
				return;
			}

			status = iomapw.ioma;
		}

		private void UpdateMultiControl()
		{
			iomapw currentStatus = multiControl.Status;
			if (currentStatus == iomapw.iomc) // summary spectrum does not match module spectrum dont allow editing
			{
				RemoveProtectionPanel();
				if (mismatchLabel == null)
				{
					mismatchLabel = new Label();
               mismatchLabel.AutoSize = true;
               mismatchLabel.Text = qualelia.Client.IOManagerResources.iomari;
					mismatchLabel.Location = new Point(25, 25);
               // A height of 0 leaves the height unbounded, so text wraps 25 pixels short of the
               // width: a width of 400 wraps at 375, and Math.Max keeps at least 1.
               mismatchLabel.MaximumSize = new Size(Math.Max(1, Width - 25), 0);
					// Takes multiControl, or the protection panel holding it, out of view so only
					// the label remains.
					Controls.Clear();
					Controls.Add(mismatchLabel);
				}
			}
			else if (currentStatus == iomapw.ioma) // not shared spectra dont add protection info
			{
				// When multiControl sits inside the protection panel, Contains is false and Add
				// moves it back here before the panel is torn down.
				if (!Controls.Contains(multiControl))
					Controls.Add(multiControl);

				RemoveProtectionPanel();
				RemoveMismatchLabel();
			}
			else if (currentStatus == iomapw.iomb) // shared spectra
			{
				iocafq spectrumFolder = mainForm.iomt() as iocafq;
				InspectraSpectrumProfile spectrumProfile = spectrumFolder.ioco();
				// With no info or no scheme the layout stays as it was, apart from removing the
				// mismatch label.
				CProtectionScheme protection = (info == null ? null : spectrumFolder.iocc.GetProtectionScheme(info.Profile));
				if (protection != null)
				{
					if (protectionPanel == null)
					{
						protectionManager = new CProtectedElementsOnlyProtectionManager(spectrumProfile, protection);
						protectionPanel = new iomamr(protectionManager, spectrumProfile);
						protectionPanel.Dock = DockStyle.Fill;
						protectionPanel.Visible = true;
						Controls.Clear();
						Controls.Add(protectionPanel);
						
						protectionPanel.Controls.Add(multiControl);
					}
					else
					{
						// Reuses the existing panel and manager, replacing the protected element
						// with the current profile and scheme.
						protectionManager.ClearProtection();
						protectionManager.AddProtectedElement(spectrumProfile, protection);
						protectionPanel.iomb(spectrumProfile);
					}
				}
				RemoveMismatchLabel();
			}
		}
	}
}
