/*
 * Edits the general and appearance fields of a PeakSettings object. The constructor puts a font
 * editor where tbFont was and fills comboView with the names of the host's contained "FFTView"
 * views. LoadProperties copies settings into the controls, clamping numbers to each spin box's
 * range. SaveProperties writes them back, and in defaults mode also stores them in the registry.
 * Selecting a view writes its guid into settings at once and refills comboSpectrum from that
 * view's spectrum ids.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using qualelia.View.Utility;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View;
using qualelia.View.FFT;

namespace qualelia.Views.Zaldalin
{
	internal partial class DialogGeneral : UserControl, IViewPropertyControl
	{
		List<ContainedView> cViews;
		/// <summary>
		/// Stays -1 until the handler has run once, so the selection made during LoadProperties
		/// does not clear the label entries.
		/// </summary>
		int prevIndex = -1;
		bool showingDefaults;
		PeakSettings settings;
		GenericValueEditor edFont;

		public DialogGeneral(bool showingDefaults, PeakSettings settings, IViewHost host)
		{
			InitializeComponent();
			// The editor takes the text box's place, size and anchoring, and the text box is then
			// detached so only the editor is shown.
			edFont = new GenericValueEditor(typeof(System.Drawing.Font));
			edFont.Location = tbFont.Location;
			edFont.Anchor = tbFont.Anchor;
			edFont.Size = tbFont.Size;
			gbAppearance.Controls.Add(edFont);
			tbFont.Parent = null;
			// If the host is not an IViewHost3, or the service is missing, the exception is
			// swallowed and comboView stays empty.
			try
			{
				cViews = ((IViewContainer)(host as Client.View.IViewHost3).GetService(typeof(IViewContainer))).GetContainedViews("FFTView");
			}
			catch
			{
				cViews = new List<ContainedView>();
			}
			foreach (var cv in cViews)
			{
				comboView.Items.Add(cv.View.ViewName);
			}
			this.settings = settings;
			this.showingDefaults = showingDefaults;
			// Defaults mode hides the per-view group and moves the appearance group up into its
			// place.
			if (showingDefaults)
			{
				tbTitle.Enabled = false;
				gbGeneral.Visible = false;
				gbAppearance.Location = gbGeneral.Location;
			}
		}
		#region IViewPropertyControl Members

		public void LoadProperties()
		{
			// The loop does not break, so the last matching view is selected. If none matches,
			// nothing is selected and comboSpectrum stays empty.
			for (int i = 0; i < cViews.Count; i++)
			{
				if (cViews[i].Guid == settings.guid)
				{
					comboView.SelectedIndex = i;
				}
			}

			btnBack.SelectedColor = settings.colorBack;
			btnFore.SelectedColor = settings.colorFore;
			btnText.SelectedColor = settings.colorText;
			edFont.Value = settings.font;
			tbTitle.Text = settings.customTitle;
			checkTitle.Checked = settings.showTitle;
			// Clamped into 1..10, so a stored count of 0 shows as 1 and 25 shows as 10.
			udPeakCount.Value = Math.Min(udPeakCount.Maximum, Math.Max(udPeakCount.Minimum, settings.count));
			udDecimals.Value = Math.Min(udDecimals.Maximum, Math.Max(udDecimals.Minimum, settings.decimals));
			// The tolerance is stored as a fraction and shown times 100, clamped to 10..1000: 0.05
			// gives 5, which shows as 10, and 1.5 shows as 150.
			udTollerance.Value = Math.Min(udTollerance.Maximum, Math.Max(udTollerance.Minimum, (decimal)(100d * settings.deltaTolerance)));
		}

		public void SaveProperties()
		{
			// With no spectrum selected, an empty string is stored.
			settings.spectrumId = (comboSpectrum.SelectedIndex < 0 ? "" : (string)comboSpectrum.SelectedItem);
			settings.colorBack = btnBack.SelectedColor;
			settings.colorFore = btnFore.SelectedColor;
			settings.colorText = btnText.SelectedColor;
			settings.font = (System.Drawing.Font)edFont.Value;
			settings.customTitle = tbTitle.Text;
			settings.showTitle = checkTitle.Checked;
			settings.count = Decimal.ToInt32(udPeakCount.Value);
			settings.decimals = Decimal.ToInt32(udDecimals.Value);
			// Reverses the load scaling, so a shown 150 is stored as 1.5.
			settings.deltaTolerance = Decimal.ToDouble(udTollerance.Value / 100m);
			// Only defaults reach the registry. Otherwise only the in-memory settings change.
			if (showingDefaults)
			{
				settings.SaveToRegistry();
			}
		}

		public void CancelProperties()
		{
		}

		public void CloseProperties()
		{
		}

		#endregion


		private void comboView_SelectedIndexChanged(object sender, EventArgs e)
		{
			ContainedView cv = comboView.SelectedIndex < 0 ? null : cViews[comboView.SelectedIndex];
			// Keeps the current spectrum choice, or the saved id if none is selected, so it can be
			// selected again in the new list. If it is not in the new list, IndexOf gives -1 and
			// nothing is selected.
			string prev = (comboSpectrum.SelectedIndex < 0 ? settings.spectrumId : (string)comboSpectrum.SelectedItem);
			comboSpectrum.Items.Clear();
			if (cv == null)
			{
				settings.guid = Guid.Empty;
			}
			else
			{
				settings.guid = cv.Guid;
				var view = cv.View as IObservedFFT;
				// A view that is not an IObservedFFT leaves the spectrum list empty but still sets
				// the guid.
				if (view != null)
				{
					foreach (string id in view.SpectrumIds)
					{
						comboSpectrum.Items.Add(id);
					}
					comboSpectrum.SelectedIndex = comboSpectrum.Items.IndexOf(prev);
				}
			}
			// Label entries belong to one view, so they are cleared when the user switches views
			// after the first selection.
			if (prevIndex != -1)
			{
				settings.labelEntries.Clear();
			}
			prevIndex = comboView.SelectedIndex;
		}
	}
}
