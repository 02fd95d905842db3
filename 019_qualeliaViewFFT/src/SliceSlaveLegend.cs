/*
 * Rebuilds the slice view's legend rows. It resolves the marker chosen in the slice settings, then
 * adds one row for each curve with metadata on every value axis. Each row gives the signal, the
 * slice source (spectrum or marker, taken from the slice mode), the marker name and the harmonic,
 * and a warning suffix when the marker is off. Rows are measured with the legend font to size the
 * box, which shows only when the legend setting is on and a row exists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace qualelia.View.FFT
{
	internal class SliceSlaveLegend: SlaveLegend
	{
		public SliceSlaveLegend(SlaveGraphManager slaveManager)
			: base(slaveManager)
		{
		}

		public override void Update(Graphics gfx)
		{
			this.entries.Clear();
			Size textSize;

			Size size = new Size(0, 16);		// minimum size
			List<CurveMetadata> curvesMetaData = slaveManager.View.GetCurvesMetadata();

			// addition info
			SliceSlaveGeneralSettings sliceGenSettings = slaveManager.GeneralSettings as SliceSlaveGeneralSettings;
			if (sliceGenSettings == null)
				return;

			MarkerSettings markerSettings = slaveManager.View.GetMarkerSettings();
			// An id that matches no marker, an empty id included, falls back to the interactive
			// marker.
			MarkerDefinition slaveMarker = markerSettings.AllMarkerDefinitions.Find(x => x.Id == sliceGenSettings.MarkerId);
			if (slaveMarker == null)
				slaveMarker = markerSettings.InteractiveMarkerDefinition;

			// For the interactive marker the enabled flag in the marker settings decides, not its
			// Active flag.
			bool isMarkerActive = (slaveMarker == markerSettings.InteractiveMarkerDefinition) ? markerSettings.InteractiveMarkerEnabled : slaveMarker.Active;

			// Create descriptions
			if (slaveMarker == null)
				return;

			string markerName = string.IsNullOrEmpty(slaveMarker.Name) ? (string)Properties.Resources.InteractiveMarker : slaveMarker.Name;
			string harmonicDescription = SliceManager.GetHarmonicDescription(sliceGenSettings.MarkerHarmonic);
			string errorDescription;

			foreach (AxisValue value in this.slaveManager.AcManager.ValueAxes)
			{
				// add selected curves
				List<SlaveCurve> curves = this.slaveManager.AcManager.GetCurves(value);
				for (int i = 0; i < curves.Count; ++i)
				{
					SlaveLegendEntry entry = new SlaveLegendEntry();
					// Position within the axis group: three curves give First, Center, Last, and a
					// lone curve gives Single.
					if (curves.Count == 1) entry.node = LegendNode.Single;
					else if (i == 0) entry.node = LegendNode.First;
					else if (i == curves.Count - 1) entry.node = LegendNode.Last;
					else entry.node = LegendNode.Center;

					//curve info
					List<CurveMetadata> list = curvesMetaData.FindAll(cmd => cmd.CurveId.Equals(curves[i].GetCurveId()));
					
					// Curves without metadata are skipped, and only the first match is used.
					if (list.Count > 0)
					{
						CurveMetadata cmd = list[0];
						entry.iColorCurve = cmd.ColorIndex;
						entry.iColorAxis = value.ColorIndex;
						entry.curve = curves[i];

						string sliceName = (sliceGenSettings.SliceMode == SliceMode.Spectrum ? Properties.Resources.Spectrum : Properties.Resources.Marker);

						// errorIndex lands right after the slice name, where " (" begins. For
						// example, a 1-character signal with an 8-character slice name gives 1 + 2
						// + 8 = 11.
						if (!isMarkerActive)
							entry.errorIndex = cmd.SignalText.Length + 2 + sliceName.Length;
						errorDescription = isMarkerActive ? string.Empty : " !!!";
						
						entry.text = cmd.SignalText + ": " + sliceName + " (" + markerName + ": " + harmonicDescription + errorDescription + ")";

						this.entries.Add(entry);

						try
						{
							textSize = Utility.MeasureText(gfx, entry.text, this.slaveManager.ResourceSettings.fontLegend);
						}
						catch (Exception)
						{
							// On a measuring failure the rows added so far stay, but size,
							// visibility and location are not updated.
							return;
						}

						// Pads by the larger of 4 pixels or 10 percent, plus one: 30 gives 35 and
						// 100 gives 111.
						int width = (int)(Math.Ceiling(Math.Max(textSize.Width + 4, textSize.Width * 1.1))) + 1;	// to fix clipping of small cases DevExpress didn't have
						textSize = new Size(width, textSize.Height);

						size.Height = Math.Max(size.Height, textSize.Height);
						size.Width = Math.Max(size.Width, textSize.Width);
					}
				}
			}

			this.rowHeight = size.Height;
			this.olwLegend.Visible = ((GraphSlaveGeneralSettings)this.slaveManager.GeneralSettings).showLegend && this.entries.Count > 0;
			if (this.olwLegend.Visible)
			{
				// Height is rowHeight times the entry count, so two rows of 16 pixels give 32.
				this.UpdateLocation(new Size(size.Width, size.Height * entries.Count));
				this.InvalidateOlwLegend();
			}
		}
	}
}
